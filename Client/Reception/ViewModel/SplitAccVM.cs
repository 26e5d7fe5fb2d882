/*
 * Splits one account entry into several smaller entries for a split dialog and saves the result.
 * The constructor filters the caller's entries down to those that may be split and preselects the
 * first. SplitAccount divides the selected entry's amount into SplitNum parts, and SplitMoneyAgain
 * redistributes the rest after the user edits one part. The SaveAcc command checks that the parts
 * sum to the original amount before sending both to HotelConnect.SaveSplitAcc. LastNum holds the
 * amount that the latest split placed in the last part.
 */
using Common;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Reception.AccountsProcessView;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Reception.ViewModel
{
    public class SplitAccVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// The split defaults to two parts. SplitAccount and the save command reject a count larger
        /// than the whole-number part of the selected amount.
        /// </summary>
        private int _SplitNum = 2;
        private string _LastNum;
        /// <summary>
        /// Set by ExecSaveCommand once a save has been attempted, whether it succeeded, failed or
        /// threw. The validation returns before that point leave it unchanged.
        /// </summary>
        public bool isSure = false;
        #region 构造
        /// <summary>
        /// Entries are kept when InvoicState is not "1", _red is not 1, IsAuto is not "yes" and
        /// _business_type is none of the six listed payment types. Kept items are added one by one,
        /// so the existing AccountsList instance raises collection-change events instead of being
        /// replaced.
        /// </summary>
        public SplitAccVM(ObservableCollection<Accounts> accountsList)
        {
            //此处根据主窗体的账务，获取可拆分账务，并放入accountslist
            accountsList.Copy().Where(cc => cc.InvoicState != "1" && cc._red != 1 && cc.IsAuto != "yes" && cc._business_type != "YW-JS-SK-WXinPay" && cc._business_type != "YW-JS-TK-WeChatPay" && cc._business_type != "YW-JS-SK-AliPay" && cc._business_type != "YW-JS-TK-AliPay" && cc._business_type != "YW-JS-YJ-AliPay" && cc._business_type != "YW-JS-YJ-WXinPay").ToList().ForEach(p => AccountsList.Add(p));
            // With no splittable entries nothing is assigned, and SelectAccounts returns the empty
            // Accounts that its getter creates.
            if (AccountsList.Count() > 0)
            {
                SelectAccounts = AccountsList.First();
            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// 拆分笔数
        /// </summary>
        public int SplitNum { get => _SplitNum; set { _SplitNum = value; RaisePropertyChanged("SplitNum"); } }
        /// <summary>
        /// 尾数
        /// </summary>
        public string LastNum { get => _LastNum; set { _LastNum = value; RaisePropertyChanged("LastNum"); } }
        /// <summary>
        /// 账务集合
        /// </summary>
        ObservableCollection<Accounts> _Accountslist;
        /// <summary>
        /// 账务集合
        /// </summary>
        public ObservableCollection<Accounts> AccountsList
        {
            get
            {
                if (_Accountslist == null)
                    _Accountslist = new ObservableCollection<Accounts>();
                return _Accountslist;
            }
            set { _Accountslist = value; RaisePropertyChanged("AccountsList"); }
        }
        /// <summary>
        /// 所选账务
        /// </summary>
        Accounts _selectAccounts;
        /// <summary>
        /// 所选账务
        /// </summary>
        public Accounts SelectAccounts
        {
            get
            {
                // The getter never returns null, so SplitAccount and ExecSaveCommand read _no and
                // _money without a null check on the selection itself.
                if (_selectAccounts == null)
                    _selectAccounts = new Accounts();
                return _selectAccounts;
            }
            set { _selectAccounts = value; RaisePropertyChanged("SelectAccounts"); }
        }
        /// <summary>
        /// 拆分账务集合
        /// </summary>
        ObservableCollection<THAccounts> _SplitAccountslist;
        /// <summary>
        /// 拆分账务集合
        /// </summary>
        public ObservableCollection<THAccounts> SplitAccountslist
        {
            get
            {
                if (_SplitAccountslist == null)
                    _SplitAccountslist = new ObservableCollection<THAccounts>();
                return _SplitAccountslist;
            }
            set { _SplitAccountslist = value; RaisePropertyChanged("SplitAccountslist"); }
        }
        /// <summary>
        /// 所选账务
        /// </summary>
        THAccounts _SelectedSplitAccounts;
        /// <summary>
        /// 所选账务
        /// </summary>
        public THAccounts SelectedSplitAccounts
        {
            get
            {
                if(_SelectedSplitAccounts == null)
                    _SelectedSplitAccounts = new THAccounts();
                return _SelectedSplitAccounts;
            }
            set { _SelectedSplitAccounts = value; RaisePropertyChanged("SelectedSplitAccounts"); }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 账务拆分事件
        /// </summary>
        public void SplitAccount()
        {
            if(string.IsNullOrEmpty(SelectAccounts._no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择要拆分的账务！" });
                return;
            }
            // Only the whole-number part counts: 1.99 floors to 1 and is rejected, while 2.50
            // passes.
            if (Math.Floor((double)SelectAccounts._money.Value) < 2)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分账务金额不能小于2！" });
                return;
            }
            // Keeping SplitNum at or below the floored amount makes every base part at least 1.
            // For 10.50, at most 10 parts are allowed.
            if (SplitNum > Math.Floor((double)SelectAccounts._money.Value))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分笔数不能超过" + Math.Floor((double)SelectAccounts._money.Value) + "！" });
                return;
            }
            SplitAccountslist.Clear();
            double money = Math.Floor((double)SelectAccounts._money.Value);
            // For example, 10.50 split into 3 gives money 10, mok = floor(10/3) = 3 and ll = 3 +
            // 10.50 − 9 = 4.50. The parts are 3, 3 and 4.50, which sum back to the original,
            // fraction included.
            double mok = Math.Floor(money / SplitNum);

            double ll = mok + (double)SelectAccounts._money.Value - (mok * SplitNum);
            LastNum = ll.ToString();

            for (int i = 0; i < SplitNum; i++)
            {
                THAccounts ookcc = new THAccounts();

                // Only the last part keeps the original's _room_night_no; every other part gets 0.
                ookcc._room_night_no = 0;
                // Every part gets the same description, naming the original amount, its business
                // name and the number of parts.
                ookcc._business_detail = "原有【" + SelectAccounts._money + "】的【" + SelectAccounts.BusinessName + "】拆分为【" + SplitNum + "】笔账务";



                if (i == SplitNum - 1)
                {
                    ookcc._money = Convert.ToDecimal(ll);
                    ookcc._room_night_no = SelectAccounts._room_night_no;
                    SplitAccountslist.Add(ookcc);
                }
                else
                {
                    ookcc._money = Convert.ToDecimal(mok);
                    SplitAccountslist.Add(ookcc);
                }
            }
        }
        /// <summary>
        /// 二次拆分事件
        /// </summary>
        /// <param name="index">所改变数据索引</param>
        /// <param name="money">新金额</param>
        public void SplitMoneyAgain(int index, decimal money)
        {
            // Parts before index are left as they are, so only the parts after the edited one
            // absorb the difference.
            SplitAccountslist[index]._money = money;
            // The sum of the parts up to and including the edited one decides the case. Below the
            // original amount, the later parts are redistributed. Equal to it, the later parts are
            // cleared. Above it, nothing after the edit changes.
            if (SplitAccountslist.Take(index + 1).Sum(cc => cc._money) < SelectAccounts._money && SplitAccountslist.Take(index + 1).Sum(cc => cc._money) != SelectAccounts._money)
            {
                // For example, with an original of 10.50 and three parts, setting part 0 to 5
                // gives mm = 5.50 spread over 2 parts. Then ll = floor(2.75) = 2 and kk = 2 + 5.50
                // − 4 = 3.50, so the parts become 5, 2 and 3.50.
                double mm = Convert.ToDouble(SelectAccounts._money - SplitAccountslist.Take(index + 1).Sum(cc => cc._money));
                double ll = Math.Floor(mm / (SplitAccountslist.Count - index - 1));
                double kk = ll + mm - (ll * (SplitAccountslist.Count - index - 1));
                LastNum = kk.ToString();
                for (int i = index + 1; i < SplitAccountslist.Count; i++)
                {
                    if (i == SplitAccountslist.Count - 1)
                        SplitAccountslist[i]._money = Convert.ToDecimal(kk);
                    else
                        SplitAccountslist[i]._money = Convert.ToDecimal(ll);
                }
            }
            else if (SplitAccountslist.Take(index + 1).Sum(cc => cc._money) == SelectAccounts._money)
            {
                // Once the edited prefix already equals the original amount, every later part
                // becomes 0 so the total still balances.
                for (int i = index + 1; i < SplitAccountslist.Count; i++)
                    SplitAccountslist[i]._money = 0;
                LastNum = "0";
            }
        }
        #endregion
        #region 命令绑定
        public DelegateCommand SaveAcc
        {
            // A new DelegateCommand is built on every read. CanExecSaveCommand always allows
            // execution, so all checks happen inside ExecSaveCommand.
            get { return new DelegateCommand(ExecSaveCommand, CanExecSaveCommand); }
        }

        private void ExecSaveCommand()
        {
            // SplitAccount's checks are repeated here because the selection or SplitNum may have
            // changed since the parts were generated.
            if (string.IsNullOrEmpty(SelectAccounts._no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请先选择要拆分的账务！" });
                return;
            }
            if (Math.Floor((double)SelectAccounts._money.Value) < 2)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分账务金额不能小于2！" });
                return;
            }
            if (SplitNum > Math.Floor((double)SelectAccounts._money.Value))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分笔数不能超过" + Math.Floor((double)SelectAccounts._money.Value) + "！" });
                return;
            }
            // This catches part sets left unbalanced by manual edits, such as a prefix that
            // exceeds the original, which SplitMoneyAgain does not correct.
            if (SelectAccounts._money != SplitAccountslist.Sum(cc => cc._money))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分账务不平！" });
                return;
            }
            // The parent record carries only the hotel code plus the original's id, number, amount
            // and description; the parts are sent alongside as an array.
            THAccounts parm = new THAccounts
            {
                _hotel_code = User.GetHotel()._hotel_code,
                _id = SelectAccounts._id,
                _money = SelectAccounts._money,
                _no = SelectAccounts._no,
                _business_detail = SelectAccounts._business_detail,
            };
            try
            {
                string result = HotelConnect.SaveSplitAcc(parm, SplitAccountslist.ToArray());

                if (Constants.SUCCESS.Equals(result))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分账务成功！" });
                    // The close request goes through the MvvmLight Messenger to recipients
                    // registered for SplitAccWindow, so this view model holds no reference to the
                    // window.
                    Messenger.Default.Send<string, SplitAccWindow>("CloseSplitAccWindow");
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "拆分账务失败！" });
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the save call are shown as a message and are not rethrown.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
            isSure = true;
        }

        private bool CanExecSaveCommand()
        {
            return true;
        }
        #endregion
    }
}
