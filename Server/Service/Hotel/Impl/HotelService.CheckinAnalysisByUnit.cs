/*
 * Builds a per-room-standard occupancy report for a hotel over a date range, and forwards
 * third-party account queries and phone-message records to the business facade. The report loads
 * account rows for the period and turns them into order records. It splits those into main and
 * non-main orders, leaving out any in invoice state "2", and passes both lists to HandleOrder. It
 * then merges the two lists and groups the orders by StandardType. Room capacity comes from the
 * first account row's roomCount, or from published rooms times the inclusive day count when that
 * is zero.
 */
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.ServiceModel;
using System.Web.Script.Serialization;
using F2FPayDll.MicroPay;
using F2FPayDll.Object;
using F2FPayDll.Object.Response;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Interface;
using MELREVIO.Server.Business.Interface.Hotel;
using MELREVIO.Server.Interface.Hotel;
using MELREVIO.Server.Models.Gallery;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelInfo;
using MELREVIO.Server.Models.Module;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.RoomState;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Files.Impl.Files.Chunk;
using MELREVIO.Server.Service.Model;
using MELREVIO.Server.Service.RoomState;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.XmlHelper;
using MELREVIO.Server.WebService;
using log4net;
using Quartz;
using Quartz.Impl;
using CommonUtility;
using DaoFactory;
using NeoSoft.HL7Protocol;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using MelrevioUtil;
using MELREVIO.Server.Service.Hotel;
using Basic.Framework.Logging;
using MELREVIO.Server.NewModel.Hotel;
using MsgPush.Contract;
using MsgPush.Contract.Model;
using AUtility;
using F2FPayDll.Bills.Request;
using F2FPayDll.Utils;
using TopSdk.Api.Entity;
using TopSdk.Api.Request;
using TopSdk.Api.Response;
using TopSdk.Security;
using TopSdk.Util;
using ZhongjixuanCSXTV3.Model;
using ZhongjixuanCSXTV3.Util.Security;
using System.Net.Security;
using ZhongjixuanCSXTV3.Util;
using MELREVIO.Server.Common.consts;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店管理服务实现类
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService,
        IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
        IPoliceService, ISaveOutService,IHUnitAccountService, IPrintDataService, IBankAccountService,
        IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService,
        IRoleService, IRolePermService, IUserRoleService, IHLinkService,IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService,IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService,
        IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService
        , IHChangeOrderService, ISysConfigService,IHPhoneService
    {
        private ILog log = LogManager.GetLogger(typeof(HotelService));
        /// <summary>
        /// Set from the static hostname field, which is already assigned here because static
        /// initialisers run before instance field initialisers.
        /// </summary>
        private IPAddress[] ipadrlist = Dns.GetHostAddresses(hostname);
        public static string accNo = "";
        public static string hostname = Dns.GetHostName();
        public HotelService()
        {
        }
        /// <summary>
        /// 酒店会员联房客分析
        /// </summary>
        /// <param name="hotelcode"></param>
        /// <param name="bgtime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public List<CheckinAnalysisByMemberModel> CheckinAnalysisByUnit(string hotelcode, DateTime? bgtime, DateTime? endtime)
        {
            List<CheckinAnalysisByMemberModel> list = new List<CheckinAnalysisByMemberModel>();//定义返回结果
            //根据选择时间段获取数据集
            var accounts = BusinessFacade.HAccountsBusiness.QueryAnalysisByUnitRpt(new THAccounts
            {
                HotelCode = hotelcode,ConsumeTime=bgtime,ConsumeTime2=endtime
            });
            // This list copy is used for the roomCount lookup below, while the accounts result
            // itself is what GetAnalysisByGuestAccounts receives.
            var haccounts = accounts.ToList();

            var analysisOrders = GetAnalysisByGuestAccounts(accounts);

            //获取临时订单中含金额记录
            var temporderlist = analysisOrders.Where(x=>x.InvoicState!="2").Where(y => y.MainMark != "1").ToList();
            //获取账目中发生过金额的订单列表
            var orderList = analysisOrders.Where(x => x.MainMark == "1").Where(x => x.InvoicState != "2" ).ToList();
            // HandleOrder gets the full order set and both filtered lists before any merging, so
            // it sees main and non-main orders separately.
            HandleOrder(hotelcode,analysisOrders,temporderlist,orderList);

            if (orderList.Count > 0)
            {
                // After the merge, temporderlist holds every order not in invoice state "2", main
                // and non-main alike.
                temporderlist.AddRange(orderList);
            }
            //这里orderlist就是该时间段有关账目集合，然后以会员等级分类
            var orderslist = new List<TUOrderRela>();
            // Orders with a null, empty or whitespace StandardType are dropped here and count
            // toward no group.
            orderslist = temporderlist.Where(x => !string.IsNullOrWhiteSpace(x.StandardType)).ToList();
            var zfs = 0;//可用房数
            if (haccounts.Count() > 0)
            {
                // Capacity is read only from the first account row, and a null roomCount becomes
                // 0, which triggers the room-count fallback.
                zfs = Convert.ToInt32(haccounts.First()["roomCount"] ?? 0);
                if (zfs == 0)
                {


                    var rooms = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom
                    {
                        HotelCode = hotelcode,
                        Publish = 1
                    });
                    var roomcount = rooms.Count();
                    // Fallback capacity is published rooms times the days in the range, counting
                    // both ends. For example, 20 rooms from the 1st to the 3rd gives 20 × (2 + 1)
                    // = 60. TimeSpan.Days truncates, so a gap of 2.5 days also counts as 3 days.
                    // Both dates must have values here, otherwise .Value throws
                    // InvalidOperationException.
                    zfs = roomcount * ((endtime.Value - bgtime.Value).Days + 1);
                }
            }
            if (orderslist.Count() > 0)
            {
                // There is one result row per distinct StandardType, in first-seen order, and
                // every row shares the same zfs.
                var standardstypelist = orderslist.Select(x => x.StandardType).Distinct().ToList();
                if (standardstypelist.Count() > 0)
                {
                    for (int i = 0; i < standardstypelist.Count(); i++)
                    {
                        //循环构造实体对象
                        var model = new CheckinAnalysisByMemberModel();
                        // The standard type is stored in MemberLevel, and the sums below filter on
                        // it again.
                        model.MemberLevel=standardstypelist[i];
                        model.ZFS = zfs;
                        //计算入住房天数
                        model.Nights = Convert.ToSingle(orderslist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Nights).Sum());
                        //计算出租率
                        model.RentRate = zfs == 0 ? 0 : (float)Math.Round(Convert.ToDouble(model.Nights/ zfs),4);
                        //计算房费总额
                        model.Revenues = Convert.ToDecimal(orderslist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Ff).Sum());
                        //计算平均房费
                        model.AverageFJ = model.Nights == 0 ? 0 : Math.Round(Convert.ToDecimal(model.Revenues / (decimal)model.Nights), 2);
                        list.Add(model);
                    }
                }
                return list;
            }
            else
            {
                // If no order has a standard type, the result is an empty list whatever zfs is.
                return new List<CheckinAnalysisByMemberModel>();
            }
        }

        #region 住客账查询




        /// <summary>
        /// 第三方【账目明细查询】
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <returns></returns>
        public List<ThirdHaccounts> SearchHAccountsByThird(THAccounts hAccounts)
        {
            // The HotelCode on the passed object is overwritten with the logged-in user's hotel,
            // so the query ignores the caller's value and the caller's object is changed too.
            hAccounts.HotelCode = User.GetUser().HotelCode;
            return BusinessFacade.HAccountsBusiness.SearchHAccountsByThird(hAccounts);
        }

        #endregion

        #region 短信服务
        /// <summary>
        /// 短信服务
        /// </summary>
        /// <param name="hMessage"></param>
        /// <returns></returns>
        public bool DeleteHPhone(THPhone hMessage)
        {
            // Deletion is forwarded unchanged, and the bool result comes straight from
            // HPhoneBusiness.
            return BusinessFacade.HPhoneBusiness.DeleteHPhone(hMessage);
        }
        /// <summary>
        /// 修改短信服务
        /// </summary>
        /// <param name="hMessage"></param>
        /// <returns></returns>
        public bool UpdateHPhone(THPhone hMessage)
        {
            // The update is forwarded unchanged, and its success flag comes from HPhoneBusiness.
            return BusinessFacade.HPhoneBusiness.UpdateHPhone(hMessage);
        }
        /// <summary>
        /// 保存短信
        /// </summary>
        /// <param name="hMessage"></param>
        /// <returns></returns>
        public bool SaveHPhone(THPhone hMessage)
        {
            // The save is forwarded unchanged, and its success flag comes from HPhoneBusiness.
            return BusinessFacade.HPhoneBusiness.SaveHPhone(hMessage);
        }
        #endregion
    }
}
