/*
 * Window whose data context is a new MyPrintViewModel and which closes itself when Cancel_Click
 * runs; CashBill is a public flag that starts false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using System.Windows.Markup;
namespace Backstage.View
{
    /// <summary>
    /// MyPrintView.xaml 的交互逻辑
    /// </summary>
    public partial class MyPrintView : Window
    {
        public bool CashBill=false;
        public MyPrintView()
        {
            InitializeComponent();
            this.DataContext = new ViewModel.MyPrintViewModel();           
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close(); 
        }
    }
}
