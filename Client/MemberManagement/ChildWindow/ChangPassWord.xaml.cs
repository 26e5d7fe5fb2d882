/*
 * Dialog for changing a member's password. Init must run before saving, because it creates the
 * view model, makes it the DataContext and gives it the member. SaveButton passes the three
 * password boxes and the forget-password check to UpdateChangedCard. When that succeeds, it sets
 * _isRef and closes.
 */
using Common.Event;
using MemberManagement.ViewModel;
using Model.CommonModels;
using Model.UserModels;
using System.Windows;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 修改会员个人密码弹出框
    /// </summary>
    public partial class ChangPassWord
    {

        /// <summary>
        /// This is set to true only after UpdateChangedCard succeeds, and nothing here resets it.
        /// </summary>
        public bool _isRef = false;
        private ChangPasswrodViewModel _changedPwdViewModel;


        public ChangPassWord()
        {
            InitializeComponent();
        }

        public void Init(MemberAndGuest memberAndGuest)
        {
            _changedPwdViewModel=new ChangPasswrodViewModel();
            this.DataContext = _changedPwdViewModel;
            _changedPwdViewModel.MemberAndGuest = memberAndGuest;
            
        }

        private void IsForgetPwd_OnChecked(object sender, RoutedEventArgs e)
        {

        }

        private void SaveButton(object sender, RoutedEventArgs e)
        {

            bool isForgetPwd = false;
            // IsChecked is a nullable bool, so both unchecked and null count as not forgotten.
            if (this.isForgetPwd.IsChecked == true)
            {
                isForgetPwd = true;
            }
            if (_changedPwdViewModel.UpdateChangedCard(this.oldPwdBox.Password,this.newPwdBox.Password,this.newPwdBoxAagin.Password,isForgetPwd))
            {
                this._isRef = true;
                this.Close();
            }
        }

        private void ButtonCanel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
