/*
 * Extends IHAccounts with paged queries, an aggregate query and write operations for THAccounts.
 * The paged operations take a PageUtil along with the THAccounts and return Page<Hashtable>. The
 * writes report their outcome either as a bool or as a string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Core.Task;
using MELREVIO.Server.NewModel.New.Basedata;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.New.Permission;
using MELREVIO.Server.Models.Transport;
using MELREVIO.Server.Models.CCBPAY;
using MELREVIO.Server.Business;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.NewModel.New.Hotel;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.New.Cashier;
using Apache.NMS;
using log4net;
using Apache.NMS.Util;
using Apache.NMS.ActiveMQ;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.NewModel.New.Payment;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils.PublicEnumEntity;
using MELREVIO.Server.Service.Pay;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHAccounts
    {
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable> QueryHAccountsPage(THAccounts hAccounts, PageUtil pageUtil);

        /// <summary>
        /// Has the same signature as QueryHAccountsPage, so a caller can switch between the two
        /// without changing arguments or result handling.
        /// </summary>
        [OperationContract]
        MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable> LS_QueryHAccountsPage(THAccounts hAccounts, PageUtil pageUtil);

        /// <summary>
        /// Returns a single Hashtable rather than a list or page, so the caller gets one keyed
        /// result for the whole THAccounts input.
        /// </summary>
        [OperationContract]
        System.Collections.Hashtable GetHAccountsAggregated(THAccounts hAccounts);

        [OperationContract]
        bool SaveHAccounts(THAccounts hAccounts);

        [OperationContract]
        bool UpdateHAccounts(THAccounts hAccounts);

        /// <summary>
        /// Unlike SaveHAccounts and UpdateHAccounts, this reports its outcome as a string, so
        /// callers must read the text rather than test a bool.
        /// </summary>
        [OperationContract]
        string UpdateorAddHAccounts(THAccounts obj);
    }
}
