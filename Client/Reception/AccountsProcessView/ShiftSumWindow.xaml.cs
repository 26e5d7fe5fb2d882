/*
 * Shows a printable shift-settlement summary for one class number. The constructor creates a
 * ShiftSumVM for data binding, then SetQtsk builds the per-operator table directly in code.
 * SetQtsk queries hotel account records and unit-account records for the class number and the
 * current user's hotel, and collects their creator ids, leaving out "System". For each creator it
 * adds a grid row with net cash, bank card, WeChat and Alipay totals. A system constant then picks
 * which of three panels is visible, and the OK button prints the element named root.
 */
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Reception.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using Common;
using System.Collections.Generic;

namespace Reception.AccountsProcessView
{
    public partial class ShiftSumWindow : Telerik.Windows.Controls.RadWindow
    {
        /// <summary>
        /// Created once in the constructor and set as DataContext. SetQtsk does not read it.
        /// </summary>
        private ShiftSumVM _vm;
        public ShiftSumWindow(string class_no)
        {
            InitializeComponent();
            // Ties the dialog to the application's main window so it opens over it.
            this.Owner = Application.Current.MainWindow;
            this.WindowState = WindowState.Normal;
            _vm = new ShiftSumVM(class_no);
            // Called before DataContext is assigned. This works because SetQtsk fills QtskGrid and
            // panel visibility itself rather than through bindings.
            SetQtsk(class_no);
            this.DataContext = _vm;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            PrintDialog dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                // Prints the visual named root as it is laid out on screen. The second argument is
                // the print job description.
                dialog.PrintVisual(this.root, "123");
            }
        }

        public void SetQtsk(string classno)
        {
            // Rows are added to this grid with no null check, so the XAML must declare a Grid
            // named QtskGrid.
            Grid g = this.FindName("QtskGrid") as Grid;
            // Both queries filter on the same class number and the logged-in user's hotel code.
            // This lets their creator ids be merged.
            ObservableCollection<THAccounts> listAC = HotelConnect.SearchHAccounts(new THAccounts { _class_no = classno, _hotel_code = User.GetUser()._hotel_code });
            ObservableCollection<THUnitAccount> listUC = HotelConnect.SearchHUnitAccount(new THUnitAccount { _class_no = classno, _hotel_code = User.GetUser()._hotel_code });
            var creater = listAC.Where(a => a._creater != "System").Select(a => a._creater).Distinct().ToList();//散客
            List<string> users = listUC.Where(a => a._creater != "System").Select(a => a._creater).Distinct().ToList();//挂账单位
            // Union already drops duplicates, so the Distinct on the next list leaves the order
            // unchanged. That order sets the row order.
            creater = creater.Union(users).ToList();
            List<string> create_name = new List<string>();
            creater = creater.Distinct().ToList();
            foreach (var item in creater)
            {
                // Each creator id is looked up to get a display name. The names are kept in the
                // same order as the creator ids, so index i in one list matches index i in the
                // other. A creator id with no matching login is shown as the name.
                var login = UserConnect.QueryHUserLogin(new Model.UserService.THUser { _user_id = item }).FirstOrDefault();
                string name = login != null ? login._name : item;
                create_name.Add(name);
            }
            // With no creators, no rows are added, but the panel visibility below is still
            // applied.
            if (creater.Count() > 0)
            {
                // i is both the grid row and the index into creater and create_name, which line up
                // one to one.
                for (int i = 0; i < create_name.Count(); i++)
                {
                    RowDefinition rd = new RowDefinition();//添加grid的RowDefinition
                    Label l1 = new Label();//加第一条班结明细信息（前台名称）
                    Label l2 = new Label();
                    Label l3 = new Label();
                    Label l4 = new Label();
                    Label l5 = new Label();
                    l1.Content = create_name.ToList().ElementAt(i);
                    // Each total is kept as decimal? and starts at zero. Amounts are matched per
                    // creator by exact business type codes.
                    decimal? money_xj = 0;
                    decimal? money_yhk = 0;
                    decimal? money_wx = 0;
                    decimal? money_zfb = 0;

                    // Net per payment method is the receipts of three types, minus refunds of one
                    // type, plus unit-account top-ups. Example: cash receipts 300 and 200 give
                    // 500. Subtracting a 50 refund gives 450. Adding a 100 unit top-up gives 550,
                    // shown as "550".
                    listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && (cc._business_type == "YW-JS-SK-XJ" || cc._business_type == "YW-JS-YJ-XJ" || cc._business_type == "YW-JS-DJ-XJ")).ToList().ForEach(cc => money_xj += cc._money);
                    money_xj = money_xj - listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-JS-TK-XJ").Sum(cc => cc._money);
                    money_xj = money_xj + listUC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-CZ-SR-XJ").Sum(cc => cc._money);

                    listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && (cc._business_type == "YW-JS-SK-YHK" || cc._business_type == "YW-JS-YJ-YHK" || cc._business_type == "YW-JS-DJ-YHK")).ToList().ForEach(cc => money_yhk += cc._money);
                    // Bank card follows the same receipts minus refunds plus top-ups pattern as
                    // cash.
                    money_yhk = money_yhk - listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-JS-TK-YHK").Sum(cc => cc._money);
                    money_yhk = money_yhk + listUC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-CZ-SR-YHK").Sum(cc => cc._money);

                    listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && (cc._business_type == "YW-JS-SK-WXinPay" || cc._business_type == "YW-JS-YJ-WXinPay" || cc._business_type == "YW-JS-DJ-WXinPay")).ToList().ForEach(cc => money_wx += cc._money);
                    // WeChat refunds and unit top-ups use the codes written here, which differ in
                    // wording from the receipt codes on the line above. All three must match the
                    // stored business types exactly.
                    money_wx = money_wx - listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-JS-TK-WeChatPay").Sum(cc => cc._money);
                    money_wx = money_wx + listUC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-CZ-SR-WXin").Sum(cc => cc._money);

                    listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && (cc._business_type == "YW-JS-SK-AliPay" || cc._business_type == "YW-JS-YJ-AliPay" || cc._business_type == "YW-JS-DJ-AliPay")).ToList().ForEach(cc => money_zfb += cc._money);
                    // Alipay follows the same receipts minus refunds plus top-ups pattern.
                    money_zfb = money_zfb - listAC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-JS-TK-AliPay").Sum(cc => cc._money);
                    money_zfb = money_zfb + listUC.Where(cc => cc._creater == creater.ToList().ElementAt(i) && cc._business_type == "YW-CZ-SR-Ali").Sum(cc => cc._money);

                    // A net of exactly zero shows "--". Any other value, including a negative net
                    // where refunds exceed receipts, is converted to float and rounded to two
                    // decimals for display.
                    l2.Content = money_xj == 0 ? "--" : (Math.Round(Convert.ToSingle(money_xj), 2).ToString());
                    l3.Content = money_yhk == 0 ? "--" : (Math.Round(Convert.ToSingle(money_yhk), 2).ToString());
                    l4.Content = money_wx == 0 ? "--" : (Math.Round(Convert.ToSingle(money_wx), 2).ToString());
                    l5.Content = money_zfb == 0 ? "--" : (Math.Round(Convert.ToSingle(money_zfb), 2).ToString());

                    // A new RowDefinition is added on each pass so that row i exists before the
                    // five labels are placed in columns 0 to 4.
                    g.RowDefinitions.Add(rd);
                    g.Children.Add(l1);
                    l1.SetValue(Grid.RowProperty, i);
                    l1.SetValue(Grid.ColumnProperty, 0);
                    l1.VerticalContentAlignment = VerticalAlignment.Center;
                    l1.HorizontalContentAlignment = HorizontalAlignment.Center;
                    // Only the first column gets a left border. Every cell draws its right and
                    // bottom edges, so neighbouring cells share single lines. No cell draws a top
                    // edge.
                    l1.BorderThickness = new Thickness(1, 0, 1, 1);
                    l1.BorderBrush = Brushes.Black;

                    g.Children.Add(l2);
                    l2.SetValue(Grid.RowProperty, i);
                    l2.SetValue(Grid.ColumnProperty, 1);
                    l2.VerticalContentAlignment = VerticalAlignment.Center;
                    l2.HorizontalContentAlignment = HorizontalAlignment.Center;
                    // Columns 1 to 4 have no left border and rely on the right border of the cell
                    // before them.
                    l2.BorderThickness = new Thickness(0, 0, 1, 1);
                    l2.BorderBrush = Brushes.Black;

                    g.Children.Add(l3);
                    l3.SetValue(Grid.RowProperty, i);
                    l3.SetValue(Grid.ColumnProperty, 2);
                    l3.VerticalContentAlignment = VerticalAlignment.Center;
                    l3.HorizontalContentAlignment = HorizontalAlignment.Center;
                    l3.BorderThickness = new Thickness(0, 0, 1, 1);
                    l3.BorderBrush = Brushes.Black;

                    g.Children.Add(l4);
                    l4.SetValue(Grid.RowProperty, i);
                    l4.SetValue(Grid.ColumnProperty, 3);
                    l4.VerticalContentAlignment = VerticalAlignment.Center;
                    l4.HorizontalContentAlignment = HorizontalAlignment.Center;
                    l4.BorderThickness = new Thickness(0, 0, 1, 1);
                    l4.BorderBrush = Brushes.Black;

                    g.Children.Add(l5);
                    l5.SetValue(Grid.RowProperty, i);
                    l5.SetValue(Grid.ColumnProperty, 4);
                    l5.VerticalContentAlignment = VerticalAlignment.Center;
                    l5.HorizontalContentAlignment = HorizontalAlignment.Center;
                    l5.BorderThickness = new Thickness(0, 0, 1, 1);
                    l5.BorderBrush = Brushes.Black;
                }
            }

            //选显示式样
            string showstyle = HotelConnect.SearchHSysConstant(new THSysConstant
            {
                _code = Constants.JBMS
            }).First()._first_value;
            // If no row exists for Constants.JBMS, First() throws. A first value of "1" shows the
            // cash panel, "2" shows the receivable panel, and any other value shows the real
            // panel. Hidden panels still take their layout space.
            if (showstyle.Equals("1"))
            {
                this.shiftCash.Visibility = System.Windows.Visibility.Visible;
                this.shiftReceivable.Visibility = System.Windows.Visibility.Hidden;
                this.shiftReal.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (showstyle.Equals("2"))
            {
                this.shiftCash.Visibility = System.Windows.Visibility.Hidden;
                this.shiftReceivable.Visibility = System.Windows.Visibility.Visible;
                this.shiftReal.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.shiftReal.Visibility = System.Windows.Visibility.Visible;
                this.shiftCash.Visibility = System.Windows.Visibility.Hidden;
                this.shiftReceivable.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        //关闭窗口
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window and leaves any printing to the OK button.
            this.Close();
        }
    }
}
