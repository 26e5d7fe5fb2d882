/*
 * Drives checkout of a non-resident temporary order. A constructor either adopts a given order
 * relation or creates a temporary order on the service and loads it. It then stamps each goods
 * line with order, shift, creator, payment method and warehouse, and totals the spend into the
 * order's Zxf and Ye. The delete handlers adjust those totals as lines leave GoodAccountsList or
 * AddAccountsList. SaveHandle merges payment and goods lines into one THAccounts array, posts it
 * through the parking or the ordinary temporary save, and on success prints breakfast vouchers or
 * a detail bill rebuilt by the static helpers.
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;

namespace Reception.ViewModel
{
    public class TemporaryVM : BaseViewModel
    {
        /// <summary>
        /// When true, SaveHandle posts through the parking-record save instead of the ordinary
        /// temporary save, and skips printing the detail bill.
        /// </summary>
        public Boolean isTCJ = false;
        /// <summary>
        /// Set only when a constructor creates a new temporary order; the goods and breakfast
        /// constructor then stamps this number onto every line.
        /// </summary>
        public String orderno = String.Empty;
        private TUBreakfastVoucher TU_BREAK_FAST;
        #region --属性--
        private OrderRelaModel _selectOrders;
        /// <summary>
        /// 当前选中的客单信息
        /// </summary>
        public OrderRelaModel SelectOrders
        {
            // Like the other lazy getters here, this never returns null: a null value, even one
            // assigned through the setter, is replaced by a fresh empty object on the next read.
            get
            {
                if (_selectOrders == null)
                {
                    _selectOrders = new OrderRelaModel();
                }
                return _selectOrders;
            }
            set
            {
                _selectOrders = value;
                RaisePropertyChanged("SelectOrders");
            }
        }

        private THAccounts _addHAccounts;
        /// <summary>
        /// 要提交的消费
        /// </summary>
        public THAccounts AddHAccounts
        {
            get
            {
                if (_addHAccounts == null)
                {
                    _addHAccounts = new THAccounts();
                }
                return _addHAccounts;
            }
            set
            {
                _addHAccounts = value;
                RaisePropertyChanged("AddHAccounts");
            }
        }
        private ObservableCollection<Accounts> _good_Accountses;
        /// <summary>
        /// 商品明细 即消费清单列表
        /// </summary>
        public ObservableCollection<Accounts> GoodAccountsList
        {
            get
            {
                if (_good_Accountses == null)
                    _good_Accountses = new ObservableCollection<Accounts>();
                return _good_Accountses;
            }
            set
            {
                _good_Accountses = value;
                RaisePropertyChanged("GoodAccountsList");
            }
        }
        private Accounts _selectAccounts;
        /// <summary>
        /// 添加的消费清单元素
        /// </summary>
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

        private ObservableCollection<Accounts> _addAccounts;
        /// <summary>
        /// 已添加的消费（用于展示从后台读取的数据）
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (_addAccounts == null)
                {
                    _addAccounts = new ObservableCollection<Accounts>();
                }
                return _addAccounts;
            }
            set
            {
                _addAccounts = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }
        private Accounts _selectAddAccounts;
        /// <summary>
        /// 选中的已添加的消费清单元素
        /// </summary>
        public Accounts SelectAddAccounts
        {
            get
            {
                if (_selectAddAccounts == null)
                {
                    _selectAddAccounts = new Accounts();
                }
                return _selectAddAccounts;
            }
            set
            {
                _selectAddAccounts = value;
                // A null assignment skips the pay-name check and is not kept, because the getter
                // replaces it with a new Accounts.
                if (_selectAddAccounts != null)
                {
                    // Entries paid by WeChat or Alipay are made non-editable as soon as they are
                    // selected.
                    if (_selectAddAccounts.PayName == Constants.ZFFS_WXin_Name
                        || _selectAddAccounts.PayName == Constants.ZFFS_Ali_Name)
                    {
                        _selectAddAccounts.isCanEnable = false;
                    }
                }
                RaisePropertyChanged("SelectAddAccounts");
            }
        }
        #endregion

        #region --命令--
        #region --构造函数--
        /// <summary>
        /// With no order given, a temporary order is saved on the service and its relation record
        /// is read back by the returned order number, so SelectOrders always refers to a
        /// server-side order.
        /// </summary>
        public TemporaryVM(OrderRelaModel orderRelaModel)
        {
            if (orderRelaModel == null)
            {
                var result = ServiceConnect.HotelConnect.SaveTemporaryOrder();
                orderno = result._order_no;
                orderRelaModel = ServiceConnect.UserConnect.QueryUOrderRelaPage(new Model.UserService.TUOrderRela() { _order_no = result._order_no }, null).List.FirstOrDefault();
            }
            SelectOrders = orderRelaModel;
        }
        public TemporaryVM(OrderRelaModel orderRelaModel, ObservableCollection<Model.HotelModels.Accounts> goodAccountsList, ObservableCollection<Model.HotelService.TUBreakfastVoucher> tuBreakFastList = null)
        {
            if (orderRelaModel == null)
            {
                var result = ServiceConnect.HotelConnect.SaveTemporaryOrder();
                orderno = result._order_no;
                orderRelaModel = ServiceConnect.UserConnect.QueryUOrderRelaPage(new Model.UserService.TUOrderRela() { _order_no = result._order_no }, null).List.FirstOrDefault();
            }
            SelectOrders = orderRelaModel;
            // The caller's collection is kept as is, so the stamping below changes the caller's
            // items too.
            this.GoodAccountsList = goodAccountsList;
            // Zxf is nullable; it starts at 0 so the running sum in the loop is not null from the
            // start.
            if (SelectOrders.UOrder.Zxf == null)
            {
                SelectOrders.UOrder.Zxf = 0;
            }
            // tuBreakFastList, when given, is indexed in step with goodAccountsList, so it must
            // hold at least as many items.
            for (int i = 0; i < goodAccountsList.Count; i++)
            {
                if (GoodAccountsList[i].Zsk == null)
                {
                    GoodAccountsList[i].Zsk = 0;
                }
                if (GoodAccountsList[i].Zxf == null)
                {
                    GoodAccountsList[i].Zxf = 0;
                }
                GoodAccountsList[i]._no = orderno;
                if (tuBreakFastList != null)
                    tuBreakFastList[i]._orderNo = orderno;
                // The current shift number is fetched from the service once per line and written
                // to both the goods line and its breakfast voucher.
                string shiftNo = ServiceConnect.HotelConnect.SearchHShiftNo();
                GoodAccountsList[i]._class_no = shiftNo;
                if (tuBreakFastList != null)
                    tuBreakFastList[i]._shiftno = shiftNo;
                GoodAccountsList[i]._creater = User.GetUser()._user_id;
                if (tuBreakFastList != null)
                    tuBreakFastList[i]._creater = User.GetUser()._user_id;
                // Payment method and warehouse codes are both the hotel code followed by "000001".
                GoodAccountsList[i]._payment_method = User.GetHotel()._hotel_code + "000001";
                GoodAccountsList[i]._warehousecode = User.GetHotel()._hotel_code + "000001";
                // A line whose _money is null makes the sum null, and the rounding below then
                // treats the total as 0.
                SelectOrders.UOrder.Zxf = SelectOrders.UOrder.Zxf + GoodAccountsList[i]._money;
            }
            // The balance is the negated spend rounded to 2 places: lines of 12.5 and 30 give Zxf
            // 42.5 and Ye -42.5.
            SelectOrders.UOrder.Ye = -System.Math.Round(SelectOrders.UOrder.Zxf ?? 0, 2);
        }
        #endregion

        #region ---保存命令命令处理---
        /// <summary>
        /// Returns true only when the service reply starts with Constants.SUCCESS; with no goods
        /// lines it shows a message and returns false without calling the service.
        /// </summary>
        public bool SaveHandle(string flag, System.Collections.ObjectModel.ObservableCollection<TUBreakfastVoucher> tuBreakFast = null, TUParkingManagement pm = null)
        {
            if (GoodAccountsList.Count > 0)
            {
                var payAccountList = AddAccountsList.Where(x => x.BusinessName != "支付宝" || x.BusinessName != "微信");
                // The array is sized for every payment entry plus every goods line, and payment
                // entries fill it first.
                THAccounts[] accouts = new THAccounts[payAccountList.ToList().Count + GoodAccountsList.Count];
                int i = 0;
                foreach (var item in payAccountList)
                {
                    THAccounts hacc = new THAccounts();
                    hacc._id = item._id;
                    hacc._archives_no = item._archives_no;
                    hacc._business_detail = item._business_detail;
                    hacc._business_type = item._business_type;
                    hacc._class_no = item._class_no;
                    hacc._consume_time = item._consume_time;
                    hacc._create_time = item._create_time;
                    hacc._creater = item._creater;
                    hacc._custom_acc_no = item._custom_acc_no;
                    hacc._no = item._no;
                    hacc._num = item._num;
                    hacc._page = item._page;
                    hacc._payment_method = item._payment_method;
                    hacc._red = item._red;
                    hacc._rela_code = item._rela_code;
                    hacc._money = item._money;
                    hacc._remark = item._remark;
                    hacc._room_night_no = item._room_night_no;
                    hacc._room_no = item._room_no;
                    hacc._serial_no = item._serial_no;
                    hacc._voucher_no = item._voucher_no;
                    hacc._flag = item._flag;
                    hacc._info = item._info;
                    hacc._hUnitAccount = item._hUnitAccount;
                    hacc._hAccounts_paid = item._hAccounts_paid;
                    hacc._warehousecode = item._warehousecode;
                    // Only payment entries carry _room_code; the goods copies below leave it
                    // unset.
                    hacc._room_code = item._room_code;
                    accouts[i] = hacc;
                    i++;
                }
                foreach (var item in GoodAccountsList)
                {
                    THAccounts hacc = new THAccounts();
                    hacc._id = item._id;
                    hacc._archives_no = item._archives_no;
                    hacc._business_detail = item._business_detail;
                    hacc._business_type = item._business_type;
                    hacc._class_no = item._class_no;
                    hacc._consume_time = item._consume_time;
                    hacc._create_time = item._create_time;
                    hacc._creater = item._creater;
                    hacc._custom_acc_no = item._custom_acc_no;
                    hacc._no = item._no;
                    hacc._num = item._num;
                    hacc._page = item._page;
                    hacc._payment_method = item._payment_method;
                    hacc._red = item._red;
                    hacc._rela_code = item._rela_code;
                    hacc._money = item._money;
                    hacc._remark = item._remark;
                    hacc._room_night_no = item._room_night_no;
                    hacc._room_no = item._room_no;
                    hacc._serial_no = item._serial_no;
                    hacc._voucher_no = item._voucher_no;
                    hacc._flag = item._flag;
                    hacc._info = item._info;
                    hacc._hUnitAccount = item._hUnitAccount;
                    hacc._hAccounts_paid = item._hAccounts_paid;
                    hacc._warehousecode = item._warehousecode;
                    accouts[i] = hacc;
                    i++;
                }
                String returnStr = String.Empty;
                // Both save paths show the reply text before the first '-' as the user message.
                if (isTCJ)
                {
                    returnStr = ServiceConnect.HotelConnect.SaveTemporaryByAddParkingRecord(accouts, flag, SelectOrders._order_no, null, pm);
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = returnStr.Split('-')[0]
                    });
                }
                else
                {
                    returnStr = ServiceConnect.HotelConnect.SaveTemporary(accouts, flag, SelectOrders._order_no, tuBreakFast == null ? null : tuBreakFast.ToArray());
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = returnStr.Split('-')[0]
                    });
                }
                if (returnStr.StartsWith(Constants.SUCCESS))
                {
                    // On success, the text after the first '-' is the order number used for
                    // printing.
                    String orderNo = returnStr.Split('-')[1];
                    #region 打印
                    //如果是早餐券的打印
                    if (tuBreakFast != null)
                    {
                        // Vouchers are printed only when the first one is of breakfast type; the
                        // whole list is then treated as breakfast.
                        if (tuBreakFast.Count > 0 && tuBreakFast[0]._type == (int)PaymentType.Breakfast)
                        {
                            foreach (var item in tuBreakFast)
                            {
                                int printTime = 0;
                                // Each voucher prints _num copies. Print data is fetched again for
                                // every copy and stamped with that voucher's valid date, so a
                                // voucher with _num 3 makes three service calls and three prints.
                                while (printTime < item._num)
                                {
                                    BreakFastPrintMode tuBreakFastPrintModeData = new BreakFastPrintMode();
                                    tuBreakFastPrintModeData = ServiceConnect.HotelConnect.GetBreakFastDataSource(orderNo, null, User.GetHotel()._hotel_code);
                                    tuBreakFastPrintModeData.UserDate = item._valid_date;
                                    CommonPrintNew.Print(tuBreakFastPrintModeData);
                                    printTime++;
                                }
                            }
                        }
                    }
                    else if (accouts != null && accouts.Count() > 0 && !isTCJ)
                    {
                        TemporaryVM.PrintMXZD_Temporary(orderNo);
                    }
                    
                    #endregion
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = "空消费不能提交"
                });
                return false;
            }
        }
        /// <summary>
        /// 打印客账明细账单  为临时住客做的操作
        /// </summary>
        /// <param name="orderNo">客单号</param>
        public static void PrintMXZD_Temporary(string orderNo)
        {
            //获取账单信息
            Model.UserService.TUOrderRela balanceOrder = ServiceConnect.UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _order_no = orderNo }).FirstOrDefault();
            // Without the order relation there is nothing to print; the user is told and the
            // method returns.
            if (balanceOrder == null)
            { CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "获取打印数据失败", }); return; }

            THHotel hotel = User.GetHotel();

            HUser user = User.GetUser();

            //检测是否有挂账总单
            var ordersNo = ServiceConnect.UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _rela_code = balanceOrder._rela_code });
            // If any order sharing this relation code has _invoic_state "2", the order number is
            // cleared. The account search below is then filtered by relation code alone.
            int signA = ordersNo.Where(x => x._invoic_state == "2").ToList().Count;
            if (signA > 0)
            {
                balanceOrder._order_no = null;
            }
            List<BillInfo> billInfoList = new List<BillInfo>();
            //查询客单的消费清单
            List<string> relatedNoList = new List<string>();
            // The returned balance supplies both the line list for the bill and, through
            // SetAccountOrderComputeData, the totals printed on it.
            var items = ServiceConnect.HotelConnect.SearchHAccountsAndBalance(new THAccounts() { _no = balanceOrder._order_no, _rela_code = balanceOrder._rela_code }, "#");
            var accountList = items.List.ToList();
            // Each account becomes one bill line and contributes its _id to relatedNoList, which
            // is passed to the print call. _consume_time must have a value, since .Value is read
            // directly.
            accountList.ForEach((a) => { billInfoList.Add(new BillInfo { BusinessDetails = a._business_detail, BusinessItem = a._business_detail, Count = a._num.ToString(), Money = a._money.ToString(), Operator = user._name, RoomNo = a._room_no, Time = a._consume_time.Value.ToString("yyyy-MM-dd HH:mm") }); relatedNoList.Add(a._id.ToString()); });

            AccountsOrder accountsOrder = new AccountsOrder();
            SetAccountOrderComputeData(items, accountsOrder);

            // The customer and client names are fixed because this bill is only for non-resident
            // guests, and a new bill number is taken from the "MXZD" serial sequence on each
            // print.
            DetailBillPrintModel billModel = new DetailBillPrintModel()
            {
                InvoiceName = "明细账单",
                ClientName = "非在住客",
                HotelName = hotel._name,
                PrintTime = DateTime.Now.ToString(),
                Customer = "非在住客",
                BillInfoList = billInfoList,
                BillNo = orderNo,
                InvoiceNo = ServiceConnect.SerialNoConnect.GetBillNo("MXZD"),
                TotalConsumption = accountsOrder.Zxf.Value.ToString(),
                TotalReceipts = accountsOrder.Zsk.Value.ToString(),
                Cashier = user._name,
                LogoSourceA4 = Common.CommonFun.GetHotelLogo(),
                SoftOpeningSourceA4 = "/ResoureAndStyle;component/Image/softOpening.png",
                LogoSource76 = Common.CommonFun.GetHotelLogo(),
                QRSource76 = Common.CommonFun.GetHotelQR(),
                BookTel = hotel._reserve_tel,
                Address = hotel._address
            };

            CommonPrint.Print("MXZD", relatedNoList, false, billModel, "0");
        }
        #endregion
        /// <summary>
        /// 为账单的分账对象设置值
        /// </summary>
        /// <param name="balance">账单对象</param>
        /// <param name="ao">分账对象</param>
        public static void SetAccountOrderComputeData(BalanceMode<Accounts> balance, AccountsOrder ao)
        {
            // Copies every total from the balance's OrderAccount onto the given AccountsOrder,
            // field by field; balance.OrderAccount must not be null.
            ao.YsYt = balance.OrderAccount.YsYt;//应收预提
            ao.DisYe = balance.OrderAccount.DisYe;
            ao.Ye = balance.OrderAccount.Ye;
            ao.Ff = balance.OrderAccount.Ff;
            ao.Sp = balance.OrderAccount.Sp;
            ao.Zxf = balance.OrderAccount.Zxf;
            ao.Cy = balance.OrderAccount.Cy;
            ao.Ysq = balance.OrderAccount.Ysq;
            ao.GFE = balance.OrderAccount.GFE;
            ao.Hydb = balance.OrderAccount.Hydb;
            ao.Xj = balance.OrderAccount.Xj;
            ao.Yhk = balance.OrderAccount.Yhk;
            ao.Hyk = balance.OrderAccount.Hyk;
            ao.Qtsk = balance.OrderAccount.Qtsk;
            ao.Zsk = balance.OrderAccount.Zsk;
            ao.ExistDeposit = balance.OrderAccount.ExistDeposit;
            // The target property is spelled WxPAY while the source is WxPay.
            ao.WxPAY = balance.OrderAccount.WxPay;
            ao.ZfbPay = balance.OrderAccount.ZfbPay;
            ao.Unit= balance.OrderAccount.Unit;
            ao.Medi = balance.OrderAccount.Medi;
            ao.Grr = balance.OrderAccount.Grr;
            ao.Grc = balance.OrderAccount.Grc;
            ao.Md = balance.OrderAccount.Md;
            ao.Zp = balance.OrderAccount.Zp;
            ao.Djq = balance.OrderAccount.Djq;
            ao.Zdy = balance.OrderAccount.Zdy;
        }
        #region ---删除命令处理---
        /// <summary>
        /// 删除命令处理
        /// </summary>
        /// <param name="obj"></param>
        public void DeleteCommand(Accounts obj)
        {
            SelectAccounts = obj;
            try
            {
                SelectOrders.UOrder.Zsk = SelectOrders.UOrder.Zsk - SelectAddAccounts._money;
                SelectOrders.UOrder.Ye = SelectOrders.UOrder.Ye - SelectAddAccounts._money;
                // Remove returns false and leaves the list unchanged when the entry is not in it,
                // and by then the totals above have already been adjusted.
                AddAccountsList.Remove(SelectAccounts);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 删除命令处理
        /// </summary>
        /// <param name="obj"></param>
        public void DeleteCommand_mini(Accounts obj)
        {
            // Assigning through the setter also makes WeChat and Alipay entries non-editable.
            SelectAddAccounts = obj;
            try
            {
                // Reverses the constructor's accumulation: with Zxf 42.5 and Ye -42.5, removing a
                // 12.5 line leaves Zxf 30 and Ye -30.
                SelectOrders.UOrder.Zxf = SelectOrders.UOrder.Zxf - SelectAddAccounts._money;
                SelectOrders.UOrder.Ye = SelectOrders.UOrder.Ye + SelectAddAccounts._money;
                GoodAccountsList.Remove(SelectAddAccounts);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region ---取消命令处理---
        /// <summary>
        /// 取消命令处理
        /// </summary>
        public void CancelHandle()
        {
            // Asks the user service to cancel checkout for the current order number.
            ServiceConnect.UserConnect.CancelCheckOut(SelectOrders._order_no);
        }
        #endregion
        #endregion
    }
}
