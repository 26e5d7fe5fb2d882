using System;
using System.Collections.Generic;
using System.IO;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Common.Print
{
    /// <summary>
    /// Prints a slip (deposit slip, bill) from a layout file in the client's Print folder: a XAML FlowDocument whose
    /// bindings read the values gathered in <see cref="Dic"/> (the records' fields, the title, and the rows in "List").
    /// </summary>
    public class PrintClass
    {
        private readonly Dictionary<string, object> _dic = new Dictionary<string, object>();
        private readonly List<object> _list = new List<object>();

        /// <summary>Extra values for the slip (e.g. "_header", "_togroomno").</summary>
        public Dictionary<string, object> Dic
        {
            get { return _dic; }
        }

        /// <summary>The slip's detail rows.</summary>
        public List<object> List
        {
            get { return _list; }
        }

        /// <summary>The slip format set on this client (Constants.PRINTCODE1 or PRINTCODE76) that slips of the kind are printed in.</summary>
        public string IsPrint(string code)
        {
            return LocalConfigProperties.GetLocalSettingListType();
        }

        /// <summary>Gathers the records' fields and the title into Dic and prints the layout on the list printer.</summary>
        public void ConvertToDic(string template, string title, List<object> records)
        {
            _dic["_title"] = title;
            _dic["List"] = _list;
            foreach (object record in records)
            {
                if (record == null)
                    continue;
                foreach (var property in record.GetType().GetProperties())
                {
                    if (property.GetIndexParameters().Length == 0 && !_dic.ContainsKey(property.Name))
                        _dic[property.Name] = property.GetValue(record, null);
                }
            }
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Print", template);
            if (!File.Exists(path))
                return;
            FlowDocument document;
            using (var stream = File.OpenRead(path))
                document = (FlowDocument)XamlReader.Load(stream);
            document.DataContext = _dic;
            var dialog = new PrintDialog();
            string printer = LocalConfigProperties.GetLocalSettingListPrinter();
            if (!string.IsNullOrEmpty(printer))
                dialog.PrintQueue = new LocalPrintServer().GetPrintQueue(printer);
            dialog.PrintDocument(((IDocumentPaginatorSource)document).DocumentPaginator, title);
        }
    }
}
