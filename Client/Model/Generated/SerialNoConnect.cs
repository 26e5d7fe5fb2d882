// SerialNoConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class SerialNoConnect
    {
        public static string GetBillNo(string code)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.SerialNoService.ISerialNoService, string>("SerialNoService", c => c.GetBillNo(Conv.To<string>(code))));
        }

        public static string GetSerialNo(string code)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.SerialNoService.ISerialNoService, string>("SerialNoService", c => c.GetSerialNo(Conv.To<string>(code))));
        }
    }
}
