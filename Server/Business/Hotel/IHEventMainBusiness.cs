/*
 * Declares one query that returns THEventMain records chosen from an example THEventMain.
 */
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface IHEventMainBusiness
    {
        List<THEventMain> SelectTHEventMainByEventRoom(THEventMain obj);
    }
}
