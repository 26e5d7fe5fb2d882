/*
 * A user control for picking a protocol unit from a paged grid. SelectDWVm loads the first page
 * when it is created, and the grid's selection mode comes from the guest state.
 */
using System.Windows;
using System.Windows.Controls;
using Common.CommonViewModel;
using Common.Control;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;
using Common.Enums;

namespace Common.CommonView
{
    public partial class SelectDW : UserControl
    {
        SelectDWVm _vm;

        public SelectDW(GuestState guestState, bool islink)
        {
            InitializeComponent();
            _vm = new SelectDWVm(guestState, islink);
             this.DataContext = _vm;
            DWGrid.SelectionMode = guestState.SelectionMode;
        }
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // If _vm is unset, the DataContext is used instead. The view model's own _islink is
            // passed back, so paging keeps any hotel restriction set by earlier searches.
            if (_vm == null)
            {
                _vm = this.DataContext as SelectDWVm;
            }
            if (_vm != null)
            {
                _vm.Refresh(e.CurrentPageIndex, Constants.Pagesize, _vm._islink);
            }
        }
    }
}
