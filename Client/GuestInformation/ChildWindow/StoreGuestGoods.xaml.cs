/*
 * Window for storing a guest's goods, backed by a StoreGuestGoodsVM that the constructor creates
 * and initialises. Pressing F1 or clicking the image named helpBtn opens a fixed topic in the
 * application's help file. Selecting a guest opens the GuestInfo dialog, and its ReturnSelect
 * event passes the chosen TUOrder to GetGuestInfo. Save closes the window only when SaveGoodsInfo
 * succeeds.
 */
using System;
using System.Windows;
using System.Windows.Forms.Design;
using System.Windows.Input;
using System.Windows.Media;
using GuestInformation.ViewModel;
using Model.UserService;

namespace GuestInformation.ChildWindow
{
    public partial class StoreGuestGoods
    {
        #region 属性

        public StoreGuestGoodsVM _vm;
        #endregion

        #region 构造方法

        public StoreGuestGoods()
        {
            InitializeComponent();

            _vm = new StoreGuestGoodsVM();
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;

            DataContext = _vm;

            if (_vm != null)
                _vm.Init();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }
        #endregion

        #region 事件

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement); 
            // The hit test runs at the click point, and the callback returns Stop on the first
            // result, so only the topmost visual is checked for the help image.
            VisualTreeHelper.HitTest(this, null,
                (HitTestResult func) => {
                    if (func.VisualHit is System.Windows.Controls.Image) {
                        System.Windows.Controls.Image imgObj = func.VisualHit as System.Windows.Controls.Image;
                        if(imgObj.Name == "helpBtn")
                        {
                            //help
                            HelpAction();
                        }
                    }
                    return System.Windows.Media.HitTestResultBehavior.Stop; 
                },
                new System.Windows.Media.PointHitTestParameters(p));
        }

        private void HelpAction()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // The compiled help file is looked up in the application's base directory and opened
            // at a fixed topic.
            System.Windows.Forms.Help.ShowHelp(null, baseDir + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "客人.html#7.10.2.1");
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            if (_vm == null)
                _vm = DataContext as StoreGuestGoodsVM;

            if (_vm != null)
            {
                // The button is disabled while saving so that repeated clicks cannot save twice,
                // and it is re-enabled only on failure because success closes the window.
                Btn_Save.IsEnabled = false;

                if (_vm.SaveGoodsInfo())
                {
                    Close();
                }
                else
                {
                    Btn_Save.IsEnabled = true; 
                }
            }
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SelectGuest_Click(object sender, RoutedEventArgs e)
        {
            // The order type stays empty unless the view model reports IsLive, in which case a
            // fixed type string narrows the guest search.
            string ordertype = "";
            if (_vm == null)
                _vm = DataContext as StoreGuestGoodsVM;

            if (_vm != null)
            {
                if (_vm.IsLive)
                    ordertype = "在住客人";
            }

            PageUtil pageUtil = new PageUtil();
            pageUtil._pageIndex = 1;
            pageUtil._pagesize = 20;

            GuestInfo window = new GuestInfo(ordertype, pageUtil);
            window.ReturnSelect += SelectGuest_ReturnSelect;

            GuestInfoVM vm = window.DataContext as GuestInfoVM;
            // The first page of 20 rows is requested explicitly before the dialog is shown.
            vm.SearchGuestInfo(ordertype, pageUtil);

            // This replaces the main-window owner set by the GuestInfo constructor, so the dialog
            // stays above this window.
            window.Owner = this;
            window.ShowDialog();
        }

        private void SelectGuest_ReturnSelect(object sender, EventArgs e)
        {
            GuestInfo window = sender as GuestInfo;
            if (window != null)
            {
                GuestInfoVM vm = window.DataContext as GuestInfoVM;
                if (vm != null)
                {
                    // The selection is read from the dialog's view model while the dialog is still
                    // open, because ReturnSelect fires before Close.
                    Model.UserService.TUOrder guest = vm.SelectGuest;
                    _vm.GetGuestInfo(guest);
                }
            }
        }
        #endregion
    }
}
