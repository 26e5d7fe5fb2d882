/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM holding only the address and
 * port passed in. This constructor sets no other fields of the view model.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemByTianXiangYuan.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemByTianXiangYuan : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemByTianXiangYuan(string url, string port)
        {
            InitializeComponent();
            // Only url and Port are set here.
            _vm = new ThirdSystemPageVM { url = url, Port = port };
            DataContext = _vm;
        }
    }
}
