/*
 * Runs a partial check-out screen for one order. The list-taking constructor fills AccountsList
 * with the order's eligible account rows, each filled in with per-row figures from HotelConnect.
 * The select-all and per-row commands keep SelectedAccountsItems in step with each row's IsCheck
 * flag. Every selection change adds the row's amounts to SelectOrders or takes them out, then
 * recomputes Ye, SelectedAccountsBlance, Statistical, Disye and LabelText. AddShoukuanAccList and
 * AddTuikuanAccList append pre-checked WeChat or Alipay collection and refund rows. SaveHandle
 * sends the selected rows and any AddAccountsList rows to HotelConnect.SavePartialAccounts and, on
 * success, prints a detail bill built from the same rows.
 */
using Common;
using Common.Event;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelModels;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using PrintDocument.PrintModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Reception.ViewModel
{
    public class PartialCheckOutVM : Common.ViewModelBase.BaseViewModel
    {
        /// <summary>
        /// Initial label text. It stays until a balance recalculation finds a non-zero Ye. When Ye
        /// comes out exactly zero, none of the recalculating methods reset it, so the previous
        /// label remains.
        /// </summary>
        private string _labeltext = "平衡数:";

        private ObservableCollection<Accounts> accountsinfo;
        /// <summary>
        /// Timestamp taken at the start of SaveHandle. It becomes the consume time of every
        /// AddAccountsList row, both in the saved records and on the printed bill, so both show the
        /// same moment.
        /// </summary>
        private System.DateTime dt;
        /// <summary>
        /// 选中的订单
        /// </summary>
        public AccountsOrder SelectOrders
        {
            // The getter never returns null. A null assigned through the setter is replaced by a
            // fresh empty order on the next read, and that replacement raises no change
            // notification.
            get { return _selectOrders ?? (_selectOrders = new AccountsOrder()); }
            set
            {
                _selectOrders = value;
                RaisePropertyChanged("SelectOrders");
            }
        }
        private AccountsOrder _selectOrders;
        /// <summary>
        /// 添加账务model
        /// </summary>
        public THAccounts AddHAccounts
        {
            // Lazily created like SelectOrders, so readers always get an object.
            get { return _addHAccounts ?? (_addHAccounts = new THAccounts()); }
            set
            {
                _addHAccounts = value;
                RaisePropertyChanged("AddHAccounts");
            }
        }
        private THAccounts _addHAccounts;

        /// <summary>
        /// 账务
        /// </summary>
        public ObservableCollection<Accounts> AccountsList
        {
            get
            {
                // A null collection is replaced by an empty one on read. The constructor relies on
                // this when it calls Clear and Add without first assigning a collection.
                if (_accounts == null)
                {
                    _accounts = new ObservableCollection<Accounts>();
                }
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
        /// 选中账务
        /// </summary>
        public Accounts SelectAccounts
        {
            get
            {
                // As with the other lazy properties, reading after a null assignment yields a new
                // empty row rather than null.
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
        private Accounts _selectAccounts;

        /// <summary>
        /// 添加账务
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
        private ObservableCollection<Accounts> _addAccounts;

        /// <summary>
        /// 添加选中账务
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
                // The flag is written onto the incoming row object itself, before notification, so
                // bindings already see isCanEnable false for WeChat and Alipay rows. A null
                // assignment is stored as is; the next read creates an empty row.
                if (_selectAddAccounts != null)
                {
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
        /// 统计账务
        /// </summary>
        public AccountsOrder Statistical
        {
            get
            {
                // Holds the running totals that the balance methods copy from SelectOrders.
                // PrintMXZD_Invoice copies its Zxf and Zsk back into the order before printing.
                return _statistical ?? (_statistical = new AccountsOrder());
            }
            set
            {
                _statistical = value;
                RaisePropertyChanged("Statistical");
            }
        }
        private AccountsOrder _statistical;

        public string LabelText
        {
            get
            {
                return _labeltext;
            }
            set
            {
                _labeltext = value;
                RaisePropertyChanged("LabelText");
            }
        }
        /// <summary>
        /// Always holds a non-negative figure after a recalculation: the absolute value of Ye,
        /// rounded to two places. The sign is shown through LabelText. Example: Ye -35.50 gives
        /// Disye 35.50 and the receivable label.
        /// </summary>
        public decimal? Disye
        {
            get
            {
                return _disye;
            }
            set
            {
                _disye = value;
                RaisePropertyChanged("Disye");
            }
        }
        private decimal? _disye;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PartialCheckOutVM(OrderRelaModel orderRelaModel)
        {
            // The catch rethrows the original exception unchanged, so any failure in Init reaches
            // the caller with its stack trace.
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
        /// 部分退房周账务构造函数
        /// </summary>
        public PartialCheckOutVM(ObservableCollection<Accounts> accountsList, AccountsOrder Accountsorder)
        {
            // When the order's name is the literal "全部订单", only Name is copied. RoomTypeTitle and
            // RoomNo stay null, so the screen shows no room details.
            if (Accountsorder._name == "全部订单")
            {
                Name = Accountsorder._name;
            }
            else
            {
                RoomTypeTitle = Accountsorder.RoomTypeTitle;
                RoomNo = Accountsorder._room_no;
                Name = Accountsorder._name;
            }

            // Storing the order first matters: the balance methods and SaveHandle all read and
            // write this same SelectOrders object.
            SelectOrders = Accountsorder;
            AccountsList.Clear();
            // The query object carries only the relation code, so the server returns the figures
            // for every row linked to that code.
            THAccounts accounts = new THAccounts();
            accounts._rela_code = Accountsorder.RelaCode;
            // Keeps only rows whose InvoicState is not "1", whose _red is not 1 and whose IsAuto
            // is not "yes". Rows failing any test never appear and cannot be selected or saved.
            List<Accounts> removed = accountsList.Copy().Where(p => p.InvoicState != "1" && p._red != 1 && p.IsAuto != "yes").ToList();
            var result = HotelConnect.SelectTHAccountsSingleYuee(accounts);
            // A kept row is shown only when the server result has an entry with the same _id; rows
            // with no match are dropped. A second result entry with the same _id would add the row
            // twice. Every added row starts unchecked, so the selection starts empty.
            foreach (var item in removed)
            {
                foreach (var item2 in result)
                {
                    if (item._id == item2._id)
                    {
                        item.Ff = item2.Ff;
                        item.Sp = item2.Sp;
                        item.Cy = item2.Cy;
                        item.Ysq = item2.Ysq;
                        item.Hydb = item2.Hydb;
                        item.Xj = item2.Xj;
                        item.Yhk = item2.Yhk;
                        item.Hyk = item2.Hyk;
                        item.Qtsk = item2.Qtsk;
                        item.Grr = item2.Grr;
                        item.Grc=item2.Grc;
                        item.Groupr = item2.Groupr;
                        item.Groupc = item2.Groupc;
                        item.Third = item2.Third;
                        item.ExistDeposit = item2.ExistDeposit;
                        item.AliPay = item2.AliPay;
                        item.WechatPay = item2.WechatPay;
                        item.Zxf = item2.Zxf;
                        item.Zsk = item2.Zsk;
                        item.OtherReceivables = item2.OtherReceivables;
                        item.Ye = item2.Ye;
                        item.YsYt = item2.YsYt;
                        item.IsCheck = false;
                        AccountsList.Add(item);                        
                    }
                }
            }
            // Statistical totals and Disye start at zero. SelectAccoutsItem later casts
            // Statistical.Zsk to decimal, which needs a non-null value. SelectOrders totals are
            // not reset here; the balance methods treat their nulls as zero.
            this.Statistical.Zxf = new decimal(0);
            this.Statistical.Zsk = new decimal(0);
            this.Statistical.Totalys = new decimal(0);
            Disye = new decimal(0);
        }

        public void Init()
        {

        }

        public void RefreshAccList()
        {

        }

        /// <summary>
        /// 添加微信，支付宝收款账务
        /// </summary>
        /// <param name="paytype"></param>
        /// <param name="money"></param>
        /// <param name="id"></param>
        public void AddShoukuanAccList(bool paytype, decimal? money, long? id)
        {
            // true builds a WeChat collection row, false an Alipay one. Both branches look up the
            // current user's display name and need a settlement record with the given code. The
            // first such record supplies _business_detail.
            if (paytype)
            {
                THUser user = new THUser()
                {
                    _user_id = Common.User.GetUser()._user_id,
                };
                var user_name = HotelConnect.SearchHUser(user);
                string code = Constants.YYXM_JS_SK_WXinPay;
                var s = HotelConnect.SearchHSettlement(new THSettlement() { _code = code }).FirstOrDefault();
                string name = s._name;
                // Zxf is 0 and the amount goes to Ye and Zsk, so the row counts only as money
                // received. Example: money 100 gives Zsk 100 and Ye 100.
                var accounts = new Accounts()
                {
                    _id = id,
                    _business_type = code,
                    _consume_time = System.DateTime.Now,
                    _business_detail = name,
                    BusinessName = "微信收款",
                    _num = 1,
                    _money = money,
                    _remark = "微信收款",
                    Zxf = 0,
                    WxPay = money,
                    Ye = money,
                    Zsk = money,
                    UserName = user_name,
                    IsCheck = true
                };
                // The row goes straight into SelectedAccountsItems pre-checked. This method does
                // not call AddBalanceAccounts, so SelectOrders and Statistical totals are not
                // changed by it.
                AccountsList.Add(accounts);
                SelectedAccountsItems.Add(accounts);
                // Null puts the select-all box in its indeterminate state, since the new row is
                // checked while other rows may not be.
                IsAllChecked = null;                
            }
            else
            {
                THUser user = new THUser()
                {
                    _user_id = Common.User.GetUser()._user_id,
                };
                var user_name = HotelConnect.SearchHUser(user);
                // Same flow as the WeChat branch, but the amount also goes into ZfbPay instead of
                // WxPay.
                string code = Constants.YYXM_JS_SK_AliPay;
                var s = HotelConnect.SearchHSettlement(new THSettlement() { _code = code }).FirstOrDefault();
                string name = s._name;                
                var accounts = new Accounts()
                {
                    _id = id,
                    _business_type = code,
                    _consume_time = System.DateTime.Now,
                    _business_detail = name,
                    BusinessName = "支付宝收款",
                    _num = 1,
                    _money = money,
                    _remark = "支付宝收款",
                    Zxf = 0,
                    ZfbPay = money,
                    Ye = money,
                    Zsk = money,
                    UserName = user_name,
                    IsCheck = true
                };

                AccountsList.Add(accounts);
                SelectedAccountsItems.Add(accounts);
                IsAllChecked = null;
            }

        }

        /// <summary>
        /// 添加微信，支付宝退款账务
        /// </summary>
        /// <param name="paytype"></param>
        /// <param name="money"></param>
        /// <param name="id"></param>
        public void AddTuikuanAccList(bool paytype, decimal? money, long? id)
        {
            // Builds a refund row. _money keeps the amount as given while Ye and Zsk take its
            // negation. Example: money 50 gives _money 50, Ye -50 and Zsk -50. A null money leaves
            // both null.
            if (paytype)
            {
                THUser user = new THUser()
                {
                    _user_id = Common.User.GetUser()._user_id,
                };
                var user_name = HotelConnect.SearchHUser(user);
                string code = "YW-DWJS-TK-WeChatPay";
                var s = HotelConnect.SearchHSettlement(new THSettlement() { _code = code }).FirstOrDefault();
                string name = s._name;
                // Unlike the collection rows, refund rows set neither WxPay nor ZfbPay.
                var accounts = new Accounts()
                {
                    _id = id,
                    _business_type = code,
                    _consume_time = System.DateTime.Now,
                    _business_detail = name,
                    BusinessName = "微信退款",
                    _num = 1,
                    _money = money,
                    _remark = "微信退款",
                    Zxf = 0,
                    Ye = money == null ? null : -money,
                    Zsk = money == null ? null : -money,
                    UserName = user_name,
                    IsCheck = true
                };
                // As with collections, the row is added pre-checked without updating the order
                // totals.
                AccountsList.Add(accounts);
                SelectedAccountsItems.Add(accounts);
                IsAllChecked = null;                
            }
            else
            {
                THUser user = new THUser()
                {
                    _user_id = Common.User.GetUser()._user_id,
                };
                var user_name = HotelConnect.SearchHUser(user);
                // The Alipay refund uses its own literal settlement code, which must exist in the
                // settlement records.
                string code = "YW-DWJS-TK-AliPay";
                var s = HotelConnect.SearchHSettlement(new THSettlement() { _code = code }).FirstOrDefault();
                string name = s._name;
                var accounts = new Accounts()
                {
                    _id = id,
                    _business_type = code,
                    _consume_time = System.DateTime.Now,
                    _business_detail = name,
                    BusinessName = "支付宝退款",
                    _num = 1,
                    _money = money,
                    _remark = "支付宝退款",
                    Zxf = 0,
                    Ye = money == null ? null : -money,
                    Zsk = money == null ? null : -money,
                    UserName = user_name,
                    IsCheck = true
                };

                AccountsList.Add(accounts);
                SelectedAccountsItems.Add(accounts);
                IsAllChecked = null;
            }

        }
        /// <summary>
        /// 保存操作
        /// </summary>
        /// <param name="Flag"></param>
        public bool SaveHandle(string Flag)
        {
            // dt is taken before anything else so the saved added rows and the printed bill share
            // one timestamp.
            dt = DateTime.Now;
            // The array is sized to the selection, and each selected row is copied field by field
            // into a THAccounts. Selected rows keep their own _consume_time.
            THAccounts[] yueee = new THAccounts[SelectedAccountsItems.Count];
            int p = 0;
            foreach (var item in SelectedAccountsItems)
            {
                THAccounts thAccount = new THAccounts();
                thAccount._id = item._id;
                thAccount._archives_no = item._archives_no;
                thAccount._business_detail = item._business_detail;
                thAccount._business_type = item._business_type;
                thAccount._class_no = item._class_no;
                thAccount._consume_time = item._consume_time;
                thAccount._create_time = item._create_time;
                thAccount._creater = item._creater;
                thAccount._custom_acc_no = item._custom_acc_no;
                thAccount._no = item._no;
                thAccount._num = item._num;
                thAccount._page = item._page;
                thAccount._payment_method = item._payment_method;
                thAccount._red = item._red;
                thAccount._rela_code = item._rela_code;
                thAccount._money = item._money;
                thAccount._remark = item._remark;
                thAccount._room_night_no = item._room_night_no;
                thAccount._room_no = item._room_no;
                thAccount._serial_no = item._serial_no;
                thAccount._voucher_no = item._voucher_no;
                thAccount._flag = item._flag;
                thAccount._info = item._info;
                thAccount._hUnitAccount = item._hUnitAccount;
                thAccount._hAccounts_paid = item._hAccounts_paid;
                thAccount._warehousecode = item._warehousecode;
                thAccount._room_code = item._room_code;
                yueee[p] = thAccount;
                p++;
            }
            // With added rows present, they are saved together with the selection and no balance
            // check is made. Without them, the path below requires a selection and a zero Ye.
            if (AddAccountsList.Count > 0)
            {
                THAccounts[] onlyDeposit = new THAccounts[AddAccountsList.Count];
                p = 0;
                foreach (var item in AddAccountsList)
                {
                    THAccounts thAccount = new THAccounts();
                    thAccount._id = item._id;
                    thAccount._archives_no = item._archives_no;
                    thAccount._business_detail = item._business_detail;
                    thAccount._business_type = item._business_type;
                    thAccount._class_no = item._class_no;
                    // Added rows take the save timestamp, not their own consume time.
                    thAccount._consume_time = dt;
                    thAccount._create_time = item._create_time;
                    thAccount._creater = item._creater;
                    thAccount._custom_acc_no = item._custom_acc_no;
                    thAccount._no = item._no;
                    thAccount._num = item._num;
                    thAccount._page = item._page;
                    thAccount._payment_method = item._payment_method;
                    thAccount._red = item._red;
                    thAccount._rela_code = item._rela_code;
                    thAccount._money = item._money;
                    thAccount._remark = item._remark;
                    thAccount._room_night_no = item._room_night_no;
                    thAccount._room_no = item._room_no;
                    thAccount._serial_no = item._serial_no;
                    thAccount._voucher_no = item._voucher_no;
                    thAccount._flag = item._flag;
                    thAccount._info = item._info;
                    thAccount._hUnitAccount = item._hUnitAccount;
                    thAccount._hAccounts_paid = item._hAccounts_paid;
                    thAccount._warehousecode = item._warehousecode;
                    thAccount._room_code = item._room_code;
                    onlyDeposit[p] = thAccount;
                    p++;
                }
                // This path takes the relation code from SelectOrders.RelaCode, while the path
                // without added rows uses SelectOrders._rela_code.
                TUOrderRela newRriginal = new TUOrderRela();
                newRriginal._rela_code = SelectOrders.RelaCode;
                newRriginal._order_no = SelectOrders._order_no;
                // The server returns a status string. It is shown to the user verbatim and counts
                // as success only when it equals Constants.SUCCESS. The bill prints only after
                // success.
                string code = HotelConnect.SavePartialAccounts(onlyDeposit, yueee, newRriginal);
                Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                {
                    Message = code,
                });
                if (code.Equals(Constants.SUCCESS))
                {
                    PrintMXZD_Invoice();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // An empty selection ends with a prompt to choose rows and returns false; nothing
                // is sent.
                if (SelectedAccountsItems.Count > 0)
                {
                    // Saving is refused unless Ye is exactly zero. A null Ye also blocks, because
                    // null != 0 is true for a nullable decimal.
                    if (SelectOrders.Ye != 0)
                    {
                        Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                        {
                            Message = "账务未平不能提交",
                        });
                        return false;
                    }
                    TUOrderRela newOriginal = new TUOrderRela();
                    newOriginal._rela_code = SelectOrders._rela_code;
                    newOriginal._order_no = SelectOrders._order_no;
                    // Null for the first array signals that there are no added rows to save.
                    var code = HotelConnect.SavePartialAccounts(null, yueee, newOriginal);
                    Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = code,
                    });
                    if (code.Equals(Constants.SUCCESS))
                    {
                        PrintMXZD_Invoice();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs()
                    {
                        Message = "请选择账务！",
                    });
                    return false;
                }
            }
        }
        /// <summary>
        /// 打印明细账单票据
        /// </summary>
        private void PrintMXZD_Invoice()
        {
            // Builds the print model from SelectOrders and the current selection, then prints it.
            // Called only after a successful save, so it reflects what was just submitted.
            AccountsOrder model = this.SelectOrders;
            THHotel hot = Common.User.GetHotel();
            HUser user = Common.User.GetUser();
            TUMember memberinfo;
            // Without a member account number an empty member stands in. Otherwise the first match
            // from the member search is used, and the member fields below read from it.
            if (string.IsNullOrWhiteSpace(model._member_acc_no))
            {
                memberinfo = new TUMember();
            }
            else
            {
                memberinfo=UserConnect.SearchUMember(new TUMember() { _acc_no = model._member_acc_no }).FirstOrDefault();
            }
            List<string> dateId = new List<string>();
            string type = null;
            decimal othertotal = 0;
            // Starts from a server-supplied template for the current hotel code and the bill type
            // "MXZD". The order fields are then written over it.
            DetailBillPrintModelS detailBillPrintModelS = HotelConnect.GetBillDetailsDataSourceByFJ(null, Common.User.GetUser()._hotel_code, "MXZD");
            detailBillPrintModelS.BillNo = model._order_no;
            detailBillPrintModelS.OrderProperty = type;
            detailBillPrintModelS.ClientName = model._name;
            detailBillPrintModelS.RoomNo = model._room_no;
            detailBillPrintModelS.Price = model._price == null ? "" : model._price.Value.ToString();
            detailBillPrintModelS.Arrival = model._check_in_time == null ? null : model._check_in_time.Value.ToString("yyyy-MM-dd HH:mm");
            detailBillPrintModelS.Departure = model._due_check_out_time == null ? null : model._due_check_out_time.Value.ToString("yyyy-MM-dd HH:mm");
            // The order's market type decides which single field among Customer, Mediation,
            // Company and CardID is filled; the others are set to null.
            detailBillPrintModelS.Customer = model._market_type == Common.Constants.KYSK ? model._name : null;
            detailBillPrintModelS.Mediation = model._market_type == Common.Constants.KYZJ ? model.MediName : null;
            detailBillPrintModelS.Company = model._market_type == Common.Constants.KYDW ? model.Uname : null;
            detailBillPrintModelS.CardID = model._market_type == Common.Constants.KYHY ? model.CardNo : null;
            // Only for the member market type, the member's type code is looked up, and a matching
            // member type record must exist to read its name.
            detailBillPrintModelS.CardType = model._market_type == Common.Constants.KYHY ? UserConnect.SearchUMemberType(new TUMemberType() { _type_code = memberinfo._member_type }).FirstOrDefault()._type_name : null;
            detailBillPrintModelS.BillNo = model._order_no;
            detailBillPrintModelS.VipCardBalance = model._market_type == Common.Constants.KYHY ? (memberinfo._consume_money == null ? "0" : memberinfo._consume_money.Value.ToString()) : null;
            detailBillPrintModelS.AvailablePoints = model._market_type == Common.Constants.KYHY ? (memberinfo._remain_point == null ? "0" : memberinfo._remain_point.Value.ToString()) : null;
            detailBillPrintModelS.Cashier = user._name;
            detailBillPrintModelS.BookTel = hot._reserve_tel;
            detailBillPrintModelS.Address = hot._address;
            List<BillInfoS> billInfoLists = new List<BillInfoS>();
            // For the literal group-ledger name with GroupMark "2", the group name replaces the
            // client and customer shown on the bill.
            if (model._name == "团队总账务" && model.GroupMark == "2")
            {
                detailBillPrintModelS.ClientName = model.GroupName;
                detailBillPrintModelS.Customer = model.GroupName;
            }
            // Collects the _custom_acc_no of every selected row, including YW-JS-GZ-GFC rows. The
            // list is the key for the server query below.
            List<string> orderNoList = new List<string>();
            SelectedAccountsItems.ToList().ForEach(a =>
            {
                orderNoList.Add(a._custom_acc_no);
            });
            // Selected rows other than YW-JS-GZ-GFC each become one bill line. _consume_time must
            // have a value because .Value is read.
            SelectedAccountsItems.ToList().Where(x => x._business_type != "YW-JS-GZ-GFC").ToList().ForEach(a =>
            {
                BillInfoS billInfoS = new BillInfoS()
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString()
                };
                billInfoLists.Add(billInfoS);
                dateId.Add(a._id.ToString());
            });
            // Fetches further rows for the relation code and the collected account numbers. Each
            // is printed with the name of the settlement whose code equals its _business_type, so
            // such a settlement must exist.
            var tiaozhuang = HotelConnect.GetBillDetailsDataSourceBySelect(model.RelaCode, orderNoList).List;
            ObservableCollection<THSettlement> settement = HotelConnect.SearchHSettlement(new THSettlement());
            tiaozhuang.ToList().ForEach(a =>
            {
                THSettlement set = settement.FirstOrDefault(x => x._code == a._business_type);
                BillInfoS info = new Model.HotelService.BillInfoS()
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = set._name,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = a._consume_time.Value.ToString()
                };
                billInfoLists.Add(info);
                dateId.Add(a._id.ToString());
            });
            // Added rows are printed with the save timestamp. They are listed but not included in
            // allAccounts, so they add nothing to the grouped totals below.
            this.AddAccountsList.ToList().ForEach(a =>
            {
                BillInfoS info = new Model.HotelService.BillInfoS()
                {
                    BusinessDetails = a._business_detail,
                    BusinessItem = a.BusinessName,
                    Count = a._num.ToString(),
                    Money = a._money.ToString(),
                    Operator = a._creater,
                    RoomNo = a._room_no,
                    Time = dt.ToString()
                };
                billInfoLists.Add(info);
                dateId.Add(a._id.ToString());
            });
            List<Accounts> allAccounts = new List<Accounts>();
            allAccounts = SelectedAccountsItems.ToList().Where(x => x._business_type != "YW-JS-GZ-GFC").ToList();
            allAccounts.AddRange(tiaozhuang);
            // The first row with a room number, a positive _money and a business type containing
            // "YW-SR-FF-" supplies the printed price. It overrides the value set earlier from the
            // order's own _price.
            Accounts roomCharge = allAccounts.FirstOrDefault(x =>
                {
                    if (!string.IsNullOrEmpty(x._room_no)
                    && x._money > 0)
                    {
                        return x._business_type.Contains("YW-SR-FF-");
                    }
                    return false;
                });

            if (roomCharge != null)
            {
                detailBillPrintModelS.Price = roomCharge._money.ToString();
            }

            // The list returned here, not the raw selection, feeds the other-total sum and the
            // grouped totals.
            allAccounts = Common.CommBusiness.CommIsPrintChongTiao.IsPrintChongTiao(allAccounts);
            // Writes the Statistical totals back into SelectOrders itself, so the order object
            // keeps these values after printing.
            model.Zxf = this.Statistical.Zxf;
            model.Zsk = this.Statistical.Zsk;

            // Sums _money over the GFR, GRC and THIRD rows into othertotal. Example: 100 and 50
            // give OtherTotal "150".
            allAccounts.Where(x => x._business_type == "YW-JS-GZ-GFR" || x._business_type == "YW-JS-GZ-GRC" || x._business_type == "YW-JS-GZ-THIRD").ToList().ForEach(a =>
            {
                othertotal += (decimal)a._money;
            });
            // Groups rows by business type and detail, summing _money within each group.
            var result1 = from x in allAccounts
                          group x by new { x._business_type, x._business_detail }
                              into g
                              select new
                              {
                                  BusinessDetail = g.Key._business_detail,
                                  Business = g.Key._business_type,
                                  Count = g.Count(),
                                  Total = g.Sum(a => a._money)
                              };
            // Each group whose type contains "YW-JS" and is not in the excluded list appends
            // "detail:total," to TotalReceiptsDetails. Example: groups A with 200 and B with 100
            // give "A:200,B:100,". The trailing comma is kept.
            result1.ToList().ForEach(a =>
            {
                if (a.Business.Contains("YW-JS"))
                {
                    if (!"YW-JS-YJ-HYDB".Equals(a.Business) && !"YW-JS-YJ-YSQ".Equals(a.Business) && !"YW-JS-GZ-THIRD".Equals(a.Business)
                        && !"YW-JS-GZ-GFC".Equals(a.Business) && !"YW-JS-GZ-GFC".Equals(a.Business) && !"YW-JS-GZ-GRC".Equals(a.Business))
                    {
                        detailBillPrintModelS.TotalReceiptsDetails += a.BusinessDetail + ":" + a.Total + ",";
                    }
                    else if (a.Business.Contains("YW-JS-TK"))
                    {
                        detailBillPrintModelS.TotalReceiptsDetails += a.BusinessDetail + ":" + a.Total + ",";
                    }
                }
                else if (a.Business == "YW-JS-GZ-GFR" || a.Business == "YW-JS-GZ-GRC" || a.Business == "YW-JS-GZ-THIRD")
                {
                    detailBillPrintModelS.OtherTotalDetails += a.BusinessDetail + ":" + a.Total + ",";
                }
            });
            // .Value requires non-null Zxf, Zsk and SelectedAccountsBlance. SelectedAccountsBlance
            // is filled once any balance method (AddBalanceAccounts, DeleteBalanceAccounts or
            // SelectAccoutsItem) has run.
            detailBillPrintModelS.OtherTotal = othertotal.ToString();
            detailBillPrintModelS.TotalConsumption = model.Zxf.Value.ToString();
            detailBillPrintModelS.TotalReceipts = model.Zsk.Value.ToString();
            detailBillPrintModelS.Balance = model.SelectedAccountsBlance.Value.ToString();
            // DataID carries the id of every printed line, in the same order the lines were added
            // to BillInfoList.
            detailBillPrintModelS.DataID = dateId.ToArray();
            detailBillPrintModelS.BillInfoList = billInfoLists.ToArray();
            detailBillPrintModelS.CanPrint = 2;
            CommonPrintNew.Print<DetailBillPrintModelS>(detailBillPrintModelS, new DetailBillRendererNew());
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        /// <param name="obj"></param>
        public void DeleteCommand(Accounts obj, AccountsOrder accountsorder)
        {
            // Assigning through the property runs its setter, so WeChat and Alipay rows get
            // isCanEnable cleared before removal.
            SelectAddAccounts = obj;
            try
            {
                // Reverses an added row's effect on the passed order's totals. Consumption types
                // (YYXM_SR_XF, YYXM_SR_FF) reduce Zxf, the cash and card refund types add back to
                // Zsk, and any other type reduces Zsk.
                if (SelectAddAccounts._business_type.IndexOf(Common.Constants.YYXM_SR_XF) > -1 ||
                    SelectAddAccounts._business_type.IndexOf(Common.Constants.YYXM_SR_FF) > -1)
                {
                    accountsorder.Zxf = accountsorder.Zxf - SelectAddAccounts._money;
                }
                else if (SelectAddAccounts._business_type.IndexOf(Common.Constants.YYXM_JS_TK_XJ) > -1 ||
                    SelectAddAccounts._business_type.IndexOf(Common.Constants.YYXM_JS_TK_YHK) > -1)
                {
                    accountsorder.Zsk = accountsorder.Zsk + SelectAddAccounts._money;
                }
                else if (SelectAddAccounts._business_type.Equals(Constants.YYXM_JS_YJ_YSQ))
                {
                    AddAccountsList.Remove(SelectAddAccounts);
                    return;
                }
                else
                {
                    accountsorder.Zsk = accountsorder.Zsk - SelectAddAccounts._money;
                }
                // These types also count toward Qtsk, so deleting them reduces Qtsk on top of the
                // Zsk change above.
                if (SelectAddAccounts._business_type == "YW-JS-GZ-DW" || SelectAddAccounts._business_type == "YW-JS-GZ-ZJ" ||
                    SelectAddAccounts._business_type == "YW-JS-ZP" || SelectAddAccounts._business_type == "YW-JS-DJJ" ||
                    SelectAddAccounts._business_type.Contains("YW-JS-ZDY") || SelectAddAccounts._business_type == "YW-JS-MD")
                {
                    accountsorder.Qtsk = accountsorder.Qtsk - SelectAddAccounts._money;
                }
                if (SelectAddAccounts._business_type == "YW-JS-SK-HYK")
                {
                    accountsorder.Hyk = accountsorder.Hyk - SelectAddAccounts._money;
                }
                // Ye is written to this.SelectOrders although the totals come from the
                // accountsorder argument. The ?? 0 applies to the whole difference, so a null
                // operand gives Ye 0. Example: Zsk 500, Zxf 300, Totalys 0 after removing a 200
                // receipt gives Zsk 300 and Ye 0.
                this.SelectOrders.Ye = Math.Round((accountsorder.Zsk - accountsorder.Zxf - accountsorder.Totalys) ?? 0, 2);
                AddAccountsList.Remove(SelectAddAccounts);
            }
            catch (Exception)
            {

                // Rethrows unchanged; the row stays in AddAccountsList when a step above fails.
                throw;
            }
        }
        public void AddBalanceAccounts(Accounts accounts)
        {
            // Null totals are first turned into zero. Without this, nullable addition with a null
            // operand would yield null and drop the row's amounts.
            this.SelectOrders.Xj = this.SelectOrders.Xj ?? 0;
            this.SelectOrders.Yhk = this.SelectOrders.Yhk ?? 0;
            this.SelectOrders.Zxf = this.SelectOrders.Zxf ?? 0;
            this.SelectOrders.Totalys = this.SelectOrders.Totalys ?? 0;
            this.SelectOrders.ZfbPay = this.SelectOrders.ZfbPay ?? 0;
            this.SelectOrders.WxPAY = this.SelectOrders.WxPAY ?? 0;
            this.SelectOrders.Zsk = this.SelectOrders.Zsk ?? 0;
            // Adds the row's figures into the order: OtherReceivables goes into Totalys, AliPay
            // into ZfbPay and WechatPay into WxPAY. A null row figure counts as zero.
            this.SelectOrders.Xj = this.SelectOrders.Xj + (accounts.Xj ?? 0);
            this.SelectOrders.Yhk = this.SelectOrders.Yhk + (accounts.Yhk ?? 0);
            this.SelectOrders.Zxf = this.SelectOrders.Zxf + (accounts.Zxf ?? 0);
            this.SelectOrders.Totalys = this.SelectOrders.Totalys + (accounts.OtherReceivables ?? 0);
            this.SelectOrders.ZfbPay = this.SelectOrders.ZfbPay + (accounts.AliPay ?? 0);
            this.SelectOrders.WxPAY = this.SelectOrders.WxPAY + (accounts.WechatPay ?? 0);
            this.SelectOrders.Zsk = this.SelectOrders.Zsk + (accounts.Zsk ?? 0);

            // Ye is Zsk minus Zxf minus Totalys; Xj, Yhk and the pay totals do not enter it.
            // Math.Round uses banker's rounding by default, so 2.345 becomes 2.34. Example: Zsk
            // 1000, Zxf 1200, Totalys 0 gives Ye -200, SelectedAccountsBlance 200, Disye 200 and
            // the receivable label.
            this.SelectOrders.Ye = Math.Round((decimal)this.SelectOrders.Zsk - (decimal)this.SelectOrders.Zxf - (decimal)this.SelectOrders.Totalys, 2);
            this.SelectOrders.SelectedAccountsBlance = 0 - this.SelectOrders.Ye;
            this.Statistical.Zxf = SelectOrders.Zxf;
            this.Statistical.Totalys = SelectOrders.Totalys;
            this.Statistical.Zsk = SelectOrders.Zsk;
            Disye = Math.Round(SelectOrders.Ye ?? 0, 2);
            Disye = Math.Abs((decimal)Disye);
            // A positive Ye shows the refund label and a negative one the receivable label. Zero
            // leaves LabelText as it was.
            if (this.SelectOrders.Ye > 0)
            {
                LabelText = "应退：";
            }
            else if (this.SelectOrders.Ye < 0)
            {
                LabelText = "应收:";
            }
        }
        public void DeleteBalanceAccounts(Accounts accounts)
        {
            // Exact mirror of AddBalanceAccounts. Adding and then deleting the same row restores
            // every total, with former nulls left as zero.
            this.SelectOrders.Xj = this.SelectOrders.Xj ?? 0;
            this.SelectOrders.Yhk = this.SelectOrders.Yhk ?? 0;
            this.SelectOrders.Zxf = this.SelectOrders.Zxf ?? 0;
            this.SelectOrders.Totalys = this.SelectOrders.Totalys ?? 0;
            this.SelectOrders.ZfbPay = this.SelectOrders.ZfbPay ?? 0;
            this.SelectOrders.WxPAY = this.SelectOrders.WxPAY ?? 0;
            this.SelectOrders.Zsk = this.SelectOrders.Zsk ?? 0;
            this.SelectOrders.Xj = this.SelectOrders.Xj - (accounts.Xj ?? 0);
            this.SelectOrders.Yhk = this.SelectOrders.Yhk - (accounts.Yhk ?? 0);
            this.SelectOrders.Zxf = this.SelectOrders.Zxf - (accounts.Zxf ?? 0);
            this.SelectOrders.Totalys = this.SelectOrders.Totalys - (accounts.OtherReceivables ?? 0);
            this.SelectOrders.ZfbPay = this.SelectOrders.ZfbPay - (accounts.AliPay ?? 0);
            this.SelectOrders.WxPAY = this.SelectOrders.WxPAY - (accounts.WechatPay ?? 0);
            this.SelectOrders.Zsk = this.SelectOrders.Zsk - (accounts.Zsk ?? 0);

            // Same balance formula and label rule as AddBalanceAccounts, so the display matches
            // whichever method ran last.
            this.SelectOrders.Ye = Math.Round((decimal)this.SelectOrders.Zsk - (decimal)this.SelectOrders.Zxf - (decimal)this.SelectOrders.Totalys, 2);
            this.SelectOrders.SelectedAccountsBlance = 0 - this.SelectOrders.Ye;
            this.Statistical.Zxf = SelectOrders.Zxf;
            this.Statistical.Totalys = SelectOrders.Totalys;
            this.Statistical.Zsk = SelectOrders.Zsk;
            Disye = Math.Round(SelectOrders.Ye ?? 0, 2);
            Disye = Math.Abs((decimal)Disye);
            if (this.SelectOrders.Ye > 0)
            {
                LabelText = "应退：";
            }
            else if (this.SelectOrders.Ye < 0)
            {
                LabelText = "应收:";
            }
        }

        public void SelectAccoutsItem()
        {
            // Recomputes the totals from scratch over SelectedAccountsItems instead of adjusting
            // them incrementally. Only positive figures count: rows with Zxf 300 and -50 give zxf
            // 300, whereas AddBalanceAccounts would give 250.
            decimal xj = 0, yhk = 0, zxf = 0, otherReceivables = 0, alipay = 0, wechatpay = 0; ;
            this.SelectedAccountsItems.ToList().ForEach(x =>
                alipay += x.AliPay > 0 ? x.AliPay ?? 0 : 0);
            this.SelectedAccountsItems.ToList().ForEach(x =>
                wechatpay += x.WechatPay > 0 ? x.WechatPay ?? 0 : 0);
            this.SelectedAccountsItems.ToList().ForEach(x =>
                xj += (x.Xj > 0 ? x.Xj ?? 0 : 0));
            this.SelectedAccountsItems.ToList().ForEach(x =>
               yhk += (x.Yhk > 0 ? x.Yhk ?? 0 : 0));
            this.SelectedAccountsItems.ToList().ForEach(x =>
                zxf += (x.Zxf > 0 ? x.Zxf ?? 0 : 0));
            this.SelectedAccountsItems.ToList().ForEach(x =>
                otherReceivables += (x.OtherReceivables > 0 ? x.OtherReceivables ?? 0 : 0));

            // Zsk is not recomputed here; Ye uses whatever Statistical.Zsk holds, which must be
            // non-null for the cast.
            this.Statistical.Zxf = zxf;
            this.Statistical.Totalys = otherReceivables;

            this.SelectOrders.ZfbPay = Convert.ToDecimal(alipay);
            this.SelectOrders.WxPAY = Convert.ToDecimal(wechatpay);
            this.SelectOrders.Zxf = zxf;
            this.SelectOrders.Xj = xj;
            this.SelectOrders.Yhk = yhk;
            this.SelectOrders.Totalys = otherReceivables;
            // Ye is rounded to two places (banker's rounding); SelectedAccountsBlance, Disye and
            // LabelText follow it as in AddBalanceAccounts.
            this.SelectOrders.Ye = Math.Round((decimal)Statistical.Zsk - zxf - otherReceivables, 2);
            this.SelectOrders.SelectedAccountsBlance = 0 - this.SelectOrders.Ye;
            Disye = Math.Round(SelectOrders.Ye ?? 0, 2);
            Disye = Math.Abs((decimal)Disye);
            if (this.SelectOrders.Ye > 0)
            {
                LabelText = "应退：";
            }
            else if (this.SelectOrders.Ye < 0)
            {
                LabelText = "应收:";
            }
        }
        #region 多选
        /// <summary>
        /// 判断选择还是非选择状态
        /// </summary>
        public DelegateCommand<object> SelectAllCommand
        {
            // A new command object is built on every read of the property, and it can always
            // execute.
            get { return new DelegateCommand<object>(ExecSelectAll, CanExecSelectAll); }
        }

        /// <summary>
        /// 执行选择或非选择事件
        /// </summary>
        /// <param name="o"></param>
        private void ExecSelectAll(object o)
        {
            // A null parameter means deselect; any other value must be a boolean for the cast.
            bool isSelected = o == null ? false : (bool)o;
            SelectAll(isSelected);
        }

        /// <summary>
        /// 设置选中与非选中状态
        /// </summary>
        /// <param name="isSelected"></param>
        private void SelectAll(bool isSelected)
        {

            // First takes every currently checked row out of the totals, then sets all flags. This
            // way the select branch can add every row back without counting the already checked
            // ones twice. Example: three rows with one checked, select all: that one is
            // subtracted, then all three are added, so each counts once.
            foreach (var item in this.AccountsList)
            {
                if (item.IsCheck) 
                {
                    this.DeleteBalanceAccounts(item);
                }              
                item.IsCheck = isSelected;
            }
            if (isSelected)
            {
                IsAllChecked = true;
                foreach (var t in this.AccountsList)
                {
                    // Every row is added to SelectedAccountsItems unless it is already in the
                    // collection.
                    if (!this.SelectedAccountsItems.Contains(t))
                        this.SelectedAccountsItems.Add(t);
                    // AddBalanceAccounts runs for every row, including those already in
                    // SelectedAccountsItems, which is correct only because the first loop
                    // subtracted them.
                    this.AddBalanceAccounts(t);
                }
            }
            else
            {
                IsAllChecked = false;
                // Totals were already reduced in the first loop, so deselecting only clears the
                // selection collection.
                foreach (var t in this.AccountsList)
                {
                    this.SelectedAccountsItems.Remove(t);
                }
            }

        }

        /// <summary>
        /// 判断是否可以选择与非选择
        /// </summary>
        /// <param name="o"></param>返回默认true
        /// <returns></returns>
        private bool CanExecSelectAll(object o)
        {
            return true;
        }

        /// <summary>
        /// 判断选择还是非选择状态
        /// </summary>
        public DelegateCommand<object> SelectItemCommand
        {
            get { return new DelegateCommand<object>(ExecSelectItem, CanExecSelectItem); }
        }

        /// <summary>
        /// 执行选择或非选择事件
        /// </summary>
        /// <param name="o"></param>
        private void ExecSelectItem(object o)
        {
            // The parameter must be an Accounts row. Its IsCheck is read as the new state, so the
            // binding must update the flag before the command runs.
            var acc = o as Accounts;
            if (acc.IsCheck)
            {
                this.SelectedAccountsItems.Add(acc);
                AddBalanceAccounts(acc);
            }
            else
            {
                this.SelectedAccountsItems.Remove(acc);
                DeleteBalanceAccounts(acc);
            }

            // Sets the tri-state select-all box: false for no selection, true when the selection
            // count equals the row count, null for anything in between.
            if (this.SelectedAccountsItems.Count == 0)
            {
                this.IsAllChecked = false;
            }
            else if (this.SelectedAccountsItems.Count == this.AccountsList.Count)
            {
                this.IsAllChecked = true;
            }
            else
            {
                this.IsAllChecked = null;
            }
        }

        /// <summary>
        /// 判断是否可以选择与非选择
        /// </summary>
        /// <param name="o"></param>返回默认true
        /// <returns></returns>
        private bool CanExecSelectItem(object o)
        {
            return true;
        }

        /// <summary>
        /// 全选取消全选绑定值
        /// </summary>
        public bool? IsAllChecked
        {
            get
            {
                return _IsAllChecked;
            }
            set
            {
                _IsAllChecked = value;
                this.RaisePropertyChanged("IsAllChecked");
            }
        }
        /// <summary>
        /// Starts unchecked, matching a freshly loaded list where every row has IsCheck false.
        /// </summary>
        private bool? _IsAllChecked = false;

        /// <summary>
        /// 选中账务项
        /// </summary>
        public ObservableCollection<Accounts> SelectedAccountsItems
        {
            get
            {
                return _SelectedAccountsItems;
            }
            set
            {
                _SelectedAccountsItems = value;
                this.RaisePropertyChanged("SelectedAccountsItems");
            }
        }
        /// <summary>
        /// Created eagerly, so unlike the lazy properties this getter returns null only if null is
        /// assigned through the setter.
        /// </summary>
        private ObservableCollection<Accounts> _SelectedAccountsItems = new ObservableCollection<Accounts>();

        #endregion

        #region
        /// <summary>
        /// 基础资料房间号
        /// </summary>
        public string RoomNo
        {
            // Filled by the list-taking constructor from the order's room number; it stays null
            // for the "全部订单" case.
            get
            {
                return _RoomNo;
            }
            set
            {
                _RoomNo = value;
                this.RaisePropertyChanged("RoomNo");
            }
        }
        private string _RoomNo;

        /// <summary>
        /// 基础资料姓名
        /// </summary>
        public string Name
        {
            // Set by the list-taking constructor in both of its branches.
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
                this.RaisePropertyChanged("Name");
            }
        }
        private string _Name;

        /// <summary>
        /// 基础资料房型
        /// </summary>
        public string RoomTypeTitle
        {
            // Filled by the list-taking constructor from the order's room type title, except for
            // the "全部订单" case.
            get
            {
                return _RoomTypeTitle;
            }
            set
            {
                _RoomTypeTitle = value;
                this.RaisePropertyChanged("RoomTypeTitle");
            }
        }
        private string _RoomTypeTitle;
        #endregion
    }
}
