/*
 * Builds a transfer from the shared goods rows. The base class fills the out warehouse and the
 * rows, and this class adds the in warehouse and turns picked rows into transfer details. Save
 * checks that both warehouses are chosen and differ, then drops rows without goods. It sends the
 * voucher and its details in one call to SaveWStoreAllot. On Constants.SUCCESS it shows a message
 * and sends "CloseAllotDetail"; any other answer or an exception becomes ErrorTip.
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
    /// 调拨: goods moved from one warehouse (out) to another (in).
    /// </summary>
    public class AllotDetailViewModel : GoodsRowsViewModel<GoodsOut>
    {
        private TWWarehouse _selectInWarehouse;

        /// <summary>
        /// The base constructor calls this, so it runs before this class's constructor body. With
        /// warehouses A, B, C the out warehouse starts as A and the in warehouse as C. With one
        /// warehouse both are the same, and the save refuses them.
        /// </summary>
        protected override void GetWarehouse()
        {
            base.GetWarehouse();
            if (TwWarehouses.Count > 0)
            {
                SelectInWarehouse = TwWarehouses[TwWarehouses.Count - 1];
            }
        }

        /// <summary>调入仓库</summary>
        public TWWarehouse SelectInWarehouse
        {
            get { return _selectInWarehouse ?? (_selectInWarehouse = new TWWarehouse()); }
            set { _selectInWarehouse = value; RaisePropertyChanged("SelectInWarehouse"); }
        }

        protected override void FillPicked(GoodsOut row, WGoods goods)
        {
            // A picked item starts at quantity 1.
            row._out_num = 1;
        }

        protected override void ExcuteSaveCommand(object obj)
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
            // Rows left blank are skipped. Each remaining row supplies its goods code and its
            // _out_num as the quantity moved.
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
