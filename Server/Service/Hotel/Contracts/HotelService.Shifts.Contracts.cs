/*
 * Adds three read operations to IHShiftService, each taking a THShift: a paged search, a list
 * selection and a query that returns rows as Hashtables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Core.DataAccess;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.FrameWork.Contract.Utils;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Busi;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.NewModel.RateCodeGeneralInfo;
using MELREVIO.Server.NewModel.BankAccount;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewCommon.Interface;
using MELREVIO.Server.NewModel.HotelGeneral;
using MELREVIO.Server.NewModel.HotelAccount;
using MELREVIO.Server.NewModel.UnitExpenses;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.Hotel
{
    public partial interface IHShiftService
    {
        /// <summary>
        /// Only this search takes a PageUtil and wraps its result in Page&lt;THShift&gt;; the other
        /// two return plain lists with no paging argument.
        /// </summary>
        [OperationContract]
        Page<THShift> SearchHShift(THShift hShift, PageUtil pageUtil);

        [OperationContract]
        List<THShift> SelectHShiftByTime(THShift hShift);

        [OperationContract]
        IList<Hashtable> QueryHShift(THShift hShift);
    }
}
