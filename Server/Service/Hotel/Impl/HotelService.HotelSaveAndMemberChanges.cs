/*
 * Maintains hotel records and their stored images, order properties and unit account book codes,
 * and reads several feature switches. UpdateorAddHHotel either updates a hotel and adjusts its
 * link's station count, or creates a hotel with a generated code, raises the link's hotel count
 * and starts a background thread to seed its data. Both paths store the logo and QR-code images as
 * blob rows. Each blob is tied to the hotel by an object-blob row keyed by table name, object id
 * and attribute, the same scheme SaveBlobFile and SearchBlobFile use for any table. After an
 * update succeeds, a sync record is written through SaveHXmlUpdown. The edition checks read the
 * "//Setings" node of XML files under the application base directory; only the link-edition result
 * is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.User;
using System.Threading;
using MELREVIO.Server.Service.Common;
using XmlHelp = MELREVIO.Server.Service.Common.XmlHelp;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Check;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.NewModel.ThirdMember;
using MELREVIO.Server.Common.Utils.Ring;
using MELREVIO.Server.Service.Common.RepNewDao;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// Returns Constants.SUCCESS or ERROR0, or throws with the inner message. Callers pick the
        /// path by Id: null adds a hotel, any value updates one.
        /// </summary>
        public string UpdateorAddHHotel(THHotel obj)
        {
            
            try
            {

                // Values on obj take precedence, and the session user's codes are used only when
                // obj's are null.
                string u_hotelcode = obj.HotelCode ?? MELREVIO.Server.Service.Common.User.GetUser().HotelCode; 
         
                // First() throws when no link row matches the given LinkCode.
                THLink hLink = (BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink() { LinkCode = obj.LinkCode })).First();
                string linkcode = obj.LinkCode ?? MELREVIO.Server.Service.Common.User.GetUser().LinkCode;
                // If no link code is available, the hotel code stands in as the link code.
                if (string.IsNullOrWhiteSpace(linkcode)) linkcode = u_hotelcode;
                obj.HotelCode = u_hotelcode;
                obj.LinkCode = linkcode;

                bool Rsb = false;
                if (obj.Id != null)
                {
                    #region 更新

                    // Hotelnum counts every hotel, since the filter is empty. When the link has
                    // one station, or its station count equals that hotel count, the station count
                    // is reset to Client_num + 1. Example: Client_num 4 gives StationNum 5.
                    int Hotelnum = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).Count();
                    if (hLink.StationNum == 1 || Hotelnum == hLink.StationNum)
                    {
                        hLink.StationNum = obj.Client_num + 1; 
                    }
                    else
                    {
                        // Otherwise the change in this hotel's Client_num is added to the station
                        // count. Example: stored 3, new 5, StationNum 10 gives 12. If the stored
                        // hotel has no RegCode, the full new Client_num is added instead, giving
                        // 15.
                        THHotel hh = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = u_hotelcode })).First();

                        if (hh.Client_num != obj.Client_num)
                        {
                            int? thecha = obj.Client_num - hh.Client_num;
                            if (hh.RegCode == null)
                            {
                                thecha = obj.Client_num;
                            }

                            hLink.StationNum = hLink.StationNum + thecha;
                        }
                    }

                    // The link is updated before the hotel, and whether or not the hotel update
                    // then succeeds.
                    BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.UpdateHLink(hLink);
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.UpdateHHotel(obj);
                    #region 图片

                    // Images are handled only after a successful hotel update. From here on, Rsb
                    // holds the result of the last image operation rather than the hotel update.
                    if (Rsb)
                    {
                        //酒店logo
                        List<THObjBlob> hotlogo = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { TableName = "t_h_hotel", ObjectId = obj.Id, Attr = "酒店Logo" });
                        // An existing object-blob row gets new bytes written into its blob, or,
                        // when no image is sent, the blob and then the row are deleted. A failed
                        // blob delete throws ERROR0.
                        if (hotlogo.Count > 0)
                        {
                            if (obj.HotelLogo != null)
                            {
                                Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.UpdateHBlob(new THBlob() { Id = hotlogo.First().BlobId, BigBlob = obj.HotelLogo, CreateTime = DateTime.Now });
                            }
                            else
                            {
                                Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.DeleteHBlob(new THBlob() { Id = hotlogo.First().BlobId });
                                if (Rsb)
                                {
                                    Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.DeleteHObjBlob(new THObjBlob() { Id = hotlogo.First().Id });
                                }
                                else
                                {
                                    throw new Exception(Common.Constants.ERROR0);
                                }
                            }
                        }
                        else
                        {
                            // With no row yet, the image is saved as a blob and linked to the
                            // hotel's id, looked up again by code. A blob id below 0 counts as a
                            // save failure and throws ERROR0.
                            if (obj.HotelLogo != null)
                            {
                                long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob() { BigBlob = obj.HotelLogo, CreateTime = DateTime.Now });
                                if (blobId > -1)
                                {
                                    List<THHotel> objs = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = u_hotelcode });
                                    if (objs.Count > 0)
                                        Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob()
                                        {
                                            TableName = "t_h_hotel",
                                            ObjectId = objs.First().Id,
                                            BlobId = blobId,
                                            Attr = "酒店Logo"
                                        });
                                }
                                else
                                {
                                    throw new Exception(Common.Constants.ERROR0);
                                }
                            }
                        }

                        //酒店二维码
                        List<THObjBlob> barlogo = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { TableName = "t_h_hotel", ObjectId = obj.Id, Attr = "二维码Logo" });
                        // The QR-code image follows the same replace, delete or create pattern
                        // under its own attribute.
                        if (barlogo.Count > 0)
                        {
                            if (obj.BarcodeLogo != null)
                            {
                                Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.UpdateHBlob(new THBlob() { Id = barlogo.First().BlobId, BigBlob = obj.BarcodeLogo, CreateTime = DateTime.Now });
                            }
                            else
                            {
                                Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.DeleteHBlob(new THBlob() { Id = barlogo.First().BlobId });
                                if (Rsb)
                                {
                                    Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.DeleteHObjBlob(new THObjBlob() { Id = barlogo.First().Id });
                                }
                                else
                                {
                                    throw new Exception(Common.Constants.ERROR0);
                                }
                            }
                        }
                        else
                        {
                            if (obj.BarcodeLogo != null)
                            {
                                long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob() { BigBlob = obj.BarcodeLogo, CreateTime = DateTime.Now });
                                if (blobId > -1)
                                {
                                    List<THHotel> objs = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = u_hotelcode });
                                    if (objs.Count > 0)
                                        Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob()
                                        {
                                            TableName = "t_h_hotel",
                                            ObjectId = objs.First().Id,
                                            BlobId = blobId,
                                            Attr = "二维码Logo"
                                        });
                                }
                                else
                                {
                                    throw new Exception(Common.Constants.ERROR0);
                                }
                            }
                        }
                    }

                    #endregion
                    #endregion
                }
                else
                {
                    #region 新增

                    ThreadStart threadStart = null;

                    // The new code is "HOTEL" followed by the GetTimeSpan value. Client_num always
                    // starts at 1, and Version takes the running version.
                    string uId = Convert.ToString(MELREVIO.Server.Core.Common.Utils.Utils.GetTimeSpan());
                    obj.Client_num = 1;
                    obj.HotelCode = "HOTEL" + uId;
                    obj.Version = Utils.CurrentVersion.ToString();
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SaveHHotel(obj);


                    // Reads the first hotel from an unfiltered search. It is passed with the new
                    // hotel to AddInintDataNewHotel.
                    string u_firsthotlcode = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel())).First().HotelCode;

                    if (Rsb)
                    {

                        int? hotelnum = hLink.HotelNum;
                        int? stationnum = hLink.StationNum;

                        if (hotelnum.Equals(null))
                        {
                            // A link with no hotel count starts at 1; otherwise the count goes up
                            // by one, while StationNum is carried over unchanged.
                            hotelnum = 1;
                        }
                        else
                        {
                            hotelnum = hotelnum + 1;
                        }

                        THLink hLinktmp = new THLink();
                        hLinktmp.HotelNum = hotelnum;
                        hLinktmp.StationNum = stationnum;
                        hLinktmp.Version = hLinktmp.Version;
                        hLinktmp.VersionType = hLinktmp.VersionType;
                        hLinktmp.LinkCode = obj.LinkCode;
                        // ServerDueTime is set to now and UseDueTime to three years from now on
                        // every hotel add.
                        hLinktmp.ServerDueTime = System.DateTime.Now;
                        hLinktmp.UseDueTime = System.DateTime.Now.AddYears(3);
                        hLinktmp.LinkName = hLink.LinkName;

                        BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.UpdateHLink(hLinktmp);

                        if (threadStart == null)
                            threadStart = () =>
                            {
                                AddInintDataNewHotel(u_firsthotlcode, obj);
                            };
                        // Seeding runs on a background thread, so this method returns without
                        // waiting for it. The thread does not keep the process alive, and its
                        // exceptions are not caught by this method's catch.
                        Thread thread = new Thread(threadStart)
                        {
                            Name = "初始化酒店常量数据线程",
                            IsBackground = true
                        };
                        thread.Start();

                        //酒店logo
                        if (obj.HotelLogo != null)
                        {
                            // The new hotel's images are saved after the seeding thread starts.
                            // The hotel id is found by the generated HotelCode.
                            long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob() { BigBlob = obj.HotelLogo, CreateTime = DateTime.Now });
                            if (blobId > -1)
                            {
                                List<THHotel> objs = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = obj.HotelCode });
                                if (objs.Count > 0)
                                    Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob()
                                    {
                                        TableName = "t_h_hotel",
                                        ObjectId = objs.First().Id,
                                        BlobId = blobId,
                                        Attr = "酒店Logo"
                                    });
                            }
                            else
                            {
                                throw new Exception(Common.Constants.ERROR0);
                            }
                        }

                        //酒店二维码
                        if (obj.BarcodeLogo != null)
                        {
                            long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob() { BigBlob = obj.BarcodeLogo, CreateTime = DateTime.Now });
                            if (blobId > -1)
                            {
                                List<THHotel> objs = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = obj.HotelCode });
                                if (objs.Count > 0)
                                    Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob()
                                    {
                                        TableName = "t_h_hotel",
                                        ObjectId = objs.First().Id,
                                        BlobId = blobId,
                                        Attr = "二维码Logo"
                                    });
                            }
                            else
                            {
                                throw new Exception(Common.Constants.ERROR0);
                            }
                        }
                    }
                    #endregion
                }
                if (Rsb)
                {
                    // Last() throws if no hotel matches u_hotelcode. QlyHotelCode of that row
                    // decides whether a sync record is written.
                    THHotel linkhotel = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = u_hotelcode })).Last();
                    string firstHotelCode = linkhotel.QlyHotelCode;
                    // For a nullable Id, Equals(null) is true when it has no value, so only the
                    // update path writes a sync record, and only when QlyHotelCode is not empty.
                    if (!obj.Id.Equals(null) && !string.IsNullOrEmpty(firstHotelCode))
                    {
                        THXmlUpdown bak = new THXmlUpdown
                                              {
                                                  Hotelcode = u_hotelcode,
                                                  QlyHotelcode = firstHotelCode
                                              };
                        // If LinkHotel.xml exists and its "//Setings" node is "1", the last
                        // argument is "1"; a different value or a missing file passes an empty
                        // string. The payload built by action() uses bak, while the first argument
                        // carries obj.QlyHotelCode.
                        string xmlpath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\LinkHotel.xml";
                        if (File.Exists(xmlpath))
                        {
                            XmlFiles xml = new XmlFiles(xmlpath);
                            {
                                if (xml.GetNodeValue("//Setings") == "1")
                                    this.SaveHXmlUpdown(new THXmlUpdown
                                                            {
                                                                Hotelcode = u_hotelcode,
                                                                QlyHotelcode = obj.QlyHotelCode
                                                            },
                                                        BusinessType.维护商家, action(bak, BusinessType.维护商家), string.Empty,
                                                        string.Empty, string.Empty, "1");
                                else
                                    this.SaveHXmlUpdown(new THXmlUpdown
                                                            {
                                                                Hotelcode = u_hotelcode,
                                                                QlyHotelcode = obj.QlyHotelCode
                                                            },
                                                        BusinessType.维护商家, action(bak, BusinessType.维护商家), string.Empty,
                                                        string.Empty, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            SaveHXmlUpdown(new THXmlUpdown
                                               {
                                                   Hotelcode = u_hotelcode,
                                                   QlyHotelcode = obj.QlyHotelCode
                                               },
                                           BusinessType.维护商家, action(bak, BusinessType.维护商家), string.Empty,
                                           string.Empty, string.Empty, string.Empty); 
                        }
                    }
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

        /// <summary>
        /// Works like the hotel image handling for any table and attribute. Non-null bytes replace
        /// or create the blob, and null bytes delete both blob and link row. Returns false when no
        /// row exists and no bytes are sent. A failed blob delete throws a plain Exception.
        /// </summary>
        public bool SaveBlobFile(string tableName, long objectId, string attribute, byte[] stream)
        {
            bool Rsb = false;
            List<THObjBlob> hh = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { TableName = tableName, Attr = attribute, ObjectId = objectId });
            if (hh.Count > 0)
            {
                if (stream != null)
                {
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.UpdateHBlob(new THBlob() { Id = hh.First().BlobId, BigBlob = stream, CreateTime = DateTime.Now });
                }
                else
                {
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.DeleteHBlob(new THBlob() { Id = hh.First().BlobId });
                    if (Rsb)
                    {
                        Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.DeleteHObjBlob(new THObjBlob() { Id = hh.First().Id });
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            else
            {
                if (stream != null)
                {
                    long blobId = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SaveHBlob(new THBlob() { BigBlob = stream, CreateTime = DateTime.Now });
                    if (blobId > -1)
                        Rsb = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SaveHObjBlob(new THObjBlob()
                        {
                            TableName = tableName,
                            Attr = attribute,
                            ObjectId = objectId,
                            BlobId = blobId
                        });
                }
            }
            return Rsb;
        }
         
        /// <summary>
        /// Returns null when either the object-blob row or its blob row is missing. Otherwise it
        /// returns the first blob's bytes.
        /// </summary>
        public byte[] SearchBlobFile(string tableName, long objectId, string attribute)
        {
            byte[] bytes = null;
            List<THObjBlob> hh = BusinessDataAccessFacade.BusinessFacade.HObjBlobBusiness.SearchHObjBlob(new THObjBlob() { TableName = tableName, ObjectId = objectId, Attr = attribute });
            if (hh.Count > 0)
            {
                List<THBlob> bb = BusinessDataAccessFacade.BusinessFacade.HBlobBusiness.SearchHBlob(new THBlob() { Id = hh.First().BlobId });
                if (bb.Count > 0)
                {
                    bytes = bb.First().BigBlob;
                }
            }
            return bytes;
        }

        public bool SaveOrderProperty(TUOrder order, string standardType)
        {
            string u_HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            // First() throws when the session hotel has no hotel row.
            string qlyHotelCode = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel
                                       (new THHotel { HotelCode = u_HotelCode })).First().QlyHotelCode;
            bool rst = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.UpdateUOrder(order, qlyHotelCode,
                                                                                           u_HotelCode);
            if(rst)
            {
                // Only after a successful order update is the room added to the session's room
                // list.
                SessionEx.AddRoomListToSeeion(order.RoomCode);
                 
                if (standardType == "1")
                {
                    IAutoChargingService autoService =
                        SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
                    // With standard type "1", the order's auto-charging job is deleted and then
                    // rescheduled from the updated order, in that order.
                    autoService.DelJob(order.OrderNo);
                    autoService.AlterJob(order);
                }
            }
            return rst;
        }

        /// <summary>
        /// Both invoiced queries fill an empty hotel code from the session user before delegating.
        /// </summary>
        public List<Hashtable> SelectInvoicedDetailAccounts(THAccounts hAccounts)
        {
            if(string.IsNullOrEmpty(hAccounts.HotelCode))
            hAccounts.HotelCode = User.GetUser().HotelCode;
            return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectInvoicedDetailAccounts(hAccounts);
        }

        public List<Hashtable> SelectInvoicedSummaryAccounts(THAccounts hAccounts)
        {
            if (string.IsNullOrEmpty(hAccounts.HotelCode))
                hAccounts.HotelCode = User.GetUser().HotelCode;
            return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectInvoicedSummaryAccounts(hAccounts);
        }

        /// <summary>
        /// 判断是否是连锁版本，true 为 连锁版本
        /// </summary>
        /// <returns></returns>
        public bool IsLinkHotelVesion()
        {
            try
            {
                // A cached value under the Islinkhotelyesorno key is returned without reading the
                // file. A missing file gives false, and that false is cached too.
                if (MemoryCacheHelper.IsContains(CacheEnum.Islinkhotelyesorno.ToString()))
                {
                    return MemoryCacheHelper.Get<bool>(CacheEnum.Islinkhotelyesorno.ToString());
                }

                bool linkhotel = false;
                string xmlpath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\LinkHotel.xml";
                if (File.Exists(xmlpath))
                {
                    XmlFiles xml = new XmlFiles(xmlpath);
                    {
                        if (xml.GetNodeValue("//Setings") == "1") linkhotel = true;
                        else linkhotel = false;
                    }
                }
                else
                {
                    linkhotel = false;
                }

                MemoryCacheHelper.Add(CacheEnum.Islinkhotelyesorno.ToString(), linkhotel, 480);

                return linkhotel;
            }
            catch (Exception ex)
            {
                throw new Exception("获得连锁版本的时候出错:" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 判断之前保持第三方会员卡信息的xml文件中是否存在已同步过的配置
        /// </summary>
        /// <returns></returns>
        public bool IsSetThirdMember()
        {
            // This file sits in the base directory itself, not in DATA. A missing file or any
            // "//Setings" value other than "1" returns false.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\ThirdMember.xml";
            try
            {
                if (File.Exists(filePath))
                {
                    XmlFiles xml = new XmlFiles(filePath);
                    {
                        if (xml.GetNodeValue("//Setings") == "1") return true;
                        else return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获得连锁版本的时候出错:" + ex.Message);
            }

        }

        /// <summary>
        /// 通过卡号查询大会员卡的信息
        /// </summary>
        /// <param name="cardcode"></param>
        /// <returns></returns>
        public NewModel.ThirdMember.Member GetMemCardByBigMember(string cardcode)
        {
            BigDataByMember dataByMember = new BigDataByMember();
            // A new BigDataByMember is created for every call, and the three member methods simply
            // delegate to it.
            return dataByMember.GetMemCard(cardcode);
        }

        /// <summary>
        /// 修改第三方会员卡的余额，直接修改
        /// </summary>
        /// <param name="orderno">订单号</param>
        /// <param name="cardno">卡号</param>
        /// <param name="money">卡的余额</param>
        /// <returns></returns>
        public MemberByBlance ChangeMemberMoney(string orderno, string cardno, double money)
        {
            BigDataByMember dataByMember = new BigDataByMember();
            // The transaction type is always BigMemberTypeByBlance.Type.结账, and money is passed
            // through unchanged.
            return dataByMember.ChangeMemberMoney(orderno, cardno, money, BigMemberTypeByBlance.Type.结账);
        }

        /// <summary>
        /// 修改第三方动态积分卡的
        /// </summary>
        /// <param name="orderno">订单号</param>
        /// <param name="cardno">卡号</param>
        /// <param name="point">会员动态积分</param>
        /// <param name="type">交易类型</param>
        /// <returns></returns>
        public MemberByBlance ChangeMemberPoint(string orderno, string cardno, double point, BigMemberTypeByIntegal.Type type)
        {
            BigDataByMember dataByMember = new BigDataByMember();
            return dataByMember.ChangeMemberPoint(orderno, cardno, point, type);
        }

        /// <summary>
        /// 设置公安系统类型（文件流水号）
        /// </summary>
        /// <returns></returns>
        /// <param name="apiPoliceType"></param>
        public string ThirdSetsetApiPoliceType(ApiPoliceType apiPoliceType)
        {
            // Delegates to Utils.setApiPoliceType and returns its string unchanged.
            return Utils.setApiPoliceType(apiPoliceType);
        }

        /// <summary>
        /// 更新单位往来帐
        /// </summary>
        /// <param name="acclist"></param>
        /// <param name="bookcode"></param>
        /// <returns></returns>
        public bool UpdateUnitAccBookCode(ObservableCollection<UnitResultPara> acclist, string bookcode)
        {
            try
            {
                bool Rsb = false;
                // Each row is updated on its own, and Rsb keeps only the last result. An empty
                // list returns false. Example: three rows where the first two fail and the last
                // succeeds return true.
                for (int i = 0; i < acclist.Count; i++)
                {
                    THUnitAccount thAcc = new THUnitAccount();
                    thAcc.AccountBookCode = bookcode;
                    thAcc.Id = acclist[i].Id;
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(thAcc);
                }
                return Rsb;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public bool UpdateHUnitBookCodeToNull(ObservableCollection<UnitResultPara> acclist, string bookcode)
        {
            try
            {
                bool Rsb = false;
                for (int i = 0; i < acclist.Count; i++)
                {
                    THUnitAccount thAcc = new THUnitAccount();
                    thAcc.AccountBookCode = bookcode;
                    thAcc.Id = acclist[i].Id;
                    // Same loop, calling UpdateHUnitBookCodeToNull with the book code still set on
                    // each filter object. The return again reflects only the last row.
                    Rsb = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitBookCodeToNull(thAcc);
                }
                return Rsb;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public bool UpdateHUnitAccState(THAccountBook thbook)
        {
            try
            {
                bool Rsb = false;
                THUnitAccount thAcc = new THUnitAccount();
                thAcc.AccountBookCode = thbook.AccountBookCode;
                thAcc.HotelCode = thbook.HotelCode;
                // Sends book code, hotel code, business type "YW-JS-GZ" and IsSettle 0 together in
                // one object, with a single call and no loop.
                thAcc.BusinessType = "YW-JS-GZ";
                thAcc.IsSettle = 0;
                Rsb = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccState(thAcc);
                return Rsb;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public bool IsOemVesion()
        {
            try
            {
                // Same file pattern as the link-edition check, but not cached, so the file is read
                // on every call.
                string xmlpath = AppDomain.CurrentDomain.BaseDirectory + "\\DATA\\Oem.xml";
                if (File.Exists(xmlpath))
                {
                    XmlFiles xml = new XmlFiles(xmlpath);
                    {
                        if (xml.GetNodeValue("//Setings") == "1") return true;
                        else return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("获得连锁版本的时候出错:" + ex.Message);
            }
        }

        /// <summary>
        /// 判断是否有铃声服务
        /// </summary>
        /// <returns></returns>
        public bool IsRing()
        {
            bool ringBusinessState = false;
            // Returns true only when BusinessOpen.business_has contains the key "RingBusiness".
            var business = BusinessOpen.business_has;
            if (business.ContainsKey("RingBusiness"))
            {
                ringBusinessState = true;
            }
            return ringBusinessState;
        }
    }
}
