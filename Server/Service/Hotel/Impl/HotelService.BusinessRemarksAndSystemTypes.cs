/*
 * Hotel-service operations exposed to callers, mostly thin pass-throughs to
 * BusinessDataAccessFacade or static helpers. Business-remark queries first overwrite the
 * request's hotel code with the logged-in user's, and the save, update and delete calls map the
 * facade's bool to SUCCESS or ERROR0. The chain-store section reads the "//Setings" node of
 * DATA\LinkHotel.xml and compares it with the stored link row. It then updates the link, user,
 * hotel and member-type records and queues upload records through SaveHXmlUpdown, where action()
 * chooses "1" or "3" for each record type. The remaining members pass system-type settings to
 * Utils, or read cached values from MemoryCacheHelper.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Core.Common;
using System.Collections;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Common;
using System.IO;
using MELREVIO.Server.Business.Hotel;
using System.Linq;
using MsgPush.Contract;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.WebService;
using System.Threading;
using MELREVIO.Server.Common.Utils.Hardware.Printer;
using MELREVIO.Server.Models.Data;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Common.Verification;
using MELREVIO.Server.Service.sysRefresh;
using MELREVIO.Server.DataAccess.Common;
using TopSdk;
using F2fPayDLL;
using MELREVIO.Server.Common.License;
using System.Net.Sockets;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Business.SysUser.Impl;
using MELREVIO.Server.Service.Jms;
using MELREVIO.Server.NewCommon.ApiPolice;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService  : BaseService
    {
        /// <summary>
        /// ret获取当前系统最大的年份2015
        /// </summary>
        /// <returns></returns>
        public IList<Hashtable> SelectAllYear()
        {
            try
            {
                return  BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SelectAllYear();
            }
            catch (Exception ex)
            {

                // Callers get a new plain Exception carrying only the original message, so the
                // original exception type and stack trace do not reach them; the other wrappers in
                // this class catch the same way.
                throw new Exception(ex.Message);
            }
     
        }

        /// <summary>
        /// ret按年获取所有月份
        /// </summary>
        /// <returns></returns>
        public IList<Hashtable> SelectAllMonth()
        {
            try
            {
                return  BusinessDataAccessFacade.BusinessFacade.HBusinessBusiness.SelectAllMonth();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
     
        }

        /// <summary>
        /// 获取系统版本号
        /// </summary>
        /// <returns>返回系统版本号</returns>
        public string ServerVersion()
        {
            try
            {
                // Returns whatever CurrentVersion holds, turned into text, so the format depends
                // on that value's ToString.
                return MELREVIO.Server.Common.Utils.Utils.CurrentVersion.ToString();
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
     
        }

        #region 营业备注

        /// <summary>
        /// 根据休息备注信息
        /// </summary>
        /// <param name="hBusinessRemark"></param>
        /// <returns></returns>
        public List<THBusinessRemark> SearchHBusinessRemark(THBusinessRemark hBusinessRemark)
        {
            try
            {
                // The caller's HotelCode is overwritten on the passed object itself, so searches
                // always run against the logged-in user's hotel whatever the request carried.
                string hotelcode = Common.User.GetUser().HotelCode;
                hBusinessRemark.HotelCode = hotelcode;
                List<THBusinessRemark> resultguest = BusinessDataAccessFacade.BusinessFacade.HBusinessRemarkBusiness.SearchHBusinessRemark(hBusinessRemark);
                // A null list from the facade is passed on to the caller as null rather than as an
                // empty list.
                if (resultguest != null)
                {
                    return resultguest;
                }
                return null;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
     
        }

        /// <summary>
        /// 分页查询休息备注信息
        /// </summary>
        /// <param name="hBusinessRemark"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHBusinessRemark(THBusinessRemark hBusinessRemark)
        {
            try
            {
                // Same hotel scoping as SearchHBusinessRemark: the paged query never sees a
                // caller-supplied hotel code.
                string hotelcode = Common.User.GetUser().HotelCode;
                hBusinessRemark.HotelCode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.HBusinessRemarkBusiness.QueryHBusinessRemark(hBusinessRemark);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
    
        }

        /// <summary>
        /// 删除休息备注信息
        /// </summary>
        /// <param name="hBusinessRemark"></param>
        /// <returns></returns>
        public string DeleteHBusinessRemark(THBusinessRemark hBusinessRemark)
        {
            try
            {
                // Unlike the searches, no hotel code is stamped here, so the delete runs on the
                // object exactly as the caller sent it.
                bool result = BusinessDataAccessFacade.BusinessFacade.HBusinessRemarkBusiness.DeleteHBusinessRemark(hBusinessRemark);
                return result ? MELREVIO.Server.Common.Constants.SUCCESS : MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
    
        }

        /// <summary>
        /// 修改休息备注信息
        /// </summary>
        /// <param name="hBusinessRemark"></param>
        /// <returns></returns>
        public string UpdateHBusinessRemark(THBusinessRemark hBusinessRemark)
        {
            try
            {
                // The update passes the caller's object unchanged; a false from the facade becomes
                // ERROR0 rather than an exception.
                bool result = BusinessDataAccessFacade.BusinessFacade.HBusinessRemarkBusiness.UpdateHBusinessRemark(hBusinessRemark);
                return result ? MELREVIO.Server.Common.Constants.SUCCESS : MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
  
        }

        /// <summary>
        /// 保存休息备注信息
        /// </summary>
        /// <param name="hBusinessRemark"></param>
        /// <returns></returns>
        public string SaveHBusinessRemark(THBusinessRemark hBusinessRemark)
        {
            try
            {
                // The save works the same way as update and delete: true maps to SUCCESS and false
                // to ERROR0.
                bool result = BusinessDataAccessFacade.BusinessFacade.HBusinessRemarkBusiness.SaveHBusinessRemark(hBusinessRemark);
                return result ? MELREVIO.Server.Common.Constants.SUCCESS : MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 连锁设置
        /// <summary>
        /// 设置是连锁版还是单店版
        /// </summary>
        /// <param name="u_hotelcode">酒店编号</param>
        private void SetLinkOrHotel(THHotel u_hotelcode)
        {
            try
            {
                // First() throws if no link row exists; the outer catch only logs, so this method
                // never reports failure to its caller and skips every step after the error.
                IHLinkService ihLinkService = SpringContextHolder<IHLinkService>.GetObject("HotelService");
                THLink u_thLink = (ihLinkService.SearchHLink_server(new THLink()).First());
                int? islink = u_thLink.Islink;
                // Whether this file exists decides the whole branch below; without it the store is
                // always treated as single-store.
                var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\LinkHotel.xml";
                THXmlUpdown txml = new THXmlUpdown
                {
                    Hotelcode = u_hotelcode.HotelCode,
                    QlyHotelcode = u_hotelcode.QlyHotelCode,                   
                };

                IUserService service = SpringContextHolder<IUserService>.GetObject("HotelService");
                // First() below needs at least one member type for the hotel, otherwise the method
                // ends in the logging catch.
                List<TUMemberType> u_listMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = u_hotelcode.HotelCode },"");
                string linkcode = u_listMemberType.First().LinkCode;
                // Only the first member type's LinkCode is checked; when it is empty,
                // UpdateMemberTypeByLink is called with the link row's code.
                if (string.IsNullOrEmpty(linkcode))
                {
                    BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.UpdateMemberTypeByLink(new TUMemberType { LinkCode = u_thLink.LinkCode });
                }

                if (System.IO.File.Exists(filePath))
                {
                    var hxml = new XmlFiles(filePath);
                    // With a QlyHotelCode, changes apply only when the stored flag and the file
                    // disagree. Without one, the flags are rewritten on every call but no upload
                    // records are queued.
                    if (!string.IsNullOrEmpty(u_hotelcode.QlyHotelCode)) //有千里眼客户号
                    {
                        // A null Islink turns into "" through ToString, so a missing flag always
                        // counts as a change. Example: Islink 0 with node "1" enters the block,
                        // while Islink 1 with node "1" skips it.
                        if (!islink.HasValue || !islink.ToString().Equals(hxml.GetNodeValue("//Setings")))
                        {
                            txml.Yt = Convert.ToString((int)Bussinesstype.BusinessType.Start);
                            if (hxml.GetNodeValue("//Setings") == "1")//是连锁
                            {
                                var lcode = Guid.NewGuid().ToString();
                                // Guid.ToString() gives 36 characters, so a generated code is
                                // "Link" plus 36, or 40 characters. Once written, later calls find
                                // Length >= 32 and keep the existing code.
                                if (u_thLink.LinkCode.Length < 32)
                                {
                                    u_thLink.LinkCode = "Link" + lcode;
                                    IHotelService ihService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                                    // The new link code is written to the hotel, the users, the
                                    // link row and the member types in turn, so all of them share
                                    // one code.
                                    ihService.UpdateHHotel_Server(new THHotel { LinkCode = u_thLink.LinkCode });
                                    service.UpdateHUser_server(new THUser { LinkCode = u_thLink.LinkCode });
                                    u_thLink.Islink = 1;//连锁
                                    ihLinkService.UpdateHlink_servers(new THLink { LinkCode = u_thLink.LinkCode });
                                    BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.UpdateMemberTypeByLink(new TUMemberType { LinkCode = u_thLink.LinkCode });
                                }
                                // The Link record and each member-type record get the literal "3"
                                // as the action argument instead of a value from action(), and
                                // each member type carries the current link code.
                                SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", "1");
                                foreach (TUMemberType memtype in u_listMemberType)
                                {
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.MemberType, "3", memtype.Id.ToString(), "", u_thLink.LinkCode, "1");
                                }
                                SaveHXmlUpdown(txml, Bussinesstype.BusinessType.User, "3", string.Empty, "", string.Empty, "1");
                                // Only the "admin" user is flagged as linked here, and the link
                                // row keeps its existing UseDueTime and ServerDueTime while Islink
                                // is set.
                                service.UpdateHUser_server(new THUser { IsLink = 1, UserId = "admin" });
                                ihLinkService.UpdateHLink_server(new THLink { Islink = 1, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });
                            }
                            else//不是连锁
                            {
                                // A Link record is queued only when the stored flag was 1, that
                                // is, when a chain store is going back to single-store.
                                if (islink == 1)
                                {
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", string.Empty);
                                }
                                service.UpdateHUser_server(new THUser { IsLink = 0 });
                                ihLinkService.UpdateHLink_server(new THLink { Islink = 0, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });
                            }
                        }
                    }
                    else//没有千里眼客户号
                    {
                        // This path has no stored-flag comparison and queues no upload records; it
                        // only rewrites codes and flags to match the file.
                        txml.Yt = Convert.ToString((int)Bussinesstype.BusinessType.Start);
                        if (hxml.GetNodeValue("//Setings") == "1")//是连锁
                        {
                            var l = Guid.NewGuid().ToString();                           
                            if (u_thLink.LinkCode.Length < 32)
                            {
                                u_thLink.LinkCode = "Link" + l;
                                IHotelService ihService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                                ihService.UpdateHHotel_Server(new THHotel { LinkCode = u_thLink.LinkCode });
                                service.UpdateHUser_server(new THUser { LinkCode = u_thLink.LinkCode });
                                u_thLink.Islink = 1;//连锁
                                ihLinkService.UpdateHlink_servers(new THLink { LinkCode = u_thLink.LinkCode });
                                BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.UpdateMemberTypeByLink(new TUMemberType { LinkCode = u_thLink.LinkCode });
                            }
                            service.UpdateHUser_server(new THUser { IsLink = 1, UserId = "admin" });
                            ihLinkService.UpdateHLink_server(new THLink { Islink = 1, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });

                        }
                        else//不是连锁
                        {
                            service.UpdateHUser_server(new THUser { IsLink = 0 });
                            ihLinkService.UpdateHLink_server(new THLink { Islink = 0, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });
                        }
                    }
                }
                else
                {
                    // With no file present, the store becomes single-store; a Link record is
                    // queued only if it was a chain store and already has a QlyHotelCode.
                    if (islink == 1 && !string.IsNullOrEmpty(u_hotelcode.QlyHotelCode))
                    {
                        SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", string.Empty);
                    }
                    service.UpdateHUser_server(new THUser { IsLink = 0 });
                    ihLinkService.UpdateHLink_server(new THLink { Islink = 0, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });
                }
                
            }
            catch (Exception ex)
            {               
                // The error is only logged and is not rethrown, so callers cannot tell a partial
                // update from a full one.
                log.Error("设置是连锁业务上传还是单店业务上传是出错:" + ex.Message);
            }
        }       

        /// <summary>
        /// 单店转连锁操作
        /// </summary>
        /// <returns></returns>
        public bool IsSingleToLink()
        {
            try
            {
                // result is never set to true, so the method returns false unless the inner branch
                // returns true directly.
                bool result=false;
                IHLinkService ihLinkService = SpringContextHolder<IHLinkService>.GetObject("HotelService");
                THLink u_thLink = (ihLinkService.SearchHLink_server(new THLink()).First());
                int? islink = u_thLink.Islink;
                var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\LinkHotel.xml";
                if (System.IO.File.Exists(filePath))
                {
                    var hxml = new XmlFiles(filePath);
                    // islink is compared as text with the node value, so the inner block runs
                    // only when the stored flag differs from the file's setting.
                    if (!islink.ToString().Equals(hxml.GetNodeValue("//Setings")))
                    {
                        if (hxml.GetNodeValue("//Setings") == "1")//是连锁
                        {
                            // The hotel list is searched twice: once to count the rows, then again
                            // to take the first. The station number is copied only when exactly
                            // one hotel exists.
                            List<THHotel> l = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
                            if (l.Count ==1)
                            {
                                THHotel hotelinfo = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).First();
                                ihLinkService.UpdateHLink_server(new THLink { StationNum = hotelinfo.Client_num, UseDueTime = u_thLink.UseDueTime, ServerDueTime = u_thLink.ServerDueTime });
                            }
                            // The method returns true whenever the file says "1" and the stored
                            // flag differs, whether or not the station number was updated.
                            return true;
                        }                       
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                
                // A bare throw rethrows the original exception with its stack trace, unlike the
                // message-only wrapping used elsewhere in this class.
                throw;
            }
        }

        /// <summary>
        /// 生成基础数据xml
        /// </summary>
        /// <param name="thhotel"></param>
        public void SaveXmlBasebussinesss(THHotel thhotel)
        {
            string u_hotelcode = thhotel.HotelCode;
            // First() requires the hotel to exist under this code; otherwise the method throws
            // before any data is read.
            THHotel u_hotel = SearchHHotel_qly(new THHotel { HotelCode = u_hotelcode }).First();

            #region 1.获取订单数据(这里根据业务的要求)

            List<TUOrder> u_listOrder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { Hotelcode = u_hotelcode });
            List<TRRoom> u_listRoom = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = u_hotelcode });
            List<TUMember> u_listMember = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { HotelCode = u_hotelcode });
            List<TUMemberType> u_listMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = u_hotelcode }, "");
            // Reservations are filtered with OutTime set to the current time and passed as part of
            // the search entity; the facade decides how that field is applied.
            List<TUReserve> u_listReserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { OutTime = DateTime.Now, Hotelcode = u_hotelcode });
            List<TUReserveRoom> u_listReserveRoom = new List<TUReserveRoom>();

            if (u_listReserve.Count > 0)
            {
                foreach (TUReserve item in u_listReserve)
                {
                    // Reserve rooms are collected per reservation by its OrderNo as MainOrderNo,
                    // and all of them are flattened into one list.
                    List<TUReserveRoom> l = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom { MainOrderNo = item.OrderNo, Hotelcode = u_hotelcode });
                    l.ForEach(x => u_listReserveRoom.Add(x));

                }

            }
            #endregion
            var filePath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\LinkHotel.xml";
            //连锁配置
            string u_hotelqly = u_hotel.QlyHotelCode;
            // All work happens only when the hotel has no QlyHotelCode yet. A hotel that already
            // has one loads the data above but queues nothing.
            if (string.IsNullOrEmpty(u_hotelqly))
            {
                THXmlUpdown txml = new THXmlUpdown
                {
                    Hotelcode = u_hotelcode,
                    QlyHotelcode = u_hotelqly
                };
                if (XmlService.IsInter && !u_hotel.Equals(null)) //有网络判断
                {
                    MelrevioServiceClient ihServiceClient = new MelrevioServiceClient();
                    try
                    {
                        // The remote service is asked for a code using the hotel's phone number.
                        // The reply "1" queues only a Link record, and any other reply starts the
                        // JMS listener thread.
                        u_hotelqly = ihServiceClient.getNewVerionhotelCode(u_hotel.Tel);
                        if (u_hotelqly == "1")
                        {
                            txml.Yt = Convert.ToString((int)Bussinesstype.BusinessType.Start);
                            if (File.Exists(filePath))
                            {
                                var hxml = new XmlFiles(filePath);
                                // The last argument is "1" only when the file marks a chain store;
                                // if the file is missing, the record gets an empty last argument.
                                if (hxml.GetNodeValue("//Setings") == "1")
                                {
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "1", "", "", "", "1");
                                }
                                else
                                {
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "1", "", "", "", string.Empty);
                                }
                            }
                            else
                            {
                                SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "1", "", "", "", string.Empty);
                            }
                        }
                        else
                        {
                            // IsBackground lets the process exit without waiting for this
                            // listener; the thread is started and not tracked afterwards.
                            var t = new System.Threading.Thread(() => { NMS.GetInstance().StartListen(); })
                            {
                                Name = "获取千里眼酒店代码后Jms监听线程",
                                IsBackground = true,
                            };
                            t.Start();
                        }
                        ihServiceClient.Close();
                    }
                    catch (Exception ex)
                    {
                        // On failure the client is aborted and the method returns, so no base-data
                        // records are queued and QlyHotelCode is not saved.
                        ihServiceClient.Abort();
                        ihServiceClient.Close();
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(u_hotelqly) && u_hotelqly != "1")//上传标记为0时当做没上传处理
                {                    
                    try
                    {
                        // txml is filled in again here because the remote call may have just
                        // supplied the code that the initializer did not have.
                        txml.QlyHotelcode = u_hotelqly;
                        txml.Yt = Convert.ToString((int)Bussinesstype.BusinessType.Start);
                        txml.Hotelcode = u_hotelcode;

                        if (File.Exists(filePath))
                        {
                            var hxml = new XmlFiles(filePath);
                            if (hxml.GetNodeValue("//Setings") == "1")
                            {
                                SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", "1");

                                foreach (TUMemberType memtype in u_listMemberType)
                                {
                                    // action() sets txml.Yt to the member-type code and looks for
                                    // an existing record, returning "3" if one exists and "1" if
                                    // not.
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.MemberType, action(txml, Bussinesstype.BusinessType.MemberType), memtype.Id.ToString(), "", memtype.LinkCode, "1");
                                }
                            }
                            else
                            {

                                SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", string.Empty);

                                foreach (TUMemberType memtype in u_listMemberType)
                                {
                                    // In the single-store branch, member types are queued with an
                                    // empty link code and an empty last argument.
                                    SaveHXmlUpdown(txml, Bussinesstype.BusinessType.MemberType, action(txml, Bussinesstype.BusinessType.MemberType), memtype.Id.ToString(), "", "", string.Empty);
                                }
                            }
                        }
                        else
                        {
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Link, "3", "", "", "", string.Empty);
                        }
                        // Because action() is evaluated as an argument, txml.Yt already holds the
                        // HotelSet type when SaveHXmlUpdown receives txml. Example: no existing
                        // HotelSet record gives "1", and an existing one gives "3".
                        SaveHXmlUpdown(txml, Bussinesstype.BusinessType.HotelSet, action(txml, Bussinesstype.BusinessType.HotelSet), string.Empty, "", string.Empty, string.Empty);//插入酒店设置上传数据
                        foreach (TRRoom Room in u_listRoom)
                        {
                            // Each room, reservation, reserve room, order and member gets its own
                            // record, keyed by its Id as text, with the action chosen per type.
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Room, action(txml, Bussinesstype.BusinessType.Room), Room.Id.ToString(), "", "", string.Empty);
                        }
                        foreach (TUReserve Reserve in u_listReserve)
                        {
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Reserve, action(txml, Bussinesstype.BusinessType.Reserve), Reserve.Id.ToString(), "", "", string.Empty);
                        }
                        foreach (TUReserveRoom ReserveRoom in u_listReserveRoom)
                        {
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.ReserveRoom, action(txml, Bussinesstype.BusinessType.ReserveRoom), ReserveRoom.Id.ToString(), "", "", string.Empty);
                        }
                        foreach (TUOrder Order in u_listOrder)
                        {
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Order, action(txml, Bussinesstype.BusinessType.Order), Order.Id.ToString(), "", "", string.Empty);
                        }
                        foreach (TUMember Member in u_listMember)
                        {
                            SaveHXmlUpdown(txml, Bussinesstype.BusinessType.Member, action(txml, Bussinesstype.BusinessType.Member), Member.Id.ToString(), "", "", string.Empty);
                        }
                        UpdateHHotel_qly(new THHotel { Id = u_hotel.Id, QlyHotelCode = u_hotelqly });
                    }
                    catch (Exception ex)
                    {
                        log.Error("生成基础数据xml是出错" + ex.Message);
                        // The error is logged and then rethrown as a message-only exception, so
                        // callers do see this failure, unlike the lookup failure above.
                        throw new Exception(ex.Message);
                    }
                }
            }
        }
        /// <summary>
        /// 发生动作
        /// </summary>
        /// <param name="txml"></param>
        /// <param name="yt"></param>
        /// <returns></returns>
        private string action(THXmlUpdown txml, Bussinesstype.BusinessType yt)
        {
            try
            {
                // Defaults to "1" and becomes "3" when at least one stored record matches txml
                // with the given type.
                var result = "1";
                IHXmlUpdownService ioXml = SpringContextHolder<IHXmlUpdownService>.GetObject("HotelService");
                // This changes the caller's txml: after the call, txml.Yt holds yt, and the
                // following SaveHXmlUpdown call relies on that.
                txml.Yt = Convert.ToString((int)yt);
                List<THXmlUpdown> thXmls = ioXml.SearchHXmlUpdown(txml);
                if (thXmls.Count > 0)
                {
                    result = "3";
                }
                return result;
            }
            catch (Exception ex)
            {

                // The message gets a prefix so the failing step can be told apart from
                // SaveXmlBasebussinesss's own errors.
                throw new Exception("发生动作时：" + ex.Message);
            }
        }

        #endregion

        ///<summary>
        /// 第三方酒店使用的标准版或是lite版等
        /// </summary>
        /// <param name="itvSystem">客户端类型实体类</param>
        /// <returns>返回0或1（错误或成功）</returns>
        public string ThirditvSystemType(MELREVIO.Server.NewModel.Common.ItvSystem itvSystem)
        {
            // The entity goes straight to Utils with no hotel scoping and no try/catch, so any
            // exception from Utils reaches the caller unchanged.
            return MELREVIO.Server.Common.Utils.Utils.setApiItvSystem(itvSystem);
        }

        /// <summary>
        /// API接口处理客户端重启
        /// </summary>
        /// <param name="apt"></param>
        /// <returns></returns>
        public MELREVIO.Server.NewModel.Common.ItvSystem GetItvIsReboot(MELREVIO.Server.NewModel.Common.ItvSystem apt)
        {
            // Get counterpart of ThirditvSystemType; what comes back is whatever
            // Utils.getApiItvSystem builds from apt.
            return MELREVIO.Server.Common.Utils.Utils.getApiItvSystem(apt);
        }

        /// <summary>
        ///第三方酒店设置平板版本号
        /// </summary>
        /// <param name="ipadSystem">平板类型实体类</param>
        /// <returns>返回0或1（错误或成功）</returns>
        public string ThirdIpadSystemType(MELREVIO.Server.NewModel.Common.IpadSystem ipadSystem)
        {
            // The tablet setter follows the same pattern as the other system-type setters: a
            // direct hand-off to Utils.
            return MELREVIO.Server.Common.Utils.Utils.setApiIpadSystem(ipadSystem);
        }

        /// <summary>
        /// API接口处理Ipad重启
        /// </summary>
        /// <param name="ipadSystem"></param>
        /// <returns></returns>
        public MELREVIO.Server.NewModel.Common.IpadSystem GetIpadIsReboot(MELREVIO.Server.NewModel.Common.IpadSystem ipadSystem)
        {
            // Returns the result of Utils.getApiIpadSystem for the passed entity unchanged.
            return MELREVIO.Server.Common.Utils.Utils.getApiIpadSystem(ipadSystem);
        }


        ///<summary>
        /// 第三方酒店设置自助机版本号
        /// </summary>
        /// <param name="GuestSystem">自助机类型实体类</param>
        /// <returns>返回0或1（错误或成功）</returns>
        public string ThridGuestSystemType(MELREVIO.Server.NewModel.Common.GuestSystem GuestSystem)
        {
            // The self-service machine setter hands off directly to Utils, like the other setters.
            return MELREVIO.Server.Common.Utils.Utils.setApiGuestSystem(GuestSystem);
        }

        /// <summary>
        /// API接口处理自助机重启
        /// </summary>
        /// <param name="apt"></param>
        /// <returns></returns>
        public MELREVIO.Server.NewModel.Common.GuestSystem GetGuestIsReboot(MELREVIO.Server.NewModel.Common.GuestSystem apt)
        {
            // Returns the result of Utils.getApiGuestSystem unchanged.
            return MELREVIO.Server.Common.Utils.Utils.getApiGuestSystem(apt);
        }

        /// <summary>
        /// 设置协住版本号
        /// </summary>
        /// <param name="XZSystem"></param>
        /// <returns></returns>
        public string SetApiXiezhuSystem(MELREVIO.Server.NewModel.Common.XiezhuSystem XZSystem)
        {
            // Sets the Xiezhu version through Utils; the string result comes straight from
            // setApiXiezhuSystem.
            return MELREVIO.Server.Common.Utils.Utils.setApiXiezhuSystem(XZSystem);
        }

        /// <summary>
        /// 获取协住版本号
        /// </summary>
        /// <param name="apt"></param>
        /// <returns></returns>
        public MELREVIO.Server.NewModel.Common.XiezhuSystem GetApiXiezhuSystem(MELREVIO.Server.NewModel.Common.XiezhuSystem apt)
        {
            // Reads the Xiezhu version through Utils and returns its entity as is.
            return MELREVIO.Server.Common.Utils.Utils.getApiXiezhuSystem(apt);
        }
       

        /// <summary>
        /// Setter counterpart of GetNavigationSystem below; it delegates to Utils without any
        /// wrapping.
        /// </summary>
        public string ThridNaviGationSystemType(MELREVIO.Server.NewModel.Common.NaviGationSystem navigationsystem)
        {
            return MELREVIO.Server.Common.Utils.Utils.setApiNaviGationSystem(navigationsystem);
        }

        /// <summary>
        /// 获取Jms服务器参数
        /// </summary>
        /// <returns></returns>
        public string GetServerBPID()
        {
            // Only the cache is read; when nothing is cached under ServerBPID, the method returns
            // null and loads nothing.
            string BPID = null;
            if (MemoryCacheHelper.IsContains(CacheEnum.ServerBPID.ToString()))
            {
                BPID = MemoryCacheHelper.Get<string>(CacheEnum.ServerBPID.ToString());
            }
            return BPID;
        }

        /// <summary>
        /// 获取开启AB类的酒店列表
        /// 酒店编号和开启类型
        /// </summary>
        /// <returns></returns>
        public Hashtable GetOpenABHotel()
        {
            Hashtable result = new Hashtable();
            // The hotel list is loaded on every call, while the code list and key table come from
            // the cache when they are present.
            List<THHotel> Hotels = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel());
            List<string> HotelCodes = new List<string>();
            Hashtable Keys = new Hashtable();

            if (MemoryCacheHelper.IsContains(CacheEnum.OpenABList.ToString()))
            {
                HotelCodes = MemoryCacheHelper.Get<List<string>>(CacheEnum.OpenABList.ToString());
            }
            else
            {
                List<string> list = Common.BusinessOpen.OpenABHotelList;
                HotelCodes = list;
                // The same list instance is cached and returned, and 60 * 8 (480) is passed as the
                // lifetime in MemoryCacheHelper.Add's unit.
                MemoryCacheHelper.Add(CacheEnum.OpenABList.ToString(), list, 60 * 8);
            }

            if (MemoryCacheHelper.IsContains(CacheEnum.AKeyList.ToString()))
            {
                Keys = MemoryCacheHelper.Get<Hashtable>(CacheEnum.AKeyList.ToString());
            }
            else
            {
                // On a cache miss GetServerBCutKey is called, and its table is cached with the
                // same 480 lifetime as the code list.
                Hashtable keyList = GetServerBCutKey();
                Keys = keyList;
                MemoryCacheHelper.Add(CacheEnum.AKeyList.ToString(), keyList, 60 * 8);
            }

            foreach (var item in HotelCodes)
            {
                // A list entry matching a hotel's QlyHotelCode is reported under that hotel's
                // local HotelCode; otherwise the entry is used as it is.
                var hot = Hotels.FirstOrDefault(x => x.QlyHotelCode == item);
                string code = hot==null?item:hot.HotelCode;

                // Example: list ["Q1","X"], a hotel with QlyHotelCode "Q1" and HotelCode "H1", and
                // keys {H1:"A"} give {H1:"A", X:"F8"}. Hashtable.Add throws if two entries resolve
                // to the same code.
                if (Keys.ContainsKey(code))
                {
                    result.Add(code, Keys[code].ToString());
                }
                else
                {
                    result.Add(code, "F8");
                }
            }

            return result;
        }

        /// <summary>
        /// 获取接口型导航版本号
        /// </summary>
        /// <param name="navigationsystem"></param>
        /// <returns></returns>
        public NaviGationSystem GetNavigationSystem(MELREVIO.Server.NewModel.Common.NaviGationSystem navigationsystem)
        {
            // The navigation version is read through Utils and returned unchanged.
            return MELREVIO.Server.Common.Utils.Utils.getApiNaviGationSystem(navigationsystem);
        }

        /// <summary>
        /// 设置深圳接口芜湖上报
        /// </summary>
        /// <param name="shuzhouApipolice">届声域名实体类</param>
        /// <returns>返回0或1（错误或成功）</returns>
        public string setShuzhouApiPoliceType(ShuZhouApiPoliceType shuzhouApipolice)
        {
            // Delegates to the static setter on ShuZhouApiPoliceType and returns its string
            // result.
            return ShuZhouApiPoliceType.setApiPoliceType(shuzhouApipolice);
        }

        /// <summary>
        /// 获取深圳接口芜湖接口的域名
        /// </summary>
        /// <returns></returns>
        public ShuZhouApiPoliceType GetShuzhouApiPoliceType()
        {
            // Returns whatever the static GetApiPoliceType produces, with no caching or exception
            // wrapping here.
            return ShuZhouApiPoliceType.GetApiPoliceType();
        }

    }


}
