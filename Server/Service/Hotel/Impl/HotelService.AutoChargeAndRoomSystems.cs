/*
 * Posts ledger rows and talks to outside member, room-registration and door-lock systems for a
 * hotel. Group auto-charge rows are turned into Hashtables with a resolved business name and
 * appended to a caller's list. A third-party member charge debits the card balance, saves the
 * ledger row, credits the balance back if the save fails, awards points, and writes a unit-account
 * record for company accounts. Room registration and lock-card clearing swallow and log their
 * errors, so callers continue. Refund rows are saved with a hotel code defaulted from the current
 * user.
 */
using MELREVIO.Server.Service.Wx;
using MELREVIO.Server.Service.Hotel.Struct;
using System;
using System.Collections;
using MsgPush.Contract;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Timer.jobs;
using MELREVIO.Server.Common.Timer;
using MELREVIO.Server.Models.DataSet;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Guest;
using MELREVIO.Server.DataAccess.MemberCenter;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Log;
using MELREVIO.Server.Service.UpdateFile;
using System.ServiceModel.Web;
using MELREVIO.Server.Common.WebServiceUtil.HttpPost;

using MELREVIO.Server.NewModel.ThirdMember;
using System.ServiceModel;
using log4net;

using MELREVIO.Server.NewCommon;

using MELREVIO.Server.Common.MsgSocket;
using MELREVIO.Server.Common.LogAgent;
using MELREVIO.Server.Service.QueueListener;
using MELREVIO.Server.NewModel.SyncLogs;
using MELREVIO.Server.Service.AutoCharging;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService,
     IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService,
     IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
     IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,IGetServerTime,
     ISysHzService,IHBillNoMaintenanceService,IHBillRelatedService,IHPrintHistoryService,IHMessageService,IHInvoiceRecordsService,IHGuestcontrolService,IHAccountBookService,IHChangeOrderService, ISysConfigService,IHPhoneService

    {
        /// <summary>
        /// Appends one Hashtable per auto-charge row of the group to accountsList, which the caller
        /// owns. The group is keyed only by the RelaCode of the first order relation, so
        /// orderRelaList must be non-empty. A null result adds nothing, and null rows are skipped.
        /// </summary>
        private void GroupAutoCharging(string hotelCode, IList<Hashtable> accountsList, List<THSettlement> uSettlement, IAutoChargingService iac, List<TUOrderRela> orderRelaList, string flag = "yes")
        {
            List<THAccounts> autoAccounts = iac.GetGroupAutoChargingAccount(orderRelaList[0].RelaCode, hotelCode);
            if (autoAccounts != null)
                foreach (var item in autoAccounts)
                {
                    if (item != null)
                    {
                        Hashtable thAcc = new Hashtable();
                        SetAutoChargeAcc(uSettlement, flag, item, thAcc);

                        accountsList.Add(thAcc);
                    }
                }
        }

        /// <summary>
        /// Copies the row's fields into thAcc under snake_case keys. username is always "System"
        /// and is_auto is the caller's flag. business_name is the Name of the first settlement
        /// whose Code equals the row's BusinessType, or "" if none matches. For example,
        /// BusinessType "X" with settlements [{Code "Y"}, {Code "X", Name "Room"}] gives "Room".
        /// </summary>
        private static void SetAutoChargeAcc(List<THSettlement> uSettlement, string flag, THAccounts item, Hashtable thAcc)
        {
            thAcc["id"] = item.Id;
            thAcc["hotel_code"] = item.HotelCode;
            thAcc["no"] = item.No;
            thAcc["room_code"] = item.RoomCode;
            thAcc["room_no"] = item.RoomNo;
            thAcc["consume_time"] = item.ConsumeTime;
            thAcc["business_type"] = item.BusinessType;
            thAcc["business_detail"] = item.BusinessDetail;
            thAcc["money"] = item.Money;
            thAcc["custom_acc_no"] = item.CustomAccNo;
            thAcc["acc_attr"] = item.AccAttr;
            thAcc["red"] = item.Red;
            thAcc["serial_no"] = item.SerialNo;
            thAcc["num"] = item.Num;
            thAcc["voucher_no"] = item.VoucherNo;
            thAcc["class_no"] = item.ClassNo;
            thAcc["room_night_no"] = item.RoomNightNo;
            thAcc["page"] = item.Page;
            thAcc["creater"] = item.Creater;
            thAcc["remark"] = item.Remark;
            thAcc["create_time"] = item.CreateTime;
            thAcc["payment_method"] = item.PaymentMethod;
            thAcc["rich_id"] = item.RichId;
            thAcc["warehouse_code"] = item.WarehouseCode;
            thAcc["username"] = "System";
            thAcc["is_auto"] = flag;
            string businessName = "";
            foreach (var settItem in uSettlement)
            {
                if (settItem.Code.Equals(item.BusinessType))
                {
                    businessName = settItem.Name;
                    break;
                }
            }
            thAcc["business_name"] = businessName;
        }

        /// <summary>
        /// Charges a third-party member for one ledger row. The member is found from uMember and
        /// the first match's card is used, so an empty search throws before any money moves. It
        /// returns SUCCESS on success and throws otherwise.
        /// </summary>
        public string ThirdMemberSk(THAccounts hAccounts, TUMember uMember)
        {
            List<TUMember> tUMembers = BusinessFacade.UMemberBusiness.SearchUMember(uMember);

            // The balance is debited before the ledger row is saved; if the save fails afterwards,
            // the amount is credited back to the member before the error surfaces. The key is "bljd" +
            // order no + "wz" and is reused for the points call below.
            MemberByBlance member = ChangeMemberMoney("bljd" + hAccounts.No + "wz", tUMembers.First().CardNo, -Convert.ToDouble(hAccounts.Money));
          
            // Status "1" means the debit was accepted. Any other status skips saving entirely.
            if (member.Status.Equals("1"))
            {
                // For company-account payments, adds up Money over existing rows with the same
                // hotel, company account, order no and business type YYXM12. The total is a
                // nullable decimal, so a null Money on any row makes it null.
                if (hAccounts.PaymentMethod.Equals(Constants.ZFFS3))//如果为单位记账
                {
                    decimal? UAccMoney = 0;
                    List<THAccounts> aAccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hAccounts.HotelCode, CustomAccNo = hAccounts.CustomAccNo,No=hAccounts.No,BusinessType=Constants.YYXM12});
                    if (aAccounts.Count > 0) {
                        foreach (var item in aAccounts) {
                            UAccMoney = UAccMoney + item.Money;
                        }
                    }
                }

                //上账数据操作
                bool isSucess = false;
                // The finally block runs whether SaveHAccounts returns false or throws. In either
                // case the amount is credited back under the same key. When it throws, the
                // original exception still propagates after the refund.
                try { isSucess = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts); }
                finally { if (!isSucess) ChangeMemberMoney("bljd" + hAccounts.No + "wz", tUMembers.First().CardNo, Convert.ToDouble(hAccounts.Money)); }
                if (isSucess)
                {
                    // Points are five per unit of money. For example, Money 120 awards 600 points,
                    // using the same key as the debit.
                    ChangeMemberPoint("bljd" + hAccounts.No + "wz", tUMembers.First().CardNo, Convert.ToSingle(hAccounts.Money) * 5, BigMemberTypeByIntegal.Type.SHANGZHANG);
                    // Company-account payments also get a unit-account record. It uses CustomType
                    // 2 and stores the saved ledger row's Id as text in Third.
                    if (hAccounts.PaymentMethod.Equals(Constants.ZFFS3))//如果为单位记账
                    {
                        // FirstOrDefault returns null when no member holds this company account;
                        // the unit-account record is then written without a card number.
                        TUMember accMember = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = hAccounts.CustomAccNo }).FirstOrDefault();
                        if (accMember != null) accMember.Name = uMember.Name;
                        THUnitAccount unitAccount = new THUnitAccount()
                        {
                            HotelCode = hAccounts.HotelCode,
                            CustomAcc = hAccounts.CustomAccNo,
                            CustomType = 2,
                            CardNo = accMember == null ? null : accMember.CardNo,
                            BusinessType = hAccounts.BusinessType,
                            BusinessDetail = hAccounts.BusinessDetail,
                            OrderNo = hAccounts.No,
                            Time = hAccounts.ConsumeTime,
                            Money = hAccounts.Money,
                            Creater = hAccounts.Creater,
                            ClassNo = hAccounts.ClassNo,
                            Third = hAccounts.Id.ToString()
                        };
                        BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(unitAccount);
                        return Constants.SUCCESS;
                    }
                    return Constants.SUCCESS;
                }
                else
                { //如果不成功抛出异常
                    // The balance has already been credited back by the finally block when this is
                    // reached.
                    throw new Exception(Constants.ERROR0);
                }
            }
            else if (member.Msg.Equals("02"))
            {
                member.Msg = "02错误代码第三方会员系统与酒店系统会员没有同步";
            }
            throw new Exception("第三方会员对接错误代码:" + member.Msg);
        }

        /// <summary>
        /// Sends a registration to the outside room system with the room number as both sn and
        /// type, checkType false, and the current local time. Any exception is logged and not
        /// rethrown, so the caller's flow is not interrupted.
        /// </summary>
        public void OperaRegisterRoom(TUOrder order, string hotelname, TRRoom room)
        {
            try
            {
                Registerbypad registerbypad = new Registerbypad();
                registerbypad.ExeRegister(new NewModel.RegisterApi.CheckInfo
                {
                    sn = order.RoomNo,
                    checkType = false,
                    type = order.RoomNo,
                    floor = room.Floor,
                    hotelName = hotelname,
                    checkTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                }, order.Hotelcode);
            }

            catch (Exception e)
            {
                log.Error("第三方房退房登记失败:" + e.Message);
            }
        }

        /// <summary>
        /// Clears the mobile lock card only when the lock system is open for this hotel. The room
        /// is looked up by number and hotel, and its LockParameterv is sent. A missing room makes
        /// First throw, which is caught and logged like any other failure.
        /// </summary>
        public void OperaLockMobileRoom(TUOrder order, string hotelcode, TRRoom room)
        {
            try
            {
                LockMobileSystems mobileSystems = new LockMobileSystems();
                if (mobileSystems.GetOpen(hotelcode))
                {
                    TRRoom rroom = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomNo = room.RoomNo, HotelCode = hotelcode }).First();
                    RequestByClear requestByClear = new RequestByClear();
                    requestByClear.room = rroom.LockParameterv;
                    mobileSystems.ClearCard(requestByClear);
                }
            }
            catch (Exception e)
            {
                log.Error("第三方移动门锁清卡失败:" + e.Message);
            }
        }

        /// <summary>
        /// Saves a refund ledger row and returns SUCCESS, or throws ERROR0 when the save returns
        /// false.
        /// </summary>
        public string SaveRefundHAccounts_F(THAccounts hAccounts)
        {
            try
            {
                // An empty or null HotelCode is filled from the signed-in user before saving.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = User.GetUser().HotelCode;
                }
                bool isSucess = BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                if (isSucess)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message. The original type and
                // stack trace are not kept.
                throw new Exception(ex.Message);
            }
        }

    }
}
