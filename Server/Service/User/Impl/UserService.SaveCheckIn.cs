/*
 * Checks guests into rooms for one hotel. It returns a message string when validation fails, and
 * throws once writes have begun. It resolves the hotel and current shift, checks guest identity,
 * room states and prices, then picks a relation code and may save a team. For each check-in entry
 * it saves or updates the guest, occupies the room, sends a passenger-control record, converts
 * reservation deposits and writes the order, relation row, check-in record, reservation state and
 * companions. After the loop it queues a guest check-in message, may add a team main relation row
 * and pushes room notifications. The values hotelcode, shiftNo, relaCode, userId and
 * depositConverted are shared across all entries, and the single tuOrder object is refilled for
 * every room.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BusinessDataAccessFacade;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Plan;
using MELREVIO.Server.Core.Common.Utils;
using System.Xml.Serialization;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Models.Room.Newmodel;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Models.Plan;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.NewModel.Common.J;
using Constants = MELREVIO.Server.Common.Constants;
using Common2 = MELREVIO.Server.Core.Common.Constants;
using Utils = MELREVIO.Server.Common.Utils.Utils;


namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>
        /// checkInType decides the path. Values "1" and "2" validate the top-level guest. Values
        /// "3" and "4" validate the first checkinList entry and save tuTeam. Values "2" and "4"
        /// reuse the reservation's order number and convert its deposits. The result is
        /// Constants.SUCCESS or a validation message. Failures after the first write throw, and
        /// this method does not reverse writes already made. tuReserve must be non-null on every
        /// path, because its hotel code is set at the start and its order fields are copied onto
        /// each order.
        /// </summary>
        public string SaveCheckIn(TUGuest tuGuest, TUOrder tuOrder, List<TRRoom> roomList, string checkInType, TUReserve tuReserve, TUTeam tuTeam, List<THSysConstant> thSysList, List<TUReserveRoom> reserveRoomList, List<TUTogether> tuTogetherList, List<TUCheckIn> checkinList, THUser user,string businesstype)
        {
            // userId keeps "system" unless the order arrives without a hotel code. So for orders
            // that already carry one, every account row and the order's InCreater use "system".
            string hotelcode = null;
            string userId = "system";

            // An order with no hotel code takes both the hotel code and the user id from the
            // current session user.
            if (string.IsNullOrEmpty(tuOrder.Hotelcode))
            {
                hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                userId = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                tuOrder.Hotelcode = hotelcode;
            }

            
            // From here hotelcode always comes from the order, whether the caller set it or the
            // session block above did.
            hotelcode = tuOrder.Hotelcode;
            // First() throws when no hotel matches the code. QlyHotelCode and Name are read once
            // and reused for every room.
            var hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).First();
            var QlyhotelCode = hotel.QlyHotelCode;
            var hotelName = hotel.Name;
            // Only the first shift row with Whether = 0 is used. Its No becomes ClassNo on every
            // account row and InClassNo on every order. An empty list throws here, before any
            // write.
            List<THShift> thshiftList = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelcode, Whether = 0 }, null);
            string shiftNo = thshiftList[0].No;
            #region    判断房间是否可以选择

            tuOrder.Hotelcode = hotelcode;
            tuReserve.Hotelcode = hotelcode;
            // The channel is converted through GetChanelByChiness once. The converted value is
            // copied onto the team further down.
            tuOrder.Channel =GetChanelByChiness(tuOrder.Channel);
            if (tuTeam != null)
            {
                tuTeam.Hotelcode = hotelcode;
            }

            // For types "1" and "2" a missing name or certificate number returns a message, not an
            // exception. Nothing has been written yet.
            if (string.IsNullOrWhiteSpace(tuGuest.Name))
            {
                if (checkInType == "1" || checkInType == "2")
                {
                    return Constants.GUESTNAMENOTNULL;
                }
            }

            if (string.IsNullOrWhiteSpace(tuGuest.CertNo))
            {
                if (checkInType == "1" || checkInType == "2")
                {
                    return Constants.GUESTCERTIDNOTNULL;
                }
            }

            // For team types only checkinList[0] is checked, so later entries may lack a name or
            // certificate number. checkinList must hold at least one entry here.
            if (checkInType == "3" || checkInType == "4")
            {

                if (string.IsNullOrWhiteSpace(checkinList[0].TuGest.Name))
                { 
                    return Constants.GUESTNAMENOTNULL;
                }

                if (string.IsNullOrWhiteSpace(checkinList[0].TuGest.CertNo))
                { 
                    return Constants.GUESTCERTIDNOTNULL;
                }
            }

            // Each string collects room numbers separated by pipes. For example rooms 101 and 102
            // give "101|102|", which is then prefixed to the RZTSOCOD message.
            string roomNoStr = string.Empty;
            string roomPriceStr = string.Empty;
            // Every room in roomList is checked before anything is saved, so a rejected room
            // leaves no partial writes.
            foreach (TRRoom room in roomList)
            {
                room.HotelCode = hotelcode;
                List<TRRoom> roomLi = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = room.RoomCode, HotelCode = hotelcode });

                if (roomLi.Count > 0)
                {
                    // An OC or OD room is collected and the loop goes on. An OO or OS room returns
                    // its tip at once, even when earlier rooms were already collected, so the
                    // order of roomList decides which message is returned.
                    if (roomLi[0].RoomStateCode.Equals(Constants.OC) || roomLi[0].RoomStateCode.Equals(Constants.OD))
                    {
                        roomNoStr = roomNoStr + roomLi[0].RoomNo + "|";
                    }
                    else if (roomLi[0].RoomStateCode.Equals(Constants.OO))
                    {
                        return Constants.OOTIP;
                    }
                    else if (roomLi[0].RoomStateCode.Equals(Constants.OS))
                    {
                        return Constants.OSTIP;
                    }
                }

                // For StandardType 2 the room type must have an RHourRoomPrice row for the order's
                // Standard code. For StandardType 3 it must have an RSpecialRoomPrice row with
                // that code as plan. Rooms without a row are collected. Other types skip the price
                // check.
                if (tuOrder.StandardType == 2 && tuOrder.StandardType != null)
                { 
                    List<TRHourRoomPrice> hourRoomPriceList = BusinessFacade.RHourRoomPriceBusiness.SearchRHourRoomPrice(new TRHourRoomPrice { ZCode = tuOrder.Standard, RoomCode = roomLi[0].RoomTypeCode, HotelCode = hotelcode });
                    if (hourRoomPriceList.Count <= 0)
                    {
                        roomPriceStr = roomPriceStr + roomLi[0].RoomNo + "|";
                    }
                }
                else if (tuOrder.StandardType == 3 && tuOrder.StandardType != null)
                { 
                    List<TRSpecialRoomPrice> speRoomPriceList = BusinessFacade.RSpecialRoomPriceBusiness.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { PlanCode = tuOrder.Standard, RoomCode = roomLi[0].RoomTypeCode, HotelCode = hotelcode });
                    if (speRoomPriceList.Count <= 0)
                    {
                        roomPriceStr = roomPriceStr + roomLi[0].RoomNo + "|";
                    }
                }
            }

            // Occupied rooms are reported before missing prices. Both lists use the same message
            // suffix.
            if (!string.IsNullOrWhiteSpace(roomNoStr))
            {
                return roomNoStr + Constants.RZTSOCOD;
            }

            if (!string.IsNullOrWhiteSpace(roomPriceStr))
            {

                return roomPriceStr + Constants.RZTSOCOD;
            }
            #endregion

            // Every order created in this call shares relaCode, which is what groups them in the
            // relation table. Reserved types reuse the reservation order number, so later
            // check-ins for the same reservation join the same group. Other types draw a fresh
            // DDGX serial.
            string relaCode = string.Empty;

            if (checkInType == "2" || checkInType == "4")
            {
                relaCode = tuReserve.OrderNo;
            }
            else
            {
                relaCode = BusinessFacade.SerialNoBusiness.GetSerialNo(Common2.DDGX);
            }

            // The team is saved once, before the loop, with group flag 1 and state "2". Its hotel
            // code is taken from the session user, replacing the value set at the start.
            if (checkInType == "3" || checkInType == "4")
            {
                tuTeam.InTime = DateTime.Now;
                tuTeam.RelaCode = relaCode;
                tuTeam.IsGroup = 1;
                tuTeam.State = "2";
                tuTeam.MarketType = tuOrder.MarketType;
                tuTeam.Channel = tuOrder.Channel;
                tuTeam.Hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                BusinessFacade.UTeamBusiness.SaveUTeam(tuTeam);
            }

            // custsave is reset for every entry. depositConverted lives across the whole loop, so
            // deposits are converted for at most one room per call.
            bool custsave = false;
            bool depositConverted = false;

            // Each entry brings its own guest (TuGest), room (TrRoom) and order (TuOrder, which
            // supplies price, hand-price flag and dates). The shared tuOrder collects the rest.
            foreach (TUCheckIn item in checkinList)
            {
                item.TrRoom.HotelCode = hotelcode;

                custsave = false;
                #region 保存客户资料

                // The lookup uses only name and certificate number, with no hotel code, so a guest
                // stored under any hotel counts as existing.
                List<TUGuest> guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { Name = item.TuGest.Name, CertNo = item.TuGest.CertNo });
                if (!guest.Any())
                {
                    List<TUGuest> guestLi = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { Name = item.TuGest.Name, CertNo = item.TuGest.CertNo });

                    // A new guest gets an archive number from the UGUEST serial. Mobile, birthday,
                    // address, QQ, need, WeChat, email, hobby and company are copied from the
                    // top-level tuGuest, not from the entry. In a multi-room check-in every new
                    // guest therefore receives the primary guest's contact details.
                    if (string.IsNullOrWhiteSpace(item.TuGest.ArchivesNo))
                    {
                        if (guestLi.Count <= 0)
                        {
                            item.TuGest.ArchivesNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Common2.UGUEST);
                            item.TuGest.CreateTime = DateTime.Now;
                            item.TuGest.Mobile = tuGuest.Mobile;
                            item.TuGest.Birthday = tuGuest.Birthday;
                            item.TuGest.Address = tuGuest.Address;
                            // Without a session user the creator is a fixed label. Otherwise it is
                            // the session user's name.
                            if (Common.User.GetUser() == null)
                            {
                                item.TuGest.Creater = "自助机入住";
                            }
                            else
                            {
                                item.TuGest.Creater = Common.User.GetUser().Name;
                            }
                            item.TuGest.Qq = tuGuest.Qq;
                            item.TuGest.Need = tuGuest.Need;
                            item.TuGest.Weixin = tuGuest.Weixin;
                            item.TuGest.Email = tuGuest.Email;
                            item.TuGest.Hobby = tuGuest.Hobby;
                            item.TuGest.Company = tuGuest.Company;

                            // tuGuest picks up the archive number of the latest guest processed.
                            // That object is later passed to the check-in queue.
                            tuGuest.ArchivesNo = item.TuGest.ArchivesNo;
                            long tuGstId = BusinessFacade.UGuestBusiness.SaveUGuest(item.TuGest);
                            IHotelService hotelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                            // The photo is stored as a blob against table "t_u_guest" and the new
                            // guest id. custsave is then reassigned from the id, so the result of
                            // the guest insert decides success, not the photo save.
                            custsave = hotelService.SaveBlobFile("t_u_guest", tuGstId, "宾客相片", item.TuGest.Photo);
                            custsave = tuGstId.longtobool();
                        }
                        else
                        {

                            custsave = BusinessFacade.UGuestBusiness.UpdateUGuest(tuGuest);
                        }
                    }
                    else
                    {
                        // An entry that already carries an archive number still receives a new
                        // UGUEST serial here. The creator is read from the session user without
                        // the fallback label used above.
                        if (guestLi.Count <= 0)
                        {
                            item.TuGest.ArchivesNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Common2.UGUEST);
                            item.TuGest.CreateTime = DateTime.Now;
                            item.TuGest.Mobile = tuGuest.Mobile;
                            item.TuGest.Address = tuGuest.Address;
                            item.TuGest.Birthday = tuGuest.Birthday;
                            item.TuGest.Creater = Common.User.GetUser().Name;
                            item.TuGest.Qq = tuGuest.Qq;
                            item.TuGest.Need = tuGuest.Need;
                            item.TuGest.Weixin = tuGuest.Weixin;
                            item.TuGest.Email = tuGuest.Email;
                            item.TuGest.Hobby = tuGuest.Hobby;
                            item.TuGest.Company = tuGuest.Company;
                            long tuGstId = BusinessFacade.UGuestBusiness.SaveUGuest(item.TuGest);
                            IHotelService hotelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                            custsave = hotelService.SaveBlobFile("t_u_guest", tuGstId, "宾客相片", item.TuGest.Photo);
                            custsave = tuGstId.longtobool();
                        }
                        else
                        {
                            custsave = BusinessFacade.UGuestBusiness.UpdateUGuest(tuGuest);
                        }
                    }
                    
                }
                else
                {
                    // Existing guest: the stored archive number, id and create time are copied
                    // onto this entry's guest, and that guest is the object written back. The
                    // stored record therefore takes this entry's current details.
                    item.TuGest.ArchivesNo = guest[0].ArchivesNo;
                    // tuGuest again takes the latest archive number, matching the new-guest
                    // branch.
                    tuGuest.ArchivesNo = item.TuGest.ArchivesNo;
                    item.TuGest.Id = guest[0].Id;
                    item.TuGest.CreateTime = guest[0].CreateTime;
                    custsave = BusinessFacade.UGuestBusiness.UpdateUGuest(item.TuGest);
                }

                // A failed guest save throws. Guests, rooms and orders from earlier entries stay
                // written.
                if (!custsave)
                {
                    throw new Exception(Constants.INSERTGUESTF);
                }
                #endregion

                // tuOrder.RoomTypeCode follows the current entry's room. If the room is not found,
                // it keeps the previous entry's value.
                List<TRRoom> roomItemList = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = item.TrRoom.RoomCode, HotelCode = hotelcode});
                if (roomItemList.Count > 0)
                {
                    tuOrder.RoomTypeCode = roomItemList[0].RoomTypeCode;
                }

                IRRoomService roomSvews = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                var ret = "";
                // Both branches move a VC room to OC through MakeCleanRoom and a VD room to OD.
                // Without an id the VD update is keyed by room code and hotel; with an id it is
                // keyed by id alone. Rooms in any other state leave ret empty, so the SUCCESS
                // check below fails and the method throws.
                if (!item.TrRoom.Id.HasValue)
                {
                    var room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomNo = item.TrRoom.RoomNo, HotelCode = hotelcode }).FirstOrDefault();
                    if (room.RoomStateCode == Constants.VC)
                    {
                        room.RoomStateCode = Constants.OC;
                        ret = roomSvews.MakeCleanRoom(room, "System");
                    }
                    else if (room.RoomStateCode == Constants.VD)
                    {
                        ret = roomSvews.UpdateRRoom_code(new TRRoom { RoomCode = item.TrRoom.RoomCode, RoomStateCode = Constants.OD, HotelCode = hotelcode });
                    }
                    // In the VC case the local room was already set to OC. In the VD case it keeps
                    // the state read before the update. Either value is what the passenger-control
                    // record reports.
                    item.TrRoom.RoomStateCode = room.RoomStateCode;
                }
                else
                {
                    var room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomNo = item.TrRoom.RoomNo, HotelCode = hotelcode }).FirstOrDefault();
                    if (room.RoomStateCode == Constants.VC)
                    {
                        room.RoomStateCode = Constants.OC;
                        ret = roomSvews.MakeCleanRoom(room, "System");
                    }
                    else if (room.RoomStateCode == Constants.VD)
                    {
                        ret = roomSvews.UpdateRRoom(new TRRoom { Id = item.TrRoom.Id, RoomStateCode = Constants.OD });
                    }
                    item.TrRoom.RoomStateCode = room.RoomStateCode;
                }

                // Every later step for this entry runs only when the room update reported SUCCESS.
                if (ret.Equals(Constants.SUCCESS))
                {
                    // 获取客户系统名称标准化
                    var guestApi =
                        Utils.getApiGuestSystem(new GuestSystem()
                            {
                                HotelCode = hotelcode
                            });

                    Utils.Isopen();
                    Utils.Processtype();
                    Utils.Ipaddress();
                    #region 保存入住功能
                    //状态改变

                    DateTime arrdatedate = System.DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    if (tuOrder.DueCheckOutTime != null)
                    {
                        arrdatedate = System.DateTime.Parse(tuOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    // The record's roomno is the room's LockParameterv, not its RoomNo. First()
                    // throws if the room can no longer be found.
                    string roomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = item.TrRoom.RoomCode, HotelCode = hotelcode }).First().LockParameterv;
                    // HotelCode, Checkindate and Checkoutdate come from the entry's own order, not
                    // from the shared tuOrder. depdate is the current time.
                    AddressBook AddressBookInfo = new AddressBook
                    {
                        roomid = item.TrRoom.Id,
                        roomno = roomNo,
                        certno = item.TuGest.CertNo,
                        depdate = System.DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                        guestname = item.TuGest.Name,
                        arrdate = arrdatedate,
                        mobile =  item.TuGest.Mobile,
                        state = item.TrRoom.RoomStateCode,
                        sex = item.TuGest.Sex.ToString(),
                        HotelCode = item.TuOrder.Hotelcode,
                        HotelName = hotelName,
                        Checkindate = item.TuOrder.CheckInTime,
                        Checkoutdate = item.TuOrder.DueCheckOutTime
                    };
                    Passengercontrol passenger = new Passengercontrol();
                    // For the Jshd guest system the room state is replaced with "OpenRoom" before
                    // sending.
                    if (guestApi.TypeName == GuestTypeSystemEnum.Jshd.ToString())
                    {
                        AddressBookInfo.state = "OpenRoom";
                    }

                    passenger.ExePassegeControlNew(AddressBookInfo, guestApi);

                    #region 将客人定金转成现金押金


                        // 押金与订金转换
                    if (checkInType == "2" || checkInType == "4")
                    {
                        #region 订金转现金押金

                        // 定金处理

                        List<THAccounts> thAccntList = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessTypeLike = "YW-JS-TK" });

                        // The five deposit kinds are queried by exact business type on the
                        // reservation order number. A null Money counts as 0 in the sums below.
                        List<THAccounts> thAccnt_cash_ls = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessType = "YW-JS-DJ-XJ" });
                        List<THAccounts> thAccnt_bank_ls = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessType = "YW-JS-DJ-YHK" });
                        List<THAccounts> thAccnt_preauth_ls = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessType = "YW-JS-DJ-YSQ" });
                        List<THAccounts> thAccnt_ali_ls = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessType = "YW-JS-DJ-AliPay" });
                        List<THAccounts> thAccnt_wxin_ls = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = tuReserve.OrderNo, BusinessType = "YW-JS-DJ-WXinPay" });
                        decimal cashAmount = 0;
                        decimal bankAmount = 0;
                        decimal ysqAmount = 0;
                        decimal deposit_amt = 0;   //订金金额
                        decimal aliAmount = 0;
                        decimal wxinAmount = 0;
                        //现金
                        thAccnt_cash_ls.ForEach(f =>
                        {
                            cashAmount += f.Money ?? 0;
                        });
                        //银行卡
                        thAccnt_bank_ls.ForEach(f =>
                        {
                            bankAmount += f.Money ?? 0;
                        });
                        //预授权
                        thAccnt_preauth_ls.ForEach(f =>
                        {
                            ysqAmount += f.Money ?? 0;
                        });

                        //支付宝
                        thAccnt_ali_ls.ForEach(f =>
                        {
                            aliAmount += f.Money ?? 0;
                        });
                        //微信支付
                        thAccnt_wxin_ls.ForEach(f =>
                        {
                            wxinAmount += f.Money ?? 0;
                        });


                        // Example: cash 200, bank 0, pre-auth 0, Alipay 0, WeChat 100 gives
                        // deposit_amt = 300. Nothing is converted when the total is zero or
                        // negative, or once it was converted for an earlier room in this call.
                        deposit_amt = cashAmount + bankAmount + ysqAmount + aliAmount + wxinAmount;

                        //当订金大于0
                        if (deposit_amt > 0 && !depositConverted)
                        {
                            // The flag is set before any row is written. Later rooms in this call
                            // skip conversion even if a write below throws part way.
                            depositConverted = true;
                            // Each converted kind writes a pair. A positive row with the YJ
                            // business type goes on reserveRoomList[0].OrderNo, and a negative row
                            // with the DJ type goes on tuReserve.OrderNo. For example cash 200
                            // gives +200 "YW-JS-YJ-XJ" and -200 "YW-JS-DJ-XJ". Each row draws its
                            // own "YJ" serial. Both rows are booked to the first reservation room,
                            // whichever room is being checked in.
                            if (cashAmount > 0)
                            {
                                THAccounts taccnt = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = reserveRoomList[0].OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = "YW-JS-YJ-XJ",
                                        BusinessDetail = "现金订金转入现金押金",
                                        Money = cashAmount,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = "ZFFS-XJ",
                                        RoomCode = reserveRoomList[0].RoomCode,
                                        
                                    };

                                THAccounts taccrev = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = tuReserve.OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = "YW-JS-DJ-XJ",
                                        BusinessDetail = "现金订金转出现金押金",
                                        Money = 0-cashAmount,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = "ZFFS-XJ",
                                        RoomCode = reserveRoomList[0].RoomCode
                                    };

                                BusinessFacade.HAccountsBusiness.SaveHAccounts(taccnt);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(taccrev);
                            }
                            // Bank-card deposits use the same pair of positive and negative rows
                            // as cash, with the YHK types and payment method.
                            if (bankAmount > 0)
                            {
                                THAccounts taccnt = new THAccounts
                                {
                                    HotelCode = hotelcode,
                                    No = reserveRoomList[0].OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-YJ-YHK",
                                    BusinessDetail = "银行卡订金转入银行卡押金",
                                    Money = bankAmount,
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = shiftNo,
                                    Creater = userId,
                                    PaymentMethod = "ZFFS-YHK",
                                    RoomCode = reserveRoomList[0].RoomCode
                                };

                                THAccounts taccrev = new THAccounts
                                {
                                    HotelCode = hotelcode,
                                    No = tuReserve.OrderNo,
                                    RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                    BusinessType = "YW-JS-DJ-YHK",
                                    BusinessDetail = "银行卡订金转出银行卡押金",
                                    Money = 0-bankAmount,
                                    SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                    Num = 1,
                                    ClassNo = shiftNo,
                                    Creater = userId,
                                    PaymentMethod = "ZFFS-YHK",
                                    RoomCode = reserveRoomList[0].RoomCode
                                };
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(taccnt);
                                BusinessFacade.HAccountsBusiness.SaveHAccounts(taccrev);
                            }
                            //微信支付
                            if (wxinAmount > 0)
                            {
                                // WeChat is handled row by row. wxin_front sums earlier rows whose
                                // Remark equals the deposit's JversionSerialNo, with type WXINPAY
                                // and the same merchant number. Only the remainder is moved, and
                                // CustomAccNo is carried over. Example: deposit 300 with 100
                                // matched moves 200. With 300 matched, nothing is written.
                                foreach (var wxinitem in thAccnt_wxin_ls)
                                {
                                    decimal? wxin_front = 0;
                                    // Money is nullable, so a null on a matched row makes
                                    // wxin_front null. wxin_amt is then null, the > 0 test is
                                    // false and that deposit row is skipped.
                                    thAccntList.Where(x =>x.Remark==wxinitem.JversionSerialNo&&x.BusinessType==Constants.WXINPAY&&x.MerchantsNumber==wxinitem.MerchantsNumber).ToList().ForEach(x => { wxin_front += x.Money; });
                                    decimal? wxin_amt = wxinitem.Money - wxin_front;

                                    if (wxin_amt > 0)
                                    {
                                        THAccounts thaccnt = new THAccounts()
                                        {
                                            HotelCode = hotelcode,
                                            No = reserveRoomList[0].OrderNo,
                                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                            BusinessType = "YW-JS-YJ-WXinPay",
                                            BusinessDetail = "微信订金转入微信押金,原订金:" + wxinitem.Money + ",已退:" + wxin_front,
                                            Money = wxin_amt,
                                            CustomAccNo = wxinitem.CustomAccNo,
                                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                            Num = 1,
                                            ClassNo = shiftNo,
                                            Creater = userId,
                                            PaymentMethod = "ZFFS-WXinPay",
                                            RoomCode = reserveRoomList[0].RoomCode
                                        };

                                        THAccounts thAccrev = new THAccounts()
                                        {
                                            HotelCode = hotelcode,
                                            No = tuReserve.OrderNo,
                                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                            BusinessType = "YW-JS-DJ-WXinPay",
                                            BusinessDetail = "微信订金转出微信押金,原订金:" + wxinitem.Money + ",已退:" + wxin_front,
                                            Money = 0 - wxin_amt,
                                            CustomAccNo = wxinitem.CustomAccNo,
                                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                            Num = 1,
                                            ClassNo = shiftNo,
                                            Creater = userId,
                                            PaymentMethod = "ZFFS-WXinPay",
                                            RoomCode = reserveRoomList[0].RoomCode
                                        };
                                        BusinessFacade.HAccountsBusiness.SaveHAccounts(thaccnt);
                                        BusinessFacade.HAccountsBusiness.SaveHAccounts(thAccrev);

                                    }
                                }
                            }
                            //支付宝
                            if (aliAmount > 0)
                            {
                                // Alipay follows the same per-row remainder rule as WeChat,
                                // matching earlier rows of type ZFFS23 by remark and merchant
                                // number.
                                foreach (var aliitem in thAccnt_ali_ls)
                                {
                                    decimal? ali_front = 0;
                                    thAccntList.Where(x => x.Remark == aliitem.JversionSerialNo && x.BusinessType == Constants.ZFFS23 && x.MerchantsNumber ==aliitem.MerchantsNumber).ToList().ForEach(x => { ali_front += x.Money; });
                                    decimal? ali_amt = aliitem.Money - ali_front;

                                    if (ali_amt > 0)
                                    {
                                        THAccounts thaccnt = new THAccounts()
                                        {
                                            HotelCode = hotelcode,
                                            No = reserveRoomList[0].OrderNo,
                                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                            BusinessType = "YW-JS-YJ-AliPay",
                                            BusinessDetail = "支付宝订金转入支付宝押金,原订金:" + aliitem.Money + ",已退:" + ali_front,
                                            Money = ali_amt,
                                            CustomAccNo = aliitem.CustomAccNo,
                                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                            Num = 1,
                                            ClassNo = shiftNo,
                                            Creater = userId,
                                            PaymentMethod = "ZFFS-AliPay",
                                            RoomCode = reserveRoomList[0].RoomCode
                                        };

                                        THAccounts thAccrev = new THAccounts()
                                        {
                                            HotelCode = hotelcode,
                                            No = tuReserve.OrderNo,
                                            RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                            BusinessType = "YW-JS-DJ-AliPay",
                                            BusinessDetail = "支付宝订金转出支付宝押金,原订金:" + aliitem.Money + ",已退:" + ali_front,
                                            Money = 0 - ali_amt,
                                            CustomAccNo = aliitem.CustomAccNo,
                                            SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                            Num = 1,
                                            ClassNo = shiftNo,
                                            Creater = userId,
                                            PaymentMethod = "ZFFS-AliPay",
                                            RoomCode = reserveRoomList[0].RoomCode
                                        };
                                        BusinessFacade.HAccountsBusiness.SaveHAccounts(thaccnt);
                                        BusinessFacade.HAccountsBusiness.SaveHAccounts(thAccrev);

                                    }
                                }
                            }
                            if (ysqAmount > 0)
                            {
                                // For OrderSource "4" the pre-auth amount is booked as a YYXM3
                                // account row without a serial number. A matching unsettled
                                // unit-account row goes on custom account "OTA-QUNAR" with type 3.
                                // The negative YSQ deposit row offsets both. The two account rows
                                // are saved before the unit-account row.
                                if (tuReserve.OrderSource == "4")
                                {
                                    THAccounts taccnt = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = reserveRoomList[0].OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = Constants.YYXM3,
                                        BusinessDetail = "去哪儿直连预订金转入去哪儿直连挂账",
                                        Money = ysqAmount,
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = Constants.ZFFS4,
                                        RoomCode = reserveRoomList[0].RoomCode
                                    };
                                    THUnitAccount unitaccnt = new THUnitAccount
                                    {
                                        HotelCode = hotelcode,
                                        CustomAcc = "OTA-QUNAR",
                                        CustomType = 3,
                                        BusinessType = Constants.YYXM3,
                                        BusinessDetail = "去哪儿直连挂账",
                                        OrderNo = reserveRoomList[0].OrderNo,
                                        Time = DateTime.Now,
                                        Money = ysqAmount,
                                        Creater = userId,
                                        ClassNo = shiftNo,
                                        IsSettle = 0,
                                        Remark = "去哪儿直连挂账",
                                    };

                                    THAccounts taccrev = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = tuReserve.OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = "YW-JS-DJ-YSQ",
                                        BusinessDetail = "去哪儿直连预订金转出去哪儿直连挂账",
                                        Money = 0 - ysqAmount,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = "ZFFS-YSQ",
                                        RoomCode = reserveRoomList[0].RoomCode
                                    };

                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(taccnt);
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(taccrev);
                                    BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(unitaccnt);
                                }
                                else
                                {
                                    // Any other order source gets the same pair pattern as cash,
                                    // using the YSQ types.
                                    THAccounts taccnt = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = reserveRoomList[0].OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = "YW-JS-YJ-YSQ",
                                        BusinessDetail = "预授权订金转入预授权押金",
                                        Money = ysqAmount,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = "ZFFS-YSQ",
                                        RoomCode = reserveRoomList[0].RoomCode
                                    };

                                    THAccounts taccrev = new THAccounts
                                    {
                                        HotelCode = hotelcode,
                                        No = tuReserve.OrderNo,
                                        RoomNo = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = hotelcode, RoomCode = reserveRoomList[0].RoomCode }).FirstOrDefault().RoomNo,
                                        BusinessType = "YW-JS-DJ-YSQ",
                                        BusinessDetail = "预授权订金转出预授权押金",
                                        Money = 0 - ysqAmount,
                                        SerialNo = BusinessFacade.SerialNoBusiness.GetSerialNo("YJ"),
                                        Num = 1,
                                        ClassNo = shiftNo,
                                        Creater = userId,
                                        PaymentMethod = "ZFFS-YSQ",
                                        RoomCode = reserveRoomList[0].RoomCode
                                    };
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(taccnt);
                                    BusinessFacade.HAccountsBusiness.SaveHAccounts(taccrev);
                                }
                            }
                        }
                        #endregion

                        // Breakfast and remark come from the reservation row for this room.
                        // NeedBreakfast is 1 only when the breakfast count is above zero. If no
                        // row matches, the order has no number.
                        tuOrder.OrderNo = null;
                        // If several reservation rows share the room code, the last one wins.
                        foreach (TUReserveRoom item1 in reserveRoomList)
                        {
                            if (item1.RoomCode == item.TrRoom.RoomCode)
                            {
                                tuOrder.OrderNo = item1.OrderNo;
                                tuOrder.Breakfast = item1.BreakFast == null ? null : item1.BreakFast.ToString();
                                tuOrder.NeedBreakfast = item1.BreakFast == null || item1.BreakFast <= 0 ? (short)0 : (short)1;
                                tuOrder.Remark = item1.Remark;
                            }
                        }
                    }
                    else
                    {
                        // Non-reserved types draw a new UDDH order number for every room, so each
                        // room becomes its own order under the shared relaCode.
                        tuOrder.OrderNo = BusinessFacade.SerialNoBusiness.GetSerialNo(Common2.UDDH);
                    }
                        #endregion

                    #endregion

                    bool ordersucc = false;

                    // A reserved check-in whose room is not in reserveRoomList reaches here with
                    // no order number, and stops.
                    if (string.IsNullOrEmpty(tuOrder.OrderNo))
                    {
                        throw new Exception(Constants.GETRESERVEERROR);
                    }
                    // Guest and room fields are refilled for each entry. Fields not set in the
                    // loop keep whatever the caller or the previous entry left on the shared
                    // tuOrder.
                    tuOrder.Hotelcode = hotelcode;
                    tuOrder.Name = item.TuGest.Name;
                    tuOrder.CredNo = item.TuGest.CertNo;
                    tuOrder.Spell = item.TuGest.Spell;
                    tuOrder.RoomNo = item.TrRoom.RoomNo;
                    tuOrder.RoomCode = item.TrRoom.RoomCode;
                    tuOrder.ArchivesNo = item.TuGest.ArchivesNo;
                    // For OrderType "6" with a reservation dated yesterday, the check-in time is
                    // the reservation time plus the current hour and minute. Example: InTime
                    // yesterday 00:00 at 01:30 now gives yesterday 01:30. InTime must then have a
                    // value.
                    if (tuReserve.OrderType == "6")
                    {
                        // 计算是否先住后续
                        if (DateTime.Now.AddDays(-1).Date == tuReserve.InTime.Value.Date)
                        {
                            tuOrder.CheckInTime = tuReserve.InTime.Value.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute);
                        }
                        else
                        {
                            tuOrder.CheckInTime = DateTime.Now;
                        }
                    }
                    else
                    {
                        tuOrder.CheckInTime = DateTime.Now;
                    }
                    // Price and the hand-price flag come from the entry's own order, so rooms in
                    // one call can carry different prices.
                    tuOrder.IsHandPrice = item.TuOrder.IsHandPrice;
                    tuOrder.Price = item.TuOrder.Price;
                    tuOrder.InClassNo = shiftNo;
                    tuOrder.InCreater = userId;
                    tuOrder.OrderSource = tuReserve.OrderSource;
                    tuOrder.OrderType = tuReserve.OrderType;
                    tuOrder.ThirdOrderNo = tuReserve.ThirdOrderNo;
                    tuOrder.CreditLimit = tuReserve.CreditLimit;
                    tuOrder.RoomCreditLimit = tuReserve.RoomCreditLimit;
                    // The order is saved with both the hotel code and its QlyHotelCode.
                    ordersucc = BusinessFacade.UOrderBusiness.SaveUOrder(tuOrder,QlyhotelCode, hotelcode);
                    // When the hotel has a QlyHotelCode and the order source is "4", an XML
                    // up/down record of type Check_In_Out is saved for the reservation. This
                    // happens right after the order save attempt, before ordersucc is checked.
                    if (!string.IsNullOrWhiteSpace(QlyhotelCode) && "4".Equals(tuOrder.OrderSource))
                    {
                       THXmlUpdown xmlUpdown =new THXmlUpdown{Hotelcode = hotelcode,QlyHotelcode =  QlyhotelCode};
                        SaveHXmlUpdown(xmlUpdown, Bussinesstype.BusinessType.Check_In_Out, "3", tuReserve.OrderNo, tuReserve.OrderNo, "8", string.Empty);
                    }
                    if (ordersucc)
                    {
                        #region 添加入住订单资料
                        // The auto-charging job is registered under the new order number. Any
                        // failure is rethrown as a plain Exception carrying only the message.
                        try
                        {
                            IAutoChargingService autoCharginService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                            autoCharginService.CheckInAddJob(tuOrder.OrderNo, tuOrder.Hotelcode);
                        }
                        catch (Exception e)
                        {
                            throw new Exception(e.Message);
                        }

                        #endregion
                        #region 添加订单关系记录
                        TUOrderRela tuRela = new TUOrderRela();
                        tuRela.RelaCode = relaCode;
                        // GroupMark becomes "1" when the call covers two or more rooms and "2" for
                        // team types. Otherwise it stays null, except where type "2" changes it
                        // below.
                        if (roomList.Count >= 2)
                        {
                            tuRela.GroupMark = "1";
                        }
                        if (checkInType == "3" || checkInType == "4")
                        {
                            tuRela.GroupMark = "2";
                        }

                        // Type "2" looks at relations already saved under the reservation's
                        // relaCode, including those saved earlier in this same call. Example with
                        // two rooms: the first room finds none and gets null. The second finds the
                        // first with a null mark, so it takes "1" and the first is updated to "1".
                        if (checkInType == "2")
                        {
                            List<TUOrderRela> rela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, RelaCode = relaCode });
                            if (rela.Count > 0)
                            {
                                if (rela.First().GroupMark == null || rela.First().GroupMark == "1")
                                {
                                    tuRela.GroupMark = "1";
                                    foreach (TUOrderRela item2 in rela)
                                    {
                                        if (item2.GroupMark == null)
                                        {
                                            bool updateRet = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela { Id = item2.Id, GroupMark = "1" }, QlyhotelCode, hotelcode);
                                            
                                            if (!updateRet)
                                            {
                                                throw new Exception("更新订单关系表失败");
                                            }                                            
                                            List<TUOrder> neworderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = item2.OrderNo, Hotelcode = hotelcode });
                                            // Rooms of the regrouped orders are added to the
                                            // session room list, except when the current order's
                                            // Remark is "ZHIZHUJI".
                                            if (neworderList.Count>0&&tuOrder.Remark!="ZHIZHUJI")
                                            {
                                                SessionEx.AddRoomListToSeeion(neworderList.First().RoomCode);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                tuRela.GroupMark = null;
                            }
                        }
                        // InvoicState "1" and InState "3" are fixed for every order relation
                        // written here.
                        tuRela.OrderNo = tuOrder.OrderNo;
                        tuRela.InvoicState = "1";
                        tuRela.InState = "3";
                        tuRela.CreateTime = DateTime.Now;
                        tuRela.Hotelcode = hotelcode;

                        bool relaSucc = false;
                        relaSucc = BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(tuRela, QlyhotelCode, hotelcode);
                        if (relaSucc)
                        {
                            bool checkInfo = false;
                            // The overload taking the order and the entry writes the per-room
                            // check-in record. A false result throws "插入入住日志失败".
                            checkInfo = SaveCheckIn(tuOrder,item, businesstype,string.Empty, user);
                            if (checkInfo)
                            {
                                // For reserved types the reservation room row for this room code
                                // is set to state "2" once the check-in record exists. If no row
                                // matches, nothing is changed.
                                if (checkInType == "2" || checkInType == "4")
                                {
                                    var room = item.TrRoom;
                                    var room1 = reserveRoomList.Where(x => x.RoomCode == room.RoomCode).ToList();
                                    if (room1.Any())
                                    {
                                        //修改预订信息
                                        IList<Hashtable> reserveRoomLi = BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { RoomCode = room1[0].RoomCode, OrderNo = room1[0].OrderNo, Hotelcode = room1[0].Hotelcode });
                                        if (reserveRoomLi.Count > 0)
                                        {
                                            bool upReserveRoom = BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom { RoomCode = room1[0].RoomCode, OrderNo = room1[0].OrderNo, Hotelcode = room1[0].Hotelcode, State = "2" }, QlyhotelCode, hotelcode);
                                            if (!upReserveRoom)
                                            {
                                                throw new Exception(Constants.UPDATERESERVEERROR);
                                            }
                                        }
                                    }
                                }

                                // Companions are matched to this entry by room code and given its
                                // order number. One is saved only when no record with the same
                                // name, ID number and hotel exists. Existing companions are not
                                // updated with the new order number.
                                if (tuTogetherList != null && tuTogetherList.Count > 0)
                                {
                                    foreach (TUTogether item3 in tuTogetherList)
                                    {
                                        if (item3.RoomCode == item.TrRoom.RoomCode)
                                        {
                                            item3.CheckInNo = tuOrder.OrderNo;
                                            item3.HotelCode = hotelcode;
                                            List<TUTogether> tuTogetherli = BusinessFacade.UTogetherBusiness.SearchUTogether(new TUTogether
                                            {
                                                Name = item3.Name,
                                                IdNumber = item3.IdNumber,
                                                HotelCode = item3.HotelCode
                                            });
                                            if (!tuTogetherli.Any())
                                            {
                                                bool tuTgtSucc = BusinessFacade.UTogetherBusiness.SaveUTogether(item3);
                                                if (!tuTgtSucc)
                                                {
                                                    throw new Exception("同来宾客资料保存失败");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("插入入住日志失败");
                            }
                        }
                        else
                        {
                            throw new Exception("插入订单关系表失败");
                        }
                        #endregion
                    }
                    else
                    {
                        throw new Exception("插入订单失败");
                    }
                }
                else
                {
                    throw new Exception("更新房态失败");
                }
            }
            // After the loop tuOrder still holds the last entry's details. Only RoomCode is reset
            // to the first room of roomList before the check-in message is queued with tuGuest. An
            // empty roomList queues nothing.
            if (roomList.Count > 0)
            {
                tuOrder.RoomCode = roomList[0].RoomCode;
                ICreateQueueServcie CreateQueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                CreateQueue.CreateGuestCheckInQueue(tuOrder, tuGuest);
            }

            // Team types get one main relation row whose OrderNo equals relaCode and MainMark is
            // "1". The search avoids adding a second one when a later check-in reuses the same
            // relation code.
            if (checkInType == "3" || checkInType == "4")
            {
                List<TUOrderRela> tuMain = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, RelaCode = relaCode, OrderNo = relaCode, MainMark = "1" });
                if (tuMain.Count <= 0)
                {
                    TUOrderRela tuRela = new TUOrderRela();
                    tuRela.RelaCode = relaCode;
                    tuRela.GroupMark = "2";
                    tuRela.OrderNo = relaCode;
                    tuRela.InvoicState = "1";
                    tuRela.InState = "3";
                    tuRela.CreateTime = DateTime.Now;
                    tuRela.Hotelcode = hotelcode;
                    tuRela.MainMark = "1";
                    bool relaSucc = false;
                    relaSucc = BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(tuRela, QlyhotelCode, hotelcode);
                    if (!relaSucc)
                    {
                        throw new Exception("添加团队主单关系记录失败");
                    }
                }
            }

            // The constant service is resolved under the name "HotelService". HouseTx decides
            // whether notifications are pushed.
            ISysConstantService hotelServices = SpringContextHolder<ISysConstantService>.GetObject("HotelService");
            // 开启网络推送
            bool bl = hotelServices.HouseTx();
            if (bl)
            {
                // One WEB notification is pushed per room in roomList, sent under userId. That may
                // be "system", as set at the start.
                foreach (TRRoom item in roomList)
                {
                    ChannelManager.Instance.PushNotificationMsg(item.RoomNo + "号房间已入住", global::MsgPush.Contract.Enums.MsgType.HOUSE, new List<global::MsgPush.Contract.Enums.Module> { global::MsgPush.Contract.Enums.Module.WEB }, userId, hotelcode, "无动作");
                }
            }

            // SUCCESS comes back only after every entry is processed. Validation failures return
            // other strings, so callers have to compare the result with Constants.SUCCESS.
            return Constants.SUCCESS;
        }






    }
}
