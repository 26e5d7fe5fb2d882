/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM holding only the address and
 * port passed in. This constructor sets no other fields of the view model.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemByShengYuan.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemByShengYuan : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemByShengYuan(string url, string port)
        {
            InitializeComponent();
            // No database, user or password values are given here, unlike the variant that also
            // takes those.
            _vm = new ThirdSystemPageVM { url = url, Port = port };
            DataContext = _vm;
        }
    }
}
