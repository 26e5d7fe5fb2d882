namespace Reports
{
    /// <summary>
    /// Supplies the rows of the data set a report asks for (CommReport.OnLoadData).
    /// </summary>
    public delegate object LoadDataDelegate(ReportDataSet rds);
}
