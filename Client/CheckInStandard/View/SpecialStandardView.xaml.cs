/*
 * Hosts the special-room standard screen and shows modal dialogs when SpecialStandardVm raises its
 * open-window event. The constructor creates the view model and sets it as DataContext. Loaded
 * attaches the open and close handlers once. The keys "special", "ordinary" and "specialSetting"
 * select the dialog type. Each created dialog is stored so the view model's later close event can
 * shut it, and the list is refreshed after each dialog returns.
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
	public partial class SpecialStandardView : UserControl
	{
        private AddHourWindow _addHourWindow;
        private AddSpecialWindow _addSpecialWindow;
        private AddOrdinaryWindow _addOrdinaryWindow;
        private HourSettingWindow _hourSettingWindow;
        private SpecialSettingWindow _specialSettingWindow;
        private SpecialStandardVm vm;

        public SpecialStandardView(IUnityContainer container, IRegionManager regionManager)
		{
			this.InitializeComponent();
		    vm = new SpecialStandardVm(container, regionManager);
            this.DataContext = vm; 
		}

        /// <summary>
        /// Closes the dialog stored by OpenWindow for the same key. That field stays null if the
        /// matching open never happened, and unknown keys are ignored.
        /// </summary>
        private void CloseWindow(object sender, ShowEventArgs e)
        {
            if (e.DisPlayName == "special")
            {
                _addSpecialWindow.Close();
            }
            else if (e.DisPlayName == "ordinary")
            {
                _addOrdinaryWindow.Close();
            }
            else if (e.DisPlayName == "specialSetting")
            {
                _specialSettingWindow.Close();
            }
        }

        /// <summary>
        /// Hooks the view model's events only if they have no subscriber yet, which prevents double
        /// handling after the control is loaded again.
        /// </summary>
        private void UserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm = DataContext as SpecialStandardVm;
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
         
            // The key comes from the view model's commands, for example AddSpecial raises
            // "special". Each branch shows its dialog modally, owned by the main window, then
            // reloads the list.
            if (e.DisPlayName == "special")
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

    }
}
