/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace MarketManager.View
{
    /// <summary>
    /// AddAccrule.xaml 的交互逻辑
    /// </summary>
    public partial class AddAccrule : UserControl
    {
        public AddAccrule()
        {
            InitializeComponent();
        }
    }
}
