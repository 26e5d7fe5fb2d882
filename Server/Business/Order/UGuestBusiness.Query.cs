/*
 * Holds the query-heavy members of several order-area services by extending their partial
 * interfaces and classes. Most searches build a SqlText from where 1=1 and turn the example's set
 * fields into conditions with Example. They then add And conditions for partial or ranged matches
 * and run the query through AreaDb.List or AreaDb.Rows with an optional page. Empty text filters
 * are passed as null rather than as a bare %% pattern.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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

namespace MELREVIO.Server.Business.User
{
    public partial interface IUGuestBusiness
    {
        List<TUGuest> SearchCheckInUGuest(TUGuest obj, PageUtil pageUtil);
        List<Hashtable> SearchCheckInUGuestInfo(Hashtable obj, PageUtil pageUtil);
        List<TUGuestByPhone> SearchUGuestByPhone(TUGuest obj);
        List<TUGuest> SearchUGuestPage(TUGuest obj, PageUtil pageUtil);
    }

    public partial interface IUCheckInLogBusiness
    {
        bool IsExistCertype(string certType);
    }

    public partial interface IUHistoryOrderBusiness
    {
        bool SaveUHistoryOrder_into(TUHistoryOrder obj, string qlyHotelCode, string hotelCode, int flag);
        List<TUHistoryOrder> SearchUHistoryOrderByPage(TUHistoryOrder obj, PageUtil pageUtil);
        List<TUHistoryOrderByPhone> SearchUHistoryOrderByPhone(TUHistoryOrderByPhone obj);
    }

    public partial interface IUTeamBusiness
    {
        List<TUTeam> SearchUTeamPage(TUTeam obj, PageUtil pageUtil);
    }

    public partial interface IUTogetherBusiness
    {
        List<TUTogether> SearchUTogetherNew(TUTogetherNew obj);
        bool UpdateUTogetherNew(TUTogetherNew obj);
        bool SaveUTogether(TUTogetherNew obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UGuestBusiness
    {
        /// <summary>
        /// A guest is in house if their archives_no is on any t_u_order row, or if they are a
        /// companion in t_u_together_new whose order_no still has a t_u_order row. Using exists
        /// rather than joins returns each guest once, even with several orders or companion
        /// entries.
        /// </summary>
        private const string InHouse =
            "select g.* from t_u_guest g where (exists (select 1 from t_u_order o where o.archives_no = g.archives_no)"
            + " or exists (select 1 from t_u_together_new t join t_u_order o on o.order_no = t.order_no where t.archives_no = g.archives_no))";

        /// <summary>Guests staying in the hotel now (main guests of live orders and their companions).</summary>
        public List<TUGuest> SearchCheckInUGuest(TUGuest obj, PageUtil pageUtil)
        {
            // The example is applied with the alias g so its columns point at the guest table, not
            // at the same-named columns inside the exists subqueries.
            var q = new SqlText(InHouse).Example(obj, "g").OrderBy("g.id");
            return AreaDb.List<TUGuest>(q, pageUtil);
        }

        /// <summary>In-house guests with their order's room and stay columns; the filter is keyed by TUGuest property names.</summary>
        public List<Hashtable> SearchCheckInUGuestInfo(Hashtable obj, PageUtil pageUtil)
        {
            // The same hashtable is read into a guest and an order, so one set of keys feeds the
            // guest name, spelling, mobile and certificate filters and the order's Hotelcode and
            // RoomNo.
            var guest = AreaDb.FromHashtable<TUGuest>(obj);
            var order = AreaDb.FromHashtable<TUOrder>(obj);
            // Only relation rows with in_state 3 count, and that condition is always added because
            // its value is never null. Each matching order and relation pair gives one output row.
            // The spelling value is tested against both spell and name with one parameter, so
            // Spell "zh" becomes "%zh%" and matches either column.
            var q = new SqlText("select g.*, o.order_no, o.room_no, o.room_type_code, o.check_in_time, o.due_check_out_time, r.rela_code"
                    + " from t_u_order o join t_u_guest g on g.archives_no = o.archives_no"
                    + " join t_u_order_rela r on r.order_no = o.order_no where 1=1")
                .And("r.in_state = {0}", "3")
                .And("o.hotelcode = {0}", order.Hotelcode)
                .And("o.room_no = {0}", order.RoomNo)
                .And("g.name like {0}", string.IsNullOrEmpty(guest.Name) ? null : "%" + guest.Name + "%")
                .And("(g.spell like {0} or g.name like {0})", string.IsNullOrEmpty(guest.Spell) ? null : "%" + guest.Spell + "%")
                .And("g.mobile like {0}", string.IsNullOrEmpty(guest.Mobile) ? null : "%" + guest.Mobile + "%")
                .And("g.cert_no = {0}", guest.CertNo)
                .OrderBy("o.id");
            return AreaDb.Rows(q, pageUtil);
        }

        /// <summary>Guest archives matching the example, in the phone-lookup shape.</summary>
        public List<TUGuestByPhone> SearchUGuestByPhone(TUGuest obj)
        {
            // The match is not paged: every guest found is loaded and then mapped one by one into
            // TUGuestByPhone.
            return AreaDb.Find(obj).Select(AreaDb.Map<TUGuestByPhone>).ToList();
        }

        /// <summary>Guest archives, paged; name, spelling and phone match in part.</summary>
        public List<TUGuest> SearchUGuestPage(TUGuest obj, PageUtil pageUtil)
        {
            // Name, Spell and Mobile are taken off the object so Example adds no exact test for
            // them; each is matched with like instead, so Name "li" becomes name like "%li%". They
            // are put back once the query is built, so the caller's object leaves as it came in.
            string name = obj.Name, spell = obj.Spell, mobile = obj.Mobile;
            obj.Name = null;
            obj.Spell = null;
            obj.Mobile = null;
            var q = new SqlText("select * from t_u_guest where 1=1").Example(obj)
                .And("name like {0}", string.IsNullOrEmpty(name) ? null : "%" + name + "%")
                .And("spell like {0}", string.IsNullOrEmpty(spell) ? null : "%" + spell + "%")
                .And("mobile like {0}", string.IsNullOrEmpty(mobile) ? null : "%" + mobile + "%")
                .OrderBy("id desc");
            obj.Name = name;
            obj.Spell = spell;
            obj.Mobile = mobile;
            return AreaDb.List<TUGuest>(q, pageUtil);
        }
    }

    public partial class UCheckInLogBusiness
    {
        private static readonly string[] CertTypes = { "0", "1", "2", "3" };

        /// <summary>Whether a partner's certificate type is one the check-in accepts (0 ID card, 1 driving licence, 2 officer's card, 3 passport).</summary>
        public bool IsExistCertype(string certType)
        {
            // Null becomes empty and the value is trimmed before an exact lookup, so " 1 " passes
            // while null, "" and "01" do not.
            return CertTypes.Contains((certType ?? "").Trim());
        }
    }

    public partial class UHistoryOrderBusiness
    {
        /// <summary>Stores the checked-out stay as a history order.</summary>
        public bool SaveUHistoryOrder_into(TUHistoryOrder obj, string qlyHotelCode, string hotelCode, int flag)
        {
            // A history order that already carries a hotel code keeps it; hotelCode is used only
            // when Hotelcode is null or empty.
            if (string.IsNullOrEmpty(obj.Hotelcode)) obj.Hotelcode = hotelCode;
            // The id is set to null before the insert, so the history row does not take the id the
            // object arrived with.
            AreaDb.Set(obj, "id", null);
            return AreaDb.Insert(obj);
        }

        /// <summary>History orders, latest first, paged.</summary>
        public List<TUHistoryOrder> SearchUHistoryOrderByPage(TUHistoryOrder obj, PageUtil pageUtil)
        {
            return AreaDb.Find(obj, pageUtil, "id desc");
        }

        /// <summary>History orders matching the example, in the phone-lookup shape.</summary>
        public List<TUHistoryOrderByPhone> SearchUHistoryOrderByPhone(TUHistoryOrderByPhone obj)
        {
            // The phone-shaped filter is mapped to TUHistoryOrder for the search, which runs
            // without a page (null) and sorts highest id first. Each result is then mapped back to
            // the phone shape.
            return AreaDb.Find(AreaDb.Map<TUHistoryOrder>(obj), null, "id desc").Select(AreaDb.Map<TUHistoryOrderByPhone>).ToList();
        }
    }

    public partial class UTeamBusiness
    {
        public List<TUTeam> SearchUTeamPage(TUTeam obj, PageUtil pageUtil)
        {
            return AreaDb.List<TUTeam>(TeamQuery(obj).OrderBy("t.id desc"), pageUtil);
        }

        /// <summary>Teams matching the set fields; InState is that of the team's own relation row (3 in house, 4 left), InTime/OutTime match the day.</summary>
        private static SqlText TeamQuery(TUTeam obj)
        {
            // in_state, in_time and out_time are removed from the example because they need other
            // tests. The state is checked on the team's relation row with main_mark '1'. Times
            // compare by calendar day, so a team stored with in_time late on day D matches an
            // InTime of D at any hour.
            return new SqlText("select t.* from t_u_team t where 1=1").Example(AreaDb.Without(obj, "in_state", "in_time", "out_time"), "t")
                .And("exists (select 1 from t_u_order_rela r where r.rela_code = t.rela_code and r.main_mark = '1' and r.in_state = {0})", obj.InState)
                .And("date(t.in_time) = date({0})", obj.InTime)
                .And("date(t.out_time) = date({0})", obj.OutTime);
        }
    }

    public partial class UTogetherBusiness
    {
        /// <summary>Companions registered by guest archive (order, archive, room) matching the example.</summary>
        public List<TUTogether> SearchUTogetherNew(TUTogetherNew obj)
        {
            return AreaDb.Find(obj).Select(AreaDb.Map<TUTogether>).ToList();
        }

        public bool UpdateUTogetherNew(TUTogetherNew obj)
        {
            return AreaDb.Update(obj);
        }

        /// <summary>Registers a companion by guest archive.</summary>
        public bool SaveUTogether(TUTogetherNew obj)
        {
            return AreaDb.Insert(obj);
        }
    }
}
