/*
 * Assembles the data for printing a detailed guest bill: header fields (guest, room, price, stay
 * times, member, company or agent details) and the list of account entries with consumption,
 * payment and other totals. Print configuration and base hotel data are applied first, and the
 * method may return with only those when id is null or printing is blocked. The order's relation
 * record decides where the entries come from. They come from every order sharing the link code,
 * from the order plus its related orders with team-package filtering, or from the complete bill of
 * the order. Every entry list passes through GetAcc, which receives the same result lists and
 * by-ref totals on each call, so later calls see what earlier ones recorded before the totals are
 * rounded onto the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.ServiceModel;
using MELREVIO.Framework;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Framework.Log4Net;
using MELREVIO.Server.Framework.Log4Net.LoggingType;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.ViewModel.Hotel;
using MELREVIO.Server.Models.ViewModel.System;
using MELREVIO.Server.NewCommon.Utility.SystemHelper;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Common.Enum;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.System;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel.ServiceInterface;
using MELREVIO.Server.Service.Hotel.ServiceInterface.Accounts;
using MELREVIO.Server.ServiceInterface.Hotel;
using MELREVIO.Server.ServiceInterface.Hotel.Analysis;
using MELREVIO.Server.ServiceInterface.Hotel.Analysis.Impl; 
namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店注册基础信息服务类 
    /// 2013年9月13日 18:12:54
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,
                                IHCheckinAnalysisbyStandandServive, IHEventMainService,
                                IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService,
                                INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService,
                                IPrintDataService, IBankAccountService, IDeptService,
                                IEmplService, IUserService, IUserHotelService, IPermissionService,
                                IRoleService, IRolePermService, IUserRoleService, IHLinkService,
                                IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService,
                                IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService,
                                IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService
        , IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// id selects the mode: null returns early, a value equal to orderNo means the complete
        /// bill, and otherwise it is used as the link or team code in lookups. With isPrint 0, a
        /// CanPrint of 0 left by SetConfigPrint ends the method before any order data is read.
        /// </summary>
        DetailBillPrintModelS IPrintDataService.GetBillDetailsDataSourceByFJ(string id, string hotelCode, string type, string orderNo, int isPrint)
        {
            DetailBillPrintModelS printS = new DetailBillPrintModelS();
            // CanPrint starts at 2 so the check below can tell whether SetConfigPrint changed it
            // to 0. Every path that gets past that check resets it to 1.
            printS.CanPrint = 2;
            SetConfigPrint(printS, type);
            // Both set-up calls run before any early return, so even the short results carry
            // configuration and base hotel fields.
            SetBasePrint(printS, hotelCode, Constants.PRINTZD, "MXZD");
            //获取数据            
            if (id == null)//联房当前账 传orderNo
            {
                // With no id there is nothing to look up, so the model goes back with CanPrint 1
                // and only the set-up fields filled.
                printS.CanPrint = 1;
                return printS;
            }
            // Returns only when the configuration blocked printing and the caller did not ask to
            // print anyway. Any isPrint other than 0 goes on to fill the data.
            if (printS.CanPrint == 0 && isPrint == 0)//如果存在配置信息并且不能打印
            {
                return printS;
            }

            //获取单据流水号
            printS.CanPrint = 1;
            // Single throws unless exactly one relation record has this order number, so a missing
            // or duplicated record ends the call with an exception rather than an empty bill.
            TUOrderRela modelOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { OrderNo = orderNo }).Single();
            printS.BillNo = modelOrderRela.OrderNo;
            // Stays null unless the order is a team account and its team is found. The detail
            // section below uses it to filter out package entries.
            TUTeam modelTeam = null;

            //获取客人公账信息
            if (modelOrderRela.GroupMark == "1")//联房当前账
            {
                // GroupMark 1 marks a linked-room account. Here the label is only set; entries are
                // gathered later from every order that shares the link code.
                printS.OrderProperty = "联房：" + modelOrderRela.RelaCode;
            }
            else if (modelOrderRela.GroupMark == "2")//团队当前账
            {
                #region
                //团队账 游客订单无此显示 游客订单是非团队账                                
                printS.OrderProperty = "团队:" + modelOrderRela.RelaCode;
                // The team is looked up by the id argument, not by the relation record's code, and
                // only the first match is used.
                modelTeam = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = id }).FirstOrDefault();
                if (modelTeam != null)
                {
                    printS.TeamName = modelTeam.TeamName;
                    printS.Arrival = modelTeam.InTime == null ? null : modelTeam.InTime.Value.ToString("yyyy-MM-dd HH:mm");
                    printS.Departure = modelTeam.OutTime == null ? null : modelTeam.OutTime.Value.ToString("yyyy-MM-dd HH:mm");
                    // For a team, Price holds the day count. When an active or history order is
                    // found below, Price, Arrival and Departure are overwritten with that order's
                    // values.
                    printS.Price = modelTeam.DayNum == null ? null : modelTeam.DayNum.ToString();
                    // The name of the team's package model is printed as the public-pay text.
                    TUMaleModel modelTUMaleModel = BusinessFacade.UMaleModelBusiness.SearchUMaleModel(new TUMaleModel() { Code = modelTeam.MaleCode }).FirstOrDefault();
                    if (modelTUMaleModel != null)
                    {
                        printS.PublicPay = modelTUMaleModel.Name;
                    }
                }               
                #endregion
            }

            //获取客人或公司
            TUOrder modelUOrder = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = modelOrderRela.OrderNo }).FirstOrDefault();
            // Active order data fills the header. Customer, member, company and agent fields are
            // set only for the four market types named in the switch, and any other value leaves
            // them unset by this block.
            if (modelUOrder != null)
            {
                printS.ClientName = modelUOrder.Name;
                printS.RoomNo = modelUOrder.RoomNo;
                printS.Price = modelUOrder.Price.ToString();
                // Times are formatted to the minute with a 24-hour clock, and a missing time gives
                // null rather than an empty string.
                printS.Arrival = modelUOrder.CheckInTime == null ? null : modelUOrder.CheckInTime.Value.ToString("yyyy-MM-dd HH:mm");
                printS.Departure = modelUOrder.DueCheckOutTime == null ? null : modelUOrder.DueCheckOutTime.Value.ToString("yyyy-MM-dd HH:mm");
                switch (modelUOrder.MarketType)
                {
                    case "散客":
                        printS.Customer = modelUOrder.Name;
                        break;
                    case "会员":
                        {
                            #region
                            // Member details are read through the order's member account number.
                            // The card type comes from the member-type table, and a missing
                            // balance or point value prints as 0.
                            TUMember modelMember = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = modelUOrder.MemberAccNo }).FirstOrDefault();
                            if (modelMember != null)
                            {
                                TUGuest modelGuest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = modelMember.ArchivesNo }).FirstOrDefault();
                                TUMemberType modelMemberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = modelMember.MemberType }, null).FirstOrDefault();
                                printS.CardID = modelMember.CardNo;
                                printS.CardType = modelMemberType.TypeName;
                                printS.VipCardBalance = modelMember.Overage == null ? "0" : modelMember.Overage.Value.ToString();
                                printS.AvailablePoints = modelMember.RemainPoint == null ? "0" : modelMember.RemainPoint.Value.ToString();
                            }
                            #endregion
                        }
                        break;
                    case "单位":
                        {
                            #region
                            // The company name comes from the protocol unit whose archive number
                            // equals the order's unit account number.
                            TUProtocolUnit modelProtocolUnit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = modelUOrder.UnitAccNo }).FirstOrDefault();
                            if (modelProtocolUnit != null)
                            {
                                printS.Company = modelProtocolUnit.Name;
                            }
                            #endregion
                        }
                        break;
                    case "中介":
                        {
                            #region
                            // The agent name comes from the agent record whose code equals the
                            // order's agent code.
                            TUMedi modelMedi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = modelUOrder.MediCode }).FirstOrDefault();
                            if (modelMedi != null)
                            {
                                printS.Mediation = modelMedi.MediName;
                            }
                            #endregion
                        }
                        break;
                }

            }

            //from tuhistory
            TUHistoryOrder modelHisOrder = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(
                new TUHistoryOrder() { CheckInno = modelOrderRela.OrderNo })
                .FirstOrDefault();
            // A history order with this number is read after the active one, so when both exist
            // its values replace the active order's header fields. Departure then uses the history
            // out time instead of the due check-out time.
            if (modelHisOrder != null)
            {
                printS.ClientName = modelHisOrder.Name;
                printS.RoomNo = modelHisOrder.Roomno;
                printS.Price = modelHisOrder.Price.ToString();
                printS.Arrival = modelHisOrder.CheckIntime == null ? null : modelHisOrder.CheckIntime.Value.ToString("yyyy-MM-dd HH:mm");
                printS.Departure = modelHisOrder.OutTime == null ? null : modelHisOrder.OutTime.Value.ToString("yyyy-MM-dd HH:mm");
                // This is the same market-type mapping as for the active order, using the history
                // record's account numbers.
                switch (modelHisOrder.MarketType)
                {
                    case "散客":
                        printS.Customer = modelHisOrder.Name;
                        break;
                    case "会员":
                        {
                            #region
                            TUMember modelMember = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = modelHisOrder.MemberAccNo }).FirstOrDefault();
                            if (modelMember != null)
                            {
                                TUGuest modelGuest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = modelMember.ArchivesNo }).FirstOrDefault();
                                TUMemberType modelMemberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = modelMember.MemberType }, null).FirstOrDefault();
                                printS.CardID = modelMember.CardNo;
                                printS.CardType = modelMemberType.TypeName;
                                printS.VipCardBalance = modelMember.Overage == null ? "0" : modelMember.Overage.Value.ToString();
                                printS.AvailablePoints = modelMember.RemainPoint == null ? "0" : modelMember.RemainPoint.Value.ToString();
                            }
                            #endregion
                        }
                        break;
                    case "单位":
                        {
                            #region                        
                            TUProtocolUnit modelProtocolUnit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = modelHisOrder.UnitAccNo }).FirstOrDefault();
                            if (modelProtocolUnit != null)
                            {
                                printS.Company = modelProtocolUnit.Name;
                            }
                            #endregion
                        }
                        break;
                    case "中介":
                        {
                            #region
                            TUMedi modelMedi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = modelHisOrder.MediCode }).FirstOrDefault();
                            if (modelMedi != null)
                            {
                                printS.Mediation = modelMedi.MediName;
                            }
                            #endregion
                        }
                        break;
                }
            }

            #region 消费明细

            // billInfo and dataIDS are shared by every GetAcc call below. The five by-ref values
            // carry totals and detail text from one call to the next.
            List<BillInfoS> billInfo = new List<BillInfoS>();
            List<string> dataIDS = new List<string>();
            decimal consumeValue = 0;//消费合计
            decimal shijiaoValue = 0;//实交合计
            decimal qitaValue = 0;//其他合计
            string qitazijinmingxi = string.Empty;
            string shijiaozijinmingxi = string.Empty;
            // Linked-room account: the entries of all orders sharing the link code id are joined
            // into one list and passed to GetAcc in a single call, with no business-type
            // filtering.
            if (modelOrderRela.GroupMark == "1")
            {
                List<TUOrderRela> lstOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelaCode = id });
                List<THAccounts> lstHAccounts = new List<THAccounts>();
                foreach (TUOrderRela item in lstOrderRela)
                {
                    List<THAccounts> lstItemAccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = item.OrderNo });
                    lstHAccounts.AddRange(lstItemAccounts);
                }
                GetAcc(hotelCode, printS, billInfo, dataIDS, ref qitaValue, ref qitazijinmingxi, ref consumeValue, ref shijiaoValue, ref shijiaozijinmingxi, ref lstHAccounts);
            }
            else if (id != orderNo)
            {
                #region
                //消费明细                              
                if (modelOrderRela != null)
                {
                    // When id differs from orderNo and the account is not linked, start with the
                    // entries posted under this order.
                    List<THAccounts> lstHAccounts = new List<THAccounts>();
                    lstHAccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = modelOrderRela.OrderNo });
                    if (modelTeam != null)
                    {
                        // For a team whose package model is not 003, entries covered by the
                        // package are dropped. Each project code linked to the model removes
                        // entries whose business type starts with it; with project codes A and B,
                        // entries A-1 and B-2 go while C-3 stays.
                        if (modelTeam.MaleCode != "003")
                        {
                            List<TUProjectRela> lstProrela = BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(new TUProjectRela() { ModelCode = modelTeam.MaleCode });
                            foreach (TUProjectRela itemProrela in lstProrela)
                            {
                                lstHAccounts = lstHAccounts.Where(x => !x.BusinessType.StartsWith(itemProrela.ProjectCode)).ToList();
                            }
                            // Split-transfer log entries (YW-JS-GZ-GFR) are also removed, in this
                            // branch only in the team case.
                            lstHAccounts = lstHAccounts.Where(x => x.BusinessType != "YW-JS-GZ-GFR").ToList();
                        }
                    }
                    GetAcc(hotelCode, printS, billInfo, dataIDS, ref qitaValue, ref qitazijinmingxi, ref consumeValue, ref shijiaoValue, ref shijiaozijinmingxi, ref lstHAccounts);


                }

                //相关订单明细 销售记录 同住订单等等                    
                List<THAccounts> lstUpacc = new List<THAccounts>();
                // Entries of orders whose related order number is this order are passed to GetAcc
                // one order at a time, without the filters applied above, adding to the same lists
                // and totals.
                List<TUOrderRela> lstOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelatedOrderNo = orderNo });
                foreach (TUOrderRela ritem in lstOrderRela)
                {
                    lstUpacc = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = ritem.OrderNo });
                    GetAcc(hotelCode, printS, billInfo, dataIDS, ref qitaValue, ref qitazijinmingxi, ref consumeValue, ref shijiaoValue, ref shijiaozijinmingxi, ref lstUpacc);
                };


                #endregion
            }
            else//完整单据财务明细
            {
                //完整单据 相关订单+当前主单+订单房 订单房+主单                    
                List<THAccounts> lstHAccounts = new List<THAccounts>();
                // Complete bill: entries posted under this order number plus those whose custom
                // account points to it. An entry matching both queries is taken once.
                lstHAccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = orderNo });
                List<THAccounts> lstHAccounts2 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { CustomAccNo = orderNo }).Where(x => x.No != orderNo).ToList();
                lstHAccounts.AddRange(lstHAccounts2);
                //不合并 合并明细 消费合计  也不合并前台消费子账
                lstHAccounts = lstHAccounts.Where(x => x.BusinessType != "YW-JS-GZ-GFR").ToList();//不统计前台分账转账日志
                // Room-charge transfer entries (YW-JS-GZ-GFC) are left out here, and so is any
                // entry whose business type starts with YW-JS-DJ.
                lstHAccounts = lstHAccounts.Where(x => x.BusinessType != "YW-JS-GZ-GFC").ToList();//房费统计房费明细                             
                lstHAccounts = lstHAccounts.Where(x => !x.BusinessType.StartsWith("YW-JS-DJ")).ToList();
                // The filtered complete-bill entries go to GetAcc first, and then each related
                // order's entries go through unfiltered, as in the branch above.
                GetAcc(hotelCode, printS, billInfo, dataIDS, ref qitaValue, ref qitazijinmingxi, ref consumeValue, ref shijiaoValue, ref shijiaozijinmingxi, ref lstHAccounts);
                List<THAccounts> lstUpAcc = new List<THAccounts>();
                List<TUOrderRela> lstOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelatedOrderNo = orderNo });
                foreach (TUOrderRela ritem in lstOrderRela)
                {
                    lstUpAcc = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { No = ritem.OrderNo });
                    GetAcc(hotelCode, printS, billInfo, dataIDS, ref qitaValue, ref qitazijinmingxi, ref consumeValue, ref shijiaoValue, ref shijiaozijinmingxi, ref lstUpAcc);
                };


            }
            // Totals are rounded to two places with Math.Round's default banker's rounding, so
            // 12.345 becomes 12.34 and 12.355 becomes 12.36.
            printS.OtherTotal = Math.Round(qitaValue, 2).ToString();
            printS.TotalConsumption = Math.Round(consumeValue, 2).ToString();
            printS.TotalReceipts = Math.Round(shijiaoValue, 2).ToString();
            // The detail strings are copied as GetAcc left them, with no rounding.
            printS.TotalReceiptsDetails = shijiaozijinmingxi;
            printS.OtherTotalDetails = qitazijinmingxi;
            printS.BillInfoList = billInfo;
            printS.DataID = dataIDS;
            // Cashier is the logged-in user, not whoever posted the entries. Telephone and address
            // come from that user's hotel entry whose code equals hotelCode.
            printS.Cashier = User.GetUser().Name;
            printS.BookTel = User.GetUser().HHotels.Where(x => x.HotelCode == hotelCode).FirstOrDefault().Tel;
            printS.Address = User.GetUser().HHotels.Where(x => x.HotelCode == hotelCode).FirstOrDefault().Address;
            return printS;
            #endregion 消费明细



        }
    }
}
