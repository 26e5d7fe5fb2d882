// What the DepotManagement part needs of Model beyond the generated service references.
using System;

namespace Model.HotelService
{
    /// <summary>A supplier as the supplier screens edit it.</summary>
    public partial class WSupplier : Model.WWarehouseService.TWSupplier
    {
    }

    /// <summary>A cash or bank account as the account list shows it.</summary>
    public partial class HBankAccount : THBankAccount
    {
    }

    /// <summary>A cash or bank account as the account editor fills it.</summary>
    public partial class BankAccountClient : THBankAccount
    {
    }
}

namespace Model.HotelService
{
    /// <summary>
    /// A supplier's payables row: the opening schedule with the sums since it, as the server's rows name them
    /// (cg purchases, th returns, fk payments, tk refunds).
    /// </summary>
    public partial class SupplierSchedule : TWSupplierSchedule
    {
        /// <summary>
        /// Plain auto-property with its own storage and no change notification; it stays null
        /// unless a caller fills it.
        /// </summary>
        public string _supplier_title { get; set; }

        /// <summary>
        /// cg, th, fk and tk hold no state of their own. Each reads and writes an underscore field
        /// of the same object, so setting cg to 120 makes _purchase_amount 120, and the reverse
        /// also holds.
        /// </summary>
        public decimal? cg
        {
            get { return _purchase_amount; }
            // This setter stores the value as given, null included, and raises no PropertyChanged
            // of its own.
            set { _purchase_amount = value; }
        }

        /// <summary>
        /// Alias of _return_amount, with the same pass-through as cg.
        /// </summary>
        public decimal? th
        {
            get { return _return_amount; }
            set { _return_amount = value; }
        }

        /// <summary>
        /// Alias of _payment_amount; the value is stored exactly as given, sign and scale included,
        /// with no check.
        /// </summary>
        public decimal? fk
        {
            get { return _payment_amount; }
            set { _payment_amount = value; }
        }

        /// <summary>
        /// Alias of _supplier_refund. Like the others it adds no rounding and no default, so a
        /// missing refund stays null rather than 0, and any sum over rows has to handle that.
        /// </summary>
        public decimal? tk
        {
            get { return _supplier_refund; }
            set { _supplier_refund = value; }
        }
    }
}

namespace Model.WWarehouseService
{
    /// <summary>The supplier operations of IWSupplierService that the generated contract does not carry.</summary>
    [System.ServiceModel.ServiceContract(Name = "IWSupplierService", Namespace = "http://tempuri.org/")]
    public interface IWSupplierServiceDepot
    {
        /// <summary>
        /// The contract's Name and Namespace equal the server's IWSupplierService, so WCF's default
        /// action for this operation is the one the server answers. The interface's own name can
        /// change freely, but changing Name, Namespace or the method name sends a request the
        /// server does not match.
        /// </summary>
        [System.ServiceModel.OperationContract]
        string UpdateorAddWSupplier(TWSupplier obj, Model.HotelService.TWSupplierSchedule wSS);
    }

    /// <summary>The goods operations of IWGoodsService that the generated contract does not carry.</summary>
    [System.ServiceModel.ServiceContract(Name = "IWGoodsService", Namespace = "http://tempuri.org/")]
    public interface IWGoodsServiceDepot
    {
        /// <summary>
        /// Same arrangement for IWGoodsService: the contract Name, the Namespace and the method
        /// name decide which server operation runs. The parameter's name and type form the request
        /// body, so they must stay as the server declares them.
        /// </summary>
        [System.ServiceModel.OperationContract]
        string UpdateorAddWGoods(TWGoods obj);
    }
}

namespace Model
{
    public static partial class WareHouseConnect
    {
        /// <summary>Adds a supplier with its opening schedule, or edits one (by id): "1" saved, "0" not, or the duplicate-name text.</summary>
        public static string UpdateorAddWSupplier(Model.WWarehouseService.TWSupplier obj, Model.HotelService.TWSupplierSchedule wSS)
        {
            // a client subtype (WSupplier) goes on the wire as the plain data type
            var supplier = obj == null || obj.GetType() == typeof(Model.WWarehouseService.TWSupplier) ? obj : (Model.WWarehouseService.TWSupplier)Model.ServiceConnect.Conv.Copy(obj, new Model.WWarehouseService.TWSupplier());
            // Only the supplier is converted above; wSS is sent exactly as given, null included.
            // The service's string comes back untouched, so callers compare it against the
            // documented results themselves.
            return Model.ServiceConnect.ServiceInvoker.Call<Model.WWarehouseService.IWSupplierServiceDepot, string>("WWarehouseService", c => c.UpdateorAddWSupplier(supplier, wSS));
        }

        /// <summary>Adds a goods item, or edits one (by id): "1" saved, "0" not.</summary>
        public static string UpdateorAddWGoods(Model.WWarehouseService.TWGoods obj)
        {
            // obj is sent as given, with no subtype copy like the one the supplier call makes, and
            // a null obj also goes through to the service.
            return Model.ServiceConnect.ServiceInvoker.Call<Model.WWarehouseService.IWGoodsServiceDepot, string>("WWarehouseService", c => c.UpdateorAddWGoods(obj));
        }
    }
}

namespace Model
{
    /// <summary>One line of a stock-in slip as the slip grid edits it (raises PropertyChanged per member).</summary>
    public partial class PutInGoods : ModelsBase
    {
        /// <summary>
        /// Each setter below stores the value and then raises PropertyChanged with the property
        /// name written as a literal. It does not compare old and new values, so assigning the same
        /// value still notifies. A renamed property needs its literal changed too, or bindings stop
        /// updating.
        /// </summary>
        private string _fGoodsName;
        public string GoodsName
        {
            get { return _fGoodsName; }
            set { _fGoodsName = value; RaisePropertyChanged("GoodsName"); }
        }

        /// <summary>
        /// TotalMoney is stored, not derived. Changing _goods_num or _in_price leaves it as it was,
        /// so a line of 3 × 12.50 only shows 37.50 once a caller writes that here.
        /// </summary>
        private decimal? _fTotalMoney;
        public decimal? TotalMoney
        {
            get { return _fTotalMoney; }
            set { _fTotalMoney = value; RaisePropertyChanged("TotalMoney"); }
        }

        private string _f_goods_code;
        public string _goods_code
        {
            get { return _f_goods_code; }
            set { _f_goods_code = value; RaisePropertyChanged("_goods_code"); }
        }

        /// <summary>
        /// Quantity is double while prices are decimal, so any product of the two needs an explicit
        /// conversion, as WSale.GoodsTotalAmount does.
        /// </summary>
        private double? _f_goods_num;
        public double? _goods_num
        {
            get { return _f_goods_num; }
            set { _f_goods_num = value; RaisePropertyChanged("_goods_num"); }
        }

        /// <summary>
        /// _in_code ties the line to its slip head; GoodsIn carries a member of the same name.
        /// </summary>
        private string _f_in_code;
        public string _in_code
        {
            get { return _f_in_code; }
            set { _f_in_code = value; RaisePropertyChanged("_in_code"); }
        }

        private decimal? _f_in_price;
        public decimal? _in_price
        {
            get { return _f_in_price; }
            set { _f_in_price = value; RaisePropertyChanged("_in_price"); }
        }
    }

    /// <summary>A goods item as the goods lists show it, with its stock where the list carries it.</summary>
    public partial class WGoods : ModelsBase
    {
        /// <summary>
        /// Every member of WGoods follows the same store-then-notify pattern. All its value types
        /// are nullable, so an unread value shows as null rather than 0.
        /// </summary>
        private string _f_cate_code;
        public string _cate_code
        {
            get { return _f_cate_code; }
            set { _f_cate_code = value; RaisePropertyChanged("_cate_code"); }
        }

        private string _f_cate_title;
        public string _cate_title
        {
            get { return _f_cate_title; }
            set { _f_cate_title = value; RaisePropertyChanged("_cate_title"); }
        }

        private string _f_goods_code;
        public string _goods_code
        {
            get { return _f_goods_code; }
            set { _f_goods_code = value; RaisePropertyChanged("_goods_code"); }
        }

        private string _f_goods_title;
        public string _goods_title
        {
            get { return _f_goods_title; }
            set { _f_goods_title = value; RaisePropertyChanged("_goods_title"); }
        }

        private string _f_hotel_code;
        public string _hotel_code
        {
            get { return _f_hotel_code; }
            set { _f_hotel_code = value; RaisePropertyChanged("_hotel_code"); }
        }

        /// <summary>
        /// _id is int?, so an item not yet saved can carry null; per the save call's summary, edits
        /// are matched by id.
        /// </summary>
        private int? _f_id;
        public int? _id
        {
            get { return _f_id; }
            set { _f_id = value; RaisePropertyChanged("_id"); }
        }

        private decimal? _f_mini_in_price;
        public decimal? _mini_in_price
        {
            get { return _f_mini_in_price; }
            set { _f_mini_in_price = value; RaisePropertyChanged("_mini_in_price"); }
        }

        private decimal? _f_mini_price;
        public decimal? _mini_price
        {
            get { return _f_mini_price; }
            set { _f_mini_price = value; RaisePropertyChanged("_mini_price"); }
        }

        private int? _f_mini_sale;
        public int? _mini_sale
        {
            get { return _f_mini_sale; }
            set { _f_mini_sale = value; RaisePropertyChanged("_mini_sale"); }
        }

        private string _f_remark;
        public string _remark
        {
            get { return _f_remark; }
            set { _f_remark = value; RaisePropertyChanged("_remark"); }
        }

        private int? _f_sale;
        public int? _sale
        {
            get { return _f_sale; }
            set { _f_sale = value; RaisePropertyChanged("_sale"); }
        }

        private int? _f_sale_byzero;
        public int? _sale_byzero
        {
            get { return _f_sale_byzero; }
            set { _f_sale_byzero = value; RaisePropertyChanged("_sale_byzero"); }
        }

        private string _f_sale_size;
        public string _sale_size
        {
            get { return _f_sale_size; }
            set { _f_sale_size = value; RaisePropertyChanged("_sale_size"); }
        }

        private string _f_spell;
        public string _spell
        {
            get { return _f_spell; }
            set { _f_spell = value; RaisePropertyChanged("_spell"); }
        }

        /// <summary>
        /// _stop is held as int?, not bool, so whatever number arrives, null included, is kept
        /// unchanged.
        /// </summary>
        private int? _f_stop;
        public int? _stop
        {
            get { return _f_stop; }
            set { _f_stop = value; RaisePropertyChanged("_stop"); }
        }

        private string _f_unit_code;
        public string _unit_code
        {
            get { return _f_unit_code; }
            set { _f_unit_code = value; RaisePropertyChanged("_unit_code"); }
        }

        private string _f_unit_title;
        public string _unit_title
        {
            get { return _f_unit_title; }
            set { _f_unit_title = value; RaisePropertyChanged("_unit_title"); }
        }

        private string _f_warehouse_Code;
        public string _warehouse_Code
        {
            get { return _f_warehouse_Code; }
            set { _f_warehouse_Code = value; RaisePropertyChanged("_warehouse_Code"); }
        }

        private string _f_barcode;
        public string _barcode
        {
            get { return _f_barcode; }
            set { _f_barcode = value; RaisePropertyChanged("_barcode"); }
        }

        /// <summary>
        /// _store_num is double? like the slip quantities, so a stock of 2.5 fits. Null and 0 are
        /// distinct values here, and nothing in this class turns one into the other.
        /// </summary>
        private double? _f_store_num;
        public double? _store_num
        {
            get { return _f_store_num; }
            set { _f_store_num = value; RaisePropertyChanged("_store_num"); }
        }
    }
}

namespace Model.HotelService
{
    /// <summary>The head of a stock-in slip as the slip screen edits it.</summary>
    public partial class GoodsIn : ModelsBase
    {
        /// <summary>
        /// _in_code matches PutInGoods._in_code on the lines. _in_money is a stored total that
        /// nothing here recomputes from those lines.
        /// </summary>
        private string _f_in_code;
        public string _in_code
        {
            get { return _f_in_code; }
            set { _f_in_code = value; RaisePropertyChanged("_in_code"); }
        }

        private decimal? _f_in_money;
        public decimal? _in_money
        {
            get { return _f_in_money; }
            set { _f_in_money = value; RaisePropertyChanged("_in_money"); }
        }

        /// <summary>
        /// _in_time is DateTime?, so a head still being filled may carry no time at all.
        /// </summary>
        private DateTime? _f_in_time;
        public DateTime? _in_time
        {
            get { return _f_in_time; }
            set { _f_in_time = value; RaisePropertyChanged("_in_time"); }
        }

        private string _f_in_type;
        public string _in_type
        {
            get { return _f_in_type; }
            set { _f_in_type = value; RaisePropertyChanged("_in_type"); }
        }

        private string _f_operator;
        public string _operator
        {
            get { return _f_operator; }
            set { _f_operator = value; RaisePropertyChanged("_operator"); }
        }

        /// <summary>
        /// _rebate is held as given; nothing here applies it to _in_money.
        /// </summary>
        private decimal? _f_rebate;
        public decimal? _rebate
        {
            get { return _f_rebate; }
            set { _f_rebate = value; RaisePropertyChanged("_rebate"); }
        }

        private string _f_remark;
        public string _remark
        {
            get { return _f_remark; }
            set { _f_remark = value; RaisePropertyChanged("_remark"); }
        }

        private string _f_supplier_code;
        public string _supplier_code
        {
            get { return _f_supplier_code; }
            set { _f_supplier_code = value; RaisePropertyChanged("_supplier_code"); }
        }

        private string _f_warehouse_code;
        public string _warehouse_code
        {
            get { return _f_warehouse_code; }
            set { _f_warehouse_code = value; RaisePropertyChanged("_warehouse_code"); }
        }
    }

    /// <summary>One line of a stock-out slip as the slip grid edits it.</summary>
    public partial class GoodsOut : ModelsBase
    {
        /// <summary>
        /// Like PutInGoods, a stock-out line stores TotalMoney independently of _out_num and
        /// _out_price, so editing either one does not update it.
        /// </summary>
        private string _fGoodsName;
        public string GoodsName
        {
            get { return _fGoodsName; }
            set { _fGoodsName = value; RaisePropertyChanged("GoodsName"); }
        }

        private decimal? _fTotalMoney;
        public decimal? TotalMoney
        {
            get { return _fTotalMoney; }
            set { _fTotalMoney = value; RaisePropertyChanged("TotalMoney"); }
        }

        private string _f_goods_code;
        public string _goods_code
        {
            get { return _f_goods_code; }
            set { _f_goods_code = value; RaisePropertyChanged("_goods_code"); }
        }

        private string _f_hotel_code;
        public string _hotel_code
        {
            get { return _f_hotel_code; }
            set { _f_hotel_code = value; RaisePropertyChanged("_hotel_code"); }
        }

        private int? _f_id;
        public int? _id
        {
            get { return _f_id; }
            set { _f_id = value; RaisePropertyChanged("_id"); }
        }

        /// <summary>
        /// _isChanged is a string flag, not a bool. This class only stores and notifies it and
        /// never assigns it a value by itself.
        /// </summary>
        private string _f_isChanged;
        public string _isChanged
        {
            get { return _f_isChanged; }
            set { _f_isChanged = value; RaisePropertyChanged("_isChanged"); }
        }

        private string _f_out_code;
        public string _out_code
        {
            get { return _f_out_code; }
            set { _f_out_code = value; RaisePropertyChanged("_out_code"); }
        }

        private double? _f_out_num;
        public double? _out_num
        {
            get { return _f_out_num; }
            set { _f_out_num = value; RaisePropertyChanged("_out_num"); }
        }

        private decimal? _f_out_price;
        public decimal? _out_price
        {
            get { return _f_out_price; }
            set { _f_out_price = value; RaisePropertyChanged("_out_price"); }
        }
    }

    /// <summary>One line of a stock count: the goods' book quantity in the warehouse and the counted quantity.</summary>
    public partial class GoodsCheck : ModelsBase
    {
        /// <summary>
        /// GoodsName and _goods_code together satisfy IGoodsRow, so this row can be filled by the
        /// same pick-by-name code as GoodsOut.
        /// </summary>
        private string _fGoodsName;
        public string GoodsName
        {
            get { return _fGoodsName; }
            set { _fGoodsName = value; RaisePropertyChanged("GoodsName"); }
        }

        private string _f_goods_code;
        public string _goods_code
        {
            get { return _f_goods_code; }
            set { _f_goods_code = value; RaisePropertyChanged("_goods_code"); }
        }

        private double? _f_store_num;
        public double? _store_num
        {
            get { return _f_store_num; }
            set { _f_store_num = value; RaisePropertyChanged("_store_num"); }
        }

        /// <summary>
        /// Both quantities are kept, but no difference is stored. A gap such as 10 on the books
        /// against 8 counted is left to whoever reads the row.
        /// </summary>
        private double? _f_check_num;
        public double? _check_num
        {
            get { return _f_check_num; }
            set { _f_check_num = value; RaisePropertyChanged("_check_num"); }
        }
    }

    /// <summary>The head of a stock-out slip as the slip screen edits it.</summary>
    public partial class CheckOutClient : ModelsBase
    {
        private string _fOutCode;
        public string OutCode
        {
            get { return _fOutCode; }
            set { _fOutCode = value; RaisePropertyChanged("OutCode"); }
        }

        /// <summary>
        /// OutMoney and _out_price are plain decimal, unlike the nullable amounts on the other
        /// slips, so a new head starts at 0 and can never hold null.
        /// </summary>
        private decimal _fOutMoney;
        public decimal OutMoney
        {
            get { return _fOutMoney; }
            set { _fOutMoney = value; RaisePropertyChanged("OutMoney"); }
        }

        private string _f_dept_code;
        public string _dept_code
        {
            get { return _f_dept_code; }
            set { _f_dept_code = value; RaisePropertyChanged("_dept_code"); }
        }

        private string _f_hotel_code;
        public string _hotel_code
        {
            get { return _f_hotel_code; }
            set { _f_hotel_code = value; RaisePropertyChanged("_hotel_code"); }
        }

        private int? _f_id;
        public int? _id
        {
            get { return _f_id; }
            set { _f_id = value; RaisePropertyChanged("_id"); }
        }

        /// <summary>
        /// _isChanged and _isDeleted are strings, not bools; this class stores them and notifies,
        /// but gives their values no meaning.
        /// </summary>
        private string _f_isChanged;
        public string _isChanged
        {
            get { return _f_isChanged; }
            set { _f_isChanged = value; RaisePropertyChanged("_isChanged"); }
        }

        private string _f_isDeleted;
        public string _isDeleted
        {
            get { return _f_isDeleted; }
            set { _f_isDeleted = value; RaisePropertyChanged("_isDeleted"); }
        }

        private string _f_operator;
        public string _operator
        {
            get { return _f_operator; }
            set { _f_operator = value; RaisePropertyChanged("_operator"); }
        }

        private decimal _f_out_price;
        public decimal _out_price
        {
            get { return _f_out_price; }
            set { _f_out_price = value; RaisePropertyChanged("_out_price"); }
        }

        private DateTime? _f_out_time;
        public DateTime? _out_time
        {
            get { return _f_out_time; }
            set { _f_out_time = value; RaisePropertyChanged("_out_time"); }
        }

        private string _f_out_type;
        public string _out_type
        {
            get { return _f_out_type; }
            set { _f_out_type = value; RaisePropertyChanged("_out_type"); }
        }

        private string _f_out_warehouse_code;
        public string _out_warehouse_code
        {
            get { return _f_out_warehouse_code; }
            set { _f_out_warehouse_code = value; RaisePropertyChanged("_out_warehouse_code"); }
        }

        /// <summary>
        /// _rebate stays nullable although the amounts above are not, so null here is a different
        /// value from 0.
        /// </summary>
        private decimal? _f_rebate;
        public decimal? _rebate
        {
            get { return _f_rebate; }
            set { _f_rebate = value; RaisePropertyChanged("_rebate"); }
        }

        private string _f_remark;
        public string _remark
        {
            get { return _f_remark; }
            set { _f_remark = value; RaisePropertyChanged("_remark"); }
        }

        private string _f_supplier_code;
        public string _supplier_code
        {
            get { return _f_supplier_code; }
            set { _f_supplier_code = value; RaisePropertyChanged("_supplier_code"); }
        }
    }

    /// <summary>A node of the goods category tree with its child categories.</summary>
    public partial class WGoodsCategory : ModelsBase
    {
        /// <summary>
        /// IsAddFlag, IsSelected and IsVisibility are plain bool, so each starts false on a new
        /// node.
        /// </summary>
        private bool _fIsAddFlag;
        public bool IsAddFlag
        {
            get { return _fIsAddFlag; }
            set { _fIsAddFlag = value; RaisePropertyChanged("IsAddFlag"); }
        }

        private bool _fIsSelected;
        public bool IsSelected
        {
            get { return _fIsSelected; }
            set { _fIsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        private bool _fIsVisibility;
        public bool IsVisibility
        {
            get { return _fIsVisibility; }
            set { _fIsVisibility = value; RaisePropertyChanged("IsVisibility"); }
        }

        /// <summary>
        /// Old_Cate_Title is a separate slot from _cate_title; setting one never touches the other,
        /// so both values can be held at once.
        /// </summary>
        private string _fOld_Cate_Title;
        public string Old_Cate_Title
        {
            get { return _fOld_Cate_Title; }
            set { _fOld_Cate_Title = value; RaisePropertyChanged("Old_Cate_Title"); }
        }

        /// <summary>
        /// The children start as an empty collection, so a new node accepts Add calls at once.
        /// Adding or removing a child raises only the collection's own CollectionChanged.
        /// PropertyChanged fires only when the whole collection is replaced, and that setter
        /// accepts null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<WGoodsCategory> _fTwGoodsCategories = new System.Collections.ObjectModel.ObservableCollection<WGoodsCategory>();
        public System.Collections.ObjectModel.ObservableCollection<WGoodsCategory> TwGoodsCategories
        {
            get { return _fTwGoodsCategories; }
            set { _fTwGoodsCategories = value; RaisePropertyChanged("TwGoodsCategories"); }
        }

        private string _f_cate_code;
        public string _cate_code
        {
            get { return _f_cate_code; }
            set { _f_cate_code = value; RaisePropertyChanged("_cate_code"); }
        }

        private string _f_cate_title;
        public string _cate_title
        {
            get { return _f_cate_title; }
            set { _f_cate_title = value; RaisePropertyChanged("_cate_title"); }
        }

        private string _f_first_letter;
        public string _first_letter
        {
            get { return _f_first_letter; }
            set { _f_first_letter = value; RaisePropertyChanged("_first_letter"); }
        }

        private string _f_hotel_code;
        public string _hotel_code
        {
            get { return _f_hotel_code; }
            set { _f_hotel_code = value; RaisePropertyChanged("_hotel_code"); }
        }

        private int? _f_id;
        public int? _id
        {
            get { return _f_id; }
            set { _f_id = value; RaisePropertyChanged("_id"); }
        }

        /// <summary>
        /// _parent_cate_code names the parent by code; nothing here keeps it in step with whichever
        /// node's TwGoodsCategories holds this one.
        /// </summary>
        private string _f_parent_cate_code;
        public string _parent_cate_code
        {
            get { return _f_parent_cate_code; }
            set { _f_parent_cate_code = value; RaisePropertyChanged("_parent_cate_code"); }
        }
    }
}

namespace Model.HotelService
{
    /// <summary>A stock-in slip as the slip list shows it (read from the slip rows by column name).</summary>
    public partial class PutInSerialNo
    {
        /// <summary>
        /// Plain auto-properties with no PropertyChanged, unlike the ModelsBase rows, so a grid
        /// bound to them does not refresh when one of them changes later.
        /// </summary>
        public DateTime? InTime { get; set; }

        public string InType { get; set; }

        public decimal? InMoney { get; set; }

        public string SupplierCode { get; set; }

        public string WarehouseCode { get; set; }

        public string Operator { get; set; }

        public string Remark { get; set; }

        public string GoodsCode { get; set; }

        public string GoodsTitle { get; set; }

        /// <summary>
        /// GoodsNum is double? and InPrice is decimal?, the same split as in PutInGoods.
        /// </summary>
        public double? GoodsNum { get; set; }

        public decimal? InPrice { get; set; }
    }
}

namespace Model.WWarehouseService
{
    /// <summary>A goods sale as the sales report lists and exports it (read from the sale rows by column name).</summary>
    public partial class WSale
    {
        public string GoodsCode { get; set; }

        public string GoodsTitle { get; set; }

        public DateTime? Saletime { get; set; }

        /// <summary>
        /// Num and Price are nullable, and GoodsTotalAmount below needs both of them.
        /// </summary>
        public double? Num { get; set; }

        public decimal? Price { get; set; }

        public string WarehouseCode { get; set; }

        /// <summary>Quantity × price.</summary>
        public decimal? GoodsTotalAmount
        {
            // The result is null if either side is missing; otherwise Num is cast to decimal
            // before multiplying. Num 2.5 with Price 4.00 gives 10.000, because a decimal product
            // keeps both scales, and Num 3 with a null Price gives null. The cast throws
            // OverflowException when Num is NaN, infinite or beyond decimal's range.
            get { return Num.HasValue && Price.HasValue ? (decimal)Num.Value * Price.Value : (decimal?)null; }
        }
    }
}

namespace Model.HotelService
{
    /// <summary>A goods row picked by name from a warehouse's stock (transfer, loss/overage and stock-count windows).</summary>
    public interface IGoodsRow : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The members are spelled as on GoodsOut and GoodsCheck, so those classes implement them
        /// implicitly. Renaming either property there breaks the empty partial declarations below.
        /// </summary>
        string GoodsName { get; set; }

        /// <summary>
        /// The code keeps the underscore form of the row classes, so setting it through this
        /// interface raises the rows' usual PropertyChanged for "_goods_code".
        /// </summary>
        string _goods_code { get; set; }
    }

    public partial class GoodsOut : IGoodsRow
    {
    }

    public partial class GoodsCheck : IGoodsRow
    {
    }
}
