/*
 * Declares a single operation, SearchHBusiness, returning THBusiness rows for a THBusiness
 * argument.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHBusinessBusiness
    {
        List<THBusiness> SearchHBusiness(THBusiness obj);
    }
}
