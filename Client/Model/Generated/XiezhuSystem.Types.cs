// Data types of Model.XiezhuSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.XiezhuSystem
{
    public enum XiezhuEnum
    {
        XieZhu
    }
}
