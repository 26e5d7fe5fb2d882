/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM holding only the address and
 * port passed in.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.ItvSystem
{
    /// <summary>
    /// ItvSystemByShiGuang.xaml 的交互逻辑
    /// </summary>
    public partial class ItvSystemByShiGuang : UserControl
    {
        public ThirdSystemPageVM _vm;

        public ItvSystemByShiGuang(string url, string port)
        {
            InitializeComponent();
            // No other view model fields are set here.
            _vm = new ThirdSystemPageVM { url = url, Port = port };
            DataContext = _vm;
        }
    }
}
