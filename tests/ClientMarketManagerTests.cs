using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Event;
using MarketManager.ViewModel;
using Model.HotelService;
using Model.Member;
using Model.MarketService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using THUser = Model.HotelService.THUser;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The marketing module (MarketManager): member upgrade rules and points accrual rules, each job's server calls as its
    /// view model makes them, and the checks made before saving.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientMarketManagerTests
    {
        private static List<string> CaptureMessages()
        {
            var messages = new List<string>();
            CustomShowMessage.ShowMessage = (s, e) => { lock (messages) messages.Add(e.Message); };
            return messages;
        }

        /// <summary>A member type saved for the test, read back with its id.</summary>
        private static TUMemberType NewMemberType(THUser admin, string name)
        {
            var code = Unique("MT");
            Assert.NotEqual(Constants.ERROR0, UserConnect.UpdateorAddUMemberType(new TUMemberType { _type_code = code, _type_name = name, _hotel_code = admin._hotel_code }));
            return UserConnect.SearchUMemberType(new TUMemberType()).Single(t => t._type_code == code);
        }

        [Fact]
        public void UpgradeRuleBetweenTheSameCardsIsRefused()
        {
            // No server runs here: both checks stop the save before UpdateorAddMPromotionrule.
            var messages = CaptureMessages();
            var vm = new AddPromotionruleViewModel(null)
            {
                SelectMemberTypeItem = new TUMemberType { _type_code = "A" },
                SelectMemberTypeNewItem = new TUMemberType { _type_code = "A" },
                AddMPromotionrule = new MPromotionrule { _needpoint = 500, _deductpoint = 300 }
            };
            vm.SaveCommand.Execute(null);
            Assert.Contains("原卡和新卡不能相同", messages);

            vm.SelectMemberTypeNewItem = new TUMemberType { _type_code = "B" };
            vm.AddMPromotionrule = new MPromotionrule { _needpoint = 300, _deductpoint = 500 };
            vm.SaveCommand.Execute(null);
            Assert.Contains("扣除积分不能大于所需积分", messages);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UpgradeRuleIsAddedListedWithTypeNamesAndDeleted()
        {
            var admin = SignIn();
            CaptureMessages();
            var silver = NewMemberType(admin, Unique("银卡"));
            var gold = NewMemberType(admin, Unique("金卡"));

            // AddPromotionruleViewModel.SaveHandle with the two picked types.
            Assert.Equal(Constants.SUCCESS, MarketConnect.UpdateorAddMPromotionrule(new TMPromotionrule
            {
                _oldtypecode = silver._type_code, _newtypecode = gold._type_code, _needpoint = 500, _deductpoint = 300, _remark = "升级"
            }));
            // The same pair again is a duplicate.
            Assert.Equal(Constants.ERROR2, MarketConnect.UpdateorAddMPromotionrule(new TMPromotionrule
            {
                _oldtypecode = silver._type_code, _newtypecode = gold._type_code, _needpoint = 800, _deductpoint = 0
            }));

            // PromotionruleViewModel.Refresh: the edit dialog picks the types by these names.
            var rule = Assert.Single(MarketConnect.SearchMPromotionrule(new TMPromotionrule()), r => r._oldtypecode == silver._type_code);
            Assert.Equal(silver._type_name, rule.TypeNameOld);
            Assert.Equal(gold._type_name, rule.TypeNameNew);
            Assert.Equal(300, rule._deductpoint);

            // ExcuteDelCommand deletes by id.
            Assert.Equal(Constants.SUCCESS, MarketConnect.DeleteMPromotionrule(new TMPromotionrule { _id = rule._id }));
            Assert.DoesNotContain(MarketConnect.SearchMPromotionrule(new TMPromotionrule()), r => r._oldtypecode == silver._type_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void AccrualRuleIsSavedListedAndDeleted()
        {
            var admin = SignIn();
            var messages = CaptureMessages();
            var type = NewMemberType(admin, Unique("积分卡"));
            var name = Unique("积分");

            // AddAccRuleNew OK: the rule with its activity (type 2) for the member type.
            var model = new MemberPointExchangeModel();
            var add = new AddAccRuleNewViewModel(model);
            model.TMActivities._activities_name = name;
            model.SelectTuMemberType = add.MemberTypeList.Single(t => t._id == type._id);
            model.TMAccrule._accruletype = "1";
            model.TMAccrule._daymoney = 100;
            model.TMAccrule._point = 5;
            Assert.True(add.OkAddOrEdit());

            // AccruleViewModel.Refresh lists it with its member type.
            var list = new AccruleViewModel(null, null).AccruleList;
            var saved = Assert.Single(list, r => r.TMActivities._activities_name == name);
            Assert.Equal(type._id, saved.TMActivities._card_typeid);
            Assert.Equal(type._type_name, saved.SelectTuMemberType._type_name);
            Assert.Equal(100m, saved.TMAccrule._daymoney);
            Assert.Equal(5f, saved.TMAccrule._point);

            // A second rule for the same member type is refused (ERROR2) and the dialog stays open.
            var second = new MemberPointExchangeModel();
            var again = new AddAccRuleNewViewModel(second);
            second.TMActivities._activities_name = Unique("积分");
            second.SelectTuMemberType = again.MemberTypeList.Single(t => t._id == type._id);
            second.TMAccrule._daymoney = 50;
            second.TMAccrule._point = 1;
            Assert.False(again.OkAddOrEdit());
            Assert.Contains("该会员类型已有积分规则", messages);

            // AccruleViewModel.ExcuteDelCommand removes the rule with its activity.
            Assert.Equal(Constants.SUCCESS, MemberConnect.DeletePointActivivies(saved.TMAccrule));
            Assert.DoesNotContain(MemberConnect.QueryTMPointAccrule(new TMActivities { _activity_type = AccruleViewModel.PointActivityType }), r => r.TMActivities._activities_name == name);
        }
    }

    /// <summary>
    /// Tests that swap the process-wide CustomShowMessage.ShowMessage to read what a view model shows: they run
    /// on their own, after the parallel tests, so no other test swaps it meanwhile.
    /// </summary>
    [CollectionDefinition("CustomShowMessage", DisableParallelization = true)]
    public class CustomShowMessageCollection
    {
    }
}
