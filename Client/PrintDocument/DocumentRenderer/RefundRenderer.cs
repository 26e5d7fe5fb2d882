/*
 * Writes each service-guide string of a RefundPrintModelS as its own paragraph, in list order,
 * into the document section named "seviceGuides".
 */
using System.Windows.Documents;
using Model.HotelService;
using Common;

namespace PrintDocument.DocumentRenderer
{
    public class RefundRenderer : IDocumentRenderer
    {
        public void Render(System.Windows.Documents.FlowDocument doc, object data)
        {
            RefundPrintModelS printModel = data as RefundPrintModelS;
            string customedPrintFormat = LocalConfigProperties.GetLocalSettingCustomizedListType();
            Section milinks_Sec = doc.FindName("seviceGuides") as Section;
            // ServiceGuides must be non-null. If the section is missing, the strings are still
            // walked but nothing is added to the document.
            foreach (string item in printModel.ServiceGuides)
            {
                var p = new Paragraph(new Run(item));
                if (milinks_Sec != null)
                {
                    milinks_Sec.Blocks.Add(p);
                }
            }
            
        }
    }
}
