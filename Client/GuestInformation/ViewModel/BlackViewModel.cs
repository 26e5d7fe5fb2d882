/*
 * Marks one guest as blacklisted. Init reloads the guest by id from the user service and fetches
 * the remark list of business type "LH". The view binds a remark to _SelectRemark, and
 * UpdateGuestInfo then writes the blacklist flag, reason, time and creator to the guest and saves
 * it.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.ServiceConnect;
using Model.UserModels;
using System;
using System.Collections.ObjectModel;
using Model.UserService;
using Model.HotelService;


namespace GuestInformation.ViewModel
{
    public class BlackViewModel : Common.ViewModelBase.BaseViewModel
    {
        #region 变量

        private ObservableCollection<THBusinessRemark> _businessremarklist;
        private string _selectremark;
        private TUGuest _editTuGuest;

        #endregion

        #region 构造
        public BlackViewModel()
        {

        }

        public void Init(TUGuest tuGuest)
        {                    
            // Only _id is set, so the search finds the guest by id and the record returned by the
            // service is edited, not the object passed in.
            var lst = UserConnect.SearchUGuest(new TUGuest {_id= tuGuest._id });
            if (lst.Count > 0)
            {
                EditTuGuest = lst[0];
            }
            else
            {
                // When no guest is found, the remark list is not loaded and EditTuGuest stays an
                // empty guest.
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.NOTFINDGUEST });
                return;
            }
            //获取列表
            BusinessRemarkList = HotelConnect.SearchHBusinessRemark(new THBusinessRemark() { _busi_type = "LH" });        
        }

        #endregion

        #region 属性
        /// <summary>
        /// 备注
        /// </summary>
        public ObservableCollection<THBusinessRemark> BusinessRemarkList
        {
            get
            {
                if (_businessremarklist == null)
                {
                    _businessremarklist = new ObservableCollection<THBusinessRemark>();
                }
                return _businessremarklist;
            }
            set
            {
                _businessremarklist = value;
                RaisePropertyChanged("BusinessRemarkList");
            }
        }
        /// <summary>
        /// 选择的备注
        /// </summary>
        public string _SelectRemark
        {
            get { return _selectremark; }
            set { _selectremark = value; RaisePropertyChanged("_SelectRemark"); }
        }


        public TUGuest EditTuGuest
        {
            // Lazily creates an empty guest, so bindings never see null.
            get { return _editTuGuest ?? (_editTuGuest = new TUGuest()); }
            set
            {
                _editTuGuest = value;
                RaisePropertyChanged("EditTuGuest");
            }
        }
        #endregion

        #region  命令
        public bool  UpdateGuestInfo()
        {
            // _black = 1 marks the guest as blacklisted; the reason is the remark selected in the
            // view and may be null if none was chosen.
            EditTuGuest._black = 1;
            EditTuGuest._black_reason = _SelectRemark;
            EditTuGuest._black_time = DateTime.Now;
            // The creator is the id of the currently logged-in user.
            EditTuGuest._black_creater = Common.User.GetUser()._user_id;
            var result = UserConnect.UpdateUGuest(EditTuGuest, null, true);
            if (!result)
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.ERROR0 });
            }
            else
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = Common.Constants.SUCCESS });
            }
            // Returns the save result so the caller can decide whether to close the window.
            return result;
        }
        #endregion

    }
}
