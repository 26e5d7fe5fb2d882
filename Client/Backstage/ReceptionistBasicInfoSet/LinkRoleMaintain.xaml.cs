/*
 * Code-behind for a role maintenance view that builds a LinkRoleMaintainVm from the injected Unity
 * container and Prism region manager and binds it as the data context.
 */
using System.Windows;
using System.Windows.Controls;
using Backstage.ViewModel;
using Common.Control;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Telerik.Windows.Controls;

namespace Backstage.ReceptionistBasicInfoSet
{
    /// <summary>
    /// LinkRoleMaintain.xaml 的交互逻辑
    /// </summary>
    public partial class LinkRoleMaintain : UserControl
    {
        private LinkRoleMaintainVm _vm;
        public LinkRoleMaintain(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            _vm = new LinkRoleMaintainVm(container, regionManager);
            DataContext = _vm;
        }


    }
}
