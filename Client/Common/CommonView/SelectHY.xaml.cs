/*
 * Shows the member list in a grid whose selection mode comes from GuestState, and reloads the view
 * model's data whenever the pager moves.
 */
using System.Windows.Controls;
using Common.CommonViewModel;
using Common.Control;
using Model.UserModels;

namespace Common.CommonView
{
    /// <summary>
    /// 选择会员
    /// </summary>
    public partial class SelectHY : UserControl
    {
        SelectHYVm _vm;

        public SelectHY(GuestState guestState)
        {
            InitializeComponent();
            _vm = new SelectHYVm(guestState);
            this.DataContext = _vm;
            HYGrid.SelectionMode = guestState.SelectionMode;
        }

        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // Refresh gets the 1-based page the pager moved to and the fixed page size of 20 from
            // Constants.Pagesize.
            _vm.Refresh(e.CurrentPageIndex, Constants.Pagesize);
        }
    }
}
