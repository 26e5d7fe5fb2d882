/*
 * Handles team, rake-back, breakfast-voucher, project-relation and accompanying-guest operations
 * for the partial UserService. Nearly every method first writes the current user's HotelCode (from
 * Common.User.GetUser()) onto the incoming model, then passes it to the matching business object
 * on BusinessDataAccessFacade.BusinessFacade. Several methods turn the business layer's boolean
 * into Constants.SUCCESS or Constants.ERROR0, and return ERROR2 when a matching record blocks a
 * save or delete. Team membership is kept on order relation and account records, not on the team
 * row. Deleting an accompanying guest also starts a background notification to an external order
 * system when that system is enabled for the hotel.
 */
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using log4net;
using MsgPush.Contract;
using MsgPush.Contract.Enum;
using MsgPush.Contract.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService : BaseService, IBreakFastService, ICheckInService, IUnitMediService, IUReserveService, IUReserveRoomService, IUOrderService,
        IUOrderRelaService, IUUserService, IURoomPriceService, IUMemberTypeService, IUPayMethodService, IUCheckInLogService, IUMemberService, IUGuestService, IUTeamService,
        IUMaleModelService, IUProjectRelaService, IUMalePayService, IUTogtherService, IUMedRakeBackService, IUHistoryOrderService, IUProtocolPriceService, ISetLinkService, IUBreakfastVoucherService,
        IUGuestsGoodsManagementService, IUClockService, IUParkingManagementService, IUNoteBookService
    {
        #region 工作条

        /// <summary>
        /// The caller's HotelCode is always replaced by the current user's before the update is
        /// passed on. The business layer's boolean is returned unchanged, so a false result reaches
        /// the caller without any error string.
        /// </summary>
        public bool  UpdateUMedRakeBack( TUMedRakeBack uMedRakeBack)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.UpdateUMedRakeBack(uMedRakeBack);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception with only the original message, so
                // callers see the base Exception type whatever the business layer threw.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts without checking whether a record with the same Id already exists;
        /// UpdateorAddUMedRakeBack is the variant that decides between insert and update.
        /// </summary>
        public bool SaveUMedRakeBack(TUMedRakeBack uMedRakeBack)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SaveUMedRakeBack(uMedRakeBack);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Upsert keyed on Id within the current hotel. With Id = 5 and a stored match, it updates.
        /// With Id = 5 and no match, it inserts with Id 5 as given. With Id null, it always
        /// inserts. Either way LastModTime is set to now first, and the boolean is mapped to
        /// SUCCESS or ERROR0.
        /// </summary>
        public string UpdateorAddUMedRakeBack(TUMedRakeBack uMedRakeBack)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMedRakeBack.HotelCode = hotelCode;
                uMedRakeBack.LastModTime = DateTime.Now;
                bool result = false;
                // The existence probe carries only Id and HotelCode, so the caller's other fields
                // cannot narrow the search and hide an existing row.
                TUMedRakeBack model = new TUMedRakeBack()
                {
                    Id = uMedRakeBack.Id,
                    HotelCode = hotelCode
                };
                if (uMedRakeBack.Id.HasValue)
                {
                    var medRakeBacks = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SearchUMedRakeBack(model);
                    // A null result and an empty list are both treated as "not found" and lead to
                    // an insert.
                    if (medRakeBacks != null && medRakeBacks.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.UpdateUMedRakeBack(uMedRakeBack);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SaveUMedRakeBack(uMedRakeBack);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.UMedRakeBackBusiness.SaveUMedRakeBack(uMedRakeBack);
                }
                if (result)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Moves each listed order into the team by setting its order relation's RelaCode to
        /// team.RelaCode and its GroupMark to "2". An empty list returns SUCCESS. An order number
        /// with no relation record is skipped and still counts as success. The loop stops at the
        /// first failed update, and relations already updated stay changed.
        /// </summary>
        public string JoinTeam(TUTeam team, List<string> orderNoList)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                bool flag = true;
                foreach (string orderNo in orderNoList)
                {
                    // Only the first relation returned for the order number is moved; any further
                    // matches are left as they were.
                    TUOrderRela orderRelaModel = SearchUOrderRela(new TUOrderRela()
                    {
                        OrderNo = orderNo
                    }).FirstOrDefault();
                    if (orderRelaModel != null)
                    {                          
                        orderRelaModel.RelaCode = team.RelaCode;
                        orderRelaModel.GroupMark = "2";

                        // UpdateUOrderRela reports success as a string, so the result is compared
                        // with Constants.SUCCESS rather than tested as a boolean.
                        string result = UpdateUOrderRela(orderRelaModel);
                        if (!result.Equals(Constants.SUCCESS))
                        {
                            flag = false;
                            break;
                        }
                    }
                }
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Takes each listed order out of the team. Its relation gets a newly generated serial
        /// number as RelaCode and a null GroupMark. Then the CustomAccNo link is blanked on that
        /// order's accounts that still point at team.RelaCode. The caller must therefore set
        /// team.RelaCode, or no accounts will match.
        /// </summary>
        public string OutTeam(TUTeam team, List<string> orderNoList)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                bool flag = true;
                foreach (string orderNo in orderNoList)
                {
                    TUOrderRela orderRelaModel = SearchUOrderRela(new TUOrderRela()
                    {
                        OrderNo = orderNo
                    }).FirstOrDefault();
                    if (orderRelaModel != null)
                    {
                        // The replacement RelaCode comes from the serial-number generator, so each
                        // departing order gets its own new code instead of sharing one.
                        orderRelaModel.RelaCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.DDGX);
                        orderRelaModel.GroupMark = null;
                        // The relation is updated before any account is touched. If it fails, the
                        // loop stops and the remaining orders keep their team relation.
                        string result = UpdateUOrderRela(orderRelaModel);
                        if (!result.Equals(Constants.SUCCESS))
                        {
                            flag = false;
                            break;
                        }
                        #region 改账务
                        // Filtering on both the order number and the team's RelaCode limits the
                        // clearing to accounts linked to this team; accounts linked elsewhere are
                        // left alone.
                        List<THAccounts> accountses=BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.
                            SearchHAccounts(new THAccounts(){ No = orderNo,CustomAccNo = team.RelaCode});
                        if (accountses.Count > 0)
                        {
                            foreach (var accounts in accountses)
                            {
                                var flag1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts()
                                {
                                    Id = accounts.Id,
                                    CustomAccNo = ""
                                });
                                // This break leaves only the account loop. The outer loop goes on
                                // with the next order, but flag stays false. For example, with
                                // orders A and B, if an account update for A fails, B is still
                                // processed and the method returns ERROR0.
                                if (!flag1)
                                {
                                    flag = false;
                                    break;
                                }
                            }
                        }

                        #endregion
                    }
                }
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes only the team row, for example a changed MaleCode, and maps the boolean to
        /// SUCCESS or ERROR0. Unlike the other methods here, its catch uses a bare throw, so the
        /// original exception and stack trace reach the caller.
        /// </summary>
        public string ChangeMalePay(TUTeam team)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;

                bool flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(team);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Re-links an order's accounts to a team based on the team's project relations. With
        /// isInTeam true, each account whose BusinessType starts with "YW-SR" gets team.RelaCode if
        /// its BusinessType also starts with one of the relations' ProjectCode values, and a blank
        /// link otherwise. With isInTeam false, every such account is blanked. It returns ERROR0 at
        /// the first failed write, leaving earlier writes in place.
        /// </summary>
        private string UpdateAccountsforChangeMalePay(string hotelCode, TUTeam team, List<string> orderNoList,bool isInTeam=true)
        {
            // Project relations are loaded once for the team's MaleCode and reused for every order
            // in the list.
            List<TUProjectRela> projectRelas = BusinessDataAccessFacade.BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(new TUProjectRela()
            {
                Hotelcode = hotelCode,
                ModelCode = team.MaleCode
            });
    
            foreach (string orderNo in orderNoList)
            {
                List<THAccounts> accounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                    {
                        No = orderNo,
                        HotelCode = hotelCode
                    });
                if (isInTeam)
                {

                    // Example: with ProjectCodes "YW-SR01" and "YW-SR03", an account typed
                    // "YW-SR0105" matches the first relation and is linked. One typed "YW-SR02"
                    // matches neither and is blanked when the last relation is reached.
                    foreach (THAccounts accountsModel in accounts)
                    {
                        if (accountsModel.BusinessType.StartsWith("YW-SR"))
                        {
                            // If projectRelas is empty this loop never runs, so accounts in the
                            // isInTeam branch stay unchanged rather than being blanked.
                            foreach (TUProjectRela uProjectRela in projectRelas)
                            {
                                if (accountsModel.BusinessType.StartsWith(uProjectRela.ProjectCode))
                                {
                                    bool flag1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts()
                                    {
                                        Id = accountsModel.Id,
                                        CustomAccNo = team.RelaCode
                                    });
                                    if (flag1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        return Constants.ERROR0;
                                    }
                                }
                                else if (uProjectRela == projectRelas.Last())
                                {
                                    bool flag1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts()
                                    {
                                        Id = accountsModel.Id,
                                        CustomAccNo = ""
                                    });
                                    if (flag1)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        return Constants.ERROR0;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Leaving the team clears every account that starts with "YW-SR", whatever
                    // project it belongs to.
                    foreach (THAccounts account in accounts)
                    {
                        if (account.BusinessType.StartsWith("YW-SR"))
                        {
                            bool flag1 = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.UpdateHAccounts(new THAccounts()
                            {
                                Id = account.Id,
                                CustomAccNo = ""
                            });
                            if (!flag1)
                            {
                                return Constants.ERROR0;
                            }
                        }
                    }
                }
            }
            return Constants.SUCCESS;
        }

        /// <summary>
        /// Searches only within the current user's hotel because Hotelcode is overwritten before
        /// the query.
        /// </summary>
        public List<TUTeam> SearchUTeam(TUTeam team)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(team);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Does not set Hotelcode, so the results are filtered only by what the caller put on the
        /// model and can span hotels.
        /// </summary>
        public List<TUTeam> LS_SearchUTeam(TUTeam team)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(team);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Runs the search twice: once with pageUtil for the current page, and once with null to
        /// count all matches for setTotalCount. With pageUtil null, only the first query runs and
        /// no total is set.
        /// </summary>
        public Page<TUTeam> SearchUTeamPage(TUTeam team, PageUtil pageUtil)
        {
            try
            {
                Page<TUTeam> page = new Page<TUTeam>();
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                List<TUTeam> models = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeamPage(team, pageUtil);
                if (pageUtil != null)
                {
                    // The total count comes from loading the full unpaged result list and taking
                    // its Count.
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeamPage(team, null).Count);
                }
                page.List = models;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Refuses deletion with ERROR2 when the hotel has any team with the same RelaCode and
        /// InState "3". Otherwise it deletes using the caller's full model and returns SUCCESS or
        /// ERROR0.
        /// </summary>
        public string DeleteUTeam(TUTeam team)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                // The blocking check uses only hotel, RelaCode and InState; other fields on the
                // incoming team play no part in it.
                List<TUTeam> models = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { Hotelcode = hotelCode, RelaCode = team.RelaCode, InState = "3" });
                if (models.Count > 0)
                {
                    return Constants.ERROR2;
                }
                bool flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.DeleteUTeam(team);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string UpdateUTeam(TUTeam team)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                bool flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.UpdateUTeam(team);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Duplicate detection uses the whole incoming team as a search filter. Any match returns
        /// ERROR2 without saving, so how strict the check is depends on which fields the caller has
        /// filled in.
        /// </summary>
        public string SaveUTeam(TUTeam team)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                team.Hotelcode = hotelCode;
                List<TUTeam> models = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(team);
                if (models.Count > 0)
                {
                    return Constants.ERROR2;
                }
                bool flag = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SaveUTeam(team);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                return Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 早餐券

        /// <summary>
        /// Voucher search scoped to the current user's hotel.
        /// </summary>
        public List<TUBreakfastVoucher> SearchBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                BreakfastVoucherModel.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucher(BreakfastVoucherModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same two-query paging pattern as SearchUTeamPage: the page, then an unpaged query whose
        /// Count becomes the total.
        /// </summary>
        public Page<TUBreakfastVoucher> SearchBreakfastVoucherPage(TUBreakfastVoucher BreakfastVoucherModel, PageUtil page)
        {
            try
            {
                Page<TUBreakfastVoucher> pageModel = new Page<TUBreakfastVoucher>();
                string hotelCode = Common.User.GetUser().HotelCode;
                BreakfastVoucherModel.HotelCode = hotelCode;
                List<TUBreakfastVoucher> models = BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucherPage(BreakfastVoucherModel, page);

                if (page != null)
                {
                    page.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SearchBreakfastVoucherPage(BreakfastVoucherModel, null).Count);
                }
                pageModel.List = models;
                pageModel.pageUtil = page;
                return pageModel;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// HotelCode is overwritten so the delete filter always includes the current hotel.
        /// </summary>
        public bool DeleteBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel)
        {
            try
            {
                BreakfastVoucherModel.HotelCode = Common.User.GetUser().HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.DeleteBreakfastVoucher(BreakfastVoucherModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// HotelCode is overwritten before the update; the boolean is returned as is.
        /// </summary>
        public bool UpdateBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel)
        {
            try
            {
                BreakfastVoucherModel.HotelCode = Common.User.GetUser().HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.UpdateBreakfastVoucher(BreakfastVoucherModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stamps both CreateTime and Valid_date with the current time. It then ties the voucher to
        /// a shift by taking the No of the first hotel shift whose Whether is 0.
        /// </summary>
        public bool SaveBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel)
        {
            try
            {
                BreakfastVoucherModel.CreateTime = DateTime.Now;
                BreakfastVoucherModel.Valid_date = DateTime.Now;
                THShift shiftModel = new THShift();
                string hotelCode = Common.User.GetUser().HotelCode;
                shiftModel.Hotelcode = hotelCode;
                shiftModel.Whether = 0;
                // The shift search is unpaged, and only the first result is used when several
                // match.
                List<THShift> shifts = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shiftModel, null);
                // If no shift matches, shifts[0] throws. That exception is wrapped by the catch
                // below, so no voucher is saved without such a shift.
                BreakfastVoucherModel.ShifNo = shifts[0].No;
                BreakfastVoucherModel.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UBreakfastVoucherBusiness.SaveBreakfastVoucher(BreakfastVoucherModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 拿房配比

        /// <summary>
        /// Search scoped to the current user's hotel.
        /// </summary>
        public List<TUMaleModel> SearchUMaleModel(TUMaleModel uMaleModel)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uMaleModel.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UMaleModelBusiness.SearchUMaleModel(uMaleModel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryUMaleModel(TUMaleModel uMaleModel)
        {
            return null;
        }



        public bool DeleteUMaleModel(TUMaleModel uMaleModel)
        {
            return false;
        }

        public bool UpdateUMaleModel(TUMaleModel uMaleModel)
        {
            return false;
        }

        public bool SaveUMaleModel(TUMaleModel uMaleModel)
        {
            return false;
        }

        #endregion

        #region 拿房项目

        /// <summary>
        /// Search scoped to the current user's hotel. UpdateAccountsforChangeMalePay makes the same
        /// kind of query directly through the business object.
        /// </summary>
        public List<TUProjectRela> SearchUProjectRela(TUProjectRela uProjectRela)
        {
            try
            {
                string hotelCode = Common.User.GetUser().HotelCode;
                uProjectRela.Hotelcode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(uProjectRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryUProjectRela(TUProjectRela uProjectRela)
        {
            return null;
        }

        public bool DeleteUProjectRela(TUProjectRela uProjectRela)
        {
            return false;
        }

        public bool UpdateUProjectRela(TUProjectRela uProjectRela)
        {
            return false;
        }

        public bool SaveUProjectRela(TUProjectRela uProjectRela)
        {
            return false;
        }
        #endregion

        #region 士导人
        public List<TUMalePay> SearchUMalePay(TUMalePay uMalePay)
        {
            return null;
        }

        public IList<Hashtable> QueryUMalePay(TUMalePay uMalePay)
        {
            return null;
        }

        public bool DeleteUMalePay(TUMalePay uMalePay)
        {
            return false;
        }

        public bool UpdateUMalePay(TUMalePay uMalePay)
        {
            return false;
        }

        public bool SaveUMalePay(TUMalePay uMalePay)
        {
            return false;
        }
       #endregion

        #region 同来宾客

        /// <summary>
        /// No hotel scoping here; the filter is whatever the caller supplies.
        /// </summary>
        public List<TUTogether> SearchUTogether(TUTogether uTogether)
        {
            return BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SearchUTogether(uTogether);
        }

        /// <summary>
        /// Returns rows as Hashtables from the business layer, likewise without hotel scoping.
        /// </summary>
        public IList<Hashtable> QueryUTogether(TUTogether uTogether)
        {
             return BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.QueryUTogether(uTogether);
        }

        /// <summary>
        /// Deletes the accompanying-guest record for the current hotel, then starts the external
        /// order-change notification. The notification is started whether or not the delete
        /// succeeded, and the method returns the delete result without waiting for it.
        /// </summary>
        public bool DeleteUTogether(TUTogether uTogether)
        {
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            uTogether.HotelCode = hotelCode;
            bool flag = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.DeleteUTogether(uTogether);
            //通知携程变更订单     
            SendXiezhuUTogetherInfo(uTogether, hotelCode);         
            return flag;
        }

        public bool UpdateUTogether(TUTogether uTogether)
        {
            // Only HotelCode is stamped; CreateTime is left as the caller set it.
            uTogether.HotelCode = Common.User.GetUser().HotelCode;
            return BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.UpdateUTogether(uTogether);
        }

        /// <summary>
        /// CreateTime is set to now and HotelCode to the current hotel before insert.
        /// </summary>
        public bool SaveUTogether(TUTogether uTogether)
        {
            string hotelCode = Common.User.GetUser().HotelCode;
            uTogether.CreateTime = DateTime.Now;
            uTogether.HotelCode = hotelCode;
            return BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SaveUTogether(uTogether);
        }

        /// <summary>
        /// For each accompanying guest, first creates or updates the guest archive through
        /// Checkin.OperationGuest. It then saves a TUTogetherNew record linking that archive to the
        /// check-in order and room. Records with a null Id are inserted and the others updated. An
        /// empty list returns true. The first failed save or update returns false, and guests
        /// processed earlier stay written.
        /// </summary>
        public bool UpdateAndSaveUTogether(List<TUTogether> uTogethers)
        { 
            string hotelCode = Common.User.GetUser().HotelCode;
            Checkin checkin = new Checkin(this.BusinessDataAccessFacade);
            foreach (var uTogether1 in uTogethers)
            {  
                // A Sex value of 0 is replaced with 2 before it is written to the guest archive.
                if (uTogether1.Sex == 0)
                {
                    uTogether1.Sex = 2;
                }

                uTogether1.CreateTime = DateTime.Now;
                uTogether1.HotelCode = hotelCode;  
                TUTogetherNew newTogether = new TUTogetherNew();
                //修改宾客信息
                GetPingyin getPingYin = new GetPingyin();
                // The name's spelling comes from GetPingyin.Convert and is stored as the guest's
                // Spell.
                string spell = getPingYin.Convert(uTogether1.Name, false);
                try
                {
                    // The archive write must come before the lookup below, which fetches this
                    // guest's ArchivesNo by name and certificate number. CertType is always
                    // written as "0".
                    checkin.OperationGuest(new TUGuest
                    {
                        Nation = uTogether1.Nation,
                        Birthday = uTogether1.Birthday,
                        CertNo = uTogether1.IdNumber,
                        Sex = uTogether1.Sex,
                        CertType = "0",
                        Name = uTogether1.Name,
                        Address = uTogether1.Address,
                        Photo = uTogether1.Photo,
                        Spell = spell
                    });
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                if (uTogether1.Id == null)
                {
                    // First() throws if no guest matches the name and IdNumber. This call is
                    // outside the try block, so that exception reaches the caller unwrapped.
                    TUGuest guestModel = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                    {
                        Name = uTogether1.Name,
                        CertNo = uTogether1.IdNumber
                    }).First();
                    newTogether.ArchivesNo = guestModel.ArchivesNo;            
                    newTogether.OrderNo = uTogether1.CheckInNo;
                    newTogether.RoomNo = uTogether1.RoomCode;
                    newTogether.Remark = uTogether1.Remark;
                    newTogether.HotelCode = hotelCode;
                    newTogether.CreateTime = DateTime.Now;
                    // The new link uses the check-in number as OrderNo and the room code as
                    // RoomNo. The incoming uTogether1 is not saved itself.
                    bool flag = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.SaveUTogether(newTogether);
                    if (!flag)
                    {
                        return false;
                    }
                }
                else
                {
                    // The update branch repeats the same archive lookup, so an update also fails
                    // if the guest cannot be found by name and certificate number.
                    TUGuest guestModel = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest
                    {
                        Name = uTogether1.Name,
                        CertNo = uTogether1.IdNumber
                    }).First();
                    newTogether.ArchivesNo = guestModel.ArchivesNo;

                    newTogether.OrderNo = uTogether1.CheckInNo;
                    newTogether.RoomNo = uTogether1.RoomCode;
                    newTogether.Remark = uTogether1.Remark;
                    newTogether.HotelCode = hotelCode;
                    newTogether.CreateTime = DateTime.Now;
                    // Copying the incoming Id makes UpdateUTogetherNew target the existing link
                    // row instead of inserting a new one.
                    newTogether.Id = uTogether1.Id;
                    bool flag = BusinessDataAccessFacade.BusinessFacade.UTogetherBusiness.UpdateUTogetherNew(newTogether);
                    if (!flag)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        //携程接口变更订单，同来信息
        public void SendXiezhuUTogetherInfo(TUTogether tuTogether, string hotelCode)
        {
            try
            {
                // The notification is sent only when GetOpen reports that the external system is
                // enabled for this hotel; otherwise the method does nothing.
                XiezhuSystems Xiezhu = new XiezhuSystems();
                if (Xiezhu.GetOpen(hotelCode))
                {
                    // The request is built and sent on a new background thread, so the caller gets
                    // no result. Failures only reach the log, and because IsBackground is set, a
                    // pending send can be dropped when the process exits.
                    new Thread(() =>
                    {
                        try
                        {
                        List<NewModel.XieZhu.Request.OrdernotifyChangeReq> models1 = new List<NewModel.XieZhu.Request.OrdernotifyChangeReq>();
                        // Each lookup keeps only the first match. If the link, hotel, order or
                        // room type is missing, the null is dereferenced below, and the resulting
                        // exception is caught and logged at the thread's catch.
                        THLink linkModel = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.SearchHLink(new THLink { Islink = 1 }).FirstOrDefault();
                        THHotel hotelModel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
                        // The order is found through the accompanying guest's CheckInNo, so the
                        // notification describes the stay the guest was attached to.
                        TUOrder uOrderModel = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { Hotelcode = hotelCode, OrderNo = tuTogether.CheckInNo }).FirstOrDefault();
                        string hotelGroupId = linkModel.LinkCode;
                        string hotelGroupName = linkModel.LinkName;
                        string hotelName = hotelModel.Name;
                        MELREVIO.Server.Models.Room.TRRoomType roomType = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new MELREVIO.Server.Models.Room.TRRoomType { RoomTypeCode = uOrderModel.RoomTypeCode, HotelCode = hotelCode }).FirstOrDefault();
                        TUOrderRela model = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = uOrderModel.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                        // A single change request is built from the guest's details and the order.
                        // Null Mobile, Email and Remark become empty strings. CityCode is the
                        // first six characters of IdNumber, or "320500" when IdNumber is shorter
                        // than six; "ABCDEF123" gives "ABCDEF". OrderStatus is always
                        // Constants.RZZT4. Dates use the round-trip "o" format, and a null
                        // CheckInTime, DueCheckOutTime or Price throws inside the thread.
                        NewModel.XieZhu.Request.OrdernotifyChangeReq models = new NewModel.XieZhu.Request.OrdernotifyChangeReq
                        {
                            PMSCode = "MELREVIO",
                            IDType = 0,
                            IDNo = tuTogether.IdNumber,
                            Name = tuTogether.Name,
                            Mobile = tuTogether.Mobile == null ? "" : tuTogether.Mobile,
                            Sex = SexIdToString(tuTogether.Sex.ToString()),                
                            Email = tuTogether.Email == null ? "" : tuTogether.Email,
                            CityCode = tuTogether.IdNumber.Length < 6 ? "320500" : tuTogether.IdNumber.Substring(0, 6),
                            CityName = "",
                            HotelGroupId = hotelGroupId,
                            HotelGroupName = hotelGroupName,
                            HotelId = hotelCode,
                            HotelName = hotelName,
                            RoomType = uOrderModel.RoomTypeCode,
                            RoomTypeDesc = roomType.RoomTypeTitle,
                            RoomNo = uOrderModel.RoomNo,
                            OrderNo = uOrderModel.OrderNo,
                            ResrvMan = uOrderModel.Name,
                            OrderStatus = Constants.RZZT4,//住店    
                            OrderStatusDesc = OrderStateToDesc(Constants.RZZT4),
                            CheckInDate = uOrderModel.CheckInTime.Value.ToString("o"),
                            CheckOutDate = uOrderModel.DueCheckOutTime.Value.ToString("o"),
                            OrderFrom = OrderSourceToDesc(uOrderModel.OrderSource),
                            Price = uOrderModel.Price.Value.ToString(),                        
                            Remark = uOrderModel.Remark == null ? "" : uOrderModel.Remark

                        }; models1.Add(models);

                        // A false result from the external call is logged and not retried.
                        if (!Xiezhu.OrdernotifyChange(models1))
                        {
                            log.Error("变更订单通知失败");
                        }
                        }
                        catch (Exception ex)
                        {
                            // Catches every failure inside the worker thread, including missing
                            // lookups and null values, so none of them escape the thread.
                            log.Error("修改同来宾客信息调用携程变更订单通知接口失败:" + ex.Message);
                        }
                    })
                    { Name = "修改同来宾客信息调用携程变更订单通知接口线程", IsBackground = true }.Start(); ;
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers only the GetOpen check and starting the thread, not the
                // work done on the thread.
                log.Error("修改同来宾客信息调用携程变更订单通知接口失败:" + ex.Message);
            }
        }  
        #endregion
    }
}
