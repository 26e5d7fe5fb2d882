/*
 * Extends IHotelService, IHAccounts and IPoliceService with a byte-array lookup, order updates,
 * member lookups by card code, balance and point changes on a card, and updates over collections
 * of unit results paired with a book code. Every call returns a plain value or a serialized model,
 * and the caller gets nothing else back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using System.Threading;
using MELREVIO.Server.Service.Common;
using XmlHelp = MELREVIO.Server.Service.Common.XmlHelp;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Check;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.NewModel.ThirdMember;
using MELREVIO.Server.Common.Utils.Ring;
using MELREVIO.Server.Service.Common.RepNewDao;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHotelService
    {
        /// <summary>
        /// Uses the same tableName, objectId and attribute triple as SaveBlobFile, and returns the
        /// array whole in the reply.
        /// </summary>
        [OperationContract]
        byte[] SearchBlobFile(string tableName, long objectId, string attribute);

        /// <summary>
        /// The order is sent by value, so any change the service makes to it stays on the server
        /// and only the bool returns.
        /// </summary>
        [OperationContract]
        bool SaveOrderProperty(TUOrder order, string standardType);

        [OperationContract]
        bool IsSetThirdMember();

        /// <summary>
        /// The partly qualified return type resolves through the enclosing namespaces to
        /// MELREVIO.Server.NewModel.ThirdMember.Member.
        /// </summary>
        [OperationContract]
        NewModel.ThirdMember.Member GetMemCardByBigMember(string cardcode);

        [OperationContract]
        MemberByBlance ChangeMemberMoney(string orderno, string cardno, double money);

        /// <summary>
        /// The point type is an enum, so client and server must share its members for the value to
        /// deserialize.
        /// </summary>
        [OperationContract]
        MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, BigMemberTypeByIntegal.Type type);

        /// <summary>
        /// This operation and UpdateHUnitBookCodeToNull take the same collection and book code. The
        /// collection arrives as a copy, so change handlers on the client never see what the
        /// service does.
        /// </summary>
        [OperationContract]
        bool UpdateUnitAccBookCode(ObservableCollection<UnitResultPara> acclist, string bookcode);

        [OperationContract]
        bool UpdateHUnitBookCodeToNull(ObservableCollection<UnitResultPara> acclist, string bookcode);

        [OperationContract]
        bool UpdateHUnitAccState(THAccountBook thbook);

        [OperationContract]
        bool IsOemVesion();

        [OperationContract]
        bool IsRing();
    }

    public partial interface IHAccounts
    {
        /// <summary>
        /// Hashtable keys and values are typed object, so anything the service puts in them must be
        /// serializable by the contract serializer, or the reply fails.
        /// </summary>
        [OperationContract]
        List<Hashtable> SelectInvoicedDetailAccounts(THAccounts hAccounts);

        [OperationContract]
        List<Hashtable> SelectInvoicedSummaryAccounts(THAccounts hAccounts);
    }

    public partial interface IPoliceService
    {
        [OperationContract]
        string ThirdSetsetApiPoliceType(ApiPoliceType apiPoliceType);
    }
}
