/*
 * Collects the details for a settlement entry against an account order and saves it through
 * OtherVM, the window's data context, passing along the flag given to the constructor. A second
 * model, CollectionVM, is built from the same order, entry and account list, and it only receives
 * the guest picked in the member search. The three Checked handlers preload the entry's amount
 * from the selected-account balance. Pressing F1 or clicking the help image opens the local help
 * file.
 */
using GalaSoft.MvvmLight.Messaging;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Common.CommonView;
using Reception.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Navigation;
using Telerik.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Common.Control;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// OtherWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OtherWindow : RadWindow
    {
        OtherVM _vm;
        CollectionVM _vms;
        GuestState guestState;
        string flag ="";
        public OtherWindow(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountslist, string Flag)
        {
            // The flag is kept until confirm, where it is handed to SaveHandle.
            flag = Flag;
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;

            this.MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);

            //注册键盘往按下的监听事件
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
            _vms = new CollectionVM(accountsorder, addHAccounts, accountslist, "");
            
            _vm = new OtherVM(accountsorder,addHAccounts,accountslist);

            // The result of ThirdMember.SetThirdMember decides whether the IsIntegrafailure
            // element is shown or collapsed.
            if (ThirdMember.SetThirdMember())
            {
                IsIntegrafailure.Visibility = Visibility.Visible;
            }
            else
            {
                IsIntegrafailure.Visibility = Visibility.Collapsed;
            }
            DataContext = _vm;
        }

        #region 键盘操作截取
        //截取键盘操作
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {

            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        #endregion

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // The callback returns Stop after the first result, so only the topmost visual under
            // the pointer is examined. Help opens only if that visual is the Image named
            // "helpBtn".
            VisualTreeHelper.HitTest(this, null, func =>
            {
                if (func.VisualHit is Image)
                {
                    Image image = func.VisualHit as Image;
                    if (image.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;

            }, new PointHitTestParameters(p));
        }
        /// <summary>
        /// 执行帮助文档
        /// </summary>
        private void HelpAction()
        {

            string path = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the help file from the application's base directory at a fixed topic.
            System.Windows.Forms.Help.ShowHelp(null, path + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.9");
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the save runs, so repeated clicks do not start
            // another save. It is enabled again only when SaveHandle reports failure; success
            // closes the window instead.
            BtnOk.IsEnabled = false;
            if (_vm.SaveHandle(flag))
            {
                this.Close();
            }
            else
            {
                BtnOk.IsEnabled = true;
            }

        } 
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void check_Checked(object sender, RoutedEventArgs e)
        {
            // Negative balances are clamped to zero: a selected balance of 150 fills in 150, and
            // one of -30 fills in 0.
            _vm.AddHAccounts._money = _vm.AccountsOrders.SelectedAccountsBlance > 0 ? _vm.AccountsOrders.SelectedAccountsBlance : 0;
        }

        private void securities_Checked(object sender, RoutedEventArgs e)
        {
            _vm.AddHAccounts._money = _vm.AccountsOrders.SelectedAccountsBlance > 0 ? _vm.AccountsOrders.SelectedAccountsBlance : 0;
        }

        private void custom_Checked(object sender, RoutedEventArgs e)
        {
            _vm.AddHAccounts._money = _vm.AccountsOrders.SelectedAccountsBlance > 0 ? _vm.AccountsOrders.SelectedAccountsBlance : 0;
        }

        private void Integrafailure_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void SelectMember_Click(object sender, RoutedEventArgs e)
        {
            
            // The customer search is restricted to state 4 and allows only a single selection.
            var stateModel = new GuestState() { State = 4, SelectionMode = SelectionMode.Single , StateList = { 4 } };
            SelectCustomer selectcustomerWindow = new SelectCustomer(stateModel) { Owner = Application.Current.MainWindow };
            selectcustomerWindow.ShowDialog();
            if (selectcustomerWindow != null)
            {
                if (selectcustomerWindow._Customer != null)
                {
                    // Each chosen guest overwrites SelectCustomer, so the last one wins; with
                    // single selection, that is the guest picked.
                    foreach (CheckInCustomer item in selectcustomerWindow._Customer)
                    {
                        _vms.SelectCustomer = item;
                    }
                }
                //回写数据
                _vms.ChangedCust();
            }
        }
    }
}
