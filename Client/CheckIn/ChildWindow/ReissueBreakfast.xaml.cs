using System.Windows;
using CheckIn.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace CheckIn.ChildWindow
{
    /// <summary>
    /// 补发早餐券: issues extra breakfast vouchers to an in-house order.
    /// </summary>
    public partial class ReissueBreakfast : Window
    {
        public ReissueBreakfast()
        {
            InitializeComponent();
            DataContext = new ReissueBreakfastVM();
            Messenger.Default.Register<string>(this, msg => { if (msg == "CloseReissueBreakfast") Close(); });
            Closed += (s, e) => Messenger.Default.Unregister(this);
        }
    }
}
