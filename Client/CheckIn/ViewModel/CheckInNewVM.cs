/*
 * Drives the hotel check-in screen's view model: it picks how to initialize, loads guest data, and
 * recalculates stay rules, departure time and day count. Each constructor starts a
 * BackgroundWorker whose only job is to marshal an init routine back onto the UI dispatcher: by
 * check-in type, by room, or by reservation. Guest data enters through ResetBind or
 * GetGuestInofobyPolice. It is stored in MainGuest and mirrored into the first CheckInList entry.
 * AllReset then refreshes room events and prices, the check-in standard list, the departure time
 * and the guest source in that order. ResetDayNum and ResetOutTimeByDayNum convert between a
 * departure date and a number of days using the selected standard's out time and the lcCheckInTime
 * cutoff.
 */
using System;
using Common.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Model.UserService;
using Model.UserModels;
using Model.HotelService;
using Model.ServiceConnect;
using System.Windows;
using Model.BusinessServiceInterface;
using Common.CommSwitch;
using System.Timers;
using CheckIn.View;
using Model.Common;
using Model.PropertiesConvert;
using Model.HousePlanService;
using Model.FCoinAccoutService;
using System.ComponentModel;
using Common.Custom.UserControls;
using Common.Utils;
using Common;
using System.Windows.Media.Imaging;
using Common.Const;
using Common.ViewModelBase;
using Model.RoomService;
using Common.ReaderIC;
using Common.Account;
using System.Collections.Concurrent;
using Model.PublicService;
using System.Threading;
using Model.UserService.ZhiYa;
using System.Windows.Automation.Peers;
using Common.LogService;
using Common.Event;
using Common.CommBusiness;
using TUMember = Model.UserService.TUMember;

namespace CheckIn.ViewModel
{
    public partial class CheckInNewVM : BaseViewModel
    {
        #region 变量初始化
        /// <summary>
        /// One logger per class type, shared naming with other log4net loggers for CheckInNewVM.
        /// </summary>
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(CheckInNewVM));

        public int isshowSearchTextBoxchange = 1;

        /// <summary>
        /// 从USB读取身份证内容有变化时的事件处理
        /// </summary>
        private CommEventMain commEventMain = new CommEventMain();

        //读身份证的类
        private string _dllName = LocalConfigProperties.GetLocalSettingIdReaderType();
        /// <summary>
        /// Member card reader type, also read from local settings at construction.
        /// </summary>
        private string _memberdll = LocalConfigProperties.GetLocalSettingMemberReaderType();

        /// <summary>  
        /// 是否允许未到期的房间做开房办理(1允许 0不允许)  
        /// </summary>  
        public int acrossFlag = 1;

        /// <summary>
        /// USB身分证读卡器
        /// </summary>
        private System.Timers.Timer _idReaderTimer;


        /// <summary>
        /// USB会员卡读卡器
        /// </summary>
        private System.Timers.Timer _memberReaderTimer;

        /// <summary>  
        /// 当日入住截止时间  
        /// </summary>  
        string lcCheckInTime = string.Empty;

        /// <summary>
        /// Holds the local time at which this instance was created, not the server time.
        /// </summary>
        Nullable<DateTime> tempdate = DateTime.Now;

        private string activityCode;

        /// <summary>
        /// Locker and member-reader switches are kept as the raw configuration strings, not parsed
        /// to bool.
        /// </summary>
        private string lockIsActived = LocalConfigProperties.GetLocalSettingLockerIsActived();
        private string lockmember = LocalConfigProperties.GetLocalSettingIsReaderMember();

        /// <summary>
        /// 是否可用
        /// </summary>
        private bool _isEnable = true;

        /// <summary>
        /// 身分证读卡线程
        /// </summary>
        private System.Threading.Thread configThread;

        /// <summary>
        /// 是否是预配房
        /// </summary>
        private bool isDestine;

        private int reserverday;
        public int CreditInNetSignFlag = 0;//1--netsign ----2--200cm---0-null---4逸动弹性住宿中  
        private BitmapImage bitimage;
        public bool IsDestineCheckIn = false;//预约批量办理入住时，选择是钟点房时按天办理入住还是按小时办理入住
        private bool _canFree;
        /// <summary>
        /// 客人类型选择
        /// </summary>
        private int _SelectedCheckInIndex;

        private Visibility _AliCreditInVisibility = Visibility.Visible;

        /// <summary>
        /// 当为会员卡读取时,返回到前台
        /// </summary>
        private TUGuest _MainGuest;


        private BitmapImage idImage;

        private ObservableCollection<CertModel> _CertTypeList;

        private CertModel _SelectedCertType;

        private string _ConsumptionRecordStr;

        private CheckInCustomer _SelectedCustomer;

        private List<SexModel> _SexList;

        private SexModel _SelectedSex = new SexModel();

        private string _GuestSource;

        ObservableCollection<THUser> _UserList;

        THUser _SelectedBlackUser;

        private ObservableCollection<NationInfo> _NationList;

        NationInfo _SelectedNation;

        /// <summary>
        /// Number of days of the stay. It starts at 1 so that the DayNum - 1 offset used when
        /// computing OutTime is 0, giving the standard's own out time.
        /// </summary>
        private int _DayNum = 1;

        private THUser _SelectThUser;

        private ObservableCollection<THUser> _ReUserList;

        private string _groupName;

        private ObservableCollection<TUMaleModel> _maleObc;

        private TUMaleModel _selectTuMale;

        /// <summary>
        /// Departure time. ResetOuttime and ResetOutTimeByDayNum write it, and ResetDayNum reads
        /// it; ResetDayNum needs it to have a value.
        /// </summary>
        private Nullable<DateTime> _OutTime;

        //1散客入住 2团队入住 3预约入住
        private int _CheckInType;

        /// <summary>
        /// Rebuilt from the hotel service by ResetCheckinStand each time the customer or check-in
        /// type is reset.
        /// </summary>
        private ObservableCollection<CheckInStandard> _CheckInStandardList;

        /// <summary>
        /// The active stay standard; its OutTime and OutRoomModel feed every departure and
        /// day-count calculation below.
        /// </summary>
        private CheckInStandard _SelectedCheckInStandard;

        private string _CheckInChannel;

        private bool _IsUseAliCreditIn;

        private bool _isDayEnabled = true;

        private bool isBreakFast;

        private bool _isModify = true;

        private bool _isChangePriceEnable = true;

        private bool _isDPEnabled = true;

        private bool _isModifyLeft = true;

        private bool _IsPaytoOther = true;

        private bool _IsLocalCallFree = true;

        private ObservableCollection<CellLevelModel> _CallLevelList;

        private CellLevelModel _SelectedCallLevel;

        private ObservableCollection<CTUCheckIn> _CheckInList;

        private CTUCheckIn _SelectedCheckInItem;

        private TUReserve _ReserveModel = new TUReserve();

        private ObservableCollection<TUReserveRoom> _ReserveRoomListModel = new ObservableCollection<TUReserveRoom>();

        private Visibility _isCheckInVisibility = Visibility.Collapsed;

        private ObservableCollection<CTUCheckIn> _SelectCheckInLists;

        private ObservableCollection<TUTogether> _tuTogetherItem;

        private ObservableCollection<TUGuest> _tuGuestCollection;

        private bool _isOpenVm;

        private ObservableCollection<CustomerType> _customerTypeObc;

        private CustomerType _selecCustomerType;

        private ObservableCollection<string> _housePlanObc;

        private ObservableCollection<string> _marketType;

        private string _selectMarketType;

        private ObservableCollection<CheckInRoomModel> _checkInRoomModelObc;
        private Model.UserService.TUOrder _tuOrder;

        private bool _priceIsEnable;
        private bool _isStardand;
        private bool _selectRoomIsEnable = true;

        private Visibility _SelectRoomVisibility = Visibility.Visible;

        private bool _IsBusy;

        private string _BusyContent;

        /// <summary>
        /// Set to tomorrow's local time at construction.
        /// </summary>
        private DateTime timestart = DateTime.Now.AddDays(1);

        private bool isCheckInEnable = true;

        private bool isSpecifiedCheckInEnable = true;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造1
        /// </summary>
        /// <param name="checkType">1散客 2团队 3预约</param>       
        public CheckInNewVM(int checkType)
        {
            // Type 1 maps to the first guest-type tab and 2 to the second; for 3 or any other
            // value the property is left untouched.
            if (checkType == 1)
            {
                SelectedCheckInIndex = 0;
            }
            else if (checkType == 2)
            {
                SelectedCheckInIndex = 1;
            }

            // The worker only hops back to the UI thread. When built on the UI thread, CommonInit
            // therefore runs after the constructor returns, once the dispatcher processes the
            // queued call.
            BackgroundWorker worker3 = new BackgroundWorker();
            worker3.DoWork += new DoWorkEventHandler(OnBackgroundWorker3DoWork);
            worker3.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorker3RunWorkerCompleted);
            worker3.RunWorkerAsync();
        }

        /// <summary>
        /// Detaches both handlers so the worker holds no reference back to this instance. Any
        /// exception raised inside CommonInit arrives here as e.Error and is thrown again.
        /// </summary>
        void OnBackgroundWorker3RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker3 = sender as BackgroundWorker;
            worker3.DoWork -= OnBackgroundWorker3DoWork;
            worker3.RunWorkerCompleted -= OnBackgroundWorker3RunWorkerCompleted;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        void OnBackgroundWorker3DoWork(object sender, DoWorkEventArgs e)
        {
            // Invoke is synchronous, so the worker thread waits while CommonInit runs on the UI
            // thread. CommonInit can therefore touch bound collections directly.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CommonInit();
            }));

        }

        /// <summary>
        /// 构造2  
        /// </summary>
        /// <param name="chenkInRoom"></param>
        public CheckInNewVM(CheckInRoomModel chenkInRoom)
        {
            // The room model travels as the worker argument and is read back in
            // OnBackgroundWorkerDoWork.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            worker.RunWorkerAsync(chenkInRoom);

        }
        /// <summary>
        /// Same room-based start as the previous constructor. The flags below are set
        /// synchronously, so when built on the UI thread they are already in place by the time
        /// InitWithRoom runs through the dispatcher.
        /// </summary>
        public CheckInNewVM(CheckInRoomModel chenkInRoom, int type)//分页面跳入//预约管理跳入
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnBackgroundWorkerDoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkerRunWorkerCompleted);
            worker.RunWorkerAsync(chenkInRoom);
            IsEnable = false;
            CanFree = false;
            // Entries from these pages default to the team check-in type (2), which later drives
            // ResetCheckinStand and ResetOuttime.
            CheckInType = 2;//默认为团队
            IsModify = false;
        }

        /// <summary>
        /// Mirrors the other completion handlers: it detaches the handlers and rethrows any error
        /// from InitWithRoom.
        /// </summary>
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorkerDoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // The as cast yields null if the argument is not a CheckInRoomModel, and that null is
            // passed on to InitWithRoom.
            CheckInRoomModel chenkInRoom = e.Argument as CheckInRoomModel;
            Application.Current.Dispatcher.Invoke(new Action(() => { InitWithRoom(chenkInRoom); }));
        }

        /// <summary>
        /// 构造3
        /// </summary>
        /// <param name="model">预约房间模型</param>
        public CheckInNewVM(DestineManagementBusModel model)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnBackgroundWorker2DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorker2RunWorkerCompleted);
            worker.RunWorkerAsync(model);

        }

        void OnBackgroundWorker2RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= OnBackgroundWorker2DoWork;
            worker.RunWorkerCompleted -= OnBackgroundWorker2RunWorkerCompleted;
            if (e.Error != null)
            {
                throw e.Error;
            }
        }

        /// <summary>
        /// Reservation path: the argument is cast back to the reservation model and handled on the
        /// UI thread.
        /// </summary>
        void OnBackgroundWorker2DoWork(object sender, DoWorkEventArgs e)
        {
            DestineManagementBusModel model = e.Argument as DestineManagementBusModel;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // isDestine is set before InitWithDestine so that the init code already sees the
                // reservation flag.
                isDestine = true;
                InitWithDestine(model);
            }));

        }
        #endregion

        #region 绑定公安数据
        /// <summary>
        /// 公安系统对接
        /// </summary>
        /// <param name="roomno"></param>
        /// <param name="i"></param>
        private void GetGuestInofobyPolice(string roomno, int i)
        {
            // Every failure in here is caught: a short share-file record, a bad number or date, a
            // missing column or an index outside CheckInList. Each one ends in the same generic
            // message. Fields assigned before the failing step keep their new values.
            try
            {
                // Nothing is read unless the police interface is switched on in its settings.
                Common.Security policeSecurity = Common.ReadPoliceAccess.getSecurity();//查看公安接口是否开启
                if (!policeSecurity.IsCheck)
                {
                    return;
                }
                // The two share-file interface types read a comma-separated record looked up by
                // room number.
                if (policeSecurity.SelectSecurityType == "达因公安接口" || policeSecurity.SelectSecurityType == "达因公安接口(具体时间)")
                {
                    //从共享文件获取客人信息
                    string cardInfo = Common.ReadPoliceFileShare.GetGuestByRoomId(roomno);
                    // An empty string means the share file had no record for this room.
                    if (cardInfo != "")
                    {
                        //往窗体数据库里面插读取到的客人数据 姓名，性别，证件类型，证件号码，生日，地址，发证机构
                        string[] arrInfo = cardInfo.Split(',');
                        // The record needs at least seven fields (indexes 0 to 6). Field 2 is not
                        // read; the certificate type is always set to "0". For example, a record
                        // whose sex field is "1" gives _sex 1, and its fifth field must parse as a
                        // date. MainGuest is only filled when it has no name yet, while row i of
                        // CheckInList is always overwritten.
                        if (MainGuest._name == null)
                        {
                            MainGuest._name = arrInfo[0].ToString();
                            MainGuest._sex = Int16.Parse(arrInfo[1].ToString());
                            MainGuest._cert_type = "0";
                            MainGuest._cert_no = arrInfo[3].ToString();
                            MainGuest._birthday = DateTime.Parse(arrInfo[4].ToString());
                            MainGuest._address = arrInfo[5].ToString();
                            MainGuest._regions = arrInfo[6].ToString();
                        }
                        CheckInList[i]._tuGestField._name = arrInfo[0].ToString();
                        CheckInList[i]._tuGestField._sex = Int16.Parse(arrInfo[1].ToString());
                        CheckInList[i]._tuGestField._cert_type = "0";//0--身份证 1 -护照  2--驾照  3--台胞证 4--港澳通行停 5--公安证件
                        CheckInList[i]._tuGestField._cert_no = arrInfo[3].ToString();
                        CheckInList[i]._tuGestField._birthday = DateTime.Parse(arrInfo[4].ToString());
                        CheckInList[i]._tuGestField._address = arrInfo[5].ToString();
                        CheckInList[i]._tuGestField._regions = arrInfo[6].ToString();
                    }
                }
                else if (policeSecurity.SelectSecurityType == "浙江金铖接口")
                {
                    //从公安系统抓取数据
                    System.Data.DataSet dsGuest = Common.ReadPoliceAccess.GetGuestInfo(roomno, policeSecurity);
                    System.Data.DataTable dtGuest = dsGuest.Tables[0];
                    if (dtGuest.Rows.Count > 0)
                    {
                        if (MainGuest._name == null)
                        {
                            MainGuest._name = dtGuest.Rows[0]["xm"].ToString();
                            MainGuest._sex = Convert.ToInt16(dtGuest.Rows[0]["xb"].ToString());
                            MainGuest._cert_type = "0";//0--身份证 1 -护照  2--驾照  3--台胞证 4--港澳通行停 5--公安证件
                            MainGuest._cert_no = dtGuest.Rows[0]["sfzh"].ToString();
                            MainGuest._birthday = Convert.ToDateTime(dtGuest.Rows[0]["csrq"].ToString());
                            MainGuest._address = dtGuest.Rows[0]["zz"].ToString();
                        }
                        CheckInList[i]._tuGestField._name = dtGuest.Rows[0]["xm"].ToString();
                        CheckInList[i]._tuGestField._sex = Convert.ToInt16(dtGuest.Rows[0]["xb"].ToString());
                        CheckInList[i]._tuGestField._cert_type = "0";//0--身份证 1 -护照  2--驾照  3--台胞证 4--港澳通行停 5--公安证件
                        CheckInList[i]._tuGestField._cert_no = dtGuest.Rows[0]["sfzh"].ToString();
                        CheckInList[i]._tuGestField._birthday = Convert.ToDateTime(dtGuest.Rows[0]["csrq"].ToString());
                        CheckInList[i]._tuGestField._address = dtGuest.Rows[0]["zz"].ToString();
                    }
                }
            }
            catch (Exception)
            {
                // Passing null as the owner shows the message without a parent window; the user is
                // told to switch the feature off if the error persists.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "公安系统异常！若无法恢复，可先【关闭此功能】" });
            }


        }
        #endregion

        #region 函数
        /// <summary>
        /// Merges a guest record into MainGuest according to its source, then refreshes history,
        /// the popup flag and the first check-in row. Only -1, 0 and 1 have their own branch. Other
        /// values, including the default 5, skip the switch and run only the common tail.
        /// </summary>
        public void ResetBind(TUGuest tugest, int type = 5)
        {
            MemberClient member = null;
            //客人数据源 0- 身份证无须手工输入 1 - 通过输入证件号查询 2 - 调用会员卡 3 - 调用预约资料, 4 - 省公安身份证 5画面手工输入
            switch (type)
            {
                // Case -1 needs both a name and a certificate number; otherwise MainGuest stays as
                // it is.
                case -1:
                    if (tugest._name != null && tugest._cert_no != null)
                    {
                        // The guest archive is looked up by name plus certificate number, and the
                        // first match wins.
                        TUGuest guest = Model.ServiceConnect.UserConnect.SearchUGuest(new TUGuest() { _name = tugest._name, _cert_no = tugest._cert_no }).FirstOrDefault();
                        if (guest != null)
                        {
                            //会员和按档案信息

                            tugest._archives_no = guest._archives_no;
                            // The stored archive record replaces MainGuest. The photo, and the
                            // address and birthday when the archive lacks them, come from the
                            // incoming record.
                            MainGuest = guest;
                            MainGuest._photo = tugest._photo;

                            if (string.IsNullOrWhiteSpace(guest._address))//查询到地址后使用身份证地址
                            {
                                MainGuest._address = tugest._address;
                            }
                            if (!guest._birthday.HasValue)//查询到生日后使用身份证生日
                            {
                                MainGuest._birthday = tugest._birthday;
                            }

                            //按档案客人信息
                            var guestMember = Model.ServiceConnect.UserConnect.QueryUMember(new TUMember()
                            {
                                _archives_no = guest._archives_no,
                                _member_state = (short)1
                            }).FirstOrDefault();
                            if (guestMember != null)
                            {
                                // An existing customer name is kept. Otherwise the display name is
                                // the member name, "/", the type name and the card number, e.g.
                                // name "Guest", type "Gold", card "1001" gives "Guest/Gold1001".
                                if (string.IsNullOrWhiteSpace(SelectedCustomer.CustormerName))
                                {
                                    //增加会员卡号为客人显示名
                                    var memberType = Model.ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType()).FirstOrDefault(x => x._type_code == guestMember._member_type);
                                    SelectedCustomer.CustormerName = guestMember._name + "/" + memberType._type_name + guestMember._card_no;
                                    
                                    SelectedCustomer.MemberType = guestMember._member_type;
                                    SelectedCustomer.CustomerType = "1";
                                    SelectedCustomer.CustomerCode = guestMember._acc_no;
                                }
                               
                                // Prices, standards and out time are recalculated only when a
                                // member was found, because only then does the customer type
                                // change to "1".
                                AllReset();
                            }
                        }
                        else
                        {
                            // No archive match: the incoming record becomes the main guest as is.
                            MainGuest = tugest;
                        }
                    }
                    break;
                case 0:
                    {
                        // Case 0 always replaces MainGuest, and its _id must hold a number because
                        // it is parsed to load the stored photo.
                        MainGuest = tugest;

                        GetMainGuestImageBySystem(long.Parse(tugest._id.ToString()));

                        //按档案客人信息
                        member = Model.ServiceConnect.UserConnect.QueryUMember(new TUMember()
                        {
                            _archives_no = tugest._archives_no,
                            _member_state = (short)1
                        }).FirstOrDefault();
                        if (member != null)
                        {
                            if (string.IsNullOrWhiteSpace(SelectedCustomer.CustormerName))
                            {
                                //增加会员卡号为客人显示名
                                var memberType = Model.ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType())
                                    .FirstOrDefault(x => x._type_code == member._member_type);
                                    SelectedCustomer.CustormerName = member._name + "/" + memberType._type_name + member._card_no;
                                    
                                    SelectedCustomer.MemberType = member._member_type;
                                    SelectedCustomer.CustomerType = "1";
                                    SelectedCustomer.CustomerCode = member._acc_no;
                                
                            }
                            AllReset();
                        }
                        
                    }
                    break;
                case 1:
                    {
                        //涉及到是启用身份证读卡器对证件和地址属性的重新赋值，当MainGuest的姓名和证件号已经从身份证读卡器中实例化好了
                        //就不进行实例化处理了
                        if (string.IsNullOrEmpty(MainGuest._name) && string.IsNullOrEmpty(MainGuest._cert_no))
                        {
                            MainGuest = tugest;
                        }

                        //客史资料头像处理
                        if (MainGuest._id != null)
                        {
                            GetMainGuestImageBySystem(long.Parse(MainGuest._id.ToString()));
                        }

                        //按档案客人信息
                        var archivesMember = Model.ServiceConnect.UserConnect.QueryUMember(new TUMember()
                        {
                            _archives_no = tugest._archives_no
                        }).FirstOrDefault();
                        if (archivesMember != null)
                        {
                            //增加会员卡号为客人显示名
                            var memberType = Model.ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType()).FirstOrDefault(x => x._type_code == archivesMember._member_type);
                            SelectedCustomer.CustormerName = archivesMember._name + "/" + memberType._type_name + archivesMember._card_no;
                            SelectedCustomer.MemberType = archivesMember._member_type;
                            SelectedCustomer.CustomerType = "1";
                        }

                        // Case 1 recalculates prices and standards whether or not a member was
                        // found.
                        AllReset();
                    }
                    break;
                default:
                    break;
            }

            // Consumption history is loaded only for guests with an archive number; otherwise the
            // summary text is cleared.
            if (!string.IsNullOrWhiteSpace(MainGuest._archives_no))
            {
                GetHistoryOrderDic(MainGuest._archives_no, member);
            }
            else
            {
                ConsumptionRecordStr = "";
            }
            IsOpenVm = false;

            // The first check-in row gets the same MainGuest object, so later edits to one are
            // seen through the other.
            if (CheckInList.Count > 0)
            {
                CheckInList[0]._tuGestField = MainGuest;
            }
        }


        /// <summary>  
        /// 全部复位  
        /// </summary>  
        void AllReset()
        {
            //根据客人类型,复位房间事件。并计算时间
            foreach (var item in CheckInList)
            {
                // The test always reads room 0's first event price type and selected activity, not
                // the current item's. So either every room is reset or none is.
                if (CheckInList[0].EventRoomPriceTypeList[0] == CheckInList[0].SelectActivitytype)
                {
                    ResetRoomEvent(item, false);
                    ResetRoomPrice(item, false);
                    ResetHousePlan(item, false);
                }
            }

            // The order matters: ResetCheckinStand replaces SelectedCheckInStandard before
            // ResetOuttime reads its OutTime. ResetGuestSouce depends only on SelectedCustomer.
            ResetCheckinStand();
            ResetOuttime();
            ResetGuestSouce();

        }

        /// <summary>  
        /// 根据离开日期计算天数  
        /// </summary>  
        private void ResetDayNum()
        {
            //离开日期小于"当日入住截止时间"的话就当其它天计算
            if (SelectedCheckInStandard.OutTime != null)
            {
                // Server time, not the local clock, decides whether we are still before today's
                // check-in cutoff.
                DateTime datetimenow = Model.ServiceConnect.HotelConnect.GetDateTime();

                // Early case: a walk-in (type 1), a standard with OutRoomModel "1", and server
                // time before today's lcCheckInTime. In that case the stay counts one extra day.
                if (CheckInType == 1 && "1".Equals(SelectedCheckInStandard.OutRoomModel) && datetimenow < DateTime.Parse(datetimenow.ToShortDateString() + " " + lcCheckInTime))
                {
                    // Days between the departure date and the standard's out date, plus one. E.g.
                    // standard out on day D and OutTime on D+2 gives 3. That is DayNum 3 normally
                    // and 4 in the early case. A departure one day before D gives 0, which is
                    // clamped to DayNum 1.
                    int lsDayNum = (OutTime.Value.Date - SelectedCheckInStandard.OutTime.Value.Date).Days + 1;
                    if (lsDayNum == 0)
                    {
                        DayNum = 1;
                    }
                    else
                    {
                        DayNum = lsDayNum + 1;
                    }
                }
                else
                {

                    int lsDayNum = (OutTime.Value.Date - SelectedCheckInStandard.OutTime.Value.Date).Days + 1;
                    if (lsDayNum == 0)
                    {
                        DayNum = 1;
                    }
                    else
                    {
                        DayNum = lsDayNum;
                    }
                }

            }

        }

        /// <summary>  
        /// 根据入住天数计算离开日期  
        /// </summary>  
        private void ResetOutTimeByDayNum()
        {
            //离开日期小于"当日入住截止时间"的话就当其它天计算
            if (SelectedCheckInStandard.OutTime != null)
            {
                // Inverse of ResetDayNum, using the same early-cutoff test so a round trip gives
                // back the same DayNum.
                DateTime datetimenow = Model.ServiceConnect.HotelConnect.GetDateTime();
                if (CheckInType == 1 && "1".Equals(SelectedCheckInStandard.OutRoomModel) && datetimenow < DateTime.Parse(datetimenow.ToShortDateString() + " " + lcCheckInTime))
                {
                    // Early case: DayNum 3 with standard out on D gives D-1+2 = D+1, and
                    // ResetDayNum maps D+1 back to (1+1)+1 = 3.
                    OutTime = SelectedCheckInStandard.OutTime.Value.AddDays(-1).AddDays(DayNum - 1);
                }
                else
                {

                    // Normal case: DayNum 3 gives D+2, and ResetDayNum maps that back to 3.
                    OutTime = SelectedCheckInStandard.OutTime.Value.AddDays(DayNum - 1);
                }


            }
        }

        /// <summary>  
        /// 根据客人类型更新离开的日期  
        /// </summary>  
        private void ResetOuttime()
        {
            if (SelectedCheckInStandard.OutTime.HasValue)
            {
                // Only walk-ins (type 1) use DayNum. Team and reservation check-ins take the
                // standard's out time as is.
                DateTime datetimenow = Model.ServiceConnect.HotelConnect.GetDateTime();
                if (CheckInType == 1)
                {
                    if (CheckInType == 1 && "1".Equals(SelectedCheckInStandard.OutRoomModel) && datetimenow < DateTime.Parse(datetimenow.ToShortDateString() + " " + lcCheckInTime))
                    {
                        // Early-cutoff case, as in ResetOutTimeByDayNum. If the result is already
                        // before the local current time, the plain DayNum offset from the
                        // standard's out time is used instead.
                        OutTime = SelectedCheckInStandard.OutTime.Value.AddDays(-1).AddDays(DayNum - 1);
                        if (OutTime < DateTime.Now)
                        {
                            OutTime = SelectedCheckInStandard.OutTime.Value.AddDays(DayNum - 1);
                        }
                    }
                    else
                    {
                        OutTime = SelectedCheckInStandard.OutTime.Value.AddDays(DayNum - 1);
                    }
                }
                else
                {
                    OutTime = SelectedCheckInStandard.OutTime;
                }

            }
        }

        /// <summary>  
        /// 更新托管客人  
        /// </summary>  
        void ResetGuest0ByMainGuest()
        {
            if (CheckInList.Any())
            {
                // The first row is replaced only when its name differs from MainGuest's, or when
                // its _car_no differs from MainGuest's _cert_no. An empty list is left alone.
                if (CheckInList[0]._tuGestField._name != MainGuest._name ||
                   CheckInList[0]._tuGestField._car_no != MainGuest._cert_no)
                {
                    CheckInList[0]._tuGestField = MainGuest;
                }
            }
        }

        /// <summary>  
        /// 刷新客源信息  
        /// </summary>  
        private void ResetGuestSouce()
        {
            // Maps customer type "1", "2" and "3" to the matching source constants. Any other
            // value, including null or empty, falls to the default constant.
            switch (SelectedCustomer.CustomerType)
            {
                case "1":
                    GuestSource = Common.Constants.KYHY;
                    break;
                case "2":
                    GuestSource = Common.Constants.KYDW;
                    break;
                case "3":
                    GuestSource = Common.Constants.KYZJ;
                    break;
                default:
                    GuestSource = Common.Constants.KYSK;
                    break;
            }
        }

        /// <summary>  
        /// 重置入住规则  
        /// </summary>  
        private void ResetCheckinStand()
        {
            string customertype = "";
            string customerCode = "";

            // For team (2) and reservation (3) check-ins the customer code starts empty. Walk-ins
            // use CustomerCode for customer types "2" and "3".
            switch (CheckInType)
            {
                case 2://团队
                    break;
                case 3://默认预约入住方式为散客
                    break;
                default:
                    switch (SelectedCustomer.CustomerType)
                    {
                        case "1":
                            break;
                        case "2":
                            customerCode = SelectedCustomer.CustomerCode;
                            break;
                        case "3":
                            customerCode = SelectedCustomer.CustomerCode;
                            break;
                    }
                    break;
            }
            // A non-empty member type overrides the customer code for every check-in type.
            if (!string.IsNullOrEmpty(SelectedCustomer.MemberType))
            {
                customerCode = SelectedCustomer.MemberType;
            }
            if (!string.IsNullOrEmpty(SelectedCustomer.CustomerType))
            {
                customertype = SelectedCustomer.CustomerType;
            }

            // Standards are queried by hotel code, check-in type, customer type, customer code and
            // server time.
            THStandard[] thstands = Model.ServiceConnect.HotelConnect.GetThStandard(Common.User.GetUser()._hotel_code,
                CheckInType.ToString(), customertype, customerCode, Model.ServiceConnect.HotelConnect.GetDateTime());

            // The list is rebuilt each call. If the service returns no standards, the list stays
            // empty and SelectedCheckInStandard keeps its previous value.
            CheckInStandardList.Clear();
            foreach (var item in thstands.ToList())
            {
                CheckInStandard obj = new CheckInStandard();
                obj.StandardCode = item._standard_code;
                obj.StandardName = item._standard_name;
                obj.OutRoomModel = item._out_room_model;
                switch (CheckInType)
                {

                    // Reservations compare only the time of day, by parsing both short time
                    // strings onto today's date. With out time 12:00, now at 10:30 gives today
                    // 12:00 and now at 14:00 gives tomorrow 12:00.
                    case 3:
                        DateTime starttime = System.DateTime.Now;
                        var strouttime = "";
                        var strstarttime = "";
                        if (item._out_time.HasValue)
                        {
                            DateTime outtime = item._out_time.Value;

                            strouttime = outtime.ToShortTimeString();
                            strstarttime = starttime.ToShortTimeString();
                            if (DateTime.Compare(Convert.ToDateTime(strstarttime), Convert.ToDateTime(strouttime)) < 0)
                            {
                                obj.OutTime = Convert.ToDateTime(DateTime.Now.ToShortDateString() + " " + strouttime);
                            }
                            else
                            {
                                obj.OutTime = Convert.ToDateTime(DateTime.Now.AddDays(1).ToShortDateString() + " " + strouttime);
                            }
                        }
                        else
                        {
                            // A standard without an out time falls back to today at 12:00, even
                            // when that time has already passed.
                            obj.OutTime = DateTime.Parse(DateTime.Now.ToShortDateString() + " 12:00");
                        }
                        break;
                    default:
                        // Other check-in types keep the standard's full out date-time, or use the
                        // local time 24 hours from now when it has none.
                        if (item._out_time.HasValue)
                        {
                            obj.OutTime = item._out_time;
                        }
                        else
                        {
                            obj.OutTime = DateTime.Now.AddHours(24);
                        }
                        break;
                }
                CheckInStandardList.Add(obj);
            }
            // The first standard returned becomes the selected one, which the out-time and
            // day-count methods then read.
            if (CheckInStandardList.Count > 0)
            {
                SelectedCheckInStandard = CheckInStandardList[0];
            }
        }


        #endregion
    }
}
