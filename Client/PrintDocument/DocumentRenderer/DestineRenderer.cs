/*
 * Fills a booking print document from a DestinePrintModelS in two steps. First, service-guide
 * strings become paragraphs in the "seviceGuides" section. Then each room entry becomes a
 * three-cell row in the "typeList" table.
 */
using System.Windows.Documents;
using Model.HotelService;

namespace PrintDocument.DocumentRenderer
{
    public class DestineRenderer : IDocumentRenderer
    {
        public void Render(System.Windows.Documents.FlowDocument doc, object data)
        {
            DestinePrintModelS printModel = data as DestinePrintModelS;
            Section milinks_Sec = doc.FindName("seviceGuides") as Section;
            // Neither ServiceGuides nor the "seviceGuides" section is checked for null here, so
            // both must exist.
            foreach (string item in printModel.ServiceGuides)
            {
                var p = new Paragraph(new Run(item));
                milinks_Sec.Blocks.Add(p);
            }
            TableRowGroup otherRowGroup = doc.FindName("typeList") as TableRowGroup;
            TableRow typeRow;
            TableCell typeCell;
            // A null RoomInfoList leaves the table empty. Otherwise the "typeList" row group must
            // exist, and each row reads RoomType, RoomNo and Count in that column order.
            if (printModel.RoomInfoList != null)
            {
                foreach (BillInfoS item in printModel.RoomInfoList)
                {
                    typeRow = new TableRow();
                    typeCell = new TableCell();
                    typeCell = new TableCell(new Paragraph(new Run(item.RoomType)));
                    typeRow.Cells.Add(typeCell);
                    typeCell = new TableCell(new Paragraph(new Run(item.RoomNo)));
                    typeRow.Cells.Add(typeCell);
                    typeCell = new TableCell(new Paragraph(new Run(item.Count)));
                    typeRow.Cells.Add(typeCell);
                    otherRowGroup.Rows.Add(typeRow);
                }
            }

        }
    }
}
