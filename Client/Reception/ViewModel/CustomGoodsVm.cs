/*
 * Lets a user set a quantity, price and memo for one chosen goods item, then checks warehouse
 * stock before the item is accepted. The constructor sets those fields on the passed object
 * itself, so the caller sees them. OkClick queries the store service for that goods code and
 * warehouse, and returns false only when stock is short and zero-stock sales are off.
 */
using System;
using Common.ViewModelBase;
using Model;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using Model.WWarehouseService;
using Model.HotelService;
using Model.ServiceConnect;
using Model.UserService;
using Common.Event;

namespace Reception.ViewModel
{
    public class CustomGoodsVm: BaseViewModel
    {
        /// <summary>
        /// Backing field for SelectGoods. The getter creates an empty GoodsStoreClient on first
        /// read, so bindings never see null.
        /// </summary>
        GoodsStoreClient _selectGoods;
        /// <summary>
        /// 添加的商品
        /// </summary>
        public GoodsStoreClient SelectGoods
        {
            get
            {
                if (_selectGoods == null)
                {
                    _selectGoods = new GoodsStoreClient();
                }

                return _selectGoods;
            }
            set
            {
                _selectGoods = value;
                this.RaisePropertyChanged("SelectGoods");
            }
        }

        //选择仓库
        ObservableCollection<GoodsStoreClient> _storeList;
        public ObservableCollection<GoodsStoreClient> StoreList
        {
            get
            {
                if (_storeList == null)
                {
                    _storeList = new ObservableCollection<GoodsStoreClient>();
                }

                return _storeList;
            }
            set
            {
                _storeList = value;
                this.RaisePropertyChanged("StoreList");
            }
        }

        /// <summary>
        /// Resets the custom fields on the caller's object. The default price is _mini_price
        /// rounded to two places, or 0 when it is null; for example, 9.999 becomes 10.00.
        /// </summary>
        public CustomGoodsVm(GoodsStoreClient selectgoods)
        {
            SelectGoods = selectgoods;
            SelectGoods.CustomMemo = "";
            SelectGoods.CustomNum = 1;
            SelectGoods.CustomPrice = Math.Round(Convert.ToDecimal(selectgoods._mini_price ?? 0), 2);
        }

        /// <summary>
        /// 确认
        /// </summary>
        public bool OkClick()
        {
            StoreList.Clear();
            StoreList = new ObservableCollection<GoodsStoreClient>();
            TWGoodsStore goodsServer = new TWGoodsStore
            {
                _goods_code = SelectGoods._goods_code,
                _mini_sale = 1,
                _warehouse_code = SelectGoods._warehouse_Code,
            };
            // The query asks for this goods code in this warehouse, with _mini_sale set to 1. A
            // null or empty result skips the stock check, and OkClick returns true.
            StoreList = WareHouseConnect.QueryWGoodsStore(goodsServer);
            //库存报警//
            if (StoreList != null && StoreList.Count > 0)
            {
                // Only the first returned row is checked. For example, with 2 in stock, CustomNum
                // 3 and _sale_byzero 0, the message is shown and false is returned; a nonzero
                // _sale_byzero lets the shortage through.
                if (StoreList[0].GoodsStoreNum < SelectGoods.CustomNum && StoreList[0]._sale_byzero == 0)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "库存不足!" });
                    return false;
                }
            }
            return true;
        }
    }
}
