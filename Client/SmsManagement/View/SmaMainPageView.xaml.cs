using System.Windows.Controls;

namespace SmsManagement.View
{
    /// <summary>The SMS home page: account counts, sending figures and the hotel's signature.</summary>
    public partial class SmaMainPageView : UserControl
    {
        public SmaMainPageView()
        {
            InitializeComponent();
        }
    }
}
