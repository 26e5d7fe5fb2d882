using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Daily business reports (t_h_business): one row per hotel and business date.</summary>
    public class HBusinessBusiness : IHBusinessBusiness
    {
        /// <summary>The reports of the example; a start and end of business asked for bound the business days (the stored windows run over the night).</summary>
        public List<THBusiness> SearchHBusiness(THBusiness obj)
        {
            var q = new SqlText("select * from t_h_business where 1=1").Example(AreaDb.Without(obj, "business_start_datetime", "business_end_datetime"))
                .And("business_date >= {0}", Day(obj.BusinessStartDatetime)).And("business_date <= {0}", Day(obj.BusinessEndDatetime));
            return AreaDb.List<THBusiness>(q.OrderBy("business_date desc, id desc"));
        }

        public IList<Hashtable> QueryHBusiness(THBusiness obj)
        {
            return AreaDb.FindRows(obj, null, "business_date, id");
        }

        /// <summary>Saves the day's report; with a cloud hotel code the report is also queued for upload.</summary>
        public bool SaveHBusiness(THBusiness obj, string qlyHotelCode, string hotelCode)
        {
            if (string.IsNullOrEmpty(obj.HotelCode)) obj.HotelCode = hotelCode;
            if (!AreaDb.Insert(obj)) return false;
            if (!string.IsNullOrEmpty(qlyHotelCode))
            {
                var up = new HXmlUpdownBusiness();
                var xml = new THXmlUpdown { Hotelcode = hotelCode, QlyHotelcode = qlyHotelCode };
                string objs = up.SaveHXml(xml, MELREVIO.Server.Models.Hotel.Bussinesstype.BusinessType.PMSTongopvrpt_new, "1", Convert.ToString(obj.Id), string.Empty, string.Empty, string.Empty);
                xml.SXml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload><hotelCode><![CDATA[" + qlyHotelCode + "]]></hotelCode><objs>" + objs + "</objs></upload>";
                up.SaveHXmlUpdown(xml);
            }
            return true;
        }

        public bool SaveHBusiness(THBusiness obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateHBusiness(THBusiness obj)
        {
            return AreaDb.Update(obj, "hotel_code", "business_date");
        }

        public bool DeleteHBusiness(THBusiness obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>The money and count columns of the report, summed.</summary>
        private static string SumColumns()
        {
            var cols = AreaDb.Columns("t_h_business");
            return string.Join(", ", AreaDb.Fields(typeof(THBusiness))
                .Where(f => IsNumber(f.FieldType) && cols.Contains(AreaDb.ColumnOf(f)) && AreaDb.ColumnOf(f) != "id")
                .Select(f => "ifnull(sum(`" + AreaDb.ColumnOf(f) + "`),0) as `" + AreaDb.ColumnOf(f) + "`"));
        }

        private static object Day(DateTime? d)
        {
            return d == null ? (object)null : d.Value.Date;
        }

        private static bool IsNumber(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(int) || t == typeof(long);
        }

        /// <summary>One row: each figure summed over the days between BusinessStartDatetime and BusinessEndDatetime.</summary>
        public IList<Hashtable> QuerySumBusinessReport(THBusiness obj)
        {
            var q = new SqlText("select " + SumColumns() + " from t_h_business where 1=1")
                .And("hotel_code = {0}", obj.HotelCode)
                .And("business_date >= {0}", Day(obj.BusinessStartDatetime))
                .And("business_date <= {0}", obj.BusinessEndDatetime);
            return AreaDb.Rows(q);
        }

        /// <summary>The months of the year of BusinessDate, each with its figures summed (BusinessDate = the month's first day).</summary>
        public IList<THBusiness> QuerySumBusinessForYear(THBusiness obj)
        {
            DateTime? date = obj.BusinessDate;
            int year = (date ?? DateTime.Now).Year;
            var q = new SqlText("select hotel_code, str_to_date(concat(date_format(business_date, '%Y-%m'), '-01'), '%Y-%m-%d') as business_date, "
                + SumColumns() + " from t_h_business where 1=1")
                .And("hotel_code = {0}", obj.HotelCode)
                .Add("and year(business_date) = {0} group by hotel_code, date_format(business_date, '%Y-%m')", year);
            return AreaDb.List<THBusiness>(q.OrderBy("business_date"));
        }

        /// <summary>Every hotel's report of the day of BusinessDate.</summary>
        public IList<THBusiness> QueryBusinessForAllHotel(THBusiness obj)
        {
            var q = new SqlText("select * from t_h_business where 1=1")
                .And("date(business_date) = {0}", Day(obj.BusinessDate));
            return AreaDb.List<THBusiness>(q.OrderBy("hotel_code"));
        }

        /// <summary>The years that have reports (column "year").</summary>
        public IList<Hashtable> SelectAllYear()
        {
            return AreaDb.Rows(new SqlText("select distinct year(business_date) as year from t_h_business where business_date is not null").OrderBy("year"));
        }

        /// <summary>The months that have reports (column "month", yyyy-MM).</summary>
        public IList<Hashtable> SelectAllMonth()
        {
            return AreaDb.Rows(new SqlText("select distinct date_format(business_date, '%Y-%m') as month from t_h_business where business_date is not null").OrderBy("month"));
        }
    }
}
