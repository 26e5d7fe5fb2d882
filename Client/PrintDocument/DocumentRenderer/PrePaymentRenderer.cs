/*
 * Render leaves the template document as loaded and does not read data.
 */
using PrintDocument.PrintModel;
using System.Windows.Documents;

namespace PrintDocument.DocumentRenderer
{
    public class PrePaymentRenderer : IDocumentRenderer
    {
        public void Render(FlowDocument doc, object data)
        {
        }
    }
}
