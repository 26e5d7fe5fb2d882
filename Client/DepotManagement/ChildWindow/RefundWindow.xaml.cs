/*
 * Shows a modal window backed by a new RefundViewModel. It closes itself when the string "Close"
 * reaches it through the MVVM Light default messenger. It has no help or keyboard handling.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DepotManagement.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using Model;
using Model.HotelService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DepotManagement.ChildWindow
{
    /// <summary>
    /// RefundWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RefundWindow : RadWindow
    {
        public RefundWindow()
        {
            InitializeComponent();
            this.DataContext = new RefundViewModel();
            //关闭新增页面
            Messenger.Default.Register<string>(this, cmdSring =>
            {
                // Any other string message sent to this window is ignored.
                if (cmdSring == "Close")
                {
                    this.Close();
                }
            });
        }

    }
}
