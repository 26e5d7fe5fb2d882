// Data types of Model.LinkModels as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.LinkModels
{
    public partial class LinkModel
    {
        public ObservableCollection<Model.HotelModels.HotelModel> Hotels { get; set; }

        public string _link_name { get; set; }

        public string group_addr { get; set; }

        public string group_introduce { get; set; }

        public string group_reserve_tel { get; set; }

        public string group_tel { get; set; }

        public int? hotel_num { get; set; }

        public int id { get; set; }

        public string link_code { get; set; }

        public string link_name { get; set; }

        public string registercode { get; set; }

        public string remark { get; set; }

        public DateTime? server_due_time { get; set; }

        public string sina_weibo { get; set; }

        public string tc_weibo { get; set; }

        public DateTime? use_due_time { get; set; }

        public string version { get; set; }

        public string version_type { get; set; }

        public string web_addr { get; set; }

        public string weixin { get; set; }
    }
}
