/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 会员损失分析
    /// </summary>
    public partial class MemberLoss : UserControl
    {
        public MemberLoss()
        {
            InitializeComponent();
        }
    }
}
