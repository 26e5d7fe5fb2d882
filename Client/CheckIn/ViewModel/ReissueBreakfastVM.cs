/*
 * Drives the breakfast-voucher reissue dialog. A room number comes from the order picker, from a
 * card read or from a caller of Init, and Init loads that room's first order and a template
 * voucher. ReissueCard then checks the count, dates and price, and picks one of three issuing
 * paths. NomalSend updates the loaded order and sends it through UserConnect.SendBreakFast. A free
 * reissue without a room first creates a temporary order and sends that. Otherwise TempAcount
 * builds one account line and one voucher per day and hands them to a temporary-account window.
 * The order field and TUBreakFastVoucher are the state Init sets and the issuing methods read, so
 * NomalSend depends on an earlier Init for the room.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.Command;
using CheckIn.ViewModel;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using Model.ServiceConnect;
using Model.UserService;
using Model.UserModels;
using TUBreakfastVoucher = Model.HotelService.TUBreakfastVoucher;

namespace CheckIn.ViewModel
{
    /// <summary>
    /// 补发早餐券业务逻辑
    /// </summary>
    public class ReissueBreakfastVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Unused voucher field; Init resets TUBreakFastVoucher on each call, and every read and write
        /// in this class goes through TUBreakFastVoucher instead.
        /// </summary>
        TUBreakfastVoucher tubreakfastVoucher;
        /// <summary>
        /// Order loaded by Init for the current room. Init sets it to null when the room has no
        /// order. NomalSend writes the reissue days, dates, count and remark onto it before
        /// sending.
        /// </summary>
        TUOrder order;

        #region Commands

        private RelayCommand _SelectOrderRoomNo;
        //选择早餐券房间号命令
        public ICommand SelectOrderRoomNo
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance; the command parameter is ignored.
                return _SelectOrderRoomNo ?? (_SelectOrderRoomNo = new RelayCommand(param => this._SelectRoomCom()));
            }
        }
        private void _SelectRoomCom()
        {
            SelectRoom();
        }



        private RelayCommand _BreakfastReissueCommand;
        //补发早餐券命令
        public ICommand BreakfastReissueCommand
        {
            get
            {
                return _BreakfastReissueCommand ?? (_BreakfastReissueCommand = new RelayCommand(param => this._MakeCardCom()));
            }
        }
        private void _MakeCardCom()
        {
            ReissueCard();
        }
        private RelayCommand _ReadCardCommand;
        public ICommand ReadCardCommand
        {
            get
            {
                return _ReadCardCommand ?? (_ReadCardCommand = new RelayCommand(param => this._ReadCardCom()));
            }
        }
        private void _ReadCardCom()
        {
            ReadCard();
        }

        #endregion

        #region Fields

        private string _remark;
        private string _roomno;
        private DateTime? _inTime;
        private DateTime? _outTime;
        private int _ReissueNum;
        /// <summary>
        /// Voucher template for the reissue. It starts as an empty object so the constructor can
        /// set its type before any room is loaded; Init replaces it on every call.
        /// </summary>
        private TUBreakfastVoucher tuBreakFastVoucher = new TUBreakfastVoucher();
        private bool isFree = false;
        /// <summary>
        /// On by default, so a reissue for a selected room goes through NomalSend unless the user
        /// turns automatic posting off.
        /// </summary>
        private bool isAutoAddRoomPrice = true;
        #endregion

        #region Constructors
        public ReissueBreakfastVM()
        {
            InTime = DateTime.Now.Date;
            OutTime = DateTime.Now.Date;
            IsFree = false;
            IsAutoAddRoomPrice = true;
            // Init carries this type into the fresh voucher it creates, though a voucher found on
            // the order replaces it along with its own type. After a successful send, vouchers are
            // printed only when the type is 0.
            TUBreakFastVoucher._type = 1;
        }

        #endregion
        #region Methods

        /// <summary>
        /// 初始化补发早餐券的房间 初始化数据
        /// </summary>
        /// <param name="roomno"></param>
        public void Init(string roomno)
        {
            // The type is read from the current voucher before that voucher is replaced, so the
            // constructor's type, or a type from a previously loaded voucher, survives each
            // reload.
            this.TUBreakFastVoucher = new TUBreakfastVoucher() { _type = TUBreakFastVoucher._type };
            Roomno = roomno;
            // An empty room number only resets the voucher; the order field and ReissueNum keep
            // their previous values.
            if (!string.IsNullOrEmpty(Roomno))
            {
                // Searches orders by room number only; just the first result is used below.
                ObservableCollection<TUOrder> ORDER = UserConnect.SearchUOrder(new TUOrder() { _room_no = Roomno });
                if (ORDER == null || ORDER.Count == 0)
                {
                    this.order = null;
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "未找到该房间的订单！" });
                    return;
                }
                // The order's breakfast text is taken as the default count, with an empty value
                // read as 0. A non-numeric value makes Convert throw. A room with no order is
                // reported and its order is cleared.
                ReissueNum = Convert.ToInt32(string.IsNullOrEmpty(ORDER.First()._breakfast) ? "0" : ORDER.First()._breakfast);
                this.order = ORDER.First();//得到当前餐券订单

                // Only the first voucher on the order's first page is reused as the template. When
                // the order has none, a fresh voucher is used.
                DataPage<TUBreakfastVoucher> Breakfast = UserConnect.SearchBreakfastVoucherPage(new TUBreakfastVoucher() { _orderNo = ORDER.First()._order_no }, null);
                if (Breakfast.List.Count > 0)
                {
                    TUBreakFastVoucher = Breakfast.List.FirstOrDefault();
                }
            }

        }


        /// <summary>
        /// 选择房间
        /// </summary>
        public void SelectRoom()
        {
            // The picker is created with the argument "3" and shown modally. The selection is read
            // from its view model after the dialog closes.
            ChildWindow.OrderRoom orderroomwin = new ChildWindow.OrderRoom("3");
            orderroomwin.Owner = System.Windows.Application.Current.MainWindow;
            orderroomwin.ShowDialog();

            if (orderroomwin != null)
            {
                OrderRoomVM vm = orderroomwin.DataContext as OrderRoomVM;
                if (vm != null)
                {
                    ///得到订单
                    var orderItem = vm.SelectedOrderItem;
                    // Only a selected item with a non-blank order number triggers a reload, so
                    // cancelling leaves the current room and order as they were. Init then
                    // searches again by that order's room number rather than using the picked
                    // order object.
                    if (orderItem != null && !string.IsNullOrWhiteSpace(orderItem.tUOrder._order_no))
                    {
                        this.Init(orderItem.tUOrder._room_no);
                    }
                }
            }
        }
        /// <summary>
        /// 补发早餐券
        /// </summary>
        public void ReissueCard()
        {
            // The count is copied onto the voucher before validation, so the voucher holds it even
            // when a check below rejects the input.
            TUBreakFastVoucher._num = ReissueNum;
            // Zero is rejected as well as negative counts.
            if (ReissueNum <= 0)
            {
               CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "早餐券数量不能小于0！" });
               return;
            }
            if (OutTime == null || InTime == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "日期不能为空！" });
                return;
            }
            // Equal start and end dates pass this check and give a one-day reissue.
            if (OutTime < InTime && OutTime != null && InTime != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "开始日期不能大于结束日期！" });
                return;
            }
            // A price is required only for a paid reissue. A free one has its price forced to 0
            // below, which also makes the send calls pass false as their last argument.
            if (TUBreakFastVoucher._price == null&&!IsFree)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "价格不能为空！" });
                return;
            }
            if (!IsFree)
            {
                if (TUBreakFastVoucher._price <= 0 && TUBreakFastVoucher._price != null || TUBreakFastVoucher == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "价格必须大于0！" });
                    return;
                }
            }
            if (IsFree) {
                TUBreakFastVoucher._price = 0;
            }
            // With a room, any exception from the send or account path is caught and its message
            // shown. The no-room branch below has no such handler.
            if (!string.IsNullOrEmpty(Roomno))
            {
            //新增
                try
                {
                    // Auto-posting on goes to NomalSend whether or not the reissue is free. With
                    // auto-posting off, a free reissue also goes to NomalSend, and a paid one goes
                    // to TempAcount.
                    if (IsAutoAddRoomPrice)
                    {
                        //计算补发天数
                        NomalSend();
                    }
                    else
                    {
                        if (IsFree)
                        {
                            NomalSend();
                        }
                        else
                        {
                            TempAcount();
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = ex.Message });
                }
                               
            }
            else
            {
                //遇到了不能自动挂账的情况
                if (string.IsNullOrEmpty(Roomno)&&IsAutoAddRoomPrice)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "请选择房间！" });
                    return;
                }
                if (IsFree)
                {
                    // This local order shadows the field, so any loaded order is left untouched.
                    // It gets a temporary order number from HotelConnect.SaveTemporaryOrder, and
                    // carries only the fields set here.
                    TUOrder order = new TUOrder();
                    var Trela = HotelConnect.SaveTemporaryOrder();
                    order._order_no = Trela._order_no;
                    order._hotelcode = Common.User.GetUser()._hotel_code;
                    // The range is inclusive of both ends. For example, 1st to 3rd gives 2 whole
                    // days plus 1, so 3. Both dates were checked above.
                    int intdays = (int)((TimeSpan)(OutTime - InTime)).TotalDays + 1;
                    order._days = intdays;
                    order._due_check_out_time = OutTime;
                    order._check_in_time = InTime;
                    order._breakfast = ReissueNum.ToString();
                    order._remark = Remark;
                    order._standard = "standard";//客户来源

                    //调用接口;
                    string result = "";
                    if (TUBreakFastVoucher._price != null && TUBreakFastVoucher._price > 0)
                    {
                        result = UserConnect.SendBreakFast(order, false, null, Common.User.GetUser()._user_id, TUBreakFastVoucher, true);
                    }
                    else
                    {
                        result = UserConnect.SendBreakFast(order, false, null, Common.User.GetUser()._user_id, TUBreakFastVoucher, false);
                    }
                    // Success means the returned string equals Common.Constants.SUCCESS. Any other
                    // value shows the failure message and leaves the window open.
                    if (result == Common.Constants.SUCCESS)
                    {
                        if (TUBreakFastVoucher != null && TUBreakFastVoucher._type == 0)
                        {
                            #region 是否打印
                            // Prints _num copies for each day. For example, 3 days with _num 2
                            // gives 6 prints: two dated InTime, two dated InTime+1 and two dated
                            // InTime+2. The print data is fetched again for every copy.
                            for (int i = 0; i < intdays; i++)
                            {
                                DateTime? date = new DateTime();
                                date = ((DateTime)InTime).AddDays(i);
                                for (int j = 0; j < TUBreakFastVoucher._num; j++)
                                {
                                    Model.HotelService.BreakFastPrintMode breakfast = new Model.HotelService.BreakFastPrintMode();
                                    breakfast = HotelConnect.GetBreakFastDataSource(order._order_no, null, Common.User.GetHotel()._hotel_code);
                                    breakfast.UserDate = date;
                                    PrintDocument.CommonPrintNew.Print(breakfast, null);
                                }
                            }
                            #endregion
                        }
                        // The string message is sent with the ReissueBreakfast window type as its
                        // token so that window can close itself. The refresh notification goes to
                        // any listener.
                        Messenger.Default.Send<string, ChildWindow.ReissueBreakfast>("CloseReissueBreakfast");
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("刷新")); //发送消息
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "早餐券补发失败！" });
                    }
                }
                else
                {
                    // A paid reissue without a room, with automatic posting off, goes to the
                    // temporary-account window.
                    TempAcount();
                }

            }
        }

        /// <summary>
        ///正常发送 不需要临时挂账
        /// </summary>
        private void NomalSend()
        {
            
            //计算补发天数
            int intdays = (int)((TimeSpan)(OutTime - InTime)).TotalDays + 1;
            // Uses the same inclusive day count as the no-room path, so the 5th to the 5th gives
            // 1. These fields are written onto the loaded order itself, so they stay on that
            // object even when the send fails.
            order._days = intdays;
            order._due_check_out_time = OutTime;
            order._check_in_time = InTime;
            order._breakfast = ReissueNum.ToString();
            order._remark = Remark;


            //调用接口;
            string result = "";
            // The last argument is true only for a positive price. A null or zero price, including
            // every free reissue, sends false.
            if (TUBreakFastVoucher._price!=null&&TUBreakFastVoucher._price > 0)
            {
                result = UserConnect.SendBreakFast(order, false, null, Common.User.GetUser()._user_id, TUBreakFastVoucher,true);
            }
            else
            {
                result = UserConnect.SendBreakFast(order, false, null, Common.User.GetUser()._user_id, TUBreakFastVoucher, false);
            }
            if (result == Common.Constants.SUCCESS)
            {
                // Uses the same printing rule as the no-room free path: only type 0 vouchers
                // print, with _num copies for each day of the range.
                if (TUBreakFastVoucher != null && TUBreakFastVoucher._type == 0)
                {
                    #region 是否打印
                    for (int i = 0; i < intdays; i++)
                    {
                        DateTime? date = new DateTime();
                        date = ((DateTime)InTime).AddDays(i);
                        for (int j = 0; j < TUBreakFastVoucher._num; j++)
                        {
                            Model.HotelService.BreakFastPrintMode breakfast = new Model.HotelService.BreakFastPrintMode();
                            breakfast = HotelConnect.GetBreakFastDataSource(order._order_no, null, Common.User.GetHotel()._hotel_code);
                            breakfast.UserDate = date;
                            PrintDocument.CommonPrintNew.Print(breakfast, null);
                        }
                    }
                    #endregion
                }
                Messenger.Default.Send<string, ChildWindow.ReissueBreakfast>("CloseReissueBreakfast");
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("刷新")); //发送消息
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "早餐券补发失败！" });
            }
        }

        /// <summary>
        /// 临时挂账 不能的情况下 
        /// </summary>
        private void TempAcount() {
            // Builds two parallel lists, one account line and one voucher for each day of the
            // range, and passes both to the temporary-account window. Nothing is sent to the
            // service here.
            ObservableCollection<Model.HotelModels.Accounts> list = new ObservableCollection<Model.HotelModels.Accounts>();
            ObservableCollection<Model.HotelService.TUBreakfastVoucher> tubreakfastlist = new ObservableCollection<Model.HotelService.TUBreakfastVoucher>();
            // Example: 3 days, count 2 and price 15 give three account lines of money 30 each,
            // plus three vouchers valid on InTime, InTime+1 and InTime+2.
            int intdays= (int)((TimeSpan)(OutTime - InTime)).TotalDays + 1;
            for (int i = 0; i < intdays; i++)
            {
                Model.HotelModels.Accounts vali = new Model.HotelModels.Accounts();
                vali.BusinessName = "餐饮";
                vali._business_type = "YW-SR-XF-CY";
                vali.PayName = "早餐券";
                vali._business_detail = "早餐券";
                vali._num = ReissueNum;
                vali._money = TUBreakFastVoucher._price * ReissueNum;
                list.Add(vali);

                Model.HotelService.TUBreakfastVoucher vali_ext = new Model.HotelService.TUBreakfastVoucher();
                // Each voucher is first filled from the template through the copy helper, then its
                // per-day fields are overwritten below.
                Common.Utils.DeepCopyHelper.CopyPropertiesValue(TUBreakFastVoucher, vali_ext);
                
                // _ReissueNum is the backing field of ReissueNum, so this is the count already
                // checked in ReissueCard.
                vali_ext._num = _ReissueNum;
                vali_ext._price = TUBreakFastVoucher._price;
                vali_ext._remark = Remark;
                vali_ext._valid_date = ((DateTime)InTime).AddDays(i);
                vali_ext._createTime = DateTime.Now;
                vali_ext._hotelCode = Common.User.GetUser()._hotel_code;
                vali_ext._state="发放";
                tubreakfastlist.Add(vali_ext);
            }
            Reception.AccountsProcessView.TemporaryWindow win = new Reception.AccountsProcessView.TemporaryWindow(null,list, tubreakfastlist);
            win.ShowDialog();
            // Closes the reissue window and broadcasts a refresh once the temporary-account dialog
            // returns, whatever the user did in it.
            Messenger.Default.Send<string, ChildWindow.ReissueBreakfast>("CloseReissueBreakfast");
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage("刷新")); //发送消息
        }

        /// <summary>
        /// 读卡 
        /// </summary>
        public void ReadCard()
        {
            try
            {
                // Opens the door-lock interface with the argument 0. A number is read from the
                // card only when BreakfastResult is true; otherwise nothing changes.
                var handle = new Common.InterfaceFile.DoorLock.DoorLock(0);
                if (handle.BreakfastResult) { 
                    //设置早餐券号
                    string number = handle.BreakfastReadCard();
                    // The number read from the card is passed to Init as a room number, so orders
                    // are searched by it.
                    Init(number);
                }

            }
            catch (Exception)
            {

                throw;
            }
        }

        #endregion


        #region Properties


        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 房间号
        /// </summary>
        public string Roomno
        {
            get { return _roomno; }
            set
            {
                _roomno = value;
                RaisePropertyChanged("Roomno");
            }
        }

        /// <summary>
        /// 早餐起始时间
        /// </summary>
        public DateTime? InTime
        {
            get { return _inTime; }
            set
            {
                _inTime = value;
                RaisePropertyChanged("InTime");
            }
        }
        /// <summary>
        /// 早餐终止时间
        /// </summary>
        public DateTime? OutTime
        {
            get { return _outTime; }
            set
            {
                _outTime = value;
                RaisePropertyChanged("OutTime");
            }
        }






        /// <summary>
        /// 补发早餐券数量
        /// </summary>
        public int ReissueNum
        {
            get { return _ReissueNum; }
            set
            {
                _ReissueNum = value;
                RaisePropertyChanged("ReissueNum");
            }
        }

        /// <summary>
        /// 早餐券对象
        /// </summary>
        public TUBreakfastVoucher TUBreakFastVoucher
        {
            get { return tuBreakFastVoucher; }
            set
            {
                // Replacing the voucher raises a change notification, so bindings on its price and
                // other fields follow the new object that Init or the order lookup supplies.
                tuBreakFastVoucher = value;
                RaisePropertyChanged("TUBreakFastVoucher");
            }
        }

        /// <summary>
        /// 早餐券免费
        /// </summary>
        public bool IsFree
        {
            get { return isFree; }
            set
            {
                isFree = value;
                RaisePropertyChanged("IsFree");
            }
        }

        /// <summary>
        /// 是否自动挂账
        /// </summary>
        public bool IsAutoAddRoomPrice
        {
            get { return isAutoAddRoomPrice; }
            set
            {
                isAutoAddRoomPrice = value;
                RaisePropertyChanged("IsAutoAddRoomPrice");
            }
        }

        #endregion
    }
}
