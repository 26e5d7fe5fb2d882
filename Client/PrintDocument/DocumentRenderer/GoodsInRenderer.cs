/*
 * Turns a GoodsInPrintModelS into rows of the "goodslist" table, one row per goods entry. Each row
 * holds name, count, unit price and total price in that column order.
 */
using Model.HotelService;
using System.Windows.Controls;
using System.Windows.Documents;
namespace PrintDocument.DocumentRenderer
{
    public class GoodsInRenderer : IDocumentRenderer
    {

        public void Render(System.Windows.Documents.FlowDocument doc, object data)
        {
            GoodsInPrintModelS printModel = data as GoodsInPrintModelS;
            TableRowGroup goodsRowGroup = doc.FindName("goodslist") as TableRowGroup;
            // A null GoodsList leaves the table untouched. Otherwise the "goodslist" row group
            // must exist. Data must be a GoodsInPrintModelS, or this null check itself throws.
            // Numeric fields are shown as their plain ToString text.
            if (printModel.GoodsList != null)
            {
                foreach (BillInfoS item in printModel.GoodsList)
                {
                    TableRow row = new TableRow();
                    TableCell cell = new TableCell();
                    cell = new TableCell(new Paragraph(new Run(item.GoodsName)));
                    row.Cells.Add(cell);
                    cell = new TableCell(new Paragraph(new Run(item.GoodsCount.ToString())));
                    row.Cells.Add(cell);
                    cell = new TableCell(new Paragraph(new Run(item.InPrice.ToString())));
                    row.Cells.Add(cell);
                    cell = new TableCell(new Paragraph(new Run(item.TotalPrice.ToString())));
                    row.Cells.Add(cell);
                    goodsRowGroup.Rows.Add(row);
                }
            }
        }
    }
}
