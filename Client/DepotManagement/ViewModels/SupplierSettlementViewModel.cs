/*
 * Backs a supplier settlement screen: a supplier picker, a per-supplier schedule of payables, a
 * detail list for a chosen schedule row, and commands for payment, refund and saving an opening
 * balance. Selecting a supplier, including the "全部" entry placed first, reloads the schedule list
 * through the SelectedSupplier setter. Selecting a schedule row reloads the detail list by that
 * row's supplier code. Refresh fills the picker, which already triggers a schedule load, and then
 * loads the schedule again explicitly. Payment and refund open modal windows and reload the
 * schedule when they close. Saving recomputes the opening balance from the row's amounts before
 * sending it, then reloads the schedule and the detail list.
 */
using Common.ViewModelBase;
using System.Collections.ObjectModel;

using Microsoft.Practices.Prism.Commands;
using DepotManagement.ChildWindow;
using System.Windows;
using Model;
using Model.WWarehouseService;
using Model.DepotModels;
using Model.ServiceConnect;
using Model.HotelService;
using Common.WWareHouseRefrence;

namespace DepotManagement.ViewModels
{
    public class SupplierSettlementViewModel : BaseViewModel
    {
        #region 字段 
        /// <summary>
        /// Holds suppliers with a leading "全部" placeholder that has no supplier code.
        /// </summary>
        private ObservableCollection<TWSupplier> _SupplierList = new ObservableCollection<TWSupplier>();

        private ObservableCollection<SupplierSchedule> _SupplierScheduleList = new ObservableCollection<SupplierSchedule>();
        private ObservableCollection<SupplierSchedule> _SupplierScheduleListDetail = new ObservableCollection<SupplierSchedule>();

        private TWSupplier _SelectedSupplier = new WSupplier();
        /// <summary>
        /// Set directly after a save so the detail list can be reloaded without raising a change
        /// notification.
        /// </summary>
        private SupplierSchedule _SelectedSupplierDetail = new SupplierSchedule();
        #endregion

        #region 构造函数

        public SupplierSettlementViewModel()
        {
            Refresh();
        }
        #endregion

        #region 方法
        public void Refresh()
        {
            GetWareHouse();
            // Runs after GetWareHouse so the query uses the selection that call just made.
            GetSupplierSchedule();
        }

        private void GetSupplierSchedule()
        {
            // SelectedSupplier never returns null, so this read works even with no selection;
            // while the placeholder is selected, the supplier code sent is null.
            ObservableCollection<SupplierSchedule> rstlist = WareHouseConnect.SelectTWAccountsPayable(new TWUnitAccount { _supplier_code = SelectedSupplier._supplier_code });
            SupplierScheduleList = rstlist;
        }
        private void GetWareHouse()
        {
            ObservableCollection<TWSupplier> rstlist = WareHouseConnect.SearchWSupplier(new TWSupplier(),"1");
            // The placeholder goes at index 0 and is then selected, so its null code is what the
            // schedule query receives.
            rstlist.Insert(0, new TWSupplier { _supplier_title = "全部" });
            // Setting the property runs getSelectSupplier, so the schedule loads here before the
            // picker list is even assigned.
            SelectedSupplier = rstlist[0];
            SupplierList = rstlist;
        }
        #endregion

        #region 属性
        public ObservableCollection<TWSupplier> SupplierList
        {
            get
            {
                return _SupplierList;
            }
            set
            {
                _SupplierList = value;
                this.RaisePropertyChanged("SupplierList");
            }
        }

        public ObservableCollection<SupplierSchedule> SupplierScheduleList
        {
            get
            {
                return _SupplierScheduleList;
            }
            set
            {
                _SupplierScheduleList = value;
                this.RaisePropertyChanged("SupplierScheduleList");
            }
        }

        public ObservableCollection<SupplierSchedule> SupplierScheduleListDetail
        {
            get
            {
                return _SupplierScheduleListDetail;
            }
            set
            {
                _SupplierScheduleListDetail = value;
                this.RaisePropertyChanged("SupplierScheduleListDetail");
            }
        }
        public TWSupplier SelectedSupplier
        {
            get
            {
                // A null selection is hidden behind a new empty supplier; the backing field itself
                // stays null.
                if (_SelectedSupplier != null)
                {
                    return _SelectedSupplier;
                }
                else
                {
                    return new TWSupplier();
                }

            }
            set
            {
                _SelectedSupplier = value;
                this.RaisePropertyChanged("SelectedSupplier");
                getSelectSupplier();

            }
        }

        private void getSelectSupplier()
        {
            TWUnitAccount tWUnitAccount = new TWUnitAccount();
            // Checks the backing field, not the property, because the property is never null.
            if (_SelectedSupplier == null)
            {
                return;
            }
            tWUnitAccount._supplier_code = _SelectedSupplier._supplier_code;
            // Replaces the schedule list; the detail list keeps its rows until a schedule row is
            // selected.
            SupplierScheduleList = WareHouseConnect.SelectTWAccountsPayable(tWUnitAccount);
        }
        public SupplierSchedule SelectedSupplierDetail
        {
            get
            {
                return _SelectedSupplierDetail;
            }
            set
            {
                _SelectedSupplierDetail = value;
                this.RaisePropertyChanged("SelectedSupplierDetail");
                // Each new row selection queries the detail list for that row's supplier.
                getSelectSupplierDetail();
            }
        }

        private void getSelectSupplierDetail()
        {
            TWSupplierSchedule tWSupplierSchedule = new TWSupplierSchedule();
            // A null selection, such as when the grid clears, skips the query and keeps the old
            // detail rows.
            if (_SelectedSupplierDetail == null)
            {
                return;
            }
            tWSupplierSchedule._supplier_code = _SelectedSupplierDetail._supplier_code;
            SupplierScheduleListDetail = WareHouseConnect.SearchWSupplierSchedule(tWSupplierSchedule);
        }
        #endregion

        #region 命令

        /// <summary>
        /// 切换供应商筛选
        /// </summary>
        public DelegateCommand SelectChangCommand
        {
            get
            {
                return new DelegateCommand(ExecSelect, CanSelect);
            }
        }

        private void ExecSelect()
        {
        }

        private bool CanSelect()
        {
            return true;
        }

        /// <summary>
        /// 查询历史往来
        /// </summary>
        public DelegateCommand QueryCommand
        {
            get
            {
                return new DelegateCommand(ExecQuery, CanExecQuery);
            }
        }
        private void ExecQuery()
        {
            this.GetSupplierSchedule();
        }
        private bool CanExecQuery()
        {
            return true;
        }

        /// <summary>
        /// 付款
        /// </summary>
        public DelegateCommand PaymentCommand
        {
            get
            {
                return new DelegateCommand(ExecPayment, CanExecPayment);
            }
        }
        void ExecPayment()
        {
            ChildWindow.PaymentWindow tool = new ChildWindow.PaymentWindow();
            tool.Owner = Application.Current.MainWindow;
           // Blocks until the payment window closes; the schedule is then reloaded for the current
           // supplier so the new payment shows.
           tool.ShowDialog();
           GetSupplierSchedule();
        }
        bool CanExecPayment()
        {
            return true;
        }

        /// <summary>
        /// 退款
        /// </summary>
        public DelegateCommand RefundCommand
        {

            get
            {
                return new DelegateCommand(ExecRefund, CanExecRefund);
            }
        }
        void ExecRefund()
        {
            RefundWindow tool = new RefundWindow();
            tool.Owner = Application.Current.MainWindow;
            // Same pattern as payment: the window is modal, and the schedule is reloaded after it
            // closes.
            tool.ShowDialog();
            GetSupplierSchedule();
        }
        bool CanExecRefund()
        {
            return true;
        }

        /// <summary>
        /// 保存期初余额
        /// </summary>
        public DelegateCommand<object> SaveCommand
        {

            get
            {
                return new DelegateCommand<object>(ExecSave, CanSave);
            }
        }

        private bool CanSave(object obj)
        {
            return true;
        }

        private void ExecSave(object obj)
        {
            TWSupplierSchedule tWSupplierSchedule = new TWSupplierSchedule();
            // The command parameter is expected to be the schedule row; its amounts are copied
            // into a new object for the save.
            TWSupplierSchedule supplierSchedule = obj as TWSupplierSchedule;
            tWSupplierSchedule._initial_amount = supplierSchedule._initial_amount;
            tWSupplierSchedule._initial_balance = supplierSchedule._initial_balance;
            tWSupplierSchedule._payment_amount = supplierSchedule._payment_amount;
            tWSupplierSchedule._purchase_amount = supplierSchedule._purchase_amount;
            tWSupplierSchedule._return_amount = supplierSchedule._return_amount;
            tWSupplierSchedule._supplier_refund = supplierSchedule._supplier_refund;
            tWSupplierSchedule._supplier_code = supplierSchedule._supplier_code;
            tWSupplierSchedule._initial_amount = supplierSchedule._initial_amount;

            // Opening balance = purchases minus supplier refunds minus (payments minus returns)
            // plus the initial amount. For example, purchases 1000, refunds 100, payments 500,
            // returns 50 and initial 200 give 1000 - 100 - 450 + 200 = 650. The _initial_balance
            // copied above is overwritten by this result.
            tWSupplierSchedule._initial_balance = tWSupplierSchedule._purchase_amount - tWSupplierSchedule._supplier_refund - (tWSupplierSchedule._payment_amount - tWSupplierSchedule._return_amount) + supplierSchedule._initial_amount;
            bool isSave = WareHouseConnect.SaveWSupplierSchedule(tWSupplierSchedule);
            if (isSave)
            {
                // On success the message shows first, and then the schedule reloads.
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.SUCCESS });
                GetSupplierSchedule();
                // Reads the same parameter as a SupplierSchedule; if it is not one, the field
                // becomes null and the detail reload below returns at once.
                _SelectedSupplierDetail = obj as SupplierSchedule;
                getSelectSupplierDetail();
            }
            else
            {
                // On failure neither list is reloaded.
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.ERROR0 });
            }
        }
        #endregion
    }
}
