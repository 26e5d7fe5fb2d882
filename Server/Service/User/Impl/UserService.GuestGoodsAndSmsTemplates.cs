/*
 * Partial user-service code that forwards hotel operations to BusinessFacade business objects and
 * outside HTTP services. It covers several areas: queuing an XML upload record for a business
 * operation, room goods and parking records, pushing check-in data to a guest system or a
 * mobile-lock service, managing mass-SMS templates and sends, reading port settings and adjusting
 * member points by hand. Most database methods first overwrite HotelCode with
 * Common.User.GetUser().HotelCode, so each operation applies to the logged-in user's hotel
 * whatever the caller set. The SMS methods serialize a request model with JavaScriptSerializer and
 * call endpoints under the MassSmsUrl app setting with a 10000 ms timeout. Their replies are
 * parsed by the JsonDeserialize helpers, where a reply of exactly "1" means success and "失败" means
 * failure. Those list results are paged in memory by ListToPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using System.Data;
using MELREVIO.Server.Models;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Core.Data.NHibernate;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.Breakfast;
using MELREVIO.Server.Models.Interface.Operate;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Area;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Counts;
using MELREVIO.Server.Models.Student;
using MELREVIO.Server.Models.Schedule;
using System.IO;
using MELREVIO.Server.Models.FoodSupplies;
using MELREVIO.Server.Models.Maintain;
using MELREVIO.Server.Models.Procurement;
using System.ServiceModel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.Guest;
using MELREVIO.Server.Models.ResPosType;
using MELREVIO.Server.Models.SyncOrder;
using MELREVIO.Server.Component.Log;
using MELREVIO.Server.Models.BreakfastOrder;
using System.Configuration;
using System.Collections;
using MELREVIO.Server.Component.Payment;
using MELREVIO.Server.NewModel.Sms;
using System.Runtime.Serialization.Json;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Common.CacheManager;
using MELREVIO.Server.Common.CacheManager.Models;
using MELREVIO.Server.Common.Utils;
using System.Web.Script.Serialization;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 用户服务
    /// </summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService,
        IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService,
        IUOrderRelaService, IUUserService, IURoomPriceService,
        IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService,
        IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService,
        IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService ,IUBreakfastVoucherService,IUGuestsGoodsManagementService,
        IUClockService,IUParkingManagementService,
        IUNoteBookService

    {


        /// <summary>
        /// 千里眼保存上传数据
        /// </summary>
        /// <param name="hXmlUpdown"></param>
        /// <param name="yt">操作业务</param>
        /// <param name="id">主键id（多个id用逗号 , 隔开）</param>
        /// <param name="Action">状态</param>
        /// <returns></returns>
        private void SaveHXmlUpdown(THXmlUpdown hXmlUpdown, Models.Hotel.Bussinesstype.BusinessType yt,
            String action, String whereid, String whereparame1 = "", String whereparame2 = "", String islink = "")
        {
            // Any exception raised inside, including the hotel-code validation errors below,
            // reaches the catch at the end and is rethrown with the business type name in front of
            // its message.
            try
            {
                // Flag and Num are reset to 0 on every call, so each record this method saves
                // starts with both at zero whatever the caller passed.
                hXmlUpdown.Flag = 0;
                hXmlUpdown.Num = 0;
                hXmlUpdown.Yt = Convert.ToString((int)yt);
                // Every business type except PaiBan needs both hotel codes. PaiBan skips that
                // check, takes the else branch below and always passes an empty islink.
                if (yt != Models.Hotel.Bussinesstype.BusinessType.PaiBan)
                {
                    // If either code is missing, nothing is built or saved. Hotelcode is tested
                    // first, so when both are empty the error names the local hotel code.
                    if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode) || string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                    {
                        if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode))
                        {
                            throw new Exception("千里眼上传时本地宾馆代码不能为空，必填");
                        }
                        else if (string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                        {
                            throw new Exception("千里眼上传时千里眼宾馆代码不能为空，必填");
                        }
                    }
                    else
                    {
                        // Full-width commas are turned into ASCII commas, so an id list typed as
                        // "3，7" reaches SaveHXml as "3,7".
                        whereid = whereid.Replace("，", ",");
                        String xml = String.Empty;
                        // The envelope is an XML declaration, the upload root, the hotelCode
                        // element in CDATA and an opening objs tag. The closing tags are added
                        // only after SaveHXml returns content.
                        String allXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                        xml = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                        if (action.Equals("1") && yt.Equals(Models.Hotel.Bussinesstype.BusinessType.PaiBan))
                        {
                            xml = string.Empty;
                        }
                        allXml += xml;
                        allXml += "<objs>";

                        // SaveHXml builds the object fragment from the ids and the extra filter
                        // parameters. Whatever it returns is placed unchanged between the objs
                        // tags.
                        String sXmlText = BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown,
                            yt, action, whereid, whereparame1, whereparame2, islink);

                        // An empty or null fragment means nothing is saved. The half-built
                        // envelope is dropped and the method returns without an error.
                        if (!String.IsNullOrEmpty(sXmlText))
                        {
                            allXml += sXmlText;
                            allXml += "</objs></upload>";
                            // SXml receives the finished document, and the record is then saved
                            // with it through SaveHXmlUpdown.
                            hXmlUpdown.SXml = allXml;
                            bool isSaveSuccess = BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                        }
                    }
                }
                else
                {
                    // PaiBan path: the same envelope is built without the hotel-code check, so the
                    // hotelCode CDATA can be empty.
                    whereid = whereid.Replace("，", ",");
                    String xml = String.Empty;
                    String allXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                    xml = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                    // For PaiBan with action "1", the hotelCode element is left out, so the
                    // document goes straight from the upload root to objs.
                    if (action.Equals("1") && yt.Equals(Models.Hotel.Bussinesstype.BusinessType.PaiBan))
                    {
                        xml = string.Empty;
                    }
                    allXml += xml;
                    allXml += "<objs>";

                    // String.Empty is passed in place of islink here, so the islink argument never
                    // reaches SaveHXml for PaiBan.
                    String sXmlText = BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown,
                        yt, action, whereid, whereparame1, whereparame2, String.Empty);

                    if (!String.IsNullOrEmpty(sXmlText))
                    {
                        allXml += sXmlText;
                        allXml += "</objs></upload>";
                        hXmlUpdown.SXml = allXml;
                        bool isSaveSuccess = BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the caught exception's message is kept and appended after the business type
                // name. The new exception has no inner exception.
                throw new Exception("千里眼保存数据失败:业务为" + yt.ToString() + e.Message);
               
            }
        }
        #region 客房备品管理
        /// <summary>
        /// 保存客房备品管理
        /// </summary>
        /// <param name="UGuestsGoodsManagement"></param>
        /// <returns></returns>
        public bool SaveUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement)
        {
            // The hotel code and StorageTime are set here, overwriting any caller values, so every
            // saved goods record belongs to the current user's hotel and carries the current time.
            try
            {   //获取酒店编码
                string hotelcode = Common.User.GetUser().HotelCode;
                UGuestsGoodsManagement.HotelCode = hotelcode;
                UGuestsGoodsManagement.StorageTime  = DateTime.Now;
                return BusinessFacade.UGuestsGoodsManagementBusiness.SaveUGuestsGoodsManagement(UGuestsGoodsManagement);
            }
            catch (Exception e)
            {
                // A new Exception is thrown with only the original message. The original exception
                // type and stack trace are not carried on, and the other catch blocks of this form
                // behave the same way.
                throw new Exception(e.Message);
            }

        }
        /// <summary>
        /// 查询客房备品管理
        /// </summary>
        /// <param name="tUGuestsGoodsManagement"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<TUGuestsGoodsManagement> SearchUGuestsGoodsManagement(TUGuestsGoodsManagement tUGuestsGoodsManagement, PageUtil pageUtil)
        {
            try
            {
                Page<TUGuestsGoodsManagement> page = new Page<TUGuestsGoodsManagement>();
                //获取酒店编码
                string hotelcode = Common.User.GetUser().HotelCode;
                tUGuestsGoodsManagement.HotelCode = hotelcode;
                // The first query returns only the requested page. The same query then runs again
                // with null paging to count every match, and that count becomes the page total.
                page.List = BusinessFacade.UGuestsGoodsManagementBusiness.SearchUGuestsGoodsManagement(tUGuestsGoodsManagement, pageUtil);
                // When pageUtil is null, the full result list is returned unpaged, no count is
                // taken and page.pageUtil stays null.
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessFacade.UGuestsGoodsManagementBusiness.SearchUGuestsGoodsManagement(tUGuestsGoodsManagement, null).Count);
                }
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }


        }
        /// <summary>
        /// 删除前客房备品管理
        /// </summary>
        /// <param name="UGuestsGoodsManagement"></param>
        /// <returns></returns>
        public bool DeleteUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement)
        {
            try
            {
                //获取酒店编码
                string hotelcode = Common.User.GetUser().HotelCode;
                // Deletion is limited to the current user's hotel by stamping its code onto the
                // filter entity.
                UGuestsGoodsManagement.HotelCode = hotelcode;
                return BusinessFacade.UGuestsGoodsManagementBusiness.DeleteUGuestsGoodsManagement(UGuestsGoodsManagement);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        /// <summary>
        /// 更新客房备品管理
        /// </summary>
        /// <param name="UGuestsGoodsManagement"></param>
        /// <returns></returns>
        public bool UpdateUGuestsGoodsManagement(TUGuestsGoodsManagement UGuestsGoodsManagement)
        {
            try
            {
                // Unlike save, search and delete, update does not stamp HotelCode, so the entity
                // is passed on exactly as received.
                return BusinessFacade.UGuestsGoodsManagementBusiness.UpdateUGuestsGoodsManagement(UGuestsGoodsManagement);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }
        #endregion

        #region 智慧云微服务ETO状态更新

        //ETO房间状态推送  操作流程 
        /// <summary>
        /// 操作流程 做房间状态 智能门锁
        /// </summary>
        /// <param name="order"></param>
        public void OperationPrecess(TUOrder order)
        {
            //入住推状态
            string Hotelcode = order.Hotelcode;
            // The guest-system settings for the order's hotel are looked up first. The hotel
            // record is fetched with First(), which throws InvalidOperationException if no hotel
            // matches.
            GuestSystem gsWheres = new GuestSystem() { HotelCode = Hotelcode };
            GuestSystem gttem = MELREVIO.Server.Common.Utils.Utils.getApiGuestSystem(gsWheres);
            var hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
            {
                HotelCode = Hotelcode
            }).First();

            // Data is pushed only when the configured type name is "WIFI". For any other type the
            // method ends after the lookups and sends nothing.
            if (gttem.TypeName == nameof(GuestTypeSystemEnum.WIFI))
            {
                DateTime now = System.DateTime.Now;
                // Formatting to seconds and parsing back removes the fractional part of the time,
                // so 10:15:30.789 becomes 10:15:30.
                DateTime Checkoutdate = System.DateTime.Parse(now.ToString("yyyy-MM-dd HH:mm:ss"));

                // The room and guest lookups also use First(), so an order whose room code or
                // archive number has no match throws before anything is sent.
                var room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                {
                    RoomCode = order.RoomCode,
                    HotelCode = order.Hotelcode
                }).First();

                // LockParameterv, not the room code, is sent as roomno.
                string roomno = room.LockParameterv;//获取锁的唯一标识
                var guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                {
                    ArchivesNo = order.ArchivesNo
                }).First();

                // depdate and arrdate are both set to the current second. The real stay times are
                // carried separately in Checkindate and Checkoutdate from the order.
                AddressBook abk = new AddressBook()
                {
                    roomno = roomno,
                    depdate = System.DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),//入住状态 离店时间设置为当前时间
                    arrdate = Checkoutdate,
                    state = room.RoomStateCode,
                    HotelCode = room.HotelCode,
                    HotelName = hotel.Name,
                    guestname = guest.Name,
                    mobile = guest.Mobile,
                    sex = guest.Sex.ToString(),
                    Checkindate = order.CheckInTime,
                    Checkoutdate = order.DueCheckOutTime
                };
                Passengercontrol passengercontrol = new Passengercontrol();
                // The built entry is handed to ExePassegeControlNew together with the guest-system
                // settings found above.
                passengercontrol.ExePassegeControlNew(abk, gttem);
            }
        }

        /// <summary>
        /// 操作智能门锁发送信息
        /// </summary>
        /// <param name="order"></param>
        public void OperLockMobile(TUOrder order)
        {
            //入住推状态
            string Hotelcode = order.Hotelcode;
            LockMobileSystems lp = new LockMobileSystems();
            // GetOpen decides for each hotel whether the mobile lock service is enabled. When it
            // returns false, no lookups run and nothing is sent.
            if (lp.GetOpen(Hotelcode))
            {
                var room = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                {
                    RoomCode = order.RoomCode,
                    HotelCode = order.Hotelcode
                }).First();//获取房间信息
                var guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                {
                    ArchivesNo = order.ArchivesNo
                }).First();

                RequestBySend rs = new RequestBySend();
                rs.room = room.LockParameterv;
                rs.mobile = guest.Mobile;
                // CheckInTime and DueCheckOutTime are read with .Value, so a null time on the
                // order throws InvalidOperationException. Both are sent to the minute, without
                // seconds.
                rs.checkintime = order.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm");
                rs.checkouttime = order.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm");
                // MakeCard receives the lock id, the guest's mobile number and both stay times in
                // a single request.
                lp.MakeCard(rs);

            }
        }
        #endregion


        #region 进销存

        #region 短信群发
        /// <summary>
        /// 查询一级类型
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public List<LevelInfo> SearchFirstType(LevelInfo Info)
        {
            // The caller's filter is posted as JSON to the first-type endpoint, and the reply is
            // read as a JSON array. A "失败" reply makes the method return null instead of a list.
            HttpRequestByJson httpJson = new HttpRequestByJson();
            JavaScriptSerializer js = new JavaScriptSerializer();
            string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/firsttype";
            LevelInfo levelInfo = new LevelInfo();
            levelInfo = Info;
            string docData = js.Serialize(levelInfo);

            string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
            return JsonDeserialize<LevelInfo>(json);
        }
        /// <summary>
        /// 查询二级类型
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public List<LevelInfo> SearchSecondType(LevelInfo Info)
        {
            HttpRequestByJson httpJson = new HttpRequestByJson();
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Same request and reply handling as SearchFirstType, but against the second-level
            // types endpoint.
            string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/types";
            LevelInfo levelInfo = new LevelInfo();
            levelInfo = Info;
            string docData = js.Serialize(levelInfo);

            string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
            return JsonDeserialize<LevelInfo>(json);
        }
        /// <summary>
        /// 查询功能
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        public List<TempletFunInfo> SearchTempletFunInfo(TempletFunInfo Info)
        {
            HttpRequestByJson httpJson = new HttpRequestByJson();
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Same pattern again for template functions. The reply must be a JSON array of
            // TempletFunInfo.
            string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/functions";
            TempletFunInfo levelInfo = new TempletFunInfo();
            levelInfo = Info;
            string docData = js.Serialize(levelInfo);

            string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
            return JsonDeserialize<TempletFunInfo>(json);
        }

        /// <summary>
        /// 查询模板拆分表数据
        /// </summary>
        /// <param name="myTemplate"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<MyTemplate> SearchMyTemplateList(MyTemplate myTemplate, PageUtil pageUtil)
        {
            try
            {
                // The service returns the whole matching list. ListToPage then cuts out the
                // requested page and sets the total on pageUtil, so pageUtil must not be null.
                Page<MyTemplate> ll = new Page<MyTemplate>();
                HttpRequestByJson httpJson = new HttpRequestByJson();
                JavaScriptSerializer js = new JavaScriptSerializer();
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/mytemplates";
                MyTemplate lll = new MyTemplate();
                lll = myTemplate;
                string docData = js.Serialize(lll);

                string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
                List<MyTemplate> l = JsonDeserialize<MyTemplate>(json);
                ll.List = ListToPage(l, ref pageUtil);
                ll.pageUtil = pageUtil;
                return ll;
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its stack trace intact.
                throw;
            }

        }
        /// <summary>
        /// 查询模板拆分表数据
        /// </summary>
        /// <param name="myTemplate"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public MyTemplate GetMyTemplateByid(string id)
        {
            try
            {
                // The id is passed to WebRequestGetSms separately from the base URL, which ends in
                // a slash. A single object is expected back, and a "失败" reply gives null.
                HttpRequestByJson httpJson = new HttpRequestByJson();
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/mytemplates/";
                string p = id;
                string json = httpJson.WebRequestGetSms(url, p, 10000);
                return JsonDataDeserialize<MyTemplate>(json);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 查询模板通用表数据
        /// </summary>
        /// <param name="myTemplate"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public ComTemplate GetComTemplateByid(string id)
        {
            try
            {
                HttpRequestByJson httpJson = new HttpRequestByJson();
                // Same GET pattern as GetMyTemplateByid, but for a common template read from the
                // commontemplate endpoint.
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/commontemplate/";
                string p = id;
                string json = httpJson.WebRequestGetSms(url, p, 10000);
                return JsonDataDeserialize<ComTemplate>(json);
            }
            catch (Exception)
            {
                throw;
            }

        }


        /// <summary>
        /// 查询模板通用表数据
        /// </summary>
        /// <param name="comTemplate"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public Page<ComTemplate> SearchCommTemplateList(ComTemplate myTemplate, PageUtil pageUtil)
        {
            try
            {
                // Same flow as SearchMyTemplateList, but against the commontemplates endpoint. All
                // rows are fetched and paged locally.
                Page<ComTemplate> ll = new Page<ComTemplate>();
                HttpRequestByJson httpJson = new HttpRequestByJson();
                JavaScriptSerializer js = new JavaScriptSerializer();
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/commontemplates";
                ComTemplate lll = new ComTemplate();
                lll = myTemplate;
                string docData = js.Serialize(lll);
                string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
                List<ComTemplate> l = JsonDeserialize<ComTemplate>(json);
                ll.List = ListToPage(l, ref pageUtil);
                ll.pageUtil = pageUtil;
                return ll;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 删除 模板
        /// </summary>
        /// <param name="myTemplate"></param>
        /// <returns></returns>
        public string DeleteMyTemplate(string id)
        {
            try
            {
                // Only a reply of exactly "1" keeps "Success". Any other reply text returns "失败",
                // while transport errors propagate as exceptions.
                string flag = "Success";
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/mytemplates/";
                HttpRequestByJson httpJson = new HttpRequestByJson();
                string json = httpJson.WebRequestDeleteSms(url, id, 10000);
                if (!json.Equals("1"))
                {
                    flag = "失败";
                }
                return flag;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 增加模板
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        public string AddOrEditTemplate(MyTemplate myTemplate)
        {
            try
            {
                string flag = "Success";
                HttpRequestByJson httpJson = new HttpRequestByJson();
                JavaScriptSerializer js = new JavaScriptSerializer();
                // New templates are posted to the singular mytemplate endpoint, with the same "1"
                // success rule as delete.
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/mytemplate";
                MyTemplate lll = new MyTemplate();
                lll = myTemplate;
                string docData = js.Serialize(lll);
                string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
                if (!json.Equals("1"))
                {
                    flag = "失败";
                }
                return flag;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 修改模板 修改详细
        /// </summary>
        /// <param name="List"></param>
        /// <returns></returns>
        public string EditMyTemplate(MyTemplate myTemplate)
        {
            try
            {
                string flag = "Success";
                HttpRequestByJson httpJson = new HttpRequestByJson();
                JavaScriptSerializer js = new JavaScriptSerializer();
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/templates/mytemplate";
                MyTemplate lll = new MyTemplate();
                lll = myTemplate;
                string docData = js.Serialize(lll);
                // Edits go to the same URL as AddOrEditTemplate but use PUT instead of POST.
                string json = httpJson.WebRequestPutSms(url, docData, 10000);
                if (!json.Equals("1"))
                {
                    flag = "失败";
                }
                return flag;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 群发短信
        /// </summary>
        /// <param name="myTemplate"></param>
        /// <param name="pageUtil"></param>
        /// <returns></returns>
        public string SendMassSms(MessBodyInfo messBodyInfo, List<TUMember> tumeber)
        {
            try
            {
                // Two formats are used: sendTime has a space and no fraction, while createTime has
                // a literal T, milliseconds and the UTC offset, such as "10:15:30.123+08:00" after
                // the date.
                messBodyInfo.sendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                messBodyInfo.createTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz");
                string flag = "Success";
                HttpRequestByJson httpJson = new HttpRequestByJson();
                JavaScriptSerializer js = new JavaScriptSerializer();
                string url = ConfigurationManager.AppSettings["MassSmsUrl"] + "/homer/sms/tsls";
                MessBodyInfo lll = new MessBodyInfo();
                lll = messBodyInfo;
                // Recipients are sent in batches of up to 2000, rounded up: 1 or 2000 members give
                // 1 batch and 2001 give 2. An empty list gives 0 batches, so no request is made
                // and "Success" is returned.
                int Number = (tumeber.Count + 1999) / 2000;
                for (int i = 1; i <= Number; i++)
                {
                    // phone and code are cleared before each batch so every request carries only
                    // its own numbers. Because lll is the caller's object, it keeps the last
                    // batch's phone list after the method returns.
                    lll.phone = null;
                    lll.code = null;
                    // g walks the index range of batch i, such as 2000 to 3999 for i = 2.
                    for (int g = (i - 1) * 2000; g < i * 2000; g++)
                    {
                        // Each entry except the last of the batch or of the list is added with a
                        // trailing comma, and only if its Tel is exactly 11 characters. The
                        // closing entry is added without the length check and ends the batch. Tels
                        // A (11 chars), B (10 chars) and C therefore give "A,C". A null Tel throws
                        // on Length.
                        if (g < i * 2000 - 1 && g != tumeber.Count - 1)
                        {
                            if (tumeber[g].Tel.Length == 11)
                            {
                                lll.phone += tumeber[g].Tel + ",";
                            }
                        }
                        else
                        {
                            lll.phone += tumeber[g].Tel;
                            break;
                        }
                    }

                    // Each batch is a separate POST. The first reply other than "1" stops the loop
                    // and returns "失败", and batches already posted are not undone.
                    string docData = js.Serialize(lll);
                    string json = httpJson.WebRequestPostJsonSms(url, docData, 10000);
                    if (!json.Equals("1"))
                    {
                        flag = "失败";
                        break;
                    }
                }
                return flag;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// list分页实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static List<T> ListToPage<T>(List<T> list, ref PageUtil page)
        {
            // setTotalCount runs before PageIndex and PageCount are read, so the paging fields
            // used below reflect this list's size.
            List<T> newlist = new List<T>();
            page.setTotalCount(list.Count);
            // The page is kept only if its first index, (PageIndex - 1) * Pagesize, falls inside
            // the list. With 25 items and size 10, page 3 passes (25 > 20) and page 4 fails (25 >
            // 30 is false).
            if (page._totalCount > (page.Pagesize * page.PageIndex - page.Pagesize))
            {
                if (page.PageIndex < page.PageCount)
                {
                    newlist = list.GetRange((page.PageIndex - 1) * page.Pagesize, page.Pagesize);  //有下一页时取一整页数据
                }
                else
                {
                    // On the last page only the remaining rows are taken. With 25 items, size 10
                    // and page 3 as the last page, that is 25 - 20 = 5 rows from index 20.
                    newlist = list.GetRange((page.PageIndex - 1) * page.Pagesize, page.TotalCount - (page.PageIndex - 1) * page.Pagesize);  //没有下一页时取剩余的数据
                }
            }
            else
            {
                // A page past the end returns null rather than an empty list, so Page.List can be
                // null for callers.
                newlist = null;
            }
            return newlist;

        }

        public static List<T> JsonDeserialize<T>(string json)
        {
            // "失败" is treated as a failure reply and returns null. A null json throws on Equals
            // before any parsing happens.
            if (json.Equals("失败"))
            {
                return null;
            }
            List<T> list = new List<T>();
            // The serializer is built for List<T>, so the reply must be a JSON array. A single
            // JSON object fails in ReadObject.
            DataContractJsonSerializer ds = new DataContractJsonSerializer(list.GetType());
            byte[] array = System.Text.Encoding.UTF8.GetBytes(json);
            System.IO.MemoryStream msStream = new System.IO.MemoryStream(array);
            msStream.Position = 0;
            // The JSON text is read as UTF-8 bytes from a memory stream, and the result replaces
            // the empty list created above.
            list = (List<T>)ds.ReadObject(msStream);

            msStream.Close();
            return list;
        }

        public static T JsonDataDeserialize<T>(string json)
        {
            if (json.Equals("失败"))
            {
                return default(T);
            }
            // The instance exists only to supply the runtime type for the serializer and is then
            // replaced by the parsed object. Activator.CreateInstance<T> requires T to have a
            // parameterless constructor.
            T model = Activator.CreateInstance<T>();
            DataContractJsonSerializer ds = new DataContractJsonSerializer(model.GetType());
            byte[] array = System.Text.Encoding.UTF8.GetBytes(json);
            System.IO.MemoryStream msStream = new System.IO.MemoryStream(array);
            msStream.Position = 0;
            model = (T)ds.ReadObject(msStream);

            msStream.Close();
            return model;
        }
        #endregion

        #endregion
        #region 判断端口是否开启
        /// <summary>
        /// 判断端口是否开启
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetServerBIpAndPort()
        {
            // The dictionary stays empty when the configuration file named by
            // Constants.BConfigName is missing from the application base directory. Otherwise it
            // has exactly the two port keys.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            //检查配置文件是否存在
            if (System.IO.File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + Constants.BConfigName))
            {
                //读取配置文件
                string webSvcPort = BConfigProperties.GetWebServicePort();
                string webSvcTcpPort = BConfigProperties.GetWebServiceTcpPort();

                dic.Add("WebService.Port", webSvcPort);
                dic.Add("WebService.TcpPort", webSvcTcpPort);
            }

            return dic;
        }
        #endregion

        #region 积分操作
        /// <summary>
        /// 积分增加或减少操作
        /// </summary>
        /// <param name="tuMember">要操作的会员信息</param>
        /// <param name="point">积分数量</param>
        /// <param name="flag">积分增加或者减少标志 true：增加 false：减少</param>
        /// <returns></returns>
        public bool SaveAddOrMinusPoints(TUMember tuMember, int point, bool flag)
        {
            //修改积分操作是否成功标志
            bool success = false;

            //创建会员信息日志对象
            TMPointLog tPointLogModel = new TMPointLog();
            //酒店编码
            tPointLogModel.HotelCode = Common.User.GetUser().HotelCode;
            // The log entry records the member id and card number, with check-in, check-out and
            // operate times all set to the current moment.
            tPointLogModel.MemberId = tuMember.Id;
            //会员cardNo
            tPointLogModel.CardNumber = tuMember.CardNo;
            tPointLogModel.CheckInTime = DateTime.Now;
            tPointLogModel.CheckOutTime = DateTime.Now;
            //积分操作员名字
            tPointLogModel.Operator = Common.User.GetUser().Name;
            //操作时间
            tPointLogModel.OperateTime = DateTime.Now;
            tPointLogModel.Remark = "人工修改积分";         //备注
            // PointType is fixed at 4 and Remark at the same text for every manual adjustment,
            // whether points are added or removed.
            tPointLogModel.PointType = 4;

            //增加标志
            if (flag)
            {
                //保存更新会员信息对象
                success = BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember()
                {
                    Id = tuMember.Id,
                    TotalScore = (tuMember.TotalScore ?? 0) + point,
                    RemainPoint = (tuMember.RemainPoint ?? 0) + point
                });
                //会员积分修改成功后保存积分修改记录
                if (success)
                {
                    //设置积分类型为正
                    tPointLogModel.Point = point;
                    //保存积分修改记录
                    success = BusinessFacade.MPointLogBusiness.SaveMPointLog(tPointLogModel);
                }
                else
                {
                    // If the member update fails, an exception is thrown and no log entry is
                    // written. The update sends only Id and the two totals, with null totals
                    // counted as 0. Adding 30 to TotalScore 100 and RemainPoint 40 writes 130 and
                    // 70, and the log records +30.
                    success = false;
                    throw new Exception("人工修改积分操作失败");
                }
            }
            else
            {
                //保存更新会员信息对象
                success = BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember()
                {
                    Id = tuMember.Id,
                    TotalScore = (tuMember.TotalScore ?? 0) - point,
                    RemainPoint = (tuMember.RemainPoint ?? 0) - point
                });
                //会员积分修改成功后保存积分修改记录
                if (success)
                {
                    //设置积分类型为负
                    tPointLogModel.Point = -point;
                    //保存积分修改记录
                    success = BusinessFacade.MPointLogBusiness.SaveMPointLog(tPointLogModel);
                }
                else
                {
                    // Removal uses the same order: the totals are updated first, and the log is
                    // written only after success. Removing 30 from 100 and 40 writes 70 and 10,
                    // and the log records -30.
                    success = false;
                    throw new Exception("人工修改积分操作失败");
                }
            }

            // true means both the update and the log succeeded. false means the member totals were
            // already changed but SaveMPointLog reported failure.
            return success;
        }
        #endregion

        #region 停车场管理

        /// <summary>
        /// 查询添加停车场管理
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public List<TUParkingManagement> SearchParkingManagement(TUParkingManagement ParkingManagementModel)
        {
            try
            {
                //获取酒店编码
                string hotelcode = Common.User.GetUser().HotelCode;
                // The search is limited to the current user's hotel by overwriting HotelCode on
                // the caller's filter entity.
                ParkingManagementModel.HotelCode = hotelcode;

                return BusinessFacade.UParkingManagementBusiness.SearchParkingManagement(ParkingManagementModel);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 分页查询停车场管理
        /// </summary>
        /// <returns></returns>
        public Models.Utils.Page<TUParkingManagement> SearchParkingManagementPage(TUParkingManagement ParkingManagementModel, PageUtil page)
        {
            try
            {
                Page<TUParkingManagement> list = new Page<TUParkingManagement>();
                //酒店端设置酒店编码
                string hotelcode = Common.User.GetUser().HotelCode;
                ParkingManagementModel.HotelCode = hotelcode;

                // As with the goods search, the paged query runs first, then the same filter runs
                // again with null paging to count all matches for the total.
                var item = BusinessFacade.UParkingManagementBusiness.SearchParkingManagementPage(ParkingManagementModel, page);

                // A null page skips the count and returns whatever SearchParkingManagementPage
                // gives for null paging, with pageUtil left null.
                if (page != null)
                {
                    page.setTotalCount(BusinessFacade.UParkingManagementBusiness.SearchParkingManagementPage(ParkingManagementModel, null).Count);
                }
                list.List = item;

                list.pageUtil = page;

                return list;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除停车场管理
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool DeleteParkingManagement(TUParkingManagement ParkingManagementModel)
        {
            try
            {               
                // Delete and update both stamp the current hotel code, so they only act on the
                // logged-in user's hotel.
                ParkingManagementModel.HotelCode = Common.User.GetUser().HotelCode;

                return BusinessFacade.UParkingManagementBusiness.DeleteParkingManagement(ParkingManagementModel);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新停车场管理
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool UpdateParkingManagement(TUParkingManagement ParkingManagementModel)
        {
            try
            {
                ParkingManagementModel.HotelCode = Common.User.GetUser().HotelCode;

                // The update is passed on as received apart from HotelCode. The returned flag
                // comes straight from UpdateParkingManagement.
                return BusinessFacade.UParkingManagementBusiness.UpdateParkingManagement(ParkingManagementModel);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        #endregion 

    }
}
