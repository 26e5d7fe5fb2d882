/*
 * Shared base for the transfer, loss/overage and stock-count windows. The constructor loads the
 * warehouses through the overridable GetWarehouse and seeds five empty rows, each watched for
 * changes to GoodsName. Typing a name queries the selected warehouse's stock by spelling and opens
 * the pick list. SelectWoods then writes the chosen goods onto the current row, lets the subclass
 * set quantities in FillPicked, and locks the warehouse choice. Subclasses supply the save in
 * ExcuteSaveCommand and use only rows that carry a goods code.
 */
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
    /// The goods rows of the transfer, loss/overage and stock-count windows: a warehouse, rows whose goods are picked
    /// by name from its stock, and the save each window does with them.
    /// </summary>
    public abstract class GoodsRowsViewModel<TRow> : Common.ViewModelBase.BaseViewModel where TRow : class, IGoodsRow, new()
    {
        private ObservableCollection<TWWarehouse> _twWarehouses;
        private TWWarehouse _selectTwWarehouse;
        private ObservableCollection<WGoods> _obsTwGoodses;
        private ObservableCollection<TRow> _details;
        private TRow _currentGoods;
        private bool _isOpenPop;
        private bool _comBoxIsEnable = true;
        /// <summary>
        /// SelectWoods sets this just before it writes GoodsName, so the change it causes is not
        /// treated as typing.
        /// </summary>
        private bool isEditOver;

        protected GoodsRowsViewModel()
        {
            // GetWarehouse is virtual and runs from this constructor, so a subclass override runs
            // before the subclass constructor body.
            GetWarehouse();
            for (int i = 0; i < 5; i++)
            {
                AddRow();
            }
        }

        protected virtual void GetWarehouse()
        {
            // The first warehouse is selected. With none, the selection stays a blank warehouse
            // with no code, which every save refuses.
            TwWarehouses = WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "1");
            if (TwWarehouses.Count > 0)
            {
                SelectTwWarehouse = TwWarehouses[0];
            }
        }

        /// <summary>仓库</summary>
        public ObservableCollection<TWWarehouse> TwWarehouses
        {
            get { return _twWarehouses ?? (_twWarehouses = new ObservableCollection<TWWarehouse>()); }
            set { _twWarehouses = value; RaisePropertyChanged("TwWarehouses"); }
        }

        /// <summary>仓库 (调出仓库 for a transfer)</summary>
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

        /// <summary>明细</summary>
        public ObservableCollection<TRow> ObservableCollection
        {
            get { return _details ?? (_details = new ObservableCollection<TRow>()); }
        }

        /// <summary>当前行</summary>
        public TRow CuttentGoods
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
            get { return new DelegateCommand<TRow>(ExcuteDelCommand); }
        }

        public ICommand SaveCommand
        {
            get { return new DelegateCommand<object>(ExcuteSaveCommand); }
        }

        private void AddRow()
        {
            // Hooking each row here means every row, whether seeded or added later, drives the
            // goods search.
            TRow goods = new TRow { GoodsName = "" };
            goods.PropertyChanged += Goods_PropertyChanged;
            ObservableCollection.Add(goods);
        }

        private void ExcuteDelCommand(TRow obj)
        {
            // Deleting the last row adds a fresh empty one, so the grid always keeps at least one
            // row.
            ObservableCollection.Remove(obj);
            if (ObservableCollection.Count == 0)
            {
                AddRow();
            }
            // Once no row holds goods the warehouse can be changed again, because no picked stock
            // is tied to the old one.
            if (ObservableCollection.All(a => string.IsNullOrEmpty(a._goods_code)))
            {
                ComBoxIsEnable = true;
            }
        }

        private void Goods_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TRow goods = sender as TRow;
            if (e.PropertyName != "GoodsName" || goods == null)
            {
                return;
            }
            // Uses up the single change raised by SelectWoods's own write, then clears the flag so
            // later typing searches again.
            if (isEditOver)
            {
                isEditOver = false;
                return;
            }
            // Clearing the name closes the pick list without running a query.
            if (string.IsNullOrEmpty(goods.GoodsName))
            {
                IsOpenPop = false;
                return;
            }
            CuttentGoods = goods;
            // The search is limited to the selected warehouse, which is why the warehouse choice
            // is locked once a row holds goods.
            ObsTwGoodses = WareHouseConnect.SelectTWGoodsStore(new TWGoods { _spell = goods.GoodsName, _warehouse_Code = SelectTwWarehouse._warehouse_code }, "1");
            IsOpenPop = true;
        }

        /// <summary>
        /// Puts the picked goods on the current row; each window fills in its own quantities.
        /// </summary>
        public void SelectWoods(object wtList)
        {
            WGoods woods = wtList as WGoods;
            // Ignores a pick that is not a WGoods or that arrives with no current row.
            if (woods == null || CuttentGoods == null)
            {
                return;
            }
            isEditOver = true;
            CuttentGoods.GoodsName = woods._goods_title;
            CuttentGoods._goods_code = woods._goods_code;
            FillPicked(CuttentGoods, woods);
            // Locking the choice keeps the row's goods tied to the warehouse they were found in.
            ComBoxIsEnable = false;
            IsOpenPop = false;
        }

        /// <summary>Sets the quantities of a row whose goods were just picked.</summary>
        protected abstract void FillPicked(TRow row, WGoods goods);

        protected abstract void ExcuteSaveCommand(object obj);
    }
}
