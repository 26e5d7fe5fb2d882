/*
 * Prints hotel documents. Callers go through Print, which applies the model's CanPrint rule (skip,
 * ask, or print directly), and SelectPrint then routes by renderer to a deposit, bill or general
 * print path. Each path fills logo and QR image sources on the model, picks a XAML template from
 * local settings and renders a FlowDocument. It then either opens a modal preview or queues a
 * direct print to a configured local or network printer, as a server-side constant decides. The
 * paths differ in which printer and copy settings they read, plus a breakfast exception in the
 * general path. Afterwards a background thread records the print history on the server.
 */
using System.Windows;
using System.Linq;
using Common;
using Model.HotelService;
using System.Collections.Generic;
using Model.ServiceConnect;
using System.Printing;
using System.Windows.Controls;
using Common.Event;
using Common.ShowWindow;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Documents;
using PrintDocument.DocumentRenderer;
using System;

namespace PrintDocument
{
    public class CommonPrintNew {

        /// <summary>
        /// 打印选择
        /// </summary>
        public static void SelectPrint<T>(T printModel, IDocumentRenderer renderer)
        {
            // With no renderer this stays empty, matches neither name and falls through to the
            // general path.
            string rendererStr = "";
            if (renderer != null)
            {
                rendererStr = renderer.ToString();
            }

            // Callers must pass a BasePrintModelS or a subclass of it, since every print path
            // reads and writes this reference.
            BasePrintModelS basePrintModelS = printModel as BasePrintModelS;
            //定金单打印
            if (rendererStr.Equals("PrintDocument.DocumentRenderer.DepositRenderer"))
            {
                // Deposit slips take the path that reads the deposit printer and deposit copy
                // settings.
                DespointPrint(printModel, basePrintModelS, renderer);
            }
            //账单打印
            else if (rendererStr.Equals("PrintDocument.DocumentRenderer.DetailBillRendererNew") ||
                rendererStr.Equals("PrintDocument.DocumentRenderer.SummarizingRendererNew"))
            {
                // Detail and summary bill renderers share the path that reads the bill printer
                // settings.
                BillPrint(printModel, basePrintModelS, renderer);
            }
            else
            {
                RealPrint(printModel, basePrintModelS, renderer);
            }
        }

        /// <summary>
        /// 打印报表
        /// </summary>
        public static void RendererPrint<T>(T printModel, IDocumentRenderer renderer)
        {
            BasePrintModelS basePrintModelS = printModel as BasePrintModelS;
            // CanPrint 0 skips silently, 2 asks first, and any other value prints without asking.
            if (basePrintModelS.CanPrint == 0)//不询问，不打印，直接退出
            {
                return;
            }
            else if (basePrintModelS.CanPrint == 2)//询问用户
            {
                if (!(string.IsNullOrEmpty(basePrintModelS.IsPintDescribe)))
                {
                    // A dialog closed without a choice returns null, which the ?? turns into No,
                    // so nothing is printed.
                    if (!(UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "是否要打印" + basePrintModelS.IsPintDescribe + "？") ?? false))
                    {
                        return;
                    }

                    SelectPrint(printModel, renderer);
                }
                else
                {
                    if (!(UMessageBox.Show(Common.Constants.TOOLTIPTITLE, "是否要打印？") ?? false))
                        return;
                    SelectPrint(printModel, renderer);
                }

            }
            else
            {
                SelectPrint(printModel, renderer);
            }

        }

        /// <summary>
        /// （外部调用）
        /// 打印单据
        /// </summary>
        public static void Print<T>(T printModel,  IDocumentRenderer renderer = null)
        {
            // The renderer defaults to null, which routes the model to the general print path
            // unless CanPrint stops it first.
            RendererPrint(printModel, renderer);
        }

        /// <summary>
        /// （内部调用）
        /// 单据真正执行打印，
        /// 不需要询问是否要打印
        /// </summary>
        private static void RealPrint<T>(T printModel, BasePrintModelS basePrintModelS, IDocumentRenderer renderer = null)
        {
            //公用数据
            basePrintModelS.LogoSourceA4 = Common.CommonFun.GetHotelLogo();
            // The image sources are reset on each print. The soft-opening image path set here is
            // cleared just below when the server constant SoftOpening is "1".
            basePrintModelS.SoftOpeningSourceA4 = "/ResoureAndStyle;component/Image/softOpening.png";
            basePrintModelS.LogoSource76 = Common.CommonFun.GetHotelLogo();
            basePrintModelS.QRSource76 = Common.CommonFun.GetHotelQR();
            //基础数据
            string SOFTOPENNING = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.SoftOpening })).FirstOrDefault()._first_value;
            // The SoftOpening constant must exist on the server: with no row, FirstOrDefault
            // returns null and the _first_value read throws.
            if (SOFTOPENNING == "1")
            {
                basePrintModelS.SoftOpeningSourceA4 = null;
            }
            // This can be null when no local setting matches a known format; see
            // SetPrintFormatAndTemplateNew.
            string format_template = SetPrintFormatAndTemplateNew(basePrintModelS.DocName);

            // The document is rendered before the preview or direct decision, because both the
            // preview window and the direct-print paginator use this same instance.
            FlowDocument doc = PrintPreviewWindowNew.LoadDocumentAndRender(format_template, printModel, renderer);

            string PRINTYL = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.PRINTYL })).FirstOrDefault()._first_value;
            // Breakfast documents always go straight to the printer, whatever PRINTYL holds.
            if (basePrintModelS.DocName == "BreakFastDoc")
            {
                PRINTYL = "0";
            }
            // Values other than "1" and "0" neither preview nor print, but the print record below
            // is still saved.
            if (PRINTYL == "1")//打印预览
            {
                PrintPreviewWindowNew pppw = new PrintPreviewWindowNew();
                pppw.Innit(format_template, printModel, renderer, doc);
                // ShowDialog blocks, so the save thread below starts only after the preview
                // closes, whether or not anything was printed from it.
                pppw.ShowDialog();
            }
            else if (PRINTYL == "0")//直接打印
            {
                PrintDialog printDlg = new PrintDialog();
                //打印端口：包括本地端口和远程端口
                //远程端口：格式\\IP地址\打印机名称

                string strListPrinter = LocalConfigProperties.GetLocalSettingListPrinter();
                string printerStr = strListPrinter;
                // This empty collection is always replaced by a server's queue list before it is
                // searched.
                PrintQueueCollection printQueues = new PrintQueueCollection();
                // A setting containing a double backslash names a network printer of the form
                // \\host\printer. The text before the last backslash becomes the print server name
                // and the rest the queue name, so \\srv\Front splits into \\srv and Front.
                if (strListPrinter.Contains(@"\\"))
                {
                    int index = strListPrinter.LastIndexOf(@"\");
                    string ipHostStr = strListPrinter.Substring(0, index);
                    printerStr = strListPrinter.Substring(index + 1, strListPrinter.Length - index - 1);
                    try
                    {

                        PrintServer ps = new PrintServer(ipHostStr);
                        printQueues = ps.GetPrintQueues();
                    }
                    catch (Exception ex)
                    {
                        // A failure to reach the print server is rethrown with only the original
                        // message. It reaches the caller, and the save thread below is never
                        // started.
                        throw new Exception(ex.Message);
                    }

                }
                else
                {
                    //本地打印
                    printQueues = new LocalPrintServer().GetPrintQueues();
                }

                // Queue names are matched exactly first, then against the uppercased setting, so a
                // setting typed in lower case still finds a queue whose name is all upper case.
                PrintQueue pq = printQueues.FirstOrDefault(p => p.Name == printerStr);
                if (pq == null)
                {
                    pq = printQueues.FirstOrDefault(p => p.Name == printerStr.ToUpper());
                }
                if (pq != null)
                {
                    printDlg.PrintQueue = pq;
                    // The copy count comes from local settings and must convert to an Int32, or
                    // this line throws before anything is queued.
                    printDlg.PrintTicket.CopyCount = Convert.ToInt32(LocalConfigProperties.GetLocalSettingListCopies());
                    System.Windows.Threading.Dispatcher d = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                    // Printing is queued on the calling thread's dispatcher at ApplicationIdle
                    // priority. This method therefore returns before the job is sent, and the job
                    // runs once that thread's pending work is done. The job description is the
                    // current time.
                    d.BeginInvoke(new Action<PrintDialog, DocumentPaginator>((_pdlg, _paginator) =>
                    {
                        _pdlg.PrintDocument(_paginator, System.DateTime.Now.ToString());
                    }),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        printDlg, ((IDocumentPaginatorSource)doc).DocumentPaginator);
                }
                else
                {
                    // When no queue matches, the user is told through the shared message handler
                    // and nothing is printed; the print record is still saved.
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs args = new EventHandlerArgs();
                    args.Message = "没有找到" + strListPrinter + "打印机!请重新设置打印机！";
                    handler(null, args);
                }
            }

            //保存打印信息
            Thread workSavePrintThread =
                new Thread(new ParameterizedThreadStart(SavePrintThreadMethod))
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest
                };
            // It is a background thread, so it does not keep the application alive. It receives
            // the same model that was just rendered.
            workSavePrintThread.Start(basePrintModelS);

        }

        /// <summary>
        /// （内部调用）
        /// 定金单真正执行打印，
        /// 不需要询问是否要打印
        /// </summary>
        private static void DespointPrint<T>(T printModel, BasePrintModelS basePrintModelS, IDocumentRenderer renderer = null)
        {
            //公用数据
            basePrintModelS.LogoSourceA4 = Common.CommonFun.GetHotelLogo();
            basePrintModelS.SoftOpeningSourceA4 = "/ResoureAndStyle;component/Image/softOpening.png";
            basePrintModelS.LogoSource76 = Common.CommonFun.GetHotelLogo();
            basePrintModelS.QRSource76 = Common.CommonFun.GetHotelQR();
            //基础数据
            string SOFTOPENNING = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.SoftOpening })).FirstOrDefault()._first_value;
            if (SOFTOPENNING == "1")
            {
                basePrintModelS.SoftOpeningSourceA4 = null;
            }
            string format_template = SetPrintFormatAndTemplateNew(basePrintModelS.DocName);

            FlowDocument doc = PrintPreviewWindowNew.LoadDocumentAndRender(format_template, printModel, renderer);

            string PRINTYL = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.PRINTYL })).FirstOrDefault()._first_value;
            // Unlike RealPrint there is no breakfast override here, so PRINTYL alone decides
            // between preview and direct print.
            if (PRINTYL == "1")//打印预览
            {
                PrintPreviewWindowNew pppw = new PrintPreviewWindowNew();
                pppw.Innit(format_template, printModel, renderer, doc);
                pppw.ShowDialog();
            }
            else if (PRINTYL == "0")//直接打印
            {
                PrintDialog printDlg = new PrintDialog();
                //打印端口：包括本地端口和远程端口
                //远程端口：格式\\IP地址\打印机名称

                string strListPrinter = LocalConfigProperties.GetDesPointPrint();
                // The deposit path reads its own printer setting, so deposit slips can go to a
                // different printer than general documents; the same \\host\printer split applies.
                string printerStr = strListPrinter;
                PrintQueueCollection printQueues = new PrintQueueCollection();
                if (strListPrinter.Contains(@"\\"))
                {
                    int index = strListPrinter.LastIndexOf(@"\");
                    string ipHostStr = strListPrinter.Substring(0, index);
                    printerStr = strListPrinter.Substring(index + 1, strListPrinter.Length - index - 1);
                    try
                    {

                        PrintServer ps = new PrintServer(ipHostStr);
                        printQueues = ps.GetPrintQueues();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }

                }
                else
                {
                    //本地打印
                    printQueues = new LocalPrintServer().GetPrintQueues();
                }

                PrintQueue pq = printQueues.FirstOrDefault(p => p.Name == printerStr);
                if (pq == null)
                {
                    pq = printQueues.FirstOrDefault(p => p.Name == printerStr.ToUpper());
                }
                if (pq != null)
                {
                    printDlg.PrintQueue = pq;
                    // The copy count is read from the deposit-specific setting, not the general
                    // list setting.
                    printDlg.PrintTicket.CopyCount = Convert.ToInt32(LocalConfigProperties.GetDesPointCopies());
                    System.Windows.Threading.Dispatcher d = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                    d.BeginInvoke(new Action<PrintDialog, DocumentPaginator>((_pdlg, _paginator) =>
                    {
                        _pdlg.PrintDocument(_paginator, System.DateTime.Now.ToString());
                    }),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        printDlg, ((IDocumentPaginatorSource)doc).DocumentPaginator);
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs args = new EventHandlerArgs();
                    args.Message = "没有找到" + strListPrinter + "打印机!请重新设置打印机！";
                    handler(null, args);
                }
            }

            //保存打印信息
            Thread workSavePrintThread =
                new Thread(new ParameterizedThreadStart(SavePrintThreadMethod))
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest
                };
            workSavePrintThread.Start(basePrintModelS);
        }

         /// <summary>
        /// （内部调用）
        /// 单据账单真正执行打印，
        /// 不需要询问是否要打印
        /// </summary>
        private static void BillPrint<T>(T printModel, BasePrintModelS basePrintModelS, IDocumentRenderer renderer = null)
        {

            //公用数据
            basePrintModelS.LogoSourceA4 = Common.CommonFun.GetHotelLogo();
            basePrintModelS.SoftOpeningSourceA4 = "/ResoureAndStyle;component/Image/softOpening.png";
            basePrintModelS.LogoSource76 = Common.CommonFun.GetHotelLogo();
            basePrintModelS.QRSource76 = Common.CommonFun.GetHotelQR();
            //基础数据
            string SOFTOPENNING = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.SoftOpening })).FirstOrDefault()._first_value;
            if (SOFTOPENNING == "1")
            {
                basePrintModelS.SoftOpeningSourceA4 = null;
            }
            string format_template = SetPrintFormatAndTemplateNew(basePrintModelS.DocName);

            FlowDocument doc = PrintPreviewWindowNew.LoadDocumentAndRender(format_template, printModel, renderer);

            string PRINTYL = (HotelConnect.SearchHSysConstant(new THSysConstant() { _code = Constants.PRINTYL })).FirstOrDefault()._first_value;
            // Only the bill printer and bill copy settings differ from RealPrint, and there is no
            // breakfast override here either.
            if (PRINTYL == "1")//打印预览
            {
                PrintPreviewWindowNew pppw = new PrintPreviewWindowNew();
                pppw.Innit(format_template, printModel, renderer, doc);
                pppw.ShowDialog();
            }
            else if (PRINTYL == "0")//直接打印
            {
                PrintDialog printDlg = new PrintDialog();
                //打印端口：包括本地端口和远程端口
                //远程端口：格式\\IP地址\打印机名称

                string strListPrinter = LocalConfigProperties.GetBillPrint();
                // The bill printer setting is read separately, so bills can target their own local
                // or network queue.
                string printerStr = strListPrinter;
                PrintQueueCollection printQueues = new PrintQueueCollection();
                if (strListPrinter.Contains(@"\\"))
                {
                    int index = strListPrinter.LastIndexOf(@"\");
                    string ipHostStr = strListPrinter.Substring(0, index);
                    printerStr = strListPrinter.Substring(index + 1, strListPrinter.Length - index - 1);
                    try
                    {

                        PrintServer ps = new PrintServer(ipHostStr);
                        printQueues = ps.GetPrintQueues();
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }

                }
                else
                {
                    //本地打印
                    printQueues = new LocalPrintServer().GetPrintQueues();
                }

                PrintQueue pq = printQueues.FirstOrDefault(p => p.Name == printerStr);
                if (pq == null)
                {
                    pq = printQueues.FirstOrDefault(p => p.Name == printerStr.ToUpper());
                }
                if (pq != null)
                {
                    printDlg.PrintQueue = pq;
                    // The copy count is read from the bill-specific setting.
                    printDlg.PrintTicket.CopyCount = Convert.ToInt32(LocalConfigProperties.GetBillCopies());
                    System.Windows.Threading.Dispatcher d = System.Windows.Threading.Dispatcher.CurrentDispatcher;
                    d.BeginInvoke(new Action<PrintDialog, DocumentPaginator>((_pdlg, _paginator) =>
                    {
                        _pdlg.PrintDocument(_paginator, System.DateTime.Now.ToString());
                    }),
                    System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                        printDlg, ((IDocumentPaginatorSource)doc).DocumentPaginator);
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs args = new EventHandlerArgs();
                    args.Message = "没有找到" + strListPrinter + "打印机!请重新设置打印机！";
                    handler(null, args);
                }
            }

            //保存打印信息
            Thread workSavePrintThread =
                new Thread(new ParameterizedThreadStart(SavePrintThreadMethod))
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest
                };
            workSavePrintThread.Start(basePrintModelS);
        }

        private static void SavePrintThreadMethod(object objParam)
        {
            // Each of the three print paths starts this thread with its BasePrintModelS, so the
            // cast matches what they pass.
            BasePrintModelS bpm = (BasePrintModelS)objParam;

            //相关发票关系
            if (bpm.DataID != null && !string.IsNullOrEmpty(bpm.InvoiceNo))
            {
                // History is recorded only for models carrying both data IDs and an invoice
                // number; others print without a record.
                try
                {
                    // Errors from the save are swallowed, so a failed save leaves no history and
                    // is never reported to the user.
                    SavePrintInfoToDBNew(bpm.DocType, bpm.InvoiceNo, bpm.DataID.ToList<string>());//单据打印记录
                }
                catch (Exception)
                {
                    // The print record is saved on a background thread; a failure here must not end the process.
                }
            }

        }

        private static void SavePrintInfoToDBNew(string Dj_Type, string invoiceNo,
            List<string> relatedNoList)
        {
            try
            {
                // Every related number is paired with the same bill number. Duplicates are kept,
                // and an empty list still sends the history record with no relations.
                List<THBillRelated> billRelatedList = new List<THBillRelated>();
                foreach (var relatedNoItem in relatedNoList)
                {
                    billRelatedList.Add(new THBillRelated() { _billno = invoiceNo, _relatedcode = relatedNoItem });
                }

                // The bill type and number form the history record, and the relation list goes to
                // the server in the same call.
                HotelConnect.SaveBillPrintInfo(new THPrintHistory() { _billtype = Dj_Type, _billno = invoiceNo },
                    billRelatedList);


            }
            catch (Exception ex)
            {
                // A failure is rethrown as a plain Exception with the same message, which
                // SavePrintThreadMethod then swallows.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 设置打印格式和模板--效率优化设计
        /// </summary>
        /// <param name="djName">当前单据名称</param>
        /// <returns></returns>
        private static string SetPrintFormatAndTemplateNew(string djName)
        {
            //有没有自定义打印格式
            string customizedType = Common.LocalConfigProperties.GetLocalSettingCustomizedListType();
            // This stays null unless a custom template is found or the standard list type matches
            // one of the known formats.
            string format_template = null;
            if (!string.IsNullOrWhiteSpace(customizedType))
            {
                // Custom templates live in a folder named after the custom type, so type "Hotel2"
                // and document "CheckOutDoc" give
                // /PrintDocument;component/Document/Hotel2/CheckOutDoc.xaml.
                string customized_template = "/PrintDocument;component/Document/" + customizedType + "/" + djName + ".xaml";
                bool ExisitResource = false;
                try
                {
                    // Loading the resource is the only existence check: any exception counts as
                    // missing, and the standard format below is used instead.
                    Application.GetResourceStream(new Uri(customized_template, UriKind.Relative));
                    ExisitResource = true;
                }
                catch (Exception)
                {
                    ExisitResource = false;
                }

                if (ExisitResource)
                {
                    format_template = customized_template;
                }

                // A custom type equal to one of the standard folder names is discarded even if its
                // resource exists, so those documents follow the list-type setting instead.
                if (customizedType.Trim() == "" ||  // 为空
                    customizedType.Trim() == "76" ||
                    customizedType.Trim() == "76_L" ||
                    customizedType.Trim() == "76_R" ||
                    customizedType.Trim() == "HalfA4" ||
                    customizedType.Trim() == "One_ThirdA4")
                {
                    format_template = null;
                }
            }
            if (format_template == null)
            {
                string strListType = Common.LocalConfigProperties.GetLocalSettingListType();
                // "A4 1/2" and "A4 1/3" map to the HalfA4 and One_ThirdA4 folders, and any other
                // value leaves the template null. Unlike the custom path, these standard paths are
                // not checked for existence.
                switch (strListType)
                {
                    case "76":
                        {
                            format_template = "/PrintDocument;component/Document/76/" + djName + ".xaml";
                        }
                        break;

                    case "76_L":
                        {
                            format_template = "/PrintDocument;component/Document/76_L/" + djName + ".xaml";
                        }
                        break;

                    case "76_R":
                        {
                            format_template = "/PrintDocument;component/Document/76_R/" + djName + ".xaml";
                        }
                        break;
                    case "A4 1/2":
                        {
                            format_template = "/PrintDocument;component/Document/HalfA4/" + djName + ".xaml";
                            break;
                        }
                    case "A4 1/3":
                        {
                            format_template = "/PrintDocument;component/Document/One_ThirdA4/" + djName + ".xaml";
                            break;
                        }
                }
            }

            // Breakfast documents always use the 76 template, overriding both the custom and the
            // standard choice.
            if (djName == "BreakFastDoc")
            {
                format_template = "/PrintDocument;component/Document/76/" + djName + ".xaml";
            }

            return format_template;
        }
    }
}
