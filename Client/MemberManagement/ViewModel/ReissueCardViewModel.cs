/*
 * Holds the member-and-guest object for a card reissue view. The getter creates an empty instance
 * on first read, so it never returns null, and replacing the object raises change notification.
 */
using Common.ViewModelBase;
using log4net;
using Model.ServiceConnect;
using Model.UserModels;
using System.Windows;
namespace MemberManagement.ViewModel
{
    class ReissueCardViewModel : BaseViewModel
    {



        #region 绑定属性
        MemberAndGuest _memberAndGuest;
        /// <summary>
        /// 会员和客人对象
        /// </summary>
        public MemberAndGuest MemberAndGuest
        {
            get
            {
                if (_memberAndGuest == null)
                {
                    _memberAndGuest = new MemberAndGuest();
                }
                return _memberAndGuest;
            }
            set
            {
                _memberAndGuest = value;
                RaisePropertyChanged("MemberAndGuest");
            }
        }
        #endregion
    }
}
