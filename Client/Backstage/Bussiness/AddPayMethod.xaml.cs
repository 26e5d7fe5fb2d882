/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace Backstage.Bussiness
{
    /// <summary>
    /// AddPayMethod.xaml 的交互逻辑
    /// </summary>
    public partial class AddPayMethod : UserControl
    {
        public AddPayMethod()
        {
            InitializeComponent();
        }
    }
}
