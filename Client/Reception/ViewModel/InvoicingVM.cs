/*
 * Settles the account of an order relation on the checkout screen. The constructor stores the
 * order, copies its relation code and group mark onto UOrder, and hides the trading-platform area
 * for some hotel versions. It then calls Init, which loads the existing account rows and balance
 * totals and derives the balance Ye, the absolute amount Disye and the receive-or-refund label.
 * The view fills AddAccountsList with pending entries. SaveAddAccount submits those entries alone,
 * while SaveHandle submits the settlement and prints a detailed bill on success. DeleteCommand
 * removes a pending entry, adjusts a caller-supplied AccountsOrder and recalculates Ye from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Common;
using Common.Command;
using Common.ViewModelBase;
using Common.Event;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DataProvider;
using PrintDocument.DocumentRenderer;
using ReportManage.ReportViewer;
using ReportManage;
using GrapeCity.ActiveReports;
using Telerik.Windows.Controls;
using PrintDocument.Model;
using ReportsDAO;

namespace Reception.ViewModel
{
    /// <summary>
    /// Each collection and object property below is created lazily, so its getter returns an empty
    /// instance instead of null even after null was assigned; that fallback is created without
    /// raising a change notification.
    /// </summary>
    public class InvoicingVM: BaseViewModel
    {
        /// <summary>
        /// 选择的客单数据
        /// </summary>
        public OrderRelaModel SelectOrders
        {
            get
            {
                if (_selectOrders == null)
                    _selectOrders = new OrderRelaModel();
                return _selectOrders;
            }
            set
            {
                _selectOrders = value;
                RaisePropertyChanged("SelectOrders");
            }
        }
        private OrderRelaModel _selectOrders;

        /// <summary>
        /// 要新增的客单账务信息
        /// </summary>
        public THAccounts AddHAccounts
        {
            get
            {
                if (_addHAccounts == null)
                    _addHAccounts = new THAccounts();
                return _addHAccounts;
            }
            set
            {
                _addHAccounts = value;
                RaisePropertyChanged("AddHAccounts");
            }
        }
        private THAccounts _addHAccounts;

      


        /// <summary>
        /// 客单对应的账户列表
        /// </summary>
        public ObservableCollection<Accounts> AccountsList
        {
            get
            {
                if (_accounts == null)
                    _accounts = new ObservableCollection<Accounts>();
                return _accounts;
            }
            set
            {
                _accounts = value;
                RaisePropertyChanged("AccountsList"); 
            }
        }
        private ObservableCollection<Accounts> _accounts;

        /// <summary>
        /// 客单账户选择
        /// </summary>
        public Accounts SelectAccounts
        {
            get
            {
                if (_selectAccounts == null)
                    _selectAccounts = new Accounts();
                return _selectAccounts;
            }
            set
            {
                _selectAccounts = value;
                RaisePropertyChanged("SelectAccounts");
            }
        }
        private Accounts _selectAccounts;

        /// <summary>
        /// 初始化新增的账户信息
        /// </summary>
        public ObservableCollection<Accounts> AddAccountsList
        {
            get
            {
                if (_addAccounts == null)
                    _addAccounts = new ObservableCollection<Accounts>();
                return _addAccounts;
            }
            set
            {
                _addAccounts = value;
                RaisePropertyChanged("AddAccountsList");
            }
        }
        private ObservableCollection<Accounts> _addAccounts;

        /// <summary>
        /// 选择中的信息
        /// </summary>
        public Accounts SelectAddAccounts
        {
            get
            {
                if (_selectAddAccounts == null)
                    _selectAddAccounts = new Accounts();
                return _selectAddAccounts;
            }
            set
            {
                _selectAddAccounts = value;
                // Assigning a WeChat or Alipay entry sets isCanEnable to false on that very
                // object, and nothing here sets it back to true, so the flag stays with the entry
                // after the selection moves on.
                if(_selectAddAccounts!=null){
                    if (_selectAddAccounts.PayName == Constants.ZFFS_WXin_Name || _selectAddAccounts.PayName == Constants.ZFFS_Ali_Name)
                    {
                        _selectAddAccounts.isCanEnable = false;
                    }
                }
                RaisePropertyChanged("SelectAddAccounts");
            }
        }
        private Accounts _selectAddAccounts;

       
        /// <summary>
        /// 总计数据统计，实收-实付
        /// </summary>
        public AccountsOrder Statistical
        {
            get
            {
                if (_statistical == null)
                    _statistical = new AccountsOrder();
                return _statistical;
            }
            set
            {
                _statistical = value;
                RaisePropertyChanged("Statistical");
            }
        }
        private AccountsOrder _statistical;

        /// <summary>
        /// Label 内容显示
        /// </summary>
        public string LabelText 
        {
            get { return _labeltext; } 
            set
            {
                _labeltext = value;
                RaisePropertyChanged("LabelText");
            }

        }

        /// <summary>
        /// Initial caption, which Init replaces only when Ye is nonzero; a zero or null balance
        /// keeps this text.
        /// </summary>
        private string _labeltext = "平衡数:";

        /// <summary>
        /// 绝对值 的平衡数 ：接收数据 减少用户在xmal做绝对值转换
        /// </summary>
        public decimal? Disye 
        {
            get { return _disye; }
            set { _disye = value; 
                  RaisePropertyChanged("Disye");}
        }
        private decimal? _disye;


        /// <summary>
        /// 控制交易平台显示项
        /// </summary>
        public Visibility TransVisit
        {
            get { return _TransVisit; }
            set
            {
                _TransVisit = value;
                RaisePropertyChanged("TransVisit");
            }
        }
        /// <summary>
        /// The default Visibility value is Visible, so the trading-platform items show unless the
        /// constructor collapses them.
        /// </summary>
        private Visibility _TransVisit;     
        /// <summary>
        /// 结算账务初始化
        /// </summary>
        /// <param name="orderRelaModel"></param>
        public InvoicingVM(OrderRelaModel orderRelaModel)
        {            
            // The setter accepts null, but the getter then hands back an empty model, so the next
            // lines would write into a fresh object.
            SelectOrders = orderRelaModel;
            // UOrder carries the relation code and group mark so the service calls and balance
            // logic that read UOrder see the same order keys.
            SelectOrders.UOrder.RelaCode = SelectOrders._rela_code;
            SelectOrders.UOrder.GroupMark = SelectOrders._group_mark;

            // The version check reads only the first hotel of the current user, so the user must
            // have at least one hotel.
            THUser user = User.GetUser();
            MaleControlByVesersiontype customFlag = User.VerifyByVersiontype(user._hHotels[0]._version_type);
            // A false ZwzqInterFace flag hides the trading-platform section; otherwise TransVisit
            // keeps its default.
            if (customFlag.ZwzqInterFace == false)
                TransVisit = Visibility.Collapsed;

            // Any exception from Init, including a service failure, is rethrown unchanged to
            // whoever builds the view model.
            try
            {
                Init();
            }
            catch (Exception)
            {
                throw;
            }

        }
        /// <summary>
        /// Loads the account rows, fills the totals on Statistical and UOrder, and derives Ye,
        /// Disye and LabelText. It can be called again to reload after changes.
        /// </summary>
        public void Init()
        {
            // The old collection is emptied before the service result replaces it, so anything
            // still holding the previous instance sees it cleared.
            AccountsList.Clear();
            THAccounts query = new THAccounts();
            query._rela_code = SelectOrders._rela_code;
            AccountsList = HotelConnect.QueryHAccounts(query);
            // The first row is preselected whenever rows exist.
            if (AccountsList.Count != 0)
            {
                SelectAccounts = AccountsList[0];
            }

            if (AccountsList != null && AccountsList.Count > 0)
            {
                // The balance query returns one or more summary rows for the relation code; a
                // single order uses only the first row.
                ObservableCollection<Accounts> alist = HotelConnect.SelectHAccountsYuee(new THAccounts() { _rela_code = SelectOrders._rela_code });

                if (alist != null && alist.Count > 0)
                {
                    // Statistical and the UOrder totals are taken from the first row. In the group
                    // case the totals on Statistical and UOrder.Zxf/Zsk still hold these first-row
                    // values even after Ye is computed from the sums.
                    Statistical.Zxf = alist[0].Zxf;
                    Statistical.Zsk = alist[0].Zsk;
                    Statistical.Totalys = alist[0].OtherReceivables;
                    SelectOrders.UOrder.ZfbPay = Convert.ToDecimal(alist[0].AliPay);
                    SelectOrders.UOrder.WxPAY = Convert.ToDecimal(alist[0].WechatPay);
                    SelectOrders.UOrder.Zxf = alist[0].Zxf;
                    SelectOrders.UOrder.Zsk = alist[0].Zsk;
                    SelectOrders.UOrder.Xj = alist[0].Xj;
                    SelectOrders.UOrder.Yhk = alist[0].Yhk;
                    SelectOrders.UOrder.Totalys = alist[0].OtherReceivables;
                    decimal xj=0, yhk=0, zsk=0, zxf=0,otherReceivables = 0, alipay = 0, wechatpay = 0;

                    // Balance equals received minus consumed minus other receivables. If any
                    // operand is null the nullable result is null and becomes 0. Example: Zsk 500,
                    // Zxf 320, Totalys 0 gives Ye 180 and SelectedAccountsBlance -180.
                    SelectOrders.UOrder.Ye = Math.Round((SelectOrders.UOrder.Zsk-SelectOrders.UOrder.Zxf-SelectOrders.UOrder.Totalys)??0,2);
                    SelectOrders.UOrder.SelectedAccountsBlance = -SelectOrders.UOrder.Ye;
                    xj = 0; yhk = 0; zsk = 0; zxf = 0;otherReceivables = 0; alipay = 0; wechatpay = 0;
                    // For group mark "1" every summary row is summed field by field, and only
                    // positive values count; nulls and negatives add 0. Example: rows with Zsk 300
                    // and 200 and Zxf 150 and -20 give zsk 500, zxf 150 and, with no other
                    // receivables, Ye 350.
                    if (SelectOrders._group_mark == "1")
                    {
                        alist.ToList().ForEach(x =>
                        {
                            alipay += x.AliPay > 0 ? (x.AliPay ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            wechatpay += x.WechatPay > 0 ? (x.WechatPay ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            xj += x.Xj > 0 ? (x.Xj ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            yhk += x.Yhk > 0 ? (x.Yhk ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            zsk += x.Zsk > 0 ? (x.Zsk ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            zxf += x.Zxf > 0 ? (x.Zxf ?? 0) : 0;
                        });
                        alist.ToList().ForEach(x =>
                        {
                            otherReceivables += x.OtherReceivables > 0 ? (x.OtherReceivables ?? 0) : 0;
                        });
                        SelectOrders.UOrder.ZfbPay = Convert.ToDecimal(alipay);
                        SelectOrders.UOrder.WxPAY = Convert.ToDecimal(wechatpay);
                        SelectOrders.UOrder.Xj = xj;
                        SelectOrders.UOrder.Yhk = yhk;
                        SelectOrders.UOrder.Totalys = otherReceivables;
                        // Here the group balance overwrites the first-row balance computed above,
                        // and the selected balance again takes the opposite sign.
                        SelectOrders.UOrder.Ye = Decimal.Round(zsk - zxf - otherReceivables,2);
                        SelectOrders.UOrder.SelectedAccountsBlance = -SelectOrders.UOrder.Ye;
                        
                       

                    }
                   
                }
            }

            // Disye holds the rounded absolute balance for display. A Ye of -85.5 gives Disye 85.5
            // and the "应收:" label, and a positive Ye gives "应退：". For zero or null the label is
            // left unchanged.
            _disye = Math.Abs(Math.Round((SelectOrders.UOrder.Ye??0), 2));
            if (SelectOrders.UOrder.Ye > 0)
            {
                LabelText = "应退：";
            }
            else if (SelectOrders.UOrder.Ye < 0)
            {
                LabelText = "应收:";
            }
        }

        /// <summary>
        /// 刷新Lsit账目列表
        /// </summary>
        public void RefreshAccList()
        {
            // Reloads only the row list; Statistical, Ye, Disye and the label keep their earlier
            // values until Init runs again.
            AccountsList.Clear();
            THAccounts query = new THAccounts();
            query._rela_code = SelectOrders._rela_code;
            AccountsList = HotelConnect.QueryHAccounts(query);
        }
        /// <summary>
        /// Three paths: with pending entries it submits them and prints; with no pending entries
        /// but existing rows it requires a zero balance; with neither it submits the bare order and
        /// does not print. It returns true only when the service replies with Constants.SUCCESS.
        /// </summary>
        public bool SaveHandle(string Flag)
        {
            #region add暂存 
            // Pending entries are submitted without the balance check, which applies only when
            // nothing is pending.
            if (AddAccountsList.Count > 0)
            {
                // Each pending Accounts is copied field by field into a new THAccounts array in
                // list order, so that index 0 matches the first pending entry.
                THAccounts[] THAccountslist = new THAccounts[AddAccountsList.Count];
                int i = 0;
                foreach (var item in AddAccountsList)
                {
                    THAccounts thacc = new THAccounts();
                    thacc._id = item._id;
                    thacc._archives_no = item._archives_no;
                    thacc._business_detail = item._business_detail;
                    thacc._business_type = item._business_type;
                    thacc._class_no = item._class_no;
                    thacc._consume_time = item._consume_time;
                    thacc._create_time = item._create_time;
                    thacc._creater = item._creater;
                    thacc._custom_acc_no = item._custom_acc_no;
                    thacc._no = item._no;
                    thacc._num = item._num;
                    thacc._page = item._page;
                    thacc._payment_method = item._payment_method;
                    thacc._red = item._red;
                    thacc._rela_code = item._rela_code;
                    thacc._money = item._money;
                    thacc._remark = item._remark;
                    thacc._room_night_no = item._room_night_no;
                    thacc._room_no = item._room_no;
                    thacc._serial_no = item._serial_no;
                    thacc._voucher_no = item._voucher_no;
                    thacc._flag = item._flag;
                    thacc._info = item._info;
                    thacc._hUnitAccount = item._hUnitAccount;
                    thacc._hAccounts_paid = item._hAccounts_paid;
                    thacc._warehousecode = item._warehousecode;
                    thacc._room_code = item._room_code;
                    THAccountslist[i] = thacc;
                    i++;
                 
                }
                // The order is identified to the service by its relation code and order number
                // only.
                Model.UserService.TUOrderRela order = new Model.UserService.TUOrderRela();
                order._rela_code = SelectOrders._rela_code;
                order._order_no = SelectOrders._order_no;
                
                string returnMsg = HotelConnect.SaveInvoicing(THAccountslist, order);
                // The service reply is shown to the user whether it reports success or failure.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = returnMsg });
                if (returnMsg.Equals(Constants.SUCCESS))
                {                   
                    // The bill is printed with the _no of the first pending entry used as the
                    // order number for the print lookup.
                    PrintMXZD_Invoice(THAccountslist[0]._no);
                    return true;
                }
                return false;

            }
            #endregion

            #region 不存在账目暂存
            else
            {
                if (AccountsList.Count > 0)
                {
                    // A null balance blocks submission in the same way as a nonzero one. Ye comes
                    // from Init or from the last DeleteCommand.
                    if (SelectOrders.UOrder.Ye != 0 || SelectOrders.UOrder.Ye == null)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "账务未平不能提交" });
                        return false;
                    }
                    else
                    {
                        Model.UserService.TUOrderRela order = new Model.UserService.TUOrderRela();
                        order._rela_code = SelectOrders._rela_code;
                        order._order_no = SelectOrders._order_no;

                        // A null entry array asks the service to settle the order from the rows it
                        // already has.
                        string returnMsg = HotelConnect.SaveInvoicing(null, order);
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = returnMsg });
                        if (returnMsg.Equals(Constants.SUCCESS))
                        {
                            // The print uses the _no of the first existing account row.
                            PrintMXZD_Invoice(AccountsList[0]._no);
                            return true;
                        }
                        return false;
                       
                       
                    }
                }
                else
                {
                    // With no rows at all the order is settled without a balance check and without
                    // printing.
                    Model.UserService.TUOrderRela order = new Model.UserService.TUOrderRela();
                    order._rela_code = SelectOrders._rela_code;
                    order._order_no = SelectOrders._order_no;

                    string returnMsg = HotelConnect.SaveInvoicing(null, order);
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = returnMsg });
                    if (returnMsg == Constants.SUCCESS)
                    {
                        return true;                       
                    }
                    return false;
                }
            }
            #endregion

           
        }


        /// <summary>
        /// Submits the pending entries without settling the order, with no balance check and no
        /// print. An empty list only shows a prompt and returns false.
        /// </summary>
        public bool SaveAddAccount()
        {
            
                // The array is sized before the count check; when the list is empty a zero-length
                // array is created and left unused.
                THAccounts[] THAccountslist = new THAccounts[AddAccountsList.Count];
                int i = 0;
                if (AddAccountsList.Count > 0)
                {
                    foreach (var item in AddAccountsList)
                    {
                        THAccounts thacc = new THAccounts();
                        thacc._id = item._id;
                        thacc._archives_no = item._archives_no;
                        thacc._business_detail = item._business_detail;
                        thacc._business_type = item._business_type;
                        thacc._class_no = item._class_no;
                        thacc._consume_time = item._consume_time;
                        thacc._create_time = item._create_time;
                        thacc._creater = item._creater;
                        thacc._custom_acc_no = item._custom_acc_no;
                        thacc._no = item._no;
                        thacc._num = item._num;
                        thacc._page = item._page;
                        thacc._payment_method = item._payment_method;
                        thacc._red = item._red;
                        thacc._rela_code = item._rela_code;
                        thacc._money = item._money;
                        thacc._remark = item._remark;
                        thacc._room_night_no = item._room_night_no;
                        thacc._room_no = item._room_no;
                        thacc._serial_no = item._serial_no;
                        thacc._voucher_no = item._voucher_no;
                        thacc._flag = item._flag;
                        thacc._info = item._info;
                        thacc._hUnitAccount = item._hUnitAccount;
                        thacc._hAccounts_paid = item._hAccounts_paid;
                        thacc._warehousecode = item._warehousecode;
                        thacc._room_code = item._room_code;
                        THAccountslist[i] = thacc;
                        i++;
                    }

                    //提交改为单项提交
                    string returnMsg = HotelConnect.SaveInvoicingAddAccount(THAccountslist);

                    // The reply is shown, and only Constants.SUCCESS counts as saved.
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = returnMsg });
                    if (returnMsg.Equals(Constants.SUCCESS))
                        return true;
                    else
                        return false;

                  

                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message ="请增加账务"});
                    return false;
                }

        }

        //结算单 打印
        private void PrintMXZD_Invoice(string orderNo)
        { 

                {
                    // First the relation is looked up by order number. If none is found the user
                    // is told that the print data could not be fetched, and nothing prints.
                    Model.UserService.TUOrderRela relaQuery = new Model.UserService.TUOrderRela();
                    relaQuery._order_no = orderNo;
                    Model.UserService.TUOrderRela temp = UserConnect.SearchUOrderRela(relaQuery).FirstOrDefault();
                    if (temp == null)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "获取打印数据失败" });
                        return;
                    }
                    // The relation code for the bill query comes from the first record of this
                    // paged lookup, which must hold at least one record.
                    OrderRelaModel relaModel = UserConnect.QueryUOrderRelaPage(new Model.UserService.TUOrderRela() { _order_no = orderNo }, null).List[0];
                    // Fetches detailed-bill ("MXZD") data for the current user's hotel, which
                    // CommonPrintNew then renders with DetailBillRendererNew.
                    DetailBillPrintModelS ds = HotelConnect.GetBillDetailsDataSourceByFJ(relaModel._rela_code,User.GetUser()._hotel_code, "MXZD", orderNo, 1);
                   
                    CommonPrintNew.Print<DetailBillPrintModelS>(ds, new DetailBillRendererNew());

                }


        }  
       
        /// <summary>
        /// 删除单个账务面板信息
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="accountsorder"></param>
        public void DeleteCommand(Accounts obj, AccountsOrder accountsorder)
        {
            // Assigning through the property also applies the WeChat/Alipay isCanEnable rule to
            // the entry being deleted.
            SelectAddAccounts = obj;
            try
            {
                //计算 统计的数据 
                //实收需要减去账款
                if (SelectAddAccounts._business_type.IndexOf(Constants.YYXM_SR_XF) > -1
                    || SelectAddAccounts._business_type.IndexOf(Constants.YYXM_SR_FF) > -1)
                {
                    accountsorder.Zxf = accountsorder.Zxf - SelectAddAccounts._money;
                }
                else
                {
                    if (SelectAddAccounts._business_type.IndexOf(Constants.YYXM_JS_TK_XJ) > -1
                        || SelectAddAccounts._business_type.IndexOf(Constants.YYXM_JS_TK_YHK) > -1)
                    {
                        // Cash and bank-card refund types add their amount back to the received
                        // total, while the other payment types below subtract theirs.
                        accountsorder.Zsk = accountsorder.Zsk + SelectAddAccounts._money;

                    }
                    else
                    {
                        // An exact match on this code removes the entry and returns early, so the
                        // totals and Ye are not touched.
                        if (SelectAddAccounts._business_type.Equals(Constants.YYXM_JS_YJ_YSQ))
                        {
                            AddAccountsList.Remove(SelectAddAccounts);
                            return;
                        }
                        else
                        {
                            accountsorder.Zsk = accountsorder.Zsk - SelectAddAccounts._money;
                        }
                    }

                    //详细账务信息特殊处理
                    if (SelectAddAccounts._business_type == "YW-JS-GZ-DW"
                        || SelectAddAccounts._business_type == "YW-JS-GZ-ZJ"
                        || SelectAddAccounts._business_type == "YW-JS-ZP"
                        || SelectAddAccounts._business_type == "YW-JS-DJJ"
                        || SelectAddAccounts._business_type.Contains("YW-JS-ZDY")
                        || SelectAddAccounts._business_type == "YW-JS-MD")
                    {
                        accountsorder.Qtsk = accountsorder.Qtsk - SelectAddAccounts._money;
                    }

                    //其他信息统计
                    if (SelectAddAccounts._business_type == "YW-JS-SK-HYK")
                    {
                        accountsorder.Hyk = accountsorder.Hyk - SelectAddAccounts._money;
                    }
                }



                // Ye is recomputed from the caller's AccountsOrder, with null operands giving 0.
                // Example: Zsk 600, Zxf 400 and Totalys 0 after deleting a consumption entry of 50
                // leave Zxf 350 and Ye 250.
                SelectOrders.UOrder.Ye = Math.Round((accountsorder.Zsk - accountsorder.Zxf - accountsorder.Totalys) ?? 0, 2);
                // The entry is removed only after the totals are adjusted, so an exception above
                // leaves it in the list.
                AddAccountsList.Remove(SelectAddAccounts);

            }
            catch (Exception)
            {

                // Errors such as a null _business_type propagate to the caller unchanged.
                throw;
            }
        }
    }
}
