// CreateSmsQueueConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class CreateSmsQueueConnect
    {
        public static Model.SmsService.TSInfo GetSmsId()
        {
            return Conv.To<Model.SmsService.TSInfo>(ServiceInvoker.Call<Model.CreateSmsQueueService.ICreateQueueServcie, Model.SmsService.TSInfo>("CreateSmsQueue", c => c.GetSmsInfo()));
        }
    }
}
