// Data types of Model.ViewModel as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.ViewModel
{
    [DataContract(Name = "TWUnitAccount", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWUnitAccount
    {
        [DataMember]
        public string _bank_code { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }
    }
}
