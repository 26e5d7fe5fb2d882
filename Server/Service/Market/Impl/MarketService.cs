/*
 * Provides service operations for two kinds of hotel marketing rules: points accrual rules
 * (TMAccrule) and promotion rules (TMPromotionrule). Each operation first overwrites the incoming
 * object's HotelCode with the current user's hotel, which scopes every query, save, update and
 * delete to that hotel. It then delegates to the matching business object reached through
 * BusinessDataAccessFacade.BusinessFacade. The two UpdateorAdd methods run a duplicate check
 * before writing and report the outcome as Constants.SUCCESS, ERROR0 or ERROR2. DeleteMAccrule
 * also refuses a rule that member types still use, and any exception is rethrown as a plain
 * Exception that carries only its message.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Business.Market;
using MELREVIO.Server.Models.Market;
using System.ServiceModel;
using MELREVIO.Server.Service.Common;    
using System.Collections;
using MELREVIO.Server.Common.Util.Collection;
using MELREVIO.Server.Models.Print;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Business.Hotel.Interface;
using MELREVIO.Server.Common.Global;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common.Mvc;
using MELREVIO.Server.Common.Mvc.Ext.Json;
using System.Web.Script.Serialization;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Invoke.Impl;
using System.Xml.Serialization;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.IBusi;
using MELREVIO.Server.NewModel.Common.Model;
using MELREVIO.Server.NewModel.Common.Model.Market;

namespace MELREVIO.Server.Service.Market.Impl
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF run calls concurrently, and this class declares no fields,
    /// so each call works only on its argument and locals. IncludeExceptionDetailInFaults sends the
    /// rethrown message to the client inside the fault.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class MarketService : BaseService, IMAccruleService, IMPromotionruleService
    {

        #region  MAccrule

        /*****************************************MAccrule*************************************/
        /// <summary>
        /// 查询所有酒店积分规则
        /// </summary>
        /// <returns></returns>
        public List<TMAccrule> SearchMAccrule(TMAccrule mAccrule)
        {
            try
            {
                // The hotel code is taken from the current user rather than the request, so
                // whatever HotelCode a client sends is replaced before the search runs.
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // Passing null as the second argument means no rule Id is excluded from the
                // search, unlike the update check in UpdateorAddMAccrule, which passes the rule's
                // own Id.
                return BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(mAccrule, null);
            }
            catch (Exception ex)
            {
                // Only the message is kept; the stack trace and inner exception are lost.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="mAccrule">对象</param>
        public bool SaveMAccrule(TMAccrule mAccrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // Saves directly with no duplicate-type check; only UpdateorAddMAccrule enforces
                // one rule per accrual type per hotel.
                return BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SaveMAccrule(mAccrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="mAccrule">对象</param>
        public bool UpdateMAccrule(TMAccrule mAccrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // Updates directly with no duplicate-type check, so two rules of the same type can
                // result if callers use this method instead of UpdateorAddMAccrule.
                return BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.UpdateMAccrule(mAccrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        /// <param name="mAccrule">对象</param>
        public string DeleteMAccrule(TMAccrule mAccrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // The member-type object serves only as a search filter: the same hotel plus an
                // AccruleCode equal to the rule's Id.
                TUMemberType obj = new TUMemberType();
                obj.HotelCode = hotelCode;
                // An accrual rule still referenced by a member type (via AccruleCode = rule Id)
                // cannot be deleted and returns ERROR2.
                obj.AccruleCode = Convert.ToString(mAccrule.Id);
                // The reference check runs before the delete, so a referenced rule is never
                // touched; for example, one member type whose AccruleCode is "5" blocks deleting
                // rule 5 with ERROR2.
                List<TUMemberType> list1 = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(obj, null);
                if (list1.Count > 0)
                {
                    return Constants.ERROR2;//被其他表引用
                }
                // ERROR0 means the business layer returned false, which is distinct from ERROR2
                // for a delete that was blocked; thrown errors are rethrown below.
                bool flag = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.DeleteMAccrule(mAccrule);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 信息修改或者新增
        /// </summary>
        /// <param name="mAccrule">对象</param>
        public string UpdateorAddMAccrule(TMAccrule mAccrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // flag stays false unless a save or update actually runs and reports success, so
                // every path that reaches the end without returning ERROR2 maps to SUCCESS or
                // ERROR0.
                bool flag = false;
                // An Id that matches no stored rule is saved as new, with the same type duplicate
                // check used for plain additions.
                if (mAccrule.Id != null)
                {
                    //修改
                    TMAccrule acc = new TMAccrule();
                    acc.Id = mAccrule.Id;
                    // The rule is looked up by Id alone to decide between updating an existing
                    // rule and inserting a new one.
                    List<TMAccrule> acclist = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(acc, null);
                    if (acclist != null && acclist.Count > 0)
                    {
                        acc = new TMAccrule();
                        acc.Accruletype = mAccrule.Accruletype;
                        acc.HotelCode = mAccrule.HotelCode;
                        // The second argument excludes this rule's own Id, so a rule keeping its
                        // type does not collide with itself.
                        acclist = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(acc, mAccrule.Id.ToString());//修改时排除自身ID
                        // For example, if rule 7 is changed to a type already held by rule 9 in
                        // the same hotel, the search finds rule 9 and ERROR2 is returned without
                        // updating.
                        if (acclist.Count > 0)
                        {
                            return Constants.ERROR2;//类型已存在                        
                        }
                        flag = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.UpdateMAccrule(mAccrule);
                    }
                    else
                    {
                        acc = new TMAccrule();
                        acc.Accruletype = mAccrule.Accruletype;
                        acc.HotelCode = mAccrule.HotelCode;
                        acclist = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(acc, null);
                        if (acclist.Count > 0)
                        {
                            return Constants.ERROR2;//类型已存在
                        }
                        // This save keeps the caller's Id on the object; whether the stored record
                        // uses it is up to SaveMAccrule.
                        flag = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SaveMAccrule(mAccrule);
                    }
                }
                else
                {
                    //新增
                    TMAccrule acc = new TMAccrule();
                    acc.Accruletype = mAccrule.Accruletype;
                    acc.HotelCode = mAccrule.HotelCode;
                    // Only one rule per accrual type per hotel; a duplicate returns ERROR2 without
                    // saving.
                    List<TMAccrule> acclist = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(acc, null);//新增时只通过类型检查
                    if (acclist.Count > 0)
                    {
                        return Constants.ERROR2;//类型已存在
                    }
                    flag = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SaveMAccrule(mAccrule);
                }
                // The result codes match those of DeleteMAccrule: SUCCESS on a true result from
                // the business layer, ERROR0 on false.
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// 积分规则
        /// </summary>
        /// <returns></returns>
        public IList<Hashtable> QueryMAccrule(TMAccrule mAccrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mAccrule.HotelCode = hotelCode;
                // Returns the business layer's rows as a list of Hashtables without changing them;
                // only the hotel filter is imposed here.
                return BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.QueryMAccrule(mAccrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region MPromotionrule


        /** 查询酒店促销码转折规则 * obj 实体 */
        public List<TMPromotionrule> SearchMPromotionrule(TMPromotionrule mPromotionrule)
        {
            try
            {
                // As with accrual rules, the caller's HotelCode is replaced by the current user's
                // hotel before searching, and null means no Id is excluded.
                string hotelCode = User.GetUser().HotelCode;
                mPromotionrule.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.SearchMPromotionrule(mPromotionrule, null);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Hotel-scoped query like SearchMPromotionrule, but the rows come back as Hashtables from
        /// QueryMPromotionrule instead of typed rule objects.
        /// </summary>
        public IList<Hashtable> QueryMPromotionrule(TMPromotionrule mPromotionrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mPromotionrule.HotelCode = hotelCode;
                return BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.QueryMPromotionrule(mPromotionrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="mPromotionrule">对象</param>
        public bool SaveMPromotionrule(TMPromotionrule mPromotionrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mPromotionrule.HotelCode = hotelCode;
                // Saves with no old/new type-code duplicate check and without setting Operater,
                // both of which UpdateorAddMPromotionrule does on insert.
                return BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.SaveMPromotionrule(mPromotionrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="mPromotionrule">对象</param>
        public bool UpdateMPromotionrule(TMPromotionrule mPromotionrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mPromotionrule.HotelCode = hotelCode;
                // Updates directly without the duplicate check in UpdateorAddMPromotionrule, and
                // Operater is left as the caller sent it.
                return BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.UpdateMPromotionrule(mPromotionrule);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除信息
        /// </summary>
        /// <param name="mPromotionrule">对象</param>
        public string DeleteMPromotionrule(TMPromotionrule mPromotionrule)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                mPromotionrule.HotelCode = hotelCode;
                // Promotion rules are deleted without any reference check.
                bool flag = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.DeleteMPromotionrule(mPromotionrule);
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 信息修改或者新增
        /// </summary>
        /// <param name="obj">对象</param>
        public string UpdateorAddMPromotionrule(TMPromotionrule obj)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;
                bool flag = false;
                // acclist receives the rows from the duplicate check, while acclistNew holds the
                // result of the existence lookup by Id.
                IList<Hashtable> acclist = null;
                IList<TMPromotionrule> acclistNew = null;
                // Duplicates are judged on the old/new type code pair within the hotel.
                if (obj.Id != null)
                {
                    //修改
                    TMPromotionrule mAccrule = new TMPromotionrule();
                    mAccrule.Id = obj.Id;
                    // The existence lookup passes only the Id, with no hotel code, to decide
                    // between updating and inserting.
                    acclistNew = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.SearchMPromotionrule(mAccrule, null);
                    if (acclistNew != null && acclistNew.Count > 0)
                    {
                        mAccrule = new TMPromotionrule();
                        mAccrule.HotelCode = hotelCode;
                        mAccrule.Oldtypecode = obj.Oldtypecode;
                        mAccrule.Newtypecode = obj.Newtypecode;
                        // Excludes the rule's own Id so updating a rule without changing its codes
                        // is allowed.
                        acclist = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.QueryIsOldNewCode(mAccrule, obj.Id.ToString());//修改时排除自身ID
                        if (acclist.Count > 0)
                        {
                            return Constants.ERROR2;//类型已存在                        
                        }
                        // On update, Operater is not stamped, so the stored operator stays
                        // whatever the caller sent in obj.
                        flag = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.UpdateMPromotionrule(obj);
                    }
                    else
                    {
                        mAccrule.HotelCode = hotelCode;
                        mAccrule.Oldtypecode = obj.Oldtypecode;
                        mAccrule.Newtypecode = obj.Newtypecode;
                        acclist = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.QueryIsOldNewCode(mAccrule, null);
                        if (acclist.Count > 0)
                        {
                            return Constants.ERROR2;//类型已存在                        
                        }
                        // Operater is set from the current user's UserId only on the insert paths,
                        // here and in the branch for a new rule.
                        obj.Operater = (User.GetUser()).UserId;
                        flag = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.SaveMPromotionrule(obj);
                    }
                }
                else
                {
                    //新增
                    TMPromotionrule mAccrule = new TMPromotionrule();
                    mAccrule.HotelCode = hotelCode;
                    mAccrule.Oldtypecode = obj.Oldtypecode;
                    mAccrule.Newtypecode = obj.Newtypecode;
                    // The check for a new rule matches on hotel plus the old and new type codes;
                    // any existing row with that pair returns ERROR2 before saving.
                    acclist = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.QueryIsOldNewCode(mAccrule, null);//新增时只通过类型检查
                    if (acclist.Count > 0)
                    {
                        return Constants.ERROR2;//类型已存在
                    }
                    obj.Operater =  (User.GetUser()).UserId;
                    flag = BusinessDataAccessFacade.BusinessFacade.MPromotionruleBusiness.SaveMPromotionrule(obj);
                }
                // SUCCESS on a true result from the business layer, ERROR0 otherwise; ERROR2 means
                // a duplicate and was returned earlier.
                if (flag)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception ex)
            {
                // As in every method here, the rethrown exception keeps only the message, so the
                // original type, stack trace and inner exception do not reach the caller.
                throw new Exception(ex.Message);
            }


        }

        /*****************************************MPromotionrule END*************************************/
        #endregion
    }

    
}
