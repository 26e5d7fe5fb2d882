/*
 * Keeps room anomaly records (changes to an order, such as a room or price change) and room repair
 * plans for the hotel of the logged-in user, and sets the whole-hotel room lock flag. Most public
 * methods stamp the entity with the user's hotel code, call the matching business object, and turn
 * its boolean result into the SUCCESS or ERROR0 string. Saving and updating an anomaly also writes
 * a check-in log entry through SaveBusinessAonay. Saving, updating and deleting an anomaly also
 * store one XML upload record per matching anomaly through SaveHXmlUpdown when the hotel has a
 * QlyHotelCode. Saving a repair plan whose start date is today moves the room to OO, and updating
 * a plan moves it back to VD or VC unless it is OC or OD. The _Job variants take the entity as
 * given, without reading the current user.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using System.Xml.XPath;

using MELREVIO.Server.Service;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Core.Common;

using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.PmsBase;
using MELREVIO.Server.Models.Report;
using log4net;

namespace MELREVIO.Server.Service.Room.Impl
{
    public partial class RoomService : MELREVIO.Server.Service.BaseService, IRRoomService, IRBuildingService, IRRoomTypeService, MELREVIO.Server.Service.User.IULeaseMangerService, IRRoomHourService, IRRoomHourPriceService,IRSpecialRoomService, IRSpecialRoomPriceService, IRRoomStateLogService, IRAnomalyService,IRRepairPlanService
    {
        //保存异动数据
        public long SaveRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly)
        {
            // Any exception, including one from the business layer, is caught and rethrown as a
            // plain Exception carrying only the original message, so callers lose the original
            // exception type.
            try
            {
                // The hotel code always comes from the logged-in user and overwrites whatever the
                // caller put on the entity.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rAnomaly.HotelCode = hotelCode;
                long anomalyeId = BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SaveRAnomaly(rAnomaly);

                // An id of -1 or lower counts as failure and is returned unchanged, with no log,
                // queue or upload step; on success the new id is returned after all side steps
                // finish.
                if (anomalyeId > -1)
                {
                    // The log entry is written before the queue and upload steps, and the anomaly
                    // is already saved by then, so a throw inside the log step leaves a saved
                    // anomaly with nothing queued and an exception for the caller.
                    SaveBusinessAonay(rAnomaly, hotelCode);

                    if (rAnomaly.AnomalyTypeCode.Equals(MELREVIO.Server.Common.Constants.YDHF))
                    {
                        // The queue object is fetched from the container by the name
                        // "CreateSmsQueue", and the numbers 8 and 9 are passed through unchanged
                        // to select what it queues for each anomaly type.
                        ICreateQueueServcie service = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        service.CreateAnomalyQueue(rAnomaly, 8);
                    }

                    if (rAnomaly.AnomalyTypeCode.Equals(MELREVIO.Server.Common.Constants.YDFJ))
                    {
                        ICreateQueueServcie service = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");

                        service.CreateAnomalyQueue(rAnomaly, 9);
                    }

                    //千里眼信息要想上传,千里眼宾馆代码不是空
                    string qhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;

                    if (!string.IsNullOrEmpty(qhotelcode))
                    {

                        // The saved entity is used as the search filter, so every anomaly it
                        // matches gets its own upload record, not only the one just saved.
                        List<TRAnomaly> anomalyList = BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SearchRAnomaly(rAnomaly);
                        foreach (TRAnomaly anomaly in anomalyList)
                        {
                            THXmlUpdown hXmlUpdown = new THXmlUpdown();
                            hXmlUpdown.Hotelcode = hotelCode;
                            hXmlUpdown.QlyHotelcode = qhotelcode;
                            // Action "1" is used for a save, "3" for an update and "2" for a
                            // delete; the anomaly id, as a string, is the whereid that selects the
                            // row to serialize.
                            this.SaveHXmlUpdown(hXmlUpdown, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.订单, "1", anomaly.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }


                    return anomalyeId;
                }
                else
                {
                    return anomalyeId;
                }
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }

        //更新异动数据
        public string UpdateRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rAnomaly.HotelCode = hotelCode;
                TRRoom queryModel = new TRRoom();
                queryModel.HotelCode = hotelCode;
                queryModel.RoomNo = rAnomaly.NewRoom;
                // The room named by NewRoom in this hotel is looked up to check its state before
                // the anomaly is changed.
                List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(queryModel);
                if (rooms.Count < 0)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;//无此房间
                }
                // The update is refused with ERROR2 only when exactly one room matches and its
                // state differs from FTBZ10; no match or several matches fall through to the
                // update.
                if (rooms.Count == 1 && rooms[0].RoomStateCode != MELREVIO.Server.Common.Constants.FTBZ10)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;//房间非空净房
                }
                // A false result returns ERROR0 without logging or uploading.
                if (BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.UpdateRAnomaly(rAnomaly))
                {
                    // The search runs after the update with the updated entity as filter, so
                    // upload records point at rows matching the new values.
                    var Thuins = BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SearchRAnomaly(rAnomaly);

                    // Here the hotel lookup runs before the log write, so a missing hotel row
                    // throws before any log entry is written.
                    string qhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    SaveBusinessAonay(rAnomaly, hotelCode);
                    if (!string.IsNullOrEmpty(qhotelcode))
                    {
                        foreach (TRAnomaly anomaly in Thuins)
                        {
                            THXmlUpdown hXmlUpdown = new THXmlUpdown();
                            hXmlUpdown.Hotelcode = hotelCode;
                            hXmlUpdown.QlyHotelcode = qhotelcode;
                            this.SaveHXmlUpdown(hXmlUpdown, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.订单, "3", anomaly.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        //删除异动数据
        public string DeleteRAnomaly(MELREVIO.Server.Models.Room.TRAnomaly rAnomaly)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rAnomaly.HotelCode = hotelCode;
                TRRoom queryModel = new TRRoom();
                queryModel.HotelCode = hotelCode;
                queryModel.RoomNo = rAnomaly.NewRoom;
                List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(queryModel);
                if (rooms.Count < 0)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;//无此房间
                }
                if (rooms.Count == 1 && rooms[0].RoomStateCode != MELREVIO.Server.Common.Constants.FTBZ10)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;//房间非空净房
                }
                // Matching anomalies are collected before deletion because afterwards the search
                // could no longer find them, and their ids are still needed for the action "2"
                // upload records. No check-in log entry is written for a delete.
                List<TRAnomaly> anomalyList = BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.SearchRAnomaly(rAnomaly);

                if (BusinessDataAccessFacade.BusinessFacade.RAnomalyBusiness.DeleteRAnomaly(rAnomaly))
                {
                    string qhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    if (!string.IsNullOrEmpty(qhotelcode))
                    {
                        foreach (TRAnomaly anomaly in anomalyList)
                        {
                            THXmlUpdown hXmlUpdown = new THXmlUpdown();
                            hXmlUpdown.Hotelcode = hotelCode;
                            hXmlUpdown.QlyHotelcode = qhotelcode;
                            this.SaveHXmlUpdown(hXmlUpdown, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.订单, "2", anomaly.Id.ToString(), string.Empty, string.Empty, string.Empty);
                        }
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        //查询房间维修记录
        public MELREVIO.Server.Models.Utils.Page<MELREVIO.Server.Models.Room.TRRepairPlan> QueryRepairRecordPage(TRRepairPlan rRepairPlan, PageUtil pageUtil)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                // The first call fetches the requested page; when pageUtil is set, the same query
                // is run again without paging and its row count becomes the total. For example, 45
                // matching plans with a page size of 20 give a list of up to 20 rows and a total
                // of 45.
                IList<TRRepairPlan> rooms = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRepairRecordPage(rRepairPlan, pageUtil);
                if (pageUtil != null)
                {
                    // The total is found by loading every matching row and counting them.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRepairRecordPage(rRepairPlan, null).Count);
                }
                return new Page<MELREVIO.Server.Models.Room.TRRepairPlan> { List = rooms, pageUtil = pageUtil };
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Same paging as QueryRepairRecordPage, but the current user is not read, so the filter's
        /// own HotelCode is used exactly as the caller set it.
        /// </summary>
        public MELREVIO.Server.Models.Utils.Page<MELREVIO.Server.Models.Room.TRRepairPlan> QueryRepairRecordPage_Job(TRRepairPlan rRepairPlan, PageUtil pageUtil)
        {
            try
            {
                IList<TRRepairPlan> rooms = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRepairRecordPage(rRepairPlan, pageUtil);

                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRepairRecordPage(rRepairPlan, null).Count);
                }
                return new Page<MELREVIO.Server.Models.Room.TRRepairPlan> { List = rooms, pageUtil = pageUtil };
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        //查询房间维修计划
        public List<MELREVIO.Server.Models.Room.TRRepairPlan> SearchRRepairPlan(TRRepairPlan rRepairPlan)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchRRepairPlan(rRepairPlan);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns the business layer's rows as Hashtables, filtered by the caller's plan fields
        /// plus the user's hotel code.
        /// </summary>
        public IList<Hashtable> QueryRRepairPlan(TRRepairPlan rRepairPlan)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.QueryRRepairPlan(rRepairPlan);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        //删除房间维修计划
        public string DeleteRRepairPlan(TRRepairPlan rRepairPlan)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                if (BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.DeleteRRepairPlan(rRepairPlan))
                {
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        //修改房间维修计划
        public string UpdateRRepairPlan(TRRepairPlan rRepairPlan)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                // EndTime is always overwritten with the server's current time, and the room is
                // then moved out of repair below, whatever else the plan holds.
                rRepairPlan.EndTime = DateTime.Now;
                bool updated = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.UpdateRRepairPlan(rRepairPlan);
                // The room is found by RoomCode; FirstOrDefault gives null when none matches, and
                // then the room state is left alone and SUCCESS is returned.
                TRRoom rRoom = SearchRRoom(new TRRoom() { RoomCode = rRepairPlan.RoomCode }).FirstOrDefault();
                if (updated)
                {
                    // Rooms in OC or OD state keep their state and SUCCESS is returned; any other
                    // state is replaced below.
                    if (rRoom != null && !MELREVIO.Server.Core.Common.Constants.OC.Equals(rRoom.RoomStateCode) && !MELREVIO.Server.Core.Common.Constants.OD.Equals(rRoom.RoomStateCode))
                    {
                        // IsSetDirty equal to 1 sets the room to VD; any other value, null
                        // included, sends it through MakeCleanRoom to VC. Either way the plan
                        // update is already stored, so ERROR0 here means only the room change
                        // failed.
                        if (rRepairPlan.IsSetDirty == 1 && rRepairPlan.IsSetDirty != null)
                        {

                            if (UpdateRRoom_code(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.VD }).Equals(MELREVIO.Server.Core.Common.Constants.SUCCESS))
                            {
                                return MELREVIO.Server.Common.Constants.SUCCESS;
                            }
                            return MELREVIO.Server.Common.Constants.ERROR0;
                        }
                        if (MakeCleanRoom(new TRRoom { RoomStateCode = MELREVIO.Server.Core.Common.Constants.VC, RoomCode = rRepairPlan.RoomCode }, "").Equals(MELREVIO.Server.Core.Common.Constants.SUCCESS))
                        {
                            return MELREVIO.Server.Common.Constants.SUCCESS;
                        }
                        return MELREVIO.Server.Common.Constants.ERROR0;
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// Unlike UpdateRRepairPlan, this stamps neither the hotel code nor EndTime, and the room
        /// change depends on State: 2 moves the room to VD or VC as in the interactive update, 3
        /// moves it to OO, and any other value changes only the plan. The results of the room calls
        /// are not checked, so SUCCESS follows any stored plan update.
        /// </summary>
        public string UpdateRRepairPlan_Job(TRRepairPlan rRepairPlan)
        {
            try
            {
                bool updated = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.UpdateRRepairPlan(rRepairPlan);
                TRRoom rRoom = SearchRRoom(new TRRoom() { RoomCode = rRepairPlan.RoomCode }).FirstOrDefault();
                if (updated)
                {
                    if (rRepairPlan.State == 2 && rRepairPlan.State != null)
                    {
                        if (rRoom != null && !MELREVIO.Server.Core.Common.Constants.OC.Equals(rRoom.RoomStateCode) && !MELREVIO.Server.Core.Common.Constants.OD.Equals(rRoom.RoomStateCode))
                        {
                            if (rRepairPlan.IsSetDirty == 1 && rRepairPlan.IsSetDirty != null)
                            {
                                UpdateRRoom_Job(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.VD });
                            }
                            else
                            {
                                // "System" is passed where the interactive update passes an empty
                                // string.
                                MakeCleanRoom_Job(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.VC }, "System");
                            }
                        }

                    }
                    else if (rRepairPlan.State == 3 && null != rRepairPlan.State)
                    // 维修保养中 更改房间状态
                    {
                        if (rRoom != null && !MELREVIO.Server.Core.Common.Constants.OC.Equals(rRoom.RoomStateCode) && !MELREVIO.Server.Core.Common.Constants.OD.Equals(rRoom.RoomStateCode))
                        {
                            UpdateRRoom_Job(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.OO });
                        }
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {
                // Unlike the other methods here, the failure is logged before it is rethrown.
                log.Error("修改房间维修计划", e);
                throw new Exception(e.Message);
            }
        }
        //保存房间维修计划
        public string SaveRRepairPlan(TRRepairPlan rRepairPlan)
        {
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                rRepairPlan.HotelCode = hotelCode;
                if (BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SaveRRepairPlan(rRepairPlan))
                {
                    // The cast requires StartTime to hold a value. Only the dates are compared, so
                    // a start later today sets the room to OO at once, while a start tomorrow
                    // leaves the room unchanged here. The result of the room update is not
                    // checked.
                    if (((DateTime)rRepairPlan.StartTime).Date.CompareTo(DateTime.Now.Date) == 0)
                    {
                        UpdateRRoom_code(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.OO });
                    }
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Plans are saved one by one with no rollback: when a plan is found already in repair, the
        /// loop stops with that room's message, and earlier plans in the list stay saved. An empty
        /// list returns an empty string. Exceptions are turned into a returned "操作失败" message
        /// instead of being thrown, unlike the other methods.
        /// </summary>
        public string SaveRRepairPlanByBath(List<TRRepairPlan> rRepairPlanList)
        {
            string result = string.Empty;
            try
            {
                foreach (TRRepairPlan rRepairPlan in rRepairPlanList)
                {
                    //查询当前维修计划是否有正在维修的
                    List<TRRepairPlan> models = BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SearchRRepairPlan(rRepairPlan);
                    if (models.Count > 0)
                    {
                        result = models[0].RoomNo + "已处于维修状态！";
                        break;
                    }
                    string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                    rRepairPlan.HotelCode = hotelCode;
                    // The save's boolean is not checked, so result becomes SUCCESS after every
                    // plan that reaches the end of the loop body.
                    BusinessDataAccessFacade.BusinessFacade.RRepairPlanBusiness.SaveRRepairPlan(rRepairPlan);
                    if (((DateTime)rRepairPlan.StartTime).Date.CompareTo(DateTime.Now.Date) == 0)
                    {
                        UpdateRRoom_code(new TRRoom { RoomCode = rRepairPlan.RoomCode, RoomStateCode = MELREVIO.Server.Core.Common.Constants.OO });
                    }
                    result = MELREVIO.Server.Common.Constants.SUCCESS;
                }
            }
            catch (Exception e)
            {
                result = "操作失败" + e.Message;
            }
            return result;
        }
        #region<<千里眼xml文件上传>>
        /// <summary>
        /// Resets Flag and Num to 0 and stores the numeric value of the business type as Yt. For
        /// any type other than 菜单, both hotel codes are required, and the local code is checked
        /// first when both are missing. The upload XML is an XML declaration, then &lt;upload&gt;,
        /// then the CDATA-wrapped QlyHotelcode, then &lt;objs&gt;, then the fragment from SaveHXml,
        /// then &lt;/objs&gt;&lt;/upload&gt;. A record is stored only when SaveHXml returns a
        /// non-empty fragment; otherwise nothing is stored and no error is raised.
        /// </summary>
        private void SaveHXmlUpdown(MELREVIO.Server.Models.Hotel.THXmlUpdown hXmlUpdown, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType yt, string action, string whereid, string whereparame1, string whereparame2,string islink)
        {
            hXmlUpdown.Flag = 0;
            hXmlUpdown.Num = 0;
            hXmlUpdown.Yt = Convert.ToString((int)yt);
            string hotelcode = hXmlUpdown.QlyHotelcode;
            if (MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.菜单 != yt)
            {
                if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode) || string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                {
                    if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode))
                    {
                        throw new Exception("千里眼上传时本地宾馆代码不能为空，必填");
                    }
                    if (string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                    {
                        throw new Exception("千里眼上传时千里眼宾馆代码不能为空，必填");
                    }
                }
                else
                {
                    try
                    {
                        // Full-width commas become ASCII commas, so an id list such as "12，13"
                        // reaches the business layer as "12,13".
                        whereid = whereid.Replace("，", ",");
                        string hotelCodeXml = string.Empty;
                        string upMessage = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";

                        hotelCodeXml = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                        if (action.Equals("1") && yt.Equals(MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.菜单))
                        {
                            hotelCodeXml = string.Empty;
                        }
                        upMessage += hotelCodeXml;
                        upMessage += "<objs>";
                        string returnXml = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2,islink);
                        if (!string.IsNullOrEmpty(returnXml))
                        {
                            upMessage += returnXml;
                            upMessage += "</objs></upload>";
                            hXmlUpdown.SXml = upMessage;

                            bool result = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure, including one from SaveHXml, is rethrown with the business
                        // type name placed before the original message.
                        throw new Exception("千里眼保存数据失败:业务为" + yt.ToString() + e.Message);
                    }
                }
            }
            else
            {
                // The 菜单 branch skips the hotel code checks, so an empty QlyHotelcode still
                // produces an empty hotelCode element.
                try
                {
                    whereid = whereid.Replace("，", ",");
                    string hotelCodeXml = string.Empty;
                    string upMessage = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";

                    hotelCodeXml = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                    // For 菜单 with action "1", the hotelCode element is left out, so the message
                    // starts with <upload><objs>.
                    if (action.Equals("1") && yt.Equals(MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.菜单))
                    {
                        hotelCodeXml = string.Empty;
                    }
                    upMessage += hotelCodeXml;
                    upMessage += "<objs>";
                    string returnXml = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2, islink);
                    if (!string.IsNullOrEmpty(returnXml))
                    {
                        upMessage += returnXml;
                        upMessage += "</objs></upload>";
                        hXmlUpdown.SXml = upMessage;

                        bool result = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("千里眼保存数据失败:业务为" + yt.ToString() + e.Message);
                }
            }
        }
        #endregion
        /// <summary>
        /// Fills one TUCheckInLog with the hotel code and the current user's IP and name, then
        /// writes zero, one or two entries depending on the anomaly type. The same log object is
        /// reused, so a second entry overwrites the order, name, room and detail fields of the
        /// first.
        /// </summary>
        private void SaveBusinessAonay(MELREVIO.Server.Models.Room.TRAnomaly ura, string hotelCode)
        {
            //Log manager
            MELREVIO.Server.Models.User.TUCheckInLog tul = new TUCheckInLog();
            tul.HotelCode = hotelCode;
            MELREVIO.Server.Models.Hotel.THUser thUser = MELREVIO.Server.Service.Common.User.GetUser();
            tul.Ip = thUser.Ip;
            tul.Creater = thUser.Name;
            // YD-XZ returns before the business type is worked out, and YD-DDSS returns just
            // after, so neither writes a log entry.
            if (ura.AnomalyTypeCode == "YD-XZ")
            {
                return;
            }
            tul.BusinessType = Logtype.GetBusinesstype("订单异动日志", YdByChinese(ura.AnomalyTypeCode));
            string roomS = null;



            if (ura.AnomalyTypeCode.Equals("YD-DDSS"))
            {
                return;
            }
            if (ura.AnomalyTypeCode.Equals("YD-FJHD"))
            {
                // The order is looked up by room number within the hotel, and the first match is
                // used; First() throws when the room has no order.
                TUOrder oldOrder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomNo = (ura.OldRoom), Hotelcode = hotelCode }).First();
                tul.OrderNo = oldOrder.OrderNo;

                tul.Name = oldOrder.Name;
                tul.RoomNo = ura.OldRoom;
                tul.BusinessDetail = "订单异动日志(" + YdByChinese(ura.AnomalyTypeCode) + "/房间号:" + ura.OldRoom + "/原房价活动:" + ura.OldPricePlan + "/原房价" + ura.OldPrice + "/新房价活动：" + ura.NewPricePlan + "/新房价" + ura.NewPrice + ")";
                // Bigbusinesstype is the first two characters of BusinessType, and Substring
                // throws if it is shorter than that.
                tul.Bigbusinesstype = tul.BusinessType.Substring(0, 2);
                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tul);
            }

            // Any anomaly with a NewRoom, YD-FJHD included, writes an entry for the order in the
            // new room, so YD-FJHD with a NewRoom writes two entries.
            if (ura.NewRoom != null)
            {
                TUOrder newOrder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RoomNo = (ura.NewRoom), Hotelcode = hotelCode }).First();
                tul.OrderNo = newOrder.OrderNo;
                tul.Name = newOrder.Name;
                tul.RoomNo = ura.NewRoom;
                // This is the default detail; YD-BZ and YD-LF replace it below.
                tul.BusinessDetail = "订单异动日志(" + YdByChinese(ura.AnomalyTypeCode) + "/原房间号:" + ura.OldRoom + "/新房间号：" + ura.NewRoom + "/原房价:" + ura.OldPrice + "/新房房价:" + ura.NewPrice + ")";


                if (ura.AnomalyTypeCode.Equals("YD-BZ"))
                {
                    // The due checkout time comes from the new room's order, not from the anomaly.
                    tul.BusinessDetail = "订单异动日志(" + YdByChinese(ura.AnomalyTypeCode) + "/原房间号:" + ura.OldRoom + "/新房间号：" + ura.NewRoom + "/原标准类型:" + ura.OldPricePlan + "/原房价:" + ura.OldPrice + "/新标准类型:" + ura.NewPricePlan + "/新房房价:" + ura.NewPrice + "/预离时间：" + newOrder.DueCheckOutTime + ")";

                }
                if (ura.AnomalyTypeCode.Equals("YD-LF"))
                {
                    // The relation code is taken from the first relation row of the new room's
                    // order, then every order sharing that code adds its room number with a
                    // leading space. For example, orders in rooms 101 and 102 give " 101 102",
                    // because concatenating the initial null adds nothing.
                    string relaCode = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = newOrder.OrderNo }).First().RelaCode;
                    List<TUOrderRela> rela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { RelaCode = (relaCode) });
                    foreach (TUOrderRela orderRela in rela)
                    {
                        string tempRoomNo = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = orderRela.OrderNo }).First().RoomNo;
                        roomS = roomS + " " + tempRoomNo;
                    }
                    tul.BusinessDetail = "订单异动日志(" + YdByChinese(ura.AnomalyTypeCode) + "/房间:/" + roomS + "加入联房";
                }
                if (ura.AnomalyTypeCode.Equals("YD-LXF"))
                {
                    tul.BusinessDetail = "订单异动日志(" + YdByChinese(ura.AnomalyTypeCode) + "/房间:/" + roomS;

                }
                tul.Bigbusinesstype = tul.BusinessType.Substring(0, 2);
                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tul);
            }



        }
        /// <summary>
        /// Maps an anomaly type code to its Chinese label for log text; any code not listed, null
        /// included, gets the default label 续住. For example, "YD-HF" gives 换房.
        /// </summary>
        string YdByChinese(string lx)
        {
            string body = string.Empty;
            switch (lx)
            {
                case "YD-HF":
                    body = "换房";
                    break;
                case "YD-FJ":
                    body = "更改房价";
                    break;
                case "YD-LXF":
                    body = "零消费退房";
                    break;
                case "YD-KR":
                    body = "更改客人信息";
                    break;
                case "YD-BZ":
                    body = "更改入住标准";
                    break;
                case "YD-LF":
                    body = "联房";
                    break;
                case "YD-TD":
                    body = "团队";
                    break;
                case "YD-DDSS":
                    body = "更改订单所属";
                    break;
                case "YD-FJHD":
                    body = "更改房价活动";
                    break;

                default:
                    body = "续住";
                    break;
            }
            return body;
        }
        # region 全房锁功能开关，判断全房全否锁定
        /// <summary>
        /// Stamps the user's hotel code and has no try/catch, so exceptions reach the caller with
        /// their original type, unlike the other public methods here.
        /// </summary>
        public string UpdateAllRoomLockCol(MELREVIO.Server.Models.Room.TRRoom rRoom)
        {
            rRoom.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            bool results = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.UpdateAllRoomLockCol(rRoom);
            if (results)
            {
                return MELREVIO.Server.Common.Constants.SUCCESS;
            }
            return MELREVIO.Server.Common.Constants.ERROR0;
        }
        # endregion
    }
}
