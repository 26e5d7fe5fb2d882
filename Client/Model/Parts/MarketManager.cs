// What the MarketManager part needs of Model beyond the generated service references: the points accrual
// rules, kept by MemberService with the activity (type 2, one per member type) that each rule belongs to.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Model.MarketService
{
    /// <summary>A points accrual rule: per _daymoney units (room fee, room nights or spending, by _accruletype "1"/"2"/"3") the member earns _point points.</summary>
    [DataContract(Name = "TMAccrule", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Market")]
    public partial class TMAccrule
    {
        [DataMember]
        public string _accrulename { get; set; }

        [DataMember]
        public string _accruletype { get; set; }

        [DataMember]
        public long? _activities_id { get; set; }

        [DataMember]
        public decimal? _daymoney { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public float? _point { get; set; }
    }
}

namespace Model.MemberService
{
    /// <summary>The accrual-rule operations of the server's IMemberConsumeService.</summary>
    [ServiceContract(Name = "IMemberConsumeService", Namespace = "http://tempuri.org/")]
    public interface IMemberConsumeServiceMarket
    {
        [OperationContract]
        List<Dictionary<object, object>> QueryTMPointAccrule(Model.HotelService.TMActivities mTMActivities);

        [OperationContract]
        string DeletePointActivivies(Model.MarketService.TMAccrule mTMAccrule);
    }

    /// <summary>The accrual-rule operation of the server's ITMActivitiesService.</summary>
    [ServiceContract(Name = "ITMActivitiesService", Namespace = "http://tempuri.org/")]
    public interface ITMActivitiesServiceMarket
    {
        [OperationContract]
        string SavePointActivivies(Model.MarketService.TMAccrule mTMAccrule, Model.HotelService.TMActivities mTMActivities);
    }
}

namespace Model.Member
{
    public partial class MemberPointExchangeModel
    {
        private Model.MarketService.TMAccrule _tmAccrule = new Model.MarketService.TMAccrule();

        /// <summary>The accrual rule of the activity, when the model holds a points accrual rule.</summary>
        public Model.MarketService.TMAccrule TMAccrule
        {
            get { return _tmAccrule; }
            set { _tmAccrule = value; RaisePropertyChanged("TMAccrule"); }
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class MemberConnect
    {
        /// <summary>
        /// The accrual rules with their activities (filtered by the activity's id and type): each row holds the
        /// rule and the activity's columns, the activity's id as activities_id.
        /// </summary>
        public static ObservableCollection<Model.Member.MemberPointExchangeModel> QueryTMPointAccrule(Model.HotelService.TMActivities mTMActivities)
        {
            var rows = ServiceInvoker.Call<Model.MemberService.IMemberConsumeServiceMarket, List<Dictionary<object, object>>>("MemberService", c => c.QueryTMPointAccrule(mTMActivities));
            var models = new ObservableCollection<Model.Member.MemberPointExchangeModel>();
            foreach (var row in rows ?? new List<Dictionary<object, object>>())
            {
                var model = new Model.Member.MemberPointExchangeModel
                {
                    TMActivities = Conv.To<Model.HotelService.TMActivities>(row),
                    TMAccrule = Conv.To<Model.MarketService.TMAccrule>(row)
                };
                model.TMActivities._id = Conv.To<int?>(model.TMAccrule._activities_id);
                models.Add(model);
            }
            return models;
        }

        /// <summary>Deletes an accrual rule with its activity; SUCCESS, or a fault.</summary>
        public static string DeletePointActivivies(Model.MarketService.TMAccrule mTMAccrule)
        {
            return ServiceInvoker.Call<Model.MemberService.IMemberConsumeServiceMarket, string>("MemberService", c => c.DeletePointActivivies(mTMAccrule));
        }

        /// <summary>Saves an accrual rule with its activity (new when the activity has no id); SUCCESS, or ERROR2 when the member type has one already.</summary>
        public static string SavePointActivivies(Model.MarketService.TMAccrule mTMAccrule, Model.HotelService.TMActivities mTMActivities)
        {
            return ServiceInvoker.Call<Model.MemberService.ITMActivitiesServiceMarket, string>("MemberService", c => c.SavePointActivivies(mTMAccrule, mTMActivities));
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class MarketConnect
    {
        /// <summary>Names each upgrade rule's old and new member type (the server sends the type codes only).</summary>
        private static ObservableCollection<Model.HotelService.MPromotionrule> WithTypeNames(ObservableCollection<Model.HotelService.MPromotionrule> rules)
        {
            if (rules == null || rules.Count == 0)
            {
                return rules;
            }
            var types = UserConnect.SearchUMemberType(new Model.UserService.TUMemberType());
            foreach (var rule in rules)
            {
                foreach (var type in types)
                {
                    if (type._type_code == rule._oldtypecode)
                    {
                        rule.TypeNameOld = type._type_name;
                    }
                    if (type._type_code == rule._newtypecode)
                    {
                        rule.TypeNameNew = type._type_name;
                    }
                }
            }
            return rules;
        }
    }
}
