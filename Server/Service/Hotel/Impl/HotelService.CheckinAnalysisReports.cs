/*
 * Hotel service operations for guest account listings, front-desk summary reports, reversal
 * account reports and night-audit statistics by bed, room type and standard. Most methods hand
 * their filter to a BusinessFacade business object and return its result.
 * QueryHAccountsPageByGuest and SelectRedHaccounts instead merge several lookups into each row in
 * memory. Several methods take the hotel code of the logged-in user from User.GetUser(), so they
 * need a current user. Night-audit writes turn the business layer's boolean into Constants.SUCCESS
 * or Constants.ERROR0, and most methods rewrap failures as a plain Exception carrying only the
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Runtime;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Json;

using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Diagnostics;
using System.ServiceModel.PeerResolvers;
using System.ServiceModel.Security;
using System.ServiceModel.Syndication;
using System.ServiceModel.Web;

using System.Web;


using System.Collections;

using log4net;

using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Delivery;
using MELREVIO.Server.Models.Dish;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Microphoto;
using MELREVIO.Server.Models.User;

using BusinessDataAccessFacade;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Manager;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Member;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Depot;
using MELREVIO.Server.NewModel.Dish;
using MELREVIO.Server.NewModel.Menu;
using MELREVIO.Server.NewModel.Delivery;
using MELREVIO.Server.NewModel.User;
using MELREVIO.ExternalInterface.QccPos;
using MELREVIO.Server.NewModel.QccPos.ReqRes;

using MELREVIO.ExternalInterface.Alipay;

using MELREVIO.Server.WeixinInterface;
using MELREVIO.Server.NewModel.WeiXinPay;
using MELREVIO.Server.Service.Mjxj;
using MELREVIO.Server.Service.Training;
using MELREVIO.Server.NewModel.QccPos;
using BusinessDataAccessFacade.AlipayBusiness;
using BusinessDataAccessFacade.QccPosBusiness;
using MELREVIO.Server.NewModel.Alipay;
using MELREVIO.Server.Service.Dish;
using MELREVIO.ExternalInterface.QrCode;
using MELREVIO.ExternalInterface.BOC;
using BusinessDataAccessFacade.BOCPay;
using MELREVIO.Server.NewModel.BOCPay;


namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店模块Service
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 员工账务

        /// <summary>
        /// 查询宾客账目累计数据
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <param name="totalsaccounts"></param>
        /// <returns></returns>
        public Models.Utils.Page<System.Collections.Hashtable> QueryHAccountsPageByGuest(
               Models.Hotel.THAccounts hAccounts, Models.Utils.PageUtil pageUtil, out Models.Hotel.HotelGuestAccounts totalsaccounts)
        {
            // Result page; its List and pageUtil are filled only after every row has been enriched
            // below.
            Models.Utils.Page<System.Collections.Hashtable> a = new Models.Utils.Page<System.Collections.Hashtable>();
            try
            {
                // The out total is assigned first, so every normal return has it set; if an
                // exception is thrown, the caller gets no totals.
                totalsaccounts = new Models.Hotel.HotelGuestAccounts();
                // The hotel filter is always replaced by the logged-in user's hotel code, whatever
                // the caller put in hAccounts.HotelCode.
                string hnum = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                hAccounts.HotelCode = hnum;
                // Fetches one page of account rows as Hashtables; the keys read below (no,
                // creater, payment_method, business_type, name, warehouse_code) come from this
                // query.
                var list = BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, pageUtil, -1);
                // Open orders matching the same RelaCode and order number; they serve only as a
                // second source of the name written into each row.
                var last = BusinessFacade.UOrderBusiness.SearchUOrder(new MELREVIO.Server.Models.User.TUOrder() { RelaCode = hAccounts.RelaCode, OrderNo = hAccounts.No });

                //已预结帐的订单信息记录存储在T_U_ORDER_HISTORY表中
                var historyorder = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new MELREVIO.Server.Models.User.TUHistoryOrder()
                { RelaCode = hAccounts.RelaCode, CheckInno = hAccounts.No });
                // Open orders are appended after the settled-history entries. When both hold the
                // same check-in number, the history name is found first and wins, because the row
                // loop stops at the first match.
                historyorder.AddRange(last.Select(item =>
                {
                    return new MELREVIO.Server.Models.User.TUHistoryOrder
                    {
                        CheckInno = item.OrderNo,
                        Name = item.Name
                    };
                }));


                // Users, pay methods, goods, settlement items and warehouses are each loaded once
                // per call with empty or fixed filters. They are then scanned linearly for every
                // row, so cost grows with rows times list sizes.
                var usersL = BusinessFacade.HUserBusiness.SearchHUser(new MELREVIO.Server.Models.Hotel.THUser());
                //付款方式
                var payL = BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new MELREVIO.Server.Models.User.TUPayMethod());
                var payIt = BusinessFacade.WGoodsBusiness.SearchTwGoods(new MELREVIO.Server.Models.Depot.TWGoods());
                // Pay methods are mapped into goods objects so that one list resolves
                // payment_method against both goods codes and pay codes. Goods come first and win
                // when a code appears in both.
                payIt.AddRange(payL.Select(item =>
                {
                    return new MELREVIO.Server.Models.Depot.TWGoods
                    {
                        GoodsCode = item.PayCode,
                        GoodsTitle = item.PayName
                    };
                }));
                //key mark to serach the type name
                var type = BusinessFacade.HSettlementBusiness.SearchHSettlement(new MELREVIO.Server.Models.Hotel.THSettlement());
                //查询库房表，在选择营收码没有填写库房号的情况下，查找默认库房号（暂时用临时库房的库房号）
                var WarehouseL = BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new MELREVIO.Server.Models.Depot.TWWarehouse() { Temp = 1 }, "");//查询出了过滤临时库
                for (int i = 0; i < list.Count; i++)
                {
                    // Lookup results for the current row. username starts as null rather than
                    // empty, so an unmatched creator leaves a null value in the row.
                    string salername = "";
                    //creater
                    string username = null;
                    //payment_method
                    string payname = "";
                    //business_type
                    string bussinessname = "";
                    string warehouseCode = "";//库房号
                    foreach (var v in historyorder)
                    {
                        // Equals compares the lookup key with the row's boxed value, so a match
                        // needs a string value equal to the key; a missing or non-string value
                        // matches nothing.
                        if (v.CheckInno.Equals(list[i]["no"]))
                        {
                            salername = v.Name;
                            break;
                        }
                    }
                    foreach (var v in usersL)
                    {
                        if (v.UserId.Equals(list[i]["creater"]))
                        {
                            username = v.Name;
                            break;
                        }
                    }
                    foreach (var v in payIt)
                    {
                        if (v.GoodsCode.Equals(list[i]["payment_method"]))
                        {
                            payname = v.GoodsTitle;
                            break;
                        }
                    }
                    foreach (var v in type)
                    {
                        if (v.Code.Equals(list[i]["business_type"]))
                        {
                            bussinessname = v.Name;
                            break;
                        }
                    }
                    // The default warehouse code is the same for every row, and it stays empty
                    // when no temporary warehouse exists.
                    if (WarehouseL != null && WarehouseL.Count > 0)
                    {
                        warehouseCode = WarehouseL[0].WarehouseCode;//取TEMP=1(临时入住在用)的第一个库房号
                    }

                    // Each looked-up name follows one rule: an existing key is overwritten only by
                    // a non-blank lookup, and a missing key is always added, even with an empty
                    // value. For example, a row whose name is already set keeps it when no order
                    // matches.
                    if (list[i].Contains("name"))
                    {
                        if (!string.IsNullOrWhiteSpace(salername))
                        {
                            list[i]["name"] = salername;
                        }
                    }
                    else
                    {
                        list[i].Add("name", salername);
                    }
                    if (list[i].Contains("username"))
                    {
                        if (!string.IsNullOrWhiteSpace(username))
                        {
                            list[i]["username"] = username;
                        }
                    }
                    else
                    {
                        // Adds null when no user matched, since username was never assigned.
                        list[i].Add("username", username);
                    }
                    if (list[i].Contains("pay_name"))
                    {
                        if (!string.IsNullOrWhiteSpace(payname))
                        {
                            list[i]["pay_name"] = payname;
                        }
                    }
                    else
                    {
                        list[i].Add("pay_name", payname);
                    }
                    if (list[i].Contains("business_name"))
                    {
                        if (!string.IsNullOrWhiteSpace(bussinessname))
                        {
                            list[i]["business_name"] = bussinessname;
                        }
                    }
                    else
                    {
                        list[i].Add("business_name", bussinessname);
                    }
                    //营收码没有填入库房号时使用默认库房号
                    if (list[i]["warehouse_code"] == null)
                    {
                        list[i]["warehouse_code"] = warehouseCode;
                    }
                }
                var datalist = list;
                // The name filter runs in memory after paging, so a page can hold fewer rows than
                // requested while pageUtil still describes the unfiltered query. Matching is a
                // case-sensitive substring test on the name key, which every row has by this
                // point.
                if (!string.IsNullOrEmpty(hAccounts.Name))
                {
                    datalist = list.Where(x => x["name"].ToString().Contains(hAccounts.Name)).ToList();
                }
                a.List = datalist;
                a.pageUtil = pageUtil;

                // Totals come from a separate aggregate query over hAccounts, not from the page
                // rows above, so they are unaffected by the in-memory name filter on this page.
                var dic = GetHAccountsAggregated(hAccounts);
                // SumFF goes through ToString before conversion and so needs a non-null value; the
                // other sums are converted directly from their keys.
                totalsaccounts.SumFF = Convert.ToDecimal(dic["SumFF"].ToString());
                totalsaccounts.SumXF = Convert.ToDecimal(dic["SumXF"]);
                totalsaccounts.SumXJ = Convert.ToDecimal(dic["ZFFS-XJ"]);
                totalsaccounts.SumYHK = Convert.ToDecimal(dic["ZFFS-YHK"]);
                totalsaccounts.SumYSQ = Convert.ToDecimal(dic["ZFFS-YSQ"]);
                totalsaccounts.SumAliCreditIn = Convert.ToDecimal(dic["ZFFS-AliCreditIn"]);
                totalsaccounts.SumAliPay = Convert.ToDecimal(dic["ZFFS-AliPay"]);
                totalsaccounts.SumWXinPay = Convert.ToDecimal(dic["ZFFS-WXinPay"]);
                totalsaccounts.SumQT = Convert.ToDecimal(dic["ZFFS-QT"]);
                totalsaccounts.SumHYK = Convert.ToDecimal(dic["ZFFS-HYK"]);
                totalsaccounts.SumDjj = Convert.ToDecimal(dic["ZFFS-DJQ"]);
                return a;
            }
            catch (Exception e)
            {
                // The caller receives a new Exception with the same message and no inner
                // exception.
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 前台数据汇总表
        #region 销售员业绩表
        /// <summary>
        /// 查询销售员业绩表
        /// </summary>
        /// <returns></returns>
        public IList<SalesStaffPerformance> SelectSalesStaffPerformance(ReportInPutPar rip)
        {
            // Passes the report parameters straight through; no hotel code is filled in here.
            return BusinessFacade.HAccountsBusiness.SelectSalesStaffPerformance(rip);

        }
        #endregion
        #region 单位账统计表
        /// <summary>
        /// 查询单位账单
        /// </summary>
        /// <returns></returns>
        public IList<UnitBillSummary> SelectUnitBillSummary(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectUnitBillSummary(rip);

        }
        #endregion

        #region 中介账统计表
        /// <summary>
        /// 查询中介账单
        /// </summary>
        /// <returns></returns>
        public IList<UnitBillSummary> SelectMediBillSummary(ReportInPutPar rip)
        {
            // Unit and intermediary bill summaries share UnitBillSummary as their row type and
            // differ only in the business method called.
            return BusinessFacade.HAccountsBusiness.SelectMediBillSummary(rip);

        }
        #endregion

        /// <summary>
        /// 单位账--单位明细表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<MemberConsumptionRankingDetails> SelectUnitDetail(ReportInPutPar rip)
        {
            // Unlike the guest account query, the caller's hotel code is replaced only when the
            // logged-in user has a non-blank one; otherwise rip.HotelCode is kept.
            string hnum = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            if (!string.IsNullOrWhiteSpace(hnum))
            {
                rip.HotelCode = hnum;
            }
            return BusinessFacade.HAccountsBusiness.SelectUnitDetail(rip);
        }
        #region 单位帐余额表
        /// <summary>
        /// 查询单位账单
        /// </summary>
        /// <returns></returns>
        public IList<UnitConsumeSummary> SelectUnitConsumeSummary(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectUnitConsumeSummary(rip);

        }
        #endregion
        #region 中介帐余额表
        /// <summary>
        /// 查询中介单位账单
        /// </summary>
        /// <returns></returns>
        public IList<UnitConsumeSummary> SelectMediConsumeSummary(ReportInPutPar rip)
        {
            // Intermediary balances reuse the UnitConsumeSummary row type of the unit balance
            // report.
            return BusinessFacade.HAccountsBusiness.SelectMediConsumeSummary(rip);

        }
        #endregion

        #region 公司帐子帐单
        /// <summary>
        /// 公司帐子账表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<CommChildReport> SelectCommChildReport(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectCommChildReport(rip);
        }
        #endregion

        #region 会员消费统计表
        /// <summary>
        /// 会员消费统计表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<MemberSettlementMonthReport> SelectMemberSettlementMonthReport(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectMemberSettlementMonthReport(rip);
        }
        #endregion


        #region 红帐报表
        /// <summary>
        /// 查询红账报表
        /// </summary>
        /// <param name="acc"></param>
        /// <returns></returns>
        public List<RedHaccounts> SelectRedHaccounts(MELREVIO.Server.Models.Hotel.THAccounts acc)
        {
            // Rows come in two groups: guest account reversals from SearchHAccountsByRed, then
            // unit-account reversals. The result keeps that order without sorting.
            List<RedHaccounts> list = new List<RedHaccounts>();
            List<THAccounts> hlist = BusinessFacade.HAccountsBusiness.SearchHAccountsByRed(acc);
            // Unit-account reversals are limited to the hotel and to the ConsumeTime through
            // ConsumeTime2 range taken from the same filter.
            IList<System.Collections.Hashtable> hlist1 = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccountByRed(new THUnitAccount()
            {
                HotelCode = acc.HotelCode,
                TimeBegin = acc.ConsumeTime,
                TimeEnd = acc.ConsumeTime2
            });
            foreach (var v in hlist)
            {
                RedHaccounts h = new RedHaccounts();

                // OrderHelper is used only on the fallback path below, which runs when the
                // reservation branch does not apply.
                OrderHelper oh = new OrderHelper();
                // Reservations are looked up for every row, even when the business type is not one
                // of the four codes that use them.
                List<MELREVIO.Server.Models.User.TUReserve> reserves =
                        BusinessFacade.UReserveBusiness.SearchUReserve(new MELREVIO.Server.Models.User.TUReserve() { OrderNo = v.No });
                // For these four settlement codes, a row with a reservation takes its name and
                // type from the first reservation and skips the fallback through continue. With no
                // reservation, it falls through to the order-info path.
                if (v.BusinessType == "YW-JS-DJ-XJ" || v.BusinessType == "YW-JS-DJ-YHK" || v.BusinessType == "YW-JS-DJ-YSQ" || v.BusinessType == "YW-JS-YJ-YSQ")
                { //结账冲调
                    if (reserves.Count() > 0)
                    {//预订团队红账
                        MELREVIO.Server.Models.User.TUReserve re = reserves.First();
                        h.name = re.Name;
                        h.type = "客账冲调";
                        // A non-empty group name switches the label from the guest type to the
                        // team type.
                        if (!string.IsNullOrEmpty(re.Groupname))
                        {
                            h.type = "团队主账冲调";
                        }
                        h.consume_time = v.ConsumeTime;
                        h.roomno = v.RoomNo;
                        var items = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement()
                        {
                            HotelCode = acc.HotelCode,
                            Code = v.BusinessType
                        });
                        // First throws InvalidOperationException when the hotel has no settlement
                        // item with this code, so every reversal's business type must exist there.
                        h.business_name = items.First().Name;
                        // The amount is reported as a magnitude; for example, -200 becomes 200.
                        h.money = Math.Abs(decimal.Parse(v.Money.ToString()));
                        h.remark = v.Remark;
                        // The operator is the user's name when the creator id matches a user,
                        // otherwise the raw creator id.
                        var hu = BusinessFacade.HUserBusiness.SearchHUser(new THUser() { UserId = v.Creater });
                        if (hu.Count() > 0)
                        {
                            h.optator = hu.First().Name;
                        }
                        else
                        {
                            h.optator = v.Creater;
                        }
                        list.Add(h);
                        continue;
                    }

                }
                // Fallback: order details come from OrderHelper as a Hashtable, and its name value
                // must be non-null because ToString is called on it.
                var ohh = oh.GetOrderInfoByOrderNo(v.No);
                h.type = "客账冲调";
                h.name = ohh["name"].ToString();
                // group_mark equal to "2" selects the team main-account label.
                if (ohh["group_mark"] != null && ohh["group_mark"].ToString() == "2")
                {
                    h.type = "团队主账冲调";
                }
                // With neither a group mark nor a room number, the row gets the 临客 type and name,
                // overriding both earlier values. This cannot clash with the team check, which
                // needs group_mark to be set.
                if (ohh["group_mark"] == null && ohh["room_no"] == null)
                {
                    h.type = "临客冲调";
                    h.name = "临客";
                }
                h.consume_time = v.ConsumeTime;
                h.roomno = v.RoomNo;
                var items1 = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement()
                {
                    HotelCode = acc.HotelCode,
                    Code = v.BusinessType
                });
                h.business_name = items1.First().Name;
                h.money = Math.Abs(decimal.Parse(v.Money.ToString()));
                h.remark = v.Remark;
                var hu1 = BusinessFacade.HUserBusiness.SearchHUser(new THUser() { UserId = v.Creater });
                if (hu1.Count() > 0)
                {
                    h.optator = hu1.First().Name;
                }
                else
                {
                    h.optator = v.Creater;
                }
                list.Add(h);
            }
            foreach (var v in hlist1)
            {
                RedHaccounts h = new RedHaccounts();
                // time must parse as a DateTime, and custom_type decides which archive supplies
                // the name.
                h.consume_time = DateTime.Parse(v["time"].ToString());
                switch (v["custom_type"].ToString())
                {//自定义账户类型
                    // Type 0 names a protocol unit found by archive number; First requires such a
                    // unit to exist.
                    case "0":
                        h.type = "单位账冲调";
                        h.name = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new MELREVIO.Server.Models.User.TUProtocolUnit()
                        {
                            ArchivesNo = v["custom_acc"].ToString()
                        }).First().Name;
                        break;
                    // Types 1 and 3 both name an intermediary, found by hotel code and
                    // intermediary code.
                    case "1":
                    case "3":
                        h.type = "中介账冲调";
                        h.name = BusinessFacade.UMediBusiness.SearchUMedi(new MELREVIO.Server.Models.User.TUMedi()
                        {
                            HotelCode = acc.HotelCode,
                            MediCode = v["custom_acc"].ToString()
                        }).First().MediName;
                        break;
                    // Any other type resolves the name in two steps: the member found by account
                    // number gives an archive number, which then finds the guest.
                    default:
                        h.type = "撤销会员充值";
                        string archivesno = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = v["custom_acc"].ToString() }).First().ArchivesNo;
                        h.name = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = archivesno }).First().Name;
                        break;
                }
                var items2 = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement()
                {
                    HotelCode = acc.HotelCode,
                    Code = v["business_type"].ToString()
                });
                h.business_name = items2.First().Name;
                string optator = string.Empty;
                // Unlike the guest-account branch, this branch does not fall back to the raw
                // creator id. First requires the user to exist, and a null creator leaves the
                // operator empty.
                if (v["creater"] != null)
                {
                    var user = BusinessFacade.HUserBusiness.SearchHUser(new THUser() { UserId = v["creater"].ToString() });
                    optator = user.First().Name;
                }
                h.optator = optator;
                h.money = Math.Abs(decimal.Parse(v["money"].ToString()));
                // A null remark becomes an empty string.
                h.remark = v["remark"] == null ? string.Empty : v["remark"].ToString();

                list.Add(h);
            }
            return list;
        }
        #endregion
        #region 会员卡销售统计表
        /// <summary>
        /// 会员卡销售统计表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<MemberCardSalesReprot> SelectMemberCardSalesReprot(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectMemberCardSalesReprot(rip);
        }

        #endregion
        #region 收款账报表
        /// <summary>
        /// 查询收款账报表
        /// </summary>
        /// <returns></returns>
        public IList<ReceivingReprot> SelectReceivingReprot(ReportInPutPar rip)
        {
            return BusinessFacade.HAccountsBusiness.SelectReceivingReprot(rip);
        }
        #endregion
        #endregion

        #region 夜查统计表（按照床）

        /// <summary>
        /// 查询夜查统计表（按照床）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public List<THCheckinAnalysisByGuest> SearchHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis)
        {
            try
            {
                // The hotel code is filled from the logged-in user only when the caller left it
                // blank, so an explicit HotelCode is kept.
                if (string.IsNullOrWhiteSpace(analysis.HotelCode))
                {
                    string hnum = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    analysis.HotelCode = hnum;
                }
                var rt = BusinessFacade.HCheckinAnalysisByGuestBusiness.SearchHCheckinAnalysisByGuest(analysis);
                // Returns the business result unchanged, including null.
                if (rt != null)
                {
                    return rt;
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除夜查统计表（按照床）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis)
        {
            try
            {
                // The boolean result maps to Constants.SUCCESS or Constants.ERROR0, so callers
                // compare against these constants instead of receiving a bool.
                bool rt = BusinessFacade.HCheckinAnalysisByGuestBusiness.DeleteHCheckinAnalysisByGuest(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// 删除夜查统计表（按照床）
        /// （根据营业日期删除，在夜查录入头页面使用）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByBusinessDate(THCheckinAnalysisByGuest analysis)
        {
            try
            {
                // Removal is keyed on the business date carried in analysis.
                bool rt = BusinessFacade.HCheckinAnalysisByGuestBusiness.DeleteHCheckinAnalysisByBusinessDate(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 更新夜查统计表（按照床）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string UpdateHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis)
        {
            try
            {
                // Uses the same boolean-to-status mapping as the deletes; writes do not fill in a
                // hotel code.
                bool rt = BusinessFacade.HCheckinAnalysisByGuestBusiness.UpdateHCheckinAnalysisByGuest(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 保存夜查统计表（按照床）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string SaveHCheckinAnalysisByGuest(THCheckinAnalysisByGuest analysis)
        {
            try
            {
                // Unlike the search, save does not fill HotelCode from the logged-in user, so
                // whatever the caller supplies is passed on.
                bool rt = BusinessFacade.HCheckinAnalysisByGuestBusiness.SaveHCheckinAnalysisByGuest(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 夜查统计表（按照房型）

        /// <summary>
        /// 查询夜查统计表（按照房型）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public List<THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis)
        {
            try
            {
                // Same rule as the by-bed search: the hotel code is filled in only when it is
                // blank.
                if (string.IsNullOrWhiteSpace(analysis.HotelCode))
                {
                    string hnum = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    analysis.HotelCode = hnum;
                }
                var rt = BusinessFacade.HCheckinAnalysisByRoomtypeBusiness.SearchHCheckinAnalysisByRoomtype(analysis);
                if (rt != null)
                {
                    return rt;
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 更新夜查统计表（按照房型）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string UpdateHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis)
        {
            try
            {
                bool rt = BusinessFacade.HCheckinAnalysisByRoomtypeBusiness.UpdateHCheckinAnalysisByRoomtype(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }


        /// <summary>
        /// 保存夜查统计表（按照房型）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string SaveHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis)
        {
            // This save has no try block, so business-layer exceptions reach the caller with their
            // original type, unlike the other night-audit methods.
            bool rt = BusinessFacade.HCheckinAnalysisByRoomtypeBusiness.SaveHCheckinAnalysisByRoomtype(analysis);
            if (rt)
            {
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        }
        /// <summary>
        /// 删除夜查统计表（按照房型）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype analysis)
        {
            try
            {
                bool rt = BusinessFacade.HCheckinAnalysisByRoomtypeBusiness.DeleteHCheckinAnalysisByRoomtype(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 通过营业日期删除夜查统计表（按照房型）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByRoomtypeByBusinessDate(THCheckinAnalysisByRoomtype analysis)
        {
            try
            {
                // Deletes room-type statistics keyed on the business date in analysis.
                bool rt = BusinessFacade.HCheckinAnalysisByRoomtypeBusiness.
                    DeleteHCheckinAnalysisByRoomtypeByBusinessDate(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion

        #region 夜查统计表（按照标准）

        /// <summary>
        /// 查询夜查统计表（按照标准）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public List<THCheckinAnalysisByStandand> SearchHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis)
        {
            try
            {
                // Unlike the bed and room-type searches, no hotel code is filled in here; the
                // filter is used exactly as passed.
                var rt = BusinessFacade.HCheckinAnalysisByStandandBusiness.SearchHCheckinAnalysisByStandand(analysis);
                if (rt != null)
                {
                    return rt;
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除夜查统计表（按照标准）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis)
        {
            try
            {
                bool rt = BusinessFacade.HCheckinAnalysisByStandandBusiness.DeleteHCheckinAnalysisByStandand(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 删除夜查统计表（按照标准）  通过营业日期判断删除
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string DeleteHCheckinAnalysisByBusinessDateStandand(THCheckinAnalysisByStandand analysis)
        {
            try
            {
                // Calls the standard business object's DeleteHCheckinAnalysisByBusinessDate, the
                // counterpart of the by-bed business-date delete.
                bool rt = BusinessFacade.HCheckinAnalysisByStandandBusiness.DeleteHCheckinAnalysisByBusinessDate(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 更新夜查统计表（按照标准）
        /// </summary>
        /// <param name="analysis"></param>
        /// <returns></returns>
        public string UpdateHCheckinAnalysisByStandand(THCheckinAnalysisByStandand analysis)
        {
            try
            {
                bool rt = BusinessFacade.HCheckinAnalysisByStandandBusiness.UpdateHCheckinAnalysisByStandand(analysis);
                if (rt)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
    }
}
