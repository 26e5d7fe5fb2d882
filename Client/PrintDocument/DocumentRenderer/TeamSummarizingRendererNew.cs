/*
 * Adds one table row per consumption record to the row group named billList, with date, item,
 * count and amount. The date is shortened for the 76 mm thermal formats, which are read from the
 * raw local setting on every call.
 */
using System.Windows.Documents;
using Model.HotelService;
using Common;

namespace PrintDocument.DocumentRenderer
{
    /// <summary>
    /// 团队总账的汇总账单：每条消费一行（日期、项目、数量、金额）
    /// </summary>
    public class TeamSummarizingRendererNew : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            var model = data as TeamSummarizingPrintModelS;
            var billList = doc.FindName("billList") as TableRowGroup;
            string strFormat = LocalConfigProperties.GetLocalSettingListType();
            foreach (var info in model.ConsumeList)
            {
                var tr = new TableRow();
                TableCell tcell;
                // A record without a time gets no date cell, so its remaining cells start one
                // column to the left.
                if (!string.IsNullOrWhiteSpace(info.Time))
                {
                    //适应76mm热敏
                    if (strFormat.Equals("76") || strFormat.Equals("76_L") || strFormat.Equals("76_R"))
                    {
                        // Keeps characters 5 to 9, the MM-dd part of a yyyy-MM-dd time, so Time
                        // needs at least ten characters.
                        tcell = new TableCell(new Paragraph(new Run(info.Time.Substring(5, 5))));
                    }
                    else
                    {
                        tcell = new TableCell(new Paragraph(new Run(info.Time)));
                    }
                    tr.Cells.Add(tcell);
                }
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
