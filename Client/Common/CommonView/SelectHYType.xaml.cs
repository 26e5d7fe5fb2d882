/*
 * Shows member types in a grid without paging. The GuestState only sets the grid's selection mode
 * and is not given to the view model.
 */
using System.Windows.Controls;
using Common.CommonViewModel;
using Model.UserModels;

namespace Common.CommonView
{
    /// <summary>
    /// 选择会员类型
    /// </summary>
    public partial class SelectHYType : UserControl
    {
        public SelectHYType(GuestState guestState)
        {
            InitializeComponent();
            this.DataContext = new SelectHYTypeVm();
            HYTypeGrid.SelectionMode = guestState.SelectionMode;
        }
    }
}
