/*
 * Turns the bill lines of a DetailBillPrintModel into rows of the template's "billList" row group,
 * one row per line, after storing a computed balance on the model. Every row's layout comes from
 * one of two sources. The first is a customized format name from local settings, used only when it
 * is not a built-in name and a DetailBillDoc or TeamDetailBillDoc XAML resource exists for it.
 * Otherwise each line's own PrintFormat decides. Each Render helper builds one row for one layout,
 * adding cells in a fixed column order, and a name that no switch case lists produces no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Common;

namespace PrintDocument.DocumentRenderer
{
    /// <summary>
    /// 详细消费账单
    /// </summary>
    public class DetailBillRenderer : IDocumentRenderer
    {
        /// <summary>
        /// 是否包含自定义账单
        /// </summary>
        /// <param name="customedPrintFormat"></param>
        /// <returns></returns>
        private bool IsContainsCustomBill(string customedPrintFormat)
        {
            // The built-in names always route to the per-line PrintFormat, so they are rejected
            // before any resource lookup.
            if (customedPrintFormat.Trim() == "" || customedPrintFormat.Trim() == "76"
                || customedPrintFormat.Trim() == "76_L" || customedPrintFormat.Trim() == "76_R" || customedPrintFormat.Trim() == "HalfA4"
                || customedPrintFormat.Trim() == "One_ThirdA4")
            {
                return false;
            }

            //检验Document目录下是否有对应的CustomeBill

            string detailBillDocFileName = "DetailBillDoc";
            string teamDetailBillDocFileName = "TeamDetailBillDoc";
            // Builds component-relative resource paths of the form
            // /PrintDocument;component/Document/<format>/DetailBillDoc.xaml. If either file
            // exists, the format is accepted.
            string detailBillDefaultNS = "/PrintDocument;component/" + "Document/" + customedPrintFormat + "/" + detailBillDocFileName + ".xaml";
            string teamDetailBillDefaultNS = "/PrintDocument;component/" + "Document/" + customedPrintFormat + "/" + teamDetailBillDocFileName + ".xaml";
            if (IsContainsResource(detailBillDefaultNS) || IsContainsResource(teamDetailBillDefaultNS))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 是否包含这个资源
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool IsContainsResource(string path)
        {
            bool b = false;
            try
            {
                // GetResourceStream throws when the resource is not found, so a successful call is
                // the existence test. Any exception, including one from a malformed path, counts
                // as absent.
                Application.GetResourceStream(new Uri(path, UriKind.Relative));
                b = true;
            }
            catch (Exception)
            {
                b = false;
            }

            return b;
        }
        public void Render(FlowDocument doc, object data)
        {
            // A blank value skips the custom-bill check, and every line uses its own PrintFormat.
            string customedFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();

            // data must be a DetailBillPrintModel; anything else becomes null and the next line
            // throws.
            PrintModel.DetailBillPrintModel model = data as PrintModel.DetailBillPrintModel;

            model.Balance = (Convert.ToDouble(model.TotalReceipts) - Convert.ToDouble(model.TotalConsumption) - Convert.ToDouble(model.OtherTotal)).ToString();

            // If the template has no element named "billList", rowGrop is null and the first row
            // added throws. With no bill lines, nothing is added and no error occurs.
            TableRowGroup rowGrop = doc.FindName("billList") as TableRowGroup;

            List<string> roomNo = new List<string>();

            foreach (PrintModel.BillInfo item in model.BillInfoList)
            {
                // customedFormat does not change inside the loop, so every line takes the same
                // branch, though the resource check is repeated for each line.
                if (!string.IsNullOrWhiteSpace(customedFormat) && IsContainsCustomBill(customedFormat))
                {
                    // Matching is exact and case-sensitive, so a format accepted by
                    // IsContainsCustomBill but spelled differently here adds no rows.
                    switch (customedFormat)
                    {
                        case "PrintFQ":
                            RenderPrintFQ(rowGrop, item);
                            break;
                        case "PrintQY":
                            RenderPrintQY(rowGrop, item);
                            break;
                        case "PrintTY":
                            RenderPrintTY(rowGrop, item);
                            break;
                        case "PrintJL":
                            RenderPrintJL(rowGrop, item);
                            break;
                        case "PrintFY":
                            RenderPrintFY(rowGrop, item);
                            break;
                        case "PrintBDHZ":
                            roomNo.Add(item.RoomNo);
                            RenderPrintBDHZ(rowGrop, item);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Each line chooses its own layout here, so lines with different PrintFormat
                    // values in one bill get different row shapes. An unknown or null value falls
                    // to default and adds nothing.
                    switch (item.PrintFormat)
                    {
                        case "76":
                            Render76(rowGrop, item);
                            break;
                        case "76_L":
                            Render76_L(rowGrop, item);
                            break;
                        case "76_R":
                            Render76_R(rowGrop, item);
                            break;
                        case "HalfA4":
                            RenderHalfA4(rowGrop, item);
                            break;
                        case "One_ThirdA4":
                            RenderOne_ThirdA4(rowGrop, item);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Six cells: time, room, item, details, count, money. A Time longer than 10 characters is
        /// cut to characters 5 through 15, which for "yyyy-MM-dd HH:mm:ss" gives "MM-dd HH:mm".
        /// Such a Time needs at least 16 characters, or Substring throws.
        /// </summary>
        private void RenderPrintJL(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string newTime = item.Time;
            if (item.Time.Length > 10)
            {
                newTime = item.Time.Substring(5, 11);
            }
            cell = new TableCell(new Paragraph(new Run(newTime)));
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
        /// Four cells: date, details, room, money. A Time longer than 10 characters keeps only its
        /// first 10, the "yyyy-MM-dd" part.
        /// </summary>
        private static void RenderPrintFY(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string newTime = item.Time;
            if (item.Time.Length > 10)
            {
                newTime = item.Time.Substring(0, 10);
            }
            cell = new TableCell(new Paragraph(new Run(newTime)));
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
        /// Four cells, with the full Time and a money text prefixed by the ￥ sign: Money "88.00"
        /// prints as "￥88.00", and a null Money prints the sign alone.
        /// </summary>
        private static void RenderPrintBDHZ(TableRowGroup rowGrop, PrintModel.BillInfo item)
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
        /// Same shape as RenderPrintBDHZ, but the first cell holds the room number instead of the
        /// time.
        /// </summary>
        private static void RenderPrintTY(TableRowGroup rowGrop, PrintModel.BillInfo item)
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
        /// Seven cells: time, room, item, details, count, money, operator. RenderHalfA4 and
        /// RenderOne_ThirdA4 build the same row.
        /// </summary>
        private static void RenderPrintQY(TableRowGroup rowGrop, PrintModel.BillInfo item)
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
        /// Four cells in the order time, details, money, item. Only the money cell is centered, and
        /// the item name comes after the amount.
        /// </summary>
        private static void RenderPrintFQ(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            cell = new TableCell(new Paragraph(new Run(item.Time)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessDetails)));
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.Money)));
            cell.TextAlignment = TextAlignment.Center;
            row.Cells.Add(cell);

            cell = new TableCell(new Paragraph(new Run(item.BusinessItem)));
            row.Cells.Add(cell);
            rowGrop.Rows.Add(row);
        }

        /// <summary>
        /// Same seven-cell row as RenderPrintQY and RenderHalfA4.
        /// </summary>
        private static void RenderOne_ThirdA4(TableRowGroup rowGrop, PrintModel.BillInfo item)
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
        /// Same seven-cell row as RenderPrintQY and RenderOne_ThirdA4.
        /// </summary>
        private static void RenderHalfA4(TableRowGroup rowGrop, PrintModel.BillInfo item)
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
        /// Builds the same row as Render76 and Render76_L.
        /// </summary>
        private static void Render76_R(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            // Substring(5, 5) keeps "MM-dd" from a "yyyy-MM-dd..." time. Unlike the custom
            // layouts, there is no length check first, so a Time shorter than 10 characters
            // throws.
            string newTime = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(newTime)));
            row.Cells.Add(cell);

            // For these seven business items, the second cell shows the detail text instead of the
            // item name; any other item shows its name. BusinessItem must not be null, or Equals
            // throws.
            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿")
                || item.BusinessItem.Equals("会议") || item.BusinessItem.Equals("电话")
                || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐")
                || item.BusinessItem.Equals("其他商品消费"))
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
        /// Builds the same row as Render76 and Render76_R.
        /// </summary>
        private static void Render76_L(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            string newTime = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(newTime)));
            row.Cells.Add(cell);

            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿")
                || item.BusinessItem.Equals("会议") || item.BusinessItem.Equals("电话")
                || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐")
                || item.BusinessItem.Equals("其他商品消费"))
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
        /// 76格式的打印
        /// </summary>
        /// <param name="rowGrop"></param>
        /// <param name="item"></param>
        private static void Render76(TableRowGroup rowGrop, PrintModel.BillInfo item)
        {
            TableRow row = new TableRow();
            TableCell cell = new TableCell();
            // Five cells in all: month-day, item name or details, room, count, money. A Time
            // shorter than 10 characters throws here.
            string newTime = item.Time.Substring(5, 5);
            cell = new TableCell(new Paragraph(new Run(newTime)));
            row.Cells.Add(cell);


            if (item.BusinessItem.Equals("客房吧") || item.BusinessItem.Equals("赔偿")
                || item.BusinessItem.Equals("会议") || item.BusinessItem.Equals("电话")
                || item.BusinessItem.Equals("餐饮") || item.BusinessItem.Equals("康乐")
                || item.BusinessItem.Equals("其他商品消费"))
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
