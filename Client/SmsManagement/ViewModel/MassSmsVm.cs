/*
 * Builds a bulk SMS recipient list and its content, then sends the message. The constructor loads
 * members with _member_state 1 into allmemberlist once. Selection commands add chips to
 * CustomerList and grow AllMemberList from that cache. Type "4" chips act as exclusions and are
 * filtered out again after each addition, and closing a chip shrinks or restores AllMemberList
 * according to its type. Picking a template fills SmsContent and NumMess, and the send command
 * validates, checks the SMS service, then posts AllMemberList with a MessBodyInfo header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Common.CommonView;
using Model.UserModels;
using Microsoft.Practices.Prism.Commands;
using Model.ServiceConnect;
using Common;
using GalaSoft.MvvmLight.Messaging;
using Common.Event;
using Model.UserService;

namespace SmsManagement.ViewModel
{
    public class MassSmsVm : BaseViewModel
    {
        /// <summary>
        /// Values match the numeric string passed to SelectCustomerCommand; 中介 and 会员类型 take the
        /// implicit values 3 and 4. They differ from the CustomerType codes stored on chips, e.g.
        /// 单位 (2) produces chips of type "3" and 中介 (3) chips of type "2".
        /// </summary>
        private enum CustomerTypeEnum
        {
            会员 = 1,
            单位 = 2,
            中介,
            会员类型
        }

        /// <summary>
        /// Chips chosen as recipients or exclusions: CustomerType "1" is the all-members chip, "2"
        /// and "3" come from the selection dialogs, and "4" marks an excluded account with
        /// ColorFlag 1.
        /// </summary>
        private ObservableCollection<MarketingCustomerModel> _CustomerList = new ObservableCollection<MarketingCustomerModel>();

        public ObservableCollection<MarketingCustomerModel> CustomerList
        {
            get { return _CustomerList; }
            set
            {
                _CustomerList = value;
                RaisePropertyChanged("CustomerList");
            }
        }


        private string _SmsContent;

        public string SmsContent
        {
            get { return _SmsContent; }
            set
            {
                _SmsContent = value;
                RaisePropertyChanged("SmsContent");
            }
        }

        /// <summary>
        /// The getter creates an empty list on first read, so callers never see null. Several
        /// methods replace the list with a filtered copy instead of editing it in place, which
        /// raises the change notification.
        /// </summary>
        private List<TUMember> _AllMemberList;
        /// <summary>
        /// 短信发送对象
        /// </summary>
        public List<TUMember> AllMemberList
        {
            get { return _AllMemberList ?? (_AllMemberList = new List<TUMember>()); }
            set
            {
                _AllMemberList = value;
                RaisePropertyChanged("AllMemberList");
            }
        }

        /// <summary>
        /// Every method that changes AllMemberList resets this to its count; DataCheck and the
        /// outgoing sendTotal read this value rather than the list.
        /// </summary>
        private int _CountMember;
        /// <summary>
        /// 发送人员数量
        /// </summary>
        public int CountMember
        {
            get { return _CountMember; }
            set
            {
                _CountMember = value;
                RaisePropertyChanged("CountMember");
            }
        }


        /// <summary>
        /// Template picked in the dialog; its id decides whether content and segment count are set,
        /// and its templateCode goes into the outgoing message.
        /// </summary>
        private MyTemplate _SelectMyTemplate;

        public MyTemplate SelectMyTemplate
        {
            get { return _SelectMyTemplate; }
            set
            {
                _SelectMyTemplate = value;
                RaisePropertyChanged("SelectMyTemplate");
            }
        }

        /// <summary>
        /// Number of SMS segments the content will take; GetSmsNum recalculates it after a template
        /// is picked.
        /// </summary>
        private int _NumMess = 1;

        public int NumMess
        {
            get { return _NumMess; }
            set
            {
                _NumMess = value;
                RaisePropertyChanged("NumMess");
            }
        }

        /// <summary>
        /// Cache of active members loaded once in the constructor; every add, remove and restore
        /// looks members up here.
        /// </summary>
        private ObservableCollection<TUMember> allmemberlist;

        public MassSmsVm()
        {
            allmemberlist = UserConnect.SearchUMember(new TUMember
            {
                _member_state = 1
            });
        }

        #region 选择会员

        /// <summary>
        /// A new command object is built on every get; the parameter must be a numeric string
        /// matching CustomerTypeEnum.
        /// </summary>
        public DelegateCommand<object> SelectCustomerCommand
        {
            get { return new DelegateCommand<object>(ExecSelectCustomer, CanExecSelectCustomer); }
        }

        private void ExecSelectCustomer(object o)
        {
            // A non-numeric string throws here; a number outside 1 to 4 matches no case and
            // nothing changes.
            var customertype = Convert.ToInt32((string)o);
            switch (customertype)
            {
                case (int)CustomerTypeEnum.会员:
                    CustomerList.Add(new MarketingCustomerModel()
                    {
                        CustomerCode = "allmember",
                        CustormerName = "所有会员",
                        CustomerType = "1"
                    });
                    // Merges every cached active member into the recipients while keeping those
                    // already picked individually.
                    AllMemberList = AllMemberList.Union(allmemberlist).Distinct().ToList();
                    // Reapplies exclusions: each type "4" chip removes the account whose _acc_no
                    // equals its CustomerCode, so an excluded member stays out even after all
                    // members are added.
                    if (CustomerList.ToList().FindAll(cc => cc.CustomerType == "4") != null)
                    {
                        CustomerList.ToList().FindAll(cc => cc.CustomerType == "4").ForEach(a =>
                        {
                            AllMemberList = AllMemberList.Where(cc => cc._acc_no != a.CustomerCode).ToList();
                        });
                    }
                    CountMember = AllMemberList.Count;
                    break;
                // The three dialog cases pass the dialog state, the color flag (1 means exclusion)
                // and the chip type.
                case (int)CustomerTypeEnum.单位:
                    GetCustomer(1, 0, "3");
                    break;
                case (int)CustomerTypeEnum.中介:
                    GetCustomer(4, 0, "2");
                    break;
                case (int)CustomerTypeEnum.会员类型:
                    GetCustomer(4, 1, "4");
                    break;
            }
        }

        #region


        /// <summary>
        /// Updates AllMemberList for one customer returned by the selection dialog. Here type is
        /// the customer's own CustomerType, not the chip type. With "4", code is a member type and
        /// all cached members of that type are added. With "1" and a color other than 1, the single
        /// member whose _acc_no is code is added. Color 1 removes that account.
        /// </summary>
        private void GetMemberCount(string code, string tel, int color, string type)
        {
            //会员类型
            if (type == "4")
            {
                var in_member = allmemberlist.Where(cc => cc._member_type == code).ToList();
                in_member.ForEach(cc =>
                {
                    // Skips accounts already present, so a member picked individually and again
                    // through its type is counted once.
                    if (!AllMemberList.Select(a => a._acc_no).ToList().Contains(cc._acc_no))
                    {
                        AllMemberList.Add(cc);
                    }
                });
                if (CustomerList.ToList().FindAll(cc => cc.CustomerType == "4") != null)
                {
                    CustomerList.ToList().FindAll(cc => cc.CustomerType == "4").ForEach(a =>
                    {
                        AllMemberList = AllMemberList.Where(cc => cc._acc_no != a.CustomerCode).ToList();
                    });
                }
                CountMember = AllMemberList.Count;
            }
            if (type == "1" && color != 1)
            {
                // Adds the member only if its account is not yet in the list.
                if (AllMemberList.ToList().Where(c => c._acc_no == code).Count() <= 0)
                {
                    AllMemberList.Add(allmemberlist.ToList().Find(cc => cc._acc_no == code));
                }
                if (CustomerList.ToList().FindAll(cc => cc.CustomerType == "4") != null)
                {
                    CustomerList.ToList().FindAll(cc => cc.CustomerType == "4").ForEach(a =>
                    {
                        AllMemberList = AllMemberList.Where(cc => cc._acc_no != a.CustomerCode).ToList();
                    });
                }
                CountMember = AllMemberList.Count;
            }
            // Exclusion path, independent of the blocks above: the account is removed directly and
            // the count refreshed.
            if (color == 1)
            {
                AllMemberList = AllMemberList.Where(ss => ss._acc_no != code).ToList();
                CountMember = AllMemberList.Count;
            }
        }

        #endregion

        /// <summary>
        /// Opens the customer selection dialog modally with multi-selection for the given state.
        /// Each returned customer whose code is not yet a chip gets a chip with the given type and
        /// color, and the recipients are updated through GetMemberCount. Customers that already
        /// have a chip are skipped, so reselecting does not double count.
        /// </summary>
        private void GetCustomer(int state, int color, string type)
        {
            var guestModel = new GuestState
            {
                State = state,
                SelectionMode = System.Windows.Controls.SelectionMode.Extended,
                StateList = { state }
            };
            SelectCustomer guest = new SelectCustomer(guestModel);
            guest.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog blocks until the dialog closes; _Customer is read only afterwards, and
            // the null check covers the case where no selection comes back.
            guest.ShowDialog();
            if (guest != null && guest._Customer != null)
            {
                foreach (var item in guest._Customer)
                {
                    var isItem = CustomerList.FirstOrDefault(x => x.CustomerCode == item.CustomerCode);
                    if (isItem == null)
                    {
                        CustomerList.Add(new MarketingCustomerModel()
                        {
                            CustomerCode = item.CustomerCode,
                            CustormerName = item.CustormerName,
                            CustomerType = type,
                            ColorFlag = color
                        });
                        GetMemberCount(item.CustomerCode, item.Mobile, color, item.CustomerType);
                    }
                }
            }
        }

        /// <summary>
        /// Always enabled; the same holds for the other CanExec methods below.
        /// </summary>
        private bool CanExecSelectCustomer(object o)
        {
            return true;
        }

        #endregion

        #region 关闭

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand<object> CloseCommand
        {
            get { return new DelegateCommand<object>(ExecCloseCommand, CanExecCloseCommand); }
        }

        private bool CanExecCloseCommand(object obj)
        {
            return true;
        }

        /// <summary>
        /// Removes the chip whose CustomerCode equals the parameter's string form, then undoes its
        /// effect on AllMemberList according to its type.
        /// </summary>
        private void ExecCloseCommand(object obj)
        {
            string customCode = obj.ToString();
            var deleteItem = CustomerList.FirstOrDefault(x => x.CustomerCode == customCode);
            CustomerList.Remove(deleteItem);
            // Removing the all-members chip drops every cached member from the recipients and then
            // clears all remaining chips, exclusions included.
            if (deleteItem.CustomerType == "1")
            {
                var accList = allmemberlist.Select(cc => cc._acc_no).ToList();
                AllMemberList = AllMemberList.Where(cc => !accList.Contains(cc._acc_no)).ToList();
                CountMember = AllMemberList.Count;
                CustomerList.Clear();
            }
            // An individual member stays while an all-members chip exists or a chip for its member
            // type remains; otherwise it is removed. Example: member A01 of type V is kept while a
            // chip with code V is still listed.
            if (deleteItem.CustomerType == "2")
            {
                if (CustomerList.ToList().Find(cc => cc.CustomerType == "1") == null)
                {
                    var type = AllMemberList.Where(bc => bc._acc_no == deleteItem.CustomerCode).Select(bc => bc._member_type).FirstOrDefault();
                    if (CustomerList.ToList().Find(cc => cc.CustomerCode == type) == null)
                    {
                        AllMemberList = AllMemberList.Where(cc => cc._acc_no != deleteItem.CustomerCode).ToList();
                        CountMember = AllMemberList.Count;
                    }
                }
            }
            // Removes members whose _member_type equals the chip code, unless an all-members chip
            // still covers them.
            if (deleteItem.CustomerType == "3")
            {
                if (CustomerList.ToList().Find(cc => cc.CustomerType == "1") == null)
                {
                    AllMemberList = AllMemberList.Where(cc => cc._member_type != deleteItem.CustomerCode).ToList();
                    CountMember = AllMemberList.Count;
                }
            }
            // Removing an exclusion: if only exclusion chips remain, the list is emptied.
            // Otherwise the excluded account is re-added when a remaining type "3" chip or an
            // all-members chip would include it.
            if (deleteItem.CustomerType == "4")
            {
                var ischeck = CustomerList.ToList().Where(cc => cc.CustomerType != "4").ToList().Count();
                if (ischeck == 0)
                {
                    AllMemberList.Clear();
                    CountMember = AllMemberList.Count;
                }
                else
                {
                    // Acts only if the account is not already in the list, avoiding a duplicate.
                    var isAll = AllMemberList.Where(cc => cc._acc_no == deleteItem.CustomerCode).ToList().FirstOrDefault();
                    if (isAll == null)
                    {
                        var alllist = new List<TUMember>();
                        // Candidate set built from the member type of each type "3" chip; an
                        // all-members chip replaces it with the whole cache.
                        CustomerList.ToList().Where(cc => cc.CustomerType == "3").ToList().ForEach(s =>
                        {
                            alllist.AddRange(allmemberlist.Where(cc => cc._member_type == s.CustomerCode).ToList());
                        });
                        if (CustomerList.ToList().Where(cc => cc.CustomerType == "1").ToList().Count() != 0)
                        {
                            alllist = allmemberlist.ToList();
                        }
                        if (alllist.Find(c => c._acc_no == deleteItem.CustomerCode) != null)
                        {
                            AllMemberList.Add(allmemberlist.Where(cc => cc._acc_no == deleteItem.CustomerCode).First());
                        }
                        CountMember = AllMemberList.Count;
                    }

                }
            }


        }

        #endregion

        #region 选择模板

        public DelegateCommand<object> SelectSmsModelComm
        {
            get { return new DelegateCommand<object>(ExecSelectComm, CanExecSelect); }
        }

        /// <summary>
        /// Opens the template picker modally. If a template comes back with an id, SmsContent
        /// becomes the hotel name in 【】 followed by the template content, and the segment count is
        /// recomputed.
        /// </summary>
        private void ExecSelectComm(object o)
        {
            View.SelectSmsTemplet myTemplet = new View.SelectSmsTemplet();
            myTemplet.Owner = System.Windows.Application.Current.MainWindow;
            myTemplet.ShowDialog();
            if (myTemplet != null && myTemplet.SelectMyTemplate != null)
            {
                SelectMyTemplate = myTemplet.SelectMyTemplate;
                if (SelectMyTemplate.id != null)
                {
                    SmsContent = "【" + User.GetHotel()._name + "】" + myTemplet.SelectMyTemplate.content;
                }
                GetSmsNum();

            }
        }

        /// <summary>
        /// Up to 70 characters is one message; longer text is split into 67-character parts,
        /// rounded up. Example: 71 characters gives 71 / 67 = 1 with remainder 4, so 2; 134 gives
        /// exactly 2; 135 gives 3. A template without id yields 0.
        /// </summary>
        private void GetSmsNum()
        {
            if (SelectMyTemplate.id != null)
            {
                var str = SmsContent;
                if (str.Length > 70)
                {
                    NumMess = str.Length % 67 == 0 ? str.Length / 67 : str.Length / 67 + 1;
                }
                else
                {
                    NumMess = 1;
                }

            }
            else
            {
                NumMess = 0;
            }

        }

        private bool CanExecSelect(object o)
        {

            return true;

        }
        #endregion
        #region 发送短信

        /// <summary>
        /// Binds to the parameterless overloads of ExecSelectComm and CanExecSelect, not to the
        /// template picker overloads.
        /// </summary>
        public DelegateCommand SendSmsComm
        {
            get { return new DelegateCommand(ExecSelectComm, CanExecSelect); }
        }

        private void ExecSelectComm()
        {
            // DataCheck returns true when validation fails, so sending stops after its message is
            // shown.
            if (DataCheck())
            {
                return;
            }
            // Batch header: sender login, hotel code, the current time as send time, CountMember
            // as total, the template code and a new serial number from the "sms" sequence as task
            // id.
            MessBodyInfo messBody = new MessBodyInfo();
            messBody.loginName = User.GetUser()._name;
            messBody.hotelCode = User.GetHotel()._qlyhotelcode;
            messBody.type = 4;
            messBody.content = SmsContent;
            messBody.sendTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            messBody.sendTotal = CountMember;
            messBody.templateCode = SelectMyTemplate.templateCode;
            messBody.createTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz");
            messBody.task = SerialNoConnect.GetSerialNo("sms");
            messBody.takes = "会员";
            messBody.reserve = 0;
            messBody.taskStatus = 1;
            //小飞鸽是否开通
            var xf = CreateSmsQueueConnect.GetSmsId();
            if (xf == null)
            {
                CustomShowMessage.ShowMessageEventHandler a = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = "未开通小飞鸽业务！";
                a(null, e);
                return;
            }
            // Only the exact reply "Success" counts as success and asks the window to close
            // through the CloseMassSms message; any other reply shows a failure and keeps the form
            // open.
            string str = UserConnect.SendMassSms(messBody, AllMemberList.ToArray());
            if (str.Equals("Success"))
            {
                CustomShowMessage.ShowMessageEventHandler a = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = "发送短信成功！";
                a(null, e);
                Messenger.Default.Send("CloseMassSms");
            }
            else
            {
                CustomShowMessage.ShowMessageEventHandler a = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = "发送短信失败！";
                a(null, e);
            }
        }

        /// <summary>
        /// Checks recipients first, then the template; the first failure shows its message and
        /// returns true.
        /// </summary>
        private bool DataCheck()
        {
            bool b = false;
            if (CountMember == 0)
            {
                b = true;
                CustomShowMessage.ShowMessageEventHandler a = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = "发送对象不能为空！";
                a(null, e);
                return b;
            }
            if (SelectMyTemplate == null)
            {
                b = true;
                CustomShowMessage.ShowMessageEventHandler a = CustomShowMessage.ShowMessage;
                EventHandlerArgs e = new EventHandlerArgs();
                e.Message = "发送内容不能为空！";
                a(null, e);
                return b;
            }
            return b;
        }

        private bool CanExecSelect()
        {
            return true;
        }
        #endregion

    }
}
