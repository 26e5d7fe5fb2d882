/*
 * Front-desk settlement of an order's folio: flash checkout through the channel, partial checkout,
 * a refund listing and per-entry balances. SavePartialAccounts and SelectTHAccountsSingleYuee
 * share the PartialSettled mark: entries settled by a partial checkout are written with it, and
 * the per-entry balances then leave them out. Both rely on SingleFigures, which runs ComputeStat
 * on one entry and derives receipts, consumption, other receivables and the balance ye. A partial
 * checkout is accepted only when the ye of the chosen and added entries sums to less than one cent
 * either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务接口：闪住结账、部分结账、可退款账务、单笔账务余额。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>Mark of an entry settled by a partial checkout (t_h_accounts.transfer_state).</summary>
        private const string PartialSettled = "1";

        /// <summary>
        /// 闪住结账：由渠道（众荟）结算闪住订单的消费额；渠道未受理时返回其答复，不抛出
        /// </summary>
        public string AlneRiaOrderFlashCheckOut(List<TUOrder> orderList, decimal amount)
        {
            // A missing or empty order list returns ERROR0 without contacting the channel.
            if (orderList == null || orderList.Count == 0)
            {
                return Constants.ERROR0;
            }
            try
            {
                return ZhongHuiOrderFlashCheckOut(orderList, amount);
            }
            catch (Exception ex)
            {
                // A failure comes back as its message in place of a result code, so callers
                // receive text rather than an exception.
                return ex.Message;
            }
        }

        /// <summary>
        /// 部分结账：新增的账务（checkOutAccountsList）记入订单，与选中的账务（transferAccountsList）一起标为已结；
        /// 结掉的账务须收支相抵
        /// </summary>
        public string SavePartialAccounts(List<THAccounts> checkOutAccountsList, List<THAccounts> transferAccountsList, TUOrderRela uOrderRela)
        {
            try
            {
                // Null lists count as empty; the request needs a relation, at least one entry
                // across both lists, and an id on every selected entry.
                List<THAccounts> added = checkOutAccountsList ?? new List<THAccounts>();
                List<THAccounts> selected = transferAccountsList ?? new List<THAccounts>();
                if (uOrderRela == null || selected.Count + added.Count == 0 || selected.Any(x => x.Id == null))
                {
                    return Constants.ERROR0;
                }
                THUser user = Common.User.GetUser();
                // The relation's hotel code wins over the logged-in user's hotel code.
                string hotelCode = string.IsNullOrEmpty(uOrderRela.Hotelcode) ? user.HotelCode : uOrderRela.Hotelcode;
                List<THAccounts> stored = new List<THAccounts>();
                foreach (THAccounts item in selected)
                {
                    // Selected entries are re-read by id and hotel, so the stored amounts and
                    // state are balanced and marked, not the caller's copies.
                    THAccounts found = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { Id = item.Id, HotelCode = hotelCode }).FirstOrDefault();
                    // A missing entry, or one that already carries the mark, yields ERROR3 before
                    // anything is written.
                    if (found == null || found.TransferState == PartialSettled)
                    {
                        return Constants.ERROR3;
                    }
                    stored.Add(found);
                }
                // Every entry's ye is added up: an entry with ye -300 plus an added receipt with
                // ye 300 gives 0 and passes, while any total of 0.01 or more in either direction
                // is refused.
                decimal balance = stored.Concat(added).Sum(x => (decimal)SingleFigures(x.BusinessType, x.Money)["ye"]);
                if (Math.Abs(balance) >= 0.01m)
                {
                    return "账务未平不能提交";
                }
                // New entries take their shift number from the hotel's shift row with Whether 0;
                // if there is none, ClassNo stays as given or null.
                THShift shift = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = hotelCode, Whether = 0 }, null).FirstOrDefault();
                DateTime now = DateTime.Now;
                // Returning before Complete disposes the scope without committing, so a failed
                // save or update rolls back every write made inside it.
                using (TransactionScope scope = new TransactionScope())
                {
                    foreach (THAccounts item in added)
                    {
                        // The id is cleared and the hotel is forced, while other fields keep the
                        // caller's values and only blanks are filled; No falls back to the order
                        // number, then to the relation code.
                        item.Id = null;
                        item.HotelCode = hotelCode;
                        item.No = item.No ?? uOrderRela.OrderNo ?? uOrderRela.RelaCode;
                        item.RelaCode = item.RelaCode ?? uOrderRela.RelaCode;
                        item.ClassNo = item.ClassNo ?? (shift == null ? null : shift.No);
                        item.Creater = item.Creater ?? user.UserId;
                        item.ConsumeTime = item.ConsumeTime ?? now;
                        // CreateTime is always the save time, while ConsumeTime keeps any value
                        // the caller supplied.
                        item.CreateTime = now;
                        item.Num = item.Num ?? 1;
                        // Added entries are stored already marked, so they never appear among the
                        // open balances.
                        item.TransferState = PartialSettled;
                        if (!BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(item))
                        {
                            return Constants.ERROR0;
                        }
                    }
                    foreach (THAccounts item in stored)
                    {
                        // The update carries only Id and TransferState.
                        if (!BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts { Id = item.Id, TransferState = PartialSettled }))
                        {
                            return Constants.ERROR0;
                        }
                    }
                    scope.Complete();
                }
                return Constants.SUCCESS;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                // The error is logged, then rethrown as a new Exception that holds only the
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 可退款账务：订单（No）的全部账务；退款窗口从中挑出线上收款及指向它们的退款（rich_id）
        /// </summary>
        public List<Hashtable> SearchRefundAccounts(THAccounts hAccounts)
        {
            try
            {
                // Without an order number the method returns an empty list and does not query.
                if (hAccounts == null || string.IsNullOrEmpty(hAccounts.No))
                {
                    return new List<Hashtable>();
                }
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    // A missing hotel code is filled from the logged-in user, and this writes into
                    // the caller's object.
                    hAccounts.HotelCode = Common.User.GetUser().HotelCode;
                }
                // Every entry of the order is returned, whether settled or not; -1 is passed as
                // the last query argument.
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(new THAccounts { No = hAccounts.No, HotelCode = hAccounts.HotelCode }, null, -1).ToList();
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 单笔账务余额：联房（RelaCode）或订单（No）中尚未部分结账的每笔账务，附其分项金额
        /// （ff、sp、xj、yhk、…）、消费 zxf、收款 zsk、其他应收 other_receivables 与余额 ye = zsk - zxf - other_receivables
        /// </summary>
        public List<Hashtable> SelectTHAccountsSingleYuee(THAccounts hAccounts)
        {
            try
            {
                // && binds before ||, so the result is empty when hAccounts is null or when both
                // RelaCode and No are blank.
                if (hAccounts == null || string.IsNullOrEmpty(hAccounts.RelaCode) && string.IsNullOrEmpty(hAccounts.No))
                {
                    return new List<Hashtable>();
                }
                THAccounts filter = new THAccounts
                {
                    RelaCode = hAccounts.RelaCode,
                    No = hAccounts.No,
                    HotelCode = string.IsNullOrEmpty(hAccounts.HotelCode) ? Common.User.GetUser().HotelCode : hAccounts.HotelCode
                };
                List<Hashtable> rows = new List<Hashtable>();
                foreach (Hashtable row in BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryHAccounts(filter, null, -1))
                {
                    // Entries settled by a partial checkout are skipped.
                    if (PartialSettled.Equals(Convert.ToString(row["transfer_state"])))
                    {
                        continue;
                    }
                    // A null money column becomes a null amount, so SingleFigures reports zeros
                    // for that row.
                    Hashtable figures = SingleFigures(Convert.ToString(row["business_type"]), row["money"] == null ? (decimal?)null : Convert.ToDecimal(row["money"]));
                    foreach (DictionaryEntry figure in figures)
                    {
                        // Figure keys overwrite any column of the same name, and the row is
                        // returned with the figures added.
                        row[figure.Key] = figure.Value;
                    }
                    rows.Add(row);
                }
                return rows;
            }
            catch (Exception ex)
            {
                log.Error(ex.Message, ex);
                throw new Exception(ex.Message);
            }
        }

        /// <summary>One entry's amount sorted into the folio's figures as ComputeStat sorts it, with its balance.</summary>
        private static Hashtable SingleFigures(string businessType, decimal? money)
        {
            // Each call starts from an empty Balance, so only this one entry's amount is sorted.
            Balance<Hashtable> single = new Balance<Hashtable>();
            // With no type or no amount, ComputeStat is skipped and every figure is 0, giving ye 0
            // and 应收.
            if (!string.IsNullOrEmpty(businessType) && money != null)
            {
                ComputeStat(single, new Hashtable { { "business_type", businessType } }, money.Value);
            }
            AccountStatistics orderAcc = single.TuOrderAcc;
            // Only ff and sp count as consumption; cy, ysq, hydb, grr, groupr and exist_deposit
            // are reported but never enter ye.
            decimal zxf = (orderAcc.Ff ?? 0) + (orderAcc.Sp ?? 0);
            decimal zsk = (orderAcc.Xj ?? 0) + (orderAcc.Yhk ?? 0) + (orderAcc.Hyk ?? 0) + (orderAcc.Qtsk ?? 0) + (orderAcc.WxPay ?? 0) + (orderAcc.ZfbPay ?? 0);
            decimal other = (orderAcc.Third ?? 0) + (orderAcc.Grc ?? 0) + (orderAcc.Groupc ?? 0);
            // For example, 300 sorted into Ff gives zxf 300, ye -300 and 应收, while 100 sorted into
            // Xj gives ye 100 and 应退.
            decimal ye = zsk - zxf - other;
            // ys_yt reads 应退 only when ye is positive; zero and negative values read 应收.
            return new Hashtable
            {
                { "ff", orderAcc.Ff ?? 0 }, { "sp", orderAcc.Sp ?? 0 }, { "cy", orderAcc.Cy ?? 0 }, { "ysq", orderAcc.Ysq ?? 0 }, { "hydb", orderAcc.Hydb ?? 0 },
                { "xj", orderAcc.Xj ?? 0 }, { "yhk", orderAcc.Yhk ?? 0 }, { "hyk", orderAcc.Hyk ?? 0 }, { "qtsk", orderAcc.Qtsk ?? 0 }, { "grr", orderAcc.Grr ?? 0 },
                { "grc", orderAcc.Grc ?? 0 }, { "groupr", orderAcc.Groupr ?? 0 }, { "groupc", orderAcc.Groupc ?? 0 }, { "third", orderAcc.Third ?? 0 },
                { "exist_deposit", orderAcc.ExistDeposit ?? 0 }, { "alipay", orderAcc.ZfbPay ?? 0 }, { "wechatpay", orderAcc.WxPay ?? 0 },
                { "zxf", zxf }, { "zsk", zsk }, { "other_receivables", other }, { "ye", ye }, { "ys_yt", ye > 0 ? "应退" : "应收" }
            };
        }
    }
}
