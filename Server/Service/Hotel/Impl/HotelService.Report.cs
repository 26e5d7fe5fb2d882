/*
 * Builds the data objects behind two printed forms: a deposit slip for an account entry and a
 * room-change slip for an order. Each method first creates its print model and passes it through
 * SetConfigPrint and then SetBasePrint, using a form code and, except when the deposit slip is
 * being made, a constant. The deposit slip starts from the account row, finds its order-relation
 * row, and branches between a group-with-no-room layout and a single-order layout. Multi-room
 * orders also get a per-room-type price table. Both methods turn any failure into a new Exception
 * whose message carries a Chinese prefix.
 */
namespace MELREVIO.Server.Service.Hotel.Impl
{
    using BusinessDataAccessFacade;
    using MELREVIO.Server.Common;
    using MELREVIO.Server.Models.Hotel;
    using MELREVIO.Server.Models.User;
    using MELREVIO.Server.NewModel.Hotel.PrintModel;
    using MELREVIO.Server.Service.Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class HotelService
    {
        /// <summary>
        /// 获得押金单数据源
        /// </summary>
        public DepositPrintModelS GetDepositPrintDataSource(string orderno, string hotelcode, bool ismake)
        {
            // Each lookup below that uses First() throws when nothing matches, as does long.Parse
            // on a bad orderno. The catch turns those into one Exception that keeps only the
            // original message, not the original exception.
            try
            {
                DepositPrintModelS printmodel = new DepositPrintModelS();
                // CanPrint starts at 2, and the setup calls may change it; the check after them
                // relies on that.
                printmodel.CanPrint = 2;
                SetConfigPrint(printmodel, "YJD");
                // When ismake is true, SetBasePrint gets null instead of Constants.PRINTYJ as its
                // third argument; the rest of the method runs the same for both values.
                if (ismake)
                {
                    printmodel.CanPrint = 2;
                    SetBasePrint<DepositPrintModelS>(printmodel, hotelcode, null, "YJD");
                }
                else
                {
                    SetBasePrint<DepositPrintModelS>(printmodel, hotelcode, Constants.PRINTYJ, "YJD");
                }
                // If the print setup left CanPrint at 0, the model goes back with only the setup
                // fields filled and no account data is read.
                if (printmodel.CanPrint == 0)
                {
                    return printmodel;
                }
                // The orderno argument is the numeric Id of the account row, not an order number;
                // the account's No is what links it to orders.
                THAccounts accountsBill = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = hotelcode, Id = long.Parse(orderno) }).First();
                var orderRelaList = BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela { OrderNo = accountsBill.No, Hotelcode = hotelcode }, null);
                Hashtable orderInfo =new Hashtable();
                // The account No is first matched as an OrderNo; when no relation row has it, it
                // is matched as a RelaCode, and First() there throws if neither matches.
                if (!orderRelaList.Any())//没找到
                {
                     orderInfo = BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela { RelaCode = accountsBill.No, Hotelcode = hotelcode }, null).First();
                }
                else
                {
                    orderInfo = orderRelaList.First();
                }
              
                #region 打印押金单
                printmodel.Deposit = accountsBill.Money == null ? "" : accountsBill.Money.ToString();
                printmodel.Money = printmodel.Deposit;
                printmodel.DepositType = accountsBill.BusinessDetail;
                // The guest is found by the relation's archives_no, and the first match supplies
                // Address and ClientTel. The member branches below can replace ClientTel.
                IList<TUGuest> guestList = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = orderInfo["archives_no"].ToString() });
                if (guestList.Any())
                {
                    TUGuest guestInfo = guestList.First();
                    printmodel.Address = guestInfo.Address;
                    printmodel.ClientTel = guestInfo.Mobile;
                }
                if (orderInfo["group_mark"] != null && orderInfo["group_mark"].ToString() == "1")//团队一单
                {
                    printmodel.OrderType = "1"; //显示订单
                }
                // This branch needs group_mark "2" together with an empty or missing room_no.
                // Anything else, including group_mark "1", falls to the else branch and reads room
                // data straight from orderInfo.
                if (orderInfo["group_mark"] != null && orderInfo["group_mark"].ToString() == "2" && string.IsNullOrEmpty(Convert.ToString(orderInfo["room_no"])))//团队一间房
                {
                    //打印团队一单的数据
                    string roomlist = null; TUTeam teamItem = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = orderInfo["rela_code"].ToString(), Hotelcode = hotelcode }).First();
                    printmodel.ClientName = teamItem.Name;
                    // The team's MarketType picks which party is printed. Unit and agency names
                    // are looked up with the team's UnitAccNo.
                    if (teamItem.MarketType == "单位")//打印单位信息
                    {
                        printmodel.Company = teamItem.MarketType == "单位" ? BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = teamItem.UnitAccNo }).First().Name : null;
                    }
                    if (teamItem.MarketType == "中介")//打印中介机构信息
                    {
                        printmodel.Mediation = teamItem.MarketType == "中介" ? BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = teamItem.UnitAccNo }).First().MediName : null;
                    }
                    if (teamItem.MarketType == "会员")//打印会员信息
                    {
                        // The member is found with the team's MenberNo as AccNo. CardID joins name
                        // and card number with spaces, for example "Li 8801 ".
                        TUMember memberItem = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = teamItem.MenberNo, HotelCode = hotelcode }).FirstOrDefault();
                        printmodel.CardID = memberItem.Name + " " + memberItem.CardNo + " ";
                        //打印会员卡号
                        printmodel.CardType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = memberItem.MemberType, HotelCode = hotelcode }, null).First().TypeName;
                        printmodel.AvailablePoints = memberItem.RemainPoint.ToString();
                        printmodel.ClientTel = memberItem.Tel;
                    }
                    //获得房号
                    IList<TUOrderRela> olderrelalist = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, RelaCode = orderInfo["rela_code"].ToString() });
                    // Only non-main relation rows add room numbers. Rows with InState "3" read
                    // RoomNo from the current order table, and the others read from the history
                    // order table by check-in number.
                    foreach (TUOrderRela orderrela in olderrelalist)
                    {
                        if (orderrela.MainMark != "1")
                        {
                            if (orderrela.InState == "3")
                            {
                                string roomno = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = orderrela.OrderNo, Hotelcode = hotelcode }).First().RoomNo;
                                // roomlist starts as null and each room adds a leading space, so
                                // rooms 101 and 102 give " 101 102".
                                roomlist += " " + roomno;
                            }
                            else
                            {
                                string roomno = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { CheckInno = orderrela.OrderNo, Hotelcode = hotelcode }).First().Roomno;
                                roomlist += " " + roomno;
                            }
                        }
                    }
                    if (teamItem.MarketType == "散客")//散客一单
                    {
                        // The customer is taken from the non-main relation with the lowest Id. Its
                        // name comes from the current order if one exists, otherwise from the
                        // history order.
                        var firstOrderNo = olderrelalist.Where(x => x.MainMark != "1").OrderBy(p => p.Id).First().OrderNo;
                        var orderlist = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = firstOrderNo, Hotelcode = hotelcode });
                        if (orderlist.Count() > 0)
                        {
                            printmodel.Customer = orderlist.First().Name;
                        }
                        else
                        {
                            printmodel.Customer = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { CheckInno = firstOrderNo, Hotelcode = hotelcode }).First().Name;
                        }
                    }
                    printmodel.Price = "*";
                    printmodel.RoomNo = roomlist;
                    printmodel.OrderNo = accountsBill.No;
                    printmodel.InStandard = "*";
                    printmodel.Cashier = orderInfo["in_creater"] == null ? string.Empty : BusinessFacade.UserBusiness.SearchUser(new THUser { UserId = orderInfo["in_creater"].ToString() }).First().Name.ToString();
                }
                else
                {
                    // Outside the group-with-no-room case, the market type comes from the relation
                    // row itself, and each party lookup uses that row's own code columns.
                    if (orderInfo["market_type"] != null && orderInfo["market_type"].ToString() == "单位")//打印单位信息
                    {
                        printmodel.Company = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = orderInfo["unit_acc_no"].ToString() }).First().Name;
                    }
                    if (orderInfo["market_type"] != null && orderInfo["market_type"].ToString() == "中介")//打印中介机构信息
                    {
                        printmodel.Mediation = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = orderInfo["medi_code"].ToString(), HotelCode = hotelcode }).First().MediName;
                    }
                    if (orderInfo["market_type"] != null && orderInfo["market_type"].ToString() == "散客")//散客一单
                    {
                        printmodel.Customer = orderInfo["name"] == null ? string.Empty : orderInfo["name"].ToString();
                    }
                    if (orderInfo["market_type"] != null && orderInfo["market_type"].ToString() == "会员")//打印会员信息
                    {
                        TUMember memberItem = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = orderInfo["member_acc_no"].ToString() }).FirstOrDefault();
                        printmodel.CardID = memberItem.CardNo;
                        printmodel.CardType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = memberItem.MemberType, HotelCode = hotelcode }, null).First().TypeName;
                        printmodel.AvailablePoints = memberItem.RemainPoint.ToString();
                        printmodel.ClientTel = memberItem.Tel;
                    }
                    printmodel.RoomType = orderInfo["room_type_title"] == null ? string.Empty : orderInfo["room_type_title"].ToString();
                    printmodel.RoomNo = orderInfo["room_no"] == null ? string.Empty : orderInfo["room_no"].ToString();
                    printmodel.OrderNo = orderInfo["order_no"].ToString();
                    printmodel.Price = orderInfo["price"] == null ? string.Empty : orderInfo["price"].ToString();
                }

                // ClientName is set from the relation row's name for both branches; ToString()
                // here requires that column to be present.
                printmodel.ClientName = orderInfo["name"].ToString();
                // This reads the first guest's certificate number, and leaves IdNo null when
                // guestList is empty.
                printmodel.IdNo = guestList.Any() ? guestList.First().CertNo : null;
                printmodel.RoomType = orderInfo["room_type_title"] == null ? string.Empty : orderInfo["room_type_title"].ToString();
                printmodel.InStandard = orderInfo["standard_name"] == null ? string.Empty : orderInfo["standard_name"].ToString();
                // The cashier is the display name of the user who created the account entry, or
                // empty when the entry has no creator.
                printmodel.Cashier = accountsBill.Creater == null ? string.Empty : BusinessFacade.UserBusiness.SearchUser(new THUser { UserId = accountsBill.Creater }).First().Name.ToString();
                string roomList = string.Empty;
                // Every relation row that shares this rela_code is fetched. More than one row
                // means the order covers several rooms, and only then are the combined room fields
                // filled.
                var orderRelaAllList = BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela
                                                      {
                                                          RelaCode = orderInfo["rela_code"].ToString(),
                                                          Hotelcode = hotelcode
                                                      }, null);
                if (orderRelaAllList.Count() > 1)
                {
                    // Each room number is followed by a comma, so rooms 101 and 102 give
                    // "101,102,". With a single row, RoomTogether stays empty.
                    orderRelaAllList.ToList().ForEach(row => roomList += row["room_no"] + ",");
                }
                List<BillInfoS> roomInfoList = new List<BillInfoS>();
                if (orderRelaAllList.Count() > 1)
                {
                    IList<Hashtable> ordersList = BusinessFacade.UOrderRelaBusiness.QueryUOrderRela(new TUOrderRela
                    {
                        RelaCode = orderRelaAllList.First()["rela_code"].ToString(),
                        Hotelcode = hotelcode
                    }, null);//第一个一定是主单
                    // Rooms are grouped by room_type_title. The group with a null key is dropped,
                    // so rooms without a type name never appear in the table.
                    var roomTypeList = ordersList.GroupBy(x => x["room_type_title"]).Select(y => new { RoomTypeName = y.Key }).ToList().Where(m => m.RoomTypeName != null).ToList();
                    foreach (var roomTypeItem in roomTypeList)
                    {
                        BillInfoS item = new BillInfoS();
                        string roomListStr = null;
                        // The rows of this room type are selected from ordersList, and their room
                        // numbers are joined with trailing commas.
                        List<Hashtable> rooms = ordersList.Where(x => x["room_type_title"] != null).ToList().Where(x => x["room_type_title"].ToString() == roomTypeItem.RoomTypeName.ToString()).ToList();
                        rooms.ForEach(row => roomListStr += row["room_no"] + ",");
                        item.RoomType = roomTypeItem.RoomTypeName.ToString();
                        item.RoomNo = roomListStr;
                        // The price of the first room of the type stands for every room of that
                        // type.
                        item.Money = rooms.Select(cc => cc["price"]).First().ToString();
                        item.Count = rooms.Count.ToString();
                        // Line total is count times unit price. For example, 3 rooms at 288 give
                        // "864".
                        item.TotalPrice = (Convert.ToInt32(item.Count) * Convert.ToSingle(item.Money)).ToString();
                        roomInfoList.Add(item);
                    }
                    printmodel.RoomInfoList = roomInfoList;
                    // TotalMoney sums the line totals as floats. Balance is the deposit minus that
                    // total, so a 1000 deposit against 864 gives "136".
                    printmodel.TotalMoney = roomInfoList.Select(cc => Convert.ToSingle(cc.TotalPrice)).Sum().ToString();
                    printmodel.Balance = (Convert.ToSingle(printmodel.Deposit) - Convert.ToSingle(printmodel.TotalMoney)).ToString();
                }
                printmodel.RoomTogether = roomList;
                // The day of month is written without zero padding, while the month and the
                // minutes are padded.
                printmodel.Arrival = DateTime.Parse(orderInfo["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                printmodel.Departure = DateTime.Parse(orderInfo["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                // When the hotel's P_DISPLAYID setting has FirstValue "1", the certificate number
                // and address are cleared from the slip. First() throws if the setting row does
                // not exist.
                var displayIdConstant = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { Code = "P_DISPLAYID", HotelCode = hotelcode }).First();
                if (displayIdConstant.FirstValue == "1")
                {
                    printmodel.IdNo = null;
                    printmodel.Address = null;
                }
                // Likewise, P_DISPLAYFJ set to "1" clears the price, including the "*" placed by
                // the group branch.
                var displayFjConstant = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { Code = "P_DISPLAYFJ", HotelCode = hotelcode }).First();
                if (displayFjConstant.FirstValue == "1")
                {
                    printmodel.Price = null;
                }

                printmodel.Remark = accountsBill.Remark;
                // The guest notice text for this hotel is attached after all order data is set.
                printmodel.ServiceGuides = GetGuestKnow(hotelcode);
                #endregion
                return printmodel;
            }
            catch (Exception ex)
            {
                throw new Exception("获得押金单数据源出错:" + ex.Message);
            }
        }



       /// <summary>
        /// 获取换房单所需的数据
        /// </summary>
        public RoomChangePrintModelS GetRoomChangePrintDataSource(string oldroomno, string oldroomtype, string oldroomprice, string reson, string orderno, string hotelcode)
        {
            try
            {
                RoomChangePrintModelS printmodel = new RoomChangePrintModelS();
                printmodel.CanPrint = 2;
                SetConfigPrint(printmodel, "HFD");
                // Unlike the deposit slip, this always passes Constants.PRINTHF, and CanPrint is
                // not checked afterwards, so the order data is filled in regardless.
                SetBasePrint<RoomChangePrintModelS>(printmodel, hotelcode, Constants.PRINTHF, "HFD");
                // The hotel must be in the current user's HHotels list; otherwise First() throws
                // and the catch wraps the error.
                var hotelInfo = MELREVIO.Server.Service.Common.User.GetUser().HHotels.Where(p => p.HotelCode == hotelcode).First();
                // The order is read by number after the room change, so its room fields give the
                // new room. The old room's number, type and price come in as parameters from the
                // caller.
                Hashtable book = BusinessFacade.UOrderBusiness.QueryUOrder(new TUOrder { OrderNo = orderno, Hotelcode = hotelcode }, null)
                    .FirstOrDefault();
                // The guest is looked up through the order's archives_no, and the first match
                // supplies name and address.
                TUGuest guestInfo =
                    BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = book["archives_no"].ToString() })
                    .FirstOrDefault();
                printmodel.Name = guestInfo.Name; //客人姓名
                printmodel.Address = guestInfo.Address;//客人地址
                printmodel.FrontTel = hotelInfo.Tel; //前台电话
                printmodel.HotelAddress = hotelInfo.Address;
                printmodel.OriginalRoomNo = oldroomno;
                printmodel.OriginalRoomType = oldroomtype;
                printmodel.OriginalPrice = oldroomprice;
                printmodel.CurrentRoomNo = book["room_no"] == null ? string.Empty : book["room_no"].ToString();
                printmodel.CurrentRoomType = book["room_type_title"] == null ? string.Empty : book["room_type_title"].ToString();
                printmodel.CurrentPrice = book["price"] == null ? string.Empty : book["price"].ToString();
                // The operation time is the server's current time, formatted with the current
                // culture's default pattern.
                printmodel.OperationDate = DateTime.Now.ToString();
                // Operator is the raw in_creater value from the order, not a looked-up user name
                // as on the deposit slip.
                printmodel.Operator = book["in_creater"] == null ? string.Empty : book["in_creater"].ToString();
                printmodel.Reason = reson;
                return printmodel;
            }
            catch (Exception ex)
            {
                // The original exception is replaced by one carrying only its message after a
                // Chinese prefix.
                throw new Exception("获取换房单数据来源出错:" + ex.Message);
            }
        }
    }
}
