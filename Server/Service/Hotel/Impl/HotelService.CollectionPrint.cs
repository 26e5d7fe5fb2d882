/*
 * Builds the data for a collection-receipt print (CollectionPrintModelS) for one record, with i
 * selecting the source: 1 reads a reservation by order number, 2 reads an order-relation row as a
 * Hashtable, and 4 reads an agency or protocol unit account. Before any lookup, SetConfigPrint
 * picks a print configuration by receipt type and SetBasePrint fills shared hotel print data, and
 * both change the same model instance. The customer text is chosen from the record's market type,
 * with separate member, unit, agency and default branches. Every path ends by attaching the
 * hotel's guest notices from GetGuestKnow, even when id is null or nothing is found.
 */
namespace MELREVIO.Server.Service.Hotel.Impl
{
    using MELREVIO.Server.BusinessDataAccessFacade;
    using MELREVIO.Server.Common;
    using MELREVIO.Server.Core;
    using MELREVIO.Server.Models;
    using MELREVIO.Server.Models.Hotel;
    using MELREVIO.Server.Models.HotelCRM;
    using MELREVIO.Server.Models.PromotionNoteInterface;
    using MELREVIO.Server.Models.Report;
    using MELREVIO.Server.Models.Report.Hotel.QueryReport.UnitAccQueryReport;
    using MELREVIO.Server.Models.Report.Hotel.UnitAccQueryReport;
    using MELREVIO.Server.Models.User;
    using MELREVIO.Server.Models.Utils;
    using MELREVIO.Server.NewModel;
    using MELREVIO.Server.NewModel.Common;
    using MELREVIO.Server.NewModel.Hotel.PrintModel;
    using MELREVIO.Server.Service;
    using MELREVIO.Server.Service.Common;
    using MELREVIO.Server.Service.Contract;
    using MELREVIO.Server.Service.Online.Impl;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.ServiceModel;

    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// The caller picks the source with i (1, 2 or 4); any other value fills only the print
        /// settings and the guest notices. type matters only when i is 4. ismake changes two
        /// things: SetBasePrint gets null instead of Constants.PRINTSK, and for i == 2 the relation
        /// row is matched by OrderNo instead of RelaCode.
        /// </summary>
        public CollectionPrintModelS GetCollectionDataSource(string id, string hotelCode, string type, int i, bool ismake)
        {
            // A blank or whitespace hotel code falls back to the logged-in user's hotel, and every
            // later lookup that filters by hotel uses this value.
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                hotelCode = User.GetUser().HotelCode;
            }
            // The model is created before any branch, so the print configuration and base data are
            // present even when no record is found.
            CollectionPrintModelS models = new CollectionPrintModelS {
                CanPrint = 2
            };
            // For unit accounts only DWSKD and ZJSKD choose a configuration, so any other type
            // with i == 4, such as ZJTKD, leaves SetConfigPrint uncalled. Every other i uses the
            // SKD configuration.
            if (i == 4)
            {
                if (type == "DWSKD")
                {
                    this.SetConfigPrint(models, "DWSKD");
                }
                else if (type == "ZJSKD")
                {
                    this.SetConfigPrint(models, "ZJSKD");
                }
            }
            else
            {
                this.SetConfigPrint(models, "SKD");
            }
            // SetBasePrint always gets the SKD print type, and only its third argument depends on
            // ismake.
            if (ismake)
            {
                models.CanPrint = 2;
                this.SetBasePrint(models, hotelCode, null, "SKD");
            }
            else
            {
                this.SetBasePrint(models, hotelCode, Constants.PRINTSK, "SKD");
            }
            // DataID always carries exactly one entry, the id as given, even when id is null and
            // the lookups below are skipped.
            models.DataID = new List<string> { id };
            if (id != null)
            {
                if (i == 1)
                {
                    // Reservation path: the reservation is found by its order number. If none
                    // exists, the model keeps only the print settings and guest notices.
                    TUReserve reserve = BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve {
                        OrderNo = id
                    }).FirstOrDefault<TUReserve>();
                    if (reserve != null)
                    {
                        // The stay standard name is set only when the reservation's Standard code
                        // matches a THStandard row; otherwise this step does not set InStandard.
                        THStandard standard = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard {
                            StandardCode = reserve.Standard
                        }).FirstOrDefault<THStandard>();
                        if (standard != null)
                        {
                            models.InStandard = standard.StandardName;
                        }
                        string marketType = reserve.MarketType;
                        // The market type decides the customer text: members get a card summary,
                        // units and agencies get their registered name, and any other type gets
                        // the reservation's guest name.
                        if (marketType == "会员")
                        {
                            TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember {
                                AccNo = reserve.MenberNo
                            }).FirstOrDefault<TUMember>();
                            string memberInfo = string.Empty;
                            if (member != null)
                            {
                                // The card number is added only when a guest archive exists for
                                // the member's ArchivesNo, and the member type name is added only
                                // when that type is found.
                                if (BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest {
                                    ArchivesNo = member.ArchivesNo
                                }).FirstOrDefault<TUGuest>() != null)
                                {
                                    memberInfo = memberInfo + member.CardNo + " ";
                                }
                                TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType {
                                    TypeCode = member.MemberType
                                }, null).FirstOrDefault<TUMemberType>();
                                if (memberType != null)
                                {
                                    memberInfo = memberInfo + "卡类型 CardType:" + memberType.TypeName + " ";
                                }
                                // A null RemainPoint prints as 0. Example: card A1 with a guest
                                // archive, type Gold and 120 points gives "A1 卡类型 CardType:Gold
                                // 可用积分:120", which is appended to whatever Custonmer already
                                // holds.
                                memberInfo = memberInfo + "可用积分:" + (member.RemainPoint.HasValue ? member.RemainPoint : 0);
                                models.Custonmer = models.Custonmer + memberInfo;
                            }
                        }
                        else if (marketType == "单位")
                        {
                            TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit {
                                ArchivesNo = reserve.UnitAccNo
                            }).FirstOrDefault<TUProtocolUnit>();
                            if (unit != null)
                            {
                                models.Custonmer = unit.Name;
                            }
                        }
                        else if (marketType == "中介")
                        {
                            TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi {
                                MediCode = reserve.MediCode
                            }).FirstOrDefault<TUMedi>();
                            if (medi != null)
                            {
                                models.Custonmer = medi.MediName;
                            }
                        }
                        else
                        {
                            models.Custonmer = reserve.Name;
                        }
                        // The printed price comes from the first reserve room of this order only,
                        // so a multi-room reservation shows one room's price. With no rooms, Price
                        // is not set here.
                        IList<TUReserveRoom> reserveRooms = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomRetunObject(new TUReserveRoom {
                            MainOrderNo = id
                        });
                        if (reserveRooms.Count > 0)
                        {
                            models.Price = reserveRooms[0].Price.ToString();
                        }
                        models.OrderNo = id;
                        models.Name = reserve.Name;
                        models.Team = reserve.Groupname;
                        models.IdNo = reserve.CredNo;
                        // InTime and OutTime must both have values, because .Value on a null
                        // throws InvalidOperationException. The day uses a single d, so the 5th
                        // prints as 5, not 05.
                        models.Arrival = reserve.InTime.Value.ToString("yyyy-MM-d HH:mm");
                        models.Departure = reserve.OutTime.Value.ToString("yyyy-MM-d HH:mm");
                        models.Phone = reserve.Mobile;
                        // On a reservation receipt the cashier is the current user, not the
                        // reservation's creator.
                        models.Cashier = User.GetUser().Name;
                        models.Remark = reserve.Remark;
                    }
                }
                else if (i == 2)
                {
                    // Relation path: the first row returned by QueryAllTUOrderRela is used as a
                    // Hashtable keyed by column name. With ismake it is matched by order number,
                    // otherwise by relation code.
                    Hashtable hashtable = new Hashtable();
                    if (ismake)
                    {
                        hashtable = BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela {
                            OrderNo = id,
                            Hotelcode = hotelCode
                        }, null).FirstOrDefault<Hashtable>();
                    }
                    else
                    {
                        hashtable = BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(new TUOrderRela {
                            RelaCode = id,
                            Hotelcode = hotelCode
                        }, null).FirstOrDefault<Hashtable>();
                    }
                    if (hashtable != null)
                    {
                        // A row whose group_mark is "2" and whose room_no is empty is treated as
                        // the team's header row, and the team is summarised through its member
                        // rooms instead of a single room. room_no must be present in every row,
                        // because ToString is called on it directly.
                        if (((hashtable["group_mark"] != null) && (hashtable["group_mark"].ToString() == "2")) && string.IsNullOrEmpty(hashtable["room_no"].ToString()))
                        {
                            models.Team = (hashtable["groupname"] == null) ? string.Empty : hashtable["groupname"].ToString();
                            IList<TUOrderRela> teamRelas = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela {
                                Hotelcode = hotelCode,
                                RelaCode = hashtable["rela_code"].ToString()
                            });
                            string roomNos = null;
                            // First needs a TUTeam for this relation code and hotel, and throws
                            // InvalidOperationException if none exists.
                            TUTeam team = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam {
                                RelaCode = hashtable["rela_code"].ToString(),
                                Hotelcode = hotelCode
                            }).First<TUTeam>();
                            string teamMarketType = team.MarketType;
                            if (teamMarketType == "会员")
                            {
                                TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember {
                                    AccNo = team.MenberNo
                                }).FirstOrDefault<TUMember>();
                                string memberInfo = string.Empty;
                                if (member != null)
                                {
                                    if (BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest {
                                        ArchivesNo = member.ArchivesNo
                                    }).FirstOrDefault<TUGuest>() != null)
                                    {
                                        memberInfo = memberInfo + member.CardNo + " ";
                                    }
                                    TUMemberType memberType = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType {
                                        TypeCode = member.MemberType
                                    }, null).FirstOrDefault<TUMemberType>();
                                    if (memberType != null)
                                    {
                                        memberInfo = memberInfo + "卡类型 CardType:" + memberType.TypeName + " ";
                                    }
                                    memberInfo = memberInfo + "可用积分:" + (member.RemainPoint.HasValue ? member.RemainPoint : 0);
                                    models.Custonmer = models.Custonmer + memberInfo;
                                }
                            }
                            else if (teamMarketType == "单位")
                            {
                                TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit {
                                    ArchivesNo = team.UnitAccNo
                                }).FirstOrDefault<TUProtocolUnit>();
                                if (unit != null)
                                {
                                    models.Custonmer = unit.Name;
                                }
                            }
                            else if (teamMarketType == "中介")
                            {
                                // For teams the agency lookup uses the team's UnitAccNo as the
                                // MediCode.
                                TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi {
                                    MediCode = team.UnitAccNo
                                }).FirstOrDefault<TUMedi>();
                                if (medi != null)
                                {
                                    models.Custonmer = medi.MediName;
                                }
                            }
                            else
                            {
                                // Default customer: the earliest non-main relation (lowest Id)
                                // gives an order number. That number is looked up first among
                                // current orders and then among history orders by CheckInno. If
                                // the resulting name is empty, the team name is used.
                                string firstOrderNo = teamRelas.Where<TUOrderRela>(x => x.MainMark != "1").OrderBy<TUOrderRela, long?>(p => p.Id).First<TUOrderRela>().OrderNo;
                                IList<TUOrder> orders = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder {
                                    OrderNo = firstOrderNo,
                                    Hotelcode = hotelCode
                                });
                                if (orders.Count<TUOrder>() > 0)
                                {
                                    models.Custonmer = orders.First<TUOrder>().Name;
                                }
                                else
                                {
                                    models.Custonmer = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder {
                                        CheckInno = firstOrderNo,
                                        Hotelcode = hotelCode
                                    }).First<TUHistoryOrder>().Name;
                                }
                                if (string.IsNullOrEmpty(models.Custonmer))
                                {
                                    models.Custonmer = team.Name;
                                }
                            }
                            // Room numbers are collected from every non-main relation: InState "3"
                            // reads the current TUOrder, and any other state reads the
                            // TUHistoryOrder. roomNos starts as null, so rooms 101 and 102 give "
                            // 101 102" with a leading space.
                            IList<TUOrderRela> relaList = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela {
                                Hotelcode = hotelCode,
                                RelaCode = hashtable["rela_code"].ToString()
                            });
                            foreach (TUOrderRela rela in relaList)
                            {
                                if (rela.MainMark != "1")
                                {
                                    if (rela.InState == "3")
                                    {
                                        string roomNo = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder {
                                            OrderNo = rela.OrderNo,
                                            Hotelcode = hotelCode
                                        }).First<TUOrder>().RoomNo;
                                        roomNos = roomNos + " " + roomNo;
                                    }
                                    else
                                    {
                                        string roomno = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder {
                                            CheckInno = rela.OrderNo,
                                            Hotelcode = hotelCode
                                        }).First<TUHistoryOrder>().Roomno;
                                        roomNos = roomNos + " " + roomno;
                                    }
                                }
                            }
                            models.RoomNo = roomNos;
                            // Team receipts set Price and InStandard to "*". The shared
                            // assignments after this branch then replace InStandard with
                            // standard_name, or with an empty string.
                            models.Price = "*";
                            models.OrderNo = hashtable["order_no"].ToString();
                            models.InStandard = "*";
                        }
                        else
                        {
                            string typeName;
                            // The four market-type checks are independent ifs. The 单位 and 中介
                            // lookups use First, so the referenced unit or agency must exist.
                            if ((hashtable["market_type"] != null) && (hashtable["market_type"].ToString() == "单位"))
                            {
                                models.Custonmer = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit {
                                    ArchivesNo = hashtable["unit_acc_no"].ToString()
                                }).First<TUProtocolUnit>().Name;
                            }
                            if ((hashtable["market_type"] != null) && (hashtable["market_type"].ToString() == "中介"))
                            {
                                models.Custonmer = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi {
                                    MediCode = hashtable["medi_code"].ToString()
                                }).First<TUMedi>().MediName;
                            }
                            if ((hashtable["market_type"] != null) && (hashtable["market_type"].ToString() == "散客"))
                            {
                                models.Custonmer = (hashtable["name"] == null) ? string.Empty : hashtable["name"].ToString();
                            }
                            if ((hashtable["market_type"] != null) && (hashtable["market_type"].ToString() == "会员"))
                            {
                                string memberInfo = string.Empty;
                                TUMember member = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember {
                                    AccNo = hashtable["member_acc_no"].ToString()
                                }).FirstOrDefault<TUMember>();
                                if (member != null)
                                {
                                    // Here the member type is searched with the hotel code and
                                    // must exist. Unlike the reservation path, the card number is
                                    // always included and no guest archive is checked.
                                    typeName = BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType {
                                        TypeCode = member.MemberType,
                                        HotelCode = hotelCode
                                    }, null).First<TUMemberType>().TypeName;
                                    memberInfo = string.Concat(new object[] { memberInfo, member.CardNo, " 卡类型 CardType:", typeName, " 可用积分:", member.RemainPoint.HasValue ? member.RemainPoint : 0 });
                                    models.Custonmer = models.Custonmer + memberInfo;
                                }
                            }
                            models.RoomType = (hashtable["room_type_title"] == null) ? string.Empty : hashtable["room_type_title"].ToString();
                            models.RoomNo = (hashtable["room_no"] == null) ? string.Empty : hashtable["room_no"].ToString();
                            models.OrderNo = hashtable["order_no"].ToString();
                            models.Price = (hashtable["price"] == null) ? string.Empty : hashtable["price"].ToString();
                        }
                        // These fields are filled for both team and single-room rows. name,
                        // cred_no, check_in_time and due_check_out_time are read without null
                        // checks, and the two times go through DateTime.Parse before they are
                        // reformatted.
                        models.Name = hashtable["name"].ToString();
                        models.IdNo = hashtable["cred_no"].ToString();
                        models.RoomType = (hashtable["room_type_title"] == null) ? string.Empty : hashtable["room_type_title"].ToString();
                        models.InStandard = (hashtable["standard_name"] == null) ? string.Empty : hashtable["standard_name"].ToString();
                        models.Arrival = DateTime.Parse(hashtable["check_in_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                        models.Departure = DateTime.Parse(hashtable["due_check_out_time"].ToString()).ToString("yyyy-MM-d HH:mm");
                        models.Remark = (hashtable["remark"] == null) ? string.Empty : hashtable["remark"].ToString();
                        // in_creater holds a user id, and the cashier shown is that user's name,
                        // which requires a matching THUser row.
                        models.Cashier = (hashtable["in_creater"] == null) ? string.Empty : BusinessFacade.UserBusiness.SearchUser(new THUser {
                            UserId = hashtable["in_creater"].ToString()
                        }).First<THUser>().Name.ToString();
                    }
                }
                else if (i == 4)
                {
                    // Unit-account path: id is the account key. ZJSKD and ZJTKD read an agency by
                    // MediCode within the hotel, and every other type reads a protocol unit by
                    // ArchivesNo without a hotel filter.
                    THUnitAccount account = new THUnitAccount {
                        CustomAcc = id
                    };
                    if ((type == "ZJSKD") || (type == "ZJTKD"))
                    {
                        account.HotelCode = hotelCode;
                        TUMedi medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi {
                            MediCode = id,
                            HotelCode = hotelCode
                        }).FirstOrDefault<TUMedi>();
                        if (medi != null)
                        {
                            models.Name = medi.MediName;
                            models.Contacts = medi.LinkMan;
                            models.Phone = medi.Mobile;
                            models.Cashier = User.GetUser().Name;
                        }
                    }
                    else
                    {
                        TUProtocolUnit unit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit {
                            ArchivesNo = id
                        }).FirstOrDefault<TUProtocolUnit>();
                        if (unit != null)
                        {
                            models.Name = unit.Name;
                            models.Contacts = unit.Linkman;
                            models.Phone = unit.Mobile;
                            models.Address = unit.Addr;
                            models.Cashier = User.GetUser().Name;
                        }
                    }
                }
            }
            // Guest notices are attached on every path, including when id is null or no record
            // matched.
            models.ServiceGuides = this.GetGuestKnow(hotelCode);
            return models;
        }
    }
}
