/*
 * Add/edit view model for one points accrual rule. The constructor fills the member-type list
 * without Constants.KYSK, preselects the rule's type and defaults the accrual method. OkAddOrEdit
 * checks name, member type, dates, amount and points in that order. It then stamps the activity
 * with the points activity type, member type and operator, and saves rule and activity together
 * through MemberConnect.SavePointActivivies. Any failure shows a message and returns false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Model.Member;
using Model.ServiceConnect;
using Model.UserService;

namespace MarketManager.ViewModel
{
    /// <summary>
    /// 积分规则增加、编辑VM: a rule with a new model (no activity id) is added, one from the list is updated.
    /// </summary>
    public class AddAccRuleNewViewModel : BaseViewModel
    {
        private MemberPointExchangeModel _addModel;
        private ObservableCollection<TUMemberType> _memberTypeList;

        public AddAccRuleNewViewModel(MemberPointExchangeModel memberPointExchangeModel)
        {
            DisPlayName = "积分规则";
            // A null model means a new rule.
            AddModel = memberPointExchangeModel ?? new MemberPointExchangeModel();
            MemberTypeList = UserConnect.SearchUMemberType(new TUMemberType());
            // When no type has that name, Remove gets null and the list is left as it was.
            MemberTypeList.Remove(MemberTypeList.FirstOrDefault(p => p._type_name == Constants.KYSK));
            // An existing rule preselects its own member type. A new rule, or one whose type was
            // removed above, gets the first remaining type, or null when the list is empty.
            AddModel.SelectTuMemberType = MemberTypeList.FirstOrDefault(x => x._id == AddModel.TMActivities._card_typeid)
                                          ?? MemberTypeList.FirstOrDefault();
            // Rules without a method default to "1", shown as 按房费计算 in PointTypeList.
            if (string.IsNullOrEmpty(AddModel.TMAccrule._accruletype))
            {
                AddModel.TMAccrule._accruletype = "1";
            }
        }

        public MemberPointExchangeModel AddModel
        {
            get { return _addModel; }
            set { _addModel = value; RaisePropertyChanged("AddModel"); }
        }

        /// <summary>会员类型 (散客 has no points)</summary>
        public ObservableCollection<TUMemberType> MemberTypeList
        {
            get { return _memberTypeList; }
            set { _memberTypeList = value; RaisePropertyChanged("MemberTypeList"); }
        }

        /// <summary>积分方式: the rule's _accruletype and its text.</summary>
        public Dictionary<string, string> PointTypeList
        {
            get
            {
                // Keys are the values stored in _accruletype; a new dictionary is built on each
                // read.
                return new Dictionary<string, string> { { "1", "按房费计算" }, { "2", "按间夜数计算" }, { "3", "按消费计算" } };
            }
        }

        /// <summary>
        /// Checks the input and saves the rule with its activity; false keeps the dialog open.
        /// </summary>
        public bool OkAddOrEdit()
        {
            var activities = AddModel.TMActivities;
            var rule = AddModel.TMAccrule;
            if (string.IsNullOrWhiteSpace(activities._activities_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入规则名称" });
                return false;
            }
            if (AddModel.SelectTuMemberType == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择会员类型" });
                return false;
            }
            // Dates are compared only when both are set, and equal begin and end dates pass;
            // either date may be left open.
            if (activities._begin_time != null && activities._end_time != null && activities._begin_time.Value > activities._end_time.Value)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "开始日期不能大于结束日期" });
                return false;
            }
            // Null and zero are refused alike, as is any negative value.
            if (rule._daymoney == null || rule._daymoney <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "金额(数量)需大于0" });
                return false;
            }
            if (rule._point == null || rule._point <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "积分需大于0" });
                return false;
            }
            // These are set from the dialog state on every save, overwriting whatever the model
            // carried.
            activities._activity_type = AccruleViewModel.PointActivityType;
            activities._card_typeid = AddModel.SelectTuMemberType._id;
            activities._operator = User.GetUser()._name;
            if (string.IsNullOrEmpty(rule._accrulename))
            {
                // An unnamed rule takes the activity's name.
                rule._accrulename = activities._activities_name;
            }
            try
            {
                var result = MemberConnect.SavePointActivivies(rule, activities);
                if (result == Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    return true;
                }
                // Constants.ERROR2 is shown as the member type already having a rule; any other
                // reply text is shown as returned.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = result == Constants.ERROR2 ? "该会员类型已有积分规则" : result });
            }
            catch (Exception ex)
            {
                // A thrown error shows its message and, like every other failure, returns false,
                // so the dialog stays open.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
            return false;
        }
    }
}
