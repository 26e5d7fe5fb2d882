/*
 * Posts a batch of unit and intermediary account entries and then settles the matching account
 * book, all inside one TransactionScope. Entries flagged IsRef 1 are posted one by one: red
 * entries are negated and handed to SaveUnitRichHAccounts, and the others may first draw down a
 * prepayment balance or a member balance, then get saved as settled. After a successful batch,
 * every entry of the account book is totalled by CashCode. Depending on flag, the book's check
 * money is updated, or open entries are also settled and the book is closed. Any exception is
 * logged and rethrown as a plain Exception, and the writes made so far are rolled back.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Activation;
using System.Transactions;
using MELREVIO.Server.Core.Core.DataParse;
using MELREVIO.Server.Core.DBO.Logic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Handler;
using MELREVIO.Server.Service.Hotel.Interface;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Core.DAAB;
using MELREVIO.Server.Core.Search;
using MELREVIO.Server.DataAccess.Facade;
using MELREVIO.Server.DataAccess.MMA.IBLL;
using MELREVIO.Server.DataAccess.MMA.Logic;
using MELREVIO.Server.DataAccess.Sys.Logic;
using MELREVIO.Server.Service.Remoting.Sys;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.MMA;
using MELREVIO.Server.Models.Guest;
using log4net;
using System.Data;
using MELREVIO.Server.Service.Common;
using System.Collections;
using MELREVIO.Server.Service.Push.Interface;
using MELREVIO.Server.Service.Push.Impl;
using System.ServiceModel;
using MELREVIO.Server.NewCommon.Exceptions;


#endregion

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店相关接口相应类
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService,
                                           IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService,
                                           IBankAccountService, IDeptService, IEmplService, IUserService,
                                           IUserHotelService, IPermissionService, IRoleService,
                                           IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService,
                                           ISysConstantService, IThStandardService, IHSettlementService,IHShiftService,
                                           IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, 
                                           IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService,
                                           IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService,
                                           IHChangeOrderService, ISysConfigService, IHPhoneService, IHCheckinAnalysisByGuestService,
                                           IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService,IHEventPointExchRoomLogService
    {
        /// <summary>
        /// flag 0 only recomputes the account book's CheckMoney and settle stamp. flag 1 also marks
        /// every unsettled entry of the book as settled and sets the book State to "1". With no
        /// IsRef 1 entries in hAccounts, only flag 1 does any work.
        /// </summary>
        public string SaveUnitAccountSet(IList<THUnitAccount> hAccounts, int flag)
        {
            // result holds the outcome of the last entry processed and decides whether the book
            // step runs. resultb is what the caller gets back, and only the account book update
            // sets it.
            string result = "";
            string resultb = "";
            // The first IsRef 1 entry supplies the account book code, hotel and customer for the
            // later book lookups. If no entry has IsRef 1, the first entry passed is used instead.
            THUnitAccount therefadva = hAccounts.ToList().FirstOrDefault(ssss => ssss.IsRef.Equals(1)) ?? hAccounts.ToList().FirstOrDefault();
            // The scope is created outside the try so that the finally block can always dispose
            // it. Disposing without reaching Complete rolls back every enlisted write from this
            // call.
            TransactionScope scope = new TransactionScope();
            try
            {
                // Read once and reused, so the entries saved and the account book all carry the
                // same timestamp.
                DateTime serverTime = DateTime.Now;
                // The current user's hotel fills blank HotelCode values and scopes the prepayment
                // lookups. The book lookups use therefadva.HotelCode instead.
                string hotelCode = User.GetUser().HotelCode;
                List<String> rd = new List<string>();
                // Only entries with IsRef 1 are posted. Entries with any other IsRef value in
                // hAccounts are ignored, apart from possibly serving as therefadva.
                List<THUnitAccount> refAccounts = hAccounts.ToList().Where(asdas => asdas.IsRef.Equals(1)).ToList();
                if (refAccounts.ToList().Any())
                {
                    foreach (THUnitAccount i in refAccounts.ToList())
                    {
                        if (String.IsNullOrWhiteSpace(i.HotelCode))
                        {
                            i.HotelCode = hotelCode;
                        }
                        // The negation changes the caller's object in place, so Money 120 is sent
                        // as -120. Red entries skip the prepayment, member and settle-stamp steps
                        // below. Their outcome comes only from SaveUnitRichHAccounts.
                        if ((i.Red == 1) && (i.Red != null))
                        {
                            i.Money = -i.Money;
                            result = SaveUnitRichHAccounts(i, "", "");
                        }
                        else
                        {
                            //发生时使用
                            if ("YW-DWJS-YSK".Equals(i.BusinessType))
                            {
                                #region 预收款结算
                                // CustomType 1 looks the account up as an intermediary by
                                // MediCode, and CustomType 0 looks it up as a protocol unit by
                                // ArchivesNo. If no record is found, nothing is deducted, but the
                                // entry is still saved below.
                                if ((i.CustomType == 1) && (i.CustomType != null))
                                {
                                    TUMedi medi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = i.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                                    if (medi != null)
                                    {
                                        Hashtable ht = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi { MediCode = i.CustomAcc, CustomType = 1, HotelCode = hotelCode }).FirstOrDefault();
                                        // The available prepayment is the sum of the five
                                        // prepayment columns minus what has already been settled
                                        // against them. Example: 500 + 300 + 0 + 100 + 100 - 200
                                        // gives 800.
                                        decimal ye = Convert.ToDecimal(ht["yskxj"]) + Convert.ToDecimal(ht["yskyhk"]) + Convert.ToDecimal(ht["yskzp"]) + Convert.ToDecimal(ht["yskali"]) + Convert.ToDecimal(ht["yskwxin"]) - Convert.ToDecimal(ht["jsysk"]);
                                        // With 800 available, Money 900 throws and rolls back the
                                        // whole batch. Money 800 passes because only a strictly
                                        // smaller balance fails.
                                        if ((float)ye < (float)i.Money)
                                        {
                                            throw new Exception(medi.MediName + "预收款额度不足！");
                                        }
                                        // The balance is reduced in memory and then written back.
                                        // Continuing the example, a Balance of 1000 becomes 200.
                                        medi.Balance = medi.Balance - i.Money;
                                        BusinessDataAccessFacade.BusinessFacade.UMediBusiness.UpdateUMedi(medi);
                                    }
                                }
                                else if ((i.CustomType == 0) && (i.CustomType != null))
                                {
                                    //单位
                                    TUProtocolUnit unit = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = i.CustomAcc, HotelCode = hotelCode }).FirstOrDefault();
                                    if (unit != null)
                                    {
                                        // The unit's available prepayment comes from the same
                                        // UMedi query, with CustomType 0 selecting the unit
                                        // figures.
                                        Hashtable ht = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi { MediCode = i.CustomAcc, CustomType = 0, HotelCode = hotelCode }).FirstOrDefault();
                                        decimal ye = Convert.ToDecimal(ht["yskxj"]) + Convert.ToDecimal(ht["yskyhk"]) + Convert.ToDecimal(ht["yskzp"]) + Convert.ToDecimal(ht["yskali"]) + Convert.ToDecimal(ht["yskwxin"]) - Convert.ToDecimal(ht["jsysk"]);
                                        if ((float)ye < (float)i.Money)
                                        {
                                            throw new Exception(unit.Name + "预收款额度不足！");
                                        }
                                        unit.Balance = unit.Balance - i.Money;
                                        BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(unit);
                                    }
                                }

                                #endregion
                            }

                            #region 会员消费
                            // Member consumption has no balance check. Money 100 raises
                            // TotalConsume by 100 and lowers Overage and ConsumeMoney by 100.
                            // First() throws when no member has that AccNo, which ends the batch.
                            if (Constants.YYXM12.Equals(i.BusinessType))
                            {
                                TUMember member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = i.CustomAcc }).First();
                                member.TotalConsume = member.TotalConsume + i.Money;
                                member.Overage = member.Overage - i.Money;
                                member.ConsumeMoney = member.ConsumeMoney - i.Money;//会员消费累计金额
                                BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(member);
                            }
                            #endregion

                            // Non-red entries are saved already settled, stamped with the shared
                            // server time.
                            i.Time = serverTime;
                            i.IsSettle = 1;
                            i.SettleTime = serverTime;

                            // A failed save ends the batch at once, and rd is collected but
                            // never read.
                            long countFlag = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(i);
                            bool success = Utils.longtobool(countFlag);
                            rd.Add(countFlag.ToString());
                            if (success)
                            {
                                result = Constants.SUCCESS;
                            }
                            else
                            {
                                result = "失败！";
                                throw new Exception(result);
                            }
                        }

                    }
                    // Failed non-red saves have already thrown, so this test mostly reflects the
                    // last entry. If that entry was red, the return value of SaveUnitRichHAccounts
                    // decides between the book step and the throw below.
                    if (result == Constants.SUCCESS)
                    {
                        // The sums are nullable, so one entry with a null Money makes its sum, and
                        // therefore CheckMoney, null.
                        decimal? sumjs = 0;
                        decimal? sumtk = 0;
                        // The search runs after this batch was saved in the same transaction. It
                        // is keyed by therefadva's book code, hotel and customer account.
                        List<THUnitAccount> haccountall = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount()
                        {
                            AccountBookCode = therefadva.AccountBookCode,
                            HotelCode = therefadva.HotelCode,
                            CustomAcc = therefadva.CustomAcc
                        });
                        IList<THAccountBook> list = SearchHAccountBook(new THAccountBook()
                        {
                            AccountBookCode = therefadva.AccountBookCode,
                            HotelCode = therefadva.HotelCode,
                            ArchivesNo = therefadva.CustomAcc
                        }, null).List;
                        bool countFlag = false;

                        // CashCode 0 entries add to sumjs and CashCode 1 entries add to sumtk.
                        // Entries with any other CashCode count toward neither.
                        haccountall.Where(ssss => ssss.CashCode == 0).ToList().ForEach(p =>
                        {
                            sumjs = sumjs + p.Money;
                        });
                        haccountall.Where(ssss => ssss.CashCode == 1).ToList().ForEach(p =>
                        {
                            sumtk = sumtk + p.Money;
                        });
                        // The open entries are collected before flag is checked, but only the flag
                        // 1 branch uses them.
                        List<THUnitAccount> payment = haccountall.Where(ssss => ssss.IsSettle == 0).ToList();
                        // For a flag other than 0 or 1, no book update is made. countFlag stays
                        // false, so resultb becomes "失败", yet the scope still completes and the
                        // saved entries are committed.
                        if (flag == 0)
                        {
                            THAccountBook accountclose = new THAccountBook();
                            // Only the first matching book is updated. If none matches, reading Id
                            // throws and the batch is rolled back.
                            accountclose.Id = list.FirstOrDefault().Id;
                            accountclose.AccountBookCode = therefadva.AccountBookCode;
                            // Example: CashCode 0 entries of 300 and 200 give sumjs 500, and a
                            // CashCode 1 entry of 50 gives sumtk 50, so CheckMoney is 450.
                            accountclose.CheckMoney = sumjs - sumtk;
                            accountclose.SettleTime = serverTime;
                            // The settling user is stored as the string form of the current user's
                            // id.
                            accountclose.SettleMen = User.GetUser().UserId.ToString();
                            countFlag = UpdateHAccountBook(accountclose);
                        }
                        else if (flag == 1)
                        {
                            // Each open entry is settled with the same server time.
                            foreach (var i in payment)
                            {
                                i.IsSettle = 1;
                                i.SettleTime = serverTime;
                                bool success = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(i);
                                if (!success)
                                {
                                    // One failed update throws mid-loop. Entries already updated
                                    // and earlier balance changes are rolled back, because the
                                    // transaction is then never completed.
                                    throw new Exception("结算失败！");
                                }
                            }
                            THAccountBook accountclose = new THAccountBook();
                            accountclose.Id = list.FirstOrDefault().Id;
                            accountclose.AccountBookCode = therefadva.AccountBookCode;
                            accountclose.State = "1";
                            accountclose.CheckMoney = sumjs - sumtk;
                            accountclose.SettleTime = serverTime;
                            accountclose.SettleMen = User.GetUser().UserId.ToString();
                            countFlag = UpdateHAccountBook(accountclose);
                        }
                        // A false result from UpdateHAccountBook does not throw. The call returns
                        // "失败", but the entry changes are still committed at Complete.
                        if (countFlag)
                        {
                            resultb = Constants.SUCCESS;
                        }
                        else
                        {
                            resultb = "失败";
                        }
                    }
                    else
                    {
                        // Reached when the last red entry's save returned something other than
                        // SUCCESS. Its text becomes the exception message and the batch is rolled
                        // back.
                        throw new Exception(result);
                    }
                }
                else if (flag == 1)
                {
                    // Settle-only path: nothing is posted, and therefadva is simply the first
                    // entry passed. An empty hAccounts leaves therefadva null and throws here,
                    // which is logged and rethrown.
                    decimal? sumjs = 0;
                    decimal? sumtk = 0;
                    List<THUnitAccount> haccountall = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount()
                    {
                        AccountBookCode = therefadva.AccountBookCode,
                        HotelCode = therefadva.HotelCode,
                        CustomAcc = therefadva.CustomAcc
                    });
                    IList<THAccountBook> list = SearchHAccountBook(new THAccountBook()
                    {
                        AccountBookCode = therefadva.AccountBookCode,
                        HotelCode = therefadva.HotelCode,
                        ArchivesNo = therefadva.CustomAcc
                    }, null).List;

                    haccountall.Where(ssss => ssss.CashCode == 0).ToList().ForEach(p =>
                    {
                        sumjs = sumjs + p.Money;
                    });
                    haccountall.Where(ssss => ssss.CashCode == 1).ToList().ForEach(p =>
                    {
                        sumtk = sumtk + p.Money;
                    });
                    // Same totals, open-entry settling and book closing as the flag 1 branch
                    // above, except that the book is closed without any new entries being saved
                    // first.
                    List<THUnitAccount> payment = haccountall.Where(ssss => ssss.IsSettle == 0).ToList();
                    foreach (THUnitAccount i in payment)
                    {
                        i.IsSettle = 1;
                        i.SettleTime = serverTime;
                        bool success = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(i);
                        if (!success)
                        {
                            throw new Exception("结算失败！");
                        }
                    }
                    THAccountBook accountclose = new THAccountBook();
                    // As above, a missing book makes this line throw, and the settled entries are
                    // rolled back with it.
                    accountclose.Id = list.FirstOrDefault().Id;
                    accountclose.AccountBookCode = therefadva.AccountBookCode;
                    accountclose.State = "1";
                    accountclose.CheckMoney = sumjs - sumtk;
                    accountclose.SettleTime = serverTime;
                    accountclose.SettleMen = User.GetUser().UserId.ToString();
                    bool countFlag = UpdateHAccountBook(accountclose);
                    // As above, a failed book update is reported as "失败" without rolling back the
                    // settled entries.
                    if (countFlag)
                    {
                        resultb = Constants.SUCCESS;
                    }
                    else
                    {
                        resultb = "失败";
                    }
                }
                else
                {
                    // Without IsRef 1 entries, only flag 1 has work to do. Any other flag is
                    // refused here before anything is written.
                    throw new Exception("未新增账务！");
                }
                // Only reached when nothing threw. Everything written above is committed together
                // here.
                scope.Complete();
            }
            catch (Exception ex)
            {
                // The full exception is logged here. The caller receives a new Exception carrying
                // only the message, without the original type or stack.
                log.Error("单位中介账务失败：", ex);
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on both paths. If Complete was not reached, disposal discards the
                // transaction.
                scope.Dispose();
            }
            // Returns SUCCESS when the account book update succeeded, and "失败" otherwise.
            return resultb;
        }
    }
}
