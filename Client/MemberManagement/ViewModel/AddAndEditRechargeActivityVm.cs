/*
 * Backs a view that creates or edits a recharge activity: a set of tiered rules, each giving
 * either a bonus ratio or a fixed bonus amount, tied to one member card type and optionally to a
 * date range. The constructor loads member types and, in edit mode, rebuilds the editable
 * RuleModelList from the stored rows. Commands let the view add or remove rows, and _flag on the
 * activity is set or cleared as rows or key fields change. OkAddOrEdit copies the rows back into
 * the rule's lists, stamps activity fields, runs CheckData and only then saves through
 * MemberConnect.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Model.Member;
using Model.MemberService;
using Model.ServiceConnect;
using Model.UserService;

namespace MemberManagement.ViewModel
{
    public class AddAndEditRechargeActivityVm:BaseViewModel
    {
        /// <summary>
        /// A null rechargeRule means add mode, where only the member type list and its default
        /// selection are prepared. A non-null rule means edit mode and replaces the fresh model, so
        /// the list is loaded again for it further down.
        /// </summary>
        public AddAndEditRechargeActivityVm(MemberRechargeRuleModel rechargeRule)
        {
            AddMemberRechargeRule.TuMemberTypesList = UserConnect.SearchUMemberType(new TUMemberType());
            // The type named "散客" is removed before a default is chosen, and the default then
            // skips the type named Constants.KYSK; if no type is left, TUMemberType is null.
            AddMemberRechargeRule.TuMemberTypesList.Remove(AddMemberRechargeRule.TuMemberTypesList.Where(p => p._type_name == "散客").FirstOrDefault());
            AddMemberRechargeRule.TUMemberType = AddMemberRechargeRule.TuMemberTypesList.FirstOrDefault(x => x._type_name != Constants.KYSK);

            if (rechargeRule!=null)
            {
                AddMemberRechargeRule = rechargeRule;
                ObservableCollection<MemberRechargeRuleModel> ruleModelList = MemberConnect.QueryTMActivities(
                    new TMActivities() { _id = rechargeRule.TMActivities._id });
                if (ruleModelList.Count>0)
                {
                    foreach (MemberRechargeRuleModel memberRechargeRule in ruleModelList)
                    {
                        var ruleModel = new RuleModel();
                        ruleModel.RuleTMAmountPresentRule = memberRechargeRule.TMAmountPresentRule;
                        ruleModel.RuleTMStoreValueMode = memberRechargeRule.TMStoreValueMode;
                        // Mode 0 is shown as rate and mode 1 as money; any other value keeps the
                        // RuleModel default of rate mode. The setters clear the other mode's field
                        // on the objects just assigned, so a loaded rate row has its present
                        // amount set to null and a money row its ratio.
                        if(memberRechargeRule.TMStoreValueMode._present_mode==0&&memberRechargeRule.TMStoreValueMode._present_mode!=null)
                        {
                            ruleModel.IsRate = true;
                            ruleModel.IsEnabledRate = true;
                            ruleModel.IsEnabledMoney = false;
                        }
                        else if (memberRechargeRule.TMStoreValueMode._present_mode == 1 && memberRechargeRule.TMStoreValueMode._present_mode != null)
                        {
                            ruleModel.IsMoney = true;
                            ruleModel.IsEnabledMoney = true;
                            ruleModel.IsEnabledRate = false;
                        }
                        RuleModelList.Add(ruleModel);
                    }
                }

                // The list built at the top was attached to the default model that was just
                // replaced, so it is loaded again onto the edited rule.
                AddMemberRechargeRule.TuMemberTypesList = UserConnect.SearchUMemberType(new TUMemberType());
                AddMemberRechargeRule.TuMemberTypesList.Remove(AddMemberRechargeRule.TuMemberTypesList.Where(p => p._type_name == "散客").FirstOrDefault());
                // The activity and card type are taken from the first returned row. When the query
                // returns nothing, the values already on the rule are kept.
                if (ruleModelList.Count > 0)
                {
                    AddMemberRechargeRule.TMActivities = ruleModelList[0].TMActivities;
                    // Matching by id picks the element from the reloaded list; with no id match
                    // the selection becomes null.
                    AddMemberRechargeRule.TUMemberType = AddMemberRechargeRule.TuMemberTypesList.FirstOrDefault(x => x._id == ruleModelList[0].TUMemberType._id);
                }
                // No begin and no end time opens the rule as unlimited (IsNormal); any date
                // present opens it as a timed activity.
                if ((AddMemberRechargeRule.TMActivities._begin_time == null && AddMemberRechargeRule.TMActivities._end_time == null))
                {
                    IsNormal = true;
                }
                else
                {
                    IsActivity = true;
                }
            }
        }

        private MemberRechargeRuleModel _addMemberRechargeRule = new MemberRechargeRuleModel();

        public MemberRechargeRuleModel AddMemberRechargeRule
        {
            get { return _addMemberRechargeRule; }
            set
            {
                _addMemberRechargeRule = value;
                RaisePropertyChanged("AddMemberRechargeRule");
            }
        }

        /// <summary>
        /// 新增或修改储值规则
        /// </summary>
        public bool OkAddOrEdit()
        {
            // Both lists are cleared and rebuilt from the rows on each call, so a retry after
            // failed validation does not add the same entries twice.
            AddMemberRechargeRule.TmStoreValueModeList.Clear();
            AddMemberRechargeRule.TmAmountPresentRuleList.Clear();
            if (RuleModelList.Count > 0)
            {
                foreach (var tmStoreValueMode in RuleModelList)
                {
                    if (tmStoreValueMode.RuleTMStoreValueMode != null)
                    {
                        // The mode is written back from the radio state, 0 for rate and 1 for
                        // money, and CheckData reads this value.
                        if (tmStoreValueMode.IsRate)
                            tmStoreValueMode.RuleTMStoreValueMode._present_mode = 0;
                        else
                            tmStoreValueMode.RuleTMStoreValueMode._present_mode = 1;
                        AddMemberRechargeRule.TmStoreValueModeList.Add(tmStoreValueMode.RuleTMStoreValueMode);
                    }
                    if (tmStoreValueMode.RuleTMAmountPresentRule != null)
                    {
                        AddMemberRechargeRule.TmAmountPresentRuleList.Add(tmStoreValueMode.RuleTMAmountPresentRule);
                    } 
                }
            }

            // The handler sets _flag to 0 when _card_typeid, _begin_time or _end_time report a
            // change. It is attached before the assignments below, so those assignments clear the
            // flag if TMActivities raises notifications under those names.
            AddMemberRechargeRule.TMActivities.PropertyChanged += TMActivities_PropertyChanged;

            AddMemberRechargeRule.TMActivities._activity_type = 1;
            // The card type id comes from the selected member type, and the operator name from
            // Common.User.GetUser().
            AddMemberRechargeRule.TMActivities._card_typeid = AddMemberRechargeRule.TUMemberType._id;
            AddMemberRechargeRule.TMActivities._operator = Common.User.GetUser()._name;
            // Untimed rules drop any dates left from editing, which is also how the constructor
            // recognises them as unlimited on reload.
            if (!IsActivity)//无时间限制
            {
                AddMemberRechargeRule.TMActivities._begin_time = null;
                AddMemberRechargeRule.TMActivities._end_time = null;
            }
            var paramBool = CheckData();
            if (paramBool)
            {
                // Any result other than Constants.SUCCESS is treated as error text and shown; the
                // method then returns false, as it does after failed validation.
                var saveRechargeActivivies = MemberConnect.SaveRechargeActivivies(AddMemberRechargeRule);
                if (saveRechargeActivivies == Constants.SUCCESS)
                {
                    return true;
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = saveRechargeActivivies});
            }
                return false;
            
        }

        private void TMActivities_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName== "_card_typeid" || e.PropertyName == "_begin_time" || e.PropertyName== "_end_time")
            {
                AddMemberRechargeRule.TMActivities._flag = 0;

            }
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        private bool CheckData()
        {
            // Checks run in a fixed order and stop at the first failure, showing one message and
            // returning false. A null name fails here; an empty string passes this check.
            if (AddMemberRechargeRule.TMActivities._activities_name == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs {Message = "请输入活动名称"});
                return false;
            }
            if (IsActivity)
            {
                if (AddMemberRechargeRule.TMActivities._begin_time==null||AddMemberRechargeRule.TMActivities._end_time==null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "活动日期不能为空" });
                    return false;
                }
                // Equal begin and end dates pass; only a begin later than the end fails. The null
                // check above guarantees both values exist here.
                if (AddMemberRechargeRule.TMActivities._begin_time.Value > AddMemberRechargeRule.TMActivities._end_time.Value)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "活动开始日期不能大于结束日期" });
                    return false;
                }
            }
            // At least one rule row is required; an empty list fails with its own message.
            if (RuleModelList.Count > 0)
            {
                foreach (var ruleModel in RuleModelList)
                {
                    if (ruleModel.RuleTMAmountPresentRule._present_begin==null)
                    {
                        CustomShowMessage.ShowMessage(null,new EventHandlerArgs{Message = "请输入分段金额"});
                        return false;
                    }
                    // Rate rows need a ratio that is neither null nor 0. Rows with mode 1 or a
                    // null mode fall through to the amount check: a money row with present amount
                    // 50 passes, while 0 or null fails.
                    if ((ruleModel.RuleTMStoreValueMode._present_mode == 0 && ruleModel.RuleTMStoreValueMode._present_mode != null))
                    {
                        if (!(ruleModel.RuleTMStoreValueMode._ratio==0|| ruleModel.RuleTMStoreValueMode._ratio == null))
                        {
                            continue;
                        }
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入赠送比例" });
                        return false;
                    }
                    if (!(ruleModel.RuleTMAmountPresentRule._present_amount == 0 || ruleModel.RuleTMAmountPresentRule._present_amount == null))
                    {
                        continue;
                    }
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请输入赠送金额" });
                    return false;
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null,new EventHandlerArgs{Message = "请增加储值规则"});
                return false;
            }
            return true;
        }

        /// <summary>
        /// 删除储值规则
        /// </summary>
        public ICommand BtnDelete
        {
            get
            {
                // A new command instance is created on each read of the property.
                return new DelegateCommand<object>(ExcuteDeleteRule);
            }
        }

        /// <summary>
        /// The command parameter is cast to decimal? and used as the row key: the first row whose
        /// _present_begin equals it is removed, so when two rows share a start amount only the
        /// first goes.
        /// </summary>
        private void ExcuteDeleteRule(object obj)
        {
            foreach (RuleModel upper in RuleModelList)
            {
                if (upper.RuleTMAmountPresentRule._present_begin ==((decimal?)obj))
                {
                    // The break below is required, because continuing the foreach after the
                    // collection changed would throw.
                    RuleModelList.Remove(upper);
                    // A row with a non-null _activitiesid has both halves queued in the delete
                    // lists and sets _flag to 1; a row without one is only removed from the list.
                    if (upper.RuleTMStoreValueMode._activitiesid != null && upper.RuleTMStoreValueMode != null)
                    {
                        AddMemberRechargeRule.TMActivities._flag = 1;
                        AddMemberRechargeRule.TmAmountPresentRuleDeleteList.Add(upper.RuleTMAmountPresentRule);
                        AddMemberRechargeRule.TmStoreValueModeDeleteList.Add(upper.RuleTMStoreValueMode);
                    }
                    break;
                }
            }
        }

        public ICommand NewRuleCommand
        {
            get
            {
                return new DelegateCommand(AddRule);
            }
        }

        /// <summary>
        /// New rows start in rate mode with empty rule objects, and _flag is set to 1.
        /// </summary>
        private void AddRule()
        {
            var ruleModel=new RuleModel();
                RuleModelList.Add(ruleModel);
            AddMemberRechargeRule.TMActivities._flag = 1;
        }

        private ObservableCollection<RuleModel> _ruleModelList =new ObservableCollection<RuleModel>();
        public ObservableCollection<RuleModel> RuleModelList
        {
            get { return _ruleModelList; }
            set
            {
                _ruleModelList = value;
                RaisePropertyChanged("RuleModelList");
            }
        }

        private bool _isNormal =true;
        public bool IsNormal
        {
            get { return _isNormal; }
            set
            {
                _isNormal = value;
                RaisePropertyChanged("IsNormal");
                // IsNormal and IsActivity act as a radio pair: setting one true sets the other
                // false, and IsAvalable follows IsActivity. Setting either to false changes
                // nothing else, so both can be false at once.
                if (IsNormal)
                {
                    IsActivity = false;
                    IsAvalable = false;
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
                if (IsActivity)
                {
                    IsNormal = false;
                    IsAvalable = true;
                }
            }
        }
        private bool _isAvalable;
        public bool IsAvalable
        {
            get { return _isAvalable; }
            set
            {
                _isAvalable = value;
                RaisePropertyChanged("IsAvalable");
            }
        }
    }
}
