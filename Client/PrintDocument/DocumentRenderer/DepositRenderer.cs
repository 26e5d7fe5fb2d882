/*
 * Fills the service-notes section of a deposit receipt FlowDocument from a DepositPrintModelS, and
 * for some customized formats derives display fields on the model itself. Two local settings
 * choose the path. When the customized list type is blank, the plain list type decides between one
 * truncated paragraph holding all notes and one paragraph per note. Otherwise the customized name,
 * compared without regard to case, picks a branch. Several branches write Year, Month, Day, Money
 * and similar properties back onto the model instead of adding blocks to the document.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using Model.HotelService;
using Common;
using System.Windows.Controls;

namespace PrintDocument.DocumentRenderer
{
    public class DepositRenderer : IDocumentRenderer
    {
        #region IDocumentRenderer 成员

        public void Render(FlowDocument doc, object data)
        {
            // data must be a DepositPrintModelS; any other object yields null here and the first
            // member access below throws.
            DepositPrintModelS model = data as DepositPrintModelS;


            // A blank or whitespace value selects the standard layouts below; anything else
            // selects a customized branch.
            string customedFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();



            // Looked up by name in the template; if the template lacks this element, section is
            // null and every branch that adds paragraphs throws.
            Section section = doc.FindName("seviceGuides") as Section;
            int linkLength = 250;
            int length = 0;
            string content = null;
            string printedContent = null;

            string localFormat = LocalConfigProperties.GetLocalSettingListType();
            if (string.IsNullOrWhiteSpace(customedFormat))
            {
                if (localFormat == "A4 1/3")
                {

                    // Notes are joined in order, and content starts as null, since null + text is
                    // just text. Once the running length passes 250, only the first 250 characters
                    // are kept: notes of 200 and 100 characters give length 300 and a
                    // 250-character paragraph, while one 200-character note prints whole.
                    foreach (string text in model.ServiceGuides)
                    {
                        length += text.Length;
                        content += text;
                        printedContent = content;
                        if (length > linkLength)
                        {
                            printedContent = content.Substring(0, linkLength);
                        }
                    }
                    // With no service notes, printedContent stays null and an empty paragraph is added.
                    Paragraph printedParagraph = new Paragraph(new Run(printedContent));
                    section.Blocks.Add(printedParagraph);

                }
                else
                {

                    // Any other plain list type prints each note as its own paragraph, in list
                    // order.
                    foreach (string text in model.ServiceGuides)
                    {
                        Paragraph para = new Paragraph(new Run(text));
                        section.Blocks.Add(para);
                    }
                }

            }
            else
            {

                if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printty", customedFormat, true) == 0)
                {
                    // PrintTime is read by fixed positions in a "yyyy-MM-dd" shape: characters 0-3
                    // give the year, 5-6 the month and 8-9 the day. A string shorter than 10
                    // characters throws.
                    model.Year = model.PrintTime.Substring(0, 4);
                    model.Month = model.PrintTime.Substring(5, 2);
                    model.Day = model.PrintTime.Substring(8, 2);
                    // The amount is the text before the first space of Deposit1, or the whole
                    // string when there is no space; ZDYDeposit and Money both get that token.
                    string[] deposit = model.Deposit1.Split(' ');
                    model.ZDYDeposit = deposit[0];
                    string[] deposit1 = model.Deposit1.Split(' ');
                    model.Money = Convert.ToString(deposit1[0]);
                    // Runs after Money is set because it receives that value together with the
                    // model.
                    CommonFuncs.GetNumInMoney(Convert.ToString(model.Money), model);

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("zdy_mc", customedFormat, true) == 0)
                {

                    // Only the amount is derived here; no date fields and no notes are added.
                    string[] deposit1 = model.Deposit1.Split(' ');
                    model.Money = Convert.ToString(deposit1[0]);
                    CommonFuncs.GetNumInMoney(Convert.ToString(model.Money), model);

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printfy", customedFormat, true) == 0)
                {
                    string[] deposit1 = model.Deposit1.Split(' ');
                    model.Money = Convert.ToString(deposit1[0]);
                    CommonFuncs.GetNumInMoney(Convert.ToString(model.Money), model);

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printzjh", customedFormat, true) == 0)
                {
                    foreach (string text in model.ServiceGuides)
                    {
                        Paragraph para = new Paragraph(new Run(text));
                        section.Blocks.Add(para);
                    }

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printxy", customedFormat, true) == 0)
                {
                    // Keeps the first 10 characters of each date, and shorter values throw. Money
                    // is not taken from Deposit1 here, so it is passed on as the model already
                    // holds it.
                    model.Arrival = model.Arrival.Substring(0, 10);
                    model.Departure = model.Departure.Substring(0, 10);
                    CommonFuncs.GetNumInMoney(Convert.ToString(model.Money), model);

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printjl", customedFormat, true) == 0)
                {

                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("zdy_yk", customedFormat, true) == 0
                    && "1".Equals(model.OrderType))
                {
                    // Reached only when OrderType is "1"; other order types with this format fall
                    // to the last else and print just the notes. Each room adds a five-cell row in
                    // the order type, number, money, count, total.
                    TableRowGroup rowGrop = doc.FindName("typeList") as TableRowGroup;
                    foreach (BillInfoS item in model.RoomInfoList)
                    {
                        TableRow row = new TableRow();
                        TableCell cell = new TableCell();
                        cell = new TableCell(new Paragraph(new Run(item.RoomType)));
                        row.Cells.Add(cell);
                        cell = new TableCell(new Paragraph(new Run(item.RoomNo)));
                        row.Cells.Add(cell);

                        cell = new TableCell(new Paragraph(new Run(item.Money)));
                        row.Cells.Add(cell);
                        cell = new TableCell(new Paragraph(new Run(item.Count)));
                        row.Cells.Add(cell);
                        cell = new TableCell(new Paragraph(new Run(item.TotalPrice)));
                        row.Cells.Add(cell);
                        rowGrop.Rows.Add(row);
                    }
                    foreach (string text in model.ServiceGuides)
                    {
                        Paragraph para = new Paragraph(new Run(text));
                        section.Blocks.Add(para);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(customedFormat) && string.Compare("printBDHZ", customedFormat, true) == 0)
                {

                    // Same derivation as the printty branch: date parts come from fixed positions
                    // in PrintTime, and the amount from the first token of Deposit1.
                    model.Year = model.PrintTime.Substring(0, 4);
                    model.Month = model.PrintTime.Substring(5, 2);
                    model.Day = model.PrintTime.Substring(8, 2);
                    string[] deposit = model.Deposit1.Split(' ');
                    model.ZDYDeposit = deposit[0];
                    string[] deposit1 = model.Deposit1.Split(' ');
                    model.Money = Convert.ToString(deposit1[0]);
                    CommonFuncs.GetNumInMoney(Convert.ToString(model.Money), model);
                }
                else
                {
                    // Unrecognized customized names fall back to one paragraph per note.
                    foreach (string text in model.ServiceGuides)
                    {
                        Paragraph para = new Paragraph(new Run(text));
                        section.Blocks.Add(para);
                    }
                }
            }
        }

        #endregion
    }

}
