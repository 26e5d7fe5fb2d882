/*
 * Shows a Telerik window for reissuing a member card. Init binds a new ReissueCardViewModel
 * holding the given MemberAndGuest, and the close button closes the window without reporting any
 * result.
 */
using System.Windows;
using MemberManagement.ViewModel;
using Model.UserModels;
using Telerik.Windows.Controls;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 会员补卡
    /// </summary>
    public partial class ReissueCard : RadWindow
    {
        public ReissueCard()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Init(MemberAndGuest memberAndGuest)
        {
            this.DataContext = new ReissueCardViewModel { MemberAndGuest = memberAndGuest };
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
