/*
 * Groups hotel-service operations that read and write per-hotel settings and forward guest events
 * to outside systems. The shortcut-key lookup reads a database connection from an XML config file
 * and queries the system config table directly. The navigation call builds a URL from per-hotel
 * settings and reports success only on an "ok" reply. The police-reporting methods keep one XML
 * settings file per police-interface type and hotel, confined to the policeinterface folder by
 * IsInPoliceFolder; saving a type copies its file into HaveSaveConfig, which GetHaveconfigName
 * reads to tell which type is in use. OutUnionRoom checks out one or more orders of the same
 * linked-room group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using System.ServiceModel;
using System.Xml;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using MELREVIO.Server.Core.Common.Utils;
using QuartzTest.Job;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Common.TongFangInter;
using MELREVIO.Server.NewModel.Room;
using AopSdk;

using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.NewModel.HotelConsum;
using MELREVIO.Server.NewCommon.Common.Utils;
using MELREVIO.Server.Models.Utils;
using System.Web.Script.Serialization;
using System.Net.Mail;
using MELREVIO.Server.Service.Hotel.IService;
using MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Common.ApiData;
using MELREVIO.Server.Business.FacadeBusiness;
using MELREVIO.Server.NewCommon.Common.LogBll;
namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService,
        IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService,
        IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService,
        IPermissionService, IRoleService, IRolePermService, IUserRoleService,
        IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService


    {
        #region IHotelService 成员
        /// <summary>
        /// 获得模拟系统自定义的快捷键
        /// </summary>
        /// <returns></returns>
        public System.Collections.Hashtable GetServerBCutKey()
        {
            // Keyed by hotel_code, with the CutKey value as the entry; stays empty if the config
            // or the query fails.
            Hashtable list = new Hashtable();
            string conString = string.Empty;
            try
            {
                //读取配置文件的键值
                XmlDocument bxml = ConfigUtil.Load(AppDomain.CurrentDomain.BaseDirectory + Constants.BDbConfigName);
                // The connection string is built from the datasource, port, database, userId and
                // password keys of this file; a missing key formats as an empty value rather than
                // failing here.
                Hashtable htdktConfig = ConfigUtil.GetKeyValueByXmlDoc(bxml);
                //初始化数据库链接：
                string constr = string.Format("server={0};port={1};database={2};user id={3};password={4};",
                    htdktConfig["datasource"], htdktConfig["port"], htdktConfig["database"], htdktConfig["userId"], htdktConfig["password"]);

                // A MySQL connection is opened directly instead of going through the business
                // facade used elsewhere in this class.
                MySqlConnector.MySqlConnection conn = new MySqlConnector.MySqlConnection(constr);
                conn.Open();

                // Only rows whose code is exactly CutKey are read, one per hotel.
                string _sql = string.Format("select * from t_h_sys_config where code='CutKey'");

                DataTable da = new DataTable();
                MySqlConnector.MySqlCommand scom = new MySqlConnector.MySqlCommand(_sql, conn);

                MySqlConnector.MySqlDataAdapter dt = new MySqlConnector.MySqlDataAdapter(scom);
                dt.Fill(da);
                for (int i = 0; i < da.Rows.Count; i++)
                {
                    // Hashtable.Add throws on a repeated hotel_code, so a second CutKey row for
                    // the same hotel ends the loop in the catch block and returns only the rows
                    // added before it.
                    list.Add(da.Rows[i]["hotel_code"].ToString(), da.Rows[i]["value"].ToString());
                }
                conn.Close();
            }
            catch (Exception e)
            {
                // Failures are logged without the exception and swallowed, so callers get an empty
                // or partial table instead of an error.
                log.Info("获取模拟系统自定义快捷键失败！");
            }
            return list;
        }

        #region 手机锁相关操作
        /// <summary>
        /// 设置配置表里面的地址
        /// </summary>
        /// <param name="apt"></param>
        /// <returns></returns>
        public string setApiLockMobileSystem(NewModel.Common.LockMobileSystem apt)
        {
            // Delegates to the shared utility, which both stores the lock-mobile address and
            // returns its string result unchanged.
            return MELREVIO.Server.Common.Utils.Utils.setApiLockMobileSystem(apt);
        }
        /// <summary>
        /// 获得配置表里面的地址
        /// </summary>
        /// <param name="apt"></param>
        /// <returns></returns>
        public NewModel.Common.LockMobileSystem GetApiLockMobileSystem(NewModel.Common.LockMobileSystem apt)
        {
            // Reads back the lock-mobile settings through the same utility, passing the request
            // entity as the lookup key.
            return MELREVIO.Server.Common.Utils.Utils.getApiLockMobileSystem(apt);
        }
        #endregion

        #region 导航系统
        /// <summary>
        /// 请求导航系统
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <param name="roomno"></param>
        /// <param name="type">类型分成添加和删除导航</param>
        /// <param name="cardno"></param>
        /// <returns></returns>
        public bool RequestNaviGationSystem(string hotelcode, string roomno,string cardno, NaviGationSystemTypeEnum type, string method)
        {
            // Stays false for every type other than Ou and for any exception, so false covers both
            // "not handled" and "failed".
            bool isok = false;
            try
            {
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空");
                }
                if (string.IsNullOrEmpty(roomno))
                {
                    throw new Exception("房间号不能为空");
                }
                // Ou is the only navigation type with a branch; the default case returns false
                // without making a request.
                switch (type)
                {
                    case NaviGationSystemTypeEnum.Ou:
                        if (method == "checkin"&&string.IsNullOrEmpty(roomno))
                        {
                            throw new Exception("卡号不能为空");
                        }
                        // The settings entity is looked up by hotel code only; its Address and
                        // Port come from the stored per-hotel configuration.
                        NaviGationSystem enity = new NaviGationSystem();
                        enity.HotelCode = hotelcode;
                        NaviGationSystem newenity = MELREVIO.Server.Common.Utils.Utils.getApiNaviGationSystem(enity);
                        string url = "http://" + newenity.Address + ":" + newenity.Port + "/";
                        if (string.IsNullOrEmpty(newenity.Port))
                        {
                            url = "http://" + newenity.Address + "/";
                        }
                        HttpRequestByJson reqjson = new HttpRequestByJson();
                        // Room, card number and method (for example checkin) are sent together,
                        // with 20 as the last argument of the request helper.
                        string msg = reqjson.WebRequestGetJsonNavigationSystemByOu(url,roomno,cardno,method,20);
                        // Success requires the reply text to equal "ok" exactly; any other body,
                        // including an error message, leaves isok false.
                        if (msg == "ok")
                        {
                            isok = true;
                        }
                        break;

                    default:
                        break;
                }
            }
            catch(Exception e)
            {
                // Validation exceptions for an empty hotel code or room number land here too, so
                // they are logged rather than raised to the caller.
                log.Error("导航系统的请求失败:"+e);
                isok = false;
            }
            return isok;
        }
        #endregion
        #region 公安上报
        /// <summary>
        /// 获得公安类型去连接数据库
        /// </summary>
        /// <returns></returns>
        public List<string> GetGongAnTypes()
        {
            // Each entry is a police-interface type name taken from a subfolder name, which the
            // config paths below reuse as policetype.
            List<string> gongantypes = new List<string>();
            try
            {
                // If the policeInterface folder is missing, the enumeration throws, the catch logs
                // it, and an empty list is returned.
                DirectoryInfo dr = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory + "\\policeInterface");
                var dyr = dr.EnumerateDirectories();
                foreach (DirectoryInfo dy in dyr)
                {
                    // HaveSaveConfig holds the copies of saved settings rather than an interface
                    // type, so it is left out; the match is case-sensitive.
                    if (dy.Name != "HaveSaveConfig")
                    {
                        gongantypes.Add(dy.Name);
                    }
                }
            }
            catch (Exception e)
            {
                // Any folders added before the error remain in the returned list.
                log.Error("获得公安类型出错:" + e.Message);

            }
            return gongantypes;
        }
        /// <summary>
        /// 设置公安接口
        /// </summary>
        /// <param name="policetype"></param>
        /// <param name="hotelcode"></param>
        /// <param name="apipoliceconfig"></param>
        public bool Setconfig(string policetype, string hotelcode, ApiPoliceType apipoliceconfig)
        {
            // Returns true only after both the save and the copy into HaveSaveConfig succeed.
            bool isset = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // The file name is the hotel code followed by ApiPoliceType.xml inside the type's
                // policeconfig folder, the same path Getconfig reads.
                string path = System.AppDomain.CurrentDomain.BaseDirectory + "\\policeinterface\\" + policetype + "\\policeconfig\\" + hotelcode + "ApiPoliceType.xml";
                // The copy kept here marks which type the hotel last saved; GetHaveconfigName
                // reads TypeName from it.
                string savedPath = System.AppDomain.CurrentDomain.BaseDirectory + "\\policeinterface\\HaveSaveConfig\\" + hotelcode + "ApiPoliceType.xml";
                // Nothing is written unless the type's file already exists, so a type without a
                // template file for this hotel returns false.
                if (IsInPoliceFolder(path) && IsInPoliceFolder(savedPath) && System.IO.File.Exists(path))
                {
                    doc.Load(path);
                    // Only the element text is replaced; the display attributes and the DllName
                    // element keep whatever the file already holds.
                    doc.SelectSingleNode("//TypeName").InnerText = apipoliceconfig.TypeName;

                    #region 设置ip地址
                    doc.SelectSingleNode("//Ipaddress").InnerText = apipoliceconfig.Ipaddress.ipaddress;
                    #endregion
                    #region 公安端口是否开启
                    doc.SelectSingleNode("//IsOpen").InnerText = apipoliceconfig.IsOpen.ToString();
                    #endregion
                    #region 公安接口端口
                    doc.SelectSingleNode("//Port").InnerText = apipoliceconfig.Port.port;

                    #endregion
                    #region 公安接入商ID
                    doc.SelectSingleNode("//HotelId").InnerText = apipoliceconfig.HotelId.hotelId;

                    #endregion
                    #region 预留参数
                    doc.SelectSingleNode("//Pamram1").InnerText = apipoliceconfig.Pamram1.pamram1;
                    doc.SelectSingleNode("//Pamram2").InnerText = apipoliceconfig.Pamram2.pamram2;
                    doc.SelectSingleNode("//Pamram3").InnerText = apipoliceconfig.Pamram3.pamram3;
                    doc.SelectSingleNode("//Pamram4").InnerText = apipoliceconfig.Pamram4.pamram4;
                    doc.SelectSingleNode("//Pamram5").InnerText = apipoliceconfig.Pamram5.pamram5;
                    doc.SelectSingleNode("//Pamram6").InnerText = apipoliceconfig.Pamram6.pamram6;
                    doc.SelectSingleNode("//Pamram7").InnerText = apipoliceconfig.Pamram7.pamram7;
                    #endregion
                    // The type file is saved before the copy, so a failing copy still leaves the
                    // type file changed while the method returns false.
                    doc.Save(path);
                    // The copy overwrites any earlier saved file for this hotel, so the last type
                    // saved becomes the one GetHaveconfigName reports.
                    File.Copy(path, savedPath, true);

                    isset = true;
                }
            }
            catch (Exception e)
            {
                // A missing element or a null member of apipoliceconfig throws a
                // NullReferenceException that ends up here, and the method returns false.
                log.Error("设置公安接口失败:" + e.Message);
            }
            return isset;
        }



        /// <summary>
        /// 获得公安配置
        /// </summary>
        /// <returns></returns>
        public ApiPoliceType  Getconfig(string policetype, string hotelcode)
        {
            // Returned as an empty object with null members when the file is missing, so callers
            // must check TypeName or DllName before use.
            ApiPoliceType gongantypes = new ApiPoliceType();
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "\\policeinterface\\" + policetype + "\\policeconfig\\" + hotelcode + "ApiPoliceType.xml";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Unlike Setconfig there is no try block, so a malformed file or a missing element or
            // display attribute throws to the caller.
            if (IsInPoliceFolder(path) && System.IO.File.Exists(path))
            {
                doc.Load(path);
                gongantypes.TypeName = doc.SelectSingleNode("//TypeName").InnerText;
                gongantypes.DllName = doc.SelectSingleNode("//DllName").InnerText; 
                // IsOpen is true only when the text is "true" in any letter case; any other text,
                // including "1", reads as false.
                gongantypes.IsOpen = string.Compare("true", doc.SelectSingleNode("//IsOpen").InnerText, true) == 0 ? true : false;
                gongantypes.Ipaddress = new Ipaddress();
                // Each setting pairs a display attribute, shown as its label, with the element
                // text as its value.
                gongantypes.Ipaddress.display = doc.SelectSingleNode("//Ipaddress").Attributes["display"].Value.ToString();
                gongantypes.Ipaddress.ipaddress = doc.SelectSingleNode("//Ipaddress").InnerText;

                gongantypes.Port = new Port();
                gongantypes.Port.display = doc.SelectSingleNode("//Port").Attributes["display"].Value.ToString();
                gongantypes.Port.port = doc.SelectSingleNode("//Port").InnerText;

                gongantypes.HotelId = new HotelId();
                gongantypes.HotelId.display = doc.SelectSingleNode("//HotelId").Attributes["display"].Value.ToString();
                gongantypes.HotelId.hotelId = doc.SelectSingleNode("//HotelId").InnerText;

                gongantypes.Pamram1 = new Pamram1();
                gongantypes.Pamram1.display = doc.SelectSingleNode("//Pamram1").Attributes["display"].Value.ToString();
                gongantypes.Pamram1.pamram1 = doc.SelectSingleNode("//Pamram1").InnerText;
                gongantypes.Pamram2 = new Pamram2();
                gongantypes.Pamram2.display = doc.SelectSingleNode("//Pamram2").Attributes["display"].Value.ToString();
                gongantypes.Pamram2.pamram2 = doc.SelectSingleNode("//Pamram2").InnerText;
                gongantypes.Pamram3 = new Pamram3();
                gongantypes.Pamram3.display = doc.SelectSingleNode("//Pamram3").Attributes["display"].Value.ToString();
                gongantypes.Pamram3.pamram3 = doc.SelectSingleNode("//Pamram3").InnerText;
                gongantypes.Pamram4 = new Pamram4();
                gongantypes.Pamram4.display = doc.SelectSingleNode("//Pamram4").Attributes["display"].Value.ToString();
                gongantypes.Pamram4.pamram4 = doc.SelectSingleNode("//Pamram4").InnerText;
                gongantypes.Pamram5 = new Pamram5();
                gongantypes.Pamram5.display = doc.SelectSingleNode("//Pamram5").Attributes["display"].Value.ToString();
                gongantypes.Pamram5.pamram5 = doc.SelectSingleNode("//Pamram5").InnerText;
                gongantypes.Pamram6 = new Pamram6();
                gongantypes.Pamram6.display = doc.SelectSingleNode("//Pamram6").Attributes["display"].Value.ToString();
                gongantypes.Pamram6.pamram6 = doc.SelectSingleNode("//Pamram6").InnerText;
                gongantypes.Pamram7 = new Pamram7();
                gongantypes.Pamram7.display = doc.SelectSingleNode("//Pamram7").Attributes["display"].Value.ToString();
                gongantypes.Pamram7.pamram7 = doc.SelectSingleNode("//Pamram7").InnerText;
            }
            else
            {
                // Logged only; the caller still receives the empty object created above.
                log.Error("获取公安接口失败:没有该文件");
            }
            return gongantypes;
        }



        /// <summary>
        /// 保存客人信息启动的地方（传送客人信息）
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <param name="guests"></param>
        public void sendGuestinfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests)
        {
            try
            {

                // A new PoliceCall is built for each call from the type name and assembly name
                // held in configs, so configs normally comes from Getconfig.
                PoliceCall polices = new PoliceCall(configs.TypeName, configs.DllName, hotelcode);
                polices.sendGuestinfo(guests);

            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; since the method returns nothing, callers
                // cannot tell whether the guest data was sent.
                log.Error("发送客人信息失败:" + e.Message,e);
            }
        }

        /// <summary>
        /// 取消退房的客人信息启动的地方
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <param name="guests"></param>
        public void sendCancleCheckOutInfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests)
        {
            try
            {
                // Same construction as sendGuestinfo; only the PoliceCall method differs.
                PoliceCall polices = new PoliceCall(configs.TypeName, configs.DllName, hotelcode);
                polices.sendCancleCheckOutInfo(guests);

            }
            catch (Exception e)
            {
                log.Error("取消客人退房失败:" + e.Message,e);
            }
        }


        /// <summary>
        /// 退房的客人信息启动的地方
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <param name="guests"></param>
        public void sendCheckOutInfo(ApiPoliceType configs, string hotelcode, PoliceGuest guests)
        {
            try
            {
                // Same construction again, used when a guest checks out.
                PoliceCall polices = new PoliceCall(configs.TypeName, configs.DllName, hotelcode);
                polices.sendCheckOutInfo(guests);

            }
            catch (Exception e)
            {
                log.Error("传送客人退房失败:" + e.Message,e);
            }
        }




        #endregion
        #region 公安接口配置
        /// <summary>
        /// 获得已经配置的公安接口名称
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <returns></returns>
        public string GetHaveconfigName(string hotelcode)
        {
            // Stays empty when the hotel has never saved a police setting or the file cannot be
            // read.
            string hasconfigname = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // Reads the copy that Setconfig writes, not the per-type file, so it reflects the
                // last saved type.
                string path = System.AppDomain.CurrentDomain.BaseDirectory + "\\policeinterface\\HaveSaveConfig\\" + hotelcode + "ApiPoliceType.xml";

                if (IsInPoliceFolder(path) && System.IO.File.Exists(path))
                {
                    doc.Load(path);
                    // Only TypeName is read; callers use it as policetype for Getconfig.
                    hasconfigname = doc.SelectSingleNode("//TypeName").InnerText;
                   
                }
            }
            catch (Exception e)
            {
                log.Error("设置获得已设置公安接口失败:" + e.Message);
            }
            return hasconfigname;
        }

        /// <summary>
        /// Returns true only if the path, once resolved, lies under the application's
        /// policeinterface folder, so a policetype or hotelcode whose parts such as .. lead outside
        /// it is refused.
        /// </summary>
        private static bool IsInPoliceFolder(string path)
        {
            try
            {
                // GetFullPath resolves . and .. segments and normalises repeated separators, and
                // the root keeps its trailing separator so a sibling folder such as
                // policeinterface2 does not match.
                string root = Path.GetFullPath(System.AppDomain.CurrentDomain.BaseDirectory + "\\policeinterface\\");
                string full = Path.GetFullPath(path);
                // The comparison ignores case, matching the case-insensitive file system paths
                // built by the callers.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path GetFullPath cannot resolve, such as one with invalid characters, counts
                // as outside the folder.
                return false;
            }
        }

        #endregion

        #region 联房退房接口 OutUnionRoom
        /// <summary>
        /// 联房退房接口
        /// </summary>
        /// <param name="orderList">订单列表</param>
        /// <param name="hotelCode">酒店代码</param>
        /// <param name="thirdType">第三方业务类型</param>
        /// <returns>退房结果</returns>
        public CheckOutResponse OutUnionRoom(List<TUOrder> orderList, string hotelCode, string thirdType)
        {
            // A blank hotel code yields a failure response, while an empty order list below
            // throws; callers must handle both forms.
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                return new CheckOutResponse() { ResultCode = ResultCodeEnum.失败, ResultRemark = "酒店代码不能为空！" };
            }
            // The check comes before the first element is read for the relation code.
            if (orderList.Count == 0)
            {
                throw new Exception("没有可操作的退房订单！");
            }

            // The shift type is fixed at 1 for every order passed to the save method.
            string shiftType = "1";//都是中式不区分房间类型
            // The linked rooms' relation code, which each order of the request carries.
            string relaCode = orderList[0].RelaCode; //订单关系代码						
            // Takes the number of the first shift whose Whether flag is 0 for this hotel; it
            // becomes the invoice shift on relation and history records.
            string shiftNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = Convert.ToInt16(0), Hotelcode = hotelCode }).FirstOrDefault().No;
            // The hotel's second code is passed to the per-order save and the third-party
            // notification below.
            string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;

            string orderNoListStr = null;  //要退房的订单 
            string roomCodeListStr = null;
            // Builds comma lists used as IN filters; for orders A1 and A2 in rooms R1 and R2 the
            // lists become A1,A2, and R1,R2, before trimming.
            orderList.ForEach(orderInfo => { orderNoListStr += orderInfo.OrderNo + ","; roomCodeListStr += orderInfo.RoomCode + ",";  });
            // Removes the trailing comma, so A1,A2, becomes A1,A2.
            orderNoListStr = orderNoListStr.Substring(0, orderNoListStr.Length - 1);
            roomCodeListStr = roomCodeListStr.Substring(0, roomCodeListStr.Length - 1);
            // Order and room details are reloaded from storage by those lists instead of trusting
            // the fields in the request.
            List<TUOrder> tuorderlist = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { InOrderNo = orderNoListStr, Hotelcode = hotelCode });  //获得要退房的的订单详情
            List<TRRoom> trroomlist = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { InRoomCode = roomCodeListStr, HotelCode = hotelCode });
            List<TUOrderRela> tuorderrelalist = new List<TUOrderRela>();
            List<TUOrderRela> saveTuorderrelaList = new List<TUOrderRela>();   //保存订单关系List

            List<TUOrderRela> saveTRRoomList = new List<TUOrderRela>();   //保存退房List

            List<TRRoom> trroomlistnew = new List<TRRoom>(); //新的房间List
            List<TUReserveRoom> saveTUReserveRoom = new List<TUReserveRoom>();   //保存预约删除List
            List<TUHistoryOrder> saveTUHistoryOrderList = new List<TUHistoryOrder>();
            List<TUCheckInLog> checkInLogList = new List<TUCheckInLog>();
            List<AccStatData> accStatDataList = new List<AccStatData>();//账务统计
            List<THAccounts> tHAccountsList = new List<THAccounts>();//账务记录
            List<THAccountAndAccStatData> tHAccountAndAccStatDatas = new List<THAccountAndAccStatData>();
            bool isNeedJuneQuery = false;
            // Relation rows with InState 3 are the group's orders currently in house.
            TUOrderRela tuorderrelacondition = new TUOrderRela() { Hotelcode = hotelCode, RelaCode = relaCode, InState = "3"};
            tuorderrelalist = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(tuorderrelacondition);  //在住的联房订单
            TUOrderRela tuorderrelaconditionch = new TUOrderRela() { Hotelcode = hotelCode, RelaCode = relaCode, InState = "4" };
            // Relation rows with InState 4 are the group's orders still awaiting check-in, per the
            // original note.
            List<TUOrderRela> tuorderrelaalternateList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(tuorderrelaconditionch); //待入住的联房订单
            
            // The whole-group path applies only when the request covers every in-house order of
            // the group; for example three in-house rooms with three orders requested, while two
            // of three take the partial path without a balance check.
            if (tuorderrelalist.Count == orderList.Count)  //账务统计里退房的联房账务才最平
            {
                AccStatData accStatData = GetUnionAccStat(relaCode, hotelCode, orderList[0].Cancel_Auto);
                // A whole-group checkout is refused unless the group's balance Ye is exactly zero.
                if (accStatData.Ye != 0 || accStatData.Ye == null)
                {
                    return new CheckOutResponse() { ResultCode = ResultCodeEnum.失败, ResultRemark = "账务未平不能退房!" };
                }
                isNeedJuneQuery = true;
            }

            //需要刷新的房间列表
            foreach (TRRoom trroom in trroomlist)
            {
                // Every room must be in state OC or OD; one room in any other state fails the
                // whole request before anything is written.
                if (!(trroom.RoomStateCode == Constants.OC || trroom.RoomStateCode == Constants.OD))
                {
                    return new CheckOutResponse() { ResultCode = ResultCodeEnum.失败, ResultRemark = trroom.RoomNo + "房间状态不正确！" };
                }
                // Each room is queued to become VD with its service state cleared; the update is
                // applied later through the save method.
                trroomlistnew.Add(new TRRoom() { RoomCode = trroom.RoomCode, RoomStateCode = Constants.VD, RoomServiceStateCode = "", HotelCode = hotelCode });
            }

            // Account records and statistics for all requested orders are loaded once here and
            // shared by the per-order steps below.
            tHAccountAndAccStatDatas = GetGroupTHAccountAndAccStat(orderNoListStr, relaCode, shiftType, hotelCode);
            //需要操作的订单详情

            foreach (TUOrder tuorderconditon in tuorderlist)
            {
                //不等于订单类型为4的则执行取消预约 | 历史订单（所有在住的订单）
                Hashtable ht = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom() { OrderNo = tuorderconditon.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();  //取消减预约
                // An order with a reservation row gets that row queued with state 3; orders
                // without one are skipped.
                if (ht != null)
                {
                    saveTUReserveRoom.Add(new TUReserveRoom() { OrderNo = tuorderconditon.OrderNo, State = "3", Hotelcode = hotelCode });
                }
                AccStatData accStatData = new AccStatData();
                // If several records share the order number, the last match wins; an order with
                // none keeps an empty AccStatData.
                foreach (THAccountAndAccStatData item in tHAccountAndAccStatDatas)
                {
                    if (item.accStatData.OrderNo == tuorderconditon.OrderNo)
                    {
                        accStatData = item.accStatData;
                    }
                }
                // Copies the request's Cancel_Auto onto the reloaded order so the history record
                // keeps the caller's choice.
                foreach (TUOrder item in orderList)
                {
                    if (item.OrderNo == tuorderconditon.OrderNo)
                    {
                        tuorderconditon.Cancel_Auto = item.Cancel_Auto;
                        break;
                    }
                }
                // The history record combines the order, its account statistics and the open shift
                // number.
                saveTUHistoryOrderList.Add(GetTUHistoryOrder(tuorderconditon, accStatData, shiftNo));  //插入历史订单，（在住的订单）

                //退房联房关系 退房多个联房只修改一个联房的账务记录
                TUOrderRela tUOrderRela = new TUOrderRela();
                tUOrderRela.Hotelcode = hotelCode;
                tUOrderRela.RelaCode = relaCode;
                // Whole-group checkouts close the group's invoice with state JZZT3 and record the
                // shift, time and current user.
                if (isNeedJuneQuery)  //账务统计里退房的联房账务才最平
                {
                    tUOrderRela.OrderNo = tuorderconditon.OrderNo;
                    tUOrderRela.InState = Constants.RZZT4;
                    tUOrderRela.InvoicShift = shiftNo;
                    tUOrderRela.InvoicTime = DateTime.Now;
                    tUOrderRela.InvoicState = Constants.JZZT3;
                    tUOrderRela.InvoicCreater = User.GetUser().UserId;
                    saveTuorderrelaList.Add(tUOrderRela);//退房联房关系
                }
                else
                {//多联房订单如何只退一个就只修改一个订单的状态 
                    // A partial checkout marks only this order as out with invoice state JZZT1,
                    // leaving the rest of the group in house.
                    tUOrderRela.OrderNo = tuorderconditon.OrderNo;
                    tUOrderRela.InvoicState = Constants.JZZT1;
                    tUOrderRela.InState = Constants.RZZT4;
                    saveTuorderrelaList.Add(tUOrderRela);
                }

            }
            
            //	同一联房中 同步修改待入住的订单状态为已退房
            if (isNeedJuneQuery)  //账务统计里退房的联房账务才最平
            {
                // Orders of the group still awaiting check-in are closed along with it and also
                // added to the list passed as the last argument of the save method.
                foreach (TUOrderRela ch in tuorderrelaalternateList)
                {
                    TUOrderRela tUOrderRelach = new TUOrderRela();
                    tUOrderRelach.OrderNo = ch.OrderNo;
                    tUOrderRelach.InState = Constants.RZZT4;
                    tUOrderRelach.InvoicShift = shiftNo;
                    tUOrderRelach.InvoicTime = DateTime.Now;
                    tUOrderRelach.InvoicState = Constants.JZZT3;
                    tUOrderRelach.InvoicCreater = User.GetUser().UserId;
                    saveTuorderrelaList.Add(tUOrderRelach);
                    saveTRRoomList.Add(tUOrderRelach);
                }
            }
            //退房
            List<OrderInfoManage> successOrderInfos = new List<OrderInfoManage>();
            List<OrderInfoManage> failOrderInfos = new List<OrderInfoManage>();
            // The save method is called through the object registered under HotelService in the
            // container rather than through this instance.
            var local = MELREVIO.Server.Core.Common.SpringContextHolder<ISaveOutService>.GetObject("HotelService");
            int count = 0;
            // Orders are saved one at a time; every call gets the same prepared lists and the
            // total order count.
            for (int i = 0; i < orderList.Count; i++)
            {
                // A thrown exception returns a failure built from the failures collected so far;
                // earlier successes are not listed in it.
                try
                {
                    //退单个房
                    bool hadOut = local.SaveOutNewMethod(shiftType, orderList[i], hotelCode, qlyhotelcode, isNeedJuneQuery, orderList.Count, trroomlistnew, saveTUReserveRoom, saveTUHistoryOrderList, checkInLogList, saveTuorderrelaList, tHAccountAndAccStatDatas, shiftNo, null, null, saveTRRoomList);
                    OrderInfoManage success = new OrderInfoManage();
                    success.OrderNo = orderList[i].OrderNo;
                    success.RoomCode = orderList[i].RoomCode;
                    success.RoomNo = orderList[i].RoomNo;
                    // A true result counts the order and, after this block, triggers the
                    // third-party checkout notification for it.
                    if (hadOut)
                    {
                        successOrderInfos.Add(success);
                        count++;
                    }
                    else
                    {
                        OrderInfoManage fail = new OrderInfoManage();
                        fail.OrderNo = orderList[i].OrderNo;
                        fail.RoomCode = orderList[i].RoomCode;
                        fail.RoomNo = orderList[i].RoomNo;
                        failOrderInfos.Add(fail);
                        // The first order that is not saved stops the loop, so later orders are
                        // neither attempted nor listed as failed.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // The response carries the exception message appended to the failure text.
                    CheckOutResponse exceptionResponse = new CheckOutResponse() { ResultCode = ResultCodeEnum.失败, ResultRemark = "退房失败" + ex.Message };
                    exceptionResponse.FailOrderInfoList = failOrderInfos;
                    return exceptionResponse;
                }

                //退完房刷三方微信
                OutThirdCommonMethod(orderList[i], new TRRoom(), qlyhotelcode, hotelCode);//退房处理第三方  
            }
            //退完房后数据存储到根服务器添加房态，订单房信息
            Common.SessionEx.AddRoomListToSeeion(roomCodeListStr);
            // Success requires every requested order to be saved; the room-code list has already
            // been added to the session even when the loop stopped early.
            if (count > 0 && count == orderList.Count)
            {
                if (isNeedJuneQuery)  //账务统计里退房的联房账务才最平
                {
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.成功, ResultRemark = "联房退房成功", SuccessOrderInfoList = successOrderInfos };
                }
                return new CheckOutResponse { ResultCode = ResultCodeEnum.成功, ResultRemark = "退房成功", SuccessOrderInfoList = successOrderInfos };
            }
            return new CheckOutResponse() { ResultCode = ResultCodeEnum.失败, ResultRemark = "退房失败", FailOrderInfoList = failOrderInfos };
        }
        #endregion
    }
    #endregion
}
