/*
 * Posts a batch of invoice-time charges onto an order and undoes a completed checkout.
 * SaveInvoicingAddAccount first checks the order's relation state. It then hands each entry to a
 * posting routine chosen by business type and stops at the first outcome that is not success.
 * After that it posts the collected minibar entries together and recalculates member points and
 * commissions for each order number. RoolBackCheckOut deletes the history-order record, saves the
 * live order again, resets relation states according to groupMark, reverses automatic charges and
 * reverses member balance, points and medium effects. Once the history delete succeeds, it also
 * notifies any configured police interface on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;
using System.ServiceModel.Activation;
using MELREVIO.Server.Service.Hotel.Trans;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Common.SysMessages.Impl;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Pos;
using System.Threading;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// HAccountservice
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {

        /// <summary>
        /// 批量发票插入账单
        /// </summary>
        /// <param name="hAccountslist"></param>
        /// <returns></returns>
        public String SaveInvoicingAddAccount(List<THAccounts> hAccountslist)
        {
            #region 判断订单状态
            // The batch must hold at least one entry, because the order number and hotel code of
            // entry 0 are used for the state check of the whole batch.
            var travList = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela()
            {
                OrderNo = hAccountslist[0].No,
                Hotelcode = hAccountslist[0].HotelCode
            });
            // SingleOrDefault returns null when every relation has InvoicState "3". It throws
            // InvalidOperationException when two or more relations have some other InvoicState.
            var oneOrder = travList.Where(cc => cc.InvoicState != "3").SingleOrDefault();
            if (oneOrder == null)
            {
                throw new Exception("订单状态已改变，请稍后再试！");
            }
            // The batch may go on when InvoicState is "0" or InState is "5". For example,
            // InvoicState "1" with InState "5" passes, and InvoicState "1" with InState "2"
            // throws.
            if (oneOrder.InvoicState != "0" && oneOrder.InState != "5")
            {
                throw new Exception("非走结状态不能走结加账！");
            }
            #endregion
            // The first posting that does not report success ends the batch, and its outcome is
            // returned.
            String result = "";
            // htAccountList holds the YYXM32 entries, which are posted together in one call after
            // the loop. htAccountsHT collects revenue entries for the member point pass.
            List<THAccounts> htAccountList = new List<THAccounts>();
            List<THAccounts> htAccountsHT = new List<THAccounts>();
            try
            {
                // The user's hotel code overwrites each entry's HotelCode, so the postings use it
                // and not the hotel code of entry 0 that the state check used.
                String hotelCode = User.GetUser().HotelCode;
                foreach (var item in hAccountslist)
                {
                    item.HotelCode = hotelCode;
                    //验红
                    if (item.Red == 1 && item.Red.HasValue)
                    {
                        // A red entry has its amount negated before it is posted as a reversal, so
                        // Money 200 is posted as -200. The Red value test runs before any business
                        // type test, so a red entry never reaches the type branches.
                        item.Money = -item.Money;
                        result = SaveRichHAccounts(item, "", "");
                    }
                    else
                    {
                        // Types are matched by substring, and the first branch that matches wins
                        // in this order. An entry that matches no branch leaves result holding the
                        // previous entry's outcome.
                        if (item.BusinessType.IndexOf(Constants.YYXM31) > -1)        //押金  
                        {
                            result = SaveYjAccounts(item);
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM30) > -1)   //会议预订
                        {
                            // SaveHAccounts returns a Boolean, which is turned into SUCCESS or
                            // ERROR0 so the stop check below can treat every branch the same way.
                            Boolean flag = SaveHAccounts(item);
                            if (flag)
                            {
                                result = Constants.SUCCESS;
                            }
                            else
                            {
                                result = Constants.ERROR0;
                            }
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM33) > -1 || item.BusinessType.IndexOf(Constants.YYXM38) > -1)   //内部转账转入、 支票入账
                        {
                            // Internal transfers in and cheque receipts are both posted with a
                            // new, empty member object.
                            result = SaveCollectionHAccounts(item, new TUMember());
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM34) > -1)   //挂账付款
                        {
                            result = SaveRefundHAccounts(item);
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM35) > -1)   //转挂帐
                        {
                            // The unit account is tied to this entry's order number before
                            // posting, so HUnitAccount must not be null for this type.
                            item.HUnitAccount.OrderNo = item.No;
                            result = SaveGuaHAccounts(item, new THUnitAccount(), new THAccounts());
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM1) > -1 || item.BusinessType.IndexOf(Constants.YYXM2) > -1 || item.BusinessType.IndexOf(Constants.YYXM36) > -1)   //住宿费用|早餐费用|转帐冲帐
                        {
                            result = SaveOtherHAccounts(item);
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM7) > -1)    //免单
                        {
                            result = SaveFreeHAccounts(item);
                        }
                        else if (item.BusinessType.IndexOf(Constants.YYXM32) > -1)
                        {
                            // Minibar entries are only collected here and are posted after every
                            // other entry has succeeded.
                            htAccountList.Add(item);
                        }
                    }
                    // An empty result counts as "go on", so only a non-empty string other than
                    // SUCCESS stops the batch and is returned.
                    if (!String.IsNullOrEmpty(result) && result != Constants.SUCCESS)
                    {
                        return result;
                    }
                }
                if (htAccountList.Count > 0)
                {
                    // All minibar entries go through one call, and a non-success outcome is
                    // returned before any points or commissions are calculated.
                    result = SaveMinibarHAccounts(htAccountList);
                    if (result != Constants.SUCCESS)
                    {
                        return result;
                    }
                }

                // The second pass covers the whole batch, red entries included. "YW-SR" types feed
                // both points and commission, while JSGZZJ feeds commission only.
                List<THAccounts> commissionList = new List<THAccounts>();
                foreach (var item in hAccountslist)
                {
                    //会员的积分
                    if (item.BusinessType.StartsWith("YW-SR"))
                    {
                        htAccountsHT.Add(item);
                    }
                    //佣金
                    if (item.BusinessType.StartsWith("YW-SR") || item.BusinessType == Constants.JSGZZJ)
                    {
                        commissionList.Add(item);
                    }
                }
                //积分
                var en = htAccountsHT.ToList().GroupBy(x => x.No);
                foreach (var item in en)
                {
                    ComputeMemberPointNewMethod(item.Key, htAccountsHT, hotelCode, "", "ZJZW", new TUOrderRela());
                }

                //佣金
                var groups = commissionList.ToList().GroupBy(x => x.No);
                foreach (var item in groups)
                {
                    CommissionMethod(item.Key, commissionList, hotelCode);
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the message text of the
                // original error.
                throw new Exception(ex.Message);
            }
            // The value is the outcome of the last posting, SUCCESS after a minibar post, or empty
            // when no entry reached a posting branch.
            return result;
        }

        /// <summary>
        /// Restores a checked-out order to the in-house state. orderRela is the relation code of
        /// the group, order is the live order record to save back, and groupMark picks a branch:
        /// "1", "2" or any other value. It returns false when there is no history record or when
        /// the credit cancel fails. Otherwise it returns the outcome of the last step that assigned
        /// result.
        /// </summary>
        public Boolean RoolBackCheckOut(String orderRela, TUOrder order, String groupMark)
        {
            Boolean result = false;
            String hotelCode = User.GetUser().HotelCode;
            // First throws when the current hotel code has no hotel record. The resulting code is
            // passed to both the history delete and the order save.
            String qlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;
            // With no history record for this order number, the rest of the method is skipped and
            // false is returned.
            List<TUHistoryOrder> historyOrderList = BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = order.OrderNo });
            #region 会员支付的处理
            String memberAccNo = "";
            if (historyOrderList.Count > 0)
            {
                try
                {
                    //支付宝 666离店的预授权支付与此方法无关
                    if (order.OrderType == "6")
                    {
                        // For order type "6", the third-party credit settlement is cancelled
                        // before any data changes, and a failure returns false. ThirdOrderNo must
                        // parse as a long, or FormatException is thrown.
                        string success = CreditCheckInSettleCancel(long.Parse(order.ThirdOrderNo), "撤销退房");
                        if (success != Constants.SUCCESS)//撤销失败则不操作
                        {
                            return result;
                        }
                    }
                    // The member account and room credit limit are read from the history record
                    // before it is deleted, because the record cannot be read afterwards.
                    memberAccNo = historyOrderList.First().MemberAccNo;
                    order.RoomCreditLimit = historyOrderList.First().RoomCreditLimit;
                    // The delete, the order save and the steps after them each run only when the
                    // previous step returned true.
                    result = BusinessFacade.UHistoryOrderBusiness.DeleteUHistoryOrder(new TUHistoryOrder() { Id = historyOrderList.First().Id }, qlyHotelCode, hotelCode);
                    if (result)
                    {
                        result = BusinessFacade.UOrderBusiness.SaveUOrder(order, qlyHotelCode, hotelCode);
                        if (result)
                        {
                            List<TUOrderRela> uOrderRelalist = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelaCode = orderRela });
                            // Relations with InState "6" are left out of every branch below.
                            uOrderRelalist = uOrderRelalist.Where(x => x.InState != "6").ToList();

                            // uno is the relation for this order alone. Its InvoicState decides
                            // below whether the member balance is reversed.
                            TUOrderRela uno = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { RelaCode = orderRela, OrderNo = order.OrderNo }).FirstOrDefault();

                            // When no relation is left after filtering, the branch work is
                            // skipped, but the police notice below still runs.
                            if (uOrderRelalist.Count > 0)
                            {
                                switch (groupMark)
                                {
                                    //主帐
                                    case "1":
                                        {
                                            //循环集合
                                            foreach (TUOrderRela turo in uOrderRelalist)
                                            {
                                                //跟住自已
                                                if (turo.OrderNo == order.OrderNo)
                                                {
                                                    // Only this order's relation has its InState set
                                                    // back to "3". The next update clears the invoice
                                                    // fields on every relation in the group, and result
                                                    // keeps only the outcome of the last update.
                                                    result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela() { Id = turo.Id, InState = "3" });
                                                }
                                                result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela { Id = turo.Id, InvoicState = "1", InvoicTime = null, InvoicShift = null, InvoicCreater = null });
                                            }

                                            // The room state result overwrites the relation update
                                            // outcome.
                                            result = AlterRoomState(order.RoomCode);

                                            //自动入账删除
                                            List<THAccounts> accountNosjc = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                            {
                                                BusinessDetaillike = "自动计费",
                                                No = order.OrderNo
                                            });

                                            // Nullable ToString gives an empty string when Red has
                                            // no value, so this filter keeps only entries that
                                            // carry no red mark.
                                            accountNosjc = accountNosjc.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();

                                            //更改自动入账状态
                                            if (accountNosjc.Count > 0)
                                            {
                                                // Only the first unmarked auto-charge entry is
                                                // flagged "1" and passed to SaveRichHAccounts. Its
                                                // return value is not checked.
                                                accountNosjc.First().Flag = "1";
                                                SaveRichHAccounts(accountNosjc.First(), "", "");
                                            }
                                            AddJobAfterRollBackCheckOut(order);
                                            //会员余额
                                            if (uno.InvoicState == "3")
                                            {
                                                this.ModifyMemberMoneyAfterRoolBack(order, memberAccNo);
                                            }

                                            //会员积分
                                            if (!String.IsNullOrWhiteSpace(memberAccNo))
                                            {
                                                this.ModifyMemberPointAfterRoolBack(memberAccNo, order);
                                            }

                                            // In branch "1" the medium is reversed whenever
                                            // MediCode is set. The default branch does this only
                                            // on its non-third-member paths.
                                            if (!string.IsNullOrWhiteSpace(order.MediCode))
                                            {
                                                ModifyMediAfterRoolBack(order.MediCode, order.OrderNo);
                                            }
                                        }
                                        break;
                                    //按总房间
                                    case "2":
                                        {
                                            foreach (TUOrderRela turo in uOrderRelalist)
                                            {
                                                // Branch "2" updates only this order's relation and
                                                // any relation whose OrderNo equals the relation
                                                // code. A single update both resets InState and
                                                // clears the invoice fields.
                                                if (turo.OrderNo == order.OrderNo || turo.OrderNo == orderRela)
                                                {
                                                    result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela() { Id = turo.Id, InState = "3", InvoicState = "1", InvoicTime = null, InvoicShift = null, InvoicCreater = null });
                                                }
                                            }

                                            //自动入账删除
                                            result = AlterRoomState(order.RoomCode);
                                            List<THAccounts> accountNosjc = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                            {
                                                BusinessDetaillike = "自动计费",
                                                No = order.OrderNo
                                            });

                                            accountNosjc = accountNosjc.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();
                                            //更改自动入账状态
                                            if (accountNosjc.Count > 0)
                                            {
                                                accountNosjc.First().Flag = "1";
                                                SaveRichHAccounts(accountNosjc.First(), "", "");
                                            }

                                            //团队分账走挂账
                                            //先删除之前分账的、挂到一起的团队、非团队账务
                                            List<THAccounts> accounnGFs = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                            {
                                                BusinessType = "YW-JS-GZ-GFR",
                                                No = order.OrderNo
                                            });
                                            // Among this order's GFR team postings, the first
                                            // unmarked one is flagged "1" and reversed through
                                            // SaveRichTeamHAccounts.
                                            accounnGFs = accounnGFs.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();
                                            //删除
                                            if (accounnGFs.Count > 0)
                                            {
                                                accounnGFs.First().Flag = "1";
                                                SaveRichTeamHAccounts(accounnGFs.First(), "", "");
                                            }
                                            //删除挂到该订单的账
                                            List<THAccounts> accounnGFCs = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                            {
                                                BusinessType = "YW-JS-GZ-GFC",
                                                No = orderRela,
                                                CustomAccNo = order.OrderNo
                                            });
                                            // GFC postings are filed under the relation code and
                                            // point at this order through CustomAccNo, so both
                                            // keys are needed to find the ones for this order.
                                            accounnGFCs = accounnGFCs.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();
                                            //删除
                                            if (accounnGFCs.Count > 0)
                                            {
                                                accounnGFCs.First().Flag = "1";
                                                SaveRichTeamHAccounts(accounnGFCs.First(), "", "");
                                            }

                                            AddJobAfterRollBackCheckOut(order);
                                            //会员余额
                                            if (uno.InvoicState == "3")
                                            {
                                                this.ModifyMemberMoneyAfterRoolBack(order, memberAccNo);
                                            }

                                            //会员积分
                                            if (!String.IsNullOrWhiteSpace(memberAccNo))
                                            {
                                                this.ModifyMemberPointAfterRoolBack(memberAccNo, order);
                                            }
                                        }
                                        break;
                                    default:
                                        {
                                            // For order type "6", the first unmarked credit-in
                                            // receipt on the order is reversed like an auto
                                            // charge.
                                            if (order.OrderType == "6")
                                            {
                                                //查询支付宝信用转账清单（没有关联订单表的情况）
                                                List<THAccounts> accountNosjc = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                                {
                                                    BusinessType = "YW-JS-SK-AliCreditIn",
                                                    No = order.OrderNo
                                                });
                                                accountNosjc = accountNosjc.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();

                                                //更改自动入账状态
                                                if (accountNosjc.Count > 0)
                                                {
                                                    accountNosjc.First().Flag = "1";
                                                    SaveRichHAccounts(accountNosjc.First(), "", "");
                                                }
                                            }
                                            // The default branch updates only the first remaining
                                            // relation of the group, whichever order it belongs
                                            // to.
                                            result = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(new TUOrderRela() { Id = uOrderRelalist.First().Id, InState = "3", InvoicState = "1", InvoicTime = null, InvoicShift = null, InvoicCreater = null });
                                            List<TUReserveRoom> uReserveRoomlist = BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { OrderNo = order.OrderNo });
                                            if (uReserveRoomlist.Count > 0)
                                            {
                                                // Only the first reserve room row for the order is
                                                // set to State "2".
                                                BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom() { Id = uReserveRoomlist.First().Id, State = "2" });
                                            }
                                            result = AlterRoomState(order.RoomCode);
                                            List<THAccounts> accountNo = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                                            {
                                                BusinessDetaillike = "自动计费",
                                                No = order.OrderNo
                                            });
                                            //首日房费自动入账的账单红冲
                                            accountNo = accountNo.Where(x => string.IsNullOrWhiteSpace(x.Red.ToString())).ToList();

                                            //更改自动入账状态
                                            if (accountNo.Count > 0)
                                            {
                                                accountNo.First().Flag = "1";
                                                SaveRichHAccounts(accountNo.First(), "", "");
                                            }
                                            AddJobAfterRollBackCheckOut(order);
                                            //会员余额
                                            if (uno.InvoicState == "3")//结账 才会修改余额
                                            {
                                                this.ModifyMemberMoneyAfterRoolBack(order, memberAccNo);
                                            }

                                            //会员积分
                                            if (!String.IsNullOrWhiteSpace(memberAccNo))
                                            {
                                                this.ModifyMemberPointAfterRoolBack(memberAccNo, order);
                                            }

                                            // With third-party membership on, the member hook runs
                                            // only when the order has a member account, the member
                                            // exists and a card is found. The medium is reversed
                                            // only when the order has no member account.
                                            if (IsSetThirdMember())
                                            {
                                                if (!String.IsNullOrWhiteSpace(order.MemberAccNo))
                                                {
                                                    List<TUMember> memberlist = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember()
                                                    {
                                                        AccNo = order.MemberAccNo
                                                    });

                                                    if (memberlist.Count > 0)
                                                    {
                                                        NewModel.ThirdMember.Member mem = GetMemCardByBigMember(memberlist[0].CardNo);

                                                        if (mem != null)
                                                        {
                                                            ThirdMemberAfterRoolBack(order.MemberAccNo, order.OrderNo);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrWhiteSpace(order.MediCode))
                                                    {
                                                        ModifyMediAfterRoolBack(order.MediCode, order.OrderNo);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrWhiteSpace(order.MediCode))
                                                {
                                                    ModifyMediAfterRoolBack(order.MediCode, order.OrderNo);
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        // The police notice runs after any branch, as long as the history record
                        // was deleted, even when later steps returned false.
                        OperationCancelPoliceSystem(order);
                    }
                }
                catch (Exception exex)
                {
                    // The original exception is replaced by a plain Exception holding only its
                    // message.
                    throw new Exception(exex.Message);
                }
            }
            #endregion 会员支付的处理
            return result;
        }
        /// <summary>
        /// 撤销退房时请求公安接口
        /// </summary>
        /// <param name="Order"></param>
        private void OperationCancelPoliceSystem(TUOrder Order)
        {
            // The police service is resolved from the container under the name "HotelService", not
            // taken from this instance.
            IPoliceService ps = SpringContextHolder<IPoliceService>.GetObject("HotelService");
            string hotelcode = Order.Hotelcode;
            // An empty configuration name means no interface is set up for the hotel, and nothing
            // is sent.
            string name = ps.GetHaveconfigName(hotelcode);
            if (!string.IsNullOrEmpty(name))
            {
                NewModel.ApiPolice.ApiPoliceType policetype = ps.Getconfig(name, hotelcode);
                if (policetype.IsOpen)
                {
                    // The call object is built on the calling thread. The worker thread captures
                    // it together with policetype and Order.
                    NewCommon.ApiPolice.InterfaceFile.PoliceCall pcal = new NewCommon.ApiPolice.InterfaceFile.PoliceCall(name, policetype.DllName, hotelcode);
                    Thread reThread = new Thread(() =>
                    {
                      try
                      {
                        // Guests are looked up inside the worker thread, so the lookup may run
                        // after RoolBackCheckOut has returned.
                        List<NewModel.ApiPolice.PoliceGuest> polist = BusinessFacade.HPoliceinterfaceBusiness.SearchPoliceGuest(new NewModel.ApiPolice.PoliceGuest() { OrderNo = Order.OrderNo });
                        if (polist.Count > 0)
                        {
                            foreach (NewModel.ApiPolice.PoliceGuest plchek in polist)
                            {
                                // Guests without an id are skipped, and each remaining guest is
                                // sent with the configured hotel id.
                                if (!string.IsNullOrEmpty(plchek.Guestid))
                                {
                                    pcal.sendCancleCheckOutInfo(new NewModel.ApiPolice.PoliceGuest()
                                    {
                                        Gasthauscode = policetype.HotelId.hotelId,
                                        Guestid = plchek.Guestid
                                    });
                                }
                            }
                        }
                      }
                      catch (Exception)
                      {
                          // A failed send does not affect the completed rollback.
                      }
                    });
                    reThread.Name = "调用公安接口线程";
                    // As a background thread it does not keep the process alive, so a send still
                    // running at shutdown is cut off.
                    reThread.IsBackground = true;
                    // Start returns at once. The rollback result never waits for, or depends on,
                    // the police sends.
                    reThread.Start();
                }
            }
        }
    }
}
