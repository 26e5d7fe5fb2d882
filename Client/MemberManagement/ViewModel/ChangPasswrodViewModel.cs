/*
 * Changes a member's password. The method validates the entered values, then calls
 * UserConnect.UpdatePwd with the member held in MemberAndGuest, and it reports every result
 * through CustomShowMessage and a bool return. The member must be set on MemberAndGuest before the
 * call.
 */
using System;
using Common.ViewModelBase;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Common.Command;
using Common.ComboxModel;
using MemberManagement.ChildWindow;
using Model.UserService;
using Model.UserModels;
using Model.ServiceConnect;
using Common.Event;

namespace MemberManagement.ViewModel
{
   public class ChangPasswrodViewModel : BaseViewModel
    {
        /// <summary>
        /// Checks run in order: new password, confirmation, old password, then sameness. isRem set
        /// to true lets the old password be blank. The confirmation is passed to the service and is
        /// not compared with newPwd here.
        /// </summary>
        public bool UpdateChangedCard(string oldPwd,string newPwd,string okNewPwd,bool isRem)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(newPwd))
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.NEWPWD });
                    return false;
                }

                if (string.IsNullOrWhiteSpace(okNewPwd))
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.OKNEWPWD });
                    return false;
                }
                // The old password is required only when isRem is false.
                if ((string.IsNullOrWhiteSpace(oldPwd)) && isRem==false)
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.OLDPWD });
                    return false;
                }
                // The comparison is ordinal and case-sensitive, so "abc" against "abc" is rejected
                // and "abc" against "ABC" is allowed; a blank old password with isRem true cannot
                // match, because a blank new one was already refused.
                if (oldPwd== newPwd)
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.SamePWD });
                    return false;
                }
                var result = UserConnect.UpdatePwd(MemberAndGuest.TuMember,oldPwd,newPwd, okNewPwd,isRem);
                // Only the SUCCESS constant counts as success; any other text from the service is
                // shown as the error.
                if (result.Equals(Common.Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.SUCCESS });
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler temp3 = CustomShowMessage.ShowMessage;
                    temp3(null, new EventHandlerArgs { Message = result });
                    return false;
                }
               
            }
                     catch ( Exception ex)
            {
                // Exceptions from the service call become a message and a false result.
                CustomShowMessage.ShowMessageEventHandler temp2 = CustomShowMessage.ShowMessage;
                temp2(null, new EventHandlerArgs { Message = ex.Message });
                return false;
            }
        }
        private MemberAndGuest _memberAndGuest;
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
    }
}
