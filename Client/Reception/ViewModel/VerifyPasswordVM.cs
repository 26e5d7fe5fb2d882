/*
 * Verifies a member's password for an account order and allows at most three failed attempts. The
 * constructor stores the order and clears the entry, the failure count, the error tip and the
 * order's IsVerifyPassword flag. Each OkClick call queries members by the order's member account
 * number and the entered password. It then updates the count and the tip, writes the outcome into
 * the shared order's flag and returns that flag.
 */
using Common;
using Common.Event;
using Common.Util;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.NavigationMode;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.PrintModel;
using Reception.View;
using System;
using System.Collections.ObjectModel;


namespace Reception.ViewModel
{
    public class VerifyPasswordVm : BaseViewModel
    {

        #region --属性--
        private AccountsOrder _accountsOrders;
        /// <summary>
        /// 当前选中的账单信息
        /// </summary>
        public AccountsOrder AccountsOrders
        {
            get
            {
                // If the constructor is handed null, the getter substitutes an empty order, so
                // InitData and OkClick still have an object to write the flag to.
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
        private ObservableCollection<MemberClient> _memberClientList;
        /// <summary>
        /// 会员信息列表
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



        private string _password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }
        /// <summary>
        /// Counts failed attempts since construction; nothing here resets it, so after three
        /// failures this instance stays locked for its lifetime.
        /// </summary>
        private int _num;
        /// <summary>
        /// 错误数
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
        private string _errorTip;
        /// <summary>
        /// 错误提示信息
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

        #region --命令--
        #region --构造函数--

        public VerifyPasswordVm(AccountsOrder accountsorder)
        {
            AccountsOrders = accountsorder;
            InitData();

        }
        private void InitData()
        {
            Password = "";
            Num = 0;
            // Clears any verification left on the same order by an earlier check, so a fresh
            // dialog starts unverified.
            AccountsOrders.IsVerifyPassword = false;
            ErrorTip = "";
        }
        #endregion

        #region ---保存命令命令处理---
        public bool OkClick()
        {
            TUMember tUMember = new TUMember()
            {
                _acc_no = AccountsOrders._member_acc_no,
                _password = Password
            };
            // The server matches the password: the member comes back only when it is right. An
            // empty entry sets no filter, so it never counts as a match.
            MemberClientList = ServiceConnect.UserConnect.QueryUMember(tUMember);
            // A null result skips every branch: the count and tip stay unchanged, and the returned
            // flag keeps its previous value.
            if (MemberClientList != null)
            {
                bool matched = !string.IsNullOrEmpty(Password) && MemberClientList.Count > 0;
                // The Num < 3 guard means that once three failures are recorded, every later call
                // falls to the last branch and returns false, even with the right password.
                if (!matched && Num < 3)
                {
                    Num = Num + 1;
                    if (Num >= 3)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "密码验证失败！" });
                        AccountsOrders.IsVerifyPassword = false;
                    }
                    else
                    {
                        // Example: the first failure makes Num 1, so the tip reads "2" attempts
                        // left; the second leaves "1"; the third shows the failure message
                        // instead.
                        ErrorTip = "密码错误,还剩" + Convert.ToString(3 - Num) + "次,请重新输入!";
                        AccountsOrders.IsVerifyPassword = false;
                    }
                }
                else if (matched && Num < 3)
                {
                    AccountsOrders.IsVerifyPassword = true;
                }
                else
                {
                    AccountsOrders.IsVerifyPassword = false;
                }
            }

            // Returns the stored flag rather than the local match result, which is what the caller
            // sees in the null-query case.
            return AccountsOrders.IsVerifyPassword;
        }
        #endregion
        #endregion
    }


}
