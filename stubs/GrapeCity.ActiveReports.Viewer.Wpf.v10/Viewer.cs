// Stand-in for ActiveReports 10's WPF viewer (GrapeCity.ActiveReports.Viewer.Wpf.Viewer): shows each data set of the
// loaded document as a read-only grid, in place of the rendered report.
using System;
using System.Windows;
using System.Windows.Controls;
using GrapeCity.ActiveReports.Document;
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
                pages.Children.Add(new DataGrid { ItemsSource = dataSet.Value, IsReadOnly = true, AutoGenerateColumns = true });
            }
            Content = new ScrollViewer { Content = pages, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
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
