/*
 * Serves the unit-account (挂账) side of HotelService by passing requests to HUnitAccountBusiness in
 * the data access facade and shaping what comes back. Read methods do one of three things: return
 * the business rows unchanged, wrap them in a Page together with the caller's PageUtil, or add
 * display fields to each hashtable row from orders, teams, hotels and settlement centres. Write
 * methods put the current user's hotel code (and, for the combined save, the creator) on the
 * record before saving. Every method catches any exception and rethrows a plain Exception carrying
 * only the original message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Sit;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User.Impl;
using System.Data;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Memcached;
using MELREVIO.Server.Core.Extension;
using MELREVIO.Server.Models.Hotel;
using log4net;
using MELREVIO.Server.NewModel.Report;
using MELREVIO.Server.Models.FixedAssets;
using MsgPush.Contract.Interface;
using MsgPush.Contract.Model;


namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,
        IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
        IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService,
        IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService,
        ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService,
        IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService,
        IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService,IHPhoneService
    {

        #region 挂账管理
        /// <summary>
        /// Returns the raw business rows, with room_no, name, hotel_name and business_name added in
        /// place to each hashtable. Hotels and the settlement centres for the requested hotel code
        /// are each loaded once up front and then matched in memory for every row.
        /// </summary>
        public IList<Hashtable> SelectUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                ObservableCollection<THUnitAccount> tAccounts = new ObservableCollection<THUnitAccount>();
                IList<Hashtable> hashtables = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SelectUnitAccount(hUnitAccount);
                var topdthStandardList = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                var settleCenterList = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement()
                {
                    HotelCode = hUnitAccount.HotelCode
                });
                if (hashtables != null)
                {
                    foreach (Hashtable hashtable in hashtables)
                    {
                        // Missing columns become empty strings, so the comparisons below treat a
                        // null state the same as an unmatched one.
                        string order_no1 = hashtable["order_no"] == null ? "" : hashtable["order_no"].ToString();
                        string hotel_code = hashtable["hotel_code"] == null ? "" : hashtable["hotel_code"].ToString();
                        string in_state = hashtable["in_state"] == null ? "" : hashtable["in_state"].ToString();
                        string invoic_state = hashtable["invoic_state"] == null ? "" : hashtable["invoic_state"].ToString();
                        string main_mark = hashtable["main_mark"] == null ? "" : hashtable["main_mark"].ToString();
                        string business_type = hashtable["business_type"] == null ? "" : hashtable["business_type"].ToString();
                        // An in_state of "5" skips all lookups and gives the row an empty room and
                        // the placeholder name 临客. Add is used rather than the indexer, so a row
                        // that already held one of these keys would raise ArgumentException.
                        if (in_state == "5")
                        {
                            hashtable.Add("room_no", "");
                            hashtable.Add("name", "临客");
                        }
                        else
                        {
                            // When invoic_state is "2", the lookups below use related_order_no in
                            // place of the row's own order_no.
                            if (invoic_state == "2")
                            {
                                order_no1 = hashtable["related_order_no"].ToString();
                            }
                            //如果不是正房，需去查团队信息
                            if (main_mark != "1")
                            {
                                // A blank order number with main_mark other than "1" adds neither
                                // room_no nor name, so such rows reach the caller without those
                                // keys.
                                if (!String.IsNullOrWhiteSpace(order_no1))
                                {
                                    IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchOrderInfo(new TUOrder { OrderNo = order_no1 });
                                    //根据订单号查询 order表（相关账号信息）
                                    if (list.Count > 0)
                                    {
                                        // Every returned order row is visited, but the ContainsKey
                                        // guards let the first row win each key. For example, rows
                                        // (room 101, A) and (room 102, B) give room_no 101 and
                                        // name A.
                                        foreach (Hashtable t in list)
                                        {
                                            if (!hashtable.ContainsKey("room_no"))
                                            {
                                                string room_no = t["room_no"] == null ? "" : t["room_no"].ToString();
                                                hashtable.Add("room_no", room_no);
                                            }
                                            if (!hashtable.ContainsKey("name"))
                                            {
                                                string name = t["name"] == null ? "" : t["name"].ToString();
                                                hashtable.Add("name", name);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //无信息
                                        hashtable.Add("room_no", "");
                                        // An order with no rows gets the same placeholder as the
                                        // in_state "5" case.
                                        hashtable.Add("name", "临客");
                                    }
                                }
                            }
                            else
                            {
                                // When main_mark is "1", the order number is matched against team
                                // RelaCode, and the row shows an empty room and the first team's
                                // TeamName. If no team matches, the row gets no room_no or name.
                                var tus = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam()
                                {
                                    RelaCode = order_no1
                                });
                                if (tus.Count > 0)
                                {
                                    //根据订单号查询 order表（相关账号信息）
                                    if (!hashtable.ContainsKey("room_no"))
                                    {
                                        hashtable.Add("room_no", "");
                                    }
                                    if (!hashtable.ContainsKey("name"))
                                    {
                                        hashtable.Add("name", tus.First().TeamName);
                                    }
                                }
                            }
                        }
                        // hotel_name is added only for rows that have a hotel_code, and is an
                        // empty string when that code is not in the preloaded hotel list.
                        if (!string.IsNullOrWhiteSpace(hotel_code))
                        {
                            var hotel = topdthStandardList.FirstOrDefault(X => X.HotelCode == hotel_code);
                            var hotel_name = hotel == null ? "" : hotel.Name;
                            hashtable.Add("hotel_name", hotel_name);
                        }
                        // business_name is always added: business_type is matched against
                        // settlement Code, with an empty string when nothing matches.
                        var settlement = settleCenterList.FirstOrDefault(X => X.Code == business_type);
                        var business_name = settlement == null ? "" : settlement.Name;
                        hashtable.Add("business_name", business_name);
                    }
                }
                return hashtables;
            }
            catch (Exception ex)
            {
                // Only the message survives the rewrap; the original exception type and stack
                // trace do not reach the caller.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Passes the filter hashtable straight through; unlike QueryHUnitAccountPage, it adds no
        /// default hotel code.
        /// </summary>
        public IList<Hashtable> QueryHUnitAccount(Hashtable hasTable)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.QueryHUnitAccount(hasTable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public Page<THUnitAccount> SearchHUnitAccountPage(THUnitAccount hUnitAccount, PageUtil pageUtil)
        {
            try
            {
                // The business layer returns the list already limited by pageUtil, and the same
                // PageUtil instance is returned with it.
                Page<THUnitAccount> pages = new Page<THUnitAccount>();
                List<THUnitAccount> tAccount = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccountPage(hUnitAccount, pageUtil);
                pages.List = tAccount;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }


        }
        /// <summary>
        ///  按单位名称查询分页 公司单位或则 旅行社单位 营销FIT添加   原先不区分单位分类
        /// </summary>
        public Page<THUnitAccount> SearchAccountByUnitNamePage(THUnitAccount hUnitAccount, PageUtil pageUtil)
        {
            try
            {
                // Same wrapping as SearchHUnitAccountPage, but the rows come from
                // SearchHAccountByUnitNamePage.
                Page<THUnitAccount> pages = new Page<THUnitAccount>();
                List<THUnitAccount> tAccount = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHAccountByUnitNamePage(hUnitAccount, pageUtil);
                pages.List = tAccount;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }


        }
        /// <summary>
        /// 账务签单界面的账号单位(只显示自动核算数据 / sqlserver拥有的)
        /// </summary>
        public Page<THUnitAccount> SearchMediAccountByMediNamePage(THUnitAccount hUnitAccount, PageUtil pageUtil)
        {
            try
            {
                // Same Page wrapping, with rows from SearchMediAccountByMediNamePage.
                Page<THUnitAccount> pages = new Page<THUnitAccount>();
                List<THUnitAccount> tAccount = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchMediAccountByMediNamePage(hUnitAccount, pageUtil);
                pages.List = tAccount;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }


        }
        // 添加一个Page<Hashtable>
        public Page<Hashtable> QueryHUnitAccountPage(Hashtable hasTable, PageUtil pageUtil)
        {
            try
            {
                Page<Hashtable> pages = new Page<Hashtable>();
                // HotelCode is taken from the caller when present; otherwise the current user's
                // hotel is added, which also changes the caller's hashtable.
                if (!hasTable.ContainsKey("HotelCode"))
                {
                    var hotel_code = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                    hasTable.Add("HotelCode", hotel_code);
                }

                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.QueryHUnitAccountPage(hasTable, pageUtil);
                if (pageUtil != null)
                {
                    // The total comes from running the same query again without paging and
                    // counting the rows, so each paged call makes two queries. For example, 57
                    // matching rows with a page of 20 return 20 rows and a total count of 57. When
                    // pageUtil is null, the single unpaged query is the whole result and no count
                    // is set.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.QueryHUnitAccountPage(hasTable, null).Count);
                }
                pages.List = list;
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public List<UnitResultPara> SelectUnitUnSettleAccountList(UnitInPara hasTable)
        {
            List<UnitResultPara> unitList = new List<UnitResultPara>();
            try
            {
                // Pass-through to the business layer; the UnitInPara filter is not changed here.
                unitList = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SelectUnitUnSettleAccountList(hasTable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return unitList;
        }
        public List<UnitResultPara> SelectUnitSettleAccountList(UnitInPara hasTable)
        {
            List<UnitResultPara> unitList = new List<UnitResultPara>();
            try
            {
                // Counterpart of SelectUnitUnSettleAccountList that asks the business layer for
                // settled rows instead.
                unitList = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SelectUnitSettleAccountList(hasTable);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return unitList;
        }

        /// <summary>
        /// 挂账统计
        /// </summary>
        public Hashtable GetHUnitAccountAggregated(Hashtable hashTable)
        {
            try
            {
                Hashtable hashTable1 = new Hashtable();
                // Loads every matching row without paging (PageUtil is null) and totals money in
                // memory; a null money counts as 0.
                var list = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccountPage(hashTable, null);
                // Only is_settle values "1" and "0" are summed, and any other value falls in
                // neither total. Rows (1, 100), (0, 40) and (0, null) give SumSettle 100 and
                // SumNotSettle 40.
                var sumsettle = list.Where(cc => cc["is_settle"].ToString() == "1").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
                var sumnsettle = list.Where(cc => cc["is_settle"].ToString() == "0").Sum(cc => Convert.ToDecimal(cc["money"] ?? 0));
                hashTable1.Add("SumSettle", sumsettle);
                hashTable1.Add("SumNotSettle", sumnsettle);
                return hashTable1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string DeleteHUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                // The caller's HotelCode is always overwritten with the current user's before the
                // delete is issued.
                var hotelcode = Service.Common.User.GetUser().HotelCode;
                hUnitAccount.HotelCode = hotelcode;
                bool isSuccess = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.DeleteHUnitAccount(hUnitAccount);
                //成功     
                if (isSuccess)
                {
                    return Constants.SUCCESS;
                }
                // A false result from the business layer becomes Constants.ERROR0, not an
                // exception.
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public bool UpdateHUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                // As with delete, HotelCode is set to the current user's hotel, and the boolean
                // result is returned unchanged.
                var hotelcode = Service.Common.User.GetUser().HotelCode;
                hUnitAccount.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(hUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public long SaveHUnitAccount(THUnitAccount hUnitAccount)
        {
            try
            {
                var hotelcode = Service.Common.User.GetUser().HotelCode;

                hUnitAccount.HotelCode = hotelcode;
                // Returns the business layer's long result directly, after HotelCode is set to the
                // current user's hotel.
                return BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 挂账信息更新或新增
        /// </summary>
        public string UpdateorAddHUnitAccount(Models.Hotel.THUnitAccount hUnitAccount)
        {
            try
            {
                var hotelcode = Service.Common.User.GetUser().HotelCode;
                var linkcode = Service.Common.User.GetUser().LinkCode;
                long id = 0;
                string result = string.Empty;//应该挂账记录的编号 结果格式：0;3612
                hUnitAccount.HotelCode = hotelcode;
                // Creater is set to the current user's id on both the update path and the insert
                // path.
                hUnitAccount.Creater = Service.Common.User.GetUser().UserId;
                bool Success = false;
                //更新，否则为新增
                if (hUnitAccount.Id != null)
                {
                    // A non-null Id selects the update path. id then stays 0, so a successful
                    // update returns SUCCESS followed by ",0".
                    Success = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(hUnitAccount);
                }
                else
                {
                    id = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount);
                    // On insert, the new key from SaveHUnitAccount is kept in id and turned into
                    // the success flag by Utils.longtobool.
                    Success = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(id);
                }
                //成功     
                if (Success)
                {
                    // SUCCESS and the id are joined with a comma; a new record given id 3612
                    // returns Constants.SUCCESS + ",3612".
                    result = Constants.SUCCESS + "," + id;
                    return result;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 人工退单前挂账信息更新或新增  避免订单被退，而挂账系统没有退单情况
        /// </summary>
        public string SaveUnitRefundHAccounts(THUnitAccount hAccounts)
        {
            try
            {
                // Unlike SaveHUnitAccount, HotelCode is filled from the current user only when the
                // caller left it blank.
                if (string.IsNullOrWhiteSpace(hAccounts.HotelCode))
                {
                    var hotelcode = Service.Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelcode;
                }

                bool Success = Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hAccounts));
                //成功     
                if (Success)
                {
                    return Constants.SUCCESS;
                }
                // A failed save is thrown with ERROR0 as its message and rewrapped by the catch
                // below, so callers never receive ERROR0 as a return value.
                throw new Exception(Constants.ERROR0);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
