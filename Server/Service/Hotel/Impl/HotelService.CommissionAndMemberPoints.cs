/*
 * Posts a commission row for the company behind an order, and awards member points from an order's
 * charges. Commission derives an amount from the company record's mode and ratio. It then puts
 * that amount in place of the earlier commission rows for the order. ComputeMemberPointNewMethod
 * sums the order's account rows and gets the member's rule from GetMemberPointRule. It then adds
 * the points to the member, writes a point log and, unless the type is "FJ", adds the sums to the
 * history order. The signed-in user from BaseService.GetUser supplies the creator, the operator
 * name, the hotel for rule lookups and the fallback hotel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Core.Business.Revenues;
using MELREVIO.Server.Models;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Core.Enum.User;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Report;
using log4net;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Terminal;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Core.Common.Enums;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Costomer.ClassPV2;
using MELREVIO.Server.Openness;
using MELREVIO.Server.Client.Common;
using MELREVIO.Server.Client.PmsClient;
using MELREVIO.Server.Core.Common.Threads;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Service.Utility;
using MELREVIO.Business.DCyDBInvoker.DataAccess.MySQL;
using MELREVIO.Server.Models.Invoke;
using MELREVIO.Server.Models.Acms;
using MELREVIO.Server.NewModel.RightModels;
using MELREVIO.Server.NewCommon.Utils;
using MELREVIO.Server.NewModel.BaseModels;
using MELREVIO.Server.TcpClient.SynchronizeTCPMsg;
using MELREVIO.Server.Client.JMIotClient;
using System.Reflection.Emit;
using MELREVIO.Server.Service.Common.Systems;
using MELREVIO.Server.NewModel;




namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务实现类
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService,
        IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService,
        IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService,
        IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService,
        IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService,
        IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService,
        IHChangeOrderService, ISysConfigService, IHPhoneService
    {

        /// <summary>
        /// 单位结算记账
        /// </summary>
        /// <param name="order">昨日订单</param>
        /// <param name="historyOrder">历史订单</param>
        private void Commission(TUOrder order, TUHistoryOrder historyOrder)
        {
            // The row starts as an unsettled entry (IsSettle 0) of customer type 1, stamped with
            // the current user and time. The account, order number, hotel and amount are filled in
            // below.
            THUnitAccount tua = new THUnitAccount
            {
                CustomType = 1,
                BusinessType = MELREVIO.Server.Common.Constants.DWJSFY,
                BusinessDetail = MELREVIO.Server.Common.Constants.DWJSFY_DETAIL,
                Time = DateTime.Now,
                IsSettle = 0,
                Creater = BaseService.GetUser().UserId
            };
            // A current order wins over a history order when both are given, and with neither
            // nothing is written. A current order supplies OrderNo while a history order supplies
            // CheckInno. An empty hotel code on either falls back to the signed-in user's hotel.
            if (order != null)
            {
                tua.CustomAcc = order.MediCode;
                tua.OrderNo = order.OrderNo;
                if (!string.IsNullOrEmpty(order.Hotelcode))
                {
                    tua.HotelCode = order.Hotelcode;
                }
                else
                {
                    tua.HotelCode = BaseService.GetUser().HotelCode;
                }
            }
            else if (historyOrder != null)
            {
                tua.CustomAcc = historyOrder.MediCode;
                tua.OrderNo = historyOrder.CheckInno;
                if (!string.IsNullOrEmpty(historyOrder.Hotelcode))
                {
                    tua.HotelCode = historyOrder.Hotelcode;
                }
                else
                {
                    tua.HotelCode = BaseService.GetUser().HotelCode;
                }
            }
            else
            {
                return;
            }
            List<TUMedi> medis = new List<TUMedi>();
            // Without a company code the list stays empty and no commission is computed.
            if (!string.IsNullOrEmpty(tua.CustomAcc))
            {
                medis = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = tua.CustomAcc, HotelCode = tua.HotelCode });
            }
            string shiftId = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift
            {
                Hotelcode = tua.HotelCode,
                Whether = 0
            }, null).FirstOrDefault().No;
            // Only the first company record found for the code and hotel is used.
            if (medis != null && medis.Count > 0)
            {
                var medi = medis[0];
                // The ratio is stored either as "base|share" for the proportional modes or as a
                // plain amount for modes 3 and 4. Any value starting with "0" skips commission
                // entirely, so "0|0" or a zero flat amount posts nothing.
                if (medi.Ratio != "0" && medi.Ratio != "0|0" && !medi.Ratio.StartsWith("0"))
                {
                    //按房费抽取
                    var accountsList = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { No = tua.OrderNo });
                    //1.按房费抽取
                    if (medi.ArchMode == 1)
                    {
                        // Ratio[0] divides and Ratio[1] multiplies. For "100|8" and room charges
                        // totalling 500, the amount is 500 × (8 / 100) = 40. The account rows come
                        // from a search by order number alone.
                        string[] Ratio = medi.Ratio.Split('|');
                        decimal? RoomFee = 0;
                        accountsList.ForEach(a =>
                        {
                            // Only these three room-fee business types count here. Because the sum
                            // is nullable, a null Money on any of them makes the amount null, and
                            // the save below is then skipped.
                            if (a.BusinessType == "YW-SR-FF-FFZT" || a.BusinessType == "YW-SR-FF-FFZK" || a.BusinessType == "YW-SR-FF-JCF")
                            {
                                RoomFee = RoomFee + a.Money;
                            }
                        });
                        tua.Money = RoomFee * (Convert.ToDecimal(Ratio[1]) / Convert.ToDecimal(Ratio[0]));
                    }
                    else if (medi.ArchMode == 2)  //2.按净收入抽取
                    {
                        string[] Ratio = medi.Ratio.Split('|');
                        // Mode 2 takes every account row of the order, whatever its business type.
                        // It sums them as float before converting back to decimal, so the total
                        // carries float precision.
                        float sum = 0;
                        accountsList.ForEach(a =>
                        {
                            sum = sum + float.Parse(a.Money.ToString());
                        });
                        tua.Money = (decimal)sum * (Convert.ToDecimal(Ratio[1]) / Convert.ToDecimal(Ratio[0]));
                    }
                    else if (medi.ArchMode == 3)  //3.按单抽取
                    {
                        // Modes 3 and 4 read the whole ratio text as a fixed amount, so it must be
                        // a plain number such as "30" rather than a "base|share" pair.
                        tua.Money = Convert.ToDecimal(medi.Ratio);
                    }
                    else if (medi.ArchMode == 4)  //4.按天抽取
                    {
                        tua.Money = Convert.ToDecimal(medi.Ratio);
                    }
                    else if (medi.ArchMode == 5)    //5.按房价折扣与净收入抽取
                    {
                        // Mode 5 sums the same three room-fee types as mode 1 and applies the
                        // ratio the same way.
                        string[] Ratio = medi.Ratio.Split('|');
                        decimal? sum = 0;
                        accountsList.ForEach(o =>
                        {
                            if (o.BusinessType == "YW-SR-FF-FFZT" || o.BusinessType == "YW-SR-FF-FFZK" || o.BusinessType == "YW-SR-FF-JCF")
                            {
                                sum = sum + o.Money;
                            }
                        });
                        tua.Money = sum * (Convert.ToDecimal(Ratio[1]) / Convert.ToDecimal(Ratio[0]));
                    }
                    else if (medi.ArchMode == 6)
                    {   //6.按净收入减成本抽取
                        string[] Ratio = medi.Ratio.Split('|');
                        // Mode 6 takes its base from unit-account rows already posted for this
                        // company and order under Constants.JSGZZJ, not from the order's account
                        // rows. With none, the base is 0 and nothing is posted.
                        List<THUnitAccount> unitAccounts = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount { CustomAcc = medi.MediCode, OrderNo = tua.OrderNo, BusinessType = MELREVIO.Server.Common.Constants.JSGZZJ });
                        decimal? sum = 0;
                        unitAccounts.ForEach(a =>
                        {
                            sum += a.Money;
                        });
                        tua.Money = sum * (Convert.ToDecimal(Ratio[1]) / Convert.ToDecimal(Ratio[0]));
                    }
                    // An unrecognised mode leaves Money unset, and a zero result also skips this
                    // block. In both cases any existing commission row for the order is left as it
                    // is.
                    if (tua.Money != null && tua.Money != 0)
                    {
                        try
                        {
                            //删除
                            List<THUnitAccount> unitAccounts = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount { CustomAcc = tua.CustomAcc, OrderNo = tua.OrderNo, BusinessType = "YW-DWJS-FY", HotelCode = tua.HotelCode });
                            // Any earlier commission rows for this company, order and hotel are
                            // deleted, so the order ends with one row. Only the per-day mode adds
                            // their amount into the new one, so calling it twice for the same
                            // order adds the daily amount again.
                            if (unitAccounts.Count > 0)
                            {
                                if (medi.ArchMode == 4)
                                {
                                    // With a per-day amount of 30 and two earlier rows of 30 each,
                                    // the saved row holds 90.
                                    tua.Money = tua.Money + unitAccounts.Sum(o => o.Money);
                                }
                                BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.DeleteHUnitAccount(new THUnitAccount { CustomAcc = tua.CustomAcc, OrderNo = tua.OrderNo, BusinessType = "YW-DWJS-FY", HotelCode = tua.HotelCode });
                            }
                            //添加
                            MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(tua));
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// 根据会员编号查询会员积分规则
        /// </summary>
        /// <param name="memberAccNo">会员编号</param>
        public TMAccrule GetMemberPointRule(String memberAccNo)
        {
            // The member is found by account number alone. The type, activity and rule lookups are
            // limited to the signed-in user's hotel.
            String hotelCode = GetUser().HotelCode;
            // When any lookup below finds nothing, this empty rule is returned, and callers test
            // Id > 0 to tell a real rule from it.
            TMAccrule mAccrule = new TMAccrule();
            List<TUMember> members = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = memberAccNo });
            if (members.Any())
            {
                TUMember member = members.First();
                List<TUMemberType> types = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = member.MemberType, HotelCode = hotelCode }, null);
                if (types.Any())
                {
                    TUMemberType tumtyp = types.First();
                    //查询对应的积分活动
                    List<TMActivities> werActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(new TMActivities { ActivityType = 2, CardTypeId = tumtyp.Id, HotelCode = hotelCode });
                    if (werActivities.Any())
                    {
                        //查询对应积分规则
                        var actrules = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(new TMAccrule { ActivitiesId = werActivities.First().Id, HotelCode = hotelCode }, null);
                        if (actrules.Any())
                        {
                            mAccrule = actrules.First();
                        }
                    }
                }
            }
            return mAccrule;
        }

        //重新计算积分
        public void ComputeMemberPointNewMethod(String orderNo, List<THAccounts> accountsList, string hotelcode, string oldOrderNo, string type, TUOrderRela tuOrderRela)
        {
            //计算房费
            decimal? roomCharge = 0;
            //计算其他费用
            decimal? otherPay = 0;
            //计算会员累积房费
            float? roomNightCount = 0;
            string RoomNo = string.Empty;
            // The hotel code must match a hotel record, whose QlyHotelCode is passed with the
            // member update below.
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).First().QlyHotelCode;
            int Point = 0;
            bool f;
            foreach (THAccounts tha in accountsList)
            {
                // Only rows whose No matches orderNo count. RoomNo ends up as the room of the last
                // such row, and the point log records it.
                if (tha.No == orderNo)
                {
                    RoomNo = tha.RoomNo;
                    // Room charge here covers five room-fee types, a set different from the one
                    // used for commission, and other spending covers seven consumption types. Rows
                    // of any other type add to neither but still count toward room nights.
                    if (tha.BusinessType == "YW-SR-FF-QRZ" || tha.BusinessType == "YW-SR-FF-BRZ" || tha.BusinessType == "YW-SR-FF-ZD" || tha.BusinessType == "YW-SR-FF-FFZK" || tha.BusinessType == "YW-SR-FF-JCF")
                    {
                        roomCharge = roomCharge + tha.Money;
                    }
                    else if (tha.BusinessType == "YW-SR-XF-KFB" || tha.BusinessType == "YW-SR-XF-PC" || tha.BusinessType == "YW-SR-XF-HY" || tha.BusinessType == "YW-SR-XF-DH" || tha.BusinessType == "YW-SR-XF-KL" || tha.BusinessType == "YW-SR-XF-QT" || tha.BusinessType == "YW-SR-XF-CY")
                    {
                        otherPay = otherPay + tha.Money;
                    }
                    // Red entries change how room nights count. With Red 1 and Flag "1", a
                    // positive count is negated (1 becomes -1) and a non-positive one is kept.
                    // With Red 1 and any other Flag, only zero or negative counts are added.
                    // Otherwise the count is added as is, with null taken as 0.
                    if (tha.Red == 1)
                    {
                        if (tha.Flag.Equals("1"))
                        {
                            roomNightCount = roomNightCount + (tha.RoomNightNo > 0 ? 0 - tha.RoomNightNo : tha.RoomNightNo);
                        }
                        else
                        {
                            roomNightCount = roomNightCount + (tha.RoomNightNo <= 0 ? tha.RoomNightNo : 0);
                        }
                    }
                    else
                    {
                        roomNightCount = roomNightCount + (tha.RoomNightNo != null ? tha.RoomNightNo : 0);
                    }
                }
            }
            decimal? Money = 0;
            // Total spending is room charge plus other spending. Rule type 3 uses it, and it is
            // recorded as the log's Money.
            var RoomcharNum = roomCharge + otherPay;
            TUHistoryOrder history = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { CheckInno = orderNo, Hotelcode = hotelcode }).FirstOrDefault();
            // Points are awarded only when the order has a history record with a member account
            // number. The history totals further down are still updated without one.
            if (history != null && history.MemberAccNo != null)
            {
                String memberAccNo = history.MemberAccNo;
                TMAccrule MAccrule = GetMemberPointRule(memberAccNo);
                if (MAccrule.Id > 0)
                {
                    // Each rule type divides its base by Daymoney and multiplies by the rule's
                    // Point. With Daymoney 100, Point 1 and a room charge of 350, the result is
                    // 3.5. A rule type other than "1", "2" or "3" leaves the result at 0, so no
                    // points are given.
                    var day = MAccrule.Daymoney;
                    decimal? tmpPoint;
                    switch (MAccrule.Accruletype)
                    {
                        case "1"://按房费计算
                            tmpPoint = roomCharge / day;
                            Money = tmpPoint * ((decimal)MAccrule.Point);
                            break;
                        case "2"://按间夜数计算
                            // Here room nights are the base: with Daymoney 1 and Point 10, two
                            // nights give 20.
                            tmpPoint = Convert.ToDecimal(roomNightCount) / day;
                            Money = tmpPoint * ((decimal)MAccrule.Point);
                            break;
                        case "3"://按消费计算
                            tmpPoint = RoomcharNum / day;
                            Money = tmpPoint * ((decimal)MAccrule.Point);
                            break;
                    }
                    // A negative result, such as one from reversed room nights, passes this test
                    // and lowers both the total and the remaining points.
                    if (Money != 0)
                    {
                        List<TUMember> tum = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = memberAccNo });
                        if (tum.Any())
                        {
                            try
                            {
                                //保存积分
                                TUMember member = tum.First();
                                // Convert.ToInt32 rounds half to even, so 3.5 becomes 4 but 2.5
                                // becomes 2.
                                Point = Convert.ToInt32(Money);
                                // The update passes a member with only Id and the two totals set,
                                // treating null totals as 0. The log is written only when the
                                // update reports success.
                                f = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember { TotalScore = (member.TotalScore??0 )+ Point, RemainPoint = (member.RemainPoint ?? 0) + Point, Id = member.Id }, qlyHotelCode, hotelcode);
                                if (f)
                                {
                                    String operater = BaseService.GetUser().Name;
                                    DateTime time = System.DateTime.Now;
                                    //保存日志
                                    TMPointLog log = new TMPointLog { HotelCode = hotelcode, MemberId = member.Id, CardNumber = member.CardNo, RoomNo = RoomNo, CheckInTime = history.CheckIntime, CheckOutTime = history.Duecheckouttime, Price = history.Price, Point = Point, Operator = operater, Remark = history.Remark, OperateTime = time, PointType = (int)(Constants.MemberPointType.Conversion), Money =RoomcharNum, PricePlanCode = history.Standard, OrderNo = type == "FJ" ? oldOrderNo : orderNo };
                                    BusinessDataAccessFacade.BusinessFacade.MPointLogBusiness.SaveMPointLog(log);
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            // For calls other than "FJ", this order's room charge and other spending are added
            // onto the history totals, so calling it twice for the same order counts the charges
            // twice.
            if (type != "FJ" && history!=null)
            {
                history.Roomcharge = history.Roomcharge + roomCharge;
                history.Other = history.Other + otherPay;
                BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.UpdateUHistoryOrder(history);
            }
        }


    }
}
