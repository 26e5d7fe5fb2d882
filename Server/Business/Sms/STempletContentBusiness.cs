/*
 * SMS template content records get four plain operations, each a single AreaDb call on the
 * TSTempletcontent argument whose result is returned unchanged. Nothing is cached here, and no
 * field is checked before a call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Sms;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.Sms
{
    public partial interface ISTempletContentBusiness
    {
        bool DeleteSTempletContent(TSTempletcontent obj);
        bool SaveSTempletContent(TSTempletcontent obj);
        List<TSTempletcontent> SearchSTempletContent(TSTempletcontent obj);
        bool UpdateSTempletContent(TSTempletcontent obj);
    }
}

namespace MELREVIO.Server.Business.Sms.Impl
{
    public partial class STempletContentBusiness : ISTempletContentBusiness
    {
        public bool DeleteSTempletContent(TSTempletcontent obj)
        {
            return AreaDb.Delete(obj);
        }

        public bool SaveSTempletContent(TSTempletcontent obj)
        {
            return AreaDb.Insert(obj);
        }

        public List<TSTempletcontent> SearchSTempletContent(TSTempletcontent obj)
        {
            // The object is passed whole, and the sendtime handling of SearchSTemplet is not
            // applied to content rows.
            return AreaDb.Find(obj);
        }

        public bool UpdateSTempletContent(TSTempletcontent obj)
        {
            // Update gets the object alone, with no key column names, as in the price and queue
            // classes.
            return AreaDb.Update(obj);
        }
    }
}
