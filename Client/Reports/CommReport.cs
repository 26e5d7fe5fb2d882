/*
 * Loads a page-report layout from the Reports\AR folder under the application's base directory,
 * sets its parameter defaults and shows it in a WPF viewer, keeping the report and document in
 * fields. Data is supplied on demand: the document raises LocateDataSource, which is passed to
 * OnLoadData subscribers as a ReportDataSet holding the data source and dataset names, and their
 * return value becomes the data. ExprtOut renders the stored document to an .xls file, so it
 * depends on an earlier DisplayReport call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Reports
{
    public class CommReport 
    {
        /// <summary>
        /// Both fields are replaced on every DisplayReport call, so ExprtOut exports the most
        /// recently displayed report.
        /// </summary>
        private GrapeCity.ActiveReports.PageReport report;
        /// <summary>
        /// Null until DisplayReport succeeds; an export before then fails inside ExprtOut's try and
        /// shows the error message.
        /// </summary>
        private GrapeCity.ActiveReports.Document.PageDocument document;

        #region 自定义事件
        public event LoadDataDelegate OnLoadData;
        #endregion

        /// <summary>
        /// 显示报表
        /// </summary>
        /// <param name="pargram">传入参数</param>
        /// <param name="reportPathName">文件名称</param>
        public GrapeCity.ActiveReports.Document.PageDocument DisplayReport(GrapeCity.ActiveReports.Viewer.Wpf.Viewer reportviewer,string reportPathName,string pargram="",List<string> pList = null)
        {
            try
            {
                string reportPath = AppDomain.CurrentDomain.BaseDirectory + "Reports\\AR\\";
                // reportPathName is relative to Reports\AR\, e.g. "Sales.rdlx" loads BaseDirectory
                // + "Reports\AR\Sales.rdlx".
                report = new GrapeCity.ActiveReports.PageReport(new FileInfo(reportPath + reportPathName));
                document = new GrapeCity.ActiveReports.Document.PageDocument(report);
                // The handler is attached before LoadDocument so the viewer's data requests during
                // rendering reach OnLocateDataSource.
                document.LocateDataSource += new GrapeCity.ActiveReports.LocateDataSourceEventHandler(OnLocateDataSource );

                // pargram sets only the first parameter; pList then writes from index 0 upward, so
                // when both are passed pList[0] replaces pargram, and a pList longer than the
                // report's parameters fails in the indexer.
                if (!string.IsNullOrEmpty(pargram))
                {
                    report.Report.ReportParameters[0].DefaultValue.Values.Clear();
                    report.Report.ReportParameters[0].DefaultValue.Values.Add(pargram);
                }
                if (pList != null)
                {
                    for (int i = 0;i < pList.Count;i++)
                    {
                        report.Report.ReportParameters[i].DefaultValue.Values.Clear();
                        report.Report.ReportParameters[i].DefaultValue.Values.Add(pList[i].ToString());
                    }
                }
                reportviewer.LoadDocument(document);
                return document;
            }
            catch (Exception ex)
            {
                // The rethrown Exception keeps only the original message, not its type or stack
                // trace.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnLocateDataSource(object sender, GrapeCity.ActiveReports.LocateDataSourceEventArgs args)
        {
            // With no subscriber args.Data is left unchanged.
            if (OnLoadData != null)
            {
                args.Data = this.OnLoadData(new ReportDataSet() { DataSource = args.DataSourceName, DataSet = args.DataSetName });
            }
        }
        /// <summary>
        /// Excel报表帮助类
        /// </summary>
        /// <param name="exprtoutName"></param>
        public void ExprtOut(string exprtoutName)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog m_objSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
                m_objSaveFileDialog.Filter = "*.xls|.xls";
                m_objSaveFileDialog.FileName = exprtoutName;
                if (m_objSaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings settings = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtensionSettings();
                    settings.FileFormat = GrapeCity.ActiveReports.Export.Excel.Page.FileFormat.Xls;
                    settings.MultiSheet = false;

                    GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension xl = new GrapeCity.ActiveReports.Export.Excel.Page.ExcelRenderingExtension();
                    // For a chosen path such as C:\out\sales.xls the provider gets folder C:\out
                    // and base name sales, dropping the extension.
                    GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider provider = new GrapeCity.ActiveReports.Rendering.IO.FileStreamProvider(new DirectoryInfo(m_objSaveFileDialog.FileName).Parent, Path.GetFileNameWithoutExtension(new DirectoryInfo(m_objSaveFileDialog.FileName).Name));
                    document.Render(xl, provider, settings.GetSettings());

                    System.Windows.MessageBox.Show("文件已经成功导出！");
                }
            }
            catch (Exception)
            {
                // Every export failure is reported only through this message box and never reaches
                // the caller; cancelling the dialog shows nothing.
                System.Windows.MessageBox.Show("导出文件错误请检查相关设置！");
            }
        }
    }

    /// <summary>
    /// Passed to OnLoadData so a handler can tell which data source and dataset the report is
    /// asking for.
    /// </summary>
    public class ReportDataSet
    {
        /// <summary>
        /// 数据源
        /// </summary>
        public string DataSource { get; set; }
        /// <summary>
        /// 数据集
        /// </summary>
        public string DataSet { get; set; }
    }
}
