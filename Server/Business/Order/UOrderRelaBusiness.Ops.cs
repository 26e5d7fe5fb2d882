using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUOrderRelaBusiness
    {
        bool DeleteUOrderRela(TUOrderRela obj);
        Hashtable GetOrderAccountAggregated(TUOrderRela obj);
        List<Hashtable> GetNormalTUOrderListByOrderNo(List<string> orderNoList);
        TUOrderRela SaveFCheckOutUOrderRela(TUOrderRela oldOrderRela, string orderNo);
        bool CancelCheckOut(string orderNo, string hotelCode);
        List<Hashtable> GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode);
        List<T> RowsAs<T>(List<Hashtable> rows) where T : new();
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UOrderRelaBusiness
    {
        /// <summary>In-state and invoice state of a reversal relation that is not settled yet (as the re-settlement looks it up).</summary>
        private const string ReversalInState = "6";
        private const string ReversalInvoicState = "1";

        /// <summary>Deletes the relation row named by its id, else by its order number; nothing without either.</summary>
        public bool DeleteUOrderRela(TUOrderRela obj)
        {
            if (obj.Id == null && string.IsNullOrEmpty(obj.OrderNo)) return false;
            return AreaDb.Delete(obj);
        }

        /// <summary>
        /// The account figures of an order (its order number) or of a whole relation group (its relation
        /// code): the sums by kind (ff, sp, cy, xj, yhk, …) and zxf charges, zsk payments, ye balance.
        /// </summary>
        public Hashtable GetOrderAccountAggregated(TUOrderRela obj)
        {
            var filter = new THAccounts { HotelCode = obj.Hotelcode };
            if (!string.IsNullOrEmpty(obj.OrderNo))
                filter.No = obj.OrderNo;
            else if (!string.IsNullOrEmpty(obj.RelaCode))
                filter.RelaCode = obj.RelaCode;
            else
                return new Hashtable();
            var row = new Hashtable(AccSql.Sums(AccSql.BalanceKeys, q => AccSql.Where(q, filter)));
            var totals = AccSql.Sums(new Dictionary<string, string[]> { { "zsk", AccSql.Paid }, { "zxf", AccSql.Charged } }, q => AccSql.Where(q, filter));
            row["zsk"] = totals["zsk"];
            row["zxf"] = totals["zxf"];
            row["ye"] = (decimal)totals["zsk"] - (decimal)totals["zxf"];
            row["order_no"] = obj.OrderNo;
            row["rela_code"] = obj.RelaCode;
            return row;
        }

        /// <summary>The relation rows of the given order numbers with their orders' columns (live, or else checked out).</summary>
        public List<Hashtable> GetNormalTUOrderListByOrderNo(List<string> orderNoList)
        {
            if (orderNoList == null || orderNoList.Count == 0) return new List<Hashtable>();
            var q = new SqlText("select * from t_u_order_rela where 1=1").In("order_no", string.Join(",", orderNoList)).OrderBy("id");
            return AreaDb.Rows(q).Select(WithOrder).ToList();
        }

        /// <summary>
        /// Opens a re-settlement of a checked-out order: a new relation row (new order number, same group,
        /// related to the old order, checked out and not settled) and a copy of the old history order under
        /// the new number, whose totals the re-settlement fills in.
        /// </summary>
        public TUOrderRela SaveFCheckOutUOrderRela(TUOrderRela oldOrderRela, string orderNo)
        {
            TUHistoryOrder history = AreaDb.Find(new TUHistoryOrder { CheckInno = oldOrderRela.OrderNo, Hotelcode = oldOrderRela.Hotelcode }).FirstOrDefault();
            if (history == null)
            {
                throw new Exception("未找到已结账订单：" + oldOrderRela.OrderNo);
            }
            var rela = new TUOrderRela
            {
                OrderNo = orderNo,
                RelatedOrderNo = oldOrderRela.OrderNo,
                RelaCode = oldOrderRela.RelaCode,
                Hotelcode = oldOrderRela.Hotelcode,
                InState = ReversalInState,
                InvoicState = ReversalInvoicState,
                Source = oldOrderRela.Source,
                MainMark = oldOrderRela.MainMark,
                GroupMark = oldOrderRela.GroupMark,
                Ledger = oldOrderRela.Ledger,
                GoWhy = oldOrderRela.GoWhy,
                Name = oldOrderRela.Name,
                Roomn = oldOrderRela.Roomn,
                Markettype = oldOrderRela.Markettype,
                StandardType = oldOrderRela.StandardType,
                Standard = oldOrderRela.Standard,
                CreateTime = DateTime.Now,
            };
            history.Id = null;
            history.CheckInno = orderNo;
            history.Roomcharge = 0;
            history.Other = 0;
            history.InvoicClassNo = null;
            history.InvoicOperator = null;
            history.InvoicTime = null;
            history.CreateTime = rela.CreateTime;
            if (!AreaDb.Insert(rela) || !AreaDb.Insert(history))
            {
                throw new Exception("反结失败！请稍后再试！");
            }
            return rela;
        }

        /// <summary>
        /// Drops an order opened for a re-settlement or a walk-in charge that was left without saving: its
        /// relation row (still unsettled, with no stay and no account lines) and its history order.
        /// False when the order is not such a shell.
        /// </summary>
        public bool CancelCheckOut(string orderNo, string hotelCode)
        {
            if (string.IsNullOrEmpty(orderNo)) return false;
            var shells = AreaDb.Find(new TUOrderRela { OrderNo = orderNo, Hotelcode = hotelCode })
                .Where(r => (!string.IsNullOrEmpty(r.RelatedOrderNo) && r.InState == ReversalInState && r.InvoicState == ReversalInvoicState)
                    || (r.InState == MELREVIO.Server.Common.Constants.RZZT5 && r.InvoicState == MELREVIO.Server.Common.Constants.JZZT1))
                .ToList();
            if (shells.Count == 0) return false;
            if (AreaDb.Count(new TUOrder { OrderNo = orderNo }) > 0) return false;
            if (Convert.ToInt64(AreaDb.Scalar(new SqlText("select count(*) from t_h_accounts where no = {0}", orderNo))) > 0) return false;
            foreach (var rela in shells)
                AreaDb.Delete(new TUOrderRela { Id = rela.Id });
            AreaDb.Delete(new TUHistoryOrder { CheckInno = orderNo, Hotelcode = hotelCode });
            return true;
        }

        /// <summary>
        /// The check-ins of one kind of stay (standard type: 1 full day, 2 hourly, 3 special, 4 free) in the
        /// hotel between the two times, in-house and checked out, each with its relation's group columns.
        /// </summary>
        public List<Hashtable> GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode)
        {
            var live = new SqlText("select o.*, r.group_mark, r.main_mark, r.in_state, r.invoic_state from t_u_order o"
                    + " left join t_u_order_rela r on r.order_no = o.order_no and ifnull(r.related_order_no, '') = '' where 1=1")
                .And("o.hotelcode = {0}", hotelcode)
                .And("o.standard_type = {0}", standcode)
                .And("o.check_in_time >= {0}", checkintime)
                .And("o.check_in_time <= {0}", checkintime1)
                .OrderBy("o.check_in_time, o.id");
            var rows = AreaDb.Rows(live);
            var gone = new SqlText("select h.* from t_u_history_order h where exists (select 1 from t_u_order_rela r"
                    + " where r.order_no = h.checkinno and ifnull(r.related_order_no, '') = '')")
                .And("h.hotelcode = {0}", hotelcode)
                .And("h.standard_type = {0}", standcode)
                .And("h.checkintime >= {0}", checkintime)
                .And("h.checkintime <= {0}", checkintime1)
                .OrderBy("h.checkintime, h.id");
            foreach (var h in AreaDb.List<TUHistoryOrder>(gone))
            {
                var row = UOrderBusiness.HistoryRow(h);
                var rela = AreaDb.Find(new TUOrderRela { OrderNo = h.CheckInno }).FirstOrDefault(r => string.IsNullOrEmpty(r.RelatedOrderNo));
                if (rela != null)
                {
                    row["rela_code"] = rela.RelaCode;
                    row["group_mark"] = rela.GroupMark;
                    row["main_mark"] = rela.MainMark;
                    row["in_state"] = rela.InState;
                    row["invoic_state"] = rela.InvoicState;
                }
                rows.Add(row);
            }
            foreach (var row in rows)
            {
                row["orderno"] = row["order_no"];
                row["relacode"] = row["rela_code"];
                row["groupmark"] = row["group_mark"];
            }
            return rows;
        }

        /// <summary>Rows as models: each column goes into the model's field of the same name (_column).</summary>
        public List<T> RowsAs<T>(List<Hashtable> rows) where T : new()
        {
            var fields = AreaDb.Fields(typeof(T)).ToDictionary(AreaDb.ColumnOf, f => f);
            var list = new List<T>();
            foreach (var row in rows)
            {
                var item = new T();
                foreach (DictionaryEntry e in row)
                {
                    System.Reflection.FieldInfo f;
                    if (e.Value == null || !fields.TryGetValue(Convert.ToString(e.Key).ToLowerInvariant(), out f)) continue;
                    try { f.SetValue(item, AreaDb.ConvertTo(e.Value, f.FieldType)); }
                    catch (FormatException) { }
                    catch (InvalidCastException) { }
                }
                list.Add(item);
            }
            return list;
        }
    }
}
