/*
 * Builds data models for printed hotel documents: the line items and totals of a detailed bill, a
 * team summary, and check-in slips for single guests and for teams. GetAcc walks a guest's account
 * entries in creation order. For each entry it appends one bill line and one id to the caller's
 * lists, and it accumulates consumption, other-payer and receipt totals through ref parameters
 * before it sets the balance. Both check-in builders apply print settings first and return an
 * empty model when CanPrint is 0. They then read the order row, falling back to the order relation
 * table, and fill guest, market-type, member, room and time fields. GetChecinConsume holds the
 * market-type logic used by the team slip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess.Hotel.Impl;
using MELREVIO.Server.Models.Backup;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Service.Callback.Impl;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Hotel;

using log4net;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.CashiersDesk;
using System.Web.Script.Serialization;
using MELREVIO.Server.Models.Permission;
using MELREVIO.Server.Models.BaiduLoginSSO;


using AlipayX;
using AlipayF2FRequest = AlipayX.Model.AlipayTradePayRequest;
using AlipayF2FResult = AlipayX.Model.Z_AlipayTradePayResult;
using AlipayF2FPayResult = AlipayX.Model.Z_AlipayTradePayResult;
using AlipayF2FRefundResult = AlipayX.Model.Z_AlipayTradeRefundResult;
using AlipayF2FQueryResult = AlipayX.Model.Z_AlipayTradeQueryResult;
using MELREVIO.Server.NewCommon.Http;
using MELREVIO.Server.Models.Pay;
using Wecard;
using MELREVIO.Server.Model.Recharge;
using F2FPAYWebAPI;
using System.Web.Script.Serialization;
using CrmService.Services.Utilities.Network.Http;
using AopSdk;
using System.Data;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Package;
using MELREVIO.Server.NewModel.AtReceptionRoom;
using Quartz;
using Quartz.Impl;
using System.Xml.Serialization;
using System.Web;
using MELREVIO.Server.NewModel.FileModel;
using System.Security.Cryptography;
using PMSForDorreRio;
using MELREVIO.Server.Jobs.Station;
using MELREVIO.Server.Jobs.NFCcard.Rules.Observer.Impl;
using MELREVIO.Server.NewModel.Finance;
using System.ServiceModel.Activation;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Cis;
using MELREVIO.Server.NewCommon.ActiveMQ;
using Apache.NMS.Util;
using Apache.NMS;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,
      IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService,
      IHBusinessRemarkService, INaviGationService, IPoliceService,
      ISaveOutService, IHUnitAccountService,IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService,
      IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService,
      ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime,
      ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService,
      IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService,
      IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService

    {

        /// <summary>
        /// Fills billInfoLists and dataId and the totals for a detail bill. The list and total
        /// parameters are appended or added to, not reset, so the caller's starting values carry
        /// through. The two detail strings are replaced outright, and the caller's accountsList is
        /// replaced by the filtered, sorted list.
        /// </summary>
        private void GetAcc(string hotelCode, DetailBillPrintModelS printmodel, List<BillInfoS> billInfoLists, List<string> dataId, ref decimal othertotal, ref string othertotaldetails, ref decimal totalConsumption, ref decimal totalReceipts, ref string totalReceiptsDetails, ref List<THAccounts> accountsList)
        {
            // These are local buffers for the grouped detail text; they are copied to the two ref
            // detail strings only at the end.
            string otherdetails = string.Empty;
            string totaldedtails = string.Empty;

            // IsPrintChongTiao runs before sorting, and its result replaces the list that
            // everything below reads.
            accountsList = IsPrintChongTiao(accountsList);
            // The sort by CreateTime sets the order of billInfoLists and dataId, so both lists
            // stay index-aligned with each other.
            accountsList = accountsList.OrderBy(x => x.CreateTime).ToList();
            foreach (var item in accountsList)
            {
                // FirstOrDefault().Name throws if the creator id matches no user; only the system
                // operator (DefaultId) skips the lookup.
                var userName = item.Creater == MELREVIO.Server.Common.Constants.DefaultId ? "System" : BusinessDataAccessFacade.BusinessFacade.HUserBusiness
                    .SearchHUser(new THUser() { UserId = item.Creater }).FirstOrDefault().Name;//操作人
                BillInfoS info = new BillInfoS()
                {
                    BusinessDetails = item.BusinessDetail,
                    Count = item.Num.ToString(),
                    Money = item.Money.ToString(),
                    RoomNo = item.RoomNo,
                    Time = item.ConsumeTime.Value.ToString("yyyy-MM-dd HH:mm:ss"),
                    Operator = userName


                };
                // The settlement name is looked up by business type code within this hotel. When
                // nothing matches, BusinessItem is left unset on the line.
                THSettlement set = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement() { Code = item.BusinessType, HotelCode = hotelCode })
                    .FirstOrDefault();
                if (set != null)
                {
                    info.BusinessItem = set.Name;
                }
                billInfoLists.Add(info);
                // Ids are stored as strings in the same order as the bill lines added just above.
                dataId.Add(item.Id.ToString());
                //获取消费项目和消费项目金额
                if (item.BusinessType == "YW-JS-GZ-GFR" ||
                    item.BusinessType == "YW-JS-GZ-GRC" ||
                    item.BusinessType == "YW-JS-GZ-THIRD")
                {
                    othertotal += item.Money.Value;
                }
                // Any type containing YW-SR counts as consumption. Money.Value requires Money to
                // be non-null.
                if (item.BusinessType.Contains("YW-SR"))//其他消费类
                {
                    totalConsumption += item.Money.Value;
                }
                // Settlement types count as receipts unless they are one of the listed deposit or
                // other-payer codes.
                if (item.BusinessType.Contains("YW-JS")
                && !"YW-JS-YJ-HYDB".Equals(item.BusinessType)
                && !"YW-JS-YJ-YSQ".Equals(item.BusinessType)
                && !"YW-JS-GZ-THIRD".Equals(item.BusinessType)
                && !"YW-JS-GZ-GFC".Equals(item.BusinessType)
                && !"YW-JS-GZ-GFC".Equals(item.BusinessType)
                && !"YW-JS-GZ-GRC".Equals(item.BusinessType)
                )//结算类
            {
                    totalReceipts += item.Money.Value;

                }
                if (item.BusinessType.Contains("YW-JS-TK"))//退款统计数据 需要乘2，因为正常付现结算会加一次 需要减两次实际退款数
                {
                    // A refund code also contains YW-JS and passes the filter above. A refund of
                    // 50 therefore adds 50 and then subtracts 100, a net change of -50 to
                    // totalReceipts.
                    totalReceipts -= item.Money.Value * 2;
                }


            }
            // Balance is consumption plus other-payer amounts minus receipts, taken from the
            // running ref totals. For example, consumption 300, other 0 and receipts 200 give
            // "100".
            printmodel.Balance = (totalConsumption + othertotal - totalReceipts).ToString();
            //获取现状详情
            var lis = accountsList.GroupBy(x => new { BusinessType = x.BusinessType, BusinessDetail = x.BusinessDetail }).Select(h => new { businessDetail = h.Key.BusinessDetail, business = h.Key.BusinessType, count = h.Count(), money = h.Sum(l => l.Money) }).ToList();

            lis.ForEach(a =>
            {

                //TotalReceipts结算类
                if (a.business.Contains("YW-JS"))
                {
                    // This uses the same exclusion list as the per-entry receipts test above. Each
                    // kept group appends "detail:sum," to the receipt details. For example, detail
                    // X with a sum of 200 gives "X:200,".
                    if (!"YW-JS-YJ-HYDB".Equals(a.business) &&
                        !"YW-JS-YJ-YSQ".Equals(a.business) &&
                        !"YW-JS-GZ-THIRD".Equals(a.business) &&
                        !"YW-JS-GZ-GFC".Equals(a.business) &&
                        !"YW-JS-GZ-GFC".Equals(a.business) &&
                        !"YW-JS-GZ-GRC".Equals(a.business)
                        )
                    {
                        totaldedtails += a.businessDetail + ":" + a.money.Value + ",";

                    }
                    // A refund group already meets the condition above, so it appears once in
                    // totaldedtails.
                    else if (a.business.Contains("YW-JS-TK"))
                    {
                        totaldedtails += a.businessDetail + ":" + a.money.Value + ",";

                    }
                }
                // Other-payer groups append to their own detail string in the same "detail:sum,"
                // form, with a trailing comma.
                if (a.business == "YW-JS-GZ-GFR" ||
                      a.business == "YW-JS-GZ-GRC" ||
                      a.business == "YW-JS-GZ-THIRD")
                {
                    otherdetails += a.businessDetail + ":" + a.money.Value + ",";

                }
                return;
            });
            // The ref outputs are assigned only here, after all groups have been processed.
            othertotaldetails = otherdetails;
            totalReceiptsDetails = totaldedtails;
        }

        /// <summary>
        /// 获取团队汇总数据
        /// </summary>
        /// <param name="id">orderNo</param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        TeamSummarizingPrintModelS IPrintDataService.GetTeamSummarizingDataSource(string id, string hotelCode, string type)
        {
            // CanPrint starts at 1 before the settings calls, and it is checked after them.
            TeamSummarizingPrintModelS printModel = new TeamSummarizingPrintModelS();

            printModel.CanPrint = 1;
            // The run-time setting is keyed by the caller's type, while the global setting always
            // uses "MXZD".
            SetConfigPrint(printModel, type);//run打印配置
            SetBasePrint(printModel, hotelCode, null, "MXZD");//全局打印配置
            // Every path below returns the same model, which carries only the print settings
            // applied above.
            if (printModel.CanPrint == 0)
            {
                return printModel;
            }

            if (id == null)
            {
                return printModel;
            }
            return printModel;
        }
        /// <summary>
        /// 获取入住单
        /// </summary>
        /// <returns></returns>
        public CheckInPrintModelS GetCheckinPrintDataSource(string id, string hotelcode, bool ismake)
        {
            // Here CanPrint is set to 2 after SetConfigPrint, so any CanPrint value that call left
            // is replaced before SetBasePrint runs.
            CheckInPrintModelS printModel = new CheckInPrintModelS();
            SetConfigPrint(printModel, "RZD");
            printModel.CanPrint = 2;
            // ismake selects the third SetBasePrint argument: null when true, Constants.PRINTRZ
            // otherwise.
            if (ismake == true)
            {
                printModel.CanPrint = 2;
                SetBasePrint(printModel, hotelcode, null, "RZD");
            }
            else
            {
                SetBasePrint(printModel, hotelcode, Constants.PRINTRZ, "RZD");
            }

            // A CanPrint of 0 after the settings calls returns the model without order data.
            if (printModel.CanPrint == 0)
            {
                return printModel;
            }


            // The order is looked up by order number within the hotel, and the first row returned
            // is used.
            TUOrder order = new TUOrder() { OrderNo = id, Hotelcode = hotelcode };
            IList<Hashtable> htorder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(order);
            Hashtable checkInList = htorder.FirstOrDefault();
            printModel.OrderNo = id;
            if (checkInList == null)
            {
                // When no order row exists, the relation table is searched by the same id as
                // RelaCode. Only rows whose main_mark is null are kept, and the lowest id is
                // taken.
                var htorderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela() { RelaCode = id, Hotelcode = hotelcode });
                checkInList = htorderRela.Where(p => p["main_mark"] == null).OrderBy(p=>p["id"]).FirstOrDefault();//团队入住为中间表有合住人字段为空
            }

            // The guest record comes from the row's archives_no and needs at least one match,
            // because First throws on an empty result.
            TUGuest g = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = checkInList["archives_no"].ToString() }).First();
            printModel.Address = g.Address;
            printModel.Birth = g.Birthday == null ? null : (g.Birthday).Value.ToString("yyyy-MM-dd");
            if (!string.IsNullOrWhiteSpace(g.CertType))
            {
                // The certificate type name comes from the ZJ constants, matched on SecondValue.
                // It is only looked up when CertType is not blank and then needs a matching row.
                List<THSysConstant> list = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant() { Type = "ZJ", SecondValue = g.CertType, HotelCode = hotelcode });
                printModel.CertType = list.First().Name; //证件类型
            }
            // Sex 1 prints 男. Any other value, including null, prints 女.
            printModel.Sex = g.Sex == 1 ? "男" : "女";
            printModel.Day = checkInList["days"].ToString();
            if (checkInList != null)
            {
                // Only one of Company, Mediation and Customer gets a value, chosen by market_type:
                // 单位 for a company, 中介 for an agency, 散客 for a walk-in. The company name comes
                // from unit_name when the row has that key, and from uname otherwise.
                printModel.Company = checkInList["market_type"].ToString() == "单位" ? (checkInList.Contains("unit_name") ? checkInList["unit_name"].ToString() : checkInList["uname"].ToString()) : null;
                printModel.Mediation = checkInList["market_type"].ToString() == "中介" ? checkInList["medi_name"].ToString() : null;
                printModel.Customer = checkInList["market_type"].ToString() == "散客" ? checkInList["name"].ToString() : null;
                // For 会员 (member) rows, the member's card, type name, remaining points and phone
                // are read by member_acc_no. The type name needs a matching member type.
                if (checkInList["market_type"] != null && checkInList["market_type"].ToString() == "会员")
                {
                    TUMember memberModel = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness
                      .SearchUMember(new TUMember() { AccNo = checkInList["member_acc_no"].ToString() }).FirstOrDefault();
                    printModel.CardID = memberModel.CardNo;
                    printModel.CardType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness
                      .SearchUMemberType(new TUMemberType() { TypeCode = memberModel.MemberType }).First().TypeName;
                    printModel.AvailablePoints = memberModel.RemainPoint.ToString();
                    printModel.ClientTel = memberModel.Tel;
                }
                printModel.ClientName = g.Name;
                printModel.IdNo = g.CertNo;
                printModel.InStandard = checkInList["standard_name"].ToString();
                printModel.Price = checkInList["price"].ToString();
                printModel.RoomNo = checkInList["room_no"].ToString();
                printModel.RoomType = checkInList["room_type_title"].ToString();
                // The cashier is blank when in_creater is null. Otherwise the first matching
                // user's name is used, and that user must exist.
                printModel.Cashier = checkInList["in_creater"] == null ? string.Empty : BusinessDataAccessFacade.BusinessFacade.UserBusiness.SearchUser(new THUser() { UserId = checkInList["in_creater"].ToString() }).First().Name.ToString();
                // This is assigned after the member branch, so the guest's mobile replaces any
                // member phone set above.
                printModel.ClientTel = g.Mobile;
                // The format pads the month but not the day, so month 3 prints as "03" and day 5
                // as "5".
                printModel.Arrival = DateTime.Parse(checkInList["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                printModel.Departure = DateTime.Parse(checkInList["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                printModel.Remark = checkInList["remark"] == null ? string.Empty : checkInList["remark"].ToString();
                printModel.ServiceGuides = GetGuestKnow(hotelcode);
            }
            return printModel;
        }
        /// <summary>
        /// 获取团队入住单
        /// </summary>
        /// <returns></returns>
        public CheckInPrintModelS GetCheckinTeamPrintDataSource(string id , string hotelcode,bool ismake)
        {
            try
            {
                // In the team version, CanPrint is set to 2 before SetConfigPrint, unlike the
                // single check-in above.
                CheckInPrintModelS printModel = new CheckInPrintModelS();
                printModel.CanPrint =2;
                SetConfigPrint(printModel, "TEAMRZD");
                if (ismake == true)
                {
                    printModel.CanPrint = 2;
                    // The team slip reuses the "RZD" global setting, and ismake picks null or
                    // Constants.PRINTRZ as in the single slip.
                    SetBasePrint(printModel, hotelcode, null, "RZD");
                }
                else
                {
                    SetBasePrint(printModel, hotelcode, Constants.PRINTRZ, "RZD");
                }

                if (printModel.CanPrint == 0)
                {
                    return printModel;
                }

                // Team orders are matched by RelaCode. Rows are sorted by id so the lowest-id row
                // represents the team.
                TUOrder order = new TUOrder() { RelaCode = id, Hotelcode = hotelcode };
                IList<Hashtable> htorder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(order);
                Hashtable checkInList = htorder.OrderBy(p=>p["id"]).FirstOrDefault();

                if (checkInList == null)
                {
                    var htorderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela() { RelaCode = id, Hotelcode = hotelcode });
                    // This fallback takes the lowest-id relation row without the main_mark filter
                    // used for single check-ins.
                    checkInList = htorderRela.OrderBy(p => p["id"]).FirstOrDefault();//团队入住为中间表有合住人字段为空
                }
                if (checkInList != null)
                {
                    printModel.TeamName = checkInList["groupname"] == null ? string.Empty : checkInList["groupname"].ToString();
                    // The team record is found by RelaCode, and its MaleCode selects the public
                    // payer's name. Both lookups need a match.
                    TUTeam tumale = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { Hotelcode = hotelcode, RelaCode=id }).First();
                    printModel.PublicPay = BusinessDataAccessFacade.BusinessFacade.UMaleModelBusiness.SearchUMaleModel(new TUMaleModel() { Hotelcode = hotelcode, Code = tumale.MaleCode }).First().Name; //公付人;
                    printModel.OrderNo = checkInList["rela_code"] == null ? string.Empty : checkInList["rela_code"].ToString();
                    // This fills the market-type and member fields from the representative row.
                    GetChecinConsume(printModel, checkInList);
                    // This relation query is separate from the fallback above, and it supplies
                    // every room of the team for the room summary.
                    var htorderRela = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(new TUOrderRela() { RelaCode = id, Hotelcode = hotelcode });
                    TUGuest g = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = checkInList["archives_no"].ToString() }).First();
                    printModel.ClientTel = g.Mobile;//客户电话
                   
                    List<BillInfoS> lis = new List<BillInfoS>();
                    if (htorderRela.Count > 0)
                    {
                        // Rows are grouped by room type, and groups whose key is null are dropped,
                        // so rooms without a type are not listed.
                        var typeList = htorderRela.GroupBy(x => { return x["room_type_title"]; })
                      .Select(y => new { RoomTypeName = y.Key}).ToList().Where(p => p.RoomTypeName != null);

                        foreach (var roomTypeItem in typeList)//按房型遍历
                        {
                            string roomListStr = null;
                            BillInfoS printmodel = new BillInfoS();

                            // object.Equals compares the boxed Hashtable values by value, so rows
                            // match their group key.
                            var roomlist = htorderRela.Where(x => object.Equals(x["room_type_title"], roomTypeItem.RoomTypeName)).ToList();

                            roomlist.ForEach(l =>
                            {
                                // Room numbers are joined with a trailing 、. For example, rooms
                                // 101 and 102 give "101、102、" with Count "2".
                                roomListStr += l["room_no"].ToString() + "、";
                            });
                            printmodel.RoomType = roomTypeItem.RoomTypeName.ToString();
                            printmodel.RoomNo = roomListStr;
                            printmodel.Count = roomlist.Count.ToString();
                            lis.Add(printmodel);
                            
                        }
                    }
                    // This is an empty list when the relation query returned no rows.
                    printModel.RoomInfoList = lis;
                    printModel.Cashier = checkInList["in_creater"] == null ? string.Empty : BusinessDataAccessFacade.BusinessFacade.UserBusiness.SearchUser(new THUser() { UserId = checkInList["in_creater"].ToString() }).First().Name.ToString();
                    printModel.Remark = checkInList["remark"] == null ? string.Empty : checkInList["remark"].ToString();
                    printModel.Arrival = DateTime.Parse(checkInList["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                    printModel.Departure = DateTime.Parse(checkInList["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                    printModel.ServiceGuides = GetGuestKnow(hotelcode);
                }
                return printModel;
            }
            catch(Exception ex)
            {
                // Any failure is rethrown as a new Exception carrying only the original message
                // text, prefixed with the team slip context; the original exception is not
                // attached.
                throw new Exception("获取团队入住单来源出错:" + ex.Message);
            }
        }
        /// <summary>
        /// 设置单位、中介、散客及会员信息
        /// </summary>
        /// <param name="printModel"></param>
        /// <param name="CheckInList"></param>
        private void GetChecinConsume(CheckInPrintModelS printModel, Hashtable CheckInList)
        {
            // This is the same market-type selection as in the single check-in slip. Reading
            // market_type here needs the key to be non-null, because ToString is called on it
            // before the null check below.
            printModel.Company = CheckInList["market_type"].ToString() == "单位" ? (CheckInList.Contains("unit_name") ? CheckInList["unit_name"].ToString() : CheckInList["uname"].ToString()) : null;
            printModel.Mediation = CheckInList["market_type"].ToString() == "中介" ? CheckInList["medi_name"].ToString() : null;
            printModel.Customer = CheckInList["market_type"].ToString() == "散客" ? CheckInList["name"].ToString() : null;
            // Member rows set card number, card type name, remaining points and phone. For team
            // slips, ClientTel is later replaced by the guest's mobile because of the call order
            // in GetCheckinTeamPrintDataSource.
            if (CheckInList["market_type"] != null && CheckInList["market_type"].ToString() == "会员")
            {
                TUMember memberModel = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness
                  .SearchUMember(new TUMember() { AccNo = CheckInList["member_acc_no"].ToString() }).FirstOrDefault();
                printModel.CardID = memberModel.CardNo;
                printModel.CardType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness
                  .SearchUMemberType(new TUMemberType() { TypeCode = memberModel.MemberType }).First().TypeName;
                printModel.AvailablePoints = memberModel.RemainPoint.ToString();
                printModel.ClientTel = memberModel.Tel;
            }
        }
    }
}
