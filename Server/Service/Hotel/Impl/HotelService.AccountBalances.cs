/*
 * Totals one hotel's account records into per-channel sums for a balance view. The hotel code on
 * the query defaults to the current user's. The records come from the business layer's account
 * search. One Hashtable is seeded with zero totals, and each record's money is then added to or
 * subtracted from one or more keys, depending on its business-type string. Many payment records
 * are also added to the running "qtsk" key. The method returns the table as a one-element list, so
 * callers always get exactly one row even when no records match.
 */
namespace MELREVIO.Server.Service.Hotel.Impl
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ServiceModel;

    using MELREVIO.Server.Common;
    using MELREVIO.Server.Core;
    using MELREVIO.Server.Business;
    using MELREVIO.Server.Business.Common;
    using MELREVIO.Server.Business.Hotel;
    using MELREVIO.Server.DataAccess;
    using MELREVIO.Server.Models;
    using MELREVIO.Server.Models.Hotel;
    using MELREVIO.Server.Service.Common;
    using MELREVIO.Server.Common.Tools;

    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {

        /// <summary>
        /// 查询营业款
        /// </summary>
        /// <param name="hAccounts">营业款信息表</param>
        /// <returns>营业款信息表列表</returns>
        public IList<Hashtable> SelectHAccountsYuee(THAccounts hAccounts)
        {
            // Any failure, whether in the search or in a cast inside the loop, is rethrown in the
            // catch below as a plain Exception that carries only the original message.
            try
            {
                // Only a null or empty code is replaced. The replacement is written into the
                // caller's own THAccounts object, so the caller sees the changed HotelCode after
                // the call returns.
                if (string.IsNullOrEmpty(hAccounts.HotelCode))
                {
                    hAccounts.HotelCode = User.GetUser().HotelCode;
                }

                // The filled-in hAccounts is passed straight to the search as the filter. If no
                // rows come back, the loop does nothing and the caller receives the seeded table
                // with every total at 0.
                List<THAccounts> list = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(hAccounts);

                // Exactly seventeen keys are seeded, each with a boxed decimal zero, and the cases
                // below read only these keys as decimals. The keys "unit", "medi", "md", "zp",
                // "djq" and "zdy" are never seeded. The Hashtable indexer returns null for a
                // missing key, so their null checks fail and those totals never appear in the
                // result.
                Hashtable ht = new Hashtable();
                ht.Add("ff", 0M);
                ht.Add("sp", 0M);
                ht.Add("cy", 0M);
                ht.Add("hydb", 0M);
                ht.Add("deposit", 0M);
                ht.Add("xj", 0M);
                ht.Add("yhk", 0M);
                ht.Add("ysq", 0M);
                ht.Add("hyk", 0M);
                ht.Add("qtsk", 0M);
                ht.Add("grc", 0M);
                ht.Add("grr", 0M);
                ht.Add("groupc", 0M);
                ht.Add("groupr", 0M);
                ht.Add("third", 0M);
                ht.Add("alipay", 0M);
                ht.Add("wechatpay", 0M);
                // Every case only adds or subtracts, so the order of the returned records does not
                // change the final totals.
                foreach (THAccounts hAccount in list)
                {
                    // A record with no business type cannot be routed to a key, so it is skipped
                    // and counts toward nothing.
                    if (hAccount.BusinessType != null)
                    {
                        // A record with a null amount is also skipped. This keeps null from being
                        // added into a total, since decimal plus a null decimal? gives null.
                        if (hAccount.Money != null)
                        {
                            // The amount stays a decimal? here. It is known to be non-null at this
                            // point, so each sum below is non-null and is boxed back into the
                            // table as a plain decimal, which the next cast can unbox.
                            decimal? money = hAccount.Money;
                            string balanceItem = hAccount.BusinessType.ToString();
                            // Matching is exact and case-sensitive on the business type's string
                            // form. Any string not listed below falls through to default.
                            switch (balanceItem)
                            {
                                // These five codes all add into "ff" only, and none of them
                                // touches "qtsk".
                                case "YW-SR-FF-QRZ":
                                case "YW-SR-FF-BRZ":
                                case "YW-SR-FF-ZD":
                                case "YW-SR-FF-FFZK":
                                case "YW-SR-FF-JCF":
                                    if (ht["ff"] != null)
                                    {
                                        ht["ff"] = (decimal)ht["ff"] + money;
                                    }
                                    break;
                                // These six codes add into "sp" only. "YW-SR-XF-CY" is kept apart
                                // and goes to "cy".
                                case "YW-SR-XF-KFB":
                                case "YW-SR-XF-PC":
                                case "YW-SR-XF-HY":
                                case "YW-SR-XF-DH":
                                case "YW-SR-XF-KL":
                                case "YW-SR-XF-QT":
                                    if (ht["sp"] != null)
                                    {
                                        ht["sp"] = (decimal)ht["sp"] + money;
                                    }
                                    break;
                                case "YW-SR-XF-CY":
                                    if (ht["cy"] != null)
                                    {
                                        ht["cy"] = (decimal)ht["cy"] + money;
                                    }
                                    break;
                                // Refund codes subtract instead of add. For example, "YW-JS-YJ-XJ"
                                // 500 followed by "YW-JS-TK-XJ" 200 leaves "xj" at 300, while
                                // "deposit" stays at 500 because refunds never reduce it.
                                case "YW-JS-TK-XJ":
                                    if (ht["xj"] != null)
                                    {
                                        ht["xj"] = (decimal)ht["xj"] - money;
                                    }
                                    break;
                                case "YW-JS-TK-YHK":
                                    if (ht["yhk"] != null)
                                    {
                                        ht["yhk"] = (decimal)ht["yhk"] - money;
                                    }
                                    break;
                                // The YJ and DJ codes for the same channel share one branch. Each
                                // one adds its amount twice, once to the channel key and once to
                                // "deposit". For example, 300 by "YW-JS-DJ-XJ" gives xj 300 and
                                // deposit 300.
                                case "YW-JS-YJ-XJ":
                                case "YW-JS-DJ-XJ":
                                    if (ht["xj"] != null)
                                    {
                                        ht["xj"] = (decimal)ht["xj"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    break;
                                // Same double posting as the cash deposit branch, but into "yhk"
                                // and "deposit".
                                case "YW-JS-YJ-YHK":
                                case "YW-JS-DJ-YHK":
                                    if (ht["yhk"] != null)
                                    {
                                        ht["yhk"] = (decimal)ht["yhk"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    break;
                                // Same double posting, into "ysq" and "deposit".
                                case "YW-JS-YJ-YSQ":
                                case "YW-JS-DJ-YSQ":
                                    if (ht["ysq"] != null)
                                    {
                                        ht["ysq"] = (decimal)ht["ysq"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    break;
                                // Only the YJ form is matched for "hydb". Any other spelling of
                                // this code lands in default.
                                case "YW-JS-YJ-HYDB":
                                    if (ht["hydb"] != null)
                                    {
                                        ht["hydb"] = (decimal)ht["hydb"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    break;
                                // Unlike the cash, card and "ysq" deposits, an Alipay deposit is
                                // counted three times: in "alipay", in "deposit" and in "qtsk".
                                // For example, 100 raises each of the three by 100.
                                case "YW-JS-YJ-AliPay":
                                case "YW-JS-DJ-AliPay":
                                    if (ht["alipay"] != null)
                                    {
                                        ht["alipay"] = (decimal)ht["alipay"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // Same three-way posting as the Alipay deposit, but using the
                                // "wechatpay" key.
                                case "YW-JS-YJ-WXinPay":
                                case "YW-JS-DJ-WXinPay":
                                    if (ht["wechatpay"] != null)
                                    {
                                        ht["wechatpay"] = (decimal)ht["wechatpay"] + money;
                                    }

                                    if (ht["deposit"] != null)
                                    {
                                        ht["deposit"] = (decimal)ht["deposit"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // Plain receipts for cash, card and "hyk" add only to their
                                // channel key. They change neither "deposit" nor "qtsk".
                                case "YW-JS-SK-XJ":
                                    if (ht["xj"] != null)
                                    {
                                        ht["xj"] = (decimal)ht["xj"] + money;
                                    }

                                    break;
                                case "YW-JS-SK-YHK":
                                    if (ht["yhk"] != null)
                                    {
                                        ht["yhk"] = (decimal)ht["yhk"] + money;
                                    }

                                    break;
                                case "YW-JS-SK-HYK":
                                    if (ht["hyk"] != null)
                                    {
                                        ht["hyk"] = (decimal)ht["hyk"] + money;
                                    }

                                    break;
                                // "unit" is never seeded, so the first check never passes. The
                                // amount therefore shows up only in "qtsk".
                                case "YW-JS-GZ-DW":
                                    if (ht["unit"] != null)
                                    {
                                        ht["unit"] = (decimal)ht["unit"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // "medi" is unseeded as well, so only "qtsk" grows here.
                                case "YW-JS-GZ-ZJ":
                                    if (ht["medi"] != null)
                                    {
                                        ht["medi"] = (decimal)ht["medi"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // "GRR" adds into both "grr" and "qtsk". Its "GRC" counterpart
                                // below adds into "grc" alone.
                                case "YW-JS-GZ-GRR":
                                    if (ht["grr"] != null)
                                    {
                                        ht["grr"] = (decimal)ht["grr"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // Unlike "GRR", this code does not reach "qtsk".
                                case "YW-JS-GZ-GRC":
                                    if (ht["grc"] != null)
                                    {
                                        ht["grc"] = (decimal)ht["grc"] + money;
                                    }

                                    break;
                                // "GFR" adds into both "groupr" and "qtsk". Its "GFC" counterpart
                                // below adds into "groupc" only.
                                case "YW-JS-GZ-GFR":
                                    if (ht["groupr"] != null)
                                    {
                                        ht["groupr"] = (decimal)ht["groupr"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                case "YW-JS-GZ-GFC":
                                    if (ht["groupc"] != null)
                                    {
                                        ht["groupc"] = (decimal)ht["groupc"] + money;
                                    }

                                    break;
                                // "third" is seeded and is updated here alone, with no "qtsk"
                                // posting.
                                case "YW-JS-GZ-THIRD":
                                    if (ht["third"] != null)
                                    {
                                        ht["third"] = (decimal)ht["third"] + money;
                                    }

                                    break;
                                // "md", and likewise "zp" and "djq" in the next two cases, are
                                // unseeded. For these three codes only the "qtsk" addition takes
                                // effect.
                                case "YW-JS-MD":
                                    if (ht["md"] != null)
                                    {
                                        ht["md"] = (decimal)ht["md"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                case "YW-JS-ZP":
                                    if (ht["zp"] != null)
                                    {
                                        ht["zp"] = (decimal)ht["zp"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                case "YW-JS-DJJ":
                                    if (ht["djq"] != null)
                                    {
                                        ht["djq"] = (decimal)ht["djq"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // A plain Alipay receipt adds to "alipay" and "qtsk" but not to
                                // "deposit". For example, 80 raises both of those keys by 80.
                                case "YW-JS-SK-AliPay":
                                    if (ht["alipay"] != null)
                                    {
                                        ht["alipay"] = (decimal)ht["alipay"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // An Alipay refund subtracts the amount from both "alipay" and
                                // "qtsk". This reverses exactly what a matching receipt added.
                                case "YW-JS-TK-AliPay":
                                    if (ht["alipay"] != null)
                                    {
                                        ht["alipay"] = (decimal)ht["alipay"] - money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] - money;
                                    }

                                    break;
                                // Same pairing as the Alipay receipt, using "wechatpay".
                                case "YW-JS-SK-WXinPay":
                                    if (ht["wechatpay"] != null)
                                    {
                                        ht["wechatpay"] = (decimal)ht["wechatpay"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                                // The WeChat refund is matched only by this exact "WeChatPay"
                                // spelling, while the receipt and deposit cases above use
                                // "WXinPay". A refund record carrying any other spelling goes to
                                // default and is added, not subtracted.
                                case "YW-JS-TK-WeChatPay":
                                    if (ht["wechatpay"] != null)
                                    {
                                        ht["wechatpay"] = (decimal)ht["wechatpay"] - money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] - money;
                                    }

                                    break;
                                // Every unlisted business type lands here, including the many
                                // "YW-SR-" and "YW-JS-" variants not named above. "zdy" is
                                // unseeded, so the amount is counted only in "qtsk".
                                default:
                                    if (ht["zdy"] != null)
                                    {
                                        ht["zdy"] = (decimal)ht["zdy"] + money;
                                    }

                                    if (ht["qtsk"] != null)
                                    {
                                        ht["qtsk"] = (decimal)ht["qtsk"] + money;
                                    }

                                    break;
                            }
                        }
                    }
                }

                // The single table is wrapped in an array, which satisfies the IList<Hashtable>
                // return type. Callers should expect one element holding all seventeen seeded
                // keys.
                return new Hashtable[] { ht };
            }
            catch (Exception ex)
            {
                // Only the message text is carried over. The original exception type, its stack
                // trace and any inner exception are not attached to the new exception.
                throw new Exception(ex.Message);
            }
        }
    }
}
