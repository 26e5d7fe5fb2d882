/*
 * Adds login, session and account operations to IUUserService. These cover password login,
 * telephone verification-code login, user lookup, session removal and extension, server version
 * and update description queries, random code creation, and saving user information. Sessions are
 * identified by a sessionId string that callers pass to VerifySuccess, MoveSessionId and
 * SessionDelay, so a client keeps that id between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Security.Cryptography;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using System.ServiceModel.Channels;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Core.Common.Session.Impl;
using MELREVIO.Server.Service.RegisterCode;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Common.Utils;
using System.Web.Script.Serialization;
using System.Configuration;
using MELREVIO.Server.Common;
using log4net;
using MELREVIO.Server.NewModel.TelVerifyLogin;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Models.NewModel;
using MELREVIO.Server.Service.User.Impl;

namespace MELREVIO.Server.Service.User
{
    public partial interface IUUserService
    {
        [OperationContract]
        decimal GetProliveDespoit(List<ProliveOrder> listproorder);

        [OperationContract]
        THUser VerifySuccess(string sessionId, string loginName, string password);

        [OperationContract]
        List<THUser> SearchUser(string name);

        [OperationContract]
        IList<Hashtable> QueryHUserLogin(THUser hUser);

        [OperationContract]
        void MoveSessionId(string sessionId);

        [OperationContract]
        void SessionDelay(string sessionId);

        [OperationContract]
        string ServerVesion();

        [OperationContract]
        string UpdateDescrip();

        [OperationContract]
        string CreateRandomCode(int n);

        /// <summary>
        /// Both this and SendVerifyCode take the telephone number as a plain string and report only
        /// a bool, so callers get no reason when the result is false.
        /// </summary>
        [OperationContract]
        bool LoginByVerifyTel(string tel,string name, string code);

        [OperationContract]
        bool SendVerifyCode(string tel);

        /// <summary>
        /// The seven string parameters are matched by position in C# but by name in the WCF
        /// message, so renaming one breaks existing clients.
        /// </summary>
        [OperationContract]
        bool SaveUserInfo(string secret, string hotelCode, string groupCode, string telPhone, string name, string profession, string hotelName);
    }
}
