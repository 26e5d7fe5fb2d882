/*
 * Gives a member a new card number. UpdateChangedCard rejects a blank number, then searches
 * members by that number and refuses if any exists, and only then asks the user service to move
 * MemberAndGuest.TuMember to NewCardNo with Remark. Every outcome, including exceptions, is shown
 * through CustomShowMessage, and the bool return tells the caller whether the change went through.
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
  public  class ChangCardViewModel :BaseViewModel
    {
        public bool UpdateChangedCard()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(NewCardNo))
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = Common.Constants.CARDNONOTNULL });
                    return false;
                }
                // Any member already holding the number blocks the change, including the same
                // member entering the card number it already has.
                var list= UserConnect.SearchUMember(new TUMember {_card_no= NewCardNo });
                if (list.Count >0)
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message =Common.Constants.MemberCardNo });
                    return false;
                }
                var result = UserConnect.UpdateChangedCard(MemberAndGuest.TuMember,NewCardNo,Remark);
                // The service answers with a string; only the SUCCESS constant counts, and any
                // other text is shown to the user as the reason.
                if (result.Equals(Common.Constants.SUCCESS))
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message =Common.Constants.SUCCESS });
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler temp = CustomShowMessage.ShowMessage;
                    temp(null, new EventHandlerArgs { Message = result  });
                    return false;
                }
            }
            catch ( Exception ex)
            {
                // An exception from either service call becomes a message and a false result, so
                // callers never see it thrown.
                CustomShowMessage.ShowMessageEventHandler temp2 = CustomShowMessage.ShowMessage;
                temp2(null, new EventHandlerArgs { Message = ex.Message });
                return false;
            }
        }

        private MemberAndGuest _memberAndGuest;
        /// <summary>
        /// The getter never returns null; the member whose card changes is read from it when
        /// UpdateChangedCard runs, so the caller sets it first.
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

        private string _newCardNo;
        public string NewCardNo
        {
            get
            {
                return _newCardNo;
            }
            set
            {
                _newCardNo = value;
                RaisePropertyChanged("NewCardNo");
            }
        }

        private string _remark;
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
                RaisePropertyChanged("Remark");
            }
        }
    }
}
