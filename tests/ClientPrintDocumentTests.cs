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
    /// The print part (013): the print settings and history that CommonPrintNew reads and writes, and the
    /// templates it loads by the document names the server sets.
    /// </summary>
    public class ClientPrintDocumentTests
    {
        /// <summary>Every document name the server's print data sets (BasePrintModelS.DocName).</summary>
        private static readonly string[] DocNames =
        {
            "AlRoomCheckInDoc", "BreakFastDoc", "CheckInDoc", "CollectionDoc", "DepositDoc", "DestineDoc", "DetailBillDoc",
            "GoodsInDoc", "GoodsOutDoc", "ParkingTicketDoc", "PointsRedeemDoc", "PrePaymentDoc", "QtCollectionDoc", "QtRefundDoc",
            "RefundDoc", "RightCircumstancesDoc", "RoomChangeDoc", "SettlementDoc", "SummarizingDoc", "SummaryByBusinessDoc",
            "TeamCheckInDoc", "TeamDetailBillDoc", "TeamSummarizingDoc", "TeamSummaryByBusinessDoc", "VipRechargeDoc", "VipRegistrationDoc"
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

        private static string DocumentFolder()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "013_PrintDocument")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return Path.Combine(dir.FullName, "013_PrintDocument", "Document");
        }

        [Fact, Trait("Category", "Server")]
        public void PrintReadsItsSettingsAndRecordsTheBill()
        {
            var user = UserConnect.VerifySuccess(new Random().Next(100000, 999999).ToString(), "admin", "admin");
            Assert.NotNull(user);
            Assert.NotNull(HotelConnect.SearchHSysConstant(new THSysConstant { _code = global::Common.Constants.SoftOpening }).FirstOrDefault());
            Assert.NotNull(HotelConnect.SearchHSysConstant(new THSysConstant { _code = global::Common.Constants.PRINTYL }).FirstOrDefault());

            string invoiceNo = "T" + DateTime.Now.ToString("yyMMddHHmmssfff");
            bool saved = HotelConnect.SaveBillPrintInfo(new THPrintHistory { _billtype = "YJD", _billno = invoiceNo },
                new List<THBillRelated> { new THBillRelated { _billno = invoiceNo, _relatedcode = "1" } });

            Assert.True(saved);
        }

        [Fact]
        public void EveryDocumentHasATemplateForEveryPaperWithTheElementItsRendererFills()
        {
            string folder = DocumentFolder();
            foreach (string paper in new[] { "76", "76_L", "76_R", "HalfA4", "One_ThirdA4" })
            {
                // Breakfast tickets always print on the 76 paper.
                foreach (string doc in DocNames.Where(d => paper == "76" || d != "BreakFastDoc"))
                {
                    string path = Path.Combine(folder, paper, doc + ".xaml");
                    Assert.True(File.Exists(path), paper + "/" + doc);
                    XDocument template = XDocument.Load(path);
                    Assert.Equal("FlowDocument", template.Root.Name.LocalName);
                    string element;
                    if (FilledElement.TryGetValue(doc, out element))
                    {
                        var names = template.Descendants().Select(e => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == "Name")).ToList();
                        Assert.True(names.Contains(element), paper + "/" + doc + " lacks " + element);
                    }
                }
            }
        }
    }
}
