/*
 * Checks a planned check-in against room availability and existing reservations, and returns
 * prompt text in VerifyRoomTypeNum. RoomCheck groups the rooms by room type and stay window and
 * flags types whose free count is below the request. For CheckinType 1 it also calls
 * IsCheckInRoom, which lists each day a requested room is already reserved by a guest. Both checks
 * run only when the first entry's DestineSource is false or its Day exceeds DestineDay. Each tip
 * is null when nothing is flagged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using System.Data;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Enum.Hotel;
using MELREVIO.Server.Service.Framework.Memcached;
using System.Transactions;
using MELREVIO.Server.Common.Log;
using MELREVIO.Server.Service.Hotel;
using System.Data.SqlClient;

namespace MELREVIO.Server.Service.User.Impl {
	public partial class UserService {
		/// <summary>
		/// The list must be non-empty, since First() throws on an empty list; the first entry's
		/// fields decide which checks run for the whole list.
		/// </summary>
		public NewModel.Hotel.VerifyRoomTypeNum RoomCheck(List<NewModel.Hotel.CheckInRoomPara> checkinlist) {
			bool isCheckRoom=true;
			NewModel.Hotel.VerifyRoomTypeNum CheckInListTip = new NewModel.Hotel.VerifyRoomTypeNum();
			var tipStringBuilder = new StringBuilder();
			IUReserveRoomService reserveRoomService = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
			List<DestineRoomState> DestineRoomState = new List<DestineRoomState>();
			var RoomTypeList = checkinlist.GroupBy(x => new { x.RoomTypeCode,x.StartTime,x.EndTime } );
			var CheckInRoomNum = RoomTypeList.Select(y => new { RoomTypeCode = y.Key.RoomTypeCode, Num = y.Count(), Starttime = y.Key.StartTime, Endtime = y.Key.EndTime }).ToList();
			int cinnum = 0;
			if (!checkinlist.First().DestineSource || checkinlist.First().Day > checkinlist.First().DestineDay) {
				foreach (var item in CheckInRoomNum) {
					cinnum = item.Num;
					// For CheckinType 2 the requested count is the number of distinct type/window
					// groups, not the size of this group.
					if (checkinlist.First().CheckinType == 2) {
						cinnum = RoomTypeList.Count();
					}
					// When CheckinType is 1, isCheckRoom turns false after the first pass, so
					// later groups reuse the state list fetched for the first group's window.
					if (isCheckRoom) {
						DestineRoomState = reserveRoomService.SelectDestineRoomState(item.Starttime.Value, item.Endtime.Value, hotelcode: MELREVIO.Server.Service.Common.User.GetUser().HotelCode);
					}
					var temRoomState = DestineRoomState.Where(a => a.Roomtype == item.RoomTypeCode).FirstOrDefault();
					if (temRoomState != null) {
						// Free rooms are clamped at zero, for example Canroomnum 5 and
						// Canpassroomnum 7 gives 0, so even one requested room flags the type.
						var roomtype = temRoomState.Canroomnum - temRoomState.Canpassroomnum < 0 ? 0 : temRoomState.Canroomnum - temRoomState.Canpassroomnum;
						if (roomtype < cinnum && !tipStringBuilder.ToString().Contains(temRoomState.Roomtype)) {
							tipStringBuilder.Append(temRoomState.Roomtype + "|");
						}
					}
					isCheckRoom = checkinlist.First().CheckinType == 1 ? false : true;
				}
			}
			CheckInListTip.RoomTypeTip = string.IsNullOrWhiteSpace(tipStringBuilder.ToString()) ? null : tipStringBuilder.ToString() + "房型数量不足,是否继续入住?";
			if (checkinlist.First().CheckinType == 1) {
				CheckInListTip.RoomTip=IsCheckInRoom(checkinlist).RoomTip;
			}
			return CheckInListTip;
		}

		/// <summary>
		/// Each matching reservation day becomes one tip entry per room and guest name.
		/// </summary>
		public NewModel.Hotel.VerifyRoomTypeNum IsCheckInRoom(List<NewModel.Hotel.CheckInRoomPara> checkinlist) {
			NewModel.Hotel.VerifyRoomTypeNum CheckInListTip = new NewModel.Hotel.VerifyRoomTypeNum();
			var tipStringBuilder = new StringBuilder();
			var Reserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SelectReserveByReserveRoom(new TUReserve { Hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode, State = "0" });
			if (!checkinlist.First().DestineSource || checkinlist.First().Day > checkinlist.First().DestineDay) {
				foreach (var item in checkinlist) {
					int day = checkinlist.First().DestineDay.Value;
					// Days run from the first entry's DestineDay up to this item's Day minus one,
					// each offset from the item's StartTime.
					while (day < item.Day) {
						IEnumerable<Hashtable> roomcode = Reserve.Where(x => x["room_code"] != null).ToList().Where(x => Convert.ToDateTime(x["start_time"]) <= item.StartTime.Value.AddDays(day) && Convert.ToDateTime(x["end_time"]) > item.StartTime.Value.AddDays(day).Date);
						// Column index 3 of the reservation row is compared with the room number.
						var state = roomcode.ToList().Where(x => x[3].ToString() == item.RoomNo);
						if (state.Any()) {
							var data = state.ToList().FirstOrDefault();
							var date = item.StartTime.Value.AddDays(day).Date.ToString("MM/dd");
							if (tipStringBuilder.ToString().Contains(item.RoomNo) && tipStringBuilder.ToString().Contains(data["name"].ToString())) {
								// If the tip holds "R在d1已被N预订;", splitting on R, 在, 已被 and N
								// leaves ["d1", "预订;\n"]. The second-to-last part is the date
								// list, so "R在d1" becomes "R在d1,d2".
								var roomno = tipStringBuilder.ToString().Split(new string[] { item.RoomNo, "在", "已被", data["name"].ToString() }, StringSplitOptions.RemoveEmptyEntries);
								var str = item.RoomNo + "在" + roomno[roomno.Length - 2];
								tipStringBuilder.Replace(str, str + "," + date);
							} else {
								tipStringBuilder.Append(item.RoomNo + "在" + date + "已被" + data["name"].ToString() + "预订;" + "\n");
							}
						}
						day++;
					}
				}
			}
			CheckInListTip.RoomTip = string.IsNullOrWhiteSpace(tipStringBuilder.ToString()) ? null : tipStringBuilder.ToString() + "是否继续入住?";
			return CheckInListTip;
		}
	}
}
