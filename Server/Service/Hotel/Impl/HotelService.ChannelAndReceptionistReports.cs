/*
 * Front-desk report queries on HotelService. Each one hands its filter object unchanged to the
 * accounts business layer and returns that layer's rows as-is. The methods share no state and can
 * be called in any order. The business layer decides the shape of the results, such as the
 * Hashtable keys named in the summaries. Every method catches any exception and throws a new plain
 * Exception that carries only the original message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 前台报表：入住分析（按渠道）及其明细、预离订单明细、销售员中介业绩、接单员业绩。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>
        /// 入住分析表（按渠道）：各渠道期间内的房晚数 nights 及可售房晚 room_count
        /// </summary>
        public List<Hashtable> SelectCheckinAnalysisByChannel(THAccounts hAccounts)
        {
            try
            {
                // hAccounts reaches the business layer exactly as passed; no hotel code is filled
                // in from the logged-in user here.
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectCheckinAnalysisByChannel(hAccounts);
            }
            catch (Exception ex)
            {
                // The caller receives a System.Exception with the same message and no inner
                // exception, not the original exception type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 入住分析表（按渠道）子报表：渠道（Source）期间内该类业务的账目
        /// </summary>
        public List<CommChildReport> SelectChannelDetail(THAccounts hAccounts)
        {
            try
            {
                // Returns typed CommChildReport rows rather than Hashtables, so the
                // CommChildReport model fixes the row shape.
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectChannelDetail(hAccounts);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 预离订单子报表：订单（No）的全部账目
        /// </summary>
        public List<CommChildReport> SelectTodayYLChildOrder(THAccounts hAccounts)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectTodayYLChildOrder(hAccounts);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 销售员--中介业绩明细表
        /// </summary>
        public List<Hashtable> SelectMediFeatDetailReport(ReportInPutPar reportInPutPar)
        {
            try
            {
                // The detail and summary variants take the same ReportInPutPar, so one filter
                // object can serve both calls.
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectMediFeatDetailReport(reportInPutPar);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 销售员--中介业绩汇总表
        /// </summary>
        public List<Hashtable> SelectMediFeatSummaryReport(ReportInPutPar reportInPutPar)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectMediFeatSummaryReport(reportInPutPar);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 接单员业绩汇总表：各接单员的散客房数 roomnum、团队房数 teamnum
        /// </summary>
        public List<Hashtable> SelectReceptionistTotal(ReportInPutPar reportInPutPar)
        {
            try
            {
                // This is the summary over receptionists; SelectReceptionistRoomAndTeam below
                // takes the same kind of filter and returns a single row.
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectReceptionistTotal(reportInPutPar);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 接单员的散客房数 roomnum 与团队房数 teamroomnum（一行）
        /// </summary>
        public List<Hashtable> SelectReceptionistRoomAndTeam(ReportInPutPar reportInPutPar)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectReceptionistRoomAndTeam(reportInPutPar);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
