// Stand-in for ActiveReports 10's PageDocument and LocateDataSource event: asks the caller for each data set's data and
// hands it to a rendering extension.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Rendering.IO;

namespace GrapeCity.ActiveReports
{
    public delegate void LocateDataSourceEventHandler(object sender, LocateDataSourceEventArgs args);

    public class LocateDataSourceEventArgs : EventArgs
    {
        public LocateDataSourceEventArgs(string dataSourceName, string dataSetName)
        {
            DataSourceName = dataSourceName;
            DataSetName = dataSetName;
        }

        public string DataSourceName { get; private set; }

        public string DataSetName { get; private set; }

        /// <summary>The rows the handler supplies for the data set.</summary>
        public object Data { get; set; }
    }
}

namespace GrapeCity.ActiveReports.Document
{
    /// <summary>A report ready to be shown or exported.</summary>
    public class PageDocument
    {
        public PageDocument(PageReport report)
        {
            Report = report;
        }

        public PageReport Report { get; private set; }

        /// <summary>Raised once per data set of the layout, each time the document's data is gathered.</summary>
        public event LocateDataSourceEventHandler LocateDataSource;

        /// <summary>The rows of every data set of the layout, by data set name, as the LocateDataSource handlers give them.</summary>
        public IList<KeyValuePair<string, IList>> GetData()
        {
            var result = new List<KeyValuePair<string, IList>>();
            foreach (var dataSet in Report.Report.DataSets)
            {
                var args = new LocateDataSourceEventArgs(dataSet.DataSourceName, dataSet.Name);
                LocateDataSource?.Invoke(this, args);
                result.Add(new KeyValuePair<string, IList>(dataSet.Name, ToList(args.Data)));
            }
            return result;
        }

        public void Render(IRenderingExtension renderingExtension, StreamProvider streams, NameValueCollection settings)
        {
            renderingExtension.Render(this, streams, settings);
        }

        private static IList ToList(object data)
        {
            if (data == null)
                return new object[0];
            var source = data as IListSource;
            if (source != null)
                return source.GetList();
            if (data is string)
                return new[] { data };
            var sequence = data as IEnumerable;
            if (sequence != null)
            {
                var rows = new List<object>(Cast(sequence));
                if (rows.Count > 0 && rows.TrueForAll(r => r is IDictionary))
                    return ToTable(rows);
                return data as IList ?? new ArrayList(rows);
            }
            return new[] { data };
        }

        /// <summary>Rows given as key/value tables (a service's Hashtable rows) become a table with a column per key.</summary>
        private static IList ToTable(List<object> rows)
        {
            var table = new DataTable();
            foreach (IDictionary row in rows)
            {
                foreach (object key in row.Keys)
                {
                    string name = Convert.ToString(key);
                    if (!table.Columns.Contains(name))
                        table.Columns.Add(name, typeof(object));
                }
                DataRow line = table.NewRow();
                foreach (DictionaryEntry entry in row)
                    line[Convert.ToString(entry.Key)] = entry.Value ?? DBNull.Value;
                table.Rows.Add(line);
            }
            return ((IListSource)table).GetList();
        }

        private static IEnumerable<object> Cast(IEnumerable sequence)
        {
            foreach (var item in sequence)
                yield return item;
        }
    }
}

namespace GrapeCity.ActiveReports.Extensibility.Rendering
{
    /// <summary>Turns a document into output files.</summary>
    public interface IRenderingExtension
    {
        void Render(Document.PageDocument document, StreamProvider streams, NameValueCollection settings);
    }
}
