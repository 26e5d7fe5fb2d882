/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM carrying the address, port and
 * local address passed to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemByZhongYiXing.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemByZhongYiXing : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemByZhongYiXing(string url, string port, string localAddress)
        {
            InitializeComponent();
            // LocalAddress is set alongside the address and port, like the other three-argument
            // variants.
            _vm = new ThirdSystemPageVM { url = url, Port = port, LocalAddress = localAddress };
            DataContext = _vm;
        }
    }
}
