/*
 * Quartz job that moves rooms from state OC to OD once the check-in time on their orders has
 * passed, scheduled separately for each hotel. A bootstrap run under the key name
 * ChangeRoomStatusTemp reads the ZKZZ constants and registers one ChangeRoomStatus-{hotel code}
 * trigger per hotel. Each trigger first fires at that hotel's configured HH:mm tomorrow. Each
 * per-hotel run takes the hotel code from its key name, updates the rooms, writes a state log
 * entry and pushes the room codes to the session. It then re-registers itself to fire a day later,
 * so all schedule state lives in the Quartz scheduler under these names.
 */
namespace MELREVIO.Server.Service.Jobs.Impl
{
    using MELREVIO.Server.Business.Hotel;
    using MELREVIO.Server.Business.Hotel.Impl;
    using MELREVIO.Server.Business.Room.Impl;
    using MELREVIO.Server.Business.User.Impl;
    using MELREVIO.Server.Common;
    using MELREVIO.Server.Core.Common;
    using MELREVIO.Server.Models.Hotel;
    using MELREVIO.Server.Models.Room;
    using MELREVIO.Server.Models.User;
    using MELREVIO.Server.Service.Common;
    using Constants = MELREVIO.Server.Service.Common.Constants;
    using log4net;
    using Quartz;
    using System;
    using System.Collections.Generic;

    public class AlterCheckInRoomStatusImpl : IJob
    {
        private static log4net.ILog log = LogManager.GetLogger(typeof(EveryDayJobImpl));

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            try
            {
                log.Info("进入AlterCheckInRoomStatusImpl:" + context.JobDetail.Key.Name);

                // The key name picks the branch: the fixed bootstrap name schedules the per-hotel
                // jobs, and any other name is read as ChangeRoomStatus-{hotel code}.
                if (context.JobDetail.Key.Name == "ChangeRoomStatusTemp")
                {
                    //每天0晨1天启动一次
                    //每天零晨启动该服务  启动一天名称为ChangeRoomStatus-{酒店Code}  时间每个酒店的配置
                    InsertNewJob();
                }
                else
                {
                    // Takes the text after the first '-'. A name with no '-' throws
                    // IndexOutOfRangeException, which the catch below logs, and a hotel code
                    // containing '-' is cut at its own dash, e.g. ChangeRoomStatus-A-1 yields A.
                    var hotelCode = (context.JobDetail.Key.Name).Split('-')[1];
                    ChangeRoomStatusByHotelCode(hotelCode);
                }

                log.Info("结束AlterCheckInRoomStatusImpl:" + context.JobDetail.Key.Name);
            }
            catch (System.Exception ex)
            {
                // Every exception is logged and swallowed, so Quartz always sees the job complete
                // normally.
                log.Error(ex.Message, ex);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Registers a first-run trigger for each hotel listed under the ZKZZ constant, reading
        /// FirstValue as HH:mm. Hotels that already have a ChangeRoomStatus-{hotel code} trigger
        /// are left alone, so repeated bootstrap runs add no duplicates.
        /// </summary>
        private static void InsertNewJob()
        {
            IHSysConstantBusiness hHSysConstantBusiness = SpringContextHolder<IHSysConstantBusiness>.GetObject("HSysConstantBusiness");
            THSysConstant tHSysConstantModel = new THSysConstant();
            tHSysConstantModel.Code = Constants.ZKZZ;
            List<THSysConstant> tHSysConstantModelList = hHSysConstantBusiness.SearchHSysConstant(tHSysConstantModel);
            foreach (THSysConstant item in tHSysConstantModelList)
            {
                string strTime = "01:00";
                strTime = item.FirstValue;
                // FirstValue must contain a ':' with numeric parts on both sides. Otherwise the
                // conversion below throws, and Execute's catch ends the loop for the hotels not
                // yet processed.
                string[] rzArray = strTime.Split(':');

                DateTime first = DateTime.Now;
                // Tomorrow's midnight plus the configured hours and minutes. For example, now
                // 23:00 with 01:30 gives tomorrow 01:30, so the interval below is 2.5 h =
                // 9,000,000 ms.
                DateTime end = DateTime.Now.AddDays(1).Date.AddHours(Convert.ToDouble(rzArray[0])).AddMinutes(Convert.ToDouble(rzArray[1]));
                ITrigger tri = QuartzBusiness.sfFactory.GetScheduler().GetAwaiter().GetResult().GetTrigger(new TriggerKey("ChangeRoomStatus-" + item.HotelCode
                        , QuartzBusiness.TRIGGER_GROUP_NAME)).GetAwaiter().GetResult();

                double interval = (end - first).TotalMilliseconds;
                if (tri == null)
                {
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<AlterCheckInRoomStatusImpl>("ChangeRoomStatus-" + item.HotelCode
                     , interval);
                }
            }
        }

        /// <summary>
        /// Single-trigger variant keyed ChangeRoomStatus that applies the first ZKZZ constant to
        /// every hotel, defaulting to 01:00 when there are none. With no trigger yet it only
        /// schedules one. Otherwise it updates rooms only when called near the trigger's next fire
        /// time, then force-reschedules for tomorrow's configured time.
        /// </summary>
        private static void ChangeRoomStatus()
        {
            try
            {
                RRoomBusiness riRoomBusiness = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");

                UOrderBusiness iUOrderBusiness = SpringContextHolder<UOrderBusiness>.GetObject("UOrderBusiness");

                HHotelBusiness iHHotelBusiness = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");

                IHSysConstantBusiness hHSysConstantBusiness = SpringContextHolder<HSysConstantBusiness>.GetObject("HSysConstantBusiness");



                TRRoom tRRoom = new TRRoom();
                // Only rooms currently in state OC are candidates.
                tRRoom.RoomStateCode = Constants.OC;

                THSysConstant tHSysConstantModel = new THSysConstant();
                tHSysConstantModel.Code = Constants.ZKZZ;
                List<THSysConstant> tHSysConstantModelList = hHSysConstantBusiness.SearchHSysConstant(tHSysConstantModel);
                string strTime = "01:00";
                if (tHSysConstantModelList.Count > 0)
                {
                    strTime = tHSysConstantModelList[0].FirstValue;
                }
                string[] rzArray = strTime.Split(':');

                List<TRRoom> tRRoomList = riRoomBusiness.SearchRRoom(tRRoom);
                DateTime first = DateTime.Now;
                DateTime end = DateTime.Now.AddDays(1).Date.AddHours(Convert.ToDouble(rzArray[0])).AddMinutes(Convert.ToDouble(rzArray[1]));
                ITrigger tri = QuartzBusiness.sfFactory.GetScheduler().GetAwaiter().GetResult().GetTrigger(
                    new TriggerKey("ChangeRoomStatus"
                        , QuartzBusiness.TRIGGER_GROUP_NAME)).GetAwaiter().GetResult();

                double interval = (end - first).TotalMilliseconds;
                if (tri == null)
                {
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<AlterCheckInRoomStatusImpl>("ChangeRoomStatus"
                     , interval);
                }
                else
                {

                    var firstTime = tri.GetNextFireTimeUtc().Value.DateTime;
                    TimeSpan s = new TimeSpan();
                    if (firstTime != null)
                    {
                        s = first.Subtract(firstTime);
                    }
                    // Runs the update when now is no more than 30 s before the next fire time, or
                    // any time after it. With the next fire at 01:00:00, now 00:59:45 gives s =
                    // -15 s and proceeds, while now 00:59:00 gives -60 s and skips both the update
                    // and the reschedule.
                    if (firstTime == null || s > new TimeSpan(0, 0, -30))
                    {
                        if (tRRoomList.Count > 0)
                        {
                            foreach (var item in tRRoomList)
                            {
                                TUOrder tUOrder = new TUOrder();
                                tUOrder.RoomCode = item.RoomCode;
                                List<TUOrder> tUOrderList = iUOrderBusiness.SearchUOrder(tUOrder);
                                if (tUOrderList.Count > 0)
                                {
                                    // Today's configured time. A room is switched only when its
                                    // first matching order checked in before it, e.g. with config
                                    // 01:00, a check-in at 22:00 yesterday qualifies.
                                    var tIme = DateTime.Now.Date.AddHours(Convert.ToDouble(rzArray[0])).AddMinutes(Convert.ToDouble(rzArray[1])); ;

                                    if (tIme > tUOrderList[0].CheckInTime.Value)
                                    {
                                        List<THHotel> thHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                                          new THHotel { HotelCode = item.HotelCode });
                                        // Expects the hotel lookup to return at least one row; an
                                        // empty result throws, and the catch below stops the
                                        // remaining rooms.
                                        string qlyhotelcode = thHotel[0].QlyHotelCode;
                                        riRoomBusiness.UpdateRRoom(new TRRoom { Id = item.Id, RoomStateCode = Constants.OD }, qlyhotelcode, item.HotelCode);
                                        SessionEx.AddRoomListToSeeion(item.RoomCode);
                                    }
                                }
                            }

                        }
                        //当前时间
                        first = DateTime.Now;
                        // Recomputed from the current time after the room loop, so the delay still
                        // lands on the same configured time tomorrow.
                        interval = (end - first).TotalMilliseconds;

                        QuartzBusiness.GetInstance().AddSimpleJobForce<AlterCheckInRoomStatusImpl>("ChangeRoomStatus"
                          , interval);

                    }
                }
            }
            catch (System.Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Per-hotel run: every order of the hotel whose CheckInTime has already passed gets its
        /// room set to OD by room code, logged and collected. The session update and the 24-hour
        /// reschedule happen only when the hotel has at least one order. With none, this method
        /// schedules no further run.
        /// </summary>
        private static void ChangeRoomStatusByHotelCode(string hotelCode)
        {
            try
            {
                RRoomBusiness riRoomBusiness = SpringContextHolder<RRoomBusiness>.GetObject("RRoomBusiness");

                UOrderBusiness iUOrderBusiness = SpringContextHolder<UOrderBusiness>.GetObject("UOrderBusiness");

                HHotelBusiness iHHotelBusiness = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");

                IHSysConstantBusiness hHSysConstantBusiness = SpringContextHolder<HSysConstantBusiness>.GetObject("HSysConstantBusiness");


                TUOrder tUOrder = new TUOrder();
                tUOrder.Hotelcode = hotelCode;
                var tUOrderList = iUOrderBusiness.SearchUOrder(tUOrder);
                List<string> roomList = new List<string>();
                if (tUOrderList.Count > 0)
                {
                    foreach (var item in tUOrderList)
                    {
                        var time = DateTime.Now;
                        // CheckInTime must be set. A null value throws, is logged below, and skips
                        // both the rest of this hotel's orders and the reschedule.
                        if (time > item.CheckInTime.Value)
                        {
                            List<THHotel> thHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(
                                  new THHotel { HotelCode = hotelCode });
                            string qlyhotelcode = thHotel[0].QlyHotelCode;
                            riRoomBusiness.UpdateRRoom(new TRRoom { RoomCode = item.RoomCode, RoomStateCode = Constants.OD }, qlyhotelcode, hotelCode);

                            // Written after the room update. Its failures are swallowed inside
                            // UpdateRoomStatelog, so they never stop the loop.
                            UpdateRoomStatelog(new TRRoom { RoomNo = item.RoomNo, HotelCode = hotelCode });
                            roomList.Add(item.RoomCode);
                        }
                    }
                    // Called once with all switched rooms, even when the list is empty.
                    SessionEx.AddRoomListToSeeion(roomList);

                    // Always one day, 86,400,000 ms, so the next run comes a day after this one
                    // rather than at the configured HH:mm.
                    var ss = (DateTime.Now.AddDays(1) - DateTime.Now).TotalMilliseconds;

                    QuartzBusiness.GetInstance().AddSimpleJobForce<AlterCheckInRoomStatusImpl>("ChangeRoomStatus-" + hotelCode
                                        , ss);
                }
            }
            catch (System.Exception ex)
            {
                log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Reads the value as seconds since the Unix epoch and returns a DateTime with
        /// DateTimeKind.Unspecified. For example, 3600 gives 09:00 on the epoch day.
        /// </summary>
        public DateTime ConvertIntDatetime(double utc)   //转换UTC时间到北京时间（东八区）  
        {
            // The base is the UTC epoch, and 8 hours are added on top of that.
            DateTime startTime = new System.DateTime(1970, 1, 1);
            startTime = startTime.AddSeconds(utc);    //Unix时间戳的计时单位是秒  
            startTime = startTime.AddHours(8);   //东八区加8小时  
            return startTime;
        }

        /// <summary>
        /// Records a fixed OC to OD transition by room number, stamped with the local time and the
        /// creator System. Any exception, including failure to resolve the log service, is
        /// discarded.
        /// </summary>
        private static void UpdateRoomStatelog(TRRoom trRoom)
        {
            try
            {
                RRoomStateLogBusiness iRRoomStateLogBusiness = SpringContextHolder<RRoomStateLogBusiness>.GetObject("RRoomStateLogBusiness");

                TRRoomStateLog tRRoomStateLog = new TRRoomStateLog();
                tRRoomStateLog.ChangeTime = DateTime.Now;
                tRRoomStateLog.Creater = "System";
                tRRoomStateLog.HotelCode = trRoom.HotelCode;
                tRRoomStateLog.RoomNum = trRoom.RoomNo;
                tRRoomStateLog.OldState = Constants.OC;
                tRRoomStateLog.NewState = Constants.OD;
                tRRoomStateLog.IsContinueLive = "0";
                iRRoomStateLogBusiness.SaveRRoomStateLog(tRRoomStateLog);
            }
            catch (Exception)
            {
            }
        }
    }
}
