/*
 * Builds the print data for two reservation documents: the reservation form and the deposit or
 * guarantee slip. Each method creates a print model with CanPrint defaulting to 2 and passes it
 * through SetConfigPrint and SetBasePrint. When CanPrint then ends up 0, the method returns early
 * with only those settings. Otherwise it loads the reservation by order number through
 * BusinessFacade and fills guest, date and room fields from lookups keyed by the reservation and
 * the hotel code. A missing reservation leaves those fields unset rather than failing, and both
 * methods attach the hotel's guest notices from GetGuestKnow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Service.Hotel.Impl.BusinessDataProvider;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Contract.Service.Common;
using MELREVIO.Server.Business.Business.Hotel;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.SysAllocation;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using System.Runtime.ExceptionServices;
using MELREVIO.Server.Core.Utility;
using MELREVIO.Server.NewCommon;
using GuestControlModel = MELREVIO.Server.NewModel.Hotel.GuestControlModel;
using MELREVIO.Server.Models.Report;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService,
        IHAccounts,
        IHCheckinAnalysisByGuestService,
        IHCheckinAnalysisByRoomtypeService,
        IHCheckinAnalysisbyStandandServive,
        IHEventMainService,
        IHEventPointExchRoomLogService,
        IHotelService,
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
        /// <summary>
        /// 获取预订单打印数据源
        /// </summary>
        /// <param name="id">预留单号</param>
        /// <param name="hotelCode">酒店门店</param>
        /// <param name="type">单据类型</param>
        /// <returns></returns>
        public MELREVIO.Server.NewModel.Hotel.PrintModel.DestinePrintModelS GetDestineDataSource(string id,
            string hotelCode,string type)
        {
            MELREVIO.Server.NewModel.Hotel.PrintModel.DestinePrintModelS result =
                new MELREVIO.Server.NewModel.Hotel.PrintModel.DestinePrintModelS();
            // 2 is the default printing permission. Only 0 is tested below, and it stops the
            // method before any reservation data is loaded.
            result.CanPrint = 2;
            #region 系统控制配置
            // Both helpers receive the model before the permission check, so whatever they set
            // stays on the result even when printing is refused.
            this.SetConfigPrint(result, type);
            #endregion
            this.SetBasePrint(result, hotelCode, type, "YDD");

            //判断是否允许打印
            if (type == "YDDLS")
            {
                // For type "YDDLS" the PRINYDD constant is looked up by IsLink = 1 instead of by
                // hotel code. In either branch the first match's FirstValue replaces CanPrint, and
                // when nothing matches, the value left by the helpers stays.
                THSysConstant sysConstant = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant()
                 {
                     Code = MELREVIO.Server.Common.Constants.PRINYDD,
                     IsLink = 1
                 }).FirstOrDefault();
                if (sysConstant!=null)
                {
                    string firstValue = sysConstant.FirstValue;
                    // int.Parse throws FormatException when FirstValue is not an integer and
                    // ArgumentNullException when it is null, so the constant must hold a number
                    // such as "0" to block printing.
                    result.CanPrint=int.Parse(firstValue);
                }

            }
            else
            {
                THSysConstant sysConstant = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant()
                {
                    Code = MELREVIO.Server.Common.Constants.PRINYDD,
                    HotelCode = hotelCode
                }).FirstOrDefault();
                if (sysConstant != null)
                {
                    string firstValue = sysConstant.FirstValue;
                    result.CanPrint = int.Parse(firstValue);
                }
            }
            // Returning here skips the order number, data IDs and guest notices as well as the
            // reservation lookup.
            if (result.CanPrint == 0)
                return result;
            result.OrderNo = id;
            result.DataID = new List<string>() { id };
            result.ServiceGuides = this.GetGuestKnow(hotelCode);
            result.Cashier = MELREVIO.Server.Service.Common.User.GetUser().Name;
            // Only the first reservation with this order number is used. When none exists, the
            // model goes back with header fields but no guest or room data.
            TUReserve reserve = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = id }).FirstOrDefault();
            if (reserve != null)
            {
                result.Name = reserve.Name;
                result.Tel = reserve.Mobile;
                // InTime and OutTime are read through .Value, so a reservation without either time
                // throws InvalidOperationException here.
                result.Arrival = reserve.InTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                result.Departure = reserve.OutTime.Value.ToString("yyyy-MM-dd HH:mm:ss");
                result.DayNum = reserve.Daynum.ToString();
                // Room rows are linked to the reservation by MainOrderNo, which is the same id
                // used as the order number.
                IList<TUReserveRoom> reserveRoomList =
                    BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom()
                    {
                        MainOrderNo = id
                    });
       
                List<BillInfoS> roomlist = new List<BillInfoS>();
                // One BillInfoS is added per reservation room row, with Count fixed at "1". Two
                // rows of the same room type therefore print as two lines, not one line with count
                // 2.
                reserveRoomList.ToList().ForEach(a =>
                {
                    BillInfoS room=new BillInfoS();
                    // An empty room code leaves RoomNo unset, and so does a code with no matching
                    // room in this hotel.
                    if (!string.IsNullOrEmpty(a.RoomCode))
                    {
                        TRRoom model =
                            BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                            {
                                RoomCode = a.RoomCode,
                                HotelCode = hotelCode
                            }).FirstOrDefault();
                        if (model != null)
                        {
                            room.RoomNo = model.RoomNo;
                        }
                    }
                    // The room type title is resolved the same way, scoped to the hotel code, and
                    // left unset when the code is empty or unmatched.
                    if (!string.IsNullOrEmpty(a.RoomtypeCode))
                    {
                        TRRoomType model = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType()
                        {
                            RoomTypeCode = a.RoomtypeCode,
                            HotelCode = hotelCode
                        }).FirstOrDefault();
                        if (model != null)
                        {
                            room.RoomType = model.RoomTypeTitle;
                        }
                    }
                    room.Count = "1";
                    roomlist.Add(room);
                });
                // RoomInfoList is only assigned when the reservation exists.
                result.RoomInfoList = roomlist;
            }

            return result;
        }
        /// <summary>
        /// 获取预订金/预订担保单打印数据源
        /// </summary>
        /// <param name="id">预订单号</param>
        /// <param name="hotelCode">酒店门店</param>
        /// <param name="accountsId">账务id</param>
        /// <returns>MELREVIO.Server.NewModel.Hotel.PrintModel.RightCircumstancesPrintModelS</returns>
        public                      MELREVIO.Server.NewModel.Hotel.PrintModel.RightCircumstancesPrintModelS
            GetRightCircumstancesDataSource(string id, string hotelCode, string accountsId)
        {
            MELREVIO.Server.NewModel.Hotel.PrintModel.RightCircumstancesPrintModelS result =
                new MELREVIO.Server.NewModel.Hotel.PrintModel.RightCircumstancesPrintModelS();
            #region 系统控制配置
            result.CanPrint = 2;//默认允许打印
            // "YDJD" is passed to both helpers. Unlike GetDestineDataSource, no system constant is
            // consulted afterwards, so CanPrint depends only on the default and these two calls.
            this.SetConfigPrint(result, "YDJD");
            #endregion
            this.SetBasePrint(result, hotelCode, null, "YDJD");
            if (result.CanPrint == 0)
                return result;
            result.DataID = new List<string>() { id };
            TUReserve reserve = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = id }).FirstOrDefault();
            if (reserve != null)
            {
                /** 获取标准名称 */
                THStandard standard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard()
                    {
                        StandardCode = reserve.Standard
                    }).FirstOrDefault();
                if (standard != null)
                {
                    result.InStandard = standard.StandardName;
                }

                /** 获取客人单位信息字段 */
                switch (reserve.MarketType)
                {
                    // The customer text is chosen by the reservation's MarketType. Any value other
                    // than the three listed falls back to the reservation's own name.
                    case "会员":
                        TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                            {
                                AccNo = reserve.MenberNo
                            }).FirstOrDefault();
                        // The member text is built as card number, card type and remaining points.
                        // For example, CardNo A1, type name Gold and no RemainPoint give "A1 卡类型
                        // CardType:Gold 可用积分:0".
                        string memberList = string.Empty;
                        // When no member matches MenberNo, nothing is added to Custonmer.
                        if (member != null)
                        {
                            TUGuest guest = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = member.ArchivesNo }).FirstOrDefault();
                            // The card number is added only when a guest archive matching the
                            // member's ArchivesNo exists; the guest record is not otherwise used.
                            if (guest != null)
                            {
                                memberList += member.CardNo + " ";
                            }
                            TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType() { TypeCode = member.MemberType }, null).FirstOrDefault();
                            if (memberType != null)
                            {
                                memberList += "卡类型 CardType:" + memberType.TypeName + " ";
                            }
                            memberList += "可用积分:"+(member.RemainPoint.HasValue?member.RemainPoint:0);
                            result.Custonmer += memberList;
                        }
                        break;
                    // For the unit and intermediary cases, Custonmer is replaced by the matched
                    // name and stays unset when no record matches.
                    case "单位":
                        TUProtocolUnit unit =
                            BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit()
                            {
                                ArchivesNo = reserve.UnitAccNo
                            }).FirstOrDefault();
                        if (unit != null)
                        {
                            result.Custonmer = unit.Name;
                        }
                        break;
                    case "中介":
                        TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi()
                        {
                            MediCode = reserve.MediCode
                        }).FirstOrDefault();
                        if (medi != null)
                        {
                            result.Custonmer = medi.MediName;
                        }
                        break;
                    default:
                        result.Custonmer = reserve.Name;
                        break;
                }
                /** 获取账务金额 */
                THAccounts accounts = new MELREVIO.Server.Models.Hotel.THAccounts();
                // A null accountsId selects the account record by the reservation number in No.
                // Otherwise the record is found by its numeric Id, and Convert.ToInt64 throws
                // FormatException for text that is not a number, including an empty string.
                if (accountsId == null)
                {
                    accounts.No = id;//预订单号
                }
                else
                {
                    accounts.Id = Convert.ToInt64(accountsId);
                }
                // Only the first account record is used, so when several share the reservation
                // number the deposit shown is that record's Money alone.
                THAccounts thAccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(accounts).FirstOrDefault();
                if (thAccounts != null)
                {
                    result.Remark = thAccounts.Remark;
                    result.Deposit = thAccounts.Money.ToString();
                    //获取结算方式
                    THSettlement settlement = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement()
                    {
                        Code = thAccounts.BusinessType,
                        HotelCode = hotelCode
                    }).FirstOrDefault();
                    // PayWay is the name of the settlement whose Code equals the account's
                    // BusinessType in this hotel. It stays unset when nothing matches.
                    if (settlement != null)
                    {
                        result.PayWay = settlement.Name;
                    }
                }
                /** 获取房间统计信息 */
                var list = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom() { MainOrderNo = id });
                // The order, guest, price and date fields are filled only when the reservation has
                // at least one room row. With none, the slip carries only the standard, customer
                // and deposit details.
                if (list.Count > 0)
                {
                    result.OrderNo = id;
                    result.Name = reserve.Name;
                    // Price is taken from the first room row only, even when rows carry different
                    // prices.
                    result.Price = list[0].Price.ToString();
                    result.Team = reserve.Groupname;
                    result.IdNo = reserve.CredNo;
                    // RoomNum counts rows, so three room rows give "3间".
                    result.RoomNum = list.Count + "间";
                    // This format shows minutes only and drops the day's leading zero, unlike the
                    // seconds-precision format used for the reservation form.
                    result.Arrival = reserve.InTime.Value.ToString("yyyy-MM-d HH:mm");
                    result.Departure = reserve.OutTime.Value.ToString("yyyy-MM-d HH:mm");
                    result.Phone = reserve.Mobile;
                    result.Cashier = MELREVIO.Server.Service.Common.User.GetUser().Name;
                }
            }
            // Guest notices are attached even when no reservation was found, but not when printing
            // was refused above.
            result.ServiceGuides = this.GetGuestKnow(hotelCode);
            return result;
        }

    }
}
