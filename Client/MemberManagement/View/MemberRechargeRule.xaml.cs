/*
 * Manages recharge promotions; the only code here binds a new MemberRechargeRuleVm as the
 * DataContext.
 */
using System.Windows.Controls;
using MemberManagement.ViewModel;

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
            DataContext = new MemberRechargeRuleVm();
        }
    }
}
