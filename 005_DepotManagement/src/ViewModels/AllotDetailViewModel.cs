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
    /// 调拨: goods moved from one warehouse (out) to another (in).
    /// </summary>
    public class AllotDetailViewModel : Common.ViewModelBase.BaseViewModel
    {
        private ObservableCollection<TWWarehouse> _twWarehouses;
        private TWWarehouse _selectTwWarehouse;
        private ObservableCollection<WGoods> _obsTwGoodses;
        private ObservableCollection<GoodsOut> _details;
        private GoodsOut _currentGoods;
        private bool _isOpenPop;
        private TWWarehouse _selectInWarehouse;
        private bool _comBoxIsEnable = true;
        private bool isEditOver;

        public AllotDetailViewModel()
        {
            GetWarehouse();
            for (int i = 0; i < 5; i++)
            {
                AddRow();
            }
        }

        private void GetWarehouse()
        {
            TwWarehouses = WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "1");
            if (TwWarehouses.Count > 0)
            {
                SelectTwWarehouse = TwWarehouses[0];
                SelectInWarehouse = TwWarehouses[TwWarehouses.Count - 1];
            }
        }

        /// <summary>仓库</summary>
        public ObservableCollection<TWWarehouse> TwWarehouses
        {
            get { return _twWarehouses ?? (_twWarehouses = new ObservableCollection<TWWarehouse>()); }
            set { _twWarehouses = value; RaisePropertyChanged("TwWarehouses"); }
        }

        /// <summary>调出仓库</summary>
        public TWWarehouse SelectTwWarehouse
        {
            get { return _selectTwWarehouse ?? (_selectTwWarehouse = new TWWarehouse()); }
            set { _selectTwWarehouse = value; RaisePropertyChanged("SelectTwWarehouse"); }
        }

        /// <summary>调入仓库</summary>
        public TWWarehouse SelectInWarehouse
        {
            get { return _selectInWarehouse ?? (_selectInWarehouse = new TWWarehouse()); }
            set { _selectInWarehouse = value; RaisePropertyChanged("SelectInWarehouse"); }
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

        /// <summary>明细</summary>
        public ObservableCollection<GoodsOut> ObservableCollection
        {
            get { return _details ?? (_details = new ObservableCollection<GoodsOut>()); }
        }

        /// <summary>当前行</summary>
        public GoodsOut CuttentGoods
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
            get { return new DelegateCommand<GoodsOut>(ExcuteDelCommand); }
        }

        public ICommand SaveCommand
        {
            get { return new DelegateCommand<object>(ExcuteSaveCommand); }
        }

        private void AddRow()
        {
            GoodsOut goods = new GoodsOut { GoodsName = "" };
            goods.PropertyChanged += Goods_PropertyChanged;
            ObservableCollection.Add(goods);
        }

        private void ExcuteDelCommand(GoodsOut obj)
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
            GoodsOut goods = sender as GoodsOut;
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
        /// Puts the picked goods on the current row with a quantity of 1.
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
            CuttentGoods._out_num = 1;
            ComBoxIsEnable = false;
            IsOpenPop = false;
        }

        private void ExcuteSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(SelectTwWarehouse._warehouse_code) || string.IsNullOrEmpty(SelectInWarehouse._warehouse_code))
            {
                ErrorTip = "!请选择仓库";
                return;
            }
            if (SelectTwWarehouse._warehouse_code == SelectInWarehouse._warehouse_code)
            {
                ErrorTip = "调出仓库与调入仓库不能相同";
                return;
            }
            TWAllotDetail[] details = ObservableCollection
                .Where(a => !string.IsNullOrEmpty(a._goods_code))
                .Select(a => new TWAllotDetail { _goods_code = a._goods_code, _goods_num = a._out_num })
                .ToArray();
            if (details.Length <= 0)
            {
                ErrorTip = "最少选择一个物品！";
                return;
            }
            TWStoreAllot allot = new TWStoreAllot
            {
                _out_ware_code = SelectTwWarehouse._warehouse_code,
                _in_ware_code = SelectInWarehouse._warehouse_code
            };
            try
            {
                string result = WareHouseConnect.SaveWStoreAllot(allot, details);
                if (result == Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    Messenger.Default.Send<string, DepotManagement.ChildWindow.AllotDetail>("CloseAllotDetail");
                }
                else
                {
                    ErrorTip = result;
                }
            }
            catch (Exception ex)
            {
                ErrorTip = ex.Message;
            }
        }
    }
}
