// Data types of Model.NavigationSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.NavigationSystem
{
    public partial class NavigaionSystem
    {
        public string Ovk { get; set; }

        public string wangez { get; set; }
    }

    public partial class NavigaitonByDoorlock
    {
        public string Doorlock { get; set; }

        public string DoorlockBrand { get; set; }
    }
}
