/*
 * Declares the IUProtocolPriceService contract, which exposes TUProtocolPrice records through a
 * typed search, an untyped query, delete, update and save, and a combined update-or-add operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Business.Message.Impl;
using MELREVIO.Server.Business.User.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Log;
using MELREVIO.Server.Models.Message;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Statement;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common.KingDee;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUProtocolPriceService
    {
        [OperationContract]
        List<TUProtocolPrice> SearchUProtocolPrice(TUProtocolPrice uProtocolPrice);

        /// <summary>
        /// Returns rows as Hashtables rather than typed objects, and WCF can carry the values only
        /// if their runtime types are known to the serializer.
        /// </summary>
        [OperationContract]
        System.Collections.Generic.IList<System.Collections.Hashtable> QueryUProtocolPrice(TUProtocolPrice uProtocolPrice);

        [OperationContract]
        string DeleteUProtocolPrice(TUProtocolPrice uProtocolPrice);

        [OperationContract]
        bool UpdateUProtocolPrice(TUProtocolPrice uProtocolPrice);

        [OperationContract]
        bool SaveUProtocolPrice(TUProtocolPrice uProtocolPrice);

        /// <summary>
        /// Returns a string, unlike the separate Save and Update operations, which return bool.
        /// </summary>
        [OperationContract]
        string UpdateorAddUProtocolPrice(TUProtocolPrice obj);
    }
}
