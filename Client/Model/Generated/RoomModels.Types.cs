// Data types of Model.RoomModels as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.RoomModels
{
    [DataContract(Name = "PageUtil", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public partial class PageUtil
    {
        [DataMember]
        public int _pageIndex { get; set; }

        [DataMember]
        public int _pagesize { get; set; }

        [DataMember]
        public int _totalCount { get; set; }
    }
}
