using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel.Impl
{
    /// <summary>
    /// Reports over a period (ReportInPutPar StartTime…EndTime, HotelCode): each row is read into the
    /// report model, columns matched to its members by name.
    /// </summary>
    public partial class HAccountsBusiness
    {
        /// <summary>A member of the report parameters by its column name (creater, unit_code, …), or null.</summary>
        private static object ReportParam(ReportInPutPar rip, string column)
        {
            return AccSql.Member(rip, column);
        }

        private static SqlText Period(SqlText q, ReportInPutPar rip, string time = "a.consume_time", string hotel = "a.hotel_code")
        {
            return q.And(hotel + " = {0}", rip.HotelCode)
                    .And(time + " >= {0}", ReportParam(rip, "start_time"))
                    .And(time + " <= {0}", ReportParam(rip, "end_time"));
        }

        /// <summary>Charges each operator posted in the period: room fees, other charges, room nights.</summary>
        public IList<SalesStaffPerformance> SelectSalesStaffPerformance(ReportInPutPar rip)
        {
            var q = new SqlText("select a.creater, max(u.name) as name, max(u.name) as creater_name,"
                + " ifnull(sum(case when a.business_type like 'YW-SR-FF%' then a.money else 0 end),0) as room_fee,"
                + " ifnull(sum(case when a.business_type like 'YW-SR-XF%' then a.money else 0 end),0) as consume_fee,"
                + " ifnull(sum(a.money),0) as total, ifnull(sum(a.room_night_no),0) as room_nights, count(distinct a.no) as order_count"
                + " from t_h_accounts a left join t_h_user u on u.user_id = a.creater where a.business_type like 'YW-SR%'");
            Period(q, rip).And("a.creater = {0}", ReportParam(rip, "creater")).Add("group by a.creater");
            return AreaDb.List<SalesStaffPerformance>(q.OrderBy("a.creater"));
        }

        /// <summary>The company's or agency's name of an account code (the report's name column), and the typed name to match in part.</summary>
        internal static string Named(string acc)
        {
            return "ifnull((select u.name from t_u_protocol_unit u where u.archives_no = " + acc + " limit 1), (select m.medi_name from t_u_medi m where m.medi_code = " + acc + " limit 1))";
        }

        private static object Typed(ReportInPutPar rip)
        {
            string name = (string)(ReportParam(rip, "unit_name") ?? ReportParam(rip, "medi_name"));
            return string.IsNullOrEmpty(name) ? null : "%" + name + "%";
        }

        private static SqlText Bill(ReportInPutPar rip, string transfer)
        {
            var q = new SqlText("select a.custom_acc_no, a.custom_acc_no as custom_acc, max(" + Named("a.custom_acc_no") + ") as custom_name, count(distinct a.no) as order_count,"
                + " ifnull(sum(a.money),0) as money, ifnull(sum(a.room_night_no),0) as room_nights from t_h_accounts a where 1=1");
            q.Add("and a.business_type = {0}", transfer).And(Named("a.custom_acc_no") + " like {0}", Typed(rip));
            return Period(q, rip).Add("group by a.custom_acc_no").OrderBy("a.custom_acc_no");
        }

        /// <summary>Bills moved to each unit (YW-JS-GZ-DW) in the period.</summary>
        public IList<UnitBillSummary> SelectUnitBillSummary(ReportInPutPar rip)
        {
            return AreaDb.List<UnitBillSummary>(Bill(rip, "YW-JS-GZ-DW"));
        }

        /// <summary>Bills moved to each agent (YW-JS-GZ-ZJ) in the period.</summary>
        public IList<UnitBillSummary> SelectMediBillSummary(ReportInPutPar rip)
        {
            return AreaDb.List<UnitBillSummary>(Bill(rip, "YW-JS-GZ-ZJ"));
        }

        /// <summary>The unit's transferred bills in the period, one row per entry.</summary>
        public IList<MemberConsumptionRankingDetails> SelectUnitDetail(ReportInPutPar rip)
        {
            var q = new SqlText("select a.no as order_no, a.no, a.room_no, a.consume_time, a.money, a.custom_acc_no, a.business_detail, a.creater"
                + " from t_h_accounts a where a.business_type in ('YW-JS-GZ-DW','YW-JS-GZ-ZJ')");
            Period(q, rip).And("a.custom_acc_no = {0}", ReportParam(rip, "unit_code"));
            return AreaDb.List<MemberConsumptionRankingDetails>(q.OrderBy("a.consume_time, a.id"));
        }

        private static SqlText Balance(ReportInPutPar rip, int customType)
        {
            var q = new SqlText("select a.custom_acc as id, a.custom_acc, max(" + Named("a.custom_acc") + ") as custom_name,"
                + " ifnull(sum(case when a.business_type like 'YW-JS-GZ%' or a.business_type = 'YW-DWJS-FY' then a.money else 0 end),0) as consume,"
                + " ifnull(sum(case when a.business_type like 'YW-DWJS%' and a.business_type <> 'YW-DWJS-FY' then a.money else 0 end),0) as settle,"
                + " ifnull(sum(case when a.business_type like 'YW-DWYSK%' then a.money else 0 end),0) as advance,"
                + " ifnull(sum(case when a.business_type like 'YW-JS-GZ%' or a.business_type = 'YW-DWJS-FY' then a.money else 0 end),0)"
                + " - ifnull(sum(case when a.business_type like 'YW-DWJS%' and a.business_type <> 'YW-DWJS-FY' then a.money else 0 end),0) as balance"
                + " from t_h_unit_account a where 1=1");
            q.Add("and a.custom_type = {0}", customType).And(Named("a.custom_acc") + " like {0}", Typed(rip));
            return Period(q, rip, "a.`time`").Add("group by a.custom_acc").OrderBy("a.custom_acc");
        }

        /// <summary>Each unit's account in the period: charged, settled, advance and the balance still owed.</summary>
        public IList<UnitConsumeSummary> SelectUnitConsumeSummary(ReportInPutPar rip)
        {
            return AreaDb.List<UnitConsumeSummary>(Balance(rip, 0));
        }

        /// <summary>Each agent's account in the period: charged, settled, advance and the balance still owed.</summary>
        public IList<UnitConsumeSummary> SelectMediConsumeSummary(ReportInPutPar rip)
        {
            return AreaDb.List<UnitConsumeSummary>(Balance(rip, 1));
        }

        /// <summary>The entries of a unit's or agent's sub-bill in the period.</summary>
        public IList<CommChildReport> SelectCommChildReport(ReportInPutPar rip)
        {
            var q = new SqlText("select a.*, a.order_no as no from t_h_unit_account a where 1=1");
            Period(q, rip, "a.`time`").And("a.custom_acc = {0}", ReportParam(rip, "unit_code")).And(Named("a.custom_acc") + " like {0}", Typed(rip));
            return AreaDb.List<CommChildReport>(q.OrderBy("a.`time`, a.id"));
        }

        /// <summary>Member-card money by month: top-ups (YW-CZ-SR) and payments by card (YW-JS-SK-HYK).</summary>
        public IList<MemberSettlementMonthReport> SelectMemberSettlementMonthReport(ReportInPutPar rip)
        {
            var q = new SqlText("select date_format(a.consume_time, '%Y-%m') as month,"
                + " ifnull(sum(case when a.business_type like 'YW-CZ-SR%' then a.money else 0 end),0) as recharge,"
                + " ifnull(sum(case when a.business_type like 'YW-CZ-%ZS' then a.money else 0 end),0) as gifts,"
                + " ifnull(sum(case when a.business_type = 'YW-JS-SK-HYK' then a.money else 0 end),0) as consumption"
                + " from t_h_accounts a where (a.business_type like 'YW-CZ%' or a.business_type = 'YW-JS-SK-HYK')");
            Period(q, rip).And("a.custom_acc_no = {0}", ReportParam(rip, "member_card")).Add("group by date_format(a.consume_time, '%Y-%m')");
            return AreaDb.List<MemberSettlementMonthReport>(q.OrderBy("month"));
        }

        /// <summary>Member top-ups in the period by operator and kind (cash, card, wallet, gift).</summary>
        public IList<MemberCardSalesReprot> SelectMemberCardSalesReprot(ReportInPutPar rip)
        {
            var q = new SqlText("select a.creater, a.business_type, max(s.name) as business_name, count(*) as num, ifnull(sum(a.money),0) as money"
                + " from t_h_accounts a left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where a.business_type like 'YW-CZ%'");
            Period(q, rip).And("a.creater = {0}", ReportParam(rip, "creater")).Add("group by a.creater, a.business_type");
            return AreaDb.List<MemberCardSalesReprot>(q.OrderBy("a.creater, a.business_type"));
        }

        /// <summary>Money received in the period by operator and kind of payment (refunds negative).</summary>
        public IList<ReceivingReprot> SelectReceivingReprot(ReportInPutPar rip)
        {
            var q = new SqlText("select a.creater, a.business_type, max(s.name) as business_name, count(*) as num,"
                + " ifnull(sum(case when a.business_type like 'YW-JS-TK%' then -a.money else a.money end),0) as money"
                + " from t_h_accounts a left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code"
                + " where a.business_type like 'YW-JS%' and a.business_type not like 'YW-JS-GZ%'");
            Period(q, rip).And("a.creater = {0}", ReportParam(rip, "creater") ?? ReportParam(rip, "receptionist")).And("a.business_type = {0}", ReportParam(rip, "business_type"))
                .Add("group by a.creater, a.business_type");
            return AreaDb.List<ReceivingReprot>(q.OrderBy("a.creater, a.business_type"));
        }

        /// <summary>Every payment entry (YW-JS) in the period, one row each.</summary>
        public IList<CashFlowDetails> SelectCashFlowDetails(ReportInPutPar rip)
        {
            var q = new SqlText("select a.*, s.name as business_name from t_h_accounts a"
                + " left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where a.business_type like 'YW-JS%'");
            Period(q, rip).And("a.creater = {0}", ReportParam(rip, "creater")).And("a.business_type = {0}", ReportParam(rip, "business_type"));
            return AreaDb.List<CashFlowDetails>(q.OrderBy("a.consume_time, a.id"));
        }

        /// <summary>The payment entries of the orders settled at the front desk in the period.</summary>
        public IList<CashFlowDetails> SelectFrontSettlementDetails(ReportInPutPar rip)
        {
            var q = new SqlText("select a.*, s.name as business_name, r.invoic_time from t_h_accounts a"
                + " join t_u_order_rela r on r.order_no = a.no"
                + " left join t_h_settlement s on s.code = a.business_type and s.hotel_code = a.hotel_code where a.business_type like 'YW-JS%'");
            Period(q, rip, "r.invoic_time").And("a.creater = {0}", ReportParam(rip, "creater"));
            return AreaDb.List<CashFlowDetails>(q.OrderBy("r.invoic_time, a.id"));
        }

        /// <summary>Entries moved to third-party accounts (YW-JS-GZ-THIRD) matching the example.</summary>
        public List<ThirdHaccounts> SearchHAccountsByThird(THAccounts obj)
        {
            var q = new SqlText("select a.* from t_h_accounts a where a.business_type = 'YW-JS-GZ-THIRD'");
            return AreaDb.List<ThirdHaccounts>(AccSql.Where(q, obj).OrderBy("a.consume_time, a.id"));
        }
    }
}
