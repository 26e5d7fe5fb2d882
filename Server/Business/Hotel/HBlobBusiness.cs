using System;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Stored binary objects (logos, pictures).</summary>
    public class HBlobBusiness
    {
        public List<THBlob> SearchHBlob(THBlob obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>Stores the blob and returns its new id (0 when nothing was stored).</summary>
        public long SaveHBlob(THBlob obj)
        {
            obj.Id = default;
            return AreaDb.Insert(obj) ? Convert.ToInt64(obj.Id) : 0;
        }

        public bool UpdateHBlob(THBlob obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHBlob(THBlob obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
