/*
 * Turns a stock count into loss and overage vouchers for the selected warehouse. Picking goods
 * fills the row's book quantity from the warehouse stock and starts the counted quantity at the
 * same figure, so an untouched row adds nothing. Save splits the counted rows into shortfalls and
 * surpluses. Each non-empty group is sent as its own voucher through SaveWLossOverflow, losses
 * first.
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
    /// 库存盘点: the counted quantity of each goods item against its book quantity; a shortfall is booked as a
    /// loss (voucher type 1), a surplus as an overage (voucher type 2).
    /// </summary>
    public class OverDeatilViewModel : GoodsRowsViewModel<GoodsCheck>
    {
        protected override void FillPicked(GoodsCheck row, WGoods goods)
        {
            // A missing stock figure counts as 0, so any count above 0 becomes a surplus.
            row._store_num = goods._store_num ?? 0;
            row._check_num = row._store_num;
        }

        protected override void ExcuteSaveCommand(object obj)
        {
            if (string.IsNullOrEmpty(SelectTwWarehouse._warehouse_code))
            {
                ErrorTip = "!请选择仓库";
                return;
            }
            // Rows with no goods or no counted quantity are left out, and a row equal to its book
            // quantity falls into neither group. With a book quantity of 10, a count of 7 gives a
            // loss of 3 and a count of 12 gives an overage of 2.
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
                // The overage voucher is sent only when the loss voucher saved or there was none.
                // If the second call fails, the first voucher stays saved and the error is shown.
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
