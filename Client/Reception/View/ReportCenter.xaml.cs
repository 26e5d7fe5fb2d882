/*
 * Report-center view whose view model gets the Unity container and the Prism region manager passed
 * in.
 */
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Reception.ViewModel;

namespace Reception.View
{
    /// <summary>
    /// 报表中心
    /// </summary>
    public partial class ReportCenter : UserControl
    {
        public ReportCenter(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            DataContext = new ReportCenterVM(container, regionManager);
        }
    }
}
