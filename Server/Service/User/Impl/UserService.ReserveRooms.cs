using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.BussinessFacade;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Hotel.Data;
using MELREVIO.Server.Models.Land;
using MELREVIO.Server.Models.Menu;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using System.Linq;
using MELREVIO.Server.Business;

namespace MELREVIO.Server.Service.User.Impl
{
    using User = MELREVIO.Server.Service.Common.User;

    public partial class UserService : BaseService, IBreakFastService,ICheckInService,IUnitMediService,IUReserveService,
        IUReserveRoomService,IUOrderService,IUOrderRelaService,IUUserService,IURoomPriceService,
        IUMemberTypeService,IUPayMethodService,IUCheckInLogService,IUMemberService,IUGuestService,
        IUTeamService,IUMaleModelService,IUProjectRelaService,IUMalePayService,IUTogtherService,IUMedRakeBackService,
        IUHistoryOrderService,IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService,
        IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region UReserve

        public string ConfirmUReserve(TUReserve uReserve)
        {
            //去哪预订订单回写
            var hotelCode = User.GetUser().HotelCode;
            var qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
            QuhuhuOrder order = new QuhuhuOrder();
           var s= order.ConfirmOrder(uReserve.Channel,qlyhotelCode,uReserve.ThirdOrderNo,uReserve.OrderNo,User.GetUser().UserId,User.GetUser().Name);
            List <TUReserve> list = new List<TUReserve>();
            var flag = false;
            list = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Id = uReserve.Id });
            if (list.Count>0)
            {
                uReserve.State = "0";
                flag = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(uReserve);
                if (flag)
                {
                    List<TUReserveRoom> reserveRoomList = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom()
                    {
                        MainOrderNo = uReserve.OrderNo
                    });
                    foreach (TUReserveRoom item in reserveRoomList)
                    {
                        item.State = "0";
                        BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(item);
                    }

                    //交班从账中将预付作为预约金一出一进删除
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.DeleteHAccounts(new THAccounts
                    {
                        HotelCode = uReserve.Hotelcode,
                        No = uReserve.OrderNo,
                        BusinessType = "YW-JS-DJ-YSQ"//预订金类型
                    });
                    //添加账单信息

                    if (uReserve.State == "0" && uReserve.OrderType == "1")
                    {
                        THAccounts haccount = new THAccounts();
                        haccount.HotelCode = uReserve.Hotelcode;
                        haccount.No = uReserve.OrderNo;
                        haccount.ConsumeTime = uReserve.CreateTime;
                        haccount.BusinessType = "YW-JS-DJ-YSQ";//预订金类型
                        haccount.BusinessDetail = "去哪儿直连预订金";
                        haccount.Money = uReserve.CreditLimit;
                        haccount.Num = 1;
                        //当前班次
                        var Classno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.
                            SearchHShift(new THShift { Whether = 0, Hotelcode = uReserve.Hotelcode }, null).
                            FirstOrDefault().No;
                        haccount.ClassNo = Classno;
                        haccount.Creater = "System";
                        haccount.CreateTime = DateTime.Now;
                        haccount.PaymentMethod = "ZFFS-YSQ";//伪类型
                        //保存预约金
                        BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(haccount);
                    }

                     //保存日志
                     TUCheckInLog uCheckInLog = new TUCheckInLog();
                     uCheckInLog.OrderNo = uReserve.OrderNo;
                     uCheckInLog.Price = 0;
                     var user = User.GetUser();
                     uCheckInLog.Creater = user.Name;
                     uCheckInLog.CreateTime = DateTime.Now;
                     uCheckInLog.BusinessDetail = "预订日志（确认预定:" + uCheckInLog.OrderNo + ",结果:" + s + ")";
                     uCheckInLog.HotelCode = hotelCode;
                     uCheckInLog.Ip = user.Ip;
                     uCheckInLog.BusinessType = Logtype.GetBusinesstype("预订日志", "确认预定");  //业务日志类型
                     uCheckInLog.Bigbusinesstype = uCheckInLog.BusinessType.Substring(0, 2);   //获取业务类型的前两位 
                     BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
                    qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    if(!string.IsNullOrEmpty(qlyhotelCode))
                    {
                        var xmlUpdown = new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyhotelCode };
                        var operatetype = "2";
                        SaveHXmlUpdown(xmlUpdown, BusinessType.Reserverxmup, "3",
                                    uReserve.OrderNo, uReserve.OrderNo,operatetype);
                    }
                    return Constants.SUCCESS;
                }
               return Constants.ERROR0; 
            }
            return Constants.ERROR3; //该预定单号不存在
        }

        public string RefuseUReserve(TUReserve uReserve,string reasonType,string reason)
        {
            //去哪预订订单回写
            var hotelCode = User.GetUser().HotelCode;
            var qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
            QuhuhuOrder order = new QuhuhuOrder();
            var s = order.RefuseOrder(uReserve.Channel, qlyhotelCode, uReserve.ThirdOrderNo, uReserve.OrderNo, reasonType, reason, User.GetUser().UserId, User.GetUser().Name);
            List<TUReserve> list = new List<TUReserve>();
            var flag = false;
            list = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Id = uReserve.Id });
            if (list.Count > 0)
            {
                uReserve.State = "5";
                flag = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(uReserve);
                if (flag)
                {
                    List<TUReserveRoom> reserveRoomList = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom()
                    {
                        MainOrderNo = uReserve.OrderNo
                    });
                    foreach (TUReserveRoom item in reserveRoomList)
                    {
                        item.State = "6";
                        BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(item);
                    }

                    //保存日志
                    TUCheckInLog uCheckInLog = new TUCheckInLog();
                    uCheckInLog.OrderNo = uReserve.OrderNo;
                    uCheckInLog.Price = 0;
                    var user = User.GetUser();
                    uCheckInLog.Creater = user.Name;
                    uCheckInLog.CreateTime = DateTime.Now;
                    uCheckInLog.BusinessDetail = "预订日志（拒绝预定:" + uCheckInLog.OrderNo + "，拒单原因：" + GetRefuseReasonType(reasonType) + "：" + reason + ")";
                    uCheckInLog.Ip = user.Ip;
                    uCheckInLog.BusinessType = Logtype.GetBusinesstype("预订日志", "拒绝预定");  //业务日志类型
                    uCheckInLog.Bigbusinesstype = uCheckInLog.BusinessType.Substring(0, 2);   //获取业务类型的前两位 
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
                    qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    if (!string.IsNullOrEmpty(qlyhotelCode))
                    {
                        var xmlUpdown = new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyhotelCode };
                        var operatetype = "4";
                        SaveHXmlUpdown(xmlUpdown, BusinessType.Reserverxmup, "3",
                                    uReserve.OrderNo, uReserve.OrderNo, operatetype);
                    }
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
                
            }
            return Constants.ERROR3; //该预定单号不存在
        }

        #region 拒单理由获取
        private string GetRefuseReasonType(string reasonType)
        {
            var reason = "其他原因"; //默认为其他原因
            switch (reasonType)
            {
                case "3":
                    reason = "全部满房";
                    break;
                case "4":
                    reason = "到店时间过晚";
                    break;
                case "5":
                    reason = "价格不符";
                    break;
                case "6":
                    reason = "需要担保";
                    break;
                case "7":
                    reason = "特殊要求无法满足";
                    break;
                case "8":
                    reason = "重复订单";
                    break;
                case "9":
                    reason = "其他原因";
                    break;
                case "20":
                    reason = "酒店装修/停业";
                    break;
                case "24":
                    reason = "部分满房";
                    break;
                default:
                    reason = "其他原因";
                    break;
            }
            return reason;
        }
        #endregion
        #endregion

        #region UReserveRoom

        public IList<Hashtable> SelectDestineRoom(TUReserve uReserve)
        {
            try
            {
                if(User.GetUser()!=null)
                {
                    var hotelcode = User.GetUser().HotelCode;
                    uReserve.Hotelcode=hotelcode;
                }
                return BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoom(uReserve,"");
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public Page<Hashtable> SelectDestineRoomInfo(Hashtable hasTable, PageUtil pageUtil)
        {
            try
            {
                var hotelcode = User.GetUser().HotelCode;
                hasTable.Add("Hotelcode", hotelcode);
                Page<Hashtable> page = new Page<Hashtable>();
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SelectDestineRoomInfo(hasTable, pageUtil);
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryReserveRoomInfo(TUReserveRoom uReserveRoom)
        {
            try
            {
                if (uReserveRoom.Hotelcode == null)
                {
                    var hotelcode = User.GetUser().HotelCode;

                    uReserveRoom.Hotelcode = hotelcode;
                }
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryReserveRoomInfo(uReserveRoom);
                if (list.Count > 0)
                {
                    Hashtable ht = list.FirstOrDefault();
                    ht.Add("custom_name", "");
                    String entryType = ht["market_type"].ToString();
                    String num = "";
                    if (Constants.RZSCFL1.Equals(entryType))
                    {
                        num = ht["menber_no"].ToString();
                        List<TUMember> lm= BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember
                        { 
                            AccNo = num 
                        });
                        if (lm.Count > 0)
                        {
                            List<TUGuest> lg = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                             { 
                                 ArchivesNo = lm.First().ArchivesNo
                             });
                             if (lg.Count > 0)
                             {
                                 ht["custom_name"] = lg.First().Name;
                             }
                        }
                    }
                    else if (Constants.RZSCFL5.Equals(entryType))
                    {
                        num = ht["unit_acc_no"].ToString();
                        List<TUProtocolUnit> pu = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit
                        { 
                            ArchivesNo = num 
                        });
                        if (pu.Count > 0)
                        {
                            ht["custom_name"] = pu.First().Name;
                        }
                    }
                    else if (Constants.RZSCFL3.Equals(entryType))
                    {
                        num = ht["medi_code"].ToString();
                        List<TUMedi> um= BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi
                        { 
                            MediCode = num 
                        });
                        if (um.Count > 0)
                        {
                            ht["custom_name"] = um.First().MediName;
                        }
                    }


                    //将登记员从Id 查找出登记员 姓名
                    if(ht["receptionist"]!=null)
                    {
                        var userId=ht["receptionist"].ToString();
                        List<THUser> userlis = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.SearchHUser(new THUser
                        {
                            UserId = userId
                        });
                        if (userlis.Count > 0)
                        {
                            ht["receptionist"] = userlis.FirstOrDefault().Name;
                        }
                        else
                        {
                            ht["receptionist"]="admin";
                        }
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> SearchUReserveRoom(TUReserveRoom uReserveRoom)
        {
            try
            {
                if (uReserveRoom.Hotelcode == null)
                {
                    var hotelcode = User.GetUser().HotelCode;
                    uReserveRoom.Hotelcode = hotelcode;
                }
                return BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(uReserveRoom);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryUReserveRoom(TUReserveRoom uReserveRoom)
        {
            try
            {
                var hotelcode = User.GetUser().HotelCode;
                uReserveRoom.Hotelcode = hotelcode;
                return BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoom(uReserveRoom);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public string SaveUReserveRoom(TUReserveRoom uReserveRoom)
        {
            try
            {
                var hotelcode = User.GetUser().HotelCode;
                uReserveRoom.Hotelcode = hotelcode;
                bool flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SaveUReserveRoom(uReserveRoom);
                if (flag)
                {
                    TUCheckInLog UCheckInLog = new TUCheckInLog();

                    UCheckInLog.OrderNo = uReserveRoom.OrderNo;
                    UCheckInLog.Price = uReserveRoom.Price;

                    var user = User.GetUser();
                    UCheckInLog.Creater = user.Name;
                    UCheckInLog.CreateTime = DateTime.Now;
                    var roomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { RoomTypeCode = uReserveRoom.RoomtypeCode, HotelCode = uReserveRoom.Hotelcode }).First().RoomTypeTitle;
                    string roomNo = string.Empty;
                    if (!string.IsNullOrWhiteSpace(uReserveRoom.RoomCode))
                    {
                        roomNo = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { HotelCode = uReserveRoom.Hotelcode, RoomCode = uReserveRoom.RoomCode }).First().RoomNo;
                    }
                    UCheckInLog.BusinessDetail = "预订日志（预订排房:" + UCheckInLog.OrderNo + "/" + uReserveRoom.Amount + "/" + uReserveRoom.Price + "/" + roomType + "/" + roomNo + ")";
                    UCheckInLog.Ip = user.Ip;
                    UCheckInLog.BusinessType = Logtype.GetBusinesstype("预订日志", "预订排房");  //业务日志类型
                    UCheckInLog.Bigbusinesstype = UCheckInLog.BusinessType.Substring(0, 2);   //获取业务类型的前两位 
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(UCheckInLog);
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public string UpdateUReserveRoom(TUReserveRoom uReserveRoom)
        {
            try
            {
                if (uReserveRoom.Hotelcode == null)
                {
                    var hotelcode = User.GetUser().HotelCode;
                    uReserveRoom.Hotelcode = hotelcode;
                }
                bool flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(uReserveRoom);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string DeleteUReserveRoom(TUReserveRoom uReserveRoom)
        {
            try
            {
                var hotelcode = User.GetUser().HotelCode;
                if (!string.IsNullOrWhiteSpace(uReserveRoom.Hotelcode))
                {
                    hotelcode = uReserveRoom.Hotelcode;
                }
                uReserveRoom.Hotelcode = hotelcode;
                var qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).First().QlyHotelCode;
                bool flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.DeleteUReserveRoom(uReserveRoom, qlyhotelCode, hotelcode);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            
        }

        public string UpdateorAddUReserveRoom(TUReserveRoom tuReserveRoom)
        {
            
            try
            {
                var hotelcode = User.GetUser().HotelCode;

                if (string.IsNullOrWhiteSpace(tuReserveRoom.Hotelcode))
                {
                    tuReserveRoom.Hotelcode = hotelcode;
                }
                else
                {
                    hotelcode = tuReserveRoom.Hotelcode;
                }
                var flag = false;
                IList<Hashtable> htlist=null;
                if (tuReserveRoom.Id != null)
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(tuReserveRoom);
                }
                else
                {
                    tuReserveRoom.CreateTime = DateTime.Now;
                    flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SaveUReserveRoom(tuReserveRoom);
                }
                if (flag)
                {
                    var qlyhotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).First().QlyHotelCode;
                    if (!string.IsNullOrEmpty(qlyhotelCode))
                    {
                        var xmlUpdown = new THXmlUpdown { Hotelcode = hotelcode, QlyHotelcode = qlyhotelCode };
                        var operatetype = "1";
                        if (tuReserveRoom.Id != null && htlist != null && htlist.Count > 0)
                        {
                            operatetype = "3";
                        }
                        else
                        {
                            htlist = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(tuReserveRoom);
                        }
                        foreach (var ht in htlist)
                        {
                            var uReserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve { OrderNo = tuReserveRoom.MainOrderNo}).First();
                            if (!"4".Equals(uReserve.OrderSource)&&!"2".Equals(uReserve.OrderSource)&&!"3".Equals(uReserve.OrderSource))
                            {
                                if (!string.IsNullOrEmpty(uReserve.OrderSource))
                                {
                                    if (!uReserve.OrderSource.Equals("6"))
                                    {
                                        if (operatetype.Equals("1"))
                                        {
                                            SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                                ht["id"].ToString(), string.Empty, tuReserveRoom.MainOrderNo);
                                        }
                                        else
                                        {
                                            if (tuReserveRoom.State.Equals("0") || tuReserveRoom.State.Equals("2") || tuReserveRoom.State.Equals("1"))
                                            {
                                                SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                                    ht["id"].ToString(), string.Empty, tuReserveRoom.MainOrderNo);
                                            }
                                            else
                                            {
                                                SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                                    ht["id"].ToString(), string.Empty, tuReserveRoom.MainOrderNo);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        SaveHXmlUpdown(xmlUpdown, BusinessType.ConsumerLink, "3",
                                            tuReserveRoom.MainOrderNo, tuReserveRoom.RoomtypeCode);
                                    }        
                                }
                                else
                                {
                                    if (operatetype.Equals("1"))
                                    {
                                        SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                            ht["id"].ToString(), string.Empty, string.Empty);
                                    }
                                    else
                                    {
                                        if (tuReserveRoom.State.Equals("0") || tuReserveRoom.State.Equals("2") || tuReserveRoom.State.Equals("1"))
                                        {
                                            SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                                ht["id"].ToString(), string.Empty, tuReserveRoom.MainOrderNo);
                                        }
                                        else
                                        {
                                            SaveHXmlUpdown(xmlUpdown, BusinessType.Reservationarrange, operatetype,
                                                ht["id"].ToString(), string.Empty, tuReserveRoom.MainOrderNo);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string UpdateorAddUReserveRoom_wd(TUReserveRoom obj)
        {
            try
            {
                var hotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel
                {
                    QlyHotelCode = obj.Hotelcode
                }).First().HotelCode;
                var flag = false;
                var list = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { OrderNo = obj.OrderNo, Hotelcode = hotelcode });
                if (list.Count > 0)
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(obj);
                }
                else
                {
                    flag = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.SaveUReserveRoom(obj);
                }
                if (flag)
                {
                    var orderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.
                        SearchUOrderRela(new TUOrderRela { OrderNo = obj.OrderNo }).FirstOrDefault();
                    var reserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.
                        SearchUReserve(new TUReserve { OrderNo = orderRela.RelaCode }).FirstOrDefault();
                    if (reserve.InTime.Value.Date == DateTime.Now.Date && !string.IsNullOrEmpty(obj.RoomCode))
                    {
                        SessionEx.AddRoomListToSeeion(obj.RoomCode);
                    }
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
