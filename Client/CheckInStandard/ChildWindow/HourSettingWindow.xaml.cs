using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Regions;

namespace CheckInStandard.ChildWindow
{
    /// <summary>
    /// Dialog that shows the "HourSetting" region: its content is the view model registered with that region,
    /// which the list screen has prepared before opening this window.
    /// </summary>
    public partial class HourSettingWindow : Window
    {
        public HourSettingWindow()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<IRegionManager>().GetViews("HourSetting").FirstOrDefault();
        }
    }
}
