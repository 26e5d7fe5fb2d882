/*
 * Hosts a customer picker window in which the type chosen in SelectCustomerVm decides which list
 * control (SelectHY, SelectHYType, SelectDW or SelectZJ) fills CustomerHost. Each type change
 * builds a new control. Grid selections inside that control reach CustomerHost_SelectionChanged,
 * which copies the selected rows by reflection into the list view model's SelectCustomer
 * collection. The result comes back through the MvvmLight messenger under the "SelectedCustomer"
 * token. A plain "CloseSelectCustomer" string message closes the window, and every registration is
 * dropped when the window closes.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Common.CommonViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Telerik.Windows.Controls;

namespace Common.CommonView
{
    /// <summary>
    /// 选择客户（会员、会员类型、单位、中介）。确定后 _Customer 为选中的客户，取消时为 null。
    /// </summary>
    public partial class SelectCustomer : RadWindow
    {
        private readonly GuestState _guestState;
        private readonly SelectCustomerVm _vm;
        private readonly bool _islink;

        /// <summary>
        /// 选中的客户
        /// </summary>
        public ObservableCollection<CheckInCustomer> _Customer;

        public SelectCustomer(GuestState guestState)
            : this(guestState, null)
        {
        }

        /// <param name="linkControlCode">连锁控制代码：未开启时单位只在本店查询</param>
        public SelectCustomer(GuestState guestState, string linkControlCode)
        {
            InitializeComponent();
            _guestState = guestState;
            // _islink is true when no control code is given, or when the server reports that code
            // as on. It is only passed on to SelectDW.
            _islink = string.IsNullOrEmpty(linkControlCode) || HotelConnect.GetLinkSystemControl(linkControlCode);
            _vm = new SelectCustomerVm(guestState);
            this.DataContext = _vm;
            // Rebuilds the list whenever the view model's type changes, which replaces the
            // previous list control and its selection and paging.
            _vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SelectedCustomerType")
                {
                    ShowCustomerList();
                }
            };
            // Any payload sent with this token lands here. A payload that is not an
            // ObservableCollection<CheckInCustomer> sets _Customer to null through the as cast.
            Messenger.Default.Register<object>(this, "SelectedCustomer", o => _Customer = o as ObservableCollection<CheckInCustomer>);
            // Registered without a token, so every string message reaches this handler; all
            // strings other than "CloseSelectCustomer" are ignored.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "CloseSelectCustomer")
                {
                    this.Close();
                }
            });
            // Unregisters both handlers, so messages sent after closing no longer reach this
            // window.
            this.Closed += (s, e) => Messenger.Default.Unregister(this);
            // Fills the host for the view model's starting type, because PropertyChanged only
            // fires on later changes.
            ShowCustomerList();
        }

        /// <summary>
        /// Matches the type string against enum member names from ToString(). A null or unmatched
        /// type leaves the host empty.
        /// </summary>
        private void ShowCustomerList()
        {
            string type = _vm.SelectedCustomerType;
            if (type == CustomTypeEnum.会员.ToString())
            {
                CustomerHost.Content = new SelectHY(_guestState);
            }
            else if (type == CustomTypeEnum.会员类型.ToString())
            {
                CustomerHost.Content = new SelectHYType(_guestState);
            }
            else if (type == CustomTypeEnum.单位.ToString())
            {
                CustomerHost.Content = new SelectDW(_guestState, _islink);
            }
            else if (type == CustomTypeEnum.中介.ToString())
            {
                CustomerHost.Content = new SelectZJ(_guestState);
            }
            else
            {
                CustomerHost.Content = null;
            }
        }

        /// <summary>
        /// 列表选择变化时写入所在视图模型的 SelectCustomer
        /// </summary>
        private void CustomerHost_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event, so OriginalSource identifies the inner grid.
            // Changes raised by other selectors are ignored.
            DataGrid grid = e.OriginalSource as DataGrid;
            if (grid == null || grid.DataContext == null)
            {
                return;
            }
            // Looks the property up by name at run time. Any list view model exposing
            // SelectCustomer as ObservableCollection<CheckInCustomer> works, and one without it is
            // silently skipped.
            var property = grid.DataContext.GetType().GetProperty("SelectCustomer");
            ObservableCollection<CheckInCustomer> selected = property == null ? null : property.GetValue(grid.DataContext, null) as ObservableCollection<CheckInCustomer>;
            if (selected == null)
            {
                return;
            }
            // Clears and refills the same collection instance, so it mirrors the grid's whole
            // selection and bound views get change notifications. Rows that are not
            // CheckInCustomer are left out.
            selected.Clear();
            foreach (object item in grid.SelectedItems)
            {
                CheckInCustomer customer = item as CheckInCustomer;
                if (customer != null)
                {
                    selected.Add(customer);
                }
            }
        }
    }
}
