/*
 * Prints a bill assembled on the client. Print takes a template folder from the local format
 * setting and stamps that format on every bill row. It then loads and renders the template and
 * either previews it or sends it to the configured printer. Finally it records the print under the
 * bill number, together with the related account numbers. The print model is cast without checks,
 * so it must be the type its bill code expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using Common;
using Common.Event;
using Common.ShowWindow;
using Model.HotelService;
using Model.ServiceConnect;
using PrintDocument.DocumentRenderer;
using PrintDocument.PrintModel;

namespace PrintDocument
{
    /// <summary>
    /// 按单据类型打印客户端组装的账单（PrintModel 下的 DetailBillPrintModel、TeamSummarizingPrintModel）
    /// </summary>
    public class CommonPrint
    {
        /// <summary>
        /// 打印单据
        /// </summary>
        /// <param name="djType">单据类型：MXZD 明细账单，HZZD 汇总账单，ZHZD 综合账单</param>
        /// <param name="relatedNoList">单据关联的账务编号，记入打印记录</param>
        /// <param name="isAsk">打印前是否询问</param>
        /// <param name="printModel">单据数据</param>
        /// <param name="isPreview">"1" 打印预览，其他直接打印</param>
        /// <param name="copies">打印份数，0 取本机设置</param>
        /// <param name="printFlag">0 不打印</param>
        public static void Print(string djType, List<string> relatedNoList, bool isAsk, object printModel, string isPreview, int copies = 0, int printFlag = 1)
        {
            // A printFlag of 0 skips everything, including the print record.
            if (printFlag == 0)
            {
                return;
            }
            // A closed or declined prompt, meaning null or false, ends the call.
            if (isAsk && !(UMessageBox.Show(Constants.TOOLTIPTITLE, "是否要打印？") ?? false))
            {
                return;
            }

            // The format names both the template folder and the PrintFormat stamped on each row;
            // the setting "A4 1/2" loads Document/HalfA4/DetailBillDoc.xaml for code MXZD.
            string format = GetFormat();
            string docName;
            IDocumentRenderer renderer;
            switch (djType)
            {
                case "MXZD":
                    docName = "DetailBillDoc";
                    renderer = new DetailBillRenderer();
                    ((DetailBillPrintModel)printModel).BillInfoList.ForEach(a => a.PrintFormat = format);
                    break;
                case "HZZD":
                    docName = "SummarizingDoc";
                    renderer = new SummarizingRenderer();
                    ((TeamSummarizingPrintModel)printModel).ConsumeList.ForEach(a => a.PrintFormat = format);
                    break;
                // The combined bill uses the same model type and renderer as the summary bill;
                // only its template differs.
                case "ZHZD":
                    docName = "SummaryByBusinessDoc";
                    renderer = new SummarizingRenderer();
                    ((TeamSummarizingPrintModel)printModel).ConsumeList.ForEach(a => a.PrintFormat = format);
                    break;
                default:
                    // Unknown bill codes print nothing and record nothing.
                    return;
            }

            string template = "/PrintDocument;component/Document/" + format + "/" + docName + ".xaml";
            // The document is rendered once and handed to the preview window as well, so preview
            // and direct printing use the same rendered content.
            FlowDocument doc = PrintPreviewWindowNew.LoadDocumentAndRender(template, printModel, renderer);
            if (isPreview == "1")
            {
                PrintPreviewWindowNew pppw = new PrintPreviewWindowNew();
                pppw.Innit(template, printModel, renderer, doc);
                pppw.ShowDialog();
            }
            else
            {
                PrintDirect(doc, copies);
            }

            // Runs after both the preview and the direct path, whatever PrintDirect found. Each
            // related account number becomes one link row under the same invoice number, so
            // relatedNoList must not be null.
            HotelConnect.SaveBillPrintInfo(new THPrintHistory() { _billtype = djType, _billno = ((BasePrintModel)printModel).InvoiceNo },
                relatedNoList.Select(a => new THBillRelated() { _billno = ((BasePrintModel)printModel).InvoiceNo, _relatedcode = a }).ToList());
        }

        /// <summary>
        /// 本机单据格式对应的模板目录：76、76_L、76_R、HalfA4、One_ThirdA4
        /// </summary>
        private static string GetFormat()
        {
            string strListType = LocalConfigProperties.GetLocalSettingListType();
            switch (strListType)
            {
                case "A4 1/2":
                    return "HalfA4";
                case "A4 1/3":
                    return "One_ThirdA4";
                default:
                    // Other values, such as 76 or 76_L, already match a folder name and pass
                    // through unchanged.
                    return strListType;
            }
        }

        /// <summary>
        /// 在本机设置的单据打印机上直接打印（\\主机\打印机 为远程打印机）
        /// </summary>
        private static void PrintDirect(FlowDocument doc, int copies)
        {
            string strListPrinter = LocalConfigProperties.GetLocalSettingListPrinter();
            string printerStr = strListPrinter;
            PrintQueueCollection printQueues;
            if (strListPrinter.Contains(@"\\"))
            {
                // A remote setting \\srv\HP splits at its last backslash into server \\srv and
                // queue HP.
                int index = strListPrinter.LastIndexOf(@"\");
                printerStr = strListPrinter.Substring(index + 1);
                printQueues = new PrintServer(strListPrinter.Substring(0, index)).GetPrintQueues();
            }
            else
            {
                printQueues = new LocalPrintServer().GetPrintQueues();
            }
            // Queue names are matched exactly first, then against the upper-cased setting.
            PrintQueue pq = printQueues.FirstOrDefault(p => p.Name == printerStr) ?? printQueues.FirstOrDefault(p => p.Name == printerStr.ToUpper());
            if (pq == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "没有找到" + strListPrinter + "打印机!请重新设置打印机！" });
                return;
            }
            PrintDialog printDlg = new PrintDialog();
            printDlg.PrintQueue = pq;
            // A positive copies value overrides the locally configured copy count.
            printDlg.PrintTicket.CopyCount = copies > 0 ? copies : Convert.ToInt32(LocalConfigProperties.GetLocalSettingListCopies());
            // Printing is queued at ApplicationIdle, so this method returns before the job is sent
            // and the current UI work finishes first.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => printDlg.PrintDocument(((IDocumentPaginatorSource)doc).DocumentPaginator, DateTime.Now.ToString())),
                DispatcherPriority.ApplicationIdle);
        }
    }
}
