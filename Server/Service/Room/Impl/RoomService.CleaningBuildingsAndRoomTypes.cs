/*
 * Implements RoomService's room-state, cleaning, building and room-type operations. Each request
 * is scoped to a hotel, delegated to a BusinessFacade business object, and its boolean result
 * turned into Constants.SUCCESS or Constants.ERROR0; Constants.ERROR2 is returned when a duplicate
 * or dependent-record rule blocks the change. Most methods take the hotel code from
 * User.GetUser(), Search methods fill it only when the caller left it blank, and the _Job methods
 * never consult the user. Room-state methods read the room's previous row, perform the update,
 * then pass both rows and an operator name to WriteRoomStateLog. When the hotel's QlyHotelCode is
 * non-empty, room and room-type changes are also recorded through SaveHXmlUpdown. Every method
 * rethrows any failure as a plain Exception carrying only the original message.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Mapping;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.QueryParms;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Hotel.Bussinesstype;

#endregion

namespace MELREVIO.Server.Service.Room.Impl {
/// <summary>
///     实现房间管理 酒店房间管理服务
/// </summary>
public partial class RoomService : BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, IULeaseMangerService,
                           IRRoomHourService, IRRoomHourPriceService, IRSpecialRoomService, IRSpecialRoomPriceService,
                           IRRoomStateLogService, IRAnomalyService, IRRepairPlanService {
    /// <summary>
    /// 修改房态
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string UpdateRRoom_code(TRRoom rRoom) {
        // Changes a room's state by RoomCode through RRoomBusiness.UpdateRRoom_code and logs the
        // change. The old row and the hotel's QlyHotelCode are both read before the update, so if
        // either lookup finds nothing, First() throws and nothing is written.
        try {
            string _hotelCode;
            // With a signed-in user, the incoming HotelCode is always replaced by the user's
            // hotel. With no user, whatever HotelCode the caller sent is used as is, and the log
            // operator later becomes the fixed literal 自助机.
            if (MELREVIO.Server.Service.Common.User.GetUser() != null) {
                _hotelCode                  = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = _hotelCode;
            }

            // 取得改之前的房态
            TRRoom rRoom_old = SearchRRoom(new TRRoom() {HotelCode = rRoom.HotelCode, RoomCode = rRoom.RoomCode}).First();

            // An empty or null QlyHotelCode switches off the notification step below.
            string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() {HotelCode = rRoom.HotelCode})
                                      .First()
                                      .QlyHotelCode;


            bool    update = BusinessFacade.RRoomBusiness.UpdateRRoom_code(rRoom);
            if (update) {
                // Re-reads rooms using the updated rRoom as the filter; this result feeds only the
                // notification loop.
                var list = BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
                // 酒店管理系统对接酒店房态
                if (!string.IsNullOrEmpty(qlyHotelCode) && rRoom.RoomStateCode != null && rRoom.RoomStateCode.Equals("OO")) {
                    // Saves one SaveHXmlUpdown per matched room, under BusinessType.物理房间设置 with
                    // code "3" and the room Id. This happens only when the new state is "OO" and
                    // the hotel has a QlyHotelCode; any other state records nothing here.
                    foreach (TRRoom R in list) {
                        var huxml = new THXmlUpdown {
                            Hotelcode    = rRoom.HotelCode,
                            QlyHotelcode = qlyHotelCode
                        };
                        SaveHXmlUpdown(huxml, BusinessType.物理房间设置, "3", R.Id.ToString(),
                                       string.Empty
                                     , string.Empty, string.Empty);
                    }
                }

                #region 添加日志

                // The operator name stored with the log entry is the current user's Name, or the
                // fixed literal 自助机 when GetUser() returns null.
                string sole = string.Empty;
                if (MELREVIO.Server.Service.Common.User.GetUser() != null) {
                    sole = MELREVIO.Server.Service.Common.User.GetUser().Name;
                }
                else {
                    sole = "自助机";
                }
                // 防止最后房态和初始修改之前房态一致
                if (rRoom.RoomStateCode == rRoom_old.RoomStateCode) {
                    // Runs after the update and the re-read, so the stored state is unaffected and
                    // only WriteRoomStateLog sees the null. For example, old VD and new VD reach
                    // the log as VD and null. It also changes the caller's rRoom object.
                    rRoom.RoomStateCode = null;
                }
                WriteRoomStateLog(rRoom, rRoom_old, sole, "");

                #endregion

                return Constants.SUCCESS;
            }
                // A false update returns ERROR0 with no notification and no log entry.
                return Constants.ERROR0;
        } catch (Exception ex) {
            // Any failure, including First() on an empty result, reaches the caller as a plain
            // Exception with only the message, not the original exception type.
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 定时任务更新
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string UpdateRRoom_Job(TRRoom rRoom) {
        // Unlike UpdateRRoom_code, no user or hotel code is read. The operator is logged as
        // "System", and the new state code is never cleared, even when it equals the old one.
        try {
            // The previous row is matched by RoomCode alone, with no HotelCode in the filter.
            // FirstOrDefault yields null instead of throwing when nothing matches.
            TRRoom rRoom_old = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = rRoom.RoomCode }).FirstOrDefault();
            // 改变房态，记录数据
            bool update = BusinessFacade.RRoomBusiness.UpdateRRoom_code(rRoom);
            if (update)
            {
                WriteRoomStateLog(rRoom, rRoom_old, "System", "");
                string qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = rRoom_old.HotelCode })
                                     .First()
                                    .QlyHotelCode;
                var list = BusinessFacade.RRoomBusiness.SearchRRoom(rRoom);
                return Constants.SUCCESS;
            }
            else
            {
                return Constants.ERROR0;
            }
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 清洁房间
    /// </summary>
    /// <param name="rRoom"></param>
    /// <param name="cleanPerson"></param>
    /// <returns></returns>
    public string MakeCleanRoom(TRRoom rRoom, string cleanPerson) {
        // Sets a room's state through UpdateRRoom_code and passes cleanPerson to
        // WriteRoomStateLog. Unlike MakeCleanRoom_Job, it reads the old row through SearchRRoom
        // with both RoomCode and HotelCode.
        try {
            // Only a null HotelCode is filled from the user; an empty string is kept. This branch
            // requires a signed-in user, because HotelCode is read straight from GetUser().
            if (rRoom.HotelCode == null) {
                string _hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRoom.HotelCode = _hotelCode;
            }
            //更改前的房间信息
            TRRoom rRoom_old = SearchRRoom(new TRRoom() { RoomCode = rRoom.RoomCode, HotelCode = rRoom.HotelCode }).First();

            // 改变房态，记录数据
            bool update = BusinessFacade.RRoomBusiness.UpdateRRoom_code(rRoom);
            if (update) {
                #region 添加日志

                string sole = string.Empty;
                if (MELREVIO.Server.Service.Common.User.GetUser() != null) {
                    sole = MELREVIO.Server.Service.Common.User.GetUser().Name;
                } else {
                    sole = "自助机";
                }
                // Logged only after the update returns true, with the previous row read before it,
                // so the entry pairs the old state with the new one.
                WriteRoomStateLog(rRoom, rRoom_old, sole, cleanPerson);

                #endregion

                #region 酒店管理系统对接添加
                string hoteCode                                     = rRoom.HotelCode;
                string qlyHotelCode                                 = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hoteCode }).First().QlyHotelCode;
                if (!string.IsNullOrEmpty(qlyHotelCode)) {
                    var huxml = new THXmlUpdown();
                    huxml.Hotelcode = hoteCode;
                    huxml.QlyHotelcode = qlyHotelCode;
                }
                #endregion

                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 批量清洁房间
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string MakeCleanRoomByBath(List<TRRoom> rRoom, string cleanPerson) {
        // Cleans each listed room by Id: dirty states move to their clean counterparts, and every
        // room is written and logged. The return value reflects only the last room processed.
        try {
            string res = string.Empty;
            foreach (var item in rRoom) {
                //更改前的房间信息
                TRRoom rRoom_old = SearchRRoom(new TRRoom() { Id = item.Id}).First();
                // A fresh TRRoom carrying only Id and RoomStateCode is written, so no other field
                // of the caller's items reaches UpdateRRoom; the items supply only their Id.
                TRRoom rRoom_new = new TRRoom();
                //脏房 >>>  干净房
                var roomStateCode = rRoom_old.RoomStateCode;
                // VD becomes VC and OD becomes OC; any other state is written back unchanged and
                // still logged, so a room already VC stays VC. The old RoomStateCode must be
                // non-null, because Equals is called on it.
                if (roomStateCode.Equals(MELREVIO.Server.Core.Common.Constants.VD)) {
                    roomStateCode = MELREVIO.Server.Core.Common.Constants.VC;
                } else if (roomStateCode.Equals(MELREVIO.Server.Core.Common.Constants.OD)) {
                    roomStateCode = MELREVIO.Server.Core.Common.Constants.OC;
                }
                rRoom_new.Id = item.Id;
                rRoom_new.RoomStateCode = roomStateCode;
                // 改变房态，记录数据
                bool update = BusinessFacade.RRoomBusiness.UpdateRRoom(rRoom_new);
                // HotelCode is copied from the old row after the write, so it travels only to
                // WriteRoomStateLog and not to UpdateRRoom.
                rRoom_new.HotelCode = rRoom_old.HotelCode;
                if (update) {
                    #region 添加日志

                    string sole = string.Empty;
                    if (MELREVIO.Server.Service.Common.User.GetUser() != null) {
                        sole = MELREVIO.Server.Service.Common.User.GetUser().Name;
                    } else {
                        sole = "自助机";
                    }
                    WriteRoomStateLog(rRoom_new, rRoom_old, sole, cleanPerson);


                    #endregion
                    // res is overwritten on every pass. For rooms [A succeeds, B fails] the method
                    // returns ERROR0, and for [A fails, B succeeds] it returns SUCCESS.
                    res = Constants.SUCCESS;
                } else {
                    res = Constants.ERROR0;
                }
            }
           
            // An empty list skips the loop and returns string.Empty. Rooms already written before
            // an exception are not reverted by this method.
            return res;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 清洁房间：自动
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string MakeCleanRoom_Job(TRRoom rRoom,string cleanPerson) {
        // Job form of MakeCleanRoom: the previous row is matched by RoomCode only, and no user or
        // hotel code is read. The log operator is the fixed "System", with cleanPerson passed
        // through.
        try {
            //更改前的房间信息
            TRRoom rRoom_old = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = rRoom.RoomCode }).First();
            // 改变房态，记录数据
            bool update = BusinessFacade.RRoomBusiness.UpdateRRoom_code(rRoom);
            if (update) {
                #region 添加日志
                WriteRoomStateLog(rRoom, rRoom_old, "System", cleanPerson);
                #endregion

                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 修改空房是否可超T状态
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string UpdateRoomLock(TRRoom rRoom) {
        // Forces HotelCode to the signed-in user's hotel, so a signed-in user is required, then
        // maps the boolean from RRoomBusiness.UpdateRoomLock to SUCCESS or ERROR0.
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoom.HotelCode = hotelCode;

            bool update = BusinessFacade.RRoomBusiness.UpdateRoomLock(rRoom);
            if (update) {
                return Constants.SUCCESS;
            } else {
                return Constants.ERROR0;
            }
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 删除房间
    /// </summary>
    /// <param name="rRoom"></param>
    /// <returns></returns>
    public string DeleteRRoom(TRRoom rRoom) {
        // Deletes a room unless an order references it, and records a notification first when the
        // hotel has a QlyHotelCode. Returns ERROR2 when an order blocks it, and ERROR0 when the
        // delete reports false.
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoom.HotelCode = hotelCode;

            // The order filter carries only RoomNo and RoomTypeCode and no HotelCode, so rRoom
            // must have both set for the check to target this room.
            TUOrder uo = new TUOrder() { RoomNo = rRoom.RoomNo, RoomTypeCode = rRoom.RoomTypeCode };
            var listO = BusinessFacade.UOrderBusiness.SearchUOrder(uo);
            if (listO.Count > 0) {
                return Constants.ERROR2;//有订单对该房间
            }
            var qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode })
                                      .First()
                                      .QlyHotelCode;
            if (!string.IsNullOrEmpty(qlyHotelCode)) {
                var list = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { Id = rRoom.Id });
                foreach (TRRoom R in list) {
                    var huxml = new THXmlUpdown {
                        Hotelcode    = hotelCode,
                        QlyHotelcode = qlyHotelCode
                    };
                    // Notifications use code "2" and are saved before DeleteRRoom, while the room
                    // can still be found by Id. If the delete then returns false, they are not
                    // withdrawn.
                    SaveHXmlUpdown(huxml, BusinessType.物理房间设置, "2", R.Id.ToString(),
                                   string.Empty
                                 , string.Empty, string.Empty);
                }
            }

            bool update = BusinessFacade.RRoomBusiness.DeleteRRoom(rRoom);
            if (update) {
                return Constants.SUCCESS;
            } else {
                return Constants.ERROR0;
            }
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 房间基本信息分页条件查询
    /// </summary>
    /// <param name="rRoom"></param>
    /// <param name="pageUtil"></param>
    /// <returns></returns>
    public Page<Hashtable> QueryRoomManageInfoPage(TRRoom rRoom, PageUtil pageUtil) {
        // Returns one page of room rows as Hashtables, always scoped to the signed-in user's
        // hotel.
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoom.HotelCode = hotelCode;

            IList<Hashtable> rRoomList = BusinessFacade.RRoomBusiness.QueryRoomManageInfoPage(rRoom, pageUtil);
            if (pageUtil != null) {
                // The total comes from repeating the query with null in place of pageUtil and
                // counting the rows. A Count of 53 calls setTotalCount(53), while List keeps the
                // first call's rows. With a null pageUtil no total is computed and the Page
                // carries null.
                pageUtil.setTotalCount(BusinessFacade.RRoomBusiness.QueryRoomManageInfoPage(rRoom, null).Count);
            }

            return new Page<Hashtable>
            {
                List = rRoomList,
                pageUtil = pageUtil
            };
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    #region 楼宇设置
    /// <summary>
    /// 查询楼宇设置
    /// </summary>
    /// <param name="rBuilding"></param>
    /// <returns></returns>
    public List<TRBuilding> SearchRBuilding(TRBuilding rBuilding) {
        try {
            // A caller-supplied HotelCode is kept; it is filled from the user only when null,
            // empty or whitespace, so a caller may search another hotel's buildings.
            if (string.IsNullOrWhiteSpace(rBuilding.HotelCode)) {
                rBuilding.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            }
            return BusinessFacade.RBuildingBusiness.SearchRBuilding(rBuilding);
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 楼宇设置列表，带楼宇对应的每层房间数
    /// </summary>
    /// <param name="rBuilding"></param>
    /// <returns></returns>
    public IList<Hashtable> QueryRBuilding(TRBuilding rBuilding) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            // Unlike SearchRBuilding, HotelCode is always overwritten with the user's hotel.
            rBuilding.HotelCode = hotelCode;
            return BusinessFacade.RBuildingBusiness.QueryRBuilding(rBuilding);
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 删除楼宇设置
    /// </summary>
    /// <param name="rBuilding"></param>
    /// <returns></returns>
    public string DeleteRBuilding(TRBuilding rBuilding) {
        // Deletes a building entry and its direct children, refusing with ERROR2 when any room of
        // the hotel is assigned to it.
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rBuilding.HotelCode = hotelCode;

            //如果该楼宇或楼层下有房间，则不允许删除
            TRRoom R = new TRRoom();
            // ParentCode "0" matches the entry's Code against rooms' Building; any other
            // ParentCode matches it against Floor, and the unused field is set to empty. For
            // example, ParentCode "0" with Code "B1" searches rooms with Building "B1". ParentCode
            // must be non-null.
            R.Building = rBuilding.ParentCode.Equals("0") ? rBuilding.Code : String.Empty;
            R.Floor = !rBuilding.ParentCode.Equals("0") ? rBuilding.Code : String.Empty;
            R.HotelCode = hotelCode;
            List<TRRoom> rs = BusinessFacade.RRoomBusiness.SearchRRoom(R);


            // The child filter uses the entry's own Code as ParentCode, so it finds only direct
            // children; their children are not searched.
            TRBuilding sObj = new TRBuilding();
            sObj.ParentCode = rBuilding.Code;
            sObj.HotelCode = hotelCode;
            if (rs.Count > 0) {
                return Constants.ERROR2;//该楼层/层中有房间不允许删除
            }

            // Children are listed before the parent row is removed, and are deleted only if that
            // removal succeeds. Each child's own delete result is ignored, and no room check is
            // made for the children.
            List<TRBuilding> List = BusinessFacade.RBuildingBusiness.SearchRBuilding(sObj);
            bool update = BusinessFacade.RBuildingBusiness.DeleteRBuilding(rBuilding);

            if (update) {
                if (List.Count > 0) {
                    foreach (TRBuilding lsF in List) {
                        BusinessFacade.RBuildingBusiness.DeleteRBuilding(lsF);
                    }
                }
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 修改楼宇信息
    /// </summary>
    /// <param name="rBuilding"></param>
    /// <returns></returns>
    public string UpdateRBuilding(TRBuilding rBuilding) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rBuilding.HotelCode = hotelCode;

            // The whole incoming object, with HotelCode forced to the user's hotel, is the
            // duplicate filter. Any row the search returns blocks the update with ERROR2.
            List<TRBuilding> list = BusinessFacade.RBuildingBusiness.SearchRBuilding(rBuilding);
            if (list.Count > 0) {
                return Constants.ERROR2;//代码或者名称重复
            }
            bool update = BusinessFacade.RBuildingBusiness.UpdateRBuilding(rBuilding);

            if (update) {
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 添加楼宇信息
    /// </summary>
    /// <param name="rBuilding"></param>
    /// <returns></returns>
    public string SaveRBuilding(TRBuilding rBuilding) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rBuilding.HotelCode = hotelCode;

            // Uses the same duplicate rule as UpdateRBuilding: any row matching the incoming
            // object returns ERROR2 before SaveRBuilding runs.
            List<TRBuilding> list = BusinessFacade.RBuildingBusiness.SearchRBuilding(rBuilding);
            if (list.Count > 0) {
                return Constants.ERROR2;//代码或者名称重复
            }

            bool save = BusinessFacade.RBuildingBusiness.SaveRBuilding(rBuilding);

            if (save) {
                return Constants.SUCCESS;
            }
                return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 修改或添加楼宇信息
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public string UpdateorAddRBuilding(TRBuilding obj) {
        // Chooses update or insert by whether Id has a value, and keeps Title unique among entries
        // that share a ParentCode within the user's hotel.
        try {
            var hotelCode   = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            obj.HotelCode = hotelCode;

            bool f = false;
            var list = new TRBuilding();
            List<TRBuilding> S = null;
            if (obj.Id.HasValue) {

                // Rows are fetched by ParentCode and hotel, then filtered in memory to other Ids
                // with an equal Title, so a row that keeps its own Title passes. For example, if
                // Id 5 "East" exists under ParentCode "0", renaming Id 7 to "East" returns ERROR2
                // while resaving Id 5 as "East" goes through. The == comparison is ordinal and
                // case-sensitive.
                S = BusinessFacade.RBuildingBusiness.SearchRBuilding(new TRBuilding() { ParentCode = obj.ParentCode, HotelCode = hotelCode })
                                  .Where(cc => (cc.Id != obj.Id) && (cc.Title == obj.Title))
                                  .ToList();
                if (S != null && S.Count > 0) {
                    return Constants.ERROR2; ; //相同编号或者名称不允许添加
                }

                f = BusinessFacade.RBuildingBusiness.UpdateRBuilding(obj);
            }
            else {

                // For an insert, Title is part of the search itself, so any existing row with that
                // Title under the same ParentCode returns ERROR2.
                S = BusinessFacade.RBuildingBusiness.SearchRBuilding(new TRBuilding() { ParentCode = obj.ParentCode, Title = obj.Title, HotelCode = hotelCode });

                if (S.Count > 0) {
                    return Constants.ERROR2;  //相同编号或者名称不允许添加
                }
                f = BusinessFacade.RBuildingBusiness.SaveRBuilding(obj);
            }
            if (f) {
                return Constants.SUCCESS;
            }
                return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    #endregion

    #region  房间类型

    /// <summary>
    /// 查询房间类型
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public List<TRRoomType> SearchRRoomType(TRRoomType rRoomType) {
        try {
            // Uses the same scoping as SearchRBuilding: a blank HotelCode is filled from the user,
            // and a supplied one is kept.
            if (string.IsNullOrWhiteSpace(rRoomType.HotelCode)) {
                rRoomType.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            }

            return BusinessFacade.RRoomTypeBusiness.SearchRRoomType(rRoomType);
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 查询房间类型列表
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public IList<Hashtable> QueryRRoomType(TRRoomType rRoomType) {
        try {
            // QueryRRoomType and SelectAllStandardByRoomType below always replace HotelCode with
            // the user's hotel.
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoomType.HotelCode = hotelCode;
            return BusinessFacade.RRoomTypeBusiness.QueryRRoomType(rRoomType);
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 查询该房间类型对应的所有上下架准许信息
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public IList<Hashtable> SelectAllStandardByRoomType(TRRoomType rRoomType) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoomType.HotelCode = hotelCode;
            return BusinessFacade.RRoomTypeBusiness.SelectAllStandardByRoomType(rRoomType);
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 删除房间类型
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public string DeleteRRoomType(TRRoomType rRoomType) {
        // Deletes a room type only when nothing refers to it, then removes its price, rake-back
        // and protocol-price rows. Returns ERROR2 when blocked, and ERROR0 when the delete reports
        // false.
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoomType.HotelCode = hotelCode;

            TRRoom R = new TRRoom();
            R.RoomTypeCode = rRoomType.RoomTypeCode;
            R.HotelCode = hotelCode;
            // The matching room types are read before deletion, because their Ids are needed for
            // the notifications below.
            List<TRRoomType> rrt                           = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(rRoomType);
            // The order and history-order counts filter on RoomTypeCode alone with no HotelCode,
            // while the room search is scoped to the hotel. Any room, order or history order
            // blocks the delete, so 0 rooms, 0 orders and 1 history order still returns ERROR2.
            int              oo                            = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { RoomTypeCode = rRoomType.RoomTypeCode }).Count();
            int              uh                            = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { Roomtypecode = rRoomType.RoomTypeCode }).Count();
            List<TRRoom>     rs                            = BusinessFacade.RRoomBusiness.SearchRRoom(R);
            if (rs.Count > 0 || oo > 0 || uh > 0) {

                return Constants.ERROR2;
            }
            var qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode })
                                             .First()
                                             .QlyHotelCode;
            if (!string.IsNullOrEmpty(qlyHotelCode)) {
                // Saves one notification per matched type, under BusinessType.房价设置 with code "2",
                // before the delete so the Ids still exist. The notifications stay recorded if the
                // delete then returns false.
                foreach (TRRoomType rr in rrt) {
                    var huxml = new THXmlUpdown {
                        Hotelcode    = hotelCode,
                        QlyHotelcode = qlyHotelCode
                    };
                    SaveHXmlUpdown(huxml, BusinessType.房价设置, "2", rr.Id.ToString(),
                                   string.Empty
                                 , string.Empty, string.Empty);
                }
            }
            bool update = BusinessFacade.RRoomTypeBusiness.DeleteRRoomType(rRoomType);
            if (update) {
                // Dependent rows are removed only after the type is deleted, and only when
                // RoomTypeCode is non-empty, so an empty code never reaches those filters. The
                // filters carry no HotelCode, and their results are ignored.
                if (!string.IsNullOrEmpty(rRoomType.RoomTypeCode)) {
                    //删除价格表
                    BusinessFacade.URoomPriceBusiness.DeleteURoomPrice(new TURoomPrice() {RoomtypeCode = rRoomType.RoomTypeCode});
                    //删除合作商提成关系
                    BusinessFacade.UMedRakeBackBusiness.DeleteUMedRakeBack(new TUMedRakeBack() {RoomTypeCode = rRoomType.RoomTypeCode});
                    //删除与客户的关系，协议价
                    BusinessFacade.UProtocolPriceBusiness.DeleteUProtocolPrice(new TUProtocolPrice() {RoomTypeCode = rRoomType.RoomTypeCode});
                }
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 修改房间类型
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public string UpdateRRoomType(TRRoomType rRoomType) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoomType.HotelCode = hotelCode;

            // Updates with no duplicate check, unlike SaveRRoomType.
            bool update = BusinessFacade.RRoomTypeBusiness.UpdateRRoomType(rRoomType);

            if (update) {
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 保存房型
    /// </summary>
    /// <param name="rRoomType"></param>
    /// <returns></returns>
    public string SaveRRoomType(TRRoomType rRoomType) {
        try {
            var hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            rRoomType.HotelCode = hotelCode;

            // As with buildings, the whole incoming object is the duplicate filter, and any match
            // returns ERROR2 before saving.
            List<TRRoomType> list = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(rRoomType);
            if (list.Count > 0) {
                return Constants.ERROR2;//代码或者名称重复
            }

            bool save = BusinessFacade.RRoomTypeBusiness.SaveRRoomType(rRoomType);

            if (save) {
                return Constants.SUCCESS;
            }
            return Constants.ERROR0;
        } catch (Exception ex) {
            throw new Exception(ex.Message);
        }
    }

    #endregion
}
}
