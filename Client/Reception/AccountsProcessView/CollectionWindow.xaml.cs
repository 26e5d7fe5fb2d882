/*
 * Hosts the collection dialog, whose logic lives in CollectionVM. The view model is built from the
 * order, the account record, the account list and a flag, and is set as DataContext. The
 * code-behind handles help, member selection, saving and the Ali and WXin scan flow. The amount
 * button checks the record's money and unlocks the matching auth code box, and the scan button
 * locks that box and hands off to the view model. A CollectionAliClose string message copies resu
 * and id before the window closes, and Result, isali, iswx and money are public fields filled from
 * the view model.
 */
using Common.CommonView;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Reception.ViewModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using System;
using Telerik.Windows.Controls;
using Common.Event;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// CollectionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CollectionWindow : RadWindow
    {
        private CollectionVM _vm;
        public bool isali;
        public bool iswx;
        public decimal? money;
        public long? id;
        public string resu;
        public string Result = string.Empty;
        private GuestState guestState;
        public CollectionWindow(AccountsOrder accountsorder, THAccounts addHAccounts, ObservableCollection<Accounts> accountslist,string Flag)
        {

            this.InitializeComponent();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(this.RadWindow_MouseLeftButtonDown);
            this.KeyDown += new KeyEventHandler(this.Window_KeyDown);
            this.Owner = Application.Current.MainWindow;
            _vm = new CollectionVM(accountsorder, addHAccounts, accountslist, Flag);
            this.DataContext = _vm;

            // Every string message reaches this handler, but only CollectionAliClose acts: it
            // copies resu and id from the view model before closing, so both are set once the
            // dialog ends.
            Messenger.Default.Register<string>(this, (cmdSring) =>
            {
                switch (cmdSring)
                {
                    case "CollectionAliClose":
                        resu = this._vm.resu;
                        this.id = this._vm.id;
                        this.Close();
                        break;
                    default:
                        break;
                }
            });

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // Only the topmost visual under the click is examined, because the callback stops on
            // the first result.
            VisualTreeHelper.HitTest(this, null, (func) =>
            {
                if (func.VisualHit is Image)
                {
                    Image img = func.VisualHit as Image;
                    if (img.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(p));
        }

        private void HelpAction()
        {
            string BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, BaseDirectory + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "入住.html#7.3.4.3");

        }
       

        private void SelectMember_Click(object sender, RoutedEventArgs e)
        {
            // Opens the customer picker limited to state 4 with single selection.
            guestState = new GuestState();
            guestState.State = 4;
            guestState.SelectionMode = SelectionMode.Single;
            guestState.StateList.Add(4);
            SelectCustomer selectCustomer = new SelectCustomer(guestState);
            selectCustomer.Owner = Application.Current.MainWindow;
            selectCustomer.ShowDialog();
            if (selectCustomer != null)
            {
                if (selectCustomer._Customer != null)
                {
                    // Each returned customer is assigned in turn, so if several come back the last
                    // one wins; ChangedCust runs even when the picker returns no customer.
                    foreach (var item in selectCustomer._Customer)
                    {
                        this._vm.SelectCustomer = item;
                    }
                }
                this._vm.ChangedCust();
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // The button is disabled before saving so a second click cannot submit twice.
            // SaveHandle fills Result by ref, and on failure the button is enabled again and the
            // window stays open.
            BtnOk.IsEnabled = false;
            if (this._vm.SaveHandle(ref Result))
            {
                this.Close();
            }
            else
            {
                BtnOk.IsEnabled = true;
                return;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // IsAli is checked first, so if both flags are set only the Ali box is used; a blank
            // code returns before anything changes.
            if (_vm.IsAli)
            {
                if (string.IsNullOrWhiteSpace(this.AliAuthCode.Text.Trim())) { return; }
                noticeTxt.Text = "支付中，请稍等。。。";
                this.AliAuthCode.IsEnabled = false;
                _vm.AliOrWxinButton_Click();
            }
            else if (_vm.IsWXin)
            {
                if (string.IsNullOrWhiteSpace(this.WxinAuthCode.Text.Trim())) { return; }
                WxinNoticeTxt.Text = "支付中，请稍等。。。";
                this.WxinAuthCode.IsEnabled = false;
                _vm.AliOrWxinButton_Click();
            }
          
            // These copies are made after AliOrWxinButton_Click returns. They also run when
            // neither Ali nor WXin is chosen.
            isali = _vm.IsAli;
            iswx = _vm.IsWXin;
            money = _vm.AddHAccounts._money;
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
                // Null money is rejected along with zero or negative, because the <= test alone is
                // false for null. Otherwise the box for the chosen method is unlocked, cleared and
                // focused, and with neither method chosen nothing happens.
                if (_vm.AddHAccounts._money <= 0 || _vm.AddHAccounts._money == null)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs() { Message = "收款必须大于0!" });
                    return;
                }
                else if (_vm.IsAli)
                {
                this.AliAuthCode.IsEnabled = true;
                this.AliAuthCode.Text = "";
                this.AliAuthCode.Focus();
            }
                else if (_vm.IsWXin)
                {
                this.WxinAuthCode.IsEnabled = true;
                this.WxinAuthCode.Text = "";
                this.WxinAuthCode.Focus();
            }
            }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cash_Checked(object sender, RoutedEventArgs e)
        {
            // The cash, bank and member choices each reset the money to the order's selected
            // balance, with null or negative values clamped to 0: a balance of 80 gives 80, and
            // -30 gives 0.
            this._vm.AddHAccounts._money = (this._vm.AccountsOrders.SelectedAccountsBlance ?? 0M) > 0 ? this._vm.AccountsOrders.SelectedAccountsBlance : 0;
        }

        private void bank_Checked(object sender, RoutedEventArgs e)
        {
            this._vm.AddHAccounts._money = (this._vm.AccountsOrders.SelectedAccountsBlance ?? 0M) > 0 ? this._vm.AccountsOrders.SelectedAccountsBlance : 0;
        }

        private void member_Checked(object sender, RoutedEventArgs e)
        {
            this._vm.AddHAccounts._money = (this._vm.AccountsOrders.SelectedAccountsBlance ?? 0M) > 0 ? this._vm.AccountsOrders.SelectedAccountsBlance : 0;
        }
    }
}
