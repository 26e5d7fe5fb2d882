// Data types of Model.WWarehouseService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.WWarehouseService
{
    [DataContract(Name = "PutInOutDetailReport", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class PutInOutDetailReport
    {
        /// <summary>
        /// No DataMember sets a Name, so each property name is its member name on the wire and must
        /// keep its exact underscores and case. This type and the other two report types use the
        /// Hotel models data contract namespace rather than the Depot one. _id is long? here, while
        /// other types use int? or string; each must be able to hold what the server writes.
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

        [DataMember]
        public string _warehouse_title { get; set; }

        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public string _goods_title { get; set; }

        [DataMember]
        public string _unit_code { get; set; }

        /// <summary>
        /// Quantities in these types are double?, and prices and amounts are decimal?. decimal
        /// keeps values such as 0.1 exact, which double does not, so money values should not be
        /// moved into double.
        /// </summary>
        [DataMember]
        public double? _goods_num { get; set; }

        [DataMember]
        public decimal? _in_price { get; set; }

        [DataMember]
        public decimal? _out_price { get; set; }

        [DataMember]
        public decimal? _out_money { get; set; }

        /// <summary>
        /// A member missing from the reply leaves its property at the default, which is null for
        /// every nullable member here. Readers must therefore treat null as not supplied.
        /// </summary>
        [DataMember]
        public DateTime? _time { get; set; }
    }

    [DataContract(Name = "PutInOutSummaryReport", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class PutInOutSummaryReport
    {
        /// <summary>
        /// Summary rows carry no _id, prices or time. They hold only _goods_num and _total_money
        /// beside the goods, unit and warehouse fields.
        /// </summary>
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public string _goods_title { get; set; }

        [DataMember]
        public string _unit_code { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

        [DataMember]
        public string _warehouse_title { get; set; }

        [DataMember]
        public double? _goods_num { get; set; }

        [DataMember]
        public decimal? _total_money { get; set; }
    }

    [DataContract(Name = "ReportInPutParStore", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class ReportInPutParStore
    {
        /// <summary>
        /// These members use PascalCase names without underscores. With no Order set, the
        /// serializer writes members alphabetically, so declaration order has no effect on the
        /// wire. Each member is nullable and may be left unset.
        /// </summary>
        [DataMember]
        public DateTime? EndTime { get; set; }

        [DataMember]
        public string GoodsName { get; set; }

        [DataMember]
        public string HotelCode { get; set; }

        [DataMember]
        public DateTime? StartTime { get; set; }

        [DataMember]
        public string WareHouseCode { get; set; }
    }

    [DataContract(Name = "TWAllotDetail", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWAllotDetail
    {
        /// <summary>
        /// A detail line carries no warehouse code. In the SaveWStoreAllot message, the only
        /// warehouse codes are _in_ware_code and _out_ware_code on TWStoreAllot.
        /// </summary>
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public double? _goods_num { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

    }

    [DataContract(Name = "TWGoods", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoods
    {
        /// <summary>
        /// TWGoods is the argument of SearchWGoods, UpdateWGoods, SaveWGoods_in and
        /// SelectTWGoodsStore.
        /// </summary>
        [DataMember]
        public string _cate_code { get; set; }

        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public string _goods_title { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        /// <summary>
        /// _sale_byzero is spelled differently from TWGoodsStore._sale_by_zero. Each name must stay
        /// as written to bind to its own server type.
        /// </summary>
        [DataMember]
        public int? _sale_byzero { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _unit_code { get; set; }

        /// <summary>
        /// This name has a capital C, unlike _warehouse_code in the other types. XML names are case
        /// sensitive, so lowercasing it would leave the value unread.
        /// </summary>
        [DataMember]
        public string _warehouse_Code { get; set; }

        [DataMember]
        public string _barcode { get; set; }

        [DataMember]
        public decimal? _mini_in_price { get; set; }

        [DataMember]
        public decimal? _mini_price { get; set; }

        [DataMember]
        public int? _mini_sale { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _sale { get; set; }

        [DataMember]
        public string _sale_size { get; set; }

        [DataMember]
        public int? _stop { get; set; }
    }

    [DataContract(Name = "TWGoodsCategory", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsCategory
    {
        [DataMember]
        public string _cate_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _cate_title { get; set; }

        [DataMember]
        public string _first_letter { get; set; }

        /// <summary>
        /// _isChanged and _isDeleted are bool?, unlike the int? _stop members in TWGoods,
        /// TWSupplier and TWWarehouse.
        /// </summary>
        [DataMember]
        public bool? _isChanged { get; set; }

        [DataMember]
        public bool? _isDeleted { get; set; }

        [DataMember]
        public string _parent_cate_code { get; set; }

    }

    [DataContract(Name = "TWGoodsIn", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsIn
    {
        /// <summary>
        /// _id is a string in TWGoodsIn, whereas TWGoods and TWGoodsCategory use int?. Ids are not
        /// interchangeable across these types without conversion.
        /// </summary>
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _in_code { get; set; }

        [DataMember]
        public decimal? _in_money { get; set; }

        [DataMember]
        public DateTime? _in_time { get; set; }

        [DataMember]
        public string _in_type { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public decimal? _rebate { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

        /// <summary>
        /// _where_begintime and _where_endtime sit beside the record's own fields. Every TWGoodsIn
        /// sent carries them, including the one SaveWGoodsIn sends, with null when unset.
        /// SearchWGoodsIn and QueryWGoodsIn take this same type.
        /// </summary>
        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }
    }

    [DataContract(Name = "TWGoodsInDetail", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsInDetail
    {
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public double? _goods_num { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _in_code { get; set; }

        [DataMember]
        public decimal? _in_price { get; set; }

        /// <summary>
        /// _out_num is a second double? quantity next to _goods_num on the same detail line.
        /// </summary>
        [DataMember]
        public double? _out_num { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }
    }

    [DataContract(Name = "TWGoodsStore", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsStore
    {
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _mini_sale { get; set; }

        [DataMember]
        public int? _sale_by_zero { get; set; }

        [DataMember]
        public double? _store_num { get; set; }

        /// <summary>
        /// _total_amount is decimal? while _store_num is double?, so an amount and a count on the
        /// same row use different numeric types.
        /// </summary>
        [DataMember]
        public decimal? _total_amount { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }
    }

    [DataContract(Name = "TWGoodsUnit", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWGoodsUnit
    {
        /// <summary>
        /// Only three string members, and _id is a string here as well.
        /// </summary>
        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _unit_code { get; set; }

        [DataMember]
        public string _unit_title { get; set; }

    }

    [DataContract(Name = "TWLossOverflow", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWLossOverflow
    {
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        /// <summary>
        /// _voucher_type is an int? and nothing in this type restricts its values.
        /// </summary>
        [DataMember]
        public int? _voucher_type { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

    }

    [DataContract(Name = "TWLossOverflowDetail", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWLossOverflowDetail
    {
        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        /// <summary>
        /// Detail rows carry only goods code, id and _num, with no hotel or warehouse code. Those
        /// travel on the TWLossOverflow header in the same SaveWLossOverflow call.
        /// </summary>
        [DataMember]
        public double? _num { get; set; }

    }

    [DataContract(Name = "TWSale", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWSale
    {
        [DataMember]
        public decimal? _cost { get; set; }

        [DataMember]
        public string _goods_code { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// _id is long? here, as in PutInOutDetailReport, and TWSale also has the _where_begintime
        /// and _where_endtime pair. SearchWSale converts its rows into WSale, an empty partial
        /// class with no data contract attributes.
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public double? _num { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public DateTime? _sale_time { get; set; }

        [DataMember]
        public string _seller { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }
    }

    [DataContract(Name = "TWStoreAllot", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWStoreAllot
    {
        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// _id is int? on the allot header. _in_ware_code and _out_ware_code are plain strings, and
        /// nothing here requires them to differ.
        /// </summary>
        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _in_ware_code { get; set; }

        [DataMember]
        public string _out_ware_code { get; set; }

    }

    [DataContract(Name = "TWSupplier", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWSupplier
    {
        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _fax { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// TWSupplier is both the argument and the result element of SearchWSupplier, and it is
        /// also the argument of UpdateWSupplier.
        /// </summary>
        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _linkman { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _stop { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }

        [DataMember]
        public string _supplier_title { get; set; }

        [DataMember]
        public string _tel { get; set; }
    }

    [DataContract(Name = "TWUnitAccount", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWUnitAccount
    {
        /// <summary>
        /// TWUnitAccount travels alone in SaveWUnitAccount and alongside goods documents in
        /// SaveWGoodsIn, SaveWGoodsOut and SaveWGoods_in. It is also the argument of
        /// SelectTWAccountsPayable. Model.ViewModel.TWUnitAccount, used by
        /// UpdateAndSaveHBankAccount, is a different type.
        /// </summary>
        [DataMember]
        public string _bank_code { get; set; }

        [DataMember]
        public string _business_type { get; set; }

        [DataMember]
        public string _code { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _supplier_code { get; set; }
    }

    [DataContract(Name = "TWWarehouse", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Depot")]
    public partial class TWWarehouse
    {
        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        /// <summary>
        /// _temp and _stop are int? members, and nothing in these types limits their values.
        /// </summary>
        [DataMember]
        public int? _temp { get; set; }

        [DataMember]
        public string _warehouse_code { get; set; }

        [DataMember]
        public string _warehouse_title { get; set; }

        [DataMember]
        public int? _stop { get; set; }
    }

    public partial class WSale
    {
    }
}
