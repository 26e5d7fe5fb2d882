/*
 * Settles unit or member ledger entries and pages through settlement records. AccountsClear totals
 * the pending entries into a new account book. Inside one TransactionScope it then inserts the
 * book, checks prepaid settlement lines against the customer's available prepaid amount, updates
 * member figures, saves each settlement line and marks the pending entries settled under the book
 * code. It returns SUCCESS followed by the saved ids. AccountsClear_Third runs the same flow
 * without an account book or member update and reports failures as returned text.
 * SearchHAccountPage adds guest, room and hotel-name fields to each paged row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.Common.Hotel;
using MELREVIO.Server.Service.Common;
using System.Transactions;

using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Core;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Core.Hotel;
using MELREVIO.Server.Core.Hotel.Impl;
using MELREVIO.Server.Business.Bankers;
using MELREVIO.Server.BusinessDataAccessFacade.Hotel;
using MELREVIO.Server.Facade.Hotel;
using MELREVIO.Server.Facade.Hotel.Impl;
using BusinessDataAccessFacade;

using MELREVIO.Server.DataAccess.Common;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService:BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
                                         IHCheckinAnalysisByRoomtypeService,
                                         IHCheckinAnalysisbyStandandServive,
                                         IHEventMainService,
                                         IHEventPointExchRoomLogService,
                                         IHotelService,
                                         IHBusinessService,
                                         IHBusinessRemarkService,
                                         INaviGationService,
                                         IPoliceService,
                                         ISaveOutService,
                                         IHUnitAccountService,
                                         IPrintDataService,
                                         IBankAccountService,
                                         IDeptService,
                                         IEmplService,
                                         IUserService,
                                         IUserHotelService,
                                         IPermissionService,
                                         IRoleService,
                                         IRolePermService,
                                         IUserRoleService,
                                         IHLinkService,
                                         IUpdateLogService,
                                         ISysConstantService,
                                         IThStandardService,
                                         IHSettlementService,
                                         IHShiftService,
                                         IHModuleConstService,
                                         IHXmlUpdownService,
                                         IGetServerTime,
                                         ISysHzService,
                                         IHBillNoMaintenanceService,
                                         IHBillRelatedService,
                                         IHPrintHistoryService,
                                         IHMessageService,
                                         IHInvoiceRecordsService,
                                         IHGuestcontrolService,
                                         IHAccountBookService,
                                         IHChangeOrderService,
                                         ISysConfigService,
                                         IHPhoneService
    {
        #region IHAccounts 成员

        /// <summary>
        /// 单位或会员结算
        /// </summary>
        /// <param name="pendingAccountsList">待结账款清单</param>
        /// <param name="settlementAccountsList">本次结账款清单</param>
        /// <returns>成功标识及本次结算记录Id</returns>
        public string AccountsClear(List<THUnitAccount> pendingAccountsList, List<THUnitAccount> settlementAccountsList)
        {
            // pendingAccountsList must be non-empty: the archive number, hotel code and customer
            // type are all read from its first entry, and First throws on an empty list.
            try
            {
                var hotelCode = Common.User.GetUser().HotelCode;
                // Ends up holding SUCCESS, a fixed separator and the saved settlement ids joined
                // by commas.
                string bResult = string.Empty;  //返回结算Id和返回值
                DateTime now = DateTime.Now;
                // Collects the id returned by each SaveHUnitAccount call, in the order the
                // settlement lines are processed.
                List<string> flows = new List<string>();
                #region 保存结算本金
                decimal? guaMoney = 0;
                // A null Money counts as 0. For example, pending amounts 100, null and 50 give
                // guaMoney 150, which becomes both GuaMoeny and CheckMoney of the book.
                pendingAccountsList.ForEach(l => { guaMoney += l.Money == null ? 0 : l.Money; });
                THAccountBook book = new THAccountBook();
                // Serial number from SerialNoBusiness under the key "ZT", used as the new book's
                // code.
                string accountBookCode = BusinessFacade.SerialNoBusiness.GetSerialNo("ZT");
                book.AccountBookCode = accountBookCode;
                book.ArchivesNo = pendingAccountsList.First().CustomAcc;
                book.GuaMoeny = guaMoney;
                book.CheckMoney = book.GuaMoeny;
                book.HotelCode = pendingAccountsList.First().HotelCode;
                book.State = "1";
                book.Creater = Common.User.GetUser().UserId.ToString();
                book.SettleMen = book.Creater;
                book.CreateTime = DateTime.Now;
                book.SettleTime = book.CreateTime;
                // The book's CustomeType is 1 only when the first pending entry's CustomType is
                // DWKHLB.DW. Any other value gives 0, and the name then comes from the TUMedi
                // record.
                book.CustomeType = pendingAccountsList.First().CustomType == (int)MELREVIO.Server.Common.Constants.DWKHLB.DW ? 1 : 0;
                if (book.CustomeType == 1)
                {
                    // The book name is the unit or medi name, an underscore, and a 12-digit stamp
                    // of two-digit year, month, day, hour, minute and second. These lookups run
                    // before the transaction scope opens.
                    book.AccountBookName = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit()
                    {
                        HotelCode = book.HotelCode,
                        ArchivesNo = book.ArchivesNo
                    }).FirstOrDefault().Name + "_" + DateTime.Now.ToString("yyMMddHHmmss");
                }
                else
                {
                    book.AccountBookName = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi()
                    {
                        HotelCode = book.HotelCode,
                        MediCode = book.ArchivesNo
                    }).FirstOrDefault().MediName + "_" + DateTime.Now.ToString("yyMMddHHmmss");
                }
                // Every write below commits only if scope.Complete is reached. Any exception
                // thrown earlier disposes the scope uncompleted, so writes that enlisted in the
                // ambient transaction, including the new book, are rolled back.
                using (TransactionScope scope = new TransactionScope())
                {
                // InsertHAccountBook reports success as a bool; false aborts the whole settlement
                // by throwing.
                var bk = InsertHAccountBook(book);
                if (!bk)
                {
                    throw new System.Exception("结算失败！");
                }
                // The book is read back by archive number only. acc is the first book this search
                // returns, and its AccountBookCode is stamped onto every settlement and pending
                // entry below.
                var result = SearchHAccountBook(new THAccountBook()
                {
                    ArchivesNo = pendingAccountsList.First().CustomAcc
                }, null);
                var acc = result.List.FirstOrDefault();
                #endregion
                foreach (var item in settlementAccountsList)
                {
                    // Only lines of business type "YW-DWJS-YSK" draw on the customer's prepaid
                    // amount. The customer is either a TUMedi (DWKHLB.YH) or a protocol unit
                    // (DWKHLB.DW).
                    if (item.BusinessType.Equals("YW-DWJS-YSK"))
                    {
                        if (item.CustomType == (int)MELREVIO.Server.Common.Constants.DWKHLB.YH)
                        {
                            TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = item.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                            if (medi != null)
                            {
                                var hashTable = BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi() { MediCode = item.CustomAcc, CustomType = 1, HotelCode = hotelCode }).FirstOrDefault();
                                // The available prepaid amount is the sum of yskxj, yskyhk, yskzp,
                                // yskali and yskwxin, minus jsysk. For example, 500 + 0 + 0 + 200
                                // + 100 − 300 = 500, so a 600 line throws and rolls back the
                                // settlement.
                                decimal projMoney = Convert.ToDecimal(hashTable["yskxj"]) + Convert.ToDecimal(hashTable["yskyhk"])
                                    + Convert.ToDecimal(hashTable["yskzp"]) + Convert.ToDecimal(hashTable["yskali"]) + Convert.ToDecimal(hashTable["yskwxin"]) - Convert.ToDecimal(hashTable["jsysk"]);
                                if (projMoney < item.Money)
                                {
                                    throw new System.Exception(medi.MediName + "预收款额度不足！");
                                }
                                // Balance drops by the line amount only after the check passes;
                                // the change is written before the next line is handled.
                                medi.Balance -= item.Money;
                                BusinessFacade.UMediBusiness.UpdateUMedi(medi);
                            }
                        }
                        else if (item.CustomType == (int)MELREVIO.Server.Common.Constants.DWKHLB.DW)
                        {
                            TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = item.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                            if (unit != null)
                            {
                                // Protocol units also read their prepaid figures through
                                // UMediBusiness.QueryUMedi, keyed by the unit's archive number
                                // with CustomType 0. The medi branch above uses CustomType 1.
                                var hashTable = BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi() { MediCode = item.CustomAcc, CustomType = 0, HotelCode = hotelCode }).FirstOrDefault();
                                decimal projMoney = Convert.ToDecimal(hashTable["yskxj"]) + Convert.ToDecimal(hashTable["yskyhk"])
                                    + Convert.ToDecimal(hashTable["yskzp"]) + Convert.ToDecimal(hashTable["yskali"]) + Convert.ToDecimal(hashTable["yskwxin"]) - Convert.ToDecimal(hashTable["jsysk"]);
                                if (projMoney < item.Money)
                                {
                                    throw new System.Exception(unit.Name + "预收款额度不足！");
                                }
                                unit.Balance -= item.Money;
                                BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(unit);
                            }
                        }
                    }
                    // A YYXM12 line raises the member's TotalConsume and lowers Overage and
                    // ConsumeMoney by the line amount. First throws when no member has that AccNo,
                    // which aborts and rolls back the whole settlement.
                    if (item.BusinessType.Equals(MELREVIO.Server.Common.Constants.YYXM12))
                    {
                        TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = item.CustomAcc }).First();
                        member.TotalConsume += item.Money;
                        member.Overage -= item.Money;
                        member.ConsumeMoney -= item.Money;
                        BusinessFacade.UMemberBusiness.UpdateUMember(member);
                    }
                    // Every settlement line gets the same timestamp, the settled flag, the current
                    // user's hotel code and the new book code before it is saved.
                    item.Time = now;
                    item.IsSettle = 1;
                    item.SettleTime = now;
                    item.HotelCode = hotelCode;
                    item.AccountBookCode = acc.AccountBookCode;
                    // The returned id goes into flows before the check, but a value of -1 or lower
                    // throws, so a failed id never reaches the result.
                    long bReturn1 = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(item);
                    flows.Add(bReturn1.ToString());
                    if (bReturn1 <= -1)
                    {
                        throw new System.Exception("结算失败！");
                    }
                }
                // Pending entries are marked settled with the same timestamp and book code. They
                // keep their own hotel code, and a single failed update aborts everything.
                foreach (var accounts in pendingAccountsList)
                {
                    accounts.IsSettle = 1;
                    accounts.SettleTime = now;
                    accounts.AccountBookCode = acc.AccountBookCode;
                    bool bReturn2 = BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(accounts);
                    if (!bReturn2)
                    {
                        throw new System.Exception("结算失败！");
                    }
                }
                // With saved ids 101 and 102, the result is SUCCESS + "！结算方式Id,101,102".
                bResult = MELREVIO.Server.Common.Constants.SUCCESS + "！结算方式Id," + string.Join(",", flows.ToArray());
                // Complete must run before the return; the return then leaves the using block,
                // which disposes the scope and commits.
                scope.Complete();
                return bResult;
                }
            }
            catch (Exception ex)
            {

                // The caught exception is thrown again with the same type and message.
                throw ex;
            }
        }

        /// <summary>
        /// 单位或会员结算
        /// </summary>
        /// <param name="pendingAccountsList">待结账款清单</param>
        /// <param name="settlementAccountsList">本次结账款清单</param>
        /// <returns>成功标识或失败原因</returns>
        public string AccountsClear_Third(List<THUnitAccount> pendingAccountsList, List<THUnitAccount> settlementAccountsList)
        {
            try
            {
                // hash is shared by both customer branches and holds the prepaid figures of the
                // line currently being checked.
                Hashtable hash = null;

                // Unlike AccountsClear, the hotel code comes from the first pending entry, not the
                // current user, so pendingAccountsList must be non-empty.
                var hotelCode = pendingAccountsList.First().HotelCode;
                string bResult = string.Empty;
                DateTime now = DateTime.Now;
                // Every early return below leaves this scope without Complete. Disposing it then
                // rolls back enlisted writes made earlier in this call, even though a string is
                // returned instead of an exception.
                using (TransactionScope scope = new TransactionScope())
                {
                foreach (var item in settlementAccountsList)
                {
                    //预收款结算，更新预收款账面余额
                    if (item.BusinessType.Equals("YW-DWJS-YSK"))
                    {
                        if (item.CustomType == (int)MELREVIO.Server.Common.Constants.DWKHLB.YH)
                        {
                            TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = item.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                            if (medi != null)
                            {

                                hash = BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi() { MediCode =item.CustomAcc, CustomType = 1, HotelCode = hotelCode }).FirstOrDefault();
                                decimal projMoney = Convert.ToDecimal(hash["yskxj"]) + Convert.ToDecimal(hash["yskyhk"])
                                    + Convert.ToDecimal(hash["yskzp"]) + Convert.ToDecimal(hash["yskali"]) + Convert.ToDecimal(hash["yskwxin"]) - Convert.ToDecimal(hash["jsysk"]);
                                // The same available-amount formula as AccountsClear, but both
                                // sides are compared as float. A shortfall returns the customer's
                                // name with a message rather than throwing.
                                if ((float)projMoney < (float)item.Money)
                                {
                                    return medi.MediName + "预收款额度不足！";
                                }
                                medi.Balance -= item.Money;
                                BusinessFacade.UMediBusiness.UpdateUMedi(medi);
                            }
                        }
                        else if (item.CustomType == (int)MELREVIO.Server.Common.Constants.DWKHLB.DW)
                        {
                            TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = item.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                            if (unit != null)
                            {
                                hash = BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi() { MediCode = item.CustomAcc, CustomType = 0, HotelCode = hotelCode }).FirstOrDefault();
                               
                                decimal projMoney = Convert.ToDecimal(hash["yskxj"]) + Convert.ToDecimal(hash["yskyhk"])
                                    + Convert.ToDecimal(hash["yskzp"]) + Convert.ToDecimal(hash["yskali"]) + Convert.ToDecimal(hash["yskwxin"]) - Convert.ToDecimal(hash["jsysk"]);
                                if ((float)projMoney < (float)item.Money)
                                {
                                    return unit.Name + "预收款额度不足！";
                                }
                                unit.Balance -= item.Money;
                                BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(unit);
                            }
                        }
                    }

                    // Lines here are stamped without HotelCode or AccountBookCode, and YYXM12
                    // member lines get no member update.
                    item.Time = now;
                    item.IsSettle = 1;
                    item.SettleTime = now;

                    long bReturn1 = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(item);
                    if (bReturn1 <= -1)
                    {
                        // A save result of -1 or lower returns this failure text; writes already
                        // made in the scope roll back.
                        return "结算失败！";
                    }
                }

                foreach (var accounts in pendingAccountsList)
                {
                    accounts.IsSettle = 1;
                    accounts.SettleTime = now;                  

                    bool bReturn2 = BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(accounts);
                    if (!bReturn2)
                    {
                        return "结算失败！";
                    }
                }
                // Success returns the bare SUCCESS constant, without saved ids.
                bResult = MELREVIO.Server.Common.Constants.SUCCESS;
                scope.Complete();
                return bResult;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /// <summary>
        /// 批次结算单分页查询
        /// </summary>
        /// <param name="hasTable"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public MELREVIO.Server.Models.Utils.Page<Hashtable> SearchHAccountPage(Hashtable hasTable, PageUtil pageUtil)
        {
            // OrderHelper supplies guest and room details for rows that carry an order number.
            OrderHelper helper = new OrderHelper();
            Page<Hashtable> page = new Page<Hashtable>();
            try
            {
                IList<Hashtable> results = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccountPage(hasTable, pageUtil);
                // All hotels are loaded once so that each row's hotel name is resolved in memory.
                List<THHotel> hotels = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                foreach (Hashtable item in results)
                {
                    // Rows with an order_no always gain the same seven keys. A non-empty source is
                    // used as the name with blank guest and room fields; otherwise the fields come
                    // from the order lookup.
                    if (item["order_no"] != null)
                    {
                        if (item["source"] != null && !string.IsNullOrEmpty(item["source"].ToString()))
                        {
                            item.Add("name", item["source"].ToString());
                            item.Add("cred_no", "");
                            item.Add("check_in_time", null);
                            item.Add("out_time", null);
                            item.Add("third_order_no", "");
                            item.Add("room_type_title", "");
                            item.Add("room_no", "");
                        }
                        else
                        {
                        // GetOrderInfoByOrderNo supplies name, cred_no, check_in_time, out_time,
                        // third_order_no, room_type_title and room_no.
                        Hashtable hash = helper.GetOrderInfoByOrderNo(item["order_no"].ToString());
                        item.Add("name", hash["name"]);
                        item.Add("cred_no", hash["cred_no"]);
                        item.Add("check_in_time", hash["check_in_time"]);
                        item.Add("out_time", hash["out_time"]);
                        item.Add("third_order_no", hash["third_order_no"]);
                        item.Add("room_type_title", hash["room_type_title"]);
                        item.Add("room_no", hash["room_no"]);
                    }
                    }
                    if (item["hotel_code"] != null)
                    {
                        // The hotel name is matched on the exact hotel_code text; a code absent
                        // from the hotel list ends in a NullReferenceException here.
                        string hotelname = hotels.FirstOrDefault(x => x.HotelCode == item["hotel_code"].ToString()).Name;
                        item.Add("hotelname", hotelname);
                    }
                }
                // The page holds the same list the business layer returned, now enriched in place,
                // together with the caller's pageUtil.
                page.List = results;
                page.pageUtil = pageUtil;
            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack.
                throw;
            }
            return page;
        }


        #endregion
    }
}
