using System;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Points-for-room rules of an event (t_h_event_point_exch_room). The rule model is taken as the
    /// type argument (THEventPointExchRoom), its table named after it.
    /// </summary>
    public class HEventPointExchRoomBusiness
    {
        public bool SaveTHEventPointExchRoom<T>(T obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Updates the rule by its id, else by its rule code.</summary>
        public bool UpdateTHEventPointExchRoom<T>(T obj)
        {
            return AreaDb.Update(obj, "event_rule_code");
        }

        public bool DeleteTHEventPointExchRoom<T>(T obj)
        {
            return AreaDb.Delete(obj);
        }
    }
}
