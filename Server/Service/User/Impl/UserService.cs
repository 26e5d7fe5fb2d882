/*
 * Issues, takes back and voids breakfast vouchers for hotel orders, saving voucher records, order
 * breakfast counts and, optionally, account charges through the business facade. Vouchers carry
 * one of three states: "发放" (issued), "回收" (taken back) and "废弃" (voided). On a room change,
 * AbandonedBreakFast voids each live Type 1 voucher in the old room and reissues it to the new
 * room, while SendBreakFast with ischange sizes new vouchers from the voided count minus the
 * taken-back count. CommBreakFast stamps the current user's hotel and the first shift found for it
 * onto vouchers before they are written. Failures reach callers as a new Exception whose message
 * has a prefix added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.User.Impl;

using MELREVIO.Server.Service.Common;
using System.Web.Script.Serialization;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Common;
using log4net;
using System.Collections;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Common;
namespace MELREVIO.Server.Service.User.Impl
{
    [System.ServiceModel.ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {

        /// <summary>
        /// 发放早餐券
        /// </summary>
        public string SendBreakFast(TUOrder tuorder,bool ischange,string oldroomno,string userId,TUBreakfastVoucher tubreakfast = null, bool IsAutoAddRoomPrice = false)
        {
            #region
            // Any failure inside, including the Days check below, is rethrown as a new Exception
            // with "发放早餐券失败:" put before the original message, so the Days message arrives with
            // that prefix twice.
            try
            {

                // A null or empty Breakfast count issues nothing and returns SUCCESS.
                if (!string.IsNullOrEmpty(tuorder.Breakfast) )
                {
                    if(tuorder.Days<=0)
                    {
                        throw new Exception("发放早餐券失败:天数小于零。");
                    }
                    // A non-numeric count makes Convert.ToInt32 throw, and the error is wrapped
                    // below. A count of zero or less goes to the else branch, which logs and still
                    // returns SUCCESS.
                    if (Convert.ToInt32(tuorder.Breakfast) > 0)
                    {

                        // One voucher is saved per day of the stay, so Days = 3 gives three saves.
                        for (int length = 0; length < tuorder.Days; length++)
                        {


                            string standname = string.Empty;
                            List<TUOrder> SenlistOrder = null;
                            // The stored order is read again on every pass, and its first match
                            // supplies the room number and room standard.
                            SenlistOrder = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = tuorder.OrderNo, Hotelcode = tuorder.Hotelcode });

                            if (SenlistOrder.Count() > 0)
                            {
                                int zaocnumber = Convert.ToInt32(tuorder.Breakfast);

                                // Writing the parsed value back normalises the text, so "02"
                                // becomes "2".
                                tuorder.Breakfast = zaocnumber.ToString();
                                if (string.IsNullOrEmpty(tuorder.RoomNo))
                                {
                                    // The room number is filled only when the caller left it
                                    // empty. A null stored room becomes an empty string.
                                    tuorder.RoomNo = SenlistOrder.First().RoomNo == null ? string.Empty : SenlistOrder.First().RoomNo;
                                }
                                // The stored order's standard always replaces the caller's value,
                                // and it is the code used by the three lookups below.
                                tuorder.Standard = SenlistOrder.First().Standard;
                                // Only the breakfast count is sent in this update, keyed by order
                                // number and hotel code.
                                MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder() { OrderNo = tuorder.OrderNo, Hotelcode = tuorder.Hotelcode, Breakfast = tuorder.Breakfast });
                            }
                            List<THStandard> standardmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { HotelCode = tuorder.Hotelcode, StandardCode = tuorder.Standard });
                            List<TRSpecialRoom> searmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { HotelCode = tuorder.Hotelcode, PlanCode = tuorder.Standard });
                            List<TRHourRoom> hourmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { HotelCode = tuorder.Hotelcode, ZCode = tuorder.Standard });

                            // The three name lookups run in order and later matches overwrite
                            // earlier ones, so an hourly-room name beats a special-plan name,
                            // which beats a standard-room name.
                            if (standardmodel.Count > 0)
                            {
                                standname = standardmodel.First().StandardName;
                            }
                            if (searmodel.Count > 0)
                            {
                                standname = searmodel.First().Planname;
                            }
                            if (hourmodel.Count > 0)
                            {
                                standname = hourmodel.First().ZName;
                            }



                            // The caller's tubreakfast object is filled in place and saved again
                            // on each pass. Every day overwrites the previous day's fields and
                            // takes a new serial number from GetSerialNo("ZCQ"). If no object is
                            // passed, this first assignment throws and the error is wrapped.
                            tubreakfast.ShifNo = tuorder.InClassNo;
                            tubreakfast.Remark = tuorder.Remark;
                            tubreakfast.StandardName = standname;
                            tubreakfast.HotelCode = tuorder.Hotelcode;
                            tubreakfast.BreakfastNo = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("ZCQ");
                            tubreakfast.State = "发放";
                            tubreakfast.Num = string.IsNullOrEmpty(tuorder.Breakfast) ? 0 : Convert.ToInt32(tuorder.Breakfast);
                            tubreakfast.OrderNo = tuorder.OrderNo;
                            tubreakfast.RoomNo = tuorder.RoomNo;
                            tubreakfast.RoomPrice = tuorder.Price;
                            tubreakfast.CreateTime = DateTime.Now;
                            // Type and Price keep any values the caller set. Otherwise they
                            // default to 1 and 0.
                            tubreakfast.Type = tubreakfast.Type == null ? (int?)1 : tubreakfast.Type;

                            tubreakfast.Price = tubreakfast.Price == null ? (decimal?)0 : tubreakfast.Price;


                            // An order with no standard gets this fixed name, whatever the lookups
                            // returned.
                            if (tuorder.Standard == null)
                            {
                                tubreakfast.StandardName = "散客入住";
                            }

                            // Dates count back from the due check-out day. With check-out on the
                            // 10th and Days = 3, the vouchers are dated the 10th, 9th and 8th.
                            tubreakfast.Valid_date = ((DateTime)tuorder.DueCheckOutTime).Date.AddDays(-length);
                            //最后一天
                            if (hourmodel.Count > 0)
                            {
                                // For an hourly room whose due check-out is today, every pass uses
                                // the current date and time as the valid date instead.
                                if (((DateTime)tuorder.DueCheckOutTime).Date == DateTime.Now.Date)
                                {
                                    tubreakfast.Valid_date = DateTime.Now;
                                }
                            }



                            // On a room change the count is not taken from the order. It comes
                            // from earlier Type 1 vouchers in the old room that share this valid
                            // date.
                            if (ischange)
                            {

                                // Taken-back vouchers for this date in the old room, used to
                                // reduce the count.
                                List<TUBreakfastVoucher> rebreakfastlist = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucherPage(new TUBreakfastVoucher() { HotelCode = tuorder.Hotelcode, OrderNo = tuorder.OrderNo, State = "回收", Valid_date2 = tubreakfast.Valid_date, RoomNo = oldroomno, Type = 1 }, null);

                                int totalrebreakfast = 0;

                                rebreakfastlist.ToList().ForEach(m => { totalrebreakfast += Convert.ToInt32(m.Num); });

                                List<TUBreakfastVoucher> sendbreakfastlist = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucherPage(new TUBreakfastVoucher() { HotelCode = tuorder.Hotelcode, OrderNo = tuorder.OrderNo, State = "废弃", Valid_date2 = tubreakfast.Valid_date, RoomNo = oldroomno, Type = 1 }, null);


                                // The count is replaced only when voided vouchers exist. For
                                // example, 4 voided and 1 taken back gives Num = 3. With none
                                // voided, Num stays at the order's breakfast count.
                                if (sendbreakfastlist.Count > 0)
                                {
                                    int totalsendbreakfast = 0;
                                    sendbreakfastlist.ToList().ForEach(m => { totalsendbreakfast += Convert.ToInt32(m.Num); });
                                    int breakfastNUM = totalsendbreakfast - totalrebreakfast;
                                    tubreakfast.Num = breakfastNUM;
                                }

                            }

                            tubreakfast.Creater = userId;

                            // When set, each day's vouchers are also charged to the order's
                            // account before the voucher is saved.
                            if (IsAutoAddRoomPrice)
                            {
                                //插入到原来订单的账单中
                                var accountsmodel = new THAccounts();
                                accountsmodel.HotelCode = tuorder.Hotelcode;
                                accountsmodel.No = tuorder.OrderNo;
                                accountsmodel.RoomNo = tuorder.RoomNo;
                                accountsmodel.ConsumeTime = DateTime.Now;
                                accountsmodel.BusinessType = "YW-SR-XF-CY";
                                accountsmodel.BusinessDetail = "早餐券";
                                // The charge is unit price times count. For example, 15 × 2 = 30.
                                // With the default price of 0, the entry carries no money.
                                accountsmodel.Money = tubreakfast.Price * tubreakfast.Num;
                                accountsmodel.Num = tubreakfast.Num;
                                accountsmodel.ArchivesNo = tuorder.ArchivesNo;
                                accountsmodel.ClassNo = tuorder.InClassNo;
                                accountsmodel.Creater = tubreakfast.Creater;
                                accountsmodel.CreateTime = DateTime.Now;
                                // The payment method is the hotel code with a fixed suffix
                                // appended.
                                accountsmodel.PaymentMethod = tuorder.Hotelcode + "000001";
                                accountsmodel.RoomCode = tuorder.RoomCode;
                                BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(accountsmodel);
                            }

                            // A false result stops the loop. Vouchers and charges saved for
                            // earlier days stay in place.
                            bool result = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(tubreakfast);

                            if (!result)
                            {
                                throw new Exception("发放早餐券失败");
                            }


                        }
                    }
                    else
                    {
                        log.Error("不允许发送数量为0的早餐券");
                        return Constants.SUCCESS;
                    }
                }
                return Constants.SUCCESS;

            }
            catch (Exception e)
            {

                throw new Exception("发放早餐券失败:" + e.Message);
            }
            #endregion

        }

        /// <summary>
        /// 回收早餐券
        /// </summary>
        public string RecoveryBreakFast(TUOrder tuorder)
        {
            #region
            try
            {
                // Writes a single take-back record for the order's current breakfast count, not
                // one per day.
                TUBreakfastVoucher model = new TUBreakfastVoucher();
                // This shift number is replaced by CommBreakFast further down.
                model.ShifNo = tuorder.InClassNo;
                string standname = string.Empty;
                // The name lookup follows the same precedence as in SendBreakFast: hourly room,
                // then special plan, then standard.
                List<THStandard> standardmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { HotelCode = tuorder.Hotelcode, StandardCode = tuorder.Standard });
                List<TRSpecialRoom> searmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new TRSpecialRoom() { HotelCode = tuorder.Hotelcode, PlanCode = tuorder.Standard });
                List<TRHourRoom> hourmodel = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new TRHourRoom() { HotelCode = tuorder.Hotelcode, ZCode = tuorder.Standard });

                if (standardmodel.Count > 0)
                {
                    standname = standardmodel.First().StandardName;
                }
                if (searmodel.Count > 0)
                {
                    standname = searmodel.First().Planname;
                }
                if (hourmodel.Count > 0)
                {
                    standname = hourmodel.First().ZName;
                }
                // The order's breakfast count is updated before the voucher is saved, so it stays
                // updated even if the save below fails.
                MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(new TUOrder() { OrderNo = tuorder.OrderNo, Hotelcode = tuorder.Hotelcode, Breakfast = tuorder.Breakfast });
                model.HotelCode = tuorder.Hotelcode;
                model.StandardName = standname;
                model.BreakfastNo = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("ZCQ");
                model.State = "回收";
                // An empty breakfast value records a take-back of 0.
                model.Num = string.IsNullOrEmpty(tuorder.Breakfast) ? 0 : Convert.ToInt32(tuorder.Breakfast);
                model.OrderNo = tuorder.OrderNo;
                model.RoomNo = tuorder.RoomNo;
                model.CreateTime = DateTime.Now;
                // A take-back is dated to the moment it is recorded, not to a stay day.
                model.Valid_date = DateTime.Now;
                // The creator is the logged-in user, whereas SendBreakFast takes the user id as a
                // parameter.
                model.Creater = Common.User.GetUser().UserId;
                model.Type = 1;
                model.RoomPrice = tuorder.Price;
                CommBreakFast(model);
                bool result = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(model);
                if (!result)
                {
                    // The inner message is then wrapped again by the catch below with the same
                    // prefix.
                    throw new Exception("回收早餐券失败");
                }
                return Constants.SUCCESS;
            }
            catch (Exception e)
            {
                throw new Exception("回收早餐券失败:" + e.Message);
            }
            #endregion
        }

        /// <summary>
        /// 废弃早餐券
        /// </summary>
        public string AbandonedBreakFast(string orderno, string oldroomno, string remark,string hotelcode,string newRoomNo, decimal _NewPrice) {

            #region
            try
            {
                // Every voucher for the order and old room is loaded, with no date filter.
                List<TUBreakfastVoucher> breakfastlist = BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucherPage(new TUBreakfastVoucher() { OrderNo = orderno, HotelCode = hotelcode ,RoomNo=oldroomno},null).ToList();

                
                
                // Every voucher for the order in the old room that is neither voided nor a take-back
                // is processed. Only Type 1 vouchers are voided and reissued, and other types are left untouched.
                foreach (TUBreakfastVoucher BreakfastVoucherModel in breakfastlist.Where(p => p.State != "废弃" && p.State != "回收").ToList())
                {
                    // Vouchers of other types pass the state filter but are left unchanged.
                    if (BreakfastVoucherModel.Type == 1)
                    {
                        TUBreakfastVoucher tubreakfast = new TUBreakfastVoucher();
                        // tubreakfast now refers to the loaded record itself, and the new object
                        // made on the line above is dropped. Of the copies below, only State,
                        // Remark, OrderNo and Creater change the record's values.
                        tubreakfast = BreakfastVoucherModel;
                        tubreakfast.State = "废弃";
                        tubreakfast.RoomNo = BreakfastVoucherModel.RoomNo;
                        tubreakfast.Num = BreakfastVoucherModel.Num;
                        tubreakfast.StandardName = BreakfastVoucherModel.StandardName;
                        tubreakfast.Remark = remark;
                        tubreakfast.OrderNo = orderno;
                        tubreakfast.CreateTime = BreakfastVoucherModel.CreateTime;
                        tubreakfast.Valid_date = BreakfastVoucherModel.Valid_date;
                        tubreakfast.Creater = Common.User.GetUser().UserId;
                        tubreakfast.Id = BreakfastVoucherModel.Id;
                        // Replaces the hotel code and shift with those of the logged-in user
                        // before the record is written.
                        CommBreakFast(tubreakfast);

                        bool Save = true;

                        // Marks the existing record as voided. A false result does not stop the
                        // loop.
                        Save = BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.UpdateBreakfastVoucher(tubreakfast);

                        // The same object is then reissued as a new voucher: new serial number,
                        // issued state, new room and price. Num, Valid_date, StandardName and Id
                        // are carried over from the voided record.
                        tubreakfast.BreakfastNo = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("ZCQ");
                        tubreakfast.State = "发放";
                        tubreakfast.RoomNo = newRoomNo;
                        tubreakfast.RoomPrice = _NewPrice;
                        BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(tubreakfast);
                    }
                   
                }


                // SUCCESS is returned even when no voucher matched.
                return Constants.SUCCESS;
            }
            catch (Exception e)
            {
                throw new Exception("废弃早餐券失败:" + e.Message);
            }
            #endregion


        }
        /// <summary>
        /// Overwrites ShifNo and HotelCode on the given voucher from the logged-in user's session.
        /// Both callers use it before writing a voucher.
        /// </summary>
        private void CommBreakFast(TUBreakfastVoucher BreakfastVoucherModel)
        {
            //早餐券要绑定班次编号
            THShift shifts = new THShift();
            // The hotel comes from the logged-in user, not from the order, so it replaces any
            // hotel code already on the voucher.
            string p_hotelCode = Common.User.GetUser().HotelCode;
            shifts.Hotelcode = p_hotelCode;
            shifts.Whether = 0;
            // Shifts are filtered by hotel and Whether = 0, and the first returned one is used. An
            // empty list makes the [0] index throw, which the callers wrap in their own messages.
            List<THShift> shiftlist = MELREVIO.Server.BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shifts, null);
            BreakfastVoucherModel.ShifNo = shiftlist[0].No;
            BreakfastVoucherModel.HotelCode = p_hotelCode;
        }




        //早餐券日报表
        public IList<BreakFastDayReport> SelectBreakFastDayReport(ReportInPutPar rip) 
        {

            // Passes the report parameters straight to the voucher business layer and returns its
            // rows unchanged.
            return BusinessDataAccessFacade.BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SelectBreakFastDayReport(rip);
        
        }


    }
}
