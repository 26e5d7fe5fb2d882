/*
 * Drives a stock check-out form: it loads warehouses, suppliers, bank accounts and the goods
 * stocked in the chosen warehouse through WareHouseConnect, and keeps an editable list of detail
 * rows. Each row's PropertyChanged goes to twGoods_PropertyChanged, which searches goods as a name
 * is typed, opens the picker popup, and recomputes line totals and the header OutMoney. The
 * header's own handler then turns OutMoney and the summed line totals into a rebate percentage.
 * SelectWoods fills the current row from a picked goods item. ExcuteSaveCommand checks the
 * selections, maps the header and every named row to service types, saves them and sends a close
 * message. OnDispose resets header and rows, and Refresh reloads the lists and appends five blank
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Event;
using DepotManagement.ChildWindow;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.WWarehouseService;
using Model.HotelService;

namespace DepotManagement.ViewModels
{
    public class CheckOutStockViewModel : Common.ViewModelBase.BaseViewModel
    {
        private ObservableCollection<THBankAccount> _twBank;
        /// <summary>
        /// Backs IsSave; set true once a goods name is resolved and false when a typed name finds
        /// no goods.
        /// </summary>
        private bool isSave;
        private ObservableCollection<TWSupplier> _twSuppliers;
        private TWSupplier _selectTwBank;
        private TWSupplier _selectTwSuppliers;
        private CheckOutClient _goodsOut;
        private ObservableCollection<WGoods> _obsTwGoodses;
        private ObservableCollection<TWWarehouse> _twWarehouses;
        private TWWarehouse _selectTwWarehous;
        private bool _isOpenPop;
        /// <summary>
        /// Sent on save as the price of the TWUnitAccount, separate from the header's OutMoney.
        /// </summary>
        private decimal _giveMoney;
        private ICommand _saveCommand;
        private ICommand _okCommand;
        private ICommand _addRowCommand;
        private ICommand _openCommand;
        /// <summary>
        /// Sum of row TotalMoney values, kept apart from OutMoney so the rebate can compare an
        /// edited OutMoney against the plain line total; null only until the first recalculation.
        /// </summary>
        private decimal? _SumMoney;
        /// <summary>
        /// Set true by OnDispose and cleared again at the start of Refresh.
        /// </summary>
        public bool IsDispose = true;
       
        public CheckOutStockViewModel()
        {
            // Calling Refresh here means the lists and five blank rows already exist when the view
            // first binds.
            Refresh();
        }

        public void Refresh()
        {
            if (IsDispose)//解决切换会出现两次问题
            {
                IsDispose = false;
            }
            // Warehouses load first because GetAllGoods reads SelectTwWarehouse to filter the
            // goods query.
            GetWarehouse();
            GetWSupplier();
            GetAllGoods();
            ErrorTip = "";
            GetAccount();
            // Rows are appended, not replaced; OnDispose swaps in an empty collection first, so a
            // dispose and refresh cycle ends with exactly five blank rows. Each row is subscribed
            // so its edits reach the totals.
            for (int i = 0; i < 5; i++)
            {
                GoodsOut goods = new GoodsOut() { GoodsName = "" };
                goods.PropertyChanged += new PropertyChangedEventHandler(twGoods_PropertyChanged);
                ObservableCollection.Add(goods);
            }
        }

        public void GetAccount()
        {
            TwBank = WareHouseConnect.SearchHBankAccount(new THBankAccount(), "1");
        }

        /// <summary>
        /// Resets the form between uses. Replacing twSupplier and twGoodsStore drops the remembered
        /// codes, so the next Refresh selects the first warehouse and supplier again.
        /// </summary>
        public override void OnDispose()
        {
            IsDispose = true;
            GiveMoney = 0;
            twSupplier = new TWSupplier();
            twGoodsStore = new TWGoodsStore();
            // A new header does not pass through the lazy getter, so its change handler must be
            // attached here by hand or rebate updates would stop.
            GoodsOut = new CheckOutClient() { _out_time = DateTime.Now, _out_type = "2" };
            GoodsOut.PropertyChanged += new PropertyChangedEventHandler(_goodsOut_PropertyChanged);
            ObservableCollection = new ObservableCollection<GoodsOut>();
            ComBoxIsEnable = true;
        }
  
        public ICommand DelCommand
        {
            get
            {
                // A new command object is built on every read of this property.
                return new DelegateCommand<GoodsOut>(ExcuteDelCommand);
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                return new DelegateCommand<PutInGoods>(ExcuteCopyCommand);
            }
        }

        /// <summary>
        /// Appends one blank, subscribed row at the end of the detail list.
        /// </summary>
        private void ExcuteCopyCommand(PutInGoods obj)
        {
            GoodsOut goods = new GoodsOut() { GoodsName = "" };
            goods.PropertyChanged += new PropertyChangedEventHandler(twGoods_PropertyChanged);
            _obsTwGoodsInDetail.Add(goods);
        }

        /// <summary>
        /// Keeps at least one row on screen: removing the only row puts a fresh blank row in its
        /// place and shows a tip instead.
        /// </summary>
        private void ExcuteDelCommand(GoodsOut obj)
        {
            if (ObservableCollection.Count > 1)
            {
                ObservableCollection.Remove(obj);
                // Once no row with a goods name remains, the combo box locked by SelectWoods is
                // enabled again.
                int cout = ObservableCollection.Count(detailClient => !string.IsNullOrEmpty(detailClient.GoodsName));
                if (cout <= 0)
                {
                    ComBoxIsEnable = true;
                }
            }
            else
            {
                ObservableCollection.Remove(obj);
                GoodsOut goods = new GoodsOut() { GoodsName = "" };
                goods.PropertyChanged += new PropertyChangedEventHandler(twGoods_PropertyChanged);
                ObservableCollection.Add(goods);
                ErrorTip = "!已是最后一行";
            }
            // _SumMoney is updated before OutMoney because the header handler reads _SumMoney when
            // OutMoney changes. Example: rows of 30 and 20, delete the 20 row: _SumMoney becomes
            // 30, OutMoney 30, rebate 100.
            _SumMoney = ObservableCollection.Sum(a => a.TotalMoney);
            GoodsOut.OutMoney = ObservableCollection.Sum(a => a.TotalMoney ?? 0);
        }

        /// <summary>
        /// False after a goods item is picked into a row; true again when no named row is left or
        /// on dispose.
        /// </summary>
        private bool _comBoxIsEnable = true;

        public bool ComBoxIsEnable
        {
            get
            {
                return _comBoxIsEnable;
            }
            set
            {
                _comBoxIsEnable = value;
                RaisePropertyChanged("ComBoxIsEnable");
            }
        }

        /// <summary>
        /// Holds the code of the last selected supplier, written by the SelectTwSuppliers setter
        /// and read by GetWSupplier to reselect it after a reload.
        /// </summary>
        private TWSupplier twSupplier = new TWSupplier();

        /// <summary>
        /// 获取客人
        /// </summary>
        private void GetWSupplier()
        {
            TWSupplier supplier = new TWSupplier();
            try
            {
                TwSuppliers = WareHouseConnect.SearchWSupplier(supplier, "1");
                // Same as for warehouses: the remembered supplier code reselects it; if it is gone
                // the first one is selected.
                if (!string.IsNullOrEmpty(twSupplier._supplier_code) && TwSuppliers.Any(a => a._supplier_code == twSupplier._supplier_code))
                {
                    SelectTwSuppliers = TwSuppliers.First(a => a._supplier_code == twSupplier._supplier_code);
                }
                else
                {
                    if (TwSuppliers.Count > 0)
                    {
                        SelectTwSuppliers = TwSuppliers[0];
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Holds the code of the last selected warehouse, written by the SelectTwWarehouse setter
        /// and read by GetWarehouse to reselect it after a reload.
        /// </summary>
        private TWGoodsStore twGoodsStore = new TWGoodsStore();

        /// <summary>
        /// 获取仓库
        /// </summary>
        private void GetWarehouse()
        {
            TWWarehouse warehous = new TWWarehouse();
            try
            {
                TwWarehouses = WareHouseConnect.SearchWWarehouse(warehous, "1");
                // The code kept in twGoodsStore restores the previous choice on refresh; if that
                // warehouse is no longer returned the first one is selected.
                if (!string.IsNullOrEmpty(twGoodsStore._warehouse_code) && TwWarehouses.Any(a => a._warehouse_code == twGoodsStore._warehouse_code))
                {
                    SelectTwWarehouse = TwWarehouses.First(a => a._warehouse_code == twGoodsStore._warehouse_code);
                }
                else
                {
                    if (TwWarehouses.Count > 0)
                    {
                        SelectTwWarehouse = TwWarehouses[0];
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取账户
        /// </summary>
        public ObservableCollection<THBankAccount> TwBank
        {
            get
            {
                // The getter never returns null, so bindings and LINQ calls get an empty list
                // before the first load.
                if (_twBank == null)
                {
                    _twBank = new ObservableCollection<THBankAccount>();
                }
                return _twBank;
            }
            set
            {
                _twBank = value;
                RaisePropertyChanged("TwBank");
            }
        }

        /// <summary>
        /// 没有结算
        /// </summary>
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
        /// /供应商
        /// </summary>
        public ObservableCollection<TWSupplier> TwSuppliers
        {
            get
            {
                if (_twSuppliers == null)
                {
                    _twSuppliers = new ObservableCollection<TWSupplier>();
                }
                return _twSuppliers;
            }
            set
            {
                _twSuppliers = value;
                RaisePropertyChanged("TwSuppliers");
            }
        }

        /// <summary>
        /// 账户
        /// </summary>
        public TWSupplier SelectTwBank
        {
            get
            {
                // When nothing is chosen an empty placeholder is returned instead of null.
                if (_selectTwBank == null)
                {
                    _selectTwBank = new TWSupplier();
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
        /// 供应商
        /// </summary>
        public TWSupplier SelectTwSuppliers
        {
            get
            {
                // An empty placeholder is returned when nothing is selected, so ExcuteSaveCommand
                // can read its title without a null check.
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
                // The value must not be null, since its code is read right away. The code goes to
                // twSupplier for reselection on refresh and to the header, which carries it into
                // the saved record.
                twSupplier._supplier_code = _selectTwSuppliers._supplier_code;
                GoodsOut._supplier_code = _selectTwSuppliers._supplier_code;
            }
        }

        /// <summary>
        /// 出库
        /// </summary>
        public CheckOutClient GoodsOut
        {
            get
            {
                if (_goodsOut == null)
                {
                    // The lazy default header uses type "1" and price 0, and the change handler is
                    // attached once here; the setter attaches nothing, so code that assigns a new
                    // header must subscribe it itself, as OnDispose does.
                    _goodsOut = new CheckOutClient() { _out_time = DateTime.Now, _out_price = 0, _out_type = "1" };
                    _goodsOut.PropertyChanged += new PropertyChangedEventHandler(_goodsOut_PropertyChanged);
                }
                return _goodsOut;
            }
            set
            {
                _goodsOut = value;
                RaisePropertyChanged("GoodsOut");
            }
        }

        /// <summary>
        /// Turns OutMoney into a percentage of the summed line totals, rounded to two places with
        /// Math.Round's default to-even rule. Example: OutMoney 90 and _SumMoney 120 give a rebate
        /// of 75.00. A null or zero sum skips the division, and the previous rebate stays.
        /// </summary>
        private void _goodsOut_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "OutMoney":
                    if (_SumMoney.HasValue && _SumMoney.Value != 0)
                    {
                        decimal result = GoodsOut.OutMoney / _SumMoney.Value * 100;
                        GoodsOut._rebate = Math.Round(result, 2);
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取单号
        /// </summary>
        public void GetSerialNo()
        {
            //订单号流水号
            GoodsOut.OutCode = WareHouseConnect.GetSerialNo(Constants.WCKD);
        }


        /// <summary>
        /// 获取所有物品
        /// </summary>
        private void GetAllGoods()
        {
            // Goods are filtered by the selected warehouse code, or the first loaded warehouse if
            // none is set; with no warehouses the query runs without a warehouse code. The result
            // replaces the picker list.
            TWGoods wgoods = new TWGoods();
            if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
            {
                wgoods._warehouse_Code = SelectTwWarehouse._warehouse_code;
            }
            else
            {
                if (TwWarehouses.Count > 0)
                {
                    wgoods._warehouse_Code = TwWarehouses[0]._warehouse_code;
                }
            }
            ObsTwGoodses = WareHouseConnect.SelectTWGoodsStore(wgoods, "1");
        }

        /// <summary>
        /// 物品列表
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
        /// 仓库
        /// </summary>
        public ObservableCollection<TWWarehouse> TwWarehouses
        {
            get
            {
                if (_twWarehouses == null)
                {
                    _twWarehouses = new ObservableCollection<TWWarehouse>();
                }
                return _twWarehouses;
            }
            set
            {
                _twWarehouses = value;
                RaisePropertyChanged("TwWarehouses");
            }
        }

        /// <summary>
        /// 仓库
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
                // The code is copied to twGoodsStore for reselection on refresh and to the
                // header's _out_warehouse_code, which is what the save sends.
                twGoodsStore._warehouse_code = _selectTwWarehous._warehouse_code;
                GoodsOut._out_warehouse_code = _selectTwWarehous._warehouse_code;
            }
        }


        /// <summary>
        ///打开选择菜单
        /// </summary>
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
        /// 实价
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
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {

                return new DelegateCommand<object>(ExcuteSaveCommand);
            }
        }

        /// <summary>
        /// A title equal to the fixed placeholder text means no real warehouse or supplier was
        /// chosen, and the save stops with a tip.
        /// </summary>
        private void ExcuteSaveCommand(object obj)
        {
            if (SelectTwWarehouse._warehouse_title == "仓库")
            {
                ErrorTip = "!请选择仓库";
                return;
            }
            if (SelectTwSuppliers._supplier_title == "供应商")
            {
                ErrorTip = "!请选择供应商";
                return;
            }
            // The serial number is taken before the rows are checked, so each attempt that passes
            // the selection checks requests a new one.
            GoodsOut.OutCode = WareHouseConnect.GetSerialNo(Constants.WCKD);
            List<TWGoodsOutDetail> lstDetails = new List<TWGoodsOutDetail>();

            // Rows without a goods name are skipped, so the blank rows added by Refresh never
            // reach the service.
            foreach (GoodsOut goodsInClient in ObservableCollection)
            {
                if (!string.IsNullOrEmpty(goodsInClient.GoodsName))
                {
                    TWGoodsOutDetail detail = new TWGoodsOutDetail();
                    detail._goods_code = goodsInClient._goods_code;
                    detail._out_num = goodsInClient._out_num;
                    detail._hotel_code = goodsInClient._hotel_code;
                    detail._id = goodsInClient._id;
                    detail._out_code = goodsInClient._out_code;
                    detail._out_price = goodsInClient._out_price;
                    detail._isChanged = goodsInClient._isChanged;
                    // Overwrites the row's own _out_code, so every detail carries the header's new
                    // serial number.
                    detail._out_code = GoodsOut.OutCode;
                    lstDetails.Add(detail);
                }
            }
            // At least one named row is required; otherwise nothing is sent.
            if (lstDetails.Count <= 0)
            {
                ErrorTip = "最少选择一个物品！";
                return;
            }
            // The service call takes an array, so the list is copied into one of the same length.
            TWGoodsOutDetail[] goodsInDetails = new TWGoodsOutDetail[lstDetails.Count];
            lstDetails.CopyTo(goodsInDetails, 0);
            
            TWGoodsOut goodsIn = new TWGoodsOut();
            goodsIn._hotel_code = GoodsOut._hotel_code;
            goodsIn._id = GoodsOut._id;
            goodsIn._out_code = GoodsOut.OutCode;
            // The header price is OutMoney, the summed totals as last recalculated, not GiveMoney.
            goodsIn._out_price = GoodsOut.OutMoney;
            goodsIn._out_time = GoodsOut._out_time;
            goodsIn._out_type = GoodsOut._out_type;
            goodsIn._isChanged = GoodsOut._isChanged;
            goodsIn._isDeleted = GoodsOut._isDeleted;
            goodsIn._operator = GoodsOut._operator;
            goodsIn._dept_code = GoodsOut._dept_code;
            goodsIn._remark = GoodsOut._remark;
            goodsIn._supplier_code = GoodsOut._supplier_code;
            goodsIn._out_warehouse_code = GoodsOut._out_warehouse_code;

            TWUnitAccount account=new TWUnitAccount();
            account._price = GiveMoney;
            bool result;
            try
            {
                // On true a success message shows and "CloseCheckOutStock" is sent only to
                // CheckOutStock recipients; false leaves the form open with a tip, and any
                // exception's message becomes the tip.
                result = WareHouseConnect.SaveWGoodsOut(goodsIn, goodsInDetails, account);
                if (result)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                    Messenger.Default.Send<string, DepotManagement.ChildWindow.CheckOutStock>(
                        "CloseCheckOutStock");
                }
                else
                {
                    ErrorTip = "保存失败,确定数量和品名不为空";
                }
            }
            catch (Exception ex)
            {

                ErrorTip = ex.Message;
            }
        }

        private bool _isInOrPut = true;

        /// <summary>
        /// 入库
        /// </summary>
        public ICommand InCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcutePutOrInCommand);
            }
        }

        /// <summary>
        /// 出库
        /// </summary>
        public ICommand OutCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcuteOutCommand);
            }
        }

        /// <summary>
        /// Convert.ToBoolean gives false for null, parses "True" or "False" strings, and throws on
        /// other text. True sets type "1", false sets "2".
        /// </summary>
        private void ExcutePutOrInCommand(object bo)
        {
            bool value = Convert.ToBoolean(bo);
            if (value)//盘点
            {
                GoodsOut._out_type = "1";
                _isInOrPut = true;
               
            }
            else//盘亏
            {
                GoodsOut._out_type = "2";
            }
        }

        /// <summary>
        /// Mirrors ExcutePutOrInCommand with the types swapped: true sets "2", false sets "1".
        /// </summary>
        private void ExcuteOutCommand(object bo)
        {
            bool value = Convert.ToBoolean(bo);
            if (value)//盘点
            {
                GoodsOut._out_type = "2";
                _isInOrPut = false;
            }
            else//盘亏
            {
                GoodsOut._out_type = "1";
            }
        }

        /// <summary>
        /// 添加选择的物品
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new DelegateCommand<object>(SelectWoods);
            }

        }

        /// <summary>
        /// 添加行
        /// </summary>
        public ICommand AddRowCommand
        {
            get
            {
                return new DelegateCommand<object>(ExcuteAddRowCommand);
            }
        }

        /// <summary>
        /// Unlike the blank rows from Refresh, this row starts with the header's current OutCode
        /// and no GoodsName set.
        /// </summary>
        private void ExcuteAddRowCommand(object obj)
        {
            GoodsOut goods = new GoodsOut() { _out_code = GoodsOut.OutCode };
            goods.PropertyChanged += new PropertyChangedEventHandler(twGoods_PropertyChanged);
            ObservableCollection.Add(goods);
        }

        /// <summary>
        /// Set by SelectWoods before it writes GoodsName, so twGoods_PropertyChanged treats that
        /// change as a finished pick, not as typing that would search again and reopen the popup.
        /// </summary>
        private bool isEditOver = false;
        /// <summary>
        /// Fills CuttentGoods from the picked WGoods, using its minimum price as the unit price and
        /// a quantity of 1; the temporary GoodsOut only supplies those defaults. Example:
        /// _mini_price 12.5 gives _out_num 1 and TotalMoney 12.5. CuttentGoods must be set and
        /// wtList must be a WGoods.
        /// </summary>
        public void SelectWoods(object wtList)
        {
            isEditOver = true;
            GoodsOut goodsOut = new GoodsOut() { _out_num = 1, _out_price = 0 };
            WGoods woods = wtList as WGoods;
            CuttentGoods.GoodsName = woods._goods_title;
            CuttentGoods._goods_code = woods._goods_code;
            CuttentGoods._out_price = woods._mini_price;
            CuttentGoods._out_num = goodsOut._out_num;
            CuttentGoods.TotalMoney = (decimal)goodsOut._out_num * woods._mini_price;
            ComBoxIsEnable = false;
            IsOpenPop = false;
        }

        /// <summary>
        ///打开命令
        /// </summary>
        public ICommand OpenTipCommand
        {
            get
            {
                if (_openCommand == null)
                {
                    // Unlike the other commands, this one is built once and cached; IsOpenCommand
                    // lets it run at any time.
                    _openCommand = new RelayCommand(param => this.ExcuteOpenCommand(), param => this.IsOpenCommand);
                }

                return _openCommand;
            }
        }

        public bool IsOpenCommand
        {
            get
            {
                return true;
            }
        }

        private void ExcuteOpenCommand()
        {
            // Reloads every goods item in the warehouse, with no spelling filter, before the popup
            // opens.
            GetAllGoods();
            IsOpenPop = true;
        }

        private GoodsOut _currentGoods;

        /// <summary>
        /// 当前行
        /// </summary>
        public GoodsOut CuttentGoods
        {
            get { return _currentGoods; }
            set
            {
                _currentGoods = value;
                RaisePropertyChanged("CuttentGoods");
            }
        }

        private ObservableCollection<GoodsOut> _obsTwGoodsInDetail;

        /// <summary>
        /// 订单明细
        /// </summary>
        public ObservableCollection<GoodsOut> ObservableCollection
        {
            // The detail rows shown on the form. Only rows added through this class are subscribed
            // to twGoods_PropertyChanged; the setter does not subscribe anything.
            get
            {
                if (_obsTwGoodsInDetail == null)
                {
                    _obsTwGoodsInDetail = new ObservableCollection<GoodsOut>();
                }
                return _obsTwGoodsInDetail;
            }

            set
            {
                _obsTwGoodsInDetail = value;
                RaisePropertyChanged("ObservableCollection");
            }
        }

        private void twGoods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GoodsOut goods = sender as GoodsOut;
            if (goods == null)
            {
                return;
            }
            // An empty goods name closes the popup whichever property changed.
            if (string.IsNullOrEmpty(goods.GoodsName))
            {
                IsOpenPop = false;
            }

            switch (e.PropertyName)
            {
                case "GoodsName":
                    // A pick from SelectWoods ends here: the flag is cleared and IsSave set
                    // without a new search.
                    if (isEditOver)
                    {
                        isEditOver = false;
                        IsSave = true;
                        break;
                    }
                    // Typed text becomes the _spell filter for goods in the selected warehouse;
                    // the fallback to the first warehouse needs at least one loaded warehouse.
                    TWGoods wgoods = new TWGoods();
                    wgoods._spell = goods.GoodsName;
                    if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
                    {
                        wgoods._warehouse_Code = SelectTwWarehouse._warehouse_code;
                    }
                    else
                    {
                        wgoods._warehouse_Code = TwWarehouses[0]._warehouse_code;
                    }
                    ObsTwGoodses = WareHouseConnect.SelectTWGoodsStore(wgoods, "1");
                    IsOpenPop = true;
                    break;
                // Quantity change: the row total is quantity times price, and then both sums are
                // refreshed. Example: quantity 3 at 4.5 gives 13.5.
                case "_out_num":
                    {
                        GoodsOut dr = sender as GoodsOut;
                        // An empty quantity counts as zero here; the price branch below treats an
                        // empty quantity as one unit.
                        decimal outNum = goods._out_num == null ? 0 : (decimal)goods._out_num;
                        dr.TotalMoney = outNum * goods._out_price;
                        _SumMoney = ObservableCollection.Sum(a => a.TotalMoney);
                        GoodsOut.OutMoney = ObservableCollection.Sum(a => a.TotalMoney ?? 0);
                        break;
                    }
                case "_out_price":
                    {
                        GoodsOut dr = sender as GoodsOut;
                        // Price change: an empty quantity counts as one unit, so entering price 8
                        // with no quantity gives a total of 8.
                        decimal outNum = goods._out_num == null ? 1 : (decimal)goods._out_num;
                        dr.TotalMoney = outNum * goods._out_price;
                        _SumMoney = ObservableCollection.Sum(a => a.TotalMoney);
                        GoodsOut.OutMoney = ObservableCollection.Sum(a => a.TotalMoney ?? 0);
                        break;
                    }
            }
        }

        /// <summary>
        /// 共用 选择商品
        /// </summary>
        public void GetGoodList(string wGoods)
        {
            TWGoods wgoods = new TWGoods();
            wgoods._spell = wGoods;
            if (!string.IsNullOrWhiteSpace(SelectTwWarehouse._warehouse_code))
            {
                wgoods._warehouse_Code = SelectTwWarehouse._warehouse_code;
            }
            else
            {
                wgoods._warehouse_Code = TwWarehouses[0]._warehouse_code;
            }
            ObservableCollection<WGoods> goodList = WareHouseConnect.SelectTWGoodsStore(wgoods, "1");
            if (goodList.Count <= 0)
            {
                IsSave = false;
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ISEXISTGOOD });
                ErrorTip = wGoods + Constants.ISEXISTGOOD;
                return;
            }
            // Only a row with no price yet is filled, using the first match; a row that already
            // has a price is left as it is.
            if (CuttentGoods._out_price == null)
            {
                SelectWoods(goodList[0]);
            }
            IsSave = true;
            ErrorTip = "";
        }
    }
}
