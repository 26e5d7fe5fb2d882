/*
 * Declares plain property bags with no logic. Each getter returns its private field and each
 * setter overwrites it without checks, so any value is accepted, including null or a negative
 * number. Headers and their line types are tied only by shared code strings such as InCode or
 * OutCode, never by object references or lists. Every class is [Serializable], so field-based
 * serializers write the private field names; renaming a field changes the stored or sent shape
 * even when the property keeps its name. Nullable members tell unset apart from zero.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Models.Depot
{
    /// <summary>
    /// One goods line with a quantity. It has no field that names a transfer header, and
    /// TWStoreAllot holds no list of these lines, so any pairing of the two is done outside these
    /// types.
    /// </summary>
    [Serializable]
    public class TWAllotDetail
    {
        private string _goods_code;
        /// <summary>
        /// A double?, so multiplying it by a decimal price needs an explicit cast; C# has no
        /// implicit conversion between double and decimal. (decimal)2.5 × 4.00m gives 10.000.
        /// </summary>
        private double? _goods_num;
        private string _hotel_code;
        private int? _id;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public double? GoodsNum
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }

    /// <summary>
    /// A goods record in which every value member is nullable, so an instance made with new has all
    /// seventeen members null. Arithmetic on them uses lifted operators, which return null when
    /// either side is null: MiniPrice null plus 5 gives null. Callers therefore test HasValue or
    /// use GetValueOrDefault before doing sums.
    /// </summary>
    [Serializable]
    public class TWGoods
    {
        private string _barcode;
        private string _cate_code;
        private string _goods_code;
        private string _goods_title;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// MiniInPrice and MiniPrice are separate decimal? fields. Neither is worked out from the
        /// other, and setting one leaves the other unchanged.
        /// </summary>
        private decimal? _mini_in_price;
        private decimal? _mini_price;
        private int? _mini_sale;
        private string _remark;
        private int? _sale;
        /// <summary>
        /// Backed by _sale_byzero. TWGoodsStore exposes the same property name over a field called
        /// _sale_by_zero, so the two classes serialize this value under different field names.
        /// </summary>
        private int? _sale_byzero;
        private string _sale_size;
        private string _spell;
        private int? _stop;
        private string _unit_code;
        /// <summary>
        /// Spelled with a capital C, unlike its sibling fields. Because the class is serialized by
        /// field, changing that spelling changes the name written for this value.
        /// </summary>
        private string _warehouse_Code;

        public string Barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }

        public string CateCode
        {
            get { return _cate_code; }
            set { _cate_code = value; }
        }

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public string GoodsTitle
        {
            get { return _goods_title; }
            set { _goods_title = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public decimal? MiniInPrice
        {
            get { return _mini_in_price; }
            set { _mini_in_price = value; }
        }

        public decimal? MiniPrice
        {
            get { return _mini_price; }
            set { _mini_price = value; }
        }

        public int? MiniSale
        {
            get { return _mini_sale; }
            set { _mini_sale = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public int? Sale
        {
            get { return _sale; }
            set { _sale = value; }
        }

        public int? SaleByZero
        {
            get { return _sale_byzero; }
            set { _sale_byzero = value; }
        }

        public string SaleSize
        {
            get { return _sale_size; }
            set { _sale_size = value; }
        }

        public string Spell
        {
            get { return _spell; }
            set { _spell = value; }
        }

        public int? Stop
        {
            get { return _stop; }
            set { _stop = value; }
        }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_Code; }
            set { _warehouse_Code = value; }
        }
    }

    /// <summary>
    /// Categories form a tree only through matching code strings: ParentCateCode holds the CateCode
    /// of another row, and no object reference links them. Nothing in the type checks that the
    /// parent code exists or that it differs from the row's own CateCode.
    /// </summary>
    [Serializable]
    public class TWGoodsCategory
    {
        private string _cate_code;
        private string _cate_title;
        private string _first_letter;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// IsChanged and IsDeleted are bool? here, while TWGoodsOut and TWGoodsOutDetail declare
        /// members with the same names as strings. Copying between these types needs a conversion,
        /// not a plain assignment.
        /// </summary>
        private bool? _isChanged;
        private bool? _isDeleted;
        private string _parent_cate_code;

        public string CateCode
        {
            get { return _cate_code; }
            set { _cate_code = value; }
        }

        public string CateTitle
        {
            get { return _cate_title; }
            set { _cate_title = value; }
        }

        public string FirstLetter
        {
            get { return _first_letter; }
            set { _first_letter = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool? IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        public bool? IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        public string ParentCateCode
        {
            get { return _parent_cate_code; }
            set { _parent_cate_code = value; }
        }
    }

    /// <summary>
    /// An incoming-stock header. InMoney is stored as given; nothing here sums it from
    /// TWGoodsInDetail lines, so changing a line's price or quantity does not change this total.
    /// </summary>
    [Serializable]
    public class TWGoodsIn
    {
        private string _creater;
        private string _hotel_code;
        private int? _id;
        private string _in_code;
        private decimal? _in_money;
        private DateTime? _in_time;
        private string _in_type;
        private string _operator;
        private decimal? _rebate;
        private string _remark;
        private string _supplier_code;
        private string _warehouse_code;
        /// <summary>
        /// WhereBegintime and WhereEndtime are two more DateTime? members, stored and serialized
        /// alongside InTime like every other field. No code here compares them with InTime.
        /// </summary>
        private DateTime? _where_begintime;
        private DateTime? _where_endtime;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InCode
        {
            get { return _in_code; }
            set { _in_code = value; }
        }

        public decimal? InMoney
        {
            get { return _in_money; }
            set { _in_money = value; }
        }

        public DateTime? InTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public string InType
        {
            get { return _in_type; }
            set { _in_type = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public decimal? Rebate
        {
            get { return _rebate; }
            set { _rebate = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string SupplierCode
        {
            get { return _supplier_code; }
            set { _supplier_code = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }

        public DateTime? WhereBegintime
        {
            get { return _where_begintime; }
            set { _where_begintime = value; }
        }

        public DateTime? WhereEndtime
        {
            get { return _where_endtime; }
            set { _where_endtime = value; }
        }
    }

    /// <summary>
    /// A line of incoming stock. The values it shares with TWGoodsIn are InCode, HotelCode and
    /// WarehouseCode, and no reference or list joins the two types.
    /// </summary>
    [Serializable]
    public class TWGoodsInDetail
    {
        private string _goods_code;
        /// <summary>
        /// GoodsNum and OutNum are both double?, while InPrice is decimal?. A line value is found
        /// by unwrapping and casting, for example (decimal)GoodsNum.Value * InPrice.Value.
        /// </summary>
        private double? _goods_num;
        private string _hotel_code;
        private int? _id;
        private string _in_code;
        private decimal? _in_price;
        private double? _out_num;
        private string _warehouse_code;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public double? GoodsNum
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InCode
        {
            get { return _in_code; }
            set { _in_code = value; }
        }

        public decimal? InPrice
        {
            get { return _in_price; }
            set { _in_price = value; }
        }

        public double? OutNum
        {
            get { return _out_num; }
            set { _out_num = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }
    }

    /// <summary>
    /// An outgoing-stock header. OutPrice is the only non-nullable value member, so a new instance
    /// reads 0 there and can never report it as unset. The remaining numbers are int?, long? or
    /// decimal? and start as null.
    /// </summary>
    [Serializable]
    public class TWGoodsOut
    {
        private string _creater;
        private string _dept_code;
        private string _hotel_code;
        private int? _id;
        private int? _module_code;
        /// <summary>
        /// Strings here, whereas TWGoodsCategory keeps members with these names as bool?.
        /// </summary>
        private string _isChanged;
        private string _isDeleted;
        private string _operator;
        private string _out_code;
        /// <summary>
        /// A plain decimal that defaults to 0. Assigning a decimal? into it needs .Value or
        /// GetValueOrDefault, and .Value throws InvalidOperationException on null.
        /// </summary>
        private decimal _out_price;
        private DateTime? _out_time;
        private string _out_type;
        private string _out_warehouse_code;
        private decimal? _rebate;
        /// <summary>
        /// A long?, unlike the int? Id, so an int converts into it implicitly, but a value copied
        /// from it back into an int needs an explicit cast.
        /// </summary>
        private long? _related_no;
        private string _remark;
        private int? _state;
        private string _supplier_code;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string DeptCode
        {
            get { return _dept_code; }
            set { _dept_code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        public string IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string OutCode
        {
            get { return _out_code; }
            set { _out_code = value; }
        }

        public decimal OutPrice
        {
            get { return _out_price; }
            set { _out_price = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string OutType
        {
            get { return _out_type; }
            set { _out_type = value; }
        }

        public string OutWarehouseCode
        {
            get { return _out_warehouse_code; }
            set { _out_warehouse_code = value; }
        }

        public decimal? Rebate
        {
            get { return _rebate; }
            set { _rebate = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string SupplierCode
        {
            get { return _supplier_code; }
            set { _supplier_code = value; }
        }

        public int? ModuleCode
        {
            get { return _module_code; }
            set { _module_code = value; }
        }

        public long? RelatedNo
        {
            get { return _related_no; }
            set { _related_no = value; }
        }

        public int? State
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    /// <summary>
    /// A line of outgoing stock, tied to TWGoodsOut only by OutCode and HotelCode. OutMoney is
    /// stored, not derived, so setting OutPrice or a quantity leaves OutMoney as it was.
    /// </summary>
    [Serializable]
    public class TWGoodsOutDetail
    {
        private string _goods_code;
        /// <summary>
        /// GoodsNum is decimal? here, while TWAllotDetail and TWGoodsInDetail use double?. OutNum
        /// in this same class is double?. Moving a value between them needs an explicit cast, and a
        /// double may carry binary rounding (0.1 is not exact) into the decimal.
        /// </summary>
        private decimal? _goods_num;
        private string _hotel_code;
        private int? _id;
        private string _isChanged;
        private string _out_code;
        private decimal? _out_money;
        private double? _out_num;
        private decimal? _out_price;
        private string _related_detail_no;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public decimal? GoodsNum
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        public string OutCode
        {
            get { return _out_code; }
            set { _out_code = value; }
        }

        public decimal? OutMoney
        {
            get { return _out_money; }
            set { _out_money = value; }
        }

        public double? OutNum
        {
            get { return _out_num; }
            set { _out_num = value; }
        }

        public decimal? OutPrice
        {
            get { return _out_price; }
            set { _out_price = value; }
        }

        public string RelatedDetailNo
        {
            get { return _related_detail_no; }
            set { _related_detail_no = value; }
        }
    }

    /// <summary>
    /// A stock level per goods code and warehouse. MiniSale and SaleByZero repeat the names used in
    /// TWGoods but are separate fields in a separate object, so a change in one class is not seen
    /// in the other.
    /// </summary>
    [Serializable]
    public class TWGoodsStore
    {
        private string _goods_code;
        private string _hotel_code;
        private int? _id;
        private int? _mini_sale;
        private int? _sale_by_zero;
        /// <summary>
        /// StoreNum is double? and TotalAmount is decimal?. An average cost per unit needs a cast
        /// and a check for zero: TotalAmount 50 over StoreNum 4 gives 12.5, and a StoreNum of 0
        /// throws DivideByZeroException once cast to decimal.
        /// </summary>
        private double? _store_num;
        private decimal? _total_amount;
        private string _warehouse_code;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? MiniSale
        {
            get { return _mini_sale; }
            set { _mini_sale = value; }
        }

        public int? SaleByZero
        {
            get { return _sale_by_zero; }
            set { _sale_by_zero = value; }
        }

        public double? StoreNum
        {
            get { return _store_num; }
            set { _store_num = value; }
        }

        public decimal? TotalAmount
        {
            get { return _total_amount; }
            set { _total_amount = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }
    }

    /// <summary>
    /// One of the few types here without a HotelCode member. It holds only an id, a code and a
    /// title, and TWGoods.UnitCode carries matching code strings.
    /// </summary>
    [Serializable]
    public class TWGoodsUnit
    {
        private int? _id;
        private string _unit_code;
        private string _unit_title;

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string UnitCode
        {
            get { return _unit_code; }
            set { _unit_code = value; }
        }

        public string UnitTitle
        {
            get { return _unit_title; }
            set { _unit_title = value; }
        }
    }

    /// <summary>
    /// A header with an int? VoucherType and a warehouse code. Nothing in the type gives meaning to
    /// particular VoucherType values.
    /// </summary>
    [Serializable]
    public class TWLossOverflow
    {
        private string _hotel_code;
        private int? _id;
        private int? _voucher_type;
        private string _warehouse_code;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? VoucherType
        {
            get { return _voucher_type; }
            set { _voucher_type = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }
    }

    /// <summary>
    /// Holds only a goods code, an id and a double? Num. No field names a header or warehouse, and
    /// no rule here fixes the sign of Num.
    /// </summary>
    [Serializable]
    public class TWLossOverflowDetail
    {
        private string _goods_code;
        private int? _id;
        private double? _num;

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public double? Num
        {
            get { return _num; }
            set { _num = value; }
        }
    }

    /// <summary>
    /// A sale row whose Id is long?, unlike the int? ids of most types in this namespace. Cost and
    /// Price are decimal? and Num is double?, so a line total needs an explicit cast.
    /// </summary>
    [Serializable]
    public class TWSale
    {
        private decimal? _cost;
        private string _goods_code;
        private string _hotel_code;
        private long? _id;
        private double? _num;
        private decimal? _price;
        private string _remark;
        private DateTime? _sale_time;
        private string _seller;
        private string _warehouse_code;
        /// <summary>
        /// WhereBegintime and WhereEndtime are plain DateTime? members, stored and serialized like
        /// SaleTime, and no code here compares them.
        /// </summary>
        private DateTime? _where_begintime;
        private DateTime? _where_endtime;

        public decimal? Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        public string GoodsCode
        {
            get { return _goods_code; }
            set { _goods_code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public double? Num
        {
            get { return _num; }
            set { _num = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public DateTime? SaleTime
        {
            get { return _sale_time; }
            set { _sale_time = value; }
        }

        public string Seller
        {
            get { return _seller; }
            set { _seller = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }

        public DateTime? WhereBegintime
        {
            get { return _where_begintime; }
            set { _where_begintime = value; }
        }

        public DateTime? WhereEndtime
        {
            get { return _where_endtime; }
            set { _where_endtime = value; }
        }
    }

    /// <summary>
    /// Carries a single HotelCode and no figures, so its serialized form is just that string.
    /// </summary>
    [Serializable]
    public class TWSaleTotal
    {
        private string _hotel_code;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// A transfer header holding an outgoing and an incoming warehouse code. Nothing here checks
    /// that the two codes differ or that either is set.
    /// </summary>
    [Serializable]
    public class TWStoreAllot
    {
        private string _creater;
        private string _hotel_code;
        private int? _id;
        private string _in_ware_code;
        private string _out_ware_code;

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InWareCode
        {
            get { return _in_ware_code; }
            set { _in_ware_code = value; }
        }

        public string OutWareCode
        {
            get { return _out_ware_code; }
            set { _out_ware_code = value; }
        }
    }

    /// <summary>
    /// A supplier record made of strings plus an int? Stop. Contact values such as Tel and Fax are
    /// free text and are not checked for format.
    /// </summary>
    [Serializable]
    public class TWSupplier
    {
        private string _address;
        private string _fax;
        private string _hotel_code;
        private int? _id;
        private string _linkman;
        private string _remark;
        private int? _stop;
        private string _supplier_code;
        private string _supplier_title;
        private string _tel;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Fax
        {
            get { return _fax; }
            set { _fax = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Linkman
        {
            get { return _linkman; }
            set { _linkman = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public int? Stop
        {
            get { return _stop; }
            set { _stop = value; }
        }

        public string SupplierCode
        {
            get { return _supplier_code; }
            set { _supplier_code = value; }
        }

        public string SupplierTitle
        {
            get { return _supplier_title; }
            set { _supplier_title = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }
    }

    /// <summary>
    /// Has no Id member; InitialId is a string. The six amounts are independent decimal? fields.
    /// InitialBalance is stored like the rest and not computed from them. A sum built with +
    /// becomes null as soon as one amount is null.
    /// </summary>
    [Serializable]
    public class TWSupplierSchedule
    {
        private DateTime? _create_time;
        private string _hotel_code;
        private decimal? _initial_amount;
        private decimal? _initial_balance;
        private string _initial_id;
        private decimal? _payment_amount;
        private decimal? _purchase_amount;
        private decimal? _return_amount;
        private string _supplier_code;
        private decimal? _supplier_refund;

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public decimal? InitialAmount
        {
            get { return _initial_amount; }
            set { _initial_amount = value; }
        }

        public decimal? InitialBalance
        {
            get { return _initial_balance; }
            set { _initial_balance = value; }
        }

        public string InitialId
        {
            get { return _initial_id; }
            set { _initial_id = value; }
        }

        public decimal? PaymentAmount
        {
            get { return _payment_amount; }
            set { _payment_amount = value; }
        }

        public decimal? PurchaseAmount
        {
            get { return _purchase_amount; }
            set { _purchase_amount = value; }
        }

        public decimal? ReturnAmount
        {
            get { return _return_amount; }
            set { _return_amount = value; }
        }

        public string SupplierCode
        {
            get { return _supplier_code; }
            set { _supplier_code = value; }
        }

        public decimal? SupplierRefund
        {
            get { return _supplier_refund; }
            set { _supplier_refund = value; }
        }
    }

    /// <summary>
    /// Price is decimal? and CreateTime is DateTime?; the remaining members are free strings. Code
    /// and SupplierCode are separate fields with no link between them in this type.
    /// </summary>
    [Serializable]
    public class TWUnitAccount
    {
        private string _bank_code;
        private string _business_type;
        private string _code;
        private string _creater;
        private DateTime? _create_time;
        private string _hotel_code;
        private int? _id;
        private decimal? _price;
        private string _supplier_code;

        public string BankCode
        {
            get { return _bank_code; }
            set { _bank_code = value; }
        }

        public string BusinessType
        {
            get { return _business_type; }
            set { _business_type = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string SupplierCode
        {
            get { return _supplier_code; }
            set { _supplier_code = value; }
        }
    }

    /// <summary>
    /// Stop and Temp are int? members whose values are not interpreted here. A new instance has
    /// both null, not 0.
    /// </summary>
    [Serializable]
    public class TWWarehouse
    {
        private string _hotel_code;
        private int? _id;
        private int? _stop;
        private int? _temp;
        private string _warehouse_code;
        private string _warehouse_title;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? Stop
        {
            get { return _stop; }
            set { _stop = value; }
        }

        public int? Temp
        {
            get { return _temp; }
            set { _temp = value; }
        }

        public string WarehouseCode
        {
            get { return _warehouse_code; }
            set { _warehouse_code = value; }
        }

        public string WarehouseTitle
        {
            get { return _warehouse_title; }
            set { _warehouse_title = value; }
        }
    }
}
