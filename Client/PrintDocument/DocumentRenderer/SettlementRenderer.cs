/*
 * Appends one row per bill entry of a SettlementPrintModelS to the "billList" row group. Each row
 * holds the time trimmed to characters 5 through 9, the business item, the count and the payment
 * as text.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using Model.HotelService;
using Common;


namespace PrintDocument.DocumentRenderer
{
    public class SettlementRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {          
            string strFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            var model = data as SettlementPrintModelS;
            var billList = doc.FindName("billList") as TableRowGroup;
            foreach (var info in model.BillInfoList)
            {
                var tr = new TableRow();
                var tcell = new TableCell();
                // Needs a Time of at least 10 characters; with a yyyy-MM-dd layout, this keeps the
                // MM-dd part.
                string strDateTime = info.Time.Substring(5, 5);
                tcell = new TableCell(new Paragraph(new Run(strDateTime)));
                tr.Cells.Add(tcell);
                tcell = new TableCell(new Paragraph(new Run(info.BusinessItem)));
                tr.Cells.Add(tcell);
                tcell = new TableCell(new Paragraph(new Run(info.Count)));
                tr.Cells.Add(tcell);
                tcell = new TableCell(new Paragraph(new Run(info.Payment.ToString())));
                tr.Cells.Add(tcell);
                billList.Rows.Add(tr);
            }
        }
    }
}
