/*
 * Covers the print module in three ways. A server test checks that two print settings exist and
 * that a print-history entry saves. A file test checks that every document has a template for
 * every paper size, that each template binds only members of its model, and that it names the
 * element its renderer fills. A stay test checks a walk-in's check-in, deposit, collection, refund
 * and room-change slips, comparing the values each one shows with the stay. DocModels and
 * FilledElement drive the file test, and Shown reads a document's 76 template to find which model
 * values it would print.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The print module (PrintDocument): the print settings and history that CommonPrintNew reads and writes, and the
    /// templates it loads by the document names the server sets.
    /// </summary>
    public class ClientPrintDocumentTests
    {
        /// <summary>Every document name the server's print data sets (BasePrintModelS.DocName), with the model its template binds.</summary>
        private static readonly Dictionary<string, Type> DocModels = new Dictionary<string, Type>
        {
            { "AlRoomCheckInDoc", typeof(CheckInPrintModelS) }, { "BreakFastDoc", typeof(BreakFastPrintMode) }, { "CheckInDoc", typeof(CheckInPrintModelS) },
            { "CollectionDoc", typeof(CollectionPrintModelS) }, { "DepositDoc", typeof(DepositPrintModelS) }, { "DestineDoc", typeof(DestinePrintModelS) },
            { "DetailBillDoc", typeof(DetailBillPrintModelS) }, { "GoodsInDoc", typeof(GoodsInPrintModelS) }, { "GoodsOutDoc", typeof(GoodsInPrintModelS) },
            { "ParkingTicketDoc", typeof(ParkingTicketPrintModelS) }, { "PointsRedeemDoc", typeof(PointsRedeemPrintModelS) },
            { "PrePaymentDoc", typeof(PrePaymentPrintModelS) }, { "QtCollectionDoc", typeof(CollectionPrintModelS) }, { "QtRefundDoc", typeof(RefundPrintModelS) },
            { "RefundDoc", typeof(RefundPrintModelS) }, { "RightCircumstancesDoc", typeof(RightCircumstancesPrintModelS) },
            { "RoomChangeDoc", typeof(RoomChangePrintModelS) }, { "SettlementDoc", typeof(SettlementPrintModelS) },
            { "SummarizingDoc", typeof(TeamSummarizingPrintModelS) }, { "SummaryByBusinessDoc", typeof(TeamSummarizingPrintModelS) },
            { "TeamCheckInDoc", typeof(CheckInPrintModelS) }, { "TeamDetailBillDoc", typeof(DetailBillPrintModelS) },
            { "TeamSummarizingDoc", typeof(TeamSummarizingPrintModelS) }, { "TeamSummaryByBusinessDoc", typeof(TeamSummarizingPrintModelS) },
            { "VipRechargeDoc", typeof(VipRechargePrintModelS) }, { "VipRegistrationDoc", typeof(VipRegistrationPrintModelS) }
        };

        /// <summary>The element each document's renderer fills (FindName), where it needs one.</summary>
        private static readonly Dictionary<string, string> FilledElement = new Dictionary<string, string>
        {
            { "CheckInDoc", "seviceGuides" }, { "AlRoomCheckInDoc", "seviceGuides" }, { "TeamCheckInDoc", "seviceGuides" },
            { "DepositDoc", "seviceGuides" }, { "DestineDoc", "seviceGuides" }, { "CollectionDoc", "seviceGuides" },
            { "RefundDoc", "seviceGuides" }, { "RightCircumstancesDoc", "seviceGuides" }, { "DetailBillDoc", "billList" },
            { "TeamDetailBillDoc", "billList" }, { "SummarizingDoc", "billList" }, { "TeamSummarizingDoc", "billList" },
            { "SettlementDoc", "billList" }, { "GoodsInDoc", "goodslist" }, { "GoodsOutDoc", "goodslist" }
        };

        /// <summary>
        /// Walks up from the test's base directory until it finds Client/PrintDocument, so the
        /// templates are read from the source tree wherever the build output sits. If the walk
        /// reaches the root without a match, dir is null and the assertion fails.
        /// </summary>
        private static string DocumentFolder()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "Client", "PrintDocument")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "Client", "PrintDocument", "Document");
        }

        [Fact, Trait("Category", "Server")]
        public void PrintReadsItsSettingsAndRecordsTheBill()
        {
            // The print tests sign in as admin, the same as the other server tests.
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(user);
            // SoftOpening and PRINTYL must each return a parameter, and FirstOrDefault gives null
            // when none comes back.
            Assert.NotNull(HotelConnect.SearchHSysConstant(new THSysConstant { _code = global::Common.Constants.SoftOpening }).FirstOrDefault());
            Assert.NotNull(HotelConnect.SearchHSysConstant(new THSysConstant { _code = global::Common.Constants.PRINTYL }).FirstOrDefault());

            // The yyMMddHHmmssfff format gives a timestamp to the millisecond, so repeated runs
            // save different bill numbers.
            string invoiceNo = "T" + DateTime.Now.ToString("yyMMddHHmmssfff");
            // The history entry and its related line share the bill number, which links the two.
            bool saved = HotelConnect.SaveBillPrintInfo(new THPrintHistory { _billtype = "YJD", _billno = invoiceNo },
                new List<THBillRelated> { new THBillRelated { _billno = invoiceNo, _relatedcode = "1" } });

            Assert.True(saved);
        }

        [Fact]
        public void EveryDocumentHasATemplateForEveryPaperWithTheElementItsRendererFills()
        {
            string folder = DocumentFolder();
            // Five paper sizes, and each one needs its own copy of every template.
            foreach (string paper in new[] { "76", "76_L", "76_R", "HalfA4", "One_ThirdA4" })
            {
                // Breakfast tickets always print on the 76 paper.
                foreach (string doc in DocModels.Keys.Where(d => paper == "76" || d != "BreakFastDoc"))
                {
                    string path = Path.Combine(folder, paper, doc + ".xaml");
                    Assert.True(File.Exists(path), paper + "/" + doc);
                    // A binding to a member the model lacks prints an empty line.
                    foreach (Match binding in Regex.Matches(File.ReadAllText(path), @"\{Binding (\w+)"))
                        Assert.True(DocModels[doc].GetProperty(binding.Groups[1].Value) != null, paper + "/" + doc + " binds " + binding.Groups[1].Value);
                    // Loading the file as XML also shows that the template is well formed, and its
                    // root must be a FlowDocument.
                    XDocument template = XDocument.Load(path);
                    Assert.Equal("FlowDocument", template.Root.Name.LocalName);
                    string element;
                    // Only documents listed in FilledElement are checked for a named element,
                    // because the others have none to fill.
                    if (FilledElement.TryGetValue(doc, out element))
                    {
                        // Any attribute whose local name is Name counts, so both x:Name and Name
                        // match. Elements without one add null to the list, which never equals an
                        // element name.
                        var names = template.Descendants().Select(e => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "Name")).ToList();
                        Assert.True(names.Contains(element), paper + "/" + doc + " lacks " + element);
                    }
                }
            }
        }
        /// <summary>What the 76 template of a document shows for the named bindings of its model, each of which it must bind.</summary>
        internal static string[] Shown(object model, string doc, params string[] names)
        {
            // Only the 76 template is read, because that is the one paper every document has,
            // BreakFastDoc included.
            string template = File.ReadAllText(Path.Combine(DocumentFolder(), "76", doc + ".xaml"));
            // A name counts as bound only when the template contains the name followed by a comma,
            // as in {Binding RoomNo, …}. In that case the model's property is read, and
            // Convert.ToString turns null into an empty string. A missing name gives the text "doc
            // lacks name" instead, which the caller's expected values will not match.
            return names.Select(n => template.Contains("{Binding " + n + ",") ? Convert.ToString(model.GetType().GetProperty(n).GetValue(model)) : doc + " lacks " + n).ToArray();
        }

        /// <summary>
        /// A walk-in's stay (CheckInNewVM, its guest's mobile typed in) prints its check-in slip (CheckInNewVM.PrintCheckIn), a cash
        /// deposit's (PayDepositVm.PrintDeposit), a cash payment's (CollectionVM.PrintCollection), a refund's (RefundManageVm) and,
        /// moved to another room, its room-change slip (ChangeRoomViewModel): each shows the hotel, the room, the guest and the operator.
        /// </summary>
        [Fact, Trait("Category", "Server")]
        public void StaySlipsShowTheHotelRoomGuestAndCashier()
        {
            // The signed-in user supplies the hotel and the cashier name that every slip must
            // show.
            var user = ClientSession.SignIn();
            string hotelName = HotelConnect.SearchHHotel(new THHotel { _hotel_code = user._hotel_code }).First()._name;
            // Two vacant rooms are taken, the first for the stay and the second for the later room
            // change.
            var rooms = ClientCheckInTests.VacantRooms(2);
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
            window.AddRoom(new Model.RoomService.TRRoom { _room_code = rooms[0]._room_code, _room_no = rooms[0]._room_no, _room_type_code = rooms[0]._room_type_code }, "房型");
            window.MainGuest._name = ClientSession.Unique("宾客");
            window.MainGuest._cert_no = ClientSession.Unique("110");
            // A fixed mobile number is typed in, so the slips' ClientTel can be compared with it.
            window.MainGuest._mobile = "13912345678";
            // The check-in must succead, and its result text is shown if it does not.
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);
            // The order is found through the relation code that the check-in returned.
            var order = UserConnect.QueryUOrder(new Model.UserService.TUOrder { _rela_code = response.RelaCode }).Single();
            // The three values every slip must show: the hotel name, the room number and the guest
            // name.
            string[] stay = { hotelName, order._room_no, order._name };

            var slip = HotelConnect.GetCheckinPrintDataSource(order._order_no, user._hotel_code, false);
            // HotelName, RoomNo, ClientName, ClientTel and Cashier are compared in that order with
            // the stay's values, the mobile number and the user's name.
            Assert.Equal(stay.Concat(new[] { "13912345678", user._name }), Shown(slip, "CheckInDoc", "HotelName", "RoomNo", "ClientName", "ClientTel", "Cashier"));
            // InStandard only has to print something, not a fixed text.
            Assert.NotEmpty(Shown(slip, "CheckInDoc", "InStandard").Single());

            // A 300 cash deposit is posted on the order in the current shift, by the signed-in
            // user.
            var deposit = new THAccounts
            {
                _no = order._order_no, _money = 300m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _num = 1, _hotel_code = user._hotel_code,
                _business_type = "YW-JS-YJ-XJ", _business_detail = "现金押金", _payment_method = "ZFFS-XJ"
            };
            Assert.Equal("Success", HotelConnect.SaveYjAccounts(deposit));
            // The first account line of the order is taken, and its id selects the deposit slip's
            // data.
            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = order._order_no, _hotel_code = user._hotel_code }).First();
            Assert.Equal(stay.Concat(new[] { "13912345678", user._name }),
                Shown(HotelConnect.GetDepositPrintDataSource(line._id.ToString(), user._hotel_code, false), "DepositDoc", "HotelName", "RoomNo", "ClientName", "ClientTel", "Cashier"));

            // CollectionHAccounts hands back the new line's id through this out parameter, and the
            // test does not read it.
            long? id;
            // A 100 cash payment on the stay's room.
            Assert.Equal(global::Common.Constants.SUCCESS, HotelConnect.CollectionHAccounts(new THAccounts
            {
                _money = 100m, _no = order._order_no, _room_no = order._room_no, _business_type = "YW-JS-SK-XJ", _business_detail = "现金收款", _payment_method = "ZFFS-XJ",
                _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _hotel_code = user._hotel_code, _num = 1
            }, new Model.MemberService.TUMember(), out id));
            // The collection slip shows the guest under Name rather than ClientName and has no
            // phone number.
            Assert.Equal(stay.Concat(new[] { user._name }),
                Shown(HotelConnect.GetCollectionDataSource(order.RelaCode, user._hotel_code, null, 2, false), "CollectionDoc", "HotelName", "RoomNo", "Name", "Cashier"));
            // The refund slip is compared with the same four values as the collection slip.
            Assert.Equal(stay.Concat(new[] { user._name }),
                Shown(HotelConnect.GetRefundDataSource(order.RelaCode, user._hotel_code, null, 2, 0, false), "RefundDoc", "HotelName", "RoomNo", "Name", "Cashier"));

            // ChangeRoomWindow: the stay moved to the other room at its price, then the slip of the move.
            var oldRoom = RoomConnect.SearchRRoom(new Model.RoomService.TRRoom { _room_code = rooms[0]._room_code }).Single();
            // Moves the order from the first room to the second.
            Assert.Equal(global::Common.Constants.SUCCESS, RoomConnect.ChangeRoom(order._order_no, oldRoom, RoomConnect.SearchRRoom(new Model.RoomService.TRRoom { _room_code = rooms[1]._room_code }).Single(), 0m, 0, null));
            // The change slip's data is built from the old room's number and the order.
            var change = HotelConnect.GetRoomChangePrintDataSource(oldRoom._room_no, "房型", "0.00", "换房", order._order_no, user._hotel_code);
            // The room-change slip shows the old and new room numbers, and it shows the operator
            // by user id, not by the display name the other slips show as Cashier.
            Assert.Equal(new[] { hotelName, order._name, rooms[0]._room_no, rooms[1]._room_no, user._user_id },
                Shown(change, "RoomChangeDoc", "HotelName", "Name", "OriginalRoomNo", "CurrentRoomNo", "Operator"));
        }
    }
}
