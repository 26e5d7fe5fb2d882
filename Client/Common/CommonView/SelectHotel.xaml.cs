/*
 * A hotel picker window backed by SelectHotelVm. It registers itself with the default Messenger
 * and closes when a string message "CloseSelectHotel" arrives.
 */
using System.Windows;
using System.Windows.Controls;
using Common.CommonViewModel;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace Common.CommonView
{
    public partial class SelectHotel : RadWindow
    {
        SelectHotelVm _vm;

        public SelectHotel()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _vm = new SelectHotelVm();
            this.DataContext = _vm;
            Messenger.Default.Register<string>(this,msg =>
            {
                if (msg == "CloseSelectHotel")
                {
                    this.Close();
                }
            });
        }
    }
}
