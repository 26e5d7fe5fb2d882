using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Event;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.WWarehouseService;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// 库存盘点: the counted quantity of each goods item against its book quantity; a shortfall is booked as a
    /// loss (voucher type 1), a surplus as an overage (voucher type 2).
    /// </summary>
    public class OverDeatilViewModel : Common.ViewModelBase.BaseViewModel
    {
        private ObservableCollection<TWWarehouse> _twWarehouses;
        private TWWarehouse _selectTwWarehouse;
        private ObservableCollection<WGoods> _obsTwGoodses;
        private ObservableCollection<GoodsCheck> _details;
        private GoodsCheck _currentGoods;
        private bool _isOpenPop;
        private bool _comBoxIsEnable = true;
        private bool isEditOver;

        public OverDeatilViewModel()
        {
            TwWarehouses = WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "1");
            if (TwWarehouses.Count > 0)
            {
                SelectTwWarehouse = TwWarehouses[0];
            }
            for (int i = 0; i < 5; i++)
            {
                AddRow();
            }
        }

        /// <summary>仓库</summary>
        public ObservableCollection<TWWarehouse> TwWarehouses
        {
            get { return _twWarehouses ?? (_twWarehouses = new ObservableCollection<TWWarehouse>()); }
            set { _twWarehouses = value; RaisePropertyChanged("TwWarehouses"); }
        }

        /// <summary>盘点的仓库</summary>
        public TWWarehouse SelectTwWarehouse
        {
            get { return _selectTwWarehouse ?? (_selectTwWarehouse = new TWWarehouse()); }
            set { _selectTwWarehouse = value; RaisePropertyChanged("SelectTwWarehouse"); }
        }

        /// <summary>The warehouse is locked once a row holds goods.</summary>
        public bool ComBoxIsEnable
        {
            get { return _comBoxIsEnable; }
            set { _comBoxIsEnable = value; RaisePropertyChanged("ComBoxIsEnable"); }
        }

        /// <summary>物品列表 (drop-down)</summary>
        public ObservableCollection<WGoods> ObsTwGoodses
        {
            get { return _obsTwGoodses ?? (_obsTwGoodses = new ObservableCollection<WGoods>()); }
            set { _obsTwGoodses = value; RaisePropertyChanged("ObsTwGoodses"); }
        }

        public bool IsOpenPop
        {
            get { return _isOpenPop; }
            set { _isOpenPop = value; RaisePropertyChanged("IsOpenPop"); }
        }

        /// <summary>盘点明细</summary>
        public ObservableCollection<GoodsCheck> ObservableCollection
        {
            get { return _details ?? (_details = new ObservableCollection<GoodsCheck>()); }
        }

        /// <summary>当前行</summary>
        public GoodsCheck CuttentGoods
        {
            get { return _currentGoods; }
            set { _currentGoods = value; RaisePropertyChanged("CuttentGoods"); }
        }

        public ICommand AddRowCommand
        {
            get { return new DelegateCommand<object>(o => AddRow()); }
        }

        public ICommand DelCommand
        {
            get { return new DelegateCommand<GoodsCheck>(ExcuteDelCommand); }
        }

        public ICommand SaveCommand
        {
            get { return new DelegateCommand<object>(ExcuteSaveCommand); }
        }

        private void AddRow()
        {
            GoodsCheck goods = new GoodsCheck { GoodsName = "" };
            goods.PropertyChanged += Goods_PropertyChanged;
            ObservableCollection.Add(goods);
        }

        private void ExcuteDelCommand(GoodsCheck obj)
        {
            ObservableCollection.Remove(obj);
            if (ObservableCollection.Count == 0)
            {
                AddRow();
            }
            if (ObservableCollection.All(a => string.IsNullOrEmpty(a._goods_code)))
            {
                ComBoxIsEnable = true;
            }
        }

        private void Goods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GoodsCheck goods = sender as GoodsCheck;
            if (e.PropertyName != "GoodsName" || goods == null)
            {
                return;
            }
            if (isEditOver)
            {
                isEditOver = false;
                return;
            }
            if (string.IsNullOrEmpty(goods.GoodsName))
            {
                IsOpenPop = false;
                return;
            }
            CuttentGoods = goods;
            ObsTwGoodses = WareHouseConnect.SelectTWGoodsStore(new TWGoods { _spell = goods.GoodsName, _warehouse_Code = SelectTwWarehouse._warehouse_code }, "1");
            IsOpenPop = true;
        }

        /// <summary>
        /// Puts the picked goods on the current row with its book quantity, which is also the counted quantity
        /// until the user changes it.
        /// </summary>
        public void SelectWoods(object wtList)
        {
            WGoods woods = wtList as WGoods;
            if (woods == null || CuttentGoods == null)
            {
                return;
            }
            isEditOver = true;
            CuttentGoods.GoodsName = woods._goods_title;
            CuttentGoods._goods_code = woods._goods_code;
            CuttentGoods._store_num = woods._store_num ?? 0;
            CuttentGoods._check_num = CuttentGoods._store_num;
            ComBoxIsEnable = false;
            IsOpenPop = false;
        }

        private void ExcuteSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(SelectTwWarehouse._warehouse_code))
            {
                ErrorTip = "!请选择仓库";
                return;
            }
            List<GoodsCheck> rows = ObservableCollection.Where(a => !string.IsNullOrEmpty(a._goods_code) && a._check_num != null).ToList();
            // 盘亏: counted below the book quantity; 盘盈: counted above it.
            TWLossOverflowDetail[] losses = rows.Where(a => a._check_num < a._store_num)
                .Select(a => new TWLossOverflowDetail { _goods_code = a._goods_code, _num = a._store_num - a._check_num }).ToArray();
            TWLossOverflowDetail[] overflows = rows.Where(a => a._check_num > a._store_num)
                .Select(a => new TWLossOverflowDetail { _goods_code = a._goods_code, _num = a._check_num - a._store_num }).ToArray();
            if (losses.Length == 0 && overflows.Length == 0)
            {
                ErrorTip = "盘点数量与库存一致";
                return;
            }
            try
            {
                bool result = true;
                if (losses.Length > 0)
                {
                    result = WareHouseConnect.SaveWLossOverflow(new TWLossOverflow { _voucher_type = 1, _warehouse_code = SelectTwWarehouse._warehouse_code }, losses);
                }
                if (result && overflows.Length > 0)
                {
                    result = WareHouseConnect.SaveWLossOverflow(new TWLossOverflow { _voucher_type = 2, _warehouse_code = SelectTwWarehouse._warehouse_code }, overflows);
                }
                if (result)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    Messenger.Default.Send<string, DepotManagement.ChildWindow.OverDetail>("CloseOverDetail");
                }
                else
                {
                    ErrorTip = "保存失败";
                }
            }
            catch (Exception ex)
            {
                ErrorTip = ex.Message;
            }
        }
    }
}
