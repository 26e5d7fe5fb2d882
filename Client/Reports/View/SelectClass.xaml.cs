/*
 * A Telerik window for choosing a shift from a paged grid bound to a SelectClassVm. Confirming
 * copies the selected THShift's _no into shiftNo, raises ReturnSelectClass and closes; cancel just
 * closes. Callers read shiftNo from the sender inside their event handler. Page changes ask the
 * view model to reload that page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.Control;
using Model.HotelService;
using Telerik.Windows.Controls;

namespace Reports.View
{
    /// <summary>
    /// 班次
    /// </summary>
    public partial class SelectClass:RadWindow
    {
        //事件回调
        public event EventHandler ReturnSelectClass;
        protected virtual void OnReturnSelect()
        {
            // The handler list is copied to a local first, so it cannot become null between the
            // check and the call.
            EventHandler eh = this.ReturnSelectClass;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        //班次
        public string shiftNo = "";
        //班次视图模型
        private SelectClassVm selectClassViewMode;
        public SelectClass()
        {
            InitializeComponent();
            selectClassViewMode = new SelectClassVm();
            this.DataContext = selectClassViewMode;
            Owner = Application.Current.MainWindow;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            selectClassViewMode.ThShiftSelected = ParentGridView.SelectedItem as THShift;
            // With no row selected, shiftNo keeps its previous value (initially ""), yet the event
            // is still raised.
            if (selectClassViewMode.ThShiftSelected != null)
                shiftNo = selectClassViewMode.ThShiftSelected._no;
            OnReturnSelect();
            Close();
        }

        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            // Covers the pager firing before the field is assigned by falling back to DataContext.
            // If neither exists, nothing refreshes.
            if (selectClassViewMode == null)
                selectClassViewMode = this.DataContext as SelectClassVm;
            if (selectClassViewMode != null)
                selectClassViewMode.Refresh(Constants.Pagesize, e.CurrentPageIndex);
        }
    }

}
