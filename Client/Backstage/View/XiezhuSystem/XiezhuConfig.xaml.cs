/*
 * Builds a settings view whose DataContext is a XiezhuConfigViewModel made from the address, user
 * name and password passed in.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.XiezhuSystem
{
    /// <summary>
    /// XiezhuConfig.xaml 的交互逻辑
    /// </summary>
    public partial class XiezhuConfig : UserControl
    {
        /// <summary>
        /// This field is named differently from the _vm fields of the sibling views; callers must
        /// use this name.
        /// </summary>
        public XiezhuConfigViewModel _xzcvm;

        public XiezhuConfig(string url, string username, string password)
        {
            InitializeComponent();
            _xzcvm = new XiezhuConfigViewModel(url, username, password);
            DataContext = _xzcvm;
        }
    }
}
