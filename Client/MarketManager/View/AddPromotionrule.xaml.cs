/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;

namespace MarketManager.View
{
    /// <summary>
    /// AddPromotionrule.xaml 的交互逻辑
    /// </summary>
    public partial class AddPromotionrule : UserControl
    {
        public AddPromotionrule()
        {
            InitializeComponent();
        }
    }
}
