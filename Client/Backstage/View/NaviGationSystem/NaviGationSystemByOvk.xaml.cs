/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM holding only the address and
 * port passed to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.NaviGationSystem
{
    /// <summary>
    /// NaviGationSystemByOvk.xaml 的交互逻辑
    /// </summary>
    public partial class NaviGationSystemByOvk : UserControl
    {
        public ThirdSystemPageVM _vm;

        public NaviGationSystemByOvk(string url, string port)
        {
            InitializeComponent();
            // No other view model fields are set here.
            _vm = new ThirdSystemPageVM { url = url, Port = port };
            DataContext = _vm;
        }
    }
}
