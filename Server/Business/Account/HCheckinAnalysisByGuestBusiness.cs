/*
 * Holds the daily per-guest check-in analysis rows. The search, save, update and delete methods
 * each pass a THCheckinAnalysisByGuest straight to AreaDb and return its result.
 * DeleteHCheckinAnalysisByBusinessDate instead builds its own delete, which clears one hotel's
 * rows for a whole business day.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Daily check-in analysis by guest (rows saved by the daily business report).</summary>
    public class HCheckinAnalysisByGuestBusiness
    {
        public List<THCheckinAnalysisByGuest> SearchHCheckinAnalysisByGuest(THCheckinAnalysisByGuest obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHCheckinAnalysisByGuest(THCheckinAnalysisByGuest obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHCheckinAnalysisByGuest(THCheckinAnalysisByGuest obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHCheckinAnalysisByGuest(THCheckinAnalysisByGuest obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Deletes the hotel's rows of the business date (the whole day).</summary>
        public bool DeleteHCheckinAnalysisByBusinessDate(THCheckinAnalysisByGuest obj)
        {
            // A null date returns false before any SQL is built, so nothing is deleted.
            if (obj.BusinessDate == null) return false;
            // date(business_date) drops the stored time, so a row saved at 23:59 and one saved at
            // 00:01 on the same day both match.
            var q = new SqlText("delete from t_h_checkin_analysis_by_guest where 1=1")
                .And("hotel_code = {0}", obj.HotelCode)
                .Add("and date(business_date) = {0}", obj.BusinessDate.Value.Date);
            // The count returned by AreaDb.Execute is not used.
            AreaDb.Execute(q);
            // True is returned once the statement has run, whether or not any row matched.
            return true;
        }
    }
}
