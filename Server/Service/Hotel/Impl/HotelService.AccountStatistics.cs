/*
 * Totals account amounts for stay and linked-room statistics. ComputeStat folds one account item's
 * money into a running TuOrderAcc total on a Balance. It picks the bucket from the item's
 * business_type code, and a few codes also count toward a combined bucket. GetAllianceAccStat
 * builds the statistics for one linked-room group. It loads stored aggregates from the data access
 * facade, adds pending automatic room charges from the auto-charging service, then derives total
 * spend, total received, the balance and whether that balance is to be collected or refunded. The
 * two methods share no state and neither calls the other here.
 */
using System;
using MELREVIO.Server.Service;
using System.Collections;
using System.ServiceModel;
using MELREVIO.Server.Models.Account;

using MELREVIO.Server.Models.BaseData;
using MELREVIO.Server.Models.AutoCharging;
using MELREVIO.Server.Models.Basics;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.HotelBaseData;
using MELREVIO.Server.Models.ICBC;
using MELREVIO.Server.Models.Interface;
using MELREVIO.Server.Models.IntegralSettlement;
using MELREVIO.Server.Models.NewModel;
using MELREVIO.Server.Models.PosManage;
using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Models.Report;
using MELREVIO.Server.Models.SysConfig;
using MELREVIO.Server.Models.AR;
using MELREVIO.Server.Models.UnitArrearsFee;
using MELREVIO.Server.Models.Update;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.AutoCharging.Impl;
using MELREVIO.Server.Service.BaseData;
using MELREVIO.Server.Service.Basics;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.HotelBaseData;
using MELREVIO.Server.Service.IBIZSETTLEMENT;
using MELREVIO.Server.Service.ICBCBIZ;
using MELREVIO.Server.Service.IntegralSettlement;
using MELREVIO.Server.Service.PosManage;
using MELREVIO.Server.Service.Print;
using MELREVIO.Server.Service.Report;
using MELREVIO.Server.Service.SysConfig;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.HotelBaseData.Impl;
using MELREVIO.Server.Service.ICBCBIZ.Impl;
using MELREVIO.Server.Service.IntegralSettlement.Impl;
using MELREVIO.Server.Service.SysHz;
using MELREVIO.Server.Service.PosManage.Impl;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.DataAccess;
using System.Collections.Generic;
using MELREVIO.Server.Service.Interface;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 实现IHotelService的Webservice服务接口
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 计算金额
        /// <summary>
        /// 计算金额
        /// </summary>
        /// <param name="balace"></param>
        /// <param name="accountsItem"></param>
        /// <param name="money"></param>
        private static void ComputeStat(Balance<Hashtable> balace, Hashtable accountsItem, decimal money)
        {
            // The code is read through ToString, so a Hashtable missing the "business_type" key
            // returns null and throws here. balace.TuOrderAcc must already exist. Every bucket is
            // read with GetValueOrDefault, so an unset field starts from 0 on its first add.
            switch (accountsItem["business_type"].ToString())
            {
                //房费
                case "YW-SR-FF-QRZ":
                case "YW-SR-FF-BRZ":
                case "YW-SR-FF-ZD":
                case "YW-SR-FF-FFZK":
                case "YW-SR-FF-JCF":
                    // Only the room-fee bucket is rounded to 2 decimals after each add. Math.Round
                    // uses round-half-to-even by default, so 100.00 + 33.335 gives 133.34, while
                    // 100.00 + 33.345 also gives 133.34. The other buckets keep full precision.
                    balace.TuOrderAcc.Ff = Math.Round(balace.TuOrderAcc.Ff.GetValueOrDefault() + money, 2);
                    break;
                case "YW-SR-XF-KFB":
                case "YW-SR-XF-PC":
                case "YW-SR-XF-HY":
                case "YW-SR-XF-DH":
                case "YW-SR-XF-KL":
                case "YW-SR-XF-QT":
                    balace.TuOrderAcc.Sp = balace.TuOrderAcc.Sp.GetValueOrDefault() + money;
                    break;
                // Catering is added both to Cy and to Sp, so Sp already includes catering and must
                // not have Cy added to it again.
                case "YW-SR-XF-CY":
                    balace.TuOrderAcc.Cy = balace.TuOrderAcc.Cy.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Sp = balace.TuOrderAcc.Sp.GetValueOrDefault() + money;
                    break;
                //退款
                //YW-JS-TK-XJ => 现金
                case "YW-JS-TK-XJ":
                    // Refund codes subtract, so Xj ends as net cash. For example, a 500 cash
                    // deposit followed by a 200 cash refund leaves Xj at 300. Refunds leave
                    // ExistDeposit unchanged.
                    balace.TuOrderAcc.Xj = balace.TuOrderAcc.Xj.GetValueOrDefault() - money;
                    break;
                case "YW-JS-TK-YHK":
                    balace.TuOrderAcc.Yhk = balace.TuOrderAcc.Yhk.GetValueOrDefault() - money;
                    break;
                //YW-JS-YJ-XJ => 现金
                //YW-JS-DJ-XJ => 现金
                case "YW-JS-YJ-XJ":
                // Both the YJ and DJ cash codes count as received cash and as held deposit. A
                // deposit therefore raises ExistDeposit as well as the payment-method bucket.
                case "YW-JS-DJ-XJ":
                    balace.TuOrderAcc.Xj = balace.TuOrderAcc.Xj.GetValueOrDefault() + money;
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-YJ-YHK => 银行卡
                //YW-JS-DJ-YHK => 银行卡
                case "YW-JS-YJ-YHK":
                case "YW-JS-DJ-YHK":
                    balace.TuOrderAcc.Yhk = balace.TuOrderAcc.Yhk.GetValueOrDefault() + money;
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-YJ-AliPay => 支付宝
                //YW-JS-DJ-AliPay => 支付宝
                case "YW-JS-YJ-AliPay":
                case "YW-JS-DJ-AliPay":
                    // money is already a decimal, so Convert.ToDecimal returns it unchanged.
                    balace.TuOrderAcc.ZfbPay = balace.TuOrderAcc.ZfbPay.GetValueOrDefault() + Convert.ToDecimal(money);
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-YJ-WXinPay => 微信支付
                //YW-JS-DJ-WXinPay => 微信支付
                case "YW-JS-YJ-WXinPay":
                case "YW-JS-DJ-WXinPay":
                    balace.TuOrderAcc.WxPay = balace.TuOrderAcc.WxPay.GetValueOrDefault() + Convert.ToDecimal(money);
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-SK-AliPay => 支付宝
                case "YW-JS-SK-AliPay":
                    // A plain receipt (SK) raises the payment bucket but not ExistDeposit, unlike
                    // the YJ/DJ codes above.
                    balace.TuOrderAcc.ZfbPay = balace.TuOrderAcc.ZfbPay.GetValueOrDefault() + Convert.ToDecimal(money);
                    break;
                //YW-JS-SK-WXinPay => 微信支付
                case "YW-JS-SK-WXinPay":
                    balace.TuOrderAcc.WxPay = balace.TuOrderAcc.WxPay.GetValueOrDefault() + Convert.ToDecimal(money);
                    break;
                //YW-JS-TK-AliPay => 支付宝
                //YW-JS-TK-WeChatPay => 微信支付
                case "YW-JS-TK-AliPay":
                    // Refund cases match only these exact codes. A refund code with another suffix
                    // is not caught here and falls to the prefix handling in default.
                    balace.TuOrderAcc.ZfbPay = balace.TuOrderAcc.ZfbPay.GetValueOrDefault() - Convert.ToDecimal(money);
                    break;
                case "YW-JS-TK-WeChatPay":
                    balace.TuOrderAcc.WxPay = balace.TuOrderAcc.WxPay.GetValueOrDefault() - Convert.ToDecimal(money);
                    break;
                //YW-JS-YJ-YSQ => 预授权
                //YW-JS-DJ-YSQ => 预授权
                case "YW-JS-YJ-YSQ":
                case "YW-JS-DJ-YSQ":
                    // Pre-authorisation is counted as deposit the same way cash or card deposits
                    // are.
                    balace.TuOrderAcc.Ysq = balace.TuOrderAcc.Ysq.GetValueOrDefault() + money;
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-YJ-HYDB => 会员担保
                case "YW-JS-YJ-HYDB":
                    balace.TuOrderAcc.Hydb = balace.TuOrderAcc.Hydb.GetValueOrDefault() + money;
                    balace.TuOrderAcc.ExistDeposit = balace.TuOrderAcc.ExistDeposit.GetValueOrDefault() + money;
                    break;
                //YW-JS-SK-XJ => 现金
                case "YW-JS-SK-XJ":
                    balace.TuOrderAcc.Xj = balace.TuOrderAcc.Xj.GetValueOrDefault() + money;
                    break;
                //YW-JS-SK-YHK => 银行卡
                case "YW-JS-SK-YHK":
                    balace.TuOrderAcc.Yhk = balace.TuOrderAcc.Yhk.GetValueOrDefault() + money;
                    break;
                //YW-JS-SK-HYK => 会员卡
                case "YW-JS-SK-HYK":
                    balace.TuOrderAcc.Hyk = balace.TuOrderAcc.Hyk.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-DW => 单位
                case "YW-JS-GZ-DW":
                    // Unit, Medi, Grr, Groupr, Md, Zp and Djq each also add to Qtsk, which keeps a
                    // running sum of these non-cash settlements.
                    balace.TuOrderAcc.Unit = balace.TuOrderAcc.Unit.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-ZJ => 挂账
                case "YW-JS-GZ-ZJ":
                    balace.TuOrderAcc.Medi = balace.TuOrderAcc.Medi.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-GRR => 个人挂账
                case "YW-JS-GZ-GRR":
                    balace.TuOrderAcc.Grr = balace.TuOrderAcc.Grr.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-GRC => 个人挂账冲
                case "YW-JS-GZ-GRC":
                    // Grc, Third and Groupc update only their own bucket and do not add to Qtsk.
                    balace.TuOrderAcc.Grc = balace.TuOrderAcc.Grc.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-THIRD => 第三方挂账
                case "YW-JS-GZ-THIRD":
                    balace.TuOrderAcc.Third = balace.TuOrderAcc.Third.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-GFC => 公付账冲
                case "YW-JS-GZ-GFC":
                    balace.TuOrderAcc.Groupc = balace.TuOrderAcc.Groupc.GetValueOrDefault() + money;
                    break;
                //YW-JS-GZ-GFR => 公付账
                case "YW-JS-GZ-GFR":
                    balace.TuOrderAcc.Groupr = balace.TuOrderAcc.Groupr.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-MD => 免单
                case "YW-JS-MD":
                    balace.TuOrderAcc.Md = balace.TuOrderAcc.Md.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-ZP => 赠品
                case "YW-JS-ZP":
                    balace.TuOrderAcc.Zp = balace.TuOrderAcc.Zp.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-DJJ => 点睛券
                case "YW-JS-DJJ":
                    balace.TuOrderAcc.Djq = balace.TuOrderAcc.Djq.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;
                //YW-JS-SK-AliCreditIn => 自定义
                case "YW-JS-SK-AliCreditIn":
                    // Adds to Zdy and Qtsk, the same buckets the default branch uses for other
                    // receipt codes.
                    balace.TuOrderAcc.Zdy = balace.TuOrderAcc.Zdy.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;

                    //云闪付
                case "YW-JS-SK-CripIn":
                    balace.TuOrderAcc.Zdy = balace.TuOrderAcc.Zdy.GetValueOrDefault() + money;
                    balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    break;

                // Explicit cases are matched first, so "YW-JS-SK-XJ" goes to Xj and never reaches
                // this prefix test. Any other "YW-JS-SK" code is added to Zdy and Qtsk. Any other
                // "YW-JS-TK" code, for example "YW-JS-TK-HYK", is subtracted from them.
                default:
                    if (accountsItem["business_type"].ToString().StartsWith("YW-JS-SK"))
                    {
                        balace.TuOrderAcc.Zdy = balace.TuOrderAcc.Zdy.GetValueOrDefault() + money;
                        balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    }else if (accountsItem["business_type"].ToString().StartsWith("YW-JS-TK"))
                    {
                        balace.TuOrderAcc.Zdy = balace.TuOrderAcc.Zdy.GetValueOrDefault() - money;
                        balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() - money;
                    }
                    else
                    {
                        // Any other code, including unlisted income codes such as another
                        // "YW-SR-XF" suffix, is added to Zdy and Qtsk as well.
                        balace.TuOrderAcc.Zdy = balace.TuOrderAcc.Zdy.GetValueOrDefault() + money;
                        balace.TuOrderAcc.Qtsk = balace.TuOrderAcc.Qtsk.GetValueOrDefault() + money;
                    }
                    break;
            }
        }
        #endregion

        #region 获取联房主账变更后的统计
        /// <summary>
        /// 获取退房后联房主账变更后的统计
        /// </summary>
        /// <param name="relaCode">联房代码</param>
        /// <returns></returns>
        public AccStatData GetAllianceAccStat(string relaCode)
        {
            // The current user's hotel code scopes both the auto-charge lookup and the aggregate
            // query, so only that hotel's records for relaCode are used.
            THUser u = Common.User.GetUser(); string hotelCode = u.HotelCode;
            // The auto-charging service is resolved by name from the Spring container on every
            // call.
            IAutoChargingService  autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            var theaccounts = autoChargingService.GetGroupAutoChargingAccount(relaCode, hotelCode);
            decimal autoFf = 0M;
            // A null or empty list leaves autoFf at 0, so the stored room fee is used as it is.
            if (theaccounts != null && theaccounts.Count > 0)
            {
                // Each pending auto-charge item's Money is converted to decimal and summed into
                // autoFf.
                theaccounts.ForEach(accountsItem => { autoFf += Convert.ToDecimal(accountsItem.Money); });
            }
            // Loads the stored per-group aggregates for this relation code and hotel. The lines
            // below then overwrite or derive several of its properties in place.
            var m = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.GetAllianceAccStat(new TUOrderRela { RelaCode = relaCode, Hotelcode = hotelCode });
            #region 数据计算
            // WeChat and Alipay are merged into one figure, which is then counted once in Zsk.
            m.WxZfbPay = m.WxPAY + m.ZfbPay;
            // Adds the pending automatic room charges on top of the posted room fee.
            m.Ff = (m.Ff + autoFf);
            // Total spend is room fee plus Sp. Catering is already inside Sp, so it is not added
            // separately.
            m.Zxf = m.Ff + m.Sp;
            // Total received sums cash, bank card, member card, other settlements and the merged
            // WeChat/Alipay figure.
            m.Zsk = m.Xj + m.Yhk + m.Hyk + m.Qtsk + m.WxZfbPay;
            //显示余额
            decimal? xfhj = m.Thirdxf + m.Grc;
            // yflj is received minus spent. A positive value means the guests have paid more than
            // they consumed.
            decimal? yflj = m.Zsk - m.Zxf;
            // For example, Zsk 1000, Zxf 600, Thirdxf 100 and Grc 50 give yflj 400, xfhj 150 and
            // Ye 250. With Zsk 500, Zxf 600 and xfhj 0, Ye is -100.
            m.Ye = yflj - xfhj;

            // Only a strictly positive balance is treated as a refund, so a balance of exactly 0
            // reports "应收" with DisYe 0.
            if (m.Ye > 0)
            {
                // A positive Ye means money is owed back, for example Ye 250 gives "应退" with DisYe
                // 250.
                m.YsYt = "应退";
                m.DisYe = m.Ye;
            }
            else
            {
                m.YsYt = "应收";
                // DisYe is always shown as a non-negative amount, so Ye -100 gives "应收" with DisYe
                // 100. The sign lives only in YsYt.
                m.DisYe = -m.Ye;
            }
            #endregion
            // Returns the same object loaded from the facade, now carrying the derived totals and
            // balance.
            return m;
        }
        #endregion
    }
}
