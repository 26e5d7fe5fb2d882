// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.SerialNoService
{
    [ServiceContract(Name = "ISerialNoService", Namespace = "http://tempuri.org/")]
    public interface ISerialNoService
    {
        [OperationContract]
        string GetBillNo(string code);

        [OperationContract]
        string GetSerialNo(string code);

    }
}
