// Data types of Model.LockMSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.LockMSystem
{
    public enum LockMobileEnum
    {
        BD
    }
}
