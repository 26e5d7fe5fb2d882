/*
 * Fills the "billList" row group of a team summary from a TeamSummarizingPrintModelS. When the
 * customized list type is "PrintBTD" and the invoice name is "旅客退房结账单", PrintBTD builds one
 * summary row per room from the space-separated room and price lists, passing each group to
 * GenRow. Otherwise, each consumption entry gets its own row as in SummarizingRenderer, except
 * that the thermal-format check uses the local list type setting instead of each entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Model.HotelService;
using Common;

namespace PrintDocument.DocumentRenderer
{
    public class SummarizingRendererNew : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
            var model = data as TeamSummarizingPrintModelS;
            var billList = doc.FindName("billList") as TableRowGroup;
            string strFormat = LocalConfigProperties.GetLocalSettingListType();
            string strModelFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            // Both comparisons are exact and case-sensitive. strModelFormat must be non-null,
            // since Equals is called on it.
            if (strModelFormat.Equals("PrintBTD") && model.InvoiceName == "旅客退房结账单")
            {
                PrintBTD(billList,model.ConsumeList,model.RoomNoList,model.Roomprice);
            }

            else
            {
                if (strModelFormat.Equals("PrintBDHZ"))
                {
                    // Counts the pieces split on single spaces, empty ones included: "101 102"
                    // gives 2, and "101 102 " gives 3.
                    model.RoomCount = (model.RoomNoList.Split(' ').ToArray()).Count().ToString();
                }
                foreach (var info in model.ConsumeList)
                {
                    var tr = new TableRow();
                    var tcell = new TableCell();
                    //生成一行
                    if (!string.IsNullOrWhiteSpace(info.Time))
                    {
                        //适应76mm热敏
                        if (strFormat.Equals("76") || strFormat.Equals("76_L") || strFormat.Equals("76_R"))
                        {
                            // Here the 76, 76_L and 76_R check reads the local list type, so it
                            // shortens the time on every row alike.
                            tcell = new TableCell(new Paragraph(new Run(info.Time.Substring(5, 5))));
                            tr.Cells.Add(tcell);
                        }
                        else
                        {
                            tcell = new TableCell(new Paragraph(new Run(info.Time)));
                            tr.Cells.Add(tcell);
                        }
                    }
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

        /// <summary>
        /// Room and price lists are matched by index, so priceList needs an entry for every room
        /// that has consumption. Entries are removed from a working copy as their room is printed.
        /// Whatever is left matches no listed room and goes into a single team row.
        /// </summary>
        private void PrintBTD(TableRowGroup rowGrop,BillInfoS[] item,string roomList,string priceList)
        {
            List<string> roomNos = roomList.Split(' ').ToList();
            List<string> Prices = priceList.Split(' ').ToList();
            var tempList = new List<BillInfoS>(item);
            for (int i = 0; i < roomNos.Count; i++)
            {
                if (string.IsNullOrWhiteSpace(roomNos[i]))
                {
                    // The first blank room entry ends the loop, so a trailing or doubled space
                    // stops processing of any rooms after it.
                    break;
                }
                var roomConsume = tempList.Where(x => x.RoomNo == roomNos[i]).ToList();
                if (roomConsume.Count!=0)
                {
                    tempList.RemoveAll(x => x.RoomNo == roomNos[i]);
                    GenRow(roomConsume, rowGrop, roomNos[i],Prices[i]);
                }
              
            }
            // roomNos counts split pieces, so "101 " (2 pieces) still allows the team row, while a
            // lone "101" does not.
            if (tempList.Count>0&&roomNos.Count>1)
            {
                GenRow(tempList,rowGrop,"团队总账","",true);
            }
        }

        /// <summary>
        /// Builds one seven-cell row: room, price, days, room fee, goods, compensation and
        /// subtotal. For each of the "房费", "商品" and "赔偿" items, only the first matching entry
        /// counts, and a missing item shows as ¥0.
        /// </summary>
        private void GenRow(List<BillInfoS> tempList,TableRowGroup rowGrop,string room,string price,bool IsTeam=false)
        {

            var row = new TableRow();
            var cell = new TableCell();
            cell = new TableCell(new Paragraph(new Run(room)));
            row.Cells.Add(cell);//房号
            var du = tempList.Where(x => x.BusinessItem == "房费").FirstOrDefault();
            // Days comes from the first "房费" entry; if there is none, it prints 0.
            float day = du == null ? 0 : du.Days;
            if (!IsTeam)
            {
                cell = new TableCell(new Paragraph(new Run(price)));//房价
                row.Cells.Add(cell);
                cell = new TableCell(new Paragraph(new Run(day.ToString())));//天数
                row.Cells.Add(cell);
            }
            else
            {
                cell = new TableCell(new Paragraph(new Run("-")));//房价
                row.Cells.Add(cell);
                cell = new TableCell(new Paragraph(new Run("-")));//天数
                row.Cells.Add(cell);
            }
            //房费
            decimal roomConsume = du == null ? 0m : du.Payment.GetValueOrDefault();
            cell = new TableCell(new Paragraph(new Run("¥" + roomConsume)));
            row.Cells.Add(cell);
            //商品
            du = tempList.Where(x => x.BusinessItem == "商品").FirstOrDefault();
            decimal goodConsume = du == null ? 0m : du.Payment.GetValueOrDefault();
            cell = new TableCell(new Paragraph(new Run("¥" + goodConsume)));
            row.Cells.Add(cell);
            //赔偿
            du = tempList.Where(x => x.BusinessItem == "赔偿").FirstOrDefault();
            decimal compesentionConsume = du == null ? 0m : du.Payment.GetValueOrDefault();
            cell = new TableCell(new Paragraph(new Run("¥" + compesentionConsume)));
            row.Cells.Add(cell);
            //小计
            decimal total = roomConsume + goodConsume + compesentionConsume;
            // Example: a room fee of 300, goods of 20 and no compensation give a subtotal cell of
            // "¥320".
            cell = new TableCell(new Paragraph(new Run("¥" + total)));
            row.Cells.Add(cell);
                //加到该行表组
            rowGrop.Rows.Add(row);
        }
    }
}
