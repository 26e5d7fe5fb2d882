/*
 * Shows the payment window with a new PaymentViewModel as its data context and closes it when the
 * default messenger delivers the string "Close" to this window as recipient; any other string is
 * ignored.
 */
using System.Windows;
using System.Windows.Controls;
using DepotManagement.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace DepotManagement.ChildWindow
{
    /// <summary>
    /// PaymentWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PaymentWindow : RadWindow
    {
        public PaymentWindow()
        {
            InitializeComponent();
            this.DataContext = new PaymentViewModel();
            Messenger.Default.Register<string>(this, cmdSring =>
                {
                    if (cmdSring == "Close")
                    {
                        this.Close();
                    }
                });


        }
    }
}
