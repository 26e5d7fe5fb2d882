/*
 * Checks out a team, or the rooms of a team, one order at a time. SaveOutTeam either closes the
 * team relation once its balance is zero, or, for each order, does the following in turn: retires
 * that room's pending notifications, moves matching charges to the team account through a paired
 * posting, checks that the order balance is zero, and marks the relation checked out. It then runs
 * the shared checkout step and the follow-up calls. ThirdPartyCommonMethod runs after each room
 * checkout that succeeds, may start a checkoutRoom call on its own thread, and then calls three
 * more order hooks. OperationPoliceSystem sends checkout data for an order's guests on a
 * background thread when an IPoliceService configuration exists and is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.WebService;
using MsgPush.Contract;
using MsgPush.Contract.Enums;
using MsgPush.Contract.Model;


namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHotelService
    {
        /// <summary>
        /// Resolves the configuration name and, only when the name is non-empty and the loaded
        /// config has IsOpen set, builds a PoliceCall and uploads from a background thread. The
        /// caller therefore returns before any upload finishes, and failures never reach it.
        /// </summary>
        private void OperationPoliceSystem(TUOrder Order)
        {
            //获取接口名称
            var PoliceService = Core.Common.SpringContextHolder<IPoliceService>.GetObject("HotelService");
            string HotelCode = Order.Hotelcode;
            string PoliceName = PoliceService.GetHaveconfigName(HotelCode);
            //如果有配置公安接口
            if (!string.IsNullOrEmpty(PoliceName))
            {
                //获取当前酒店的配置公安接口参数
                NewModel.ApiPolice.ApiPoliceType policetype = PoliceService.Getconfig(PoliceName, HotelCode);
                if (policetype.IsOpen)
                {
                    //调用公安接口
                    var policecall = new NewCommon.ApiPolice.InterfaceFile.PoliceCall(PoliceName, policetype.DllName, HotelCode);
                    //起一个线程去上传
                    new Thread(() =>
                    {
                        // Every exception thrown inside the loop is caught here and only logged,
                        // so one bad guest ends the whole upload for the order.
                        try
                        {
                        //通过订单查找入住人
                        List<NewModel.ApiPolice.PoliceGuest> l = BusinessDataAccessFacade.BusinessFacade.HPoliceinterfaceBusiness.SearchPoliceGuest(new NewModel.ApiPolice.PoliceGuest { OrderNo = Order.OrderNo });
                        //循环上传
                        if (l.Count > 0)
                        {
                            // Each PoliceGuest row for the order is matched to its TUGuest by
                            // ArchivesNo. First() throws when no guest matches, which stops the
                            // loop through the catch below.
                            foreach (NewModel.ApiPolice.PoliceGuest pg in l)
                            {
                                TUGuest g = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest() { ArchivesNo = pg.ArchivesNo }).First();
                                //获取上传客人需要的参数
                                NewModel.ApiPolice.PoliceGuest newp = policecall.GetRequests(Order, g, "", policetype.HotelId.hotelId);
                                //获取证件最后4位
                                newp.Expandpamram2 = pg.PoliceNo.Substring(pg.PoliceNo.Length - 4);
                                // OrderNo and ArchivesNo are taken from the order and overwrite
                                // what GetRequests returned. Only Guestid comes from the stored
                                // row.
                                newp.OrderNo = Order.OrderNo;
                                newp.ArchivesNo = Order.ArchivesNo;
                                // Rows without a Guestid are skipped, so those guests are built
                                // but never sent.
                                if (!string.IsNullOrEmpty(pg.Guestid))
                                {
                                    newp.Guestid = pg.Guestid;
                                    //调用接口
                                    policecall.sendCheckOutInfo(newp);
                                }
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            log.Error("调用公安接口失败：", ex);
                        }
                    })
                    { Name = "调用公安接口线程", IsBackground = true }.Start();
                }
            }
        }
        /**
         * 确认退团
         */
        public string SaveOutTeam(List<TUOrder> tUOrder, bool flag, string hotelCode, string thirdType = null)
        {
            // When the team branch's list is empty, this empty string is what gets returned.
            string msg = "";
            try
            {
                // Taken once, so every team and order row updated in this call carries the same
                // out time.
                DateTime outTime = System.DateTime.Now;

                if (string.IsNullOrEmpty(hotelCode))
                {
                    // Falls back to the logged-in user's hotel. Without a user, GetUser() is
                    // dereferenced here, and that may throw before any work starts.
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                bool flags = true;
                string shiftno = "";
                //获取启略通酒店号
                string u_qlycode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                // A true flag closes the whole team relation. A false flag checks out each order
                // in the list.
                if (flag)
                {
                    foreach (var item in tUOrder)
                    {
                        TUOrderRela rela = new TUOrderRela();
                        rela.Hotelcode = hotelCode;
                        rela.RelaCode = item.RelaCode;
                        THAccounts c = new THAccounts();
                        c.HotelCode = hotelCode;
                        //退房账务班次
                        shiftno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }).FirstOrDefault().No;
                        rela.InState = null;
                        // With No left null, the balance lookup below is keyed by RelaCode alone,
                        // so it covers the whole team relation rather than one order.
                        c.No = null;//账务班次
                        c.RelaCode = item.RelaCode;
                        // Any non-zero balance, positive or negative, stops the team checkout
                        // before the team or relation rows are written.
                        decimal yue1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYue(c);
                        if (yue1 != 0)
                        {
                            //如果账务未平则回滚
                            throw new Exception("账务未平不能退团");
                        }
                        //修改团队信息表退团时间
                        TUTeam team = new TUTeam();
                        // The team row's out time is written before the relation update. A later
                        // failure throws but does not undo this write here.
                        team.RelaCode = item.RelaCode;
                        team.OutTime = outTime;
                        BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(team);
                        // The relation is updated using the team's RelaCode in the OrderNo slot.
                        rela.OrderNo = item.RelaCode;
                        rela.InState = Constants.RZZT4;
                        rela.InvoicShift = shiftno;
                        rela.InvoicTime = outTime;
                        rela.InvoicState = Constants.JZZT3;
                        rela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                        //修改订单状态 
                        bool relaUpdated = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(rela, u_qlycode, hotelCode);
                        if (relaUpdated)
                        {
                            // Returns from inside the loop, so only the first element of tUOrder
                            // is processed, and the code after the branch is not reached.
                            return "退团成功";
                        }
                        else
                        {
                            //如果修改失败则回滚
                            throw new Exception("退团失败");
                        }

                    }
                }
                else
                {
                    #region 退房
                    // Collects every room code that is attempted. The list reaches the session
                    // only if the whole loop completes without throwing.
                    List<string> Roomlist = new List<string>();
                    foreach (var item in tUOrder)
                    {
                        Roomlist.Add(item.RoomCode);
                        //退房前删除房间预订通知信息
                        if (HousekeepingSet())
                        {
                            //获取要被删除的预订通知
                            List<THMessage> list = BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.SearchHMessage(new THMessage { HotelCode = hotelCode, MsgState = 2 })
                                                                                                            .Where(y => y.MsgBody.Contains("{") && y.MsgBody.Contains("}"))
                                                                                                            .Where(x => PushMsgUtils.JsonDeserialize<RoomServiceModel>(x.MsgBody).RoomCode == item.RoomCode).ToList();
                            //删除预订通知
                            list.ForEach(p =>
                            {
                                // Matching notifications are marked with MsgState 8 instead of
                                // being removed. The brace check above keeps bodies that are not
                                // JSON out of JsonDeserialize.
                                BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.UpdateHMessage(new THMessage { Id = p.Id, MsgState = 8 });
                            });

                        }

                        TRRoom room = new TRRoom();
                        TRRoom room2 = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = item.RoomCode, HotelCode = hotelCode }).FirstOrDefault();

                        room.HotelCode = hotelCode;
                        //如果是第三方退房则修改房间状态
                        if (thirdType == "1")
                        {
                            // Third-party checkouts force the state code "OD". All other checkouts
                            // keep the room's existing state code.
                            room.RoomStateCode = "OD";
                        }
                        else
                        {
                            room.RoomStateCode = room2.RoomStateCode;
                        }
                        // Shift lookup is repeated for each order. The last value is also used for
                        // the transfer postings and the relation update below.
                        shiftno = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelCode }).FirstOrDefault().No;

                        THAccounts a = new THAccounts();

                        TUHistoryOrder Tuho = new TUHistoryOrder();


                        IList<Hashtable> Hashs = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYuee(new THAccounts { No = item.OrderNo, RoomNo = item.RoomNo });
                        // An empty result gives 0. Otherwise the first row's "ff" value is used as
                        // the room charge.
                        Tuho.Roomcharge = (Hashs.Count == 0 ? 0 : Convert.ToDecimal(Hashs.FirstOrDefault()["ff"]));
                        // The "cy" and "sp" sums are rounded to a whole number with banker's
                        // rounding: 10.3 + 2.4 = 12.7 becomes 13, while 2.5 becomes 2.
                        Tuho.Other = (Hashs.Count == 0 ? 0 : Math.Round(Convert.ToDecimal(Hashs.FirstOrDefault()["cy"]) + Convert.ToDecimal(Hashs.FirstOrDefault()["sp"])));

                        // The stored order must exist for this hotel. Otherwise checkout stops
                        // with an error before any postings are written for this order.
                        TUOrder tUOrder1 = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { OrderNo = item.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                        if (tUOrder1 == null)
                        {
                            flags = false;
                            throw new Exception("该订单不是在住订单请核实！");
                        }
                        a.No = item.OrderNo;
                        // Copies the stored source, type and third-party number onto the caller's
                        // object. The OrderSource check later and the follow-up calls read these
                        // copied values.
                        item.OrderSource = tUOrder1.OrderSource;
                        item.OrderType = tUOrder1.OrderType;
                        item.ThirdOrderNo = tUOrder1.ThirdOrderNo;
                        // A null Cancel_Auto also counts as "not yes", so GetAuto runs unless the
                        // caller sends exactly "yes".
                        if (!"yes".Equals(item.Cancel_Auto))
                        {
                            GetAuto(item.RelaCode, item.OrderNo, hotelCode);
                        }
                        #region 团队未结算部分（必须在退房之前插入）

                        //根据订单号查询账务信息（收银类）
                        List<THAccounts> al = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { HotelCode = hotelCode, No = item.OrderNo });
                        // A deferred query that is evaluated only when the loop below runs. It
                        // keeps accounts whose BusinessType starts with "YW-SR".
                        var leafs =
                                   from p in al
                                   where p.BusinessType.StartsWith("YW-SR")
                                   select p;
                        //参与计费的杂项金额
                        decimal FactPrice = 0;


                        TUTeam team2 = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = item.RelaCode }).FirstOrDefault();
                        //获取入住项目列表
                        string u_modelcode1 = team2.MaleCode;
                        List<TUProjectRela> projectRelas = BusinessDataAccessFacade.BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(new TUProjectRela { ModelCode = u_modelcode1 });
                        // For each kept account, the first project code that prefixes its
                        // BusinessType wins. The break stops a second match from counting the same
                        // account twice.
                        foreach (THAccounts thaccount in leafs)
                        {
                            //如果此账务为入住项目的账务且为收银账务则明细归为团队结算明细
                            foreach (TUProjectRela tp in projectRelas)
                            {
                                if (thaccount.BusinessType.StartsWith(tp.ProjectCode))
                                {
                                    //将此账务关联到团队
                                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts { Id = thaccount.Id, CustomAccNo = team2.RelaCode });
                                   
                                    // A null Money adds 0. For example, matches of 100 and 50 give
                                    // a FactPrice of 150.
                                    FactPrice += thaccount.Money ?? 0;
                                    break;
                                }
                            }
                        }

                        //在团队账户插入转入团队账务
                        if (FactPrice != 0)
                        {
                            // Paired postings of the same FactPrice: this one is booked on the
                            // order and points at the team through CustomAccNo. The next one is
                            // booked on the team RelaCode and points back at the order.
                            THAccounts  thdoAccount = new THAccounts
                            {
                                No = item.OrderNo,
                                RoomCode = item.RoomCode,
                                RoomNo = item.RoomNo,
                                BusinessType = "YW-JS-GZ-GFR",
                                BusinessDetail = "团队(" + team2.Name + ")公付入",
                                Money = FactPrice,
                                CustomAccNo = team2.RelaCode,
                                Num = 1,
                                ClassNo = shiftno,
                                ArchivesNo = item.ArchivesNo,
                                Creater = MELREVIO.Server.Common.Constants.DefaultId,
                                Remark = "",
                                PaymentMethod = "ZFFS-QT",
                                HotelCode = hotelCode,
                            };
                            // If this save fails, the exception is thrown before the counterpart
                            // is attempted.
                            bool bools = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(thdoAccount);
                            if (!bools)
                            {
                                flags = false;
                                throw new Exception("团队(" + team2.Name + ")公付入保存失败！");
                            }

                            //在个人账户插入转出团队账务
                            THAccounts theAccount = new THAccounts
                            {
                                No = team2.RelaCode,
                                RoomCode = null,
                                RoomNo = null,
                                BusinessType = "YW-JS-GZ-GFC",
                                BusinessDetail = "给房间(" + item.RoomNo + ")公付出",
                                Money = FactPrice,
                                CustomAccNo = item.OrderNo,
                                Num = 1,
                                ClassNo = shiftno,
                                ArchivesNo = null,
                                Creater = MELREVIO.Server.Common.Constants.DefaultId,
                                Remark = "",
                                PaymentMethod = "ZFFS-QT",
                                HotelCode = hotelCode,
                            };
                            // A failure here throws after the first posting was already saved.
                            bool bools2 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(theAccount);
                            if (!bools2)
                            {
                                flags = false;
                                throw new Exception("团队(" + team2.Name + ")公付出保存失败！");
                            }
                        }
                        #endregion
                        // The balance is checked after the transfer postings, so charges moved to
                        // the team are already offset on the order when this test runs.
                        decimal yue = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYue(a);
                        if (yue != 0)
                        {
                            flags = false;
                            throw new Exception("账务未平不能退房");
                        }
                        TUOrderRela rela = new TUOrderRela();
                        rela.OrderNo = item.OrderNo;
                        rela.InState = Constants.RZZT4;
                        rela.InvoicShift = shiftno;
                        rela.InvoicTime = outTime;
                        rela.InvoicState = Constants.JZZT3;
                        // With no logged-in user, the checkout is recorded as self-service using
                        // the fixed creator text.
                        if (MELREVIO.Server.Service.Common.User.GetUser() != null)
                        {
                            rela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                        }
                        else
                        {
                            rela.InvoicCreater = "自助机退房";
                        }
                        // The same update call as the team branch, but keyed by the individual
                        // order number.
                        bool relaUpdated = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(rela, u_qlycode, hotelCode);
                        if (!relaUpdated)
                        {
                            flags = false;
                            throw new Exception("退房失败");
                        }
                        if ("yes".Equals(item.Cancel_Auto))
                        {
                            // The log is written only when the relation update succeeded. It reads
                            // Ip and Name from the current user when one is logged in.
                            if (relaUpdated)
                            {
                                TUCheckInLog tuc = new TUCheckInLog();
                                tuc.HotelCode = hotelCode;
                                THUser user = MELREVIO.Server.Service.Common.User.GetUser();
                                tuc.Ip = user != null ? user.Ip : null;
                                tuc.Creater = user != null ? user.Name : "自助机退房";
                                tuc.RoomNo = item.RoomNo;
                                tuc.OrderNo = item.OrderNo;
                                tuc.Name = tUOrder1.Name;
                                tuc.Price = item.Price;
                                tuc.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                                tuc.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + tuc.RoomNo + "房间价格:" + tuc.Price + ")";
                                // Takes the first two characters of the business type, which
                                // throws if GetBusinesstype returns a shorter string.
                                tuc.Bigbusinesstype = tuc.BusinessType.Substring(0, 2);
                                tuc.CreateTime = DateTime.Now;
                                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tuc);
                            }
                        }
                        string str = CheckOutCommonMethod(item, shiftno, hotelCode, a, u_qlycode, Tuho);
                        if (string.IsNullOrEmpty(str))
                        {
                            var xmlupdownbusiness = Core.Common.SpringContextHolder<IHXmlUpdownBusiness>.GetObject("HXmlUpdownBusiness");
                            if (item.OrderSource != null && item.OrderSource.Equals("6"))
                            {
                                item.InState1 = "9";
                                xmlupdownbusiness.SetOrderByAl(item, hotelCode, u_qlycode);
                            }
                            //退房完成后删除定时器
                            QuartzBusiness.GetInstance().DelJobCopy(item.OrderNo, hotelCode);
                            //退房时增加协同通知
                            SaveBusiness(item, hotelCode);
                            #region 确认退房之后推送客人APP

                            // A push is sent only when the room number is not blank and the
                            // notification switch is on. It uses the current user's id, or the
                            // default id when no user is logged in.
                            bool flagtx = HouseTx();
                            if (!string.IsNullOrWhiteSpace(item.RoomNo))
                            {
                                if (flagtx)
                                {
                                    Service.MsgPush.ChannelManager.Instance.PushNotificationMsg(item.RoomNo + "号房间已退房", MsgType.RoomCheckoutHint,
                                                                                                new List<Module> { Module.RoomServer }, (MELREVIO.Server.Service.Common.User.GetUser() != null ? MELREVIO.Server.Service.Common.User.GetUser().UserId : MELREVIO.Server.Common.Constants.DefaultId), hotelCode, "无动作");

                                }
                            }
                            #endregion
                            // Receives the room object built above, which carries only HotelCode
                            // and RoomStateCode.
                            ThirdPartyCommonMethod(item, room, u_qlycode, hotelCode);
                        }
                        else
                        {
                            flags = false;
                            msg = str;
                            throw new Exception(msg);
                        }

                    }
                    // Reached only when every order was checked out, because each failure throws
                    // before this line.
                    SessionEx.AddRoomListToSeeion(Roomlist);
                    // Every path that clears flags also throws, so here flags is true. An empty
                    // list therefore still returns "退房成功".
                    if (flags)
                    {
                        msg = "退房成功";
                    }
                    #endregion
                }


            }
            catch (Exception e)
            {
                // Rethrows a new plain Exception with only the message, so callers see the text
                // but not the original exception type.
                throw new Exception(e.Message);
            }
            return msg;
        }


        /// <summary>
        /// 退房后第三方对接接口
        /// </summary>
        /// <param name="Order"></param>
        /// <param name="Room"></param>
        /// <param name="u_qlycode"></param>
        /// <param name="hotelCode"></param>
        public void ThirdPartyCommonMethod(TUOrder Order, TRRoom Room, string u_qlycode, string hotelCode)
        {
            #region 公共部分

            //专用于物联接口
            if ((Room != null)&&(!string.IsNullOrWhiteSpace(Order.RoomNo)))
            {
                // The phone number comes from the guest matched by the order's ArchivesNo. A
                // missing guest or a blank mobile skips the remote call.
                string phoneNumber = null;

                //获取电话号码
                TUGuest g = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = Order.ArchivesNo }).FirstOrDefault();
                if (g != null)
                {
                    phoneNumber = g.Mobile;
                }

                if (!string.IsNullOrWhiteSpace(phoneNumber))
                {
                    bool flagwulian = true;

                    // The room is read again because the Room argument may carry no lock setting.
                    // When it is called from SaveOutTeam, Room holds only HotelCode and
                    // RoomStateCode.
                    TRRoom r = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = Order.RoomCode, HotelCode = hotelCode }).FirstOrDefault();
                    if (r != null)
                    {
                        // The remote checkout runs only when LockParametert equals exactly
                        // "wulian", which is a case-sensitive comparison.
                        flagwulian = "wulian".Equals(r.LockParametert);
                        //线程异步使用物联接口退房
                        if (flagwulian)
                        {
                            ThreadStart threadStart = () =>
                            {
                                try
                                {
                                    MelrevioServiceClient client = new MelrevioServiceClient();
                                    string res = client.checkoutRoom(phoneNumber, Order.RoomNo, u_qlycode);
                                    // "0" is treated as success. Any other result, including null,
                                    // is logged together with the posted phone, room and hotel
                                    // code.
                                    if (!"0".Equals(res))
                                    {
                                        log.Error(string.Format("物联退房失败：ResultCode:{0},PostData:{1},{2},{3}", res, phoneNumber, Order.RoomNo, u_qlycode));
                                    }
                                }
                                catch (Exception e)
                                {
                                    log.Error("物联退房接口调用失败：", e);
                                }
                            };
                            // This thread is not marked as a background thread, and nothing waits
                            // for it. Checkout continues while the call is in flight.
                            Thread thread = new Thread(threadStart);
                            thread.Name = "物联退房";
                            thread.Start();
                        }
                    }
                }
            }

            #endregion
            // OperaRegisterRoom runs before Order.Hotelcode is overwritten. The two calls after
            // the assignment see hotelCode on the order.
            OperaRegisterRoom(Order, hostname, Room);
            Order.Hotelcode = hotelCode;
            OperaItvSystemRoom(Order, hostname, Room);
            OperationPrecess(Order, hostname);

        }
    }
}
