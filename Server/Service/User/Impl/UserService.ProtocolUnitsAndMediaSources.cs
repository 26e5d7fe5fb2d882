/*
 * Sends check-in details for a hotel to the XiezhuSystems order-change notification, and handles
 * protocol unit and media source records for the current hotel. XiezhuCheckInInfo checks whether
 * the feature is open for the hotel. If it is, a background thread builds one OrdernotifyChangeReq
 * per resident guest and one per companion, using the SexIdToString, OrderStateToDesc and
 * OrderSourceToDesc mappings, and sends them in one batch. The protocol unit and media source
 * methods fill in a hotel code, usually the logged-in user's, on the query object passed in. They
 * then hand it to BusinessFacade and rethrow any failure as a new Exception that carries only the
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Threading;
using System.ServiceModel;
using log4net;

using BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Dao.QueryCondition;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Job;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Verson;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Job;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Report;
using MELREVIO.Server.NewModel.XieZhu.Request;
using UserService_Common = MELREVIO.Server.Service.Common.User;

namespace MELREVIO.Server.Service.User.Impl
{
    /// <summary>
    /// 客人管理模块：页面数据处理接口类（UserService）。
    /// 功能说明：房态图、订单管理、个人预定订单、预留房、早餐卷、清洁卫生、押金信息、入住登记、费用结算、点击流水、换房流水、退房结算、宾客房价调整、宾客手工账等相关业务功能的接口服务。
    /// </summary>
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService,
        IUOrderService, IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService,
        IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService, IUMaleModelService,
        IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService,
        IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService, IUGuestsGoodsManagementService,
        IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 入住信息到携程订单通知

        /// <summary>
        ///     入住信息到携程订单通知
        /// </summary>
        /// <param name="checkinlist"></param>
        /// <param name="hotelCode"></param>
        public void XiezhuCheckInInfo(List<TUCheckIn> checkinlist, string hotelCode) {
            // This try only covers the open check and the thread start. Work done inside the
            // worker thread has its own handler, so the caller returns before any notification is
            // sent and never sees its outcome.
            try {
                var xieZhu = new XiezhuSystems();
                // When GetOpen returns false for this hotel code, nothing is built and no thread
                // is started.
                if (!xieZhu.GetOpen(hotelCode)) {
                    return;
                }
                // The delegate captures checkinlist, hotelCode and xieZhu, and reads them on
                // another thread. Changing the list after this method returns can therefore race
                // with the loop below.
                var ThreadSendCheckInNotifyChange = new ThreadStart(() =>
                {
                    try {
                        // Requests for every guest in every check-in are gathered here and sent in
                        // a single call after the loop.
                        var ordernotifychangelist = new List<OrdernotifyChangeReq>();
                        // The first link record with Islink = 1 supplies the group id and name
                        // shared by every request in the batch.
                        var link = BusinessFacade.HLinkBusiness.SearchHLink(new THLink() {
                            Islink = 1
                        }).FirstOrDefault();
                        // The hotel name is looked up once per call by hotel code and reused for
                        // all guests.
                        var hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() {
                            HotelCode = hotelCode
                        }).FirstOrDefault();
                        var HotelGroupId = link.LinkCode;
                        var HotelGroupName = link.LinkName;
                        var HotelName = hotel.Name;
                        foreach (var CheckIn in checkinlist) {
                            // For the main guest, the room type title is looked up by both room
                            // type code and hotel code.
                            var roomType = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() {
                                RoomTypeCode = CheckIn.TrRoom.RoomTypeCode,
                                HotelCode = hotelCode
                            }).FirstOrDefault();
                            // The order relation for this order number and hotel supplies InState,
                            // which is sent both raw and as its description.
                            var Order = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() {
                                OrderNo = CheckIn.TuOrder.OrderNo,
                                Hotelcode = hotelCode
                            }).FirstOrDefault();
                            // A null mobile, email or remark is sent as an empty string. CityCode
                            // is the first six characters of the credential number, or a fixed
                            // fallback when it has fewer than six; an 18-character CredNo gives
                            // its first six characters, a 4-character one gives the fallback.
                            // CheckInTime, DueCheckOutTime and Price are read through .Value, so
                            // they must be set. Dates use the round-trip "o" format.
                            var ordernotifychange = new OrdernotifyChangeReq {
                                PMSCode = "MELREVIO",
                                IDType = 0,
                                IDNo = CheckIn.TuOrder.CredNo,
                                Name = CheckIn.TuGest.Name,
                                Mobile = CheckIn.TuGest.Mobile != null ? CheckIn.TuGest.Mobile : "",
                                Sex = SexIdToString(CheckIn.TuGest.Sex.ToString()),
                                Email = CheckIn.TuGest.Email != null ? CheckIn.TuGest.Email : "",
                                CityCode = CheckIn.TuOrder.CredNo.Length < 6 ? "320500" : CheckIn.TuOrder.CredNo.Substring(0, 6),
                                CityName = "",
                                HotelGroupId = HotelGroupId,
                                HotelGroupName = HotelGroupName,
                                HotelId = hotelCode,
                                HotelName = HotelName,
                                RoomType = CheckIn.TrRoom.RoomTypeCode,
                                RoomTypeDesc = roomType.RoomTypeTitle,
                                RoomNo = CheckIn.TuOrder.RoomNo,
                                OrderNo = CheckIn.TuOrder.OrderNo,
                                ResrvMan = CheckIn.TuGest.Name,
                                OrderStatus = Order.InState,
                                OrderStatusDesc = OrderStateToDesc(Order.InState),
                                CheckInDate = CheckIn.TuOrder.CheckInTime.Value.ToString("o"),
                                CheckOutDate = CheckIn.TuOrder.DueCheckOutTime.Value.ToString("o"),
                                OrderFrom = OrderSourceToDesc(CheckIn.TuOrder.OrderSource),
                                Price = CheckIn.TuOrder.Price.Value.ToString(),
                                Remark = CheckIn.TuOrder.Remark != null ? CheckIn.TuOrder.Remark : ""
                            };
                            ordernotifychangelist.Add(ordernotifychange);
                            // Each non-null companion in Tutogethers gets its own request, sharing
                            // the room, order, status, dates, price and remark of the main
                            // check-in. Null entries are skipped.
                            foreach (var gest in CheckIn.Tutogethers) {
                                if (gest == null) {
                                    continue;
                                }
                                // IDNo, Name, Mobile, Email and CityCode come from the companion's
                                // own fields, with the same six-character CertNo rule. Sex and
                                // ResrvMan are taken from the main guest. RoomTypeDesc here is
                                // looked up by room type code alone.
                                var Togetherordernotifychange = new OrdernotifyChangeReq {
                                    PMSCode = "MELREVIO",
                                    IDType = 0,
                                    IDNo = gest.CertNo,
                                    Name = gest.Name,
                                    Mobile = gest.Mobile != null ? gest.Mobile : "",
                                    Sex = SexIdToString(CheckIn.TuGest.Sex.ToString()),
                                    Email = gest.Email != null ? gest.Email : "",
                                    CityCode = gest.CertNo.Length < 6 ? "320500" : gest.CertNo.Substring(0, 6),
                                    CityName = "",
                                    HotelGroupId = HotelGroupId,
                                    HotelGroupName = HotelGroupName,
                                    HotelId = hotelCode,
                                    HotelName = HotelName,
                                    RoomType = CheckIn.TrRoom.RoomTypeCode,
                                    RoomTypeDesc =
                                        BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() {
                                            RoomTypeCode = CheckIn.TrRoom.RoomTypeCode
                                        }).FirstOrDefault().RoomTypeTitle,
                                    RoomNo = CheckIn.TuOrder.RoomNo,
                                    OrderNo = CheckIn.TuOrder.OrderNo,
                                    ResrvMan = CheckIn.TuGest.Name,
                                    OrderStatus = Order.InState,
                                    OrderStatusDesc = OrderStateToDesc(Order.InState),
                                    CheckInDate = CheckIn.TuOrder.CheckInTime.Value.ToString("o"),
                                    CheckOutDate = CheckIn.TuOrder.DueCheckOutTime.Value.ToString("o"),
                                    OrderFrom = OrderSourceToDesc(CheckIn.TuOrder.OrderSource),
                                    Price = CheckIn.TuOrder.Price.Value.ToString(),
                                    Remark = CheckIn.TuOrder.Remark != null ? CheckIn.TuOrder.Remark : ""
                                };
                                ordernotifychangelist.Add(Togetherordernotifychange);
                            }
                        }
                        // The whole batch goes in one call. A false result is logged and the
                        // thread ends with no retry.
                        if (!xieZhu.OrdernotifyChange(ordernotifychangelist)) {
                            log.Error("入住调用携程变更订单通知接口失败");
                            return;
                        }
                    }
                    catch (Exception ex) {
                        // Only the message is logged, and the exception ends the worker thread
                        // quietly, since nothing on the calling thread waits for it.
                        log.Error("入住调用携程变更订单通知接口失败:" + ex.Message);
                    }
                });
                // Because IsBackground is true, the thread does not keep the process alive, so a
                // notification still in progress at shutdown is dropped.
                var SendCheckInNotifyChangeThread = new Thread(ThreadSendCheckInNotifyChange) {
                    Name = "入住调用携程变更订单通知接口线程",
                    IsBackground = true
                };
                SendCheckInNotifyChangeThread.Start();
            }
            catch (Exception e) {
                // Catches failures from the open check or from starting the thread. These are
                // logged and not rethrown.
                log.Error("入住调用携程变更订单通知接口失败:" + e.Message);
            }
        }

        /// <summary>
        ///     性别ID转换到描述
        /// </summary>
        /// <param name="sexid"></param>
        /// <returns></returns>
        public string SexIdToString(string sexid) {
            // The numeric sex code is sent as text: "1" gives "male" and "2" gives "female". "0",
            // any other string and null all give an empty string, since none of them match a
            // setting case.
            var desc = "";
            switch (sexid) {
                case "0":
                    desc = "";
                    break;
                case "1":
                    desc = "male";
                    break;
                case "2":
                    desc = "female";
                    break;
            }
            return desc;
        }

        /// <summary>
        ///     订单状态基础表转携程订单状态描述
        /// </summary>
        /// <param name="orderstate"></param>
        /// <returns></returns>
        public string OrderStateToDesc(string orderstate) {
            // Maps order status codes "0" to "6" to the descriptions sent as OrderStatusDesc. For
            // example, "3" gives "在住". Any other value, including null, leaves the empty string.
            var desc = "";
            switch (orderstate) {
                case "0":
                    desc = "预订";
                    break;
                case "1":
                    desc = "取消";
                    break;
                case "2":
                    desc = "noshow";
                    break;
                case "3":
                    desc = "在住";
                    break;
                case "4":
                    desc = "离店";
                    break;
                case "5":
                    desc = "临客";
                    break;
                case "6":
                    desc = "反结";
                    break;
            }
            return desc;
        }

        /// <summary>
        ///     0-门店  1-微网 2-携程 3-艺龙 4-去哪儿 5-其他 6-去啊 7-官网 8-中央预订
        /// </summary>
        /// <param name="orderstate"></param>
        /// <returns></returns>
        public string OrderSourceToDesc(string orderstate) {
            // Follows the code list in the summary. For example, "2" gives "携程" and "8" gives
            // "中央预订". Anything outside "0" to "8" falls to default and returns an empty string.
            var desc = "";
            switch (orderstate) {
                case "0":
                    desc = "门店";
                    break;
                case "1":
                    desc = "微网";
                    break;
                case "2":
                    desc = "携程";
                    break;
                case "3":
                    desc = "艺龙";
                    break;
                case "4":
                    desc = "去哪儿";
                    break;
                case "5":
                    desc = "其他";
                    break;
                case "6":
                    desc = "去啊";
                    break;
                case "7":
                    desc = "官网";
                    break;
                case "8":
                    desc = "中央预订";
                    break;
                default:
                    desc = "";
                    break;
            }
            return desc;
        }

        #endregion 入住信息到携程订单通知

        #region 单位

        /// <summary>
        /// The hotel code is always overwritten with the current user's, so a caller cannot query
        /// another hotel's units. The argument object itself is modified. The rethrow keeps only
        /// the message and drops the inner exception.
        /// </summary>
        public List<TUProtocolUnit> SearchUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                return BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(uProtocolUnit);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Unlike SearchUProtocolUnit, a hotel code supplied by the caller is kept. The current
        /// user's code is used only when it is null or empty.
        /// </summary>
        public List<TUProtocolUnit> LS_SearchUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                if (string.IsNullOrEmpty(uProtocolUnit.HotelCode)) {
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    uProtocolUnit.HotelCode = hotelCode;
                }
                return BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(uProtocolUnit);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询挂账单位档案（携程挂账的档案）
        /// </summary>
        /// <param name="uProtocolUnit"></param>
        /// <returns></returns>
        public List<TUProtocolUnit> SearchUProtocolUnitNew(TUProtocolUnit uProtocolUnit) {
            // Uses the same current-user scoping as SearchUProtocolUnit, but calls the business
            // layer's SearchUProtocolUnitNew query.
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                return BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitNew(uProtocolUnit);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// When source is false, the hotel code is forced to the current user's. When true, the
        /// query object goes through unchanged, so whatever HotelCode the caller set, including
        /// none, is used. Both branches return the list and the same pageUtil, and this method
        /// never calls setTotalCount.
        /// </summary>
        public Page<TUProtocolUnit> SearchUProtocolUnitPage(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool source) {
            try {
                if (!source) {
                    Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    uProtocolUnit.HotelCode = hotelCode;
                    List<TUProtocolUnit> uProtocolUnitList = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil,
                        source);
                    page.List = uProtocolUnitList;
                    page.pageUtil = pageUtil;
                    return page;
                }
                else {
                    Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                    List<TUProtocolUnit> uProtocolUnitList = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil,
                        source);
                    page.List = uProtocolUnitList;
                    page.pageUtil = pageUtil;
                    return page;
                }

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// When source is false, the hotel code comes from the current user, or from the first
        /// hotel record when the user has none. When source is true, the caller's object is used
        /// unchanged. Both branches also set the total count when paging is requested.
        /// </summary>
        public Page<TUProtocolUnit> LS_SearchUProtocolUnitPage(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool source) {
            try {
                if (!source) {
                    Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    if (!string.IsNullOrWhiteSpace(hotelCode)) {
                        uProtocolUnit.HotelCode = hotelCode;
                    } else {
                        // Fallback for a user with a blank hotel code: the first record of an
                        // unfiltered hotel search is used.
                        uProtocolUnit.HotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault().HotelCode;
                    }
                    List<TUProtocolUnit> uProtocolUnitList = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil,
                        source);
                    if (pageUtil != null) {
                        // Running the same search with a null pageUtil gives the unpaged list,
                        // whose Count becomes the total. For example, 45 matching units with a
                        // page size of 20 return at most 20 rows and a total of 45. This loads
                        // every matching row a second time.
                        pageUtil.setTotalCount(BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, null,
                            source).Count);
                    }
                    page.List = uProtocolUnitList;
                    page.pageUtil = pageUtil;
                    return page;
                }
                else {
                    Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                    List<TUProtocolUnit> uProtocolUnitList = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil,
                        source);
                    if (pageUtil != null) {
                        pageUtil.setTotalCount(BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, null,
                            source).Count);
                    }
                    page.List = uProtocolUnitList;
                    page.pageUtil = pageUtil;
                    return page;
                }

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The hotel code always comes from the current user. The business layer returns rows as
        /// Hashtables rather than typed units.
        /// </summary>
        public IList<Hashtable> QueryUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                return BusinessFacade.UProtocolUnitBusiness.QueryUProtocolUnit(uProtocolUnit);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 挂账单位名称查询
        /// </summary>
        /// <param name="uProtocolUnit">挂账单位实体</param>
        /// <returns>IList<Hashtable>列表</returns>
        public IList<Hashtable> QueryUProtocolUnitFeat(TUProtocolUnit uProtocolUnit) {
            // A caller's hotel code is kept unless it is null, empty or whitespace only, in which
            // case the current user's code is filled in.
            try {
                if (string.IsNullOrWhiteSpace(uProtocolUnit.HotelCode)) {
                    //未酒店编号不需要前台传入酒店编号，避免酒店编号被串改
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    uProtocolUnit.HotelCode = hotelCode;
                }

                return BusinessFacade.UProtocolUnitBusiness.QueryUProtocolUnitFeat(uProtocolUnit);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// IsDisable is forced to 0 so a saved unit is always stored as enabled, whatever the
        /// caller sent.
        /// </summary>
        public bool SaveUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                uProtocolUnit.IsDisable = 0;
                return BusinessFacade.UProtocolUnitBusiness.SaveUProtocolUnit(uProtocolUnit);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Calls the same SaveUProtocolUnit as the save path but leaves IsDisable untouched, so the
        /// caller's disable flag is what gets stored.
        /// </summary>
        public bool UpdateUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                return BusinessFacade.UProtocolUnitBusiness.SaveUProtocolUnit(uProtocolUnit);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The business layer's bool is turned into status strings: SUCCESS when the delete
        /// succeeds, ERROR0 otherwise.
        /// </summary>
        public string DeleteUProtocolUnit(TUProtocolUnit uProtocolUnit) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uProtocolUnit.HotelCode = hotelCode;
                bool isOk = BusinessFacade.UProtocolUnitBusiness.DeleteUProtocolUnit(uProtocolUnit);
                if (isOk) {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改或新增单位档案。
        /// </summary>
        /// <param name="protocolUnit"></param>
        /// <param name="protocolPriceList"></param>
        /// <returns></returns>
        public string UpdateorAddUProtocolUnit(TUProtocolUnit protocolUnit, List<TUProtocolPrice> protocolPriceList) {
            // The branch depends on whether Id is set. With an Id, a unit matching the probe of
            // Id, hotel and ArchivesNo must exist and is updated; otherwise ERROR3 is returned.
            // Without an Id, a match on hotel and ArchivesNo returns ERROR2, and no match inserts
            // the unit. Only a successful insert queues an add-unit message.
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                protocolUnit.HotelCode = hotelCode;//协议单位所属酒店
                bool isOk = false;
                //按单位编号、酒店编码和档案编号查询
                TUProtocolUnit updHotelCodeAndUName = new TUProtocolUnit() {
                    Id = protocolUnit.Id,
                    HotelCode = hotelCode,
                    ArchivesNo = protocolUnit.ArchivesNo
                };

                // The probe always carries the current user's hotel code, so a unit from another
                // hotel is not found here.
                if (updHotelCodeAndUName.Id.HasValue) {
                    TUProtocolUnit serahcResult = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(updHotelCodeAndUName).FirstOrDefault();
                    if (serahcResult != null) {
                        isOk = BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(protocolUnit);
                        if (isOk && protocolPriceList != null && protocolPriceList.Count > 0) {
                            foreach (TUProtocolPrice protocolPrice in protocolPriceList) {
                                // Each price is passed to UpdateorAddUProtocolPrice after the unit
                                // update has succeeded. Its result is ignored, so the method can
                                // still return SUCCESS if a price fails.
                                UpdateorAddUProtocolPrice(protocolPrice);
                            }
                        }
                    } else {
                        return Constants.ERROR3;
                    }
                } else {
                    //查询单位档案是否存在
                    TUProtocolUnit uProtocolUnit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(updHotelCodeAndUName).FirstOrDefault();
                    if (uProtocolUnit != null) {
                        return Constants.ERROR2;
                    }
                    isOk = BusinessFacade.UProtocolUnitBusiness.SaveUProtocolUnit(protocolUnit);
                    if (isOk) {
                        if (protocolPriceList != null && protocolPriceList.Count > 0) {
                            foreach (TUProtocolPrice protocolPrice in protocolPriceList) {
                                UpdateorAddUProtocolPrice(protocolPrice);
                            }
                        }
                        // The add-unit queue entry is created only after a successful insert of a
                        // new unit. The queue service is fetched by the "CreateSmsQueue" name from
                        // SpringContextHolder.
                        ICreateQueueServcie csci = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        csci.CreateUnitAddQueue(protocolUnit);
                    }
                }
                // isOk is still false when the update or save returned false, and the result is
                // then reported as ERROR0.
                if (isOk) {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            } catch (Exception ex) {
                log.Error("新增或修改单位信息异常:", ex);
                // Unlike the other methods here, the error is logged with the full exception and
                // rethrown with the original as the inner exception.
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// 修改或新增
        /// 第三方调用 不锁定档案编码
        /// </summary>
        /// <param name="protocolUnit"></param>
        /// <param name="protocolPriceList"></param>
        /// <returns></returns>
        public string UpdateorAddUProtocolUnit_third(TUProtocolUnit protocolUnit, List<TUProtocolPrice> protocolPriceList) {
            // The lookup probe also carries Mobile, Name and Linkman, so a match needs those
            // fields to line up as well. With an Id but no match, the unit is inserted instead of
            // returning ERROR3, and no queue entry is created on that path.
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                protocolUnit.HotelCode = hotelCode;
                bool isOk = false;
                TUProtocolUnit updHotelCodeAndUName = new TUProtocolUnit() {
                    Id = protocolUnit.Id,
                    HotelCode = hotelCode,
                    ArchivesNo = protocolUnit.ArchivesNo,
                    Mobile = protocolUnit.Mobile,
                    Name = protocolUnit.Name,
                    Linkman = protocolUnit.Linkman
                };
                if (updHotelCodeAndUName.Id.HasValue) {
                    var resultUnit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(updHotelCodeAndUName).FirstOrDefault();
                    if (resultUnit != null) {
                        isOk = BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(protocolUnit);
                        if (isOk && protocolPriceList != null && protocolPriceList.Count > 0) {
                            foreach (TUProtocolPrice protocolPrice in protocolPriceList) {
                                UpdateorAddUProtocolPrice(protocolPrice);
                            }
                        }
                    } else {
                        // Insert for an Id that found no match. Prices follow only if the save
                        // succeeded.
                        isOk = BusinessFacade.UProtocolUnitBusiness.SaveUProtocolUnit(protocolUnit);
                        if (isOk && protocolPriceList != null && protocolPriceList.Count > 0) {
                            foreach (TUProtocolPrice protocolPrice in protocolPriceList) {
                                UpdateorAddUProtocolPrice(protocolPrice);
                            }
                        }
                    }
                } else {
                    //查询单位名称是否存在
                    TUProtocolUnit uProtocolUnit = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(updHotelCodeAndUName).FirstOrDefault();
                    if (uProtocolUnit != null) {
                        return Constants.ERROR2;
                    }
                    isOk = BusinessFacade.UProtocolUnitBusiness.SaveUProtocolUnit(protocolUnit);
                    if (isOk) {
                        if (protocolPriceList != null && protocolPriceList.Count > 0) {
                            foreach (TUProtocolPrice protocolPrice in protocolPriceList) {
                                UpdateorAddUProtocolPrice(protocolPrice);
                            }
                        }
                        ICreateQueueServcie csci = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        csci.CreateUnitAddQueue(protocolUnit);
                    }
                }
                if (isOk) {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            } catch (Exception ex) {
                // The original exception is kept as the inner exception, but nothing is logged
                // here.
                throw new Exception(ex.Message, ex);
            }
        }
        #endregion 单位

        #region 媒体来源账户
        /// <summary>
        /// 查询媒体来源
        /// </summary>
        /// <param name="uMedi"></param>
        /// <returns></returns>
        public List<TUMedi> SearchUMedi(TUMedi uMedi) {
            // A caller's hotel code is kept. The current user's code is used only when it is null
            // or empty.
            try {
                if (string.IsNullOrEmpty(uMedi.HotelCode)) {
                    //未酒店编号不需要前台传入酒店编号，避免酒店编号被串改
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    uMedi.HotelCode = hotelCode;
                }
                return BusinessFacade.UMediBusiness.SearchUMedi(uMedi);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The hotel code is always replaced with the current user's before the business layer's
        /// SelectTUMediNew query runs.
        /// </summary>
        public List<TUMedi> SearchUMediNew(TUMedi uMedi) {

            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                return BusinessFacade.UMediBusiness.SelectTUMediNew(uMedi);

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 分页查询媒体来源（mpa)页面
        /// </summary>
        /// <param name="uMedi"></param>
        /// <returns>媒体来源分页列表</returns>
        public Page<TUMedi> SearchUMediPage(TUMedi uMedi, PageUtil pageUtil) {
            // The total count comes from rerunning the query with a null pageUtil and taking
            // Count. When no pageUtil is given, the list is unpaged and no total is set.
            try {

                Page<TUMedi> page = new Page<TUMedi>();
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                List<TUMedi> uMediList = BusinessFacade.UMediBusiness.SearchUMediPage(uMedi, pageUtil);
                if (pageUtil != null) {
                    pageUtil.setTotalCount(BusinessFacade.UMediBusiness.SearchUMediPage(uMedi, null).Count);
                }
                page.List = uMediList;
                page.pageUtil = pageUtil;
                return page;

            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The caller's hotel code is kept unless it is blank. IsDisable is forced to 0, so only
        /// records marked enabled by that flag are matched.
        /// </summary>
        public IList<Hashtable> QueryUMediFeat(TUMedi uMedi) {
            try {
                if (string.IsNullOrWhiteSpace(uMedi.HotelCode)) {
                    //未酒店编号不需要前台传入酒店编号，避免酒店编号被串改
                    string hotelCode = UserService_Common.GetUser().HotelCode;
                    uMedi.HotelCode = hotelCode;
                }
                uMedi.IsDisable = 0;//删除标记，0启用，1为禁用      
                return BusinessFacade.UMediBusiness.QueryUMediFeat(uMedi);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Both the current user's hotel code and IsDisable = 0 are forced, so disabled media
        /// sources are left out.
        /// </summary>
        public IList<Hashtable> QueryUMedi(TUMedi uMedi) {
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                uMedi.IsDisable = 0;//删除标记，0启用，1为禁用      
                return BusinessFacade.UMediBusiness.QueryUMedi(uMedi);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 第三方查询媒体列表
        /// </summary>
        /// <param name="uMedi"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryUMedi_third(TUMedi uMedi) {
            // No hotel code is filled in. The filter is whatever the caller set, with only
            // IsDisable forced to 0.
            try {
                uMedi.IsDisable = 0;
                return BusinessFacade.UMediBusiness.QueryUMedi(uMedi);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询媒体来源
        /// </summary>
        /// <param name="uMedi"></param>
        /// <returns></returns>
        public IList<Hashtable> QuerUMediAccount(TUMedi uMedi) {
            // Scoped to the current user's hotel and to enabled records. The business layer's
            // QuerUMediAccount returns the rows as Hashtables.
            try {
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                uMedi.IsDisable = 0;//删除标记，0启用，1为禁用
                return BusinessFacade.UMediBusiness.QuerUMediAccount(uMedi);
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 分页查询媒体来源页面
        /// </summary>
        /// <param name="uMedi"></param>
        /// <returns>媒体来源分页列表</returns>
        public Page<Hashtable> QuerUMediAccountPage(TUMedi uMedi, PageUtil pageUtil) {
            // Scoped the same way as QuerUMediAccount. This method never calls setTotalCount;
            // pageUtil is returned as it comes back from the business layer.
            try {
                Page<Hashtable> page = new Page<Hashtable>();
                string hotelCode = UserService_Common.GetUser().HotelCode;
                uMedi.HotelCode = hotelCode;
                uMedi.IsDisable = 0;//删除标记，0启用，1为禁用
                IList<Hashtable> uMediList = BusinessFacade.UMediBusiness.QuerUMediAccountPage(uMedi, pageUtil);
                page.List = uMediList;
                page.pageUtil = pageUtil;
                return page;
            } catch (Exception ex) {
                throw new Exception(ex.Message);
            }
        }
        #endregion
    }
}
