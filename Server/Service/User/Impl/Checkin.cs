/*
 * Carries out the individual steps of a hotel check-in and leaves the order in which they run to
 * the caller. The steps are validating guest and order fields, saving the guest archive and photo,
 * saving the order with its order-relation row, and checking and changing the room state. It also
 * moves deposits paid on a reservation onto the new stay's account, issues breakfast vouchers, and
 * notifies outside systems: room control, registration pad, TV and mobile lock. Most methods write
 * through BusinessFacade and turn any failure into an Exception whose message starts with a
 * step-specific prefix. GetSameControl2 and GetRoomStates2 return their message as a string
 * instead of throwing. The outside-system calls other than OperationPrecess only log their
 * failures. OperationOrder rejects an order without ArchivesNo, and OperationGuest is the method
 * that writes ArchivesNo onto the guest. The only instance state a method writes is _ysq.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.NewModel.RegisterApi;
using MELREVIO.Server.Models.Response;
using log4net;
using MELREVIO.Server.Service.Hotel;
using Constants = MELREVIO.Server.Common.Constants;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// Apart from _ysq, nothing set by one method is read by another, so the methods can be called
    /// in any order on the same instance.
    /// </summary>
    public class Checkin:BaseService
    {
        /// <summary>
        /// Used with log.Error even for the progress traces in ReserveVationToDespoint and
        /// UpdateReserveRoom, so those traces still appear when the log threshold is set to errors
        /// only.
        /// </summary>
        private ILog log = LogManager.GetLogger(typeof(Checkin));
        public BusinessDataAccessFacade _bases;
        /// <summary>
        /// Written only by ReserveVationToDespoint, in the pre-authorization branch for order
        /// sources "4", "2" and "3". It is set before the OrderType "7" check, so it holds the
        /// amount even when that branch posts nothing. In every other case it keeps its previous
        /// value, which is 0 on a fresh instance.
        /// </summary>
        public decimal _ysq;

        public Checkin(BusinessDataAccessFacade bases)
        {
            this._bases = bases;
        }

        /// <summary>
        /// Maps the check-in type to a business type code: 宾馆预订 gives "Y2-2", 普通入住 gives "Y2-0",
        /// and both 团单 reservation types give "Y2-1". Any other type falls through all three ifs
        /// and returns the empty string.
        /// </summary>
        public string Getbusiness(CheckIntype checkInType)
        {
            string businessType = string.Empty;
            if (checkInType.Equals(CheckIntype.宾馆预订))
            {
                businessType = "Y2-2";
            }
            if (checkInType.Equals(CheckIntype.普通入住))
            {
                businessType = "Y2-0";
            }
            if (checkInType.Equals(CheckIntype.团单主单预订)||checkInType.Equals(CheckIntype.团单城市预订))
            {
                businessType = "Y2-1";
            }
            return businessType;
        }

        /// <summary>
        /// 验证宾客合法性
        /// </summary>
        /// <param name="TuGest">宾客</param>
        /// <returns></returns>
        public string GetEffective(TUGuest TuGest)
        {
            // The checks run in a fixed order and the first failure's message is returned: name,
            // certificate number, sex, then the certificate number's characters. Constants.SUCCESS
            // comes back only when all four pass.
            if (String.IsNullOrWhiteSpace(TuGest.Name))
            {
                return Constants.GUESTNAMENOTNULL;
            }
            else if (String.IsNullOrWhiteSpace(TuGest.CertNo))
            {
                return Constants.GUESTCERTIDNOTNULL;
            }
            else if (String.IsNullOrWhiteSpace(TuGest.Sex.ToString()))
            {
                // Sex is tested through ToString. A nullable with no value gives an empty string,
                // so a missing sex fails here.
                return "性别不能为空";
            }
            // The pattern needs at least one character, and every character must be an ASCII
            // letter or digit. "AB123456X" passes, while "AB-123" or a number with a space fails.
            Regex r = new Regex("^[A-Za-z0-9]+$");
            bool resultArord = r.IsMatch(TuGest.CertNo);
            if (!resultArord)
            {
                return "身份证号码必须是数字或字母";

            }
            return Constants.SUCCESS;


        }

        /// <summary>
        /// 相同证件控制
        /// </summary>
        /// <param name="tugest">宾客账号</param>
        /// <param name="hotelcode">宾馆代码</param>
        public void GetSameControl(TUGuest tugest, string hotelcode)
        {
            // Enforces one room per certificate when the hotel's C_XZRZ constant has "1" as its
            // first value. Any other value turns the check off.
            try
            {
                MELREVIO.Server.Service.Hotel.ISysConstantService sysContstantSer = SpringContextHolder<MELREVIO.Server.Service.Hotel.ISysConstantService>.GetObject("HotelService");
                // First() throws when the hotel has no C_XZRZ row. That exception is caught below
                // and rethrown with its message, so an unconfigured hotel makes this check fail
                // instead of skipping it.
                var xz = sysContstantSer.SearchHSysConstants(new THSysConstant() { Code = "C_XZRZ",HotelCode=hotelcode }).First().FirstValue;
                if (xz == "1")
                {
                    // Looks for orders in this hotel that match both the guest's name and
                    // certificate number. Whatever the search returns counts as an existing stay,
                    // and the first match's certificate number and room number go into the
                    // message.
                    List<TUOrder> SameList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { Name = tugest.Name, CredNo = tugest.CertNo, Hotelcode = hotelcode });
                    if (SameList.Count() > 0)
                    {
                        throw new Exception("同一证件只能住一间房:" + SameList.First().CredNo + "|已住" + SameList.First().RoomNo);
                  
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the original message only, so callers get the same text whether it
                // came from the duplicate rule or from a failed lookup.
                throw new Exception(ex.Message);
            }
        }

        public string GetSameControl2(TUGuest tugest, string hotelcode)
        {
            // Applies the same C_XZRZ rule as GetSameControl but returns the message instead of
            // throwing. Callers must compare the result with Constants.SUCCESS, because any
            // exception's message, including a missing constant, also comes back as the result.
            string result = Constants.SUCCESS;
            try
            {
                // Reads the constant through HSysConstantBusiness directly rather than through the
                // HotelService object that GetSameControl resolves.
                var xz = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant() { Code = "C_XZRZ", HotelCode = hotelcode }).First().FirstValue;
                if (xz == "1")
                {
                    List<TUOrder> SameList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { Name = tugest.Name, CredNo = tugest.CertNo, Hotelcode = hotelcode });
                    if (SameList.Count() > 0)
                    {
                        result = "同一证件只能住一间房:" + SameList.First().CredNo + "|已住" + SameList.First().RoomNo;

                    }
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 订单关系表操作
        /// </summary>
        /// <param name="tuOrderRelas">订单</param>
        /// <param name="u_cheitype">入住类型</param>
        /// <param name="u_qlycode">前台日志代码</param>
        /// <param name="tuorder">订单实体</param>
        /// <param name="checkinlist">一单多间信息</param>
        /// <returns></returns>
        public string OperatioinRelaorder(TUOrderRela tuOrderRelas, CheckIntype u_cheitype, string u_qlycode, TUOrder tuorder,List<TUCheckIn> checkinlist)
        {
            try
            {
                // Builds a new relation row. GroupMark starts null, becomes "1" when checkinlist
                // holds two or more entries, and is then overridden to "2" for either 团单 type. For
                // 宾馆预订 the existing relations decide the mark. Example: three rooms under a
                // walk-in give "1", and a group main reservation gives "2" whatever the count.
                TUOrderRela orelas = new TUOrderRela();
                orelas.GroupMark = null;
                // checkinlist.Count is read directly, so a null list throws here and surfaces as
                // the wrapped 操作订单关系失败 message.
                if (checkinlist.Count >= 2)
                {
                    orelas.GroupMark = "1";
                }
                if (CheckIntype.团单城市预订.Equals(u_cheitype) || CheckIntype.团单主单预订.Equals(u_cheitype))
                {
                    orelas.GroupMark = "2";
                }
                if (CheckIntype.宾馆预订.Equals(u_cheitype))
                {
                    // The caller's tuOrderRelas is used as the search filter, so whichever of its
                    // fields are set decide which existing relations are found.
                    List<TUOrderRela> rela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(tuOrderRelas);
                    if (rela.Count > 0)
                    {
                        // Only the first found relation's mark is inspected. When it is null or
                        // "1", the new row joins as "1" and every found row still marked null is
                        // updated to "1". A first row marked "2" leaves the mark computed above
                        // unchanged.
                        if (rela.First().GroupMark == null||rela.First().GroupMark=="1")
                        {
                            orelas.GroupMark = "1";
                            foreach (TUOrderRela item in rela)
                            {
                                if (item.GroupMark == null)
                                {
                                    bool updaterela = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela() { Id = item.Id, GroupMark = "1" }, u_qlycode,orelas.Hotelcode);
                                    if (!updaterela)
                                    {
                                        // A single failed update aborts the method before the new
                                        // row is saved. Rows already updated earlier in the loop
                                        // keep their new mark.
                                        throw new Exception("更新订单关系表失败");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A hotel reservation with no existing relation gets a null mark even if
                        // checkinlist held several rooms. This overrides the "1" set earlier.
                        orelas.GroupMark = null;
                    }
                }
                // RelaCode and Hotelcode come from the caller's relation, and OrderNo comes from
                // the order just saved. InvoicState and InState are written as the fixed codes "1"
                // and "3".
                orelas.RelaCode = tuOrderRelas.RelaCode;
                orelas.OrderNo = tuorder.OrderNo;
                orelas.InvoicState = "1";
                orelas.InState = "3";
                orelas.CreateTime = DateTime.Now;
                orelas.Hotelcode = tuOrderRelas.Hotelcode;
                BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(orelas, u_qlycode,orelas.Hotelcode);
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                // Every failure, including the update failure above, reaches the caller as one
                // Exception prefixed 操作订单关系失败.
                throw new Exception("操作订单关系失败:" + ex.Message);
            }
        }

      

        /// <summary>
        /// 宾客入住时操作宾客信息
        /// </summary>
        /// <param name="TuGest">宾客账号</param>
        /// <returns></returns>
        public string OperationGuest(TUGuest TuGest)
        {
            try
            {
                // Name and certificate number are checked again here, because this method saves
                // the guest record and may be called without GetEffective.
                if (String.IsNullOrWhiteSpace(TuGest.Name))
                {
                    throw new Exception(Constants.GUESTNAMENOTNULL);
                }
                else if (String.IsNullOrWhiteSpace(TuGest.CertNo))
                {
                    throw new Exception(Constants.GUESTCERTIDNOTNULL);
                }
                bool guesttab = false;
                // A guest with no nationality is stored with "1".
                if (TuGest.Nation == null)
                {
                    TuGest.Nation = "1";
                }
                // Matches an existing guest on both name and certificate number. Either one alone
                // differing makes this a new guest.
                List<TUGuest> guestlist = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { Name = TuGest.Name, CertNo = TuGest.CertNo });
                if (!guestlist.Any())
                {
                    if ((guestlist.Count) <= 0)
                    {
                        // A new guest gets a fresh archive number from the UGUEST serial, and it
                        // is written onto TuGest itself, so the caller can read it afterwards
                        // (OperationOrder requires ArchivesNo on the order).
                        TuGest.ArchivesNo = BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.UGUEST);
                        TuGest.CreateTime = DateTime.Now;
                        // Without a logged-in user the creator is recorded as the self-service
                        // label, and otherwise as the user's name. GetUser is called twice, once
                        // to test and once to read.
                        if (MELREVIO.Server.Service.Common.User.GetUser() == null)
                        {
                            TuGest.Creater = "自助机入住";
                        }
                        else{
                            TuGest.Creater = MELREVIO.Server.Service.Common.User.GetUser().Name;
                        }
                        long id = BusinessFacade.UGuestBusiness.SaveUGuest(TuGest);
                        // The photo is stored in the blob table under t_u_guest and the id just
                        // returned by SaveUGuest, which links it to the new guest row.
                        var hotelSer = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        guesttab = hotelSer.SaveBlobFile("t_u_guest", id, "宾客相片", TuGest.Photo);
                        guesttab = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(id);
                    }
                }
                else
                {
                    // A stored guest whose Black flag is 1 cannot check in, and the method throws
                    // before anything is updated.
                    if (guestlist[0].Black == 1 && guestlist[0].Black != null)
                    {
                        throw new Exception("黑名单不允许入住");
                    }
                    // Copies the stored archive number, id and creation time onto the incoming
                    // guest before the update. The record is updated in place rather than
                    // duplicated, and its original creation time is kept.
                    TuGest.ArchivesNo = guestlist[0].ArchivesNo;
                    TuGest.Id = guestlist[0].Id;
                    TuGest.CreateTime = guestlist[0].CreateTime;
                    guesttab = BusinessFacade.UGuestBusiness.UpdateUGuest(TuGest);
                    long id2 = long.Parse(guestlist.First().Id.ToString());
                    // Counts existing blobs for this guest id, and a photo is saved only when none
                    // exists, so a returning guest's first stored photo is never replaced here.
                    var count = BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob()
                    {
                        ObjectId = id2,
                        TableName = "t_u_guest"

                    }).Count();
                    if (count <= 0)
                    {
                        var hotelSer = SpringContextHolder<IHotelService>.GetObject("HotelService");
                        guesttab = hotelSer.SaveBlobFile("t_u_guest", id2, "宾客相片", TuGest.Photo);
                        guesttab = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(id2);
                    }

                }
                // A false flag is reported as the INSERTGUESTF message rather than thrown. Only
                // exceptions are wrapped with 操作客史失败.
                if (!guesttab)
                {
                    return Constants.INSERTGUESTF;
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("操作客史失败:"+ex.Message);
            }
        }

        /// <summary>
        /// 同来宾客操作
        /// </summary>
        /// <param name="checkin">订单信息</param>
        /// <param name="tuTogether">宾客信息</param>
        /// <returns></returns>
        public string OperationTogetherByOrder(TUCheckIn checkin, TUGuest tuTogether)
        {
            try
            {
                // Looks up an existing companion row by the stay's order number (as CheckInNo) and
                // the guest's archive number. The row to save is built regardless of the search
                // result.
                List<TUTogether> tugtge = BusinessFacade.UTogetherBusiness.SearchUTogetherNew(new TUTogetherNew() { CheckInNo = checkin.TuOrder.OrderNo, ArchivesNo = tuTogether.ArchivesNo });
                TUTogetherNew together = new TUTogetherNew();
                together.ArchivesNo = tuTogether.ArchivesNo;
                together.OrderNo = checkin.TuOrder.OrderNo;
                together.RoomNo = checkin.TrRoom.RoomNo;
                together.Remark = tuTogether.Remark;
                together.HotelCode = checkin.TuOrder.Hotelcode;
                together.CreateTime = DateTime.Now;
                // Saves only when no row exists for that order and archive number, so calling this
                // twice for the same guest adds one row and still returns SUCCESS.
                if (!tugtge.Any())
                {
                    bool toget = BusinessFacade.UTogetherBusiness.SaveUTogether(together);
                    if (!toget)
                    {
                        throw new Exception("保存同来宾客失败");
                    }
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("操作同来宾客失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 订单操作
        /// </summary>
        /// <param name="tuOrder">订单实体</param>
        /// <param name="tuReserve">预订实体</param>
        /// <param name="u_qlycode">日志码</param>
        /// <returns></returns>
        public string OperationOrder(TUOrder tuOrder, TUReserve tuReserve, string u_qlycode)
        {
            try
            {
                // Field checks run in this order and the first missing one throws. Several
                // messages start with the room number, so a failure names the room. CheckInTime
                // must be present even though a walk-in's value is replaced below.
                if (String.IsNullOrEmpty(tuOrder.Hotelcode))
                {
                    throw new Exception("宾馆代码不能为空");
                }
                if (String.IsNullOrEmpty(tuOrder.Name))
                {
                    throw new Exception(tuOrder.RoomNo + "号房姓名不能为空");
                }
                if (String.IsNullOrEmpty(tuOrder.CredNo))
                {
                    throw new Exception(tuOrder.RoomNo + "号房证件号不能为空");
                }
                if (String.IsNullOrEmpty(tuOrder.RoomNo))
                {
                    throw new Exception("房间号不能为空");
                }
                if (String.IsNullOrEmpty(tuOrder.RoomCode))
                {
                    throw new Exception("房间代码不能为空");
                }
                if (String.IsNullOrEmpty(tuOrder.ArchivesNo))
                {
                    throw new Exception("姓名客人账号不能为空");
                }
                if (!tuOrder.CheckInTime.HasValue)
                {
                    throw new Exception("入住时间不能为空");
                }
                if (!tuOrder.DueCheckOutTime.HasValue)
                {
                    throw new Exception("预离时间时间不能为空");
                }
                if (tuOrder.CredTypeCode == null)
                {
                    throw new Exception("证件类型代码不能为空");
                }
                if (tuOrder.Standard == null)
                {
                    throw new Exception("入住标准代码不能为空");
                }
                if (!tuOrder.StandardType.HasValue)
                {
                    throw new Exception("入住标准类型不能为空");
                }
                if (!tuOrder.Days.HasValue)
                {
                    throw new Exception("入住天数不能为空");
                }
                if (tuOrder.RoomTypeCode == null)
                {
                    throw new Exception("入住房型代码不能为空");
                }
                // Same letters-and-digits rule as GetEffective, but the failure is thrown with the
                // room number prefixed.
                Regex r = new Regex("^[A-Za-z0-9]+$");
                bool resultArord = r.IsMatch(tuOrder.CredNo);
                if (!resultArord)
                {
                    throw new Exception(tuOrder.RoomNo + "号房身份证号码必须是数字或字母");
                }
                // The caller's OrderType is set aside and cleared, so a walk-in order is saved
                // with a null OrderType. The stored value is put back after saving.
                String orderType = tuOrder.OrderType;
                tuOrder.OrderType = null;
                if (tuReserve != null)
                {
                    // For order type "6", a reservation whose arrival date was yesterday has its
                    // check-in time set to 23:59:59 of that date. Example: a reservation for the
                    // 9th checked in on the 10th is saved with check-in 9th 23:59:59. An arrival
                    // on any other date keeps the given time.
                    if (tuReserve.OrderType == "6")
                    {
                        if (DateTime.Now.AddDays(-1).Date == tuReserve.InTime.Value.Date)
                        {
                            tuOrder.CheckInTime = tuReserve.InTime.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                        }
                    }
                    // The reservation's channel, order type and credit limits are copied onto the
                    // order. orderType is updated too, so after the save the caller's order
                    // carries the reservation's type rather than its own.
                    tuOrder.ThirdOrderNo = tuReserve.ThirdOrderNo;
                    tuOrder.OrderSource = tuReserve.OrderSource;
                    tuOrder.OrderType = tuReserve.OrderType;
                    tuOrder.CreditLimit = tuReserve.CreditLimit;
                    tuOrder.RoomCreditLimit = tuReserve.RoomCreditLimit;
                    tuOrder.Gift_flash_limit = tuReserve.Gift_flash_limit;
                    tuOrder.Receptionist = tuReserve.Receptionist;
                    orderType = tuOrder.OrderType;
                }
                else
                {
                    // Without a reservation the check-in time is always now, replacing the value
                    // that passed validation.
                    tuOrder.CheckInTime = DateTime.Now;
                }
                BusinessFacade.UOrderBusiness.SaveUOrder(tuOrder, u_qlycode, tuOrder.Hotelcode);
                tuOrder.OrderType = orderType;//一散订单状态   
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("操作订单失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 操作团队主单订单关系记录表
        /// </summary>
        /// <param name="mainrela">关系表实体</param>
        /// <param name="u_qlycode">日志码</param>
        /// <returns></returns>
        public string OperationRelaMain(TUOrderRela mainrela, string u_qlycode)
        {
            try
            {
                // Looks for the group's main relation row, which uses the group code as both
                // RelaCode and OrderNo with MainMark "1". A row is created only if none exists, so
                // repeated calls for the same group are harmless.
                List<TUOrderRela> orderrela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { Hotelcode = mainrela.Hotelcode, RelaCode = mainrela.RelaCode, OrderNo = mainrela.RelaCode, MainMark = "1" });
                if (orderrela.Count <= 0)
                {
                    TUOrderRela order_rela = new TUOrderRela();
                    order_rela.RelaCode = mainrela.RelaCode;
                    order_rela.GroupMark = "2";
                    order_rela.OrderNo = mainrela.RelaCode;
                    order_rela.InvoicState = "1";
                    order_rela.InState = "3";
                    order_rela.CreateTime = DateTime.Now;
                    order_rela.Hotelcode = mainrela.Hotelcode;
                    order_rela.MainMark = "1";
                    bool relatab = BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(order_rela, u_qlycode, mainrela.Hotelcode);
                    if (!relatab)
                    {
                        throw new Exception("添加团队主单关系记录失败");
                    }
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                // An inner save failure is caught here as well, so its message appears after the
                // same prefix a second time.
                throw new Exception("添加团队主单关系记录失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 获取房间状态
        /// </summary>
        /// <param name="checkin"></param>
        /// <returns></returns>
        public string GetRoomStates(TUCheckIn checkin)
        {
            try
            {
                // Checks the room against the order's hotel, and any blocking condition is thrown
                // as "roomNo|" plus a message constant. The returned string is empty on every
                // normal return, including when no room is found.
                string roomnos = string.Empty;
                List<TRRoom> rooms = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = checkin.TrRoom.RoomCode, HotelCode = checkin.TuOrder.Hotelcode });
                if (rooms.Count > 0)
                {
                    // The state checks are else-if branches, so a room in state OC, OD or OO is
                    // reported by state and its lock flag is not examined.
                    if (rooms[0].RoomStateCode.Equals(Constants.OC) || rooms[0].RoomStateCode.Equals(Constants.OD))
                    {
                        roomnos = roomnos + rooms[0].RoomNo + "|";
                        throw new Exception(roomnos + Constants.RZTSOCOD);//入住提示脏房或维修房
                    }
                    else if (rooms[0].RoomStateCode.Equals(Constants.OO))
                    {
                        roomnos = roomnos + rooms[0].RoomNo + "|";
                        throw new Exception(roomnos + Constants.OOTIP);//入住提示脏房或维修房
                    }
                    else if (rooms[0].LockRoom == 1 && rooms[0].LockRoom != null)
                    {
                        roomnos = roomnos + rooms[0].RoomNo + "|";
                        throw new Exception(roomnos + Constants.OSTIP);
                    }
                    else
                    {
                        var pricecode = string.Empty;
                        // Standard type 1 or null needs no price check. Type 2 needs an hourly
                        // price for the Standard code and the room's type, and type 3 needs a
                        // special-plan price. Any other type value passes without a check.
                        if (checkin.TuOrder.StandardType == 1 || checkin.TuOrder.StandardType == null)
                        {
                        }
                        else if (checkin.TuOrder.StandardType == 2)
                        {
                            var c = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice()
                            {
                                ZCode = checkin.TuOrder.Standard,
                                RoomCode = rooms[0].RoomTypeCode,
                                HotelCode = checkin.TuOrder.Hotelcode
                            });
                            if (c.Count <= 0)
                            {
                                pricecode = pricecode + rooms[0].RoomNo + "|";
                            }
                        }
                        else if (checkin.TuOrder.StandardType == 3)
                        {
                            var c = BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice()
                            {
                                PlanCode = checkin.TuOrder.Standard,
                                RoomCode = rooms[0].RoomTypeCode,
                                HotelCode = checkin.TuOrder.Hotelcode
                            });
                            if (c.Count <= 0)
                            {
                                pricecode = pricecode + rooms[0].RoomNo + "|";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(pricecode))
                        {
                            // pricecode is only used as a flag here. Once it is non-empty the
                            // generic price message is thrown, and the room number collected in it
                            // is not shown.
                            throw new Exception("当前入住标准未设置对应房型的价格，请到后台设置");
                        }
                    }
                }
                return roomnos;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 方法预检
        /// </summary>
        /// <param name="checkin"></param>
        /// <returns></returns>
        public string GetRoomStates2(TUCheckIn checkin,string hotelCode)
        {
            // Runs the same checks as GetRoomStates without throwing. Problems are appended to
            // SUCCESS, so a locked room returns SUCCESS followed by "roomNo|" and OSTIP. Callers
            // must test the result for exact equality with Constants.SUCCESS rather than a prefix.
            string result = Constants.SUCCESS;
            try
            {
                List<TRRoom> rooms = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = checkin.TrRoom.RoomCode, HotelCode = hotelCode });
                if (rooms.Count > 0)
                {
                    TRRoom room = rooms.First();
                    if (room.RoomStateCode.Equals(Constants.OC) || rooms[0].RoomStateCode.Equals(Constants.OD))
                    {
                        result = result + room.RoomNo + "|";
                        result += Constants.RZTSOCOD;//入住提示脏房或维修房
                    }
                    else if (room.RoomStateCode.Equals(Constants.OO))
                    {
                        result = result + room.RoomNo + "|";
                        result += Constants.OOTIP;//入住提示脏房或维修房
                    }
                    // Unlike GetRoomStates this is a separate if, so one room can report both a
                    // state message and the lock message in the same result.
                    if (room.LockRoom == 1 && room.LockRoom != null)
                    {
                        result = result + room.RoomNo + "|";
                        result += Constants.OSTIP;
                    }

                    var pricecode = string.Empty;
                    if (checkin.TuOrder.StandardType == 1 || checkin.TuOrder.StandardType == null)
                    {
                    }
                    else if (checkin.TuOrder.StandardType == 2)
                    {
                        var c = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice()
                        {
                            ZCode = checkin.TuOrder.Standard,
                            RoomCode = room.RoomTypeCode,
                            HotelCode = hotelCode
                        });
                        if (c.Count <= 0)
                        {
                            pricecode = pricecode + room + "|";
                        }
                    }
                    else if (checkin.TuOrder.StandardType == 3)
                    {
                        var c = BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice()
                        {
                            PlanCode = checkin.TuOrder.Standard,
                            RoomCode = room.RoomTypeCode,
                            HotelCode = hotelCode
                        });
                        if (c.Count <= 0)
                        {
                            pricecode = pricecode + room.RoomNo + "|";
                        }
                    }
                    // A missing price replaces the whole result, dropping any state or lock text
                    // appended above.
                    if (!string.IsNullOrWhiteSpace(pricecode))
                    {
                        result = "当前入住标准未设置对应房型的价格，请到后台设置";
                    }
                }
            }
            catch (Exception ex)
            {
                // Lookup failures also come back as the result text instead of an exception.
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 设置房间状态
        /// </summary>
        /// <param name="checkin">订单信息</param>
        /// <param name="newroomstatecode"></param>
        /// <returns></returns>
        public string SetRoomSates(TUCheckIn checkin,out string newroomstatecode)
        {
            // newroomstatecode starts empty, so it is defined even when the method throws.
            newroomstatecode = string.Empty;
            try
            {
                string roomnos = string.Empty;
                var rrServer = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                TRRoom room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = checkin.TrRoom.RoomCode, HotelCode = checkin.TuOrder.Hotelcode }).FirstOrDefault();
                // Vacant-state rooms move to the matching occupied state. From VC, the fetched
                // room is set to OC and passed to MakeCleanRoom with "System" as the operator.
                // From VD, OD is written through UpdateRRoom_code with a new entity. Any other
                // state is left alone and an empty string is returned.
                if (room.RoomStateCode == Constants.VC)
                {
                    room.RoomStateCode = Constants.OC;
                    roomnos = rrServer.MakeCleanRoom(room, "System");
                }
                else if (room.RoomStateCode == Constants.VD)
                {
                    roomnos = rrServer.UpdateRRoom_code(new TRRoom() { RoomCode = checkin.TrRoom.RoomCode, RoomStateCode = Constants.OD, HotelCode = checkin.TuOrder.Hotelcode });
                }
                // The value is read from the fetched entity, which only the VC branch modifies in
                // memory.
                newroomstatecode = room.RoomStateCode;
                return roomnos;
            }
            catch (Exception ex)
            {
                throw new Exception("更新房间状态失败:"+ex.Message);
            }

        }

        /// <summary>
        /// 预订转入住
        /// </summary>
        /// <param name="type">入住类型</param>
        /// <param name="checkin">入住实体</param>
        /// <param name="classno">班次</param>
        /// <param name="creater">操作员</param>
        /// <returns></returns>
        public string ReserveVationToDespoint(CheckIntype type, TUReserve tuReserve, TUCheckIn checkin, string classno, string creater)
        {
            try
            {
                // Three account queries on the reservation's order number. aclist holds rows whose
                // type is like YW-JS-TK, which are used below as refunds against individual
                // payments. acClist holds rows like YW-JS-DJ, the reservation deposits.
                var aclist = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = tuReserve.Hotelcode, No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-TK" });

                var acClist = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = tuReserve.Hotelcode, No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-DJ" });

                // Member-card deposit rows must match both the exact type YW-JS-SK-HYK and this
                // exact detail text. Other rows of that type, including the transfer rows written
                // below with their own detail text, are not counted.
                var cghyk = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = tuReserve.Hotelcode, No = tuReserve.OrderNo,BusinessType="YW-JS-SK-HYK",BusinessDetail= "金天鹅微信直连预订金" });

                // Splits the deposits by exact type. The negative transfer-out rows that this
                // method writes on the reservation carry the same types, so they are included and
                // net each total down on later calls.
                var acClistXJ = acClist.Where(o => o.BusinessType == "YW-JS-DJ-XJ").ToList();
                var acClistYHK = acClist.Where(o => o.BusinessType == "YW-JS-DJ-YHK").ToList();
                var acClistYSQ = acClist.Where(o => o.BusinessType == "YW-JS-DJ-YSQ").ToList();
                var acClistAliPay = acClist.Where(o => o.BusinessType == "YW-JS-DJ-AliPay").ToList();
                var acClistWXinPay = acClist.Where(o => o.BusinessType == "YW-JS-DJ-WXinPay").ToList();

                decimal cashAmount = 0;
                decimal bankAmount = 0;
                decimal ysqAmount = 0;
                decimal totalAmount = 0;
                decimal aliAmount = 0;
                decimal wxinAmount = 0;
                decimal hykAmount = 0;
                // Null Money counts as 0. Example: cash rows of 500 and an earlier transfer-out of
                // -500 sum to 0, so a second room checked in from the same reservation does not
                // move that cash again.
                acClistXJ.ForEach(x => cashAmount += x.Money ?? 0);
                acClistYHK.ForEach(x => bankAmount += x.Money ?? 0);
                acClistYSQ.ForEach(x => ysqAmount += x.Money ?? 0);
                acClistAliPay.ForEach(x => aliAmount += x.Money ?? 0);
                acClistWXinPay.ForEach(x => wxinAmount += x.Money ?? 0);
                cghyk.ForEach(x => hykAmount += x.Money ?? 0);

                totalAmount = cashAmount + bankAmount + ysqAmount + aliAmount + wxinAmount + hykAmount;
                log.Error(("会员卡收款条数"+ cghyk.Count()));
                log.Error("会员卡收款金额"+ hykAmount+ "酒店代码"+tuReserve.Hotelcode+"订单号"+tuReserve.OrderNo);

                // A non-positive total skips every transfer. Each payment kind is then handled on
                // its own, in a fixed order: cash, bank card, member card, pre-authorization,
                // mobile pay, then the last kind.
                if (totalAmount > 0)
                {
                    #region 现金订金转押金
                    if (cashAmount > 0)
                    {

                        // Each transfer is a pair of rows. The subject row credits the new stay's
                        // order as a guarantee deposit, and the return row debits the reservation
                        // by the same amount. Math.Round(x, 2) rounds half to even, so 10.125
                        // becomes 10.12 on both rows and the pair still balances.
                        var SubjectCursh = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = checkin.TuOrder.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-YJ-XJ",
                            BusinessDetail = "现金订金转入现金押金",
                            Money = Math.Round(cashAmount, 2), // 钱
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-XJ",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        // The room number is looked up again for every row, and
                        // FirstOrDefault().RoomNo throws if the room code is not found in the
                        // reservation's hotel, aborting the whole transfer.
                        var ReturnCash = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = tuReserve.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-DJ-XJ",
                            BusinessDetail = "现金订金转出现金押金",
                            Money = 0 - Math.Round(cashAmount, 2),
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-XJ",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        // For a group main reservation both rows drop the room, and the subject
                        // row is booked to the reservation's own number. The money then stays on
                        // the group account instead of a room order.
                        if (CheckIntype.团单主单预订.Equals(type))
                        {
                            SubjectCursh.RoomCode = null;
                            SubjectCursh.RoomNo =null;
                            SubjectCursh.No = tuReserve.OrderNo; //账户编号
                            ReturnCash.RoomNo = null;
                            ReturnCash.RoomCode = null;
                        }
                        // The credit is saved before the debit. Both calls are outside any
                        // transaction shown here, so a failure on the second save leaves the first
                        // row in place.
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectCursh);
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnCash);

                        // Each transfer also writes a reservation log entry with the amount and a
                        // label. SaveReserveLog's own failures throw and abort the remaining
                        // transfers.
                        SaveReserveLog(tuReserve, cashAmount.ToString(), "现金预订金转押金");

                    }
                    #endregion
                    #region 银行卡订金转押金
                    if (bankAmount > 0)
                    {

                        var SubjectBank = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = checkin.TuOrder.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-YJ-YHK",
                            BusinessDetail = "银行卡订金转入银行卡押金",
                            Money = Math.Round(bankAmount, 2), // 钱
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-YHK",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        var ReturnBank = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = tuReserve.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-DJ-YHK",
                            BusinessDetail = "银行卡订金转出银行卡押金",
                            Money = 0 - Math.Round(bankAmount, 2),
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-YHK",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        if (CheckIntype.团单主单预订.Equals(type))
                        {
                            SubjectBank.RoomCode = null;
                            SubjectBank.RoomNo =null;
                            SubjectBank.No = tuReserve.OrderNo; //账户编号
                            ReturnBank.RoomNo =null;
                            ReturnBank.RoomCode = null;
                        }
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectBank);
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnBank);
                        SaveReserveLog(tuReserve, bankAmount.ToString(), "银行卡预订金转押金");
                    }
                    #endregion
                    #region 会员卡订金转押金
                    // Unlike the other kinds, both member-card rows keep the type YW-JS-SK-HYK and
                    // differ only in sign and detail text.
                    if (hykAmount > 0)
                    {

                        var SubjectHyk = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = checkin.TuOrder.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-SK-HYK",
                            BusinessDetail = "会员订金收款转入会员卡押金收款",
                            Money =Math.Round(hykAmount, 2), // 钱
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-HYK",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        var ReturnHyk = new THAccounts()
                        {
                            HotelCode = tuReserve.Hotelcode,
                            No = tuReserve.OrderNo,
                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                            BusinessType = "YW-JS-SK-HYK",
                            BusinessDetail = "会员订金收款转出会员卡押金收款",
                            Money = 0 - Math.Round(hykAmount, 2),
                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                            Num = 1,
                            ClassNo = classno,
                            Creater = creater,
                            PaymentMethod = "ZFFS-HYK",
                            RoomCode = checkin.TrRoom.RoomCode
                        };
                        if (CheckIntype.团单主单预订.Equals(type))
                        {
                            SubjectHyk.RoomCode = null;
                            SubjectHyk.RoomNo = null;
                            SubjectHyk.No = tuReserve.OrderNo; //账户编号
                            ReturnHyk.RoomNo = null;
                            ReturnHyk.RoomCode = null;
                        }
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectHyk);
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnHyk);
                        SaveReserveLog(tuReserve, hykAmount.ToString(), "会员卡预订金转会员卡押金");
                    }
                    #endregion
                    #region 预授权订金转入
                    if (ysqAmount > 0)
                    {
                        // Pre-authorization money from order sources "4", "2" and "3" goes to a
                        // receivables account. Each source gets its own detail labels in the
                        // switch below, and any other source takes the voucher or guarantee path
                        // in the else branch.
                        if (tuReserve.OrderSource == "4" || tuReserve.OrderSource == "2" || tuReserve.OrderSource == "3")
                        {
                            _ysq = ysqAmount;
                            var name = string.Empty;
                            var name2 = string.Empty;
                            var name3 = string.Empty;
                            var name4 = string.Empty;
                            switch (tuReserve.OrderSource)
                            {
                                case "4":
                                    name = "去哪儿直连预订金转入去哪儿直连挂账";
                                    name3 = "去哪儿直连预订金转出去哪儿直连挂账";
                                    name2 = "去哪儿直连挂账";
                                    name4 = "去哪儿直连挂账";
                                    break;
                                case "2":
                                    name = "携程直连预订金转入携程直连挂账";
                                    name3 = "携程直连预订金转出携程直连挂账";
                                    name2 = "携程直连挂账";
                                    name4 = "携程直连挂账";
                                    break;
                                case "3":
                                    name = "艺龙直连预订金转入艺龙直连挂账";
                                    name3 = "艺龙直连预订金转出艺龙直连挂账";
                                    name2 = "艺龙直连挂账";
                                    name4 = "艺龙直连挂账";
                                    break;

                            }
                            // Order type "7" posts nothing for these sources, and the amount is
                            // only remembered in _ysq.
                            if (tuReserve.OrderType!="7")
                            {
                                // The media record supplies the receivable account code used on
                                // both the subject row and the unit-account row. The lookup
                                // depends on source, order type and hotel.
                                var medi = MELREVIO.Server.Service.Common.OTA.Instance.GetMedi(tuReserve.OrderSource, tuReserve.OrderType, tuReserve.Hotelcode);
                                var SubjectYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = checkin.TuOrder.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = Constants.YYXM3,
                                    BusinessDetail = name,
                                    Money = Math.Round(ysqAmount, 2), // 钱
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = Constants.ZFFS4,
                                    RoomCode = checkin.TrRoom.RoomCode,
                                    CustomAccNo=medi.MediCode
                                 
                                };
                                // A unit-account entry is kept alongside the subject row so the
                                // receivable shows up per account code, with IsSettle 0 and the
                                // same rounded amount.
                                var SubjectYsq1 = new THUnitAccount()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    CustomAcc = medi.MediCode,
                                    CustomType = 3,//类型1前台2：部门3：挂账
                                    BusinessType = Constants.YYXM3,
                                    BusinessDetail = name2,
                                    OrderNo = checkin.TuOrder.OrderNo,
                                    Time = DateTime.Now,
                                    Money = Math.Round(ysqAmount, 2), // 钱
                                    Creater = creater,
                                    ClassNo = classno,
                                    IsSettle = 0,
                                    Remark= name4
                                };
                                var ReturnYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-YSQ",
                                    BusinessDetail = name3,
                                    Money = 0 - Math.Round(ysqAmount, 2),
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-YSQ",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                if (CheckIntype.团单主单预订.Equals(type))
                                {
                                    SubjectYsq.RoomCode = null;
                                    SubjectYsq.RoomNo = null;
                                    SubjectYsq.No = tuReserve.OrderNo; //账户编号
                                    ReturnYsq.RoomNo = null;
                                    ReturnYsq.RoomCode = null;
                                }
                                // Here the reservation debit is saved first. The subject row is
                                // saved through SaveHAccounts_id because its new id is needed
                                // next.
                                BusinessFacade.HAccountsBusiness.SaveHAccounts( ReturnYsq);
                                long id = BusinessFacade.HAccountsBusiness.SaveHAccounts_id(SubjectYsq);
                                // Third stores the subject account row's id, linking the
                                // unit-account entry back to the posting it mirrors.
                                SubjectYsq1.Third = id.ToString();
                                BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(SubjectYsq1);

                                SaveReserveLog(tuReserve, ysqAmount.ToString(), "预授权转押金");
                            }
                      
                        }
                        else
                        {
                            // Reloads the reservation to get its stored Gift_flash_limit, which
                            // takes precedence over the value passed in. A null limit becomes 0.
                            var yt = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve()
                            {
                                Hotelcode = tuReserve.Hotelcode,
                                OrderNo = tuReserve.OrderNo
                            });
                            if (yt.Count > 0)
                            {
                                tuReserve.Gift_flash_limit = yt.First().Gift_flash_limit;
                            }
                            tuReserve.Gift_flash_limit = string.IsNullOrEmpty(tuReserve.Gift_flash_limit.ToString()) ? 0 : tuReserve.Gift_flash_limit;
                            // Type "9", or types "1" and "7" with a non-zero limit, turn the
                            // pre-authorization into a voucher payment. Everything else becomes a
                            // pre-authorization guarantee. Example: type "1" with limit 50 takes
                            // the voucher rows, and type "1" with limit 0 takes the guarantee
                            // rows.
                            if ((tuReserve.OrderType == "9" || (tuReserve.OrderType == "1" && (tuReserve.Gift_flash_limit != 0 || tuReserve.Gift_flash_limit == null)) || (tuReserve.OrderType == "7" && (tuReserve.Gift_flash_limit != 0 || tuReserve.Gift_flash_limit == null))))
                            {
                                var SubjectYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = checkin.TuOrder.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJJ",
                                    BusinessDetail = "微网立减房价转入代金券",
                                    Money = Math.Round(ysqAmount, 2), // 钱
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-DJQ",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                var ReturnYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-YSQ",
                                    BusinessDetail = "直连立减金额转出代金券",
                                    Money = 0 - Math.Round(ysqAmount, 2),
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-YSQ",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                // In this voucher branch only the subject row's number changes for
                                // a group main reservation. Both rows keep the room fields.
                                if (CheckIntype.团单主单预订.Equals(type))
                                {
                                    SubjectYsq.No = tuReserve.OrderNo; //账户编号
                                }
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectYsq);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnYsq);
                                SaveReserveLog(tuReserve, ysqAmount.ToString(), "预授权转押金");
                            }
                            else
                            {
                                // The guarantee rows keep the pre-authorization payment method on
                                // both sides, so only the business type moves from the DJ to the
                                // YJ category.
                                var SubjectYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = checkin.TuOrder.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-YJ-YSQ",
                                    BusinessDetail = "预授权订金转入预授权押金",
                                    Money = Math.Round(ysqAmount, 2), // 钱
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-YSQ",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                var ReturnYsq = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-YSQ",
                                    BusinessDetail = "预授权订金转出预授权押金",
                                    Money = 0 - Math.Round(ysqAmount, 2),
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-YSQ",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                if (CheckIntype.团单主单预订.Equals(type))
                                {
                                    SubjectYsq.RoomCode = null;
                                    SubjectYsq.RoomNo = null;
                                    SubjectYsq.No = tuReserve.OrderNo; //账户编号
                                    ReturnYsq.RoomNo = null;
                                    ReturnYsq.RoomCode = null;
                                }
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectYsq);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnYsq);
                                SaveReserveLog(tuReserve, ysqAmount.ToString(), "预授权转押金");
                            }
                    
                        }
                    }
                    #endregion
                    #region 微信支付金额转入
                    // Net of its refunds, so a deposit already moved for an earlier room is not moved again.
                    if (wxinAmount - aclist.Where(x => "YW-JS-TK-WeChatPay".Equals(x.BusinessType)).Sum(x => x.Money ?? 0) > 0)
                    {
                        // Each mobile-pay payment is moved separately, net of refunds linked to it
                        // through RichId. Example: payments 300 and 200 with a refund of 100
                        // linked to the first pass the gate at 500 - 100 = 400, and 200 is then
                        // moved for each payment.
                        foreach (THAccounts wxinitem in acClistWXinPay)
                        {
                            // Only refund rows whose RichId equals this payment's Id are summed. A
                            // refund not linked to any payment still lowers the gate above but not
                            // any single payment's rest.
                            var wintk = aclist.Where(x => { return "YW-JS-TK-WeChatPay".Equals(x.BusinessType) ? wxinitem.Id.Equals(x.RichId) : false; }).ToList().Select(y => { return y.Money; }).Sum();
                            decimal? wxinRest = (wxinitem.Money) - wintk;
                            // Earlier transfer-out rows are also in this list with negative Money,
                            // so their rest is negative and they are skipped rather than moved
                            // again.
                            if (wxinRest > 0)
                            {
                                var SubjectWxin = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = checkin.TuOrder.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-YJ-WXinPay",
                                    BusinessDetail = "微信订金转入微信押金,原订金:"+ wxinitem.Money+ ",已退:"+wintk,
                                    Money = Math.Round(wxinRest.Value, 2), // 钱
                                    CustomAccNo= wxinitem.CustomAccNo,
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-WXinPay",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                var ReturnWxin = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-WXinPay",
                                    BusinessDetail = "微信订金转出微信押金,原订金:" + wxinitem.Money + ",已退:" + wintk,
                                    Money = 0 - Math.Round(wxinRest.Value, 2),
                                    CustomAccNo = wxinitem.CustomAccNo,
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-WXinPay",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                if (CheckIntype.团单主单预订.Equals(type))
                                {
                                    SubjectWxin.RoomCode = null;
                                    SubjectWxin.RoomNo = null;
                                    SubjectWxin.No = tuReserve.OrderNo; //账户编号
                                    ReturnWxin.RoomNo = null;
                                    ReturnWxin.RoomCode = null;
                                }
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectWxin);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnWxin);
                                // The log records the payment's original amount, not the
                                // refund-adjusted rest posted in the rows above.
                                SaveReserveLog(tuReserve, wxinitem.Money.ToString(), "微信预订金转押金");
                            }
                        }
                    }
                    #endregion
                    #region 支付宝支付金额转入
                    // Follows the same per-payment, refund-netted pattern as the mobile-pay block
                    // above, using the AliPay refund and deposit types.
                    if (aliAmount - aclist.Where(x => "YW-JS-TK-AliPay".Equals(x.BusinessType)).Sum(x => x.Money ?? 0) > 0)
                    {
                        foreach (THAccounts aliitem in acClistAliPay)
                        {
                            var alitk = aclist.Where(x => { return "YW-JS-TK-AliPay".Equals(x.BusinessType) ? aliitem.Id.Equals(x.RichId) : false; }).ToList().Select(y => { return y.Money; }).Sum();
                            decimal? aliRest = (aliitem.Money) - alitk;
                            if (aliRest > 0)
                            {
                                var SubjectAli = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = checkin.TuOrder.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-YJ-AliPay",
                                    BusinessDetail = "支付宝订金转入支付宝押金,原订金:" + aliitem.Money + ",已退:" + alitk,
                                    Money = Math.Round(aliRest.Value, 2), // 钱
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    CustomAccNo = aliitem.CustomAccNo,
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-AliPay",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                var ReturnAli = new THAccounts()
                                {
                                    HotelCode = tuReserve.Hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-AliPay",
                                    BusinessDetail = "支付宝订金转出支付宝押金,原订金:" + aliitem.Money + ",已退:" + alitk,
                                    Money = 0 - Math.Round(aliRest.Value, 2),
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    CustomAccNo = aliitem.CustomAccNo,
                                    Num = 1,
                                    ClassNo = classno,
                                    Creater = creater,
                                    PaymentMethod = "ZFFS-AliPay",
                                    RoomCode = checkin.TrRoom.RoomCode
                                };
                                if (CheckIntype.团单主单预订.Equals(type))
                                {
                                    SubjectAli.RoomCode = null;
                                    SubjectAli.RoomNo = null;
                                    SubjectAli.No = tuReserve.OrderNo; //账户编号
                                    ReturnAli.RoomNo = null;
                                    ReturnAli.RoomCode = null;
                                }

                                BusinessFacade.HAccountsBusiness.SaveHAccounts(SubjectAli);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnAli);

                                SaveReserveLog(tuReserve, aliitem.Money.ToString(), "支付宝预订金转押金");
                            }
                        }
                    }
                    #endregion

                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("预订金转入住的时候出错:" + ex.Message, ex);
            }
        }



        /// <summary>
        /// Turns a pre-authorization guarantee already on the reservation into a voucher payment,
        /// but only for order type "8". The amounts are not rounded, unlike
        /// ReserveVationToDespoint.
        /// </summary>
        internal string preauthorTovoucher(CheckIntype checkInType, TUReserve tuReserve, TUCheckIn checkin, string _classno, string _creater)
        {
            try
            {
                var ysas = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = tuReserve.Hotelcode, No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-YJ-YSQ" });
                decimal ysqAmount = 0;
                ysas.ForEach(x => ysqAmount += x.Money ?? 0);
                // The debit row also has type YW-JS-YJ-YSQ and is saved on the reservation's
                // number. The sum therefore nets to zero after one run, and a repeated call posts
                // nothing.
                if (ysqAmount > 0 && tuReserve.OrderType == "8")
                {
                    var SubjectYsq = new THAccounts()
                    {
                        HotelCode = tuReserve.Hotelcode,
                        No = checkin.TuOrder.OrderNo,
                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                        BusinessType = Constants.YYXM2,
                        BusinessDetail = "积分换房预授权转入代金券",
                        Money = ysqAmount, // 钱
                        Num = 1,
                        ClassNo = _classno,
                        Creater = _creater,
                        PaymentMethod = "ZFFS-DJQ",
                        RoomCode = checkin.TrRoom.RoomCode
                    };
                    var ReturnYsq = new THAccounts()
                    {
                        HotelCode = tuReserve.Hotelcode,
                        No = tuReserve.OrderNo,
                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = tuReserve.Hotelcode, RoomCode = checkin.TrRoom.RoomCode }).FirstOrDefault().RoomNo,
                        BusinessType = "YW-JS-YJ-YSQ",
                        BusinessDetail = "积分换房预授权转出代金券",
                        Money = 0 - ysqAmount,
                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                        Num = 1,
                        ClassNo = _classno,
                        Creater = _creater,
                        PaymentMethod = "ZFFS-YSQ",
                        RoomCode = checkin.TrRoom.RoomCode
                    };
                    // The debit is saved before the voucher credit, and the id returned by
                    // SaveHAccounts_id is not used.
                    BusinessFacade.HAccountsBusiness.SaveHAccounts(ReturnYsq);
                    BusinessFacade.HAccountsBusiness.SaveHAccounts_id(SubjectYsq);
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("预订金转入住的时候出错:" + ex.Message);
            }
        }

        /// <summary>
        /// 修改排房状态
        /// </summary>
        /// <param name="checkin">入住实体</param>
        /// <param name="reserveRoomList">排房实体</param>
        /// <param name="u_qlycode">日志码</param>
        /// <returns></returns>
        public string UpdateReserveRoom(TUCheckIn checkin, List<TUReserveRoom> reserveRoomList, string u_qlycode)
        {
            try
            {
                // reserveRoomList[0] is read for logging before any check, so an empty list throws
                // and is reported through the 更新预订排房信息失败 wrapper.
                log.Error("预订入住更新排房状态：房间代码:" + checkin.TrRoom.RoomCode + ",排房订单号:" + reserveRoomList[0].OrderNo + "更新前状态:" + reserveRoomList[0].State);
                // Only entries for this stay's order are considered, and only the first of them is
                // updated, even if the order has several rooms in the list.
                List<TUReserveRoom> urooms = reserveRoomList.Where(x => x.OrderNo == checkin.TuOrder.OrderNo).ToList();
                if (urooms.Any())
                {
                    var reserveRooms = BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { RoomCode = urooms[0].RoomCode, OrderNo = urooms[0].OrderNo, Hotelcode = urooms[0].Hotelcode });
                    if (reserveRooms.Count > 0)
                    {
                        // The stored row keyed by room code, order and hotel is set to state "2".
                        // If no stored row exists, nothing is updated and the method still returns
                        // SUCCESS.
                        bool isupdate = BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom { RoomCode = urooms[0].RoomCode, OrderNo = urooms[0].OrderNo, Hotelcode = urooms[0].Hotelcode, State = "2" }, u_qlycode, urooms[0].Hotelcode);
                        if (!isupdate)
                        {
                            // Thrown without a message, so the caller sees the prefix followed by
                            // the default Exception text.
                            throw new Exception();
                        }
                    }
                }
                log.Error("预订入住更新排房状态：房间代码:" + checkin.TrRoom.RoomCode + ",排房订单号:" + reserveRoomList[0].OrderNo);
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("更新预订排房信息失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 接口客控调用
        /// </summary>
        /// <param name="checkin">入住订单</param>
        /// <returns></returns>
        public string OperationPrecess(TUCheckIn checkin, string hotelname)
        {
            try
            {
                // Sends the stay to the hotel's room-control system. Unlike the other
                // outside-system calls, failures here are thrown with the 客控操作失败 prefix rather
                // than only logged.
                GuestSystem obj = Utils.getApiGuestSystem(new GuestSystem() { HotelCode = checkin.TuOrder.Hotelcode });
                // Formatting to seconds and parsing back drops the fractional seconds, so the
                // times sent carry whole seconds. The due check-out time replaces now when the
                // order has one.
                DateTime date = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                if (checkin.TuOrder.DueCheckOutTime.HasValue)
                {
                    date = DateTime.Parse(checkin.TuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                // The room's lock parameter, not its room number, is sent as roomno. First()
                // throws if the room code is not found in the order's hotel.
                string paramv = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom
                {
                    RoomCode = checkin.TrRoom.RoomCode,
                    HotelCode = checkin.TuOrder.Hotelcode
                }).First().LockParameterv;
                AddressBook ab = new AddressBook
                {
                    roomid = checkin.TrRoom.Id,
                    roomno = paramv,
                    certno = checkin.TuGest.CertNo,
                    depdate = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                    guestname = checkin.TuGest.Name,
                    arrdate = date,
                    mobile = checkin.TuGest.Mobile,
                    state = checkin.TrRoom.RoomStateCode,
                    sex = checkin.TuGest.Sex.ToString(),
                    HotelCode = checkin.TuOrder.Hotelcode,
                    HotelName = hotelname,
                    Checkindate = checkin.TuOrder.CheckInTime,
                    Checkoutdate = checkin.TuOrder.DueCheckOutTime

                };
                Passengercontrol pc = new Passengercontrol();
                // When the configured system type's name equals that enum member's name, the state
                // sent is "OpenRoom" instead of the room's state code.
                if (obj.TypeName == GuestTypeSystemEnum.绿点客控.ToString())
                {
                    ab.state = "OpenRoom";
                }
                pc.ExePassegeControlNew(ab, obj);
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("客控操作失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 第三方操作
        /// </summary>
        /// <param name="tuoders">更新订单</param>
        /// <param name="tureserver">预订信息实体</param>
        /// <param name="guest">宾客(信用住需要)</param>
        /// <returns></returns>
        public CheckInResponse OptraterThird(List<TUOrder> tuoders, TUReserve tureserver, TUGuest guest)
        {
            // Reports the outcome of channel check-ins in one response. A credit-stay failure or a
            // source-4 failure only sets the flags. Sources "2" and "3" throw on failure, so their
            // failure text reaches the caller in an exception rather than in the response.
            CheckInResponse response = new CheckInResponse();
            try
            {
                ICheckInService cks = SpringContextHolder<ICheckInService>.GetObject("UserService");
                //信用住线上入住
                if (tuoders[0].OrderType == "6")
                {
                    TUReserve tre = new TUReserve();
                    if (tureserver != null)
                    {
                        tre = tureserver;
                    }
                    // A missing reservation is replaced by an empty TUReserve rather than null.
                    string result = cks.HandleCreditCheckIn(tuoders[0], tre, guest);
                    string yr = result;
                    // Results longer than two characters are split on ':' and the first part is
                    // compared with SUCCESS. Example: "AB:detail" is compared as "AB", while a
                    // two-character result is compared whole.
                    if (yr.Length > 2)
                    {
                        string[] ars = result.Split(':');
                        yr = ars[0].ToString();
                        
                    }
                    if (Constants.SUCCESS.Equals(yr))
                    {
                        response.ThirdIsSuceess = true;//信用住入住成功
                        response.ThirdRemark = result;
                        if (result.Length > 2)
                        {
                            // The remark keeps everything after the first three characters, so
                            // "AB:detail" gives "detail". This assumes a two-character code
                            // followed by ':'.
                            response.ThirdRemark = result.Substring(3, result.Length - 3);
                        }
                        response.ThridResult = "信用住入住成功";
                    }
                    else
                    {
                        response.ThirdIsSuceess = false;//信用住入住失败
                        response.ThridResult = "信用住入住失败";
                    }

                }
                // The channel check runs after the credit-stay branch and overwrites its response
                // fields when the reservation's source is "4", "2" or "3".
                if (tureserver != null)
                {
                    //去哪儿线上入住
                    if (tureserver.OrderSource == "4")
                    {
                        string result = cks.QunarCheckIn(tuoders, tureserver, guest);
                        if (Constants.SUCCESS.Equals(result))
                        {
                            response.ThirdIsSuceess = true;//去哪儿入住成功
                            response.ThirdRemark = "去哪儿入住成功";
                            response.ThridResult = "去哪儿入住成功";
                        }
                        else
                        {
                            response.ThirdIsSuceess = false;//去哪儿入住失败
                            response.ThridResult = "去哪儿入住失败";
                        }
                    }
                    //携程与艺龙线上入住
                    else if (tureserver.OrderSource == "2" || tureserver.OrderSource == "3")
                    {
                        string sault = tureserver.OrderSource == "3" ? "艺龙" : "携程";
                        //携程闪住
                        if (tureserver.OrderType == "7")
                        {
                            // Order type "7" uses the flash check-in call with "2". Every other
                            // type goes through the auditing call with "14" and Handled. Both
                            // count as success only when the result is exactly "Success".
                            string result = cks.ZhongHuiOrderFlashCheckin(tuoders, tureserver, null, "2");
                            if (result == "Success")
                            {
                                response.ThirdIsSuceess = true;//携程闪住入住成功
                                response.ThirdRemark = "携程闪住入住成功";
                                response.ThridResult = "携程闪住入住成功";
                            }
                            else
                            {
                                response.ThirdIsSuceess = false;
                                response.ThridResult = "携程闪住入住失败";
                                // The flags set just before this are lost, because the exception
                                // replaces the response.
                                throw new Exception(result);
                            }
                        }
                        //非闪住
                        else
                        {
                            string result = cks.ZhongHuiOrderAuditing(tuoders, tureserver, null, "14", NewModel.ZhongHui.Orderstatus.Handled);
                            if (result == "Success")
                            {
                                response.ThirdIsSuceess = true;
                                response.ThirdRemark = sault + "入住成功";
                                response.ThridResult = sault + "入住成功";
                            }
                            else
                            {
                                response.ThirdIsSuceess = false;
                                response.ThridResult = sault + "入住失败";
                                throw new Exception(result);
                            }
                        }

                    }
                }
                return response;
            }
            catch (Exception ex)
            {
                // The prefix is joined to the inner message with no separator.
                throw new Exception("第三方入住失败"+ex.Message);
            }
        }

        /// <summary>
        /// 发放早餐券
        /// </summary>
        /// <param name="checkin">订单</param>
        /// <param name="firstorder">生产订单</param>
        /// <param name="creater">操作员</param>
        /// <returns></returns>
        public string OperaBreakfast(TUCheckIn checkin, TUOrder firstorder, string creater, string shiftno,TUBreakfastVoucher tuBreakFast = null)
        {
            try
            {
                // Vouchers are issued only when the order's Breakfast text parses as an integer
                // above 0. Convert.ToInt32 throws on non-numeric text, which aborts the method
                // with 发放早餐券失败.
                if (!string.IsNullOrEmpty(checkin.TuOrder.Breakfast) && Convert.ToInt32(checkin.TuOrder.Breakfast) > 0)
                {
                    // One voucher per night of firstorder.Days. A null Days makes the comparison
                    // false, so no voucher is issued.
                    for (int i = 0; i < firstorder.Days; i++)
                    {
                        TUBreakfastVoucher tubreakfast = new TUBreakfastVoucher();
                        tubreakfast.ShifNo = shiftno;
                        string standardname = string.Empty;
                        // The three standard lookups repeat on every iteration, although they
                        // depend only on firstorder.
                        var bstandlist = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { HotelCode = firstorder.Hotelcode, StandardCode = firstorder.Standard }).Any();
                        var tuspeciallist = BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { HotelCode = firstorder.Hotelcode, PlanCode = firstorder.Standard });
                        var hourlist = BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { HotelCode = firstorder.Hotelcode, ZCode = firstorder.Standard });
                        // Vouchers count back from the due check-out date. Example: Days 3 and due
                        // check-out on the 12th give vouchers valid on the 12th, 11th and 10th. A
                        // missing DueCheckOutTime throws here.
                        tubreakfast.Valid_date = checkin.TuOrder.DueCheckOutTime.Value.Date.AddDays(-i); //对于钟点房'标准'对应的是钟点房的名称
                        // When several tables know the code, the later lookup wins: general
                        // standard, then special plan, then hourly room. An hourly match also
                        // makes the voucher valid from now.
                        if (bstandlist)
                        {
                            standardname = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { HotelCode = firstorder.Hotelcode, StandardCode = firstorder.Standard }).First().StandardName;
                        }
                        if (tuspeciallist.Count > 0)
                        {
                            standardname = tuspeciallist.First().Planname;
                        }
                        if (hourlist.Count > 0)
                        {
                            standardname = hourlist.First().ZName;
                            tubreakfast.Valid_date = DateTime.Now;
                        }
                        tubreakfast.HotelCode = checkin.TuOrder.Hotelcode;
                        tubreakfast.StandardName = standardname;
                        tubreakfast.BreakfastNo = BusinessFacade.SerialNoBusiness.GetSerialNo("ZCQ");
                        tubreakfast.State = "发放";
                        // Num is the number of breakfasts per voucher, parsed again from the same
                        // Breakfast text.
                        tubreakfast.Num = string.IsNullOrEmpty(checkin.TuOrder.Breakfast) ? 0 : Convert.ToInt32(checkin.TuOrder.Breakfast);
                        tubreakfast.OrderNo = checkin.TuOrder.OrderNo;
                        tubreakfast.Remark = checkin.TuOrder.Remark;
                        tubreakfast.RoomNo = checkin.TrRoom.RoomNo;
                        tubreakfast.CreateTime = checkin.TuOrder.CheckInTime;
                        tubreakfast.Creater = creater;
                        // A template voucher with a Type supplies type and price. Without a
                        // template, or with a template whose Type is null, the voucher gets type 1
                        // and price 0.
                        if (tuBreakFast != null)
                        {
                            if (tuBreakFast.Type != null)
                            {
                                tubreakfast.Type = tuBreakFast.Type;
                                tubreakfast.Price = tuBreakFast.Price;
                            }
                            else
                            {
                                tubreakfast.Type = 1;
                                tubreakfast.Price = 0;
                            }
                        }
                        else
                        {
                            tubreakfast.Type = 1;
                            tubreakfast.Price = 0;
                        }
                        tubreakfast.RoomPrice = firstorder.Price; //房间价格
                        // A failed save aborts the loop. Vouchers already saved for earlier nights
                        // remain.
                        bool isp = BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(tubreakfast);
                        if (!isp)
                        {
                            throw new Exception("发放早餐券失败");
                        }

                    }
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                throw new Exception("发放早餐券失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 第三方登记软件
        /// </summary>
        /// <param name="checkin"></param>
        /// <param name="hotelname"></param>
        public void OperaRegisterRoom(TUCheckIn checkin, string hotelname)
        {
            try
            { 
                // Sends the stay to the registration pad for the order's hotel. The check-in time
                // is formatted to seconds, and a missing time becomes 0001-01-01 00:00:00.
                Registerbypad register = new Registerbypad();
                register.ExeRegister(new CheckInfo
                {
                    sn = checkin.TrRoom.RoomNo,
                    checkType = true,
                    customerName = checkin.TuGest.Name,
                    type = checkin.TrRoom.RoomTypeCode,
                    floor = checkin.TrRoom.Floor,
                    hotelName = hotelname,
                    idCard = checkin.TuGest.CertNo,
                    price = Convert.ToSingle(checkin.TuOrder.Price),
                    phone = checkin.TuGest.Mobile,
                    checkTime = checkin.TuOrder.CheckInTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss")
                }, checkin.TuOrder.Hotelcode);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so a registration problem never stops the check-in.
                log.Error("第三方房入住登记失败:" + ex.Message);
            }
        }

        public void OperaTvSystemRoom(TUCheckIn checkin, TUTeam team)
        {
            try
            {
                // Opens the room in the TV system with the guest's details. Failures are only
                // logged.
                TvSystem tvSys = new TvSystem();
                NewModel.TvSystemApi.CommByOpenRoom obj = new NewModel.TvSystemApi.CommByOpenRoom
                {
                    freeRoom = "1",
                };
                // The room counts as free ("0") when the price is null or zero, and as paid ("1")
                // otherwise.
                if(checkin.TuOrder.Price == null)
                {
                    obj.freeRoom = "0";
                }
                if(checkin.TuOrder.Price != null && checkin.TuOrder.Price == 0)
                {
                    obj.freeRoom = "0";
                }
                obj.roomId = checkin.TrRoom.RoomNo;
                obj.userName = checkin.TuGest.Name;
                obj.userSex = checkin.TuGest.Sex.ToString();
                if(team != null)
                {
                    obj.teamName = team.Name;
                }
                obj.openRoomTime = checkin.TuOrder.CheckInTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss");
                obj.days = checkin.TuOrder.Days.ToString();
                // A missing birthday is sent as 0001-01-01 00:00:00. Sex is sent as 男 only for 1,
                // and any other value, including null, is sent as 女.
                tvSys.openRoom(obj, checkin.TuOrder.Hotelcode, new NewModel.PingLianKeJi.GuestList
                {
                    Birthday = checkin.TuGest.Birthday.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss"),
                    Mobile = checkin.TuGest.Mobile,
                    Name = checkin.TuGest.Name,
                    Sex = checkin.TuGest.Sex.GetValueOrDefault() == 1 && checkin.TuGest.Sex != null ? "男" : "女",
                    DoctNumber = checkin.TuGest.CertNo.Substring(11, 6)
                });
            }
            catch (Exception ex)
            {
                log.Error("第三方软件电视系统开房失败:" + ex.Message);
            }
        }



        #region 内部方法
        /// <summary>
        /// Writes one reservation log row recording an amount and a label. The operator comes from
        /// thuser when given, otherwise from the current user, and "system" with the loopback
        /// address is used when neither exists. ReserveVationToDespoint ignores the returned flag.
        /// </summary>
        private bool SaveReserveLog(TUReserve uReserve,string money,string sourcename, THUser thuser = null)
        {
            bool result = false;
            try
            {
                TUCheckInLog cLog = new TUCheckInLog();
                cLog.OrderNo = uReserve.OrderNo;

                THUser puser = new THUser();
                if (thuser != null)
                {
                    puser = thuser;
                }
                else
                {
                    puser = Common.User.GetUser();
                }

                // The reservation's hotel code is used first. The operator's hotel code fills it
                // only when the reservation has none.
                string hotelCode = uReserve.Hotelcode;
                if ((object)puser != null)
                {
                    if (string.IsNullOrWhiteSpace(hotelCode))
                    {
                        hotelCode = puser.HotelCode;
                    }
                    cLog.Creater = puser.Name;
                    cLog.Ip = puser.Ip;
                }
                else
                {
                    cLog.Creater = "system";
                    cLog.Ip = "127.0.0.1";
                }

                cLog.CreateTime = DateTime.Now;
                cLog.Name = uReserve.Name;
                string business_type = string.Empty;
                cLog.HotelCode = hotelCode;
                // The business type comes from the log-type table for the reservation log and
                // reservation accounts entry. Its Chinese name is looked up again for the detail
                // text, which ends with the label, the amount and the current time.
                business_type = MELREVIO.Server.Common.Logtype.GetBusinesstype("预订日志", "预订账务");//预订账务

                cLog.BusinessType = business_type;
                string v = MELREVIO.Server.Common.Logtype.GetBusinesstypeByChinesse(business_type);
                cLog.BusinessDetail = "预订日志" +"（"+(v)+":/"+sourcename+":"+money+"元/操作时间:"+DateTime.Now+")";
                // The top-level category is the first two characters of the business type, so a
                // type shorter than two characters throws and reaches the caller as 预订时保存日志出错.
                cLog.Bigbusinesstype = cLog.BusinessType.Substring(0, 2);
                result =  BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(cLog);
            }
            catch (Exception ex)
            {
                throw new Exception("预订时保存日志出错:" + ex.Message.ToString());
            }
            return result;
        }


        /// <summary>
        /// 手机门锁制卡
        /// </summary>
        /// <param name="checkin">入住实体</param>
        /// <param name="hotelCode">宾馆代码</param>
        public void OperatorLockMakeCard(TUCheckIn checkin, string hotelCode)
        {
            try
            {
                // Issues a mobile key only when the lock system reports the hotel as open.
                // Otherwise the method does nothing.
                LockMobileSystems lockMobile = new LockMobileSystems();
                var result = lockMobile.GetOpen(hotelCode);
                if (result)
                {
                    // The room is looked up by room number rather than room code. A missing room
                    // throws on LockParameterv, and that failure is logged.
                    var room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomNo = checkin.TrRoom.RoomNo, HotelCode = hotelCode }).FirstOrDefault();
                    var sendParameter = new RequestBySend();
                    sendParameter.room = room.LockParameterv;
                    sendParameter.mobile = checkin.TuGest.Mobile;
                    // Times are sent to the minute, and a missing time is sent as 0001-01-01
                    // 00:00.
                    sendParameter.checkintime = checkin.TuOrder.CheckInTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm");
                    sendParameter.checkouttime = checkin.TuOrder.DueCheckOutTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm");
                    lockMobile.MakeCard(sendParameter);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so a lock problem never stops the check-in.
                log.Error("第三方手机门锁制卡失败:" + ex.Message);
            }
        }
        #endregion
    }
}
