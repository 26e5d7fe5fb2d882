/*
 * Offers the same display and export steps as extension methods, without keeping any state.
 * ExprtOut renders any PageDocument to one .xls file picked in a save dialog. The two
 * DisplayReport overloads load a layout from Reports\AR under the base directory, hook the
 * caller's LocateDataSource handler, set parameter defaults and show the result in a WPF viewer.
 * Each DisplayReport call builds a new report and document and returns the document, which the
 * caller keeps and later passes to ExprtOut.
 */
using System;
using System.IO;

namespace GrapeCity.ActiveReports.Document
{
    public static class DocumentExtension
    {
        /// <summary>
        /// Excel报表帮助类
        /// </summary>
        /// <param name="document"></param>
        /// <param name="exprtoutName"></param>
        public static void ExprtOut(this PageDocument document,string exprtoutName)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog m_objSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
                m_objSaveFileDialog.Filter = "*.xls|.xls";
                m_objSaveFileDialog.FileName = exprtoutName;
                // Cancelling the dialog skips the export without any message.
                if (m_objSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings settings = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings();
                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                    settings.MultiSheet = false;

                    GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension xl = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // For C:\out\sales.xls the provider receives folder C:\out and base name
                    // sales, so the extension is dropped from the chosen name.
                    GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider provider = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(m_objSaveFileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(m_objSaveFileDialog.FileName).Name));
                    document.Render(xl, provider, settings.GetSettings());

                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Any error from the dialog, rendering or writing is swallowed here and reported
                // only through this message box.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        /// <param name="pargram">传入参数</param>
        /// <param name="reportPathName">文件名称</param>
        public static PageDocument DisplayReport( this GrapeCity.ActiveReports.Viewer.Wpf.Viewer reportviewer,  string reportPathName, GrapeCity.ActiveReports.LocateDataSourceEventHandler OnLocateDataSource, string pargram)
        {
            try
            {
                string reportPath = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
                GrapeCity.ActiveReports.PageReport report = new GrapeCity.ActiveReports.PageReport(new FileInfo(reportPath + reportPathName));
                PageDocument document = new GrapeCity.ActiveReports.Document.PageDocument(report);
                // The caller's handler is what fills args.Data for each dataset the layout
                // requests while the viewer renders.
                document.LocateDataSource += OnLocateDataSource;

                // An empty or null pargram leaves the first parameter at the layout's default.
                if (!string.IsNullOrEmpty(pargram))
                {
                    report.Report.ReportParameters[0].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[0].DefaultValue.Values.Add(pargram);
                }
                reportviewer.LoadDocument(document);
                return document;
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow; the original exception type and stack
                // trace are not kept.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 显示报表
        /// </summary>
        /// <param name="pargram">传入参数</param>
        /// <param name="reportPathName">文件名称</param>
        public static PageDocument DisplayReport(this GrapeCity.ActiveReports.Viewer.Wpf.Viewer reportviewer, string reportPathName, GrapeCity.ActiveReports.LocateDataSourceEventHandler OnLocateDataSource, 
            string pargram, string pargram1, string pargram2, string pargram3, string pargram4)
        {
            try
            {
                string reportPath = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
                GrapeCity.ActiveReports.PageReport report = new GrapeCity.ActiveReports.PageReport(new FileInfo(reportPath + reportPathName));
                PageDocument document = new GrapeCity.ActiveReports.Document.PageDocument(report);
                // The handler is attached before LoadDocument so the first data requests already
                // reach it.
                document.LocateDataSource += OnLocateDataSource;

                // All five parameters are written only when pargram is non-empty; with an empty
                // pargram the other four values are ignored as well, even if given.
                if (!string.IsNullOrEmpty(pargram))
                {
                    report.Report.ReportParameters[0].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[0].DefaultValue.Values.Add(pargram);
                    // Parameters 1 to 4 are cleared first, so the new values replace any default
                    // values already in the layout.
                    report.Report.ReportParameters[1].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[1].DefaultValue.Values.Add(pargram1);
                    report.Report.ReportParameters[2].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[2].DefaultValue.Values.Add(pargram2);
                    report.Report.ReportParameters[3].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[3].DefaultValue.Values.Add(pargram3);
                    // The layout needs at least five parameters, or indexing ReportParameters[4]
                    // fails and the error surfaces through the catch below.
                    report.Report.ReportParameters[4].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[4].DefaultValue.Values.Add(pargram4);
                }
                reportviewer.LoadDocument(document);
                return document;
            }
            catch (Exception ex)
            {
                // As in the single-parameter overload, callers get a plain Exception holding only
                // the message.
                throw new Exception(ex.Message);
            }
        }



    }
}
