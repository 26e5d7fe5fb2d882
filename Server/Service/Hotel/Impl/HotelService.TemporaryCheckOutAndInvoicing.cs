/*
 * Records a guest order's account entries either as a temporary save or as an immediate checkout,
 * and settles a walk-out order at checkout. SaveTemporaryOrder creates a placeholder walk-in order
 * and its order-relation row; SaveTemporary (reached directly or through
 * SaveTemporaryByAddParkingRecord, which first stores a parking record) then takes that order
 * number. It sets the relation row's invoice state and sends each entry to a saver chosen by its
 * business type. SaveInvoicing checks that the order is in a walk-out state and works out member
 * points and commission. It then saves the entries, updates member balance, stamps the invoice
 * shift, operator and time on the relation and history rows, and writes a departure log. Both save
 * paths share the same type-to-saver dispatch and return the first non-success result from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Core.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.SystemManager;
using MELREVIO.Server.Service.Common;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService
    {
        #region 暂存
        /// <summary>
        /// Returns SUCCESS plus "-" plus the order number when the last saver call succeeded, the
        /// failing saver's message if one failed, and an empty string if no saver was called.
        /// Example: orderNo "A1" whose only entry is a cash collection returns SUCCESS + "-A1".
        /// </summary>
        public string SaveTemporary(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null)
        {
            // Stays empty unless a saver runs, so an entry list that is empty or holds only
            // filtered payment methods returns "" rather than a success string.
            string result = "";
            // Mini-bar entries are collected here and saved together after the loop, not one by
            // one.
            List<THAccounts> minibarList = new List<THAccounts>();
            try
            {
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;

                List<TUOrderRela> tuOrderRelaList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = orderNo });

                // Relation rows in state "3" are skipped; SingleOrDefault throws if more than one
                // other row remains for this order number.
                TUOrderRela f2fUorder_order = tuOrderRelaList.Where(tt => !"3".Equals(tt.InvoicState)).SingleOrDefault();
                if (f2fUorder_order == null)
                {
                    throw new Exception("订单状态已改变，请稍后再试！");
                }

                // Single throws when the order has no history row or has several; the catch below
                // turns that into a plain message exception.
                TUHistoryOrder tuHistoryOrder = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { CheckInno = orderNo }).Single();

                #region 判断是此时点生成订单还是暂存，暂存需要给其班次
                THShift shiftTemp = new THShift();
                shiftTemp.Hotelcode = hotelCode;
                shiftTemp.Whether = 0;
                // Takes the first shift whose Whether is 0 for this hotel; First throws if none
                // exists, before anything is written.
                THShift shiftTempResult = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shiftTemp).First();
                #endregion
                // "1" settles the order now and stamps invoice time, operator and shift on both
                // the relation and history rows. "0" only marks it temporary. Any other flag
                // leaves the state as it was, but the row is still written back below.
                if (flag.Equals("1"))
                {
                    f2fUorder_order.InvoicState = Constants.JZZT3;//自动转为结账状态
                    f2fUorder_order.InvoicTime = tuHistoryOrder.InvoicTime = DateTime.Now;//营业时间转为此时
                    f2fUorder_order.InvoicCreater = tuHistoryOrder.Outoperator = tuHistoryOrder.InvoicOperator = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                    f2fUorder_order.InvoicShift = tuHistoryOrder.InvoicClassNo = shiftTempResult.No;
                }
                else if (flag.Equals("0"))
                {
                    f2fUorder_order.InvoicState = Constants.JZZT0;//自动转为暂存状态
                }
                // The relation row is updated before any entry is saved, so an entry failure later
                // leaves the new state in place.
                var relaUpdated = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(f2fUorder_order);
                if (!relaUpdated)
                {
                    throw new Exception(Constants.ERROR0);
                }
                //判断是否付款方式是支付宝或者微信，如果是则不进行保存
                List<THAccounts> newHaccountList = hAccountslist.Where(x => !"ZFFS-AliPay".Equals(x.PaymentMethod) && !"ZFFS-WXinPay".Equals(x.PaymentMethod)).ToList();
                // Each entry goes to exactly one saver, chosen by the first matching test in this
                // chain. A red (reversal) entry always takes the first branch whatever its
                // business type. Entries matching no branch are not saved and leave result
                // unchanged.
                foreach (THAccounts haccounts in newHaccountList)
                {
                    haccounts.HotelCode = hotelCode;
                    haccounts.No = orderNo;
                    if (haccounts.Red == 1 && haccounts.Red != null)//冲账
                    {
                        // Reversal entries are stored with the sign of Money flipped, e.g. 50
                        // becomes -50.
                        haccounts.Money = -haccounts.Money;
                        result = SaveRichHAccounts(haccounts, string.Empty, string.Empty);//收入类
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM30) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM31) > -1)//预约金
                    {
                        result = SaveYjAccounts(haccounts);
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM33) > -1)//收款退款
                    {
                        result = SaveCollectionHAccounts(haccounts, new TUMember());
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM34) > -1)//收款退款
                    {
                        result = SaveRefundHAccounts_F(haccounts);
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM35) > -1)//挂账
                    {
                        // A charge-to-account entry must carry an HUnitAccount, or this line
                        // throws; the unit account is tied to this order before saving.
                        haccounts.HUnitAccount.OrderNo = orderNo;
                        result = SaveGuaHAccounts(haccounts, new THUnitAccount(), new THAccounts());
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM1) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM2) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM36) > -1)//支出退款，支出内部退款
                    {
                        result = SaveOtherHAccounts(haccounts);
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM7) > -1)//支出减免
                    {
                        result = SaveFreeHAccounts(haccounts);
                    }
                    else if (haccounts.BusinessType.IndexOf(Constants.YYXM32) > -1)//取中
                    {
                        minibarList.Add(haccounts);
                    }
                    // Processing stops at the first saver that returns something other than
                    // SUCCESS. Entries saved before it remain saved.
                    if (!String.IsNullOrEmpty(result) && result != Constants.SUCCESS)
                    {
                        return result;
                    }
                }

                //进行批量保存
                if (minibarList.Count > 0)
                {
                    // The batch result overwrites result, so the mini-bar save decides the final
                    // return value when any mini-bar entries exist.
                    result = SaveMinibarHAccounts(minibarList);
                }


                //更新营业账
                tuHistoryOrder.Roomcharge = new decimal(0);
                // Other is summed over the full incoming list, including the AliPay and WeChat
                // entries filtered out above. Null Money values are ignored, and an empty match
                // gives 0. Room charge is reset to zero.
                tuHistoryOrder.Other = hAccountslist.Where(cc => cc.BusinessType.Contains(Constants.YYXM32)).Sum(cc => cc.Money) ?? 0;
                BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.UpdateUHistoryOrder(tuHistoryOrder);
                //保存早餐券
                if (tuBreakFast != null && tuBreakFast.Count > 0)
                {
                    for (int i = 0; i < tuBreakFast.Count; i++)
                    {
                        // Each breakfast voucher gets a fresh "ZCQ" serial number just before it
                        // is saved.
                        tuBreakFast[i].BreakfastNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("ZCQ");
                        BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(tuBreakFast[i]);
                    }
                }

            }
            catch (Exception ex)
            {
                // Rethrows with only the message, so callers see a plain Exception without the
                // inner type or stack.
                throw new Exception(ex.Message);
            }

            // A failed or empty result is returned unchanged; only a plain SUCCESS gets the order
            // number appended.
            if (result == Constants.SUCCESS)
                result = Constants.SUCCESS + "-" + orderNo;
            return result;
        }
        /// <summary>
        /// When pm is given, the parking record is tied to the hotel, the first shift with Whether
        /// 0 and the order, and is saved before SaveTemporary runs. Nothing here removes it if
        /// SaveTemporary later throws. Indexing [0] throws if no such shift exists.
        /// </summary>
        public string SaveTemporaryByAddParkingRecord(List<THAccounts> hAccountslist, string flag, string orderNo, List<TUBreakfastVoucher> tuBreakFast = null, TUParkingManagement pm = null)
        {
            if (pm != null)
            {
                THShift shiftTemp = new THShift();
                string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                shiftTemp.Hotelcode = hotelCode;
                shiftTemp.Whether = 0;
                List<THShift> shiftTempResult = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shiftTemp);
                pm.HotelCode = hotelCode;
                pm.ShifNo = shiftTempResult[0].No;
                pm.OrderNo = orderNo;
                BusinessDataAccessFacade.BusinessFacade.UParkingManagementBusiness.SaveParkingManagement(pm);
            }
            return SaveTemporary(hAccountslist, flag, orderNo, tuBreakFast);
        }

        /// <summary>
        /// 保存订单关联表并返回(用于暂存)
        /// </summary>
        /// <returns></returns>
        public TUOrderRela SaveTemporaryOrder()
        {
            // Builds a walk-in, non-resident order with generated order and relation numbers.
            // Callers pass the returned OrderNo to SaveTemporary.
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            string orderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.UDDH);
            string relaCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.DDGX);
            TUOrderRela TUOrderRela = new TUOrderRela();
            TUOrderRela.RelaCode = relaCode;
            TUOrderRela.OrderNo = orderNo;
            TUOrderRela.Hotelcode = hotelCode;
            // Starts in invoice state JZZT1 with in-state RZZT5, which SaveTemporary later changes
            // to JZZT0 or JZZT3.
            TUOrderRela.InvoicState = Constants.JZZT1;
            TUOrderRela.InState = Constants.RZZT5;
            BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(TUOrderRela);

            //参照订单表
            TUHistoryOrder TUHistoryOrder = new TUHistoryOrder();
            TUHistoryOrder.Hotelcode = hotelCode;
            TUHistoryOrder.CheckInno = orderNo;
            TUHistoryOrder.Name = "非在住客";
            TUHistoryOrder.Spell = string.Empty;
            TUHistoryOrder.Type = "0";
            TUHistoryOrder.Idnumber = string.Empty;
            TUHistoryOrder.Email = string.Empty;
            TUHistoryOrder.Roomno = string.Empty;
            TUHistoryOrder.Roomtypecode = string.Empty;
            TUHistoryOrder.StandardType = string.Empty;
            TUHistoryOrder.Standard = string.Empty;
            TUHistoryOrder.Price = new decimal(0);
            TUHistoryOrder.MarketType = Constants.RZSCFL4;
            TUHistoryOrder.Channel = "步入散客";
            // One timestamp is reused for check-in, due checkout, creation and out time, so the
            // placeholder order spans zero days.
            TUHistoryOrder.CheckIntime = DateTime.Now;
            TUHistoryOrder.Duecheckouttime = TUHistoryOrder.CheckIntime;
            TUHistoryOrder.Days = 0;
            TUHistoryOrder.InfoSecret = string.Empty;
            TUHistoryOrder.Address = string.Empty;
            TUHistoryOrder.OtherInfo = string.Empty;
            TUHistoryOrder.CallLevel = string.Empty;
            TUHistoryOrder.AccountInto = 0;
            TUHistoryOrder.CallFree = 0;
            TUHistoryOrder.CreateTime = TUHistoryOrder.OutTime = TUHistoryOrder.CheckIntime;
            TUHistoryOrder.UnitAccNo = string.Empty;
            TUHistoryOrder.Inorder = TUHistoryOrder.Outorder = string.Empty;
            TUHistoryOrder.Inoperator = MELREVIO.Server.Service.Common.User.GetUser().UserId;
            TUHistoryOrder.Salesman = string.Empty;
            TUHistoryOrder.Remark = string.Empty;
            TUHistoryOrder.Roomcharge = new decimal(0);
            TUHistoryOrder.Other = new decimal(0);
            TUHistoryOrder.MemberCode = string.Empty;
            TUHistoryOrder.InvoiceNo = string.Empty;
            TUHistoryOrder.ParkNo = string.Empty;
            TUHistoryOrder.Breakfast = 0;
            TUHistoryOrder.ActivityCode = string.Empty;
            TUHistoryOrder.RoomManageState = string.Empty;
            TUHistoryOrder.RoomManageRemark = string.Empty;
            TUHistoryOrder.MediCode = string.Empty;
            TUHistoryOrder.IsHandPrice = 0;//抹零状态 订单是否为手动改价 1表示手动 0表示自动 此处默认为0
            TUHistoryOrder.NeedBreakfast = 0;
            TUHistoryOrder.MemberAccNo = string.Empty;
            //结账所需字段
            TUHistoryOrder.InvoicClassNo = string.Empty;
            TUHistoryOrder.InvoicOperator = string.Empty;
            // Invoice fields stay empty until SaveTemporary with flag "1" or SaveInvoicing fills
            // them.
            TUHistoryOrder.InvoicTime = null;
            //第三方订单来源
            TUHistoryOrder.RoomCode = string.Empty;
            TUHistoryOrder.OrderSource = "0";//非第三方订单
            TUHistoryOrder.OrderType = string.Empty;
            TUHistoryOrder.ThirdOrderNo = string.Empty;
            // The relation row is saved before the history row; if this save throws, the relation
            // row already exists.
            BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder(TUHistoryOrder);
            return TUOrderRela;
        }
        #endregion

        #region 结账计费
        /// <summary>
        /// Settles a walk-out order. The state checks run outside the try, so their exceptions
        /// reach the caller unwrapped. A null entry list skips all account saving and still updates
        /// balances, the relation and history rows, and the log.
        /// </summary>
        public string SaveInvoicing(List<THAccounts> hAccountslist, TUOrderRela uOrderRela)
        {
            List<TUOrderRela> uorderRelalist = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = uOrderRela.OrderNo, Hotelcode = uOrderRela.Hotelcode });

            // As in SaveTemporary, rows in state "3" are ignored and more than one remaining row
            // makes SingleOrDefault throw.
            TUOrderRela orderrela = uorderRelalist.Where(cc => !"3".Equals(cc.InvoicState)).SingleOrDefault();
            if (orderrela == null)
            {
                throw new Exception("订单状态已改变，请稍后再试！");
            }
            // Rejects only when both conditions fail. Example: InvoicState "1" with InState "5"
            // passes, and InvoicState "0" with InState "2" passes. InvoicState "1" with InState
            // "2" throws.
            if ((orderrela.InvoicState != "0" && orderrela.InState != "5"))
            {
                throw new Exception("非走结状态不能走结结账！");
            }

            string result = "";
            List<THAccounts> minibarList = new List<THAccounts>();
            try
            {
                // Falls back to the current user's hotel when the caller leaves Hotelcode empty.
                string hotelCode = uOrderRela.Hotelcode;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
                }
                // First throws if the hotel record is missing; its QlyHotelCode is passed to
                // MemberBalance later.
                string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                #region 记录班次
                THShift shiftTemp = new THShift();
                // This separate object carries only the relation code and the invoice fields
                // written back by UpdateUOrderRela_code below.
                TUOrderRela tuOrderRela = new TUOrderRela();
                shiftTemp.Hotelcode = hotelCode;
                shiftTemp.Whether = 0;
                List<THShift> shiftTempResult = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shiftTemp);
                // After the loop InvoicShift holds the last matching shift's number, and it stays
                // null if there is none.
                foreach (THShift thshift in shiftTempResult)
                {
                    tuOrderRela.InvoicShift = thshift.No;
                }
                #endregion
                #region   增加一个班次的缺失值
                tuOrderRela.InvoicTime = DateTime.Now;
                tuOrderRela.RelaCode = uOrderRela.RelaCode;
                tuOrderRela.InvoicState = Constants.JZZT3;
                tuOrderRela.InvoicCreater = MELREVIO.Server.Service.Common.User.GetUser().UserId;
                #endregion

                if (hAccountslist != null)
                {
                    List<THAccounts> AddBonusList = new List<THAccounts>();//需要加积分的集合
                    List<THAccounts> CommissionList = new List<THAccounts>();//佣金计算集合
                    foreach (THAccounts account in hAccountslist)
                    {
                        // Income entries ("YW-SR" prefix) earn member points. Income entries and
                        // JSGZZJ entries both feed the commission calculation.
                        if (account.BusinessType.StartsWith("YW-SR"))
                        {
                            AddBonusList.Add(account);
                        }
                        if (account.BusinessType.StartsWith("YW-SR") || account.BusinessType == Constants.JSGZZJ)
                        {
                            CommissionList.Add(account);
                        }
                    }
                    // Grouping uses each entry's incoming No, before the loop below overwrites No
                    // with the order number. Each call receives the whole list plus the group key,
                    // not just the group.
                    List<IGrouping<string, THAccounts>> orderNoTempList = AddBonusList.GroupBy(x => x.No).ToList();
                    foreach (var resultGroup in orderNoTempList)
                    {
                        ComputeMemberPointNewMethod(resultGroup.Key, AddBonusList, hotelCode, uOrderRela.OrderNo, "ZJ", tuOrderRela);
                    }
                    #region 计算佣金，佣金返还退款时不计算
                    List<IGrouping<string, THAccounts>> comissionListTemp = CommissionList.GroupBy(x => x.No).ToList();
                    foreach (var resultGroup in comissionListTemp)
                    {
                        CommissionMethod(resultGroup.Key, CommissionList, hotelCode);
                    }
                    #endregion
                    // Same dispatch as SaveTemporary, except Source is cleared and no payment
                    // methods are filtered out.
                    foreach (THAccounts haccounts in hAccountslist)
                    {
                        haccounts.HotelCode = hotelCode;
                        haccounts.No = uOrderRela.OrderNo;
                        haccounts.Source = null;
                        if (haccounts.Red == 1 && haccounts.Red != null)//冲账
                        {
                            haccounts.Money = -haccounts.Money;
                            result = SaveRichHAccounts(haccounts, string.Empty, string.Empty);//收入类
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM30) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM31) > -1)//预约金
                        {
                            result = SaveYjAccounts(haccounts);
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM33) > -1)//收款退款
                        {
                            result = SaveCollectionHAccounts(haccounts, new TUMember());
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM34) > -1)//收款退款
                        {
                            result = SaveRefundHAccounts_F(haccounts);
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM35) > -1)//挂账
                        {
                            haccounts.HUnitAccount.OrderNo = uOrderRela.OrderNo;
                            result = SaveGuaHAccounts(haccounts, new THUnitAccount(), new THAccounts());
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM1) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM2) > -1 || haccounts.BusinessType.IndexOf(Constants.YYXM36) > -1)//支出退款，支出内部退款
                        {
                            result = SaveOtherHAccounts(haccounts);
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM7) > -1)//支出减免
                        {
                            result = SaveFreeHAccounts(haccounts);
                        }
                        else if (haccounts.BusinessType.IndexOf(Constants.YYXM32) > -1)//取中
                        {
                            minibarList.Add(haccounts);
                        }
                        if (!String.IsNullOrEmpty(result) && result != Constants.SUCCESS)
                        {
                            return result;
                        }
                    }
                }
                else
                    result = Constants.SUCCESS;

                //进行批量保存
                if (minibarList.Count > 0)
                {
                    result = SaveMinibarHAccounts(minibarList);
                }
                #region 结账时更新会员积分、余额
                // Runs after all entries are saved, so balance updates see this checkout's
                // entries.
                MemberBalance(uOrderRela.OrderNo, hotelCode, qlyHotelCode, null, null);
                #endregion

                #region 走结成功之后更新订单
                List<string> order_no = new List<string>();
                // Collects every order sharing this relation code. The history row with the latest
                // OutTime among them gets the invoice stamp.
                List<TUOrderRela> messList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { RelaCode = uOrderRela.RelaCode, Hotelcode = uOrderRela.Hotelcode });
                messList.ForEach(x => { order_no.Add(x.OrderNo.ToString()); });
                // Loads all history orders with an empty filter and matches them in memory against
                // the collected order numbers.
                List<TUHistoryOrder> allUhistory = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder { });
                TUHistoryOrder needUhistory = allUhistory.Where(x => order_no.Contains(x.CheckInno)).OrderByDescending(y => y.OutTime).FirstOrDefault();
                //更改订单关系表记录
                var relaUpdated = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_code(tuOrderRela);
                if (!relaUpdated)
                {
                    throw new Exception(Constants.ERROR0);
                }
                if (needUhistory != null)
                {
                    needUhistory.InvoicClassNo = tuOrderRela.InvoicShift;
                    needUhistory.InvoicOperator = tuOrderRela.InvoicCreater;
                    needUhistory.InvoicTime = tuOrderRela.InvoicTime;
                    //更改历史订单记录
                    BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.UpdateUHistoryOrder(needUhistory);
                }
                #endregion

                #region 保存离店日志
                // The departure log still gets hotel, operator and order when no history row was
                // found; name and room number stay unset then.
                TUCheckInLog U_LOG = new TUCheckInLog();
                if (needUhistory != null)
                {
                    U_LOG.Name = needUhistory.Name;
                    U_LOG.RoomNo = needUhistory.Roomno;
                }
                U_LOG.HotelCode = hotelCode;
                var user = MELREVIO.Server.Service.Common.User.GetUser();
                U_LOG.Ip = user.Ip;
                U_LOG.Creater = user.Name;
                U_LOG.OrderNo = uOrderRela.OrderNo;
                if (hAccountslist == null)
                {
                    U_LOG.BusinessDetail = "离店日志（走结结算：房间号：" + U_LOG.RoomNo + ")";

                }
                else if (hAccountslist.Count > 0)
                {
                    // By now every processed entry's No equals the order number, so First picks
                    // the first entry in the list. Its Money and BusinessDetail are logged as
                    // deposit amount and type. An empty list logs neither.
                    U_LOG.Price = hAccountslist.Where(p => p.No == uOrderRela.OrderNo).First().Money;
                    U_LOG.BusinessDetail = "离店日志（走结结算：/房间号：" + U_LOG.RoomNo + "/" + "押金类型：" + hAccountslist.Where(p => p.No == U_LOG.OrderNo).First().BusinessDetail + "/押金金额:" + U_LOG.Price + ")";
                }
                U_LOG.BusinessType = Logtype.GetBusinesstype("离店日志", "走结结算");
                // The major business type is the first two characters of the type code, so that
                // code must be at least two characters long.
                U_LOG.Bigbusinesstype = U_LOG.BusinessType.Substring(0, 2);
                U_LOG.CreateTime = DateTime.Now;
                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(U_LOG);
                #endregion
            }
            catch (Exception ex)
            {
                // Wraps any failure after the state checks into a plain Exception carrying only
                // the message.
                throw new Exception(ex.Message);
            }
            // Returns the last saver's result or SUCCESS, with no order number appended, unlike
            // SaveTemporary.
            return result;
        }
        #endregion

    }
}
