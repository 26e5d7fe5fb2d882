// Data types of Model.GuestControlSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.GuestControlSystem
{
    public partial class GuestControlSystemTypeEnum
    {
        public string BingHu { get; set; }

        public string DianKe { get; set; }

        public string JiYuan { get; set; }

        public string SG { get; set; }

        public string Tianxiangyuan { get; set; }

        public string WeiGuang { get; set; }

        public string YiDu { get; set; }

        public string ZhongKe { get; set; }

        public string fj { get; set; }

        public string ld { get; set; }

        public string sy { get; set; }

        public string zyx { get; set; }
    }
}
