/*
 * Computes per-order settlement rows for a group and takes scanned mobile payments, WeChat
 * micropay and Alipay face-to-face, into room accounts or unit/agency accounts. Each collection
 * method reads the current user's hotel code, loads the hotel and its open shift (Whether = 0),
 * and stamps that shift number on the record. It then calls the gateway client built from the
 * hotel's QlyHotelCode. On gateway success it saves the local record and, if the hotel has a
 * QlyHotelCode, queues an upload entry through SaveHXmlUpdown. Every outcome is returned as a
 * display string, and errors are logged and rethrown, except errors raised after the local save,
 * which are only logged.
 */
#region using
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Common.DataSource;
using MELREVIO.Server.Common.SaaSConfig;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Log.Utils;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Hotel.ETemplate;
using MELREVIO.Server.Models.Hotel.Extend;
using MELREVIO.Server.Models.Hotel.TypeConstants;
using MELREVIO.Server.Models.Hotel.Utils;
using MELREVIO.Server.Models.MemberPrice;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Room.Exceptional;
using MELREVIO.Server.Models.Sale;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.NewCommon.Common;
using MELREVIO.Server.NewCommon.Utils;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewModel.BaseInfo;
using MELREVIO.Server.NewModel.PerSonel;
using MELREVIO.Server.NewModel.Room;
using MELREVIO.Server.NewModel.RoomStatus;
using MELREVIO.Server.NewModel.SystemMaintenance;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Call400;
using MELREVIO.Server.Service.CloudData;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Common.Authority;
using MELREVIO.Server.Service.FaceSn;
using MELREVIO.Server.Service.InvoiceCallHotel;
using MELREVIO.Server.Service.LdTob.Account;
using MELREVIO.Server.Service.LdTob.BaseInfo;
using MELREVIO.Server.Service.LdTob.BusinessAdministration;
using MELREVIO.Server.Service.LdTob.EnterpriseManagement;
using MELREVIO.Server.Service.LdTob.LinkageWebSite;
using MELREVIO.Server.Service.LdTob.ManYunInvoice;
using MELREVIO.Server.Service.LdTob.MemberRegulation;
using MELREVIO.Server.Service.LdTob.PayItemActivity;
using MELREVIO.Server.Service.LdTob.Risk;
using MELREVIO.Server.Service.LdTob.SupplierManagement;
using MELREVIO.Server.Service.MachineCard;
using MELREVIO.Server.Service.MemberPrice;
using MELREVIO.Server.Service.RenewKey;
using MELREVIO.Server.Service.Room;
using MELREVIO.Server.Service.Sale;
using MELREVIO.Server.Service.SaleSynch;
using MELREVIO.Server.Service.ThirdPlatformOrder;
using MELREVIO.Server.Service.Token;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.VideoPlay;
using Quartz.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
#endregion

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店Service实现
    /// </summary>
    /// <version>[1.0, 2012-02-07]</version>
    /// <since>1.0</since>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService,
        ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService,
        IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService,
        IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService,
        IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 自动挂账账务查询
        /// <summary>
        /// 查询所有团队统计消费
        /// </summary>
        /// <param name="relaCode">团队编号</param>
        /// <returns>结果集</returns>
        /// <version>1.0, 2015-12-23</version>
        public List<AccStatData> GetAllTeamData(string relaCode)
        {
            // Holds one row for each order relation of the group whose InState is "3", in the
            // order the search returns them.
            List<AccStatData> List = new List<AccStatData>();
            THUser hUser = Common.User.GetUser();
            string hotelCode = hUser.HotelCode;

            #region 自动挂账账务查询
            // The service is resolved by name from the Spring container. The group's auto-charging
            // accounts are fetched once, before the loop, and then matched to each order in
            // memory.
            IAutoChargingService autoChargingService = Core.Common.SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            List<THAccounts> autoChargingAccounts = autoChargingService.GetGroupAutoChargingAccount(relaCode, hotelCode);
            #endregion

            // The team's MaleCode later decides which amounts go into GFE; only the first matching
            // team is used.
            TUTeam team = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = relaCode, Hotelcode = hotelCode }).FirstOrDefault();
            List<TUOrderRela> tuOrderRelaList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { RelaCode = relaCode, Hotelcode = hotelCode, InState = "3" });

            foreach (TUOrderRela tuOrderRela in tuOrderRelaList)
            {
                // Loads this order's base figures (room fee, goods, receipts by payment type and
                // so on), which the steps below combine into totals.
                AccStatData model = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.GetAllTeamData(new TUOrderRela { OrderNo = tuOrderRela.OrderNo, RelaCode = relaCode, Hotelcode = hotelCode });

                #region 自动挂账账务查询
                // Starts at 0, so an order with no auto-charging account adds nothing. Because of
                // the break, only the first account whose No equals the order number counts.
                decimal? autoChargingTotalMoney = new decimal(0);
                foreach (THAccounts account in autoChargingAccounts)
                {
                    if (account != null && account.No == tuOrderRela.OrderNo)
                    {
                        autoChargingTotalMoney = account.Money;
                        break;
                    }
                }
                #endregion

                model.OrderNo = tuOrderRela.OrderNo;

                // These sums use lifted nullable arithmetic, so a null operand makes the whole sum
                // null rather than zero.
                model.WxZfbPay = model.WxPAY + model.ZfbPay;
                // Consumption is room fee plus goods plus auto-charging. Example: Ff 300, Sp 50,
                // auto 20 gives Zxf 370.
                model.Zxf = model.Ff + model.Sp + autoChargingTotalMoney;
                // Total receipts add cash, bank card, member card, other receipts and the combined
                // WeChat/Alipay amount. Example: Xj 500 and everything else 0 gives Zsk 500.
                model.Zsk = model.Xj + model.Yhk + model.Hyk + model.Qtsk + model.WxZfbPay;
                decimal? otherMoney = model.Grc + model.Groupc + model.Thirdxf;
                // Balance is receipts minus consumption minus room, group and third-party charges.
                // With the figures above and no other charges, Ye = 500 − 370 − 0 = 130.
                model.Ye = model.Zsk - model.Zxf - otherMoney;

                // For code "002", GFE is room fee, goods and auto-charging: 300 + 50 + 20 = 370.
                // For "001", it is room fee and auto-charging only: 320. Any other code keeps the
                // GFE loaded at the start.
                if (team.MaleCode == "002")
                {
                    model.GFE = (model.Ff + model.Sp) + autoChargingTotalMoney;
                }
                else if (team.MaleCode == "001")
                {
                    model.GFE = model.Ff + autoChargingTotalMoney;
                }

                // Adds GFE back into the balance, with a null GFE counted as 0. Continuing the
                // example, "002" gives Ye 130 + 370 = 500 and "001" gives 450.
                model.Ye = model.Ye + (model.GFE ?? 0);

                // A positive balance is labeled "应退" and shown as is. Zero or a negative balance
                // is labeled "应收" and its sign is flipped, so Ye −80 shows DisYe 80, and Ye 0
                // shows "应收" with 0.
                if (model.Ye > 0)
                {
                    model.YsYt = "应退";
                    model.DisYe = model.Ye;
                }
                else
                {
                    model.YsYt = "应收";
                    model.DisYe = -model.Ye;
                }

                List.Add(model);
            }

            return List;
        }
        #endregion

        #region 微信公众平台扫码支付
        /// <summary>
        /// 微信扫码支付收款
        /// </summary>
        /// <param name="hAccounts">房间账户表</param>
        /// <param name="uMember">会员资料表</param>
        /// <param name="authCode">扫码码值</param>
        /// <param name="amount">支付金额</param>
        /// <returns>结果</returns>
        /// <version>1.0, 2016-05-30</version>
        public String WeChatMicroPayCollection(THAccounts hAccounts, TUMember uMember, string authCode, decimal? amount)
        {
            // Stays empty only if an exception escapes, and in that case the method rethrows
            // instead of returning.
            string result = "";
            try
            {
                THUser hUser = Common.User.GetUser();
                string hotelCode = hUser.HotelCode;
                THHotel THHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                string hotelName = THHotel.Name;
                // The open shift is the first THShift for the hotel with Whether = 0. If there is
                // none, .No throws, and the outer catch logs and rethrows before any payment is
                // attempted.
                string ClassNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }).FirstOrDefault().No;
                hAccounts.ClassNo = ClassNo;
                // The gateway client is keyed by the hotel's QlyHotelCode, so each hotel collects
                // with its own WeChat merchant settings.
                MELREVIO.Server.Common.WeChatPay.WechatAPI _api = new MELREVIO.Server.Common.WeChatPay.WechatAPI(THHotel.QlyHotelCode);

                // Converts yuan to fen for WeChat, so 12.34 becomes 1234. A null amount makes
                // .Value throw before the gateway is called.
                WxPayAPI.WxPayData WechatData = _api.WeChatMicroPay(amount.Value * 100, authCode);

                // Both the call-level and business-level codes must be SUCCESS. Otherwise the
                // error fields are reported and nothing is saved locally.
                if (WechatData.GetValue("return_code").ToString() == "SUCCESS" && WechatData.GetValue("result_code").ToString() == "SUCCESS")
                {
                    // The WeChat transaction id is written before saving, so the local account row
                    // carries the gateway reference.
                    hAccounts.CustomAccNo = WechatData.GetValue("transaction_id").ToString();
                    // Runs only after the money has been taken. Its failure does not reverse the
                    // payment; it only changes the message.
                    string collectionResult = SaveCollectionHAccounts(hAccounts, uMember);
                    if (collectionResult == Constants.SUCCESS)
                    {
                        try
                        {
                            // The hotel is queried again here. This inner try makes upload errors,
                            // including First() finding no hotel, be logged without turning a
                            // completed payment into an exception.
                            string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                            if (!String.IsNullOrEmpty(qlyhotelcode))
                            {
                                THXmlUpdown model = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                                // Queues the saved account id for upload. The final argument here
                                // is "2", where both Alipay paths pass "1".
                                SaveHXmlUpdown(model, BusinessType.TAccounts_Save, "1", hAccounts.Id.ToString(), "2");
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error(e.Message, e);
                        }
                        // Reports the amount WeChat confirms in total_fee, converted back from
                        // fen, so 1234 shows as 12.34.
                        result = "收款成功，交易单号：" + hAccounts.CustomAccNo + "，支付金额：" + Convert.ToDouble(WechatData.GetValue("total_fee").ToString()) / 100 + "元";

                    }
                    else
                    {
                        // The payment stands, so the message still gives the transaction number
                        // and amount, with a marker saying the local account insert failed.
                        result = "收款成功，交易单号：" + hAccounts.CustomAccNo + "，支付金额：" + Convert.ToDouble(WechatData.GetValue("total_fee").ToString()) / 100 + "元【插入本地账务失败】";
                    }
                }
                else
                {
                    // Builds the message from WeChat's err_code and err_code_des.
                    result = "支付失败,错误代码：" + WechatData.GetValue("err_code").ToString() + ",错误描述：" + WechatData.GetValue("err_code_des").ToString();
                }
            }
            catch (Exception ex)
            {
                // Rethrowing means the caller gets the exception, not a result string.
                log.Error(ex.Message, ex);
                throw;
            }
            return result;
        }
        #endregion

        #region 支付宝当面付
        /// <summary>
        /// 支付宝当面付收款
        /// </summary>
        /// <param name="hAccounts">房间账户表</param>
        /// <param name="uMember">会员资料表</param>
        /// <param name="authCode">扫码码值</param>
        /// <param name="amount">支付金额</param>
        /// <returns>结果</returns>
        /// <version>1.0, 2016-10-20</version>
        public String AliF2FCollection(THAccounts hAccounts, TUMember uMember, string authCode, decimal? amount)
        {
            string result = "";
            try
            {
                // Math.Round on a decimal rounds half to even, so 10.005 becomes 10.00 and 10.015
                // becomes 10.02 before it is sent to Alipay.
                amount = Math.Round(amount.Value, 2); //四舍五入保留两位小数
                THUser hUser = Common.User.GetUser();
                string hotelCode = hUser.HotelCode;
                THHotel THHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                string hotelName = THHotel.Name;
                string ClassNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }).FirstOrDefault().No;
                hAccounts.ClassNo = ClassNo;
                MELREVIO.Server.Common.Alif2fAPI _api = new MELREVIO.Server.Common.Alif2fAPI(THHotel.QlyHotelCode);

                // The first and last arguments are passed as null; the user id and hotel name go
                // with the payment request.
                Com.Alipay.Business.AlipayF2FPayResult aliF2FPayResult = _api.AliF2FPay(null, authCode, amount.Value, hUser.UserId, hotelName, null);

                // Only SUCCESS, FAILED and UNKNOWN produce a message. Any other status returns the
                // empty string without saving or logging.
                switch (aliF2FPayResult.Status)
                {
                    case Com.Alipay.Model.ResultEnum.SUCCESS:
                        // The Alipay order number is read from the client object after the call,
                        // so it is the number that this payment attempt used.
                        hAccounts.CustomAccNo = _api.f2fPayOrderNo;
                        var hunitaccount = hAccounts.HUnitAccount; //单位账户
                        // The room account is saved only under SUCCESS. FAILED and UNKNOWN leave
                        // no local record.
                        string collectionResult = SaveCollectionHAccounts(hAccounts, uMember);
                        if (collectionResult == Constants.SUCCESS)
                        {
                            try
                            {
                                string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                                if (!String.IsNullOrEmpty(qlyhotelcode))
                                {
                                    THXmlUpdown model = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                                    // Queues the saved room account for upload, with "1" as the
                                    // final argument.
                                    SaveHXmlUpdown(model, BusinessType.TAccounts_Save, "1", hAccounts.Id.ToString(), "1");
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error(e.Message, e);
                            }
                            // Amount and buyer account come from Alipay's response, not from the
                            // rounded request amount.
                            result = "收款成功，交易单号：" + _api.f2fPayOrderNo + "，支付宝账号：" + aliF2FPayResult.response.BuyerLogonId + "，金额：" + aliF2FPayResult.response.TotalAmount + "元";
                        }
                        else
                        {
                            result = "收款成功，交易单号：" + _api.f2fPayOrderNo + "，支付宝账号：" + aliF2FPayResult.response.BuyerLogonId + "，金额：" + aliF2FPayResult.response.TotalAmount + "元【插入本地账务失败】";
                        }
                        break;
                    case Com.Alipay.Model.ResultEnum.FAILED:
                        string failedMsg = aliF2FPayResult.response.SubMsg;//优先展示SubMsg
                        result = failedMsg;
                        if (string.IsNullOrWhiteSpace(failedMsg))//当SubMsg获取为空时，展示默认提示
                        {
                            result = "支付失败，请检查参数后重试";
                        }
                        // Logs the Alipay order number together with the room order number and the
                        // full response codes, for tracing the failure.
                        log.Error("支付失败【支付订单号：" + _api.f2fPayOrderNo + "，房间订单号：" + hAccounts.No + "】，Body:" + aliF2FPayResult.response.Body + "，Code:" + aliF2FPayResult.response.Code + ",Msg:" + aliF2FPayResult.response.Msg + ",SubCode:" + aliF2FPayResult.response.SubCode + ",SubMsg:" + aliF2FPayResult.response.SubMsg);
                        break;
                    case Com.Alipay.Model.ResultEnum.UNKNOWN:
                        // Tells the operator to retry with a new external order number, because
                        // the outcome of this attempt is not known. Nothing is saved locally.
                        result = "网络异常，请检查网络配置后，更换外部订单号重试";
                        log.Error("支付失败【支付订单号：" + _api.f2fPayOrderNo + "，房间订单号：" + hAccounts.No + "】，Body:" + aliF2FPayResult.response.Body + "，Code:" + aliF2FPayResult.response.Code + ",Msg:" + aliF2FPayResult.response.Msg + ",SubCode:" + aliF2FPayResult.response.SubCode + ",SubMsg:" + aliF2FPayResult.response.SubMsg);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw;
            }
            return result;
        }
        #endregion


        #region 酒店单位 -> 单位中介账户支付宝当面付收款
        /// <summary>
        /// 支付宝当面付收款
        /// </summary>
        /// <param name="hUnitAccounts">单位中介账户</param>
        /// <param name="authCode">扫码码值</param>
        /// <param name="amount">支付金额</param>
        /// <returns>结果</returns>
        /// <version>1.0, 2016-10-20</version>
        public String UnitAliF2FCollection(THUnitAccount hUnitAccounts, string authCode, decimal? amount)
        {
            // result is the message returned to the caller; ret records whether the unit account
            // save succeeded.
            string result = "";
            string ret = "";
            try
            {
                amount = Math.Round(amount.Value, 2); //四舍五入保留两位小数
                THUser hUser = Common.User.GetUser();
                string hotelCode = hUser.HotelCode;
                // Holds the id returned by SaveHUnitAccount. It is also shown to the operator as
                // the print number.
                long lid = 0;
                // Hotel, settled flag and settle time are set on the caller's object before the
                // gateway call, so they stay set even if the payment fails.
                hUnitAccounts.HotelCode = hotelCode;
                hUnitAccounts.IsSettle = 1;
                hUnitAccounts.SettleTime = DateTime.Now;
                THHotel THHotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                string hotelName = THHotel.Name;
                string ClassNo = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }).FirstOrDefault().No;
                // The open shift's number is stamped the same way as for room accounts; a missing
                // shift throws before payment.
                hUnitAccounts.ClassNo = ClassNo;
                MELREVIO.Server.Common.Alif2fAPI _api = new MELREVIO.Server.Common.Alif2fAPI(THHotel.QlyHotelCode);

                Com.Alipay.Business.AlipayF2FPayResult aliF2FPayResult = _api.AliF2FPay(null, authCode, amount.Value, hUser.UserId, hotelName, null);

                switch (aliF2FPayResult.Status)
                {
                    case Com.Alipay.Model.ResultEnum.SUCCESS:
                        // The unit account keeps the Alipay order number in OrderNo, where room
                        // accounts use CustomAccNo.
                        hUnitAccounts.OrderNo = _api.f2fPayOrderNo;
                        lid = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hUnitAccounts);
                        // ret becomes SUCCESS only when longtobool judges the returned id true;
                        // otherwise it is ERROR0 and the message gets the failure marker.
                        bool bol_res = Core.Common.Utils.Utils.longtobool(lid);
                        if (bol_res)
                        {
                            ret = Constants.SUCCESS;
                        }
                        else
                        {
                            ret = Constants.ERROR0;
                        }
                        if (ret == Constants.SUCCESS)
                        {
                            try
                            {
                                // Looks up the account book by code, hotel and the unit's
                                // CustomAcc as ArchivesNo. Only the first match is updated.
                                IList<THAccountBook> achashList = this.SearchHAccountBook(new THAccountBook() { AccountBookCode = hUnitAccounts.AccountBookCode, HotelCode = hUnitAccounts.HotelCode, ArchivesNo = hUnitAccounts.CustomAcc }, null).List;
                                if (achashList.Count > 0)
                                {
                                    // A null CheckMoney is set to 0 first, because adding to null
                                    // would leave the total null.
                                    if (achashList.FirstOrDefault().CheckMoney == null)
                                    {
                                        achashList.FirstOrDefault().CheckMoney = 0;
                                    }

                                    // The update object carries only Id, AccountBookCode and the
                                    // new CheckMoney. Example: CheckMoney 200 and Money 50 give
                                    // 250.
                                    THAccountBook achash = new THAccountBook();
                                    achash.Id = achashList.FirstOrDefault().Id;
                                    achash.AccountBookCode = hUnitAccounts.AccountBookCode;
                                    achash.CheckMoney = achashList.FirstOrDefault().CheckMoney + hUnitAccounts.Money;
                                    this.UpdateHAccountBook(achash);
                                }

                                // The book update and the upload share one try, so an error in the
                                // update also skips the upload, and both are only logged.
                                string qlyhotelcode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                                if (!String.IsNullOrEmpty(qlyhotelcode))
                                {
                                    THXmlUpdown model = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = qlyhotelcode };
                                    SaveHXmlUpdown(model, BusinessType.TAccounts_Save, "1", hUnitAccounts.Id.ToString(), "1");
                                }
                            }
                            catch (Exception e)
                            {
                                log.Error(e.Message, e);
                            }
                            // Includes the local id as the print number next to the Alipay order
                            // number, buyer account and confirmed amount.
                            result = "收款成功，交易单号：" + _api.f2fPayOrderNo + "，打印单号：" + lid + "，支付宝账号：" + aliF2FPayResult.response.BuyerLogonId + "，金额：" + aliF2FPayResult.response.TotalAmount + "元";
                        }
                        else
                        {
                            // The payment was taken even though the local unit account insert
                            // failed, so the message reports it with a marker.
                            result = "收款成功，交易单号：" + _api.f2fPayOrderNo + "，打印单号：" + lid + "，支付宝账号：" + aliF2FPayResult.response.BuyerLogonId + "，金额：" + aliF2FPayResult.response.TotalAmount + "元【插入本地单位中介账务失败】";
                        }
                        break;
                    case Com.Alipay.Model.ResultEnum.FAILED:
                        string failedMsg = aliF2FPayResult.response.SubMsg;//优先展示SubMsg
                        result = failedMsg;
                        if (string.IsNullOrWhiteSpace(failedMsg))//当SubMsg获取为空时，展示默认提示
                        {
                            result = "支付失败，请检查参数后重试";
                        }
                        // Logs the account book code, where the room path logs the room order
                        // number, together with the Alipay response codes.
                        log.Error("支付失败【支付订单号：" + _api.f2fPayOrderNo + "，账套号：" + hUnitAccounts.AccountBookCode + "】，Body:" + aliF2FPayResult.response.Body + "，Code:" + aliF2FPayResult.response.Code + ",Msg:" + aliF2FPayResult.response.Msg + ",SubCode:" + aliF2FPayResult.response.SubCode + ",SubMsg:" + aliF2FPayResult.response.SubMsg);
                        break;
                    case Com.Alipay.Model.ResultEnum.UNKNOWN:
                        // Same as the room path: the outcome is unknown, nothing is saved, and the
                        // operator is told to retry with a new order number.
                        result = "网络异常，请检查网络配置后，更换外部订单号重试";
                        log.Error("支付失败【支付订单号：" + _api.f2fPayOrderNo + "，账套号：" + hUnitAccounts.AccountBookCode + "】，Body:" + aliF2FPayResult.response.Body + "，Code:" + aliF2FPayResult.response.Code + ",Msg:" + aliF2FPayResult.response.Msg + ",SubCode:" + aliF2FPayResult.response.SubCode + ",SubMsg:" + aliF2FPayResult.response.SubMsg);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the post-save block, such as a missing hotel or shift or a
                // null amount, is logged and rethrown.
                log.Error(ex.Message, ex);
                throw;
            }
            return result;
        }
        #endregion
    }
}
