/*
 * Hosts the check-in standard screen and opens or closes modal child dialogs when its view model
 * asks. The constructor creates the view model and makes it the DataContext. On Loaded, the view
 * attaches its OpenWindow and CloseWindow handlers to the view model's events. A string key in
 * ShowEventArgs picks which of five dialogs to act on. Each opened dialog is kept in a field so
 * that a later close request with the same key can reach it, and the view model reloads its data
 * once the modal call returns.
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
	public partial class CheckInStandardView : UserControl
	{
        /// <summary>
        /// Each field holds the most recently opened dialog of its kind and is null until
        /// OpenWindow has run for the matching key.
        /// </summary>
        private AddHourWindow _addHourWindow;
        private AddSpecialWindow _addSpecialWindow;
        private AddOrdinaryWindow _addOrdinaryWindow;
        private HourSettingWindow _hourSettingWindow;
        private SpecialSettingWindow _specialSettingWindow;
        private CheckInStandardVm vm;
       
        public CheckInStandardView(IUnityContainer container, IRegionManager regionManager )
		{
			this.InitializeComponent();
            vm = new CheckInStandardVm(container, regionManager);
            this.DataContext = vm;
		}
        #region 窗体操作
        /// <summary>
        /// Keys match those used in OpenWindow. A close request must follow the open request for
        /// the same key, because until then the field it closes is still null. Unknown keys are
        /// ignored.
        /// </summary>
        private void CloseWindow(object sender, ShowEventArgs e)
        {
            if (e.DisPlayName == "hour")
            {
                _addHourWindow.Close();
            }
            else if (e.DisPlayName == "special")
            {
                _addSpecialWindow.Close();
            }
            else if (e.DisPlayName == "ordinary")
            {
                _addOrdinaryWindow.Close();
            }
            else if (e.DisPlayName == "hourSetting")
            {
                _hourSettingWindow.Close();
            }
            else if (e.DisPlayName == "specialSetting")
            {
                _specialSettingWindow.Close();
            }
        }

        /// <summary>
        /// The view model is re-read from DataContext. A handler is attached only when the event
        /// has none yet, so loading the control again does not subscribe twice. If some other
        /// handler is already attached, this view does not subscribe at all.
        /// </summary>
        private void UserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm = DataContext as CheckInStandardVm;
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
            // Each branch makes a new dialog and stores it for CloseWindow. It shows the dialog
            // modally, then calls Refresh so the list reflects any changes. The "hour" branch sets
            // no owner, while the others use the application's main window. Unknown keys do
            // nothing.
            if (e.DisPlayName == "hour")
            {
                _addHourWindow = new AddHourWindow();
                _addHourWindow.ShowDialog();
                vm.Refresh();
            }
            else if (e.DisPlayName == "special")
            {
                _addSpecialWindow = new AddSpecialWindow();
                _addSpecialWindow.Owner = Application.Current.MainWindow;
                _addSpecialWindow.ShowDialog();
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
            else if (e.DisPlayName == "specialSetting")
            {
                _specialSettingWindow = new SpecialSettingWindow();
                _specialSettingWindow.Owner = Application.Current.MainWindow;
                _specialSettingWindow.ShowDialog();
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
