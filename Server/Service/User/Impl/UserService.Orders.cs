/*
 * Builds reservation choices, runs order searches and writes order changes on the UserService
 * partial class. GetRerserveRoomInfo picks the customer and the list of price plans for a
 * reservation. QueryUOrderAcc returns relation rows with per-row balances, in-memory paging and a
 * trailing totals row. The delete, update and save methods go through the business facade, and the
 * updates record push entries with SaveHXmlUpdown when the hotel has a QlyHotelCode. Most methods
 * overwrite the filter's hotel code with the session user's; GetRerserveRoomInfo, LS_SearchUOrder,
 * GetGuestInfoByRoom, the Select pass-throughs and UpdateUOrderJob never read the session.
 */
namespace MELREVIO.Server.Service.User.Impl{

    using System;
	using System.Collections.Generic;
	using System.ServiceModel;
    using MELREVIO.Server.Service.Common;
	using MELREVIO.Server.Service.Support;
	using MELREVIO.Server.Service.Repair;
    using MELREVIO.Server.Service.Tms;
    using MELREVIO.Server.Models.Room;
    using MELREVIO.Server.Models.Hotel;
    using MELREVIO.Server.Models.Hotel.Bussinesstype;
    using MELREVIO.Server.Models.User;
    using MELREVIO.Server.Models.Support;
    using MELREVIO.Server.Models.Repair;
    using MELREVIO.Server.Models.Utils;
    using MELREVIO.Server.Models.Share;
    using MELREVIO.Server.Models.Work;
    using MELREVIO.Server.Models.Card;
	using MELREVIO.Server.Business.Interfaces.Support;
	using MELREVIO.Server.Business.Interfaces.User;
	using MELREVIO.Server.Business.Interfaces.Room;
	using MELREVIO.Server.Business.Interfaces.Hotel;
    using MELREVIO.Server.Business.Interfaces.Work;
	using MELREVIO.Server.Common;
	using MELREVIO.Server.Core.Common;
	using MELREVIO.Server.Core.Common.Exception;
	using MELREVIO.Server.DataAccess.BusinessDataAccessFacade;
	using System.Collections;
	using MELREVIO.Server.Service.Hotel;
	using MELREVIO.Server.Service.Room;
	using System.Linq;
    using QuartzJob.job;
    using MELREVIO.Server.Business.Interfaces.Share;
    using MELREVIO.Server.Service.Card;
    using MELREVIO.Server.NewModel.Hotel;
    using MELREVIO.Server.NewModel.User;

    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService,IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        /// <summary>
        /// 根据预约单，获取可预约的房型列表和房价方案列表
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>预约房信息</returns>
        public SelectReserveRoom GetRerserveRoomInfo(TUReserve rerserve)
        {
            // There is no try block, so a missing member, member type, unit or media record
            // surfaces as the original exception from First(), not a rewrapped one.
            SelectReserveRoom returnReserveRoom = new SelectReserveRoom();
            //房型列表
            returnReserveRoom.StandRoomlist = new List<Hashtable>();

            //给必要字段赋值
            if (!string.IsNullOrWhiteSpace(rerserve.MenberNo))
            {
                returnReserveRoom.CustomerType = "1";
                returnReserveRoom.CustomerCode = rerserve.MenberNo;

                Hashtable member = BusinessFacade.UMemberBusiness.QueryUMember(new TUMember() { AccNo = rerserve.MenberNo }).First();
                TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = member["member_type"].ToString() }, null).First();
                // The display name is the member name followed by the type name and card number in
                // parentheses, or just the card number when the type has no name. For name N, type
                // T and card 7 this gives "N(T7)"; with no type name it gives "N(7)".
                string prestr = string.Empty;
                if (!string.IsNullOrWhiteSpace(memberType.TypeName))
                {
                    prestr = "(" + memberType.TypeName + member["card_no"] + ")";
                }
                else
                {
                    prestr = "(" + member["card_no"] + ")";
                }
                returnReserveRoom.CustormerName = member["name"] + prestr; 
            }
            else if (!string.IsNullOrWhiteSpace(rerserve.UnitAccNo))
            {
                returnReserveRoom.CustomerType = "2";
                returnReserveRoom.CustomerCode = rerserve.UnitAccNo;
                returnReserveRoom.CustormerName = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = rerserve.UnitAccNo }).First().Name;
            }
            else if (!string.IsNullOrWhiteSpace(rerserve.MediCode))
            {
                returnReserveRoom.CustomerType = "3";
                returnReserveRoom.CustomerCode = rerserve.MediCode;
                // The media lookup is scoped to the reservation's Hotelcode; the unit lookup above
                // is not.
                returnReserveRoom.CustormerName = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = rerserve.MediCode, HotelCode = rerserve.Hotelcode }).First().MediName;
            }


            // StandardType picks where the plan list comes from: "1" for THStandard rows, "3" for
            // special room plans and "2" for hour-room plans. Any other value returns an empty
            // list, and a null StandardType throws. Each entry carries the same four keys.
            if (rerserve.StandardType.Equals("1"))
            {
                var thStandards = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { StandardCode = rerserve.Standard, HotelCode = rerserve.Hotelcode });
                returnReserveRoom.StandRoomlist.Clear();
                foreach (THStandard hs in thStandards)
                {
                    Hashtable hstanda = new Hashtable();
                    hstanda.Add("standard_code", hs.StandardCode);
                    hstanda.Add("standard_name", hs.StandardName);
                    hstanda.Add("out_time", hs.OutTime);
                    hstanda.Add("method", Constants.RZBZLX1);
                    returnReserveRoom.StandRoomlist.Add(hstanda);
                }
            }
            else if (rerserve.StandardType.Equals("3"))
            {
                IRSpecialRoomService rSpecialRoomService = SpringContextHolder<IRSpecialRoomService>.GetObject("RoomService");
                List<TRSpecialRoom> trSpecailRooms = rSpecialRoomService.SearchRSpecialRoom(new TRSpecialRoom() { PlanCode = rerserve.Standard, HotelCode = rerserve.Hotelcode });
                foreach (TRSpecialRoom sp in trSpecailRooms)
                {
                    Hashtable hstanda = new Hashtable();
                    hstanda.Add("standard_code", sp.PlanCode);
                    hstanda.Add("standard_name", sp.Planname);
                    hstanda.Add("out_time", sp.OutTime);
                    hstanda.Add("method", Constants.RZBZLX3);
                    returnReserveRoom.StandRoomlist.Add(hstanda);
                }
            }
            else  if (rerserve.StandardType.Equals("2"))
            {
                IRRoomHourService rRoomHourService = SpringContextHolder<IRRoomHourService>.GetObject("RoomService");
                // Hour-room plans are filtered by ZCode only, without the hotel code the other two
                // branches use.
                List<TRHourRoom> trHourRooms =rRoomHourService.SearchRHourRoom(new TRHourRoom() { ZCode = rerserve.Standard });
                foreach (TRHourRoom hs in trHourRooms)
                {
                    Hashtable hstanda = new Hashtable();
                    hstanda.Add("standard_code", hs.ZCode);
                    hstanda.Add("standard_name", hs.ZName);
                    hstanda.Add("out_time", hs.EndTime);
                    hstanda.Add("method", Constants.RZBZLX2);
                    returnReserveRoom.StandRoomlist.Add(hstanda);
                }
            }
			return returnReserveRoom;
        }
               /// <summary>
        /// 查询所有预约单关系单，不受酒店编号控制
		/// Create Date: 2016-08-29 21:27:31
        /// </summary>
        /// <returns>预约订单关系单列表</returns>
        public IList<Hashtable> SearchAllOrderRela(TUOrder uOrder) 
        {
			try
			{
                // The session user's hotel code is set on the filter before the query, so results
                // are limited to that hotel.
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
                return BusinessFacade.UOrderBusiness.SearchAllOrderRela(uOrder);
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }
        
          /// <summary>
        /// 查询预约单
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>预约单列表</returns>
        public List<TUOrder> SearchUOrder(TUOrder uOrder) 
        {
			try
			{
                // The session hotel code replaces any value the caller set.
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
				return BusinessFacade.UOrderBusiness.SearchUOrder(uOrder);
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }
         /// <summary>
        /// 不受酒店编号控制
        /// 查询预约单
		/// Create Date: 2016-10-18
        /// </summary>
        /// <returns>预约单列表</returns>
        public List<TUOrder> LS_SearchUOrder(TUOrder uOrder)
        {
            try
            {
                // The filter is passed exactly as given, so the hotel is constrained only if the
                // caller set Hotelcode. No session is needed.
                return BusinessFacade.UOrderBusiness.SearchUOrder(uOrder);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }
        /// <summary>
        /// 查询预约单
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>预约单列表</returns>
        public IList<Hashtable> QueryUOrder(TUOrder uOrder) 
        {
			try
			{
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
				// Passes null as the second argument, so no paging object reaches the business
				// query.
				return BusinessFacade.UOrderBusiness.QueryUOrder(uOrder, null) ;
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }
		/// <summary>
        /// 根据房间关系单查询TuGuest信息
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>新住宿人列表</returns>
        public IList<TuGuestByRoom> GetGuestInfoByRoom(string relano) 
        {
			try
			{
                IList<TuGuestByRoom> tuGuestByRoom=new List<TuGuestByRoom>();
                 // Orders are found by relation code alone, with no hotel code. An empty match
                 // yields an empty list.
                 var list = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { RelaCode = relano });
                 if (list.Count > 0)
                 {
                    for (int i = 0; i < list.Count;i++ )
                    {
                        TuGuestByRoom tugbr = new TuGuestByRoom();
                        tugbr.RoomNum = list[i].RoomNo;
                        tugbr.OrderNo = list[i].OrderNo;
                        tugbr.RoomCode = list[i].RoomCode;
                        // Each entry takes the first guest matching the order's ArchivesNo, or
                        // null when there is none.
                        var TuGuestlist = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = list[i].ArchivesNo }).FirstOrDefault();
                        tugbr.TuGuest = TuGuestlist;
                        tuGuestByRoom.Add(tugbr);//结果集
                    }
                 }
                 return tuGuestByRoom;
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }

        /// <summary>
        /// 根据预约单条件查询房间信息
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>房间信息列表</returns>
        public IList<Hashtable> SelectYLRoom(TUOrder uOrder)
        {
            try
            {
                // This method and the three Select methods below forward the filter unchanged,
                // with no session hotel code applied.
                return BusinessFacade.UOrderBusiness.SelectYLRoom(uOrder);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// 根据预约单条件查询今日订单
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>今日订单列表</returns>
        public IList<TodayYLOrder> SelectTodayYLOrder(TUOrder uOrder)
        {
            try
            {
                return BusinessFacade.UOrderBusiness.SelectTodayYLOrder(uOrder);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// 根据预约单条件查询订单
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>订单列表</returns>
        public IList<FJOrderModel> SelectFjOrder(TUOrder uOrder)
        {
            try
            {
                return BusinessFacade.UOrderBusiness.SelectFjOrder(uOrder);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// 根据预约单条件查询入住订单合计
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>入住订单合计列表</returns>
        public IList<CheckInOrderTotal> SelectCheckInOrderTotal(TUOrder uOrder)
        {
            try
            {
                return BusinessFacade.UOrderBusiness.SelectCheckInOrderTotal(uOrder);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }

        /// <summary>
        /// 查询预约单
        /// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <param name="uOrder">预约单对象</param>
        /// <param name="pageUtil">分页信息</param>
        /// <returns>预约单列表</returns>
        public Page<Hashtable> QueryUOrderAcc(TUOrder uOrder, PageUtil pageUtil)
        {
            try
            {
               Page<Hashtable> page = new Page<Hashtable>();
               string Hotelcode = User.GetUser().HotelCode; 
               uOrder.Hotelcode = Hotelcode;
               // Loads relation rows with InvoicState "1", the order's Name and RoomNo, and the
               // session hotel. The page argument is null, so every matching row is loaded and
               // paging happens in memory below.
               IList<Hashtable> list = BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(new TUOrderRela() { Hotelcode = Hotelcode, InvoicState = "1",Name=uOrder.Name,Roomn=uOrder.RoomNo }, null);
               IHAccounts hAccountBusiness = SpringContextHolder<IHAccounts>.GetObject("HotelService");
               foreach (Hashtable item in list)
               {
                   if (item["rela_code"] != null)
                   {
                       // Counts across all matched rows: a rela_code seen once is queried by
                       // relation, and a repeated one is queried per order_no.
                       int count = list.Count(itemno => item["rela_code"].Equals(itemno["rela_code"]));
                       THAccounts taccounts = new THAccounts();
                       if (1.Equals(count))
                       {
                           taccounts.RelaCode = item["rela_code"].ToString();
                       }
                       else
                       {
                           taccounts.No = item["order_no"].ToString();
                       }

                       IList<Hashtable> ytlist = hAccountBusiness.SelectHAccountsYuee(taccounts);
                       if (ytlist != null)
                       {
                           foreach (Hashtable cc in ytlist)
                           {
                               item["ff"] = cc["ff"];
                               item["sp"] = cc["sp"];
                               item["cy"] = cc["cy"];
                               item["ysq"] = cc["ysq"];
                               item["hydb"] = cc["hydb"];//会议代办
                               item["xj"] = cc["xj"];
                               item["yhk"] = cc["yhk"];
                               item["hyk"] = cc["hyk"];
                               // existDeposit is the deposit minus the hydb and ysq values just
                               // copied onto the row, with missing values counted as 0. For
                               // deposit 500, hydb 100 and ysq 150 the result is 250.
                               item["existDeposit"] = Convert.ToDecimal(cc["deposit"] ?? 0) - Convert.ToDecimal(item["hydb"] ?? 0) - Convert.ToDecimal(item["ysq"] ?? 0);
                               item["qtsk"] = Convert.ToDecimal(cc["qtsk"] ?? 0);
                               item["grc"] = cc["grc"];
                               item["groupc"] = cc["groupc"];
                               item["third"] = cc["third"];
                           }
                       }
                   }
               }

               // Channel "1" keeps only rows whose spending (cy+sp+ff) exceeds payments
               // (xj+yhk+hyk+qtsk) minus hydb. With ff 300 and cy 50 against xj 200 and yhk 100,
               // 350 > 300 keeps the row; with xj 250, 350 > 350 fails and the row is dropped.
               if ("1".Equals(uOrder.Channel))
               {
                   list = list.Where(cc => Convert.ToDecimal(cc["cy"] ?? 0) + Convert.ToDecimal(cc["sp"] ?? 0) + Convert.ToDecimal(cc["ff"] ?? 0) > Convert.ToDecimal(cc["xj"] ?? 0) + Convert.ToDecimal(cc["yhk"] ?? 0) + Convert.ToDecimal(cc["hyk"] ?? 0) + Convert.ToDecimal(cc["qtsk"] ?? 0) - Convert.ToDecimal(cc["hydb"] ?? 0)).ToList();
               }

               if (pageUtil != null)
               {
                   // The total count is taken before slicing. PageIndex is 1-based: PageIndex 2
                   // with Pagesize 20 skips 20 rows and returns rows 21 to 40.
                   pageUtil.setTotalCount(list.Count());
                   list = list.Skip((pageUtil.PageIndex - 1) * pageUtil.Pagesize).Take(pageUtil.Pagesize).ToList();
               }

               //合计数据最后添加到list
               Hashtable hashtable = new Hashtable();
               // Totals are summed over the rows left after filtering and slicing, so they
               // describe the current page, not the whole result.
               decimal hydb = list.Sum(cc => Convert.ToDecimal(cc["hydb"] ?? 0));
               hashtable["sumHydb"] = hydb;
               decimal yj = list.Sum(cc => Convert.ToDecimal(cc["existDeposit"] ?? 0));
               hashtable["sumYj"] = yj;
               decimal ysq = list.Sum(cc => Convert.ToDecimal(cc["ysq"] ?? 0));
               hashtable["sumYsq"] = ysq;

               decimal qtys = list.Sum(cc => Convert.ToDecimal(cc["grc"] ?? 0) + Convert.ToDecimal(cc["groupc"] ?? 0) + Convert.ToDecimal(cc["third"] ?? 0));
               hashtable["sumQtys"] = qtys;
               decimal xf = list.Sum(cc => Convert.ToDecimal(cc["cy"] ?? 0) + Convert.ToDecimal(cc["sp"] ?? 0) + Convert.ToDecimal(cc["ff"] ?? 0));
               hashtable["sumXf"] = xf;


               decimal xj = list.Sum(cc => Convert.ToDecimal(cc["xj"] ?? 0));
               hashtable["sumXj"] = xj;
               decimal yhk = list.Sum(cc => Convert.ToDecimal(cc["yhk"] ?? 0));
               hashtable["sumYhk"] = yhk;
               decimal hyk = list.Sum(cc => Convert.ToDecimal(cc["hyk"] ?? 0));
               hashtable["sumHyk"] = hyk;
               decimal qtsk = list.Sum(cc => Convert.ToDecimal(cc["qtsk"] ?? 0));
               hashtable["sumQtsk"] = qtsk;
               decimal sksum = list.Sum(cc => Convert.ToDecimal(cc["xj"] ?? 0) + Convert.ToDecimal(cc["yhk"] ?? 0) + Convert.ToDecimal(cc["hyk"] ?? 0) + Convert.ToDecimal(cc["qtsk"] ?? 0));
               hashtable["sumSk"] = sksum;

               // The balance is payments minus spending minus the grc, groupc and third sum.
               // Payments 300, spending 350 and others 0 give -50.
               hashtable["sumYe"] = sksum - xf - qtys;//余额统计

               // The totals row is added as the last element, so a full page holds Pagesize + 1
               // entries and consumers must read the last entry as totals.
               list.Add(hashtable);

               page.List = list;
               page.pageUtil = pageUtil;
               return page;
            }
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }


        /// <summary>
        /// 删除预约
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>0：成功 1：失败 2：预约单已被关系单绑定</returns>
        public string DeleteUOrder(TUOrder uOrder) 
        {
			try
			{
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
                // Any order matching the full filter makes the method return ERROR2 before the
                // hotel lookup, the push records or the delete run.
                var list = BusinessFacade.UOrderBusiness.SearchUOrder(uOrder);
                if (list.Count > 0)
                {
                    return Constants.ERROR2;
                }

                // First() throws if the session hotel has no hotel row.
                string qlyhotelcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = Hotelcode }).First().QlyHotelCode;
                THXmlUpdown upbean = new THXmlUpdown() { Hotelcode = Hotelcode, QlyHotelcode = qlyhotelcode };
                //删除预约单
                if (!string.IsNullOrEmpty(qlyhotelcode))
                {
                    //保存触发器
                    foreach (TUOrder myorder in list)
                    {
                        SaveHXmlUpdown(upbean, BusinessType.UOrder, "2", myorder.Id.ToString(), string.Empty, string.Empty, string.Empty);
                    }
                }



                // Alongside the filter, the facade delete receives the QlyHotelCode (possibly
                // empty) and the session hotel code. A false result maps to ERROR0.
                bool result = BusinessFacade.UOrderBusiness.DeleteUOrder(uOrder, qlyhotelcode, Hotelcode);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }

        /// <summary>
        /// 修改预约
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>0：成功 1：失败</returns>
        public string UpdateUOrder(TUOrder uOrder) 
        { 
			try
			{
                // ChangeInStandard calls this method, and its auto-charging step runs only when
                // this returns SUCCESS.
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
                var qlyhotelcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = Hotelcode }).First().QlyHotelCode;
				bool result = BusinessFacade.UOrderBusiness.UpdateUOrder(uOrder);
                if (result)
                {
                    // The hotel row is read again after a successful update, and push records are
                    // written only when it has a QlyHotelCode.
                    string qlyhotelcode1 = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = Hotelcode }).First().QlyHotelCode;
                    THXmlUpdown upbean1 = new THXmlUpdown() { Hotelcode = Hotelcode, QlyHotelcode = qlyhotelcode1 };
                    //删除预约单
                    if (!string.IsNullOrEmpty(qlyhotelcode1))
                    {
                        //保存触发器

                        List<TUOrder> list1 = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = uOrder.OrderNo });
                        // Orders are re-read by OrderNo alone, and every row found gets a UOrder
                        // push with "3" and its Id. SUCCESS is returned even when no rows are
                        // found.
                        if (list1.Count() > 0)
                        {
                            foreach (TUOrder myorder in list1)
                            {
                                SaveHXmlUpdown(upbean1, BusinessType.UOrder, "3", myorder.Id.ToString(), string.Empty, string.Empty, string.Empty);
                            }
                        }

                    }
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }
        /// <summary>
        /// 修改预约
		/// Create Date: 2017-01-22
        /// </summary>
        /// <returns>0：成功 1：失败</returns>
        public string UpdateUOrderJob(TUOrder uOrder, string HotelCode)
        {
            try
            {
                // Takes the hotel code as a parameter instead of reading the session, so it runs
                // without a logged-in user; otherwise it follows UpdateUOrder step for step.
                uOrder.Hotelcode = HotelCode;
                var qlyhotelcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = HotelCode }).First().QlyHotelCode;
                bool result = BusinessFacade.UOrderBusiness.UpdateUOrder(uOrder);
                if (result)
                {
                    string qlyhotelcode2 = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = HotelCode }).First().QlyHotelCode;
                    THXmlUpdown upbean = new THXmlUpdown() { Hotelcode = HotelCode, QlyHotelcode = qlyhotelcode2 };
                    //删除预约单
                    if (!string.IsNullOrEmpty(qlyhotelcode2))
                    {
                        //保存触发器

                       List<TUOrder> list1= BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = uOrder.OrderNo });
                       if (list1.Count() > 0)
                       {
                           foreach (TUOrder myorder in list1)
                           {
                               // Unlike UpdateUOrder, the last SaveHXmlUpdown argument here is
                               // null rather than an empty string.
                               SaveHXmlUpdown(upbean, BusinessType.UOrder, "3", myorder.Id.ToString(), string.Empty, string.Empty, null);
                           }
                       }
  
                    }
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
        }
        /// <summary>
        /// 保存预约单
		/// Create Date: 2013-11-25 23:50:58
        /// </summary>
        /// <returns>0：成功 1：失败 2：房号已被预约</returns>
        public string SaveUOrder(TUOrder uOrder)
        {
			try
			{
                string Hotelcode = User.GetUser().HotelCode;
                uOrder.Hotelcode = Hotelcode;
                // The whole uOrder is used as the search filter, so any existing row matching all
                // of its set fields blocks the save with ERROR2.
                var list = BusinessFacade.UOrderBusiness.SearchUOrder(uOrder);
                if (list.Count > 0)
                {
                    return Constants.ERROR2;
                }
				// A false result from the facade maps to ERROR0. This path writes no push record.
				bool result = BusinessFacade.UOrderBusiness.SaveUOrder(uOrder);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                     return Constants.ERROR0;
                }
			}
			catch(Exception exception)
			{
               throw new Exception(exception.Message);
			}
        }
    }
}
