// Data types of Model.IpadSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.IpadSystem
{
    public enum IpadSystemTypeEnum
    {
        Ss,
        yumu
    }
}
