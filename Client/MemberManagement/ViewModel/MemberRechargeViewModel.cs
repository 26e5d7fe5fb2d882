/*
 * Backs a member recharge screen. If a reader type is configured, the constructor starts a
 * background STA thread that polls a card reader every three seconds and copies the card number,
 * guest name and consumed money into MemberAndGuest; it also sets IsPrint from the "P-SK" system
 * constant. GetMemberByCardNo resolves the entered card number to one valid member. Setting
 * RechargeMoney recomputes GiftMoney through the member type, then SumMoney. SaveRecharge posts a
 * recharge synchronously and prints, while AliOrWxinButton_Click posts it on a BackgroundWorker
 * with AuthText and, on a success text, prints if IsPrint and sends "RechargeAliClose".
 */
#region 引用
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using System.Timers;
using Model.UserModels;
using Model.UserService;
using Model.ServiceConnect;
using System.Windows;
using System.Windows.Threading;
using Common.Event;
using Common;
using Model.HotelService;
using Common.AdoFactory;
using Common.Logs;
using Telerik.Windows.Controls;
using MemberManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Common.Helper;
using Model.ReportModel;
using System.ComponentModel;
using MemberManagement.Utility;
using PrintDocument;
using log4net;
using System.Threading;

using TrueTimer = System.Threading.Timer;
#endregion

namespace MemberManagement.ViewModel
{
    public class MemberRechargeViewModel : BaseViewModel
    {
        private System.Timers.Timer _memberReaderTimer;
        /// <summary>
        /// Local setting; the reader loop reads a card only when this equals "1", and otherwise
        /// just sleeps.
        /// </summary>
        private String lockmember = LocalConfigProperties.GetLocalSettingIsReaderMember();
        /// <summary>
        /// Local reader-type setting; when it is null or empty, the constructor starts no reader
        /// thread.
        /// </summary>
        private String _memberdll = LocalConfigProperties.GetLocalSettingMemberReaderType();
        /// <summary>
        /// Static, so it is shared by every instance: each reader thread started by a constructor
        /// is kept here until CloseThread removes it.
        /// </summary>
        private static List<Thread> currentThrend = new List<Thread>();

        #region 构造函数
        public MemberRechargeViewModel()
        {
            if (!string.IsNullOrEmpty(_memberdll))
            {
                // The thread is created, started and added to the shared list inside a dispatcher
                // call, so the list is changed on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(_memberReaderTimer_Elapsed));
                    thread.Priority = System.Threading.ThreadPriority.Normal;
                    // The apartment state must be set before Start. IsBackground keeps this
                    // endless loop from holding the process open at exit.
                    thread.SetApartmentState(System.Threading.ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Name = "会员读卡充值线程";
                    thread.Start();
                    currentThrend.Add(thread);
                }));
            }
            // Enables editing at construction only when the TSQX0056 role permission holds and a
            // card number is already present; the MemberAndGuest getter re-evaluates IsEnable on
            // each read.
            if (Common.User.VerifyRolePerm(Constants.TSQX0056) && !string.IsNullOrWhiteSpace(MemberAndGuest.TuMember._card_no))
            {
                IsEnable = true;
            }
            // Takes the first "P-SK" constant. A _first_value of "1" turns printing on, any other
            // value turns it off, and a null entry defaults to on.
            THSysConstant _hsyssystemValue = HotelConnect.SearchHSysConstant(new THSysConstant()
                                                                            {
                                                                                _code = "P-SK"
                                                                            }).First();
            if (_hsyssystemValue != null)
            {
                if (_hsyssystemValue._first_value == "1")
                {
                    IsPrint = true;
                }
                else
                {
                    IsPrint = false;
                }
            }
            else
            {
                IsPrint = true;

            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Finds the first tracked thread with this name, drops it from the shared list and aborts
        /// it; an unknown name does nothing. Every reader thread gets the same name, so one call
        /// stops only one of them.
        /// </summary>
        public void CloseThread(string name)
        {
            Thread thread = currentThrend.Find(b => b.Name == name);
            if (thread != null)
            {
                currentThrend.Remove(thread);
                thread.Abort();
            }
        }
        /// <summary>
        /// Looks up members by the current card number. Two or more matches show the duplicate
        /// message. Exactly one match whose state is null or not 1 shows the invalid message. One
        /// valid match replaces MemberAndGuest with the combined record queried by member id and
        /// returns true. Zero matches or an empty card number show the card-number-required
        /// message.
        /// </summary>
        public bool GetMemberByCardNo()
        {
            ObservableCollection<TUMember> _tempMemberList = UserConnect.SearchUMember(new Model.UserService.TUMember()
            {
                _card_no = MemberAndGuest.TuMember._card_no
            });

            if (_tempMemberList.Count >= 2 && !string.IsNullOrEmpty(MemberAndGuest.TuMember._card_no))
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs()
                {
                    Message = Constants.ISEXISTCARDNO
                });
                return false;
            }
            else if (_tempMemberList.Count == 1 && !string.IsNullOrEmpty(MemberAndGuest.TuMember._card_no))
            {
                //如果会员卡状态非有效，则使用静态绑定会员信息
                if (_tempMemberList[0]._member_state != 1 || _tempMemberList[0]._member_state == null)
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs()
                    {
                        Message = Constants.ISVAILD
                    });
                    return false;
                }

                ObservableCollection<MemberAndGuest> list = UserConnect.QueryUMemberAndGuest(new TUMember() {
                    _id = _tempMemberList[0]._id});

                // Replacing the object raises MemberAndGuest change notification, so bound fields
                // pick up the loaded member.
                MemberAndGuest = list[0];

                return true;
            }
            else
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs()
                {
                    Message = Constants.CARDNONOTNULL
                });
                return false;
            }
        }

        /// <summary>
        /// Each click creates a new BackgroundWorker and runs the scan-pay recharge off the UI
        /// thread.
        /// </summary>
        public void AliOrWxinButton_Click()
        {
            BackgroundWorker bwp = new BackgroundWorker();
            bwp.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            bwp.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            bwp.RunWorkerAsync();
        }

        /// <summary>
        /// Detaches both handlers once the worker ends, then rethrows any exception that escaped
        /// DoWork.
        /// </summary>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker _sender = sender as BackgroundWorker;
            _sender.DoWork -= new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            _sender.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);

            if (e.Error != null)
            {
                throw e.Error;
            }
        }
        /// <summary>
        /// Rounds RechargeMoney to two decimals and sends it with GiftMoney, RechargeType and
        /// AuthText. Success requires the third reply item to start with 收款成功 and end with 元. Any
        /// other reply text, or the message of an exception from the call, goes to NoticeTxt
        /// instead.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            //添加会员充值记录
            try
            {
                Decimal _rechargeMoney = Math.Round(RechargeMoney, 2);
                try
                {
                    List<String> result = UserConnect.SaveRecharge(MemberAndGuest.TuMember, _rechargeMoney, GiftMoney, RechargeType, AuthText);
                    if (result[2].StartsWith("收款成功") && result[2].EndsWith("元"))
                    {
                        NoticeTxt = Constants.SUCCESS;
                        // Printing and the close message are marshalled to the UI dispatcher
                        // because DoWork runs on a worker thread.
                        System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            if (IsPrint)
                            {
                                RechargePrint(result);
                            }
                            Messenger.Default.Send<string, MemberRecharge>("RechargeAliClose");
                        }));
                    }
                    else
                    {
                        NoticeTxt = result[2];
                    }
                }
                catch (Exception ex)
                {
                    NoticeTxt = ex.Message;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Gets receipt data from the print service for the member's card and hotel and fills in
        /// ids, pay name, amounts, transaction id and balance. It then prints, shows the success
        /// message and writes a Y7/Y7-2 operation log entry with name, card, pay name and amount.
        /// </summary>
        private void RechargePrint(List<String> result)
        {
            String payName = null;
            String tranceId = null;
            //打印
            switch (RechargeType)
            {
                case 1:
                    payName = Constants.ZFFS_XJ_Name;
                    break;
                case 2:
                    payName = Constants.ZFFS_YHK_Name;
                    break;

                case 3:
                    payName = Constants.ZFFS_Ali_Name;
                    break;
                case 4:
                    payName = Constants.ZFFS_WXin_Name;
                    break;
                default:
                    break;
            }
            var printService = new PrintDataServiceClient();
            VipRechargePrintModelS dataSource = printService.GetVIPRechInDataSource(MemberAndGuest.TuMember._card_no, Common.User.GetUser()._hotel_code);
            List<String> _idList = new List<String>();
            // The first two reply items become the first two DataID entries.
            _idList.Add(result[0].ToString());
            _idList.Add(result[1].ToString());
            // The third reply text is split on the full-width comma '，'. Its second segment minus
            // its first five characters is the transaction id, added as a third DataID; for
            // example, a 12-character segment yields its last 7 characters.
            if (!string.IsNullOrWhiteSpace(result[2]))
            {
                String[] restult = result[2].Split('，');
                Int32 scanLength = restult[1].Length;
                tranceId = restult[1].Substring(5, scanLength - 5);
                _idList.Add(tranceId);
            }
            dataSource.DataID = _idList.ToArray();
            dataSource.PayName = payName;
            dataSource.RechargeAmount = RechargeMoney.ToString();
            dataSource.GiveAmount = GiftMoney.ToString();
            // Pay types 1 and 2 hide the transaction line on the receipt.
            if (payName == Constants.ZFFS_XJ_Name || payName == Constants.ZFFS_YHK_Name)
            {
                dataSource.TransactionVisibility = Visibility.Collapsed;
            }
            else
            {
                dataSource.TransactionVisibility = Visibility.Visible;
            }

            // CanPrint is set to 1 only when IsPrint is true; otherwise it keeps the value the
            // print service returned.
            if (IsPrint)
            {
                dataSource.CanPrint = 1;
            }
            dataSource.TransactionId = tranceId;
            // Balance is computed locally from the stored _overage plus this recharge and gift;
            // for example, 50 + 100 + 20 gives "170".
            dataSource.Balance = (MemberAndGuest.TuMember._overage + RechargeMoney + GiftMoney).ToString();
            CommonPrintNew.Print<VipRechargePrintModelS>(dataSource);

            CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
            handler(null, new EventHandlerArgs()
            {
                Message = Constants.SUCCESS
            });

            //保存操作记录
            UserConnect.SaveUCheckInLog(new TUCheckInLog
            {
                _hotel_code = Common.User.GetUser()._hotel_code,
                _ip = Common.User.GetUser()._ip,
                _creater = Common.User.GetUser()._name,
                _business_type = "Y7-2",
                _business_detail = "会员日志(会员充值成功:/姓名：" + MemberAndGuest.TuMember._name + "/卡号:" + MemberAndGuest.TuMember._card_no + "/充值方式:" + payName + "/充值金额:" + RechargeMoney.ToString() + "元/操作时间：" + DateTime.Now + ")",
                _bigbusiness_type = "Y7",
                _create_time = DateTime.Now
            });
        }

        /// <summary>
        /// Synchronous recharge path. In order, it checks that a card number exists, that the
        /// member type allows recharge, that the amounts are not empty, and that a negative amount
        /// has authority. Then it saves without an auth code and prints. Exceptions from any step
        /// are shown as messages and return false.
        /// </summary>
        public bool SaveRecharge(String detail)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(MemberAndGuest.TuMember._card_no))
                {
                    CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                    handler(null, new EventHandlerArgs()
                    {
                        Message = Constants.CARDNONOTNULL
                    });
                    return false;
                }
                else
                {
                    // Overwrites TuMemberType with the first type that matches the member's type
                    // code; its _recharge value of 0 blocks recharging.
                    MemberAndGuest.TuMemberType = UserConnect.SearchUMemberType(new TUMemberType()
                        {
                            _type_code = MemberAndGuest.TuMember._member_type
                        }).First();
                    if (MemberAndGuest.TuMemberType._recharge == 0)
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs()
                        {
                            Message = "该会员不允许充值"
                        });
                        return false;

                    }
                    // Rejects only a RechargeMoney of exactly 0 when GiftMoney is not positive: 0
                    // with a gift of 20 passes, 0 with 0 is rejected.
                    if (RechargeMoney == 0 && GiftMoney <= 0)
                    {
                        CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                        handler(null, new EventHandlerArgs()
                        {
                            Message = "充值金额不能为0"
                        });
                        return false;

                    }
                    // A negative RechargeMoney needs the TSQX0030 authority; failing that check
                    // returns false with no message from this method.
                    if (RechargeMoney < 0 && !Common.User.VerifyAuthority(Constants.TSQX0030))
                    {
                        return false;
                    }
                    TUMember memberTemp = MemberAndGuest.TuMember;

                    List<String> result = UserConnect.SaveRecharge(memberTemp, RechargeMoney, GiftMoney, RechargeType, null);
                    Common.User.GetUser();
                    Common.User.GetHotel();
                    // Runs whether or not IsPrint is set; any exception from printing or logging
                    // is caught below and returns false.
                    RechargePrint(result);
                }
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessageEventHandler handler = CustomShowMessage.ShowMessage;
                handler(null, new EventHandlerArgs()
                {
                    Message = ex.Message
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the member type from TuMember._member_type, or from the member found by card
        /// number when that is null. It then asks MemberConnect for the gift on RechargeMoney,
        /// using the type's _id with null treated as 0. If no type matches, GiftMoney is left
        /// unchanged.
        /// </summary>
        public void ComputePresnetMoney()
        {
            ObservableCollection<TUMemberType> list;
            if (MemberAndGuest.TuMember._member_type != null)
            {
                list = UserConnect.SearchUMemberType(new TUMemberType()
                {
                    _type_code = MemberAndGuest.TuMember._member_type
                });
                if (list.Count > 0)
                {
                    GiftMoney = MemberConnect.ComputePresnetMoney(RechargeMoney, Convert.ToInt32(list[0]._id ?? 0));
                }
            }
            else
            {
                var _memberType = UserConnect.SearchUMember(new TUMember()
                {
                    _card_no = MemberAndGuest.TuMember._card_no
                }).First()._member_type;
                list = UserConnect.SearchUMemberType(new TUMemberType()
                {
                    _type_code = _memberType
                });
                if (list.Count > 0)
                {
                    GiftMoney = MemberConnect.ComputePresnetMoney(RechargeMoney, Convert.ToInt32(list[0]._id ?? 0));
                }
            }
        }

        #endregion

        /// <summary>
        /// Body of the reader thread. Every three seconds, when lockmember is "1", it checks for
        /// the card interface file and reads a card. On a "Success" result it looks up the member
        /// and copies its data into the current MemberAndGuest. Any exception is logged and ends
        /// the loop for good.
        /// </summary>
        private void _memberReaderTimer_Elapsed()
        {
            try
            {
                while (true)
                {
                    String Result = null;
                    if (lockmember == "1")
                    {
                        var mcardExists = Common.InterfaceFile.Mcard.McardInterface.FileExists();
                        if (!mcardExists)
                        {
                            // Messages go through the dispatcher because this runs on the reader
                            // thread; a missing interface file repeats this message on every
                            // three-second pass.
                            System.Windows.Application.Current.Dispatcher.Invoke(
                                  (Action)(() =>
                                  {
                                      CustomShowMessage.ShowMessageEventHandler handler2 = CustomShowMessage.ShowMessage;
                                      handler2(null, new EventHandlerArgs()
                                      {
                                          Message = Constants.MemberFileNotExists
                                      });
                                  }));
                        }
                        else
                        {
                            TUGuest _tempGuest = new TUGuest();
                            String memberCode = Common.InterfaceFile.Mcard.McardInterface.ReadCard(out Result);
                            if (Result.Equals("Success"))
                            {
                                ObservableCollection<TUMember> tumeber = UserConnect.SearchUMember(new TUMember()
                                {
                                    _card_no = memberCode
                                });
                                if (tumeber.Count <= 0)
                                {
                                    System.Windows.Application.Current.Dispatcher.Invoke(
                                   (Action)(() =>
                                   {
                                       CustomShowMessage.ShowMessageEventHandler handler2 = CustomShowMessage.ShowMessage;
                                       handler2(null, new EventHandlerArgs()
                                       {
                                           Message = "没有此会员卡号！"
                                       });
                                   }));
                                }
                                else
                                {
                                    _tempGuest = UserConnect.SearchUGuest(new Model.UserService.TUGuest()
                                        {
                                            _archives_no = tumeber.First()._archives_no
                                        }).First();
                                    // Writes into the existing object in place instead of
                                    // replacing it, so no MemberAndGuest change notification is
                                    // raised here.
                                    MemberAndGuest.TuMember._card_no = memberCode;
                                    MemberAndGuest.TuGuest._name = _tempGuest._name;
                                    MemberAndGuest.TuMember._consume_money = tumeber.First()._consume_money;
                                }
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
                }
            }
            catch (Exception exp)
            {
                ILog logger = LogManager.GetLogger(typeof(MemberRechargeViewModel));
                logger.Error(exp.Message, exp);
            }
        }


        #region 绑定属性
        private int _RechargeType;
        public int RechargeType
        {
            get
            {
                return _RechargeType;
            }
            set
            {
                _RechargeType = value;
                RaisePropertyChanged("RechargeType");
                // Types 1 and 2 show the confirm area; 3 and 4 show the scan area and set the scan
                // prompt. Any other value leaves both visibilities as they were.
                if (RechargeType == 1 || RechargeType == 2)
                {
                    ConfirmVisibility = Visibility.Visible;
                    AliOrWXinVisibility = Visibility.Collapsed;
                }
                else if (RechargeType == 3 || RechargeType == 4)
                {
                    ConfirmVisibility = Visibility.Collapsed;
                    AliOrWXinVisibility = Visibility.Visible;
                    NoticeTxt = "请使用扫描枪扫码用户的条形码/二维码";
                }
            }
        }
        bool _isPrint;

        public bool IsPrint
        {
            get { return _isPrint; }
            set
            {
                _isPrint = value;
                RaisePropertyChanged("IsPrint");
            }
        }
        MemberAndGuest _memberAndGuest;
        /// <summary>
        /// 会员和客人对象
        /// </summary>
        public MemberAndGuest MemberAndGuest
        {
            // Each read creates the object on first use and recomputes IsCanEdit and IsEnable.
            // With no card number, both are false. With a card number, editing is on and IsEnable
            // follows the TSQX0056 role permission, so any read can raise their change events.
            get
            {
                if (_memberAndGuest == null)
                {
                    _memberAndGuest = new MemberAndGuest();
                }
                if (string.IsNullOrWhiteSpace(_memberAndGuest.TuMember._card_no))
                {
                    IsCanEdit = false;
                    IsEnable = false;
                }
                else
                {
                    IsCanEdit = true;
                    if (User.VerifyRolePerm(Constants.TSQX0056))
                    {
                        IsEnable = true;
                    }
                    else
                    {
                        IsEnable = false;
                    }
                }
                return _memberAndGuest;
            }
            set
            {
                _memberAndGuest = value;
                RaisePropertyChanged("MemberAndGuest");
            }
        }

        Decimal _rechargeMoney;

        public Decimal RechargeMoney
        {
            get { return _rechargeMoney; }
            set
            {
                _rechargeMoney = value;
                RaisePropertyChanged("RechargeMoney");
                // Recomputes GiftMoney first, whose setter already updates SumMoney, then sets
                // SumMoney again; for example, 100 with a gift of 20 gives 120.
                ComputePresnetMoney();
                SumMoney = RechargeMoney + GiftMoney;
            }
        }

        Decimal _giftMoney;
        public Decimal GiftMoney
        {
            get { return _giftMoney; }
            set
            {
                _giftMoney = value;
                RaisePropertyChanged("GiftMoney");
                // GiftMoney can also be set directly; SumMoney follows it either way.
                SumMoney = RechargeMoney + GiftMoney;
            }
        }

        Decimal _sumMoney;
        public Decimal SumMoney
        {
            get { return _sumMoney; }
            set
            {
                _sumMoney = value;
                RaisePropertyChanged("SumMoney");
            }
        }

        bool _IsEnable;
        public bool IsEnable
        {
            get
            {
                return _IsEnable;
            }
            set
            {
                _IsEnable = value;
                RaisePropertyChanged("IsEnable");
            }
        }

        bool _IsCanEdit;
        public bool IsCanEdit
        {
            get
            {
                return _IsCanEdit;
            }
            set
            {
                _IsCanEdit = value;
                RaisePropertyChanged("IsCanEdit");
            }
        }

        String _noticeTxt;
        /// <summary>
        /// 提示
        /// </summary>
        public String NoticeTxt
        {
            get { return _noticeTxt; }
            set
            {
                _noticeTxt = value;
                RaisePropertyChanged("NoticeTxt");
            }
        }

        /// <summary>
        /// Sent only by the BackgroundWorker path; SaveRecharge passes null instead.
        /// </summary>
        String _AuthText;
        /// <summary>
        /// 授权码
        /// </summary>
        public String AuthText
        {
            get { return _AuthText; }
            set
            {
                _AuthText = value;
                RaisePropertyChanged("AuthText");
            }
        }

        /// <summary>
        /// Stays at the enum default, Visible, until RechargeType changes it.
        /// </summary>
        private Visibility _ConfirmVisibility;
        public Visibility ConfirmVisibility
        {
            get
            {
                return _ConfirmVisibility;
            }
            set
            {
                _ConfirmVisibility = value;
                RaisePropertyChanged("ConfirmVisibility");
            }
        }

        /// <summary>
        /// Starts collapsed, so the scan area is hidden until RechargeType selects 3 or 4.
        /// </summary>
        private Visibility _AliOrWXinVisibility = Visibility.Collapsed;
        public Visibility AliOrWXinVisibility
        {
            get
            {
                return _AliOrWXinVisibility;
            }
            set
            {
                _AliOrWXinVisibility = value;
                RaisePropertyChanged("AliOrWXinVisibility");
            }
        }
        #endregion


    }
}
