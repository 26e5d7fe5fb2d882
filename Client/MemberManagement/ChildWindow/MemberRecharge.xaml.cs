/*
 * Shows a Telerik window for topping up a member's balance, backed by a MemberRechargeViewModel
 * that Init creates and binds. Init must run before any handler fires, because every handler
 * dereferences _vm. The window closes with _isRef set in two cases: Confirm saves successfully, or
 * a "RechargeAliClose" string arrives on the default Messenger. The caller reads _isRef after
 * Close to decide whether to refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using MemberManagement.ViewModel;
using Model.UserModels;
using Telerik.Windows.Controls;

namespace MemberManagement.ChildWindow
{
    /// <summary>
    /// 会员充值
    /// </summary>
    public partial class MemberRecharge : RadWindow
    {
        /// <summary>
        ///     充值成功,调用方需刷新
        /// </summary>
        public bool _isRef = false;

        private MemberRechargeViewModel _vm;

        public MemberRecharge()
        {
            this.InitializeComponent();
            // The registration is keyed on this window, so Unregister(this) in the Closed handler
            // removes it.
            Messenger.Default.Register<string>(this, msg =>
            {
                if (msg == "RechargeAliClose")
                {
                    _isRef = true;
                    this.Close();
                }
            });
            // Closed fires however the window shuts, so the cleanup here covers both buttons and
            // the Messenger path.
            this.Closed += (s, e) =>
            {
                Messenger.Default.Unregister(this);
                if (_vm != null)
                {
                    // _vm is still null if the window closes before Init has run.
                    _vm.CloseThread("会员读卡充值线程");
                }
            };
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void Init(MemberAndGuest memberAndGuest)
        {
            _vm = new MemberRechargeViewModel();
            _vm.MemberAndGuest = memberAndGuest;
            this.DataContext = _vm;
        }

        private void CardNoBox_KeyDown(object sender, KeyEventArgs e)
        {
            // ComputePresnetMoney runs only when Enter is pressed and the card-number lookup
            // returns true.
            if (e.Key == Key.Enter && _vm.GetMemberByCardNo())
            {
                _vm.ComputePresnetMoney();
            }
        }

        private void RechargeType_Checked(object sender, RoutedEventArgs e)
        {
            // Each radio button's Tag carries its recharge type, and Convert.ToInt32 turns a null
            // Tag into 0.
            _vm.RechargeType = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        private void RechargeMoney_LostFocus(object sender, RoutedEventArgs e)
        {
            _vm.ComputePresnetMoney();
        }

        private void AuthTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !string.IsNullOrWhiteSpace(_vm.AuthText))
            {
                _vm.AliOrWxinButton_Click();
            }
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            // RechargeType 2 is saved as 银行卡, and every other type is saved as 现金.
            var radio = _vm.RechargeType == 2 ? "银行卡" : "现金";
            if (_vm.SaveRecharge(radio))
            {
                _isRef = true;
                this.Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
