/*
 * Works out the money position of hotel orders at settlement, turns a finished order into a
 * history record, and logs when automatic room charging is cancelled. Both statistics methods take
 * the stored totals from GetAllTeamData and add the pending auto-charge fee to room fee. They then
 * derive total consumption, total received and a balance, and label that balance as one of two
 * fixed texts. GetTUHistoryOrder reads such statistics to set room charge. It subtracts the auto
 * fee back out when the order's Cancel_Auto flag is "yes".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Quartz;
using Quartz.Impl;

using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.FaceAccess;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.DataAccess.DataAccessObject;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Task;
using MELREVIO.Server.Service.Mq;
using MELREVIO.Server.Service.ICCard;
using MELREVIO.Server.Service.ICCard.Impl;
using MELREVIO.IF.Common;
using MELREVIO.Server.Service.ICCard.Model;
using MELREVIO.IF.Service;
using log4net;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common.Pay;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.MsgPush.Impl;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Common;
using MELREVIO.Server.Service.EAS;
using MELREVIO.Server.Service.EAS.Impl;
using MELREVIO.Server.Service.EAS.Model;
using MELREVIO.Server.Service.MsgPush.Model;         
using MELREVIO.Server.Service.XmlUpDown;
using MELREVIO.Server.Service.LQ;
using MELREVIO.Server.Service.LQ.Impl;
using MELREVIO.Server.Service.LQ.Model;
using Top.Api;
using Top.Api.Request;
using MELREVIO.Server.Service.YLZF;
using MELREVIO.Server.Service.YLZF.Impl;
using MELREVIO.Server.Service.YinLian.PayService.Model;
using MELREVIO.Server.Service.YinLian.OTAService.Model;
using System.Net.Sockets;
using System.Dynamic;
using Top.Api.Util; 
namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 下载自动转账账户
        /// <summary>
        ///     获取自动转账账户信息
        /// </summary>
        /// <param name="orderNoListStr"></param>
        /// <param name="relaCode"></param>
        /// <param name="groupMark"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        public List<THAccountAndAccStatData> GetGroupTHAccountAndAccStat(string orderNoListStr, string relaCode, string groupMark, string hotelCode)
        {
            // One entry is added per relation returned below, so the result has exactly as many
            // items as matching relations.
            List<THAccountAndAccStatData> listData = new List<THAccountAndAccStatData>();
            IAutoChargingService autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            // These are the projected auto-charging accounts under relaCode; each is matched to an
            // order below by comparing its No with the order number.
            List<THAccounts> accountsList = autoChargingService.GetGroupAutoChargingAccount(relaCode, hotelCode);//获取预计自动计费账户
            TUTeam uTeam = new TUTeam();
            // The team is looked up only for groupMark "2"; its MaleCode later decides which
            // amount goes into GFE.
            if (groupMark == "2")
            {
                uTeam = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = relaCode, Hotelcode = hotelCode }).FirstOrDefault();
            }

            // The whole orderNoListStr is passed as InOrderNo together with InState "3", and every
            // relation found becomes one output row.
            List<TUOrderRela> relaList = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { InOrderNo = orderNoListStr, Hotelcode = hotelCode, InState = "3" });
            foreach (TUOrderRela rela in relaList)
            {
                THAccountAndAccStatData accountAndAccStatData = new THAccountAndAccStatData();
                TUOrderRela orderRela = new TUOrderRela();
                // For groupMark "1" totals are gathered by order number alone; any other mark also
                // narrows the query by relaCode.
                if (groupMark == "1")
                {
                    orderRela = new TUOrderRela { OrderNo = rela.OrderNo, Hotelcode = hotelCode };
                }
                else
                {
                    orderRela = new TUOrderRela { OrderNo = rela.OrderNo, RelaCode = relaCode, Hotelcode = hotelCode };
                }
                AccStatData accStatData = BusinessFacade.HAccountsBusiness.GetAllTeamData(orderRela);
                // Starts at zero so an order with no matching auto-charging account adds nothing
                // to room fee.
                decimal? autoFf = new decimal(0);
                // The first account whose No equals the order number wins; null entries are
                // skipped, and tHAccountData stays null when nothing matches.
                foreach (THAccounts aaccounts in accountsList)
                {
                    if (aaccounts != null && aaccounts.No == rela.OrderNo)
                    {
                        autoFf = aaccounts.Money;
                        accountAndAccStatData.tHAccountData = aaccounts;
                        break;
                    }
                }
                accStatData.OrderNo = rela.OrderNo;
                accStatData.AutoFf = autoFf;
                // Room fee becomes stored fee plus pending auto fee; with lifted nullable
                // arithmetic a null stored Ff makes the sum null.
                accStatData.Ff = accStatData.Ff + autoFf;//房费

                accStatData.WxZfbPay = accStatData.WxPAY + accStatData.ZfbPay;
                accStatData.Zxf = accStatData.Ff + accStatData.Sp;//消费额

                // If any payment part is null the whole sum is null and ?? turns it into 0.
                // Example: Xj 100.004, Yhk 50, rest 0 gives Zsk 150.00.
                accStatData.Zsk = Math.Round((accStatData.Xj + accStatData.Yhk + accStatData.Hyk + accStatData.Qtsk + accStatData.WxZfbPay) ?? 0, 2);//　实收款
                // Unlike the single-order path, this group version also deducts Groupc.
                decimal? thirdxf = accStatData.Grc + accStatData.Groupc + accStatData.Thirdxf;
                // Example: Zsk 500, Ff 300 plus auto 200, Sp 50 gives Zxf 550; with thirdxf 0, Ye
                // is -50.
                accStatData.Ye = (accStatData.Zsk - accStatData.Zxf - thirdxf);
                if (groupMark == "2" && uTeam != null)
                {
                    // uTeam is a non-null placeholder unless groupMark is "2". When groupMark is
                    // "2" it is reassigned from FirstOrDefault and is null if no team matches, and
                    // then no GFE is set.
                    if (uTeam.MaleCode == "002")
                    {
                        // One MaleCode puts room fee plus other consumption into GFE, the other
                        // only room fee; any other code leaves GFE as GetAllTeamData returned it.
                        accStatData.GFE = (accStatData.Ff + accStatData.Sp);

                    }
                    else
                    {
                        if (uTeam.MaleCode == "001")
                        {
                            accStatData.GFE = accStatData.Ff;//团队公司挂账总额
                        }
                    }
                }
                // GFE is added back as an amount the guest does not pay. Continuing the example,
                // GFE 550 turns Ye from -50 into 500.
                accStatData.Ye = accStatData.Ye + (accStatData.GFE == null ? 0 : accStatData.GFE);
                // A positive balance gets the first label with DisYe equal to Ye; zero or negative
                // gets the second label with DisYe negated, so DisYe is shown as a magnitude. A
                // null Ye fails the test and leaves DisYe null.
                if (accStatData.Ye > 0)
                {
                    accStatData.YsYt = "应退";
                    accStatData.DisYe = accStatData.Ye;
                }
                else
                {
                    accStatData.YsYt = "应收";
                    accStatData.DisYe = -accStatData.Ye;
                }
                // Pairs the statistics with the matched auto account, which may be null.
                accountAndAccStatData.accStatData = accStatData;
                listData.Add(accountAndAccStatData);
            }
            return listData;
        }
        //获取自动转账账户
        public THAccountAndAccStatData GetSingleAccStatData(TUOrder order, string hotelCode, string cancelAuto)
        {
            THAccountAndAccStatData accountAndAccStatData = new THAccountAndAccStatData();
            IAutoChargingService autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            // Fetches the single pending auto-charging account for this order number.
            THAccounts accounts = autoChargingService.GetAutoChargingAccount(order.OrderNo, hotelCode);
            decimal? autoFf = new decimal(0);
            // When cancelAuto is "yes" the fee stays 0 but the account is still attached, so
            // callers can see it while totals leave it out.
            if (accounts != null && accounts.Money != null)
            {
                if (cancelAuto != "yes")
                {
                    autoFf = accounts.Money;//获取自动计费账户
                }
                accountAndAccStatData.tHAccountData = accounts;
            }
            // Totals here are gathered by order number only, with no relation code.
            AccStatData accStatData = BusinessFacade.HAccountsBusiness.GetAllTeamData(new TUOrderRela { OrderNo = order.OrderNo, Hotelcode = hotelCode });
            accStatData.AutoFf = autoFf;
            accStatData.Ff = accStatData.Ff + autoFf;
            accStatData.WxZfbPay = accStatData.WxPAY + accStatData.ZfbPay;
            accStatData.Zxf = accStatData.Ff + accStatData.Sp;
            accStatData.Zsk = Math.Round((accStatData.Xj + accStatData.Yhk + accStatData.Hyk + accStatData.Qtsk + accStatData.WxZfbPay) ?? 0, 2);
            // Only Thirdxf and Grc are deducted here; there is no Groupc and no GFE adjustment.
            decimal? thirdxf = accStatData.Thirdxf + accStatData.Grc;
            accStatData.Ye = (accStatData.Zsk - accStatData.Zxf - thirdxf);
            // Same labelling rule as the group path: positive uses the first label, otherwise the
            // second with the sign flipped.
            if (accStatData.Ye > 0)
            {
                accStatData.YsYt = "应退";
                accStatData.DisYe = accStatData.Ye;
            }
            else
            {
                accStatData.YsYt = "应收";
                accStatData.DisYe = -accStatData.Ye;
            }
            accountAndAccStatData.accStatData = accStatData;
            return accountAndAccStatData;
        }
        #endregion



        #region 保存历史订单
        /// <summary>
        /// 保存历史订单
        /// </summary>
        /// <param name="originiOrder">预订单</param>
        /// <param name="accStatData">订单结算统计数据（房费）</param>
        /// <param name="classNo">单据号</param>
        /// <returns></returns>
        public TUHistoryOrder GetTUHistoryOrder(TUOrder originiOrder, AccStatData accStatData,string classNo)
        {
            TUHistoryOrder tUHistoryOrder = new TUHistoryOrder();
            string UserId = string.Empty;
            // Without a logged-in user the operator is recorded as a fixed text rather than a user
            // id.
            if (User.GetUser() != null)
            {
                UserId = User.GetUser().UserId;
            }
            else
            {
                UserId = "自助机";
            }
                // Order fields are copied one by one; some are renamed and nullable values such as
                // CallLevel become strings or stay null.
                tUHistoryOrder.AccountInto = originiOrder.AccountTo;
                tUHistoryOrder.ActivityCode = originiOrder.ActivityCode;
                tUHistoryOrder.Address = originiOrder.Address;
                tUHistoryOrder.MediCode = originiOrder.ArchivesNo;
                // A blank breakfast value is stored as 0; otherwise the text is converted to a
                // short.
                tUHistoryOrder.Breakfast = string.IsNullOrWhiteSpace(originiOrder.Breakfast) == true ? 0 : Convert.ToInt16(originiOrder.Breakfast);
                tUHistoryOrder.CallFree = originiOrder.FreeTalk;
                tUHistoryOrder.CallLevel = originiOrder.CallLevel == null ? null : originiOrder.CallLevel.ToString();
                tUHistoryOrder.Channel = originiOrder.Channel;
                tUHistoryOrder.CheckIntime = originiOrder.CheckInTime;
                tUHistoryOrder.CreateTime = originiOrder.CreateTime;
                tUHistoryOrder.Idnumber = originiOrder.CredNo;
                tUHistoryOrder.Type = originiOrder.CredTypeCode;
                tUHistoryOrder.CheckInno = originiOrder.OrderNo;
                tUHistoryOrder.Days = originiOrder.Days;
                // If the due check-out date is after today, days becomes whole days elapsed since
                // check-in, at least 1. Example: checked in 2 days 5 hours ago gives 2; checked in
                // this morning gives 0, stored as 1.
                if (originiOrder.DueCheckOutTime.Value.Date > DateTime.Now.Date)
                {
                    int days = (DateTime.Now.Subtract((DateTime)originiOrder.CheckInTime)).Days;
                    tUHistoryOrder.Days = days == 0 ? 1 : days;
                }
                tUHistoryOrder.Duecheckouttime = originiOrder.DueCheckOutTime;
                tUHistoryOrder.Email = originiOrder.Email;
                tUHistoryOrder.Hotelcode = originiOrder.Hotelcode;
                tUHistoryOrder.InfoSecret = originiOrder.Secrecy == null ? null : originiOrder.Secrecy.ToString();
                tUHistoryOrder.Inoperator = originiOrder.InCreater;
                tUHistoryOrder.Inorder = originiOrder.InClassNo;
                tUHistoryOrder.InvoiceNo = originiOrder.InvoiceNo;
                tUHistoryOrder.IsHandPrice = originiOrder.IsHandPrice;
                tUHistoryOrder.MarketType = originiOrder.MarketType;
                tUHistoryOrder.MediCode = originiOrder.MediCode;
                tUHistoryOrder.MemberAccNo = originiOrder.MemberAccNo;
                tUHistoryOrder.Name = originiOrder.Name;
                tUHistoryOrder.NeedBreakfast = originiOrder.NeedBreakfast;
                tUHistoryOrder.OtherInfo = originiOrder.Others;
                tUHistoryOrder.ParkNo = originiOrder.ParkNo;
                tUHistoryOrder.Price = originiOrder.Price;
                tUHistoryOrder.Remark = originiOrder.Remark;
                tUHistoryOrder.RoomCode = originiOrder.RoomCode;
                tUHistoryOrder.RoomManageRemark = originiOrder.RoomManageRemark;
                tUHistoryOrder.RoomManageState = originiOrder.RoomManageState;
                tUHistoryOrder.Roomno = originiOrder.RoomNo;
                tUHistoryOrder.Roomtypecode = originiOrder.RoomTypeCode;
                tUHistoryOrder.Salesman = originiOrder.Salesman;
                tUHistoryOrder.Spell = originiOrder.Spell;
                tUHistoryOrder.Standard = originiOrder.Standard;
                tUHistoryOrder.StandardType = originiOrder.StandardType == null ? null : originiOrder.StandardType.ToString();
                tUHistoryOrder.UnitAccNo = originiOrder.UnitAccNo;
                // classNo is written both as the invoice class number and, later, as Outorder, and
                // the same UserId fills both operator fields.
                tUHistoryOrder.InvoicClassNo = classNo;
                tUHistoryOrder.InvoicOperator = UserId;
                tUHistoryOrder.InvoicTime = DateTime.Now;
                // With null statistics Roomcharge and Other stay unset.
                if (accStatData != null)
                {
                    if (originiOrder.GroupMark == "1" || originiOrder.GroupMark == "2")
                    {
                        // For group marks "1" and "2" with Cancel_Auto "yes", the auto fee folded
                        // into Ff by the statistics methods is subtracted back out. When
                        // statistics came from GetSingleAccStatData with cancelAuto "yes", AutoFf
                        // is already 0 and this changes nothing.
                        if (originiOrder.Cancel_Auto == "yes")
                        {
                            tUHistoryOrder.Roomcharge = accStatData.Ff - accStatData.AutoFf;
                        }
                        else
                        {
                            tUHistoryOrder.Roomcharge = accStatData.Ff;
                        }
                    }
                    else
                    {
                        tUHistoryOrder.Roomcharge = accStatData.Ff;
                    }
                    tUHistoryOrder.Other = accStatData.Sp;           
                }

                // OutTime takes its own DateTime.Now reading, so it can differ slightly from
                // InvoicTime.
                tUHistoryOrder.OutTime = DateTime.Now;
                tUHistoryOrder.Outoperator = UserId; 
                tUHistoryOrder.Outorder = classNo;
                tUHistoryOrder.OrderSource = originiOrder.OrderSource;
                tUHistoryOrder.OrderType = originiOrder.OrderType;
                tUHistoryOrder.ThirdOrderNo = originiOrder.ThirdOrderNo;
                tUHistoryOrder.CreditLimit = originiOrder.CreditLimit;
                tUHistoryOrder.RoomCreditLimit = originiOrder.RoomCreditLimit;
                tUHistoryOrder.Receptionist = originiOrder.Receptionist;
                return tUHistoryOrder;
        }
       
        #endregion

        #region 登记异动日志表
        /// <summary>
        /// 登记异动日志表
        /// </summary>
        /// <param name="order"></param>
        /// <param name="hotelCode"></param>
        public void SaveTUCheckInLog(TUOrder order,string hotelCode)
        {
            // Calling Equals on the literal makes a null Cancel_Auto simply not match; the match
            // is exact and case-sensitive, and otherwise nothing is logged.
            if ("yes".Equals(order.Cancel_Auto))
            {
                TUCheckInLog checkInLog = new TUCheckInLog();
                checkInLog.HotelCode = hotelCode;
                // IP and creator name are recorded only when a user session exists; otherwise IP
                // stays unset.
                if (User.GetUser() != null)
                {
                    THUser user = User.GetUser();
                    checkInLog.Ip = user.Ip;
                    checkInLog.Creater = user.Name;
                }
                else
                {
                    checkInLog.Creater = "自助机";
                }
                checkInLog.RoomNo = order.RoomNo;
                checkInLog.OrderNo = order.OrderNo;
                checkInLog.Name = order.Name;
                checkInLog.Price = order.Price;
                // The business type code is resolved from the log category and action texts
                // through Logtype.
                checkInLog.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                checkInLog.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + checkInLog.RoomNo + "房间价格:" + checkInLog.Price + ")";
                // The broader category is taken as the first two characters of the business type
                // code.
                checkInLog.Bigbusinesstype = checkInLog.BusinessType.Substring(0, 2);
                checkInLog.CreateTime = DateTime.Now;
                // The finished log entry is saved through the check-in log business object.
                BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(checkInLog);
            }
        }
        #endregion
    }
}
