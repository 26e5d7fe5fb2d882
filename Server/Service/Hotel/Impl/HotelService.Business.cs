/*
 * Handles the hotel service's business-day operations. Where a request has no hotel code, each
 * public method fills in the logged-in user's hotel code, then passes the THBusiness request to
 * the HBusinessBusiness layer. That layer's result is either returned as is or, when it is a
 * boolean, turned into Constants.SUCCESS or Constants.ERROR0. GetLinkSystemControl reads a group
 * parameter from the system constant table, and it answers true whenever IsLinkHotelVesion is
 * false. QueryDailyAccounts fetches account rows in a time window, totals them per order through
 * GetSumByOrderNo, and adds order details from GetOrderInfoByOrderNo. Every try block rethrows
 * failures as a new Exception that keeps only the message.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;

using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Business;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店WCF服务实现
    /// </summary>
    public partial class HotelService
    {

        /**
         * 查询集团参数控制
         */
        public bool GetLinkSystemControl(string code)
        {
            // Starts false, but every branch below assigns it before the return, so the returned
            // value always comes from one of those branches.
            bool flag = false;
            try
            {
                // A null or empty code is rejected before any lookup, so the constant table is
                // never searched with a blank filter.
                if (string.IsNullOrEmpty(code))
                {
                    throw new Exception("集团参数控制代码不能为空");
                }
                // Outside the linked-hotel version the control counts as switched on: the method
                // returns true without reading the constant table.
                if (IsLinkHotelVesion())
                {
                    // Looks the code up through the data-access facade directly, not through the
                    // business facade that the rest of this file uses.
                    List<THSysConstant> list = BusinessDataAccessFacade.DataAccessFacade.HSysConstantDao.SearchHSysConstant(new THSysConstant { Code = code });
                    // A code with no matching row raises an error instead of returning false, so
                    // callers can tell a missing setup row apart from a switched-off control.
                    if (list.Count <= 0)
                    {
                        throw new Exception("该集团参数控制代码不属于系统,请执行脚本");
                    }
                    // Only the first matching row counts, and its FirstValue must be exactly the
                    // string "1" to give true; "0", null, " 1" or any other text gives false.
                    string firstValue = list.First().FirstValue;
                    if ("1".Equals(firstValue))
                    {//是
                        flag = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = true;
                }
               
            }
            catch (Exception ex)
            {
                // Also catches the two validation errors above and rethrows them as a plain
                // Exception carrying only the original message; the original exception type and
                // stack trace are not kept.
                throw new Exception(ex.Message);
            }
            return flag;
        }

        /// <summary>
        /// 查询营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public List<THBusiness> SearchHBusiness(THBusiness hBusiness)
        {
            try
            {
                // A null, empty or whitespace-only HotelCode is replaced with the logged-in user's
                // hotel code, which changes the caller's own object; a code the caller supplies is
                // kept and used as the filter.
                if (string.IsNullOrWhiteSpace(hBusiness.HotelCode))
                {
                    var user = Common.User.GetUser();
                    string hotelCode = user.HotelCode;
                    //业务数据分离
                    hBusiness.HotelCode = hotelCode;
                }
                List<THBusiness> list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(hBusiness);
                // Passes the business layer's result straight through, so callers must handle null
                // as well as an empty list.
                if (list != null)
                {
                    return list;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }

        /// <summary>
        /// 查询营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHBusiness(THBusiness hBusiness)
        {
            try
            {
                // This uses IsNullOrEmpty, not IsNullOrWhiteSpace as in SearchHBusiness, so a
                // whitespace-only HotelCode is kept and sent to the query unchanged.
                if (string.IsNullOrEmpty(hBusiness.HotelCode))
                {
                    hBusiness.HotelCode = Common.User.GetUser().HotelCode;
                }
                // Rows come back as Hashtables keyed by the query's column names rather than as
                // typed THBusiness objects.
                return BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.QueryHBusiness(hBusiness);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        /// <summary>
        /// 查询年度营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public IList<THBusiness> QuerySumBusinessForYear(THBusiness hBusiness)
        {
            // Fills in the hotel code the same way as the other queries, but there is no try block
            // here, so exceptions from the business layer reach the caller without being
            // rewrapped.
            if (string.IsNullOrEmpty(hBusiness.HotelCode))
            {
                hBusiness.HotelCode = Common.User.GetUser().HotelCode;
            }
            return BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.QuerySumBusinessForYear(hBusiness);
        }

        /// <summary>
        /// 查询多个酒店年度营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public IList<THBusiness> QueryBusinessForAllHotel(THBusiness hBusiness)
        {
            // No hotel code is filled in here: the request's HotelCode, even when empty, is passed
            // on unchanged.
            return BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.QueryBusinessForAllHotel(hBusiness);
        }

        /// <summary>
        /// 删除营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public string DeleteHBusiness(THBusiness hBusiness)
        {
            try
            {
                // Delete, update and save share one pattern: true from the business layer becomes
                // Constants.SUCCESS, false becomes Constants.ERROR0, and an exception is rethrown
                // with only its message.
                bool flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.DeleteHBusiness(hBusiness);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 修改营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public string UpdateHBusiness(THBusiness hBusiness)
        {
            try
            {
                // No hotel code is set or checked here; the object goes to the business layer
                // exactly as received, unlike in UpdateorAddHBusiness.
                bool flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.UpdateHBusiness(hBusiness);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 保存营业日
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public string SaveHBusiness(THBusiness hBusiness)
        {
            try
            {
                // As with update, the record is saved without any check for an existing row on the
                // same business date; UpdateorAddHBusiness is the path that makes that check.
                bool flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SaveHBusiness(hBusiness);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 保存或修改营业日
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddHBusiness(THBusiness obj)
        {
            try
            {
                // The hotel code always comes from the logged-in user here and overwrites whatever
                // obj carried, so both the lookups and the write below use the caller's own hotel.
                string hotelCode = Common.User.GetUser().HotelCode;  //获取登录用户酒店编码
                obj.HotelCode = hotelCode;
                bool flag = false;
                List<THBusiness> list = null;
                // With an Id, the record is looked up by Id and hotel code together. If found it
                // is updated, otherwise it is saved, so an Id that exists only under another hotel
                // leads to a save instead of an update.
                if (obj.Id.HasValue)
                {
                    THBusiness query = new THBusiness { Id = obj.Id, HotelCode = obj.HotelCode };
                    list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(query);
                    if (list != null && list.Count > 0)
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.UpdateHBusiness(obj);
                    }
                    else
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SaveHBusiness(obj);
                    }
                }
                else
                {
                    // Without an Id, the business date must not already be used for this hotel.
                    // For example, a second insert for the same day finds one row, Count is 1, and
                    // Constants.ERROR2 is thrown before anything is saved.
                    THBusiness query = new THBusiness { HotelCode = hotelCode, BusinessDate = obj.BusinessDate };
                    list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SearchHBusiness(query);
                    if (list.Count > 0)
                    {
                        throw new Exception(Constants.ERROR2);
                    }
                    flag = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SaveHBusiness(obj);
                }
                // A false result here throws Constants.ERROR0 instead of returning it, unlike the
                // plain save and update methods, so callers only ever see failure as an exception.
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            catch (Exception e)
            {
                // Also catches the ERROR2 and ERROR0 exceptions thrown above and rethrows them
                // with the same message, so the constant still reaches the caller as the exception
                // text.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询营业总计报表
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public IList<Hashtable> QuerySumBusinessReport(THBusiness hBusiness)
        {
            try
            {
                // Runs the same report query that QuerySumBusiness reads, but returns the raw
                // Hashtable rows, null included.
                if (string.IsNullOrEmpty(hBusiness.HotelCode))
                {
                    hBusiness.HotelCode = Common.User.GetUser().HotelCode;
                }
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.QuerySumBusinessReport(hBusiness);
                if (list != null)
                {
                    return list;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询统计营业总计报表
        /// </summary>
        /// <param name="hBusiness"></param>
        /// <returns></returns>
        public THSumBusiness QuerySumBusiness(THBusiness hBusiness)
        {
            // Created before the query, so any field with no matching column keeps whatever value
            // THSumBusiness gives it on construction.
            THSumBusiness sumBusiness = new THSumBusiness();
            try
            {
                if (string.IsNullOrEmpty(hBusiness.HotelCode))
                {
                    hBusiness.HotelCode = Common.User.GetUser().HotelCode;
                }
                // Only the first report row is read and any further rows are ignored; if the list
                // is empty, list[0] throws and the catch below rewraps it.
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.QuerySumBusinessReport(hBusiness);
                // Each column is matched by its exact key string, and keys with no branch below
                // are skipped, so a renamed column quietly leaves its field unset.
                foreach (DictionaryEntry de in list[0])
                {
                    if (de.Key.Equals("full_room_fee"))
                    {
                        // Every branch converts the same way: null becomes 0, otherwise the
                        // value's text is parsed by Convert.ToDecimal under the current culture.
                        // For example, "12.5" gives 12.5m, and non-numeric text throws
                        // FormatException.
                        sumBusiness.FullRoomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("half_room_fee"))
                    {
                        sumBusiness.HalfRoomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("hour_room_fee"))
                    {
                        sumBusiness.HourRoomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("discount_room_fee"))
                    {
                        sumBusiness.DiscountRoomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("extra_room_fee"))
                    {
                        sumBusiness.ExtraRoomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("minbar_fee"))
                    {
                        sumBusiness.MinbarFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("catering_fee"))
                    {
                        sumBusiness.CateringFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("bathroom_fee"))
                    {
                        sumBusiness.BathroomFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("damages_fee"))
                    {
                        sumBusiness.DamagesFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("meeting_fee"))
                    {
                        sumBusiness.MeetingFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("tel_fee"))
                    {
                        sumBusiness.TelFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("others_fee"))
                    {
                        sumBusiness.OthersFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("rich_fee"))
                    {
                        sumBusiness.RichFee = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_cash"))
                    {
                        sumBusiness.StageCash = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_card"))
                    {
                        sumBusiness.StageCard = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_cheque"))
                    {
                        sumBusiness.StageCheque = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_member_card"))
                    {
                        sumBusiness.StageMemberCard = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_ledge"))
                    {
                        sumBusiness.StageLedge = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_free"))
                    {
                        sumBusiness.StageFree = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_voucher"))
                    {
                        sumBusiness.StageVoucher = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_others"))
                    {
                        sumBusiness.StageOthers = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("stage_old_balance"))
                    {
                        sumBusiness.StageOldBalance = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_cash"))
                    {
                        sumBusiness.MemberCash = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_card"))
                    {
                        sumBusiness.MemberCard = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_present"))
                    {
                        sumBusiness.MemberPresent = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_count"))
                    {
                        sumBusiness.MemberCount = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_others"))
                    {
                        sumBusiness.MemberOthers = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_ali"))
                    {
                        sumBusiness.MemberAli = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("member_wxin"))
                    {
                        sumBusiness.MemberWXin = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("unit_medi_cash"))
                    {
                        sumBusiness.UnitMediCash = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("unit_medi_card"))
                    {
                        sumBusiness.UnitMediCard = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("unit_medi_cheque"))
                    {
                        sumBusiness.UnitMediCheque = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("unit_medi_ali"))
                    {
                        sumBusiness.UnitMediAli = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("unit_medi_wxin"))
                    {
                        sumBusiness.UnitMediWXin = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("turn_receivables_unit"))
                    {
                        sumBusiness.TurnReceivablesUnit = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("turn_receivables_medi"))
                    {
                        sumBusiness.TurnReceivablesMedi = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_cash"))
                    {
                        sumBusiness.ReceivableRecoveryCash = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_card"))
                    {
                        sumBusiness.ReceivableRecoveryCard = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_cheque"))
                    {
                        sumBusiness.ReceivableRecoveryCheque = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_advance"))
                    {
                        sumBusiness.ReceivableRecoveryAdvance = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_zdy"))
                    {
                        sumBusiness.ReceivableRecoveryZDY = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_alipay"))
                    {
                        sumBusiness.ReceivableRecoveryAli = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("receivable_recovery_wxin"))
                    {
                        sumBusiness.ReceivableRecoveryWeChat = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("all_room_total"))
                    {
                        // Room totals are counts, but they go through the same decimal conversion
                        // as the money columns.
                        sumBusiness.AllRoomTotal = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("repair_room_total"))
                    {
                        sumBusiness.RepairRoomTotal = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("available_room_total"))
                    {
                        sumBusiness.AvailableRoomTotal = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("team_room_total"))
                    {
                        sumBusiness.TeamRoomTotal = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("private_room_total"))
                    {
                        sumBusiness.PrivateRoomTotal = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("commission"))
                    {
                        sumBusiness.Commission = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("third"))
                    {
                        sumBusiness.ThirdConsume = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("ali_pay"))
                    {
                        sumBusiness.AliPay = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("wechat_pay"))
                    {
                        sumBusiness.WeChatPay = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                    else if (de.Key.Equals("third_consume"))
                    {
                        sumBusiness.ThirdConsume = de.Value == null ? 0 : Convert.ToDecimal(de.Value.ToString());
                    }
                }
                return sumBusiness;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public List<Hashtable> QueryDailyAccounts(THBusiness hBusiness)
        {
            var orderHelper = new OrderHelper();
            List<Hashtable> result = new List<Hashtable>();
            
                // Only a null HotelCode is replaced by the user's; an empty string is passed on to
                // the account query, unlike the IsNullOrEmpty checks elsewhere in this file.
                string hotel_code = hBusiness.HotelCode;
                if (hBusiness.HotelCode == null)
                {
                    hotel_code = Common.User.GetUser().HotelCode;
                }
                // Fetches account rows for the hotel with ConsumeTime and ConsumeTime2 set from
                // the business start and end times, passing a null PageUtil and -1 as given.
                IList<Hashtable> accountsList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(new THAccounts { HotelCode = hotel_code, ConsumeTime = hBusiness.BusinessStartDatetime, ConsumeTime2 = hBusiness.BusinessEndDatetime }, (PageUtil)null, -1);

                // Reduces the rows to one entry per order number with separate ff and sp totals,
                // so each order gives exactly one output row.
                var summaryList = this.GetSumByOrderNo(accountsList);

                // 根据订单号获取团队名称等订单信息
                foreach (Hashtable item in summaryList)
                {
                    Hashtable column = new Hashtable();
                    // Order details come from one lookup per order, and the returned table is then
                    // extended; if it already holds an ff or sp key, Hashtable.Add throws
                    // ArgumentException.
                    column = this.GetOrderInfoByOrderNo(item["order_no"].ToString());
                    // The decimal totals from GetSumByOrderNo are stored here as single-precision
                    // floats.
                    column.Add("ff", Convert.ToSingle(item["ff"]));
                    column.Add("sp", Convert.ToSingle(item["sp"]));
                    result.Add(column);
                }
            
            // There is no try block in this method, so lookup failures reach the caller unwrapped;
            // with no matching account rows the result is an empty list, not null.
            return result;
        }

        /// <summary>
        /// 按照订单分类汇总该订单的房费和消费
        /// </summary>
        /// <param name="accountsList"></param>
        /// <returns></returns>
        private List<Hashtable> GetSumByOrderNo(IList<Hashtable> accountsList)
        {
            List<Hashtable> result = new List<Hashtable>();
            // Keeps rows whose business_type contains YW-SR-FF or YW-SR-XF and takes the distinct
            // values of their no column. A row with a null business_type makes ToString throw.
            var orderNos = accountsList.Where(cc =>
                cc["business_type"].ToString().Contains("YW-SR-FF") ||
                cc["business_type"].ToString().Contains("YW-SR-XF")
            ).Select(cc => cc["no"]).Distinct();
            Hashtable temp;
            // The whole account list is scanned twice for each order, once per type. For example,
            // 3 orders over 100 rows means 600 row checks after the first filtering pass.
            foreach (var item in orderNos)
            {
                temp = new Hashtable();
                temp.Add("order_no", item);
                // ff sums money over this order's YW-SR-FF rows, counting a null money as 0; rows
                // of 100, 50 and null give 150. Matching uses Contains, so any business_type that
                // includes the marker as a substring is counted.
                temp.Add("ff", accountsList.Where(cc => cc["business_type"].ToString().Contains("YW-SR-FF") && cc["no"].Equals(item)).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)));
                // sp does the same for YW-SR-XF rows; an order that has only one kind of row gets
                // 0 for the other, because Sum over no rows is 0.
                temp.Add("sp", accountsList.Where(cc => cc["business_type"].ToString().Contains("YW-SR-XF") && cc["no"].Equals(item)).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)));
                result.Add(temp);
            }
            return result;
        }

        /// <summary>
        /// Builds the display row for one order from its order relation. Depending on MainMark,
        /// GroupMark, InvoicState and InState, it takes a team name from the team record, a fixed
        /// 临客 row, a history-order row or a live order row.
        /// </summary>
        private Hashtable GetOrderInfoByOrderNo(string orderNo)
        {
            Hashtable table = new Hashtable();
            // First throws InvalidOperationException when no relation exists for the order number,
            // and neither this method nor QueryDailyAccounts catches it.
            TUOrderRela orderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = orderNo }).First();
            // The literals come first in these comparisons, so a null flag just fails the test.
            // When both flags match, the name comes from the team sharing the relation's RelaCode
            // and channel is "5".
            if ("1".Equals(orderRela.MainMark) && "2".Equals(orderRela.GroupMark))//主单
            {
                TUTeam team = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = orderRela.RelaCode }).First();
                table.Add("name", team.TeamName);
                table.Add("checkIntime", orderRela.CreateTime);
                table.Add("out_time", orderRela.InvoicTime);
                table.Add("in_state", orderRela.InState);
                table.Add("invoic_state", orderRela.InvoicState);
                table.Add("order_no", orderNo);
                table.Add("channel", "5");
            }
            else
            {
                // With InvoicState "2", the details are read from the relation of RelatedOrderNo
                // rather than from this order's own relation, while order_no keeps this order's
                // number.
                if ("2".Equals(orderRela.InvoicState))
                {//已结账
                    TUOrderRela OrderRelaOne = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = orderRela.RelatedOrderNo }).First(); 
                    // Compares with == rather than Equals, which also gives false, without
                    // throwing, for a null MainMark.
                    if (OrderRelaOne.MainMark == "1")
                    {
                        TUTeam team = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = OrderRelaOne.RelaCode }).First();
                        table.Add("name", team.TeamName);
                        table.Add("checkIntime", OrderRelaOne.CreateTime);
                        table.Add("out_time", OrderRelaOne.InvoicTime);
                        table.Add("in_state", OrderRelaOne.InState);
                        table.Add("invoic_state", OrderRelaOne.InvoicState);
                        table.Add("order_no", orderNo);
                        table.Add("channel", "5");
                        
                    }
                    else if (OrderRelaOne.InState == "5")
                    {
                        table.Add("name", "临客");
                        table.Add("checkIntime", OrderRelaOne.CreateTime);
                        table.Add("out_time", OrderRelaOne.InvoicTime);
                        table.Add("in_state", OrderRelaOne.InState);
                        table.Add("invoic_state", OrderRelaOne.InvoicState);
                        table.Add("channel", "6");
                        table.Add("order_no", orderNo);
                    }
                    else
                    {
                        // Falls back to the history order whose CheckInno is the related order
                        // number. With no match, an empty table is used unless a later check below
                        // replaces it.
                        IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.QueryUHistoryOrder(new TUHistoryOrder { CheckInno = orderRela.RelatedOrderNo });
                        if (list.Count() > 0)
                        {
                            table = list.First();
                        }
                        else
                        {
                            table = new Hashtable();
                        }
                    }
                }
                // These checks run after the InvoicState block, not instead of it, and can replace
                // table entirely, so the last matching rule decides the result. For example,
                // InvoicState "2" with InState "5" first fills table from the related order, then
                // the 临客 row below overwrites it.
                if ("4".Equals(orderRela.InState) || "6".Equals(orderRela.InState))
                {//已结账 或者 已结算
                    // Skipped when InvoicState is "2", so the result of the block above is kept;
                    // otherwise First throws if this order has no history row.
                    if (!"2".Equals(orderRela.InvoicState))
                    {
                        table = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.QueryUHistoryOrder(new TUHistoryOrder { CheckInno = orderNo }).First();
                    }
                }
                // Unlike the similar 临客 branch above, this row is built from this order's own
                // relation, still with channel "6".
                if ("5".Equals(orderRela.InState))//临时客人，保存是的订单号是外部订单号
                {
                    table = new Hashtable();
                    table.Add("name", "临客");
                    table.Add("checkIntime", orderRela.CreateTime);
                    table.Add("out_time", orderRela.InvoicTime);
                    table.Add("in_state", orderRela.InState);
                    table.Add("invoic_state", orderRela.InvoicState);
                    table.Add("channel", "6");
                    table.Add("order_no", orderNo);
                }
                //团队预订单没有外部单号
                else if ("3".Equals(orderRela.InState))
                {
                    // The live order row is fetched by order number and given fixed in_state "3"
                    // and invoic_state "1"; Add throws if the query row already holds either key.
                    table = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(new TUOrder { OrderNo = orderNo }, null).First();
                    table.Add("in_state", "3");
                    table.Add("invoic_state", "1");
                }
            }
            // A relation that matches none of the rules returns the empty table created at the
            // start, and QueryDailyAccounts still adds ff and sp to it.
            return table;
        }
    }
}
