using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Kitchen;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MELREVIO.Server.Business.BusinessFacade;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.DataAccess.Interface.Kitchen;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewModel.Reprot;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.Front;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.NewCommon.Real;

namespace MELREVIO.Server.Service.Depot.Impl
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF dispatch several calls at once. Any state these methods
    /// reach is therefore visible to concurrent requests, such as the static HotelService.accNo
    /// string that SaveOutOrSale rewrites. IncludeExceptionDetailInFaults sends the rethrown
    /// messages back to the client inside the fault. UseSynchronizationContext = false keeps calls
    /// off any captured synchronization context.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class WWarehouseService : BaseService,IWWarehouseService,IWGoodsCategoryService, IWGoodsInDetailService,
                                    IWGoodsInService, IWGoodsOutDetailService, IWGoodsOutService, IWGoodsService,
                                    IWGoodsStoreService, IWGoodsUnitService, IWLossOverflowDetailService,
                                    IWLossOverflowService, IWSaleService, IWStoreAllotService, IWSupplierService,
                                    IWUnitAccountService,IWAllotDetailService,IWSupplierScheduleService
                                    {
                                        #region 仓库

        /// <summary>
        /// Replaces whatever HotelCode the client sent with the current user's hotel, so the search
        /// only covers that hotel. The caller's object is changed in place, not copied. The null
        /// second argument fills the slot where UpdateorAddWWarehouse passes the edited record's
        /// Id.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWWarehouse> SearchWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wwarehouse.HotelCode = hotelCode;
                List<MELREVIO.Server.Models.Depot.TWWarehouse> lstWwarehouse;
                lstWwarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(wwarehouse,null);
                return lstWwarehouse;
            }
            catch (Exception ex)
            {
                // Rethrowing as a new Exception keeps only the message text. The original
                // exception type, inner exception and stack trace do not reach the caller. Nearly
                // every method in this class ends with this same catch.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same hotel scoping as SearchWWarehouse. The result comes back as loosely typed
        /// dictionaries rather than TWWarehouse models, so callers read columns by key.
        /// </summary>
        public List<Dictionary<string, object>> QueryWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wwarehouse.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.QueryWWarehouse(wwarehouse);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts directly. The duplicate-title and single-Temp-1 checks exist only in
        /// UpdateorAddWWarehouse, not on this path.
        /// </summary>
        public bool SaveWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wwarehouse.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SaveWWarehouse(wwarehouse);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Direct update with hotel scoping. There is no Temp = 1 uniqueness check here, unlike
        /// UpdateorAddWWarehouse.
        /// </summary>
        public bool UpdateWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wwarehouse.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.UpdateWWarehouse(wwarehouse);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns one of three Server.Common.Constants strings instead of a bool. It returns
        /// ERROR2 when the warehouse still has stock rows, SUCCESS when the business delete reports
        /// true, and ERROR0 otherwise. Callers must test the string value.
        /// </summary>
        public string DeleteWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse wwarehouse)
        {

            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wwarehouse.HotelCode = hotelCode;
                // The probe sets only hotel and warehouse code, leaving GoodsCode empty. Any goods
                // row in that warehouse therefore blocks the delete.
                MELREVIO.Server.Models.Depot.TWGoodsStore wgoodsstore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                wgoodsstore.HotelCode = hotelCode;
                wgoodsstore.WarehouseCode = wwarehouse.WarehouseCode;
                IList<MELREVIO.Server.Models.Depot.TWGoodsStore> listgoodsstore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wgoodsstore);
                // Only the number of rows is tested. A store row whose StoreNum has fallen to 0
                // still counts and still blocks the delete.
                if (listgoodsstore.Count > 0)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;
                }
                // Reached only when no store row exists for this warehouse.
                bool issuccess = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.DeleteWWarehouse(wwarehouse);
                if (issuccess)
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                else
                    return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }
        #endregion

        #region 新增
        /// <summary>
        /// Creates or edits a warehouse. The returned string is SUCCESS, ERROR0, ERROR2 for a
        /// title/code clash, or HASSETMINI when the Temp = 1 flag is already taken. Through this
        /// method at most one warehouse per hotel can carry Temp = 1: every path that would set it
        /// checks HasSetMiniWarehouse first. The one exception is an edit of a warehouse that
        /// already has the flag, which passes because the check only fires when the flag changes
        /// from something else to 1.
        /// </summary>
        public string UpdateorAddWWarehouse(MELREVIO.Server.Models.Depot.TWWarehouse obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                // A missing Temp is set to 0 before any comparison. It is therefore stored as 0,
                // and the later `== 1` tests never meet null.
                if (obj.Temp == null)
                {
                    obj.Temp = 0;
                }
                bool result = false;
                List<MELREVIO.Server.Models.Depot.TWWarehouse> lstWWarehouse;
                // A non-null Id is treated as an edit, but an edit can still end in an insert. See
                // the else branch below.
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWWarehouse tWarehouse = new MELREVIO.Server.Models.Depot.TWWarehouse();
                    tWarehouse.HotelCode = hotelCode;
                    tWarehouse.WarehouseTitle = obj.WarehouseTitle;
                    tWarehouse.WarehouseCode = obj.WarehouseCode;

                    // The clash search carries hotel, title, code and this record's Id as a
                    // string. Only a non-null, empty result takes the plain update branch; any
                    // match, or a null list, drops into the second check.
                    lstWWarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(tWarehouse, obj.Id.ToString());
                    if (lstWWarehouse != null && lstWWarehouse.Count <= 0)
                    {
                        // Reloads the stored row by Id alone to read its current Temp. The code
                        // expects that row to exist: an empty result makes FirstOrDefault() return
                        // null, the .Temp read throws, and the catch rethrows the message.
                        List<MELREVIO.Server.Models.Depot.TWWarehouse> currentWarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new MELREVIO.Server.Models.Depot.TWWarehouse { Id = obj.Id }, null);
                        //如果将小仓修改为大仓，将库存设置为小仓的仓库不可再设定为大仓
                        if (obj.Temp == 1 && currentWarehouse.FirstOrDefault().Temp != 1)
                        {
                            // Runs only when Temp changes from something else to 1. Example:
                            // warehouse A already has Temp 1 and B is edited from Temp 0 to 1, so
                            // HASSETMINI is returned and B is not updated. Editing A while it
                            // keeps Temp 1 skips this check.
                            bool hasSetMiniWarehouse = HasSetMiniWarehouse(hotelCode);
                            if (hasSetMiniWarehouse)
                            {
                                return MELREVIO.Server.Core.Common.Constants.HASSETMINI;
                            }
                        }
                        // Writes the whole incoming object, including the HotelCode stamped above
                        // and the normalised Temp.
                        result = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.UpdateWWarehouse(obj);
                    }
                    else
                    {
                        // tWarehouse still carries the WarehouseCode assigned before the first
                        // search. This second search therefore filters by hotel, title and code,
                        // and passes no Id.
                        tWarehouse.HotelCode = hotelCode;
                        tWarehouse.WarehouseTitle = obj.WarehouseTitle;
                        lstWWarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(tWarehouse, null);
                        if (lstWWarehouse.Count > 0)
                        {
                            // A row with the same title and code exists in this hotel, so nothing
                            // is written.
                            return MELREVIO.Server.Common.Constants.ERROR2;
                            
                        }
                        else
                        {
                            // Same single-Temp-1 rule as the edit branch. Here there is no current
                            // row to compare, so any request for Temp 1 is checked.
                            if (obj.Temp == 1)
                            {
                                bool hasSetMiniWarehouse = HasSetMiniWarehouse(hotelCode);
                                if (hasSetMiniWarehouse)
                                {
                                    return MELREVIO.Server.Core.Common.Constants.HASSETMINI;
                                }
                            }
                            // An Id was supplied, yet this path inserts through SaveWWarehouse
                            // rather than updating. It is reached when the Id-aware search found
                            // rows but the title-and-code search found none.
                            result = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SaveWWarehouse(obj);
                        }
                    }
                }
                else
                {
                    // For a new warehouse the duplicate probe uses hotel and title only. Two
                    // warehouses with different titles but the same code are not caught here.
                    MELREVIO.Server.Models.Depot.TWWarehouse tWarehouse = new MELREVIO.Server.Models.Depot.TWWarehouse();
                    tWarehouse.HotelCode = hotelCode;
                    tWarehouse.WarehouseTitle = obj.WarehouseTitle;
                    lstWWarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(tWarehouse, null);
                    if (lstWWarehouse.Count > 0)
                    {
                        return MELREVIO.Server.Common.Constants.ERROR2;
                    }
                    else
                    {
                        if (obj.Temp == 1)
                        {
                            bool hasSetMiniWarehouse = HasSetMiniWarehouse(hotelCode);
                            if (hasSetMiniWarehouse)
                            {
                                return MELREVIO.Server.Core.Common.Constants.HASSETMINI;
                            }
                        }
                        result = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SaveWWarehouse(obj);
                    }
                    
                }
                // SUCCESS and ERROR0 come from Server.Common.Constants, while HASSETMINI comes
                // from Core.Common.Constants. Callers have to compare against both classes.
                if (result)
                {
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                }
                return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Answers whether any warehouse in the hotel already has Temp = 1. A count of zero gives
        /// false, so a hotel without warehouses may always take the flag.
        /// </summary>
        private bool HasSetMiniWarehouse(string hotelCode)
        {
            List<TWWarehouse> lstWWarehouse = BusinessDataAccessFacade.BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new MELREVIO.Server.Models.Depot.TWWarehouse { HotelCode = hotelCode, Temp = 1 }, null);
            if (lstWWarehouse.Count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The allot-detail wrappers below follow the same stamp-and-delegate shape. None of them
        /// moves stock; transfers that do move stock go through SaveWStoreAllot.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWAllotDetail> SearchWAllotDetail(MELREVIO.Server.Models.Depot.TWAllotDetail wAllotDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wAllotDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SearchWAllotDetail(wAllotDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes only the allot-detail row. No stock or batch row changes with it.
        /// </summary>
        public bool DeleteWAllotDetail(MELREVIO.Server.Models.Depot.TWAllotDetail wAllotDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wAllotDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.DeleteWAllotDetail(wAllotDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Updates the detail row as sent, scoped to the current hotel.
        /// </summary>
        public bool UpdateWAllotDetail(MELREVIO.Server.Models.Depot.TWAllotDetail wAllotDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wAllotDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.UpdateWAllotDetail(wAllotDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts a detail row without any stock check. SaveWStoreAllot performs that check before
        /// calling the same business save.
        /// </summary>
        public bool SaveWAllotDetail(MELREVIO.Server.Models.Depot.TWAllotDetail wAllotDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wAllotDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SaveWAllotDetail(wAllotDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Upsert by Id that returns "1" or "0" as literals, not the Constants strings used by the
        /// warehouse methods. The Id probe carries no HotelCode, so the existence test is not
        /// limited to the current hotel. A supplied Id that matches nothing leads to an insert
        /// rather than an error.
        /// </summary>
        public string UpdateorAddWAllotDetail(MELREVIO.Server.Models.Depot.TWAllotDetail obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWAllotDetail tWAllot = new MELREVIO.Server.Models.Depot.TWAllotDetail();
                    // Only Id is set on the probe, so every other filter field stays empty and the
                    // search matches on Id alone.
                    tWAllot.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWAllotDetail> lstWAllot = BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SearchWAllotDetail(tWAllot);
                    if (lstWAllot != null && lstWAllot.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.UpdateWAllotDetail(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SaveWAllotDetail(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SaveWAllotDetail(obj);
                }
                // The bool from whichever business call ran becomes "1" for true and "0" for
                // false.
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Category list for the current hotel, typed as TWGoodsCategory.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWGoodsCategory> SearchWGoodsCategory(MELREVIO.Server.Models.Depot.TWGoodsCategory wGoodsCategory)
        {
            try
            {

                string hotelCode = User.GetUser().HotelCode;
                wGoodsCategory.HotelCode = hotelCode;
                List<MELREVIO.Server.Models.Depot.TWGoodsCategory> lstWGoodsCategory;
                lstWGoodsCategory = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.SearchWGoodsCategory(wGoodsCategory);
                return lstWGoodsCategory;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts without checking for a duplicate CateCode or title.
        /// </summary>
        public bool SaveWGoodsCategory(MELREVIO.Server.Models.Depot.TWGoodsCategory wGoodsCategory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsCategory.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.SaveWGoodsCategory(wGoodsCategory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        public bool UpdateWGoodsCategory(MELREVIO.Server.Models.Depot.TWGoodsCategory wGoodsCategory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsCategory.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.UpdateWGoodsCategory(wGoodsCategory);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Refuses to delete a category that any goods in this hotel still uses. It returns ERROR2
        /// in that case, SUCCESS when the delete reports true, and ERROR0 otherwise.
        /// </summary>
        public string DeleteWGoodsCategory(MELREVIO.Server.Models.Depot.TWGoodsCategory wGoodsCategory)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsCategory.HotelCode = hotelCode;
                MELREVIO.Server.Models.Depot.TWGoods wGoods = new MELREVIO.Server.Models.Depot.TWGoods();
                wGoods.HotelCode = hotelCode;
                wGoods.CateCode = wGoodsCategory.CateCode;
                // The probe matches goods by hotel and CateCode. A single matching goods row,
                // stopped or not, blocks the delete.
                IList<Hashtable> goodslist = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchWGoods(wGoods);
                if (goodslist.Count > 0)
                {
                    return MELREVIO.Server.Common.Constants.ERROR2;
                }
                bool issuccess = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.DeleteWGoodsCategory(wGoodsCategory);
                if (issuccess)
                    return MELREVIO.Server.Common.Constants.SUCCESS;
                else
                    return MELREVIO.Server.Common.Constants.ERROR0;
            }
            catch (System.Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same upsert shape as UpdateorAddWAllotDetail. Only the Id probe decides between update
        /// and insert, and that probe has no hotel code.
        /// </summary>
        public string UpdateorAddWGoodsCategory(MELREVIO.Server.Models.Depot.TWGoodsCategory obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsCategory tWGoodsCategory = new MELREVIO.Server.Models.Depot.TWGoodsCategory();
                    tWGoodsCategory.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWGoodsCategory> lstGoodsCategory = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.SearchWGoodsCategory(tWGoodsCategory);
                    if (lstGoodsCategory != null && lstGoodsCategory.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.UpdateWGoodsCategory(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.SaveWGoodsCategory(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsCategoryBusiness.SaveWGoodsCategory(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Plain listing of in-detail batches for the current hotel.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> SearchWGoodsInDetail(MELREVIO.Server.Models.Depot.TWGoodsInDetail wGoodsInDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsInDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetail(wGoodsInDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Removes a batch row through the business layer. The goods-store quantity it contributed
        /// is not lowered here.
        /// </summary>
        public bool DeleteWGoodsInDetail(MELREVIO.Server.Models.Depot.TWGoodsInDetail wGoodsInDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsInDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.DeleteWGoodsInDetail(wGoodsInDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Direct batch update. FIFOGoods and UpdateInDetailAndStore use the same business call to
        /// persist OutNum after consuming a batch.
        /// </summary>
        public bool UpdateWGoodsInDetail(MELREVIO.Server.Models.Depot.TWGoodsInDetail wGoodsInDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsInDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.UpdateWGoodsInDetail(wGoodsInDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts a batch row without touching the goods-store row. GoodsIn is the path that
        /// writes a batch and raises StoreNum together.
        /// </summary>
        public bool SaveWGoodsInDetail(MELREVIO.Server.Models.Depot.TWGoodsInDetail wGoodsInDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsInDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SaveWGoodsInDetail(wGoodsInDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Id-probe upsert returning "1"/"0". Like the other detail upserts, it leaves stock totals
        /// alone.
        /// </summary>
        public string UpdateorAddWGoodsInDetail(MELREVIO.Server.Models.Depot.TWGoodsInDetail obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsInDetail tWGoodsInDetail = new MELREVIO.Server.Models.Depot.TWGoodsInDetail();
                    tWGoodsInDetail.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> lstGoodsInDetail = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetail(tWGoodsInDetail);
                    if (lstGoodsInDetail != null && lstGoodsInDetail.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.UpdateWGoodsInDetail(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SaveWGoodsInDetail(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SaveWGoodsInDetail(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// In-slip headers for the current hotel, returned as Hashtable rows.
        /// </summary>
        public IList<Hashtable> SearchWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsIn.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SearchWGoodsIn(wGoodsIn);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// A second header listing, served by the business layer's QueryWGoodsIn instead of
        /// SearchWGoodsIn.
        /// </summary>
        public IList<Hashtable> QueryWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsIn.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.QueryWGoodsIn(wGoodsIn);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Takes an in-detail model rather than a header, but is answered by the in-slip business
        /// object.
        /// </summary>
        public IList<Hashtable> SearchWGoodsIn_begin(MELREVIO.Server.Models.Depot.TWGoodsInDetail wGoodsInDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsInDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SearchWGoodsIn_begin(wGoodsInDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the header only. Batches and store quantities written by GoodsIn for that slip
        /// stay as they are.
        /// </summary>
        public bool DeleteWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsIn.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.DeleteWGoodsIn(wGoodsIn);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Header-only update. Quantities and prices on the batches are not recomputed.
        /// </summary>
        public bool UpdateWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsIn.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.UpdateWGoodsIn(wGoodsIn);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Records a purchase. GoodsIn writes the batches, the store rows and the header. Then one
        /// supplier account row of BusinessType "2" is written for the slip's InMoney. When a
        /// payment is supplied, a second row of BusinessType "4" is written with its amount and
        /// bank. Example: InMoney 500 with wUnitAccount.Price 200 and a BankCode gives two rows,
        /// 500 and 200. With Price 0 only the first is written. wUnitAccount must not be null,
        /// because its Price is read unconditionally.
        /// </summary>
        public bool SaveWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn, List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> wGoodsInDetail, MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            bool success = false;
            try
            {
               
                // User and timestamp are read once, so both account rows carry the same Creater
                // and CreateTime.
                MELREVIO.Server.Models.Hotel.THUser user = User.GetUser();
                string hotel_code = user.HotelCode;
                string creater = user.Name;
                System.DateTime time = System.DateTime.Now;

                // GoodsIn also fills in wGoodsIn.HotelCode, InTime, Creater and a default Rebate
                // on the caller's object before saving it. The account rows below then reuse that
                // object's InCode and SupplierCode.
                success = GoodsIn(wGoodsIn, wGoodsInDetail);
                MELREVIO.Server.Models.Depot.TWUnitAccount wua = new MELREVIO.Server.Models.Depot.TWUnitAccount();
                wua.HotelCode = hotel_code;
                wua.Code = wGoodsIn.InCode;
                wua.SupplierCode = wGoodsIn.SupplierCode;
                // Every goods-in written by this method produces a type "2" account row keyed by
                // the slip's InCode, whatever wUnitAccount contains.
                wua.BusinessType = "2";
                wua.Price = wGoodsIn.InMoney;
                wua.Creater = creater;
                wua.CreateTime = time;
                success=BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wua);

                //是否包含支出账
                if (wUnitAccount.Price != null && wUnitAccount.Price>0 && wUnitAccount.BankCode!=null)
                {
                    // A fresh object is built rather than reusing the first, so the first row's
                    // values are not overwritten before a second insert. Only Price and BankCode
                    // come from the caller's wUnitAccount; code, supplier and creator come from
                    // the slip.
                    wua = new MELREVIO.Server.Models.Depot.TWUnitAccount();
                    wua.HotelCode = hotel_code;
                    wua.Code = wGoodsIn.InCode;
                    wua.SupplierCode = wGoodsIn.SupplierCode;
                    wua.BusinessType = "4";
                    wua.Price = wUnitAccount.Price;
                    wua.Creater = creater;
                    wua.BankCode = wUnitAccount.BankCode;
                    wua.CreateTime = time;
                    success = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wua);

                }
                

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return success;

        }

        /// <summary>
        /// Receives stock into wGoodsIn.WarehouseCode. For each detail line it saves the line as a
        /// fresh batch, then finds the store row for hotel, warehouse and goods. If that row exists
        /// it adds the quantity and value; otherwise it creates the row. The slip header is saved
        /// last. The header's WarehouseCode is not copied onto the detail lines. FIFOGoods later
        /// finds batches by the detail's own WarehouseCode, so callers that need the batches to be
        /// found set it themselves, as SaveOutAndInDetail and SaveWLossOverflow do.
        /// </summary>
        private bool GoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn, List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> wGoodsInDetail)
        {
            bool success = false;

            MELREVIO.Server.Models.Hotel.THUser user = User.GetUser();
            string hotel_code = user.HotelCode;
            string creater = user.Name;
            System.DateTime time = System.DateTime.Now;

            #region //进货
            //1.商品入库明细表添加数据
            foreach (MELREVIO.Server.Models.Depot.TWGoodsInDetail w in wGoodsInDetail)
            {
                // The caller's detail objects are changed in place, so after the call they carry
                // the hotel code and OutNum 0.
                w.HotelCode = hotel_code;
                // A new batch starts untouched. FIFOGoods and SaveWStoreAllot compute what is left
                // as GoodsNum minus OutNum, so this makes the whole GoodsNum available.
                w.OutNum = 0;
                BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SaveWGoodsInDetail(w);
                //2.商品库存表插入或修改数据
                MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                // The store row is keyed by hotel, the header's warehouse and the goods code. Each
                // warehouse keeps its own row per goods.
                wGoodsStore.HotelCode = hotel_code;
                wGoodsStore.WarehouseCode = wGoodsIn.WarehouseCode;
                wGoodsStore.GoodsCode = w.GoodsCode;
                List<MELREVIO.Server.Models.Depot.TWGoodsStore> listWGood = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wGoodsStore);
                // When several rows match, only the first is updated.
                if (listWGood.Count > 0)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsStore goodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                    goodsStore.Id = listWGood[0].Id;
                    // Example: a stored row with StoreNum 10 and TotalAmount 50 receiving 4 units
                    // at InPrice 6 becomes StoreNum 14 and TotalAmount 74. A null GoodsNum makes
                    // the .Value read below throw.
                    goodsStore.StoreNum = listWGood[0].StoreNum + w.GoodsNum;
                    // Convert.ToDecimal on a null InPrice gives 0, so a line without a price adds
                    // quantity but no value.
                    goodsStore.TotalAmount = listWGood[0].TotalAmount + (Convert.ToDecimal(w.InPrice) * (decimal)w.GoodsNum.Value);
                    BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(goodsStore);
                }
                else
                {
                    // First receipt of this goods in this warehouse. A new store row is created
                    // rather than updated.
                    MELREVIO.Server.Models.Depot.TWGoodsStore goodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                    goodsStore.StoreNum = w.GoodsNum;
                    // InPrice ?? 0 gives the same treatment of a missing price as the update
                    // branch: quantity without value.
                    goodsStore.TotalAmount = (decimal)w.GoodsNum.Value * (w.InPrice ?? 0);
                    goodsStore.WarehouseCode = wGoodsIn.WarehouseCode;
                    goodsStore.HotelCode = hotel_code;
                    goodsStore.GoodsCode = w.GoodsCode;
                    //库存是否迷你吧商品、可否零库存销售，随商品
                    var goods = SearchTWGoods(new MELREVIO.Server.Models.Depot.TWGoods { GoodsCode = w.GoodsCode }).FirstOrDefault();
                    goodsStore.MiniSale = goods?.MiniSale;
                    goodsStore.SaleByZero = goods?.SaleByZero;
                    BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SaveWGoodsStore(goodsStore);
                }

            }
            //3.商品入库发生表单一数据       
            wGoodsIn.HotelCode = hotel_code;
            // InTime is the server clock at the moment the slip is saved, overriding any value
            // from the client.
            wGoodsIn.InTime = time;
            wGoodsIn.Creater = creater;
            if (wGoodsIn.Rebate == null)
            {
                // A missing Rebate defaults to 100.
                wGoodsIn.Rebate = 100;
            }
            // The header is saved after all of its lines and store changes.
            BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SaveWGoodsIn(wGoodsIn);
            #endregion
            return success;
        }

        /// <summary>
        /// Header-only upsert. Unlike SaveWGoodsIn it writes no batches, no store changes and no
        /// account rows, so it suits edits of slip fields that carry no quantities.
        /// </summary>
        public string UpdateorAddWGoodsIn(MELREVIO.Server.Models.Depot.TWGoodsIn obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsIn tWGoodsIn = new MELREVIO.Server.Models.Depot.TWGoodsIn();
                    tWGoodsIn.Id = obj.Id;

                    IList<Hashtable> lstGoodsIn = BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SearchWGoodsIn(tWGoodsIn);
                    if (lstGoodsIn != null && lstGoodsIn.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.UpdateWGoodsIn(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SaveWGoodsIn(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsInBusiness.SaveWGoodsIn(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Lists out-detail rows for the current hotel. FIFOGoods writes one such row per batch it
        /// draws from.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWGoodsOutDetail> SearchWGoodsOutDetail(MELREVIO.Server.Models.Depot.TWGoodsOutDetail wGoodsOutDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOutDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SearchWGoodsOutDetail(wGoodsOutDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Removes the out-detail row only. The batch OutNum and store quantity it consumed are not
        /// restored.
        /// </summary>
        public bool DeleteWGoodsOutDetail(MELREVIO.Server.Models.Depot.TWGoodsOutDetail wGoodsOutDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOutDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.DeleteWGoodsOutDetail(wGoodsOutDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Direct edit of an out-detail row. The stock totals it affected stay unchanged.
        /// </summary>
        public bool UpdateWGoodsOutDetail(MELREVIO.Server.Models.Depot.TWGoodsOutDetail wGoodsOutDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOutDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.UpdateWGoodsOutDetail(wGoodsOutDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Inserts an out-detail row without any FIFO draw or stock decrease. SaveWGoodsOut is the
        /// path that moves stock.
        /// </summary>
        public bool SaveWGoodsOutDetail(MELREVIO.Server.Models.Depot.TWGoodsOutDetail wGoodsOutDetail)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOutDetail.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SaveWGoodsOutDetail(wGoodsOutDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Id-probe upsert returning "1"/"0". It does not move stock.
        /// </summary>
        public string UpdateorAddWGoodsOutDetail(MELREVIO.Server.Models.Depot.TWGoodsOutDetail obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsOutDetail tWGoodsOutDetail = new MELREVIO.Server.Models.Depot.TWGoodsOutDetail();
                    tWGoodsOutDetail.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWGoodsOutDetail> lstGoodsOutDetail = BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SearchWGoodsOutDetail(tWGoodsOutDetail);
                    if (lstGoodsOutDetail != null && lstGoodsOutDetail.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.UpdateWGoodsOutDetail(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SaveWGoodsOutDetail(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SaveWGoodsOutDetail(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region 商品出库主表
        /// <summary>
        /// Out-slip headers for the current hotel as Hashtable rows.
        /// </summary>
        public IList<Hashtable> SearchWGoodsOut(MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOut.HotelCode = hotelCode;
                IList<Hashtable> lstWGOodsOut;

                lstWGOodsOut = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SearchWGoodsOut(wGoodsOut);

                return lstWGOodsOut;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Alternative header listing served by the business layer's QueryWGoodsOut.
        /// </summary>
        public IList<Hashtable> QueryWGoodsOut(MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOut.HotelCode = hotelCode;
                IList<Hashtable> lstWGOodsOut;

                lstWGOodsOut = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.QueryWGoodsOut(wGoodsOut);

                return lstWGOodsOut;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Deletes the header only. Stock drawn for the slip is not put back.
        /// </summary>
        public bool DeleteWGoodsOut(MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOut.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.DeleteWGoodsOut(wGoodsOut);

            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Header-only update.
        /// </summary>
        public bool UpdateWGoodsOut(MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsOut.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.UpdateWGoodsOut(wGoodsOut);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Typed goods lookup. It also stamps the hotel code onto the model it is given. GoodsIn
        /// uses it to copy sale flags and compareStoreNumAndOut uses it to fetch titles for error
        /// text.
        /// </summary>
        public IList<Models.Depot.TWGoods> SearchTWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchTwGoods(wGoods);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Issues stock in two passes. First every line is checked against the store quantity and
        /// errors are collected. Only when no line failed does each line draw from its batches
        /// through GoodsOut. After that come an optional supplier account row of BusinessType "3"
        /// and finally the header. This method has no try/catch, so exceptions from the business
        /// layer reach the caller with their original type.
        /// </summary>
        public bool SaveWGoodsOut(MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut, List<MELREVIO.Server.Models.Depot.TWGoodsOutDetail> wGoodsOutDetail, MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            //创建人
            string creater = MELREVIO.Server.Service.Common.User.GetUser().Name;
            // Collects one message per failing line. Only the first message is thrown.
            List<string> listerr = new List<string>();
            string hotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            wGoodsOut.HotelCode = hotelCode;
            wGoodsOut.Creater = creater;
            // Each line is compared with the full stored quantity on its own. Two lines for the
            // same goods, say 4 and 4 against a stock of 6, both pass this check.
            foreach (MELREVIO.Server.Models.Depot.TWGoodsOutDetail w in wGoodsOutDetail)
            {
                compareStoreNumAndOut(listerr, w.GoodsCode, w.OutNum, wGoodsOut.OutWarehouseCode);
            }
            // Example: a line asks for 5 while StoreNum is 3. A shortage message is added and
            // thrown here, before any line has drawn stock.
            if (listerr.Count > 0)
            {
                throw new Exception(listerr[0].ToString());
            }
            else
            {
                // Each line goes through FIFOGoods. One saved out-detail row is produced per batch
                // drawn from, and the line object ends up holding only the last chunk's quantity
                // and price.
                foreach (MELREVIO.Server.Models.Depot.TWGoodsOutDetail w in wGoodsOutDetail)
                {
                    decimal outTotalMoney = 0;
                    GoodsOut(wGoodsOut.OutWarehouseCode, w, out outTotalMoney);
                }
                // Only the presence of wUnitAccount matters. The row's amount is the header's
                // OutPrice, and nothing else is read from wUnitAccount.
                if (wUnitAccount != null)
                {
                    MELREVIO.Server.Models.Depot.TWUnitAccount tWUnitAccount = new MELREVIO.Server.Models.Depot.TWUnitAccount();
                    tWUnitAccount.HotelCode = hotelCode;
                    tWUnitAccount.Code = wGoodsOut.OutCode;
                    tWUnitAccount.SupplierCode = wGoodsOut.SupplierCode;
                    tWUnitAccount.BusinessType = "3";
                    tWUnitAccount.Price = wGoodsOut.OutPrice;
                    tWUnitAccount.Creater = creater;
                    tWUnitAccount.CreateTime = DateTime.Now;
                    BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(tWUnitAccount);
                }

                // The header is saved last. Its result is the method's return value, whatever
                // happened to the account row.
                return BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SaveWGoodsOut(wGoodsOut);
            }

        }
        #region 公用出库方法


        /// <summary>
        /// Wraps FIFOGoods in out-slip mode (type 1). The sale id output has no meaning in this
        /// mode and is dropped.
        /// </summary>
        private void GoodsOut(string warehouse_code, MELREVIO.Server.Models.Depot.TWGoodsOutDetail wgd, out decimal outTotalMoney)
        {
            long saleid = 0;
            FIFOGoods(warehouse_code, wgd, null, 1, out outTotalMoney, out saleid);

        }
        //外部调用
        public void GoodsSale(string warehouse_code, Models.Depot.TWSale tws, out decimal outTotalMoney, out long saleid)
        {
            // Drives FIFOGoods in sale mode (type 2). Each batch drawn from produces a saved sale
            // row priced at that batch's InPrice. saleid ends as the id of the last sale row
            // saved, or 0 when nothing was drawn.
            FIFOGoods(warehouse_code, null, tws, 2, out outTotalMoney, out saleid);

        }

        /// <summary>
        /// Shared draw routine. type 1 fills and saves the out-detail wgd; type 2 fills and saves
        /// the sale tws; any other value saves nothing. It reads the store row and the batches for
        /// hotel, warehouse and goods, then walks the batches in the order returned. Each batch
        /// gives up either the whole outstanding quantity, which ends the loop, or all it has left,
        /// after which the loop continues. Example: request 7 with batches having 5 left at 2.0 and
        /// 10 left at 3.0 saves rows of 5 at 2.0 and 2 at 3.0. StoreNum falls by 7 in two steps.
        /// </summary>
        private void FIFOGoods(string warehouse_code, Models.Depot.TWGoodsOutDetail wgd, Models.Depot.TWSale tws,
            int type, out decimal outTotalMoney, out long saleid)
        {
            saleid = 0;
            decimal totalmoney = 0;
            // Outstanding quantity still to be drawn. It is copied from the caller's object and
            // lowered after every batch.
            double? outnum = 0;
            string hotelcode = User.GetUser().HotelCode;
            #region
            MELREVIO.Server.Models.Depot.TWGoodsStore wgoodsstore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
            wgoodsstore.HotelCode = hotelcode;
            wgoodsstore.WarehouseCode = warehouse_code;
            // The caller's object is also the row that gets saved. Its hotel code is set here, and
            // its quantity field is overwritten with each chunk, so after the call it holds the
            // last chunk rather than the original request.
            if (type == 1)
            {
                wgoodsstore.GoodsCode = wgd.GoodsCode;
                outnum = wgd.OutNum;
                wgd.HotelCode = hotelcode;
            }
            else if (type == 2)
            {
                wgoodsstore.GoodsCode = tws.GoodsCode;
                tws.HotelCode = hotelcode;
                outnum = tws.Num;
            }
            // This store row is fetched once and the same object is lowered in memory and saved
            // after every batch. If no row exists, goodsStore is null and the first
            // UpdateInDetailAndStore call throws.
            Models.Depot.TWGoodsStore goodsStore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wgoodsstore).FirstOrDefault();
            // The batch probe also carries OutNum = 0, which SaveWStoreAllot's own batch search
            // does not set. The loop below still computes the remainder from each batch's stored
            // OutNum.
            List<Models.Depot.TWGoodsInDetail> wgoodsindetail = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetailByGoodsCode(new Models.Depot.TWGoodsInDetail { GoodsCode = wgoodsstore.GoodsCode, HotelCode = hotelcode, WarehouseCode = warehouse_code,OutNum=0});

            //遍历进货明细表
            for (int i = 0; i < wgoodsindetail.Count; i++)
            {
                //差值
                double? chazhi = wgoodsindetail[i].GoodsNum - wgoodsindetail[i].OutNum;
                // Stops once nothing is outstanding, including when the request was null or not
                // positive from the start. If the batches run out first, the loop ends with part
                // of the request undrawn and no error; callers guard against this by checking
                // StoreNum first.
                if (!((outnum.GetValueOrDefault() > 0) && (outnum != null))) { break; }
                //进货明细有足够的库存去供货,则整笔供货
                if ((chazhi >= outnum) && ((chazhi != null) && (outnum != null)))
                {
                    // This batch can cover everything still outstanding, so the saved row takes
                    // the full outstanding quantity at this batch's price.
                    if (type == 1)
                    {
                        wgd.OutNum = outnum;
                        wgd.OutPrice = wgoodsindetail[i].InPrice;
                    }
                    else if (type == 2)
                    {
                        tws.Num = outnum;
                        tws.Cost = wgoodsindetail[i].InPrice;
                        tws.Price = tws.Price;
                    }


                    // The row is saved before the batch and store are updated. With many batches
                    // the same object is saved repeatedly, each time with new quantity and price
                    // values.
                    SaveOutOrSale(wgd, tws, type, out saleid);

                    totalmoney += wgoodsindetail[i].InPrice.Value;
                    // The in-memory OutNum is raised before UpdateInDetailAndStore persists the
                    // batch. That method relies on this order.
                    wgoodsindetail[i].OutNum = wgoodsindetail[i].OutNum + outnum;
                    outnum = UpdateInDetailAndStore(outnum, goodsStore, wgoodsindetail, i, outnum);
                    // The request is fully covered, so later batches are left untouched.
                    break;
                }
                else
                {//供货整个剩余库存
                    // Partial draw: the row takes everything left in this batch. Example: request
                    // 7 against a batch with GoodsNum 10 and OutNum 5 gives chazhi 5. A row of 5
                    // is saved, the batch's OutNum becomes 10, and outnum drops to 2 for the next
                    // batch.
                    if (type == 1)
                    {
                        wgd.OutNum = chazhi;
                        wgd.OutPrice = wgoodsindetail[i].InPrice;
                    }
                    else if (type == 2)
                    {
                        tws.Num = chazhi;
                        tws.Cost = wgoodsindetail[i].InPrice;
                        tws.Price = tws.Price;
                    }
                    SaveOutOrSale(wgd, tws, type, out saleid);
                    wgoodsindetail[i].OutNum = wgoodsindetail[i].OutNum + chazhi;
                    // chazhi is passed as the amount taken, so the store drops by the batch's
                    // remainder and outnum shrinks by the same amount.
                    outnum = UpdateInDetailAndStore(outnum, goodsStore, wgoodsindetail, i, chazhi);
                }

            }

            outTotalMoney = totalmoney;
            #endregion

        }
        //出货价为0时,销售
        private long SalebyZero(MELREVIO.Server.Models.Depot.TWSale tws, long saleid, double? outnum, Models.Depot.TWGoodsStore goodsStore)
        {
            goodsStore.StoreNum = goodsStore.StoreNum - outnum;
            BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(goodsStore);
            tws.Num = outnum;
            tws.Cost = 0;
            tws.Price = tws.Price;
            saleid = BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SaveWSale(tws);
            return saleid;
        }

        /// <summary>
        /// Persists batch i, which must already have its OutNum raised by the caller. It then
        /// lowers the shared store row by the drawn quantity and by its value at this batch's
        /// InPrice, saves the store row, and returns the outstanding quantity minus what was drawn.
        /// Example: StoreNum 12, TotalAmount 30, canoutnum 4, InPrice 2.5 and outnum 7 give
        /// StoreNum 8, TotalAmount 20, and a returned outnum of 3.
        /// </summary>
        private double? UpdateInDetailAndStore(double? outnum, Models.Depot.TWGoodsStore goodsStore,
            List<Models.Depot.TWGoodsInDetail> wgoodsindetail, int i, double? canoutnum)
        {
            //更新进货明细表
            BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.UpdateWGoodsInDetail(wgoodsindetail[i]);

            //修改o_w_goods_store
            goodsStore.StoreNum = goodsStore.StoreNum - canoutnum;
            // A null InPrice makes the lifted decimal arithmetic give a null TotalAmount. A null
            // canoutnum makes the .Value read throw.
            goodsStore.TotalAmount = goodsStore.TotalAmount - ((decimal)canoutnum.Value * (wgoodsindetail[i].InPrice));

            BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(goodsStore);

            // Callers feed this result back into their loop; SaveOutAndInDetail returns it through
            // its ref parameter.
            outnum = outnum - canoutnum;
            return outnum;
        }


        /// <summary>
        /// Saves the row for one FIFO chunk. type 1 writes the out-detail; type 2 writes the sale
        /// and records its id; any other type writes nothing and leaves saleid at 0.
        /// </summary>
        private void SaveOutOrSale(MELREVIO.Server.Models.Depot.TWGoodsOutDetail wgd, MELREVIO.Server.Models.Depot.TWSale tws, int type, out long saleid)
        {
            saleid = 0;
            switch (type)
            {
                case 1:
                    BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SaveWGoodsOutDetail(wgd);
                    break;
                case 2:
                    saleid = BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SaveWSale(tws);
                    // Puts the new sale id and a comma in front of the static HotelService.accNo
                    // string. Example: accNo "12," and sale id 15 give "15,12,". With a
                    // multi-batch sale every chunk's id is added, newest first.
                    HotelService.accNo = HotelService.accNo.Insert(0, saleid + ",");
                    break;
                // Unknown type values fall through without a write, so FIFOGoods still lowers
                // batches and stock with no row recording the draw.
                default:
                    break;
            }
        }


        #endregion

        /// <summary>
        /// Header-only upsert returning "1"/"0". It neither draws stock nor checks store
        /// quantities, unlike SaveWGoodsOut.
        /// </summary>
        public string UpdateorAddWGoodsOut(Models.Depot.TWGoodsOut obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsOut wGoodsOut = new MELREVIO.Server.Models.Depot.TWGoodsOut();
                    wGoodsOut.Id = obj.Id;

                    IList<Hashtable> lstWGoodOut = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SearchWGoodsOut(wGoodsOut);
                    if (lstWGoodOut != null && lstWGoodOut.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.UpdateWGoodsOut(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SaveWGoodsOut(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SaveWGoodsOut(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 商品
        /// <summary>
        /// Loosely typed goods search. DeleteWGoodsCategory and DeleteWGoodsUnit also call the
        /// business search behind it to test whether goods still reference a category or unit.
        /// </summary>
        public IList<Hashtable> SearchWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;

                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchWGoods(wGoods);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the goods record only. Its store rows and batches are left in place.
        /// </summary>
        public bool DeleteWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.DeleteWGoods(wGoods);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Updates the goods record. The MiniSale and SaleByZero flags already copied onto store
        /// rows by GoodsIn are not changed by this.
        /// </summary>
        public bool UpdateWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.UpdateWGoods(wGoods);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveWGoods(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SaveWGoods(wGoods);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Id-probe upsert returning "1"/"0", without the duplicate-title check that SaveWGoods_in
        /// performs.
        /// </summary>
        public string UpdateorAddWGoods(MELREVIO.Server.Models.Depot.TWGoods obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoods tWGoods = new MELREVIO.Server.Models.Depot.TWGoods();
                    tWGoods.Id = obj.Id;

                    IList<Hashtable> lstWGoods = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchWGoods(tWGoods);
                    if (lstWGoods != null && lstWGoods.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.UpdateWGoods(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SaveWGoods(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SaveWGoods(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creates or edits a goods record and can enter opening stock per warehouse in the same
        /// call. For a new record it first rejects a title clash with "2". Otherwise it saves or
        /// updates the goods. Then for each detail line with a positive quantity it writes a
        /// one-line in slip through GoodsIn, and for each line with quantity 0 it makes sure a
        /// store row exists. Lines with a null or negative quantity are skipped. The method answers
        /// "2" for a clash and "1" once the loop completes.
        /// </summary>
        public string SaveWGoods_in(MELREVIO.Server.Models.Depot.TWGoods wGoods, MELREVIO.Server.Models.Depot.TWGoodsIn wGoodsIn, List<Models.Depot.TWGoodsInDetail> wGoodsInDetail,MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            try
            {
                bool success = false;
                MELREVIO.Server.Models.Hotel.THUser user = User.GetUser();
                string hotel_code = user.HotelCode;
                string creater = user.Name;
                System.DateTime time = System.DateTime.Now;
                wGoods.HotelCode = hotel_code;
                // This probe carries only hotel and title, so the clash test is by title within
                // the hotel.
                MELREVIO.Server.Models.Depot.TWGoods wGood = new MELREVIO.Server.Models.Depot.TWGoods();
                wGood.HotelCode = hotel_code;
                wGood.GoodsTitle = wGoods.GoodsTitle;

                IList<Hashtable> hasgoods = null;
                // Only new goods (Id null) are checked for a title clash. An edit goes straight to
                // UpdateWGoods.
                if (wGoods.Id == null)
                {
                    hasgoods = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.QueryWGoods(wGood, wGoods.Id.ToString());
                }
                // A clash counts only when a matching row's "stop" column is something other than
                // "-1". Matches whose stop value is "-1" do not block the save.
                if (hasgoods != null && hasgoods.Count > 0)
                {
                    foreach (Hashtable h in hasgoods)
                    {
                        if (h["stop"].ToString() != "-1")
                        {
                            return "2";
                        }
                    }
                }
                ////商品不存在，添加商品
                if (wGoods.Id == null)
                {
                    // The goods record is written before any stock line, so the store rows and
                    // batches created below can refer to its code.
                    BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SaveWGoods(wGoods);
                }
                else
                {
                    BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.UpdateWGoods(wGoods);
                }
                // The incoming slip header only receives the hotel code; each positive line below
                // builds its own header instead.
                wGoodsIn.HotelCode = hotel_code;
                //商品存在进行进货处理
                if (wGoods != null)
                {
                    #region//生成进货单信息暂时简单处理2013.11.26
                    // Each line names its own warehouse, so one call can seed stock in several
                    // warehouses.
                    foreach (var g in wGoodsInDetail)
                    {
                        //是否有录入商品信息
                        if (g.GoodsNum != null && g.GoodsNum > 0)
                        {
                            //生成商品进货单
                            var wgoodIn = new MELREVIO.Server.Models.Depot.TWGoodsIn();
                            // A new WRKD serial is drawn for each positive line, so n such lines
                            // produce n separate in slips.
                            wgoodIn.InCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.WRKD);
                            wgoodIn.WarehouseCode = g.WarehouseCode;
                            /// <summary>
                            /// 进货业务类型 1采购入库 2 期初库存 3 调拨入库 4报溢入库
                            /// </summary>
                            wgoodIn.InType = "2";
                            // Example: 12 units at InPrice 3.5 give InMoney 42. The cast of
                            // GoodsNum is safe because this branch requires a positive value.
                            wgoodIn.InMoney = (decimal)g.GoodsNum * g.InPrice;
                            // The detail line takes the slip's code so that the batch GoodsIn
                            // saves links back to this slip.
                            g.InCode = wgoodIn.InCode;
                            // Passing a single-item list makes GoodsIn save one batch, raise one
                            // store row, and save this slip.
                            GoodsIn(wgoodIn, new List<Models.Depot.TWGoodsInDetail> { g });

                        }
                        else if (g.GoodsNum == 0 && g.GoodsNum != null)
                        {
                            #region
                            //商品库存表插入或修改数据
                            MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                            wGoodsStore.HotelCode = hotel_code;
                            wGoodsStore.WarehouseCode = g.WarehouseCode;
                            wGoodsStore.GoodsCode = g.GoodsCode;
                            // A zero-quantity line writes no slip and no batch. It only makes sure
                            // the goods has a store row in that warehouse.
                            List<MELREVIO.Server.Models.Depot.TWGoodsStore> listWGood = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wGoodsStore);
                            if (listWGood.Count > 0)
                            {
                                MELREVIO.Server.Models.Depot.TWGoodsStore goodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                                goodsStore.Id = listWGood[0].Id;
                                // Adding 0 leaves an existing row's StoreNum and TotalAmount
                                // unchanged, so an existing row is simply saved back.
                                goodsStore.StoreNum = listWGood[0].StoreNum + g.GoodsNum;
                                goodsStore.TotalAmount = listWGood[0].TotalAmount + (g.InPrice * (decimal)g.GoodsNum.Value);

                                BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(goodsStore);
                            }
                            else
                            {
                                // The new row starts at quantity 0 and value 0. Unlike GoodsIn,
                                // this path does not copy the goods record's MiniSale and
                                // SaleByZero flags.
                                MELREVIO.Server.Models.Depot.TWGoodsStore goodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                                goodsStore.StoreNum = g.GoodsNum;
                                goodsStore.TotalAmount = (decimal)g.GoodsNum.Value * (g.InPrice ?? 0);
                                goodsStore.WarehouseCode = g.WarehouseCode;
                                goodsStore.HotelCode = hotel_code;
                                goodsStore.GoodsCode = g.GoodsCode;
                                BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SaveWGoodsStore(goodsStore);
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
                if (success == false)
                {
                    return "1";//"保存成功";
                }
                else
                {
                    return "0";//"保存失败";
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        #endregion

        #region 商品库存
        /// <summary>
        /// SaleByZero on the filter is forced to 0 before the query, whatever value the client
        /// sent. The goods model and its business object serve this stock listing.
        /// </summary>
        public IList<Hashtable> SelectTWGoodsStore(MELREVIO.Server.Models.Depot.TWGoods wGoods)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoods.HotelCode = hotelCode;
                wGoods.SaleByZero = 0;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SelectTWGoodsStore(wGoods);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Typed store rows for the current hotel. GoodsIn and FIFOGoods call the same business
        /// search internally.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWGoodsStore> SearchWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wGoodsStore);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.QueryWGoodsStore(wGoodsStore);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Store listing from the business layer's QueryInventoryAlarm, scoped to the current
        /// hotel.
        /// </summary>
        public IList<Hashtable> QueryInventoryAlarm(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.QueryInventoryAlarm(wGoodsStore);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.DeleteWGoodsStore(wGoodsStore);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes the store row directly. No batch is added or consumed with it.
        /// </summary>
        public bool UpdateWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(wGoodsStore);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore wGoodsStore)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wGoodsStore.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SaveWGoodsStore(wGoodsStore);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public string UpdateorAddWGoodsStore(MELREVIO.Server.Models.Depot.TWGoodsStore obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsStore tWGoodsStore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                    tWGoodsStore.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWGoodsStore> lstGoodsStore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(tWGoodsStore);
                    if (lstGoodsStore != null && lstGoodsStore.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SaveWGoodsStore(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SaveWGoodsStore(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 商品单位
        /// <summary>
        /// The goods-unit wrappers set no hotel code. Units are searched, saved and updated exactly
        /// as the client sends them.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWGoodsUnit> SearchWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit)
        {
            try
            {
                List<MELREVIO.Server.Models.Depot.TWGoodsUnit> lstWGoodsUnit;
                lstWGoodsUnit = BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.SearchWGoodsUnit(wGoodsUnit);
                return lstWGoodsUnit;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.SaveWGoodsUnit(wGoodsUnit);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        public bool UpdateWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.UpdateWGoodsUnit(wGoodsUnit);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Refuses to delete a unit that any goods record still references, returning false. That
        /// false looks the same to the caller as a failed delete. The probe sets only UnitCode, so
        /// goods are matched without a hotel filter.
        /// </summary>
        public bool DeleteWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit wGoodsUnit)
        {
            try
            {
                //商品中已被引用，不允许删除
                MELREVIO.Server.Models.Depot.TWGoods wGoods = new Models.Depot.TWGoods();
                wGoods.UnitCode = wGoodsUnit.UnitCode;
                IList<Hashtable> goodslist = BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SearchWGoods(wGoods);
                if (goodslist.Count > 0)
                {
                    return false;
                }
                return BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.DeleteWGoodsUnit(wGoodsUnit);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Id-probe upsert for units returning "1"/"0", with no hotel scoping on either the probe
        /// or the write.
        /// </summary>
        public string UpdateorAddWGoodsUnit(MELREVIO.Server.Models.Depot.TWGoodsUnit obj)
        {
            try
            {
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWGoodsUnit tWGoodUnit = new MELREVIO.Server.Models.Depot.TWGoodsUnit();
                    tWGoodUnit.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWGoodsUnit> lstWGoodsUnit = BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.SearchWGoodsUnit(tWGoodUnit);
                    if (lstWGoodsUnit != null && lstWGoodsUnit.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.UpdateWGoodsUnit(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.SaveWGoodsUnit(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WGoodsUnitBusiness.SaveWGoodsUnit(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region 商品报溢
        /// <summary>
        /// The loss/overflow detail wrappers pass the model through without a hotel code.
        /// SaveWLossOverflow is the path that also moves stock.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWLossOverflowDetail> SearchWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SearchWLossOverflowDetail(wLossOverflowDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.DeleteWLossOverflowDetail(wLossOverflowDetail);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        public bool UpdateWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.UpdateWLossOverflowDetail(wLossOverflowDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail wLossOverflowDetail)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SaveWLossOverflowDetail(wLossOverflowDetail);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Id-probe upsert for detail lines returning "1"/"0". It does not move stock.
        /// </summary>
        public string UpdateorAddWLossOverflowDetail(MELREVIO.Server.Models.Depot.TWLossOverflowDetail obj)
        {
            try
            {
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWLossOverflowDetail tWLossOverflwDetail = new MELREVIO.Server.Models.Depot.TWLossOverflowDetail();
                    tWLossOverflwDetail.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWLossOverflowDetail> lstWLossOverflowDetail = BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SearchWLossOverflowDetail(tWLossOverflwDetail);
                    if (lstWLossOverflowDetail != null && lstWLossOverflowDetail.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.UpdateWLossOverflowDetail(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SaveWLossOverflowDetail(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SaveWLossOverflowDetail(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Voucher headers for the current hotel as Hashtable rows.
        /// </summary>
        public IList<Hashtable> SearchWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wLossOverflow.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.SearchWLossOverflow(wLossOverflow);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wLossOverflow.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.QueryWLossOverflow(wLossOverflow);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wLossOverflow.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.DeleteWLossOverflow(wLossOverflow);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wLossOverflow.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.UpdateWLossOverflow(wLossOverflow);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Records a stock-count voucher and moves stock to match. VoucherType 1 draws each line
        /// out through FIFO and saves one out slip of OutType "4". VoucherType 2 adds each line
        /// back as a new batch priced like the goods' last batch and saves one in slip of InType
        /// "4" through GoodsIn. For any other type the detail lines are still saved, but no stock
        /// moves. The voucher header is saved last, and it decides whether the transaction is
        /// completed.
        /// </summary>
        public bool SaveWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow wLossOverflow, List<MELREVIO.Server.Models.Depot.TWLossOverflowDetail> wLossOverflowDetail)
        {
            try
            {
                // Completion is reached only when the header saves. A false result, or any
                // exception, disposes the scope without Complete, so work enlisted in the ambient
                // transaction rolls back.
                using (TransactionScope scope = new TransactionScope())
                {
                    MELREVIO.Server.Models.Hotel.THUser user = User.GetUser();
                    string hotelCode = user.HotelCode;
                    string creater = user.Name;
                    System.DateTime time = System.DateTime.Now;
                    wLossOverflow.HotelCode = hotelCode;
                    //生成商品出库表记录
                    var wgoodout = new MELREVIO.Server.Models.Depot.TWGoodsOut();
                    // Both serials are drawn up front, whatever the voucher type. Only the one
                    // matching the type ends up on a saved slip.
                    wgoodout.OutCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.WCKD);
                    var wgoodin = new Models.Depot.TWGoodsIn();
                    wgoodin.InCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.WRKD);
                    decimal out_total_money = 0;//报损出库价格
                    decimal in_total_money = 0;
                    List<Models.Depot.TWGoodsInDetail> wgoodin_detailList = new List<Models.Depot.TWGoodsInDetail>();
                    List<string> listerr = new List<string>();
                    // Lines are validated and applied one at a time, not validated all first as in
                    // SaveWGoodsOut. A failure on a later line relies on the transaction scope to
                    // undo the earlier lines.
                    foreach (var w in wLossOverflowDetail)
                    {
                        //盘亏必须判断库存数量
                        if (wLossOverflow.VoucherType != 2)
                        {
                            // Every type except 2 is checked against the store quantity. Type 2
                            // only adds stock, so it skips the check.
                            compareStoreNumAndOut(listerr, w.GoodsCode, w.Num, wLossOverflow.WarehouseCode);
                        }
                        //若存在错误信息，路由跳出
                        if (listerr.Count > 0)
                        {
                            // Throwing here leaves the using block without Complete. The catch
                            // then rethrows only the message.
                            throw new Exception(listerr[0].ToString());
                        }
                        // The detail row is saved before its stock move, so a failure in the move
                        // is undone only through the transaction scope.
                        BusinessDataAccessFacade.BusinessFacade.WLossOverflowDetailBusiness.SaveWLossOverflowDetail(w);
                        if (wLossOverflow.VoucherType == 1) //盘亏
                        {
                            // The out-detail takes the shared out slip code. FIFOGoods may then
                            // save it several times, once per batch drawn from.
                            var out_detail_model = new Models.Depot.TWGoodsOutDetail();
                            out_detail_model.OutCode = wgoodout.OutCode;
                            out_detail_model.GoodsCode = w.GoodsCode;
                            out_detail_model.HotelCode = hotelCode;
                            out_detail_model.OutNum = w.Num;
                            decimal out_tmpmoney = 0;
                            // GoodsOut runs FIFOGoods in type 1 mode. Its money output is added
                            // into out_total_money, which becomes the out slip's OutPrice.
                            GoodsOut(wLossOverflow.WarehouseCode, out_detail_model, out out_tmpmoney);
                            out_total_money += out_tmpmoney;//出库插入的商品总价
                        }
                        else if (wLossOverflow.VoucherType == 2) //盘盈
                        {
                            //报溢插入商品入库明细表数据
                            var in_detail_model = new MELREVIO.Server.Models.Depot.TWGoodsInDetail();
                            in_detail_model.InCode = wgoodin.InCode;
                            in_detail_model.GoodsCode = w.GoodsCode;
                            // Looks up earlier batches of this goods in the voucher's warehouse.
                            // This search has no OutNum filter, so consumed batches count as price
                            // sources too.
                            List<Models.Depot.TWGoodsInDetail> inlist = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetailByGoodsCode(new Models.Depot.TWGoodsInDetail { HotelCode = hotelCode, GoodsCode = w.GoodsCode, WarehouseCode = wLossOverflow.WarehouseCode });
                            if (inlist.Count > 0)
                            {
                                // The price is taken from the last batch in the order the search
                                // returns. An overflow is valued at that batch's cost.
                                in_detail_model.InPrice = inlist.LastOrDefault().InPrice;
                            }
                            else
                            {
                                // Goods with no batch in this warehouse cannot be reported as
                                // overflow, because there is no price to value them at.
                                throw new Exception("无进货记录商品不允许报溢操作！");
                            }
                            in_detail_model.GoodsNum = w.Num;
                            in_detail_model.HotelCode = hotelCode;
                            in_detail_model.WarehouseCode = wLossOverflow.WarehouseCode;
                            in_detail_model.OutNum = 0;
                            // Example: 3 units with a last batch price of 4.0 add 12 to
                            // in_total_money. A null Num or InPrice makes the .Value reads throw.
                            in_total_money += in_detail_model.InPrice.Value * (decimal)w.Num.Value;
                            wgoodin_detailList.Add(in_detail_model);
                        }
                    }
                    // Slip headers are saved after every line has been applied, so their totals
                    // cover all lines.
                    if (wLossOverflow.VoucherType == 1)
                    {
                        wgoodout.OutTime = time;

                        wgoodout.OutPrice = out_total_money;
                        wgoodout.OutWarehouseCode = wLossOverflow.WarehouseCode;
                        wgoodout.OutType = "4";
                        wgoodout.HotelCode = hotelCode;
                        wgoodout.Creater = creater;
                        // The out slip is saved directly. Its detail rows were already written one
                        // by one by FIFOGoods.
                        BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SaveWGoodsOut(wgoodout);

                    }
                    else if (wLossOverflow.VoucherType == 2)
                    {
                        //3.商品入库单一表单一数据       
                        wgoodin.WarehouseCode = wLossOverflow.WarehouseCode;
                        wgoodin.InTime = time;
                        wgoodin.InType = "4";
                        wgoodin.InMoney = in_total_money;
                        wgoodin.HotelCode = hotelCode;
                        wgoodin.Creater = creater;
                        // GoodsIn saves the collected batches, raises the warehouse's store row
                        // per line, and saves this in slip. The batches already carry
                        // WarehouseCode, so later FIFO draws can find them.
                        GoodsIn(wgoodin, wgoodin_detailList);
                    }
                    // The voucher header is written last. Its result both completes the scope and
                    // is the method's return value.
                    bool saved = BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.SaveWLossOverflow(wLossOverflow);
                    if (saved)
                    {
                        scope.Complete();
                    }
                    return saved;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Adds one message to listerr when a line cannot be served. One message says the goods has
        /// no store row in this hotel and warehouse; the other says the requested quantity is
        /// larger than StoreNum. Both are built from the goods title. Nothing is thrown here;
        /// callers decide what to do with the list.
        /// </summary>
        private void compareStoreNumAndOut(List<string> listerr, string goodsCode, double? outnum, string warehouseCode)
        {
            MELREVIO.Server.Models.Depot.TWGoodsStore goodsstore = new Models.Depot.TWGoodsStore();
            goodsstore.GoodsCode = goodsCode;
            goodsstore.HotelCode = User.GetUser().HotelCode;
            goodsstore.WarehouseCode = warehouseCode;
            var goodsstorelist = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(goodsstore);
            if (goodsstorelist.Count <= 0)
            {
                var goods = new Models.Depot.TWGoods();
                goods.GoodsCode = goodsCode;
                // The title lookup expects the goods record to exist. A null from FirstOrDefault
                // makes the .GoodsTitle read throw.
                goods = SearchTWGoods(goods).FirstOrDefault();
                listerr.Add(goods.GoodsTitle + "不存在！");
                return;
            }

            // Strictly greater is required, so asking for exactly the stored amount passes: outnum
            // 5 with StoreNum 5 adds nothing. A null quantity on either side also adds nothing.
            // Only the first store row returned is compared.
            if ((outnum > goodsstorelist[0].StoreNum) && (outnum != null) && (goodsstorelist[0].StoreNum != null))
            {
                var goods = new Models.Depot.TWGoods();
                goods.GoodsCode = goodsCode;
                goods = SearchTWGoods(goods).FirstOrDefault();
                listerr.Add(goods.GoodsTitle + "库存数量不够！");
            }
        }
        /// <summary>
        /// Header-only upsert returning "1"/"0". It moves no stock, and its Id probe carries no
        /// hotel code.
        /// </summary>
        public string UpdateorAddWLossOverflow(MELREVIO.Server.Models.Depot.TWLossOverflow obj)
        {
            try
            {
                obj.HotelCode = User.GetUser().HotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWLossOverflow tWLossOverflow = new MELREVIO.Server.Models.Depot.TWLossOverflow();
                    tWLossOverflow.Id = obj.Id;

                    IList<Hashtable> lstWLossOverflow = BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.SearchWLossOverflow(tWLossOverflow);
                    if (lstWLossOverflow != null && lstWLossOverflow.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.UpdateWLossOverflow(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.SaveWLossOverflow(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WLossOverflowBusiness.SaveWLossOverflow(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 库存 销售
        /// <summary>
        /// Sale rows for the current hotel as Hashtable rows.
        /// </summary>
        public IList<Hashtable> SearchWSale(MELREVIO.Server.Models.Depot.TWSale wSale)
        {
            try
            {
                wSale.HotelCode = User.GetUser().HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SearchWSale(wSale);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Sale listing driven by a TwSaleAccount filter, scoped to the current hotel.
        /// </summary>
        public IList<Hashtable> SearWSaleByAccount(TwSaleAccount wSaleAccount)
        {
            try
            {
                wSaleAccount.HotelCode = User.GetUser().HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SearWSaleByAccount(wSaleAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 销售汇总明细报表
        /// </summary>
        /// <param name="wSaleAccount"></param>
        /// <returns></returns>
        public IList<Hashtable> SearWSaleTotal(TWSaleTotal wSaleAccount)
        {
            try
            {
                wSaleAccount.HotelCode = User.GetUser().HotelCode;
                
                return BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SearWSaleTotal(wSaleAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool DeleteWSale(MELREVIO.Server.Models.Depot.TWSale wSale)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSale.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.DeleteWSale(wSale);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateWSale(MELREVIO.Server.Models.Depot.TWSale wSale)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSale.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.UpdateWSale(wSale);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Writes one sale row with no FIFO draw and no stock decrease; GoodsSale is the path that
        /// does both. The business save returns a long, which Utils.longtobool turns into the bool
        /// result.
        /// </summary>
        public bool SaveWSale(MELREVIO.Server.Models.Depot.TWSale wSale)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSale.HotelCode = hotelCode;
                return MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SaveWSale(wSale));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Id-probe upsert for sales. The insert branches convert the returned long with
        /// Utils.longtobool before mapping it to "1"/"0".
        /// </summary>
        public string UpdateorAddWSale(MELREVIO.Server.Models.Depot.TWSale obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWSale tWSale = new MELREVIO.Server.Models.Depot.TWSale();
                    tWSale.Id = obj.Id;

                    IList<Hashtable> lstWSale = BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SearchWSale(tWSale);
                    if (lstWSale != null && lstWSale.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.UpdateWSale(obj);
                    }
                    else
                    {
                        result = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SaveWSale(obj));
                    }
                }
                else
                {
                    result = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.WSaleBusiness.SaveWSale(obj));
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region 仓库调拨主表
        /// <summary>
        /// Typed transfer headers for the current hotel.
        /// </summary>
        public List<MELREVIO.Server.Models.Depot.TWStoreAllot> SearchWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wStoreAllot.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.SearchWStoreAllot(wStoreAllot);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }

        }

        public IList<Hashtable> QueryWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wStoreAllot.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.QueryWStoreAllot(wStoreAllot);
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
        }

        /// <summary>
        /// Deletes the transfer header only. The out slip, in slip, batches and store changes made
        /// by SaveWStoreAllot stay in place.
        /// </summary>
        public bool DeleteWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wStoreAllot.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.DeleteWStoreAllot(wStoreAllot);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Header-only transfer update.
        /// </summary>
        public bool UpdateWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wStoreAllot.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.UpdateWStoreAllot(wStoreAllot);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Moves goods from OutWareCode to InWareCode at batch cost. For each line it checks stock,
        /// saves the allot detail, then walks the source batches. Every chunk drawn becomes an
        /// out-detail row and a matching in-detail row priced at the same batch's InPrice. After
        /// all lines, GoodsIn receives the collected in-details into the target warehouse (InType
        /// "3"), and an out slip (OutType "3") records the same total. The transfer header is saved
        /// last and decides the outcome: Core.Common.Constants SUCCESS with Complete, or FAILURE
        /// without it.
        /// </summary>
        public string SaveWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot, List<MELREVIO.Server.Models.Depot.TWAllotDetail> wAllotDetail)
        {
            try
            {
                // Every write below, including the serial fetches and both slips, runs inside this
                // scope. An exception or a FAILURE result leaves the scope uncompleted.
                using (TransactionScope scope = new TransactionScope())
                {
                    MELREVIO.Server.Models.Hotel.THUser user = User.GetUser();
                    string hotel_code = user.HotelCode;
                    string creater = user.Name;
                    System.DateTime time = System.DateTime.Now;
                    //生成进货表信息
                    var wgoodsIn = new MELREVIO.Server.Models.Depot.TWGoodsIn();
                    // One in slip and one out slip cover the whole transfer. Their codes are drawn
                    // before any line is processed, and every detail row refers to them.
                    wgoodsIn.InCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.WRKD);
                    List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> listWInDetail = new List<MELREVIO.Server.Models.Depot.TWGoodsInDetail>();
                    //生成出货表信息
                    var wgoodsOut = new MELREVIO.Server.Models.Depot.TWGoodsOut();
                    wgoodsOut.OutCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.WCKD);
                    System.Nullable<decimal> totalmoney = 0;
                    foreach (MELREVIO.Server.Models.Depot.TWAllotDetail w in wAllotDetail)
                    {
                        w.HotelCode = hotel_code;
                        //1.进销存发生表进行减少
                        var TWGoodsstore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(new MELREVIO.Server.Models.Depot.TWGoodsStore { GoodsCode = w.GoodsCode, WarehouseCode = wStoreAllot.OutWareCode, HotelCode = hotel_code }).FirstOrDefault();
                        // A missing store row, or a StoreNum smaller than the requested GoodsNum,
                        // aborts the whole transfer with LOWSTORE. An equal amount is allowed.
                        if (TWGoodsstore == null || TWGoodsstore.StoreNum < w.GoodsNum)
                        {

                            throw new Exception(MELREVIO.Server.Core.Common.Constants.LOWSTORE);
                        }
                        // The allot detail row is saved before its batches are drawn.
                        BusinessDataAccessFacade.BusinessFacade.WAllotDetailBusiness.SaveWAllotDetail(w);
                        //FIFO方式
                        double? outnum = 0;
                        MELREVIO.Server.Models.Depot.TWGoodsStore wgoodstore = new MELREVIO.Server.Models.Depot.TWGoodsStore();
                        wgoodstore.HotelCode = hotel_code;
                        wgoodstore.WarehouseCode = wStoreAllot.OutWareCode;//出库仓库
                        /// 出货表	
                        MELREVIO.Server.Models.Depot.TWGoodsOutDetail wgoodsoutdetail = new MELREVIO.Server.Models.Depot.TWGoodsOutDetail();

                        wgoodsoutdetail.OutCode = wgoodsOut.OutCode;
                        wgoodsoutdetail.GoodsCode = w.GoodsCode;
                        wgoodsoutdetail.OutNum = w.GoodsNum;
                        wgoodsoutdetail.HotelCode = hotel_code;
                        wgoodstore.GoodsCode = wgoodsoutdetail.GoodsCode;


                        // outnum tracks how much of this line is still to be moved. It reaches 0
                        // once enough batches have been drawn.
                        outnum = wgoodsoutdetail.OutNum;
                        wgoodsoutdetail.HotelCode = hotel_code;
                        // This is a second read of the source store row. This object, not the one
                        // checked above, is the one UpdateInDetailAndStore lowers and saves after
                        // each chunk.
                        MELREVIO.Server.Models.Depot.TWGoodsStore goodsStore = BusinessDataAccessFacade.BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(wgoodstore).FirstOrDefault();
                        // Unlike FIFOGoods, this batch search sets no OutNum filter. Exhausted
                        // batches are skipped by the chazhi > 0 test below instead.
                        List<MELREVIO.Server.Models.Depot.TWGoodsInDetail> wgoodsindetail = BusinessDataAccessFacade.BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetailByGoodsCode(new MELREVIO.Server.Models.Depot.TWGoodsInDetail { GoodsCode = wgoodsoutdetail.GoodsCode, HotelCode = hotel_code, WarehouseCode = wStoreAllot.OutWareCode });
                        //遍历进货明细表
                        for (int i = 0; i < wgoodsindetail.Count; i++)
                        {
                            double? chazhi = wgoodsindetail[i].GoodsNum - wgoodsindetail[i].OutNum;
                            // A batch is used only when it still has stock and the line is not yet
                            // covered. There is no break, so after outnum reaches 0 the remaining
                            // batches are passed over by this test.
                            if ((chazhi > 0) && (chazhi != null) && (outnum != 0))
                            {
                                // Example: moving 7 when the first batch has 5 left at 2.0 and the
                                // second has 10 left at 3.0. The first batch takes the else branch
                                // with 5, the second covers the remaining 2 here, and the total
                                // money becomes 5×2.0 + 2×3.0 = 16.
                                if ((chazhi >= outnum) && ((chazhi != null) && (outnum != null)))
                                {
                                    wgoodsoutdetail.OutNum = outnum;
                                    // outnum is passed both by ref and as the drawn amount. The
                                    // ref copy receives the new outstanding value, 0 on this path.
                                    SaveOutAndInDetail(wStoreAllot, hotel_code, wgoodsIn, listWInDetail, ref totalmoney, w, ref outnum, wgoodsoutdetail, goodsStore, wgoodsindetail, i, outnum);
                                }
                                else
                                {//供货整个剩余库存
                                    // The out-detail row for this chunk takes everything left in
                                    // the batch.
                                    wgoodsoutdetail.OutNum = chazhi;
                                    SaveOutAndInDetail(wStoreAllot, hotel_code, wgoodsIn, listWInDetail, ref totalmoney, w, ref outnum, wgoodsoutdetail, goodsStore, wgoodsindetail, i, chazhi);
                                }
                            }

                        }
                    }
                    // The in slip goes to the target warehouse, and its InMoney equals the cost
                    // drawn from the source, so value is carried across unchanged.
                    wgoodsIn.WarehouseCode = wStoreAllot.InWareCode;
                    wgoodsIn.InTime = time;
                    wgoodsIn.InType = "3";
                    wgoodsIn.HotelCode = hotel_code;
                    wgoodsIn.Creater = creater;
                    wgoodsIn.InMoney = totalmoney;
                    // GoodsIn raises the target warehouse's store row once per collected chunk and
                    // saves each chunk as a fresh batch there, keeping the source batch prices.
                    GoodsIn(wgoodsIn, listWInDetail);

                    wgoodsOut.OutWarehouseCode = wStoreAllot.OutWareCode;
                    wgoodsOut.OutTime = time;
                    wgoodsOut.OutType = "3";
                    wgoodsOut.HotelCode = hotel_code;
                    wgoodsOut.Creater = creater;
                    // OutPrice is the same total as the in slip's InMoney. Rebate is fixed at 100
                    // here rather than left to a default.
                    wgoodsOut.OutPrice = (decimal)totalmoney;
                    wgoodsOut.Rebate = 100;
                    BusinessDataAccessFacade.BusinessFacade.WGoodsOutBusiness.SaveWGoodsOut(wgoodsOut);

                    //从主表最后插入数据库
                    wStoreAllot.HotelCode = hotel_code;
                    wStoreAllot.Creater = creater;
                    // The header is written last. Only its success completes the scope, so a false
                    // result undoes the slips, batches and store changes above.
                    bool success = BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.SaveWStoreAllot(wStoreAllot);
                    if (success)
                    {
                        scope.Complete();
                        return MELREVIO.Server.Core.Common.Constants.SUCCESS;// "保存成功";
                    }
                    // Returning FAILURE inside the using block disposes the scope uncompleted.
                    return MELREVIO.Server.Core.Common.Constants.FAILURE;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Records one chunk of a transfer. It saves the out-detail at the source batch's price,
        /// queues an in-detail for the target warehouse with the same quantity and price, adds the
        /// chunk's value to the running total, and persists the source batch and store through
        /// UpdateInDetailAndStore. The caller must have set outdetail.OutNum to canoutnum, since
        /// the total is computed from OutNum.
        /// </summary>
        private void SaveOutAndInDetail(MELREVIO.Server.Models.Depot.TWStoreAllot wStoreAllot, string hotelCode,
            Models.Depot.TWGoodsIn goodsin, List<Models.Depot.TWGoodsInDetail> goodsindetail, ref System.Nullable<decimal> totalMoney,
            MELREVIO.Server.Models.Depot.TWAllotDetail _wAllotDetail, ref double? outnum,
            MELREVIO.Server.Models.Depot.TWGoodsOutDetail outdetail, Models.Depot.TWGoodsStore goodsStore,
             List<Models.Depot.TWGoodsInDetail> wgoodsindetail, int i, double? canoutnum)
        {
            // The out-detail object is shared by all chunks of a line and saved again for each
            // one, with that chunk's price.
            outdetail.OutPrice = wgoodsindetail[i].InPrice;
            BusinessDataAccessFacade.BusinessFacade.WGoodsOutDetailBusiness.SaveWGoodsOutDetail(outdetail);
            //sum总价
            MELREVIO.Server.Models.Depot.TWGoodsInDetail wgoodindetail = new MELREVIO.Server.Models.Depot.TWGoodsInDetail();
            wgoodindetail.InCode = goodsin.InCode;
            wgoodindetail.GoodsCode = _wAllotDetail.GoodsCode;
            // The queued in-detail has the same quantity as the out-detail, so the target gains
            // exactly what the source loses.
            wgoodindetail.GoodsNum = canoutnum;
            wgoodindetail.HotelCode = hotelCode;
            wgoodindetail.WarehouseCode = wStoreAllot.InWareCode;
            wgoodindetail.InPrice = wgoodsindetail[i].InPrice;
            goodsindetail.Add(wgoodindetail);

            // Example: a chunk of 5 at InPrice 2.0 adds 10 to totalMoney. A null InPrice leaves
            // the lifted sum null.
            totalMoney = totalMoney + (wgoodsindetail[i].InPrice * (decimal)outdetail.OutNum.Value);
            wgoodsindetail[i].OutNum = wgoodsindetail[i].OutNum + canoutnum;
            // The source batch's OutNum is raised first, because UpdateInDetailAndStore saves the
            // batch as it finds it.
            outnum = UpdateInDetailAndStore(outnum, goodsStore, wgoodsindetail, i, canoutnum);
        }

        /// <summary>
        /// Header-only upsert returning "1"/"0". It moves no stock.
        /// </summary>
        public string UpdateorAddWStoreAllot(MELREVIO.Server.Models.Depot.TWStoreAllot obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWStoreAllot tWStore = new MELREVIO.Server.Models.Depot.TWStoreAllot();
                    tWStore.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWStoreAllot> lstStoreAllot = BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.SearchWStoreAllot(tWStore);
                    if (lstStoreAllot != null && lstStoreAllot.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.UpdateWStoreAllot(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.SaveWStoreAllot(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WStoreAllotBusiness.SaveWStoreAllot(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion
        #endregion

        #region 供应商
        public List<MELREVIO.Server.Models.Depot.TWSupplier> SearchWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSupplier.HotelCode = hotelCode;
                List<MELREVIO.Server.Models.Depot.TWSupplier> lstWSupplier;
                lstWSupplier = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SearchWSupplier(wSupplier,null);
                return lstWSupplier;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts a supplier without the duplicate-title check and without the opening schedule
        /// row that UpdateorAddWSupplier creates.
        /// </summary>
        public bool SaveWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSupplier.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SaveWSupplier(wSupplier);

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSupplier.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.UpdateWSupplier(wSupplier);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Removes the supplier's account rows for this hotel, then the supplier itself. The method
        /// returns only the supplier delete's result; the account delete's result is not checked.
        /// </summary>
        public bool DeleteWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSupplier.HotelCode = hotelCode;
                //删除供应商资金账
                MELREVIO.Server.Models.Depot.TWUnitAccount deleteModel = new Models.Depot.TWUnitAccount();
                deleteModel.SupplierCode = wSupplier.SupplierCode;
                deleteModel.HotelCode = hotelCode;
                // The probe matches account rows by supplier code and hotel.
                BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.DeleteWUnitAccount(deleteModel);
                return BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.DeleteWSupplier(wSupplier);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Creates or edits a supplier, returning "1", "0" or ERROR2 for a title clash in the
        /// hotel. A new supplier also gets a supplier schedule row, written before the supplier.
        /// wSS must not be null, because it is stamped on both paths even though edits never save
        /// it.
        /// </summary>
        public string UpdateorAddWSupplier(MELREVIO.Server.Models.Depot.TWSupplier obj, MELREVIO.Server.Models.Depot.TWSupplierSchedule wSS)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                // The schedule row is stamped even on the edit path, where it is never written.
                wSS.HotelCode = hotelCode;
                bool result = false;
                List<MELREVIO.Server.Models.Depot.TWSupplier> lstWSupplier;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWSupplier tWSupplier = new MELREVIO.Server.Models.Depot.TWSupplier();
                    tWSupplier.HotelCode = hotelCode;
                    tWSupplier.SupplierTitle = obj.SupplierTitle;
                    // The clash search carries hotel, title and this supplier's Id. Only a
                    // non-null, empty result leads to a plain update.
                    lstWSupplier = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SearchWSupplier(tWSupplier, obj.Id.ToString());
                    if (lstWSupplier != null && lstWSupplier.Count <= 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.UpdateWSupplier(obj);
                    }
                    else
                    {
                        // Re-searches by hotel and title with no Id. A match means another
                        // supplier already uses the title.
                        tWSupplier.HotelCode = hotelCode;
                        tWSupplier.SupplierTitle = obj.SupplierTitle;
                        lstWSupplier = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SearchWSupplier(tWSupplier, null);
                        if (lstWSupplier.Count > 0)
                        {
                            return MELREVIO.Server.Common.Constants.ERROR2;
                            
                        }
                        // An edit that falls through to here inserts a new supplier row rather
                        // than updating.
                        result = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SaveWSupplier(obj);
                    }
                }
                else
                {
                    MELREVIO.Server.Models.Depot.TWSupplier tWSupplier = new MELREVIO.Server.Models.Depot.TWSupplier();
                    tWSupplier.HotelCode = hotelCode;
                    tWSupplier.SupplierTitle = obj.SupplierTitle;
                    // The QCID serial is drawn before the duplicate check, so it is fetched even
                    // when ERROR2 is returned.
                    wSS.InitialId = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.QCID);
                    //重复测试
                    var lstS = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SearchWSupplier(tWSupplier, null);
                    if (lstS.Count > 0)
                    {
                        return MELREVIO.Server.Common.Constants.ERROR2;
                    }

                    // Unlike SaveWSupplierSchedule, this path does not set the schedule's
                    // CreateTime.
                    BusinessDataAccessFacade.BusinessFacade.WSupplierScheduleBusiness.SaveWSupplierSchedule(wSS);
                    result = BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.SaveWSupplier(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryWSupplier(MELREVIO.Server.Models.Depot.TWSupplier wSupplier)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wSupplier.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSupplierBusiness.QueryWSupplier(wSupplier);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 业务相关往来账
        public List<MELREVIO.Server.Models.Depot.TWUnitAccount> SearchWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SearchWUnitAccount(wUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds one payable row per row of the first query. For each supplier it finds the first
        /// schedule row; if there is one, its CreateTime becomes a start filter. It then reruns the
        /// payable query for that single supplier and takes the first row. When nothing comes back,
        /// a row is added with the supplier's code and title and 0 for each of cg, th, fk and tk.
        /// The caller's own filter fields apply only to the first query.
        /// </summary>
        public IList<Hashtable> SelectTWAccountsPayable(TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                MELREVIO.Server.Models.Depot.TWSupplier wSupp = new Models.Depot.TWSupplier();
                IList<Hashtable> list = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SelectTWAccountsPayable(wUnitAccount);
                var result = new List<Hashtable>();
                // Each row must have supplier_code and supplier_title values. A null value makes
                // .ToString() throw.
                foreach (var item in list)
                {
                    //供应商信息
                    var suppcode = item["supplier_code"].ToString();
                    var supptitle = item["supplier_title"].ToString();

                    //获取供应商开账日期
                    var suppSchedulde = new Models.Depot.TWSupplierSchedule();
                    suppSchedulde.SupplierCode = suppcode;
                    suppSchedulde.HotelCode = hotelCode;
                    // SearchWSupplierSchedule stamps the hotel again and returns Hashtable rows,
                    // so the date is read by the "CreateTime" key.
                    var supplyerSchdule = SearchWSupplierSchedule(suppSchedulde).FirstOrDefault();
                    var createTime = "";
                    var tWUnitAccount = new Models.Depot.TWUnitAccount();
                    if (supplyerSchdule!=null)
                    {
                        createTime= supplyerSchdule["CreateTime"].ToString();
                        // DateTime.Parse uses the server's current culture to read the stored
                        // value back as a date.
                        tWUnitAccount.CreateTime = DateTime.Parse(createTime);
                    }
                    //根据供应商开账日期获取信息
                   
                    tWUnitAccount.HotelCode = hotelCode;
                    tWUnitAccount.SupplierCode = suppcode;
                    // This second query is filtered only by hotel, supplier and, when present, the
                    // schedule date.
                    var unitaccount = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SelectTWAccountsPayable(tWUnitAccount).FirstOrDefault();
                    // Suppliers with no account rows still appear, with zero totals, so the result
                    // has one entry per supplier in the first list.
                    if (unitaccount == null)
                    {
                        Hashtable ht = new Hashtable();
                        ht.Add("supplier_code", suppcode);
                        ht.Add("supplier_title", supptitle);
                        ht.Add("cg", 0);
                        ht.Add("th", 0);
                        ht.Add("fk", 0);
                        ht.Add("tk", 0);
                        result.Add(ht);
                    }
                    else
                    {
                        result.Add(unitaccount);
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Account detail rows for the current hotel as Hashtable rows.
        /// </summary>
        public IList<Hashtable> SelectTWUnitAccountDetail(TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SelectTWUnitAccountDetail(wUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public bool DeleteWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.DeleteWUnitAccount(wUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.UpdateWUnitAccount(wUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Creater and CreateTime are set on the server, overriding the client's values.
        /// UpdateorAddWUnitAccount does not set them.
        /// </summary>
        public bool SaveWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount wUnitAccount)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                wUnitAccount.HotelCode = hotelCode;
                wUnitAccount.Creater = User.GetUser().Name;
                wUnitAccount.CreateTime = DateTime.Now;
                return BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(wUnitAccount);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Id-probe upsert for account rows returning "1"/"0". It stamps only the hotel code.
        /// </summary>
        public string UpdateorAddWUnitAccount(MELREVIO.Server.Models.Depot.TWUnitAccount obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool result = false;
                if (obj.Id != null)
                {
                    MELREVIO.Server.Models.Depot.TWUnitAccount tWUnit = new MELREVIO.Server.Models.Depot.TWUnitAccount();
                    tWUnit.Id = obj.Id;

                    List<MELREVIO.Server.Models.Depot.TWUnitAccount> lstWUnitAccount = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SearchWUnitAccount(tWUnit);
                    if (lstWUnitAccount != null && lstWUnitAccount.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.UpdateWUnitAccount(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(obj);
                    }
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.WUnitAccountBusiness.SaveWUnitAccount(obj);
                }
                if (result)
                    return "1";
                else
                    return "0";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// 供应商开账管理
        /// </summary>
        /// <param name="wSupplier"></param>
        /// <returns></returns>
        public IList<Hashtable> SearchWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplier)
        {
            try
            {
                // Schedule rows come back as Hashtable rows. SelectTWAccountsPayable reads their
                // "CreateTime" key.
                wSupplier.HotelCode = User.GetUser().HotelCode;
                return BusinessDataAccessFacade.BusinessFacade.WSupplierScheduleBusiness.SearchWSupplierSchedule(wSupplier);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// CreateTime and a new QCID serial in InitialId are set on the server before the insert,
        /// overriding anything the client sent.
        /// </summary>
        public bool SaveWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                obj.CreateTime = System.DateTime.Now;
                obj.InitialId = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(MELREVIO.Server.Core.Common.Constants.QCID);
                bool result = false;
                result = BusinessDataAccessFacade.BusinessFacade.WSupplierScheduleBusiness.SaveWSupplierSchedule(obj);

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// This method and DeleteWSupplierSchedule have no try/catch. Failures reach the caller
        /// with their original type rather than rewrapped.
        /// </summary>
        public bool UpdateWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplierSchedule)
        {
            wSupplierSchedule.HotelCode = User.GetUser().HotelCode;
            return BusinessDataAccessFacade.BusinessFacade.WSupplierScheduleBusiness.UpdateWSupplierSchedule(wSupplierSchedule);
        }

        /// <summary>
        /// Deletes whatever schedule rows the business layer matches for this model within the
        /// current hotel.
        /// </summary>
        public bool DeleteWSupplierSchedule(MELREVIO.Server.Models.Depot.TWSupplierSchedule wSupplierSchedule)
        {
            wSupplierSchedule.HotelCode = MELREVIO.Server.Service.Common.User.GetUser().HotelCode;
            return BusinessDataAccessFacade.BusinessFacade.WSupplierScheduleBusiness.DeleteWSupplierSchedule(wSupplierSchedule);
        }

        /// <summary>
        /// The four report methods pass parStore through without stamping a hotel code, so any
        /// scoping depends on what the caller puts in it.
        /// </summary>
        public IList<PutInOutDetailReport> SelectPutInDetailReport(ReportInPutParStore parStore)
        {
            return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SelectPutInDetailReport(parStore);
        }

        public IList<PutInOutDetailReport> SelectPutOutDetailReport(ReportInPutParStore parStore)
        {
            return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SelectPutOutDetailReport(parStore);
        }

        public IList<PutInOutSummaryReport> SelectPutInSummaryReport(ReportInPutParStore parStore)
        {
            return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SelectPutInSummaryReport(parStore);
        }
        public IList<PutInOutSummaryReport> SelectPutOutSummaryReport(ReportInPutParStore parStore)
        {
            return BusinessDataAccessFacade.BusinessFacade.WGoodsBusiness.SelectPutOutSummaryReport(parStore);
        }
    }
}
