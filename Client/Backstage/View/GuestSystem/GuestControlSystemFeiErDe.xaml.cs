/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM holding just the address and
 * port given to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemFeiErDe.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemFeiErDe : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemFeiErDe(string url, string port)
        {
            InitializeComponent();
            // Only url and Port are set here.
            _vm = new ThirdSystemPageVM { url = url, Port = port };
            DataContext = _vm;
        }
    }
}
