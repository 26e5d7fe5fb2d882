/*
 * Turns a loose query condition into the parameter table that the business queries take, and lists
 * a hotel's room types with their room counts as a serialized RoomPriceCatalog list. SplitSqlParam
 * fills every key with a default, so callers never read a missing or null entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Hotel.PrintModel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 房价目录：查询条件的拆分、酒店房型列表。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>
        /// 拆分查询条件：where、hotelCode（未给时取当前用户的酒店）、page、rows（0 为全部）、sortColumns。
        /// </summary>
        private static Hashtable SplitSqlParam(SqlWhere sqlWhere)
        {
            // A null condition becomes an empty one, so every key below takes its default value.
            sqlWhere = sqlWhere ?? new SqlWhere();
            return new Hashtable
            {
                { "where", sqlWhere.Where ?? "" },
                { "hotelCode", RequestedOrOwnHotelCode(string.IsNullOrWhiteSpace(sqlWhere.HotelCode) ? HUserInfo.HotelCode : sqlWhere.HotelCode) ?? "" },
                { "page", sqlWhere.Page ?? 1 },
                { "rows", sqlWhere.Rows ?? 0 },
                { "sortColumns", sqlWhere.SortColumns ?? "" }
            };
        }

        /// <summary>
        /// 酒店的房型及其房间数（RoomTypeCode、RoomName、RoomTypeCount）。
        /// </summary>
        private string QueryRoomTypeByHotelCode(string hotelCode)
        {
            // All room types of the hotel are fetched with page 1, rows 0 and no sort columns, the
            // same defaults SplitSqlParam supplies.
            var types = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.QueryRoomTypeDetail(new Hashtable { { "hotelCode", hotelCode } }, 1, 0, "");
            // A null code or name column becomes a null string, and a null room_num converts to 0.
            return SerializeHelper.Serialize(types.Select(t => new RoomPriceCatalog
            {
                RoomTypeCode = t["roomTypeCode"] == null ? null : t["roomTypeCode"].ToString(),
                RoomName = t["roomName"] == null ? null : t["roomName"].ToString(),
                RoomTypeCount = System.Convert.ToDecimal(t["room_num"])
            }).ToList());
        }
    }
}
