/*
 * Lets the user pick two or more postings of the same business item from a filtered list and merge
 * them into one posting on the server. The constructor drops postings that may not be merged and
 * keeps a second collection as the search baseline, so SearchComm always filters from the full
 * set. MergeCom gathers the checked rows, checks them and switches the view from the grid to a
 * confirm state, with Money preset to their total. SaveAcc then sends the merged posting and the
 * list of source postings. CancleCom switches back to the grid. The visibility properties drive
 * which part of the window is shown.
 */
using Common;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Reception.AccountsProcessView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Reception.ViewModel
{
    public class MergeAccVM : Common.ViewModelBase.BaseViewModel
    {
        #region MyRegion
        /// <summary>
        /// Set to true once the save call returns without throwing, whatever result text it gave;
        /// nothing in this class reads it.
        /// </summary>
        public bool isSure = false;
        private bool _IsShowOkBtn;
        private bool _isShowGridView = true;
        private Visibility _isShowMergeBtn;
        private Visibility _isShowCancle = Visibility.Collapsed;
        /// <summary>
        /// Preset by MergeCom to the sum of the selected amounts and reset to 0 by CancleCom; the
        /// user may edit it before saving.
        /// </summary>
        private decimal _Money=0;
        private string _Remark;
        private string _SearchText;
        /// <summary>
        /// Filled only by MergeCom from the checked rows; SaveAcc uses it as it was left.
        /// </summary>
        private List<Accounts> _SelectAccountslist;
        private ObservableCollection<Accounts> _Accountslist;
        /// <summary>
        /// Search baseline, taken once in the constructor. Because the search filters from here and
        /// not from AccountsList, repeated searches do not narrow each other.
        /// </summary>
        private ObservableCollection<Accounts> _OriAccountslist;
        private Accounts _selectAccounts;
        #endregion
        public MergeAccVM(ObservableCollection<Accounts> accountsList)
        {
            // Keeps a posting only if InvoicState is not "1", _red is not 1, IsAuto is not "yes"
            // and its business type is none of the six listed codes. Rows that fail any one test
            // never appear and so can never be merged.
            List<Accounts> accountslist = accountsList.Copy().Where(cc => cc.InvoicState != "1" && cc._red != 1 && cc.IsAuto != "yes" && cc._business_type != "YW-JS-SK-WXinPay" &&
            cc._business_type != "YW-JS-TK-WeChatPay" && cc._business_type != "YW-JS-SK-AliPay" && cc._business_type != "YW-JS-TK-AliPay" && cc._business_type!= "YW-JS-YJ-AliPay" && cc._business_type != "YW-JS-YJ-WXinPay").ToList();
            accountslist.ForEach(p => AccountsList.Add(p));
            // Taken after AccountsList is filled, so the baseline holds exactly the filtered rows.
            OriAccountslist = AccountsList.Copy();
        }

        public bool IsShowOkBtn
        {
            get
            {
                return _IsShowOkBtn;
            }
            set
            {
                _IsShowOkBtn = value;
                RaisePropertyChanged("IsShowOkBtn");
            }
        }

        public bool isShowGridView
        {
            get
            {
                return _isShowGridView;
            }
            set
            {
                _isShowGridView = value;
                RaisePropertyChanged("isShowGridView");
            }
        }

        public Visibility isShowCancle
        {
            get
            {
                return _isShowCancle;
            }
            set
            {
                _isShowCancle = value;
                RaisePropertyChanged("isShowCancle");
            }
        }

        public Visibility isShowMergeBtn
        {
            get
            {
                return _isShowMergeBtn;
            }
            set
            {
                _isShowMergeBtn = value;
                RaisePropertyChanged("isShowMergeBtn");
            }
        }

        public decimal Money
        {
            get
            {
                return _Money;
            }
            set
            {
                _Money = value;
                RaisePropertyChanged("Money");
            }
        }
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                _Remark = value;
                RaisePropertyChanged("Remark");
            }
        }
        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {
                _SearchText = value;
                RaisePropertyChanged("SearchText");
            }
        }
        /// <summary>
        /// 选中需要合并账务集合
        /// </summary>
        public List<Accounts> SelectAccountsList
        {
            get
            {
                if (_SelectAccountslist == null)
                {
                    _SelectAccountslist = new List<Accounts>();
                }
                return _SelectAccountslist;
            }
            set
            {
                _SelectAccountslist = value;
                RaisePropertyChanged("SelectAccountsList");
            }
        }
        /// <summary>
        /// 账务账务集合
        /// </summary>
        public ObservableCollection<Accounts> AccountsList
        {
            get
            {
                if (_Accountslist == null)
                {
                    _Accountslist = new ObservableCollection<Accounts>();
                }
                return _Accountslist;
            }
            set
            {
                _Accountslist = value;
                RaisePropertyChanged("AccountsList");
            }
        }
        /// <summary>
        /// 原始账务集合
        /// </summary>
        public ObservableCollection<Accounts> OriAccountslist
        {
            get
            {
                if (_OriAccountslist == null)
                {
                    _OriAccountslist = new ObservableCollection<Accounts>();
                }
                return _OriAccountslist;
            }
            set
            {
                _OriAccountslist = value;
                RaisePropertyChanged("OriAccountslist");
            }
        }
        public Accounts SelectAccounts
        {
            get
            {
                if (_selectAccounts == null)
                {
                    _selectAccounts = new Accounts();
                }
                return _selectAccounts;
            }
            set
            {
                _selectAccounts = value;
                RaisePropertyChanged("SelectAccounts");
            }
        }
        //保存账务合并
        public DelegateCommand SaveAcc
        {
            get
            {
                // A new command object is built on every read; CanExecSaveCommand always returns
                // true, so the button is never disabled by the command.
                return new DelegateCommand(new Action(ExecSaveCommand), new Func<bool>(CanExecSaveCommand));
            }
        }
        //保存账务合并（执行）
        private void ExecSaveCommand()
        {
            // Checked again here because SelectAccountsList is only set by MergeCom; without that
            // step it is empty and saving is refused.
            if (SelectAccountsList.Count() < 2)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择合并的账务！"});
            }
            else
            {
                    THAccounts accounts = new THAccounts();
                    // The merged posting reuses the id and number of the first selected posting.
                    accounts._id = SelectAccountsList[0]._id;
                    accounts._no = SelectAccountsList[0]._no;
                    accounts._hotel_code = (User.GetHotel()._hotel_code);
                    accounts._remark = Remark;
                    accounts._money = Money;
                    // Room nights add up, e.g. selected rows with 1 and 2 nights give a merged
                    // posting of 3 nights.
                    accounts._room_night_no = SelectAccountsList.Sum(cc => cc._room_night_no);
                    // The detail text records how many postings were merged and the business name
                    // of the first one; MergeCom has already made sure that all of them share that
                    // name.
                    accounts._business_detail = $"原有【{SelectAccountsList.Count()}】笔【{SelectAccountsList.First().BusinessName}】账务合并";


                List<THAccounts> mergeLists = new List<THAccounts>();
                THAccounts mergeList = null;
                
                // Each source posting is sent with only its id, hotel code and number, which is
                // all the server call gets about the merged rows.
                foreach (Accounts acc in SelectAccountsList)
                {
                    mergeList = new THAccounts();
                    mergeList._id = acc._id;
                    mergeList._hotel_code = acc._hotel_code;
                    mergeList._no = acc._no;
                    mergeLists.Add(mergeList);
                }

                try
                {
                    string ss = HotelConnect.SaveMergeAcc(accounts, mergeLists.ToArray());
                    // Success is judged only by an exact match with the fixed success text; any
                    // other returned text shows the failure message and leaves the window open.
                    if (ss.Equals("成功"))
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "合并账务成功！" });
                        // Closes the window through the messenger, addressed to MergeAccWindow by
                        // type, and only on success.
                        Messenger.Default.Send<string, MergeAccWindow>("CloseMergeAccWindow");
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "合并账务失败！" });
                    }
                    isSure = true;
                }
                catch (Exception ex)
                {
                    // A thrown exception shows its message and leaves isSure unchanged.
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ex.Message });
                }
            }

        }
        private bool CanExecSaveCommand()
        {
            return true;
        }
        //合并账务校验
        public DelegateCommand MergeCom
        {
            get
            {
                return new DelegateCommand(new Action(ExecMergeCommand), new Func<bool>(CanExecMergeCommand));
            }
        }
        //合并账务校验（执行）
        private void ExecMergeCommand()
        {
            // Reads IsChecked on the rows shown now, so rows hidden by a search are not part of
            // the selection.
            SelectAccountsList = AccountsList.Where(cc => cc.IsChecked).ToList();
            if (SelectAccountsList.Count() == 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请先选择账务进行合并！" });
                
            }
            else if(SelectAccountsList.Count() == 1)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "合并账务条数必须大于等于2！" });
                
            }
            else
            {
                string mergeType = SelectAccountsList.First().BusinessName;
                // All selected rows must carry the first row's BusinessName; e.g. three rows where
                // one differs give 2 ≠ 3 and the merge is refused.
                if (SelectAccountsList.Where(cc => cc.BusinessName == mergeType).Count() != SelectAccountsList.Count())
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "只能合并相同营业项目类型的账务！" });
                }
                else
                {
                    IsShowOkBtn = true;
                    isShowGridView = false;
                    isShowMergeBtn = Visibility.Collapsed;
                    isShowCancle = Visibility.Visible;
                    // Sum of the selected amounts, e.g. 100 and 50.5 give 150.5; this becomes the
                    // editable merged amount.
                    Money = Convert.ToDecimal(SelectAccountsList.Sum(cc => cc._money));
                }
            }
                

        }
        private bool CanExecMergeCommand()
        {
            return true;
        }
        //取消合并账务
        public DelegateCommand CancleCom
        {
            get
            {
                return new DelegateCommand(new Action(ExecCancleCommand), new Func<bool>(CanExecCancleCommand));
            }
        }
        //取消合并账务（执行）
        private void ExecCancleCommand()
        {
            // Restores the grid and merge button but keeps SelectAccountsList; SaveAcc is hidden
            // again via IsShowOkBtn.
            isShowGridView = true;
            isShowMergeBtn = Visibility.Visible;
            isShowCancle = Visibility.Collapsed;
            IsShowOkBtn = false;
            Money = 0;
        }
        private bool CanExecCancleCommand()
        {
            return true;
        }
        //搜索账务事件
        public DelegateCommand SearchComm
        {
            get
            {
                return new DelegateCommand(new Action(ExecSaearchCommand), new Func<bool>(CanExecSearchCommand));
            }
        }
        //搜索账务事件（执行）
        private void ExecSaearchCommand()
        {
            // With empty search text the cleared collection is then replaced by a new copy of the
            // baseline, so bindings get the new instance through the property change.
            AccountsList.Clear();
            if (string.IsNullOrEmpty(SearchText))
            {
                AccountsList = OriAccountslist.Copy();
            }
            else
            {
                // Contains is a case-sensitive match on BusinessName only.
                List<Accounts> accountslist = OriAccountslist.Copy().Where(cc => cc.BusinessName.Contains(SearchText)).ToList();
                accountslist.ForEach(p => AccountsList.Add(p));
            }
        }
        private bool CanExecSearchCommand()
        {
            return true;
        }
    }
}
