/*
 * Builds the data model for printing a consolidated bill for a room order or a team order.
 * GetTeamSummary first asks the hotel service for a print template chosen by the order's group
 * mark, and returns null when that template cannot print. It then walks the related orders to
 * collect room numbers, prices and the latest invoice time. Next it labels every account line,
 * sums receipts and consumption, and groups the lines by room and label into the consumption list.
 * The hotel address, reservation phone and cashier name come from the logged-in session through
 * User.
 */
namespace Common.CommBusiness
{
    using Model;
    using Model.HotelModels;
    using Model.HotelService;
    using Model.ServiceConnect;
    using Model.UserModels;
    using Model.UserService;
    using THHotel = Model.HotelService.THHotel;
    using THUser = Model.HotelService.THUser;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CommonSummaryBill
    {
        public static TeamSummarizingPrintModelS GetTeamSummary(OrderQueryModel printmode)
        {
            TeamSummarizingPrintModelS result = new TeamSummarizingPrintModelS();
            // An order marked "团队" loads the TEAMZHZD template and every other order loads ZHZD,
            // both for the current user's hotel code.
            if (printmode.GroupMarkName == "团队")
            {
                result = HotelConnect.GetTeamSummarizingDataSource(null, User.GetUser()._hotel_code, "TEAMZHZD");
            }
            else
            {
                result = HotelConnect.GetTeamSummarizingDataSource(null, User.GetUser()._hotel_code, "ZHZD");
            }
            // When the template has CanPrint equal to 0, the method returns null rather than an
            // empty model, so callers must check for null before printing.
            if (result.CanPrint == 0)
            {
                return null;
            }
            else
            {
                string roomNoList = "";
                string room_price = "";
                DateTime? bilTime = null;
                // Only related orders with a non-null RoomNumber add to the room list, the price
                // list and the bill time; the two lists stay parallel, with one price per room in
                // the same order.
                foreach (OrderQueryModel item in printmode.RelaOrdersList)
                {
                    if (item.RoomNumber != null)
                    {
                        roomNoList += " " + item.RoomNumber;
                        room_price += " " + item.UOrder._price;
                        // While bilTime has no value it takes the current invoice time even if
                        // that is null, so the first non-null time is still picked up; after that
                        // only a later time replaces it, so 10:00, 09:00, 11:30 gives 11:30.
                        if (!bilTime.HasValue)
                        {
                            bilTime = item._invoic_time;
                        }
                        else if (item._invoic_time != null)
                        {
                            if (item._invoic_time != null && item._invoic_time > bilTime)
                            {
                                bilTime = item._invoic_time;
                            }
                        }
                    }
                }
                // Each room was appended with a leading space, so trimming turns " 101 102" into
                // "101 102"; the prices are trimmed the same way.
                roomNoList = roomNoList.Trim();
                room_price = room_price.Trim();
                var vipusers = printmode.ThAccountsList.ToList<Accounts>();
                decimal Zxf = 0m;
                decimal Zsk = 0m;
                string businessname = "";
                decimal Xjtk = 0m;
                List<BillInfoS> midBillInfoListS = new List<BillInfoS>();
                List<string> relatedNoList = new List<string>();
                // For each account, receipts (Zsk) add lines whose type contains YW-JS-YJ, with a
                // null amount counted as 0, and consumption (Zxf) adds room, goods and
                // compensation lines. Each line also becomes one detail row and adds its id to
                // relatedNoList.
                vipusers.ForEach(a =>
                 {
                     if (a._business_type.Contains("YW-JS-YJ"))
                     {
                         Zsk += (a._money ?? 0m);
                     }
                     if (a._business_type.Contains("YW-SR-FF"))
                     {
                         businessname = "房费";
                         Zxf += a._money.Value;
                     }
                     // YW-SR-XF-PC also contains YW-SR-XF, so it is excluded here; this keeps
                     // compensation lines from also being added and labelled "商品".
                     if (a._business_type.Contains("YW-SR-XF") && (!a._business_type.Contains("YW-SR-XF-PC")))
                     {
                         businessname = "商品";
                         Zxf += a._money.Value;
                     }
                     if (a._business_type.Contains("YW-SR-XF-PC"))
                     {
                         businessname = "赔偿";
                         Zxf += a._money.Value;
                     }
                     if (a._business_type == "YW-JS-TK-XJ")
                     {
                         Xjtk += a._money.Value;
                     }
                     // Types containing neither YW-SR-FF nor YW-SR-XF take the account's own
                     // BusinessName, so businessname is set for every account before its row is
                     // built.
                     if (!a._business_type.Contains("YW-SR-FF") && !a._business_type.Contains("YW-SR-XF"))
                     {
                         businessname = a.BusinessName;
                     }

                     var midbilQuery = new BillInfoS
                     {
                         RoomNo = a._room_no,
                         BusinessItem = businessname,
                         Count = a._num.ToString(),
                         Payment = a._money,
                         Time = a._consume_time.Value.ToString("yyyy-MM-dd"),
                         Days = a._room_night_no ?? 0
                     };
                     midBillInfoListS.Add(midbilQuery);
                     relatedNoList.Add(a._id.ToString());

                 });
                List<BillInfoS> billInfoListS = new List<BillInfoS>();
                // Detail rows are merged per room and label. For example, two 房费 rows for room 101
                // with payments 200 and 200 and one night each become one row with Count "2",
                // Payment 400 and Days 2, and Time set to null.
                var _list = midBillInfoListS.GroupBy(x => new { x.RoomNo, x.BusinessItem }).Select(h => new
                 {
                     roomno = h.Key.RoomNo,
                     business = h.Key.BusinessItem,
                     count = h.Count(),
                     money = h.Sum(l => l.Payment),
                     days = h.Sum(l => l.Days)
                 }).ToList();
                _list.ForEach(a =>
                {
                    var billInfo = new BillInfoS
                    {
                        RoomNo = a.roomno,
                        BusinessItem = a.business,
                        Count = a.count.ToString(),
                        Payment = a.money,
                        Time = null,
                        Days = a.days
                    };
                    billInfoListS.Add(billInfo);

                });
                // For a team order with an empty room number, rows whose RoomNo is empty are also
                // grouped by label alone and appended without a room number. midBillInfoListS is
                // narrowed here, but the room-and-label rows already added stay in billInfoListS.
                if (printmode.GroupMarkName == "团队" && printmode.RoomNumber == "")
                {
                    midBillInfoListS = midBillInfoListS.Where(h => h.RoomNo == "").ToList();
                    var _list1 = midBillInfoListS.GroupBy(x => new { x.BusinessItem }).Select(h => new
                    {
                        business = h.Key.BusinessItem,
                        count = h.Count(),
                        money = h.Sum(l => l.Payment),
                        days = h.Sum(l => l.Days)
                    }).ToList();
                    _list1.ForEach(a =>
                     {
                         var billInfo = new BillInfoS
                         {
                             BusinessItem = a.business,
                             Count = a.count.ToString(),
                             Payment = a.money,
                             Time = null,
                             Days = a.days
                         };
                         billInfoListS.Add(billInfo);

                     });
                }
                THHotel hotel = User.GetHotel();
                THUser user = User.GetUser();
                result.TeamName = printmode._name;
                result.Customer = printmode.UOrder._name;
                result.ConsumeList = billInfoListS.ToArray();
                result.BillNo = printmode._order_no;
                // When no related order had an invoice time, the bill is stamped with the current
                // time.
                result.BillTime = (bilTime == null) ? DateTime.Now : bilTime.Value;
                result.BookTel = hotel._reserve_tel;
                result.Address = hotel._address;
                result.Cashier = user._name;
                // The totals are written with decimal.ToString, which uses the current culture's
                // number format.
                result.TotalReceipts = Zsk.ToString();
                result.TotalConsumption = Zxf.ToString();
                result.RoomNoList = roomNoList;
                result.Roomprice = room_price;
                return result;
            }
        }
    }
}
