// Data types of Model.PoliceSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.PoliceSystem
{
    public partial class PoliceSetting
    {
        public string Address { get; set; }

        public string Hotelid { get; set; }

        public string Pamram1 { get; set; }

        public string Pamram2 { get; set; }

        public string Pamram3 { get; set; }

        public string Pamram4 { get; set; }

        public string Pamram5 { get; set; }

        public string Pamram6 { get; set; }

        public string Pamram7 { get; set; }

        private ObservableCollection<string> _policeTypeList = new ObservableCollection<string>();

        public ObservableCollection<string> PoliceTypeList { get { return _policeTypeList; } set { _policeTypeList = value; } }

        public string Port { get; set; }

        public string SelectPoliceType { get; set; }

        public bool isReboot { get; set; }
    }
}
