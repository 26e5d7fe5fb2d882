/*
 * Code-behind for a shift query view. The constructor swaps in grid-view localization resources
 * and binds a new ShiftDateQueryVm. A summary button opens a modal window for the selected shift,
 * while the pager and the Return key in the begin-date box forward paging and queries to the view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using Common.Control;
using Common.Event;
using Model.HotelService;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Reception.AccountsProcessView;
using Reception.ViewModel;
using Telerik.Windows.Controls;

namespace Reception.Bussiness
{
    /// <summary>
    ///     ShiftDateQuery.xaml 的交互逻辑
    /// </summary>
    public partial class ShiftDateQuery : UserControl
    {
        private ShiftDateQueryVm _vm;

        public ShiftDateQuery(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            // LocalizationManager.Manager is a static setting, so every Telerik control created
            // after this view uses these grid resources.
            LocalizationManager.Manager = new LocalizationManager {
                ResourceManager = Reception.Properties.GridViewResources.ResourceManager
            };
            _vm = new ShiftDateQueryVm(unity, region);
            DataContext = _vm;
        }

        /// <summary>
        /// Always re-reads the view model from DataContext. It needs a selected shift and passes
        /// that shift's _no to a summary window owned by the main window.
        /// </summary>
        private void USESdozen_Click(object sender, RoutedEventArgs e)
        {
            _vm = DataContext as ShiftDateQueryVm;
            THShift s = _vm.SelectClass;
            if (s == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = "请选择班次"});
                return;
            }
            var win = new ShiftSumNewWindow(s._no)
            {
                Owner = Application.Current.MainWindow
            };
            win.ShowDialog();
        }

        /// <summary>
        /// Passes the page size first and the new page index from the event second.
        /// </summary>
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as ShiftDateQueryVm;
            }
            if (_vm != null)
                _vm.Refresh(Constants.Pagesize, e.CurrentPageIndex);
        }

        /// <summary>
        /// Only the Return key runs the query; any other key release is ignored.
        /// </summary>
        private void RBeginDateTime_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            if (_vm == null)
            {
                _vm = DataContext as ShiftDateQueryVm;
            }
            if (_vm != null)
                _vm.QueryCom();
        }
    }
}
