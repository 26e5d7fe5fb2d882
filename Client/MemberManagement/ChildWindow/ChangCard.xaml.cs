/*
 * Code-behind for the card-change dialog. Init must be called before saving, since it creates
 * ChangCardViewModel, hands it the MemberAndGuest and sets it as DataContext; Save closes the
 * window with _isRef true only when UpdateChangedCard succeeds.
 */
using MemberManagement.ViewModel;

namespace MemberManagement.ChildWindow
{
    using System.Windows;

    using Model.UserModels;

    using Telerik.Windows.Controls;

    /// <summary>
    /// 换卡
    /// </summary>
    public partial class ChangCard : RadWindow
    {
        /// <summary>
        ///     窗口是否关闭
        /// </summary>
        public bool _isRef = false;

        private ChangCardViewModel _changCardViewModel;


        public ChangCard()
        {
            this.InitializeComponent();
        }

        private void SaveButton(object sender, RoutedEventArgs e)
        {
            // On failure the window stays open and _isRef keeps its value.
            if (_changCardViewModel.UpdateChangedCard())
            {
                _isRef = true;
                this.Close();
            }
        }

        /// <summary>
        ///     取消事件
        /// </summary>
        private void ButtonCanel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cancel does not touch _isRef, so it stays false.
            this.Close();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="memberAndGuest"></param>
        public void Init(MemberAndGuest memberAndGuest)
        {
            _changCardViewModel = new ChangCardViewModel();
            this.DataContext = _changCardViewModel;
            _changCardViewModel.MemberAndGuest = memberAndGuest;

        }
    }
}
