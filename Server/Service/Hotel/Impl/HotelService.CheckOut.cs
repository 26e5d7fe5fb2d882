/*
 * Checks a guest out of a hotel room, or closes a whole team account, and then moves the live
 * order into order history. The method first works out the hotel code, the enterprise group code
 * (qcode) and the open shift. It then takes one of three routes: a team checkout with no room, a
 * checkout from a linked-room group, or a single-room checkout that may first move the room's
 * charges onto its team. Each route requires a zero account balance before it marks the relation
 * rows as checked out. The shared tail writes the history row, sets the room to VD, deletes the
 * live order, settles member points and balance, and notifies the queue, police, door-lock, IPTV
 * and other interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common.ThirdSale;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.PMS.TaskWork;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sms;
using MsgPush.Contract.Enums;
using Quartz;
using Quartz.Impl;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,IHCheckinAnalysisbyStandandServive,IHEventMainService,IHEventPointExchRoomLogService,
        IHotelService,IHBusinessService,IHBusinessRemarkService,INaviGationService,IPoliceService,ISaveOutService,IHUnitAccountService,IPrintDataService,IBankAccountService,IDeptService,IEmplService,IUserService,IUserHotelService,IPermissionService,IRoleService,IRolePermService,IUserRoleService,IHLinkService,IUpdateLogService
        ,ISysConstantService,IThStandardService,IHSettlementService,IHShiftService,IHModuleConstService,IHXmlUpdownService,IGetServerTime,ISysHzService,IHBillNoMaintenanceService,IHBillRelatedService,IHPrintHistoryService,IHMessageService,IHInvoiceRecordsService,
        IHGuestcontrolService, IHAccountBookService, IHChangeOrderService,ISysConfigService, IHPhoneService
    {
        #region 退房功能
        #region SaveOut

        /// <summary>
        /// Returns a status text, null when no live order is found, or a member error constant.
        /// Every path except the team checkout reads Order.OrderNo, Room.HotelCode and
        /// historyOrder.Other, so callers must supply all three for a room checkout. uOrderRela
        /// supplies RelaCode, GroupMark and, optionally, the hotel code.
        /// </summary>
        public string SaveOut(TUOrderRela uOrderRela, TUOrder Order, TRRoom Room,TUHistoryOrder historyOrder)
        {
            // Any failure is rethrown as a plain Exception that carries only the message, so
            // callers lose the original exception type and stack trace.
            try
            {
            TUOrder tuoNew;
            // The time is taken once so that InvoicTime, OutTime and the team OutTime written
            // below all share the same instant.
            DateTime dqSys = DateTime.Now;
            string Hotelcode = null;
            // The hotel code from the relation wins; only when it is empty does the logged-in
            // user's hotel code apply.
            Hotelcode = uOrderRela.Hotelcode;
            if (String.IsNullOrEmpty(uOrderRela.Hotelcode))
            {
                Hotelcode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            }
            // First() needs a matching hotel row. qcode goes, together with Hotelcode, into every
            // *_no, Update and Save call below that takes both.
            string qcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = Hotelcode }).First().QlyHotelCode;//企业集团编码
           
            var o_Rela = new TUOrderRela();
            o_Rela.Hotelcode = Hotelcode;
            o_Rela.RelaCode = uOrderRela.RelaCode;
            var uHAccounts = new THAccounts();
            uHAccounts.HotelCode = Hotelcode;
            // Reads the open shift (Whether = 0). An open shift must exist, because .No is read
            // straight off FirstOrDefault().
            string zbClassNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = Hotelcode, Whether = 0 }, null).FirstOrDefault().No;//当前班次
            // Set to true only when the last checked-in room of a linked-room group leaves. It
            // later picks the "联房退房成功" return and skips the interface notifications at the end.
            bool ydBoolYesOrNo = false;
            // Only state-2 messages with "{" and "}" and the option "ClearRoom" qualify. The text
            // between the first "{" and the first "}" is converted to an integer and back to a
            // string, so it must equal Room.IntCode in integer form. Matching messages are set to
            // state 8.
            if (HousekeepingSet() && Room != null && Order != null)  //开启客房状态联动设置  增加从pda端发来的确认退房（变为脏房客人已走）消息
            {
                List<THMessage> skMsglist = BusinessFacade.HMessageBusiness.SearchHMessage(new THMessage { HotelCode = Hotelcode, MsgState = 2 });
                IEnumerable<THMessage> resList = skMsglist.Where(y => y.MsgBody.Contains("{") && y.MsgBody.Contains("}")).Where(y => MELREVIO.Server.Common.Utils.Utils.ToInt32(y.MsgBody.Substring(y.MsgBody.IndexOf("{") + 1, y.MsgBody.IndexOf("}") - y.MsgBody.IndexOf("{") - 1)).ToString() == Room.IntCode && "ClearRoom".Equals(y.MsgOption));
                resList.ToList().ForEach(p => BusinessFacade.HMessageBusiness.UpdateHMessage(new THMessage { Id = p.Id, MsgState = 8 }));
            }
            // A team checkout is recognised only by GroupMark "2" with all three of Order, Room
            // and historyOrder null. Any non-null argument sends the call down the room paths
            // instead.
            if (uOrderRela.GroupMark == "2" && Order == null && Room == null && historyOrder == null)//退团
            {
                o_Rela.InState = null;
                uHAccounts.No = null;
                uHAccounts.RelaCode = o_Rela.RelaCode;
                // No is cleared, so the balance covers every account under RelaCode. Any nonzero
                // sum, positive or negative, stops the team checkout.
                decimal yuemone = BusinessFacade.HAccountsBusiness.SelectHAccountsYue(uHAccounts);
                if (yuemone != 0)
                {
                    throw new Exception("账务未平不能退团");
                }
                BusinessFacade.UTeamBusiness.UpdateUTeam(new TUTeam { RelaCode = uOrderRela.RelaCode, OutTime = dqSys });
                // The team's own relation row is keyed with RelaCode as its OrderNo.
                o_Rela.OrderNo = uOrderRela.RelaCode;
                o_Rela.InState = Constants.RZZT4;
                o_Rela.InvoicShift = zbClassNo;
                o_Rela.InvoicTime = dqSys;
                o_Rela.InvoicState = Constants.JZZT3;
                // This path reads UserId straight from the logged-in user, without the "自助机"
                // fallback used by the room paths.
                o_Rela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                bool result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(o_Rela, qcode, Hotelcode);
                if (result)
                {
                    return "退团成功";
                }
                else
                {
                    throw new Exception("退团失败");
                }
            }

            // When no live order matches this order number and hotel, the method returns null
            // before any order or account is changed. Only the message update above may already
            // have run.
            tuoNew = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = Order.OrderNo, Hotelcode = Hotelcode }).FirstOrDefault();
            if (tuoNew == null)
            {
                return null;
            }
            uOrderRela.Hotelcode = Hotelcode;
            if (Order != null)
            {
                Order.Hotelcode = Hotelcode;
            }
            Room.HotelCode = Hotelcode;
            // From here on, balance queries through uHAccounts target only this order, unless a
            // later branch replaces No.
            uHAccounts.No = Order.OrderNo;

            // GroupMark "1" is a linked-room group. InState "3" limits the search to relation rows
            // still checked in, so a count of 2 or more means other rooms remain after this one.
            if (uOrderRela.GroupMark == "1")
            {
                o_Rela.InState = "3";
                IList<TUOrderRela> exitCheckinRooms = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(o_Rela);
                if (exitCheckinRooms.Count > 1)//判断团单：1.是否还有其他房间未退  2.本次退的是主单houseMainFlag=1还是子单houseMainFlag=0 3.是否自动计费 3.是否删除账务
                {
                    //需要手动更改自动计费项目状态，这样退掉的房间才没有自动计费
                    if (!"yes".Equals(Order.Cancel_Auto))
                    {
                        // The returned amount is ignored here. Only the last-room branch subtracts
                        // it from the balance.
                        GetAuto(uOrderRela.RelaCode, Order.OrderNo, Hotelcode);
                    }
                    // This room is marked out but given invoice state JZZT1, not the settled
                    // JZZT3. No balance check is made, so its account stays open with the group.
                    o_Rela.OrderNo = Order.OrderNo;
                    o_Rela.InvoicState = Constants.JZZT1;
                    o_Rela.InState = Constants.RZZT4;
                    bool result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(o_Rela, qcode, Hotelcode);
                    // The log is written only when the caller asked to cancel auto billing and the
                    // relation update returned true.
                    if ("yes".Equals(Order.Cancel_Auto))
                    {
                        if (result) //退房取消自动计费增加日志记录
                        {
                            TUCheckInLog checkInLog = new TUCheckInLog();
                            checkInLog.HotelCode = Hotelcode;
                            // When there is no logged-in user, the log records "自助机" as creator
                            // and leaves Ip unset.
                            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                            if (user != null)
                            {
                                checkInLog.Ip = user.Ip;
                                checkInLog.Creater = user.Name;
                            }
                            else
                            {
                                checkInLog.Creater = "自助机";
                            }
                            checkInLog.RoomNo = Order.RoomNo;
                            checkInLog.OrderNo = Order.OrderNo;
                            checkInLog.Name = Order.Name;
                            checkInLog.Price = Order.Price;
                            checkInLog.BusinessType =Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                            checkInLog.BusinessDetail = "订单异动日志（取消自动计费：房间号："+ checkInLog.RoomNo +"房间价格:"+checkInLog.Price+")";
                            // BusinessType must be at least two characters, or Substring throws
                            // and the whole checkout fails through the catch.
                            checkInLog.Bigbusinesstype = checkInLog.BusinessType.Substring(0, 2);
                            checkInLog.CreateTime =DateTime.Now;
                            BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkInLog);
                        }
                    }

                }
                else if (exitCheckinRooms.Count == 1)/* 
						 * 如果本次退的房间只有一个， 需要1.判断是否平账，如果有帐未平则提示，如果平则
						 * 1.删除所有账务与
						 */
                {
                    // InState is cleared so the search returns the group's rows in any stay state.
                    // The filter then keeps only the unsettled ones, with invoice state "0" or
                    // "1".
                    o_Rela.InState = null;
                    IList<TUOrderRela> orders = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(o_Rela);
                    orders = orders.Where(x => x.InvoicState == "0" || x.InvoicState == "1").ToList();
                    string orderNoInStr = "";
                    foreach (TUOrderRela order in orders)
                    {
                        // Builds a quoted list for WhereInNo. For orders A1 and A2 the loop gives
                        // "'A1','A2'," and the trim below removes the trailing comma. With no
                        // orders the list stays "".
                        orderNoInStr += '\'' + order.OrderNo + "',";
                    }
                    if (!String.IsNullOrEmpty(orderNoInStr))
                    {
                        orderNoInStr = orderNoInStr.Substring(0, orderNoInStr.Length - 1);
                    }
                    uHAccounts.No = null;
                    uHAccounts.WhereInNo = orderNoInStr;
                    // The group-wide balance is reduced by the amount GetAuto returns. For
                    // example, a balance of 150 with GetAuto returning 150 gives 0 and passes.
                    // With Cancel_Auto "yes", money stays 0 and the same 150 throws.
                    decimal Balance = BusinessFacade.HAccountsBusiness.SelectHAccountsYue(uHAccounts);
                    decimal money = 0;
                    if (!"yes".Equals(Order.Cancel_Auto))
                    {
                        money = GetAuto(uOrderRela.RelaCode, Order.OrderNo,  Hotelcode);
                    }
                    Balance = Balance - money;
                    if (Balance != 0)
                    {
                        throw new Exception("账务未平不能退房");
                    }
                    // o_Rela is reused, so each pass overwrites OrderNo and the settlement fields
                    // before updating that order. Each unsettled order in the group, this one
                    // included, ends as RZZT4 and JZZT3 under the same shift and time.
                    foreach (TUOrderRela rela in orders)
                    {
                        o_Rela.OrderNo = rela.OrderNo;
                        o_Rela.InState = Constants.RZZT4;
                        o_Rela.InvoicShift = zbClassNo;
                        o_Rela.InvoicTime = dqSys;
                        o_Rela.InvoicState = Constants.JZZT3;
                        if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                        {
                            o_Rela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                        }
                        else
                        {
                            o_Rela.InvoicCreater = "自助机退房";
                        }
                        BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(o_Rela, qcode, Hotelcode);
                    }
                    // Unlike the other branches, this log does not depend on an update result.
                    if ("yes".Equals(Order.Cancel_Auto))
                    {
                        
                            TUCheckInLog checkInLog = new TUCheckInLog();
                            checkInLog.HotelCode = Hotelcode;
                            if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                            {
                                THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                                checkInLog.Ip = user.Ip;
                                checkInLog.Creater = user.Name;
                            }
                            else
                            {
                                checkInLog.Creater = "自助机";
                            }
                            checkInLog.RoomNo = Order.RoomNo;
                            checkInLog.OrderNo = Order.OrderNo;
                            checkInLog.Name = Order.Name;
                            checkInLog.Price = Order.Price;
                            checkInLog.BusinessType = Logtype.GetBusinesstype("订单异动日志","取消自动计费");
                            checkInLog.BusinessDetail = "订单异动日志（取消自动计费：房间号："+ checkInLog.RoomNo +"房间价格:"+checkInLog.Price+")";
                            checkInLog.Bigbusinesstype = checkInLog.BusinessType.Substring(0, 2);
                            checkInLog.CreateTime = DateTime.Now;
                            BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkInLog);
                            
                        }
                    ydBoolYesOrNo = true;
                }
            }
            else//非团队退的情况
            {
                //需要手动更改自动计费项目状态，这样退掉的房间才没有自动计费
                if (!"yes".Equals(Order.Cancel_Auto))
                {
                    // Single-room path. Auto billing stops unless Cancel_Auto is "yes", and the
                    // returned amount is not used.
                    GetAuto(uOrderRela.RelaCode, Order.OrderNo,  Hotelcode);
                }
                if (uOrderRela.GroupMark == "2")//如果是团队统一转账，需要转账之后再删除账目
                {
                    // Team member with unified transfer. The order's "YW-SR" entries are matched
                    // against the team's project mappings, found through team.MaleCode. The first
                    // mapping whose ProjectCode prefixes an entry's BusinessType moves that entry
                    // to the team by setting CustomAccNo to RelaCode.
                    List<THAccounts> accounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = Hotelcode, No = Order.OrderNo });
                    IEnumerable<THAccounts> forchatge = accounts.Where(x => x.BusinessType.StartsWith("YW-SR"));
                    decimal xiaofeimoney = 0;//这一定是负数,可以在给团队出账的时候叠加上
                    TUTeam team = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = uOrderRela.RelaCode }).FirstOrDefault();
                    string mapCode = team.MaleCode;//团队的业务类型和团队结算中的业务类型映射关系，此项目编码已在settlementSet中改动
                    IList<TUProjectRela> mappings = BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(new TUProjectRela { ModelCode = mapCode });
                    foreach (THAccounts chatge in forchatge)//如果是消费账，循环mapping找到这条账和团队对应的，转入，且把这条账的客户账号改为此团队的rela账号
                    {
                        foreach (TUProjectRela map in mappings)
                        {
                            if (chatge.BusinessType.StartsWith(map.ProjectCode))
                            {
                                BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts { Id = chatge.Id, CustomAccNo = team.RelaCode });
                                // Sums the moved amounts, counting null as 0. For example, moved
                                // entries of 100 and 50 give 150.
                                xiaofeimoney += chatge.Money ?? 0;
                                break;
                            }
                        }
                    }
                    // A nonzero sum posts a matching pair for the same amount: "YW-JS-GZ-GFR" on
                    // the room's order and "YW-JS-GZ-GFC" on the team. Each entry names the other
                    // side in CustomAccNo.
                    if (xiaofeimoney != 0)
                    {
                        string ClassNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = Hotelcode }, null).FirstOrDefault().No;//当前班次
                        THAccounts guestAccount = new THAccounts { No = Order.OrderNo, RoomCode = Order.RoomCode, RoomNo = Order.RoomNo, BusinessType = "YW-JS-GZ-GFR", BusinessDetail = "团队(" + team.Name + ")公付入", Money = xiaofeimoney, CustomAccNo = team.RelaCode, Num = 1, ClassNo = ClassNo, ArchivesNo = Order.ArchivesNo, Creater = Constants.DefaultId, Remark = "", PaymentMethod = "ZFFS-QT", HotelCode = Hotelcode };
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(guestAccount);//给客人增加账务
                        THAccounts team_Account = new THAccounts { No = team.RelaCode, RoomCode = null, RoomNo = null, BusinessType = "YW-JS-GZ-GFC", BusinessDetail = "给房间(" + Order.RoomNo + ")公付出", Money = xiaofeimoney, CustomAccNo = Order.OrderNo, Num = 1, ClassNo = ClassNo, ArchivesNo = null, Creater = Constants.DefaultId, Remark = "", PaymentMethod = "ZFFS-QT", HotelCode = Hotelcode };
                        BusinessFacade.HAccountsBusiness.SaveHAccounts(team_Account);//给团队增加账务
                    }
                }

                // The balance check covers only this order and runs after any transfer pair has
                // been saved.
                decimal yuemone = BusinessFacade.HAccountsBusiness.SelectHAccountsYue(uHAccounts);
                if (yuemone != 0)
                {
                    throw new Exception("账务未平不能退房");
                }
                else
                {
                    // The single order is marked out and settled with the shift and time captured
                    // at the start.
                    o_Rela.OrderNo = Order.OrderNo;
                    o_Rela.InState = Constants.RZZT4;
                    o_Rela.InvoicShift = zbClassNo;
                    o_Rela.InvoicTime = dqSys;
                    o_Rela.InvoicState = Constants.JZZT3;
                    if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                    {
                        o_Rela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                    }
                    else
                    {
                        o_Rela.InvoicCreater = "自助机退房";
                    }
                    bool result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(o_Rela, qcode, Hotelcode);
                    if ("yes".Equals(Order.Cancel_Auto))
                    {
                        if (result) //退房取消自动计费增加日志记录
                        {
                            TUCheckInLog checkInLog = new TUCheckInLog();
                            checkInLog.HotelCode = Hotelcode;
                            THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                            if (user != null)
                            {
                                checkInLog.Ip = user.Ip;
                                checkInLog.Creater = user.Name;
                            }
                            else
                            {
                                checkInLog.Creater = "自助机";
                            }
                            checkInLog.RoomNo = Order.RoomNo;
                            checkInLog.OrderNo = Order.OrderNo;
                            checkInLog.Name = tuoNew.Name;
                            checkInLog.Price = Order.Price;
                            checkInLog.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                            checkInLog.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + checkInLog.RoomNo + "房间价格:" + checkInLog.Price + ")";
                            checkInLog.Bigbusinesstype = checkInLog.BusinessType.Substring(0, 2);
                            checkInLog.CreateTime = DateTime.Now;
                            BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkInLog);
                        }
                    }
                }
            }
            //退房后删除订单记录
            TUHistoryOrder hTUOrder = new TUHistoryOrder();
            // The order is read again by number alone for the history copy. A miss returns null
            // here, even though the relation rows are already updated.
            TUOrder tuord = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = Order.OrderNo }).FirstOrDefault();
            if (tuord == null)
            {
                return null;
            }
            // Operator id used for the invoice, the out fields and the push message, with "自助机"
            // when no user is logged in.
            string user_CZY;
            if (MELREVIO.Server.Service.Common.User.GetUser() != null)
            {
                user_CZY = MELREVIO.Server.Service.Common.User.GetUser().UserId;
            }
            else
            {
                user_CZY = "自助机";
            }
            hTUOrder.AccountInto = tuord.AccountTo;
            hTUOrder.ActivityCode = tuord.ActivityCode;
            hTUOrder.Address = tuord.Address;
            hTUOrder.MediCode = tuord.ArchivesNo;
            // A blank Breakfast becomes 0. Any other value must parse as a 16-bit integer, or the
            // conversion throws.
            hTUOrder.Breakfast = string.IsNullOrWhiteSpace(tuord.Breakfast) ? (short)0 : Convert.ToInt16(tuord.Breakfast);
            hTUOrder.CallFree = tuord.FreeTalk;
            hTUOrder.CallLevel = tuord.CallLevel == null ? null : tuord.CallLevel.ToString();
            hTUOrder.Channel = tuord.Channel;
            hTUOrder.CheckIntime = tuord.CheckInTime;
            hTUOrder.CreateTime = tuord.CreateTime;
            hTUOrder.Idnumber = tuord.CredNo;
            hTUOrder.Type = tuord.CredTypeCode;
            hTUOrder.CheckInno = tuord.OrderNo;
            hTUOrder.Days =tuord.Days;
            // DueCheckOutTime must be set. When the due date lies after today, Days is recounted
            // as whole days from check-in to now, with a minimum of 1. Check-in at 14:00 and
            // leaving at 11:00 the next day gives 0 days, which is stored as 1. Otherwise the
            // order's own Days is kept.
            DateTime orderTime = tuord.DueCheckOutTime.Value;
            if (orderTime.Date > System.DateTime.Now.Date)
            {
                orderTime = System.DateTime.Now;
                int days = orderTime.Subtract(tuord.CheckInTime.Value).Days;
                hTUOrder.Days = days == 0 ? 1 : days;
            }
            hTUOrder.Duecheckouttime = tuord.DueCheckOutTime;
            hTUOrder.Email = tuord.Email;
            hTUOrder.Hotelcode = tuord.Hotelcode;
            hTUOrder.InfoSecret = tuord.Secrecy == null ? null : tuord.Secrecy.ToString();
            hTUOrder.Inoperator = tuord.InCreater;
            hTUOrder.Inorder = tuord.InClassNo;
            hTUOrder.InvoiceNo = tuord.InvoiceNo;
            hTUOrder.IsHandPrice = tuord.IsHandPrice;//用户房价
            hTUOrder.MarketType = tuord.MarketType;
            hTUOrder.MediCode = tuord.MediCode;
            hTUOrder.MemberAccNo = tuord.MemberAccNo;//会员账户
            hTUOrder.Name = tuord.Name;//姓名
            hTUOrder.NeedBreakfast = tuord.NeedBreakfast;
            hTUOrder.OtherInfo = tuord.Others;
            hTUOrder.ParkNo = tuord.ParkNo;
            hTUOrder.Price = tuord.Price;
            hTUOrder.Remark = tuord.Remark;//备注
            hTUOrder.RoomCode = tuord.RoomCode;
            hTUOrder.RoomManageRemark = tuord.RoomManageRemark;
            hTUOrder.RoomManageState = tuord.RoomManageState;
            hTUOrder.Roomno = tuord.RoomNo;
            hTUOrder.Roomtypecode = tuord.RoomTypeCode;
            hTUOrder.Salesman = tuord.Salesman;
            hTUOrder.Spell = tuord.Spell;
            hTUOrder.Standard = tuord.Standard;
            hTUOrder.StandardType = tuord.StandardType == null ? null : tuord.StandardType.ToString();
            hTUOrder.UnitAccNo = tuord.UnitAccNo;
            hTUOrder.InvoicClassNo = zbClassNo;
            hTUOrder.InvoicOperator =user_CZY;
            hTUOrder.InvoicTime=dqSys;
            // Other is taken from the caller's historyOrder. Roomcharge is overwritten later, once
            // the account rows are loaded.
            hTUOrder.Other = historyOrder.Other;
            hTUOrder.Roomcharge = historyOrder.Roomcharge;
            hTUOrder.OutTime = dqSys;
            hTUOrder.Outoperator = user_CZY;
            hTUOrder.Outorder =zbClassNo;
            hTUOrder.OrderSource = tuord.OrderSource;
            hTUOrder.OrderType = tuord.OrderType;
            hTUOrder.ThirdOrderNo = tuord.ThirdOrderNo;
            hTUOrder.CreditLimit = tuord.CreditLimit;
            hTUOrder.RoomCreditLimit = tuord.RoomCreditLimit;
            hTUOrder.Receptionist = tuord.Receptionist;
            //修改客房状态为脏
            TRRoom roomnew = new TRRoom();
            roomnew.RoomCode = Order.RoomCode;
            roomnew.RoomStateCode = Constants.VD; //修改客房状态
            roomnew.RoomServiceStateCode = "";
            IRRoomService roomservice=SpringContextHolder<IRRoomService>.GetObject("RoomService");
            roomservice.UpdateRRoom_code(roomnew);
            //预约记录状态改为已处理
            TUReserveRoom re = new TUReserveRoom();
            re.OrderNo = Order.OrderNo;
            re.Hotelcode = Hotelcode;
            re.State = "3";
            BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(re, qcode, Hotelcode);
            // The accounts are read before the order is deleted. They feed both the room-charge
            // total and the zero-consumption check below.
            List<THAccounts> accounts1 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = Hotelcode, No = Order.OrderNo });//将主账查出
            // Roomcharge is reset to 0 so that AgainRoomCharge builds the total from accounts1
            // alone.
            hTUOrder.Roomcharge = 0;
            AgainRoomCharge(hTUOrder, accounts1);//退房后添加总番价
            //添加到历史订单表
            BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(hTUOrder, qcode, Hotelcode, 1);
            BusinessFacade.UOrderBusiness.DeleteUOrder(Order, qcode, Hotelcode);
            
            string operatorName = string.Empty;
            if (MELREVIO.Server.Service.Common.User.GetUser() != null)
            {
                operatorName =MELREVIO.Server.Service.Common.User.GetUser().Name;
            }
            else
            {
                operatorName ="自助机";
            }
            // An order with no account rows at all is recorded as an anomaly (YDLXF) and logged as
            // a zero-consumption checkout.
            if (accounts1.Count < 1)
            {
                BusinessFacade.RAnomalyBusiness.SaveRAnomaly(new TRAnomaly { AnomalyTypeCode = Constants.YDLXF, RoomCode = Order.RoomCode, Employee = operatorName, HotelCode = Hotelcode }, qcode, Hotelcode);
                TUCheckInLog checkInLog = new TUCheckInLog();
                checkInLog.HotelCode = Hotelcode;
                THUser users = MELREVIO.Server.Service.Common.User.GetUser();
                if (users != null)
                {
                    checkInLog.Ip = users.Ip;
                    checkInLog.Creater = users.Name;
                }
                else
                {
                    checkInLog.Creater = "自助机";
                }
                checkInLog.RoomNo = Order.RoomNo;
                checkInLog.OrderNo = Order.OrderNo;
                checkInLog.Name = tuoNew.Name;
                checkInLog.Price = Order.Price;
                checkInLog.BusinessType = Logtype.GetBusinesstype("订单异动日志", "零消费退房");
                checkInLog.BusinessDetail = "订单异动日志(零消费退房/房间号:" + Order.RoomNo + ")";
                checkInLog.Bigbusinesstype = checkInLog.BusinessType.Substring(0, 2);
                checkInLog.CreateTime =DateTime.Now;
                BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkInLog);
            }
            if(!string.IsNullOrWhiteSpace(Order.MediCode))
            {
                // A commission is computed only for orders that carry a MediCode.
                Commission(Order, null);
            }
            int score = 0;
            string memberCode = Order.MemberAccNo;
            TMAccrule rule = null;
            // MemberBalance runs for every order, member or not, while rule is still null.
            MemberBalance(Order.OrderNo, Hotelcode, qcode, memberCode, rule);
            if (!string.IsNullOrWhiteSpace(memberCode))
            {
                #region 会员结算

                #region 取得会员规则，并计算积分[传积分规则编号2012-11-15 17:52:59]
                // Points are computed only when the member's rule has a positive Id.
                rule = GetMemberPointRule(memberCode);
                if (!string.IsNullOrWhiteSpace(memberCode))
                {
                    if (rule.Id > 0 && rule.Id != null)
                    {
                        // No may have been cleared by the last-room group path, so it is restored
                        // to this order before the points are computed.
                        if (string.IsNullOrWhiteSpace(uHAccounts.No))
                        {
                            uHAccounts.No = Order.OrderNo;
                        }
                        bool isComputeOk = ComputeMemberPoint(memberCode, uHAccounts, out score);
                        uHAccounts.CustomAccNo = memberCode;
                        if (!isComputeOk)
                        {
                            // These early returns come after the order is already in history and
                            // deleted, so the interface notifications below do not run.
                            return Constants.ERROR15;
                        }
                        bool isInsertLogOk = InsertMemberPointLog(memberCode, Order, uHAccounts, score);
                        if (!isInsertLogOk)
                        {
                            return Constants.ERROR16;
                        }
                    }
                }

                // Each "YW-SR" entry is passed one by one to UpdateUMember_addMoney and summed
                // into mon. Entries of 80 and 20 make two calls and give mon 100. The member is
                // then read again and queued for a spending SMS with score and mon.
                List<THAccounts> cashes = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { No = Order.OrderNo, HotelCode = Hotelcode, BusinessTypeLike = "YW-SR" });
                if (cashes.Any())
                {
                    decimal mon = 0;
                    cashes.ForEach(x =>
                    {
                        BusinessFacade.UMemberBusiness.UpdateUMember_addMoney(new TUMember { BalanceS = x.Money, AccNo = memberCode }, qcode, Hotelcode);
                        mon += x.Money ?? 0;
                    });
                    TUMember umem = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = memberCode }).FirstOrDefault();
                    ICreateQueueServcie createsmsqueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                    createsmsqueue.CreateMemberConQueue(umem, score, mon);//添加到会员消费短信队列
                }
                #endregion
                #endregion
            }
            #region 提交总服务器
            // Source, type and third-party number are copied back onto Order from the history
            // copy, because the checks and uploads below read them from Order.
            Order.OrderSource = hTUOrder.OrderSource;
            Order.OrderType = hTUOrder.OrderType;
            Order.ThirdOrderNo = hTUOrder.ThirdOrderNo;
            AlneRiaOrderAuditing(tuord);
            // 公安回传信息
            MELREVIO.Server.Service.Common.ApiPoliceTypeComm hnFactory = SpringContextHolder<MELREVIO.Server.Service.Common.ApiPoliceTypeComm>.GetObject("ApiPoliceTypeComm");
            // The police interface receives the order with the current time.
            hnFactory.ApiPoliceTypeUpdate(Order, DateTime.Now);
            {
                #region
                //上传任务到到队列
                IHXmlUpdownBusiness hXmlUpdownBusiness = SpringContextHolder<IHXmlUpdownBusiness>.GetObject("HXmlUpdownBusiness");
                //只有处理买单消费的房间时退房，才会删除订单中的买单消费的项目
                if (ydBoolYesOrNo)
                {
                    MELREVIO.Server.Service.Jobs.QuartzBusiness.GetInstance().DelJobCopy(Order.OrderNo,Hotelcode);
                    if (Order.OrderSource != null && Order.OrderSource.Equals("6"))
                    {
                        Order.InState1 = "9";
                        hXmlUpdownBusiness.SetOrderByAl(Order,Hotelcode,qcode);
                    }
                    SaveBusiness(Order,Hotelcode);
                    return "联房退房成功";
                }
                // Normal path: the same upload, job removal and business save, followed by a push
                // to the clear-room module when HouseTx() is on.
                if (Order.OrderSource != null && Order.OrderSource.Equals("6"))
                {
                    Order.InState1 = "9";
                    hXmlUpdownBusiness.SetOrderByAl(Order, Hotelcode, qcode);
                }
                MELREVIO.Server.Service.Jobs.QuartzBusiness.GetInstance().DelJobCopy(Order.OrderNo, Hotelcode);
                SaveBusiness(Order, Hotelcode);
                bool isopenwlnfz = HouseTx();
                if (!string.IsNullOrWhiteSpace(Order.RoomNo))
                {
                    if (isopenwlnfz)
                    {
                        ChannelManager.Instance.PushNotificationMsg(Order.RoomNo + "号房间已退房", MsgType.TextMsg, new List<Module>() { Module.CLEAR_ROOM }, user_CZY, Hotelcode, "无动作");
                    }
                }
                #endregion
            }
            #endregion

            // The door-lock step needs Room, a room number, a guest mobile found through the
            // order's ArchivesNo, and a room whose LockParametert is "wulian".
            if (Room != null && !string.IsNullOrWhiteSpace(Order.RoomNo))
            {
                Thread lockRoomThread = null;
                string phoneNumber = null;
                //发送门锁无效房态
                //获取租户信息
                if (tuoNew != null)
                {
                    TUGuest guestorder = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = tuoNew.ArchivesNo }).FirstOrDefault();
                    if (guestorder != null)
                    {
                        phoneNumber = guestorder.Mobile;
                    }

                    if (!string.IsNullOrWhiteSpace(phoneNumber))
                    {
                        bool isWulian = false;
                        TRRoom roomT = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = Order.RoomCode, HotelCode = Hotelcode }).FirstOrDefault();
                        if (roomT != null)
                        {
                            isWulian ="wulian".Equals(roomT.LockParametert);

                            // WLLock runs with locktype 2 on a new thread that is never joined.
                            // The method returns without waiting, and errors on that thread are
                            // not caught by this try.
                            if (isWulian)
                            {
                                //删除密码
                                lockRoomThread = new Thread(() => new WLockService().WLLock(new SingleLockParameter() {roomno = Order.RoomNo,locktype = 2,mobile = phoneNumber,hotelcode = Hotelcode,realcardnumber = memberCode }))
                                {
                                    Name = "物联退房"
                                };
                                lockRoomThread.Start();
                            }
                        }
                    }
                }
            }
            //给各个接口发送退房通知
            OperaRegisterRoom(Order, hostname, Room);
            OperaItvSystemRoom(Order, hostname, Room);// 往IPTV数据库，插入一条数据
            OperationPrecess(Order, hostname);
            OperationPoliceSystem(Order);
            return "退房成功";
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept; the inner exception is not attached.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
