/*
 * Turns a FlowDocument template into an in-memory XPS package and shows its fixed pages in the
 * window's viewer. LoadDocumentAndRender loads the template, binds the data and lets an optional
 * renderer fill it. Innit keeps that document, or a ready one, and queues LoadXps for idle time.
 * LoadXps registers the package in PackageStore under its own URI, and OnClosed removes that
 * entry.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

namespace PrintDocument
{
    /// <summary>
    /// 打印预览：把已渲染的单据转成内存中的 XPS 显示，预览窗口自带打印按钮
    /// </summary>
    public partial class PrintPreviewWindowNew : Window
    {
        private FlowDocument _doc;
        /// <summary>
        /// Stays null until LoadXps has registered a package, so OnClosed has nothing to remove
        /// before then.
        /// </summary>
        private Uri _packageUri;

        public PrintPreviewWindowNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 载入模板、绑定数据并交给渲染器填充列表
        /// </summary>
        /// <param name="strTmplName">模板 pack 路径，如 /PrintDocument;component/Document/76/CheckInDoc.xaml</param>
        public static FlowDocument LoadDocumentAndRender(string strTmplName, object data, IDocumentRenderer renderer)
        {
            // LoadComponent returns the template's root element; the cast throws if that root is
            // not a FlowDocument.
            FlowDocument doc = (FlowDocument)Application.LoadComponent(new Uri(strTmplName, UriKind.RelativeOrAbsolute));
            doc.DataContext = data;
            if (renderer != null)
            {
                renderer.Render(doc, data);
            }
            return doc;
        }

        /// <summary>
        /// 设置预览的单据；doc 为空时按模板重新载入。数据绑定完成后（空闲时）生成预览
        /// </summary>
        public void Innit(string strTmplName, object data, IDocumentRenderer renderer, FlowDocument doc)
        {
            _doc = doc ?? LoadDocumentAndRender(strTmplName, data, renderer);
            // Queued at ApplicationIdle so bindings on the new DataContext have resolved first;
            // paginating sooner would write unfilled fields into the XPS pages.
            Dispatcher.BeginInvoke(new Action(LoadXps), DispatcherPriority.ApplicationIdle);
        }

        private void LoadXps()
        {
            MemoryStream ms = new MemoryStream();
            Package package = Package.Open(ms, FileMode.Create, FileAccess.ReadWrite);
            // A new GUID per preview keeps the URI unique, since PackageStore.AddPackage rejects a
            // URI that is already registered.
            _packageUri = new Uri("pack://PrintPreview" + Guid.NewGuid().ToString("N") + ".xps");
            PackageStore.AddPackage(_packageUri, package);
            XpsDocument xpsDocument = new XpsDocument(package, CompressionOption.Fast, _packageUri.AbsoluteUri);
            XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
            writer.Write(((IDocumentPaginatorSource)_doc).DocumentPaginator);
            docViewer.Document = xpsDocument.GetFixedDocumentSequence();
            // The package itself stays registered in PackageStore until OnClosed removes it.
            xpsDocument.Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            if (_packageUri != null)
            {
                PackageStore.RemovePackage(_packageUri);
            }
            base.OnClosed(e);
        }
    }
}
