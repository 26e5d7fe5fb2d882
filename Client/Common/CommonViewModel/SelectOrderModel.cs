/*
 * Lists orders whose room number matches SearchText as CheckInCustomer rows for the user to pick
 * from. Every assignment to SearchText reruns the query, and setting SelectCustomer updates
 * CanSave. In each row, the order number becomes CustomerCode, the guest name CustormerName, the
 * room number CustormerOther, and the archive number ArchivesNo.
 */
#region 引用

using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

#endregion

namespace Common.CommonViewModel
{
    public class SelectOrderModel : BaseViewModel
    {
        #region 初始化

        public SelectOrderModel()
        {
            // SearchText is null at construction, so the first query runs with a null room number.
            GetOrder();
        }

        private void GetOrder()
        {
 
            // The list is cleared first so results from an earlier search don't pile up.
            CustomerObc.Clear();

            var list = UserConnect.QueryUOrder(new TUOrder { _room_no=SearchText });
            foreach (var item in list)
            {
                CheckInCustomer createUIModel = new CheckInCustomer();
                createUIModel.CustomerCode = item._order_no;
                createUIModel.CustormerName = item._name;
                createUIModel.CustormerOther = item._room_no;
                createUIModel.ArchivesNo = item._archives_no;

                CustomerObc.Add(createUIModel);
            }
        }
        #endregion

        #region 属性绑定
        /// <summary>
        /// 保存按钮权限
        /// </summary>
        private bool _canSave;
        public bool CanSave
        {
            get { return _canSave; }
            set
            {
                _canSave = value;
                RaisePropertyChanged("CanSave");
            }
        }

        /// <summary>
        /// 可见性
        /// </summary>
        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }


        /// <summary>
        /// 选择的订单编码
        /// </summary>
        private CheckInCustomer _selectCustomer;
        public CheckInCustomer SelectCustomer
        {
            // Reading never yields null: an empty CheckInCustomer is created on demand. After
            // SelectCustomer is set to null, CanSave stays false even though the getter later
            // returns that empty instance.
            get { return _selectCustomer ?? (_selectCustomer = new CheckInCustomer()); }
            set
            {
                _selectCustomer = value;
                RaisePropertyChanged("SelectCustomer");
                // Save is enabled only while a row is selected.
                CanSave = _selectCustomer != null;
            }
        }

        /// <summary>
        /// 查询的订单编码
        /// </summary>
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


        /// <summary>
        /// 查询条件属性绑定
        /// </summary>
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
                // Each new search text immediately re-queries, replacing the whole list.
                GetOrder();
            }
        }
        #endregion
    }
}
