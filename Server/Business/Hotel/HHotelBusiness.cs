using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Hotels.</summary>
    public class HHotelBusiness : IHHotelBusiness
    {
        public List<THHotel> SearchHHotel(THHotel obj)
        {
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHHotel(THHotel obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>The hotel row by the code a partner sends (key "HotelCode").</summary>
        public IList<Hashtable> QueryHHotel_qly(Hashtable param)
        {
            var q = new SqlText("select * from t_h_hotel where 1=1")
                .And("hotel_code = {0}", param == null ? null : param["HotelCode"]);
            return AreaDb.Rows(q);
        }

        public ObservableCollection<THHotel> SearchHotelsWidthLinkCode(string linkCode)
        {
            return new ObservableCollection<THHotel>(AreaDb.Find(new THHotel { LinkCode = linkCode }));
        }

        /// <summary>Adds the hotel; its creation time is now when not given.</summary>
        public bool SaveHHotel(THHotel obj)
        {
            if (AccSql.OrNull(obj.CreateTime) == null) obj.CreateTime = DateTime.Now;
            return AreaDb.Insert(obj);
        }

        public bool UpdateHHotel(THHotel obj)
        {
            return AreaDb.Update(obj, "hotel_code");
        }

        /// <summary>Update sent down from the cloud: the row is named by its hotel code.</summary>
        public bool UpdateHHotel_Server(THHotel obj)
        {
            var row = AreaDb.Find(new THHotel { HotelCode = obj.HotelCode }).FirstOrDefault();
            if (row == null) return false;
            obj.Id = row.Id;
            return AreaDb.Update(obj);
        }

        public bool DeleteHHotel(THHotel obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
