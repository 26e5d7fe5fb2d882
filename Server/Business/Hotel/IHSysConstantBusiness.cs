/*
 * Declares a search returning THSysConstant records that match a given example THSysConstant.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHSysConstantBusiness
    {
        List<THSysConstant> SearchHSysConstant(THSysConstant obj);
    }
}
