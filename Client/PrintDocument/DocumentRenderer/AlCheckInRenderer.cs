/*
 * Fills a check-in print template from a CheckInPrintModelS. Each service-guide line becomes its
 * own paragraph in the section named "seviceGuides", and each room entry becomes a row in the row
 * group named "typeList". The customized list type setting picks the row layout: "zdy_yk" gives
 * five columns, and any other value gives three. data must be a CheckInPrintModelS and both named
 * elements must exist in the template, or an as-cast yields null and the first member access
 * throws.
 */
using System;
using System.Linq;
using System.Windows.Documents;
using Model.HotelService;
using Common;



namespace PrintDocument.DocumentRenderer
{
    public class AlCheckInRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            string strModelFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            string strFormat = LocalConfigProperties.GetLocalSettingListType();
            var model = data as CheckInPrintModelS;
            var seviceGuides = doc.FindName("seviceGuides") as Section;
            foreach (var item in model.ServiceGuides)
            {
                var p = new Paragraph(new Run(item));
                seviceGuides.Blocks.Add(p);
            }

            // Rows are appended after any rows the template already holds in this group. The
            // customized list type is compared case-insensitively, so "ZDY_YK" also selects the
            // five-column layout: room type, room number, money, count, total price.
            var billList = doc.FindName("typeList") as TableRowGroup;
            //自定义样式
            if (!string.IsNullOrWhiteSpace(strModelFormat) && string.Compare("zdy_yk", strModelFormat, true) == 0)
            {
                foreach (var info in model.RoomInfoList)
                {
                    var tr = new TableRow();
                    var tcell = new TableCell();
                    //生成一行
                    tcell = new TableCell(new Paragraph(new Run(info.RoomType)));
                    tr.Cells.Add(tcell);
                    tcell = new TableCell(new Paragraph(new Run(info.RoomNo)));
                    tr.Cells.Add(tcell);
                    tcell = new TableCell(new Paragraph(new Run(info.Money)));
                    tr.Cells.Add(tcell);
                    tcell = new TableCell(new Paragraph(new Run(info.Count)));
                    tr.Cells.Add(tcell);
                    tcell = new TableCell(new Paragraph(new Run(info.TotalPrice)));
                    tr.Cells.Add(tcell);
                    //加到该行表组
                    billList.Rows.Add(tr);
                }
            }
            else
            {
                // The default layout leaves out money and total price, keeping room type, room
                // number and count in that order.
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
}
