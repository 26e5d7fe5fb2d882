// Data types of Model.GuestControlSystem as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.GuestControlSystem
{
    public enum GuestControlSystemTypeEnum
    {
        BingHu,
        DianKe,
        JiYuan,
        WeiGuang,
        ZhongKe,
        YiDu,
        SG,
        Tianxiangyuan,
        fj,
        ld,
        sy,
        zyx
    }
}
