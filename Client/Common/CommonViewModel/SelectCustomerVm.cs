/*
 * Fills the customer-type choices from guestState.StateList and preselects the one matching
 * guestState.State. Codes 1 to 4 map to CustomTypeEnum names, and any other code is skipped.
 */
#region 引用

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Event;
using Common.ViewModelBase;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;

#endregion

namespace Common.CommonViewModel
{
    public class SelectCustomerVm : BaseViewModel
    {
        public SelectCustomerVm(GuestState guestState)
        {
            Refresh(guestState);

        }

        public void Refresh(GuestState guestState)
        {
            //状态
            CustomerType.Clear();
            // The list keeps StateList's order, and a repeated code adds its name again.
            foreach (int i in guestState.StateList)
            {
                switch (i)
                {
                    case 1:
                        CustomerType.Add(CustomTypeEnum.会员类型.ToString());
                        break;
                    case 2:
                        CustomerType.Add(CustomTypeEnum.单位.ToString());
                        break;
                    case 3:
                        CustomerType.Add(CustomTypeEnum.中介.ToString());
                        break;
                    case 4:
                        CustomerType.Add(CustomTypeEnum.会员.ToString());
                        break;
                    default: break;
                }
            }

            #region 选择初始状态（注意分单时，传进来的客人仅会员）
            // State is parsed as a CustomTypeEnum, and the resulting name is looked up among the
            // added types. If that type was not offered by StateList, SelectedCustomerType becomes
            // null.
            SelectedCustomerType = CustomerType.FirstOrDefault(x => x == Enum.Parse(typeof(CustomTypeEnum), guestState.State.ToString()).ToString());
            #endregion


        }

        #region 属性绑定
        /// <summary>
        /// 客人类型列表属性绑定
        /// </summary>
        private ObservableCollection<string> _CustomerType;
        public ObservableCollection<string> CustomerType
        {
            get { return _CustomerType ?? (_CustomerType = new ObservableCollection<string>()); }
            set
            {
                _CustomerType = value;
                RaisePropertyChanged("CustomerType");
            }
        }

        /// <summary>
        /// 选着的客人类型属性绑定
        /// </summary>
        private string _selectedCustomerType;
        public string SelectedCustomerType
        {
            get { return _selectedCustomerType; }
            set
            {
                _selectedCustomerType = value;
                RaisePropertyChanged("SelectedCustomerType");
            }
        }
        #endregion
    }
}
