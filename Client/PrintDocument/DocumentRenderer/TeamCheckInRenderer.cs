/*
 * Fills a team check-in template from a CheckInPrintModelS. Each service-guide line becomes a
 * paragraph in the "seviceGuides" section, and each room entry becomes a row of room type, room
 * number and count appended to the "typeList" row group. data must be a CheckInPrintModelS and
 * both named elements must exist, or a null reference is hit.
 */
using System;
using System.Linq;
using System.Printing;
using System.Windows.Documents;
using PrintDocument.PrintModel;
using Model.HotelService;





namespace PrintDocument.DocumentRenderer
{
    public class TeamCheckInRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            var model = data as CheckInPrintModelS;
            var seviceGuides = doc.FindName("seviceGuides") as Section;
            foreach (var item in model.ServiceGuides)
            {
                var p = new Paragraph(new Run(item));
                seviceGuides.Blocks.Add(p);
            }

            var billList = doc.FindName("typeList") as TableRowGroup;

            foreach (var info in model.RoomInfoList)
            {
                var tr = new TableRow();
                var tcell = new TableCell();

                //生成一行
                tcell = new TableCell(new Paragraph(new Run(info.RoomType)));
                tr.Cells.Add(tcell);

                tcell = new TableCell(new Paragraph(new Run(info.RoomNo)));
                tr.Cells.Add(tcell);

                tcell = new TableCell(new Paragraph(new Run(info.Count)));
                tr.Cells.Add(tcell);


                //加到该行表组
                billList.Rows.Add(tr);
            }
        }
    }
}
