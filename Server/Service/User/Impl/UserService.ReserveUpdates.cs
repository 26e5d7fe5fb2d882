/*
 * Creates, updates, cancels, restores and deletes hotel reservations (TUReserve) and their room
 * rows (TUReserveRoom) through the business facade, and records each change in the reservation
 * log. For hotels that have a QlyHotelCode it also queues outbound sync records through
 * SaveHXmlUpdown. New reservations take a batch number from the hotel's YDPCH serial row, which is
 * reset at the start of each day and incremented after each save. Room codes whose stay covers
 * today are pushed to the session, and SMS queue items are created for saves and cancellations.
 * After a cancel or restore, sync records are written on a background thread under a shared static
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.Business.UserProxy;
using MELREVIO.Server.Business.UserProxy.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Contract.BusinessContract;
using MELREVIO.Server.Core.TraceLog;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Contract.Contracts;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Service.User.Contract;
using Constants = MELREVIO.Server.Common.Constants;

using log4net;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>
        /// Returns ERROR2 and deletes nothing when any row matches uReserve, after forcing its
        /// hotel code to the current user's. Otherwise it may queue a sync record and then deletes,
        /// returning SUCCESS or ERROR0. Callers see any failure only as a plain Exception carrying
        /// the original message.
        /// </summary>
        public string DeleteUReserve(TUReserve uReserve)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uReserve.Hotelcode = hotelCode;
                // The search uses every field set on uReserve as a filter, so a match depends on
                // what the caller filled in, not just the order number.
                List<TUReserve> reservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(uReserve);
                if (reservelist.Count > 0)
                {
                    SaveReserveLog(uReserve, null);
                    return Constants.ERROR2;
                }
                // First() throws when the hotel code has no hotel row; the catch below turns that
                // into a plain Exception.
                string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                if (string.IsNullOrEmpty(qlyhotelcode) == false)
                {
                    if (uReserve.OrderSource != null)
                    {
                        // A cancel record is queued only when OrderSource and OrderType are both
                        // "6"; any other non-null source queues nothing.
                        if (uReserve.OrderSource.Equals("6") && "6".Equals(uReserve.OrderType))//携程订单
                        {
                            SaveHXmlUpdown(new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode }, BusinessType.XCordercancel, "3", string.Empty, uReserve.OrderNo, uReserve.ThirdOrderNo, string.Empty);
                        }
                    }
                    else
                    {
                        foreach (var pvbitem in reservelist)
                        {
                            THXmlUpdown tHXmlUpdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                            SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "2", pvbitem.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }
                }
                // The delete runs whether or not the hotel is set up for sync, and after any sync
                // record has been queued.
                bool status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.DeleteUReserve(uReserve);
                if (status)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Chooses between update and insert, returns ERROR2 or ERROR0 on refusal or failure, and
        /// queues sync records only when the hotel has a QlyHotelCode. The caller's hotel code wins
        /// over the current user's when it is not blank.
        /// </summary>
        public string UpdateorAddUReserve(TUReserve obj)
        {
            try
            {
                string hotelCode = obj.Hotelcode;
                if (string.IsNullOrWhiteSpace(hotelCode))
                {
                    hotelCode = Common.User.GetUser().HotelCode;
                    obj.Hotelcode = hotelCode;
                }
                bool status = false;
                TUReserve reserveold = new TUReserve();
                List<TUReserve> oldreservelist = null;
                // With an Id, a row found by that Id is updated directly. If none is found, the
                // whole object is used as a filter, and any match returns ERROR2 before updating.
                if (obj.Id != null)//修改
                {
                    oldreservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Id = obj.Id });
                    if (oldreservelist != null && oldreservelist.Count > 0)
                    {
                        status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(obj);
                    }
                    else
                    {
                        oldreservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(obj);
                        if (oldreservelist.Count > 0) return Constants.ERROR2;//不能修改  
                        status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(obj);
                    }
                }
                else//新增
                {
                    // Without an Id, a reservation whose OrderNo already exists is updated instead
                    // of inserted. That path leaves oldreservelist non-null, but obj.Id stays
                    // null, so no sync record is queued later.
                    oldreservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = obj.OrderNo });//根据预订单号加载
                    if (oldreservelist.Count > 0 && oldreservelist != null)
                    {
                        status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(obj);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(obj.OrderSource)) obj.OrderSource = "0";//为来源字段为空时，设置默认来源
                        // Cleared so the sync step below takes the insert branch.
                        oldreservelist = null;
                        THSerial ths = new THSerial() { SerialCode = Core.Common.Constants.YDPCH, Id = null, HotelCode = hotelCode };//通过流水号获取封装

                        THSerial tHSerial = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.SearchSerial(ths).FirstOrDefault();
                        string aa = tHSerial.SerialFactor.ToString();
                        // The serial factor is read as a digit string. Characters 0-7 are compared
                        // with today's yyyyMMdd, and characters 6-10 become the batch number, so
                        // the factor needs at least 11 digits. For example, 12345678042 gives
                        // prefix 12345678 and batch 78042.
                        string bb = aa.Substring(6, 5);
                        DateTime now = DateTime.Now;
                        string nows = now.ToString("yyyyMMdd");
                        string sns = aa.Substring(0, 8);
                        if (nows == sns)
                        {
                            obj.BatchNo = bb;
                        }
                        else
                        {
                            // On the first insert of a new day, the factor is reset to today's
                            // stamp plus "001" and saved. With stamp 12345678, that is
                            // 12345678001, giving BatchNo 78001.
                            tHSerial.SerialFactor = Convert.ToInt64(nows + "001");
                            BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.UpdateSerial(tHSerial);
                            obj.BatchNo = tHSerial.SerialFactor.ToString().Substring(6, 5);
                        }
                        status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SaveUReserve(obj);//写入
                        // The factor is bumped after the save. The next insert the same day gets
                        // the next batch number, for example 78002 after 78001.
                        tHSerial.SerialFactor = tHSerial.SerialFactor == null ? default(long?) : tHSerial.SerialFactor + 1;
                        BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.UpdateSerial(tHSerial);
                    }
                }
                if (status == true)
                {
                    //新增或状态非已取消时：保存log
                    if (!obj.State.Equals("3"))
                    {
                        SaveReserveLog(obj, null);
                    }
                    string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                    if (string.IsNullOrEmpty(qlyhotelcode) == false)
                    {
                        THXmlUpdown tHXmlUpdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                        // Non-null means an update path ran; null means a fresh insert.
                        if (oldreservelist != null)
                        {
                            if (obj.Id != null)//修改
                            {
                                if (obj.OrderSource != null && obj.OrderSource.Equals("6"))//携程订单
                                {
                                    // Source "6" edits send XCordermod with state "1" when the
                                    // reservation state is "0", and "4" for every other state.
                                    string state = obj.State.Equals("0") ? "1" : "4";
                                    SaveHXmlUpdown(tHXmlUpdown, BusinessType.XCordermod, "3", "", obj.ThirdOrderNo, state, "");
                                }
                                else//同步同方,美团，去哪儿
                                {
                                    // Sources "2" and "3" deliberately queue nothing on edit.
                                    if (obj.OrderSource != null && (obj.OrderSource.Equals("2") || obj.OrderSource.Equals("3"))) { }
                                    else
                                    {
                                        // The loop exits after the first element, so only the
                                        // first matched row is queued.
                                        foreach (var pvbitem in oldreservelist)
                                        {
                                            SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "3", pvbitem.Id.ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (obj.Id != null)//取消恢复
                            {
                                // Reached only after an insert. It queues a record only if obj.Id
                                // is non-null after SaveUReserve, re-reading the row so the record
                                // reflects the stored state.
                                oldreservelist = SearchUReserve(new TUReserve() { Id = obj.Id });//更新后的订单状态
                                foreach (var pvbitem in oldreservelist)
                                {
                                    SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "1", pvbitem.Id.ToString());
                                    break;
                                }
                            }
                        }
                    }
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Saves the reservation, then its room rows, refreshes session room codes and queues sync
        /// and SMS work. uReserveRoomAddorUpdate and uReserveRoomDelete must not be null. Room
        /// changes are applied even when the reservation save fails and ERROR0 is returned.
        /// </summary>
        public string UpdateorAddUReserve_new(TUReserve obj, List<TUReserveRoom> uReserveRoomAddorUpdate, List<TUReserveRoom> uReserveRoomDelete)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                if (string.IsNullOrWhiteSpace(obj.Hotelcode))
                {
                    obj.Hotelcode = hotelCode;
                }
                else
                {
                    // A non-blank hotel code on obj overrides the current user's.
                    hotelCode = obj.Hotelcode;
                }

                bool status = false;
                TUReserve reserveold = new TUReserve();
                List<TUReserve> oldreservelist = null;
                List<string> roomCodeList = new List<string>();
                if (obj.Id != null)//修改
                {

                    // Unlike UpdateorAddUReserve, a missing Id leaves status false with no
                    // fallback, but the room edits below still run.
                    oldreservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Id = obj.Id });
                    if (oldreservelist != null && oldreservelist.Count > 0)
                    {
                        status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(obj);
                    }

                    // Rooms already under this order are collected so their codes are refreshed in
                    // the session too, even if they are not edited.
                    IList<TUReserveRoom> tmpReserveRoomList = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom
                    {
                        MainOrderNo = obj.OrderNo
                    });
                    foreach (TUReserveRoom tmpReserveRoom in tmpReserveRoomList)
                    {
                        roomCodeList.Add(tmpReserveRoom.RoomCode);
                    }
                }
                else//新增
                {
                    if (string.IsNullOrEmpty(obj.OrderSource)) obj.OrderSource = "0";//为来源字段为空时，设置默认来源
                    // This lookup only decides the sync branch later. The insert below always
                    // happens, even when rows with this OrderNo exist.
                    oldreservelist = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = obj.OrderNo });//根据预订单号加载
                    THSerial ths = new THSerial() { SerialCode = Core.Common.Constants.YDPCH, Id = null, HotelCode = hotelCode };//通过流水号获取封装
                    THSerial tHSerial = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.SearchSerial(ths).FirstOrDefault();
                    // The batch number is taken the same way as in UpdateorAddUReserve: a daily
                    // reset to stamp plus "001", then the factor is incremented after the save.
                    string aa = tHSerial.SerialFactor.ToString();
                    string bb = aa.Substring(6, 5);
                    DateTime now = DateTime.Now;
                    string nows = now.ToString("yyyyMMdd");
                    string sns = aa.Substring(0, 8);
                    if (nows == sns)
                    {
                        obj.BatchNo = bb;
                    }
                    else
                    {
                        tHSerial.SerialFactor = Convert.ToInt64(nows + "001");
                        BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.UpdateSerial(tHSerial);
                        obj.BatchNo = tHSerial.SerialFactor.ToString().Substring(6, 5);
                    }
                    status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SaveUReserve(obj);//写入
                    tHSerial.SerialFactor = tHSerial.SerialFactor == null ? (long?)null : tHSerial.SerialFactor + 1;
                    BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.UpdateSerial(tHSerial);
                }

                List<string> roomList = new List<string>();
                foreach (TUReserveRoom reserveroom in uReserveRoomAddorUpdate)
                {
                    // Only rooms in state "0" or with no state are saved; rooms in any other state
                    // in the list are skipped entirely.
                    if (reserveroom.State == "0" || reserveroom.State == null)
                    {
                        if (reserveroom.Id == null)
                        {
                            // New rooms get their own OrderNo from the YDPF serial, and every
                            // saved room is tied to the reservation through MainOrderNo.
                            reserveroom.OrderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("YDPF");
                        }
                        reserveroom.MainOrderNo = obj.OrderNo;
                        UpdateorAddUReserveRoom(reserveroom);
                        // InTime and OutTime must have values, or .Value throws. A room code is
                        // collected only when today falls within the stay, inclusive at both ends.
                        if (obj.InTime.Value.Date <= DateTime.Now.Date && obj.OutTime.Value.Date >= DateTime.Now.Date && !string.IsNullOrEmpty(reserveroom.RoomCode))
                        {
                            roomList.Add(reserveroom.RoomCode);
                        }
                    }
                }




                if (uReserveRoomDelete.Count > 0)//如果存在删除列表人员
                {
                    foreach (TUReserveRoom urItem in uReserveRoomDelete)
                    {
                        // The room code is captured before the row is deleted, so the session
                        // still learns about the freed room.
                        if (obj.InTime.Value.Date <= DateTime.Now.Date && obj.OutTime.Value.Date >= DateTime.Now.Date && !string.IsNullOrEmpty(urItem.RoomCode))
                        {
                            roomList.Add(urItem.RoomCode);
                        }

                        DeleteUReserveRoom(urItem);//删除
                    }
                }
                roomList.AddRange(roomCodeList);
                // Duplicates arise when an edited room also appears in roomCodeList; Distinct
                // leaves each code once.
                var roomList2 = roomList.Distinct().ToList();
                SessionEx.AddRoomListToSeeion(roomList2);
                if (status == true)
                {
                    //新增或状态非已取消时：保存log
                    if (!obj.State.Equals("3"))
                    {
                        SaveReserveLog(obj, null);
                    }
                    string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                    if (string.IsNullOrEmpty(qlyhotelcode) == false)
                    {
                        THXmlUpdown tHXmlUpdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                        // Existing rows for the OrderNo with a source other than 6, 4, 2 or 3
                        // queue one update record for the first row. Otherwise an edit queues
                        // record "1" for the re-read row.
                        if (oldreservelist != null && oldreservelist.Count > 0)
                        {
                            if (!"6".Equals(obj.OrderSource) && !"4".Equals(obj.OrderSource) && !"2".Equals(obj.OrderSource) && !"3".Equals(obj.OrderSource))//同步同方,美团，去哪儿
                            {
                                foreach (var pvbitem in oldreservelist)
                                {
                                    SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "3", pvbitem.Id.ToString());
                                    break;
                                }
                            }
                        }
                        else//新增
                        {
                            if (obj.Id != null)
                            {
                                oldreservelist = SearchUReserve(new TUReserve() { Id = obj.Id });//更新后的订单状态
                                foreach (var pvbitem in oldreservelist)
                                {
                                    SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "1", pvbitem.Id.ToString());
                                    break;
                                }
                            }
                        }
                    }

                    #region 短信推送
                    // The SMS service is resolved by name from the container, and a guest message
                    // is queued only after a successful save.
                    ICreateQueueServcie smsService = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");//创建短信信息
                    smsService.CreateGuestDesQueue(obj);
                    #endregion

                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sets the reservation and all its rooms to state type and returns SUCCESS, or a Chinese
        /// message explaining why it refused. Type "1" cancels and "0" restores, as the checks
        /// below show. Sync records are written afterwards on a background thread, so they may not
        /// exist yet when this returns.
        /// </summary>
        public string UpdateCancelReserve(string orderno, string type)
        {
            string res = "";
            List<TUReserve> dt = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = orderno });
            IList<TUReserveRoom> reserveroomlist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom() { MainOrderNo = orderno });
            // Any room in state "2" or "3" blocks the change. This check runs only after the order
            // is confirmed to exist.
            TUReserveRoom rereserveroom = reserveroomlist.FirstOrDefault(x => x.State == "2" || x.State == "3");
            if (dt.Count <= 0)
            {
                res = "未找到此订单号";
                return res;
            }
            if (rereserveroom != null)
            {
                res = "有入住或离店房间不能取消！";
                return res;
            }
            TUReserve reserve = dt.FirstOrDefault();

            //取消时
            if (type == "1")
            {
                // The sum holds entries of the two refund business types; the check below counts
                // them twice against the total. A deposit of 100 with a refund of 100 gives 200 -
                // 2*100 = 0, so the cancel goes ahead. A deposit of 100 with no refund gives 100 >
                // 0 and is refused.
                decimal? sum = 0;
                List<THAccounts> accounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = reserve.OrderNo });
                sum = accounts.Where(x => x.BusinessType == "YW-JS-TK-WeChatPay" || x.BusinessType == "YW-JS-TK-AliPay").Sum(y => y.Money);
                if (accounts.Sum(x => x.Money) - sum * 2 > 0)
                {
                    res = "有预订金不能取消！";
                    return res;
                }
            }
            reserve.State = type;
            //取消预留时，将保留时间自动截至到当天23:59:59
            if (type == "0")
            {
                // KeepTime is changed only when it has already passed; a null KeepTime compares
                // false and stays as it is.
                if (DateTime.Now > reserve.KeepTime)
                    reserve.KeepTime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }
            BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(reserve);

            //取消其下的所有房间
            List<string> roomList = new List<string>();
            // An empty RoomCode with MainOrderNo set is passed to update every room of the order
            // at once. Only the state changes.
            BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom() { MainOrderNo = reserve.OrderNo, RoomCode = "", State = type });
            foreach (TUReserveRoom rr in reserveroomlist)
            {
                // Room codes go to the session only when today lies within the reservation's stay;
                // InTime and OutTime must have values.
                if (reserve.InTime.Value.Date <= DateTime.Now.Date && reserve.OutTime.Value.Date >= DateTime.Now.Date && !string.IsNullOrEmpty(rr.RoomCode))
                {
                    roomList.Add(rr.RoomCode);
                }
            }
            SessionEx.AddRoomListToSeeion(roomList);
            res = Constants.SUCCESS;

            #region 预订入住取消短信推送
            // The res check always passes here, so a cancel SMS is queued for every type "1" call
            // that got this far.
            if (type == "1" && res == Constants.SUCCESS)
            {
                ICreateQueueServcie smsService = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");//创建短信信息
                smsService.CreateDesCancleQueue(reserve);
            }
            #endregion

            //新增或修改预订单后的保存操作日志
            SaveReserveLog(reserve, null);

            // The current user is read on the calling thread and passed into the background work.
            THUser thuser = Common.User.GetUser();
            #region 其他操作
            // The thread is a background thread, so it does not keep the process alive. Its
            // failures are only logged and never reach the caller.
            Thread OtherOperationthread = new Thread(() => OtherOperation(reserveroomlist,reserve,thuser))
            {
                Name = "预定恢复取消线程",

                IsBackground = true
            };
            OtherOperationthread.Start();
            #endregion

            return res;
        }

        /// <summary>
        /// Queues one sync record for the reservation and one PMSTongopvt record per room, each
        /// carrying its MainOrderNo. Common.StaticLock.Locker serializes this with other code
        /// holding the same lock. Any exception, including a hotel code with no hotel row, is
        /// logged and swallowed.
        /// </summary>
        private void OtherOperation(IList<TUReserveRoom> reserveroomlist, TUReserve reserve, THUser thuser)
        {
            lock (Common.StaticLock.Locker)
            {
                try
                { 
                    string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = reserve.Hotelcode }).First().QlyHotelCode;
                    if (string.IsNullOrEmpty(qlyhotelcode) == false)
                    {
                        THXmlUpdown tHXmlUpdown = new THXmlUpdown() { Hotelcode = reserve.Hotelcode, QlyHotelcode = qlyhotelcode };
                        SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvrpt_new, "3", reserve.Id.ToString());
                        //2019-02-25 修复预订单soap过长无法推送同方的bug
                        foreach (var reserveroom in reserveroomlist)
                        {
                            SaveHXmlUpdown(tHXmlUpdown, BusinessType.PMSTongopvt, "3", reserveroom.Id.ToString(), string.Empty, reserveroom.MainOrderNo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("取消与恢复预定异常!" + ex);
                }
            }
        }
        /// <summary>
        /// The incoming Hotelcode is treated as a QlyHotelCode and replaced with the internal hotel
        /// code it maps to; First() throws if none maps. Rows matched by hotel and OrderNo are
        /// updated with UpdateUReserve_wd, and otherwise a new row is saved.
        /// </summary>
        public string UpdateorAddUReserve_wd(TUReserve obj)
        {
            try
            {
                string hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { QlyHotelCode = obj.Hotelcode }).First().HotelCode;
                obj.Hotelcode = hotelCode;
                bool status = false;
                TUReserve reserveold = new TUReserve();
                var list = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() {Hotelcode=hotelCode, OrderNo = obj.OrderNo });
                if (list.Count != 0)
                {
                    status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve_wd(obj);
                }
                else
                {
                    //获取流水号
                    BusinessDataAccessFacade.BusinessFacade.ISerialNoBusiness.GetSerialNo(Core.Common.Constants.YDPCH);
                    // This insert sets no BatchNo and no default OrderSource, unlike the other
                    // save paths.
                    status = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SaveUReserve(obj);
                }

                if (status == true)
                {
                    //新增或修改预订单后的保存操作日志
                    SaveReserveLog(obj, null);
                    // Every successful save is logged here, including reservations in state "3".
                    // No sync records are queued on this path.
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
       
    }
}
