/*
 * Adds two operations to the partial IHAccounts contract, which also carries
 * SaveRichTeamHAccounts, SaveRefundHAccounts and SaveYjAccounts, so all of them form one WCF
 * service contract and their names must stay distinct. Both operations here return a string to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.XPath;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Security;
using MELREVIO.Server.Core.Services;
using MELREVIO.Server.Core.Services.Impl;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Dao;
using MELREVIO.Server.Models.Gzh;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Reports;
using MELREVIO.Server.Models.Service;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Interface.Hotel;
using MELREVIO.Server.Service.Interface.Hotel.Support;
using MELREVIO.Server.Service.Interface.User;
using log4net;
using Com.Alipay;
using Com.Alipay.Business;
using Com.Alipay.Domain;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Pms.Yunxiao.Util;
using MELREVIO.Server.NewCRM.Common;
using MELREVIO.Server.Business.DevManage;
using MELREVIO.Server.Models.DevManage;
using MELREVIO.Server.Business.BasicData;
using MELREVIO.Server.Models.BasicData;
using MELREVIO.Server.Business.CheckIn;
using MELREVIO.Server.Business.HouseMan;
using MELREVIO.Server.Service.IntelliControl.WebService;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Core.Log;
using MELREVIO.Server.Models.Comm;
using System.Security;
using MsgPush.Contract;
using Quartz;
using Quartz.Impl;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        /// <summary>
        /// Takes a whole list of TUMember records and answers with one string, so the caller gets a
        /// single result for the batch rather than one per member.
        /// </summary>
        [OperationContract]
        string SaveConllection_thirds(List<TUMember> members);

        /// <summary>
        /// Takes the existing TUMember record plus the new card number, a remark and a new password
        /// as separate String arguments, all carried in one request message.
        /// </summary>
        [OperationContract]
        string UpdateChangeMember_third(TUMember member, String newcardno, String remark, String newpassword);
    }
}
