/*
 * Holds the daily per-room-type check-in analysis rows for IHCheckinAnalysisByRoomtypeBusiness.
 * Search, save, update and delete pass the model straight to AreaDb. The by-date delete narrows
 * the example to the hotel code and the business date before deleting.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Daily check-in analysis by roomtype (rows saved by the daily business report).</summary>
    public class HCheckinAnalysisByRoomtypeBusiness : IHCheckinAnalysisByRoomtypeBusiness
    {
        public List<THCheckinAnalysisByRoomtype> SearchHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHCheckinAnalysisByRoomtype(THCheckinAnalysisByRoomtype obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Deletes the hotel's rows of the analysis' business date.</summary>
        public bool DeleteHCheckinAnalysisByRoomtypeByBusinessDate(THCheckinAnalysisByRoomtype obj)
        {
            // A fresh example carries only HotelCode and BusinessDate, so any other fields set on
            // obj do not narrow the delete. Unlike the guest and standand versions, there is no
            // null check, and the date is passed as is, time included.
            return AreaDb.Delete(new THCheckinAnalysisByRoomtype { HotelCode = obj.HotelCode, BusinessDate = obj.BusinessDate });
        }
    }
}
