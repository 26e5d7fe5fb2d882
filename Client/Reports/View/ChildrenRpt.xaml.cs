/*
 * A Telerik RadWindow that exports a PageDocument supplied by its caller to an .xls file. Only the
 * constructor that takes a document stores it and makes the PutOut element visible. The
 * parameterless constructor leaves document null, and an export then fails into the catch block.
 */
using System;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Export.Excel.Page;
using GrapeCity.ActiveReports.Rendering.IO;
using GrapeCity.ActiveReports.Extensibility.Rendering.IO;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using System.IO;  
using System.Windows;
using Telerik.Windows.Controls;

namespace Reports.View
{
    /// <summary>
    /// ChildrenRpt.xaml 的交互逻辑
    /// </summary>
    public partial class ChildrenRpt : RadWindow
    {
        private PageDocument document;

        public ChildrenRpt()
        {
            InitializeComponent();
        }

        public ChildrenRpt(PageDocument page)
        {
            InitializeComponent();
            document = page;
            PutOut.Visibility = Visibility.Visible;
        }

        private void Export_Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog s = new System.Windows.Forms.SaveFileDialog();
                // The filter shows a single .xls option in the save dialog.
                s.Filter = "*.xls|.xls";
                if (s.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings settings = new ExcelRenderingExtensionSettings();
                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                    // With MultiSheet false, the whole report is written to one sheet.
                    settings.MultiSheet = false;

                    var renderingExtension = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // The chosen path is split into its folder and its file name without
                    // extension, which the file stream provider uses as the base name of the
                    // output.
                    var fsp = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(s.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(s.FileName).Name));
                    document.Render(renderingExtension, fsp, settings.GetSettings());

                    MessageBox.Show("文件已经成功导出！");

                }
            }
            catch (Exception)
            {
                // Every export failure, including a missing document, a bad path or a rendering
                // error, ends in this one generic message, and the details are discarded.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }

        }
    }
}
