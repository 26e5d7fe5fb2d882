/*
 * Builds two occupancy and revenue reports for one hotel over a consume-time range, one result row
 * per room type, each from a different report query. Each report maps the raw Hashtable rows to
 * TUOrderRela with GetAnalysisByGuestAccounts. It splits them into ordinary rows and main-mark
 * rows and sets aside rows with invoice state "2". HandleOrder then fills in guest source and
 * folds the set-aside rows into the orders they point to. The merged rows are grouped by
 * StandardType into nights, occupancy rate against available room-nights, revenue and average
 * rate.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using System;
using System.ServiceModel;
using MELREVIO.Server.NewModel.Hotel;
using System.Linq;
using System.Collections;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务接口。
    /// </summary>
    public partial class HotelService
    {
     
        /// <summary>
        /// Both bgtime and endtime must have values, because Value is read on each of them in the
        /// query below.
        /// </summary>
        public List<CheckinAnalysisByMemberModel> CheckinAnalysisByMember(string hotelcode, DateTime? bgtime, DateTime? endtime)
        {
            List<CheckinAnalysisByMemberModel> models = new List<CheckinAnalysisByMemberModel>();
            List<Hashtable> dic = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByMemberRpt(new THAccounts() { HotelCode = hotelcode, ConsumeTime = bgtime.Value, ConsumeTime2 = endtime.Value }).ToList();
            ObservableCollection<TUOrderRela> rptaccounts = GetAnalysisByGuestAccounts(dic);
            // Ordinary rows are those that are neither invoice state "2" nor main-mark "1";
            // invoice state "2" rows are kept out of both lists here and are only added through
            // HandleOrder.
            List<TUOrderRela> accountslist = rptaccounts.Where(x => x.InvoicState != "2").ToList();
            accountslist = accountslist.Where(y => y.MainMark != "1").ToList();
            List<TUOrderRela> mainlist = rptaccounts.Where(x => x.MainMark == "1").ToList();
            mainlist = mainlist.Where(y => y.InvoicState != "2").ToList();
            // HandleOrder changes accountslist and mainlist in place, so it must run before they
            // are combined and grouped below.
            HandleOrder(hotelcode, rptaccounts, accountslist, mainlist);
            if (mainlist.Count > 0)
                accountslist.AddRange(mainlist);
            List<TUOrderRela> normallist = new List<TUOrderRela>();
            // Rows with a blank room type are dropped here, so their nights and money never reach
            // any total.
            normallist = accountslist.Where(x => !string.IsNullOrWhiteSpace(x.StandardType)).ToList();
            int zfs = 0;
            if (dic.Count > 0)
            {
                // The available room-nights figure comes from the first report row; a missing
                // roomCount key reads as null and becomes 0.
                zfs = Convert.ToInt32(dic.First()["roomCount"] ?? 0);
                if (zfs == 0)
                {
                    int roomCount = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = hotelcode, Publish = 1 }).Count();
                    // The fallback counts both end days: with 50 published rooms and endtime two
                    // days after bgtime, zfs = 50 × (2 + 1) = 150. With no report rows at all, zfs
                    // stays 0.
                    zfs = roomCount * ((endtime.Value - bgtime.Value).Days + 1);
                }
            }
            // Each distinct room type yields one model, in the order the type first appears in
            // normallist.
            List<string> type_name = normallist.Select(x => x.StandardType).Distinct().ToList();
            if (type_name.Count > 0)
            {
                for (int i = 0; i < type_name.Count; i++)
                {
                    CheckinAnalysisByMemberModel model = new CheckinAnalysisByMemberModel();
                    model.MemberLevel = type_name[i];
                    model.ZFS = zfs;
                    model.Nights = Convert.ToSingle(normallist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Nights).Sum());
                    // Nights is divided by zfs and rounded to four places, e.g. 45 nights over 150
                    // room-nights gives 0.3; a zero zfs gives 0 instead of dividing.
                    model.RentRate = zfs == 0 ? 0f : Convert.ToSingle(Math.Round(Convert.ToDouble(model.Nights / zfs), 4));
                    model.Revenues = Convert.ToDecimal(normallist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Ff).Sum());
                    // Average rate is revenue per night rounded to two places, e.g. 9000 over 45
                    // nights gives 200.00; zero nights gives 0.
                    model.AverageFJ = model.Nights == 0 ? 0 : Math.Round(Convert.ToDecimal(model.Revenues / (decimal)model.Nights), 2);
                    models.Add(model);
                }
            }

            return models;
        }

        /// <summary>
        /// Maps raw report rows onto TUOrderRela. A missing money or nights value counts as 0 and a
        /// missing invoic_state as empty; a bad value throws inside the loop, the exception is
        /// written to the console and then rethrown, so a partial list is never returned.
        /// </summary>
        public ObservableCollection<TUOrderRela> GetAnalysisByGuestAccounts(List<Hashtable> dic)
        {
            ObservableCollection<TUOrderRela> accounts = new ObservableCollection<TUOrderRela>();
            try
            {
                for (int i = 0; i < dic.Count(); i++)
                {
                    TUOrderRela model = new TUOrderRela();
                    model.Hotelcode = dic[i]["hotel_code"].ToString() == null ? "" : dic[i]["hotel_code"].ToString();
                    model.OrderNo = dic[i]["no"] == null ? "" : dic[i]["no"].ToString();
                    model.Ff = Convert.ToDecimal(dic[i]["money"]);
                    model.Nights = Convert.ToSingle(dic[i]["nights"]);
                    model.RelaCode = dic[i]["rela_code"] == null ? "" : dic[i]["rela_code"].ToString();

                    model.InvoicState = dic[i]["invoic_state"] == null ? "" : dic[i]["invoic_state"].ToString();
                    model.InState = dic[i]["in_state"] == null ? "" : dic[i]["in_state"].ToString();
                    model.MainMark = dic[i]["main_mark"] == null ? "" : dic[i]["main_mark"].ToString();
                    model.GroupMark = dic[i]["group_mark"] == null ? "" : dic[i]["group_mark"].ToString();
                    model.RelatedOrderNo = dic[i]["related_order_no"] == null ? "" : dic[i]["related_order_no"].ToString();
                    // type_name becomes StandardType, the key that the reports group their totals
                    // by.
                    model.StandardType = dic[i]["type_name"] == null ? "" : dic[i]["type_name"].ToString();
                    accounts.Add(model);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            return accounts;
        }
        /// <summary>
        /// Works on the caller's lists: it sets GuestSource on normallist and mainlist rows and
        /// merges invoice state "2" rows from rptaccounts into them.
        /// </summary>
        public void HandleOrder(string hcode, ObservableCollection<TUOrderRela> rptaccounts, List<TUOrderRela> normallist, List<TUOrderRela> mainlist)
        {
            // Orders, history orders and teams are each queried with only the hotel code set, and
            // then matched in memory below.
            List<TUOrder> ordersList = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { Hotelcode = hcode }).ToList();
            List<TUHistoryOrder> hordersList = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { Hotelcode = hcode }).ToList();
            List<TUTeam> teamsList = BusinessDataAccessFacade.BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { Hotelcode = hcode }).ToList();
            List<TUOrderRela> invoiclist = rptaccounts.Where(x => x.InvoicState == "2").ToList();
            foreach (TUOrderRela item in normallist)
            {
                // In-state "3" rows are matched to current orders by OrderNo, and in-state "4"
                // rows to history orders by CheckInno. Rows in any other state keep their
                // GuestSource.
                if (item.InState == "3")
                {
                    TUOrder tuorder = ordersList.Where(x => x.OrderNo == item.OrderNo).FirstOrDefault();
                    if (tuorder != null)
                        item.GuestSource = tuorder.MarketType;
                }
                else if (item.InState == "4")
                {
                    TUHistoryOrder tuHistory = hordersList.Where(x => x.CheckInno == item.OrderNo).FirstOrDefault();
                    if (tuHistory != null)
                        item.GuestSource = tuHistory.MarketType;                                               
                }
            }
            // Main-mark rows take their guest source from the first team with the same RelaCode.
            foreach (TUOrderRela item in mainlist)
            {
                TUTeam team = teamsList.Where(x => x.RelaCode == item.RelaCode).FirstOrDefault();
                if (team != null)
                    item.GuestSource = team.MarketType;
            }
            // Set-aside rows are split by main mark, so each one is merged only into the list of
            // its own kind.
            List<TUOrderRela> noinvioclist = invoiclist.Where(x => x.MainMark != "1").ToList();
            List<TUOrderRela> mainnoinvoiclist = invoiclist.Where(x => x.MainMark == "1").ToList();
            foreach (TUOrderRela item in noinvioclist)
            {
                // When no row has an OrderNo equal to RelatedOrderNo, model is null and Remove
                // returns false, so the set-aside row is dropped without being counted.
                var model = normallist.Where(x => x.OrderNo == item.RelatedOrderNo).FirstOrDefault();
                if (normallist.Remove(model))
                {
                    // The matched row is removed, given the summed nights and money, and added
                    // again, so it ends up at the end of the list. Several set-aside rows that
                    // point to the same order each add in turn.
                    model.Nights = model.Nights + item.Nights;
                    model.Ff = model.Ff + item.Ff;
                    normallist.Add(model);
                }
            }
            foreach (TUOrderRela item in mainnoinvoiclist)
            {
                // Same merge as above, applied to main-mark rows and matched against mainlist.
                var model = mainlist.Where(x => x.OrderNo == item.RelatedOrderNo).FirstOrDefault();
                if (mainlist.Remove(model))
                {
                    model.Nights = model.Nights + item.Nights;
                    model.Ff = model.Ff + item.Ff;
                    mainlist.Add(model);
                }
            }
        }
        /// <summary>
        /// Runs the same steps as CheckinAnalysisByMember on the rows of a different report query,
        /// so the two methods must be changed together.
        /// </summary>
        public List<CheckinAnalysisByMemberModel> CheckinAnalysisByMedi(string hotelcode, DateTime? bgtime, DateTime? endtime)
        {
            List<CheckinAnalysisByMemberModel> models = new List<CheckinAnalysisByMemberModel>();
            // Unlike the member report, the nullable times are passed to the query as they are;
            // Value is read only in the room-count fallback below.
            List<Hashtable> dic = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByMediRpt(new THAccounts() { HotelCode = hotelcode, ConsumeTime = bgtime, ConsumeTime2 = endtime }).ToList();
            ObservableCollection<TUOrderRela> rptaccounts = GetAnalysisByGuestAccounts(dic);
            List<TUOrderRela> accountslist = rptaccounts.Where(x => x.InvoicState != "2").ToList();
            accountslist = accountslist.Where(y => y.MainMark != "1").ToList();
            List<TUOrderRela> mainlist = rptaccounts.Where(x => x.MainMark == "1").ToList();
            mainlist = mainlist.Where(y => y.InvoicState != "2").ToList();
            HandleOrder(hotelcode, rptaccounts, accountslist, mainlist);
            if (mainlist.Count > 0)
                accountslist.AddRange(mainlist);
            List<TUOrderRela> normallist = new List<TUOrderRela>();
            normallist = accountslist.Where(x => !string.IsNullOrWhiteSpace(x.StandardType)).ToList();
            int zfs = 0;
            if (dic.Count > 0)
            {
                zfs = Convert.ToInt32(dic.First()["roomCount"] ?? 0);
                if (zfs == 0)
                {
                    int roomCount = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { HotelCode = hotelcode, Publish = 1 }).Count();
                    // Same inclusive day count as the member report: the difference in days plus
                    // one, multiplied by the published room count.
                    zfs = roomCount * ((endtime.Value - bgtime.Value).Days + 1);
                }
            }

            List<string> type_name = normallist.Select(x => x.StandardType).Distinct().ToList();
            if (type_name.Count > 0)
            {
                for (int i = 0; i < type_name.Count; i++)
                {
                    CheckinAnalysisByMemberModel model = new CheckinAnalysisByMemberModel();
                    model.MemberLevel = type_name[i];
                    model.ZFS = zfs;
                    model.Nights = Convert.ToSingle(normallist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Nights).Sum());
                    model.RentRate = zfs == 0 ? 0f : Convert.ToSingle(Math.Round(Convert.ToDouble(model.Nights / zfs), 4));
                    model.Revenues = Convert.ToDecimal(normallist.Where(x => x.StandardType == model.MemberLevel).Select(b => b.Ff).Sum());
                    model.AverageFJ = model.Nights == 0 ? 0 : Math.Round(Convert.ToDecimal(model.Revenues / (decimal)model.Nights), 2);
                    models.Add(model);
                }
            }

            return models;
        }
    }
}
