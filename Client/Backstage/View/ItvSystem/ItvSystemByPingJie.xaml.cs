/*
 * Builds a settings view whose DataContext is a ThirdSystemPageVM carrying the address, port,
 * chain id and group id given to the constructor.
 */
using System.Windows.Controls;
using Backstage.ViewModel;

namespace Backstage.View.ItvSystem
{
    /// <summary>
    /// ItvSystemByPingJie.xaml 的交互逻辑
    /// </summary>
    public partial class ItvSystemByPingJie : UserControl
    {
        public ThirdSystemPageVM _vm;

        public ItvSystemByPingJie(string url, string port, string chainID, string groupID)
        {
            InitializeComponent();
            // ChainID and GroupID are set only by this variant, alongside url and Port.
            _vm = new ThirdSystemPageVM { url = url, Port = port, ChainID = chainID, GroupID = groupID };
            DataContext = _vm;
        }
    }
}
