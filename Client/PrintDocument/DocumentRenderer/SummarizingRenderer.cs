/*
 * Appends one row per consumption entry of a TeamSummarizingPrintModel to the "billList" row
 * group, with time, business item, count and payment columns. Each entry's own PrintFormat decides
 * whether its time is shortened.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using PrintDocument.PrintModel;


namespace PrintDocument.DocumentRenderer
{
    public class SummarizingRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            var model = data as TeamSummarizingPrintModel;
            var billList = doc.FindName("billList") as TableRowGroup;
            foreach (var info in model.ConsumeList)
            {

                var tr = new TableRow();
                var tcell = new TableCell();

                //生成一行
                if (!string.IsNullOrWhiteSpace(info.Time))
                {
                    //适应76mm热敏
                    if (info.PrintFormat.Equals("76") || info.PrintFormat.Equals("76_L") || info.PrintFormat.Equals("76_R"))
                    {
                        // For the 76, 76_L and 76_R formats, only characters 5 through 9 of Time
                        // are kept. PrintFormat must be non-null for Equals to be called on it.
                        tcell = new TableCell(new Paragraph(new Run(info.Time.Substring(5,5))));
                        tr.Cells.Add(tcell);
                    }
                    else
                    {
                        tcell = new TableCell(new Paragraph(new Run(info.Time)));
                        tr.Cells.Add(tcell);
                    }
                }

                // A blank Time adds no time cell at all, so that row has three cells, and its
                // later values shift one column left.
                tcell = new TableCell(new Paragraph(new Run(info.BusinessItem)));
                tr.Cells.Add(tcell);

                tcell = new TableCell(new Paragraph(new Run(info.Count)));
                tr.Cells.Add(tcell);
                     
                tcell = new TableCell(new Paragraph(new Run(info.Payment.ToString())));
                tr.Cells.Add(tcell);

               //加到该行表组
                billList.Rows.Add(tr);
            }
           
        }
    }
}
