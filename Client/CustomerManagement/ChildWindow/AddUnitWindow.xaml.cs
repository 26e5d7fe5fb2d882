/*
 * Dialog over AddUnitViewModel for one protocol unit. It returns true only when the view model
 * saves, so callers refresh their lists only then.
 */
using System.Windows;
using CustomerManagement.ViewModel;
using Model.UserService;

namespace CustomerManagement.ChildWindow
{
    /// <summary>协议单位新增/修改 (AddUnitViewModel).</summary>
    public partial class AddUnitWindow : Window
    {
        private readonly AddUnitViewModel _vm;

        public AddUnitWindow(TUProtocolUnit unit)
        {
            InitializeComponent();
            _vm = new AddUnitViewModel(unit);
            DataContext = _vm;
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.Save())
            {
                // Setting DialogResult closes the window and makes ShowDialog return true; a
                // failed save leaves the dialog open.
                DialogResult = true;
            }
        }
    }
}
