/*
 * Records a collection against a hotel order and, for member-card payments, also updates the
 * member's balances; a second public method takes a payment or point change on behalf of an
 * outside system. SaveCollectionHAccounts first fills in a missing hotel code and sends one
 * business type to ThirdMemberSk when IsSetThirdMember() holds. Otherwise, for Constants.ZFFS3
 * payments, it nets earlier account rows into a compensation amount, checks the member can cover
 * the charge and writes new balance fields. It then queues a notice, saves the account row and,
 * for ZFFS3, a matching unit-account row. SaveConllection_third changes member money and points
 * directly and logs each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.Base;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.AttributeUtils;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Dao.Base;
using MELREVIO.Server.Dao.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Base;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Messages;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Sms;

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
        IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService,IHChangeOrderService,ISysConfigService,IHPhoneService
    {
        #region IHAccounts 成员

        /// <summary>
        /// Returns Constants.SUCCESS or throws. Member balances are written before the account row
        /// is saved, so a failed save at the end still leaves the member update in place.
        /// </summary>
        public string SaveCollectionHAccounts(THAccounts hAccounts,TUMember uMember)
        {
            try
            {
                // Callers may leave HotelCode empty; the current user's hotel is used instead, and
                // every later lookup and save depends on this value.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = User.GetUser().HotelCode;
                }
                //判断是否是三方会员接口对接，做特殊处理
                if (IsSetThirdMember() && hAccounts.BusinessType.Equals("YW-JS-SK-HYK"))
                {
                    // This early return skips the hotel lookup, the balance rules and the account
                    // save below; ThirdMemberSk alone decides the result.
                    return ThirdMemberSk(hAccounts, uMember);
                }

                // The hotel's QlyHotelCode is passed to every UpdateUMember call. First() throws
                // if no hotel row matches, and the catch block rethrows that.
                string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = hAccounts.HotelCode
                })
               .First().QlyHotelCode;

                #region 检查会员消费规则（无则不处理）

                // Only Constants.ZFFS3 payments touch member balances. Other payment methods go
                // straight to the notice and account save.
                if (hAccounts.PaymentMethod.Equals(Constants.ZFFS3))
                {
                    List<THAccounts> AccountList = null;
                    // Running totals of earlier rows of type FKFS1 and FKFS2 for this member. They
                    // stay 0 when the order has no relation rows.
                    decimal? hydbSum = 0;
                    decimal? hyskSum = 0;
                    List<TUOrderRela> TUrelaList =
                        BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(
                            new TUOrderRela()
                            {
                                OrderNo = hAccounts.No,
                                Hotelcode = hAccounts.HotelCode
                            });
                    // Only the first relation row is read; its RelaCode and GroupMark choose which
                    // earlier account rows count.
                    if (TUrelaList.Count > 0)
                    {
                        string rela = TUrelaList.FirstOrDefault().RelaCode;
                        string groupmark = TUrelaList.FirstOrDefault().GroupMark;
                        List<THAccounts> houseAccountList = new List<THAccounts>();
                        switch (groupmark)
                        {
                            // GroupMark "1" gathers rows from every order that shares the
                            // RelaCode. Any other mark, null included, limits the search to this
                            // order number. Both searches keep only rows for this member account.
                            case "1":
                                houseAccountList.Clear();
                                houseAccountList =
                                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(
                                        new THAccounts()
                                        {
                                            HotelCode = hAccounts.HotelCode,
                                            RelaCode = rela,
                                            CustomAccNo = hAccounts.CustomAccNo
                                        }).ToList();
                                break;
                            default:
                                houseAccountList.Clear();
                                houseAccountList =
                                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(
                                        new THAccounts()
                                        {
                                            HotelCode = hAccounts.HotelCode,
                                            No = hAccounts.No,
                                            CustomAccNo = hAccounts.CustomAccNo
                                        }).ToList();
                                break;
                        }
                        if (houseAccountList.Count > 0)
                        {
                            houseAccountList.ForEach(n =>
                            {
                                if (n.Type == Constants.FKFS1)
                                {
                                    hydbSum = hydbSum + n.Money;
                                }
                                else if (n.Type == Constants.FKFS2)
                                {
                                    hyskSum = hyskSum + (n.Money);
                                }
                            });
                        }
                    }
                    // The compensation amount is the FKFS1 total minus the FKFS2 total, floored at
                    // 0. For example, 300 and 120 give 180, while 100 and 150 give 0.
                    var sum = hydbSum - hyskSum != null && hydbSum - hyskSum > 0 ? hydbSum - hyskSum : 0;

                    //根据帐号获取ID和原可点餐余额

                    var searchMemOb = new TUMember();
                    searchMemOb.AccNo = hAccounts.CustomAccNo;
                    var memList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(searchMemOb);
                    // An account number with no member aborts the whole call with
                    // Constants.ERROR3.
                    if (memList.Count < 1)
                    {
                        throw new Exception(Constants.ERROR3);
                    }

                    // Spendable funds are the stored ConsumeMoney, with null read as 0, plus the
                    // compensation amount. ConsumeMoney 50 and sum 180 give 230, so a charge of
                    // 200 passes the check below and a charge of 250 throws ERROR7.
                    decimal? dbSum = (memList[0].ConsumeMoney == null ? 0 : memList[0].ConsumeMoney) + (sum > 0 && sum != null ? sum : 0);//余额+预订通补偿余额

                    if (dbSum < hAccounts.Money)
                    {
                        throw new Exception(Constants.ERROR7);
                    }
                    var memberOb = new TUMember();
                    memberOb.Id = memList[0].Id;
                    //可点餐余额 = 消费前原余额 - 消费金额 + 预订通可点餐补偿余额
                    if (hAccounts.Money > (sum > 0 && sum != null ? sum : 0))
                    {
                        memberOb.ConsumeMoney = (memList[0].ConsumeMoney == null ? 0 : memList[0].ConsumeMoney) - (hAccounts.Money - (sum > 0 && sum != null ? sum : 0));
                    }
                    //会员余额
                    memberOb.Overage = (memList[0].Overage == null ? 0 : memList[0].Overage) - (hAccounts.Money == null ? 0 : hAccounts.Money);
                    //总消费金额
                    memberOb.TotalConsume = (memList[0].TotalConsume == null ? 0 : memList[0].TotalConsume) + (hAccounts.Money == null ? 0 : hAccounts.Money);
                    // This first write stores Overage and TotalConsume, each moved by the full
                    // charge, together with the interim ConsumeMoney.
                    var isSuccess = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(memberOb, qlyhotelcode, hAccounts.HotelCode);
                    if (!isSuccess)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                    decimal? fMoney = 0;
                    //如果有预订通金额
                    if (sum > 0)
                    {
                        // fMoney is the compensation left over after this charge. With sum 180,
                        // 100 leaves 80 and 200 gives -20. When there is no compensation, fMoney
                        // stays 0, so the first branch below still runs with sum forced to 0.
                        fMoney = sum - (hAccounts.Money == null ? 0 : hAccounts.Money);
                    }
                    else
                    {
                        sum = 0;
                    }

                    // When compensation covers the charge, the old frozen amount loses sum and
                    // gains the leftover. With FreezeMoney 180, sum 180 and charge 100:
                    // FreezeMoney becomes 80. With TotalMoney 1000 and TotalConsume 400,
                    // ConsumeMoney becomes 1000 - 400 - 100 - 80 = 420, replacing the value set
                    // above.
                    if (fMoney >= 0)
                    {
                        //剔除本次消费的预订通补偿金额 卡里的金额减去 消费席数里的预订通补偿金额
                        var firF = memList[0].FreezeMoney - sum;
                        //重新冻结的预订通补偿金额
                        var frMoney = firF + fMoney;
                        //将总可点餐余额剔除消费预订通支付金额
                        var months = memList[0].TotalMoney - memList[0].TotalConsume - hAccounts.Money;
                        var months3 = months - frMoney;
                        memberOb.FreezeMoney = frMoney;
                        memberOb.ConsumeMoney = months3;
                    }
                    else
                    {
                        // When the charge exceeds the compensation, the frozen amount only drops
                        // by sum and is floored at 0. ConsumeMoney becomes total money minus prior
                        // consumption minus the charge minus what stays frozen.
                        var firF = memList[0].FreezeMoney - sum;
                        var months = firF <= 0 ? 0 : firF;
                        var months2 = memList[0].TotalMoney - memList[0].TotalConsume - hAccounts.Money;
                        var months3 = months2 - months;
                        memberOb.FreezeMoney = months;
                        memberOb.ConsumeMoney = months3;
                    }
                    // The second write sends the same object. Overage and TotalConsume go out
                    // again with the recomputed FreezeMoney and ConsumeMoney.
                    var isSuccess1 = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(memberOb, qlyhotelcode, hAccounts.HotelCode);
                    if (!isSuccess1)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }

                #endregion

                #region 会员消费金额至第三方 液晶屏
                // Runs for this business type whatever the payment method is, and before the
                // account row is saved.
                if (hAccounts.BusinessType.Equals("YW-JS-SK-HYK"))
                {
                    TUMember member = new TUMember();
                    member.AccNo = hAccounts.CustomAccNo;
                    var memberList = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member);
                    if (memberList.Any())
                    {
                        // The queue creator is fetched by name from the Spring context.
                        // Money.Value throws if the charge amount is null.
                        var newReadyQueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                        newReadyQueue.CreateMemberPayQueue(memberList.First(), hAccounts.Money.Value);
                    }
                }
                #endregion

                // SaveHAccounts_id returns the new row id; any value below 0 falls through to the
                // ERROR0 exception at the end.
                long lg = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                if (lg > -1)
                {
                    //添加实体的单位来往订单号
                    hAccounts.Id = lg;
                    //  先判断是否为会员卡支付，是否需要增加单位来往账

                    if (hAccounts.PaymentMethod.Equals(Constants.ZFFS3))
                    {
                        // FirstOrDefault yields null when no member has this account number, and
                        // the member's CardNo is read for the unit-account row.
                        var _member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                        {
                            AccNo = hAccounts.CustomAccNo
                        }).FirstOrDefault();

                        // Name is copied onto the fetched object only; that object is not saved
                        // here.
                        _member.Name = uMember.Name;
                        /*分块存入UnitAccount表中*/
                        BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(
                            new THUnitAccount()
                            {
                                HotelCode = hAccounts.HotelCode,
                                CustomAcc = hAccounts.CustomAccNo,
                                CustomType = 2,
                                CardNo = _member.CardNo,
                                BusinessType = hAccounts.BusinessType,
                                BusinessDetail = hAccounts.BusinessDetail,
                                OrderNo = hAccounts.No,
                                Time = hAccounts.ConsumeTime,
                                Money = hAccounts.Money,
                                Creater = hAccounts.Creater,
                                ClassNo = hAccounts.ClassNo,
                                Third = hAccounts.Id + ""
                            }
                            );
                        return Constants.SUCCESS;
                    }
                    else {
                        return Constants.SUCCESS;
                    }

                }
                throw new Exception(Constants.ERROR0);
            }
            catch (Exception ex)
            {
                // Any failure, including the ones thrown above, surfaces as a plain Exception that
                // carries only the original message.
                throw new Exception(ex.Message);
            }
        }

      

        #endregion


        /// <summary>
        /// 第三方会员支付接口 
        /// </summary>
        /// <param name="member"></param>
        /// <param name="money"></param>
        /// <param name="t_hirdorder"></param>
        /// <returns></returns>
        public string SaveConllection_third(TUMember member, decimal money, int score, string t_hirdorder)
        {
            // Returns Constants.SUCCESS, Constants.ERROR0 or a message string for callers to show.
            // Only unexpected failures are thrown.
            try
            {
                // As in SaveCollectionHAccounts, QlyHotelCode feeds UpdateUMember, and First()
                // throws when member.HotelCode matches no hotel.
                string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()
                {
                    HotelCode = member.HotelCode
                })
                    .First().QlyHotelCode;

                // The incoming member object is used as the whole search filter, so every property
                // set on it narrows the match.
                var memberob = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member);
                if (memberob.Count < 1)
                {
                    // An empty search result returns the same message as a password mismatch.
                    return "会员卡密码不对";
                }
                IHShiftBusiness hShiftBusiness = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
                // The shift number written to unit-account rows comes from the first shift row
                // with Whether 0 for this hotel; none found throws.
                string classNo = hShiftBusiness.SearchHShift(new THShift()
                {
                    Whether = 0,
                    Hotelcode = member.HotelCode
                }, null).First().No;

                // A money value of 0 or less skips the password check. Points are always added,
                // and then the member is updated and a point log is written even when score is 0.
                if (money <= 0)
                {

                    memberob[0].TotalScore = (memberob[0].TotalScore ?? 0) + score;
                    memberob[0].RemainPoint = (memberob[0].RemainPoint ?? 0) + score;
                    // Because money is negative here, subtracting it raises ConsumeMoney and
                    // Overage while TotalConsume falls. With money -50, ConsumeMoney and Overage
                    // rise by 50 and TotalConsume drops by 50. The unit-account row records the
                    // negative amount.
                    if (money < 0)
                    {
                        memberob[0].ConsumeMoney = (memberob[0].ConsumeMoney ?? 0) - money;
                        memberob[0].Overage = (memberob[0].Overage ?? 0) - money;
                        memberob[0].TotalConsume = (memberob[0].TotalConsume ?? 0) + money;
                        BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(new THUnitAccount()
                        {
                            HotelCode = member.HotelCode,
                            CustomAcc = memberob[0].AccNo,
                            CustomType = 2,
                            CardNo = member.CardNo,
                            BusinessType = Constants.YYXM12,
                            BusinessDetail = "第三方_收款_会员卡",
                            OrderNo = t_hirdorder,
                            Time = DateTime.Now,
                            Money = money,
                            IsSettle = 1,
                            Source = member.Source,
                            ClassNo = classNo
                        });
                    }
                    // In this branch the point log is attempted only after a successful member
                    // update; either failure returns ERROR0.
                    var issuccess = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(
                        memberob[0], qlyhotelcode, member.HotelCode);
                    if (issuccess)
                    {
                        var pointManager = SpringContextHolder<IMPointLogBusiness>.GetObject("MPointLogBusiness");
                        var plog = pointManager.SaveMPointLog(new TMPointLog()
                        {
                            HotelCode = member.HotelCode,
                            CardNumber = memberob[0].CardNo,
                            PointType = 3,
                            Point = score,
                            Money = money,
                            MemberId = memberob[0].Id,
                            OperateTime = DateTime.Now,
                            Operator = member.Source,
                            Remark = "第三方_消费_会员卡",
                            RoomNo = t_hirdorder
                        });
                        if (plog)
                        {
                            return Constants.SUCCESS;
                        }
                        return Constants.ERROR0;
                    }
                    return Constants.ERROR0;
                }
                else if (member.Password.Equals(memberob[0].Password))
                {
                    // A null ConsumeMoney fails this comparison, so it is reported as an
                    // insufficient balance.
                    if (memberob[0].ConsumeMoney >= money)
                    {
                        // Points and all three money fields move together in memory before the
                        // single update below. With ConsumeMoney 300, money 120 and score 12,
                        // ConsumeMoney becomes 180 and both point fields rise by 12.
                        memberob[0].TotalScore = (memberob[0].TotalScore ?? 0) + score;
                        memberob[0].RemainPoint = (memberob[0].RemainPoint ?? 0) + score;
                        memberob[0].ConsumeMoney = (memberob[0].ConsumeMoney ?? 0) - money;
                        memberob[0].Overage = (memberob[0].Overage ?? 0) - money;
                        memberob[0].TotalConsume = (memberob[0].TotalConsume ?? 0) + money;
                        // The unit-account row is written only when this update succeeds. Its own
                        // result is not checked.
                        var issuccess = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(memberob[0], qlyhotelcode, member.HotelCode);
                        /*分块存入UnitAccount表中*/
                        if (issuccess)
                        BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(new THUnitAccount()
                        {
                            HotelCode = member.HotelCode,
                            CustomAcc = memberob[0].AccNo,
                            CustomType = 2,
                            CardNo = member.CardNo,
                            BusinessType = Constants.YYXM12,
                            BusinessDetail = "第三方_收款_会员卡",
                            OrderNo = t_hirdorder,
                            Time = DateTime.Now,
                            Money = money,
                            IsSettle = 1,
                            Source = member.Source,
                            ClassNo = classNo
                        }
                        );
                        // Unlike the non-positive branch, a point log is written only when score
                        // is above 0; a zero score returns success right after the update.
                        if (issuccess)
                        {
                            if (score > 0)
                            {
                                //增加积分日志  
                                var pointManager = SpringContextHolder<IMPointLogBusiness>.GetObject("MPointLogBusiness");
                                var plog = pointManager.SaveMPointLog(new TMPointLog()
                                {
                                    HotelCode = member.HotelCode,
                                    CardNumber = memberob[0].CardNo,
                                    PointType = 3,
                                    Point = score,
                                    Money = money,
                                    MemberId = memberob[0].Id,
                                    OperateTime = DateTime.Now,
                                    Operator = member.Source,
                                    Remark = "第三方_消费_会员卡",
                                    RoomNo = t_hirdorder
                                });
                                if (plog)
                                {
                                    return Constants.SUCCESS;
                                }
                                return Constants.ERROR0;
                            }
                            return Constants.SUCCESS;
                        }
                        return Constants.ERROR0;
                    }
                    // Wrong password and low balance return message strings rather than throwing.
                    return "该会员可消费余额不足";
                }
                return "会员卡密码不对";
            }
            catch (Exception ex)
            {
                // Failures lose their original type and stack and are rethrown as a plain
                // Exception with the same message.
                throw new Exception(ex.Message);
            }
        }
    }
}
