/*
 * Checks a member's password before check-in and records the outcome on the AccountsOrder it was
 * given. The constructor stores the order and clears the password, the failure counter, the error
 * tip and the order's verified flag. Each OkClick call queries members by the order's account
 * number and the typed password, then either sets the flag or counts a failure. After three
 * failures the flag stays false for the life of this view model.
 */
using System.Collections.ObjectModel;
using Common.Event;
using Common.ViewModelBase;
using Model.UserModels;
using Model.UserService;
using Model;
using Model.ServiceConnect;

namespace CheckIn.ViewModel
{
    public class VerifyPasswordCheckinVm : BaseViewModel
    {
        public VerifyPasswordCheckinVm(AccountsOrder accountsorder)
        {
            // The order is shared with the caller, so InitData clears its IsVerifyPassword flag: a
            // new dialog starts unverified even if the order passed an earlier check.
            AccountsOrders = accountsorder;
            InitData();
        }

        #region 初始化数据
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            Password = "";
            Num = 0;
            AccountsOrders.IsVerifyPassword = false;
            ErrorTip = "";
        }
        #endregion
        #region 确定按钮
        /// <summary>
        /// 确定
        /// </summary>
        public bool OkClick()
        {
            //检查验证密码
            // The server matches the password: the member comes back only when it is right. An
            // empty entry sets no filter, so it never counts as a match.
            var t = new TUMember { _acc_no = AccountsOrders._member_acc_no, _password = Password };
            // If the query returns null, no branch below runs and IsVerifyPassword keeps its
            // earlier value: false unless an earlier call succeeded.
            MemberClientList = UserConnect.QueryUMember(t);
            if (MemberClientList != null)
            {
                // An empty password counts as a miss whatever the returned count.
                bool matched = !string.IsNullOrEmpty(Password) && MemberClientList.Count > 0;
                // Num counts failures and stops at 3. Misses one and two set the tip to two tries
                // left, then one left. The third miss takes Num to 3 and shows a failure message
                // instead of a tip.
                if (!matched && Num < 3)
                {
                    Num++;
                    if (Num >= 3)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "密码验证失败！" });
                        AccountsOrders.IsVerifyPassword = false;
                    }
                    else
                    {
                        // The tries left are 3 - Num, so Num 1 gives 2.
                        ErrorTip = "密码错误,还剩" + System.Convert.ToString(3 - Num) + "次,请重新输入!";
                        AccountsOrders.IsVerifyPassword = false;
                    }
                }
                else if (matched && Num < 3)
                {
                    AccountsOrders.IsVerifyPassword = true;
                }
                else
                {
                    // Once Num is 3, every later call ends here, even with a correct password.
                    AccountsOrders.IsVerifyPassword = false;
                }
            }
            return AccountsOrders.IsVerifyPassword;
        }
        #endregion
        #region AccountsOrder
        private AccountsOrder _accountsOrders;
        /// <summary>
        /// The getter creates an empty order when the field is null, so callers never get null.
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                if (_accountsOrders == null)
                {
                    _accountsOrders = new AccountsOrder();
                }
                return _accountsOrders;
            }
            set
            {
                _accountsOrders = value;
                RaisePropertyChanged("AccountsOrders");
            }
        }
        #endregion
        #region 会员列表
        private ObservableCollection<MemberClient> _memberClientList;
        /// <summary>
        /// OkClick may store null here from the query. The next read then replaces it with an empty
        /// list.
        /// </summary>
        public ObservableCollection<MemberClient> MemberClientList
        {
            get
            {
                if (_memberClientList == null)
                {
                    _memberClientList = new ObservableCollection<MemberClient>();
                }
                return _memberClientList;
            }
            set
            {
                _memberClientList = value;
                RaisePropertyChanged("MemberClientList");
            }
        }
        #endregion
        #region 密码
        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }
        #endregion
        #region 重试次数
        private int _num;
        /// <summary>
        /// 重试次数
        /// </summary>
        public int Num
        {
            get { return _num; }
            set
            {
                _num = value;
                RaisePropertyChanged("Num");
            }
        }
        #endregion
        #region 错误提示
        private string _errorTip;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrorTip
        {
            get { return _errorTip; }
            set
            {
                _errorTip = value;
                RaisePropertyChanged("ErrorTip");
            }
        }
        #endregion
    }
}
