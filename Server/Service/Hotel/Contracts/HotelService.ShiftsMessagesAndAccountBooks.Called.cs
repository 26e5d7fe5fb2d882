/*
 * Adds to IHXmlUpdownService a search returning THXmlUpdown records and an update returning a
 * string. DelteHXmlUpdown and SaveHXmlUpdown belong to the same partial contract, and WCF merges
 * all four into one service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Config;
using MELREVIO.Server.Business.Config.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.Hotel.Parameter;
using MELREVIO.Server.Business.Hotel.Parameter.Impl;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Business.Sys.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Config;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using Quartz.Job.oracle;
using MELREVIO.Server.Service.MobilePay.Request;
using MELREVIO.Server.Service.MobilePay.BusinessLogic;
using MobilePayService.Message.Responses;
using Alipay;
using WxPayAPI;
using MELREVIO.Network;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using MELREVIO.Server.Models;
using MELREVIO.Server.Service.Common.Converter;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHXmlUpdownService
    {
        [OperationContract]
        List<THXmlUpdown> SearchHXmlUpdown(THXmlUpdown hXmlUpdown);

        /// <summary>
        /// The update answers with a string, while DelteHXmlUpdown answers with a bool and
        /// SaveHXmlUpdown with nothing, so callers handle three result styles on one contract.
        /// </summary>
        [OperationContract]
        string UpdateHXmlUpdown(THXmlUpdown hXmlUpdown);
    }
}
