/*
 * Dialog that lists guests of one order type through GuestInfoVM and returns the chosen guest to
 * whichever window opened it. Paging queries again using the type kept from construction. Save
 * raises ReturnSelect, and subscribers read the selection from DataContext before the window
 * closes.
 */
using System;
using System.Windows;
using Common;
using GuestInformation.ViewModel;
using Model.UserService;

namespace GuestInformation.ChildWindow
{
    public partial class GuestInfo
    {
        private GuestInfoVM _vm;
        private string _type;
        public GuestInfo(string type,PageUtil pageutil)
        {
            InitializeComponent();
            this._type = type;
            _vm = new GuestInfoVM(type, pageutil);  
            DataContext = _vm;
            // By default the main window owns this dialog, and an opener may reassign Owner before
            // showing it.
            base.Owner = Application.Current.MainWindow;
        }
        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            if (_vm == null)
            {
                _vm = DataContext as GuestInfoVM;
            }
            if (_vm != null)
            {
                 // Each page change builds a fresh PageUtil, sized by Constants.Pagesize and set
                 // to the pager's current index.
                 PageUtil pageUtil=new PageUtil();
                pageUtil._pagesize =  Constants.Pagesize;
                pageUtil._pageIndex = e.CurrentPageIndex;
                string ordertype = _type;
                _vm.SearchGuestInfo(ordertype,pageUtil);

            }
        }
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as GuestInfoVM;
            if (_vm != null)
            {
                if (_vm.CanSave)
                {
                    // This is raised before Close so that handlers can still read the selection
                    // from this window's view model.
                    OnReturnSelect();
                    this.Close();
                }
            }
        }
        public event EventHandler ReturnSelect;

        protected virtual void OnReturnSelect()
        {
            EventHandler handler = ReturnSelect;
            if (handler != null) handler(this, EventArgs.Empty);
        }


        private void Cancle_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

      
    }
}
