/*
 * Grid actions over queued and sent messages. Each row is an SQueue, and its TsQueue goes to the
 * SmsSearchViewModel held in DataContext, which is set from outside. The pager asks that same view
 * model for the chosen page.
 */
using System.Windows;
using System.Windows.Controls;
using Model.SmsService;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>Sent and queued SMS: search, delete a row, send a row again.</summary>
    public partial class SmsSearchView : UserControl
    {
        public SmsSearchView()
        {
            InitializeComponent();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Clicks from an element whose context is not an SQueue are ignored.
            var row = ((FrameworkElement)sender).DataContext as SQueue;
            if (row != null)
            {
                ((SmsSearchViewModel)DataContext).Delete(row.TsQueue);
            }
        }

        private void Resend_Click(object sender, RoutedEventArgs e)
        {
            var row = ((FrameworkElement)sender).DataContext as SQueue;
            if (row != null)
            {
                ((SmsSearchViewModel)DataContext).Begin(row.TsQueue);
            }
        }

        /// <summary>
        /// Every page uses the shared Common.Constants.Pagesize, so the pager and the query agree
        /// on page boundaries.
        /// </summary>
        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            ((SmsSearchViewModel)DataContext).SearchPage(e.CurrentPageIndex, Common.Constants.Pagesize);
        }
    }
}
