/*
 * Code-behind that takes the clicked row's Templet from the sender's DataContext and passes it to
 * the SmsBussinessVm set as the control's DataContext. Edit opens EditTemplate on the row's
 * TsTemplet and reloads through Fifter only when the dialog reports a save.
 */
using System.Windows;
using System.Windows.Controls;
using SmsManagement.Bussiness;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>The business events' automatic SMS: switch each on or off, set its wording and sending hour.</summary>
    public partial class SmsBussinessView : UserControl
    {
        public SmsBussinessView()
        {
            InitializeComponent();
        }

        private SmsBussinessVm Vm
        {
            // The DataContext must be an SmsBussinessVm. Any other object makes this cast throw.
            get { return (SmsBussinessVm)DataContext; }
        }

        private static Templet Row(object sender)
        {
            // Yields null when the clicked element's context is not a Templet, and the handlers
            // then do nothing.
            return ((FrameworkElement)sender).DataContext as Templet;
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            if (Row(sender) != null)
            {
                Vm.Open(Row(sender));
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (Row(sender) != null)
            {
                Vm.Close(Row(sender));
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            Templet row = Row(sender);
            if (row == null)
            {
                return;
            }
            // The owner is the main window, so the modal dialog stays above it.
            var window = new EditTemplate(row.TsTemplet) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            // Closing the dialog without saving leaves the list as it was.
            if (window._isSave)
            {
                Vm.Fifter();
            }
        }
    }
}
