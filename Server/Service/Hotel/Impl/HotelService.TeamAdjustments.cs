/*
 * Reverses an existing account entry by saving a negative counter-entry that points back to it
 * through RichId. Flag "1" reverses the whole entry and Flag "2" reverses part of it. Before that,
 * one business type first reverses a paired entry through SaveRichHAccounts. After the
 * counter-entry is saved, side records are adjusted by business type: member balances and a unit
 * account entry for member payments, the unit account entry for some other types, or warehouse
 * stock for goods sales. The file also holds two checkout hooks, one that sends a close-room call
 * to the TV system and one that sends it to the guest-room control system, plus a helper that adds
 * room-charge entries onto a history order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Business;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.ExceptionHandling;
using MELREVIO.Server.Models.User;
using System.ServiceModel.Web;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Silverler;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService,
        IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService,
       INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService,
        IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService,
        IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService,
            IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService
              , IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService
            , IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {

        /// <summary>
        /// hAccounts carries the Id of the entry being reversed, the amount, the reason (Info) and
        /// the mode in hAccounts.Flag; the flag and info parameters are not read. The method
        /// returns Constants.SUCCESS or throws, and any exception is rethrown with only its
        /// message.
        /// </summary>
        public string SaveRichTeamHAccounts(THAccounts hAccounts, string flag,string info)
        {
            try
            {
                // The sample text is used only for its length, which is the minimum BusinessType
                // length for the block below.
                string hotelTime = "15/07/20 14:21-15/07/21 14:01房费";
                // Types with this prefix that are at least as long as the sample, such as a type
                // carrying a time-range suffix, are refused before anything is read or written.
                if (hAccounts.BusinessType.StartsWith("YW-JS-SR-FF") && hAccounts.BusinessType.Length >= hotelTime.Length && hAccounts.BusinessType.Contains('-'))//这边先这样判断，我们的账务中，提前退房超时返费不能冲调
                {
                    throw new Exception("该条账务不能冲调");
                }
                // The original amount and count are captured before hAccounts.Money is negated
                // below, so the member, unit-account and stock adjustments at the end all work
                // with the positive values.
                decimal money = hAccounts.Money ?? 0;
                int? num = hAccounts.Num;

                // reaid keeps the Id of the entry being reversed; partial mode uses it as RichId,
                // and the unit-account lookups match it against Third.
                long? reaid = hAccounts.Id;
                string hotelCode = hAccounts.HotelCode;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    // When the caller sends no hotel code, the logged-in user's hotel is used for
                    // every lookup and save that follows.
                    hotelCode = User.GetUser().HotelCode;
                }
                hAccounts.HotelCode = hotelCode;
                hAccounts.BusinessDetail = hAccounts.BusinessDetail + ",原因：" + hAccounts.Info;
                long id = -1;

                // hAccounts2 is an update-only object holding the original's Id, Red = 1 and, per
                // mode, an AccAttr; it marks the original entry once the checks for that mode have
                // passed.
                THAccounts hAccounts2 = new THAccounts();
                hAccounts2.Red = 1;
                hAccounts2.Id = hAccounts.Id;
                //冲调将冲调原因记录起来
                THAccounts hAccounts3 = new THAccounts();
                hAccounts3.Id = hAccounts.Id;
                // The original entry is reloaded by Id, so its stored Money and CustomAccNo, not
                // the request's values, drive the partial limit and the YYXM6 branch.
                var accountss = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts3).FirstOrDefault();//现将被冲账务找出来
                // For YYXM6, the order linked to the original's CustomAccNo must not have
                // InvoicState "2" or "3". The YYXM5 entry with that order number and the
                // original's amount is then reversed first with this request's Money and Flag, and
                // a missing match fails the whole call.
                if (hAccounts.BusinessType.Equals(Constants.YYXM6))
                {
                    TUOrderRela orderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelCode, OrderNo = accountss.CustomAccNo }).FirstOrDefault();//将被冲账务所跟的订单的发票状态检测是否开了发票或申请了退费，根据第三方交易流水号
                    if (orderRela.InvoicState == "2" || orderRela.InvoicState == "3")
                    {
                        throw new Exception("该条账务不能冲调");
                    }
                    THAccounts row = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts
                    {
                        No = accountss.CustomAccNo,
                        HotelCode = hotelCode,
                        BusinessType = Constants.YYXM5,
                        Money = accountss.Money
                    }).FirstOrDefault();//找到主账务所对应的代付账务
                    if (row == null)
                    {
                        throw new Exception("冲调失败！");
                    }
                    row.Money = hAccounts.Money;
                    row.Flag = hAccounts.Flag;
                    row.Info = "代付方冲调代付账务";
                    SaveRichHAccounts(row, null, null);//再进行冲调
                }
                // Full reversal is refused once any entry already points to this Id through
                // RichId, so an entry that has been partly reversed can only be reversed further
                // in partial mode.
                if (hAccounts.Flag.Equals("1"))//进行完全冲调
                {
                    THAccounts hAccounts5 = new THAccounts();
                    hAccounts5.RichId = hAccounts.Id;
                    List<THAccounts> listAccount = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts5);
                    if (listAccount.Count > 0)
                    {
                        throw new Exception("被冲调过的数据不能再进行完全冲调");
                    }
                    hAccounts2.AccAttr = Constants.ZSX0;//更新被冲账务的冲调状态为该账务已经完全冲调
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(hAccounts2);

                    hAccounts.Red = 1;
                    hAccounts.AccAttr = Constants.ZSX4;//该账务的冲调状态为已经完全冲调
                    // At this point hAccounts.Id still holds the original's Id, so RichId links
                    // the new entry to it. SaveHAccounts_id returns the new entry's id, which is
                    // later written into the unit account's Third.
                    hAccounts.RichId = hAccounts.Id;
                    //若该账务未被冲调过
                    hAccounts.Money = -hAccounts.Money;
                    // Only a positive RoomNightNo is flipped, for example 2 becomes -2; zero,
                    // negative or empty values are saved unchanged.
                    hAccounts.RoomNightNo = hAccounts.RoomNightNo > 0 ? -hAccounts.RoomNightNo : hAccounts.RoomNightNo;
                    id = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                }
                else if (hAccounts.Flag.Equals("2"))//进行部分冲调
                {
                    // The limit is the original amount plus all earlier counter-entries, which are
                    // stored negative. Example: the original is 300 and earlier partial reversals
                    // are -100 and -50, so tempp is -150 and the cap is 150; a request of 200
                    // throws, while 150 passes.
                    decimal temp = 0;
                    temp = (temp + accountss.Money) ?? 0;
                    //更新被冲账务的冲调状态为该账务已经部分冲调
                    THAccounts hAccounts6 = new THAccounts();
                    hAccounts6.RichId = reaid;
                    List<THAccounts> listAccount = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts6);
                    decimal tempp = 0;
                    foreach (THAccounts accounts in listAccount)
                    {
                        tempp = (tempp + accounts.Money) ?? 0;
                    }
                    if (hAccounts.Money > (tempp + temp))
                    {
                        throw new Exception("冲调数不能大于总数");
                    }
                    hAccounts2.AccAttr = Constants.ZSX5;//更新被冲账务的冲调状态
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(hAccounts2);

                    hAccounts.Red = 1;
                    hAccounts.AccAttr = Constants.ZSX4;//该账务的冲调状态为已经完全冲调
                    hAccounts.RichId = reaid;
                    //若该账务未被冲调过
                    hAccounts.Money = -hAccounts.Money;
                    // Unlike full mode, a positive RoomNightNo is cleared to null rather than
                    // negated, so partial reversals never subtract room nights.
                    hAccounts.RoomNightNo = hAccounts.RoomNightNo > 0 ? null : hAccounts.RoomNightNo;
                    id = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                }
                // Both member types load the member by CustomAccNo, but only YYXM12 changes any
                // balances; a YYXM15 reversal only reads the member and hotel here.
                if (hAccounts.BusinessType.Equals(Constants.YYXM12) || hAccounts.BusinessType.Equals(Constants.YYXM15))
                {
                    #region 内部将冲调账务冲正到会员的消费金额上
                    TUMember member = new TUMember();
                    member.HotelCode = hotelCode;
                    member.AccNo = hAccounts.CustomAccNo;
                    TUMember member2 = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member).FirstOrDefault();
                    // qb is the hotel's QlyHotelCode, which UpdateUMember receives together with
                    // the hotel code.
                    string qb = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    decimal consume = 0;
                    decimal overage = 0;
                    consume = member2.ConsumeMoney ?? 0;
                    overage = member2.Overage ?? 0;
                    member.Id = member2.Id ?? 0;
                    if (hAccounts.BusinessType.Equals(Constants.YYXM12))
                    {
                        // member is a fresh object carrying only Id and the changed fields;
                        // Overage goes back up by the reversed amount.
                        member.Overage = overage + money;
                        decimal? ht = 0;
                        decimal? hu = 0;
                        // ht sums the order's YYXM15 entries for this customer and order number,
                        // and hu below sums its YYXM12 entries. Together they decide how much of
                        // the reversed amount returns to ConsumeMoney.
                        List<THAccounts> listAc = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = hotelCode, CustomAccNo = hAccounts.CustomAccNo ?? "", No = hAccounts.No, BusinessType = Constants.YYXM15 });
                        if (listAc.Count > 0)
                        {
                            foreach (THAccounts hAcs in listAc)
                            {
                                ht += hAcs.Money;
                            }
                        }
                        if (ht > 0)//如果该订单有代付账务
                        {

                            TUOrderRela ur = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelCode, OrderNo = hAccounts.No }).FirstOrDefault();
                            if (ur != null)
                            {
                                if (ur.InvoicState == "0" || ur.InvoicState == "1")//并且还没开发票(我们这边这么规定，指未申请)或者申请了发票
                                {
                                    List<THAccounts> listHacc = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = hotelCode, CustomAccNo = hAccounts.CustomAccNo ?? "", No = hAccounts.No, BusinessType = Constants.YYXM12 });//找到该订单账务下所有的会员记入的账务
                                    if (listHacc.Count > 0)
                                    {
                                        foreach (THAccounts hAcs in listHacc)
                                        {
                                            hu += hAcs.Money;
                                        }
                                    }
                                    // Only the part of hu + money above ht returns to
                                    // ConsumeMoney, capped at money. Example: ht 100, hu 150,
                                    // money 80 gives conse 130, capped to 80. With ht 200, hu 50,
                                    // money 80, the condition fails and ConsumeMoney is left unset
                                    // on the update object.
                                    if (ht < hu + money)//有除该条账务外的会员记入的账务
                                    {
                                        decimal conse = 0;
                                        conse = (hu ?? 0) + money - (ht ?? 0);
                                        if (conse > money)
                                        {
                                            conse = money;
                                        }
                                        member.ConsumeMoney = consume + conse;
                                    }
                                }
                                else
                                {
                                    // An invoice state other than "0" or "1", a missing order
                                    // relation, or no YYXM15 amount all credit the full reversed
                                    // amount back to ConsumeMoney.
                                    member.ConsumeMoney = consume + money;
                                }
                            }
                            else
                            {
                                member.ConsumeMoney = consume + money;
                            }
                        }
                        else
                        {
                            member.ConsumeMoney = consume + money;
                        }
                        // TotalConsume drops by the reversed amount in every YYXM12 case, whatever
                        // happened to ConsumeMoney.
                        member.TotalConsume = (member2.TotalConsume ?? 0) - money;

                        BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(member, qb, hotelCode);
                        // The unit account whose Third holds the original's Id is reused for the
                        // counter-record. Third becomes the new entry's id, Money is negated,
                        // RichId points to the found record's Id, and IsSettle is reset to 0. The
                        // boolean from longtobool is not checked.
                        THUnitAccount temp = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount { HotelCode = hotelCode, Third = reaid.ToString() }).FirstOrDefault();
                        THUnitAccount temp1 = new THUnitAccount();
                        temp1 = temp;
                        temp1.Third = id.ToString();
                        temp1.Money = -money;
                        temp1.Red = 1;
                        temp1.RichId = temp.Id;
                        temp1.IsSettle = 0;
                        Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(temp1));
                    }
                    #endregion
                }
                else if (hAccounts.BusinessType.Equals(Constants.YYXM3) || hAccounts.BusinessType.Equals(Constants.YYXM4) || hAccounts.BusinessType.Equals(Constants.YYXM5) || hAccounts.BusinessType.Equals(Constants.YYXM6))
                {
                    #region 解绑和团队代付之前同时更改单位账务为实际冲调账务
                    //当冲调账务为代付账务时候，要根据原始账务的第三方流水号找原始单位账务，并更改其类型为完全冲调
                    if (hAccounts.BusinessType.Equals(Constants.YYXM3) || hAccounts.BusinessType.Equals(Constants.YYXM4))
                    {
                        // For YYXM3 and YYXM4, the unit account keyed by the original's Id gets
                        // the negated amount and IsSettle 0 and is saved. YYXM5 and YYXM6 enter
                        // the outer branch but change nothing here.
                        THUnitAccount ors = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount { HotelCode = hotelCode, Third = reaid.ToString() }).FirstOrDefault();
                        THUnitAccount ors1 = new THUnitAccount();
                        ors1 = ors;
                        ors1.Money = -money;
                        ors1.IsSettle = 0;
                        Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(ors1));
                    }
                    #endregion
                }
                else if (hAccounts.BusinessType.Equals(Constants.YYXM23))
                {
                    #region 物品收银的消费冲调物品库存回退
                    // For goods sales, PaymentMethod carries the goods code and WarehouseCode is
                    // required; without a warehouse code the call throws after the counter-entry
                    // has already been saved.
                    TWGoodsStore goodsStore = new TWGoodsStore();
                    goodsStore.GoodsCode = hAccounts.PaymentMethod;
                    goodsStore.HotelCode = hotelCode;
                    goodsStore.WarehouseCode = hAccounts.WarehouseCode;

                    if (goodsStore.WarehouseCode == null)
                        throw new Exception(Constants.ERROR3);

                    List<TWGoodsStore> listGoodsStore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(goodsStore);
                    TWGoodsStore upt = new TWGoodsStore();
                    upt.GoodsCode = hAccounts.PaymentMethod;
                    // Each matching store record overwrites upt, so when several match, only the
                    // last one's stock count and amount are raised by num and money and then
                    // updated. With no match, upt carries only the goods code.
                    foreach (TWGoodsStore store in listGoodsStore)
                    {
                        upt.Id = store.Id;
                        upt.StoreNum = store.StoreNum + num;
                        upt.GoodsCode = store.GoodsCode;
                        upt.TotalAmount = store.TotalAmount + Convert.ToDecimal(money);
                    }
                    BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(upt);

                    TWSale tWSale = new TWSale();
                    tWSale.GoodsCode = hAccounts.SerialNo;
                    tWSale.HotelCode = hotelCode;
                    tWSale.Num = -(int)money;
                    tWSale.Remark = "冲调数据";
                    #endregion
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //这边主要进行电视系统关房操作
        public void OperaItvSystemRoom(TUOrder order, string hotelname, TRRoom room)
        {
            try
            {
                // The close-room call is sent only when GetOpen reports the TV system as enabled
                // for the order's hotel; it carries the room number and the current time.
                TvSystem tv = new TvSystem();
                if (tv.GetOpen(order.Hotelcode))
                {
                    #region 电视状态变更成离店，在线状态变更成无人
                    MELREVIO.Server.NewModel.TvSystemApi.CommByCloseRoom CommByCloseRoom = new NewModel.TvSystemApi.CommByCloseRoom
                    {
                        roomId = order.RoomNo,
                        closeRoomTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    };
                    #region//当退房的客人为临时人员，根据退房的时候接口id查询登记时候的证件id
                    // For guests without an archive number, such as temporary staff, the number is
                    // taken from the MemberCode of the first history order whose CheckInno equals
                    // this order number.
                    if (string.IsNullOrEmpty(order.ArchivesNo))
                    {
                        order.ArchivesNo = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { CheckInno = order.OrderNo, Hotelcode = order.Hotelcode }).First().MemberCode;
                    }
                    #endregion
                    TUGuest guest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = order.ArchivesNo }).First();
                    // The document number sent is the six characters from index 11 when the
                    // certificate number has 17 or more characters, otherwise its last six
                    // characters or all of them if it is shorter. Sex 1 maps to male and every
                    // other value to female.
                    tv.closeRoom(CommByCloseRoom, order.Hotelcode, new MELREVIO.Server.NewModel.PingLianKeJi.GuestList
                    {
                        Birthday = guest.Birthday.GetValueOrDefault().ToString("yyyy-MM-dd"),
                        DoctNumber = guest.CertNo.Length >= 17 ? guest.CertNo.Substring(11, 6) : guest.CertNo.Substring(Math.Max(0, guest.CertNo.Length - 6)),
                        Mobile = guest.Mobile,
                        Name = guest.Name,
                        Sex = guest.Sex == 1 ? "男" : "女",
                    });
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any failure in this method, including a missing guest or history order, is only
                // logged, so checkout carries on without the TV update.
                log.Error("电视系统关房失败:" + ex.Message); ;

            }

        }

        /// <summary>
        /// 客控管理
        /// </summary>
        public string OperationPrecess(TUOrder u_order, string hotelname)
        {
            try
            {
                // The hotel's guest-system settings come from getApiGuestSystem. The room number
                // and the state "CloseRoom" (lights, TV and card power off) are sent through
                // Passengercontrol. hotelname is not read, and failures are rethrown with a
                // prefix.
                GuestSystem guestsystem = MELREVIO.Server.Common.Utils.Utils.getApiGuestSystem(new GuestSystem { HotelCode = u_order.Hotelcode });
                AddressBook model = new AddressBook();
                model.roomno = u_order.RoomNo;
                Passengercontrol psc = new Passengercontrol();
                model.state = "CloseRoom";//离店操作，客房关灯，关电视，断卡片电源开关
                psc.ExePassegeControlNew(model, guestsystem);
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("客控操作失败:" + ex.Message);

            }
        }

        /// <summary>
        /// Adds to horder.Roomcharge the Money of every entry whose type is one of the five
        /// room-charge codes listed; entries of any other type are skipped.
        /// </summary>
        private static void AgainRoomCharge(TUHistoryOrder horder, List<THAccounts> accountss)
        {
            foreach (THAccounts accounts in accountss)
            {
                if (accounts.BusinessType.Equals("YW-SR-FF-ZD"))
                {
                    horder.Roomcharge = horder.Roomcharge + accounts.Money;
                }
                if (accounts.BusinessType.Equals("YW-SR-FF-BRZ"))
                {
                    horder.Roomcharge = horder.Roomcharge + accounts.Money;
                }
                if (accounts.BusinessType.Equals("YW-SR-FF-QRZ"))
                {
                    horder.Roomcharge = horder.Roomcharge + accounts.Money;
                }
                if (accounts.BusinessType.Equals("YW-SR-FF-FFZK"))
                {
                    horder.Roomcharge = horder.Roomcharge + accounts.Money;
                }
                if (accounts.BusinessType.Equals("YW-SR-FF-JCF"))
                {
                    horder.Roomcharge = horder.Roomcharge + accounts.Money;
                }

            }
        }
    }
}
