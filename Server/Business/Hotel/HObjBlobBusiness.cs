/*
 * Finds, inserts and deletes links between objects and stored blobs; it has no update, so a link
 * is changed by deleting it and saving it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Links of objects to stored blobs.</summary>
    public class HObjBlobBusiness
    {
        public List<THObjBlob> SearchHObjBlob(THObjBlob obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHObjBlob(THObjBlob obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool DeleteHObjBlob(THObjBlob obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
