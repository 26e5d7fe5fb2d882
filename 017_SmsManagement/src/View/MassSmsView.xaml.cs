using System.Windows.Controls;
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
        }
    }
}
