/*
 * Checks a guest out of a room: it closes the accounts, writes the history order, removes the live
 * order, frees the room and tells the front desk. SaveOutNewMethod takes lists of rooms, reserve
 * rooms, history orders, order relations and accounts prepared by its caller, picks the entries
 * for one order, saves them, and branches on groupMark for standalone or team orders.
 * SaveCheckOutCustomer does a single check-out without such lists: it loads the live order and its
 * account data itself, refuses when Ye is nonzero, and builds each record before the same closing
 * steps. Both get the operator from User.GetUser() and use a self-service label when no user is
 * signed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess.SqlserverSource.Hotel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Room;
using MsgPush.Contract.Enums;
using MELREVIO.Server.NewModel.Hotel;
using System.Net.Sockets;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService
    {
        /// <summary>
        /// Persists one order's check-out from lists its caller built, matching entries by OrderNo,
        /// RoomCode or CheckInno. It never returns false: it returns true or throws, because any
        /// failure raises an exception that is rethrown with the room number in front. The lists
        /// updateOrderRelaList, updateRoomList, updateReserveRoomList, saveHistoryOrderList and
        /// thAccountAndAccStatList must not be null, since Find and foreach run on them without a
        /// null check. updateHistoryOrderRelaList may be null.
        /// </summary>
        public bool SaveOutNewMethod(string groupMark, TUOrder tuOrder, string hotelCode, string qlyHotelCode, bool flag, int countOrderRela, List<TRRoom> updateRoomList, List<TUReserveRoom> updateReserveRoomList, List<TUHistoryOrder> saveHistoryOrderList, List<TUCheckInLog> saveTUCheckInLogList, List<TUOrderRela> updateOrderRelaList, List<THAccountAndAccStatData> thAccountAndAccStatList, string classNo, TUTeam team, List<THAccounts> tHAccountsList,List<TUOrderRela> updateHistoryOrderRelaList)
        {
            // Assigned only on the success path or from calls whose false result throws, so the
            // final return always yields true.
            bool result;
            try
            {
                // Find returns the first entry whose accStatData belongs to this order, or null
                // when none does. A null result leaves accStatData null, which the later steps
                // check for.
                THAccountAndAccStatData accStatEntry = thAccountAndAccStatList.Find(x => { return x.accStatData != null && x.accStatData.OrderNo == tuOrder.OrderNo; });
                AccStatData accStatData = accStatEntry != null ? accStatEntry.accStatData : null;
                THAccounts tHAccounts = null;
                // Takes the first pending account whose No equals the order number, skipping
                // entries that hold only statistics data.
                foreach (THAccountAndAccStatData acc in thAccountAndAccStatList)
                {
                    if (acc.tHAccountData != null && acc.tHAccountData.No == tuOrder.OrderNo)
                    {
                        tHAccounts = acc.tHAccountData;
                        break;
                    }
                }
                THAccounts accountProduce;
                TUOrderRela tUOrderRelaObj;
                // Only the values "1" and "2" run branch-specific work. Any other groupMark skips
                // account and relation handling but still runs the shared steps from the room
                // update onward.
                if (groupMark == "1")//独立订单退房   groupMark
                {
                    // The comparison is case-sensitive and a null Cancel_Auto is treated as not
                    // cancelled, so the pending account is saved unless the value is exactly
                    // "yes".
                    if (!"yes".Equals(tuOrder.Cancel_Auto))//如果非取消自动计费
                    {
                        if (null != tHAccounts)
                        {
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(tHAccounts);
                        }
                    }
                    if (flag)//表示当前订单是最后一个是否需要全过程做该操作
                    {
                        // With one relation row the order has a single room, so every row in
                        // updateOrderRelaList is updated. With more rows only the history rows and
                        // this order's own row are touched.
                        if (countOrderRela == 1)//订单关系表只有一个，说明该订单就一个房间
                        {
                            foreach (TUOrderRela orderRelaObj in updateOrderRelaList)
                            {
                                BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(orderRelaObj, qlyHotelCode, hotelCode);
                            }
                        }
                        else
                        {
                            if (updateHistoryOrderRelaList != null)
                            {
                                foreach (TUOrderRela orderRelaObj in updateHistoryOrderRelaList)
                                {
                                    BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(orderRelaObj, qlyHotelCode, hotelCode);
                                }
                            }
                            // Stops at the first matching row. Any later rows with the same
                            // OrderNo are left as they are.
                            foreach (TUOrderRela orderRelaObj in updateOrderRelaList)//如果订单关系对象中的订单号和退房的订单号相同就执行下面操作
                            {
                                if (orderRelaObj.OrderNo == tuOrder.OrderNo)
                                {
                                    BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(orderRelaObj, qlyHotelCode, hotelCode);
                                    break;
                                }
                            }
                        }
                        SaveTUCheckInLog(tuOrder, hotelCode);
                    }
                    else
                    {
                        // This non-last path updates only this order's relation row and ignores
                        // the history relation list.
                        tUOrderRelaObj = updateOrderRelaList.Find(x => { return x.OrderNo == tuOrder.OrderNo; });
                        if (null != tUOrderRelaObj)
                        {
                            BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(tUOrderRelaObj, qlyHotelCode, hotelCode);//更新订单关系表其中订单号为退房订单号的记录
                        }

                        SaveTUCheckInLog(tuOrder, hotelCode);
                    }
                }
                else if (groupMark == "2")//团队退房   groupMark
                {
                    // transferSharedPayment stays true unless auto-billing is cancelled and
                    // tHAccountsList is empty. In that case the shared-payment postings are
                    // skipped.
                    bool cancelAuto = false; bool transferSharedPayment = true;
                    if (!"yes".Equals(tuOrder.Cancel_Auto))
                    {
                        if (null != tHAccounts)
                        {
                            // Tags the room charge with the team's RelaCode before saving, which
                            // links it to the team account.
                            tHAccounts.CustomAccNo = tuOrder.RelaCode;
                            BusinessFacade.HAccountsBusiness.SaveHAccounts(tHAccounts);
                        }
                    }
                    else
                    {
                        if (null != accStatData)
                        {
                            if (null != tHAccounts)
                            {
                                // When auto-billing is cancelled the pending charge is not saved,
                                // so its amount is removed from GFE. For example, GFE 300 and
                                // Money 100 leave 200 to transfer. If Money is null the lifted
                                // subtraction gives null, and the HasValue check below then skips
                                // the transfer.
                                accStatData.GFE = accStatData.GFE -tHAccounts.Money;
                            }
                        }
                        cancelAuto = true;
                    }
                    if (tHAccountsList.Count == 0)
                    {
                        if (cancelAuto)
                        {
                            transferSharedPayment = false;
                        }
                    }
                    // Each matching team account is written back as a new entity that carries only
                    // Id and CustomAccNo.
                    foreach (THAccounts tahacounts in tHAccountsList)
                    {
                        if (tahacounts.No == tuOrder.OrderNo)
                        {
                            BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts { Id = tahacounts.Id, CustomAccNo = tahacounts.CustomAccNo });
                        }
                    }
                    if (transferSharedPayment)
                    {
                        if (null != accStatData)
                        {
                            if (accStatData.GFE.HasValue)
                            {
                                // A GFE of zero or null produces no postings. Otherwise two
                                // postings of the same amount are saved in order: an income entry
                                // on the room order that points to the team's RelaCode, and an
                                // outgoing entry on the team's RelaCode that points back to the
                                // room order. team must be non-null here because its Name goes
                                // into both details.
                                if (accStatData.GFE != 0)
                                {
                                    //公付收入
                                    accountProduce = new THAccounts { No = tuOrder.OrderNo, RoomCode = tuOrder.RoomCode, RoomNo = tuOrder.RoomNo, BusinessType = "YW-JS-GZ-GFR", BusinessDetail = "团队(" + team.Name + ")公付入", Money = accStatData.GFE, CustomAccNo = tuOrder.RelaCode, Num = 1, ClassNo = classNo, ArchivesNo = tuOrder.ArchivesNo, Creater = Constants.DefaultId, Remark = "", PaymentMethod = "ZFFS-QT", HotelCode = hotelCode };
                                    // If this save fails, the exception stops the check-out before
                                    // the outgoing entry is attempted.
                                    result = BusinessFacade.HAccountsBusiness.SaveHAccounts(accountProduce);
                                    if (!result)
                                    {
                                        throw new Exception("团队(" + team.Name + ")公付入保存失败！");
                                    }
                                    accountProduce = new THAccounts { No = tuOrder.RelaCode, RoomCode = null, RoomNo = null, BusinessType = "YW-JS-GZ-GFC", BusinessDetail = "给房间(" + tuOrder.RoomNo + ")公付出", Money = accStatData.GFE, CustomAccNo = tuOrder.OrderNo, Num = 1, ClassNo = classNo, ArchivesNo = null, Creater = Constants.DefaultId, Remark = "", PaymentMethod = "ZFFS-QT", HotelCode = hotelCode };
                                    result = BusinessFacade.HAccountsBusiness.SaveHAccounts(accountProduce);
                                    if (!result)
                                    {
                                        throw new Exception("团队(" + team.Name + ")公付出保存失败！");
                                    }
                                }
                            }
                        }
                    }
                    tUOrderRelaObj = updateOrderRelaList.Find(x => { return x.OrderNo == tuOrder.OrderNo; });
                    if (null != tUOrderRelaObj)
                    {
                        // In the team branch a failed relation update throws. The standalone
                        // branch ignores the same call's result.
                        result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(tUOrderRelaObj, qlyHotelCode, hotelCode);
                        if (!result)
                        {
                            throw new Exception("操作订单关系失败");
                        }
                    }
                    SaveTUCheckInLog(tuOrder, hotelCode);
                }

                // Matched by RoomCode rather than OrderNo. The room service is looked up by the
                // name "RoomService" on every call.
                TRRoom room = updateRoomList.Find(x => { return x.RoomCode == tuOrder.RoomCode; });
                if (room != null)
                {
                    IRRoomService roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                    roomService.UpdateRRoom_code(room);
                }
                TUReserveRoom reserveRoom = updateReserveRoomList.Find(x => x.OrderNo == tuOrder.OrderNo);//更新预定排房信息表
                if (reserveRoom != null)
                {
                    // Constants.UPDATERESERVEERROR is appended to the message so the failure can
                    // be identified when it is wrapped at the end.
                    result = BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(reserveRoom, qlyHotelCode, hotelCode);
                    if (!result)
                    {
                        throw new Exception("更新预订排房信息失败:" + Constants.UPDATERESERVEERROR);
                    }
                }

                // History orders are keyed by CheckInno. A history row is written only when one
                // was prepared for this order.
                TUHistoryOrder historyOrder = saveHistoryOrderList.Find(x => x.CheckInno == tuOrder.OrderNo);
                if (historyOrder != null)
                {
                    BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(historyOrder, qlyHotelCode, hotelCode, 1);//生成历史订单
                }

                // The live order is deleted only after the history order is written, so the order
                // data exists in one of the two tables at every step.
                result = BusinessFacade.UOrderBusiness.DeleteUOrder(tuOrder, qlyHotelCode, hotelCode);//删除订单
                if (!result)
                {
                    throw new Exception("操作订单失败");
                }

                if (null != accStatData)
                {
                    // A total of zero records an anomaly for the room and writes a
                    // zero-consumption check-in log. A null total is not equal to zero and records
                    // nothing.
                    if (accStatData.Zxf == 0)
                    {
                        // A signed-in user's name is used when there is one. Otherwise the entry
                        // is attributed to the self-service label.
                        string operatorName = string.Empty;
                        if (null != User.GetUser())
                        {
                            operatorName = User.GetUser().Name;
                        }
                        else
                        {
                            operatorName = "自助机";
                        }
                        BusinessFacade.RAnomalyBusiness.SaveRAnomaly(new TRAnomaly { AnomalyTypeCode = Constants.YDLXF, RoomCode = tuOrder.RoomCode, Employee = operatorName, HotelCode = hotelCode }, qlyHotelCode, hotelCode);
                        TUCheckInLog log = new TUCheckInLog();
                        log.HotelCode = hotelCode;
                        THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                        if (null != user)
                        {
                            log.Ip = user.Ip;
                        }
                        log.Creater = operatorName;
                        log.RoomNo = tuOrder.RoomNo;
                        log.OrderNo = tuOrder.OrderNo;
                        log.Name = tuOrder.Name;
                        log.Price = tuOrder.Price;
                        log.BusinessType = MELREVIO.Server.Common.Logtype.GetBusinesstype("订单异动日志", "零消费退房");
                        log.BusinessDetail = "订单异动日志(零消费退房" + "/房间号:" + tuOrder.RoomNo + ")";
                        // Takes the first two characters of the resolved business type as the
                        // major type. GetBusinesstype must therefore return a string of at least
                        // two characters, or Substring throws.
                        log.Bigbusinesstype = log.BusinessType.Substring(0, 2);
                        log.CreateTime = DateTime.Now;
                        BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
                    }
                }

                // Receives accStatData even when it is null, so the shared check-out steps must
                // accept a missing statistics entry.
                OutCommonMethod(tuOrder, hotelCode, qlyHotelCode, accStatData);// 退房一般方法;
                // The lock records for this hotel and room are deleted only when the search finds
                // at least one.
                var lockRecords = BusinessFacade.RRoomBusiness.SearchTRLockRecord(new TRLockRecord { HotelCode = hotelCode, RoomNo = tuOrder.RoomNo }).ToList();
                if (lockRecords != null && lockRecords.Count > 0)
                {
                    BusinessFacade.RRoomBusiness.DeleteTRLockRecord(new TRLockRecord { HotelCode = hotelCode, RoomNo = tuOrder.RoomNo });//退房后删除房间排它锁
                }

                //删除续房定时器
                QuartzBusiness.GetInstance().DelJobCopy(tuOrder.OrderNo, hotelCode);
                // Runs after the scheduled job is removed, so no renewal job is left for an order
                // that no longer exists.
                SaveBusiness(tuOrder, hotelCode);

                // HouseTx is always called, but its result only decides whether the front-desk
                // notification below is pushed.
                bool tx = HouseTx();

                //调用房间同步服务
                if (!String.IsNullOrWhiteSpace(tuOrder.RoomNo))
                {
                    if (tx)
                    {
                        // The sender is the current user's UserId, or an empty string when nobody
                        // is signed in.
                        ChannelManager.Instance.PushNotificationMsg(tuOrder.RoomNo + "号房间已退房",
                                                MsgType.RoomChanged, new List<Module>() { Module.FrontDesk },
                                                Service.Common.User.GetUser() != null ? Service.Common.User.GetUser().UserId : string.Empty, hotelCode, "无动作");
                    }

                }

                result = true;
            }
            catch (Exception ex)
            {
                // Every failure ends here. The new message combines the room number with the inner
                // message, and the inner exception object is not attached.
                throw new Exception(tuOrder.RoomNo + "退房失败" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Checks out one order by itself. A blank hotelCode and an order that is not in house
        /// return a Failure response. A blank OrderNo, an unbalanced account or any later error
        /// throws. Success is reported only after every step has run.
        /// </summary>
        public CheckOutResponse SaveCheckOutCustomer(TUOrder tuOrder, string hotelCode, string thirdType)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(hotelCode))
                {
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.Failure, ResultRemark = "酒店代码不能为空！" };
                }
                if (string.IsNullOrWhiteSpace(tuOrder.OrderNo))
                {
                    throw new Exception("订单号不能为空！");
                }

                var cblx = tuOrder.GroupMark;
                string orderRelaCode = "";
                // Uses the first shift with Whether 0 for the hotel as the current shift. At least
                // one such shift must exist, because .No is read from the result of
                // FirstOrDefault.
                var shiftCode = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelCode }).FirstOrDefault().No;
                // First() throws when no hotel matches hotelCode. The exception reaches the caller
                // through the rethrow below.
                var qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
                // Only an order still in the live order table can be checked out. A missing order
                // returns Failure before anything is written.
                var order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = tuOrder.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                if (null == order)
                {
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.Failure, ResultRemark = "该订单不是在住订单请核实!" };
                }
                // Stored values overwrite the caller's fields, so the logs, history and deletion
                // below use the database's data rather than the request's.
                tuOrder.OrderSource = order.OrderSource;
                tuOrder.OrderType = order.OrderType;
                tuOrder.ThirdOrderNo = order.ThirdOrderNo;
                tuOrder.ArchivesNo = order.ArchivesNo;
                tuOrder.Name = order.Name;
                tuOrder.CredNo = order.CredNo;
                tuOrder.InCreater = order.InCreater;
                tuOrder.RoomTypeCode = order.RoomTypeCode;
                AccStatData accStatData=null;
                THAccounts tHAccounts=null;
                // The Cancel_Auto flag is passed in, so the account data returned already reflects
                // whether auto-billing is cancelled.
                THAccountAndAccStatData thAccountAndAccStatData = GetSingleAccStatData(tuOrder, hotelCode,tuOrder.Cancel_Auto);
                if (null != thAccountAndAccStatData)
                {
                    if (null != thAccountAndAccStatData.accStatData)
                    {
                        accStatData = thAccountAndAccStatData.accStatData;
                    }
                    if (null != thAccountAndAccStatData.tHAccountData)
                    {
                        tHAccounts = thAccountAndAccStatData.tHAccountData;
                    }
                }
                if (!"yes".Equals(tuOrder.Cancel_Auto))
                {
                    if (null != tHAccounts)
                    {
                        // The pending charge is saved before the balance check below. A refused
                        // check-out therefore still keeps this charge.
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(tHAccounts);
                    }
                }
                // A null Ye is allowed through. A Ye of 50 or -50 throws, and only exactly 0 lets
                // the check-out continue.
                if (null != accStatData && accStatData.Ye.HasValue)
                {
                    if (accStatData.Ye != 0)
                    {
                        throw new Exception("账务未平不能退房");
                    }
                }

                // Built from scratch instead of taken from a list. RelaCode is the empty string
                // set above, the state is Constants.RZZT4, and the shift and time record when the
                // bill was closed.
                TUOrderRela tUOrderRelaObj = new TUOrderRela();
                tUOrderRelaObj.Hotelcode = hotelCode;
                tUOrderRelaObj.RelaCode = orderRelaCode;
                tUOrderRelaObj.OrderNo = tuOrder.OrderNo;
                tUOrderRelaObj.InState = Constants.RZZT4;
                tUOrderRelaObj.InvoicShift = shiftCode;
                tUOrderRelaObj.InvoicTime = DateTime.Now;
                tUOrderRelaObj.InvoicState = Constants.JZZT3;//结账
                if (null != User.GetUser())
                {
                    tUOrderRelaObj.InvoicCreater = User.GetUser().UserId;
                }
                else
                {
                    tUOrderRelaObj.InvoicCreater = "自助机退房";
                }
                    // The result is used only to decide whether the cancel-auto-billing log below
                    // is written.
                    var result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(tUOrderRelaObj, qlyHotelCode, hotelCode);//更新订单关系表其中订单号为退房订单号的记录

                {
                    // The log is written only when auto-billing was cancelled and the relation
                    // update succeeded.
                    if ("yes".Equals(tuOrder.Cancel_Auto))
                    {
                        if (result)
                        {
                            TUCheckInLog log = new TUCheckInLog();
                            log.HotelCode = hotelCode;
                            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                            if (null != user)
                            {
                                log.Ip = user.Ip;
                                // Unlike the zero-consumption log, this log uses the user's Name
                                // as creator and has no Ip when nobody is signed in.
                                log.Creater = user.Name;
                            }
                            else
                            {
                                log.Creater = "自助机";
                            }
                            log.RoomNo = tuOrder.RoomNo;
                            log.OrderNo = tuOrder.OrderNo;
                            log.Name = tuOrder.Name;
                            log.Price = tuOrder.Price;
                            log.BusinessType = MELREVIO.Server.Common.Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                            log.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + tuOrder.RoomNo + "房间价格:" + log.Price + ")";
                            log.Bigbusinesstype = log.BusinessType.Substring(0, 2);
                            log.CreateTime = DateTime.Now;
                            BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
                        }
                    }

                    //使房间状态为已打扫
                    TRRoom room = new TRRoom();
                    room.RoomCode = tuOrder.RoomCode;
                    // The room is set to Constants.VD with an empty service state, whatever state
                    // it held before.
                    room.RoomStateCode = Constants.VD;
                    room.RoomServiceStateCode = "";
                    IRRoomService roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
                    roomService.UpdateRRoom_code(room);

                    TUReserveRoom reserveRoom = new TUReserveRoom();
                    reserveRoom.OrderNo = tuOrder.OrderNo;
                    reserveRoom.Hotelcode = hotelCode;
                    reserveRoom.State = "3";//表示退房
                    BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(reserveRoom, qlyHotelCode, hotelCode);//更新预定排房信息表

                    TUHistoryOrder historyOrder = new TUHistoryOrder();
                    // The history order is built from the stored order, the statistics data, which
                    // may be null, and the current shift. The empty object created on the line
                    // above is replaced.
                    historyOrder = GetTUHistoryOrder(order, accStatData, shiftCode);
                    BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(historyOrder, qlyHotelCode, hotelCode, 1);//生成历史订单
                    // The deletion comes after the history order is saved, as in SaveOutNewMethod.
                    BusinessFacade.UOrderBusiness.DeleteUOrder(tuOrder, qlyHotelCode, hotelCode);//删除订单

                    if (null!=accStatData)
                    {
                        // Repeats the zero-consumption handling of SaveOutNewMethod: an anomaly
                        // record plus a check-in log attributed to the operator or the
                        // self-service label.
                        if (accStatData.Zxf == 0)
                        {
                            string operatorName = string.Empty;
                            if (null != User.GetUser())
                            {
                                operatorName = User.GetUser().Name;
                            }
                            else
                            {
                                operatorName = "自助机";
                            }
                            BusinessFacade.RAnomalyBusiness.SaveRAnomaly(new TRAnomaly { AnomalyTypeCode = Constants.YDLXF, RoomCode = tuOrder.RoomCode, Employee = operatorName, HotelCode = hotelCode }, qlyHotelCode, hotelCode);
                            TUCheckInLog log = new TUCheckInLog();
                            log.HotelCode = hotelCode;
                            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                            if (null != user)
                            {
                                log.Ip = user.Ip;
                            }
                            log.Creater = operatorName;
                            log.RoomNo = tuOrder.RoomNo;
                            log.OrderNo = tuOrder.OrderNo;
                            log.Name = tuOrder.Name;
                            log.Price = tuOrder.Price;
                            log.BusinessType = MELREVIO.Server.Common.Logtype.GetBusinesstype("订单异动日志", "零消费退房");
                            log.BusinessDetail = "订单异动日志(零消费退房" + "/房间号:" + tuOrder.RoomNo + ")";
                            log.Bigbusinesstype = log.BusinessType.Substring(0, 2);
                            log.CreateTime = DateTime.Now;
                            BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
                        }
                    }

                    OutCommonMethod(tuOrder, hotelCode, qlyHotelCode, accStatData);//退房一般方法

                    // The exclusive room lock is cleared only if a record exists for this hotel
                    // and room number.
                    var lockRecords = BusinessFacade.RRoomBusiness.SearchTRLockRecord(new TRLockRecord { HotelCode = hotelCode, RoomNo = tuOrder.RoomNo }).ToList();
                    if (lockRecords != null && lockRecords.Count > 0)
                    {
                        BusinessFacade.RRoomBusiness.DeleteTRLockRecord(new TRLockRecord { HotelCode = hotelCode, RoomNo = tuOrder.RoomNo });//退房后删除房间排它锁
                    }

                    //删除续房定时器
                    QuartzBusiness.GetInstance().DelJobCopy(tuOrder.OrderNo, hotelCode);
                    SaveBusiness(tuOrder, hotelCode);

                    // As in SaveOutNewMethod, the push below is sent only when HouseTx returns
                    // true and the room number is not blank.
                    bool tx = HouseTx();

                    //调用房间同步服务
                    if (!String.IsNullOrWhiteSpace(tuOrder.RoomNo))
                    {
                        if (tx)
                        {
                            ChannelManager.Instance.PushNotificationMsg(tuOrder.RoomNo + "号房间已退房",
                                                    MsgType.RoomChanged, new List<Module>() { Module.FrontDesk },
                                                    Service.Common.User.GetUser() != null ? Service.Common.User.GetUser().UserId : string.Empty, hotelCode, "无动作");
                        }
                    }


                    // Runs the third-party check-out steps with an empty TRRoom, after all local
                    // records have been updated.
                    OutThirdCommonMethod(tuOrder, new TRRoom(), qlyHotelCode, hotelCode);
                    // Adds the room code to the session's room list so that session code can see
                    // the changed room.
                    SessionEx.AddRoomListToSeeion(tuOrder.RoomCode);
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original exception and its stack trace, unlike the
                // message-wrapping catch in SaveOutNewMethod.
                throw;
            }
            // Reached only when no step threw. Ignored results, such as the reserve-room update,
            // do not stop a Success response.
            return new CheckOutResponse { ResultCode = ResultCodeEnum.Success, ResultRemark = "退房成功" };
        }
    }
}
