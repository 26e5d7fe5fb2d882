/*
 * WCF contract over TUOrderRela order-relation records and the accounts grouped under them. Most
 * reads take a TUOrderRela filter and return Hashtable rows, some of them paged, and the basic
 * writes return string. Checkout returns the resulting TUOrderRela, and CancelCheckOut works from
 * an order number alone. Two lookups take a list of order numbers and return either Hashtable rows
 * or typed NormalTUOrderModel objects.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// QueryUOrderRelaAcc matches QueryUOrderRela but adds a nullable accountTime, so callers may
    /// pass null to leave the account date unset.
    /// </summary>
    [ServiceContract]
    public interface IUOrderRelaService
    {
        ///<summary>
        ///条件查询订单
        ///</summary>
        [OperationContract]
        IList<Hashtable> SearchOrderByRelaCode(TUOrderRela uOrderRela);

        /// <summary>
        /// 查询信用联房结账账目
        /// </summary>
        [OperationContract]
        IList<Hashtable> SearchUAccountOtherDeatil(TUOrderRela uOrderRela);

        ///<summary>
        ///条件查询订单历史
        ///</summary>
        [OperationContract]
        IList<Hashtable> SearchUHistoryRelaCode(TUOrderRela uOrderRela);

        ///<summary>
        ///查询
        ///</summary>
        [OperationContract]
        List<TUOrderRela> SearchUOrderRela(TUOrderRela uOrderRela);

        /// <summary>
        /// 查询入住宾客档案
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryCheckinFeat(TUOrderRela uOrderRela, PageUtil pageUtil);

        /// <summary>
        /// 查询在店账目列表
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUOrderRela(TUOrderRela uOrderRela, PageUtil pageUtil);

        /// <summary>
        /// 查询在店账目列表
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryUOrderRelaAcc(TUOrderRela uOrderRela, PageUtil pageUtil, DateTime? accountTime);

        /// <summary>
        /// 删除取号取消的订单
        /// </summary>
        [OperationContract]
        string DeleteUOrderRela(TUOrderRela uOrderRela);

        /// <summary>
        /// 更新账目
        /// </summary>
        [OperationContract]
        string UpdateUOrderRela(TUOrderRela uOrderRela);

        /// <summary>
        /// 新增账目
        /// </summary>
        [OperationContract]
        string SaveUOrderRela(TUOrderRela uOrderRela);

        /// <summary>
        /// 获取在店账目汇总
        /// </summary>
        [OperationContract]
        Hashtable GetOrderAccountAggregated(TUOrderRela uOrderRela);

        /// <summary>
        /// 查询所有（取消、拒绝永久删除）账目列表
        /// </summary>
        [OperationContract]
        Page<Hashtable> QueryAllTUOrderRela(TUOrderRela uOrderRela, PageUtil pageUtil);

        /// <summary>
        /// Takes the same orderNoList as GetNormalTUOrderModelList but returns untyped Hashtable
        /// rows.
        /// </summary>
        [OperationContract]
        List<Hashtable> GetNormalTUOrderListByOrderNo(List<string> orderNoList);

        /// <summary>
        /// Typed counterpart of GetNormalTUOrderListByOrderNo, returning NormalTUOrderModel objects
        /// for the same list of order numbers.
        /// </summary>
        [OperationContract]
        List<NormalTUOrderModel> GetNormalTUOrderModelList(List<string> orderNoList);

        /// <summary>
        /// 客人结账退房
        /// </summary>
        [OperationContract]
        TUOrderRela SaveFCheckOutUOrderRela(TUOrderRela oldOrderRela);

        /// <summary>
        /// Takes only an order number string and reports back as a string.
        /// </summary>
        [OperationContract]
        string CancelCheckOut(string orderNo);

        /// <summary>
        /// Both check-in time bounds are nullable DateTime values, so either may be passed as null;
        /// standcode and hotelcode are plain strings.
        /// </summary>
        [OperationContract]
        List<CheckInDetail> GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode);
    }
}
