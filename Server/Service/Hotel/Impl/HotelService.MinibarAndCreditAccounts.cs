/*
 * Records charges as account entries (THAccounts) for a hotel: the multi-posting region, mini-bar
 * sales that draw down warehouse stock, and 挂账 (charge-to-account) postings that link an entry to
 * a unit-account record or to another room's entry. Each public method fills a missing hotel code
 * from the logged-in user, saves through BusinessFacade, and reports Constants.SUCCESS or
 * Constants.ERROR0. In the methods with a try block, exceptions are rethrown as a new Exception
 * that carries only the original message. ModifyMemberAccountInfo separately recomputes a member's
 * frozen and spendable money from the entries tied to that member's account number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;

using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Respon;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Resource;

using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Service.Push;
using MsgPush.Contract.Service;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.Common.redis;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.Websocket;
using MELREVIO.Server.Core.Common.Redis;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Service.Send;
using MELREVIO.Server.Service.Ota.Ctrip.Interface;
using MELREVIO.Server.Service.Common.Web;
using MELREVIO.Server.Models.Ota.ENum;
using MELREVIO.Server.Models.Test;
using MELREVIO.Server.Models.Web;
using MELREVIO.Server.Service.Depot;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task;
using Quartz.Impl;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Test;
using MELREVIO.Server.Service.Util;
using MELREVIO.Server.Service.User.Impl;
using MELREVIO.Server.Service.Http;
using MELREVIO.Server.Models.Waimai;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Service.Minip;
using MELREVIO.Server.Service.Ota.Ctrip;
using MELREVIO.Server.Service.Ota.Ctrip.Common.OTA;
using MELREVIO.Server.Service.Common.OTA;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip.Common;
using MELREVIO.Server.Service.PoliceCheck.ProvincePoliceCheck.Task.Ctrip.Interface;
using MELREVIO.Server.Core.Common.Timer;
using MELREVIO.Server.Service.Coupon;
using MELREVIO.Server.Service.Activity;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Phone;
using MELREVIO.Server.Service.Ota;
using MELREVIO.Server.Models.Dto;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.Socket.Handler;
using MELREVIO.Server.Service.Util.Http;
using Apache.NMS.ActiveMQ;
using MELREVIO.Server.Service.Ota.Elong.Common.OTA;
using MELREVIO.Server.Service.Ota.Elong.Interface;
using MELREVIO.Server.Service.User.Impl.Card.Bunkingcard;
using MELREVIO.Server.Service.Util.SignUtil;
using MELREVIO.Server.Service.Cache;
using MELREVIO.Server.Service.PoliceCheck.Peripheral;
using MELREVIO.Server.Service.User.Impl.Member.Member.Common;
using MELREVIO.Server.Service.User.Impl.Balance;
using MELREVIO.Server.Service.WxRe;
using MELREVIO.Server.Service.Common.Wx;
using MELREVIO.Server.Service.Interface.Common;
using System.Security.Policy;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, 
        IHCheckinAnalysisbyStandandServive, IHEventMainService
        , IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService
        , INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService
        , IPrintDataService,IBankAccountService,IDeptService,IEmplService,IUserService
        , IUserHotelService, IPermissionService,IRoleService,IRolePermService,IUserRoleService
        ,IHLinkService,IUpdateLogService,ISysConstantService,IThStandardService,IHSettlementService
        ,IHShiftService,IHModuleConstService,IHXmlUpdownService,IGetServerTime,ISysHzService
        ,IHBillNoMaintenanceService,IHBillRelatedService,IHPrintHistoryService, IHMessageService
        ,IHInvoiceRecordsService,IHGuestcontrolService,IHAccountBookService,IHChangeOrderService
        ,ISysConfigService,IHPhoneService
        
    {

        /// <summary>
        /// Acts only when the entry has a CustomAccNo and its BusinessType is Constants.YYXM15.
        /// Otherwise, or when no member has that AccNo, it returns false and writes nothing. It
        /// sums Money over related entries, putting rows with IsTourist == 1 into memberHyk and all
        /// others into memberHydb. From those sums and hAccounts.Money it derives K, which sets the
        /// member's new FreezeMoney and ConsumeMoney.
        /// </summary>
        private bool ModifyMemberAccountInfo(THAccounts hAccounts)
        {
            bool flag = false;
            if (!string.IsNullOrWhiteSpace(hAccounts.CustomAccNo) && hAccounts.BusinessType.Equals(Constants.YYXM15))//入账是老会员充值
            {
                List<TUMember> listMembers = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = hAccounts.CustomAccNo });
                if (listMembers.Count > 0)
                {
                    decimal? memberHydb = 0;
                    decimal? memberHyk = 0;
                    string groupMark = null;
                    string groupNo = hAccounts.No;
                    // When the order has a relation row, only the first one is used: its RelaCode
                    // replaces the order number as the grouping key, and its GroupMark decides
                    // below how widely entries are gathered.
                    List<TUOrderRela> uOrderRelas = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = hAccounts.No });
                    if (uOrderRelas.Count > 0)
                    {
                        groupMark = uOrderRelas.FirstOrDefault().GroupMark;
                        groupNo = uOrderRelas.FirstOrDefault().RelaCode;
                    }
                    List<THAccounts> list_ = new List<THAccounts>();
                    // GroupMark "1" gathers every entry of the hotel with the same RelaCode and
                    // member account. Any other value, including the case with no relation row,
                    // limits the search to entries with this order's No.
                    if (groupMark == "1")
                    {
                        list_.Clear();
                        list_ = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts
                            {
                                HotelCode = hAccounts.HotelCode,
                                RelaCode = groupNo,
                                CustomAccNo = hAccounts.CustomAccNo
                            }).ToList();
                    }
                    else
                    {
                        list_.Clear();
                        list_ = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts
                            {
                                HotelCode = hAccounts.HotelCode,
                                No = hAccounts.No,
                                CustomAccNo = hAccounts.CustomAccNo
                            }).ToList();
                    }
                    if (list_.Count > 0)
                    {
                        // Money is decimal?, so one null Money makes the running sum it lands in
                        // null, and every later comparison against that sum is false.
                        list_.ForEach(c =>
                        {
                            if (c.IsTourist == 1)
                            {
                                memberHyk += c.Money;
                            }
                            else
                            {
                                memberHydb += c.Money;
                            }
                        });
                    }
                    // Worked example: memberHydb 100, memberHyk 80 and Money 100 give MBalance 0
                    // and HMBalance -80, so K = 100 - 80 = 20. With memberHydb 300 and memberHyk
                    // 50, HMBalance is 150 and K is the full 100.
                    var MBalance = memberHydb - hAccounts.Money;
                    var HMBalance = MBalance - memberHyk;
                    decimal? K = 0;
                    // A null HMBalance fails this test, so K falls back to the full Money.
                    if (HMBalance < 0)
                    {
                        K = hAccounts.Money + HMBalance;
                    }
                    else
                    {
                        K = hAccounts.Money;
                    }

                    // With K = 20 and Money 100 from the example above, FreezeMoney drops by 80.
                    // When K equals Money the two terms cancel and FreezeMoney is written back
                    // unchanged apart from rounding. When K is zero, negative or null, the else
                    // branch lowers FreezeMoney by the whole Money.
                    if (K > 0)
                    {
                        //计算会员冻结的余额，用来除去已消费余额之后的剩余金额
                        var Freezemoney = Math.Round((listMembers[0].FreezeMoney - hAccounts.Money + K) ?? 0, 2);
                        //计算会员账户剩余金额
                        var memberAccBanlance = Math.Round((listMembers[0].TotalMoney ?? 0) - (listMembers[0].TotalConsume ?? 0) - Freezemoney, 2);

                        // ConsumeMoney becomes TotalMoney minus TotalConsume minus the new frozen
                        // amount, each null counted as 0. A null FreezeMoney on the member makes
                        // the frozen amount 0 through the ?? 0 fallback. The outcome of this
                        // update is what the method returns.
                        flag = BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember
                        {
                            Id = listMembers[0].Id,
                            FreezeMoney = Freezemoney,
                            ConsumeMoney = memberAccBanlance
                        });
                    }
                    else
                    {
                        //计算会员冻结的余额，用来除去已消费余额之后的剩余金额
                        var Freezemoney = Math.Round((listMembers[0].FreezeMoney - hAccounts.Money) ?? 0, 2);
                        //计算会员账户剩余金额
                        var memberAccBanlance = Math.Round((listMembers[0].TotalMoney ?? 0) - (listMembers[0].TotalConsume ?? 0) - Freezemoney, 2);

                        // Same calculation without adding K back: FreezeMoney 500 and Money 100
                        // give a new FreezeMoney of 400.
                        flag = BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember
                        {
                            Id = listMembers[0].Id,
                            FreezeMoney = Freezemoney,
                            ConsumeMoney = memberAccBanlance
                        });
                    }
                }
            }
            return flag;
        }

        #region 多次入账功能
        /// <summary>
        /// Saves one entry and, only if that save succeeds, looks up the reservation by hotel code
        /// and order number (hAccounts.No) and passes it unchanged to UpdateorAddUReserve.
        /// </summary>
        public string SaveDjAccounts(THAccounts hAccounts)
        {
            try
            {
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = Common.User.GetUser().HotelCode;
                }
                bool flag = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                if (flag)
                {
                    var userService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                    var userRoomService = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
                    // First() throws when no reservation matches. The entry has already been saved
                    // by then, and the error surfaces through the catch below.
                    TUReserve uReserve = userService.SearchUReserve(new TUReserve { Hotelcode = hAccounts.HotelCode, OrderNo = hAccounts.No }).First();
                    userService.UpdateorAddUReserve(uReserve);
                }
                return flag ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception FaultEx)
            {
                // Only the message carries over; the original exception type and stack trace are
                // not kept.
                throw new Exception(FaultEx.Message);
            }
        }
#endregion

        /// <summary>
        /// Minibar商品入账
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <returns></returns>
        public string SaveMinibarHAccounts(IList<THAccounts> hAccounts)
        {
            // The user, seller name and timestamp are read once, so every sale in the batch shares
            // the same Seller and SaleTime.
            Models.Hotel.THUser user = Common.User.GetUser();
            string hotelCode = user.HotelCode;
            string mname = user.Name;
            DateTime now = DateTime.Now;
            long seqOut = 0;
            foreach (THAccounts hAccount in hAccounts)
            {
                if (string.IsNullOrEmpty(hAccount.HotelCode))
                {
                    hAccount.HotelCode = hotelCode;
                }
                // Entries of type Constants.YYXM10 (transfer postings, per the comment) skip the
                // stock lookup and are saved directly. They also keep whatever value accNo
                // currently holds, because accNo is reset only inside the sale branch.
                if (hAccount.BusinessType.Equals(Constants.YYXM10))
                {
                    //入账类型为转移入账
                }
                else {
                    //根据【商品编码】从【迷你吧库存】中去查找对应【商品】的库存
                    var queryStore = new Models.Depot.TWGoodsStore() { GoodsCode = hAccount.PaymentMethod, MiniSale = 1,WarehouseCode =hAccount.WarehouseCode }; // MiniSale = 0 正常商品, MiniSale = 1 为迷你吧商品
                    // Matches stock rows on GoodsCode = hAccount.PaymentMethod, MiniSale = 1 and
                    // the entry's WarehouseCode. When no row matches, the whole call stops with
                    // Constants.ERROR3 before this entry is saved.
                    var wGoodsStore = BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(queryStore);
                    if (wGoodsStore.Count < 1)
                    {
                        throw new Exception(Constants.ERROR3);
                    }
                    foreach (Models.Depot.TWGoodsStore store in wGoodsStore)
                    {
                        // queryStore now refers to the fetched row itself, so StoreNum is lowered
                        // by Num on that row object. StoreNum 2 with Num 3 gives -1.
                        queryStore = store;
                        queryStore.StoreNum -= hAccount.Num;
                        // Going below zero is refused only when SaleByZero is 0, and only rows
                        // with SaleByZero 0 go through GoodsSale. A row with any other SaleByZero
                        // value passes this check but records no sale.
                        if ((queryStore.StoreNum < 0) && (queryStore.SaleByZero == 0))
                        {
                            throw new Exception(Constants.ERROR6);//"迷你吧库存不足！";
                        }
                        else
                        {
                            var service = SpringContextHolder<IWGoodsStoreService>.GetObject("WWarehouseService");
                            decimal DiscountPrice = 0;
                            Models.Depot.TWSale sale = new Models.Depot.TWSale();
                            sale.GoodsCode = store.GoodsCode; //商品编码
                            sale.HotelCode = store.HotelCode; //酒店编码
                            sale.Num = (double?)hAccount.Num; //销售数量
                            sale.SaleTime = now;    //销售时间
                            sale.Seller = mname;    //当前销售员
                            sale.WarehouseCode = store.WarehouseCode; //仓库编码（后台下拉框传，通过编码查名称）         
                            // Unit price is the entry's total Money divided by its quantity: Money
                            // 30 for Num 3 gives 10.
                            sale.Price = hAccount.Money / hAccount.Num;

                            // accNo is a member of the class, not a local, so its value is shared
                            // across the class. It is set to empty here and copied into
                            // CustomAccNo before the save.
                            accNo = "";
                            if (store.SaleByZero == 0)
                            {
                                service.GoodsSale(store.WarehouseCode, sale, out DiscountPrice, out seqOut);
                            }
                        }
                    }
                }

                hAccount.CustomAccNo = accNo;

                // Entries are saved one at a time. If a later entry throws, the earlier entries in
                // the list have already been saved by this loop.
                var flag = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccount);
                if (!flag)
                {
                    throw new Exception(Constants.ERROR0);//"入账失败！";
                }
            }
            // Reached only when every entry saved; any failure surfaces as an exception, not as an
            // error code.
            return Constants.SUCCESS;
        }
        /// <summary>
        /// 挂账入账
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <param name="hUnitAccount1"></param>
        /// <param name="hAccounts_paid1"></param>
        /// <returns></returns>
        public string SaveGuaHAccounts(THAccounts hAccounts, THUnitAccount hUnitAccount1, THAccounts hAccounts_paid1)
        {
            try
            {
                string HotelCode = hAccounts.HotelCode;
                if (string.IsNullOrEmpty(HotelCode))
                {
                    HotelCode = Common.User.GetUser().HotelCode;
                }
                hAccounts.HotelCode = HotelCode;
                // The method fills and saves the nested HUnitAccount and HAccounts_paid objects of
                // hAccounts. Both must be non-null here, because their HotelCode is set before the
                // business type is checked.
                hAccounts.HUnitAccount.HotelCode = HotelCode;
                hAccounts.HAccounts_paid.HotelCode = HotelCode;
                // Every entry posted through this method gets AccAttr Constants.ZSX2.
                hAccounts.AccAttr = Constants.ZSX2;
                bool flag = false;
                // For YYXM4 and YYXM3 the order matters: the entry is saved first, because its new
                // id is stored as text in HUnitAccount.Third to link the two records. Any business
                // type other than these and YYXM5 saves nothing and returns Constants.ERROR0.
                if (hAccounts.BusinessType.Equals(Constants.YYXM4) || hAccounts.BusinessType.Equals(Constants.YYXM3))
                {
                    //代为支付(先保存账目记录，再保存挂单账目记录)
                    //先保存账目记录
                    long third = BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                    //再保存挂单信息
                    hAccounts.HUnitAccount.Third = third.ToString();
                    // IsSettle 0 makes the new unit-account record start unsettled.
                    hAccounts.HUnitAccount.IsSettle = 0;
                    // longtobool turns the long returned by SaveHUnitAccount into the success
                    // flag.
                    flag = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hAccounts.HUnitAccount));
                }
                else if (hAccounts.BusinessType.Equals(Constants.YYXM5))
                {
                    //给无责人付款(先保存代付账目记录，再保存被代付账目记录)
                    hAccounts.BusinessDetail = "被"+hAccounts.HAccounts_paid.RoomNo + "代付";
                    // For YYXM5 the two entries name each other's room number in BusinessDetail.
                    // The result of this first save is ignored, so the flag reflects only the save
                    // of HAccounts_paid.
                    BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                    //保存被代付账目记录
                    hAccounts.HAccounts_paid.BusinessDetail = "给"+ hAccounts.RoomNo + "代付";
                    flag = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts.HAccounts_paid);
                }
                if (flag)
                {
                    #region 执行成功后发送短信黑联

                    // Only YYXM4 queues an SMS, and only after a successful save. The unit is
                    // found by HUnitAccount.CustomAcc; if none matches, unit is null and the
                    // property access below throws after both records are already saved.
                    if (hAccounts.BusinessType.Equals(Constants.YYXM4))
                    {    
                        TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = hAccounts.HUnitAccount.CustomAcc }).FirstOrDefault(); //消费单位
                        ICreateQueueServcie CreateSmsQueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        // The queue receives the unit's linkman, mobile number and archive number,
                        // along with the charged Money converted to float.
                        CreateSmsQueue.CreateUnitConQueue(new TUProtocolUnit
                        {
                            HotelCode = HotelCode,
                            Linkman = unit.Linkman,
                            Tel = unit.Mobile,
                            ArchivesNo = unit.ArchivesNo
                        }, (float)hAccounts.Money);
                    }
                    #endregion
                }
                return flag ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception FaultEx)
            {
                throw new Exception(FaultEx.Message);
            }
        }
        /// <summary>
        /// 挂账入账
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <returns></returns>
        public string SaveGuaFAccounts_third(THUnitAccount hAccounts)
        {
            try
            {
                // Saves only the THUnitAccount record passed in, without first saving an account
                // entry as SaveGuaHAccounts does; the hotel code defaults to the logged-in user's.
                string HotelCode = hAccounts.HotelCode;
                if (string.IsNullOrEmpty(HotelCode))
                {
                    HotelCode = Common.User.GetUser().HotelCode;
                }
                hAccounts.HotelCode = HotelCode;
                bool flag = false;

                // IsSettle is forced to 0 whatever the caller sent, so the record always starts
                // unsettled.
                hAccounts.IsSettle = 0;
                flag = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hAccounts));

                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception FaultEx)
            {
                // As in the other methods, only the exception message reaches the caller.
                throw new Exception(FaultEx.Message);
            }
        }
     
    }
}
