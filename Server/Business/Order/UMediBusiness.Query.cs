/*
 * Runs queries for intermediaries (TUMedi), rebate rules, protocol units and room prices, built as
 * SqlText and run through AreaDb. A private Like helper per class turns an example object into one
 * select: the example's remaining fields go through SqlText.Example, name fields get substring
 * LIKE conditions, and rows are ordered by id. The row, list and paged methods all run that same
 * query. Intermediary rows can pass through WithAccount, which adds per-payment prepaid sums and a
 * balance from t_h_unit_account. Protocol-unit performance walks each matching unit and sums its
 * history orders.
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
    public partial interface IUMediBusiness
    {
        List<Hashtable> QuerUMediAccount(TUMedi obj);
        List<Hashtable> QuerUMediAccountPage(TUMedi obj, PageUtil pageUtil);
        List<Hashtable> QueryOTAAttcoun(TUMedi obj);
        List<Hashtable> QueryUMediFeat(TUMedi obj);
        List<Hashtable> QueryUMediPage(TUMedi obj, PageUtil pageUtil);
        List<Hashtable> QueryUnitAttcoun(TUMedi obj);
        List<Hashtable> QueryUnitAttcounPage(TUMedi obj, PageUtil pageUtil);
        List<TUMedi> SearchUMediPage(TUMedi obj, PageUtil pageUtil);
        List<TUMedi> SelectTUMediNew(TUMedi obj);
    }

    public partial interface IUMedRakeBackBusiness
    {
        List<Hashtable> QueryUMedRakeBack(Hashtable obj);
        List<Hashtable> QueryUMedRakeBackPage(Hashtable obj, PageUtil pageUtil);
        List<TUMedRakeBack> SearchUMedRakeBackPage(TUMedRakeBack obj, PageUtil pageUtil);
    }

    public partial interface IUProtocolUnitBusiness
    {
        List<Hashtable> QueryUProtocolUnitFeat(TUProtocolUnit obj);
        List<TUProtocolUnit> SearchUProtocolUnitNew(TUProtocolUnit obj);
        List<TUProtocolUnit> SearchUProtocolUnitPage(TUProtocolUnit obj, PageUtil pageUtil, bool source);
        List<TUProtocolUnit> SearchUProtocolUnit_third(TUProtocolUnit obj);
        List<UnitPerformanceTotal> SelectUnitPerformanceTotal(TUProtocolUnit rip);
    }

    public partial interface IURoomPriceBusiness
    {
        List<Hashtable> QueryURoomPrice_ww(TURoomPrice obj);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UMediBusiness
    {
        /// <summary>
        /// The customer type of an agency (1) or unit (0) row, and its prepaid money (custom_acc) by way of payment and what
        /// settlements took from it: yskxj cash, yskyhk bank card, yskzp cheque, yskali Alipay, yskwxin WeChat, jsysk settled
        /// from prepaid; yskye the balance.
        /// </summary>
        private static Hashtable WithAccount(Hashtable medi)
        {
            // custom_type is 1 whenever the row has a medi_code and 0 otherwise. The same test
            // picks the account key below.
            medi["custom_type"] = medi["medi_code"] != null ? 1 : 0;
            // One aggregate query with a CASE per business type sums money for every payment
            // column in a single pass. custom_acc is matched against medi_code, or against
            // archives_no when medi_code is null, and hotel_code against the row's own hotel.
            var q = new SqlText("select"
                    + " sum(case when business_type = 'YW-DWYSK-XJ' then money else 0 end) as yskxj,"
                    + " sum(case when business_type = 'YW-DWYSK-YHK' then money else 0 end) as yskyhk,"
                    + " sum(case when business_type = 'YW-DWYSK-ZP' then money else 0 end) as yskzp,"
                    + " sum(case when business_type = 'YW-DWYSK-AliPay' then money else 0 end) as yskali,"
                    + " sum(case when business_type = 'YW-DWYSK-WXinPay' then money else 0 end) as yskwxin,"
                    + " sum(case when business_type = 'YW-DWJS-YSK' then money else 0 end) as jsysk"
                    + " from t_h_unit_account where 1=1")
                .Add("and custom_acc = {0}", Convert.ToString(medi["medi_code"] ?? medi["archives_no"]))
                .And("hotel_code = {0}", medi["hotel_code"]);
            // If no row comes back at all, FirstOrDefault gives null and the empty Hashtable
            // stands in for it.
            var sums = AreaDb.Rows(q).FirstOrDefault() ?? new Hashtable();
            // SQL SUM over no matching rows yields NULL, so a missing sum becomes 0m before the
            // balance is worked out.
            foreach (var k in new[] { "yskxj", "yskyhk", "yskzp", "yskali", "yskwxin", "jsysk" })
                medi[k] = sums[k] ?? 0m;
            // The balance adds the five payment sums and subtracts what settlements took from
            // prepaid. For example, 500 cash plus 300 bank card with 200 settled gives yskye 600.
            medi["yskye"] = new[] { "yskxj", "yskyhk", "yskzp", "yskali", "yskwxin" }.Sum(k => Convert.ToDecimal(medi[k])) - Convert.ToDecimal(medi["jsysk"]);
            // The row Hashtable is changed in place and returned, which lets it be used directly
            // in Select over query rows.
            return medi;
        }

        /// <summary>
        /// Builds the intermediary search. medi_name and contract_end are left out of the example
        /// because each gets its own condition below.
        /// </summary>
        private static SqlText Like(TUMedi obj)
        {
            string name = obj.MediName;
            // An empty name is passed as null rather than as a bare wildcard. With ContractEnd
            // set, intermediaries whose contract has no end, or ends on or after that date, match.
            var q = new SqlText("select * from t_u_medi where 1=1").Example(AreaDb.Without(obj, "medi_name", "contract_end"))
                .And("medi_name like {0}", string.IsNullOrEmpty(name) ? null : "%" + name + "%")
                .And("(contract_end is null or contract_end >= {0})", obj.ContractEnd);
            // Ordering by id gives the paged callers a fixed row order.
            return q.OrderBy("id");
        }

        public List<Hashtable> QuerUMediAccount(TUMedi obj)
        {
            // Each row found for the example gets its customer type and prepaid sums from
            // WithAccount, which runs one sum query per row.
            return AreaDb.FindRows(obj).Select(WithAccount).ToList();
        }

        public List<Hashtable> QuerUMediAccountPage(TUMedi obj, PageUtil pageUtil)
        {
            // Paging is applied by FindRows before WithAccount, so only the rows of the requested
            // page run the extra sum query.
            return AreaDb.FindRows(obj, pageUtil).Select(WithAccount).ToList();
        }

        /// <summary>Channel (OTA) intermediaries with their discount rows.</summary>
        public List<Hashtable> QueryOTAAttcoun(TUMedi obj)
        {
            return AreaDb.FindRows(obj);
        }

        /// <summary>Intermediaries whose name contains the given text.</summary>
        public List<Hashtable> QueryUMediFeat(TUMedi obj)
        {
            // Rows come back as the Like query yields them, without account sums.
            return AreaDb.Rows(Like(obj));
        }

        public List<Hashtable> QueryUMediPage(TUMedi obj, PageUtil pageUtil)
        {
            // Uses the same query as QueryUMediFeat but paged, and every row of the page gets
            // WithAccount's sums and balance.
            return AreaDb.Rows(Like(obj), pageUtil).Select(WithAccount).ToList();
        }

        /// <summary>Protocol units of every hotel with their on-account credit (rows keep hotel_code).</summary>
        public List<Hashtable> QueryUnitAttcoun(TUMedi obj)
        {
            return UnitCredit(obj);
        }

        /// <summary>Protocol units with their on-account credit, paged (see QueryUnitAttcoun).</summary>
        public List<Hashtable> QueryUnitAttcounPage(TUMedi obj, PageUtil pageUtil)
        {
            return UnitCredit(obj, pageUtil);
        }

        public List<TUMedi> SearchUMediPage(TUMedi obj, PageUtil pageUtil)
        {
            // Typed, paged version of the name search; the rows map to TUMedi, so they carry no
            // account sums.
            return AreaDb.List<TUMedi>(Like(obj), pageUtil);
        }

        public List<TUMedi> SelectTUMediNew(TUMedi obj)
        {
            // Returns all matches of the Like query at once, typed and unpaged.
            return AreaDb.List<TUMedi>(Like(obj));
        }
    }

    public partial class UMedRakeBackBusiness
    {
        /// <summary>Rebate rules (filter keyed by property names) with their intermediary's name, paged.</summary>
        public List<Hashtable> QueryUMedRakeBackPage(Hashtable obj, PageUtil pageUtil)
        {
            // The Hashtable filter becomes a TUMedRakeBack so that SqlText.Example can use it with
            // the alias r.
            var rake = AreaDb.FromHashtable<TUMedRakeBack>(obj);
            // The left join keeps rebate rules whose medi_code has no intermediary, leaving their
            // medi_name null. Each matching intermediary row adds a row, and the newest ids come
            // first.
            var q = new SqlText("select m.medi_name, r.* from t_u_med_rake_back r left join t_u_medi m on m.medi_code = r.medi_code where 1=1")
                .Example(rake, "r").OrderBy("r.id desc");
            return AreaDb.Rows(q, pageUtil);
        }

        public List<Hashtable> QueryUMedRakeBack(Hashtable obj)
        {
            // Reuses the paged query with a null PageUtil, so both methods share one filter and
            // one order.
            return QueryUMedRakeBackPage(obj, null);
        }

        public List<TUMedRakeBack> SearchUMedRakeBackPage(TUMedRakeBack obj, PageUtil pageUtil)
        {
            // Passes the example to AreaDb.Find with the page and the order id desc.
            return AreaDb.Find(obj, pageUtil, "id desc");
        }
    }

    public partial class UProtocolUnitBusiness
    {
        /// <summary>
        /// Protocol-unit search: name, spells and spell are each matched in part, and spell,
        /// create_time and current_code are left out of the example.
        /// </summary>
        private static SqlText Like(TUProtocolUnit obj)
        {
            string name = obj.Name, spells = obj.Spells;
            // Name and Spells are cleared while the example is built, so their values reach the
            // query only through the LIKE conditions below.
            obj.Name = null;
            obj.Spells = null;
            // Spell stays on obj but is removed from the example by Without, since it gets its own
            // LIKE condition.
            var q = new SqlText("select * from t_u_protocol_unit where 1=1").Example(AreaDb.Without(obj, "spell", "create_time", "current_code"))
                .And("name like {0}", string.IsNullOrEmpty(name) ? null : "%" + name + "%")
                .And("spells like {0}", string.IsNullOrEmpty(spells) ? null : "%" + spells + "%")
                .And("spell like {0}", string.IsNullOrEmpty(obj.Spell) ? null : "%" + obj.Spell + "%");
            // The caller's object leaves this method with the Name and Spells it came in with.
            obj.Name = name;
            obj.Spells = spells;
            return q.OrderBy("id");
        }

        /// <summary>Protocol units whose name contains the given text.</summary>
        public List<Hashtable> QueryUProtocolUnitFeat(TUProtocolUnit obj)
        {
            return AreaDb.Rows(Like(obj));
        }

        public List<TUProtocolUnit> SearchUProtocolUnitNew(TUProtocolUnit obj)
        {
            // Returns a typed list of every unit that matches the Like query, without paging.
            return AreaDb.List<TUProtocolUnit>(Like(obj));
        }

        /// <summary>Protocol units, paged; from a partner (source) the name matches in part.</summary>
        public List<TUProtocolUnit> SearchUProtocolUnitPage(TUProtocolUnit obj, PageUtil pageUtil, bool source)
        {
            // Runs the Like query as a paged, typed list.
            return AreaDb.List<TUProtocolUnit>(Like(obj), pageUtil);
        }

        /// <summary>
        /// Per protocol unit, the stays charged to it (history orders whose unit account is the unit's
        /// archive number): stays, nights and room charge.
        /// </summary>
        public List<UnitPerformanceTotal> SelectUnitPerformanceTotal(TUProtocolUnit rip)
        {
            var result = new List<UnitPerformanceTotal>();
            // Units are picked by the same partial-name search as the other unit queries, and one
            // history-order lookup runs per unit.
            foreach (var unit in AreaDb.List<TUProtocolUnit>(Like(rip)))
            {
                // A fresh TUHistoryOrder serves as the example, with unit_acc_no set to the unit's
                // archives_no and hotelcode set to the unit's hotel_code.
                var example = new TUHistoryOrder();
                AreaDb.Set(example, "unit_acc_no", AreaDb.Get(unit, "archives_no"));
                AreaDb.Set(example, "hotelcode", AreaDb.Get(unit, "hotel_code"));
                // A unit without archives_no gets no lookup at all and shows zero stays, nights
                // and charge.
                var stays = AreaDb.Get(unit, "archives_no") == null ? new List<TUHistoryOrder>() : AreaDb.Find(example);
                // The total starts as a mapping of the unit, then receives the unit's name and the
                // three figures.
                var total = AreaDb.Map<UnitPerformanceTotal>(unit);
                AreaDb.Set(total, "unit_name", AreaDb.Get(unit, "name"));
                AreaDb.Set(total, "order_count", stays.Count);
                // Nights sum the days column and room_charge sums roomcharge. Stays of 2 and 3
                // days at 300 and 450 give 2 orders, 5 nights and 750.
                AreaDb.Set(total, "nights", stays.Sum(h => AreaDb.Get<int>(h, "days")));
                AreaDb.Set(total, "room_charge", stays.Sum(h => AreaDb.Get<decimal>(h, "roomcharge")));
                result.Add(total);
            }
            return result;
        }

        /// <summary>Partner lookup by name or spelling, in part.</summary>
        public List<TUProtocolUnit> SearchUProtocolUnit_third(TUProtocolUnit obj)
        {
            // Runs the same unpaged query as SearchUProtocolUnitNew.
            return AreaDb.List<TUProtocolUnit>(Like(obj));
        }
    }

    public partial class URoomPriceBusiness
    {
        /// <summary>Room-type prices of the hotel with the room type's name and list price (LastModTime is the stay date asked for, not a filter).</summary>
        public List<Hashtable> QueryURoomPrice_ww(TURoomPrice obj)
        {
            // The join on both room_type_code and hotel_code pairs each price only with the room
            // type of its own hotel. Prices are filtered by hotel and type_code and ordered by
            // p.id.
            var q = new SqlText("select t.room_type_title, t.individual_price, p.*"
                    + " from t_u_room_price p join t_r_room_type t on t.room_type_code = p.roomtype_code and t.hotel_code = p.hotel_code where 1=1")
                .And("p.hotel_code = {0}", obj.HotelCode)
                .And("p.type_code = {0}", obj.TypeCode)
                .OrderBy("p.id");
            return AreaDb.Rows(q);
        }
    }
}
