/*
 * Holds the daily check-in analysis rows "by standand". The search, save, update and delete
 * methods hand the THCheckinAnalysisByStandand straight to AreaDb.
 * DeleteHCheckinAnalysisByBusinessDate runs its own SQL to clear one hotel's rows for a calendar
 * day.
 */
using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Daily check-in analysis by standand (rows saved by the daily business report).</summary>
    public class HCheckinAnalysisByStandandBusiness
    {
        public List<THCheckinAnalysisByStandand> SearchHCheckinAnalysisByStandand(THCheckinAnalysisByStandand obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHCheckinAnalysisByStandand(THCheckinAnalysisByStandand obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHCheckinAnalysisByStandand(THCheckinAnalysisByStandand obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHCheckinAnalysisByStandand(THCheckinAnalysisByStandand obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Deletes the hotel's rows of the business date (the whole day).</summary>
        public bool DeleteHCheckinAnalysisByBusinessDate(THCheckinAnalysisByStandand obj)
        {
            // With no business date the method returns false and builds no statement.
            if (obj.BusinessDate == null) return false;
            // The conditions are appended after where 1=1. date(business_date) compares only the
            // day part, so every row of that day matches whatever its time.
            var q = new SqlText("delete from t_h_checkin_analysis_by_standand where 1=1")
                .And("hotel_code = {0}", obj.HotelCode)
                .Add("and date(business_date) = {0}", obj.BusinessDate.Value.Date);
            // The result of AreaDb.Execute is discarded.
            AreaDb.Execute(q);
            // Reports true after the statement runs, even if it deleted nothing.
            return true;
        }
    }
}
