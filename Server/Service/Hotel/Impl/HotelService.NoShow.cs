/*
 * Records a reservation as a no-show and settles its money. It writes an order-relation entry,
 * sets new states on the reservation and its rooms, and books the supplied account rows. It then
 * turns the deposits still held into guarantee-deposit entries and archives the reservation as a
 * history order. The supplied rows go to the collection, refund or ordinary account-save methods
 * of HotelService according to their business-type prefix. The order's refund and deposit rows are
 * then read back and summed per payment method, and each positive amount becomes a matched pair of
 * rows whose Money values sum to zero. The hotel code, the current shift number and the current
 * user are resolved once at the start and stamped on every record written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;

using MELREVIO.Server.Service.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.Facade;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService,
        IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, MELREVIO.Server.Service.Hotel.IHModuleConstService,
        IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService,IHPrintHistoryService, IHMessageService,IHInvoiceRecordsService,
        IHGuestcontrolService,IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// 订单挂账，包括预付账、定金账。
        /// </summary>
        public string SaveNoShow(List<THAccounts> hAccounts, string orderNo)
        {
            try
            {
                // A null or empty list skips every write below, yet the method still returns
                // SUCCESS, so callers cannot tell that nothing was saved.
                if (hAccounts!=null&&hAccounts.Count>0)
                {
                    // The hotel code comes from the first account row only. When that row carries
                    // no code, the logged-in user's hotel code is used. All later records use this
                    // one value, even if other rows name a different hotel.
                    var hotelCode = hAccounts.First().HotelCode;
                    // The current user supplies the fallback hotel code and, through UserId, the
                    // operator stamped as creator on the relation record and on every deposit
                    // transfer row.
                    THUser tHU = Common.User.GetUser();
                    if (string.IsNullOrEmpty(hotelCode)) { hotelCode = tHU.HotelCode; };
                    string optEmplCode = tHU.UserId;
                    // Takes the first shift record for the hotel whose Whether is 0. Its No
                    // becomes the shift number on the relation record, on every transfer row and
                    // on all shift fields of the history order.
                    string classNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault().No;
                    // A fresh serial number from the DDGX sequence becomes the RelaCode of the
                    // relation record. Each call consumes a new number.
                    string relaCode = BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Common.Constants.DDGX);
                    // Links the order to a new relation record with the fixed InvoicState "3" and
                    // InState "2", plus the current time, shift and operator. It is saved before
                    // the reservation is looked up, so it stays in place even if that lookup
                    // fails.
                    BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(new TUOrderRela
                    {
                        RelaCode = relaCode,
                        OrderNo = orderNo,
                        InvoicState = "3",
                        InState = "2",
                        InvoicTime = DateTime.Now,
                        InvoicShift = classNo,
                        InvoicCreater = optEmplCode,
                        Hotelcode = hotelCode
                    });
                    // The reservation service is taken from the Spring container by the object
                    // name "UserService" rather than being created here.
                    var ureserveService = SpringContextHolder<IUReserveService>.GetObject("UserService");
                    // First() throws when no reservation matches orderNo. The reservation read
                    // here is kept and later supplies most fields of the history order.
                    var ureserve = ureserveService.SearchUReserve(new TUReserve() { OrderNo = orderNo }).First();
                    // The update object carries only Id, OrderNo and State "3". Which of its other
                    // fields the service leaves untouched depends on UpdateorAddUReserve.
                    ureserveService.UpdateorAddUReserve(new TUReserve() { Id = ureserve.Id, OrderNo = orderNo, State = "3" });
                    // Finds the room rows whose MainOrderNo is this order, so every room booked
                    // under the order is covered, not just one.
                    var ureserveroom = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { MainOrderNo = orderNo });
                    var userroomser = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
                    if (ureserveroom.Count > 0)
                    {
                        foreach (var n in ureserveroom)
                        {
                            // Each room row is set to state "4" and saved on its own, one service
                            // call per room.
                            n.State = "4";
                            userroomser.UpdateorAddUReserveRoom(n);
                        }
                    }
                    // Rows are dispatched by prefix in this order: collections "YW-JS-SK", then
                    // refunds "YW-JS-TK", then room charges "YW-SR-FF". A row matching none of the
                    // three prefixes is not saved at all.
                    foreach (var hAccount in hAccounts)
                    {
                        if (hAccount.BusinessType.StartsWith("YW-JS-SK"))
                        {
                            // Collections are saved with a new, empty TUMember, so no member is
                            // attached to them here.
                            SaveCollectionHAccounts(hAccount, new TUMember());
                        }
                        else if (hAccount.BusinessType.StartsWith("YW-JS-TK"))
                        {
                            SaveRefundHAccounts(hAccount);
                        }
                        else if (hAccount.BusinessType.StartsWith("YW-SR-FF"))
                        {
                            SaveHAccounts(hAccount);
                        }
                    }
                    // The refund rows are queried after the loop above. The WeChat and Alipay
                    // netting below uses this list and can therefore include refunds saved a
                    // moment ago.
                    var hac = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = orderNo, BusinessTypeLike = "YW-JS-TK" });
                    // All deposit rows of the order are read once. They are then split by exact
                    // BusinessType, so a deposit type outside the five listed is left out of every
                    // total.
                    var hac2 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = orderNo, BusinessTypeLike = "YW-JS-DJ" });
                    var hac2s = hac2.Where(p => p.BusinessType == "YW-JS-DJ-XJ").ToList();
                    var hac2b = hac2.Where(p => p.BusinessType == "YW-JS-DJ-YHK").ToList();
                    var hac2y = hac2.Where(p => p.BusinessType == "YW-JS-DJ-YSQ").ToList();
                    var hac2a = hac2.Where(p => p.BusinessType == "YW-JS-DJ-AliPay").ToList();
                    var hac2w = hac2.Where(p => p.BusinessType == "YW-JS-DJ-WXinPay").ToList();
                    // One running total per payment method. Null Money values count as 0 when
                    // summed.
                    decimal cashAmount = 0;
                    decimal bankAmount = 0;
                    decimal ysqAmount = 0;
                    decimal allAmount = 0;
                    decimal aliAmount = 0;
                    decimal wxinAmount = 0;
                    hac2s.ForEach(it => { cashAmount += it.Money ?? 0; });
                    hac2b.ForEach(it => { bankAmount += it.Money ?? 0; });
                    hac2y.ForEach(it => { ysqAmount += it.Money ?? 0; });
                    hac2a.ForEach(it => { aliAmount += it.Money ?? 0; });
                    hac2w.ForEach(it => { wxinAmount += it.Money ?? 0; });
                    // The grand total gates the whole transfer block. If it is zero or negative,
                    // no deposit is moved, even if one method alone is positive.
                    allAmount = cashAmount + bankAmount + ysqAmount + aliAmount + wxinAmount;
                    if (allAmount > 0)
                    {
                        // Cash, bank card and pre-authorisation are moved as one lump sum per
                        // method. For example, two cash deposits of 200 and 50 give cashAmount 250
                        // and one +250/−250 pair. Refunds are not subtracted for these three
                        // methods.
                        if (cashAmount > 0)
                        {
                            // The positive side books the amount as a cash guarantee deposit
                            // ("YJ-XJ") on the order itself. RoomNo and RoomCode are null because
                            // no room is assigned.
                            THAccounts jsXN = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-YJ-XJ",
                                BusinessDetail = "现金订金转入现金押金",
                                Money = cashAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-XJ",
                                RoomCode = null
                            };
                            // The mirror row books the same amount negated under the deposit type,
                            // so the deposit balance drops by what the guarantee deposit gains. It
                            // draws its own serial from the "YJ" sequence.
                            THAccounts jsXNmiss = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-DJ-XJ",
                                BusinessDetail = "现金订金转出现金押金",
                                Money = 0 - cashAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-XJ",
                                RoomCode = null
                            };
                            // The positive row is saved before its negative mirror. Each pair
                            // takes two serial numbers.
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN);
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXNmiss);
                        }
                        if (bankAmount > 0)
                        {
                            // The bank-card pair follows the cash pattern, using the YHK types and
                            // the ZFFS-YHK payment method.
                            THAccounts jsXN2 = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-YJ-YHK",
                                BusinessDetail = "银行卡订金转入银行卡押金",
                                Money = bankAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-YHK",
                                RoomCode = null
                            };
                            THAccounts jsXN2miss = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-DJ-YHK",
                                BusinessDetail = "银行卡订金转出银行卡押金",
                                Money = 0 - bankAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-YHK",
                                RoomCode = null
                            };
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN2);
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN2miss);
                        }
                        if (ysqAmount > 0)
                        {
                            // The pre-authorisation pair follows the same pattern, using the YSQ
                            // types and the ZFFS-YSQ payment method.
                            THAccounts jsXN3 = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-YJ-YSQ",
                                BusinessDetail = "预授权订金转入预授权押金",
                                Money = ysqAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-YSQ",
                                RoomCode = null
                            };
                            THAccounts jsXN3miss = new THAccounts()
                            {
                                HotelCode = hotelCode,
                                No = orderNo,
                                RoomNo = null,
                                BusinessType = "YW-JS-DJ-YSQ",
                                BusinessDetail = "预授权订金转出预授权押金",
                                Money = 0 - ysqAmount,
                                SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                Num = 1,
                                ClassNo = classNo,
                                Creater = tHU.UserId,
                                PaymentMethod = "ZFFS-YSQ",
                                RoomCode = null
                            };
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3);
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3miss);
                        }
                        // WeChat deposits are handled one deposit row at a time rather than as a
                        // total, because each one is netted against refunds to its own
                        // CustomAccNo.
                        if (wxinAmount > 0)
                        {
                            foreach (var wxinitem in hac2w)
                            {
                                // Matches the refund rows whose type starts with
                                // "YW-JS-TK-WXinPay" and whose CustomAccNo equals this deposit's.
                                // Refunds to other accounts do not reduce this deposit.
                                var wintk = hac.Where(cc => cc.BusinessType.StartsWith("YW-JS-TK-WXinPay") && cc.CustomAccNo == wxinitem.CustomAccNo).ToList();
                                decimal? wintkAmount = 0;
                                // Each matched refund's Money is negated before it is added, so a
                                // refund row holding −30 adds 30. A null Money adds 0 through the
                                // ?? operator.
                                wintk.ForEach(it => { wintkAmount += 0 - it.Money ?? 0; });
                                // Example: a deposit of 100 with matched refunds totalling 30
                                // gives aMoney 70. That yields a +70 YJ-WXinPay row and a −70
                                // DJ-WXinPay row, and both details read "原订金:100,已退:30".
                                decimal? aMoney = wxinitem.Money - wintkAmount;
                                // A fully refunded deposit (aMoney 0), an over-refunded one, or
                                // one with null Money (which gives null, and the comparison is
                                // false) produces no rows.
                                if (aMoney > 0)
                                {
                                    // The transfer row keeps the deposit's CustomAccNo, so the new
                                    // guarantee deposit stays tied to the same payer account.
                                    THAccounts jsXN3z = new THAccounts
                                    {
                                        HotelCode = hotelCode,
                                        No = orderNo,
                                        RoomNo = null,
                                        BusinessType = "YW-JS-YJ-WXinPay",
                                        BusinessDetail = "微信订金转入微信押金,原订金:" + wxinitem.Money + ",已退:" + wintkAmount,
                                        Money = aMoney,
                                        CustomAccNo = wxinitem.CustomAccNo,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = classNo,
                                        Creater = tHU.UserId,
                                        PaymentMethod = "ZFFS-WXinPay",
                                        RoomCode = null
                                    };
                                    // The mirror row negates aMoney and keeps the same CustomAccNo
                                    // and detail text, so the pair can be matched per account.
                                    THAccounts jsXN3miss2 = new THAccounts
                                    {
                                        HotelCode = hotelCode,
                                        No = orderNo,
                                        RoomNo = null,
                                        BusinessType = "YW-JS-DJ-WXinPay",
                                        BusinessDetail = "微信订金转出微信押金,原订金:" + wxinitem.Money + ",已退:" + wintkAmount,
                                        Money = 0 - aMoney,
                                        CustomAccNo = wxinitem.CustomAccNo,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = classNo,
                                        Creater = tHU.UserId,
                                        PaymentMethod = "ZFFS-WXinPay",
                                        RoomCode = null
                                    };
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3z);
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3miss2);
                                }
                            }
                        }
                        // Alipay deposits repeat the WeChat netting per row, matching refunds that
                        // start with "YW-JS-TK-AliPay" on the same CustomAccNo and using the
                        // AliPay types.
                        if (aliAmount > 0)
                        {
                            foreach (var aliitem in hac2a)
                            {
                                var wintk = hac.Where(cc => cc.BusinessType.StartsWith("YW-JS-TK-AliPay") && cc.CustomAccNo == aliitem.CustomAccNo).ToList();
                                decimal? wintkAmount = 0;
                                wintk.ForEach(it => { wintkAmount += 0 - it.Money ?? 0; });
                                decimal? aMoney = aliitem.Money - wintkAmount;
                                if (aMoney > 0)
                                {
                                    THAccounts jsXN3z = new THAccounts
                                    {
                                        HotelCode = hotelCode,
                                        No = orderNo,
                                        RoomNo = null,
                                        BusinessType = "YW-JS-YJ-AliPay",
                                        BusinessDetail = "支付宝订金转入支付宝押金,原订金:" + aliitem.Money + ",已退:" + wintkAmount,
                                        Money = aMoney,
                                        CustomAccNo = aliitem.CustomAccNo,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = classNo,
                                        Creater = tHU.UserId,
                                        PaymentMethod = "ZFFS-AliPay",
                                        RoomCode = null
                                    };
                                    THAccounts jsXN3miss2 = new THAccounts
                                    {
                                        HotelCode = hotelCode,
                                        No = orderNo,
                                        RoomNo = null,
                                        BusinessType = "YW-JS-DJ-AliPay",
                                        BusinessDetail = "支付宝订金转出支付宝押金,原订金:" + aliitem.Money + ",已退:" + wintkAmount,
                                        Money = 0 - aMoney,
                                        CustomAccNo = aliitem.CustomAccNo,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = classNo,
                                        Creater = tHU.UserId,
                                        PaymentMethod = "ZFFS-AliPay",
                                        RoomCode = null
                                    };
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3z);
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(jsXN3miss2);
                                }
                            }
                        }
                    }
                    //保存到历史订单信息
                    var outTime = DateTime.Now;
                    // The history order copies guest, rate, channel, stay-date and credit fields
                    // from the reservation, and leaves room-level fields blank or zero. CreateTime
                    // and OutTime share one timestamp. The in, out and invoice shifts all use
                    // classNo. The operators come from fresh GetUser calls. Roomcharge is the sum
                    // of the supplied "YW-SR-FF" rows, where LINQ's Sum skips null Money values;
                    // for example, rows of 180 and 120 give 300.
                    var order = new TUHistoryOrder()
                    {
                        Hotelcode = hotelCode,
                        CheckInno = orderNo,
                        Name = ureserve.Name,
                        Spell = string.Empty,
                        Type = "0",
                        Idnumber = ureserve.CredNo,
                        Email = string.Empty,
                        Roomno = string.Empty,
                        Roomtypecode = string.Empty,
                        StandardType = ureserve.StandardType,
                        Standard = ureserve.Standard,
                        Price = 0.00M,
                        MarketType = ureserve.MarketType,
                        Channel = ureserve.Channel,
                        CheckIntime = ureserve.InTime,
                        Duecheckouttime = ureserve.OutTime,
                        Days = ureserve.Daynum,
                        InfoSecret = string.Empty,
                        Address = string.Empty,
                        OtherInfo = string.Empty,
                        CallLevel = string.Empty,
                        AccountInto = 0,
                        CallFree = 0,
                        CreateTime = outTime,
                        OutTime = outTime,
                        UnitAccNo = ureserve.UnitAccNo,
                        Inorder = classNo,
                        Outorder = classNo,
                        Inoperator = Common.User.GetUser().UserId,
                        Outoperator = Common.User.GetUser().UserId,
                        Salesman = ureserve.Salesman,
                        Remark = ureserve.Remark,
                        Roomcharge = hAccounts.Where(cc => cc.BusinessType.StartsWith("YW-SR-FF")).Sum(cc => cc.Money) ?? 0,
                        Other = 0.00M,
                        MemberCode = string.Empty,
                        InvoiceNo = string.Empty,
                        ParkNo = string.Empty,
                        Breakfast = 0,
                        ActivityCode = ureserve.ActivityCode,
                        RoomManageState = string.Empty,
                        RoomManageRemark = string.Empty,
                        MediCode = ureserve.MediCode,
                        IsHandPrice = 0,
                        NeedBreakfast = 0,
                        MemberAccNo = ureserve.MenberNo,
                        InvoicClassNo = classNo,
                        InvoicOperator = Common.User.GetUser().UserId,
                        InvoicTime = DateTime.Now,
                        RoomCode = string.Empty,
                        OrderSource = ureserve.OrderSource,
                        OrderType = ureserve.OrderType,
                        ThirdOrderNo = ureserve.ThirdOrderNo,
                        CreditLimit = ureserve.CreditLimit,
                        RoomCreditLimit = ureserve.RoomCreditLimit,
                        Gift_flash_limit = ureserve.Gift_flash_limit
                    };
                    // The archive record is written last, after all account rows, so it is only
                    // created when every earlier step has succeeded.
                    BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder(order);
                }
                // The same SUCCESS constant is returned whether or not anything was written.
                return MELREVIO.Server.Common.Constants.SUCCESS;
            }
            catch (Exception)
            {
                // The bare throw rethrows the original exception with its stack trace, so callers
                // see the failure from whichever earlier step raised it.
                throw;
            }
        }
    }
}
