/*
 * Hotel-scoped service methods for bill number maintenance, bill relations, print history, bank
 * accounts, invoice records and departments, plus a breakfast voucher print model and two private
 * check-in standard helpers. Most methods set HotelCode from the logged-in user, pass the object
 * to the matching BusinessFacade business and return its result. Failures inside their try blocks
 * are rethrown as a new Exception holding only the message, so the original type and stack trace
 * do not reach the caller. GetBreakFastDateSource checks print permission before reading any guest
 * data. Bank account writes pair a bank account with a unit account record. SaveBillPrintInfo
 * reuses the public save methods, first for related bill rows and then for the print history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.ServiceModel.Web;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;

using log4net;
using System.Transactions;
using log4net.Config;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business;
using System.Collections;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models.Sweep;
using MELREVIO.Server.Service.Hotel.Inteface;
using MELREVIO.Server.Service.HelpClass;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.NewModel.Hotel.AriaFilterModel;
using Quartz;
using MELREVIO.Server.NewModel.Login;
using MELREVIO.Server.Service.Factory;
using BusinessDataAccessFacade;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        //NaviGationService CURD
        #region NaviGationService CURD

        public BreakFastPrintMode GetBreakFastDateSource(string id, string breakFastId, string hotelCode)
        {
            var result = new BreakFastPrintMode();
            // CanPrint starts at 2 and is then passed through the two print-setting calls; only
            // the value left after them is checked.
            result.CanPrint = 2;
            //1.权限控制
            this.SetConfigPrint(result, "ZCJ");
            this.SetBasePrint(result, hotelCode, Constants.PRINTZCJ, null);
            // When CanPrint ends at 0 the result is returned with no voucher, guest, remark,
            // creator or print time filled in.
            if (result.CanPrint == 0)//无权限
            {
                return result;
            }
            //2.赋值
            if (null != breakFastId)
            {
                // UserDate is filled only when a voucher id is given and a voucher with that
                // BreakfastNo exists; otherwise it keeps its default.
                var breakFastVoucher =
                    BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucher(new TUBreakfastVoucher { BreakfastNo = breakFastId }).
                        FirstOrDefault();
                if (null != breakFastVoucher)
                {
                    result.UserDate = breakFastVoucher.Valid_date;
                }
            }
            // The order is looked up by order number alone, not by hotelCode; with no match the
            // guest name, room and stay times stay unset.
            var order = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = id }).FirstOrDefault();
            if (null != order)
            {
                result.GuestName = order.Name;
                result.RoomNo = order.RoomNo;
                result.InTime = order.CheckInTime;
                result.OutTime = order.DueCheckOutTime;
            }
            // The remark is the SecondValue of the hotel's constant stored under the same print
            // code that was passed to SetBasePrint.
            var param = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { Code = Constants.PRINTZCJ, HotelCode = hotelCode }).FirstOrDefault();
            if (null != param)
            {
                result.Remark = param.SecondValue;
            }
            // Creater is the logged-in user's display name, and PrintTime is server local time
            // formatted by the current culture.
            result.Creater = User.GetUser().Name;
            result.PrintTime = DateTime.Now.ToString();
            return result;
        }



        /// <summary>
        /// Resolves the check-in standard from the order's market type through the matching
        /// profile. An unmatched market type returns the empty THStandard created below, while a
        /// matched branch returns null when no standard has the code it found.
        /// </summary>
        private THStandard GetNormalStandard(TUOrder order)
        {
            var result = new THStandard();
            switch (order.MarketType)
            {
                case "散客":
                    // The first branch uses the hotel's member type with SystemDefault "0"; that
                    // type must exist, because its CheckinStandard is read directly.
                    var mmType =
                        BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = order.Hotelcode }).
                            FirstOrDefault();
                    result =
                        BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard
                        {
                            StandardCode = mmType.CheckinStandard,
                            HotelCode = order.Hotelcode
                        }).FirstOrDefault();
                    break;
                case "中介":
                    // The agent, unit and member branches each need their profile to be found by
                    // code and hotel, since its standard field is read without a null check.
                    var medi = BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = order.MediCode, HotelCode = order.Hotelcode }).FirstOrDefault();
                    result = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { StandardCode = medi.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    break;
                case "单位":
                    var unintN = BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = order.UnitAccNo, HotelCode = order.Hotelcode }).FirstOrDefault();
                    result = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { StandardCode = unintN.Standard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    break;
                case "会员":
                    // Members take two lookups: the member record gives MemberType, and that
                    // member type gives CheckinStandard.
                    var meme = BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { AccNo = order.MemberAccNo, HotelCode = order.Hotelcode }).FirstOrDefault();
                    var memType =
                        BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = meme.MemberType, HotelCode = order.Hotelcode }).
                            FirstOrDefault();
                    result = BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { StandardCode = memType.CheckinStandard, HotelCode = order.Hotelcode }).FirstOrDefault();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Computes the checkout time from a standard's OutRoomModel. Any model not handled below,
        /// including "0", returns default(DateTime), which is DateTime.MinValue.
        /// </summary>
        private DateTime SetEndTime_Noraml(THStandard standard, DateTime startTime)
        {
            var endTime = new DateTime();
            switch (standard.OutRoomModel)
            {
                //0----点钟延时 1-----午夜钟点 2-------24小时
                case "1":
                    // Checkout falls on the next calendar day at the standard's OutTime, ignoring
                    // startTime's own clock time: a start at 22:30 or at 01:00 with OutTime 12:00
                    // both end at 12:00 the following day. OutTime must have a value here.
                    endTime = startTime.Date.AddDays(1).AddHours(standard.OutTime.Value.Hour).AddMinutes(standard.OutTime.Value.Minute);
                    break;
                // Models "2" and "3" both add exactly 24 hours to startTime and keep its clock
                // time, so a 15:10 start ends at 15:10 the next day.
                case "2":
                    endTime = startTime.AddHours(24);
                    break;
                case "3":
                    endTime = startTime.AddHours(24);
                    break;
            }
            return endTime;
        }
        #endregion

        #region HBillNoMaintenance
        /// <summary>
        /// 查询单号维护
        /// </summary>
        /// <param name="hBillNoMaintenance"></param>
        /// <returns></returns>
        public List<THBillNoMaintenance> SearchHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance)
        {
            try
            {
                // Any HotelCode sent by the caller is replaced with the logged-in user's hotel, so
                // the search covers only that hotel; the other bill, print, bank and invoice
                // methods below do the same.
                string hotelCode = User.GetUser().HotelCode;
                hBillNoMaintenance.HotelCode = hotelCode;
                return BusinessFacade.HBillNoMaintenanceBusiness.SearchHBillNoMaintenance(hBillNoMaintenance);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询单号维护用于倒序
        /// </summary>
        /// <param name="hBillNoMaintenance"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillNoMaintenance.HotelCode = hotelCode;
                // Rows come back as column-keyed Hashtables instead of typed records.
                return BusinessFacade.HBillNoMaintenanceBusiness.QueryHBillNoMaintenance(hBillNoMaintenance);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 保存单号维护
        /// </summary>
        /// <param name="hBillNoMaintenance"></param>
        /// <returns></returns>
        public bool SaveHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillNoMaintenance.HotelCode = hotelCode;
                return BusinessFacade.HBillNoMaintenanceBusiness.SaveHBillNoMaintenance(hBillNoMaintenance);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 更新单号维护
        /// </summary>
        /// <param name="hBillNoMaintenance"></param>
        /// <returns></returns>
        public bool UpdateHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillNoMaintenance.HotelCode = hotelCode;
                return BusinessFacade.HBillNoMaintenanceBusiness.UpdateHBillNoMaintenance(hBillNoMaintenance);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 删除单号维护
        /// </summary>
        /// <param name="hBillNoMaintenance"></param>
        /// <returns></returns>
        public string DeleteHBillNoMaintenance(THBillNoMaintenance hBillNoMaintenance)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillNoMaintenance.HotelCode = hotelCode;
                bool success = BusinessFacade.HBillNoMaintenanceBusiness.DeleteHBillNoMaintenance(hBillNoMaintenance);
                // The business layer's bool is mapped to the shared SUCCESS or ERROR0 string
                // constants instead of being returned directly.
                if (success)
                {
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                else
                {
                    return MELREVIO.Server.Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #region HBillRelated
        /// <summary>
        /// 查询单据关联表
        /// </summary>
        /// <param name="hBillRelated"></param>
        /// <returns></returns>
        public List<THBillRelated> SearchHBillRelated(THBillRelated hBillRelated)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillRelated.HotelCode = hotelCode;
                return BusinessFacade.HBillRelatedBusiness.SearchHBillRelated(hBillRelated);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询单据关联表用于倒序
        /// </summary>
        /// <param name="hBillRelated"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHBillRelated(THBillRelated hBillRelated)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillRelated.HotelCode = hotelCode;
                return BusinessFacade.HBillRelatedBusiness.QueryHBillRelated(hBillRelated);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 保存单据关联表
        /// </summary>
        /// <param name="hBillRelated"></param>
        /// <returns></returns>
        public bool SaveHBillRelated(THBillRelated hBillRelated)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillRelated.HotelCode = hotelCode;
                return BusinessFacade.HBillRelatedBusiness.SaveHBillRelated(hBillRelated);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 更新单据关联表
        /// </summary>
        /// <param name="hBillRelated"></param>
        /// <returns></returns>
        public bool UpdateHBillRelated(THBillRelated hBillRelated)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillRelated.HotelCode = hotelCode;
                return BusinessFacade.HBillRelatedBusiness.UpdateHBillRelated(hBillRelated);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 删除单据关联表
        /// </summary>
        /// <param name="hBillRelated"></param>
        /// <returns></returns>
        public string DeleteHBillRelated(THBillRelated hBillRelated)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBillRelated.HotelCode = hotelCode;
                bool success = BusinessFacade.HBillRelatedBusiness.DeleteHBillRelated(hBillRelated);
                // Same mapping to SUCCESS or ERROR0 as DeleteHBillNoMaintenance.
                if (success)
                {
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                else
                {
                    return MELREVIO.Server.Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #region HPrintHistory
        /// <summary>
        /// 查询打印历史
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <returns></returns>
        public List<THPrintHistory> SearchHPrintHistory(THPrintHistory hPrintHistory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                return BusinessFacade.HPrintHistoryBusiness.SearchHPrintHistory(hPrintHistory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询打印历史用于倒序
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHPrintHistory(THPrintHistory hPrintHistory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                return BusinessFacade.HPrintHistoryBusiness.QueryHPrintHistory(hPrintHistory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 保存打印历史
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <returns></returns>
        public bool SaveHPrintHistory(THPrintHistory hPrintHistory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                // PrintTime is always overwritten with server local time, whatever the caller
                // sent.
                hPrintHistory.PrintTime = DateTime.Now;
                return BusinessFacade.HPrintHistoryBusiness.SaveHPrintHistory(hPrintHistory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 更新打印历史
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <returns></returns>
        public bool UpdateHPrintHistory(THPrintHistory hPrintHistory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                return BusinessFacade.HPrintHistoryBusiness.UpdateHPrintHistory(hPrintHistory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 删除打印历史
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <returns></returns>
        public string DeleteHPrintHistory(THPrintHistory hPrintHistory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                bool success = BusinessFacade.HPrintHistoryBusiness.DeleteHPrintHistory(hPrintHistory);
                if (success)
                {
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                else
                {
                    return MELREVIO.Server.Common.Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 保存打印信息
        /// </summary>
        /// <param name="hPrintHistory"></param>
        /// <param name="hBillRelatedList"></param>
        /// <returns></returns>
        public bool SaveBillPrintInfo(THPrintHistory hPrintHistory, List<THBillRelated> hBillRelatedList)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hPrintHistory.HotelCode = hotelCode;
                // Each related bill row is saved through SaveHBillRelated, which stamps the hotel
                // code again; the bool each save returns is ignored.
                foreach (THBillRelated tHBillRelated in hBillRelatedList) 
                {
                    tHBillRelated.HotelCode = hotelCode;
                    SaveHBillRelated(tHBillRelated);
                }
                // The print history is saved only after every related row; an exception from any
                // save stops the sequence and is rethrown from here.
                SaveHPrintHistory(hPrintHistory);
                // True is returned whenever no exception is thrown, even if some save reported
                // false.
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region 银行账户
        /// <summary>
        /// 查询银行账户ByPage
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHBankAccount(THBankAccount hBankAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                return BusinessFacade.BankAccountBusiness.QueryHBankAccount(hBankAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询银行账户
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <returns></returns>
        public List<THBankAccount> SearchHBankAccount(THBankAccount hBankAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                return BusinessFacade.BankAccountBusiness.SearchHBankAccount(hBankAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存银行账户
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <param name="wUnitAccount"></param>
        /// <returns></returns>
        public bool SaveHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                // The unit account is saved first and its result discarded, so the return value
                // reflects only the bank account save.
                BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wUnitAccount);
                return BusinessFacade.BankAccountBusiness.SaveHBankAccount(hBankAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新银行账户
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <param name="wUnitAccount"></param>
        /// <returns></returns>
        public bool UpdateHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                // As in SaveHBankAccount, the unit account update's result is not part of the
                // return value.
                BusinessFacade.WUnitAccountBusiness.UpdateWUnitAccount(wUnitAccount);
                return BusinessFacade.BankAccountBusiness.UpdateHBankAccount(hBankAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除银行账户
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <returns></returns>
        public bool DeleteHBankAccount(THBankAccount hBankAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                // The paired unit account is identified by a Code copied from Bankcode and is
                // deleted before the bank account.
                TWUnitAccount wUnitAccount = new TWUnitAccount();
                wUnitAccount.Code = hBankAccount.Bankcode;
                BusinessFacade.WUnitAccountBusiness.DeleteWUnitAccount(wUnitAccount);
                return BusinessFacade.BankAccountBusiness.DeleteHBankAccount(hBankAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新添加银行账户
        /// </summary>
        /// <param name="hBankAccount"></param>
        /// <param name="wUnitAccount"></param>
        /// <returns></returns>
        public string UpdateorAddHBankAccount(THBankAccount hBankAccount, TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hBankAccount.HotelCode = hotelCode;
                // Both records get the current user's id as creator; the unit account also gets
                // the hotel code, which the separate save and update methods leave as sent.
                hBankAccount.Creater = User.GetUser().UserId;
                wUnitAccount.Creater = User.GetUser().UserId;
                wUnitAccount.HotelCode = hotelCode;   
                bool success = false;
                // An Id that matches no stored account is handled like a missing Id, so the
                // account is saved as new along with its unit account.
                if (hBankAccount.Id != null)
                {
                    THBankAccount hb = new THBankAccount();
                    hb.Id = hBankAccount.Id;
                    // Existence is checked by searching on Id alone.
                    List<THBankAccount> tHBankAccountList = BusinessFacade.BankAccountBusiness.SearchHBankAccount(hb);
                    if (tHBankAccountList != null && tHBankAccountList.Count > 0)     // update
                    {
                        // An existing account is updated on its own; wUnitAccount is not written
                        // in this branch.
                        success = BusinessFacade.BankAccountBusiness.UpdateHBankAccount(hBankAccount);
                    }
                    else                                                             // save
                    {
                        // The && short-circuits, so the unit account is saved only when the bank
                        // account save returns true.
                        success = BusinessFacade.BankAccountBusiness.SaveHBankAccount(hBankAccount) && BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wUnitAccount);
                    }
                }
                else  //save
                {
                    success = BusinessFacade.BankAccountBusiness.SaveHBankAccount(hBankAccount) && BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wUnitAccount);
                }

                // Success is reported as the strings "1" and "0" instead of the SUCCESS and ERROR0
                // constants used by the delete methods.
                if (success)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 增值税发票记录表
        public bool SaveHInvoiceRecords(THInvoiceRecords hInvoiceRecords)
        {
            try
            {
                // InvoiceDateTime is set to server local time, overriding any value from the
                // caller.
                hInvoiceRecords.InvoiceDateTime = DateTime.Now;
                string hotelCode = User.GetUser().HotelCode;
                hInvoiceRecords.HotelCode = hotelCode;
                return BusinessFacade.HInvoiceRecordsBusiness.SaveHInvoiceRecords(hInvoiceRecords);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按照条件检索开票记录
        /// </summary>
        /// <param name="thInvoiceRecords"></param>
        /// <returns></returns>
        public Page<THInvoiceRecords> SearchHInvoiceRecords(THInvoiceRecords thInvoiceRecords, PageUtil pageUtil)
        {
            try
            {
                var page = new Page<THInvoiceRecords>();
                string hotelCode = User.GetUser().HotelCode;
                thInvoiceRecords.HotelCode = hotelCode;
                // The page comes from the paged query, and the total is the Count of a second
                // unpaged query with the same filter; with a null pageUtil no total is computed
                // and page.pageUtil stays null.
                page.List = BusinessFacade.HInvoiceRecordsBusiness.SearchHInvoiceRecords(thInvoiceRecords, pageUtil);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessFacade.HInvoiceRecordsBusiness.SearchHInvoiceRecords(thInvoiceRecords).Count);
                }
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteHInvoiceRecords(THInvoiceRecords hInvoiceRecords)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hInvoiceRecords.HotelCode = hotelCode;
                return BusinessFacade.HInvoiceRecordsBusiness.DeleteHInvoiceRecords(hInvoiceRecords);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Totals InvoiceAmount and InvoiceTax over the hotel's matching invoice records, counting
        /// null amounts as 0; with no records both sums are 0. Example: amounts 100, null and 50
        /// give SumInvoiceAmount 150.
        /// </summary>
        public Hashtable GetHInvoiecAggregated(THInvoiceRecords thInvoiceRecords)
        {
            Hashtable sum = new Hashtable();
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                thInvoiceRecords.HotelCode = hotelCode;
                var list = BusinessFacade.HInvoiceRecordsBusiness.SearchHInvoiceRecords(thInvoiceRecords);
                decimal SumInvoiceAmount = list.Sum(cc => cc.InvoiceAmount ?? 0);
                decimal SumInvoiceTax = list.Sum(cc => cc.InvoiceTax ?? 0);
                sum.Add("SumInvoiceAmount", SumInvoiceAmount);
                sum.Add("SumInvoiceTax", SumInvoiceTax);
                return sum;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #region HDept

        public List<THDept> SearchHDept(THDept hDept)
        {
            try
            {
                // Only non-group departments, with IsGroupDept null or 0, are limited to the
                // user's hotel; for group departments the caller's HotelCode is passed through as
                // sent.
                if (hDept.IsGroupDept == null || hDept.IsGroupDept == 0)
                {
                    string hotelCode = User.GetUser().HotelCode;

                    hDept.HotelCode = hotelCode;
                }

                return BusinessFacade.HDeptBusiness.SearchHDept(hDept);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// HDept分页
        /// </summary>
        /// <param name="hDept"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHDept(THDept hDept)
        {
            try
            {
                string hotelCode = "";
                // Unlike SearchHDept, the group case here overwrites HotelCode with an empty
                // string instead of keeping the caller's value.
                if (hDept.IsGroupDept == null || hDept.IsGroupDept == 0)
                {
                    hotelCode = User.GetUser().HotelCode;
                }
                hDept.HotelCode = hotelCode;
                return BusinessFacade.HDeptBusiness.QueryHDept(hDept);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        public bool SaveHDept(THDept hDept)
        {
            try
            {
                // Save and update always stamp the user's hotel, even for group departments,
                // unlike the two queries above.
                string hotelCode = User.GetUser().HotelCode;
                hDept.HotelCode = hotelCode;
                return BusinessFacade.HDeptBusiness.SaveHDept(hDept);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateHDept(THDept hDept)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hDept.HotelCode = hotelCode;
                return BusinessFacade.HDeptBusiness.UpdateHDept(hDept);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #endregion 
    }
}
