/*
 * Handles mobile-wallet money movements for the logged-in user's hotel.
 * UnitWeChatMicroPayCollection charges a scanned WeChat code, then saves a settled unit account
 * row, raises the matching account book's CheckMoney and queues a sync record. WeChatPayRefund and
 * AliPayRefund call the gateway first; only when it reports success do they write a refund row.
 * That row goes to the unit account table when hAccounts.HUnitAccount is set, and to the ordinary
 * accounts table otherwise. Unit refunds also lower the account book, and both methods queue a
 * sync record. WeChat amounts are sent multiplied by 100 and read back divided by 100, while
 * Alipay amounts go in main units. Bookkeeping failures after a successful gateway call are only
 * logged and appended to the returned message, so the caller still receives the gateway
 * transaction number.
 */
using MELREVIO.Server.Business;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.DataAccess.Common.Vo;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHotelService
    {
        #region IHUnitAccount 单位结算账物

        /// <summary>
        /// Charges amount by WeChat micropay using the payer's authCode and records it against a
        /// unit account. hAccounts carries the unit row to save, with AccountBookCode, CustomAcc
        /// and Money. It returns a Chinese message for every gateway outcome and throws only on
        /// unexpected exceptions, which are logged and rethrown.
        /// </summary>
        public string UnitWeChatMicroPayCollection(THUnitAccount hAccounts, string authCode, decimal? amount)
        {
            // resultMsg is the single return value; result only tracks whether the local save
            // worked.
            string resultMsg = "";
            string result = "";
            // Stays 0 unless SaveHUnitAccount returns an id; it is also printed as the print
            // number in the message.
            long hAccountsId = 0;
            try
            {
                // The hotel code always comes from the session user, overriding whatever the
                // caller put in hAccounts.
                THUser user = Common.User.GetUser();
                string hotelCode = user.HotelCode;
                hAccounts.HotelCode = hotelCode;
                // The row is stored already settled, with Time and SettleTime set to the same
                // moment as the charge.
                hAccounts.IsSettle = 1;
                hAccounts.Time = DateTime.Now;
                hAccounts.SettleTime = DateTime.Now;

                // The hotel row supplies QlyHotelCode, which selects the WeChat merchant
                // configuration for WechatAPI.
                THHotel thotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                string hotelName = thotel.Name;
                // The shift number comes from the first shift row with Whether 0 for this hotel;
                // it is stamped as ClassNo on the saved row.
                string shiftType = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault().No;

                hAccounts.ClassNo = shiftType;
                MELREVIO.Server.Common.WeChatPay.WechatAPI wechatAPI = new MELREVIO.Server.Common.WeChatPay.WechatAPI(thotel.QlyHotelCode);
                // WeChat takes the amount multiplied by 100, so 12.34 is sent as 1234.
                // amount.Value throws if amount is null, and that exception is logged and rethrown
                // by the outer catch.
                WxPayAPI.WxPayData data = wechatAPI.WeChatMicroPay(amount.Value * 100, authCode);
                // Both return_code and result_code must be SUCCESS before anything is written
                // locally. Any other combination produces only the failure message, and no row is
                // saved.
                if (data.GetValue("return_code").ToString() == "SUCCESS" && data.GetValue("result_code").ToString() == "SUCCESS")
                {
                    // The WeChat transaction_id becomes OrderNo. WeChatPayRefund later copies it
                    // into CustomAccNo to identify the original payment.
                    hAccounts.OrderNo = data.GetValue("transaction_id").ToString();
                    hAccountsId = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hAccounts);
                    // The saved id is turned into a success flag by Utils.longtobool; that flag
                    // alone decides between the two message forms below.
                    bool booleanResult = Utils.longtobool(hAccountsId);
                    if (booleanResult)
                    {
                        result = Constants.SUCCESS;
                    }
                    else
                    {
                        result = Constants.ERROR0;
                    }
                    // The account book and sync updates run only after the unit row has been
                    // saved.
                    if (result == Constants.SUCCESS)
                    { //账簿
                        // Failures inside this block are logged and swallowed, so the success
                        // message is still returned.
                        try
                        {
                            // The account book is matched by book code, hotel and CustomAcc
                            // (passed as ArchivesNo). If nothing matches, the book update is
                            // skipped but the sync record is still queued.
                            var list = SearchHAccountBook(new THAccountBook { AccountBookCode = hAccounts.AccountBookCode, HotelCode = hAccounts.HotelCode, ArchivesNo = hAccounts.CustomAcc }, null).List;
                            if (list.Count > 0)
                            {
                                // A null CheckMoney is set to 0 first, because adding to a null
                                // decimal? yields null. For example, null + 200 would stay null,
                                // but 0 + 200 gives 200.
                                if (!list.FirstOrDefault().CheckMoney.HasValue)
                                {
                                    list.FirstOrDefault().CheckMoney = 0;
                                }
                                // Only Id, AccountBookCode and CheckMoney are set on the update
                                // object.
                                THAccountBook t = new THAccountBook();
                                t.Id = list.FirstOrDefault().Id;
                                t.AccountBookCode = hAccounts.AccountBookCode;
                                // The book grows by hAccounts.Money, the amount on the unit row,
                                // not by the amount argument charged at the gateway.
                                t.CheckMoney = list.FirstOrDefault().CheckMoney + hAccounts.Money;

                                UpdateHAccountBook(t);
                            }
                            // The hotel is read again for QlyHotelCode; a sync record is queued
                            // only when that code is non-empty.
                            string qlyHotelCode = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode })).First().QlyHotelCode;
                            if (!string.IsNullOrEmpty(qlyHotelCode))
                            {
                                // The sync record references hAccounts.Id with marker "2". The
                                // refund paths use "4" for WeChat and "3" for Alipay.
                                SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode }, BusinessType.WxChineseAccounts, "1", hAccounts.Id.ToString(), "2", string.Empty, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message, ex);
                        }
                        // total_fee comes back multiplied by 100, so dividing by 100 restores main
                        // units; for example, 1234 becomes 12.34.
                        resultMsg = "收款成功，交易单号：" + hAccounts.OrderNo + "，打印单号：" + hAccountsId +
                            "，支付金额：" + (Convert.ToDouble(data.GetValue("total_fee").ToString()) / 100) + "元";

                    }
                    else
                    {
                        // The payment went through but the local row didn't save. The message
                        // still gives the transaction number and adds a bracketed note about the
                        // local failure.
                        resultMsg = "收款成功，交易单号：" + hAccounts.OrderNo + "，打印单号：" + hAccountsId + "，支付金额："
                            + (Convert.ToDouble(data.GetValue("total_fee").ToString()) / 100) + "元【插入本地单位中介账务失败】";
                    }
                }
                else
                {
                    // Convert.ToString turns a missing err_code or err_code_des into an empty
                    // string instead of throwing.
                    resultMsg = "支付失败,错误代码：" + Convert.ToString(data.GetValue("err_code"))
                        + ",错误描述：" + Convert.ToString(data.GetValue("err_code_des"));
                }
                return resultMsg;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                // A bare throw keeps the original exception and its stack for the caller.
                throw;
            }
        }

        #endregion
        #region 微信支付退款
        /// <summary>
        /// Refunds amount against an earlier WeChat payment. For ordinary rows,
        /// hAccounts.CustomAccNo is the original transaction and hAccounts.Money is its total. When
        /// HUnitAccount is set, both values are taken from the unit row instead. remark is stored
        /// on the new refund row, and a Chinese result message is returned.
        /// </summary>
        public string WeChatPayRefund(THAccounts hAccounts, decimal? amount, string remark)
        {
            try
            {
                string resultMsg = string.Empty;
                // A null, zero or negative amount is rejected before any gateway call.
                if (!amount.HasValue || amount.Value <= 0)
                {
                    throw new Exception("退款金额必须大于等于0");
                }
                THUser user = Common.User.GetUser();
                string hotelCode = user.HotelCode;
                THHotel thotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                MELREVIO.Server.Common.WeChatPay.WechatAPI wechatAPI = new MELREVIO.Server.Common.WeChatPay.WechatAPI(thotel.QlyHotelCode);
                // For unit refunds, the original transaction number and total are copied from the
                // unit row onto hAccounts. This overwrites what the caller passed, so both refund
                // calls below use the unit values.
                if (hAccounts.HUnitAccount != null)
                {
                    hAccounts.CustomAccNo = hAccounts.HUnitAccount.OrderNo;
                    hAccounts.Money = hAccounts.HUnitAccount.Money;
                }
                WxPayAPI.WxPayData data = new WxPayAPI.WxPayData();
                // The original total and the refund are both multiplied by 100; a 100.00 payment
                // refunded by 30 sends 10000 and 3000. The first attempt draws on unsettled funds.
                // hAccounts.Money.Value throws if Money is null.
                data = wechatAPI.WeChatRefund(hAccounts.CustomAccNo, hAccounts.Money.Value * 100, amount.Value * 100,
                    "REFUND_SOURCE_UNSETTLED_FUNDS", "");
                // Only a FAIL with err_code NOTENOUGH is retried, once, against recharge funds.
                // Every other failure goes straight to the failure branch.
                if (Convert.ToString(data.GetValue("result_code")) == "FAIL" && Convert.ToString(data.GetValue("err_code")) == "NOTENOUGH")
                {
                    data = wechatAPI.WeChatRefund(hAccounts.CustomAccNo, hAccounts.Money.Value * 100, amount.Value * 100,
                        "REFUND_SOURCE_RECHARGE_FUNDS", "");
                }
                var cesta = data.ToPrintStr();

                // return_code must be SUCCESS and result_code must be present and SUCCESS;
                // otherwise no local row is written.
                if (data.GetValue("return_code").ToString() == "SUCCESS" && data.GetValue("result_code") != null && data.GetValue("result_code").ToString() == "SUCCESS")
                {
                    // When return_msg carries this retry-exhausted text, out_refund_no is logged
                    // for a manual refund. Processing still continues as a success.
                    if (data.GetValue("return_msg").ToString() == "三次重试后仍然WebException")
                    {
                        string out_refund_no = data.GetValue("out_refund_no").ToString();
                        log.Info("三次重试后仍然WebException,out_refund_no：" + out_refund_no + "请走人工退款流程");
                    }
                    // The current shift number is taken the same way as for the collection and
                    // becomes ClassNo on the refund row.
                    string shiftType = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault().No;
                    long hUnitAccountId;
                    DateTime timeNow = DateTime.Now;
                    bool booleanResult;
                    // In the unit branch, t is reassigned to the caller's HUnitAccount object, so
                    // its fields are overwritten in place. Its Id is left unchanged, which is why
                    // RichId still receives the original row's Id.
                    if (hAccounts.HUnitAccount != null)
                    {
                        THUnitAccount t = new THUnitAccount();
                        t = hAccounts.HUnitAccount;
                        t.HotelCode = hotelCode;
                        t.BusinessType = Constants.DWJSTK_WXinPAY;
                        t.BusinessDetail = "微信退款";
                        t.Time = timeNow;
                        t.ClassNo = shiftType;
                        // The refund row records amount in main units, not the original total.
                        t.Money = amount.Value;
                        t.Creater = user.UserId;
                        t.Remark = remark;
                        t.RichId = hAccounts.HUnitAccount.Id;
                        t.SettleTime = timeNow;

                        hUnitAccountId = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(t);
                        booleanResult = Utils.longtobool(hUnitAccountId);
                    }
                    else
                    {
                        // In the ordinary branch, a fresh accounts row is built. RichId points to
                        // the original row's Id, and CustomAccNo holds the refund order number
                        // from WechatAPI.
                        THAccounts t = new THAccounts();

                        t.HotelCode = hotelCode;
                        t.No = hAccounts.No;
                        t.RoomNo = hAccounts.RoomNo;
                        t.ConsumeTime = timeNow;
                        t.BusinessType = Constants.YYXM_TK_WECHATPAY;
                        t.BusinessDetail = "微信退款";
                        t.Money = amount.Value;
                        // wechatRefundOrderNo is read from the same WechatAPI instance that made
                        // the refund call, so it must be read after WeChatRefund has run.
                        t.CustomAccNo = wechatAPI.wechatRefundOrderNo;
                        t.Num = 1;
                        t.ArchivesNo = hAccounts.ArchivesNo;
                        t.ClassNo = shiftType;
                        t.Creater = user.UserId;
                        t.Remark = remark;
                        t.CreateTime = timeNow;
                        t.RoomCode = hAccounts.RoomCode;
                        t.RichId = hAccounts.Id;
                        t.PaymentMethod = Constants.ZFFS_WXinPay;
                        hUnitAccountId = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts_id(t);
                        booleanResult = Utils.longtobool(hUnitAccountId);
                    }
                    // The book update and sync record happen only when the refund row was saved.
                    if (booleanResult)
                    {
                        try
                        {
                            // Only unit refunds touch the account book; ordinary refunds skip
                            // straight to the sync record.
                            if (hAccounts.HUnitAccount != null)
                            {
                                var list = SearchHAccountBook(new THAccountBook { AccountBookCode = hAccounts.HUnitAccount.AccountBookCode, HotelCode = hotelCode, ArchivesNo = hAccounts.HUnitAccount.CustomAcc }, null).List;
                                // A null CheckMoney is treated as 0 before the subtraction, so the
                                // arithmetic yields a value instead of null.
                                if (!list.FirstOrDefault().CheckMoney.HasValue)
                                {
                                    list.FirstOrDefault().CheckMoney = 0;
                                }
                                THAccountBook t = new THAccountBook();
                                t.Id = list.FirstOrDefault().Id;
                                t.AccountBookCode = hAccounts.HUnitAccount.AccountBookCode;
                                // The book falls by the refunded amount; for example, a CheckMoney
                                // of 500 with a refund of 30 leaves 470.
                                t.CheckMoney = list.FirstOrDefault().CheckMoney - amount.Value;
                                UpdateHAccountBook(t);
                            }
                            string qlyHotelCode = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode })).First().QlyHotelCode;
                            if (!string.IsNullOrEmpty(qlyHotelCode))
                            {
                                // The sync record uses the newly saved refund id, marker "4" and
                                // the original transaction number.
                                SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode }, BusinessType.WxChineseAccounts, "1", hUnitAccountId.ToString(), "4", hAccounts.CustomAccNo, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex.Message, ex);
                        }
                        // refund_fee is divided by 100; a reply of 3000 is shown as 30.
                        resultMsg = "退款成功，收款单号：" + hAccounts.CustomAccNo + "，退款单号：" + wechatAPI.wechatRefundOrderNo + "，退款金额：" + (Convert.ToDouble(data.GetValue("refund_fee").ToString()) / 100) + "元";

                    }
                    else
                    {
                        // The gateway refund succeeded but the local row didn't save. The message
                        // notes this, and the log adds the original accounts id so the row can be
                        // entered by hand.
                        resultMsg = "退款成功，，收款单号：" + hAccounts.CustomAccNo + "，退款单号：" + wechatAPI.wechatRefundOrderNo + "，退款金额："
                            + (Convert.ToDouble(data.GetValue("refund_fee").ToString()) / 100) + "元【插入本地账务失败】";

                        log.Error(resultMsg + "退款账务id：" + hAccounts.Id);
                    }
                }
                else
                {
                    // The failure text uses return_msg, plus err_code_des when it is present. The
                    // full reply is logged as XML.
                    resultMsg = "退款失败,返回信息：" + data.GetValue("return_msg").ToString();
                    if (data.GetValue("err_code_des") != null)
                    {
                        resultMsg += ",错误代码描述：" + data.GetValue("err_code_des").ToString();
                    }
                    log.Error(data.ToXmlPrintString());
                }
                return resultMsg;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region 支付宝退款
        /// <summary>
        /// Refunds amount against an earlier Alipay face-to-face payment. It follows the same local
        /// bookkeeping as WeChatPayRefund, but it branches on the Alipay result status and sends
        /// amounts in main units.
        /// </summary>
        public string AliPayRefund(THAccounts hAccounts, decimal? amount, string remark)
        {
            try
            {
                string resultMsg = string.Empty;
                // A null, zero or negative amount is rejected before the gateway is contacted.
                if (!amount.HasValue || amount.Value <= 0)
                {
                    throw new Exception("退款金额必须大于等于0");
                }
                THUser user = Common.User.GetUser();
                string hotelCode = user.HotelCode;
                THHotel thotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                MELREVIO.Server.Common.Alif2fAPI alif2fAPI = new MELREVIO.Server.Common.Alif2fAPI(thotel.QlyHotelCode);
                // For unit refunds, the original order number and the unit row's remark replace
                // the caller's values. The remark is sent to Alipay, while the remark argument is
                // what gets stored locally.
                if (hAccounts.HUnitAccount != null)
                {
                    hAccounts.CustomAccNo = hAccounts.HUnitAccount.OrderNo;
                    hAccounts.Remark = hAccounts.HUnitAccount.Remark;
                }
                // The amount is cast to double and sent in main units, with no multiplication by
                // 100.
                Com.Alipay.Business.AlipayF2FRefundResult alipayResult = alif2fAPI.AliF2FRefund(hAccounts.CustomAccNo, (double)amount, hAccounts.Remark);
                // Only SUCCESS writes local rows. FAILED and UNKNOWN only build a message, and any
                // other status returns an empty string.
                switch (alipayResult.Status)
                {
                    // The success path mirrors the WeChat refund, using the Alipay business types
                    // and the Alipay refund request number.
                    case Com.Alipay.Model.ResultEnum.SUCCESS:
                        string shiftType = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault().No;
                        long hUnitAccountId;
                        DateTime timeNow = DateTime.Now;
                        bool booleanResult;
                        if (hAccounts.HUnitAccount != null)
                        {
                            THUnitAccount t = new THUnitAccount();
                            // As in the WeChat path, the caller's unit row object is overwritten
                            // in place, and RichId keeps its unchanged Id.
                            t = hAccounts.HUnitAccount;
                            t.HotelCode = hotelCode;
                            t.BusinessType = Constants.DWJSTK_ALIPAY;
                            t.BusinessDetail = "支付宝退款";
                            t.Time = timeNow;
                            t.ClassNo = shiftType;
                            t.Money = amount.Value;
                            t.Creater = user.UserId;
                            t.Remark = remark;
                            t.RichId = hAccounts.HUnitAccount.Id;
                            t.SettleTime = timeNow;

                            hUnitAccountId = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(t);
                            booleanResult = Utils.longtobool(hUnitAccountId);
                        }
                        else
                        {
                            THAccounts t = new THAccounts();
                            t.HotelCode = hotelCode;
                            t.No = hAccounts.No;
                            t.RoomNo = hAccounts.RoomNo;
                            t.ConsumeTime = timeNow;
                            t.BusinessType = Constants.YYXM_TK_ALIPAY;
                            t.BusinessDetail = "支付宝退款";
                            t.Money = amount.Value;
                            // f2fRefundRequestNo is read from the Alif2fAPI instance after
                            // AliF2FRefund, so it refers to this refund.
                            t.CustomAccNo = alif2fAPI.f2fRefundRequestNo;
                            t.Num = 1;
                            t.ArchivesNo = hAccounts.ArchivesNo;
                            t.ClassNo = shiftType;
                            t.Creater = user.UserId;
                            t.Remark = remark;
                            t.CreateTime = timeNow;
                            t.RoomCode = hAccounts.RoomCode;
                            t.RichId = hAccounts.Id;
                            t.PaymentMethod = Constants.ZFFS_AliPay;

                            hUnitAccountId = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts_id(t);
                            booleanResult = Utils.longtobool(hUnitAccountId);
                        }
                        if (booleanResult)
                        {
                            try
                            {
                                if (hAccounts.HUnitAccount != null)
                                {
                                    var list = SearchHAccountBook(new THAccountBook { AccountBookCode = hAccounts.HUnitAccount.AccountBookCode, HotelCode = hotelCode, ArchivesNo = hAccounts.HUnitAccount.CustomAcc }, null).List;
                                    if (!list.FirstOrDefault().CheckMoney.HasValue)
                                    {
                                        list.FirstOrDefault().CheckMoney = 0;
                                    }
                                    THAccountBook t = new THAccountBook();
                                    t.Id = list.FirstOrDefault().Id;
                                    t.AccountBookCode = hAccounts.HUnitAccount.AccountBookCode;
                                    // The book falls by the refunded amount; a null CheckMoney
                                    // counts as 0.
                                    t.CheckMoney = list.FirstOrDefault().CheckMoney - amount.Value;
                                    UpdateHAccountBook(t);
                                }
                                string qlyHotelCode = (BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode })).First().QlyHotelCode;
                                if (!string.IsNullOrEmpty(qlyHotelCode))
                                {
                                    // The sync record uses marker "3" but the same
                                    // BusinessType.WxChineseAccounts as the WeChat paths.
                                    SaveHXmlUpdown(new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode }, BusinessType.WxChineseAccounts, "1", hUnitAccountId.ToString(), "3", hAccounts.CustomAccNo, string.Empty);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex.Message, ex);
                            }
                            // RefundFee is shown exactly as Alipay returns it, with no division.
                            resultMsg = "退款成功，收款单号：" + hAccounts.CustomAccNo + "，退款单号：" + alif2fAPI.f2fRefundRequestNo + "，退款金额：" + alipayResult.response.RefundFee + "元";

                        }
                        else
                        {
                            resultMsg = "退款成功，，收款单号：" + hAccounts.CustomAccNo + "，退款单号：" + alif2fAPI.f2fRefundRequestNo + "，退款金额："
                                + alipayResult.response.RefundFee + "元【插入本地账务失败】";
                            log.Error(resultMsg + "退款账务id：" + hAccounts.Id);
                        }
                        break;
                    case Com.Alipay.Model.ResultEnum.FAILED:
                        // A FAILED status reports Alipay's SubMsg; the whole result is logged as
                        // XML.
                        resultMsg = "退款失败，失败原因：" + alipayResult.response.SubMsg;

                        log.Error("退款失败，【" + alipayResult.ToXmlPrintString() + "】");
                        break;
                    case Com.Alipay.Model.ResultEnum.UNKNOWN:
                        // UNKNOWN with no response is reported as a configuration or network
                        // problem. UNKNOWN with a response asks staff to refund manually.
                        if (alipayResult.response == null)
                        {
                            resultMsg = "配置或网络异常，请检查";
                            log.Error("配置或网络异常，请检查，【" + alipayResult.ToXmlPrintString() + "】");
                        }
                        else
                        {
                            resultMsg = "系统异常，请走人工退款流程";
                            log.Error("系统异常，请走人工退款流程，【" + alipayResult.ToXmlPrintString() + "】");

                        }
                        break;
                }
                return resultMsg;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
    }
}
