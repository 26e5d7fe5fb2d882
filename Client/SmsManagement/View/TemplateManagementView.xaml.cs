/*
 * Code-behind for the wording list, bound to a TemplateManagementVm supplied as DataContext. Add
 * and Edit both open the AddTemplate dialog: Add passes a new TSTempletcontent and Edit passes the
 * row's own object. Each reloads through Fifter only when the dialog sets _isSave. Delete hands
 * the row's content straight to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Model.SmsService;
using SmsManagement.Bussiness;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>The wordings of the business-event SMS: add, edit, delete.</summary>
    public partial class TemplateManagementView : UserControl
    {
        public TemplateManagementView()
        {
            InitializeComponent();
        }

        private TemplateManagementVm Vm
        {
            get { return (TemplateManagementVm)DataContext; }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // A blank content object makes the same dialog act as an add.
            var window = new AddTemplate(new TSTempletcontent());
            window.ShowDialog();
            if (window._isSave)
            {
                Vm.Fifter();
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // Only rows whose context is a TempletContent can be edited or deleted.
            var row = ((FrameworkElement)sender).DataContext as TempletContent;
            if (row == null)
            {
                return;
            }
            var window = new AddTemplate(row.TsTempletcontent);
            window.ShowDialog();
            if (window._isSave)
            {
                Vm.Fifter();
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var row = ((FrameworkElement)sender).DataContext as TempletContent;
            if (row != null)
            {
                Vm.Delete(row.TsTempletcontent);
            }
        }
    }
}
