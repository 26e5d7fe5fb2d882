/*
 * Handles member maintenance for a hotel's members: it edits member and guest records, records
 * stored-value top-ups (at the counter, by scanned Alipay or WeChat codes, or from a third-party
 * source) and swaps a member's card number. Each method first finds the hotel code and the hotel's
 * QlyHotelCode, which every UpdateUMember call needs. It then checks that the target record exists
 * exactly once, writes the change, and adds ledger rows (THUnitAccount) or a change-card log.
 * Top-ups finish by queueing a text message to the first guest on the member's archive. Every
 * failure is rethrown as a plain Exception that carries only a message, usually one of the
 * Constants error texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Transactions;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Sms;
using Quartz;

using MELREVIO.Server.NewBusiness.DataAccessFacade.Business;
using Constants = MELREVIO.Server.Common.Constants;


namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService,
        IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService,
        IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService,
        IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService,
        IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService,
            IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// 修改会员和客户信息
        /// </summary>
        /// <param name="tuMember"></param>
        /// <param name="tuGuest"></param>
        /// <returns></returns>
        public string UpdateUMemberAndUGuest(TUMember tuMember, TUGuest tuGuest)
        {
            try
            {
                #region 获取登录用户酒店编码
                // A hotel code on the incoming member takes priority. The logged-in user's hotel
                // is used only when the member's code is null or empty. If neither gives a value,
                // the hotel search runs with an empty code.
                string hotelCode = tuMember.HotelCode;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    if (Common.User.GetUser() != null)
                    {
                        hotelCode = Common.User.GetUser().HotelCode;
                    }
                }
                #endregion
                #region 获取酒店信息
                // First() throws if no hotel matches. The outer catch then turns that into an
                // exception that carries only the message.
                string qlyCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = hotelCode
                }).First().QlyHotelCode;
                #endregion
                List<TUGuest> guests;
                try
                {
                    // The guest is looked up by Id only. Any failure in the search is reported as
                    // the generic guest-lookup error, and the original exception is dropped.
                    guests = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest()
                    {
                        Id = tuGuest.Id
                    });
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETGUESTERROR);
                }
                #region 修改会员信息
                //修改旧客户
                if (guests.Any() && guests.Count == 1)
                {
                    // The guest branch continues only when exactly one stored guest matches. Zero
                    // matches fall through to the GETGUESTERROR throw in the else branch.
                    bool guestSign = false;
                    try
                    {
                        TUGuest tuG = guests.First();
                        // A change of name or certificate number is not written over the stored
                        // guest. Instead the incoming guest gets a freshly issued archives number
                        // and is saved as a new record, so the old archive stays as it was.
                        if (tuG.Name != tuGuest.Name || tuG.CertNo != tuGuest.CertNo)
                        {
                            try
                            {
                                // The serial number is drawn from the UGUEST sequence. It becomes
                                // the archives number that the member is linked to further down.
                                tuGuest.ArchivesNo =
                                    BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.UGUEST);
                            }
                            catch (Exception)
                            {
                                throw new Exception(Constants.GETGUESTERROR);
                            }
                            //可能重名或者证件号修改，如果修改证件号，需要判断证件号是否已经存在
                            //此处保存一个新的
                            guestSign = BusinessFacade.UGuestBusiness.SaveUGuest(tuGuest) > 0;
                        }
                        else
                        {
                            //如果手机号修改，更新所有档案用户的手机号
                            if (tuMember.Tel != tuG.Mobile)
                            {
                                // The member's Tel is copied onto the guest's Mobile before the
                                // guest update below, so the guest row stores the new phone
                                // number.
                                tuGuest.Mobile = tuMember.Tel;
                                // The search uses the caller's tuMember.ArchivesNo, not the stored
                                // guest's. Every member under that archive whose Tel differs gets
                                // the new number, and each one is written with its own
                                // UpdateUMember call.
                                List<TUMember> members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                                {
                                    ArchivesNo = tuMember.ArchivesNo
                                });
                                foreach (TUMember tm in members)
                                {
                                    if (tm.Tel != tuMember.Tel)
                                    {
                                        tm.Tel = tuMember.Tel;

                                        BusinessFacade.UMemberBusiness.UpdateUMember(tm, qlyCode, hotelCode);
                                    }
                                }
                            }
                            // The stored archives number is carried over, so the updated guest
                            // keeps its existing archive link.
                            tuGuest.ArchivesNo = guests.First().ArchivesNo;
                            guestSign = BusinessFacade.UGuestBusiness.UpdateUGuest(tuGuest);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from saving, updating or syncing members is replaced by
                        // UPDATEGUESTERROR. The save-or-update result is also checked just below,
                        // because a false return does not throw.
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                    if (!guestSign)
                    {
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                }
                else
                {
                    throw new Exception(Constants.GETGUESTERROR);
                }
                #endregion
                #region 修改档案
                List<TUMember> memberOld;
                try
                {
                    // The member is looked up by Id. As with the guest, it must match exactly one
                    // row before any update is made.
                    memberOld = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                    {
                        Id = tuMember.Id
                    });
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETMEMBERERROR);
                }
                //修改会员
                if (memberOld.Any() && memberOld.Count == 1)
                {
                    bool memberSign = false;
                    try
                    {
                        // The member is pointed at the guest's archives number. That number is
                        // either the newly issued one (after a name or certificate change) or the
                        // stored one.
                        tuMember.ArchivesNo = tuGuest.ArchivesNo;
                        if (string.IsNullOrEmpty(tuMember.OpenId))
                        {
                            // A null or empty OpenId is replaced with a single space before the
                            // update. This means the stored value is never empty after this
                            // method.
                            tuMember.OpenId = " ";
                        }
                        memberSign = BusinessFacade.UMemberBusiness.UpdateUMember(tuMember, qlyCode, hotelCode);

                    }
                    catch (Exception)
                    {
                        throw new Exception(Constants.UPDATEMEMBERERROR);
                    }
                    if (!memberSign)
                    {
                        throw new Exception(Constants.UPDATEMEMBERERROR);
                    }
                }
                else
                {
                    throw new Exception(Constants.GETMEMBERERROR);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text. Callers see the specific Constants
                // error, but not the inner exception or the original stack.
                throw new Exception(ex.Message);
            }
            // This point is reached only after both the guest write and the member write
            // succeeded.
            return Constants.SUCCESS;
        }

        /// <summary>
        /// 充值记录
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="rechargeMoney">充值金额</param>
        /// <param name="giftMoney">赠送金额</param>
        /// <param name="rechargetype">充值类型(1:现金 2:刷卡3：支付宝支付 4：微信支付)</param>
        /// <param name="authCode">扫码付款码</param>
        /// <returns></returns>
        public List<string> SaveRecharge(TUMember member, decimal rechargeMoney, decimal giftMoney, int rechargetype, string authCode)
        {
            // Both ledger ids start at -1 and stay -1 when their entry is not written. Examples
            // are a gift of 0, or a type 3 or 4 payment that did not return the success prefix.
            long HRechargeResult = -1;
            long HGiftResult = -1;
            // validateInfo stays empty for cash (1) and card (2). So the success-prefix checks
            // below are true only for types 3 and 4 after the payment gateway replies.
            string validateInfo = string.Empty;
            try
            {
                #region 获取登录用户酒店编码
                // GetUser() is called without a null check here. A top-up therefore needs a
                // logged-in user.
                string hotelCode = Common.User.GetUser().HotelCode;
                string userId = Common.User.GetUser().UserId;
                #endregion
                #region 获取酒店信息
                string qlyCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = hotelCode
                }).First().QlyHotelCode;
                #endregion
                #region 获取班次
                THShift shift = new THShift();
                shift.Hotelcode = hotelCode;
                // Only shifts with Whether = 0 are requested. The first one returned supplies the
                // class number written onto every ledger row, and indexing [0] throws if the list
                // is empty.
                shift.Whether = 0;
                List<THShift> hshift = BusinessFacade.HShiftBusiness.SearchHShift(shift, null);
                string classNo = hshift[0].No;
                #endregion
                #region 获取交易流水号
                // A CZRELA serial number is drawn for every call. For a successful Alipay or
                // WeChat payment it is replaced below by the number taken from the gateway reply.
                string orderNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.CZRELA);
                #endregion  
                #region 微信支付宝入账
                // The account service is resolved by name from the Spring container. payAccount is
                // filled in here but only passed to the service for types 3 and 4.
                var svc = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                var payAccount = new THUnitAccount();
                payAccount.Time = DateTime.Now;
                payAccount.CustomType = (short?)CustomTypeEnum.CustomPerson;
                payAccount.CustomAcc = member.AccNo;
                payAccount.CardNo = member.CardNo;
                payAccount.Money = rechargeMoney;
                payAccount.Creater = userId;

                try
                {
                    // Type 3 charges the scanned Alipay code and type 4 the WeChat code, both for
                    // rechargeMoney. Each call returns a reply string that drives all later
                    // branching.
                    if (rechargetype==3)
                   {
                       payAccount.BusinessType = Constants.YWCZSRAli;  //支付宝收入
                       payAccount.BusinessDetail = "支付宝充值";
                       validateInfo = svc.UnitAliF2FCollection(payAccount, authCode, rechargeMoney);
                       
                   }
                    else if (rechargetype == 4)
                   {
                        payAccount.BusinessType = Constants.YWCZSRWXin;  //微信收入
                        payAccount.BusinessDetail = "微信充值";
                        validateInfo = svc.UnitWeChatMicroPayCollection(payAccount, authCode, rechargeMoney);

                   }
                    
                    // A successful reply begins with the success prefix and holds fields separated
                    // by the full-width comma '，'.
                    if (validateInfo.StartsWith("收款成功"))
                    {
                        string[] vals = validateInfo.Split(new char[] { '，' });
                        //截取支付宝或微信付款账户流水号
                        #region 系统生成流水号
                        int n = vals[1].Length;
                        // The order number comes from the second field with its first five
                        // characters dropped. For a field of length 25, Substring(5, 20) keeps
                        // characters 5 to 24. A reply with no second field, or one shorter than
                        // five characters, throws here.
                        string orderNo1 = vals[1].Substring(5, n - 5);
                        orderNo = orderNo1;
                        #endregion
                    }
                }
                catch (Exception be)
                {
                    // A gateway failure is rethrown with validateInfo as the message. Because the
                    // exception is raised before validateInfo is assigned, that is the value from
                    // before the call.
                    throw new Exception(validateInfo);
                }
                #endregion
                #region 获取档案
                List<TUMember> members;
                try
                {
                    // The stored member is looked up again by Id, so the totals below build on the
                    // saved figures rather than the caller's copy.
                    members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                    {
                        Id = member.Id
                    });
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETMEMBERERROR);
                }

                // Balances change only when the payment is confirmed: Alipay or WeChat with the
                // success prefix, or any cash or card top-up. Any other rechargetype skips the
                // member update, the ledger rows and the text message, and returns -1, -1 and an
                // empty string.
                if ((rechargetype == 3 && validateInfo.StartsWith("收款成功"))||((rechargetype == 4 && validateInfo.StartsWith("收款成功")) ||(rechargetype == 1 || rechargetype == 2)))
                {
                    //修改会员
                    if (members.Any() && members.Count == 1)
                    {
                        bool memberSign = false;
                        try
                        {
                            //更新会员数据 
                            TUMember stored = members.First();
                            // Each total treats null as zero. For example, stored TotalRecharge
                            // 100 with Present 20, rechargeMoney 50 and giftMoney 10 gives
                            // TotalRecharge 150 and Present 30. TotalMoney, ConsumeMoney and
                            // Overage each rise by 60. A null field becomes 50, 10 or 60.
                            stored.TotalRecharge = stored.TotalRecharge == null ? rechargeMoney : stored.TotalRecharge + rechargeMoney;
                            stored.Present = stored.Present == null ? giftMoney : stored.Present + giftMoney;
                            decimal recharge = giftMoney + rechargeMoney;
                            stored.TotalMoney = stored.TotalMoney == null ? (recharge) : stored.TotalMoney + recharge;
                            stored.ConsumeMoney = stored.ConsumeMoney == null ? (recharge) : stored.ConsumeMoney + recharge;
                            stored.Overage = stored.Overage == null ? (recharge) : stored.Overage + recharge;
                            // member is replaced by the stored row. The later ledger rows and the
                            // text message then use the saved AccNo, CardNo and ArchivesNo.
                            member = stored;
                            memberSign = BusinessFacade.UMemberBusiness.UpdateUMember(member, qlyCode, hotelCode);
                        }
                        catch (Exception)
                        {
                            throw new Exception(Constants.UPDATEGUESTERROR);
                        }
                        if (!memberSign)
                        {
                            throw new Exception(Constants.UPDATEGUESTERROR);
                        }
                    }
                    else
                    {
                        throw new Exception(Constants.GETGUESTERROR);
                    }
                }
                #endregion
                #region 记录会员充值流水账
                // A recharge ledger row is written here only for cash and card. For types 3 and 4
                // this method writes only the gift row below.
                if (rechargetype == 1 || rechargetype == 2)
                {
                    var hUnitAccount = new THUnitAccount();
                    hUnitAccount.HotelCode = hotelCode;
                    hUnitAccount.Time = DateTime.Now;
                    hUnitAccount.CustomType = (short?)CustomTypeEnum.CustomPerson;
                    hUnitAccount.CustomAcc = member.AccNo;
                    hUnitAccount.CardNo = member.CardNo;
                    hUnitAccount.OrderNo = orderNo;
                    hUnitAccount.ClassNo = classNo;
                    // Type 1 is booked as a plain member recharge (YWCZ). Type 2 is booked with
                    // the bank-card recharge codes.
                    if (rechargetype == 1)
                    {
                        hUnitAccount.BusinessType = Constants.YWCZ;//会员充值
                        hUnitAccount.BusinessDetail = Constants.DYWCZ;//会员充值
                    }
                    else if (rechargetype == 2)
                    {
                        hUnitAccount.BusinessType = Constants.YWCZSRYHK;
                        hUnitAccount.BusinessDetail = Constants.YHKCZ;//银行卡充值
                    }

                    hUnitAccount.Creater = userId;
                    hUnitAccount.Money = rechargeMoney;
                    try
                    {
                        HRechargeResult = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount);
                        // A result of -1 or lower counts as a failed insert and becomes ERROR0.
                        // Any other value is returned to the caller as the row's identifier.
                        if (HRechargeResult <= -1)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
                #endregion
                if ((rechargetype == 3 && validateInfo.StartsWith("收款成功")) || ((rechargetype == 4 && validateInfo.StartsWith("收款成功")) || (rechargetype == 1 || rechargetype == 2)))
                {
                    #region 记录会员赠送流水账
                    // A gift of zero or less writes no gift row, and HGiftResult stays -1.
                    if (giftMoney > 0)
                    {
                        var hUnitAccount = new THUnitAccount();
                        hUnitAccount.HotelCode = hotelCode;
                        hUnitAccount.Time = DateTime.Now;
                        hUnitAccount.CustomType = (short?)CustomTypeEnum.CustomPerson;
                        hUnitAccount.CustomAcc = member.AccNo;
                        hUnitAccount.CardNo = member.CardNo;
                        hUnitAccount.BusinessType = Constants.YWCZZS;//会员充值赠送
                        hUnitAccount.BusinessDetail = Constants.DYWCZZS;//会员充值赠送
                        hUnitAccount.Creater = userId;
                        hUnitAccount.Money = giftMoney;
                        // The gift row uses the same order number and shift class as the recharge.
                        // For a gateway payment that means the number taken from the reply, which
                        // links the two rows.
                        hUnitAccount.OrderNo = orderNo;
                        hUnitAccount.ClassNo = classNo;
                        try
                        {
                            HGiftResult = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount);
                            if (HGiftResult <= -1)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(ex.Message);
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            //储值或开卡或储值开卡发送短信
            if ((rechargetype == 3 && validateInfo.StartsWith("收款成功")) || ((rechargetype == 4 && validateInfo.StartsWith("收款成功")) || (rechargetype == 1 || rechargetype == 2)))
            {
                var tuguests = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest()
                {
                    ArchivesNo = member.ArchivesNo
                });
                if (tuguests.Any())
                {
                    var sms =
                        SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");

                    sms.CreateMemberRecQueue(member, tuguests[0], rechargeMoney, giftMoney);
                }
            }
            // The result list is the recharge row id, the gift row id and the raw gateway reply,
            // all as strings. The reply is empty for cash and card.
            return new List<string>() { HRechargeResult.ToString(), HGiftResult.ToString(), validateInfo };
        }
        
        /// <summary>
        /// 第三方储值记录
        /// </summary>
        /// <param name="member">会员</param>
        /// <param name="rechargeMoney">充值金额</param>
        /// <param name="giftMoney">赠送金额</param>
        /// <param name="isMoneyOrCard">储值还是储值开卡</param> 
        /// <returns></returns>
        public List<long> SaveRecharge_ThirdParty(TUMember member, decimal rechargeMoney, decimal giftMoney, bool isMoneyOrCard)
        {
            // Both ids start at -1. The recharge row is always attempted, so only HGiftResult can
            // come back as -1 on a successful return.
            long HRechargeResult = -1;
            long HGiftResult = -1;
            #region 获取登录用户酒店编码
            // Hotel and source come from the member object, not from a logged-in user. This lets
            // the method run without a session.
            string source = member.Source;//第三方
            string hotelCode = member.HotelCode;
            #endregion
            #region 获取酒店信息
            // The whole hotel record is kept, not just QlyHotelCode, because it is passed to the
            // third-party text message at the end. First() runs outside the try, so a missing
            // hotel's exception is not rewrapped.
            THHotel thhotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
            {
                HotelCode = hotelCode
            }).First();
            #endregion
            try
            {
                string qlyCode = thhotel.QlyHotelCode;
                #region 获取班次
                THShift shift = new THShift();
                shift.Hotelcode = hotelCode;
                shift.Whether = 0;
                List<THShift> hshift = BusinessFacade.HShiftBusiness.SearchHShift(shift, null);
                string classNo = hshift[0].No;
                #endregion
                #region 获取档案
                List<TUMember> members;
                try
                {
                    // The member is matched by CardNo rather than Id, and the card number must
                    // identify exactly one member.
                    members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                    {
                        CardNo = member.CardNo
                    });
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETMEMBERERROR);
                }

                //修改会员
                if (members.Any() && members.Count == 1)
                {
                    bool memberSign = false;
                    try
                    {

                        //更新会员数据 
                        members[0].TotalRecharge = members[0].TotalRecharge == null ? (rechargeMoney) : members[0].TotalRecharge + rechargeMoney;
                        // The totals use the same null-as-zero rule as SaveRecharge. For example,
                        // Present null with giftMoney 10 becomes 10, and Overage 200 with 50 + 10
                        // becomes 260.
                        members[0].Present = members[0].Present == null ? (giftMoney) : members[0].Present + giftMoney;
                        decimal recharge = giftMoney + rechargeMoney;
                        members[0].TotalMoney = members[0].TotalMoney == null ? (recharge) : members[0].TotalMoney + recharge;
                        members[0].ConsumeMoney = members[0].ConsumeMoney == null ? (recharge) : members[0].ConsumeMoney + recharge;
                        members[0].Overage = members[0].Overage == null ? (recharge) : members[0].Overage + recharge;

                        // The caller's Remark is copied onto the stored row before saving. It is
                        // the only field taken from the incoming member besides the card number
                        // used for lookup.
                        members[0].Remark = member.Remark;
                        member = members[0];
                        memberSign = BusinessFacade.UMemberBusiness.UpdateUMember(members[0], qlyCode, hotelCode);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                    if (!memberSign)
                    {
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                }
                else
                {
                    throw new Exception(Constants.GETGUESTERROR);
                }
                #endregion
                #region 获取交易流水号
                // The serial number is drawn only after the member update has succeeded, so a
                // failed lookup uses up no number.
                string orderNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Core.Common.Constants.CZRELA);
                #endregion
                #region 记录会员充值流水账
                var hUnitAccount = new THUnitAccount();
                hUnitAccount.HotelCode = hotelCode;
                hUnitAccount.Time = DateTime.Now;
                hUnitAccount.CustomType = (short?)CustomTypeEnum.CustomPerson;
                hUnitAccount.CustomAcc = member.AccNo;
                hUnitAccount.CardNo = member.CardNo;
                // The recharge row's order number is the source text followed by the serial. The
                // gift row below uses the bare serial.
                hUnitAccount.OrderNo = source + orderNo;
                // Rows from this path are always recorded with the creator "admin" and carry the
                // source, with no shift class set.
                hUnitAccount.Creater = "admin";
                hUnitAccount.Source = source;
                // When isMoneyOrCard is true the row is booked as a plain member recharge. When it
                // is false it is booked with the bank-card recharge codes.
                if (isMoneyOrCard)
                {
                    hUnitAccount.BusinessType = Constants.YWCZ;//会员充值
                    hUnitAccount.BusinessDetail = Constants.DYWCZ;//会员充值
                }
                else
                {
                    hUnitAccount.BusinessType = Constants.YWCZSRYHK;
                    hUnitAccount.BusinessDetail = Constants.YHKCZ;//银行卡充值
                }
                hUnitAccount.Money = rechargeMoney;
                try
                {
                    HRechargeResult = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount);
                    if (HRechargeResult <= -1)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                #endregion
                #region 记录会员赠送流水账
                // As in SaveRecharge, a gift row is written only for a positive giftMoney.
                if (giftMoney > 0)
                {
                    var hUnitAccount1 = new THUnitAccount();
                    hUnitAccount1.HotelCode = hotelCode;
                    hUnitAccount1.Time = DateTime.Now;
                    hUnitAccount1.CustomType = (short?)CustomTypeEnum.CustomPerson;
                    hUnitAccount1.CustomAcc = member.AccNo;
                    hUnitAccount1.CardNo = member.CardNo;
                    hUnitAccount1.BusinessType = Constants.YWCZZS;//会员充值赠送
                    hUnitAccount1.BusinessDetail = Constants.DYWCZZS;//会员充值赠送
                    hUnitAccount1.Money = giftMoney;
                    hUnitAccount1.OrderNo = orderNo;
                    hUnitAccount1.Creater = "admin";
                    hUnitAccount1.Source = source;
                    try
                    {
                        HGiftResult = BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccount1);
                        if (HGiftResult <= -1)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            //储值或开卡或储值开卡发送短信
            var tuguests = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest()
            {
                ArchivesNo = member.ArchivesNo
            });
            if (tuguests.Any())
            {
                var sms =
                    SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");

                sms.CreateMemberRecQueue_Third(member, tuguests[0], rechargeMoney, giftMoney, thhotel);
            }
            
            // On a normal return HRechargeResult is never -1, because that case throws ERROR0.
            // HGiftResult is -1 when no gift was booked.
            return new List<long>() { HRechargeResult, HGiftResult };
        }
        /// <summary>
        /// 修改卡号
        /// </summary>
        /// <param name="member"></param>
        /// <param name="newCardNo"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public string UpdateChangedCard(TUMember member, string newCardNo, string remark)
        {
            try
            {
                // oldCardNo stays empty unless the member update branch runs. It is read from the
                // caller's object, not from the stored row.
                string oldCardNo = string.Empty;
                #region 获取登录用户酒店编码
                string hotelCode = Common.User.GetUser().HotelCode;
                string userId = Common.User.GetUser().UserId;
                // The operator's display name, not the user id, is recorded on the change-card
                // log.
                string userName = Common.User.GetUser().Name;
                #endregion
                #region 获取酒店信息
                string qlyCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = hotelCode
                }).First().QlyHotelCode;
                #endregion
                #region 获取档案
                List<TUMember> members;
                try
                {
                    // The lookup by Id only confirms that exactly one member exists. The stored
                    // row is not used afterwards.
                    members = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                    {
                        Id = member.Id
                    });
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETMEMBERERROR);
                }
                //修改会员
                if (members.Any() && members.Count == 1)
                {
                    bool memberSign = false;
                    try
                    {
                        // The caller's member object is written back with only CardNo replaced.
                        // Every other field saved is whatever the caller sent.
                        oldCardNo = member.CardNo;
                        member.CardNo = newCardNo;
                        memberSign = BusinessFacade.UMemberBusiness.UpdateUMember(member, qlyCode, hotelCode);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                    if (!memberSign)
                    {
                        throw new Exception(Constants.UPDATEGUESTERROR);
                    }
                }
                else
                {
                    throw new Exception(Constants.GETGUESTERROR);
                }
                #endregion
                // The log row is written only after the card update succeeded. It records the old
                // and new card numbers, the operator, the time and the remark for this member.
                var tmChangeCardLog = new TMChangeCardLog();
                tmChangeCardLog.HotelCode = hotelCode;
                tmChangeCardLog.Operator = userName;
                tmChangeCardLog.MemberId = member.Id;
                tmChangeCardLog.OldCardNo = oldCardNo;
                tmChangeCardLog.NewCardNo = newCardNo;
                tmChangeCardLog.ChangeTime = DateTime.Now;
                tmChangeCardLog.Remark = remark;
                var tmChangCardLogResult = BusinessFacade.TmChangeCardLogBusiness.SaveTMChangeCardLog(tmChangeCardLog);
                // SaveTMChangeCardLog returns false on failure, which becomes INSERTCHANGEDERROR.
                // At that point the card number has already been changed.
                if (!tmChangCardLogResult)
                {
                    throw new Exception(Constants.INSERTCHANGEDERROR);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // SUCCESS is returned only when both the member update and the log insert succeeded.
            return Constants.SUCCESS;
        }
    }
}
