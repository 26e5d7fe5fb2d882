/*
 * Backs a reception dialog that picks an order, loads its account entries, lets the user drop
 * entries and choose a paying customer, then saves a change-order record or prints bills from the
 * remaining entries. Picking an order fills Orders, copies its customer into SelectCheckInCustomer
 * and replaces AddAccountsList with the order's entries fetched by order number. After that, edits
 * only remove rows from that list. Save, PrintMXZD and PrintHZ all read the same three pieces of
 * state: Orders, SelectCheckInCustomer and AddAccountsList. Each of them runs
 * GetSelectedAccoutsBalance over the list to get consumption and receipt totals. Changing the
 * order type clears that state and switches which order-picker controls are visible, so the user
 * starts again from an empty selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.Command;
using Common.Event;
using Model.UserModels;
using Common.Utils;
using Common.ViewModelBase;
using System.Windows.Input;
using System.Windows;
using Model.ServiceConnect;
using HotelModels = Model.HotelModels;
using UserModels = Model.UserModels;
using Model;
using System.ComponentModel;
using PrintDocument;
using Reception.ChangeOrderView;
using PrintDocument.PrintModel;
using Model.HotelService;
using Common;
using Doc=PrintDocument.CommonPrint;
using Model.UserService;
using Common.CommonView;

namespace Reception.ViewModel
{
    /// <summary>
    /// View model for the change-order dialog. Its commands are lazily created RelayCommands bound
    /// to private handlers. Its collection and entity properties never return null, because their
    /// getters create empty instances on first read.
    /// </summary>
    public class AddChangeOrderVm : BaseViewModel, INotifyPropertyChanged
    {
        public UserModels.AccountsOrder  Accountsorder = new UserModels.AccountsOrder();
        RoomMaxStateModel _maxModel = new RoomMaxStateModel();
        #region 变量

        int _ChangeOrderType;
        ObservableCollection<HotelModels.Accounts> _addAccountsList;
        HotelModels.Accounts _selectAddAccounts;
        UserModels.OrderInfo _Orders;
        ObservableCollection<HotelModels.Accounts> selectAddAccountsList;
        UserModels.CheckInCustomer _selectCheckInCustomer;

        /// <summary>
        /// Passed as the last argument of every Doc.Print call in this class. It is public so the
        /// owning view can set it before a print command runs.
        /// </summary>
        public int Printflag = 1;
        #endregion

        #region 构造函数

        public AddChangeOrderVm()
        {
            // Goes through the property setter rather than the field, so the visibility flags are
            // set for type 1 (both hidden) and change notification fires at construction.
            ChangeOrderType = 1;
        }
        #endregion

        #region 命令

        RelayCommand _ChangeOrderTypeCommand;
        /// <summary>
        /// 订单类型事件
        /// </summary>
        public ICommand ChangeOrderTypeCommand
        {
            get
            {
                if (_ChangeOrderTypeCommand == null)
                {
                    // Created on first read and cached, so the binding always gets the same
                    // command instance; every command property below follows this pattern.
                    _ChangeOrderTypeCommand = new RelayCommand(param => this._ChangeOrderTypeCom());
                }
                return _ChangeOrderTypeCommand;
            }
        }

        void _ChangeOrderTypeCom()
        {
            // Clearing in place keeps the current collection instance bound. Setting Orders and
            // SelectCheckInCustomer to null makes their getters hand out fresh empty objects on
            // the next read, so no data from an order picked under the old type survives the
            // switch.
            AddAccountsList.Clear();
            Orders = null;
            SelectCheckInCustomer = null;
        }

        RelayCommand _CustormerClearCommand;
        /// <summary>
        /// 客户清除事件
        /// </summary>
        public ICommand CustormerClearCommand
        {
            get
            {
                if (_CustormerClearCommand == null)
                {
                    _CustormerClearCommand = new RelayCommand(param => this._CustormerClearCom());
                }
                return _CustormerClearCommand;
            }
        }

        void _CustormerClearCom()
        {
            // Null is acceptable here because the getter replaces it with an empty
            // CheckInCustomer. Order selection and the print methods rely on that, since they read
            // and write its fields without null checks.
            SelectCheckInCustomer = null;
        }

        RelayCommand _DeleteCommand;
        /// <summary>
        /// 删除事件
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_DeleteCommand == null)
                {
                    _DeleteCommand = new RelayCommand(param => this._DeleteCom());
                }
                return _DeleteCommand;
            }
        }

        void _DeleteCom()
        {
            // Delete works from SelectAddAccountsList. An empty selection only shows a message and
            // leaves AddAccountsList untouched.
            if (SelectAddAccountsList.Count <= 0)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                 {
                     Message = "选中项不能为空！"
                 });

                return;
            }
            // Except builds a new sequence, so the whole collection is replaced and the setter
            // raises AddAccountsList for the bindings. Except also yields distinct elements, so
            // identical remaining rows collapse to one. Example: rows A, B, C with B selected
            // leave A, C.
            AddAccountsList = AddAccountsList.Except(SelectAddAccountsList).ToObservableCollection();
        }

        RelayCommand _SelectOrderCommand;
        /// <summary>
        /// 选择订单事件
        /// </summary>
        public ICommand SelectOrderCommand
        {
            get
            {
                if (_SelectOrderCommand == null)
                {
                    _SelectOrderCommand = new RelayCommand(param => this._SelectOrderCom());
                }
                return _SelectOrderCommand;
            }
        }

        void _SelectOrderCom()
        {
            // Maps the dialog's order type to the flag the order picker takes: type 2 gives "3",
            // type 3 gives "4", and type 1 leaves it null.
            string ChangeOrderFlag = null;
            THAccounts acc = new THAccounts();
            if (ChangeOrderType == 2)
            {
                ChangeOrderFlag = "3";
            }
            else if (ChangeOrderType == 3)
            {
                ChangeOrderFlag = "4";
            }
            
             //弹出在店/当前订单
            AllOrderInfo allorderinfo = new AllOrderInfo(ChangeOrderFlag);
            // ShowDialog blocks until the picker closes, so the selected order is read only after
            // the user has finished with it.
            allorderinfo.ShowDialog();
            if (allorderinfo != null)
            {
                // The picker's DataContext is cast to AllOrderInfoVm. If it is any other type, the
                // current order, customer and list stay as they were.
                AllOrderInfoVm allorderinfovm = allorderinfo.DataContext as AllOrderInfoVm;
                if (allorderinfovm != null)
                {
                    Orders = allorderinfovm.SelectedOrderItem;

                    // Only an order with a non-blank number is loaded further. Otherwise Orders is
                    // still replaced, but the customer and the account list keep their earlier
                    // values.
                    if (!string.IsNullOrWhiteSpace(Orders.tUOrder._order_no))
                    {
                        // The member account number is copied as CustomerCode only for customer
                        // type "1", and other types get an empty code. PrintMXZD and PrintHZ later
                        // look the member up by this code.
                        SelectCheckInCustomer.CustomerCode = Orders.CustomerType == "1" ? Orders.tUOrder._member_acc_no : "";
                        SelectCheckInCustomer.CustormerName = Orders.Name;
                        SelectCheckInCustomer.CustomerType = Orders.CustomerType;
                        acc._no = Orders.tUOrder._order_no;
                        // Replaces the whole list with the entries stored under this order number,
                        // discarding any rows deleted earlier.
                        AddAccountsList = HotelConnect.SearchHAccountsByNo(acc);
                    }
                }
            }
        }

        RelayCommand  _SelectCustomerCommand;
        /// <summary>
        /// 选择客户事件
        /// </summary>
        public ICommand SelectCustomerCommand
        {
            get
            {
                if (_SelectCustomerCommand == null)
                {
                    _SelectCustomerCommand = new RelayCommand(param => this._SelectCustomerCom());
                }
                return _SelectCustomerCommand;
            }
        }

        void _SelectCustomerCom()
        {
             // The customer picker opens in single-selection mode with state 4 and state list 4,
             // 2, 3. Giving it the main window as owner keeps it above the application while it is
             // modal.
             SelectCustomer selectCustomerView = new SelectCustomer(new GuestState()
             {
                 State = 4,
                 SelectionMode = System.Windows.Controls.SelectionMode.Single,
                 StateList = { 4, 2, 3 }
             });
             selectCustomerView.Owner = Application.Current.MainWindow;
            selectCustomerView.ShowDialog();
            if (selectCustomerView != null)
            {
                // A null result leaves the current payer unchanged. Otherwise the first returned
                // customer is taken, which matches the single-selection mode.
                if (selectCustomerView._Customer != null)
                {
                    this.SelectCheckInCustomer = selectCustomerView._Customer.First();
                }
            }
        }
        
        RelayCommand _PrintHZCommand;
        /// <summary>
        /// 打印汇总帐
        /// </summary>
        public ICommand PrintHZCommand
        {
            get
            {
                if (_PrintHZCommand == null)
                {
                    _PrintHZCommand = new RelayCommand(param => this._PrintHZCom());
                }
                return _PrintHZCommand;
            }
        }

        void _PrintHZCom()
        {
            // Flag 1 makes PrintHZ group lines by day and business item.
            PrintHZ(1);
        }

        RelayCommand _PrintZHCommand;
        /// <summary>
        /// 打印综合帐
        /// </summary>
        public ICommand PrintZHCommand
        {
            get
            {
                if (_PrintZHCommand == null)
                {
                    _PrintZHCommand = new RelayCommand(param => this._PrintZHCom());
                }
                return _PrintZHCommand;
            }
        }

        void _PrintZHCom()
        {
            // Same builder as the summary bill; flag 2 groups lines by business item only and uses
            // the comprehensive template.
            PrintHZ(2);
        }

        RelayCommand _PrintMXZDCommand;
        /// <summary>
        /// 打印帐房明细
        /// </summary>
        public ICommand PrintMXZDCommand
        {
            get
            {
                if (_PrintMXZDCommand == null)
                {
                    _PrintMXZDCommand = new RelayCommand(param => this._PrintMXZDCom());
                }
                return _PrintMXZDCommand;
            }
        }

        void _PrintMXZDCom()
        {
            // Prints one line per account row, with no grouping.
            PrintMXZD();
        }

       

        #endregion

        #region 业务方法
        /// <summary>
        /// 保存
        /// </summary>
        public bool Save()
        {
            try
            {
                var succflag = false;
                decimal roomcharge = 0;
                // An order with no name or number is rejected before any totals are computed. The
                // message is shown here, and false tells the caller nothing was saved.
                if (Orders.tUOrder._name == null || Orders.tUOrder._order_no == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "订单信息不可为空！"
                    });
                    return false;
                }

                // Rejects check-in or due check-out times outside 1753-01-01 to 9999-12-31. A null
                // time makes both lifted comparisons false, so an order without those times passes
                // this check.
                if (Orders.tUOrder._check_in_time < Convert.ToDateTime("1753/1/1") || Orders.tUOrder._due_check_out_time > Convert.ToDateTime("9999/12/31"))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "时间溢出！"
                    });
                    return false;
                }
                
                // Consumption (Zxf) and receipts (Zsk) for the record come from the same
                // calculation the print methods use, over every row still in AddAccountsList.
                UserModels.AccountStatistics stat = GetSelectedAccoutsBalance(AddAccountsList.ToList());

                // Room charge counts any business type containing "YW-SR-FF".
                // GetSelectedAccoutsBalance adds only five exact room codes into Zxf, so an
                // unlisted YW-SR-FF code is counted here but goes to the default branch there.
                AddAccountsList.ToList().ForEach(a =>
                {
                    if (a._business_type.Contains("YW-SR-FF"))
                    {
                        roomcharge += a._money.Value;
                    }
                });

                // Creater and HotelCode come from the logged-in user. ClassNo is fetched from the
                // service at save time, and CreateTime uses the local clock.
                THChangeOrder orderInfo = new THChangeOrder()
                {
                    OrderNo = Orders.tUOrder._order_no,
                    CheckName = Orders.tUOrder._name,
                    CheckInTime = Orders.tUOrder._check_in_time,
                    DueCheckOutTime = Orders.tUOrder._due_check_out_time,
                    Price = Orders.tUOrder._price,
                    CustomName = SelectCheckInCustomer.CustormerName,
                    ConsumeMoney = stat.Zxf,
                    CheckMoney = stat.Zsk,
                    RoomChargeMoney = roomcharge,
                    Creater = Common.User.GetUser()._name,
                    CreateTime = DateTime.Now,
                    ClassNo = ServiceConnect.HotelConnect.SearchHShiftNo(),
                    HotelCode = Common.User.GetUser()._hotel_code,
                };
                // The service reports whether the record was stored. That result picks the message
                // shown and the value returned to the caller.
                succflag = ServiceConnect.HotelConnect.SaveHChangeOrder(orderInfo);
                if (succflag)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "成功！"
                    });
                    return true;
                }
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "失败！"
                });
                return false;
               
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }


        //获得当前所选账务的支出、收款
        public UserModels.AccountStatistics GetSelectedAccoutsBalance(List<Model.HotelModels.Accounts> accountsList)
        {
            // Running totals, one per charge or payment kind. Each update rounds to two decimals
            // and uses ?? 0 to turn a null sum into 0.
            decimal? zxf = 0;
            decimal? zsk = 0;

            decimal? rz = 0;
            decimal? payment = 0;
            decimal? pos = 0;
            decimal? xianjin = 0;
            decimal? yinhangka = 0;
            decimal? deposit = 0;
            decimal? huiyajindiandan = 0;
            decimal? huiyuankaxiaofei = 0;
            decimal? danwei = 0;
            decimal? qianzhang = 0;
            decimal? qitashoukuan = 0;
            decimal? hunyindinbu = 0;
            decimal? zhipiao = 0;
            decimal? daijinquan = 0;
            decimal? other = 0;
            decimal? yingshouweikuan = 0;
            decimal? huiyuankazhanghudiandan = 0;
            decimal? qitadingjin = 0;

            // Each row goes to exactly one case by its exact business type. Codes not listed fall
            // through to the prefix rules in default.
            foreach (var account in accountsList)
            {
                switch (account._business_type)
                {
                    // The five room-charge codes add into rz, which later forms part of total
                    // consumption.
                    case "YW-SR-FF-QRZ":
                    case "YW-SR-FF-BRZ":
                    case "YW-SR-FF-ZD":
                    case "YW-SR-FF-FFZK":
                    case "YW-SR-FF-JCF":
                        rz = Math.Round((rz + account._money) ?? 0, 2);
                        break;
                    // Goods and service charges add into payment. Dining (CY) below also adds to
                    // pos but still counts in payment.
                    case "YW-SR-XF-KFB":
                    case "YW-SR-XF-PC":
                    case "YW-SR-XF-HY":
                    case "YW-SR-XF-DH":
                    case "YW-SR-XF-KL":
                    case "YW-SR-XF-QT":
                        payment = Math.Round((payment + account._money) ?? 0, 2);
                        break;
                    case "YW-SR-XF-CY":
                        pos = Math.Round((pos + account._money) ?? 0, 2);
                        payment = Math.Round((payment + account._money) ?? 0, 2);
                        break;
                    // Refunds (TK) subtract from the cash or bank-card total, while deposits (YJ)
                    // and receipts (SK) add to it. Deposits also add to deposit.
                    case "YW-JS-TK-XJ":
                        xianjin = Math.Round((xianjin - account._money) ?? 0, 2);
                        break;
                    case "YW-JS-TK-YHK":
                        yinhangka = Math.Round((yinhangka - account._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-XJ":
                        xianjin = Math.Round((xianjin + account._money) ?? 0, 2);
                        deposit = Math.Round((deposit + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-YHK":
                        yinhangka = Math.Round((yinhangka + account._money) ?? 0, 2);
                        deposit = Math.Round((deposit + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-YJ-HYDB":
                        huiyajindiandan = Math.Round((huiyajindiandan + account._money) ?? 0, 2);
                        deposit = Math.Round((deposit + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-SK-XJ":
                        xianjin = Math.Round((xianjin + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-SK-YHK":
                        yinhangka = Math.Round((yinhangka + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-SK-HYK":
                        huiyuankaxiaofei = Math.Round((huiyuankaxiaofei + account._money) ?? 0, 2);
                        break;
                    // Unit charges, signed bills, cheques and vouchers each keep their own
                    // subtotal, but they reach total receipts only through qitashoukuan.
                    case "YW-JS-GZ-DW":
                        danwei = Math.Round((danwei + account._money) ?? 0, 2);
                        qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-GZ-ZJ":
                        qianzhang = Math.Round((qianzhang + account._money) ?? 0, 2);
                        qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-ZP":
                        zhipiao = Math.Round((zhipiao + account._money) ?? 0, 2);
                        qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        break;
                    case "YW-JS-DJJ":
                        daijinquan = Math.Round((daijinquan + account._money) ?? 0, 2);
                        qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        break;
                    default:
                        // Unlisted receipt, deposit and DJ codes add to other receipts, and
                        // unlisted refund codes subtract. Every remaining code, including unlisted
                        // YW-SR ones, also adds to other receipts.
                        if (account._business_type.StartsWith("YW-JS-SK") || account._business_type.StartsWith("YW-JS-YJ") || account._business_type.StartsWith("YW-JS-DJ"))
                        {
                            other = Math.Round((other + account._money) ?? 0, 2);
                            qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        }
                        else if (account._business_type.StartsWith("YW-JS-TK"))
                        {
                            other = Math.Round((other - account._money) ?? 0, 2);
                            qitashoukuan = Math.Round((qitashoukuan - account._money) ?? 0, 2);
                        }
                        else
                        {
                            other = Math.Round((other + account._money) ?? 0, 2);
                            qitashoukuan = Math.Round((qitashoukuan + account._money) ?? 0, 2);
                        }
                        break;
                }
            }

            // Worked example: room charge YW-SR-FF-QRZ 300, dining YW-SR-XF-CY 50, cash deposit
            // YW-JS-YJ-XJ 500 and cash refund YW-JS-TK-XJ 100 give rz 300, payment 50 and xianjin
            // 400. That makes Zxf = 350 and Zsk = 400.
            zxf = Math.Round((payment + rz) ?? 0, 2);
            qitadingjin = Math.Round((hunyindinbu + yingshouweikuan + huiyuankazhanghudiandan) ?? 0, 2);
            zsk = Math.Round((xianjin + yinhangka + huiyuankaxiaofei + qitashoukuan) ?? 0, 2);

            // Balance is receipts minus consumption minus OtherReceivables, and it is stored
            // negated. The example above gives ye 50 and Ye -50, so surplus receipts show as a
            // negative Ye and unpaid consumption as a positive one.
            decimal? ye = Math.Round((zsk - zxf - qitadingjin) ?? 0, 2);

            UserModels.AccountStatistics acct = new UserModels.AccountStatistics();
            acct.Zsk = zsk;
            acct.Zxf = zxf;
            acct.Ye = -ye;
            acct.OtherReceivables = qitadingjin;
            return acct;
            
        }

        //打印帐房明细
        void PrintMXZD()
        {
            // Builds the detailed bill: one line per row in AddAccountsList, with customer and
            // member fields chosen by the same rules as PrintHZ.
            HUser user = Common.User.GetUser();
            THHotel hotel = Common.User.GetHotel();
            TUMember vipCustomer = new TUMember();
            // Member data is looked up only for customer type "1", by the CustomerCode copied when
            // the order was picked. For other types vipCustomer stays an empty TUMember, and the
            // member fields in the header are set to null.
            if (SelectCheckInCustomer.CustomerType == "1")
            {
                vipCustomer = ServiceConnect.UserConnect.SearchUMember(new TUMember() { _acc_no = SelectCheckInCustomer.CustomerCode }).FirstOrDefault();
            }

            List<BillInfo> billInfoList = new List<BillInfo>();
            List<string> relatedNoList = new List<string>();
            decimal othertotal = 00;
            UserModels.AccountStatistics stat = GetSelectedAccoutsBalance(AddAccountsList.ToList());

            // OtherTotal sums only rows of type YW-JS-GZ-GRC; PrintHZ computes the same sum.
            AddAccountsList.Where(x => x._business_type == "YW-JS-GZ-GRC").ToList().ForEach(a =>
            {
                othertotal += a._money.Value;
            });

            // Bill lines follow the order of AddAccountsList. Each row's id goes into
            // relatedNoList, which is passed to Doc.Print together with the bill.
            AddAccountsList.ToList().ForEach(a =>
            {
                BillInfo billInfo = new BillInfo()
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString()
                };
                billInfoList.Add(billInfo);
                relatedNoList.Add(a._id.ToString());
            });

            // Hotel name, phone and address come from the logged-in hotel. BillNo is the order
            // number, while InvoiceNo is a new serial from the "MXZD" sequence. Customer is filled
            // with the order name only when no payer name is set.
            var header = new DetailBillPrintModel
            {
                InvoiceName = "明细账单",
                HotelName = hotel._name,
                PrintTime = System.DateTime.Now.ToString(),
                InvoiceNo = ServiceConnect.SerialNoConnect.GetBillNo("MXZD"),
                LogoSourceA4 = Common.CommonFun.GetHotelLogo(),
                SoftOpeningSourceA4 = @"/ResoureAndStyle;component/Image/softOpening.png",
                LogoSource76 = Common.CommonFun.GetHotelLogo(),
                QRSource76 = Common.CommonFun.GetHotelQR(),
                OrderProperty = null,
                ClientName = Orders.tUOrder._name,       
                RoomNo = Orders.tUOrder._room_no,
                Price = Orders.tUOrder._price == null ? "" : Orders.tUOrder._price.ToString(),
                Arrival = Orders.tUOrder._check_in_time == null ? null : Orders.tUOrder._check_in_time.Value.ToString("yyyy-MM-dd HH:mm"),
                Departure = Orders.tUOrder._due_check_out_time == null ? null : Orders.tUOrder._due_check_out_time.Value.ToString("yyyy-MM-dd HH:mm"),
                Customer = SelectCheckInCustomer.CustormerName == null ? Orders.tUOrder._name : null,
                Mediation = SelectCheckInCustomer.CustomerType == "3" ? SelectCheckInCustomer.CustormerName : null,
                Company = SelectCheckInCustomer.CustomerType == "2"? SelectCheckInCustomer.CustormerName : null,
                CardID = SelectCheckInCustomer.CustomerType == "1" ? vipCustomer._card_no : null,
                CardType = SelectCheckInCustomer.CustomerType == "1" ? ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType() { _type_code = vipCustomer._member_type }).FirstOrDefault()._type_name : null,
                VipCardBalance = SelectCheckInCustomer.CustomerType == "1" ? (vipCustomer._consume_money == null ? "0" : vipCustomer._consume_money.Value.ToString()) : null,
                AvailablePoints = SelectCheckInCustomer.CustomerType == "1" ? (vipCustomer._remain_point == null ? "0" : vipCustomer._remain_point.Value.ToString()) : null,
                BillInfoList = billInfoList,
                BillNo = Orders.tUOrder._order_no,
                OtherTotal = othertotal.ToString(),
                TotalConsumption = stat.Zxf.Value.ToString(),
                TotalReceipts = stat.Zsk.Value.ToString(),
                Cashier = (user)._name,
                BookTel = hotel._reserve_tel,
                Address = hotel._address
            };

            // "MXZD" selects the detailed-bill template; the remaining arguments are passed
            // through from this class.
            Doc.Print("MXZD", relatedNoList, false, header, "0", 0, Printflag);

            
        }

        //打印汇总，综合
        void PrintHZ(int flag)
        {
            // Builds the summary (flag 1) or comprehensive (flag 2) bill from AddAccountsList.
            // With any other flag nothing is printed, but the header is still built, including its
            // service lookups.
            THHotel hotel = Common.User.GetHotel();
            HUser user = Common.User.GetUser();
            TUMember vipCustomer = new TUMember();
            if (SelectCheckInCustomer.CustomerType == "1")
            {
                vipCustomer = ServiceConnect.UserConnect.SearchUMember(new TUMember() { _acc_no = SelectCheckInCustomer.CustomerCode }).FirstOrDefault();
            }

            List<BillInfo> billInfoList = new List<BillInfo>();
            List<BillInfo> midBillInfoList = new List<BillInfo>();
            List<string> relatedNoList = new List<string>();
            THAccounts acc = new THAccounts();

            string sourceStr = null;
            string reportTitle = "汇总账单";
            decimal roommoney = 0;       
            int count = 0;
            decimal Xjtk = 0;
            decimal othertatol = 0;
            decimal ExistDeposit = 0;        //实收押金
            decimal Sp = 0;
            UserModels.AccountStatistics stat = GetSelectedAccoutsBalance(AddAccountsList.ToList());
            string businessname = null;

            AddAccountsList.Where(x => x._business_type == "YW-JS-GZ-GRC").ToList().ForEach(a =>
            {
                othertatol += a._money.Value;
            });

            // One pass labels each row and gathers the totals. Room-charge and goods rows get
            // fixed labels so they group together, and every other row keeps its own BusinessName.
            AddAccountsList.ToList().ForEach(a =>
            {
                if (a._business_type.Contains("YW-SR-FF"))
                {
                    businessname = "房费";
                    roommoney += a._money.Value;
                }
                if (a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = "商品";
                    Sp += a._money.Value;
                }
                // Only cash refunds are counted in Xjtk, which the header prints both as Invoice
                // and as OutMoney.
                if (a._business_type == "YW-JS-TK-XJ")
                {
                    Xjtk += a._money.Value;
                }
                // ExistDeposit sums types containing YW-SR-YJ and is printed as Deposit.
                if (a._business_type.Contains("YW-SR-YJ"))
                {
                    ExistDeposit += a._money.Value;
                }
                if (!a._business_type.Contains("YW-SR-FF") && !a._business_type.Contains("YW-SR-XF"))
                {
                    businessname = a.BusinessName;
                }

                // Time is cut to the day, so the summary grouping below merges rows from the same
                // date.
                BillInfo midBillInfo = new BillInfo()
                {
                    BusinessItem = businessname,
                    Count = a._num.ToString(),
                    Payment =a._money ,
                    Time = a._consume_time.Value.ToString("yyyy-MM-dd"),
                };

                midBillInfoList.Add(midBillInfo);
                relatedNoList.Add(a._id.ToString());
            });
            // Flag 1 groups by day and item; flag 2 groups by item only. Example: room rows of 200
            // and 200 on one day and 200 on the next give two summary lines (Count 2, 400; Count
            // 1, 200) but one comprehensive line (Count 3, 600).
            if (flag == 1)
            {
                midBillInfoList.GroupBy(x => new { Time = x.Time, BusinessItem = x.BusinessItem })
                    .Select(h => new { Time = h.Key.Time, BusinessItem = h.Key.BusinessItem, Count = h.Count(), Payment = h.Sum(l => l.Payment) }).ToList().ForEach(a =>
                     {
                         BillInfo billInfo = new BillInfo()
                         {
                             BusinessItem = a.BusinessItem,
                             Count = a.Count.ToString(),
                             Payment = a.Payment,
                             Time = a.Time,
                         };
                         billInfoList.Add(billInfo);
                     });
            }
            else if (flag == 2)
            {
                // No Time is set on these lines, so comprehensive bill lines carry no date.
                midBillInfoList.GroupBy(x => new { BusinessItem = x.BusinessItem }).Select(h => new
                {
                    BusinessItem = h.Key.BusinessItem,
                    Count = h.Count(),
                    Payment = h.Sum(l => l.Payment)
                }).ToList().ForEach(a =>
                {
                    BillInfo billInfo = new BillInfo()
                    {
                        BusinessItem = a.BusinessItem,
                        Count = a.Count.ToString(),
                        Payment = a.Payment
                    };
                    billInfoList.Add(billInfo);
                });
            }

            // TotalConsumption is rebuilt from this method's room and goods sums, while
            // TotalReceipts comes from GetSelectedAccoutsBalance. Member fields follow the same
            // type rules as in PrintMXZD.
            var header = new TeamSummarizingPrintModel
            {
                InvoiceName = reportTitle,
                HotelName = hotel._name,
                PrintTime = System.DateTime.Now.ToString(),
                InvoiceNo = ServiceConnect.SerialNoConnect.GetBillNo("MXZD"),
                LogoSourceA4 = Common.CommonFun.GetHotelLogo(),
                SoftOpeningSourceA4 = @"/ResoureAndStyle;component/Image/softOpening.png",
                LogoSource76 = Common.CommonFun.GetHotelLogo(),
                QRSource76 = Common.CommonFun.GetHotelQR(),
                PublicPay = null,
                TeamName = Orders.tUOrder._name,
                Arrival = Orders.tUOrder._check_in_time == null ? null : Orders.tUOrder._check_in_time.Value.ToString("yyyy-MM-dd HH:mm"),
                Departure = Orders.tUOrder._due_check_out_time == null ? null : Orders.tUOrder._due_check_out_time.Value.ToString("yyyy-MM-dd HH:mm"),
                ConsumeList = billInfoList,
                BillNo = Orders.tUOrder._order_no,
                RoomMoney = roommoney.ToString(),
                Deposit = ExistDeposit.ToString(),
                Invoice = Xjtk.ToString(),
                BookTel = hotel._reserve_tel,
                Address = hotel._address,
                Cashier = (user)._name,
                OrderSocuce = sourceStr,
                RoomCount = count.ToString(),
                TotalConsumption =(roommoney+Sp).ToString(),
                TotalReceipts = stat.Zsk.Value.ToString(),
                Customer = SelectCheckInCustomer.CustormerName == null ? Orders.tUOrder._name : null,
                Mediation = SelectCheckInCustomer.CustomerType == "3" ? SelectCheckInCustomer.CustormerName : null,
                Company = SelectCheckInCustomer.CustomerType == "2" ? SelectCheckInCustomer.CustormerName : null,
                CardID = SelectCheckInCustomer.CustomerType == "1" ? vipCustomer._card_no : null,
                CardType = SelectCheckInCustomer.CustomerType == "1" ? ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType() { _type_code = vipCustomer._member_type }).FirstOrDefault()._type_name : null,
                VipCardBalance = SelectCheckInCustomer.CustomerType == "1" ? (vipCustomer._consume_money == null ? "0" : vipCustomer._consume_money.Value.ToString()) : null,
                AvailablePoints = SelectCheckInCustomer.CustomerType == "1" ? (vipCustomer._remain_point == null ? "0" : vipCustomer._remain_point.Value.ToString()) : null,
                RoomNoList = Orders.tUOrder._room_no,
                Roomprice =Orders.tUOrder._price== null ? "" : Orders.tUOrder._price.ToString(),
                OtherMoney = Sp.ToString(),
                OutMoney = Xjtk.ToString(),
                OtherTotal = othertatol.ToString(),
            };

            // "HZZD" and "ZHZD" choose the summary and comprehensive templates; the same header
            // object serves both.
            if (flag == 1)
            {
                 Doc.Print("HZZD", relatedNoList, false, header, "0", 0, Printflag);
            }
            else if (flag == 2)
            {
                 Doc.Print("ZHZD", relatedNoList, false, header, "0", 0, Printflag);
            }
        }
        #endregion 

        #region 属性

        /// <summary>
        /// 当前订单实体
        /// </summary>
        public UserModels.OrderInfo Orders
        {
            get
            {
                // Lazily creates an empty order, so readers never see null, even after the type
                // switch clears it.
                if (_Orders == null)
                {
                    _Orders = new UserModels.OrderInfo();
                }
                return _Orders;
            }
            set
            {
                _Orders = value;
                RaisePropertyChanged("Orders");
            }
        }
        /// <summary>
        /// 订单类型
        /// </summary>
        public int ChangeOrderType
        {
            get { return _ChangeOrderType; }
            set
            {
                _ChangeOrderType = value;
                RaisePropertyChanged("ChangeOrderType");
                // Each type shows at most one picker indicator: 1 hides both, 2 shows IsOrder and
                // 3 shows IsHistoryOrder. Any other value leaves both as they were.
                if (ChangeOrderType == 1)
                {
                    IsOrder = Visibility.Hidden;
                    IsHistoryOrder = Visibility.Hidden;
                }
                else if (ChangeOrderType == 2)
                {
                    IsOrder = Visibility.Visible;
                    IsHistoryOrder = Visibility.Hidden;
                }
                else if (ChangeOrderType == 3)
                {
                    IsOrder = Visibility.Hidden;
                    IsHistoryOrder = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Both indicators start hidden, matching the type 1 that the constructor sets.
        /// </summary>
        Visibility _IsOrder = Visibility.Hidden;
        /// <summary>
        /// 是否相关订单类型
        /// </summary>
        public Visibility IsOrder
        {
            get { return _IsOrder; }
            set
            {
                _IsOrder = value;
                RaisePropertyChanged("IsOrder");
            }
        }

        Visibility _IsHistoryOrder = Visibility.Hidden;
        /// <summary>
        /// 是否历史订单类型
        /// </summary>
        public Visibility IsHistoryOrder
        {
            get { return _IsHistoryOrder; }
            set
            {
                _IsHistoryOrder = value;
                RaisePropertyChanged("IsHistoryOrder");
            }
        }

        /// <summary>
        /// 新增账务的集合
        /// </summary>
        public ObservableCollection<HotelModels.Accounts> AddAccountsList
        {
            get
            {
                // Created on first read, so the Clear in the type-switch command and the ToList
                // calls in save and print always have a collection to work on.
                if (_addAccountsList == null)
                {
                    _addAccountsList = new ObservableCollection<Model.HotelModels.Accounts>();
                }
                return _addAccountsList;
            }
            set
            {
                _addAccountsList = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }

        /// <summary>
        /// 选中的账务
        /// </summary>
        public HotelModels.Accounts SelectAddAccounts
        {
            get
            {
                // Hands out an empty Accounts when nothing is selected, so the binding never
                // receives null.
                if (_selectAddAccounts == null)
                {
                    _selectAddAccounts = new HotelModels.Accounts();
                }
                return _selectAddAccounts;
            }
            set
            {
                _selectAddAccounts = value;
                RaisePropertyChanged("SelectAddAccounts");
            }
        }

        /// <summary>
        /// 选每行账务的集合
        /// </summary>
        public ObservableCollection<HotelModels.Accounts> SelectAddAccountsList
        {
            get
            {
                // Delete reads this list to decide which rows to drop; an empty list makes Delete
                // show a message instead.
                if (selectAddAccountsList == null)
                {
                    selectAddAccountsList = new ObservableCollection<Model.HotelModels.Accounts>();
                }
                return selectAddAccountsList;
            }
            set
            {
                selectAddAccountsList = value;
                RaisePropertyChanged("SelectAddAccountsList");
            }
        }

        /// <summary>
        /// 付款人
        /// </summary>
        public UserModels.CheckInCustomer SelectCheckInCustomer
        {
            get
            {
                // Returns an empty customer on first read. Order selection assigns into its
                // fields, and the print methods read CustomerType and CustormerName, all without
                // null checks.
                if (_selectCheckInCustomer == null)
                {
                    _selectCheckInCustomer = new UserModels.CheckInCustomer();
                }
                return _selectCheckInCustomer;
            }
            set
            {
                _selectCheckInCustomer = value;
                RaisePropertyChanged("SelectCheckInCustomer");
            }
        }
        #endregion

    }
}
