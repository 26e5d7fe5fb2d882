/*
 * A room-change management view whose DataContext is a new ChangeOrderManageVm. Page changes call
 * the view model's Search with the new page index and the shared page size. The query button
 * toggles the expanded state and its "more" label. When the panel collapses, the selected guest
 * goes back to the first entry and the name filter is cleared.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Reception.ViewModel;
using System.Windows.Media.Animation;
using Reception.CheckInProcessView;
using Model.HotelService;
using Common;
using Model.ServiceConnect;
using Model.UserModels;
using PrdtRM;

namespace Reception.ChangeOrderView
{
    public partial class ChangeOrderManage : UserControl
    {
        ChangeOrderManageVm _VM;
        public ChangeOrderManage()
        {
            InitializeComponent();
            _VM = new ChangeOrderManageVm();
            this.DataContext = _VM;
        }
        #region --------------换房处方--------------
        private void dataPager1_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            // Falls back to the DataContext when the field is null. Nothing happens if neither
            // gives a ChangeOrderManageVm.
            if (_VM == null)
            {
                _VM = this.DataContext as ChangeOrderManageVm;
            }
            if (_VM != null)
            {
                _VM.Search(e.CurrentPageIndex, Common.Constants.Pagesize);
            }

        }
        /// <summary>
        /// 选择客人
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnHQuery_Click(object sender, RoutedEventArgs e)
        {
            if (_VM == null)
            {
                _VM = this.DataContext as ChangeOrderManageVm;
            }
            if (_VM != null)
            {
                // The label below follows the new state: one arrow form when expanded, the other
                // when collapsed.
                _VM.IsChangeOrder = !_VM.IsChangeOrder;
            }
            if (_VM != null)
            {
                _VM.IsRemark = _VM.IsChangeOrder ? "更多<<" : "更多>>";
            }
            if (_VM != null && _VM.IsChangeOrder == false)
            {
                // First requires UserList to hold at least one entry when the panel collapses.
                _VM.SelectUserItem = _VM.UserList.First();
                _VM.CheckInName = null;
            }
        }
        #endregion
    }
}
