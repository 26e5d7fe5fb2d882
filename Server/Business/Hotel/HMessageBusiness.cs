/*
 * Gives create, read, update and delete over front-desk messages, with each method passing the
 * example straight to AreaDb.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>Messages to the front desk.</summary>
    public class HMessageBusiness
    {
        public List<THMessage> SearchHMessage(THMessage obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveHMessage(THMessage obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>
        /// The update uses AreaDb's default matching, since no key columns are named here.
        /// </summary>
        public bool UpdateHMessage(THMessage obj)
        {
            return AreaDb.Update(obj);
        }

        public bool DeleteHMessage(THMessage obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
