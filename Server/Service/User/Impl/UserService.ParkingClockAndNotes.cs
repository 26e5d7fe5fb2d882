/*
 * Front-desk service operations for parking, hourly rooms and notebook entries. Most methods hand
 * their model straight to a business object reached through
 * BusinessDataAccessFacade.BusinessFacade. The parking methods first write the logged-in user's
 * hotel code onto the model, and the two entry saves also stamp a shift number looked up for that
 * hotel. The auto-account save runs the parking save and the account save inside one
 * TransactionScope. Parking methods catch any exception and throw a new plain Exception with the
 * same message, while the clock and notebook methods have no try/catch and let results and
 * exceptions pass through unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using System.Transactions;

using MELREVIO.Server.Business;
using MELREVIO.Server.Business.Facade;
using MELREVIO.Server.Core.Extentions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Integration;
using MELREVIO.Server.Models.LifeCycle;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Parameter;
using MELREVIO.Server.Models.Restaurant;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Warehouse;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.User;
using log4net;
using Quartz;
using System.Security.Cryptography;
using Sytavan.Server.Common;
using Sytavan.Server.Common.Constants;
using MELREVIO.Server.Models.Sync;
using ALNOTIX.MsgPush.Contract;
using MELREVIO.Server.Common;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 前台服务层
    /// </summary>
    public partial class UserService : BaseService,
                         IBreakFastService,
                         ICheckInService,
                         IUnitMediService,
                         IUReserveService,
                         IUReserveRoomService,
                         IUOrderService,
                         IUOrderRelaService,
                         IUUserService,
                         IURoomPriceService,
                         IUMemberTypeService,
                         IUPayMethodService,
                         IUCheckInLogService,
                         IUMemberService,
                         IUGuestService,
                         IUTeamService,
                         IUMaleModelService,
                         IUProjectRelaService,
                         IUMalePayService,
                         IUTogtherService,
                         IUMedRakeBackService,
                         IUHistoryOrderService,
                         IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService,IUNoteBookService
    {


        #region IUParkingManagementService implementation 泊车管理
        /// <summary>
        /// 车辆入场
        /// </summary>
        /// <param name="ParkingManagementModel">泊车管理model</param>
        /// <returns>true：操作成功 false:操作失败</returns>
        public bool SaveParkingManagement(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel)
        {
            try
            {
                // The shift filter is scoped to the current user's hotel with Whether set to 0,
                // and no other fields are set before the search.
                THShift hShiftModel = new THShift();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                hShiftModel.Hotelcode = hotelCode;
                hShiftModel.Whether = 0;
                List<THShift> hShiftList = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hShiftModel, null);
                ParkingManagementModel.HotelCode = hotelCode;
                // Only the first matching shift is used, so if several match, the order returned
                // by SearchHShift decides which No is stored. If none match, the [0] index throws,
                // and the catch below turns that into a plain Exception.
                ParkingManagementModel.ShifNo = hShiftList[0].No;
                return BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SaveParkingManagement(ParkingManagementModel);
            }
            catch (Exception ex)
            {
                // The new Exception carries only the message text, so callers cannot tell the
                // original exception type and get none of its inner details.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 车辆入场 自动入账
        /// </summary>
        /// <param name="ParkingManagementModel">泊车管理model</param>
        /// <param name="hAccounts">账户model</param>
        /// <returns></returns>
        public bool SaveParkingManagementByAutoInAccount(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel, THAccounts hAccounts)
        {
            try
            {
                THShift hShiftModel = new THShift();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                hShiftModel.Hotelcode = hotelCode;
                hShiftModel.Whether = 0;
                List<THShift> hShiftList = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hShiftModel, null);
                ParkingManagementModel.HotelCode = hotelCode;
                ParkingManagementModel.ShifNo = hShiftList[0].No;
                // The account entry gets the same hotel code as the parking record, so both rows
                // written in the transaction below belong to one hotel.
                hAccounts.HotelCode = hotelCode;
                // The parking record and the account entry are saved in one shared transaction,
                // committed only when both saves succeed.
                using (TransactionScope scope = new TransactionScope())
                {
                    bool result = BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SaveParkingManagement(ParkingManagementModel);
                    bool resultAcc = result && BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                    // The account entry is written only after the parking save succeeds; true is
                    // returned only when both report success.
                    if (result && resultAcc)
                        scope.Complete();
                    return result && resultAcc;
                }
            }
            catch (Exception ex)
            {
                // If either save throws inside the using block, the scope is disposed without
                // Complete, so the transaction is rolled back before this catch rethrows the
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The parking record goes through SaveParkingManagement, which sets its hotel code and
        /// shift from the logged-in user's hotel.
        /// </summary>
        public String SaveTemporaryByAddParkingRecord(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null, MELREVIO.Server.Models.User.TUParkingManagement pm = null)
        {
            //车辆入场数据保存至泊车管理表
            if (pm != null)
                SaveParkingManagement(pm);
            // No TransactionScope spans the parking save above and the temporary save below here,
            // so they run as two separate steps. A fresh HotelService is created on each call.
            MELREVIO.Server.Service.Hotel.Impl.HotelService hs = new MELREVIO.Server.Service.Hotel.Impl.HotelService();
            // The result of the parking save is ignored; the returned string comes only from the
            // hotel service's temporary save, which is given the caller's breakfast vouchers.
            return hs.SaveTemporary(hAccountslist, flag, orderNo, tuBreakFast);
        }

        //泊车管理 续费更新
        public bool UpdateParkingManagementByReNew(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel)
        {
            try
            {
                // A renewal update stamps only the hotel code and does no shift lookup, so
                // whatever ShifNo the caller's model holds is passed on unchanged.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                ParkingManagementModel.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.UpdateParkingManagementByReNew(ParkingManagementModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //泊车管理 续费查询数据

        public List<MELREVIO.Server.Models.User.TUParkingManagement> SearchParkingManagementRenewInfo(MELREVIO.Server.Models.User.TUParkingManagement ParkingManagementModel)
        {
            try
            {
                // The caller's filter is always narrowed to the logged-in user's hotel,
                // overwriting any hotel code it already carried.
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                ParkingManagementModel.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SearchParkingManagementRenewInfo(ParkingManagementModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// /选择挂账单位页面所需数据
        /// </summary>
        /// <param name="LivingGuestModel"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public Page<MELREVIO.Server.NewModel.User.LivingGuest> SearchLivingGuestListPage(MELREVIO.Server.NewModel.User.LivingGuest LivingGuestModel, PageUtil page)
        {
            try
            {
                // The returned Page bundles the rows for the requested page with the same PageUtil
                // object, which also holds the total count when a page was given.
                Page<MELREVIO.Server.NewModel.User.LivingGuest> _page = new Page<MELREVIO.Server.NewModel.User.LivingGuest>();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                LivingGuestModel.HotelCode = hotelCode;
                // The first query passes the PageUtil, so its result is the rows for that page.
                List<MELREVIO.Server.NewModel.User.LivingGuest> result = BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SearchLivingGuestListPage(LivingGuestModel, page);
                if (page != null)
                {
                    //查询总数
                    page.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SearchLivingGuestListPage(LivingGuestModel, null).Count);
                }
                // When page is null, no total is set and pageUtil stays null, so callers must
                // check it before reading paging data.
                _page.List = result;
                _page.pageUtil = page;
                return _page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询停车场 管理 页面数据
        /// </summary>
        /// <param name="wParkingLots"></param>
        /// <returns></returns>
        public List<NewModel.User.TWParkingLots> SearchTWParkingLots(NewModel.User.TWParkingLots wParkingLots)
        {
            try
            {
                // Unlike the other parking methods, this search does not stamp the user's hotel
                // code, so the caller's model alone decides which lots are returned.
                return BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SearchTWParkingLots(wParkingLots);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存停车场信息
        /// </summary>
        /// <param name="wParkingLots"></param>
        /// <returns></returns>
        public bool SaveTWParkingLots(NewModel.User.TWParkingLots wParkingLots)
        {
            try
            {
                // The lot model is saved exactly as given, with no hotel code written here, so the
                // caller must fill in every field the business layer needs.
                return BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SaveTWParkingLots(wParkingLots);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region UClock service integration  钟点房管理
        /// <summary>
        /// 查询钟点房信息
        /// </summary>
        /// <param name="tUClock"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public Page<TUClock> SelectClockRecord(TUClock tUClock, PageUtil page)
        {
            // Unlike SearchLivingGuestListPage, this method never sets a total count on the page,
            // so whatever the business layer records in PageUtil is what callers see.
            Page<TUClock> _page = new Page<TUClock>();
            // The filter model and the page are passed through unchanged, with no hotel code added
            // here.
            IList<TUClock> result = BusinessDataAccessFacade.BusinessFacade.UClockBusiness.SelectClockRecord(tUClock, page);
            _page.List = result;
            _page.pageUtil = page;
            return _page;
        }

        /// <summary>
        /// 更改钟点房信息状态
        /// </summary>
        /// <param name="uClock"></param>
        /// <returns></returns>
        public bool UpdateUClockRecord(TUClock uClock)
        {
            // With no try/catch, any exception from the business layer reaches the caller with its
            // original type.
            return BusinessDataAccessFacade.BusinessFacade.UClockBusiness.UpdateUClockRecord(uClock);

        }

        /// <summary>
        /// 保存钟点房记录
        /// </summary>
        /// <param name="uClock"></param>
        /// <returns></returns>
        public bool SaveUClockRecord(TUClock uClock)
        {
            // The boolean from the business layer is returned as it is, and any exception
            // propagates without being wrapped.
            return BusinessDataAccessFacade.BusinessFacade.UClockBusiness.SaveUClockRecord(uClock);
        }
        #endregion

        #region UNoteBook service integration 记事本管理
        /// <summary>
        /// 查询记事本信息
        /// </summary>
        /// <param name="tUClock"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public Page<TUNoteBook> SelectNoteBook(TUNoteBook tUClock, PageUtil page)
        {
            // The parameter named tUClock is a TUNoteBook filter. Paging works as in
            // SelectClockRecord, with no total count computed here.
            Page<TUNoteBook> _page = new Page<TUNoteBook>();
            IList<TUNoteBook> result = BusinessDataAccessFacade.BusinessFacade.UNoteBookBusiness.SelectUNoteBook(tUClock, page);
            _page.List = result;
            _page.pageUtil = page;
            return _page;
        }

        /// <summary>
        /// 更改记事本信息
        /// </summary>
        /// <param name="uClock"></param>
        /// <returns></returns>
        public bool UpdateNoteBook(TUNoteBook uClock)
        {
            // As with the clock methods, there is no hotel stamping and no exception wrapping; the
            // business layer's result comes back as it is.
            return BusinessDataAccessFacade.BusinessFacade.UNoteBookBusiness.UpdateUNoteBook(uClock);

        }

        /// <summary>
        /// 保存记事本记录
        /// </summary>
        /// <param name="uClock"></param>
        /// <returns></returns>
        public bool SaveNoteBook(TUNoteBook uClock)
        {
            // The notebook record is saved exactly as supplied by the caller.
            return BusinessDataAccessFacade.BusinessFacade.UNoteBookBusiness.SaveUNoteBook(uClock);
        }
        #endregion
    }
}
