/*
 * Handles the member-points, auto-charge and checkout-log work of the hotel service, plus a set of
 * private helpers that undo a checkout. ComputeMemberPoint turns an order's account totals into
 * points under the member's accrual rule and adds them to the member record. InsertMemberPointLog
 * records a point figure passed in by the caller, such as the one ComputeMemberPoint hands back
 * through its out parameter. The rollback helpers raise the member's frozen money again, reverse
 * points, post an offsetting intermediary entry, set the room back to an occupied state and
 * reschedule the order's auto-charging job. Most methods read the hotel code or operator name from
 * the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Models.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common;
using System.Transactions;
using MELREVIO.Server.Core.Common;
using Quartz;
using Quartz.Impl;
using System.Data.SqlClient;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using System.Collections;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Room;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService,IHBillNoMaintenanceService,IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService,IHPhoneService
    {
        /// <summary>
        /// Returns whether the member update succeeded and gives the integer points added through
        /// returnPoint. It returns false with 0 points when no rule Id is found or no member
        /// matches memberAccNo. An Accruletype other than 1, 2 or 3 leaves point at 0, but a
        /// matched member is still updated with +0.
        /// </summary>
        public bool ComputeMemberPoint(string memberAccNo, THAccounts accounts, out int  returnPoint)
        {
            float point = 0;
            float pointtemp;
            string HotelCode =MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            // Takes the first hotel row matching the current user's hotel code. Its QlyHotelCode
            // is passed to UpdateUMember further down.
            string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel(){ HotelCode = HotelCode}).First().QlyHotelCode;
            int point1 = 0;
            bool flag = false;
            //会员账号为空并且客户账号不为空，不管传入何值，均把会员账号置空。如果传入的客户账号也为空，表示该交易不属于会员，不计算积分
            if (!string.IsNullOrWhiteSpace(accounts.CustomAccNo))
            {
                // This clears CustomAccNo on the caller's own accounts object, so the totals query
                // and the search below run without a customer-account filter. The caller also sees
                // the cleared field.
                accounts.CustomAccNo = null;
            }
        
            IList<Hashtable> TotalAmounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYuee(accounts);
            // Row 0 of the totals result is read without a count check. "ff" alone is the
            // receivable total used by rule type 1, and "ff" plus "sp" is the received total used
            // by rule type 3.
            Decimal TotalAmount = Convert.ToDecimal(TotalAmounts[0]["ff"]);//应收金额
            Decimal TotalActualAmount = Convert.ToDecimal(TotalAmounts[0]["ff"]) + Convert.ToDecimal(TotalAmounts[0]["sp"]);//实收金额

            List<THAccounts> list = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(accounts);
            float PayMoney = 0.00f;
            // Adds up Money only for entries whose BusinessType is Constants.YYXM15 or
            // Constants.YYXM12. This sum is the base amount for rule type 2.
            list.ForEach(arl=>{
                if (arl.BusinessType == Constants.YYXM15 || arl.BusinessType == Constants.YYXM12)
                {
                    PayMoney += Convert.ToSingle(arl.Money); 
                }
            });
            //通过账号查询积分规则
            TMAccrule rule = GetMemberPointRule(memberAccNo);
            if (rule.Id != null)
            {
                // A null Daymoney becomes 0 here and is then used as the divisor in each case.
                Decimal daymoney = rule.Daymoney ?? 0;
                switch (rule.Accruletype)
                {
                    //1. 积分规则中的“消费增加积分”；
                    case "1":
                        // The ratio is rounded to two decimals before it is multiplied by
                        // rule.Point. Example: TotalAmount 256, Daymoney 100 and Point 1 give 2.56
                        // points.
                        point = (float)Math.Round(Convert.ToDouble(TotalAmount / daymoney), 2) * rule.Point.Value;
                        break;
                    //2. 积分规则中的“扩展累计积分”；
                    case "2":
                        pointtemp = PayMoney;
                        point = (float)Math.Round(Convert.ToDouble((decimal)pointtemp / daymoney), 2) * rule.Point.Value;
                        break;
                    //按照最低消费计算
                    case "3":
                        point = (float)Math.Round(Convert.ToDouble(TotalActualAmount / daymoney), 2) * rule.Point.Value;
                        break;
                }

                List<TUMember> member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo =memberAccNo});
                if (member.Any())
                {
                    TUMember mem = member.First();
                    // Convert.ToInt32 on a float rounds to the nearest integer, with halves going
                    // to the even number. So 2.56 becomes 3, and 2.5 would become 2.
                    point1 = Convert.ToInt32(point);
                    // Only Id and the two score fields are set on this entity. Both TotalScore and
                    // RemainPoint grow by the same amount, and a null stored value counts as 0.
                    TUMember mem1 = new TUMember()
                    {
                        TotalScore = (mem.TotalScore ?? 0) + point1,
                        RemainPoint = (mem.RemainPoint ?? 0) + point1,
                        Id = mem.Id
                    };
                   flag = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(mem1,QlyHotelCode,HotelCode);
                }
            }
            returnPoint = point1;
            return flag;
        }

        /// <summary>
        /// Saves one point-log row of PointType 3 for the member found by memberAccNo and returns
        /// the save result. It returns false when no member matches. The points are taken as given
        /// and are not recalculated here.
        /// </summary>
        public bool InsertMemberPointLog(string memberAccNo, TUOrder order, THAccounts accounts, int point)
        {
            bool flag = false;
            string HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            List<TUMember> member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = memberAccNo });
            TMAccrule rule = GetMemberPointRule(memberAccNo);
            int ruletype = Convert.ToInt32(rule.Accruletype);
            //会员账号为空并且客户账号不为空，不管传入何值，均把会员账号置空。如果传入的客户账号也为空，表示该交易不属于会员，不计算积分
            if (!string.IsNullOrWhiteSpace(accounts.CustomAccNo))
            {
                accounts.CustomAccNo = null;
            }
            IList<Hashtable> TotalAmounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYuee(accounts);
            // The logged Money is the received total, "ff" plus "sp" from row 0. The amount that
            // earned the points under rule types 1 or 2 may differ from it.
            Decimal TotalActualAmount = Convert.ToDecimal(TotalAmounts[0]["ff"]) + Convert.ToDecimal(TotalAmounts[0]["sp"]);//实收金额
            if (member.Any())
            {
                TUMember memberEntity = member.First();
                string name = MELREVIO.Server.Service.Common.User.GetUser().Name;
                DateTime now = DateTime.Now;
                TMPointLog log = new TMPointLog()
                {
                    HotelCode = HotelCode,
                    MemberId = memberEntity.Id,
                    CardNumber = memberEntity.CardNo,
                    RoomNo = order.RoomNo,
                    CheckInTime = order.CheckInTime,
                    CheckOutTime = order.DueCheckOutTime,
                    Price = order.Price,
                    Point = point,
                    Operator = name,
                    Remark = order.Remark,
                    OperateTime = now,
                    PointType = 3,
                    Money = TotalActualAmount,
                    PricePlanCode = order.Standard,
                    OrderNo = order.OrderNo
                };
                flag = BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SaveMPointLog(log);
            }
            return flag;
        }

        /// <summary>
        /// Fetches the pending auto-charge entry for the order from the AutoChargingService bean
        /// and saves it as an account entry. It returns that entry's Money, or 0 when there is no
        /// entry or its Money is null. The RelaCode argument is not read.
        /// </summary>
        public Decimal GetAuto(string RelaCode,string OrderNo,string hotelCode)
        {
            Decimal key = 0;
            try
            {

                IAutoChargingService auto = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");


                THAccounts account = auto.GetAutoChargingAccount(OrderNo, hotelCode);
                if (account != null)
                {
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(account);
                    key = key + (account.Money ?? 0);
                }

                return key;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 客房业务操作成功
        /// </summary>
        /// <param name="Order">订单对象</param>
        public void SaveBusiness(TUOrder Order,string hotelCode)
        {
            TUCheckInLog log = new TUCheckInLog();
            log.HotelCode = hotelCode;
            if (MELREVIO.Server.Service.Common.User.GetUser()!=null)
            {
                log.Ip =MELREVIO.Server.Service.Common.User.GetUser().Ip;
                log.Creater = MELREVIO.Server.Service.Common.User.GetUser().Name;
            }
            else
            {
                log.Ip = "自助机";
                log.Creater = "自助机";
            }
            
            log.RoomNo = Order.RoomNo;
            log.OrderNo = Order.OrderNo;
            // Uses the guest name from the first history order whose CheckInno equals this order
            // number. First() throws if the history order has not been written yet.
            log.Name = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { Hotelcode = hotelCode, CheckInno = Order.OrderNo }).First().Name;
            log.Price = Order.Price;
            log.BusinessType = Logtype.GetBusinesstype("退房日志", "结账退房");
            log.BusinessDetail = "退房日志"+"(结账退房"+"/结账时间："+DateTime.Now+"/房间号:"+Order.RoomNo+"/金额："+log.Price+")";
            // The large business type is the first two characters of the code returned by
            // Logtype.GetBusinesstype. That code must therefore be at least two characters long.
            log.Bigbusinesstype = (log.BusinessType).Substring(0, 2);
            log.CreateTime = (DateTime?)DateTime.Now;
            BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(log);
        }

        /// <summary>
        /// 撤销退房后，更改会员消费金额、冻结金额
        /// </summary>
        private void ModifyMemberMoneyAfterRoolBack(TUOrder tuOrder, string memberNo)
        {
            string HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            List<TUOrderRela> orderRelaList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { Hotelcode = HotelCode, OrderNo = tuOrder.OrderNo });
            if (orderRelaList.Count > 0)
            {
                string RelaCode = orderRelaList.FirstOrDefault().RelaCode;
                string GroupMark = orderRelaList.FirstOrDefault().GroupMark;
                List<THAccounts> accountRelaList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                {
                    HotelCode = HotelCode,
                    RelaCode = RelaCode
                });

                if (accountRelaList.Count > 0)
                {
                    // Grouping by CustomAccNo reduces the matching entries to one item per member
                    // account, so each member is processed once however many payments it made.
                    var memberAccounts = accountRelaList
                        .Where(x => x.BusinessType == "YW-JS-YJ-HYDB" || x.BusinessType == "YW-JS-SK-HYK")
                        .GroupBy(g => g.CustomAccNo)
                        .Select(m => new { memberAccount = m.Key })
                        .ToList();
                    List<THAccounts> sk = new List<THAccounts>();
                    List<THAccounts> jf = new List<THAccounts>();
                    foreach (var memberAccount in memberAccounts)
                    {
                        decimal? skMoney = 0;
                        decimal? jfMoney = 0;
                        // When GroupMark is "1", entries are gathered by relation code, covering
                        // the whole linked group. Otherwise they are gathered by this order's
                        // number only.
                        if (GroupMark == "1")
                        {
                            sk = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = HotelCode, CustomAccNo = memberAccount.memberAccount, RelaCode = RelaCode, BusinessType = Constants.YYXM15 });
                            jf = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = HotelCode, CustomAccNo = memberAccount.memberAccount, RelaCode = RelaCode, BusinessType = Constants.YYXM12 });
                        }
                        else
                        {
                            sk = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = HotelCode, CustomAccNo = memberAccount.memberAccount, No = tuOrder.OrderNo, BusinessType = Constants.YYXM15 });
                            jf = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = HotelCode, CustomAccNo = memberAccount.memberAccount, No = tuOrder.OrderNo, BusinessType = Constants.YYXM12 });
                        }
                        foreach (THAccounts item in sk)
                        {
                            skMoney += item.Money;
                        }
                        foreach (THAccounts item in jf)
                        {
                            jfMoney += item.Money;
                        }

                        List<TUMember> memberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = memberAccount.memberAccount });
                        if (memberList.Count > 0)
                        {
                            // Only a positive difference between YYXM15 and YYXM12 money is added
                            // back to frozen money. Example: YYXM15 300 and YYXM12 100 give a
                            // difference of 200, so FreezeMoney 50 becomes 250. With TotalMoney
                            // 1000 and TotalConsume 400, ConsumeMoney becomes 350.
                            decimal? diff = skMoney - jfMoney;
                            decimal? freezeMoney;
                            if (diff > 0)
                            {
                                freezeMoney = memberList[0].FreezeMoney + diff;
                            }
                            else
                            {
                                freezeMoney = memberList[0].FreezeMoney;
                            }
                            // A null TotalConsume counts as 0. A null TotalMoney or FreezeMoney
                            // makes the nullable result null.
                            decimal? consumeMoney = memberList[0].TotalMoney - (memberList[0].TotalConsume ?? 0) - freezeMoney;
                            BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember()
                            {
                                Id = memberList[0].Id,
                                FreezeMoney = freezeMoney,
                                ConsumeMoney = consumeMoney
                            });
                        }
                    }
                }
            }

        }
     

        /// <summary>
        /// 撤销退房，修改会员积分
        /// </summary>
        private void ModifyMemberPointAfterRoolBack(string memberAccNo, TUOrder tuOrder)
        {
            List<TUMember> memberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = memberAccNo });

            if (memberList.Count > 0)
            {
                int? remainpoint = 0;
                int? totalscore = 0;
                List<TMPointLog> pointList = BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SearchMPointLog(new TMPointLog()
                {
                    MemberId = memberList[0].Id,
                    OrderNo = tuOrder.OrderNo
                });

                if (pointList.Count > 0)
                {
                    // The absolute value of the logged point sum is used. Example: logs of 30 and
                    // 20 give 50, and the new row then records -50 points and the negated sum of
                    // logged Money.
                    int? sumpoint = (int)Math.Abs(Convert.ToDecimal(pointList.Sum(x => x.Point)));
                    TMPointLog log = new TMPointLog()
                   {
                       HotelCode = pointList[0].HotelCode,
                       MemberId = pointList[0].MemberId,
                       CardNumber = pointList[0].CardNumber,
                       RoomNo = pointList[0].RoomNo,
                       CheckInTime = pointList[0].CheckInTime,
                       CheckOutTime = pointList[0].CheckOutTime,
                       PricePlanCode = pointList[0].PricePlanCode,
                       Price = tuOrder.Price,
                       Point = -sumpoint,
                       Operator = MELREVIO.Server.Service.Common.User.GetUser().Name,
                       Remark = "撤销退房扣除会员积分",
                       OperateTime = DateTime.Now,
                       PointType = pointList[0].PointType,
                       Money = -pointList.Sum(x => x.Money),
                       OrderNo = pointList[0].OrderNo
                   };
                    // By the code, TotalScore is cut by the reversed points, and RemainPoint is
                    // set to the new TotalScore minus TotalExchange. Example: 200 and 40 give 150
                    // and 110. A null TotalExchange makes RemainPoint null through lifted
                    // arithmetic.
                    remainpoint = memberList[0].TotalScore - sumpoint;
                    totalscore = remainpoint - memberList[0].TotalExchange;
                    //新增撤销扣除积分日志，更新会员积分
                    BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SaveMPointLog(log);
                    BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember
                    {
                        Id = memberList[0].Id,
                        TotalScore = remainpoint,
                        RemainPoint = totalscore
                    });
                }
            }
        }

        /// <summary>
        /// 撤销退房之后调整会员积分
        /// </summary>
        private void ThirdMemberAfterRoolBack(string memberAccNo, string orderNo)
        {
            List<TUMember> memberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember() { AccNo = memberAccNo });

            if (memberList.Count > 0)
            {
                Decimal money = 0;
                Decimal dutCardIntegral = 0;
                List<THAccounts> AccList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { CustomAccNo = memberAccNo, No = orderNo, BusinessType = "YW-JS-SK-HYK" });
                List<THAccounts> AccList1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { CustomAccNo = memberAccNo, No = orderNo, BusinessType = "YW-JS-SK-JFZF" });
                if (AccList.Count > 0)
                {
                    foreach (THAccounts item in AccList)
                    {
                        money += Convert.ToDecimal(item.Money);
                    }
                }
                if (AccList1.Count > 0)
                {
                    foreach (THAccounts item in AccList1)
                    {
                        money += Convert.ToDecimal(item.Money);
                    }
                }
                // Point-payment money counts 100 each and member-card money counts 5 each, and the
                // card part is subtracted. Example: 2 paid by points and 100 by card give 200 −
                // 500 = −300.
                dutCardIntegral = Convert.ToDecimal(AccList1.Sum(x => x.Money)) * 100 - Convert.ToDecimal(AccList.Sum(x => x.Money)) * 5;
                ChangeMemberPoint("bljd" + orderNo + "wz", memberList[0].CardNo, Convert.ToSingle(dutCardIntegral), BigMemberTypeByIntegal.Type.撤销);
            }
        }

        /// <summary>
        /// 撤销退房之后新增中介冲调明细账
        /// </summary>
        private void ModifyMediAfterRoolBack(string mediCode, string orderNo)
        {

            List<THUnitAccount> mediList = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount()
            {
                CustomAcc = mediCode,
                OrderNo = orderNo,
                BusinessType = "YW-DWJS-FY"
            });
            // Sorting by Id makes list[0] the oldest row. Its hotel, types, class, RichId and
            // settlement flag are copied to the offsetting entry.
            List<THUnitAccount> list = mediList.OrderBy(x => x.Id).ToList();
            if (list.Count > 0)
            {
                THUnitAccount model = new THUnitAccount()
                {
                    HotelCode = list[0].HotelCode,
                    CustomAcc = mediCode,
                    CustomType = list[0].CustomType,
                    BusinessType = list[0].BusinessType,
                    BusinessDetail = "冲调-" + list[0].BusinessDetail,
                    Money = -Math.Abs(Convert.ToDecimal(list.Sum(x => x.Money))),
                    OrderNo = orderNo,
                    Time = DateTime.Now,
                    ClassNo = list[0].ClassNo,
                    Red = 1,
                    RichId = list[0].RichId,
                    IsSettle = list[0].IsSettle
                };
                //新增中介明细账
                BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(model);
            }
        }


        /// <summary>
        /// 更改房间状态为入住状态
        /// </summary>
        /// <param name="roomCode">房间号</param>
        private bool AlterRoomState(string roomCode)
        {
            bool success = false;
            IRRoomService roomService = SpringContextHolder<IRRoomService>.GetObject("RoomService");
            string result = "";
            //根据房间号查询房间
            List<TRRoom> rooms = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { RoomCode = roomCode });

            if (rooms.Count > 0)
            {
                if (rooms.First().RoomStateCode == Constants.VD)
                {
                    result = roomService.UpdateRRoom_code(new TRRoom() { RoomCode = roomCode, RoomStateCode = Constants.OD });
                }
                else if (rooms.First().RoomStateCode == Constants.VC)
                {
                    // The state is set on the fetched entity itself before it is passed to
                    // MakeCleanRoom, so that call receives the new state.
                    rooms.First().RoomStateCode = Constants.OC;
                    result = roomService.MakeCleanRoom(rooms.First(), "");
                }

                // Success depends on the room service returning Constants.SUCCESS. The empty
                // initial result fails this test.
                if (result.Equals(Constants.SUCCESS))
                {
                    success = true;
                }

            }
            return success;
        }


        /// <summary>
        /// 撤销退房后先清除掉该订单的定时任务，再重新添加
        /// </summary>
        /// <param name="order"></param>
        private void AddJobAfterRollBackCheckOut(TUOrder order)
        {
            IAutoChargingService auto = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            // The existing job for this order number is deleted before AddJobAfterRoolBack
            // schedules a new one. This keeps an old job from staying alongside the re-added one.
            auto.DelJob(order.OrderNo);
            auto.AddJobAfterRoolBack(order);
        }
    }
}
