/*
 * Hosts the hour-standard screen and opens or closes modal dialogs on request from its
 * HourStandardVm. The constructor sets up the view model as DataContext, and Loaded attaches the
 * open and close handlers to it. The keys "hour", "ordinary" and "hourSetting" each map to one
 * dialog type. The dialog is remembered in a field until the matching close request arrives, and
 * the list is refreshed after each modal call returns.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CheckInStandard.ChildWindow;
using CheckInStandard.ViewModel;
using Common.Event;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Telerik.Windows.Controls;

namespace CheckInStandard.View
{
	public partial class HourStandardView : UserControl
	{
        private AddHourWindow _addHourWindow;
        private AddSpecialWindow _addSpecialWindow;
        private AddOrdinaryWindow _addOrdinaryWindow;
        private HourSettingWindow _hourSettingWindow;
        private SpecialSettingWindow _specialSettingWindow;
        private HourStandardVm vm;

	    public HourStandardView(IUnityContainer container, IRegionManager regionManager )
		{
			this.InitializeComponent();
		    vm = new HourStandardVm(container, regionManager);
            this.DataContext = vm; 
		}

        #region 窗体操作
        /// <summary>
        /// Must follow an OpenWindow call with the same key, since the field it closes is only set
        /// there. Other keys are ignored.
        /// </summary>
        private void CloseWindow(object sender, ShowEventArgs e)
        {
            if (e.DisPlayName == "hour")
            {
                _addHourWindow.Close();
            }
            else if (e.DisPlayName == "ordinary")
            {
                _addOrdinaryWindow.Close();
            }
            else if (e.DisPlayName == "hourSetting")
            {
                _hourSettingWindow.Close();
            }
        }

        /// <summary>
        /// Subscribes only when the event is still empty, so a repeated Loaded does not add the
        /// handlers twice.
        /// </summary>
        private void UserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm = DataContext as HourStandardVm;
            if (vm.OpenWindowEvent == null)
            {
                vm.OpenWindowEvent += OpenWindow;
            }

            if (vm.CloseWindowEvent == null)
            {
                vm.CloseWindowEvent += CloseWindow;
            }
        }

        /// <summary>
        /// 打开窗体
        /// </summary>
        private void OpenWindow(object sender, ShowEventArgs e)
        {
            // Creates the dialog, remembers it for CloseWindow, and shows it modally over the main
            // window. The view model is refreshed once ShowDialog returns.
            if (e.DisPlayName == "hour")
            {
                _addHourWindow = new AddHourWindow();
                _addHourWindow.Owner = Application.Current.MainWindow;
                _addHourWindow.ShowDialog();
                vm.Refresh();
            }
      
            else if (e.DisPlayName == "ordinary")
            {
                _addOrdinaryWindow = new AddOrdinaryWindow();
                _addOrdinaryWindow.Owner = Application.Current.MainWindow;
                _addOrdinaryWindow.ShowDialog();
                vm.Refresh();
            }
            else if (e.DisPlayName == "hourSetting")
            {
                _hourSettingWindow = new HourSettingWindow();
                _hourSettingWindow.Owner = Application.Current.MainWindow;
                _hourSettingWindow.ShowDialog();
                vm.Refresh();
            }
   
        }

        /// <summary>
        /// Reloads the view model's data whenever this Closing handler fires.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            vm.Refresh();
        }

        #endregion
    }
}
