/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM carrying the address, port and
 * local address given to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemByShiGuang.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemByShiGuang : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemByShiGuang(string url, string port, string localAddress)
        {
            InitializeComponent();
            // LocalAddress is the extra value this variant takes on top of the address and port.
            _vm = new ThirdSystemPageVM { url = url, Port = port, LocalAddress = localAddress };
            DataContext = _vm;
        }
    }
}
