/*
 * Backs the dialog that creates or edits a points-exchange rule together with its activity record.
 * The constructor loads member types from the server and drops the one named Constants.KYSK. It
 * then either adopts the passed model or fills defaults into a fresh one. IsGift and IsVoucher map
 * onto the rule's _exchange_type, and IsNormal and IsActivity exclude each other. OkAddOrEdit
 * validates in a fixed order, stamps activity type, card type, operator and hotel code, then saves
 * both records through MemberConnect and shows any failure as a message.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model.HotelService;
using Model.Member;
using Model.ServiceConnect;
using Model.UserService;

namespace MemberManagement.ViewModel
{
    /// <summary>
    /// View model behind the points-exchange promotion dialog. Passing null creates a new rule and
    /// passing an existing one edits it.
    /// </summary>
    public class AddAndEditPointExchangeActivityVm : BaseViewModel
    {
        public AddAndEditPointExchangeActivityVm(MemberPointExchangeModel memberPointExchangeModel)
        {
            TuMemberTypesList = UserConnect.SearchUMemberType(new TUMemberType());
            // If no type is named KYSK, Remove gets null and the list stays unchanged.
            TuMemberTypesList.Remove(TuMemberTypesList.FirstOrDefault(p => p._type_name == Constants.KYSK));
            if (memberPointExchangeModel != null)
            {
                AddMemberPointExchangeModel = memberPointExchangeModel;
                // The type is matched by id against the freshly loaded list, so the selection is
                // an item of TuMemberTypesList. A card type that was filtered out leaves the
                // selection null, and OkAddOrEdit then rejects it.
                AddMemberPointExchangeModel.SelectTuMemberType = TuMemberTypesList.FirstOrDefault(x => x._id == memberPointExchangeModel.TMActivities._card_typeid);
                // An edited rule counts as dated when either of its dates is set.
                IsActivity = memberPointExchangeModel.TMActivities._begin_time != null || memberPointExchangeModel.TMActivities._end_time != null;
            }
            else
            {
                // A new rule takes the first member type, or null when the list is empty, and
                // exchange type DHLX0, which IsGift reads as a gift.
                AddMemberPointExchangeModel.SelectTuMemberType = TuMemberTypesList.FirstOrDefault();
                AddMemberPointExchangeModel.TMPointExchangeRule._exchange_type = Constants.DHLX0;
            }
            // Set last so that exactly one flag ends up true: for a new rule IsActivity is still
            // false, so IsNormal becomes true.
            IsNormal = !IsActivity;
        }

        /// <summary>
        /// Starts as a fresh model so the new-rule branch of the constructor has an object to write
        /// into.
        /// </summary>
        private MemberPointExchangeModel _addMemberPointExchangeModel = new MemberPointExchangeModel();
        public MemberPointExchangeModel AddMemberPointExchangeModel
        {
            get { return _addMemberPointExchangeModel; }
            set { _addMemberPointExchangeModel = value; RaisePropertyChanged("AddMemberPointExchangeModel"); }
        }

        private ObservableCollection<TUMemberType> _tuMemberTypesList;
        public ObservableCollection<TUMemberType> TuMemberTypesList
        {
            get { return _tuMemberTypesList; }
            set { _tuMemberTypesList = value; RaisePropertyChanged("TuMemberTypesList"); }
        }

        /// <summary>兑换礼品</summary>
        public bool IsGift
        {
            // Any value other than DHLX1, null included, reads as a gift, so IsGift and IsVoucher
            // are never both false.
            get { return AddMemberPointExchangeModel.TMPointExchangeRule._exchange_type != Constants.DHLX1; }
            set
            {
                AddMemberPointExchangeModel.TMPointExchangeRule._exchange_type = value ? Constants.DHLX0 : Constants.DHLX1;
                RaisePropertyChanged("IsGift");
                // IsVoucher has no field of its own, so its change is raised here as well.
                RaisePropertyChanged("IsVoucher");
            }
        }

        /// <summary>兑换代金券</summary>
        public bool IsVoucher
        {
            get { return !IsGift; }
            set { IsGift = !value; }
        }

        private bool _isNormal;
        public bool IsNormal
        {
            get { return _isNormal; }
            set
            {
                _isNormal = value;
                RaisePropertyChanged("IsNormal");
                // Only true clears the other flag. Setting false leaves both flags false until the
                // view sets the other one.
                if (_isNormal)
                {
                    IsActivity = false;
                }
            }
        }

        private bool _isActivity;
        public bool IsActivity
        {
            get { return _isActivity; }
            set
            {
                _isActivity = value;
                RaisePropertyChanged("IsActivity");
                if (_isActivity)
                {
                    // IsNormal's setter reacts only to true, so setting it false here does not
                    // call back into this setter.
                    IsNormal = false;
                }
            }
        }

        /// <summary>
        /// Checks the input and saves the rule with its activity; false keeps the dialog open.
        /// </summary>
        public bool OkAddOrEdit()
        {
            var activities = AddMemberPointExchangeModel.TMActivities;
            var rule = AddMemberPointExchangeModel.TMPointExchangeRule;
            if (string.IsNullOrWhiteSpace(activities._activities_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入活动名称" });
                return false;
            }
            if (AddMemberPointExchangeModel.SelectTuMemberType == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择会员类型" });
                return false;
            }
            if (IsActivity)
            {
                // Dates are checked only in dated mode. The checks run in this order, and the
                // first failure shows its message and keeps the dialog open.
                if (activities._begin_time == null || activities._end_time == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "活动日期不能为空" });
                    return false;
                }
                // Equal dates pass; only a begin date later than the end date fails.
                if (activities._begin_time.Value > activities._end_time.Value)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "活动开始日期不能大于结束日期" });
                    return false;
                }
            }
            else
            {
                // An undated rule is saved with both dates cleared, even if dates had been typed
                // in.
                activities._begin_time = null;
                activities._end_time = null;
            }
            // Null, zero and negative point counts all get the same message.
            if (rule._need_point == null || rule._need_point <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入所需积分" });
                return false;
            }
            if (string.IsNullOrWhiteSpace(rule._giftvoucher))
            {
                // The message names a gift or a voucher according to the current exchange type.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = IsGift ? "请输入兑换礼品" : "请输入代金券" });
                return false;
            }
            // These writes change the model the caller passed in, even if the save that follows
            // fails.
            activities._activity_type = Constants.HDLX3;
            activities._card_typeid = AddMemberPointExchangeModel.SelectTuMemberType._id;
            activities._operator = User.GetUser()._name;
            // An existing hotel code is kept; only an empty one takes the logged-in user's code.
            if (string.IsNullOrEmpty(activities._hotel_code))
            {
                activities._hotel_code = User.GetUser()._hotel_code;
            }
            try
            {
                var result = MemberConnect.SavePointExchangeRuleActivivies(rule, activities);
                // Any other returned string is the server's error text and is shown as is. An
                // exception from the call is shown by its message, and both cases return false.
                if (result == Constants.SUCCESS)
                {
                    return true;
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result });
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
            return false;
        }
    }
}
