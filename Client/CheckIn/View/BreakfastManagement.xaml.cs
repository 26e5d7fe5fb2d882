/*
 * Code-behind for a breakfast list view. The constructor creates a BreakfastManagementVM and makes
 * it the DataContext. The pager handler reloads the requested page through BreakfastSearch, and
 * the query button shows or hides the extra filters on the same view model.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using CheckIn.ViewModel;
using Common.Control;
using Telerik.Windows.Controls;

namespace CheckIn.View
{
    public partial class BreakfastManagement : UserControl
    {
        BreakfastManagementVM _breakVM;
        public BreakfastManagement()
        {
            InitializeComponent();
            _breakVM = new BreakfastManagementVM();
            this.DataContext = _breakVM;
        }

        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_breakVM == null)
                _breakVM = DataContext as BreakfastManagementVM;
            // Each page request uses the page size from Constants.Pagesize and the search type
            // held by the view model.
            if (_breakVM != null) _breakVM.BreakfastSearch(e.CurrentPageIndex, Constants.Pagesize, _breakVM._SearchType);
        }

        private void BtnHQuery_Click(object sender, RoutedEventArgs e)
        {
            if (_breakVM == null) _breakVM = DataContext as BreakfastManagementVM;
            if (_breakVM != null) _breakVM.IsBreakfast = !_breakVM.IsBreakfast;
            // The button label follows the new IsBreakfast value, so it switches on every click.
            if (_breakVM != null) _breakVM.IsRemark = _breakVM.IsBreakfast ? "更多<<" : "更多>>";
            // Collapsing the filters sets the date range and room number back to null.
            if (_breakVM != null && !_breakVM.IsBreakfast)
            {
                _breakVM.BeginTime = null;
                _breakVM.EndTime = null;
                _breakVM.Roomno = null;
            }
        }
    }
}
