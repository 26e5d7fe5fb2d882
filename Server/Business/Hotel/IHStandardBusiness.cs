/*
 * Declares a search returning THStandard records that match an example THStandard.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHStandardBusiness
    {
        List<THStandard> SearchHStandard(THStandard obj);
    }
}
