// Data types of Model.Member as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.Member
{
    public partial class MemberRechargeRuleModel
    {
        public string HotelName { get; set; }

        public Model.HotelService.TMActivities TMActivities { get; set; } = new Model.HotelService.TMActivities();

        public Model.MemberService.TMAmountPresentRule TMAmountPresentRule { get; set; }

        public Model.MemberService.TMStoreValueMode TMStoreValueMode { get; set; }

        public Model.UserService.TUMemberType TUMemberType { get; set; }

        public List<object> TmAmountPresentRuleDeleteList { get; set; } = new List<object>();

        public List<object> TmAmountPresentRuleList { get; set; } = new List<object>();

        public List<object> TmStoreValueModeDeleteList { get; set; } = new List<object>();

        public List<object> TmStoreValueModeList { get; set; } = new List<object>();

        public ObservableCollection<Model.UserService.TUMemberType> TuMemberTypesList { get; set; }
    }
}
