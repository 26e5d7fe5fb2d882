/*
 * Handles hotel records and the data around them. It saves event registrations with their targets,
 * looks up member room prices, and reads and writes logo images. Each image uses a link row (an
 * object-blob row naming table, object and Attr) that points at a blob row. The remaining methods
 * wrap the hotel business facade for search, save, update and delete, mostly filling hotel and
 * link codes from the user returned by User.GetUser first. The session methods share the
 * SessionModel user's HHotels list, whose first entry is the selected hotel:
 * SearchHotelsWidthLinkCode fills it, and UpdateHotelCode and VerifyHotelCode read and reorder it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Space;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.DataAccess.Util;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Cashier;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Business.Util;


using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Union;
using log4net;
using System.Threading;
using MELREVIO.Server.Business.Impl;
using MELREVIO.Server.Service.RegisterCode;

using MELREVIO.Server.Models.Hotel.HttpResult;
using MELREVIO.Server.Service.Collect;
using MELREVIO.Server.Service.Common.HttpHelper;
using MELREVIO.Server.Factory.Factory;

using MELREVIO.Server.Service.Common.CA;
using F2FPayDll;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务
    /// </summary>
    public partial class HotelService : BaseService, IHotelService, IHBusinessService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService,IHSettlementService, IHShiftService, IHModuleConstService,IHXmlUpdownService,IGetServerTime,ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService,IHBusinessRemarkService,IHPrintHistoryService ,IHMessageService,IHInvoiceRecordsService,IHGuestcontrolService,IHAccountBookService,IHChangeOrderService,ISysConfigService,IHPhoneService
    {

        #region 电子会议奖励活动 保存活动报名
        /// <summary>
        /// Decides between insert and update by looking for a stored event with the same hotel and
        /// EventCode; a null EventCode always leads to insert. isedit tells the caller which path
        /// ran. The returned code is the caller's EventCode on update and a fresh serial number on
        /// insert. Main and target rows are written by separate business calls, one after another.
        /// </summary>
        private string THEventMainAndTargetSave(THEventMain thEventMain, THUser user, string qlyCode, ref bool isedit)
        {
            string hotelcode = user.HotelCode;
            DateTime now = DateTime.Now;
            string userId = user.UserId;
            // Audit fields and the hotel code are set before either branch, so both paths carry
            // the current user and time. The hotel code always comes from the user, replacing any
            // value on the incoming event.
            thEventMain.LastModPerson = userId;
            thEventMain.LastModTime = now;
            thEventMain.HotelCode = hotelcode;
            THEventMain eventmaineditor = null;
            if (thEventMain.EventCode != null)
            {
                // Only the first match is used. When nothing matches, the insert branch runs and
                // the caller's EventCode is replaced by a new serial number.
                eventmaineditor = BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SearchTHEventMainByEventPoint(new THEventMain { HotelCode = hotelcode, EventCode = thEventMain.EventCode }).FirstOrDefault();
            }
            if (eventmaineditor != null)
            {
                isedit = true;
                BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.UpdateTHEventMain(thEventMain);
                var deleteTHEventTargets = new List<THEventTarget>();
                // Deletion scan over the stored targets: any stored target whose Id is absent from
                // the incoming list is queued for deletion. A null incoming list yields an empty
                // sequence, so nothing is deleted, whereas an empty list removes every stored
                // target. Example: stored Ids 1,2,3 and incoming Ids 2,3 plus one target without
                // an Id deletes only target 1.
                foreach (THEventTarget item in thEventMain.THEventTarget == null ? Enumerable.Empty<THEventTarget>() : eventmaineditor.THEventTarget)
                {
                    var isexist = thEventMain.THEventTarget.FirstOrDefault(x => x.Id == item.Id);
                    if (isexist == null)
                    {
                        deleteTHEventTargets.Add(item);
                    }
                }
                foreach (var delTHEventTarget in deleteTHEventTargets)
                {
                    BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.DeleteTHEventTarget(delTHEventTarget);
                }
                if (thEventMain.THEventTarget != null)
                {
                    foreach (THEventTarget item in thEventMain.THEventTarget)
                    {
                        // A target without an Id counts as new: it is stamped with this hotel and
                        // event code so it joins the event, then inserted. Targets with an Id are
                        // updated exactly as sent, keeping whatever codes they already carry.
                        if (!item.Id.HasValue)
                        {
                            item.HotelCode = hotelcode;
                            item.EventCode = thEventMain.EventCode;
                            BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SaveTHEventTarget(item);
                        }
                        else
                        {
                            BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.UpdateTHEventTarget(item);
                        }
                    }
                }

                // Only EventType "1" events are queued for the store identified by qlyCode, and
                // only when qlyCode is non-empty. Any error in this block is logged and swallowed,
                // so the local save stands and the event code is still returned.
                if (thEventMain.EventType == "1")
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(qlyCode))
                        {
                            THXmlUpdown thxmlToqly1 = new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyCode };
                            // The edit path passes operation flag "3" and the insert path below
                            // passes "1". The main record is queued by its Id. The event's targets
                            // are then re-read from storage and queued as one batch, so the batch
                            // reflects the deletes, inserts and updates made above.
                            this.SaveHXmlUpdown(thxmlToqly1, Bussinesstype.BusinessType.T_H_Event_Main_Guest_200, "3", thEventMain.Id.ToString());
                            var thEventTargets = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget { EventCode = thEventMain.EventCode, HotelCode = hotelcode });
                            if (thEventTargets.Count > 0)
                            {
                                BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyCode, Thevnets = thEventTargets }, Bussinesstype.BusinessType.T_H_Event_TargetTHEventTarget_200, "3", "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                }
            }
            else
            {
                isedit = false;
                thEventMain.CreateTime = now;
                thEventMain.Creater = userId;
                // A new EventCode is always drawn from the "EVENT" serial sequence here, and the
                // new targets below are stamped with it.
                thEventMain.EventCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("EVENT");
                BusinessDataAccessFacade.BusinessFacade.HEventMainBusiness.SaveTHEventMain(thEventMain);
                if (thEventMain.THEventTarget != null)
                {
                    foreach (THEventTarget item in thEventMain.THEventTarget)
                    {
                        // On insert only targets without an Id are written; a target that already
                        // has an Id is neither saved nor updated on this path.
                        if (!item.Id.HasValue)
                        {
                            item.HotelCode = hotelcode;
                            item.EventCode = thEventMain.EventCode;
                            BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SaveTHEventTarget(item);
                        }
                    }
                }

                if (thEventMain.EventType == "1")
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(qlyCode))
                        {
                            THXmlUpdown thxmlqly = new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyCode };
                            this.SaveHXmlUpdown(thxmlqly, Bussinesstype.BusinessType.T_H_Event_Main_Guest_200, "1", thEventMain.Id.ToString());

                            THXmlUpdown thxmlqly2 = new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyCode };
                            // The insert path also queues the first THEventPointExchRoom entry by
                            // its Id, which needs at least one entry in that list. If this step
                            // throws, the catch below logs it and the target batch that follows is
                            // not queued.
                            this.SaveHXmlUpdown(thxmlqly2, Bussinesstype.BusinessType.T_H_Event_TargetRoomType_200, "1", thEventMain.THEventPointExchRoom[0].Id.ToString());
                            var thEventTargets = BusinessDataAccessFacade.BusinessFacade.HEventTargetBusiness.SearchTHEventTarget(new THEventTarget { EventCode = thEventMain.EventCode, HotelCode = hotelcode });
                            if (thEventTargets.Count > 0)
                            {
                                BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyCode, Thevnets = thEventTargets }, Bussinesstype.BusinessType.T_H_Event_TargetTHEventTarget_200, "1", "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex.Message, ex);
                    }
                }
            }
            return thEventMain.EventCode;
        }
        #endregion

        #region 会员入住看房间价格
        /// <summary>
        /// Price lookup in order. An unknown member type gives 0. Otherwise the discount_price of
        /// the first member price row for that type and room type is used. Failing that, the
        /// MembersPrice of the first matching room type is used, and it may be null. If neither row
        /// exists the result stays 0.
        /// </summary>
        private decimal? GetRoomPrice(string roomtypecode,string mebertype)
        {
            decimal? roomtypeprice = 0;
            var umembertype = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new Models.User.TUMemberType { TypeCode = mebertype }, null);
            if (umembertype.Count > 0)
            {
                IList<Hashtable> htlist = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(new Models.User.TURoomPrice { TypeCode = mebertype, RoomtypeCode = roomtypecode });
                if (htlist.Any())
                {
                    // Only the first row counts; Convert.ToDecimal turns a null value into 0.
                    roomtypeprice = Convert.ToDecimal(htlist[0]["discount_price"]);
                }
                else
                {
                    var rRoomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new Models.Room.TRRoomType { RoomTypeCode = roomtypecode });
                    if (rRoomType.Any())
                    {
                        roomtypeprice = rRoomType[0].MembersPrice;
                    }
                }
            }
            return roomtypeprice;
        }
        #endregion


        #region 单点图片
        /// <summary>
        /// Finds the link row for the given table and object with the same Attr that UpdateLinkLogo
        /// writes, then loads its blob. An empty array is returned when either the link row or the
        /// blob row is missing.
        /// </summary>
        public byte[] SearchLinkLogo(string tabName, long? ObjectId)
        {
            byte[] logo = new byte[0];
            List<THObjBlob> thos = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { TableName = tabName, ObjectId = ObjectId, Attr = "连锁Logo" });
            if (thos.Count > 0)
            {
                List<THBlob> thbs = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SearchHBlob(new THBlob { Id = thos.First().BlobId });
                if (thbs.Count > 0)
                {
                    logo = thbs.First().BigBlob;
                }
            }
            return logo;
        }
        #endregion

        #region 酒店

        /// <summary>
        /// 查询酒店信息
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public List<THHotel> SearchHHotel(THHotel hHotel)
        {
            try
            {
                var user = User.GetUser();
                //当前连锁编码
                var linkCode = user.LinkCode;
                // An empty hotel code on the filter is filled with the current user's, so by
                // default only the caller's hotel is returned. The filter object is changed in
                // place.
                if (string.IsNullOrEmpty(hHotel.HotelCode))
                {
                    var hotelcode = User.GetUser().HotelCode;
                    hHotel.HotelCode = hotelcode;
                }
                List<THHotel> thhs = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(hHotel);

                if (thhs.Count > 0)
                {
                    foreach (var item in thhs)
                    {
                        // Each hotel costs two more lookups, one per image, and each lookup needs
                        // a link row and then a blob row. Only the first link row per Attr is
                        // used, and a hotel without one keeps that image property unset.
                        List<THObjBlob> hlogos = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { TableName = "t_h_hotel", ObjectId = item.Id, Attr = "酒店Logo" });
                        if (hlogos.Count > 0)
                        {
                            List<THBlob> thbs = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SearchHBlob(new THBlob { Id = hlogos.First().BlobId });
                            if (thbs.Count > 0)
                            {
                                item.HotelLogo = thbs.First().BigBlob;
                            }
                        }

                        //酒店二维码
                        List<THObjBlob> blogos = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { TableName = "t_h_hotel", ObjectId = item.Id, Attr = "二维码Logo" });
                        if (blogos.Count > 0)
                        {
                            List<THBlob> thbsbs = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SearchHBlob(new THBlob { Id = blogos.First().BlobId });
                            if (thbsbs.Count > 0)
                            {
                                item.BarcodeLogo = thbsbs.First().BigBlob;
                            }
                        }
                    }
                }
                return thhs;
            }
            catch (Exception ex)
            {
                // The rethrown Exception carries only the message, so the caller loses the
                // original exception type and stack trace.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 查询酒店信息-分页
        /// </summary>
        /// <param name="hHotel"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public IList<THHotel> SearchHHotelPage(THHotel hHotel, ref PageUtil pageUtil)
        {
            try
            {
                // Paging runs through the named mapped statement. pageUtil is passed by ref, so
                // the caller sees any paging object the business layer assigns.
                return BusinessDataAccessFacade.BusinessFacade.CommonMBusiness.QueryObjectPage<THHotel>(hHotel, "THHotelMap.SelectTHHotelPage", ref pageUtil);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }




        #region 查询门店数据
        /// <summary>
        /// 获取当前门店下门店数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public List<THHotel> SearchHHotel_qly(THHotel hHotel)
        {
            try
            {
                // Unlike SearchHHotel, the filter is passed as given: no hotel code default and no
                // logo loading.
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 酒店注册码页面 + 方推方施工程序
        /// <summary>
        ///  酒店注册码页面
        /// </summary>
        /// <param name="thhotel"></param>
        /// <returns></returns>
        public string HotelRegisterCodes(THHotel thhotel)
        {
            var result = string.Empty;
            try
            {
                // The register code service is looked up from the container by name on every call.
                var registerCodeService = SpringContextHolder<IRegisterCodeService>.GetObject("RegisterCodeService");
                result = registerCodeService.HotelRegisterCodes(thhotel);
                if (result.Equals(Constants.SUCCESS))
                    new Thread(() => { SaveXmlBasebussinesss(thhotel); }) { Name = "", IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return result;
        }

        /// <summary>
        ///  酒店注册码页面
        /// </summary>
        /// <param name="thhotel"></param>
        /// <returns></returns>
        public string HotelRegisterCodes_JH(THHotel thhotel)
        {
            var result = string.Empty;
            try
            {
                //酒店请求门店 默认连接编码
                SetLinkOrHotel(thhotel);

                var registerCodeService = SpringContextHolder<IRegisterCodeService>.GetObject("RegisterCodeService");
                result = registerCodeService.HotelRegisterCodes_JH(thhotel);
                // Unlike HotelRegisterCodes, the upload also requires QlyHotelCode to be empty.
                if (result.Equals(Constants.SUCCESS)&&string.IsNullOrEmpty(thhotel.QlyHotelCode))
                {
                    new Thread(() =>
                    {
                        SaveXmlBasebussinesss(thhotel);
                    }) { Name = "上传基础数据(实际操作)子线程", IsBackground = true }.Start();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return result;
        }


        #endregion

        #region 暂不操作
        /// <summary>
        /// 设置user 
        /// </summary>
        /// <param name="thUser"></param>
        public THUser SetServerCommandUser(THUser thUser)
        {
            // Returns the same user only when it is non-null and Common.User.SetUser returns true;
            // otherwise null, so callers can test the result to learn whether the user was set.
            return  (thUser != null && Common.User.SetUser(thUser)) ? thUser : null;
        }

        #endregion

        /// <summary>
        /// 酒店基础查询（更具不同服务器的DB链接字符，拿到操作的酒店数据）
        /// 
        /// THHotel 查询条件 
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHHotel(THHotel hHotel)
        {
            try
            {
                // Hotel and link codes always come from the session user, overwriting those on the
                // filter, so the filter's own codes take no part in the query.
                var hotelcode = User.GetUser().HotelCode;
                var linkCode = User.GetUser().LinkCode;
                hHotel.HotelCode = hotelcode;
                hHotel.LinkCode = linkCode;
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.QueryHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// 酒店保存服务器基础数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public bool SaveHHotel(THHotel hHotel)
        {
            try
            {
                // Unlike QueryHHotel, codes sent by the caller win here; only null codes fall back
                // to the user's. An empty string is not null and is kept as is.
                var hotelcode = hHotel.HotelCode ?? User.GetUser().HotelCode;
                var linkCode = hHotel.LinkCode ?? User.GetUser().LinkCode;
                hHotel.HotelCode = hotelcode;
                hHotel.LinkCode = linkCode;
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SaveHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 门店保存基础数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public bool UpdateHHotel_qly(THHotel hHotel)
        {
            try
            { 
                // Passes the record straight to the business update without filling codes, so it
                // must already carry everything that update needs.
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        
        /// <summary>
        /// 门店保存基础数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public bool UpdateHHotel(THHotel hHotel)
        {
            try
            {
                // Uses the same null-only fallback as SaveHHotel, then makes the same business
                // update call as UpdateHHotel_qly.
                var hotelcode = hHotel.HotelCode ?? User.GetUser().HotelCode;
                var linkCode = hHotel.LinkCode ?? User.GetUser().LinkCode;
                hHotel.HotelCode = hotelcode;
                hHotel.LinkCode = linkCode;
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 酒店保存门店的基础数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public bool UpdateHHotel_Server(THHotel hHotel)
        {
            try
            {
                // Calls the business layer's UpdateHHotel_Server; it is the only method shown that
                // uses it, and the record is passed without code defaults.
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel_Server(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Sql分库更新酒店门店修改到更新部分的数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public bool UpdateHHotel_Sql(THHotel hHotel)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        
        /// <summary>
        /// 根据Id来修改
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        private bool GengxingJh(THHotel hHotel)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel(hHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 门店删除基础数据
        /// </summary>
        /// <param name="hHotel"></param>
        /// <returns></returns>
        public string DeleteHHotel(THHotel hHotel)
        {
            try
            {
                // Deletion always uses the session user's hotel and link codes, replacing those on
                // the record. The business layer's boolean maps to Constants.SUCCESS or
                // Constants.ERROR0.
                var hotelcode = User.GetUser().HotelCode;
                var linkCode = User.GetUser().LinkCode;
                hHotel.HotelCode = hotelcode;
                hHotel.LinkCode = linkCode;
                bool obj = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.DeleteHHotel(hHotel);
                if (obj)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 连锁图片
        /// <summary>
        /// Four cases depend on whether a link row exists and whether logo is null. An existing row
        /// with a logo rewrites the blob in place. An existing row with a null logo deletes the
        /// blob, then the link row. No row with a logo inserts a blob, then a link row pointing at
        /// it. No row with a null logo does nothing and returns false.
        /// </summary>
        public bool UpdateLinkLogo(string tabName, long? ObjectId, byte[] logo)
        {
            bool flag = false;
            List<THObjBlob> thos = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { TableName = tabName, ObjectId = ObjectId, Attr = "连锁Logo" });
            if (thos.Count > 0)
            {
                if (logo != null)
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.UpdateHBlob(new THBlob { Id = thos.First().BlobId, BigBlob = logo, CreateTime = DateTime.Now });
                }
                else
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.DeleteHBlob(new THBlob { Id = thos.First().BlobId });
                    if (flag)
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.DeleteHObjBlob(new THObjBlob { Id = thos.First().Id });
                    }
                    else
                    {
                        // When the blob delete fails, the link row is kept and an exception is
                        // thrown instead of returning false.
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            else
            {
                if (logo != null)
                {
                    long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob { BigBlob = logo, CreateTime = DateTime.Now });
                    // SaveHBlob's return value is taken as the new blob id; a value below zero
                    // means failure, so no link row is written and an exception is thrown.
                    if (blobId > -1)
                    {
                        flag = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob { TableName = tabName, ObjectId = ObjectId, BlobId = blobId, Attr = "连锁Logo" });
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
            }
            return flag;
        }
        #endregion

        #region 酒店查询
        /// <summary>
        /// 校验酒店是否注册过
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public THUser VerifyHotelCode(string sessionId)
        {
            // The session must exist and its user's HHotels list must already have an entry,
            // because the first slot is overwritten. That slot gets a fresh copy of the hotel
            // matching the user's HotelCode (First throws when none matches) before the register
            // code check runs on the session user.
            SessionModel sessionModel = (SessionModel)Session.GetSession.Get(sessionId);
            IRegisterCodeService registerCodeService = SpringContextHolder<IRegisterCodeService>.GetObject("RegisterCodeService");
            sessionModel.ThUser.HHotels[0] = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = sessionModel.ThUser.HotelCode }).ToList().First();
            return registerCodeService.VerifyRegisterCode(sessionModel.ThUser);
        }
        /// <summary>
        /// 根据连锁代号查询酒店信息
        /// </summary>
        /// <param name="linkCode"></param>
        /// <returns></returns>
        public ObservableCollection<THHotel> SearchHotelsWidthLinkCode(string linkCode, string sessionId)
        {
            try
            {
                ObservableCollection<THHotel> ocThHotel = new ObservableCollection<THHotel>();
                ocThHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHotelsWidthLinkCode(linkCode);
                foreach (THHotel item in ocThHotel)
                {
                    // Only the hotel logo is attached here; the second image that SearchHHotel
                    // also loads is not fetched.
                    List<THObjBlob> hlogos = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob { TableName = "t_h_hotel", ObjectId = item.Id, Attr = "酒店Logo" });
                    if (hlogos.Count > 0)
                    {
                        List<THBlob> thbs = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SearchHBlob(new THBlob { Id = hlogos.First().BlobId });
                        if (thbs.Count > 0)
                        {
                            item.HotelLogo = thbs.First().BigBlob;
                        }
                    }
                }
                // The session's hotel list is replaced with these hotels once logos are attached;
                // this list is what UpdateHotelCode and VerifyHotelCode later use. A missing
                // session makes this line throw, which the catch below rethrows.
                SessionModel sessionModel = (SessionModel)Session.GetSession.Get(sessionId);
                sessionModel.ThUser.HHotels = ocThHotel.ToList();
                return ocThHotel;
                
            }
            catch (Exception ex)
            {
                // Unlike the other methods here, the rethrown message is the full ToString text,
                // which includes the inner stack trace.
                throw new Exception(ex.ToString());
            }

        }
        /// <summary>
        /// 更新系统登录所选酒店
        /// </summary>
        /// <param name="code"></param>
        /// <param name="sessionId"></param>
        public void UpdateHotelCode(string code, string sessionId)
        {
            // An unknown session id is ignored without error.
            SessionModel sessionModel = (SessionModel)Session.GetSession.Get(sessionId);
            if (sessionModel != null)
            {
                sessionModel.ThUser.HotelCode = code;
                // Moves the chosen hotel to the front. Inserting the entry at 0 shifts the
                // original to index+1, where it is then removed. Example: list A,B,C with code C
                // gives index 2; the insert yields C,A,B,C and removing at 3 leaves C,A,B. A code
                // not in the list still changes HotelCode but leaves the order untouched.
                int index = sessionModel.ThUser.HHotels.FindIndex(h => h.HotelCode == code);
                if (index != -1)
                {
                    sessionModel.ThUser.HHotels.Insert(0, sessionModel.ThUser.HHotels[index]);
                    if (sessionModel.ThUser.HHotels.Count > 1)
                    {
                        sessionModel.ThUser.HHotels.RemoveAt(index + 1);
                    }
                }
            }
        }
        #endregion
    }
}
