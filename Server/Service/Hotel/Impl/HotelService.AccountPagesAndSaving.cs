/*
 * Serves ledger account rows (THAccounts) to callers. Two paging queries take the hashtable rows
 * from HAccountsBusiness.QueryHAccounts and add display columns: guest name, creator user name,
 * payment or goods title, settlement business name and a warehouse code. They then optionally keep
 * only rows whose name contains the requested text. An aggregate method totals money per income
 * type and per payment method for the current user's hotel, taking refund and GZ totals off some
 * methods. Save and update fill a missing hotel code before handing the entity to the business
 * layer. Data comes only through BusinessDataAccessFacade.BusinessFacade, and the methods keep no
 * state between calls.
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

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService,
        IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,
        IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService,
        IHAccountBookService, IHChangeOrderService,ISysConfigService,IHPhoneService
    {
        #region 增加方法接口
        /// <summary>
        /// 查询所有
        /// </summary>
        /// <param name="hAccounts">实体类</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>PageList<THAccounts></returns>
        public MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable> QueryHAccountsPage(THAccounts hAccounts, PageUtil pageUtil)
        {

            try
            {
                var list = new MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                // Only an empty or null HotelCode is filled from the current user. A code the
                // caller already set is kept and passed to QueryHAccounts unchanged.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }

                // Rows come back as hashtables keyed by column names such as "no", "creater",
                // "payment_method", "business_type" and "warehouse_code". The loop below reads
                // those keys and adds columns to these same hashtable instances, so the returned
                // rows are these objects, changed in place.
                var llist = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, pageUtil, -1);

                var orderList = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new MELREVIO.Server.Models.User.TUOrder() { RelaCode = hAccounts.RelaCode, OrderNo = hAccounts.No });
                var guestList = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new MELREVIO.Server.Models.User.TUHistoryOrder() { RelaCode = hAccounts.RelaCode, CheckInno = hAccounts.No });
                // Orders found by the same RelaCode and number are reshaped as history entries
                // (OrderNo becomes CheckInno, Name is kept) and appended after the real history
                // entries. The lookup stops at the first match, so a number present in both takes
                // its name from history.
                guestList.AddRange(orderList.Select(item => new MELREVIO.Server.Models.User.TUHistoryOrder() { CheckInno = item.OrderNo, Name = item.Name }));

                // The user, payment-method, goods and settlement lists are each fetched once with
                // new, unset criteria objects. They are then scanned linearly for every row, so
                // lookup cost grows as rows times list length, with no extra query per row.
                var hUserList = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser());
                var uPayList = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new MELREVIO.Server.Models.User.TUPayMethod());
                var goodsList = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(new MELREVIO.Server.Models.Depot.TWGoods());
                // Payment methods are appended to the goods list with GoodsCode = PayCode and
                // GoodsTitle = PayName. One scan can therefore resolve payment_method to either a
                // goods title or a payment-method name. Goods come first, so a goods code equal to
                // a pay code wins.
                goodsList.AddRange(uPayList.Select(item => new MELREVIO.Server.Models.Depot.TWGoods()
                {
                    GoodsCode = item.PayCode,
                    GoodsTitle = item.PayName
                }));
                var settlementList = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
                // Only the first warehouse returned is used, and its code is the same fallback for
                // every row.
                var warehouseList = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse() { Temp = 1 }, "");


                for (int i = 0; i < llist.Count; i++)
                {
                    // The defaults differ: name, pay_name and business_name start as empty
                    // strings, but username starts as null. A row that gains a new username key
                    // with no matching user therefore stores null rather than "".
                    string name = "";
                    string username = null;
                    string pay_name = "";
                    string business_name = "";
                    string warehouse_code = "";
                    foreach (var item in guestList)
                    {
                        // string.Equals(object) is true only when the hashtable value is a string
                        // with the same characters. A missing or non-string "no" never matches,
                        // and name stays "".
                        if (item.CheckInno.Equals(llist[i]["no"]))
                        {
                            name = item.Name;
                            break;
                        }
                    }
                    // The same first-match rule maps the creator id to a user name. A null or
                    // non-string "creater" leaves username null.
                    foreach (var item in hUserList)
                    {
                        if (item.UserId.Equals(llist[i]["creater"]))
                        {
                            username = item.Name;
                            break;
                        }
                    }
                    foreach (var item in goodsList)
                    {
                        if (item.GoodsCode.Equals(llist[i]["payment_method"]))
                        {
                            pay_name = item.GoodsTitle;
                            break;
                        }
                    }
                    // Business type codes are matched against settlement codes to get the
                    // settlement name, or "" when none matches.
                    foreach (var item in settlementList)
                    {
                        if (item.Code.Equals(llist[i]["business_type"]))
                        {
                            business_name = item.Name;
                            break;
                        }
                    }
                    if (warehouseList != null && warehouseList.Count > 0)
                    {
                        warehouse_code = warehouseList[0].WarehouseCode;
                    }
                    // For each display column, a key the query already returned is overwritten
                    // only when the lookup found a non-blank value; a missing key is always added,
                    // even with an empty or null value. Example: a row holding name "A" with no
                    // matching guest keeps "A". A row without a name key gets name "".
                    if (llist[i].Contains("name"))
                    {
                        if (!String.IsNullOrWhiteSpace(name))
                        {
                            llist[i]["name"] = name;
                        }

                    }
                    else
                    {
                        llist[i].Add("name", name);
                    }
                    if (llist[i].Contains("username"))
                    {
                        if (!String.IsNullOrWhiteSpace(username))
                        {
                            llist[i]["username"] = username;
                        }
                    }
                    else
                    {
                        llist[i].Add("username", username);
                    }
                    if (llist[i].Contains("pay_name"))
                    {
                        if (!String.IsNullOrWhiteSpace(pay_name))
                        {
                            llist[i]["pay_name"] = pay_name;
                        }
                    }
                    else
                    {
                        llist[i].Add("pay_name", pay_name);
                    }
                    if (llist[i].Contains("business_name"))
                    {
                        if (!String.IsNullOrWhiteSpace(business_name))
                        {
                            llist[i]["business_name"] = business_name;
                        }
                    }
                    else
                    {
                        llist[i].Add("business_name", business_name);
                    }
                    // The Hashtable indexer returns null both for a missing key and for a stored
                    // null, and assigning through it adds an absent key. Either case receives the
                    // first warehouse's code, or "" when the warehouse search returned nothing.
                    if (llist[i]["warehouse_code"] == null)
                    {
                        llist[i]["warehouse_code"] = warehouse_code;
                    }
                }

                var result = llist;
                // The name filter runs in memory over the rows QueryHAccounts returned for
                // pageUtil. It uses case-sensitive substring matching on the now-filled "name"
                // column, so the list can hold fewer rows than the query gave. pageUtil goes back
                // as the same instance the query received.
                if (!string.IsNullOrEmpty(hAccounts.Name))
                {
                    result = llist.Where(x => x["name"].ToString().Contains(hAccounts.Name)).ToList();
                }
                list.List = result;
                list.pageUtil = pageUtil;
                return list;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new Exception that carries only the message text.
                // The original exception type, inner exception and stack trace do not reach the
                // caller. The other try/catch methods here wrap in the same way.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 门单养老 查询所有
        /// </summary>
        /// <param name="hAccounts">实体类</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>PageList<THAccounts></returns>
        public MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable> LS_QueryHAccountsPage(THAccounts hAccounts, PageUtil pageUtil)
        {

            try
            {
                var list = new MELREVIO.Server.Models.Utils.Page<System.Collections.Hashtable>();

                // Unlike QueryHAccountsPage, the entity goes to QueryHAccounts exactly as
                // received, with no hotel code taken from the current user. Every later step that
                // builds and filters the rows matches QueryHAccountsPage.
                var llist = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, pageUtil, -1);
                var orderList = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new MELREVIO.Server.Models.User.TUOrder() { RelaCode = hAccounts.RelaCode, OrderNo = hAccounts.No });
                var guestList = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new MELREVIO.Server.Models.User.TUHistoryOrder() { RelaCode = hAccounts.RelaCode, CheckInno = hAccounts.No });
                guestList.AddRange(orderList.Select(item => new MELREVIO.Server.Models.User.TUHistoryOrder() { CheckInno = item.OrderNo, Name = item.Name }));

                var hUserList = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser());
                var uPayList = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new MELREVIO.Server.Models.User.TUPayMethod());
                var goodsList = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(new MELREVIO.Server.Models.Depot.TWGoods());
                goodsList.AddRange(uPayList.Select(item => new MELREVIO.Server.Models.Depot.TWGoods()
                {
                    GoodsCode = item.PayCode,
                    GoodsTitle = item.PayName
                }));
                var settlementList = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());
                var warehouseList = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse() { Temp = 1 }, "");


                for (int i = 0; i < llist.Count; i++)
                {
                    string name = "";
                    string username = null;
                    string pay_name = "";
                    string business_name = "";
                    string warehouse_code = "";
                    foreach (var item in guestList)
                    {
                        if (item.CheckInno.Equals(llist[i]["no"]))
                        {
                            name = item.Name;
                            break;
                        }
                    }
                    foreach (var item in hUserList)
                    {
                        if (item.UserId.Equals(llist[i]["creater"]))
                        {
                            username = item.Name;
                            break;
                        }
                    }
                    foreach (var item in goodsList)
                    {
                        if (item.GoodsCode.Equals(llist[i]["payment_method"]))
                        {
                            pay_name = item.GoodsTitle;
                            break;
                        }
                    }
                    foreach (var item in settlementList)
                    {
                        if (item.Code.Equals(llist[i]["business_type"]))
                        {
                            business_name = item.Name;
                            break;
                        }
                    }
                    if (warehouseList != null && warehouseList.Count > 0)
                    {
                        warehouse_code = warehouseList[0].WarehouseCode;
                    }
                    if (llist[i].Contains("name"))
                    {
                        if (!String.IsNullOrWhiteSpace(name))
                        {
                            llist[i]["name"] = name;
                        }

                    }
                    else
                    {
                        llist[i].Add("name", name);
                    }
                    if (llist[i].Contains("username"))
                    {
                        if (!String.IsNullOrWhiteSpace(username))
                        {
                            llist[i]["username"] = username;
                        }
                    }
                    else
                    {
                        llist[i].Add("username", username);
                    }
                    if (llist[i].Contains("pay_name"))
                    {
                        if (!String.IsNullOrWhiteSpace(pay_name))
                        {
                            llist[i]["pay_name"] = pay_name;
                        }
                    }
                    else
                    {
                        llist[i].Add("pay_name", pay_name);
                    }
                    if (llist[i].Contains("business_name"))
                    {
                        if (!String.IsNullOrWhiteSpace(business_name))
                        {
                            llist[i]["business_name"] = business_name;
                        }
                    }
                    else
                    {
                        llist[i].Add("business_name", business_name);
                    }
                    if (llist[i]["warehouse_code"] == null)
                    {
                        llist[i]["warehouse_code"] = warehouse_code;
                    }
                }

                var result = llist;
                // This is the same in-memory, case-sensitive name filter as in QueryHAccountsPage,
                // applied to whatever rows the query returned for pageUtil.
                if (!string.IsNullOrEmpty(hAccounts.Name))
                {
                    result = llist.Where(x => x["name"].ToString().Contains(hAccounts.Name)).ToList();
                }
                list.List = result;
                list.pageUtil = pageUtil;
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 根据对象时间查询返回现金 客房代金卷 飞飞方式是交 消费金额  以及支付方式的总和
        /// </summary>
        /// <param name="hAccounts">实体类</param>
        /// <returns>PageList<THAccounts></returns>
        public System.Collections.Hashtable GetHAccountsAggregated(THAccounts hAccounts)
        {
            // The result is a flat Hashtable. It holds "SumFF" and "SumXF", plus one entry per
            // payment method keyed by its PayCode.
            var list = new System.Collections.Hashtable();
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            // HotelCode is always overwritten with the current user's hotel here, whatever the
            // caller set. The save and update methods fill it only when it is empty.
            hAccounts.HotelCode = hotelCode;

            // pageUtil is passed as null, and every row returned feeds all the totals below.
            var tAccounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(hAccounts, null, -1);
            var tAccounts1 = BusinessDataAccessFacade.BusinessFacade.UPayMethodBusiness.SearchUPayMethod(new TUPayMethod());
            var uSettlement = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement());


            // A row counts toward SumFF when its business_type is "YW-SR-FF" itself or the code of
            // any settlement whose ParentCode is "YW-SR-FF"; SumXF does the same with "YW-SR-XF".
            // Null money adds 0. Each row needs a non-null business_type, because ToString is
            // called on it. Example: one "YW-SR-FF" row of 100 and one child-code row of 50 give
            // SumFF = 150.
            var SumFF = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-SR-FF" || uSettlement.Where(us => us.ParentCode == "YW-SR-FF").Select(us => us.Code).Contains(cc["business_type"].ToString())).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumXF = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-SR-XF" || uSettlement.Where(us => us.ParentCode == "YW-SR-XF").Select(us => us.Code).Contains(cc["business_type"].ToString())).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            // These totals match one business_type exactly, with no child settlement codes. They
            // are used only as deductions from the payment-method entries below.
            var SumTK_XJ = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-TK-XJ").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumTK_YHK = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-TK-YHK").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumTK_AliPay = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-TK-AliPay").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumTK_WeChatPay = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-TK-WeChatPay").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumTK_GFC = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-GZ-GFC").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
            var SumTK_GRC = tAccounts.Where(cc => cc["business_type"].ToString() == "YW-JS-GZ-GRC").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));

            list.Add("SumFF", SumFF);
            list.Add("SumXF", SumXF);
            // Each payment method gets the sum of money over rows whose payment_method string
            // equals its PayCode, with some codes reduced as shown in each branch. Hashtable.Add
            // throws ArgumentException if a PayCode appears twice in the search result or equals
            // "SumFF" or "SumXF".
            foreach (var payMethod in tAccounts1)
            {
                if ("ZFFS-XJ".Equals(payMethod.PayCode))
                {
                    // Twice the "YW-JS-TK-XJ" total is subtracted. Example: ZFFS-XJ rows totaling
                    // 800 and YW-JS-TK-XJ rows totaling 150 give 800 − 2×150 = 500. The result can
                    // go negative when the doubled deduction exceeds the sum.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)) - SumTK_XJ * 2);
                }
                else if ("ZFFS-YHK".Equals(payMethod.PayCode))
                {
                    // Twice the "YW-JS-TK-YHK" total is subtracted, in the same way as the ZFFS-XJ
                    // entry.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)) - SumTK_YHK * 2);
                }
                else if ("ZFFS-QT".Equals(payMethod.PayCode))
                {
                    // Twice both GZ totals are subtracted. Example: ZFFS-QT rows of 1000, GRC rows
                    // of 100 and GFC rows of 50 give 1000 − 200 − 100 = 700.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)) - SumTK_GRC * 2 - SumTK_GFC * 2);
                }
                else if ("ZFFS-DJQ".Equals(payMethod.PayCode))
                {
                    // ZFFS-DJQ has no matching deduction and is reported as the plain sum of its
                    // rows.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)));
                }
                else if ("ZFFS-AliPay".Equals(payMethod.PayCode))
                {
                    // Twice the "YW-JS-TK-AliPay" total is subtracted.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)) - SumTK_AliPay * 2);
                }
                else if ("ZFFS-WXinPay".Equals(payMethod.PayCode))
                {
                    // The "ZFFS-WXinPay" code is paired with the "YW-JS-TK-WeChatPay" total, and
                    // twice that total is subtracted.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)) - SumTK_WeChatPay * 2);
                }
                else
                {
                    // Any other PayCode gets its plain sum. A code no row uses still gets an entry
                    // of 0.
                    list.Add(payMethod.PayCode, tAccounts.Where(cc => payMethod.PayCode.Equals(cc["payment_method"] ?? "")).Sum(cc => Convert.ToDecimal(cc["money"] ?? 0)));
                }
            }
            return list;
        }
        /// <summary>
        /// 总账指定字段更新方法
        /// </summary>
        /// <param name="hAccounts">总账实体类</param>
        /// <returns>总账实体类</returns>
        public bool SaveHAccounts(THAccounts hAccounts)
        {
            try
            {
                // Only an empty or null HotelCode is taken from the current user, so a caller-set
                // code is saved as given. The boolean result is whatever
                // HAccountsBusiness.SaveHAccounts returns.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 总账指定字段更新方法
        /// </summary>
        /// <param name="hAccounts">总账实体类</param>
        /// <returns>总账实体类</returns>
        public bool UpdateHAccounts(THAccounts hAccounts)
        {
            try
            {
                // The hotel code is filled exactly as in SaveHAccounts, and the result comes
                // straight from HAccountsBusiness.UpdateHAccounts.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(hAccounts);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 门市部（取消订单交易）
        /// </summary>
        /// <param name="obj">总账实体类</param>
        /// <returns>总账实体类</returns>
        public string UpdateorAddHAccounts(THAccounts obj)
        {
            try
            {
                // The caller's HotelCode is always replaced by the current user's hotel. The
                // method then returns an empty string without passing obj to any business-layer
                // call, so the only effect the caller sees is the changed HotelCode on its own
                // object.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                return "";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
