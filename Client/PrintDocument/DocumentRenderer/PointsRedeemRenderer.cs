/*
 * Implements IDocumentRenderer with an empty Render, so the FlowDocument passed in is left
 * unchanged.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using Model.HotelService;
using PrintDocument.PrintModel;

namespace PrintDocument.DocumentRenderer
{
    public class PointsRedeemRenderer : IDocumentRenderer
    {
        #region IDocumentRenderer 成员

        public void Render(FlowDocument doc, object data)
        {
        }
        #endregion
    }
}
