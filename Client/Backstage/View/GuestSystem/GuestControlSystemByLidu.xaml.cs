/*
 * Builds a settings view whose DataContext is a new ThirdSystemPageVM. The view model holds the
 * address, database name, user id, password and port passed to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.GuestSystem
{
    /// <summary>
    /// GuestControlSystemByLidu.xaml 的交互逻辑
    /// </summary>
    public partial class GuestControlSystemByLidu : UserControl
    {
        public ThirdSystemPageVM _vm;

        public GuestControlSystemByLidu(string url, string dataBase, string userid, string password, string port)
        {
            InitializeComponent();
            _vm = new ThirdSystemPageVM { url = url, DataBase = dataBase, Userid = userid, Password = password, Port = port };
            // The DataContext is set after InitializeComponent, so the bindings declared in the
            // XAML resolve against this view model.
            DataContext = _vm;
        }
    }
}
