/*
 * Edits one goods item. The constructor copies a WGoods into a new TWGoods, loads the unit,
 * category, warehouse and sale-item lists, and preselects the entries whose codes match the stored
 * ones. Save checks the name, unit and category, then writes the selections back and recomputes
 * the initials from the title. It also draws a goods code from the serial numbers for a new item
 * before sending the goods to the server, which must answer "1". SaveCommand shows a success
 * message and sends "Close" to AddProduct recipients; CloseCommand only sends "Close".
 */
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using Common.Event;
using Common.ViewModelBase;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.HotelService;
using Model.WWarehouseService;

namespace DepotManagement.ViewModels
{
    /// <summary>
    /// Adds a goods item or edits one: name, unit, bar code, category, warehouse, sale item, prices and whether it
    /// may be sold without stock. A new item gets its code from the serial numbers.
    /// </summary>
    public class AddProductViewModel : BaseViewModel
    {
        private TWGoods _goods;
        private TWGoodsUnit _selectUnit;
        private TWGoodsCategory _selectCategory;
        private TWWarehouse _selectWarehouse;
        private THSettlement _selectSaleSize;
        private string _errorTip;

        public AddProductViewModel(WGoods wc)
        {
            // A null argument gives empty goods with no code, so Save treats it as a new item.
            wc = wc ?? new WGoods();
            // All edits go to this new TWGoods, never to wc. Null _sale_byzero and _stop become 0.
            _goods = new TWGoods
            {
                _id = wc._id,
                _goods_code = wc._goods_code,
                _goods_title = wc._goods_title,
                _cate_code = wc._cate_code,
                _unit_code = wc._unit_code,
                _barcode = wc._barcode,
                _warehouse_Code = wc._warehouse_Code,
                _sale_size = wc._sale_size,
                _mini_price = wc._mini_price,
                _mini_in_price = wc._mini_in_price,
                _mini_sale = wc._mini_sale,
                _sale_byzero = wc._sale_byzero ?? 0,
                _spell = wc._spell,
                _remark = wc._remark,
                _stop = wc._stop ?? 0
            };
            Units = WareHouseConnect.SearchWGoodsUnit(new TWGoodsUnit());
            // When the category search returns null, the list falls back to an empty array, so
            // nothing is preselected.
            Categories = new ObservableCollection<TWGoodsCategory>(WareHouseConnect.SearchWGoodsCategory1(new TWGoodsCategory()) ?? new TWGoodsCategory[0]);
            // "1" is passed unchanged as the second search argument for warehouses.
            Warehouses = WareHouseConnect.SearchWWarehouse(new TWWarehouse(), "1");
            // Sale items are the settlements under parent code 'YW-SR-XF' for the current user's
            // hotel.
            SaleSizeList = Model.ServiceConnect.HotelConnect.SearchHSettlement(new THSettlement { _parent_code = "'YW-SR-XF'", _hotel_code = User.GetHotel()._hotel_code });
            // Preselection matches on code; no match leaves the selection null. Save refuses a
            // null unit or category but accepts a null warehouse or sale item, keeping the stored
            // codes.
            _selectUnit = Units.FirstOrDefault(x => x._unit_code == _goods._unit_code);
            _selectCategory = Categories.FirstOrDefault(x => x._cate_code == _goods._cate_code);
            _selectWarehouse = Warehouses.FirstOrDefault(x => x._warehouse_code == _goods._warehouse_Code);
            _selectSaleSize = SaleSizeList.FirstOrDefault(x => x._code == _goods._sale_size);
        }

        public TWGoods Goods
        {
            get { return _goods; }
            set { _goods = value; RaisePropertyChanged("Goods"); }
        }

        public ObservableCollection<TWGoodsUnit> Units { get; private set; }

        public ObservableCollection<TWGoodsCategory> Categories { get; private set; }

        public ObservableCollection<TWWarehouse> Warehouses { get; private set; }

        public ObservableCollection<THSettlement> SaleSizeList { get; private set; }

        public TWGoodsUnit SelectUnit
        {
            get { return _selectUnit; }
            set { _selectUnit = value; RaisePropertyChanged("SelectUnit"); }
        }

        public TWGoodsCategory SelectCategory
        {
            get { return _selectCategory; }
            set { _selectCategory = value; RaisePropertyChanged("SelectCategory"); }
        }

        public TWWarehouse SelectWarehouse
        {
            get { return _selectWarehouse; }
            set { _selectWarehouse = value; RaisePropertyChanged("SelectWarehouse"); }
        }

        public THSettlement SelectSaleSize
        {
            get { return _selectSaleSize; }
            set { _selectSaleSize = value; RaisePropertyChanged("SelectSaleSize"); }
        }

        /// <summary>Whether the goods may be sold with no stock (_sale_byzero 1).</summary>
        public bool IsSaleByZero
        {
            // Any value other than 1 reads as false.
            get { return _goods._sale_byzero == 1; }
            set { _goods._sale_byzero = value ? 1 : 0; RaisePropertyChanged("IsSaleByZero"); }
        }

        public string ErrorTip
        {
            get { return _errorTip; }
            set { _errorTip = value; RaisePropertyChanged("ErrorTip"); }
        }

        public DelegateCommand SaveCommand
        {
            // The getter creates a new command every time it is read.
            get { return new DelegateCommand(ExecSave); }
        }

        public DelegateCommand CloseCommand
        {
            // Because the message is sent with AddProduct as the target type, only recipients of
            // that type receive "Close".
            get { return new DelegateCommand(() => Messenger.Default.Send<string, ChildWindow.AddProduct>("Close")); }
        }

        /// <summary>Saves the goods; false (with ErrorTip) when name, unit or category is missing or the server refuses.</summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(_goods._goods_title))
            {
                ErrorTip = "货品名称不能为空";
                return false;
            }
            if (SelectUnit == null)
            {
                ErrorTip = "请选择单位";
                return false;
            }
            if (SelectCategory == null)
            {
                ErrorTip = "请选择类别";
                return false;
            }
            // Codes are written back only after all three checks pass, so a refused Save leaves
            // them unchanged.
            _goods._unit_code = SelectUnit._unit_code;
            _goods._cate_code = SelectCategory._cate_code;
            // With no warehouse or sale item selected, the code loaded from the goods is kept.
            _goods._warehouse_Code = SelectWarehouse == null ? _goods._warehouse_Code : SelectWarehouse._warehouse_code;
            _goods._sale_size = SelectSaleSize == null ? _goods._sale_size : SelectSaleSize._code;
            // The initials are recomputed from the title on every save. For example, the title
            // "Tea 2" gives "tea2": the space is dropped and the result is lower case.
            _goods._spell = new Common.Utils.GetPingyin().Convert(_goods._goods_title, false);
            if (string.IsNullOrEmpty(_goods._goods_code))
            {
                // A serial number is drawn only when the goods have no code. If the server save
                // then fails, the code stays on _goods, so a retry reuses it.
                _goods._goods_code = WareHouseConnect.GetSerialNo(Constants.WHP);
            }
            // Any answer other than "1" counts as failure and shows Constants.ERROR0.
            if (WareHouseConnect.UpdateorAddWGoods(_goods) != "1")
            {
                ErrorTip = Constants.ERROR0;
                return false;
            }
            return true;
        }

        private void ExecSave()
        {
            if (Save())
            {
                // The message text is Constants.SUCCESS itself, and the window is closed only
                // after a successful save.
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                Messenger.Default.Send<string, ChildWindow.AddProduct>("Close");
            }
        }
    }
}
