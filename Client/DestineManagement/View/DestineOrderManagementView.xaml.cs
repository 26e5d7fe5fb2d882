/*
 * Booking order search page. Each of the three filter combo boxes runs its view model command, and
 * the pager reloads the list with the current filters.
 */
using System.Windows.Controls;
using Common;
using Common.Control;
using DestineManagement.ViewModel;

namespace DestineManagement.View
{
    /// <summary>Booking order search (DestineOrderManagementVM).</summary>
    public partial class DestineOrderManagementView : UserControl
    {
        private readonly DestineOrderManagementVM _vm;

        public DestineOrderManagementView()
        {
            InitializeComponent();
            _vm = new DestineOrderManagementVM();
            this.DataContext = _vm;
        }

        /// <summary>
        /// The null check matters because combo boxes can raise SelectionChanged while
        /// InitializeComponent runs, before _vm is assigned.
        /// </summary>
        private void Cb_Intime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm?.SelectReserveIntimeCommand.Execute(null);
        }

        private void Cb_State_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm?.SelectCheckStateCommand.Execute(null);
        }

        private void Cb_DestineType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _vm?.SelectDestineTypeCommand.Execute(null);
        }

        private void DataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // A page change keeps the selected intime, check state and booking type and asks for
            // page e.CurrentPageIndex at Constants.Pagesize rows.
            _vm.SelectReseveOrderList(_vm.SelectedReserveIntime, _vm.SelectedCheckState, _vm.SelectedDestineType, true, e.CurrentPageIndex, Constants.Pagesize);
        }
    }
}
