/*
 * Backs a goods-receipt form: it loads warehouses, suppliers and payment accounts through
 * WareHouseConnect, keeps an editable grid of PutInGoods lines, and saves the whole document with
 * an optional payment, then prints it. Typing a name on a line searches goods into ObsTwGoodses
 * and opens a popup. Picking a result (OkCommand to SelectWoods) fills the line held in
 * CuttentGoods. Quantity or price edits recompute the line total, _SumMoney and GoodsIn._in_money,
 * and a change to _in_money recomputes the rebate against _SumMoney. OnDispose resets the form
 * state, and Refresh reloads the lists and appends five blank lines.
 */
#region Using

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Event;
using Common.ViewModelBase;
using DepotManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.ReportService;
using Model.WWarehouseService;

#endregion

namespace DepotManagement.ViewModels
{
    public class PutInGoodsViewModel : BaseViewModel
    {
        private ObservableCollection<THBankAccount> _twBank;

        private ObservableCollection<TWSupplier> _twSuppliers;

        private THBankAccount _selectTwBank;

        private TWSupplier _selectTwSuppliers;

        private GoodsIn _goodsIn;

        /// <summary>
        /// Backs IsSave. GetGoodList, SelectWoods and the GoodsName path of the row handler set it
        /// to true; OnDispose and a failed lookup set it to false.
        /// </summary>
        private bool isSave;

        /// <summary>
        /// Goods results shown in the selection popup. GetAllGoods writes this field directly
        /// rather than going through the ObsTwGoodses setter.
        /// </summary>
        private ObservableCollection<WGoods> _obsTwGoodses;

        private ObservableCollection<TWWarehouse> _twWarehouses;

        private TWWarehouse _selectTwWarehous;

        private bool _isOpenPop;

        private decimal _giveMoney;

        private PutInGoods _currentGoods;

        /// <summary>
        /// Grid lines of the document, exposed through the property named ObservableCollection.
        /// </summary>
        private ObservableCollection<PutInGoods> _obsTwGoodsInDetail;

        /// <summary>
        /// 合计金额
        /// </summary>
        private decimal? _SumMoney;

        /// <summary>
        /// When true, the next GoodsName change on any line clears the flag, marks the form
        /// saveable and skips the goods search.
        /// </summary>
        private bool isEditOver;


        /// <summary>
        /// Refresh sets this to false and OnDispose sets it back to true.
        /// </summary>
        public bool IsDispose = true;

        /// <summary>
        /// Remembers the last chosen supplier code. The SelectTwSuppliers setter writes it and
        /// GetWSupplier reads it to restore the selection; OnDispose replaces it, so the next load
        /// selects the first supplier.
        /// </summary>
        private TWSupplier twSupplier = new TWSupplier();

        /// <summary>
        /// Same role as twSupplier, but for the warehouse code used by GetWarehouse and the
        /// SelectTwWarehouse setter.
        /// </summary>
        private TWGoodsStore twGoodsStore = new TWGoodsStore();

        public PutInGoodsViewModel()
        {
            Refresh();
        }

        /// <summary>
        /// 刷新方法
        /// </summary>
        public void Refresh()
        {
            // Lists are loaded before the blank lines are added, so the selected warehouse already
            // exists when a line's name change looks it up.
            if (IsDispose)
            {
                IsDispose = false;
            }
            // 绑定仓库信息
            GetWarehouse();
            // 绑定供应商
            GetWSupplier();

            ErrorTip = "";

            GetAccount();

            // Appends to whatever lines already exist; after OnDispose replaces the collection,
            // the grid starts with exactly five blank lines.
            for (int i = 0; i < 5; i++)
            {
                var putInGoods = new PutInGoods { GoodsName = "" };
                // Each line must have this handler, or its totals and name search stop working;
                // copied and added rows subscribe the same way.
                putInGoods.PropertyChanged += twGoods_PropertyChanged;
                ObservableCollection.Add(putInGoods);
            }
        }

        /// <summary>
        /// 收银账户
        /// </summary>
        public void GetAccount()
        {
            ObservableCollection<THBankAccount> thBankAccounts = WareHouseConnect.SearchHBankAccount(new THBankAccount(), "1");
            // The placeholder sets only the account name. The payment checks in ExcuteSaveCommand
            // decide whether an account was chosen by testing _account_no, so the placeholder is
            // selected by default.
            thBankAccounts.Insert(0, new THBankAccount() { _account_name = "请选择" });
            SelectTwBank = thBankAccounts[0];
            TwBank = thBankAccounts;
        }

        public override void OnDispose()
        {
            // Resets selections and money. The GoodsIn setter does not attach the rebate handler,
            // so it is attached by hand on the next line. Unlike the lazy getter, _in_money is
            // left unset here.
            IsSave = false;
            IsDispose = true;
            GiveMoney = 0;
            twSupplier = new TWSupplier();
            twGoodsStore = new TWGoodsStore();
            GoodsIn = new GoodsIn { _in_time = DateTime.Now, _in_type = "1" };
            GoodsIn.PropertyChanged += _goodsIn_PropertyChanged;
            // The ObservableCollection setter raises no change notification, so a bound grid only
            // sees the new collection if it re-reads the property.
            ObservableCollection = new ObservableCollection<PutInGoods>();
        }

        private void GetWSupplier()
        {
            var wsupplier = new TWSupplier();
            try
            {
                TwSuppliers = WareHouseConnect.SearchWSupplier(wsupplier, "1");
                // With no suppliers the user is told, and the current selection and
                // GoodsIn._supplier_code stay as they were.
                if (TwSuppliers.Count <= 0)
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                    {
                        Message = "还没有供应商，请添加供应商。"
                    });
                    return;
                }

                // Keeps the previous supplier selected across refreshes; if that supplier is no
                // longer in the list the first one is selected.
                if (!string.IsNullOrEmpty(twSupplier._supplier_code))
                {
                    // Going through the SelectTwSuppliers setter also copies the code into
                    // GoodsIn._supplier_code, which the save checks require.
                    SelectTwSuppliers = TwSuppliers.FirstOrDefault(a => a._supplier_code == twSupplier._supplier_code) ?? TwSuppliers[0];
                }
                else
                {
                    SelectTwSuppliers = TwSuppliers[0];
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        private void GetWarehouse()
        {
            var wwarehouse = new TWWarehouse();
            try
            {
                TwWarehouses = WareHouseConnect.SearchWWarehouse(wwarehouse, "1");
                // Same as suppliers: the last warehouse is kept; with an empty warehouse list
                // nothing is selected.
                if (TwWarehouses.Count <= 0)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(twGoodsStore._warehouse_code))
                {
                    // The SelectTwWarehouse setter copies the chosen code into twGoodsStore and
                    // GoodsIn._warehouse_code.
                    SelectTwWarehouse = TwWarehouses.FirstOrDefault(a => a._warehouse_code == twGoodsStore._warehouse_code) ?? TwWarehouses[0];
                }
                else
                {
                    SelectTwWarehouse = TwWarehouses[0];
                }
            }
            catch (Exception)
            {
                throw;

            }
        }

        /// <summary>
        /// 当进货金额修改时，自动计算折扣
        /// </summary>
        void _goodsIn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only _in_money is handled. The rebate is the paid amount as a percentage of the line
            // total, for example 180 / 200 * 100 = 90. It stays 0 when _SumMoney is null or zero,
            // which avoids dividing by zero.
            switch (e.PropertyName)
            {
                case "_in_money":
                    var rebate = 0m;
                    if (_SumMoney.HasValue)
                    {
                        if (_SumMoney != 0 || !_SumMoney.HasValue)
                        {
                            rebate = (GoodsIn._in_money ?? 0) / _SumMoney.Value * 100;
                        }
                    }
                    // Rounded to two decimals, so 170 / 300 * 100 = 56.666… is stored as 56.67.
                    GoodsIn._rebate = Math.Round(rebate, 2);
                    break;
            }
        }

        /// <summary>
        /// 生成单据号
        /// </summary>
        public void GetSerialNo()
        {
            //生成单据号
            GoodsIn._in_code = WareHouseConnect.GetSerialNo(Constants.WRKD);
        }

        private void GetAllGoods()
        {
            var twGoods = new TWGoods();
            // This lookup uses _sale_byzero 1; the name search and the open-all command use 0.
            twGoods._sale_byzero = 1;

            // A warehouse without a code falls back to the first listed warehouse. If that also
            // has no code, the results are cleared and the user is asked to pick a warehouse.
            if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
            {
                twGoods._warehouse_Code = SelectTwWarehouse._warehouse_code;
            }
            else
            {
                twGoods._warehouse_Code = TwWarehouses[0]._warehouse_code;
            }
            //! 判断是否为空
            if (string.IsNullOrWhiteSpace(twGoods._warehouse_Code))
            {
                _obsTwGoodses.Clear();
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                {
                    Message = Constants.SElECTWWAREHOUSE
                });
                return;
            }
            // The popup is opened before the query returns.
            IsOpenPop = true;
            _obsTwGoodses = WareHouseConnect.SelectTWGoodsStore(twGoods, "1");
        }

        /// <summary>
        /// 进货查找
        /// </summary>
        public void GetGoodList(string wGoods)
        {
            // Looks goods up by spelling in the selected warehouse. No match makes the form
            // unsaveable and puts the typed text into ErrorTip. A match fills the current line
            // only if that line has no price yet, so a price already entered is kept.
            var twWGoods = new TWGoods();
            twWGoods._spell = wGoods;
            //判断仓库是否为空
            if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
            {
                twWGoods._warehouse_Code = SelectTwWarehouse._warehouse_code;
            }
            else
            {
                twWGoods._warehouse_Code = TwWarehouses[0]._warehouse_code;
            }

            if (string.IsNullOrWhiteSpace(twWGoods._warehouse_Code))
            {
                return;
            }
            var goodses = WareHouseConnect.SelectTWGoodsStore(twWGoods, "1");
            if (goodses.Count <= 0)
            {
                IsSave = false;
                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                {
                    Message = Constants.ISEXISTGOOD
                });
                ErrorTip = wGoods + Constants.ISEXISTGOOD;
                return;
            }
            // 选择这个Combox 设置为可保存状态
            if (!CuttentGoods._in_price.HasValue)
            {
                // Passes the first match. SelectWoods copies its title, code and price into
                // CuttentGoods.
                SelectWoods(goodses[0]);
            }
            IsSave = true;   //设置为准备可以保存状态
            ErrorTip = "";
        }

        private void twGoods_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var twGoods = sender as PutInGoods;
            if (twGoods == null)
            {
                return;
            }
            // Any property change on a line with an empty name closes the popup, whichever
            // property changed.
            if (String.IsNullOrEmpty(twGoods.GoodsName))
            {
                IsOpenPop = false;
            }
            switch (e.PropertyName)
            {
                case "GoodsName":
                    if (isEditOver)
                    {
                        isEditOver = false;
                        IsSave = true;   //设置为准备可以保存状态
                        return;
                    }
                    var wGoodse = new TWGoods { _spell = twGoods.GoodsName };
                    // The warehouse code only decides whether the search runs. The query itself is
                    // built from the spelling and _sale_byzero 0.
                    if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
                    {
                        wGoodse._warehouse_Code = SelectTwWarehouse._warehouse_code;
                    }
                    else if (TwWarehouses != null && TwWarehouses.Count > 0)
                    {
                        wGoodse._warehouse_Code = TwWarehouses[0]._warehouse_code;
                    }
                    //! 判断是否为空
                    if (string.IsNullOrWhiteSpace(wGoodse._warehouse_Code))
                    {
                        CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                        {
                            Message = Constants.SElECTWWAREHOUSE
                        });
                        return;
                    }
                    ObsTwGoodses = WareHouseConnect.SearchWGoods(new TWGoods
                    {
                        _spell = twGoods.GoodsName,
                        _sale_byzero = 0
                    }, "1");
                    IsOpenPop = true;
                    break;
                case "_goods_num":
                case "_in_price":
                    // A missing quantity counts as 1, so price 12.5 with no quantity gives 12.5,
                    // and quantity 3 at price 4 gives 12.
                    twGoods.TotalMoney = (decimal)(twGoods._goods_num ?? 1) * twGoods._in_price;
                    // _SumMoney is updated before _in_money, so the rebate handler that reacts to
                    // _in_money divides by the new total. Right after this the rebate is 100, for
                    // example lines of 12 and 8 give 20 / 20 * 100. It drops only when the user
                    // edits _in_money.
                    _SumMoney = ObservableCollection.Sum((a) => a.TotalMoney);
                    GoodsIn._in_money = ObservableCollection.Sum((a) => a.TotalMoney);
                    break;
                case "TotalMoney":
                    break;
            }
        }

        /// <summary>
        /// 收银账户集合
        /// </summary>
        public ObservableCollection<THBankAccount> TwBank
        {
            get
            {
                return _twBank ?? (_twBank = new ObservableCollection<THBankAccount>());
            }
            set
            {
                _twBank = value;
                RaisePropertyChanged("TwBank");
            }
        }

        /// <summary>
        /// 供应商集合.
        /// </summary>
        public ObservableCollection<TWSupplier> TwSuppliers
        {
            get
            {
                return _twSuppliers ?? (_twSuppliers = new ObservableCollection<TWSupplier>());
            }
            set
            {
                _twSuppliers = value;
                RaisePropertyChanged("TwSuppliers");
            }
        }

        /// <summary>
        /// Never returns null: an empty account is created on first read. The save checks therefore
        /// read _account_no without a null test.
        /// </summary>
        public THBankAccount SelectTwBank
        {
            get
            {
                if (_selectTwBank == null)
                {
                    _selectTwBank = new THBankAccount();
                }
                return _selectTwBank;
            }
            set
            {
                _selectTwBank = value;
                RaisePropertyChanged("SelectTwBank");
            }
        }

        /// <summary>
        /// 选中的供应商
        /// </summary>
        public TWSupplier SelectTwSuppliers
        {
            get
            {
                if (_selectTwSuppliers == null)
                {
                    _selectTwSuppliers = new TWSupplier();
                }
                return _selectTwSuppliers;
            }
            set
            {
                _selectTwSuppliers = value;
                RaisePropertyChanged("SelectTwSuppliers");
                twSupplier._supplier_code = _selectTwSuppliers._supplier_code;
                GoodsIn._supplier_code = _selectTwSuppliers._supplier_code;
            }
        }

        /// <summary>
        /// 进出货信息
        /// </summary>
        public GoodsIn GoodsIn
        {
            get
            {
                if (_goodsIn == null)
                {
                    _goodsIn = new GoodsIn { _in_time = DateTime.Now, _in_money = 0, _in_type = "1" };
                    _goodsIn.PropertyChanged += _goodsIn_PropertyChanged;
                }
                return _goodsIn;
            }
            set
            {
                _goodsIn = value;
                RaisePropertyChanged("GoodsIn");
            }
        }

        public bool IsSave
        {
            get
            {
                return isSave;
            }
            set
            {
                isSave = value;
                RaisePropertyChanged("IsSave");
            }
        }

        /// <summary>
        /// 显示物品
        /// </summary>
        public ObservableCollection<WGoods> ObsTwGoodses
        {
            get
            {
                if (_obsTwGoodses == null)
                {
                    _obsTwGoodses = new ObservableCollection<WGoods>();
                }
                return _obsTwGoodses;
            }
            set
            {
                _obsTwGoodses = value;
                RaisePropertyChanged("ObsTwGoodses");
            }
        }

        /// <summary>
        /// 仓库集合
        /// </summary>
        public ObservableCollection<TWWarehouse> TwWarehouses
        {
            get
            {
                return _twWarehouses ?? (_twWarehouses = new ObservableCollection<TWWarehouse>());
            }
            set
            {
                _twWarehouses = value;
                RaisePropertyChanged("TwWarehouses");
            }
        }

        /// <summary>
        /// 选中的仓库
        /// </summary>
        public TWWarehouse SelectTwWarehouse
        {
            get
            {
                if (_selectTwWarehous == null)
                {
                    _selectTwWarehous = new TWWarehouse();
                }
                return _selectTwWarehous;
            }
            set
            {
                _selectTwWarehous = value;
                RaisePropertyChanged("SelectTwWarehouse");
                twGoodsStore._warehouse_code = _selectTwWarehous._warehouse_code;
                GoodsIn._warehouse_code = _selectTwWarehous._warehouse_code;
            }
        }

        public bool IsOpenPop
        {
            get
            {
                return _isOpenPop;
            }
            set
            {
                _isOpenPop = value;
                RaisePropertyChanged("IsOpenPop");
            }
        }

        /// <summary>
        /// 应付款
        /// </summary>
        public decimal GiveMoney
        {
            get
            {
                return _giveMoney;
            }
            set
            {
                _giveMoney = value;
                RaisePropertyChanged("GiveMoney");
            }
        }

        /// <summary>
        /// The grid line being edited. SelectWoods and GetGoodList write through it, so it has to
        /// be set before a goods result is picked.
        /// </summary>
        public PutInGoods CuttentGoods
        {
            get
            {
                return _currentGoods;
            }
            set
            {
                _currentGoods = value;
                RaisePropertyChanged("CuttentGoods");
            }
        }

        /// <summary>
        /// 进货商品细节
        /// </summary>
        public ObservableCollection<PutInGoods> ObservableCollection
        {
            get
            {
                return _obsTwGoodsInDetail ?? (_obsTwGoodsInDetail = new ObservableCollection<PutInGoods>());
            }
            set
            {
                _obsTwGoodsInDetail = value;
            }
        }

        /// <summary>
        /// Accepts the popup's selected item. A null item only closes the popup, and a non-null
        /// item is treated as WGoods. The goods' _mini_price becomes the line price, and the line
        /// total uses the same quantity-defaults-to-1 rule as the row handler.
        /// </summary>
        public void SelectWoods(object wtList)
        {
            // wGoodse is a template with quantity 1 and price 0; the line total below is taken
            // from the current line and the chosen goods.
            var wGoodse = new PutInGoods { _goods_num = 1, _in_price = 0 };
            if (wtList == null)
            {
                IsOpenPop = false;
                return;
            }
            var goodList = wtList as WGoods;
            CuttentGoods.GoodsName = goodList._goods_title;
            CuttentGoods._goods_code = goodList._goods_code;
            CuttentGoods._in_price = goodList._mini_price;
            CuttentGoods._in_code = GoodsIn._in_code;
            CuttentGoods.TotalMoney = (decimal)(CuttentGoods._goods_num ?? 1) * CuttentGoods._in_price;
            // The popup is closed after the field assignments, because the GoodsName change
            // handler on the line can reopen it.
            IsOpenPop = false;
            IsSave = true;   //设置为准备可以保存状态
        }

        /// <summary>
        /// 查询商品
        /// </summary>
        public ICommand OpenTipCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    // Created once and cached; IsOpenCommand always reports true, so the command
                    // is always enabled.
                    _openCommand = new RelayCommand(param => ExcuteOpenCommand(), param => IsOpenCommand);
                }
                return _openCommand;
            }
        }

        private ICommand _openCommand;

        public bool IsOpenCommand
        {
            get { return true; }
        }

        private void ExcuteOpenCommand()
        {
            // Lists goods with only _sale_byzero 0 set and no spelling filter.
            ObsTwGoodses = WareHouseConnect.SearchWGoods(new TWGoods
            {
                _sale_byzero = 0
            }, "1");
            IsOpenPop = true;
        }

        /// <summary>
        /// 删除当前
        /// </summary>
        public ICommand DelCommand
        {
            get
            {
                // A new command object is built on every read. The same holds for the other
                // DelegateCommand properties below.
                return new DelegateCommand<Model.PutInGoods>(ExcuteDelCommand);
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                return new DelegateCommand<Model.PutInGoods>(ExcuteCopyCommand);
            }
        }

        /// <summary>
        /// Ignores the passed line and appends a blank line with the handler attached. It uses the
        /// backing field, which is null until ObservableCollection has been read once.
        /// </summary>
        private void ExcuteCopyCommand(Model.PutInGoods obj)
        {
            var putInGoods = new PutInGoods { GoodsName = "" };
            putInGoods.PropertyChanged += twGoods_PropertyChanged;
            _obsTwGoodsInDetail.Add(putInGoods);
        }

        private void ExcuteDelCommand(PutInGoods obj)
        {
            // At least one line always stays; deleting the last one only sets ErrorTip. After a
            // removal both totals are recomputed, in the same order as in the row handler.
            if (ObservableCollection.Count > 1)
            {
                ObservableCollection.Remove(obj);
                _SumMoney = ObservableCollection.Sum((a) => a.TotalMoney);
                GoodsIn._in_money = ObservableCollection.Sum((a) => a.TotalMoney);
            }
            else
            {
                ErrorTip = "!已是最后一行";
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcuteSaveCommand);
            }
        }

        private void ExcuteSaveCommand(object obj)
        {
            // Checks run in this order and stop at the first failure, leaving the message in
            // ErrorTip. The payment and account have to agree: paying 50 with the placeholder
            // account fails, and paying 0 with a real account selected also fails.
            if (SelectTwSuppliers == null)
            {
                ErrorTip = "请选择供应商！";
                return;
            }

            if (SelectTwWarehouse == null)
            {
                ErrorTip = "请选仓库！";
                return;
            }

            if (GiveMoney < 0)
            {
                ErrorTip = "本次付款不能为负数！";
                return;
            }
            if (GiveMoney > 0 && SelectTwBank._account_no == null)
            {
                ErrorTip = "请选择付款账户！";
                return;
            }
            if (GiveMoney == 0 && SelectTwBank._account_no != null)
            {
                ErrorTip = "选择了付款账户，本次付款不能为零";
                return;
            }
            //选择了供应商
            if (string.IsNullOrWhiteSpace(GoodsIn._supplier_code))
            {
                ErrorTip = "供应商不能为空";
                return;
            }

            //选择了仓库
            if (string.IsNullOrWhiteSpace(GoodsIn._warehouse_code))
            {
                ErrorTip = "进货到（仓库不能为空）";
                return;
            }

            //生成单据号
            GoodsIn._in_code = WareHouseConnect.GetSerialNo(Constants.WRKD);
            var twGoodsInDetail = new System.Collections.Generic.List<TWGoodsInDetail>();
            // Lines with an empty name are skipped. A named line with a null or negative quantity
            // aborts the save; a quantity of 0 is accepted.
            foreach (var tpItem in from tp in ObservableCollection where !string.IsNullOrEmpty(tp.GoodsName) select tp)
            {
                if (tpItem._goods_num == null || tpItem._goods_num < 0 || !tpItem._goods_num.HasValue)
                {
                    ErrorTip = tpItem.GoodsName + "数量不能为空";
                    return;
                }
                var detail = new TWGoodsInDetail();
                // Each detail takes the selected warehouse and the serial number just generated,
                // not values stored on the line.
                detail._warehouse_code = SelectTwWarehouse._warehouse_code;
                detail._goods_code = tpItem._goods_code;
                detail._goods_num = tpItem._goods_num;  //不能为负数
                detail._in_code = GoodsIn._in_code;
                detail._in_price = tpItem._in_price;   //不能为负数
                twGoodsInDetail.Add(detail);
            }
            // Returns when every line was blank, so nothing is sent without at least one named
            // line.
            if (twGoodsInDetail.Count <= 0)
            {
                ErrorTip = "最少选择一个物品！";
                return;
            }
            ErrorTip = null;
            var tagGoodsInDetail = new TWGoodsInDetail[twGoodsInDetail.Count];
            twGoodsInDetail.CopyTo(tagGoodsInDetail, 0);
            var twGoods = new TWGoodsIn();
            twGoods._in_code = GoodsIn._in_code;
            twGoods._in_money = GoodsIn._in_money;
            twGoods._in_type = GoodsIn._in_type;
            twGoods._operator = GoodsIn._operator;
            twGoods._rebate = GoodsIn._rebate;
            twGoods._remark = GoodsIn._remark;
            twGoods._supplier_code = GoodsIn._supplier_code;
            twGoods._warehouse_code = GoodsIn._warehouse_code;
            // The payment amount is sent with the bank code of the selected account; for a zero
            // payment this is the placeholder's code.
            var unitAccount = new TWUnitAccount();
            unitAccount._price = GiveMoney;
            unitAccount._bank_code = SelectTwBank._bank_code;
            if (WareHouseConnect.SaveWGoodsIn(twGoods, tagGoodsInDetail, unitAccount))
            {
                // Printing, the success message and the close request happen only when
                // SaveWGoodsIn returns true. The close is a string message sent to the view type.
                var goodsInPrint = Model.ServiceConnect.HotelConnect.GetGoodInDataSource(twGoods._in_code, User.GetUser()._hotel_code);
                PrintDocument.CommonPrintNew.Print(goodsInPrint, new PrintDocument.DocumentRenderer.GoodsInRenderer());

                CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs()
                {
                    Message = Constants.SUCCESS
                });
                Messenger.Default.Send<string, PutInGoodsView>("ClosePutInGoodsView");
            }
            else
            {
                ErrorTip = "保存失败,确定数量和品名不为空";
            }
        }
        bool _isInOrPut = true;

        public ICommand InCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcutePutOrInCommand);
            }
        }

        /// <summary>
        /// 是入库还是出库
        /// </summary>
        private void ExcutePutOrInCommand(object o)
        {
            // A true argument sets the document type to "1" and a false one to "2".
            var isIn = Convert.ToBoolean(o);
            if (isIn)
            {
                GoodsIn._in_type = "1";
                _isInOrPut = true;
            }
            else
            {
                GoodsIn._in_type = "2";
            }
        }

        public ICommand OutCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcuteOutCommand);
            }
        }

        private void ExcuteOutCommand(object o)
        {
            // Mirrors ExcutePutOrInCommand: a true argument sets type "2" and a false one "1", so
            // the two commands give opposite types for the same argument.
            var isIn = Convert.ToBoolean(o);
            if (isIn)
            {
                GoodsIn._in_type = "2";
                _isInOrPut = false;
            }
            else
            {
                GoodsIn._in_type = "1";
            }
        }



        public ICommand OkCommand
        {
            get
            {
                // Runs SelectWoods directly with the command parameter, which the popup is
                // expected to pass as the chosen goods item.
                return new DelegateCommand<object>(SelectWoods);
            }
        }

        public ICommand AddRowCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcuteAddRowCommand);
            }
        }

        private void ExcuteAddRowCommand(object obj)
        {
            // Unlike the rows created by Refresh and CopyCommand, this row carries the current
            // document number and no initial name.
            var putInGoodse = new PutInGoods { _in_code = GoodsIn._in_code };
            putInGoodse.PropertyChanged += twGoods_PropertyChanged;
            ObservableCollection.Add(putInGoodse);
        }
    }
}
