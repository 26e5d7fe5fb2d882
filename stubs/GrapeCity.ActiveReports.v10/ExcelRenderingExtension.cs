// Stand-in for ActiveReports 10's Excel export (GrapeCity.ActiveReports.Export.Excel.Page): writes each data set of the
// document as a worksheet of an Excel 2003 XML workbook.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Extensibility.Rendering;
using GrapeCity.ActiveReports.Rendering.IO;

namespace GrapeCity.ActiveReports.Export.Excel.Page
{
    public enum FileFormat
    {
        Xls,
        Xlsx,
        Excel2003
    }

    public class ExcelRenderingExtensionSettings
    {
        public FileFormat FileFormat { get; set; }

        public bool MultiSheet { get; set; }

        public NameValueCollection GetSettings()
        {
            return new NameValueCollection
            {
                { "FileFormat", FileFormat.ToString() },
                { "MultiSheet", MultiSheet.ToString() }
            };
        }
    }

    public class ExcelRenderingExtension : IRenderingExtension
    {
        private const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

        public void Render(PageDocument document, StreamProvider streams, NameValueCollection settings)
        {
            // The settings argument is ignored and the output is always an Excel 2003 XML workbook
            // with one worksheet per data set, unlike the ActiveReports Excel export, which
            // honours FileFormat and renders the report's laid-out pages.
            using (Stream stream = streams.CreatePrimaryStream(".xls"))
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", SpreadsheetNamespace);
                writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNamespace);
                int sheet = 0;
                foreach (var dataSet in document.GetData())
                {
                    sheet++;
                    writer.WriteStartElement("Worksheet", SpreadsheetNamespace);
                    writer.WriteAttributeString("ss", "Name", SpreadsheetNamespace, string.IsNullOrEmpty(dataSet.Key) ? "Sheet" + sheet : dataSet.Key);
                    writer.WriteStartElement("Table", SpreadsheetNamespace);
                    WriteRows(writer, dataSet.Value);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void WriteRows(XmlWriter writer, IList rows)
        {
            if (rows.Count == 0)
                return;
            PropertyDescriptorCollection columns = TypeDescriptor.GetProperties(rows[0]);
            writer.WriteStartElement("Row", SpreadsheetNamespace);
            foreach (PropertyDescriptor column in columns)
                WriteCell(writer, column.Name);
            writer.WriteEndElement();
            foreach (object row in rows)
            {
                writer.WriteStartElement("Row", SpreadsheetNamespace);
                foreach (PropertyDescriptor column in columns)
                {
                    object value = row == null ? null : column.GetValue(row);
                    WriteCell(writer, value == null ? string.Empty : value.ToString());
                }
                writer.WriteEndElement();
            }
        }

        private static void WriteCell(XmlWriter writer, string text)
        {
            writer.WriteStartElement("Cell", SpreadsheetNamespace);
            writer.WriteStartElement("Data", SpreadsheetNamespace);
            writer.WriteAttributeString("ss", "Type", SpreadsheetNamespace, "String");
            writer.WriteString(text);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
