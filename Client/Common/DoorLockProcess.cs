/*
 * Static helpers for door lock work. Two overloads open the DoorLockNew dialog modally, and
 * ClearCardBeforeCheckOut deletes a room's lock records only when the local lock setting is on and
 * the room has an interface code. The network lock room change loads a driver assembly through
 * ProxyObject and invokes its method by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Event;
using Common.InterfaceFile;
using Common.InterfaceFile.DoorLock;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;

namespace Common
{
    /// <summary>
    /// 门锁业务入口：打开制卡窗口、退房前清除卡数据、联网门锁换房
    /// </summary>
    public class DoorLockProcess
    {
        /// <summary>
        /// 打开多个房间的制卡窗口
        /// </summary>
        /// <param name="flag">0 新制卡，1 续卡，2 预订提前制卡，3 只读卡和清卡</param>
        /// <param name="callFlag">0 在住房间，1 预订房间</param>
        public static void ShowDoorLockUI(List<DoorLockModel> doorLockList, int flag, int callFlag)
        {
            // ShowDialog blocks the caller until the card window closes.
            new DoorLockNew(doorLockList, flag, callFlag).ShowDialog();
        }

        /// <summary>
        /// 打开一个房间（及其联房、团队房间）的制卡窗口
        /// </summary>
        public static void ShowDoorLockUI(DoorLockModel doorLock, int flag, int callFlag)
        {
            new DoorLockNew(doorLock, flag, callFlag).ShowDialog();
        }

        /// <summary>
        /// 退房前删除房间的门锁卡记录；未启用门锁或房间无门锁接口时直接通过。删除失败时提示并返回 false。
        /// </summary>
        public static bool ClearCardBeforeCheckOut(string roomNo, DateTime? checkInTime, DateTime? dueCheckOutTime)
        {
            // Only the local setting "1" enables the check; any other value, including null, lets
            // checkout continue.
            if (LocalConfigProperties.GetLocalSettingLockerIsActived() != "1")
            {
                return true;
            }
            string hotelCode = User.GetUser()._hotel_code;
            try
            {
                TRRoom room = RoomConnect.SearchRRoom(new TRRoom { _room_no = roomNo, _hotel_code = hotelCode }).FirstOrDefault();
                // A room that is not found, or has no interface code, counts as success without
                // deleting anything.
                if (room == null || string.IsNullOrEmpty(room._interface_code))
                {
                    return true;
                }
                // The delete is keyed by room number and hotel code only.
                RoomConnect.DeleteTRLockRecord(new TRLockRecord { _room_no = roomNo, _hotel_code = hotelCode });
                return true;
            }
            catch (Exception ex)
            {
                // Any exception from the room search or the delete is shown with the
                // ClearCardError prefix followed by its message, and the method returns false.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ClearCardError + "," + ex.Message });
                return false;
            }
        }

        /// <summary>
        /// 联网门锁（LockIoT800）换房：由门锁驱动的 ChangeRoom(原房号, 新房号) 完成；返回 "Success" 或错误说明
        /// </summary>
        public static string LockIoT800ChangeRoom(string oldRoomNo, string newRoomNo)
        {
            const string interfaceCode = "LockIoT800";
            ProxyObject proxy = new ProxyObject();
            // The driver path comes from the "LockReader" group and the fixed interface code. Any
            // load result other than "Success" is returned unchanged as the error text.
            string result = proxy.LoadAssembly(DeviceDriver.GetPath("LockReader", interfaceCode));
            if (result != "Success")
            {
                return result;
            }
            // The driver's own return string is passed back as is, so callers compare it with
            // "Success".
            return proxy.Invoke("ChangeRoom", new object[] { oldRoomNo, newRoomNo });
        }
    }
}
