/*
 * Builds a settings view whose DataContext is a PoliceConfigViewModel created from the type and
 * hotel code given to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.PoliceSetting
{
    /// <summary>
    /// PoliceConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PoliceConfig : UserControl
    {
        public PoliceConfigViewModel _vm;

        public PoliceConfig(string policetype, string hotelcode)
        {
            InitializeComponent();
            // The view model gets both values through its constructor, not through property
            // setters.
            _vm = new PoliceConfigViewModel(policetype, hotelcode);
            DataContext = _vm;
        }
    }
}
