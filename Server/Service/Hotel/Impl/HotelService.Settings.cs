/*
 * Maintains a hotel's settings: settlement items, check-in standards, system constants and
 * configuration, shifts, change-order records and roles. Nearly every method first fills in the
 * hotel code through RequestedOrOwnHotelCode, then calls the matching business object on
 * BusinessDataAccessFacade.BusinessFacade. The write methods return Constants codes: SUCCESS;
 * ERROR0 when the business call reports failure or no key is usable; ERROR2 for a duplicate or an
 * item in use; ERROR3 for a missing item. GetThStandard builds the standards offered at check-in,
 * and SelectNameByCode reuses it to resolve plan names. Every method rethrows any exception as a
 * plain Exception that carries only the message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务接口：结算项目、入住标准、系统常量、系统配置、班次、换单、角色。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>
        /// 请求所给的酒店编码；未给时取本店（单店安装只有一家酒店）。
        /// </summary>
        private static string RequestedOrOwnHotelCode(string hotelCode)
        {
            // Any non-blank code is returned unchanged, without a check that the hotel exists.
            if (!string.IsNullOrWhiteSpace(hotelCode))
            {
                return hotelCode;
            }
            // With no code given, the first hotel row is used; null comes back when there is none,
            // and the callers then filter with a null hotel code.
            THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault();
            return hotel == null ? null : hotel.HotelCode;
        }

        /// <summary>
        /// 查询结算项目；ParentCode 可为带引号的编码列表
        /// </summary>
        public List<THSettlement> SearchHSettlement(THSettlement hSettlement)
        {
            try
            {
                hSettlement.HotelCode = RequestedOrOwnHotelCode(hSettlement.HotelCode);
                return BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.QueryHSettlement(hSettlement);
            }
            catch (Exception ex)
            {
                // The new exception keeps only the message, so callers see neither the original
                // exception type nor its stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 新增或修改结算项目：有 Id 为修改，否则新增（编码已存在返回 ERROR2）
        /// </summary>
        public string UpdateorAddHSettlement(THSettlement hSettlement)
        {
            try
            {
                hSettlement.HotelCode = RequestedOrOwnHotelCode(hSettlement.HotelCode);
                // All items that share this hotel and code are loaded once and serve both the
                // update check and the add check.
                List<THSettlement> same = BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement { HotelCode = hSettlement.HotelCode, Code = hSettlement.Code });
                // Only a positive Id means update; a null, zero or negative Id falls through to
                // add.
                if (hSettlement.Id != null && hSettlement.Id > 0)
                {
                    // The item's own row is ignored: updating Id 5 while it keeps its code passes,
                    // but taking a code already held by Id 7 returns ERROR2.
                    if (same.Any(x => x.Id != hSettlement.Id))
                    {
                        return Constants.ERROR2;
                    }
                    return BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.UpdateHSettlement(hSettlement) ? Constants.SUCCESS : Constants.ERROR0;
                }
                // A new item whose code already exists in this hotel returns ERROR2 before
                // anything is saved.
                if (same.Count > 0)
                {
                    return Constants.ERROR2;
                }
                return BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.SaveHSettlement(hSettlement) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除结算项目；已记账使用的返回 ERROR2
        /// </summary>
        public string DeleteHSettlement(THSettlement hSettlement)
        {
            try
            {
                string hotelCode = RequestedOrOwnHotelCode(hSettlement.HotelCode);
                // The in-use check runs only when a Code is supplied; a delete by Id alone skips
                // it.
                if (!string.IsNullOrEmpty(hSettlement.Code) && BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.IsHSettlementUsed(hotelCode, hSettlement.Code))
                {
                    return Constants.ERROR2;
                }
                // A positive Id is the delete key on its own; otherwise hotel and code together
                // identify the item.
                THSettlement key = hSettlement.Id != null && hSettlement.Id > 0
                    ? new THSettlement { Id = hSettlement.Id }
                    : new THSettlement { HotelCode = hotelCode, Code = hSettlement.Code };
                // With neither an Id nor a code there is nothing to match, so nothing is deleted.
                if (string.IsNullOrEmpty(key.Code) && key.Id == null)
                {
                    return Constants.ERROR0;
                }
                return BusinessDataAccessFacade.BusinessFacade.HSettlementBusiness.DeleteHSettlement(key) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询入住标准
        /// </summary>
        public List<THStandard> SearchHStandard(THStandard hStandard)
        {
            try
            {
                hStandard.HotelCode = RequestedOrOwnHotelCode(hStandard.HotelCode);
                return BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(hStandard);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 新增入住标准；编码或名称已存在返回 ERROR2
        /// </summary>
        public string SaveHStandard(THStandard hStandard)
        {
            try
            {
                hStandard.HotelCode = RequestedOrOwnHotelCode(hStandard.HotelCode);
                List<THStandard> all = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hStandard.HotelCode });
                // Code and name are each unique within the hotel, so a new standard that clashes
                // with an existing one on either returns ERROR2.
                if (all.Any(x => x.StandardCode == hStandard.StandardCode || x.StandardName == hStandard.StandardName))
                {
                    return Constants.ERROR2;
                }
                return BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SaveHStandard(hStandard) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改入住标准；名称与另一标准相同返回 ERROR2，标准不存在返回 ERROR3
        /// </summary>
        public string UpdateHStandard(THStandard hStandard)
        {
            try
            {
                hStandard.HotelCode = RequestedOrOwnHotelCode(hStandard.HotelCode);
                List<THStandard> all = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hStandard.HotelCode });
                // The standard to change is found by Id when one is given, or else by code; the
                // first match in the hotel's list is taken.
                THStandard old = all.FirstOrDefault(x => (hStandard.Id != null && x.Id == hStandard.Id) || x.StandardCode == hStandard.StandardCode);
                if (old == null)
                {
                    return Constants.ERROR3;
                }
                // Only the name is checked against the other standards, because the code may be
                // what located the row.
                if (all.Any(x => x.Id != old.Id && x.StandardName == hStandard.StandardName))
                {
                    return Constants.ERROR2;
                }
                // The stored Id is written back, so the update targets the found row even when the
                // caller sent only a code.
                hStandard.Id = old.Id;
                return BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.UpdateHStandard(hStandard) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除入住标准；在住订单使用中返回 ERROR2，标准不存在返回 ERROR3
        /// </summary>
        public string DeleteHStandard(THStandard hStandard)
        {
            try
            {
                string hotelCode = RequestedOrOwnHotelCode(hStandard.HotelCode);
                // An empty StandardCode never matches by code, so a request with neither an Id nor
                // a code returns ERROR3.
                THStandard old = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hotelCode })
                    .FirstOrDefault(x => (hStandard.Id != null && x.Id == hStandard.Id) || (!string.IsNullOrEmpty(hStandard.StandardCode) && x.StandardCode == hStandard.StandardCode));
                if (old == null)
                {
                    return Constants.ERROR3;
                }
                // Usage is checked with the stored code rather than the request's, so a delete by
                // Id alone is still checked.
                if (BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.IsHStandardUsed(hotelCode, old.StandardCode))
                {
                    return Constants.ERROR2;
                }
                // The delete key carries only the Id found above.
                return BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.DeleteHStandard(new THStandard { Id = old.Id }) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 入住可选标准：钟点房（2）为本店钟点方案（ZCode，离店为入住起方案时长），特殊房价（3）为本店特殊方案（PlanCode）；
        /// 其余为客户（会员类型、协议单位、中介；散客为默认会员类型）绑定了入住标准时为该标准，否则为本店全部标准
        /// </summary>
        public List<THStandard> GetThStandard(string hotelCode, string checkInType, string customerType, string memberType, DateTime inTime)
        {
            try
            {
                hotelCode = RequestedOrOwnHotelCode(hotelCode);
                // Hourly plans stand in for standards: a plan with TimeLength 3 and inTime 14:00
                // gives OutTime 17:00, and a plan with no length gives no OutTime.
                if (checkInType == "2")
                {
                    return BusinessDataAccessFacade.BusinessFacade.RHourRoomBusiness.SearchRHourRoom(new MELREVIO.Server.Models.Room.TRHourRoom { HotelCode = hotelCode })
                        .Select(h => new THStandard { StandardCode = h.ZCode, StandardName = h.ZName, OutTime = h.TimeLength.HasValue ? inTime.AddHours(h.TimeLength.Value) : (DateTime?)null }).ToList();
                }
                if (checkInType == "3")
                {
                    // Special plans keep their stored OutTime as it is, unlike the day standards
                    // below.
                    return BusinessDataAccessFacade.BusinessFacade.RSpecialRoomBusiness.SearchRSpecialRoom(new MELREVIO.Server.Models.Room.TRSpecialRoom { HotelCode = hotelCode })
                        .Select(s => new THStandard { StandardCode = s.PlanCode, StandardName = s.Planname, OutTime = s.OutTime }).ToList();
                }
                string bound = null;
                // When memberType is given, customerType is ignored and the code is tried as a
                // member type, then as a protocol unit's ArchivesNo, then as a mediation MediCode;
                // the first match supplies the bound standard, and the later lookups are skipped.
                if (!string.IsNullOrEmpty(memberType))
                {
                    TUMemberType type = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = memberType, HotelCode = hotelCode }).FirstOrDefault();
                    TUProtocolUnit unit = type != null ? null : BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit { ArchivesNo = memberType, HotelCode = hotelCode }).FirstOrDefault();
                    TUMedi medi = type != null || unit != null ? null : BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { MediCode = memberType, HotelCode = hotelCode }).FirstOrDefault();
                    bound = type != null ? type.CheckinStandard : unit != null ? unit.Standard : medi != null ? medi.Standard : null;
                }
                else if (string.IsNullOrEmpty(customerType) || customerType == "1")
                {
                    // Only a blank or "1" customer type without a member code falls back to the
                    // default member type; any other customer type binds nothing and gets all
                    // standards.
                    TUMemberType walkIn = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { SystemDefault = "0", HotelCode = hotelCode }).FirstOrDefault();
                    bound = walkIn == null ? null : walkIn.CheckinStandard;
                }
                List<THStandard> all = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(new THStandard { HotelCode = hotelCode });
                // A bound code that matches no standard leaves chosen empty, so the full list is
                // offered.
                List<THStandard> chosen = string.IsNullOrEmpty(bound) ? new List<THStandard>() : all.Where(x => x.StandardCode == bound).ToList();
                // A standard stores only its departure time of day; the callers read OutTime as the departure of one night from inTime.
                (chosen.Count > 0 ? chosen : all).ForEach(x => x.OutTime = x.OutTime.HasValue ? inTime.Date.AddDays(1).Add(x.OutTime.Value.TimeOfDay) : x.OutTime);
                // The returned objects are the ones shifted above: inTime 22:00 and a standard
                // that leaves at 12:00 give OutTime 12:00 on the next day.
                return chosen.Count > 0 ? chosen : all;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按标准编码取标准名称 (a day standard's, else the hourly or special plan's of that code)
        /// </summary>
        public string SelectNameByCode(THStandard hStandard)
        {
            try
            {
                hStandard.HotelCode = RequestedOrOwnHotelCode(hStandard.HotelCode);
                // The whole request, hotel code included, is the filter, and the first matching
                // day standard wins.
                THStandard stand = BusinessDataAccessFacade.BusinessFacade.HStandardBusiness.SearchHStandard(hStandard).FirstOrDefault();
                if (stand == null && !string.IsNullOrEmpty(hStandard.StandardCode))
                {
                    // When no day standard has that code, the hourly plans and then the special
                    // plans are searched; DateTime.Now only feeds OutTime, which the name does not
                    // use.
                    stand = GetThStandard(hStandard.HotelCode, "2", null, null, DateTime.Now).Concat(GetThStandard(hStandard.HotelCode, "3", null, null, DateTime.Now))
                        .FirstOrDefault(x => x.StandardCode == hStandard.StandardCode);
                }
                return stand == null ? null : stand.StandardName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询系统常量（本店）
        /// </summary>
        public List<THSysConstant> SearchHSysConstant(THSysConstant hSysConstant)
        {
            try
            {
                hSysConstant.HotelCode = RequestedOrOwnHotelCode(hSysConstant.HotelCode);
                return BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(hSysConstant);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// for 老板 调用约定，按所给条件查询系统常量
        /// </summary>
        public List<THSysConstant> LS_SearchHSysConstant(THSysConstant hSysConstant)
        {
            try
            {
                // The filter goes through as given, with no hotel code filled in.
                return BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(hSysConstant);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 批量修改系统常量（全部成功或全部不改）
        /// </summary>
        public bool BatchUpdateHSysConstant(List<THSysConstant> hSysConstants)
        {
            try
            {
                // A null or empty list reports success without calling the business layer.
                if (hSysConstants == null || hSysConstants.Count == 0)
                {
                    return true;
                }
                // Each item gets its hotel code before the single batch call.
                foreach (THSysConstant constant in hSysConstants)
                {
                    constant.HotelCode = RequestedOrOwnHotelCode(constant.HotelCode);
                }
                return BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.BatchUpdateHSysConstant(hSysConstants);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 查询系统配置
        /// </summary>
        public List<THSysConfig> QuerySysConfig(THSysConfig hSysConfig)
        {
            try
            {
                hSysConfig.HotelCode = RequestedOrOwnHotelCode(hSysConfig.HotelCode);
                return BusinessDataAccessFacade.BusinessFacade.HSysConfigBusiness.SearchHSysConfig(hSysConfig);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 修改系统配置（按编码）
        /// </summary>
        public bool UpdateHSysConfig(List<THSysConfig> hSysConfigs)
        {
            try
            {
                // A null list throws here, and the catch rethrows that exception as a plain
                // Exception.
                foreach (THSysConfig config in hSysConfigs)
                {
                    config.HotelCode = RequestedOrOwnHotelCode(config.HotelCode);
                }
                return BusinessDataAccessFacade.BusinessFacade.HSysConfigBusiness.UpdateHSysConfig(hSysConfigs);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 当前班次号（本店未交班的班次）
        /// </summary>
        public string SearchHShiftNo()
        {
            try
            {
                // Only the hotel's own code is used, since null is passed, and the first row whose
                // Whether is 0 is taken; the result is null when there is none.
                THShift shift = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Hotelcode = RequestedOrOwnHotelCode(null), Whether = 0 }).FirstOrDefault();
                return shift == null ? null : shift.No;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按条件取一个班次（最新的）
        /// </summary>
        public THShift SearchHShiftObject(THShift hShift)
        {
            try
            {
                hShift.Hotelcode = RequestedOrOwnHotelCode(hShift.Hotelcode);
                // The first row that the business query returns is the one given back.
                return BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(hShift).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 换单记录分页查询
        /// </summary>
        public Page<THChangeOrder> SearchHChangeOrder(THChangeOrder hChangeOrder, PageUtil pageUtil)
        {
            try
            {
                hChangeOrder.HotelCode = RequestedOrOwnHotelCode(hChangeOrder.HotelCode);
                Page<THChangeOrder> page = new Page<THChangeOrder>();
                page.List = BusinessDataAccessFacade.BusinessFacade.HChangeOrderBusiness.SearchHChangeOrder(hChangeOrder, pageUtil);
                // The total count comes from the same filter and is set only when paging info was
                // given; a null pageUtil is returned as null.
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.HChangeOrderBusiness.CountHChangeOrder(hChangeOrder));
                }
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存换单记录
        /// </summary>
        public bool SaveHChangeOrder(THChangeOrder hChangeOrder)
        {
            try
            {
                hChangeOrder.HotelCode = RequestedOrOwnHotelCode(hChangeOrder.HotelCode);
                // A missing creation time is stamped with the server's local current time.
                if (hChangeOrder.CreateTime == null)
                {
                    hChangeOrder.CreateTime = DateTime.Now;
                }
                return BusinessDataAccessFacade.BusinessFacade.HChangeOrderBusiness.SaveHChangeOrder(hChangeOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 角色列表，每行带 is_selected：该用户是否已有此角色
        /// </summary>
        public List<Hashtable> SearchHRoleAndUserRole(THRole hRole, THUserRole hUserRole)
        {
            try
            {
                hRole.HotelCode = RequestedOrOwnHotelCode(hRole.HotelCode);
                List<THRole> roles = BusinessDataAccessFacade.BusinessFacade.HRoleBusiness.SearchHRole(hRole);
                // The set stays empty unless a user is given, so every role then shows is_selected
                // false.
                HashSet<string> owned = new HashSet<string>();
                if (hUserRole != null && !string.IsNullOrWhiteSpace(hUserRole.UserId))
                {
                    hUserRole.HotelCode = RequestedOrOwnHotelCode(hUserRole.HotelCode);
                    // Selection compares role codes only, and duplicate codes among the user's
                    // roles collapse into one entry of the set.
                    owned = new HashSet<string>(BusinessDataAccessFacade.BusinessFacade.HUserRoleBusiness.SearchHUserRole(hUserRole).Select(x => x.RoleCode));
                }
                // Each role becomes a Hashtable with snake_case keys, and the role fields are
                // copied into it as they are.
                return roles.Select(r => new Hashtable
                {
                    { "id", r.Id },
                    { "role_code", r.RoleCode },
                    { "role_name", r.RoleName },
                    { "hotel_code", r.HotelCode },
                    { "creater", r.Creater },
                    { "is_link_role", r.IsLinkRole },
                    { "is_selected", owned.Contains(r.RoleCode) }
                }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按单位名称分页查询单位账
        /// </summary>
        public Page<THUnitAccount> SearchHUnitAccountByNamePage(THUnitAccount hUnitAccount, PageUtil pageUtil)
        {
            try
            {
                // No hotel code is filled in and no total count is set; pageUtil is returned
                // alongside the list.
                Page<THUnitAccount> pages = new Page<THUnitAccount>();
                pages.List = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccountPage(hUnitAccount, pageUtil);
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
