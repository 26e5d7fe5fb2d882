/*
 * Service operations for hotel departments, operators, users, user-to-hotel links and roles, each
 * a thin layer over a BusinessFacade component. Most methods first stamp the entity with the
 * current user's hotel code from User.GetUser() so reads and writes are scoped to that hotel,
 * though some methods clear it or write an empty code instead. The UpdateorAdd methods share one
 * pattern: with an Id they update a matching row or insert when none matches, and without an Id
 * they reject a duplicate with Constants.ERROR2 before inserting. Delete methods refuse with
 * ERROR2 while other records still refer to the target, and after success they also delete
 * dependent link rows. Results are reported as SUCCESS or ERROR0 strings, or as the business
 * layer's boolean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Service.Common;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店系统服务
    /// </summary>
    public partial class HotelService
    {
        #region 部门

        /// <summary>
        /// Deletes a department and then its child departments. Returns ERROR2 when an operator
        /// user still belongs to it and ERROR0 when a delete fails. A department that cannot be
        /// found counts as SUCCESS.
        /// </summary>
        public string DeleteHDept(THDept hDept)
        {
            try
            {
                // 查询条件
                string HotelCode = "";
                //hotelcode
                if (hDept.IsGroupDept == null || hDept.IsGroupDept == 0)
                {
                    // Only hotel-level departments, where IsGroupDept is null or 0, are scoped to
                    // the current user's hotel; group departments keep an empty hotel code.
                    HotelCode = User.GetUser().HotelCode;
                }

                // The resolved code is written back onto the argument because the later search,
                // delete and child lookups all read hDept.HotelCode.
                hDept.HotelCode = HotelCode;

                // 根据部门Code 到HOperID 表查找 是否有酒店操作员。
                var query = new THUser();
                query.HotelCode = HotelCode;
                query.DeptCode = hDept.DeptCode;
                // Any user in this hotel whose DeptCode matches blocks the deletion.
                var hUsers = BusinessFacade.HUserBusiness.SearchHUser(query);//根据部门编号切能删，否则提示有酒店用户关联不能删除 2013-01-18
                if (hUsers.Count > 0)
                {
                    // ERROR2 is returned before anything is deleted, so the department and its
                    // children stay intact.
                    return Constants.ERROR2;
                }
                // The department must exist under the resolved hotel code before the delete is
                // attempted.
                var list = BusinessFacade.HDeptBusiness.SearchHDept(hDept);
                if (list != null && list.Count > 0)
                {
                    bool result = BusinessFacade.HDeptBusiness.DeleteHDept(hDept);
                    if (result)
                    {
                        // 根据DeptCode 查找其子对象列表   
                        var n = BusinessFacade.HDeptBusiness.GetDeptByChildCode(hDept.DeptCode, new List<string>());

                        // GetDeptByChildCode receives the department code and an empty list to
                        // fill. Each code it yields is searched within the same hotel, and every
                        // match is deleted.
                        foreach (var item in n)
                        {
                            var hDepts = BusinessFacade.HDeptBusiness.SearchHDept(new THDept() { DeptCode = item, HotelCode = hDept.HotelCode });
                            if (hDepts != null && hDepts.Count > 0)
                            {
                                // Select is lazy, so Any runs the deletes one at a time and stops
                                // at the first that returns false. Remaining matches for that code
                                // are not attempted, and departments already deleted stay deleted
                                // when ERROR0 is returned.
                                if (hDepts.Select(hDepts1Item => BusinessFacade.HDeptBusiness.DeleteHDept(hDepts1Item)).Any(deleted => !deleted))
                                {
                                    return Constants.ERROR0;
                                }
                            }
                        }

                        return Constants.SUCCESS;
                    }
                    else
                    {
                        return Constants.ERROR0;
                    }
                }
                else
                {
                    // Reaching here means no department matched the code and hotel, which is
                    // treated as already deleted.
                    return Constants.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // Every catch in this class rethrows a new Exception holding only the message, so
                // callers do not receive the original exception type, inner exception or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Inserts or updates a department. Returns ERROR2 when a new department's name is already
        /// taken and ERROR0 when the write fails.
        /// </summary>
        public string UpdateorAddHDept(THDept obj)
        {
            try
            {
                string hotelCode = "";
                if (obj.IsGroupDept == null)
                {
                    // A missing IsGroupDept becomes 0, so the department is checked and stored as
                    // hotel-level.
                    obj.IsGroupDept = 0;
                }
                if (obj.IsGroupDept == 0)
                {
                    hotelCode = User.GetUser().HotelCode;                   
                }
                // Group departments are saved with an empty hotel code, and hotel-level ones with
                // the current user's hotel code.
                obj.HotelCode = hotelCode;
                bool flag = false;
                List<THDept> list = null;
                if (obj.Id != null)
                {
                    var h = new THDept { Id = (long)obj.Id };
                    // The existence check searches by Id alone, not by hotel.
                    list = BusinessFacade.HDeptBusiness.SearchHDept(h);
                    if (list != null && list.Count > 0)
                    {
                        flag = BusinessFacade.HDeptBusiness.UpdateHDept(obj);
                    }
                    else
                    {
                        // update硬是插入了！
                        flag = BusinessFacade.HDeptBusiness.SaveHDept(obj);
                    }
                }
                else
                {
                    // The name check is narrowed by the group flag and, for hotel-level
                    // departments, also by the current hotel code.
                    var h = new THDept { DeptName = obj.DeptName,IsGroupDept = obj.IsGroupDept };
                    if (obj.IsGroupDept == 0)
                    {
                        h.HotelCode = hotelCode;
                    }
                    list = BusinessFacade.HDeptBusiness.SearchHDept(h);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.HDeptBusiness.SaveHDept(obj);
                }

                // The flag comes from whichever update or save ran.
                return flag ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 操作员

        public List<THEmpl> SearchHEmpl(THEmpl hEmpl)
        {
            try
            {
                // Any caller-supplied HotelCode is overwritten with an empty string before the
                // search.
                hEmpl.HotelCode = string.Empty;
                return BusinessFacade.HEmplBusiness.SearchHEmpl(hEmpl);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public IList<Hashtable> QueryHEmpl(THEmpl hEmpl)
        {
            try
            {
                // The operator query is always scoped to the current user's hotel.
                var hotelCode = User.GetUser().HotelCode;
                hEmpl.HotelCode = hotelCode;
                return BusinessFacade.HEmplBusiness.QueryHEmpl(hEmpl);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool SaveHEmpl(THEmpl hEmpl)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                // Save and update stamp the current user's hotel code onto the operator before
                // writing. UpdateorAddHEmpl writes an empty code instead.
                hEmpl.HotelCode = hotelCode;
                return BusinessFacade.HEmplBusiness.SaveHEmpl(hEmpl);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public bool UpdateHEmpl(THEmpl hEmpl)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hEmpl.HotelCode = hotelCode;
                return BusinessFacade.HEmplBusiness.UpdateHEmpl(hEmpl);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Deletes an operator unless a user in the same hotel is linked to it. Returns ERROR2 in
        /// that case; otherwise returns SUCCESS or ERROR0 from the delete result.
        /// </summary>
        public string DeleteHEmpl(THEmpl hEmpl)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hEmpl.HotelCode = hotelCode;

                // 根据操作员编码到HOperID 表查找 是否有酒店操作员 2013-01-18
                var hUser = new THUser();
                hUser.HotelCode = hotelCode;
                // Users link to operators through EmplNo, which is matched against the operator's
                // EmplCode.
                hUser.EmplNo = hEmpl.EmplCode;
                var hUsers = BusinessFacade.HUserBusiness.SearchHUser(hUser);//根据操作员编号切能删，否则提示有酒店用户关联不能删除 2013-01-18
                if (hUsers.Count > 0)
                {
                    return Constants.ERROR2;
                }
               
                // The delete runs with the current hotel code already stamped onto hEmpl.
                bool result = BusinessFacade.HEmplBusiness.DeleteHEmpl(hEmpl);
                if (result)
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
        /// Inserts or updates an operator with an empty hotel code. Returns ERROR2 when a new
        /// operator's name already exists among operators with that empty code.
        /// </summary>
        public string UpdateorAddHEmpl(THEmpl obj)
        {
            try
            {
                var hotelCode = string.Empty;
                obj.HotelCode = string.Empty;
                bool flag = false;
                List<THEmpl> list = null;
                if (obj.Id != null)
                {
                    // 根据Id检查是否已经存在
                    var h = new THEmpl();
                    // Existence is checked by Id only. If no row has that Id, the operator is
                    // inserted rather than updated.
                    h.Id = obj.Id;
                    list = BusinessFacade.HEmplBusiness.SearchHEmpl(h);
                    if (list != null && list.Count > 0)
                    {
                        flag = BusinessFacade.HEmplBusiness.UpdateHEmpl(obj);
                    }
                    else
                    {
                        // update硬是插入了！
                        flag = BusinessFacade.HEmplBusiness.SaveHEmpl(obj);
                    }
                }
                else
                {
                    var h = new THEmpl();
                    h.HotelCode = hotelCode;
                    h.EmplName = obj.EmplName;
                    // The duplicate check matches EmplName together with the empty hotel code.
                    list = BusinessFacade.HEmplBusiness.SearchHEmpl(h);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.HEmplBusiness.SaveHEmpl(obj);
                }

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

        #endregion

        #region 用户

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public List<THUser> SearchHUser(THUser hUser)
        {
            try
            {
                // Searches users exactly as given, without stamping any hotel code.
                return BusinessFacade.HUserBusiness.SearchHUser(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHUser(THUser hUser)
        {
            try
            {
                // HotelCode is cleared first so a caller-supplied value never reaches the query.
                // Only IsLink 0 sets a hotel filter, from the current user.
                hUser.HotelCode = null;
                string hotelCode = "";
                if (hUser.IsLink == 0)
                {
                    hotelCode = User.GetUser().HotelCode;
                    hUser.HotelCode = hotelCode;
                }
                if(hUser.IsLink == 1)
                {
                    // IsLink 1 is replaced with null before the query. Other values, including
                    // null, pass through unchanged with no hotel code.
                    hUser.IsLink = null;
                }
                return BusinessFacade.HUserBusiness.QueryHUser(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public bool SaveHUser(THUser hUser)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                // Save and update overwrite the user's hotel code with the current user's.
                hUser.HotelCode = hotelCode;
                return BusinessFacade.HUserBusiness.SaveHUser(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public bool UpdateHUser(THUser hUser)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hUser.HotelCode = hotelCode;
                return BusinessFacade.HUserBusiness.UpdateHUser(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public bool UpdateHUser_server(THUser hUser)
        {
            try
            {
                // Unlike UpdateHUser, this variant passes the user through without stamping a
                // hotel code and calls UpdateHUser_Server.
                return BusinessFacade.HUserBusiness.UpdateHUser_Server(hUser);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户类
        /// </summary>
        /// <param name="hUser"></param>
        /// <returns></returns>
        public string DeleteHUser(THUser hUser)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hUser.HotelCode = hotelCode;
                // Accounts in the current hotel whose Creater equals this user's UserId block the
                // deletion with ERROR2.
                var account = new THAccounts() { HotelCode = hotelCode, Creater = hUser.UserId };
                var accounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(account);
                if (accounts.Count > 0)
                {
                    return Constants.ERROR2;
                }
                // The user row is deleted first. Its role and hotel links are removed only if that
                // delete succeeds.
                var result = BusinessFacade.HUserBusiness.DeleteHUser(hUser);
                if (result)
                {
                    // 同时把用户的角色权限对应关系一起删除
                    var hUserRoles = BusinessFacade.HUserRoleBusiness.SearchHUserRole(new THUserRole() { UserId = hUser.UserId });
                    // Each role link is deleted by its own Id, and the results are ignored, so a
                    // failed role-link delete does not change the outcome.
                    foreach (var hUserRole in hUserRoles)
                    {
                        BusinessFacade.HUserRoleBusiness.DeleteHUserRole(new THUserRole() { Id = hUserRole.Id });
                    }
                    // 同时把用户对应的酒店对应关系也一起删除
                    var userHotelsDeleted = BusinessFacade.HUserHotelBusiness.DeleteHUserHotel(new THUserHotel() { UserId = hUser.UserId });
                    // The final result depends only on the user-hotel delete by UserId. The user
                    // row itself is already gone if this branch returns ERROR0.
                    if (userHotelsDeleted)
                    {
                        return Constants.SUCCESS;
                    }
                    else
                    {
                        return Constants.ERROR0;
                    }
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
        /// 用户类
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddHUser(THUser obj)
        {
            try
            {
                // The hotel code for the user's hotel link starts from the caller's value. Only in
                // the link-hotel version, for a non-link user without a hotel code, does it fall
                // back to the current user's hotel.
                string hotelCode = obj.HotelCode;
                if (IsLinkHotelVesion())
                {
                    if (obj.IsLink == null || obj.IsLink == 0)
                    {
                        if (string.IsNullOrWhiteSpace(hotelCode))
                        {
                            hotelCode = User.GetUser().HotelCode;
                        }
                    }
                }
            
                // The first link record's LinkCode is stamped onto the user and used in the
                // duplicate check. With no link record, FirstOrDefault yields null, the LinkCode
                // access throws, and the catch rewraps the error.
                var linkCode = BusinessFacade.HLinkBusiness.SearchHLink(new THLink()).FirstOrDefault().LinkCode;
                obj.LinkCode = linkCode;
                bool flag = false;
                List<THUser> list = null;
                if (obj.Id != null)
                {
                    var h = new THUser { Id = (long)obj.Id };
                    // Existence is checked by Id alone. A missing row leads to an insert without
                    // any hotel-link handling.
                    list = BusinessFacade.HUserBusiness.SearchHUser(h);
                    if (list != null && list.Count > 0)
                    {
                        flag = BusinessFacade.HUserBusiness.UpdateHUser(obj);
                        // After a successful update, the user's default hotel link is moved to the
                        // resolved hotel code: the link with Isdefault 1, or the first link if
                        // none is default. With no links nothing changes and flag stays true.
                        if (flag)
                        {
                            var userHotel = BusinessFacade.HUserHotelBusiness.SearchHUserHotel(new THUserHotel() { UserId = obj.UserId });
                            if (userHotel.Count > 0)
                            {
                                flag = BusinessFacade.HUserHotelBusiness.UpdateHUserHotel(new THUserHotel()
                                {
                                    Id = (userHotel.FirstOrDefault(p => p.Isdefault == 1) ?? userHotel.First()).Id,
                                    HotelCode = hotelCode
                                });
                            }
                        }
                        
                    }
                    else
                    {
                        // update硬是插入了！
                        flag = BusinessFacade.HUserBusiness.SaveHUser(obj);
                    }
                }
                else
                {
                    // A new user is a duplicate when the same UserId already exists under this
                    // LinkCode.
                    var h = new THUser { LinkCode = linkCode, UserId = obj.UserId };
                    list = BusinessFacade.HUserBusiness.SearchHUser(h);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    // Hotel links are written only after the user row saves successfully.
                    flag = BusinessFacade.HUserBusiness.SaveHUser(obj);
                    if (flag)
                    {
                        // h.UserId equals obj.UserId, so this looks up any hotel links already
                        // stored for that UserId.
                        var userHotel = BusinessFacade.HUserHotelBusiness.SearchHUserHotel(new THUserHotel() { UserId = h.UserId });
                        // 不存在数据
                        if (userHotel.Count.Equals(0))
                        {
                            // save
                            flag = BusinessFacade.HUserHotelBusiness.SaveHUserHotel(new THUserHotel()
                                {
                                    UserId = h.UserId,
                                    HotelCode = hotelCode,
                                    Isdefault = 1
                                });
                        }
                        else
                        {
                            // One non-default link to the resolved hotel is saved for each
                            // existing link whose hotel differs. For example, existing links to A
                            // and B with hotelCode C give two saves, and flag holds only the last
                            // save's result.
                            foreach (var item in userHotel)
                            {
                                if (!item.HotelCode.Equals(hotelCode))
                                {
                                    flag = BusinessFacade.HUserHotelBusiness.SaveHUserHotel(new THUserHotel()
                                       {
                                           UserId = h.UserId,
                                           HotelCode = hotelCode,
                                           Isdefault = 0
                                       });
                                }
                            }
                        }
                    }

                }

                return flag ? Constants.SUCCESS : Constants.ERROR0;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region 用户酒店对应关系

        /// <summary>
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="hUserHotel"></param>
        /// <returns></returns>
        public List<THUserHotel> SearchHUserHotel(THUserHotel hUserHotel)
        {
            try
            {
                // Searches user-hotel links exactly as given, with no hotel scoping.
                return BusinessFacade.HUserHotelBusiness.SearchHUserHotel(hUserHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="hUserHotel"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHUserHotel(THUserHotel hUserHotel)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                // Query, save and update all overwrite the link's hotel code with the current
                // user's before calling the business layer.
                hUserHotel.HotelCode = hotelCode;
                return BusinessFacade.HUserHotelBusiness.QueryHUserHotel(hUserHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="hUserHotel"></param>
        /// <returns></returns>
        public bool SaveHUserHotel(THUserHotel hUserHotel)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hUserHotel.HotelCode = hotelCode;
                return BusinessFacade.HUserHotelBusiness.SaveHUserHotel(hUserHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="hUserHotel"></param>
        /// <returns></returns>
        public bool UpdateHUserHotel(THUserHotel hUserHotel)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hUserHotel.HotelCode = hotelCode;

                return BusinessFacade.HUserHotelBusiness.UpdateHUserHotel(hUserHotel);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="hUserHotel"></param>
        /// <returns></returns>
        public string DeleteHUserHotel(THUserHotel hUserHotel)
        {
            try
            {
                // Deletion is narrowed to the current user's hotel, overriding any caller-supplied
                // hotel code.
                var hotelCode = User.GetUser().HotelCode;
                hUserHotel.HotelCode = hotelCode;

                var result = BusinessFacade.HUserHotelBusiness.DeleteHUserHotel(hUserHotel);
                if (result)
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
        /// 用户酒店对应关系类
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddHUserHotel(THUserHotel obj)
        {
            try
            {
                bool flag = false;
                List<THUserHotel> list = null;
                // The link is always forced onto the current user's hotel, so both the Id lookup
                // and the duplicate check run within that hotel.
                var hotelCode = User.GetUser().HotelCode;
                obj.HotelCode = hotelCode;

                if (obj.Id != null)
                {
                    var h = new THUserHotel { Id = obj.Id, HotelCode = hotelCode };
                    list = BusinessFacade.HUserHotelBusiness.SearchHUserHotel(h);
                    if (list != null && list.Count > 0)
                    {
                        // An Id found in another hotel is not matched by the lookup, so that case
                        // falls to the insert branch.
                        flag = BusinessFacade.HUserHotelBusiness.UpdateHUserHotel(obj);
                    }
                    else
                    {
                        // update硬是插入了！
                        flag = BusinessFacade.HUserHotelBusiness.SaveHUserHotel(obj);
                    }

                }
                else
                {
                    // A new link is rejected with ERROR2 when this user already has one to the
                    // current hotel.
                    var h = new THUserHotel { HotelCode = obj.HotelCode, UserId = obj.UserId };
                    list = BusinessFacade.HUserHotelBusiness.SearchHUserHotel(h);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.HUserHotelBusiness.SaveHUserHotel(obj);
                }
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

        #endregion

        #region 角色
        /// <summary>
        /// 角色类
        /// </summary>
        /// <param name="hRole"></param>
        /// <returns></returns>
        public List<THRole> SearchHRole(THRole hRole)
        {
            try
            {
                // Roles are searched as given, with no hotel stamping.
                var list = BusinessFacade.HRoleBusiness.SearchHRole(hRole);
                
                //系统级别的客户端 不显示超级管理员  2013-11-16
                foreach (var hRoleItem in list)
                {
                    // Only the first role named 超级管理员 is removed from the returned list. The break
                    // is needed because removing from a List while its foreach continues would
                    // throw on the next iteration.
                    if (hRoleItem.RoleName == "超级管理员")
                    {
                        list.Remove(hRoleItem);
                        break;
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 角色类
        /// </summary>
        /// <param name="hRole"></param>
        /// <returns></returns>
        public IList<Hashtable> QueryHRole(THRole hRole)
        {
            try
            {
                // Query, save and update stamp the current user's hotel code. DeleteHRole and
                // UpdateorAddHRole use an empty code instead.
                var hotelCode = User.GetUser().HotelCode;
                hRole.HotelCode = hotelCode;
                return BusinessFacade.HRoleBusiness.QueryHRole(hRole);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 角色类
        /// </summary>
        /// <param name="hRole"></param>
        /// <returns></returns>
        public bool SaveHRole(THRole hRole)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hRole.HotelCode = hotelCode;
                return BusinessFacade.HRoleBusiness.SaveHRole(hRole);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 角色类
        /// </summary>
        /// <param name="hRole"></param>
        /// <returns></returns>
        public bool UpdateHRole(THRole hRole)
        {
            try
            {
                var hotelCode = User.GetUser().HotelCode;
                hRole.HotelCode = hotelCode;
                return BusinessFacade.HRoleBusiness.UpdateHRole(hRole);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 角色类
        /// </summary>
        /// <param name="hRole"></param>
        /// <returns></returns>
        public string DeleteHRole(THRole hRole)
        {
            try
            {
                // Roles are deleted under an empty hotel code. The usage check searches user-role
                // links with that same empty code and the role's RoleCode.
                var hotelCode = "";
                hRole.HotelCode = hotelCode;

                // 根据角色Code 到 用户角色关系表查找 是否有用户用到此角色
                var hUserRole = new THUserRole();
                hUserRole.HotelCode = hotelCode;
                hUserRole.RoleCode = hRole.RoleCode;
                var hUserRoles = BusinessFacade.HUserRoleBusiness.SearchHUserRole(hUserRole);//根据角色编号切能删，否则提示有用户关联不能删除 2013-01-18
                // Any user-role link still naming this role blocks the deletion with ERROR2.
                if (hUserRoles.Count > 0)
                {
                    return Constants.ERROR2;
                }
                bool result = BusinessFacade.HRoleBusiness.DeleteHRole(hRole);
                if (result)
                {
                    //同时角色权限对应关系也删除
                    var hRolePerm = new THRolePerm() {HotelCode = hotelCode, RoleCode = hRole.RoleCode };
                    // Role-permission links for the role are removed after the role itself. Their
                    // result is ignored, and SUCCESS is returned either way.
                    BusinessFacade.HRolePermBusiness.DeleteHRolePerm(hRolePerm);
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
        /// 角色类
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public string UpdateorAddHRole(THRole obj)
        {
            try
            {
                var hotelCode = "";
                // Creater defaults to the current user's Name only when the caller left it null or
                // empty.
                if (string.IsNullOrEmpty(obj.Creater))
                {
                    obj.Creater = User.GetUser().Name;
                }
                // Roles written here always carry an empty hotel code, and a missing IsLinkRole
                // becomes 0.
                obj.HotelCode = hotelCode;
                bool flag = false;
                List<THRole> list = null;
                if (obj.IsLinkRole == null)
                {
                    obj.IsLinkRole = 0;
                }
                if (obj.Id != null)
                {
                    // 检查名称是否已经存在
                    var h = new THRole { Id = obj.Id, HotelCode = obj.HotelCode };
                    list = BusinessFacade.HRoleBusiness.SearchHRole(h);
                    if (list != null && list.Count > 0)
                    {
                        // On update, name uniqueness is checked by RoleName alone, excluding the
                        // row being edited. Renaming role 5 to a name held by role 7 returns
                        // ERROR2, while keeping role 5's own name passes.
                        var hrole= new THRole{ RoleName = obj.RoleName};
                        var roles = BusinessFacade.HRoleBusiness.SearchHRole(hrole);
                        var roles0 = roles.Where(p => p.Id != obj.Id).ToList();
                        if (roles0.Count > 0)
                        {
                            return Constants.ERROR2;
                        }
                        // The update runs only after both the existence check and the name check
                        // pass.
                        flag = BusinessFacade.HRoleBusiness.UpdateHRole(obj);
                    }
                    else
                    {
                        // update硬是插入了！
                        flag = BusinessFacade.HRoleBusiness.SaveHRole(obj);
                    }

                }
                else
                {
                    // A new role is rejected when a role with the same name exists under the empty
                    // hotel code.
                    var h = new THRole { HotelCode = hotelCode, RoleName = obj.RoleName };
                    list = BusinessFacade.HRoleBusiness.SearchHRole(h);
                    if (list.Count > 0)
                    {
                        return Constants.ERROR2;
                    }
                    flag = BusinessFacade.HRoleBusiness.SaveHRole(obj);
                }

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
        #endregion
    }
}
