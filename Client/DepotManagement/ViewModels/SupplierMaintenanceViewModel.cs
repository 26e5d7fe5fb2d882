/*
 * Backs the supplier list screen, with commands to add, edit and toggle the stopped state of a
 * supplier. Refresh replaces SuppliersList with the service result for a blank filter. Add and
 * edit both open the AddSupplier dialog modally, and the edit path changes the dialog's header;
 * after an add, the list is reloaded. Stop copies the chosen supplier into a new object with its
 * _stop flag flipped and sends it as an update. The list is reloaded only when that update
 * succeeds.
 */
using System.Collections.ObjectModel;

using Common.ViewModelBase;
using Model;
using DepotManagement.ChildWindow;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using Model.WWarehouseService;
using Common.Event;
using System.Windows.Input;
using Model.ServiceConnect;
using Model.HotelService;


namespace DepotManagement.ViewModels
{
    public class SupplierMaintenanceViewModel : BaseViewModel
    {
        #region 字段

        private ObservableCollection<TWSupplier> _suppliersList;
        private TWSupplier _addSupplier;

        #endregion

        #region 构造

        public SupplierMaintenanceViewModel()
        {
            Refresh();

        }

        public void Refresh()
        {
            // The empty collection is replaced at once by the query result below.
            SuppliersList = new ObservableCollection<TWSupplier>();
            TWSupplier tWSupplier = new TWSupplier();
            SuppliersList = WareHouseConnect.SearchWSupplier(tWSupplier,"0");

        }

        #endregion

        #region 属性

        public ObservableCollection<TWSupplier> SuppliersList
        {

            get
            {
                return _suppliersList;
            }
            set
            {
                _suppliersList = value;
                this.RaisePropertyChanged("SuppliersList");
            }

        }

        public TWSupplier AddSupplier
        {
            get
            {
                if (_addSupplier == null)
                {
                    // Created lazily, so reads before any selection get an empty supplier instead
                    // of null.
                    _addSupplier = new WSupplier();
                }
                return _addSupplier;
            }
            set
            {

                _addSupplier = value;
                this.RaisePropertyChanged("AddSupplier");
            }
        }

        /// <summary>
        /// 保存或者修改Supplier
        /// </summary>
        /// <param name="obj">供应商实体</param>
        private void ExecAdd(object obj)
        {
            // The command parameter may be anything; when it is not a TWSupplier, the dialog
            // receives null.
            TWSupplier supplier = obj as TWSupplier;
            AddSupplier tool = new AddSupplier(supplier);
            //将打开的window定位在mainwindow的中间
            tool.Owner = Application.Current.MainWindow;
            // Blocks until the dialog closes, so Refresh runs after any save the dialog made.
            tool.ShowDialog();
            //加载后刷新列表
            this.Refresh();
        }

        private bool CanExec(object obj)
        {
            return true;
        }

        #endregion

        #region 命令
        /// <summary>
        /// 新增供应商命令
        /// </summary>
        public DelegateCommand<object> AddCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecAdd, CanExec);
            }
        }

      
        /// <summary>
        /// 修改供应商命令
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                // Typed command: the parameter is passed as a TWSupplier, and with no can-execute
                // delegate the command is always enabled.
                return new DelegateCommand<TWSupplier>(ExcuteEditCommand);
            }
        }

        void ExcuteEditCommand(TWSupplier obj)
        {
            TWSupplier supplier = obj;
            AddSupplier tool = new AddSupplier(supplier);

            tool.Header = "修改供应商";
            //将打开的window定位在mainwindow的中间
            tool.Owner = Application.Current.MainWindow;
            tool.ShowDialog();

        }


        /// <summary>
        /// 停用供应商命令
        /// </summary>
        public ICommand StopCommand
        {
            get
            {
                return new DelegateCommand<TWSupplier>(ExcuteStopCommand);
            }
        }

        void ExcuteStopCommand(TWSupplier obj)
        {
            // Setting AddSupplier raises a change notification for the row being acted on.
            AddSupplier = obj;
            TWSupplier supplier = new TWSupplier { _id = AddSupplier._id };

            // The flag flips: a supplier with _stop of 1 becomes 0, and any other value, including
            // null, becomes 1.
            if (AddSupplier._stop == 1 && AddSupplier._stop != null)
            {
                // Every field set here is copied from the row; only _stop differs from the source.
                supplier = new TWSupplier
                {
                    _id = AddSupplier._id,
                    _supplier_code = AddSupplier._supplier_code,
                    _supplier_title = AddSupplier._supplier_title,
                    _linkman = AddSupplier._linkman,
                    _tel = AddSupplier._tel,
                    _address = AddSupplier._address,
                    _fax = AddSupplier._fax,
                    _remark = AddSupplier._remark,
                    _stop = 0
                };

            }
            else
            {
                supplier = new TWSupplier
                {
                    _id = AddSupplier._id,
                    _supplier_code = AddSupplier._supplier_code,
                    _supplier_title = AddSupplier._supplier_title,
                    _linkman = AddSupplier._linkman,
                    _tel = AddSupplier._tel,
                    _address = AddSupplier._address,
                    _fax = AddSupplier._fax,
                    _remark = AddSupplier._remark,
                    _stop = 1
                };
            }

            bool flag = WareHouseConnect.UpdateWSupplier(supplier);

            if (!flag)
            {

                // On failure the list is left as it was.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败" });
                return;
            }

            // Clears the bound collection before replacing it with a fresh query, so the stop
            // state shown comes from the server.
            SuppliersList.Clear();
            TWSupplier tWSupplier = new TWSupplier();
            SuppliersList = WareHouseConnect.SearchWSupplier(tWSupplier, "0");
        }
        #endregion


    }
}
