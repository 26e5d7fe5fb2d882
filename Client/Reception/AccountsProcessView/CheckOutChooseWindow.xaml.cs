/*
 * Lets the user choose checkout rooms in a grid bound to CheckOutChooseViewModel, which is given
 * the window itself. The window closes when a 关闭CheckOutChooseWindow notification arrives through
 * the MVVM Light messenger, and the grid drops rows whose CanSelected is false.
 */
using GalaSoft.MvvmLight.Messaging;
using Model.UserModels;
using Model.UserService;
using Reception.ViewModel;
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
using Model.ServiceConnect;
using Model.HotelService;
using PrintDocument;
using System.Windows.Documents;
using Common;
using System.Windows.Threading;
using Common.Event;
using Common.CommonView;
using System.Windows.Controls;
using PrintDocument.DocumentRenderer;
using Telerik.Windows.Controls;


namespace Reception.AccountsProcessView
{
    /// <summary>
    /// CheckOutChooseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CheckOutChooseWindow : RadWindow
    {
        public List<CheckOutRoomModel> ResultList = new List<CheckOutRoomModel>();

        public CheckOutChooseWindow(AccountsOrder AccountsOrders)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.DataContext = new CheckOutChooseViewModel(AccountsOrders,this);
            // Registered with this window as the recipient; any other notification text is
            // ignored.
            Messenger.Default.Register<NotificationMessage>(this, HanleNM);
        }

        private void HanleNM(NotificationMessage obj)
        {
            switch (obj.Notification)
            {
                case "关闭CheckOutChooseWindow":
                    this.Close();
                    break;
            }
        }

        private void RadGridView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                var addItem = item as CheckOutRoomModel;
                // A row that cannot be selected is removed again right after it is added, so the
                // grid's selection keeps only rows with CanSelected true.
                if(!addItem.CanSelected)
                {
                    this.gridview.SelectedItems.Remove(item as CheckOutRoomModel);
                }
            }
        }
    }

}
