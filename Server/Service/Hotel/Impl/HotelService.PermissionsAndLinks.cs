/*
 * Provides the service layer for role-permission links, user-role links and permission
 * definitions, plus new-hotel seeding, source-link (HLink) maintenance and update-log queries,
 * mostly by delegating to business objects reached through BusinessDataAccessFacade. Many query
 * and write methods first overwrite the request's HotelCode or LinkCode with the value from
 * User.GetUser(), so the logged-in user decides the scope. The Search methods, QueryHPermission,
 * DeleteHRolePerm and the server variants pass the request through untouched. The UpdateorAdd
 * methods turn a boolean business result into Constants.SUCCESS or ERROR0, and most return ERROR2
 * when the duplicate check finds an existing row. AddInintDataNewHotel reads seed rows of one
 * hotel and hands them to private Add helpers that restamp each row with the new hotel's code and
 * save it, logging failures instead of throwing.
 */
namespace MELREVIO.Server.Service.Hotel.Impl;

using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Hotel.Impl;
using System.Collections;
using System.Collections.Generic;
using MELREVIO.Server.Models.User;
using System.IO;
using System.Linq;
using System;


/// <summary>
/// 酒店服务实现类
/// </summary> 
public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
{
    #region HRolePerm
    /// <summary>
    /// 查询有权限的酒店是有权限的权限组
    /// </summary>
    /// <param name="hRolePerm">权限组</param>
    /// <returns>权限组列表</returns>
    public List<THRolePerm> SearchHRolePerm(THRolePerm hRolePerm)
    {
        try
        {
            THUser u_user = BusinessDataAccessFacade.BusinessFacade.HUserBusiness.
                SearchHUser(new THUser
                {
                    UserId = hRolePerm.UserId
                }).FirstOrDefault();
            // The criteria go to the business layer exactly as received; unlike the query, save
            // and update methods below, HotelCode is not replaced, so the caller's own filter
            // fields decide which hotel's rows come back.
            return BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SearchHRolePerm(hRolePerm);
        }
        catch (Exception ex)
        {
            // Rethrows a new plain Exception carrying only the message, so callers see neither the
            // original exception type nor its stack trace or inner exception; most public methods
            // in this class repeat this pattern.
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 查询权限组
    /// </summary>
    /// <param name="hRolePerm">权限组</param>
    /// <returns>权限组列表</returns>
    public IList<Hashtable> QueryHRolePerm(THRolePerm hRolePerm)
    {
        try
        {
            // Whatever HotelCode the caller set is replaced with the logged-in user's hotel, so
            // this query always runs against the current user's hotel.
            String hotelcode = User.GetUser().HotelCode;
            hRolePerm.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.QueryHRolePerm(hRolePerm);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 添加权限组
    /// </summary>
    /// <param name="hRolePerm">权限组</param>
    /// <returns>true or false</returns>
    public Boolean SaveHRolePerm(THRolePerm hRolePerm)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hRolePerm.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.
                SaveHRolePerm(hRolePerm);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 修改权限组
    /// </summary>
    /// <param name="hRolePerm">权限组</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHRolePerm(THRolePerm hRolePerm)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hRolePerm.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.
                UpdateHRolePerm(hRolePerm);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 删除权限组
    /// </summary>
    /// <param name="hRolePerm">权限组</param>
    /// <returns>SUCCESS or ERROR0</returns>
    public String DeleteHRolePerm(THRolePerm hRolePerm)
    {
        try
        {
            // No HotelCode is stamped before deleting, unlike save and update, so the delete
            // criteria are exactly what the caller filled in.
            Boolean result = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.
                DeleteHRolePerm(hRolePerm);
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
    /// Upserts one role-permission row and reports a status string: SUCCESS, ERROR0 when the
    /// business call returns false, or ERROR2 when a new row would duplicate an existing hotel,
    /// role and permission combination. Example: Id null, RoleCode "R1", PermCode "P1", and the
    /// hotel already has R1/P1, so it returns ERROR2; if no such row exists, SaveHRolePerm runs and
    /// a true result gives SUCCESS.
    /// </summary>
    public String UpdateorAddHRolePerm(THRolePerm obj)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            obj.HotelCode = hotelcode;
            Boolean result = false;
            List<THRolePerm> rolepermList = null;
            // An Id marks an edit: the row is probed by Id together with the role and permission
            // codes, updated if the probe finds it, and saved as a new row otherwise.
            if (obj.Id != null)
            {
                // The probe carries no HotelCode, so only Id, RoleCode and PermCode are used as
                // search values in this branch.
                THRolePerm rp = new THRolePerm();
                rp.Id = obj.Id;
                rp.RoleCode = obj.RoleCode;
                rp.PermCode = obj.PermCode;
                rolepermList = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SearchHRolePerm(rp);
                if (rolepermList != null && rolepermList.Count > 0)
                {
                    result = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.UpdateHRolePerm(obj);
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SaveHRolePerm(obj);
                }
            }
            else
            {
                // Starts as true so that a request without a RoleCode falls through to SUCCESS
                // without anything being written.
                result = true;
                if (obj.RoleCode != null && !obj.RoleCode.Equals(""))
                {
                    THRolePerm rp = new THRolePerm();
                    rp.HotelCode = hotelcode;
                    rp.RoleCode = obj.RoleCode;
                    rp.PermCode = obj.PermCode;
                    rolepermList =
                        BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.
                            SearchHRolePerm(rp);
                    // An existing row with the same hotel, role and permission blocks the insert,
                    // and the method returns ERROR2 before calling SaveHRolePerm.
                    if (rolepermList.Count > 0)
                    {
                        return Constants.ERROR2;
                    }

                    result = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.
                        SaveHRolePerm(obj);
                }

            }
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

    #endregion

    #region HUserRole
    /// <summary>
    /// 查询用户角色
    /// </summary>
    /// <param name="hUserRole">用户角色</param>
    /// <returns>用户角色列表</returns>
    public List<THUserRole> SearchHUserRole(THUserRole hUserRole)
    {
        try
        {
            // Pass-through search; HotelCode is not stamped, so the caller's criteria decide the
            // scope.
            return BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                SearchHUserRole(hUserRole);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 查询用户角色
    /// </summary>
    /// <param name="hUserRole">用户角色</param>
    /// <returns>用户角色列表</returns>
    public IList<Hashtable> QueryHUserRole(THUserRole hUserRole)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hUserRole.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                QueryHUserRole(hUserRole);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 添加用户角色
    /// </summary>
    /// <param name="hUserRole">用户角色</param>
    /// <returns>true or false</returns>
    public Boolean SaveHUserRole(THUserRole hUserRole)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hUserRole.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                SaveHUserRole(hUserRole);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 修改用户角色
    /// </summary>
    /// <param name="hUserRole">用户角色</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHUserRole(THUserRole hUserRole)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hUserRole.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                UpdateHUserRole(hUserRole);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 删除用户角色
    /// </summary>
    /// <param name="hUserRole">用户角色</param>
    /// <returns>SUCCESS or ERROR0</returns>
    public String DeleteHUserRole(THUserRole hUserRole)
    {
        try
        {
            // Unlike DeleteHRolePerm, the delete is restricted to the current user's hotel by
            // stamping HotelCode first.
            String hotelcode = User.GetUser().HotelCode;
            hUserRole.HotelCode = hotelcode;
            Boolean result = BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                DeleteHUserRole(hUserRole);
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
    /// Upserts one user-role row with the same status codes as UpdateorAddHRolePerm: SUCCESS,
    /// ERROR0 on a false business result, ERROR2 on a duplicate. Unlike that method, a new row with
    /// an empty RoleCode is not skipped; it still goes through the duplicate check and the save.
    /// </summary>
    public String UpdateorAddHUserRole(THUserRole obj)
    {
        try
        {
            // A hotel code already set on the request is kept and only an empty one falls back to
            // the user's hotel, so callers can assign roles for a hotel other than the logged-in
            // one.
            String hotelcode = string.IsNullOrEmpty(obj.HotelCode) ? User.GetUser().HotelCode : obj.HotelCode;
            obj.HotelCode = hotelcode;
            Boolean result = false;
            List<THUserRole> rolepermList = null;
            // With an Id, the row is probed by Id, UserId and RoleCode; a match means update, no
            // match means insert.
            if (obj.Id != null)
            {
                THUserRole ur = new THUserRole();
                ur.Id = obj.Id;
                ur.UserId = obj.UserId;
                ur.RoleCode = obj.RoleCode;
                rolepermList =
                    BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                        SearchHUserRole(ur);
                if (rolepermList != null && rolepermList.Count > 0)
                {
                    result = BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                        UpdateHUserRole(obj);
                }
                else
                {
                    result = BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                        SaveHUserRole(obj);
                }
            }
            else
            {
                // Without an Id, the duplicate probe is hotel, user and role, so one user can hold
                // a given role only once per hotel.
                THUserRole ur = new THUserRole();
                ur.HotelCode = hotelcode;
                ur.UserId = obj.UserId;
                ur.RoleCode = obj.RoleCode;
                rolepermList =
                    BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                        SearchHUserRole(ur);
                // A duplicate returns ERROR2 immediately and nothing is saved.
                if (rolepermList.Count > 0)
                {
                    return Constants.ERROR2;
                }

                result = BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.
                    SaveHUserRole(obj);
            }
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
    #endregion

    #region HPermission
    /// <summary>
    /// 查询权限
    /// </summary>
    /// <param name="hPermission">权限</param>
    /// <returns>权限列表</returns>
    public List<THPermission> SearchHPermission(THPermission hPermission)
    {
        try
        {
            // Search and query of permissions pass criteria through unchanged, with no hotel
            // stamping.
            return BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                SearchHPermission(hPermission);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 查询权限
    /// </summary>
    /// <param name="hPermission">权限</param>
    /// <returns>权限列表</returns>
    public IList<Hashtable> QueryHPermission(THPermission hPermission)
    {
        try
        {
            return BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                QueryHPermission(hPermission);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 添加权限
    /// </summary>
    /// <param name="hPermission">权限</param>
    /// <returns>true or false</returns>
    public Boolean SaveHPermission(THPermission hPermission)
    {
        try
        {
            // Save and update are scoped to the current user's hotel by overwriting HotelCode.
            String hotelcode = User.GetUser().HotelCode;
            hPermission.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                SaveHPermission(hPermission);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 修改权限
    /// </summary>
    /// <param name="hPermission">权限</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHPermission(THPermission hPermission)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hPermission.HotelCode = hotelcode;
            return BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                UpdateHPermission(hPermission);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 删除权限
    /// </summary>
    /// <param name="hPermission">权限</param>
    /// <returns>SUCCESS or ERROR0</returns>
    public String DeleteHPermission(THPermission hPermission)
    {
        try
        {
            String hotelcode = User.GetUser().HotelCode;
            hPermission.HotelCode = hotelcode;
            //检测权限是否已被使用
            THRolePerm hRolePerm = new THRolePerm();
            hRolePerm.HotelCode = hotelcode;
            hRolePerm.PermCode = hPermission.PermCode;
            List<THRolePerm> hRolePermList = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SearchHRolePerm(hRolePerm);
            // Any role-permission row in this hotel that still references the PermCode blocks the
            // delete with ERROR2, so the permission has to be removed from every role before it
            // can be deleted.
            if (hRolePermList.Count > 0)
            {
                return Constants.ERROR2;
            }

            // The delete runs only after the usage check passes; a false result maps to ERROR0.
            Boolean result = BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                DeleteHPermission(hPermission);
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
    /// Upserts a permission definition, matching on PermName rather than on a code: with an Id, the
    /// probe is Id plus PermName, updated if found and saved otherwise; without an Id, any
    /// permission with the same name in the hotel returns ERROR2.
    /// </summary>
    public String UpdateorAddHPermission(THPermission obj)
    {
        try
        {
            
            String hotelcode = User.GetUser().HotelCode;
            obj.HotelCode = hotelcode;
                Boolean result = false;
                List<THPermission> rolepermList = null;
                if (obj.Id != null)
                {
                    THPermission rp = new THPermission();
                    rp.Id = obj.Id;
                    rp.PermName = obj.PermName;
                    rolepermList =
                        BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                            SearchHPermission(rp);
                    if (rolepermList != null && rolepermList.Count > 0)
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                            UpdateHPermission(obj);
                    }
                    else
                    {
                        result = BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                            SaveHPermission(obj);
                    }
                }
                else
                {
                    // The duplicate probe for a new permission is the hotel plus the name, so two
                    // permissions in one hotel cannot share a PermName through this method.
                    THPermission rp = new THPermission();
                    rp.HotelCode = hotelcode;
                    rp.PermName = obj.PermName;
                    rolepermList =
                        BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                            SearchHPermission(rp);
                    if (rolepermList.Count > 0)
                    {
                        return Constants.ERROR2;
                    }

                    result = BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.
                        SaveHPermission(obj);
                }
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
    #endregion

    #region Hotel
    /// <summary>
    /// 注：酒店设置、维护处理业务
    /// 时间：2014-12-01
    /// </summary>
    /// <param name="u_hotelcode"></param>
    /// <param name="obj"></param>
    public void AddInintDataNewHotel(String u_hotelcode,THHotel obj)
    {
        // Seeds a new hotel by reading configuration rows that belong to the hotel u_hotelcode and
        // saving copies under obj.HotelCode. All reads run first and are not wrapped in try, so a
        // failing read propagates to the caller. The writes run through private helpers that catch
        // and log, so a failed write only shows up in the log.
        List<THSysConstant> u_syscons = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant
        {
            HotelCode = u_hotelcode
        });
        BusinessDataAccessFacade.BusinessFacade.HRoleBusiness.SearchHRole(new THRole { HotelCode = u_hotelcode ,IsLinkRole=0});
        List<THSerial> u_serials = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.SearchSerial(new THSerial { HotelCode = u_hotelcode });
        List<THSettlement> u_hsettlements = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement { HotelCode = u_hotelcode });
        // Initialisation rows come straight from the DAO as hashtables; Addinints later reads only
        // their "hotelcodetype" entry.
        IList<Hashtable> u_inints = BusinessDataAccessFacade.DataAccessFacade.HSysHzDao.SearchInit(new THSysHz { Hotelcode=u_hotelcode});
        List<TUMaleModel> u_malemodel=BusinessDataAccessFacade.DataAccessFacade.UMaleModelDao.SearchUMaleModel(new TUMaleModel { Hotelcode=u_hotelcode});

        // A fresh standard code is drawn before any writes so that the copied media rows and the
        // copied standard can both carry it.
        String u_standardcode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("HSTAND");
        // First() throws if the source hotel has no standard with this fixed code, and the
        // exception leaves AddInintDataNewHotel before anything is written.
        THStandard stand = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = u_hotelcode, StandardCode="HSTAND150117000001" }).First();
        // The fetched standard is reused as the template: its code is replaced with the new serial
        // and the fields below are overwritten with fixed defaults before AddStandart stamps the
        // new hotel code and saves it.
        stand.StandardCode = u_standardcode;
        stand.StandardName = "散客入住";
        stand.DayHalfTime = 15;
        stand.OutTime = DateTime.Parse("2015-06-10 14:01:00.000");
        stand.ChargeWay = "2";
        stand.Remark = "该标准为系统默认数据，用户可以根据实际管理需要进行修改";
        stand.Creater = "admin";
        stand.DayFullTime = 30;
        stand.FullModel="2";
        stand.OutRoomModel="2";
        stand.FullLength = 60;
        stand.StartTime = 15;
        stand.IsTopFlag = 0;

        List<TUMedi> medis = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { HotelCode = u_hotelcode }).ToList();
        // Only media rows that have a MediIdentification are copied to the new hotel; the rest are
        // ignored.
        List<TUMedi> frontmedis = medis.Where(p => p.MediIdentification != null).ToList();

        // Media rows are saved before the standard they reference; both use u_standardcode. Each
        // later step runs even if an earlier helper stopped early or logged an error.
        AddMedi(frontmedis,obj.HotelCode,u_standardcode);
        
        AddStandart(stand, obj.HotelCode);
        Addinints(u_inints,obj.HotelCode);
        Addtusetlement(u_hsettlements,obj.HotelCode);
        AddSerials(u_serials, obj.HotelCode);
        AddSysconstant(u_syscons, obj.HotelCode);
        AddMaleMode(u_malemodel,obj.HotelCode);

    }

    /// <summary>
    /// Copies media rows to the target hotel and points each one at the given standard code. Saving
    /// stops at the first row whose save returns false; rows saved before it stay saved, and the
    /// caller gets no signal.
    /// </summary>
    private void AddMedi(List<TUMedi> medis,string u_hotelcode,string starndcode)
    {
        try
        {
            if (medis != null)
            {
                foreach (var item in medis)
                {
                    item.HotelCode = u_hotelcode;
                    item.Standard = starndcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SaveUMedi(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged and swallowed, so AddInintDataNewHotel continues with the next
            // seeding step.
            log.Error("新增酒店中介失败:" + ex.Message);
        }
    }

    /// <summary>
    /// Copies the model rows to the target hotel by restamping Hotelcode on each row; stops at the
    /// first failed save and logs any exception instead of throwing.
    /// </summary>
    private void AddMaleMode(List<TUMaleModel> malemodel, String u_hotelcode)
    {

        try
        {
            if (malemodel != null)
            {
                foreach (var item in malemodel)
                {
                    item.Hotelcode = u_hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.UMaleModelBusiness.SaveUMaleModel(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增公付模板失败:" + ex.Message);
        }
    }

    /// <summary>
    /// Saves a single member-type object under the given hotel; a null argument does nothing, and
    /// exceptions are logged rather than thrown.
    /// </summary>
    private void AddTuMemberType(TUMemberType u_memberts, String u_hotelcode)
    {
        try
        {
            if (u_memberts != null)
            {
                u_memberts.HotelCode = u_hotelcode;
                var flag = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SaveUMemberType(u_memberts);
                if (!flag) return;
            }
        }
        catch (Exception ex)
        {
            log.Error("新增默认会员类型失败:" + ex.Message);
        }
    }


    /// <summary>
    /// Saves the prepared standard under the target hotel; a null standard is skipped and any
    /// exception is only logged.
    /// </summary>
    private void AddStandart(THStandard stand, String u_hotelcode)
    {
        try
        {
            if (stand != null)
            {
                stand.HotelCode = u_hotelcode;
                var flag = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SaveHStandard(stand);
                if (!flag) return;
            }
        }
        catch (Exception ex)
        {
            log.Error("新增默认会员类型失败:" + ex.Message);
        }
    }

    /// <summary>
    /// Copies global constant rows to the target hotel, one save per row, stopping at the first
    /// save that returns false.
    /// </summary>
    private void AddSysconstant(List<THSysConstant> u_ts, String u_hotelcode)
    {
        try
        {
            if (u_ts != null)
            {
                foreach (var item in u_ts)
                {
                    item.HotelCode = u_hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SaveHSysConstant(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店的全局参数出错:" + ex.Message);
        }
    }

    /// <summary>
    /// Copies permission rows to a hotel by restamping HotelCode on each and saving; stops at the
    /// first failed save and logs exceptions.
    /// </summary>
    private void Addpermission(List<THPermission> thpermission, String u_hotelcode)
    {
        try
        {
            if (thpermission != null)
            {
                foreach (var item in thpermission)
                {
                    item.HotelCode = u_hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.HPermissionBusiness.SaveHPermission(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店的权限出错:" + ex.Message);
        }
    }

    /// <summary>
    /// Copies roles to a hotel and gives each one a new role code drawn from the HJS serial before
    /// saving, so the copies get role codes different from the ones the rows carried in. Stops at
    /// the first failed save.
    /// </summary>
    private void AdduserRole(List<THRole> roles, String u_hotelcode)
    {
        try
        {
            if (roles != null)
            {
                foreach (var item in roles)
                {
                    item.HotelCode = u_hotelcode;
                    item.RoleCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo("HJS");
                    var flag = BusinessDataAccessFacade.BusinessFacade.HRoleBusiness.SaveHRole(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店时新增角色出错:" + ex.Message);
        }
    }

    /// <summary>
    /// Saves role-permission rows under the given hotel and keeps each row's RoleCode unchanged, so
    /// the codes must already match roles that exist in that hotel.
    /// </summary>
    private void AdduserRoleByPermission(List<THRolePerm> roleperm,String hotelcode)
    {
        try
        { 
            if (roleperm != null)
            {
                foreach (var item in roleperm)
                {
                    item.HotelCode = hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.HRolePermBusiness.SaveHRolePerm(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店时添加角色权限是出错:" + ex.Message);
        }
    }

    //操作流水表
    private void AddSerials(List<THSerial> serial, String hotelcode)
    {
        try
        {
            // Serial-number rows of the source hotel are saved under the new hotel with their
            // other fields kept as read, one save per row, stopping at the first failed save.
            if (serial != null)
            {
                foreach (var item in serial)
                {
                    item.HotelCode = hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.SaveSerial(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店时添加流水号表：" + ex.Message);
        }
    }
    //操作初始化表
    private void Addinints(IList<Hashtable> hashtalbes, String hotelcode)
    {
        try
        {
            if (hashtalbes != null)
            {
                foreach (var item in hashtalbes)
                {
                    // A new Inint is built for each row with only the hotel code and the type read
                    // from the hashtable; a row without a "hotelcodetype" value throws on
                    // ToString(), which is logged and ends the loop.
                    Inint models = new Inint();
                    models.Hotelcode=hotelcode;
                    models.Hotelcodetype = item["hotelcodetype"].ToString();
                    var flag = BusinessDataAccessFacade.BusinessFacade.HSysHzBusiness.SaveInint(models);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店信息时添加初始化表失败"+ex.Message);
        }
    }

    //操作结算常量
    private void Addtusetlement(List<THSettlement> hsettlement, String hotelcode)
    {
        try
        {
            // Settlement constant rows are restamped with the new hotel code and saved one by one;
            // the first false result or exception ends the copy.
            if (hsettlement != null)
            {
                foreach (var item in hsettlement)
                {
                    item.HotelCode = hotelcode;
                    var flag = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SaveHSettlement(item);
                    if (!flag) return;
                }
            }
        }
        catch (Exception ex)
        {
            log.Error("新增酒店信息时添加结算常量表失败" + ex.Message);
        }
    }
    #endregion

    #region HLink
    /// <summary>
    /// 查询客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>客源地信息列表</returns>
    public List<THLink> SearchHLink(THLink hLink)
    {
        try
        {
            // Both SearchHLink and SearchHLink_server make the same pass-through call; neither
            // adds the current user's LinkCode.
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                SearchHLink(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 查询客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>客源地信息列表</returns>
    public List<THLink> SearchHLink_server(THLink hLink)
    {
        try
        {
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                SearchHLink(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 查询客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>客源地信息列表</returns>
    public IList<Hashtable> QueryHLink(THLink hLink)
    {
        try
        {
            // HLink queries, saves and deletes are scoped by the user's LinkCode rather than by
            // HotelCode; any LinkCode on the request is overwritten.
            String linkCode = User.GetUser().LinkCode;
            hLink.LinkCode = linkCode;
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                QueryHLink(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 添加客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>true or false</returns>
    public Boolean SaveHLink(THLink hLink)
    {
        try
        {
            String linkCode = User.GetUser().LinkCode;
            hLink.LinkCode = linkCode;
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                SaveHLink(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    /// <summary>
    /// 修改客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHLink(THLink hLink)
    {
        try
        {
            String linkCode = User.GetUser().LinkCode;
            hLink.LinkCode = linkCode;
            // The update also passes the user's HotelCode and QlyHotelCode to the business layer,
            // reading User.GetUser() once per value.
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                UpdateHlink(hLink, User.GetUser().HotelCode, User.GetUser().QlyHotelCode);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 修改客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHLink_server(THLink hLink)
    {
        try
        {
            // Server variant: no LinkCode or hotel codes are taken from the logged-in user, so the
            // request object must already carry everything the business layer needs.
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                UpdateHLink_server(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 同步所有酒店的来源，来源名称一样的替换来源代码为中心酒店来源代码
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>true or false</returns>
    public Boolean UpdateHlink_servers(THLink hLink)
    {
        try
        {
            // Delegates the cross-hotel source sync described in the summary; the request is
            // passed on unchanged.
            return BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                UpdateHLink_servers(hLink);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// 删除客源地信息
    /// </summary>
    /// <param name="hLink">客源地信息</param>
    /// <returns>SUCCESS or ERROR0</returns>
    public String DeleteHLink(THLink hLink)
    {
        try
        {
            String linkCode = User.GetUser().LinkCode;
            hLink.LinkCode = linkCode;
            Boolean result = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                DeleteHLink(hLink);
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
    /// 添加客源地信息
    /// </summary>
    /// <param name="obj">客源地信息</param>
    /// <returns>SUCCESS or ERROR0</returns>
    public String UpdateorAddHLink(THLink obj)
    {
        try
        {

            // The ?? operator only replaces a null LinkCode, so a caller's code, including an
            // empty string, is kept; only an absent one falls back to the logged-in user's code.
            String linkCode = obj.LinkCode ?? User.GetUser().LinkCode;//通过别的地方调用的这个方法我们得区分
            obj.LinkCode = linkCode;
            Boolean result = false;
            // The Id alone chooses update or insert; there is no existence probe and no duplicate
            // check here, so this method never returns ERROR2. The update goes through the
            // business UpdateHLink without the hotel codes that the public UpdateHLink passes.
            if (obj.Id != null)
            {
                result = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                    UpdateHLink(obj);
            }
            else
            {
                result = BusinessDataAccessFacade.BusinessFacade.HLinkBusiness.
                    SaveHLink(obj);
            }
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
    #endregion

    #region HUpdateLog
    /// <summary>
    /// 查询更新日志
    /// </summary>
    /// <param name="hUpdateLog">更新日志</param>
    /// <returns>更新日志列表</returns>
    public List<THUpdateLog> SearchHUpdateLog(THUpdateLog hUpdateLog)
    {

        try
        {
           // The business object is resolved by name from the Spring context on every call instead
           // of through BusinessDataAccessFacade; GetObject with this name has to find a
           // HUpdateLogBusiness instance.
           var hUpdateLogBusiness = SpringContextHolder<HUpdateLogBusiness>.GetObject("HUpdateLogBusiness");
            return hUpdateLogBusiness.SearchHUpdateLog(hUpdateLog);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Reads a stream to its end into a byte array sized exactly to the data. A BufferLen below 1
    /// falls back to 32 KB. The buffer doubles whenever it fills and more data follows. Example:
    /// BufferLen 4 with 6 bytes: the first Read fills 4 bytes, ReadByte returns the fifth, the
    /// buffer grows to 8 with pn 5, the next Read adds 1, the following Read returns 0, and a
    /// 6-byte copy is returned.
    /// </summary>
    public static byte[] Read2Buffer(Stream stream, int BufferLen)
    {
        if (BufferLen < 1) BufferLen = 1024 * 32; // 分配 32k 初始缓冲池
        byte[] bf1 = new byte[BufferLen];
        int pn = 0;
        while (true)
        {
            // Reads into the space left after pn; Read returning 0 means end of stream, which is
            // handled in the else branch.
            int ii = stream.Read(bf1, pn, bf1.Length - pn);
            if (ii > 0)
            {
                pn += ii;
                // When the buffer is exactly full, one byte is probed with ReadByte: -1 means the
                // data ended exactly at capacity, so the full buffer is returned as is without a
                // final copy.
                if (pn == bf1.Length)
                {
                    int bi = stream.ReadByte(); // 毕竟多查一个自己, 不行, 省一个字节算一个
                    if (bi == -1) return bf1;

                    // More data exists, so the buffer doubles, the old contents are copied across,
                    // and the probed byte is stored at position pn before reading continues.
                    byte[] bf2 = new byte[bf1.Length * 2];
                    Array.Copy(bf1, bf2, bf1.Length);
                    bf2[pn] = (byte)bi; bf1 = bf2;
                    pn += 1;
                }
            }
            else
            {
                // End of stream: the first pn bytes are copied into an array of exactly that
                // length, so an empty stream yields a zero-length array.
                byte[] bf3 = new byte[pn]; // 最后合成一个精确的
                Array.Copy(bf1, bf3, pn);
                return bf3;
            }
        }
    }

    /// <summary>
    /// 查询更新日志
    /// </summary>
    /// <param name="hUpdateLog">更新日志</param>
    /// <returns>更新日志列表</returns>
    public IList<Hashtable> QueryHUpdateLog(THUpdateLog hUpdateLog)
    {
        try
        {
            var hUpdateLogBusiness = SpringContextHolder<HUpdateLogBusiness>.GetObject("HUpdateLogBusiness");
            return hUpdateLogBusiness.QueryHUpdateLog(hUpdateLog);
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion
}
