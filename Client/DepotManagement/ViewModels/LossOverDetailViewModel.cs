/*
 * Books a loss or overage voucher from the shared goods rows for the selected warehouse. Picked
 * rows start at quantity 1. On save, rows without goods are dropped and each remaining row's
 * _out_num becomes a detail quantity. IsLoss picks voucher type 1 or 2, and the voucher with all
 * its details goes to SaveWLossOverflow in one call. A true answer shows success and sends
 * "CloseLossOverDetail"; a false answer or an exception becomes ErrorTip.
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
    /// 报损报溢: goods booked out of a warehouse as a loss (voucher type 1) or into it as an overage (type 2).
    /// </summary>
    public class LossOverDetailViewModel : GoodsRowsViewModel<GoodsOut>
    {
        /// <summary>
        /// Starts as a loss, so type 1 is sent unless the window switches it.
        /// </summary>
        private bool _isLoss = true;

        /// <summary>true 报损 (type 1), false 报溢 (type 2)</summary>
        public bool IsLoss
        {
            get { return _isLoss; }
            set { _isLoss = value; RaisePropertyChanged("IsLoss"); }
        }

        protected override void FillPicked(GoodsOut row, WGoods goods)
        {
            row._out_num = 1;
        }

        protected override void ExcuteSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(SelectTwWarehouse._warehouse_code))
            {
                ErrorTip = "!请选择仓库";
                return;
            }
            // The same quantity field serves for both a loss and an overage; only the voucher type
            // tells them apart.
            List<TWLossOverflowDetail> details = ObservableCollection
                .Where(a => !string.IsNullOrEmpty(a._goods_code))
                .Select(a => new TWLossOverflowDetail { _goods_code = a._goods_code, _num = a._out_num })
                .ToList();
            if (details.Count <= 0)
            {
                ErrorTip = "最少选择一个物品！";
                return;
            }
            TWLossOverflow lossOverflow = new TWLossOverflow
            {
                _voucher_type = IsLoss ? 1 : 2,
                _warehouse_code = SelectTwWarehouse._warehouse_code
            };
            try
            {
                if (WareHouseConnect.SaveWLossOverflow(lossOverflow, details.ToArray()))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    Messenger.Default.Send<string, DepotManagement.ChildWindow.LossOverDetail>("CloseLossOverDetail");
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
