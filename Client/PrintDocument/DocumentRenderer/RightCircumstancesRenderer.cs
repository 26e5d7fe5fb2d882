/*
 * Adds each service guide line as its own paragraph to the section named seviceGuides in the
 * loaded template; nothing is added when the list or the section is missing.
 */
using System.Windows.Documents;
using Model.HotelService;

namespace PrintDocument.DocumentRenderer
{
    /// <summary>
    /// 预订金单
    /// </summary>
    public class RightCircumstancesRenderer : IDocumentRenderer
    {
        public void Render(System.Windows.Documents.FlowDocument doc, object data)
        {
            RightCircumstancesPrintModelS printModel = data as RightCircumstancesPrintModelS;
            Section milinks_Sec = doc.FindName("seviceGuides") as Section;
            if (printModel.ServiceGuides == null || milinks_Sec == null)
            {
                return;
            }
            foreach (string item in printModel.ServiceGuides)
            {
                milinks_Sec.Blocks.Add(new Paragraph(new Run(item)));
            }
        }
    }
}
