using System.Windows.Controls;

namespace MemberManagement.View
{
    /// <summary>
    /// 充值活动管理
    /// </summary>
    public partial class MemberRechargeRule : UserControl
    {
        public MemberRechargeRule()
        {
            InitializeComponent();
        }
    }
}
