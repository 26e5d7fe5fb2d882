/*
 * Provides the external entry points for member cards and deposits. A third-party payment or
 * refund on a member card updates the card's balances and points and also records a unit account
 * entry, a point log and a payment SMS. Other methods change a card's number or password, save
 * refund account entries and take deposits; a YYXM15 deposit moves money on the card from usable
 * (ConsumeMoney) to frozen (FreezeMoney). Every member update is sent with the hotel's
 * QlyHotelCode looked up from the hotel table. Each method reports failure by rethrowing a new
 * exception that carries only the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.XPath;
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Security;
using MELREVIO.Server.Core.Services;
using MELREVIO.Server.Core.Services.Impl;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Dao;
using MELREVIO.Server.Models.Gzh;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Reports;
using MELREVIO.Server.Models.Service;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Interface.Hotel;
using MELREVIO.Server.Service.Interface.Hotel.Support;
using MELREVIO.Server.Service.Interface.User;
using log4net;
using Com.Alipay;
using Com.Alipay.Business;
using Com.Alipay.Domain;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Pms.Yunxiao.Util;
using MELREVIO.Server.NewCRM.Common;
using MELREVIO.Server.Business.DevManage;
using MELREVIO.Server.Models.DevManage;
using MELREVIO.Server.Business.BasicData;
using MELREVIO.Server.Models.BasicData;
using MELREVIO.Server.Business.CheckIn;
using MELREVIO.Server.Business.HouseMan;
using MELREVIO.Server.Service.IntelliControl.WebService;
using MELREVIO.Server.Service.Sms;
using MELREVIO.Server.Core.Log;
using MELREVIO.Server.Models.Comm;
using System.Security;
using MsgPush.Contract;
using Quartz;
using Quartz.Impl;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 扩展接口
        /// <summary>
        /// 第三方会员卡收款。
        /// </summary>
        /// <param name="members"></param>
        /// <returns></returns>
        public string SaveConllection_thirds(List<TUMember> members)
        {
            try
            {
                // Members are processed one at a time, so an exception part-way through the list
                // stops the loop, and members handled earlier keep their updates.
                foreach (TUMember member in members)
                {

                    //获取清洁库酒店代码
                    string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = member.HotelCode }).First().QlyHotelCode;
                    // tm copies every field of the incoming member, including Password and the
                    // third-party amounts, and serves as the search filter. An empty result is
                    // reported as a wrong card password.
                    TUMember tm = new TUMember();
                    tm.AccNo = member.AccNo;
                    tm.ArchivesNo = member.ArchivesNo;
                    tm.CardNo = member.CardNo;
                    tm.CardNos = member.CardNos;
                    tm.CardSerialNo = member.CardSerialNo;
                    tm.ClassNo = member.ClassNo;
                    tm.ConsumeMoney = member.ConsumeMoney;
                    tm.CreateTime = member.CreateTime;
                    tm.FreezeMoney = member.FreezeMoney;
                    tm.GrantDate = member.GrantDate;
                    tm.Id = member.Id;
                    tm.IntrArchNo = member.IntrArchNo;
                    tm.InvalidDate = member.InvalidDate;
                    tm.IsIssue = member.IsIssue;
                    tm.LastModTime = member.LastModTime;
                    tm.MemberState = member.MemberState;
                    tm.MemberType = member.MemberType;
                    tm.Name = member.Name;
                    tm.OpenId = member.OpenId;
                    tm.Overage = member.Overage;
                    tm.OverdrawAmount = member.OverdrawAmount;
                    tm.Password = member.Password;
                    tm.Present = member.Present;
                    tm.ProjectName = member.ProjectName;
                    tm.RemainPoint = member.RemainPoint;
                    tm.Remark = member.Remark;
                    tm.Salesman = member.Salesman;
                    tm.Source = member.Source;
                    tm.Tel = member.Tel;
                    tm.Thirdorder = member.Thirdorder;
                    tm.Thirdmoney = member.Thirdmoney;
                    tm.Thirdscore = member.Thirdscore;
                    tm.TotalConsume = member.TotalConsume;
                    tm.TotalExchange = member.TotalExchange;
                    tm.TotalMoney = member.TotalMoney;
                    tm.TotalRecharge = member.TotalRecharge;
                    tm.TotalScore = member.TotalScore;
                    tm.Weixin = member.Weixin;
                    tm.WhereBeginTime = member.WhereBeginTime;
                    tm.WhereEndTime = member.WhereEndTime;                 
                    List<TUMember> lists = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(tm);
                    if (lists.Count < 1)
                    {
                        throw new Exception(member.CardNo + "会员卡密码不对:");
                    }
                    //营业时间段
                    IHShiftBusiness hShiftBusiness = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
                    // The class number comes from the first shift with Whether = 0 for the hotel
                    // and is stamped on every unit account entry saved below.
                    string classNo = hShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = member.HotelCode }, null).First().No;
                    // A zero or negative Thirdmoney is a credit: points are added, and a negative
                    // amount also undoes spending. A null Thirdmoney skips this branch and goes
                    // through the password path instead.
                    if (member.Thirdmoney <= 0 && member.Thirdmoney != null)
                    {
                        //积分员工 和 记录积分操作日志
                        lists[0].TotalScore = (lists[0].TotalScore ?? 0) + member.Thirdscore;
                        lists[0].RemainPoint = (lists[0].RemainPoint ?? 0) + member.Thirdscore;

                        if (member.Thirdmoney < 0 && member.Thirdmoney != null)
                        {
                            //冲减消费积分
                            lists[0].ConsumeMoney = (lists[0].ConsumeMoney ?? 0) - member.Thirdmoney;
                            lists[0].Overage = (lists[0].Overage ?? 0) - member.Thirdmoney;
                            lists[0].TotalConsume = (lists[0].TotalConsume ?? 0) + member.Thirdmoney;
                            // In the credit path the unit account entry is saved before the member
                            // update; if the member update then fails, the call throws without
                            // removing that entry.
                            if (!MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(new THUnitAccount()
                            {
                                Creater = "admin",
                                HotelCode = member.HotelCode,
                                CustomAcc = lists[0].AccNo,
                                CustomType = 2,
                                CardNo = member.CardNo,
                                BusinessType = Constants.YYXM12,
                                BusinessDetail = "第三方_收款_会员卡",
                                OrderNo = member.Thirdorder,
                                Time = DateTime.Now,
                                Money = member.Thirdmoney,
                                IsSettle = 1,
                                Source = member.Source,
                                ClassNo = classNo,
                            })))
                            {
                                throw new Exception(member.CardNo + Constants.ERROR0);
                            }
                        }
                        // A point log with PointType 3 is written whenever the member update
                        // succeeds, even when Thirdscore is zero.
                        bool memberUpdated = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(lists[0], QlyHotelCode, member.HotelCode);
                        if (memberUpdated)
                        {
                            IMPointLogBusiness mpointlogbusiness = SpringContextHolder<IMPointLogBusiness>.GetObject("MPointLogBusiness");
                            bool pointLogSaved = mpointlogbusiness.SaveMPointLog(new TMPointLog
                            {
                                HotelCode = member.HotelCode,
                                CardNumber = lists[0].CardNo,
                                PointType = 3,// 3为积分类型为 消费积分
                                Point = member.Thirdscore,
                                Money = member.Thirdmoney,
                                MemberId = lists[0].Id,
                                OperateTime = DateTime.Now,
                                Operator = member.Source,
                                Remark = "第三方_消费_会员卡",
                                RoomNo = member.Thirdorder,

                            });
                            if (!pointLogSaved)
                            {
                                throw new Exception(member.CardNo + Constants.ERROR0);
                            }
                        }
                        else
                        {
                            throw new Exception(member.CardNo + Constants.ERROR0);
                        }


                    }
                    else 
                    {
                        // A payment needs the supplied password to equal the stored one and
                        // ConsumeMoney to cover Thirdmoney. Both values must be non-null for the
                        // balance check to pass.
                        if (member.Password.Equals(lists[0].Password))
                        {
                            if (lists[0].ConsumeMoney >= member.Thirdmoney && lists[0].ConsumeMoney != null && member.Thirdmoney != null)
                            {
                                //积分员工 和 记录积分操作日志
                                lists[0].TotalScore = (lists[0].TotalScore ?? 0) + member.Thirdscore;
                                lists[0].RemainPoint = (lists[0].RemainPoint ?? 0) + member.Thirdscore;
                                // Example: ConsumeMoney 300 and Thirdmoney 120 leave ConsumeMoney
                                // at 180. Overage falls by 120 and TotalConsume rises by 120,
                                // while points grow by Thirdscore.
                                lists[0].ConsumeMoney = (lists[0].ConsumeMoney ?? 0) - member.Thirdmoney;
                                lists[0].Overage = (lists[0].Overage ?? 0) - member.Thirdmoney;
                                lists[0].TotalConsume = (lists[0].TotalConsume ?? 0) + member.Thirdmoney;

                                bool memberUpdated = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(lists[0], QlyHotelCode, member.HotelCode);
                                // The member update runs first, and the unit account save runs
                                // only if it succeeded. If that save fails, the call throws, but
                                // the member update already made is not undone here.
                                bool res = memberUpdated && MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(new THUnitAccount()
                                {
                                    Creater = "admin",
                                    HotelCode = member.HotelCode,
                                    CustomAcc = lists[0].AccNo,
                                    CustomType = 2,
                                    CardNo = member.CardNo,
                                    BusinessType = Constants.YYXM12,
                                    BusinessDetail = "第三方_收款_会员卡",
                                    OrderNo = member.Thirdorder,
                                    Time = DateTime.Now,
                                    Money = member.Thirdmoney,
                                    IsSettle = 1,
                                    Source = member.Source,                                   
                                    ClassNo = classNo,
                                }));
                                if (!res)
                                {
                                    throw new Exception(member.CardNo + Constants.ERROR0);
                                }
                                if (memberUpdated)
                                {
                                    //发送短信消息到队列
                                    ICreateQueueServcie createSmsQueue = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                                    createSmsQueue.CreateMemberPayQueue(lists[0], member.Thirdmoney.Value);
                                    if (member.Thirdscore > 0 && member.Thirdscore != null)
                                    {
                                        IMPointLogBusiness mpointlogbusiness = SpringContextHolder<IMPointLogBusiness>.GetObject("MPointLogBusiness");
                                        bool pointLogSaved = mpointlogbusiness.SaveMPointLog(new TMPointLog
                                        {
                                            HotelCode = member.HotelCode,
                                            CardNumber = lists[0].CardNo,
                                            PointType = 3,// 3为积分类型为 消费积分
                                            Point = member.Thirdscore,
                                            Money = member.Thirdmoney,
                                            MemberId = lists[0].Id,
                                            OperateTime = DateTime.Now,
                                            Operator = member.Source,
                                            Remark = "第三方_消费_会员卡",
                                            RoomNo = member.Thirdorder,

                                        });
                                        if (!pointLogSaved)
                                        {
                                            throw new Exception(member.CardNo + Constants.ERROR0);
                                        }
                                    }

                                }
                                else
                                {
                                    throw new Exception(member.CardNo + Constants.ERROR0);
                                }
                            }
                            else
                            {
                                throw new Exception(member.CardNo + "该会员可消费余额不足");
                            }
                        }
                        else
                        {
                            throw new Exception(member.CardNo + "会员卡密码不对:");
                        }
                    }
                    
                    
                }
                return Constants.SUCCESS;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
       
        /// <summary>
        /// 修改会员卡号、密码
        /// </summary>
        /// <param name="member"></param>
        /// <param name="newcardno"></param>
        /// <param name="remark"></param>
        /// <param name="newpassword"></param>
        /// <returns></returns>
        public string UpdateChangeMember_third(TUMember member, String newcardno, String remark, String newpassword)
        {
            try
            {
                //获取清洁库酒店代码
                String QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = member.HotelCode }).First().QlyHotelCode;
                // member is the search filter, and only the first match is changed. If nothing
                // matches, the call fails with a card-not-found message.
                List<TUMember> List = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member);
                if (List.Count() > 0)
                {
                    if (!String.IsNullOrEmpty(newcardno))
                    {
                        // The new card number and the remark are changed together, and only when a
                        // new card number is supplied.
                        List[0].CardNo = newcardno;
                        List[0].Remark = remark;
                    }
                    if (!String.IsNullOrEmpty(newpassword))
                    {
                        // The password changes only when the supplied old password equals the
                        // stored one or the stored password is empty. Example: with no stored
                        // password, any new password is accepted; with a stored one, a wrong old
                        // value throws.
                        if (List[0].Password == member.Password || String.IsNullOrEmpty(List[0].Password))
                        {
                            List[0].Password = newpassword;
                        }
                        else
                        {
                            throw new Exception("输入的会员卡密码不正确!");
                        }
                    }
                    // Even when neither a new card number nor a new password is given, the
                    // unchanged record is still sent to UpdateUMember.
                    bool memberUpdated = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(List[0], QlyHotelCode, member.HotelCode);
                    if (memberUpdated)
                    {
                        return Constants.SUCCESS;
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    throw new Exception("该会员卡号不存在");
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        #region 结账，押金转营收 专用 付款单
        /// <summary>
        /// 退房，押金转营收 专用 付款单；
        /// 付款单，会员的 收款业务
        /// （不是正常的 会员 付款业务）
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <returns></returns>
        public string SaveRefundHAccounts(THAccounts hAccounts)
        {
            try
            {
                // Refund and deposit-to-revenue entries are saved as given. Only an empty hotel
                // code is filled in, from the logged-in user.
                if (String.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = Common.User.GetUser().HotelCode;
                }
                bool accountSaved = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                if (accountSaved)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    throw new Exception(Constants.ERROR0);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
        #region 第三方押金款=直接到押金,不经过会员卡账户
        /// <summary>
        /// 收取押金的接口
        /// 会员卡押金时冻结会员卡可用金额
        /// </summary>
        /// <param name="hAccounts"></param>
        /// <returns></returns>
        public string SaveYjAccounts(THAccounts hAccounts)
        {
            try
            {
                #region 押金登录酒店限制
                // A mismatch between the entry's hotel and the user's hotel is only logged. The
                // entry keeps its own hotel code unless it is blank, while the QlyHotelCode lookup
                // and the member updates use the user's hotel.
                String hotelCode = Common.User.GetUser().HotelCode;
                if (hAccounts.HotelCode != hotelCode)
                {
                    log.Info("收取押金记录酒店代码:----AccountHotelCode值:" + hAccounts.HotelCode + "----UserHotelCode值:" + hotelCode);
                }
                if (string.IsNullOrWhiteSpace(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = hotelCode;
                }
                #endregion
                //获取清洁库酒店代码
                String QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                TUMember frozenCard = null;
                // A YYXM15 deposit is drawn from a member card found by CustomAccNo. A missing
                // card throws ERROR3, and a deposit larger than ConsumeMoney throws before
                // anything is changed.
                if (hAccounts.BusinessType.Equals(Constants.YYXM15))
                {
                    TUMember member = new TUMember { AccNo = hAccounts.CustomAccNo };
                    List<TUMember> cards = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member);
                    if (cards.Count < 1)
                    {
                        throw new Exception(Constants.ERROR3);
                    }
                    if ((cards[0].ConsumeMoney ?? 0) - (hAccounts.Money ?? 0) < 0)
                    {
                        throw new Exception("可用金额不足");
                    }
                    frozenCard = cards[0];
                    member = new TUMember();
                    member.Id = cards[0].Id;
                    // Example: ConsumeMoney 500, FreezeMoney 0 and a deposit of 200 give
                    // ConsumeMoney 300 and FreezeMoney 200. The update object carries only Id and
                    // these two fields.
                    member.FreezeMoney = (cards[0].FreezeMoney ?? 0) + (hAccounts.Money ?? 0);
                    member.ConsumeMoney = (cards[0].ConsumeMoney ?? 0) - (hAccounts.Money ?? 0);
                    bool check = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(member, QlyHotelCode, hotelCode);
                    if (!check)
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                bool res = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(hAccounts);
                // frozenCard still holds the values read before the freeze, so a failed deposit
                // save writes them back. In that case the method returns ERROR0 instead of
                // throwing.
                if (!res && frozenCard != null)
                {
                    //押金记录未保存，恢复会员卡冻结金额和可用金额
                    BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(new TUMember
                    {
                        Id = frozenCard.Id,
                        FreezeMoney = frozenCard.FreezeMoney ?? 0,
                        ConsumeMoney = frozenCard.ConsumeMoney ?? 0
                    }, QlyHotelCode, hotelCode);
                }
                if (res)
                {
                    if (hAccounts.BusinessType.Equals(Constants.YYXM15))
                    {
                        // For YYXM15, ModifyMemberAccountInfo runs after the deposit entry is
                        // saved, and a false result throws after both the freeze and the entry
                        // have been kept.
                        res = ModifyMemberAccountInfo(hAccounts);
                        if (!res)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                    //记录日志
                    TUCheckInLog ucheckInLog = new TUCheckInLog();
                    ucheckInLog.HotelCode = hotelCode;
                    THUser cu = Common.User.GetUser();
                    ucheckInLog.Ip = cu.Ip;
                    ucheckInLog.Creater = cu.Name;
                    ucheckInLog.RoomNo = hAccounts.RoomNo;
                    ucheckInLog.OrderNo = hAccounts.No;
                    TUOrder uorder = null;
                    // The order is searched twice when it exists. Its guest name replaces
                    // hAccounts.Name in the log; without an order, the entry's own name is kept.
                    if (BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = hAccounts.No }).Count() != 0)
                    {
                        uorder = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = hAccounts.No }).First();
                    }
                    ucheckInLog.Name = hAccounts.Name;
                    if (uorder != null)
                    {
                        ucheckInLog.Name = uorder.Name;
                    }
                    ucheckInLog.Price = hAccounts.Money;
                    ucheckInLog.BusinessType = Logtype.GetBusinesstype("账务日志", "押金");
                    ucheckInLog.BusinessDetail = "账务日志（押金：房间号：" + hAccounts.RoomNo + "押金类型：" + hAccounts.BusinessDetail + "押金金额:" + hAccounts.Money + ")";
                    // Bigbusinesstype is the first two characters of the business type returned by
                    // Logtype, which must therefore be at least two characters long.
                    ucheckInLog.Bigbusinesstype = ucheckInLog.BusinessType.Substring(0, 2);
                    ucheckInLog.CreateTime = DateTime.Now;
                    BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(ucheckInLog);
                }
                // Returns SUCCESS only when the deposit entry was saved; a failed save after the
                // card was restored returns ERROR0.
                return res ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
        #endregion
        #endregion
    }
}
