/*
 * Builds the body rows of a detailed bill flow document, one table row per BillInfoS, and then
 * adjusts some header values on the print model itself. Render chooses the row layout for each
 * item. If the locally configured customised format names a bundled XAML bill template, which
 * IsContainsCustomBill checks through IsContainsResource, one of the seven Print* builders is
 * used. Otherwise the configured list type picks one of the 76 or A4 builders. Each builder
 * appends one row to the "billList" row group; they differ in which fields they show, in what
 * order, and how the time text is cut. After all rows are built, the PrintBDHZ and PrintTY formats
 * also rewrite fields of the model.
 */
using Model.HotelService;
using Common;
using System.Windows.Controls;
using System.Windows.Documents;
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;

namespace PrintDocument.DocumentRenderer
{
    public class DetailBillRendererNew : IDocumentRenderer
    {
        /// <summary>
        /// Returns true only when the format is not a built-in name and a matching template part
        /// exists in the assembly. A null format would throw at Trim; Render prevents this by
        /// testing IsNullOrWhiteSpace first.
        /// </summary>
        private bool IsContainsCustomBill(string customedPrintFormat)
        {
            // The built-in names (blank, 76, 76_L, 76_R, HalfA4, One_ThirdA4) are compared after
            // trimming, and any of them yields false without probing resources.
            if (customedPrintFormat.Trim() == "" || customedPrintFormat.Trim() == "76" || customedPrintFormat.Trim() == "76_L" ||
                customedPrintFormat.Trim() == "76_R" || customedPrintFormat.Trim() == "HalfA4" || customedPrintFormat.Trim() == "One_ThirdA4")
            {
                return false;
            }
            string documentName = "DetailBillDoc";
            string documentTeamName = "TeamDetailBillDoc";
            // The paths are built from the untrimmed format. For example, "PrintTY" probes
            // "/PrintDocument;component/Document/PrintTY/DetailBillDoc.xaml" and then the
            // TeamDetailBillDoc.xaml path. Finding either file is enough.
            string path = "/PrintDocument;component/Document/" + customedPrintFormat + "/" + documentName + ".xaml";
            string pathTeam = "/PrintDocument;component/Document/" + customedPrintFormat + "/" + documentTeamName + ".xaml";
            if (IsContainsResource(path) || IsContainsResource(pathTeam))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Probes for a packed resource by trying to open it with Application.GetResourceStream. A
        /// missing resource throws, and any exception at all is reported as false.
        /// </summary>
        private bool IsContainsResource(string path)
        {
            bool isContain = false;
            try
            {
                System.Windows.Application.GetResourceStream(new Uri(path, UriKind.Relative));
                isContain = true;
            }
            catch (Exception)
            {
                isContain = false;
            }
            return isContain;
        }
        /// <summary>
        /// Requires data to be a DetailBillPrintModelS with a non-null BillInfoList; otherwise a
        /// NullReferenceException is raised. The document must also contain a "billList"
        /// TableRowGroup once any row is added. Rows appear in the order of BillInfoList.
        /// </summary>
        public void Render(System.Windows.Documents.FlowDocument doc, object data)
        {
            string customedPrintFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            string listType = LocalConfigProperties.GetLocalSettingListType();

            DetailBillPrintModelS printModel = data as DetailBillPrintModelS;
            TableRowGroup billRowGroup = doc.FindName("billList") as TableRowGroup;
            // Collects room numbers for the PrintBDHZ format only, so distinct rooms can be
            // counted after the loop.
            List<string> RoomNoList = new List<string>();
            foreach (BillInfoS item in printModel.BillInfoList)
            {
                // The && short-circuits, so IsContainsCustomBill never receives a null or blank
                // format. The template check runs again for every item. An empty bill list adds no
                // rows and probes nothing.
                if (!string.IsNullOrWhiteSpace(customedPrintFormat) && IsContainsCustomBill(customedPrintFormat) == true)
                {
                    // Matches the untrimmed format. A format that passes the template check but is
                    // none of these seven cases adds no row for the item and does not fall back to
                    // the list type.
                    switch (customedPrintFormat)
                    {
                        case "PrintFQ":
                            RenderPrintFQ(billRowGroup, item);
                            break;
                        case "PrintQY":
                            RenderPrintQY(billRowGroup, item);
                            break;
                        case "PrintTY":
                            RenderPrintTY(billRowGroup, item);
                            break;
                        case "PrintJL":
                            RenderPrintJL(billRowGroup, item);
                            break;
                        case "PrintFY":
                            RenderPrintFY(billRowGroup, item);
                            break;
                        case "PrintXY":
                            RenderPrintXY(billRowGroup, item);
                            break;
                        case "PrintBDHZ":
                            RoomNoList.Add(item.RoomNo);
                            RenderPrintBDHZ(billRowGroup, item);
                            break;
                    }
                }
                else
                {
                    // Used when no custom template applies. The list type values "A4 1/2" and "A4
                    // 1/3" are different strings from the "HalfA4" and "One_ThirdA4" names
                    // rejected in IsContainsCustomBill. A list type matching no case adds no row.
                    switch (listType)
                    {
                        case "76":
                            Render76(billRowGroup, item);
                            break;
                        case "76_L":
                            Render76_L(billRowGroup, item);
                            break;
                        case "76_R":
                            Render76_R(billRowGroup, item);
                            break;
                        case "A4 1/2":
                            RenderHalfA4(billRowGroup, item);
                            break;
                        case "A4 1/3":
                            RenderOne_ThirdA4(billRowGroup, item);
                            break;

                    }
                }
            }
            // For PrintBDHZ, the model's BookTel field is overwritten with the number of distinct
            // room numbers among the rendered items. For example, rooms 101, 101 and 102 give "2".
            if (customedPrintFormat == "PrintBDHZ")
            {

                RoomNoList = RoomNoList.Distinct().ToList();

                printModel.BookTel = RoomNoList.Count.ToString();
            }

            // For PrintTY, the model is changed in place after the rows are built. Arrival and
            // Departure keep the 11 characters starting at index 5, so each must be at least 16
            // characters long or Substring throws.
            if (customedPrintFormat == "PrintTY")
            {
                printModel.Arrival = printModel.Arrival.Substring(5, 11);
                printModel.Departure = printModel.Departure.Substring(5, 11);
                string totalReceipts = printModel.TotalReceiptsDetails;
                string otherTotal = printModel.OtherTotalDetails;
                // Each non-blank details string loses its last character and is wrapped in
                // parentheses, so "A,B," becomes "(A,B)". Blank or null values are left unchanged.
                if (!string.IsNullOrWhiteSpace(totalReceipts))
                {
                    printModel.TotalReceiptsDetails = "(" + totalReceipts.Remove(totalReceipts.Length - 1) + ")";
                }
                if (!string.IsNullOrWhiteSpace(otherTotal))
                {
                    printModel.OtherTotalDetails = "(" + otherTotal.Remove(otherTotal.Length - 1) + ")";
                }
            }
        }

        /// <summary>
        /// Builds six cells: time, room, item, details, count and money. A Time longer than 10
        /// characters is cut to the 11 characters from index 5, so any such value must reach 16
        /// characters. For a 19-character Time, indices 5 to 15 are kept.
        /// </summary>
        private void RenderPrintJL(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string time = item.Time;
            if (item.Time.Length > 10)
            {
                time = item.Time.Substring(5, 11);
            }
            cell = new TableCell(new Paragraph(new Run(time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds four cells: full Time text, item, details, and money prefixed by "￥". The room
        /// number is not shown in the row, although Render collects it for this format.
        /// </summary>
        private static void RenderPrintBDHZ(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);
            string money = "￥" + item.Money;
            cell = new TableCell(new Paragraph(new Run(money)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds four cells: room, item, details, and money prefixed by "￥". There is no time
        /// column in this layout.
        /// </summary>
        private static void RenderPrintTY(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);
            string money = "￥" + item.Money;
            cell = new TableCell(new Paragraph(new Run(money)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds seven cells: time, room, item, details, count, money and operator. This is the
        /// same layout as RenderHalfA4 and RenderOne_ThirdA4, with Time shown uncut.
        /// </summary>
        private static void RenderPrintQY(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Operator)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds four cells in the order time, details, room and money. A Time longer than 10
        /// characters keeps only its first 10; shorter values are shown whole.
        /// </summary>
        private static void RenderPrintFY(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string time = item.Time;
            if (item.Time.Length > 10)
            {
                time = item.Time.Substring(0, 10);
            }
            
            cell = new TableCell(new Paragraph(new Run(time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds four cells: a short time, a combined room-and-details text, and the two nullable
        /// payment amounts. For RoomNo "101" and details "X", the second cell reads "[101]X".
        /// </summary>
        private static void RenderPrintXY(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string roomNo = string.Format("[{0}]{1}", item.RoomNo, item.BusinessDetails);

            // A missing payment prints as "0.00". A present one uses the value's own ToString with
            // no format string applied.
            string advance = item.SRPayment == null ? "0.00" : item.SRPayment.Value.ToString();
            string settle = item.JSPayment == null ? "0.00" : item.JSPayment.Value.ToString();
            string time = item.Time;
            // A Time longer than 10 characters keeps the 5 characters from index 5; the length
            // test already guarantees enough characters. Shorter values are shown whole.
            if (item.Time.Length > 10)
            {
                time = item.Time.Substring(5, 5);
            }
            cell = new TableCell(new Paragraph(new Run(time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(roomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(advance)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(settle)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds four cells in the order time, details, money and item. Only the money cell is
        /// centred.
        /// </summary>
        private static void RenderPrintFQ(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            cell.TextAlignment = System.Windows.TextAlignment.Center;
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds the same seven cells as RenderHalfA4 and RenderPrintQY, with Count, Money and
        /// Operator passed through as given.
        /// </summary>
        private static void RenderOne_ThirdA4(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Operator)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);


        }

        /// <summary>
        /// Builds seven cells with the full Time text; every field is placed in the cell without
        /// any formatting.
        /// </summary>
        private static void RenderHalfA4(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();

            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Operator)));
            row.Cells.Add(cell);

            rowGrop.Rows.Add(row);
          

        }


        /// <summary>
        /// Builds the same five cells as Render76_L and Render76: time, a text column, room, count
        /// and money. Time is always cut to the 5 characters from index 5, so it must be at least
        /// 10 characters long.
        /// </summary>
        private static void Render76_R(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string time = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(time)));
            
            row.Cells.Add(cell);
            // For the seven listed business items, the details text is printed in place of the
            // item name; any other item prints its own name. BusinessItem must be non-null for
            // these comparisons.
            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿") || item.BusinessItem.Equals("会议")
                || item.BusinessItem.Equals("电话") || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐") || item.BusinessItem.Equals("其他商品消费"))
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            }
            else
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            }
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Builds the same row as Render76_R, with the same time-cutting and text-column rules.
        /// </summary>
        private static void Render76_L(TableRowGroup rowGrop, BillInfoS item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string time = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(time)));
            row.Cells.Add(cell);

            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿") || item.BusinessItem.Equals("会议")
                || item.BusinessItem.Equals("电话") || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐") || item.BusinessItem.Equals("其他商品消费"))
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            }
            else
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            }
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// The base 76 layout, with the same five cells and the same rules as Render76_L and
        /// Render76_R.
        /// </summary>
        private static void Render76(TableRowGroup rowGrop, BillInfoS item)
        {

            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string time = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(time)));
            row.Cells.Add(cell);

            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿") || item.BusinessItem.Equals("会议")
                || item.BusinessItem.Equals("电话") || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐") || item.BusinessItem.Equals("其他商品消费"))
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            }
            else
            {
                cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            }
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Count)));
            row.Cells.Add(cell);
            cell = new TableCell(new Paragraph(new Run(item.Money)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }
    }
}
