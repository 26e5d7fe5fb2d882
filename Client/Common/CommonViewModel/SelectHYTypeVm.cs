/*
 * Loads member types from the user service, filtered by the bound search text, and turns each one
 * into a CheckInCustomer row for a picker dialog. The constructor and the search command both run
 * Refresh, which clears and refills CustomerObc, so each search replaces the previous rows.
 * Confirm broadcasts the SelectCustomer collection through the MvvmLight messenger and then asks
 * the dialog view to close. Cancel only sends the close message.
 */
#region 引用

using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.Command;
using Common.ViewModelBase;
using Common.CommonView;
using GalaSoft.MvvmLight.Messaging;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

#endregion

namespace Common.CommonViewModel
{
    /// <summary>
    /// Member type picker. Each row is tagged with customer type "4".
    /// </summary>
    public class SelectHYTypeVm : BaseViewModel
    {
        #region 初始化

        public SelectHYTypeVm()
        {
            // At construction SearchText has not been set yet, so the first query is sent with a
            // null type name.
            Refresh();
        }

        private void Refresh()
        {
            // Clearing first makes each search replace the rows rather than add to them.
            CustomerObc.Clear();
            TUMemberType TUMemberType = new TUMemberType { _type_name = SearchText };
            var list = UserConnect.SearchUMemberType(TUMemberType);

            // Only the first type with _system_default "0" is removed. When there is none,
            // Remove(null) removes nothing.
            list.Remove(list.FirstOrDefault(x => x._system_default == "0"));
            // Each remaining type becomes one row: its type code is the customer code and its type
            // name is the display name, with level and remark copied across.
            foreach (var item in list)
            {
                CheckInCustomer createUIModel = new CheckInCustomer();
                createUIModel.CustomerType = "4";
                createUIModel.CustomerCode = item._type_code;
                createUIModel.CustormerName = item._type_name;
                createUIModel.Level = item._level;
                createUIModel.Remark = item._remark;

                CustomerObc.Add(createUIModel);
            }
            
        }
        #endregion

        #region 字段
        /// <summary>
        /// The three commands are created on the first read of their properties and reused after
        /// that.
        /// </summary>
        private RelayCommand _SearchCommand;         //搜索命令（查询条件）
        private RelayCommand _ConfirmCommand;         //确认命令
        private RelayCommand _CancleCommand;          //取消命令


        #endregion

        #region 属性绑定

        private ObservableCollection<CheckInCustomer> _customerObc;
        public ObservableCollection<CheckInCustomer> CustomerObc
        {
            get { return _customerObc ?? (_customerObc = new ObservableCollection<CheckInCustomer>()); }
            set
            {
                _customerObc = value;
                RaisePropertyChanged("CustomerObc");
            }
        }

        private ObservableCollection<CheckInCustomer> _selectCustomer;
        /// <summary>
        /// Nothing in this class adds to SelectCustomer; it holds whatever the bound view or
        /// another caller puts into it, and ConfirmCom sends it as it is.
        /// </summary>
        public ObservableCollection<CheckInCustomer> SelectCustomer
        {
            get { return _selectCustomer ?? (_selectCustomer = new ObservableCollection<CheckInCustomer>()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
            }
        }

        private string _searchText;
        /// <summary>
        /// Setting the text does not query; a new search runs only through SearchCommand.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }
        #endregion

        #region 命令
        public ICommand SearchCommand
        {
            get
            {
                return _SearchCommand ?? (_SearchCommand = new RelayCommand((object param) =>
                {
                    SearchCom();
                }));
            }
        }

        private void SearchCom()
        {
            Refresh();
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return _ConfirmCommand ?? (_ConfirmCommand = new RelayCommand((object param) =>
                {
                    ConfirmCom();
                }));
            }
        }

        private void ConfirmCom()
        {
            // The whole SelectCustomer collection is sent under the "SelectedCustomer" token
            // before the dialog is closed, so receivers get the selection first.
            Messenger.Default.Send<object>(SelectCustomer, "SelectedCustomer");
            Messenger.Default.Send<string, SelectCustomer>("CloseSelectCustomer");
        }

        public ICommand CancleCommand
        {
            get
            {
                return _CancleCommand ?? (_CancleCommand = new RelayCommand((object param) =>
                {
                    CancleCom();
                }));
            }
        }

        private void CancleCom()
        {
            // Cancel sends only the close message, so no selection is published; with Send<string,
            // SelectCustomer> the message goes only to recipients of the SelectCustomer view type.
            Messenger.Default.Send<string, SelectCustomer>("CloseSelectCustomer");
        }
        #endregion

        
    }
}
