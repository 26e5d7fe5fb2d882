using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService
    {
        /// <summary>System constant: housekeeping centre in use.</summary>
        private const string HousekeepingCenterCode = "FW-ZX";

        /// <summary>System constant: remind the housekeeping centre when a guest checks in.</summary>
        private const string HousekeepingReminderCode = "FW-TX";

        /// <summary>
        /// 客人入住/退房时是否提醒房务中心（系统常量 FW-TX 为 "1"）
        /// </summary>
        public bool HouseTx()
        {
            return SysConstantOn(HousekeepingReminderCode);
        }

        /// <summary>
        /// 是否开启房务中心（系统常量 FW-ZX 为 "1"）
        /// </summary>
        public bool HousekeepingSet()
        {
            return SysConstantOn(HousekeepingCenterCode);
        }

        /// <summary>
        /// 查询系统常量（按代码、酒店）
        /// </summary>
        public List<THSysConstant> SearchHSysConstants(THSysConstant hSysConstant)
        {
            return BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(hSysConstant);
        }

        /// <summary>Whether the system constant of the signed-in user's hotel (any hotel's when no one is signed in) is "1".</summary>
        private bool SysConstantOn(string code)
        {
            THUser user = Service.Common.User.GetUser();
            THSysConstant constant = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant
            {
                Code = code,
                HotelCode = user == null ? null : user.HotelCode
            }).FirstOrDefault();
            return constant != null && constant.FirstValue == "1";
        }
    }
}
