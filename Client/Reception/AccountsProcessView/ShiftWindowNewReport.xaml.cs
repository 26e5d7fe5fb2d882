/*
 * Builds a report window on a fresh ShiftNewVM. Like the shift window, it shows the XjMode panel
 * when handleMode is 1 and SyMode otherwise, then binds to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Common.Event;
using Reception.ViewModel;
using System.Windows.Controls.Primitives;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// ShiftWindowNewReport.xaml 的交互逻辑
    /// </summary>
    public partial class ShiftWindowNewReport
    {
        private Reception.ViewModel.ShiftNewVM _vm;
        public ShiftWindowNewReport()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            // This runs after InitializeComponent, so it overrides any window state set in XAML
            // and opens the window unmaximized.
            WindowState = WindowState.Normal;
            _vm = new ShiftNewVM();
            if (_vm.handleMode == 1)
            {
                XjMode.Visibility = Visibility.Visible;
                SyMode.Visibility = Visibility.Collapsed;
            }
            else
            {
                XjMode.Visibility = Visibility.Collapsed;
                SyMode.Visibility = Visibility.Visible;
            }
            DataContext = _vm;
        }
    }
}
