/*
 * View for the hotel's own templates. It builds its own TemplateManageVM and uses it as
 * DataContext. Row buttons share one handler, which reads the button's Tag to pick the view-model
 * command and passes that command the row's id parsed as an int. Type selection and paging simply
 * forward to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Model.UserService;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>The hotel's own marketing templates: search, add, take from the library, submit, edit, delete.</summary>
    public partial class TemplateManageView : UserControl
    {
        private readonly TemplateManageVM _vm;

        public TemplateManageView()
        {
            InitializeComponent();
            _vm = new TemplateManageVM();
            DataContext = _vm;
        }

        private void FirstType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm.ExecSelectFirstComm();
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.SearchData(e.CurrentPageIndex, Common.Constants.Pagesize);
        }

        /// <summary>The row commands take the template id as an int.</summary>
        private void Row_Click(object sender, RoutedEventArgs e)
        {
            var button = (FrameworkElement)sender;
            var row = button.DataContext as MyTemplate;
            int id;
            // A row whose id is null or not an integer does nothing. For example "42" runs the
            // command with 42, while "" or "a1" returns here.
            if (row == null || !int.TryParse(row.id, out id))
            {
                return;
            }
            // The Tag must be exactly "Check", "Edit" or "Delete"; any other text does nothing. A
            // Tag that is not a string makes the cast throw.
            switch ((string)button.Tag)
            {
                case "Check":
                    _vm.CheckTemplate.Execute(id);
                    break;
                case "Edit":
                    _vm.EditTemplate.Execute(id);
                    break;
                case "Delete":
                    _vm.DeleteTemplate.Execute(id);
                    break;
            }
        }
    }
}
