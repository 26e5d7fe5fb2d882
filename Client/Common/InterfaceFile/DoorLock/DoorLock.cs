/*
 * Chooses the room handed to the DoorLockNew base class. Mode 0 passes an empty room. Any other
 * mode queries the current hotel's rooms and takes the first one with a non-empty interface code.
 */
using System.Linq;
using Model.RoomModels;
using Model.RoomService;
using Model.ServiceConnect;

namespace Common.InterfaceFile.DoorLock
{
    /// <summary>
    /// 读卡窗口：按本店第一个接了门锁的房间加载门锁驱动，只读卡和清卡。
    /// mode 0 不查房间，只用于早餐券读卡（BreakfastResult / BreakfastReadCard）。
    /// </summary>
    public class DoorLock : DoorLockNew
    {
        public DoorLock(int mode)
            : base(mode == 0 ? new DoorLockModel { TrRoom = new TRRoom() } : FindLockRoom(), 3, 0)
        {
        }

        private static DoorLockModel FindLockRoom()
        {
            string hotelCode = User.GetUser()._hotel_code;
            TRRoom room = RoomConnect.SearchRRoom(new TRRoom { _hotel_code = hotelCode })
                .FirstOrDefault(r => !string.IsNullOrEmpty(r._interface_code));
            // When no room has an interface code, an empty TRRoom is passed instead, so the base
            // constructor never receives a null room.
            return new DoorLockModel { TrRoom = room ?? new TRRoom() };
        }
    }
}
