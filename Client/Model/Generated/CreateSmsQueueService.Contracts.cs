// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.CreateSmsQueueService
{
    [ServiceContract(Name = "ICreateQueueServcie", Namespace = "http://tempuri.org/")]
    public interface ICreateQueueServcie
    {
        [OperationContract]
        Model.SmsService.TSInfo GetSmsInfo();

    }
}
