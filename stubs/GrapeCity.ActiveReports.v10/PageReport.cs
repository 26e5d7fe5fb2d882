// Stand-in for ActiveReports 10's PageReport and its report model (GrapeCity.ActiveReports.PageReportModel): reads the
// parameters and data sets of an .rdlx layout.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using GrapeCity.ActiveReports.PageReportModel;

namespace GrapeCity.ActiveReports
{
    /// <summary>A page report loaded from an .rdlx (RDL) layout file.</summary>
    public class PageReport
    {
        public PageReport(FileInfo file)
        {
            XDocument layout = XDocument.Load(file.FullName);
            Report = new Report();
            foreach (XElement parameter in layout.Descendants().Where(e => e.Name.LocalName == "ReportParameter"))
            {
                var reportParameter = new ReportParameter { Name = (string)parameter.Attribute("Name") };
                XElement values = parameter.Elements().Where(e => e.Name.LocalName == "DefaultValue")
                    .Elements().FirstOrDefault(e => e.Name.LocalName == "Values");
                if (values != null)
                    reportParameter.DefaultValue.Values.AddRange(values.Elements().Select(v => v.Value));
                Report.ReportParameters.Add(reportParameter);
            }
            foreach (XElement dataSet in layout.Descendants().Where(e => e.Name.LocalName == "DataSet"))
            {
                XElement source = dataSet.Descendants().FirstOrDefault(e => e.Name.LocalName == "DataSourceName");
                Report.DataSets.Add(new DataSet { Name = (string)dataSet.Attribute("Name"), DataSourceName = source == null ? null : source.Value });
            }
            foreach (XElement region in layout.Descendants().Where(e => e.Name.LocalName == "Tablix"))
            {
                XElement dataSetName = region.Elements().FirstOrDefault(e => e.Name.LocalName == "DataSetName");
                XElement hyperlink = region.Descendants().FirstOrDefault(e => e.Name.LocalName == "Hyperlink");
                DataSet target = dataSetName == null ? null : Report.DataSets.FirstOrDefault(d => d.Name == dataSetName.Value);
                if (target != null && hyperlink != null && target.Hyperlink == null)
                    target.Hyperlink = hyperlink.Value;
                foreach (XElement box in region.Descendants().Where(e => e.Name.LocalName == "Textbox" && target != null))
                {
                    XElement link = box.Descendants().FirstOrDefault(e => e.Name.LocalName == "Hyperlink");
                    Match field = Regex.Match((string)box.Elements().FirstOrDefault(e => e.Name.LocalName == "Value") ?? "", @"^=Fields!(\w+)\.Value$");
                    if (link != null && field.Success)
                        target.Hyperlinks[field.Groups[1].Value] = link.Value;
                }
            }
        }

        /// <summary>The layout's definition.</summary>
        public Report Report { get; private set; }
    }
}

namespace GrapeCity.ActiveReports.PageReportModel
{
    public class Report
    {
        public Report()
        {
            ReportParameters = new List<ReportParameter>();
            DataSets = new List<DataSet>();
        }

        public List<ReportParameter> ReportParameters { get; private set; }

        public List<DataSet> DataSets { get; private set; }
    }

    public class ReportParameter
    {
        public ReportParameter()
        {
            DefaultValue = new DefaultValue();
        }

        public string Name { get; set; }

        public DefaultValue DefaultValue { get; private set; }
    }

    public class DefaultValue
    {
        public DefaultValue()
        {
            Values = new List<string>();
        }

        public List<string> Values { get; private set; }
    }

    /// <summary>A data set of the layout: its name and the data source it is read from.</summary>
    public class DataSet
    {
        public string Name { get; set; }

        public string DataSourceName { get; set; }

        /// <summary>The drill-down link expression of the data set's table rows (an RDL expression such as
        /// ="No=" &amp; Fields!_no.Value &amp; "&amp;ChildrenReportName=X"), or null.</summary>
        public string Hyperlink { get; set; }

        /// <summary>The drill-down link of each cell that shows a field, by the field's name.</summary>
        public Dictionary<string, string> Hyperlinks { get; } = new Dictionary<string, string>();
    }
}
