using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>Mass SMS to members, companies, agents or member types, from a template or typed text.</summary>
    public partial class MassSmsView : UserControl
    {
        public MassSmsView()
        {
            InitializeComponent();
            DataContext = new MassSmsVm();
            // After a successful send the view model asks to close the mass SMS: the tab comes back empty, so it is not sent twice.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "CloseMassSms")
                {
                    DataContext = new MassSmsVm();
                }
            });
        }
    }
}
