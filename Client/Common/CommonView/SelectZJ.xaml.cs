/*
 * A user control for picking from a paged grid through SelectZJVm, which loads the first page when
 * it is created. The grid's selection mode comes from the guest state.
 */
using System.Windows;
using System.Windows.Controls;
using Common.CommonViewModel;
using Common.Control;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;

namespace Common.CommonView
{
    public partial class SelectZJ : UserControl
    {
        SelectZJVm _vm;

        public SelectZJ(GuestState guestState)
        {
            InitializeComponent();
            _vm = new SelectZJVm(guestState);
             this.DataContext = _vm;
            ZJGrid.SelectionMode = guestState.SelectionMode;
        }
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // If _vm is null, the DataContext is used instead. Each page change reloads with the
            // fixed Constants.Pagesize.
            if (_vm == null)
            {
                _vm = this.DataContext as SelectZJVm;
            }
            if (_vm != null)
            {
                _vm.Refresh(e.CurrentPageIndex, Constants.Pagesize);
            }
        }
    }
}
