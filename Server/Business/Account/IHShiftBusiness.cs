/*
 * Declares shift searches taking a THShift argument, with and without a PageUtil.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHShiftBusiness
    {
        List<THShift> SearchHShift(THShift obj);

        List<THShift> SearchHShift(THShift obj, PageUtil pageUtil);
    }
}
