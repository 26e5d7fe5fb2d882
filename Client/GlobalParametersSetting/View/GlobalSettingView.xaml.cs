using System.Windows.Controls;
using GlobalParametersSetting.ViewModel;
using Microsoft.Practices.Unity;

namespace GlobalParametersSetting.View
{
    /// <summary>
    /// The global parameter settings screen: one editor per parameter, chosen by the editor view model's type.
    /// </summary>
    public partial class GlobalSettingView : UserControl
    {
        public GlobalSettingView(IUnityContainer container)
        {
            InitializeComponent();
            DataContext = new GlobalSettingVm(container);
        }
    }
}
