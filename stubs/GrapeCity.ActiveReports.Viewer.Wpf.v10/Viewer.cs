// Stand-in for ActiveReports 10's WPF viewer (GrapeCity.ActiveReports.Viewer.Wpf.Viewer): shows each data set of the
// loaded document as a read-only grid, in place of the rendered report; double-clicking a row of a table that has a
// drill-down link raises HyperLink with the clicked cell's link (else the table's first) worked out for that row.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.PageReportModel;
using GrapeCity.ActiveReports.Viewer.Win;

namespace GrapeCity.ActiveReports.Viewer.Wpf
{
    public class Viewer : ContentControl
    {
        /// <summary>The document shown.</summary>
        public PageDocument Document { get; private set; }

        /// <summary>Raised when a hyperlink in the report is clicked.</summary>
        public event EventHandler<HyperLinkEventArgs> HyperLink;

        /// <summary>Gathers the document's data and shows it.</summary>
        public void LoadDocument(PageDocument document)
        {
            Document = document;
            var pages = new StackPanel();
            foreach (var dataSet in document.GetData())
            {
                pages.Children.Add(new TextBlock { Text = dataSet.Key, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 6, 0, 2) });
                var grid = new DataGrid { ItemsSource = dataSet.Value, IsReadOnly = true, AutoGenerateColumns = true };
                var layout = document.Report.Report.DataSets.FirstOrDefault(d => d.Name == dataSet.Key);
                if (layout != null && !string.IsNullOrEmpty(layout.Hyperlink))
                {
                    string expression = layout.Hyperlink;
                    grid.MouseDoubleClick += (s, e) =>
                    {
                        string cellLink;
                        if (grid.CurrentColumn == null || !layout.Hyperlinks.TryGetValue(grid.CurrentColumn.SortMemberPath ?? "", out cellLink))
                            cellLink = expression;
                        if (grid.SelectedItem != null && HyperLink != null)
                            HyperLink(this, new HyperLinkEventArgs(Evaluate(cellLink, grid.SelectedItem, document.Report.Report)));
                    };
                }
                pages.Children.Add(grid);
            }
            Content = new ScrollViewer { Content = pages, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// Evaluates a link expression of string literals, Fields!Name.Value (the row's member or key) and
        /// Parameters!Name.Value joined by &amp;.
        /// </summary>
        private static string Evaluate(string expression, object row, Report report)
        {
            var text = new StringBuilder();
            foreach (Match part in Regex.Matches(expression.TrimStart('='), "\"((?:[^\"]|\"\")*)\"|(Fields|Parameters)!(\\w+)\\.Value"))
            {
                if (part.Groups[1].Success)
                    text.Append(part.Groups[1].Value.Replace("\"\"", "\""));
                else if (part.Groups[2].Value == "Fields")
                {
                    object value = FieldValue(row, part.Groups[3].Value);
                    text.Append(value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                else
                    text.Append(report.ReportParameters.Where(p => p.Name == part.Groups[3].Value).Select(p => p.DefaultValue.Values.FirstOrDefault()).FirstOrDefault());
            }
            return text.ToString();
        }

        private static object FieldValue(object row, string name)
        {
            var dictionary = row as IDictionary;
            if (dictionary != null)
                return dictionary.Contains(name) ? dictionary[name] : null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[name];
            return property == null ? null : property.GetValue(row);
        }
    }
}

namespace GrapeCity.ActiveReports.Viewer.Win
{
    public class HyperLinkEventArgs : EventArgs
    {
        public HyperLinkEventArgs(string hyperLink)
        {
            HyperLink = hyperLink;
        }

        /// <summary>The link's target text, e.g. "k=v&amp;k=v".</summary>
        public string HyperLink { get; private set; }

        public bool Handled { get; set; }
    }
}
