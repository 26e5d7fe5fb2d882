/*
 * Builds the print data for a check-in slip that covers several linked rooms. It first applies
 * print settings and may return early. It then loads the orders and room relations sharing one
 * relation code in one hotel, and groups the rooms by room type into priced lines with a grand
 * total. Last, it fills in guest, cashier, remark, stay dates and guest notices. CanPrint is set
 * to 2 before the setup calls, so the early return at 0 only happens if one of those calls lowers
 * it. Any exception is rethrown as a plain Exception that keeps only the inner message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Xml.Serialization;
using MELREVIO.Server.Business.Municipal.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Communication;
using MELREVIO.Server.Core.Communication.Impl;
using MELREVIO.Server.Core.Data;
using MELREVIO.Server.Core.IO;
using MELREVIO.Server.Core.MessagePush;
using MELREVIO.Server.Core.Service;
using MELREVIO.Server.CustomException;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.Utils;
using MELREVIO.Service.Hotel.Impl;
using Quartz;
using Quartz.Impl;
using System.Data;
using HotelQuadeNia;
using Dt.Base;
namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 功能描述: 酒店管理类接口实现
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// 获取联房入住单数据来源
        /// </summary>
        /// <param name="id">关联账单ID</param>
        /// <returns></returns>
        public CheckInPrintModelS GetCheckinTogetherRoomPrintDataSource(string id, string hotelcode, bool ismake)
        {
            try
            {
                var firstData = new CheckInPrintModelS();
                // Defaults to 2, a value that lets printing go on past the check below.
                firstData.CanPrint = 2;
                SetConfigPrint(firstData, "LFRZD");
                // When ismake is true, SetBasePrint gets null instead of Constants.PRINTRZ. Both
                // branches use the same "RZD" code.
                if (ismake)
                {
                    firstData.CanPrint = 2;
                    SetBasePrint(firstData, hotelcode, null, "RZD");
                }
                else
                {
                    SetBasePrint(firstData, hotelcode, Constants.PRINTRZ, "RZD");
                } 
                if (firstData.CanPrint == 0)
                {
                    //0--> 直接返回 其他值继续打印
                    return firstData; 
                }
                
                var Uorders = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.QueryUOrder(new TUOrder(){RelaCode = id,Hotelcode = hotelcode}, null);

                // Sorting by id descending makes result[0] the highest-id order and result.Last()
                // the lowest. The order number and standard come from the first, and guest,
                // charges, cashier, remark and dates come from the last. With no matching orders,
                // result[0] throws, and the catch wraps that exception.
                var result = Uorders.OrderByDescending(p => p["id"]).ToList();
                if (result != null)
                {
                    firstData.OrderNo = result[0]["rela_code"] == null ? string.Empty : result[0]["rela_code"].ToString();
 
                    // The guest is found by the archive number of the lowest-id order. First()
                    // requires at least one match.
                    var guest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = result.Last()["archives_no"].ToString() }).First();
                    
                    firstData.ClientName = guest.Name;
                    firstData.IdNo = guest.CertNo;
                    firstData.InStandard = result[0]["standard_name"].ToString();
                    GetChecinConsume(firstData, result.Last());
                    var consumeDetail = new List<BillInfoS>();
                    if (result.Count > 0)
                    {
                        var uorderRelas = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(new TUOrderRela() { RelaCode = id, Hotelcode=hotelcode }, null);

                        // Each distinct room_type_title becomes one line on the slip.
                        var roomType = uorderRelas.GroupBy(x => x["room_type_title"]).Select(y => new { RoomTypeName = y.Key }).ToList();
                        foreach (var roomTypeItem in roomType)
                        {
                            var detailItem = new BillInfoS();
                            // Selects the relation rows whose title matches this line's type,
                            // skipping rows with no title.
                            var roomList = uorderRelas
                               .Where(x => x["room_type_title"] != null).ToList()
                               .Where(y => y["room_type_title"].ToString() == roomTypeItem.RoomTypeName.ToString()).ToList();
                            string roomListStr = null;
                            // Joins room codes with commas and no leading separator, so rooms 101
                            // and 102 give "101,102".
                            roomList.ForEach(x => { roomListStr += string.IsNullOrEmpty(roomListStr) ? x["room_code"].ToString() : "," + x["room_code"].ToString(); });
                            detailItem.RoomType = roomTypeItem.RoomTypeName.ToString();
                            detailItem.RoomNo = roomListStr;
                            // The unit price is taken from the first room of the type only. Other
                            // rooms of that type may carry another price, but it is not used.
                            detailItem.Money = roomList.Select(cc => cc["price"]).First().ToString();
                            detailItem.Count = roomList.Count.ToString();
                            // Line total is count times unit price, for example Count "2" and
                            // Money "188" give "376".
                            detailItem.TotalPrice = (Convert.ToInt32(detailItem.Count) * Convert.ToSingle(detailItem.Money)).ToString();
                            consumeDetail.Add(detailItem);
                        }
                    } 
                    
                    firstData.RoomInfoList = consumeDetail;
                    // Grand total sums the line totals as floats, so lines of 376 and 200 give
                    // "576".
                    firstData.TotalMoney = consumeDetail.Select(cc => Convert.ToSingle(cc.TotalPrice)).Sum().ToString();
                    // Resolves the creating user's id to a display name, or an empty string when
                    // in_creater is null.
                    firstData.Cashier = result.Last()["in_creater"] == null ? string.Empty : BusinessDataAccessFacade.BusinessFacade.UserBusiness.SearchUser(new THUser() { UserId = result.Last()["in_creater"].ToString() }).First().Name.ToString();
                    firstData.Remark = result.Last()["remark"] == null ? string.Empty : result.Last()["remark"].ToString();
                    // The "d" format leaves the day unpadded, so the fifth day prints as "-5"
                    // rather than "-05". The same format applies to Departure.
                    firstData.Arrival = DateTime.Parse(result.Last()["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                    firstData.Departure = DateTime.Parse(result.Last()["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                    firstData.ServiceGuides = GetGuestKnow(hotelcode);
                }
                return firstData;
            }
            catch (Exception ex)
            {
                // Only the message text survives here, with a fixed prefix. The original exception
                // type and stack trace are not passed on.
                throw new Exception("获取联房入住单数据来源出错:"+ex.Message);
            }
        }
       
     }
}
