/*
 * Gives create, read, update and delete over roles. Search, save and update first fill an empty
 * hotel code from the caller's session, which is read from the incoming WCF message headers; query
 * and delete use the example as given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Roles.</summary>
    public class HRoleBusiness
    {
        public List<THRole> SearchHRole(THRole obj)
        {
            TakeSessionHotel(obj);
            return AreaDb.Find(obj);
        }

        public IList<Hashtable> QueryHRole(THRole obj)
        {
            return AreaDb.FindRows(obj);
        }

        public bool SaveHRole(THRole obj)
        {
            TakeSessionHotel(obj);
            return AreaDb.Insert(obj);
        }

        public bool UpdateHRole(THRole obj)
        {
            TakeSessionHotel(obj);
            return AreaDb.Update(obj);
        }

        public bool DeleteHRole(THRole obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>An empty hotel code (as UpdateorAddHRole leaves it) means the signed-in user's hotel.</summary>
        private static void TakeSessionHotel(THRole obj)
        {
            // This is null outside a WCF operation, in which case the role is left as it is.
            var headers = OperationContext.Current?.IncomingMessageHeaders;
            // Only an exactly empty code is replaced. A null code also gives -1, because null !=
            // "" is true.
            int index = obj.HotelCode != "" || headers == null ? -1 : headers.FindHeader("sessionId", "http://hotelservice.example");
            // FindHeader gives -1 when there is no sessionId header in that namespace. A stored
            // value that is not a SessionModel gives null, and then nothing changes.
            var session = index < 0 ? null : Session.GetSession.Get(headers.GetHeader<string>(index)) as SessionModel;
            // Writes into the example, so the caller's object keeps the hotel code afterwards.
            if (session != null) obj.HotelCode = session.ThUser.HotelCode;
        }
    }
}
