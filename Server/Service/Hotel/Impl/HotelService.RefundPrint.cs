/*
 * Builds the data behind several printed slips: refund slips, prepayment slips, bill detail lists
 * and parking tickets. Each print method creates its print model and sets CanPrint = 2. It then
 * passes the model to SetConfigPrint and SetBasePrint with a slip code. Only after that does it
 * fill customer, room and cashier fields from lookups on BusinessDataAccessFacade.BusinessFacade.
 * GetPrePaymentDataSource and the parking ticket method return right after those two calls when
 * CanPrint has become 0, while GetRefundDataSource always goes on to fill data. The bill method
 * instead filters the account rows of one collection number by a list of item numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Card;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Common.Enums;
using MELREVIO.Server.Common.LogAction;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models;
using Quartz.Impl;
using Quartz;
using System.Data;
using BusinessDataAccessFacade;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 37.admin规则 接口实现类
    /// </summary>
    public partial class HotelService : BaseService,
        IHAccounts,
        IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService,
        IHCheckinAnalysisbyStandandServive,
        IHEventMainService,
        IHEventPointExchRoomLogService,
        MELREVIO.Server.Service.Hotel.IHotelService,
        IHBusinessService,
        IHBusinessRemarkService,
        INaviGationService,
        IPoliceService,
        ISaveOutService,
        IHUnitAccountService,
        IPrintDataService,
        IBankAccountService,
        IDeptService,
        IEmplService,
        IUserService,
        IUserHotelService,
        IPermissionService,
        IRoleService,
        IRolePermService,
        IUserRoleService,
        IHLinkService,
        IUpdateLogService,
        ISysConstantService,
        IThStandardService,
        IHSettlementService,
        IHShiftService,
        IHModuleConstService,
        IHXmlUpdownService,
        IGetServerTime,
        ISysHzService,
        IHBillNoMaintenanceService,
        IHBillRelatedService,
        IHPrintHistoryService,
        IHMessageService,
        IHInvoiceRecordsService,
        IHGuestcontrolService,
        IHAccountBookService,
        IHChangeOrderService,
        ISysConfigService,
        IHPhoneService
    {
         #region 通用
        /// <summary>
        /// 获取打印退款条子所需的数据
        /// id:退房时返回的费用归集号 hotelCode:酒店编码 type:打印类型 i:1 预订打印 2 入住打印 4借款打印 ismake:true 是否生成了费用归集号的 false 没有生成
        /// </summary>
        /// <param name="id">入住单号</param>
        /// <param name="hotelCode">酒店编码</param>
        /// <returns>退款条子打印所需的数据结构</returns>
        public MELREVIO.Server.NewModel.Hotel.PrintModel.RefundPrintModelS GetRefundDataSource(string id, string hotelCode,string type,int i, long accountid,bool ismake)
        {
            // A blank or whitespace-only hotel code falls back to the logged-in user's hotel, so
            // every later lookup here has a hotel code. The other methods in this file do not
            // apply this fallback.
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                hotelCode = User.GetUser().HotelCode;
            }
              // The model starts printable (CanPrint = 2) before the config and base-print helpers
              // run. Unlike the prepayment and parking methods, nothing in this method returns
              // early if those helpers change CanPrint.
              MELREVIO.Server.NewModel.Hotel.PrintModel.RefundPrintModelS RefundPrintModel = new MELREVIO.Server.NewModel.Hotel.PrintModel.RefundPrintModelS();
              RefundPrintModel.CanPrint = 2;
              // The print config is chosen from i and type. For loans (i == 4) only "DWTKD" and
              // "ZJTKD" select a config, and any other type leaves SetConfigPrint uncalled. Every
              // other i uses the "TKD" config.
              if (i == 4)
              {
                  if (type == "DWTKD")
                  {
                      SetConfigPrint(RefundPrintModel, "DWTKD");//单位协议打印
                 
                  }
                  else if (type == "ZJTKD")
                  {
                      SetConfigPrint(RefundPrintModel, "ZJTKD");//中介借款打印
                 
                  }
              }
              else
              {
                  SetConfigPrint(RefundPrintModel, "TKD");//退款打印
              }
              //先判断是否打印过
              if (ismake)//没有生成
              {
                  // When ismake is true, CanPrint is reset to 2 and SetBasePrint gets null as its
                  // third argument. When ismake is false, SetBasePrint gets Constants.PRINTTK
                  // instead and CanPrint is not reset here. Both paths pass "TKD" as the slip
                  // code.
                  RefundPrintModel.CanPrint = 2;//可以打印
                  SetBasePrint(RefundPrintModel, hotelCode, null, "TKD");
              }
              else//已有费用归集号 判断是否打印过
              {
                  SetBasePrint(RefundPrintModel, hotelCode, MELREVIO.Server.Common.Constants.PRINTTK, "TKD");
              }
              // DataID is set before the null check, so it is always a one-element list, holding
              // null when id is null.
              RefundPrintModel.DataID = new List<string>() { id };//入住单号或者预订单号
              // What follows depends on i: 1 reads a reservation, 2 reads a check-in relation row,
              // and 4 reads an agent or protocol unit. A null id, or any other value of i, leaves
              // only the config, base print, DataID and ServiceGuides set.
              if (id != null)
              {
                  if (i == 1)
                  {
                      // For reservations id is the reservation order number. Only the first match
                      // is used, and a missing reservation leaves every guest field unset.
                      var ureservemodel = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = id }).FirstOrDefault();
                      if (ureservemodel != null)
                      {
                          var hstandardmodel = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard() { StandardCode = ureservemodel.Standard }).FirstOrDefault();
                          if (hstandardmodel != null)
                          {
                              RefundPrintModel.InStandard = hstandardmodel.StandardName;//入住标准房
                          }
                          // Customer follows the reservation's market type. For a member it is
                          // built from the card number, card type name and remaining points, and
                          // null points print as 0. For example, card "C001", type "金卡" and null
                          // points yield "C001 卡类型 CardType:金卡 可用积分:0". Unit and agent use the
                          // archive name when found, and any other market type uses the
                          // reservation's own name.
                          switch (ureservemodel.MarketType)
                          {
                              case "会员":

                                  var umembermodel = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = ureservemodel.MenberNo }).FirstOrDefault();
                                  string s = string.Empty;
                                  if (umembermodel != null)
                                  {
                                      var uguestmodel = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = umembermodel.ArchivesNo }).FirstOrDefault();
                                      if (uguestmodel != null)
                                      {
                                          // The card number is only written when a guest archive
                                          // exists for the member's ArchivesNo. Without one, the
                                          // text starts at the card type.
                                          s = s + umembermodel.CardNo + " ";
                                      }
                                      var umembertype = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = umembermodel.MemberType }, null).FirstOrDefault();
                                      if (umembertype != null)
                                      {
                                          s += "卡类型 CardType:" + umembertype.TypeName + " ";
                                      }
                                      s += "可用积分:" + (umembermodel.RemainPoint == null ? 0 : umembermodel.RemainPoint);
                                      // The member text is appended to whatever Customer already
                                      // holds rather than replacing it.
                                      RefundPrintModel.Customer = RefundPrintModel.Customer + s;
                                  }
                                  break;
                              case "单位":
                                  var punitmodel = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = ureservemodel.UnitAccNo }).FirstOrDefault();
                                  if (punitmodel != null)
                                  {
                                      RefundPrintModel.Customer = punitmodel.Name;//客户信息
                                  }
                                  break;
                              case "中介":
                                  var medimodel = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = ureservemodel.MediCode }).FirstOrDefault();
                                  if (medimodel != null)
                                  {
                                      RefundPrintModel.Customer = medimodel.MediName;//客户信息
                                  }
                                  break;
                              default:
                                  RefundPrintModel.Customer = ureservemodel.Name;//客户信息
                                  break;
                          }
                

                          // The room price is taken from the first reserved-room row under this
                          // main order number. With no rows, Price stays unset.
                          IList<TUReserveRoom> tuReserveRoom = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom() { MainOrderNo = id });
                          if (tuReserveRoom.Count > 0)
                          {
                              RefundPrintModel.Price = tuReserveRoom[0].Price.ToString();//房价

                          }
                          RefundPrintModel.OrderNo = id;//订单号
                          RefundPrintModel.Name = ureservemodel.Name;//姓名 
                          RefundPrintModel.Team = ureservemodel.Groupname;//团队名称
                          RefundPrintModel.IdNo = ureservemodel.CredNo;//证件号
                          // InTime and OutTime must have values here, because .Value throws
                          // InvalidOperationException on null. The pattern "yyyy-MM-d HH:mm" pads
                          // the month but not the day, so day 5 prints as "-5" rather than "-05".
                          // The check-in branch uses the same pattern.
                          RefundPrintModel.Arrival = ureservemodel.InTime.Value.ToString("yyyy-MM-d HH:mm");//预抵时间
                          RefundPrintModel.Departure = ureservemodel.OutTime.Value.ToString("yyyy-MM-d HH:mm");//预离时间
                          RefundPrintModel.Phone = ureservemodel.Mobile;//联系电话
                          // In the reservation branch the cashier is the current user, whereas the
                          // check-in branch uses the user recorded as creator of the check-in.
                          RefundPrintModel.Cashier = User.GetUser().Name;//收款员（打印人）
                          RefundPrintModel.Remark = ureservemodel.Remark;//备注                  
                      }
                  }
                  else if (i == 2)
                  {
                      // ismake picks the lookup key. When true, the relation is searched by
                      // OrderNo, and CollectionId is copied from CustomAccNo of the account with
                      // accountid. When false, the search is by RelaCode = id. In both cases only
                      // the first row is kept, as a Hashtable keyed by field names such as
                      // "order_no".
                      Hashtable ud = new Hashtable();
                      if (ismake)
                      {
                          ud = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela() { OrderNo = id, Hotelcode = hotelCode }, null).FirstOrDefault();//根据订单号查询入住信息
                          var hac = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hotelCode, Id = accountid }).First();
                          if (hac != null)
                          {
                              RefundPrintModel.CollectionId = hac.CustomAccNo;
                          }

                      }
                      else//可能打印过
                      {
                          ud = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela() { RelaCode = id, Hotelcode = hotelCode }, null).FirstOrDefault();
                      }
                      // A Hashtable indexer returns null for an absent key. That is what the
                      // repeated ud["x"] == null checks guard against before ToString is called.
                      if (ud != null)
                      {
                          //判断是否为团体散客
                          if (ud["group_mark"] != null && ud["group_mark"].ToString() == "2" && String.IsNullOrEmpty(ud["room_no"].ToString()))
                          {
                              RefundPrintModel.Team = ud["groupname"] == null ? string.Empty : ud["groupname"].ToString();//团队名称
                              IList<TUOrderRela> relas = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() {Hotelcode= hotelCode, RelaCode = ud["rela_code"].ToString() });
                              string roomnos = null;
                              // The team record is found by relation code and hotel. First()
                              // throws InvalidOperationException when no team matches, so this
                              // branch needs an existing team.
                              TUTeam tm = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness. SearchUTeam(new TUTeam() { RelaCode= ud["rela_code"].ToString(),Hotelcode = hotelCode }).First();
                              // Customer follows the team's market type. Member, unit and agent
                              // resolve names much as in the reservation branch, but use the
                              // team's account fields.
                              switch (tm.MarketType)
                              {
                                  case "会员":
                                      var umembersr = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = tm.MenberNo }).FirstOrDefault();
                                      string s = string.Empty;
                                      if (umembersr != null)
                                      {
                                          var uguestsr = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = umembersr.ArchivesNo }).FirstOrDefault();
                                          if (uguestsr != null)
                                          {
                                              s = s + umembersr.CardNo + " ";
                                          }
                                          var umembertypesr = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = umembersr.MemberType }, null).FirstOrDefault();
                                          if (umembertypesr != null)
                                          {
                                              s += "卡类型 CardType:" + umembertypesr.TypeName + " ";
                                          }
                                          s += "可用积分:" + (umembersr.RemainPoint == null ? 0 : umembersr.RemainPoint);
                                          RefundPrintModel.Customer = RefundPrintModel.Customer + s;
                                      }
                                      break;
                                  case "单位":
                                      var unitmodelsr = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = tm.UnitAccNo }).FirstOrDefault();
                                      if (unitmodelsr != null)
                                      {
                                          RefundPrintModel.Customer = unitmodelsr.Name;//客户信息
                                      }
                                      break;
                                  case "中介":
                                      var mediestr = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = tm.UnitAccNo }).FirstOrDefault();
                                       if (mediestr != null)
                                      {
                                          RefundPrintModel.Customer = mediestr.MediName;//客户信息
                                      }
                                      break;
                                  default:
                                      // The default case takes the non-main relation (MainMark
                                      // other than "1") with the smallest Id. It reads the name
                                      // from current orders first and from history orders when
                                      // none is found. If that name is empty, the team name is
                                      // used.
                                      var order = relas.Where(x => x.MainMark != "1").OrderBy(p => p.Id).First().OrderNo;
                                      var orderes = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = order, Hotelcode = hotelCode });
                                      if (orderes.Count() > 0)
                                      {
                                          RefundPrintModel.Customer = orderes.First().Name;
                                      }
                                      else//入住记录
                                      {
                                          RefundPrintModel.Customer = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = order, Hotelcode = hotelCode }).First().Name;

                                      }
                                      if (string.IsNullOrEmpty(RefundPrintModel.Customer))
                                      {
                                          RefundPrintModel.Customer = tm.Name;//客户信息
                                      }
                                      break;
                              }
                              // Room numbers come from every relation under this code except main
                              // ones. Rows with InState "3" read RoomNo from current orders, and
                              // all others read Roomno from history orders. Because roomnos starts
                              // as null, each number gets a leading space, so rooms 801 and 802
                              // give " 801 802".
                              IList<TUOrderRela> oreder = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { Hotelcode = hotelCode, RelaCode = ud["rela_code"].ToString() });
                              foreach (TUOrderRela urela in oreder)
                              {
                                  if (urela.MainMark != "1")
                                  {
                                      if (urela.InState == "3")
                                      {
                                          var roomnumber = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = urela.OrderNo, Hotelcode = hotelCode }).First().RoomNo;
                                          roomnos = roomnos + " " + roomnumber;
                                      }
                                      else
                                      {
                                          var roomnumber = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = urela.OrderNo, Hotelcode = hotelCode }).First().Roomno;
                                          roomnos = roomnos + " " + roomnumber;
                                      }
                                  }
                              }
                              RefundPrintModel.RoomNo = roomnos;//房间号
                              // The group slip prints a literal "*" as its price. InStandard is
                              // also set to "*" here, but the shared assignment after this if/else
                              // replaces it with standard_name, or with an empty string when that
                              // is null.
                              RefundPrintModel.Price = "*";
                              RefundPrintModel.OrderNo = ud["order_no"].ToString();//订单号
                              RefundPrintModel.InStandard = "*";//入住标准房间
                          }
                          else
                          {
                              // For a single room the customer follows market_type. Unit and agent
                              // names are read with First(), which throws when the archive is
                              // missing. A walk-in guest uses the row's own name.
                              if (ud["market_type"] != null && ud["market_type"].ToString() == "单位")
                              {
                                  RefundPrintModel.Customer = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = ud["unit_acc_no"].ToString() }).First().Name;
                              }
                              if (ud["market_type"] != null && ud["market_type"].ToString() == "中介")
                              {
                                  RefundPrintModel.Customer = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = ud["medi_code"].ToString() }).First().MediName;
                              }
                              if (ud["market_type"] != null && ud["market_type"].ToString() == "散客")//散客
                              {
                                  RefundPrintModel.Customer = ud["name"] == null ? string.Empty : ud["name"].ToString();//客户信息

                              }
                              // For a member, the card number, type name and points are joined in
                              // one string and appended to Customer. Here the type lookup is also
                              // filtered by hotel code, and null points print as 0.
                              if (ud["market_type"] != null && ud["market_type"].ToString() == "会员")//会员
                              {
                                  string s = string.Empty;
                                  //1.1判断是否会员预订 现根据会员档案号查询出会员信息
                                  TUMember umember = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = ud["member_acc_no"].ToString() }).FirstOrDefault();
                                  string TypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = umember.MemberType, HotelCode = hotelCode }, null).First().TypeName;
                                  s += umember.CardNo
                                      + " 卡类型 CardType:" + TypeName
                                      + " 可用积分:" + (umember.RemainPoint == null ? 0 : umember.RemainPoint);
                                  RefundPrintModel.Customer = RefundPrintModel.Customer + s;//客户信息


                              }
                              RefundPrintModel.RoomType = ud["room_type_title"] == null ? string.Empty : ud["room_type_title"].ToString();//房间类型
                              RefundPrintModel.RoomNo = ud["room_no"] == null ? string.Empty : ud["room_no"].ToString();//房间号     
                              RefundPrintModel.OrderNo = ud["order_no"].ToString();
                              RefundPrintModel.Price = ud["price"] == null ? string.Empty : ud["price"].ToString();
                          }

                          // These fields are filled for both group and single-room rows. name,
                          // cred_no, check_in_time and due_check_out_time are read without null
                          // checks, so the relation row must carry them.
                          RefundPrintModel.Name = ud["name"].ToString();//姓名
                          RefundPrintModel.IdNo = ud["cred_no"].ToString();//证件号
                          RefundPrintModel.RoomType = ud["room_type_title"] == null ? string.Empty : ud["room_type_title"].ToString();//房间类型
                          RefundPrintModel.InStandard = ud["standard_name"] == null ? string.Empty : ud["standard_name"].ToString();//入住标准房
                          // The stored times are turned into strings, parsed back with
                          // DateTime.Parse under the current culture, and then reformatted with
                          // the same unpadded-day pattern.
                          RefundPrintModel.Arrival = DateTime.Parse(ud["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");//预抵时间
                          RefundPrintModel.Departure = DateTime.Parse(ud["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");//预离时间
                          RefundPrintModel.Remark = ud["remark"] == null ? string.Empty : ud["remark"].ToString();//备注
                          // Cashier is the name of the user whose id is stored in in_creater, not
                          // the current user. It is empty when that field is absent, and First()
                          // throws if no user has that id.
                          RefundPrintModel.Cashier = ud["in_creater"] == null ? string.Empty : BusinessDataAccessFacade.BusinessFacade.UserBusiness.SearchUser(new THUser() { UserId = ud["in_creater"].ToString() }).First().Name.ToString();//收款员（打印人）

                      }

                  }
                  else if (i == 4)//借款
                  {

                      // For loans id is the customer account key. Types "ZJSKD" and "ZJTKD" treat
                      // it as an agent code looked up within this hotel. Any other type treats it
                      // as a protocol unit archive number, looked up without a hotel filter.
                      THUnitAccount uaccount = new THUnitAccount();
                      uaccount.CustomAcc = id;//客户账户序号 单位协议号 中介档案号
                      if (type == "ZJSKD" || type == "ZJTKD")//中介
                      {
                          uaccount.HotelCode = hotelCode;
                          var medimodel = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = id, HotelCode = hotelCode }).FirstOrDefault();
                          if (medimodel != null)
                          {
                              RefundPrintModel.Name = medimodel.MediName;//客户名称
                              RefundPrintModel.Contacts = medimodel.LinkMan;//联系人
                              RefundPrintModel.Phone = medimodel.Mobile;//联系电话
                              RefundPrintModel.Cashier = User.GetUser().Name;//收款员（打印人）
                          }
                      }
                      else
                      {
                          var unitmodel = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = id }).FirstOrDefault();
                          if (unitmodel != null)
                          {
                              RefundPrintModel.Name = unitmodel.Name;//客户名称
                              RefundPrintModel.Contacts = unitmodel.Linkman;//联系人
                              RefundPrintModel.Phone = unitmodel.Mobile;//联系电话
                              // Only the protocol unit path fills Address. In both paths the
                              // cashier is the current user and fields stay unset when nothing
                              // matches.
                              RefundPrintModel.Address = unitmodel.Addr;//公司地址
                              RefundPrintModel.Cashier = User.GetUser().Name;//收款员（打印人）
                          }
                      }

                  }


              }
              // The service guide text is attached on every path, including a null id or an
              // unmatched i.
              RefundPrintModel.ServiceGuides = GetGuestKnow(hotelCode);//退款单说明

              return RefundPrintModel;

        }
        /// <summary>
        /// 获取打印预付单所需的数据
        /// id:入住时生成的费用归集号 hotelCode:酒店编码
        /// </summary>
        /// <param name="id">单位协议订单</param>
        /// <param name="hotelCode">酒店编码</param>
        /// <returns>预付单结构</returns>
        public MELREVIO.Server.NewModel.Hotel.PrintModel.PrePaymentPrintModelS GetPrePaymentDataSource(string id, string hotelCode, string type)
        {
            // The same type code is passed to both SetConfigPrint and SetBasePrint. If CanPrint is
            // 0 afterwards, the model goes back without any customer data. hotelCode is not
            // defaulted here, so it reaches both the helpers and the agent lookup as given.
            MELREVIO.Server.NewModel.Hotel.PrintModel.PrePaymentPrintModelS PrePaymentModel = new MELREVIO.Server.NewModel.Hotel.PrintModel.PrePaymentPrintModelS();
            PrePaymentModel.CanPrint = 2;
            SetConfigPrint(PrePaymentModel, type);//预付单配置
            SetBasePrint(PrePaymentModel, hotelCode, null, type);
            if (PrePaymentModel.CanPrint == 0)
            {
                return PrePaymentModel;
            }
            THUnitAccount uaccount = new THUnitAccount();
            uaccount.CustomAcc = id;//客户账户序号 单位协议号 中介档案号
            // Only "ZJYSKD" selects the agent path, where id is an agent code within this hotel.
            // Any other type treats id as a protocol unit archive number. In both paths the stored
            // balance is copied as text into PreReceivableSurplus.
            if (type == "ZJYSKD")//中介
            {
                uaccount.HotelCode = hotelCode;
                var medimodel = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = id, HotelCode = hotelCode }).FirstOrDefault();
                if (medimodel != null)
                {
                    PrePaymentModel.Name = medimodel.MediName;//客户名称
                    PrePaymentModel.Contacts = medimodel.LinkMan;//联系人
                    PrePaymentModel.Phone = medimodel.Mobile;//联系电话
                    PrePaymentModel.PreReceivableSurplus = medimodel.Balance.ToString();//预收帐余额  
                    PrePaymentModel.Cashier = User.GetUser().Name;//收款员（打印人）
                }
            }
            else
            {
                var unitmodel = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = id }).FirstOrDefault();
                if (unitmodel != null)
                {
                    PrePaymentModel.Name = unitmodel.Name;//客户名称
                    PrePaymentModel.Contacts = unitmodel.Linkman;//联系人
                    PrePaymentModel.Phone = unitmodel.Mobile;//联系电话
                    PrePaymentModel.Address = unitmodel.Addr;//公司地址
                    PrePaymentModel.Cashier = User.GetUser().Name;//收款员（打印人）
                    // When neither the agent nor the unit is found, the model keeps only the state
                    // left by the two helpers.
                    PrePaymentModel.PreReceivableSurplus = unitmodel.Balance.ToString();//预收帐余额  
                }
            }


            return PrePaymentModel;

        }
        /// <summary>
        /// 根据示意的账目编码集合查找账单数据
        /// </summary>
        /// <param name="id">费用归集号</param>
        /// <param name="nos">账目编码集合</param>
        /// <returns>账单集合</returns>
        public Balance<Hashtable> GetBillDetailsDataSourceBySelect(string id, List<string> orderNoList)
        {
            // Reads every account row whose CustomAccNo equals id. It then keeps the rows whose
            // "no" field equals one of the non-blank entries of orderNoList, grouped in list
            // order.
            Balance<Hashtable> balance = new Balance<Hashtable>();
            MELREVIO.Server.Models.Hotel.THAccounts OrderNoAndCollectionIdContraintModel = new MELREVIO.Server.Models.Hotel.THAccounts();//查询约束实体
            OrderNoAndCollectionIdContraintModel.CustomAccNo = id;//费用归集账户编号
            IList<Hashtable> accountSource = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(OrderNoAndCollectionIdContraintModel, null, -1);
            List<Hashtable> accountSourceLinq = new List<Hashtable>();
            // With no account rows the result is an empty list, and orderNoList is never read.
            if (accountSource.Count > 0)//有账目
            {
                // Each entry adds its matches again, so a repeated number such as {"A", "A"}
                // returns A's rows twice. Blank or whitespace entries are skipped.
                foreach (string item in orderNoList)
                {
                    if (!string.IsNullOrWhiteSpace(item))//不为空时
                    {
                        accountSourceLinq.AddRange(accountSource.Where(x => x["no"].ToString() == item ).ToList());
                    }
                }
                //过滤预付款消费
                accountSourceLinq = accountSourceLinq.Where(x => x["business_type"].ToString() != "YW-JS-GZ-GFR").ToList();
            }
            // Rows whose business_type equals the excluded code are dropped after matching, so
            // they never reach the list even when their numbers were asked for. Only List is
            // assigned on the returned Balance.
            balance.List = accountSourceLinq;
            return balance;
        }
        /// <summary>
        /// 获取打印停车条
        /// </summary>
        /// <param name="id">停车信息表主键</param>
        /// <param name="hotelCode">酒店编码</param>
        /// <param name="isPrint">是否已经打印了停车条</param>
        /// <returns>停车条结构</returns>
        MELREVIO.Server.NewModel.Hotel.PrintModel.ParkingTicketPrintModelS IPrintDataService.GetParkingTicketDataSource(string id, string hotelCode,string orderNo,int isPrint)
        {
            // This is an explicit interface implementation, so it is reachable only through
            // IPrintDataService. The config call uses "TCD" and the base-print call uses "TCQ". A
            // CanPrint of 0 after them returns the ticket without data.
            MELREVIO.Server.NewModel.Hotel.PrintModel.ParkingTicketPrintModelS ParkingTicket = new MELREVIO.Server.NewModel.Hotel.PrintModel.ParkingTicketPrintModelS();
            ParkingTicket.CanPrint = 2;

            SetConfigPrint(ParkingTicket, "TCD");            
            SetBasePrint(ParkingTicket, hotelCode, null, "TCQ");

            if (ParkingTicket.CanPrint == 0)
            {
                return ParkingTicket;
            }
            //需要返回的信息  房间号   车牌号   停车编号   车位号   收款员 停车登记时间  停车点位时间  每小时费用
            long pid = long.Parse(id);
            // id is parsed with long.Parse just above, so non-numeric text throws FormatException
            // before this lookup. Only the first record with that Id is used, and a missing record
            // leaves the ticket holding only the helpers' settings.
            TUParkingManagement tupark = BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SearchParkingManagementRenewInfo(new TUParkingManagement { Id = pid }).FirstOrDefault();
            if (tupark != null)
            {
                ParkingTicket.CarNo = tupark.CarNo;                
                ParkingTicket.OrderNo = tupark.OrderNo;
                ParkingTicket.ParkingNo = tupark.ParkingNo;
                ParkingTicket.ParkingLot = tupark.SpaceTitle;
                ParkingTicket.RoomNo = tupark.RoomNo;
                // The cashier is the current user, as in the refund and prepayment slips.
                ParkingTicket.Cashier = User.GetUser().Name;
                // Each time is printed only when present, with a zero-padded "yyyy-MM-dd HH:mm:ss"
                // pattern, unlike the refund slip's shorter pattern. ParkingRate is copied with
                // its default ToString.
                if(tupark.RegisterTime!=null)
                {
                    ParkingTicket.RegisterTime = tupark.RegisterTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                if (tupark.PointTime != null)
                {
                    ParkingTicket.PointTime = tupark.PointTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }                            
                ParkingTicket.ParkingRate = tupark.ParkingRate.ToString();           
            }
            return ParkingTicket;
        }
        #endregion

    }
}
