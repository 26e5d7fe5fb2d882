// What the MemberManagement part needs of Model beyond the generated service references.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Model.MemberService
{
    public partial class TMPointExchangeRule
    {
        /// <summary>Points one exchange costs.</summary>
        [DataMember]
        public int? _need_point { get; set; }

        /// <summary>Value of the voucher one exchange gives.</summary>
        [DataMember]
        public int? _voucher_money { get; set; }

        /// <summary>The gift or voucher given, under the name the part reads (the wire field is _gift_voucher).</summary>
        public string _giftvoucher
        {
            get { return _gift_voucher; }
            set { _gift_voucher = value; }
        }
    }

    /// <summary>The activity operations of ITMActivitiesService that the generated contract does not carry.</summary>
    [ServiceContract(Name = "ITMActivitiesService", Namespace = "http://tempuri.org/")]
    public interface ITMActivitiesServiceMember
    {
        [OperationContract]
        string SavePointExchangeRuleActivivies(TMPointExchangeRule mTMPointExchangeRule, Model.HotelService.TMActivities mTMActivities);
    }
}

namespace Model.ServiceConnect
{
    public static partial class MemberConnect
    {
        /// <summary>Saves a points-exchange rule with its activity (new when the activity has no id); SUCCESS or the error text.</summary>
        public static string SavePointExchangeRuleActivivies(Model.MemberService.TMPointExchangeRule mTMPointExchangeRule, Model.HotelService.TMActivities mTMActivities)
        {
            return ServiceInvoker.Call<Model.MemberService.ITMActivitiesServiceMember, string>("MemberService", c => c.SavePointExchangeRuleActivivies(mTMPointExchangeRule, mTMActivities));
        }
    }
}

namespace Model.Member
{
    /// <summary>
    /// One points-exchange rule with its activity, as the rule list and the redemption dialog show it.
    /// </summary>
    public partial class MemberPointExchangeModel : ModelsBase
    {
        private Model.HotelService.TMActivities _tmActivities = new Model.HotelService.TMActivities();
        public Model.HotelService.TMActivities TMActivities
        {
            get { return _tmActivities; }
            set { _tmActivities = value; RaisePropertyChanged("TMActivities"); }
        }

        private Model.MemberService.TMPointExchangeRule _tmPointExchangeRule = new Model.MemberService.TMPointExchangeRule();
        public Model.MemberService.TMPointExchangeRule TMPointExchangeRule
        {
            get { return _tmPointExchangeRule; }
            set { _tmPointExchangeRule = value; RaisePropertyChanged("TMPointExchangeRule"); }
        }

        private Model.UserService.TUMemberType _selectTuMemberType;
        public Model.UserService.TUMemberType SelectTuMemberType
        {
            get { return _selectTuMemberType; }
            set { _selectTuMemberType = value; RaisePropertyChanged("SelectTuMemberType"); }
        }

        private string _hotelName;
        public string HotelName
        {
            get { return _hotelName; }
            set { _hotelName = value; RaisePropertyChanged("HotelName"); }
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class MemberConnect
    {
        /// <summary>
        /// Each row holds a points-exchange rule with its activity's columns: both halves are filled from it,
        /// the activity's id from activities_id where the row carries the rule's own id.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<Model.Member.MemberPointExchangeModel> ToPointExchangeModels(System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>> rows)
        {
            var models = new System.Collections.ObjectModel.ObservableCollection<Model.Member.MemberPointExchangeModel>();
            foreach (var row in rows ?? new System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>>())
            {
                var model = new Model.Member.MemberPointExchangeModel
                {
                    TMActivities = Conv.To<Model.HotelService.TMActivities>(row),
                    TMPointExchangeRule = Conv.To<Model.MemberService.TMPointExchangeRule>(row)
                };
                if (row.TryGetValue("activities_id", out var activityId) && activityId != null)
                {
                    model.TMActivities._id = Conv.To<int?>(activityId);
                }
                models.Add(model);
            }
            return models;
        }

        /// <summary>
        /// Each row holds a tier of a recharge promotion (its store value mode and amount present rule, their own ids as
        /// mode_id and rule_id) with the promotion's columns: the promotion, both parts of the tier and the card type (the
        /// promotion's card_typeid) are filled from it.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<Model.Member.MemberRechargeRuleModel> ToRechargeRuleModels(System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>> rows)
        {
            var models = new System.Collections.ObjectModel.ObservableCollection<Model.Member.MemberRechargeRuleModel>();
            foreach (var row in rows ?? new System.Collections.Generic.List<System.Collections.Generic.Dictionary<object, object>>())
            {
                var model = new Model.Member.MemberRechargeRuleModel
                {
                    TMActivities = Conv.To<Model.HotelService.TMActivities>(row),
                    TMStoreValueMode = Conv.To<Model.MemberService.TMStoreValueMode>(row),
                    TMAmountPresentRule = Conv.To<Model.MemberService.TMAmountPresentRule>(row),
                    TUMemberType = new Model.UserService.TUMemberType()
                };
                model.TMStoreValueMode._id = row.ContainsKey("mode_id") ? Conv.To<long?>(row["mode_id"]) : null;
                model.TMAmountPresentRule._id = row.ContainsKey("rule_id") ? Conv.To<int?>(row["rule_id"]) : null;
                model.TUMemberType._id = row.ContainsKey("card_typeid") ? Conv.To<long?>(row["card_typeid"]) : null;
                models.Add(model);
            }
            return models;
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>
        /// Each member-list row holds the member's, the guest's and the member type's columns together: every part
        /// of the MemberAndGuest is filled from it, the guest's and the type's ids from guest_id and type_id.
        /// </summary>
        private static Model.UserModels.DataPage<Model.UserModels.MemberAndGuest> ToMemberAndGuestPage(ServerPage<System.Collections.Generic.Dictionary<object, object>> page)
        {
            var result = Conv.To<Model.UserModels.DataPage<Model.UserModels.MemberAndGuest>>(page);
            if (result == null || page == null || page.List == null)
            {
                return result;
            }
            for (int i = 0; i < page.List.Count && i < result.List.Count; i++)
            {
                result.List[i].TuMember = Conv.To<Model.UserService.TUMember>(page.List[i]);
                result.List[i].TuGuest = Conv.To<Model.UserService.TUGuest>(page.List[i]);
                result.List[i].TuMemberType = Conv.To<Model.UserService.TUMemberType>(page.List[i]);
                result.List[i].TuGuest._id = page.List[i].ContainsKey("guest_id") ? Conv.To<int?>(page.List[i]["guest_id"]) : result.List[i].TuGuest._id;
                result.List[i].TuMemberType._id = page.List[i].ContainsKey("type_id") ? Conv.To<long?>(page.List[i]["type_id"]) : result.List[i].TuMemberType._id;
            }
            return result;
        }
    }
}
