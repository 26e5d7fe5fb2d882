using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using SmsManagement.ViewModel;

namespace SmsManagement.View
{
    /// <summary>The SMS centre: its pages (home, search, templates, business settings, account) open as tabs.</summary>
    public partial class SmsMainView : UserControl
    {
        public SmsMainView(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            DataContext = new SmsMainViewModel(unity, region);
        }
    }
}
