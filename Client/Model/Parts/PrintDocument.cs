/*
 * Gives the print models PascalCase properties that alias their underscore fields. Every accessor
 * reads or writes its field directly, with no conversion, validation or change notification, and
 * null passes through both ways. Nearly every value is a string, so dates, amounts and counts
 * arrive already formatted by whoever fills the model. Only BreakFastPrintMode holds nullable
 * DateTime values, and only RefundPrintModelS holds a list. Each property and its field are one
 * storage slot, so a value written through either one is seen through the other.
 */
using System.Collections.Generic;

namespace Model.HotelService
{
    public partial class BasePrintModelS
    {
        /// <summary>
        /// HotelName and PrintTime alias _hotel_name and _print_time. PrintTime is a string, so the
        /// time prints exactly as the caller formatted it.
        /// </summary>
        public string HotelName { get { return _hotel_name; } set { _hotel_name = value; } }
        public string PrintTime
        {
            get { return _print_time; }
            set { _print_time = value; }
        }
    }

    public partial class RefundPrintModelS
    {
        /// <summary>
        /// Each name maps to the snake-case field made of the same words, for example IdNo to
        /// _id_no and RoomNo to _room_no. Arrival and Departure are strings, not dates.
        /// </summary>
        public string Address { get { return _address; } set { _address = value; } }
        public string Arrival { get { return _arrival; } set { _arrival = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Contacts { get { return _contacts; } set { _contacts = value; } }
        public string Customer { get { return _customer; } set { _customer = value; } }
        public string Departure { get { return _departure; } set { _departure = value; } }
        public string IdNo { get { return _id_no; } set { _id_no = value; } }
        public string InStandard { get { return _in_standard; } set { _in_standard = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        public string Price { get { return _price; } set { _price = value; } }
        public string RoomNo { get { return _room_no; } set { _room_no = value; } }
        public string RoomType { get { return _room_type; } set { _room_type = value; } }
        public string Team { get { return _team; } set { _team = value; } }
        /// <summary>
        /// The getter returns the list reference itself, so adding a line through it changes the
        /// model's list. A set replaces the reference, null included, without copying.
        /// </summary>
        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }
    }

    public partial class BreakFastPrintMode
    {
        public string Creater { get { return _creater; } set { _creater = value; } }
        public string GuestName { get { return _guest_name; } set { _guest_name = value; } }
        /// <summary>
        /// InTime and OutTime are the only DateTime? values among these print models, so their
        /// display format is left to whoever shows them, and a null stays null.
        /// </summary>
        public System.DateTime? InTime { get { return _in_time; } set { _in_time = value; } }
        public System.DateTime? OutTime { get { return _out_time; } set { _out_time = value; } }
        public string Remark { get { return _remark; } set { _remark = value; } }
        public string RoomNo { get { return _room_no; } set { _room_no = value; } }
    }

    public partial class CheckInPrintModelS
    {
        public string Address { get { return _address; } set { _address = value; } }
        public string CardID { get { return _card_id; } set { _card_id = value; } }
        public string CardType { get { return _card_type; } set { _card_type = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        /// <summary>
        /// CheckInPrintModelS calls the guest ClientName, while the refund and collection models
        /// use Name; each alias goes to its own class's field.
        /// </summary>
        public string ClientName { get { return _client_name; } set { _client_name = value; } }
        public string ClientTel { get { return _client_tel; } set { _client_tel = value; } }
        public string Company { get { return _company; } set { _company = value; } }
        public string Customer { get { return _customer; } set { _customer = value; } }
        public string InStandard { get { return _in_standard; } set { _in_standard = value; } }
        public string Mediation { get { return _mediation; } set { _mediation = value; } }
        /// <summary>
        /// PublicPay is a string like every other value here, so any amount it holds prints exactly
        /// as the caller wrote it.
        /// </summary>
        public string PublicPay { get { return _public_pay; } set { _public_pay = value; } }
        public string Remark { get { return _remark; } set { _remark = value; } }
        public string RoomNo { get { return _room_no; } set { _room_no = value; } }
        public string RoomType { get { return _room_type; } set { _room_type = value; } }
        public string Sex { get { return _sex; } set { _sex = value; } }
        public string TeamName { get { return _team_name; } set { _team_name = value; } }
    }

    public partial class CollectionPrintModelS
    {
        public string Address { get { return _address; } set { _address = value; } }
        public string Arrival { get { return _arrival; } set { _arrival = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Contacts { get { return _contacts; } set { _contacts = value; } }
        /// <summary>
        /// Custonmer aliases _custonmer, a different field name from the _customer behind
        /// RefundPrintModelS.Customer, so values moved between the two models cannot be matched by
        /// name.
        /// </summary>
        public string Custonmer { get { return _custonmer; } set { _custonmer = value; } }
        public string Departure { get { return _departure; } set { _departure = value; } }
        public string IdNo { get { return _id_no; } set { _id_no = value; } }
        public string InStandard { get { return _in_standard; } set { _in_standard = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        public string Price { get { return _price; } set { _price = value; } }
        public string Remark { get { return _remark; } set { _remark = value; } }
        public string RoomNo { get { return _room_no; } set { _room_no = value; } }
        public string RoomType { get { return _room_type; } set { _room_type = value; } }
        public string Team { get { return _team; } set { _team = value; } }
    }

    public partial class DepositPrintModelS
    {
        /// <summary>
        /// Only DepositType gets an alias in this class.
        /// </summary>
        public string DepositType { get { return _deposit_type; } set { _deposit_type = value; } }
    }

    public partial class DestinePrintModelS
    {
        public string Arrival { get { return _arrival; } set { _arrival = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        /// <summary>
        /// DayNum is a string, not a number, so it prints as given and nothing here checks or adds
        /// it.
        /// </summary>
        public string DayNum { get { return _day_num; } set { _day_num = value; } }
        public string Departure { get { return _departure; } set { _departure = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string Tel { get { return _tel; } set { _tel = value; } }
    }

    public partial class DetailBillPrintModelS
    {
        /// <summary>
        /// PublicPay and TeamName use the same names as in CheckInPrintModelS, but each class keeps
        /// its own storage.
        /// </summary>
        public string PublicPay { get { return _public_pay; } set { _public_pay = value; } }
        public string TeamName { get { return _team_name; } set { _team_name = value; } }
    }

    public partial class GoodsInPrintModelS
    {
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Comments { get { return _comments; } set { _comments = value; } }
        /// <summary>
        /// Sum, DiscountRate and Payment are strings, so an amount such as 37.50 is set already
        /// formatted and prints exactly so.
        /// </summary>
        public string DiscountRate { get { return _discount_rate; } set { _discount_rate = value; } }
        public string InDepot { get { return _in_depot; } set { _in_depot = value; } }
        public string InDepotTime { get { return _in_depot_time; } set { _in_depot_time = value; } }
        public string Manager { get { return _manager; } set { _manager = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string Payment { get { return _payment; } set { _payment = value; } }
        public string Sum { get { return _sum; } set { _sum = value; } }
        public string Supplier { get { return _supplier; } set { _supplier = value; } }
    }

    public partial class ParkingTicketPrintModelS
    {
        public string CarNo { get { return _car_no; } set { _car_no = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string ParkingLot { get { return _parking_lot; } set { _parking_lot = value; } }
        public string ParkingNo { get { return _parking_no; } set { _parking_no = value; } }
        /// <summary>
        /// ParkingRate, PointTime and RegisterTime are strings as well; nothing is parsed or
        /// range-checked when they are set.
        /// </summary>
        public string ParkingRate { get { return _parking_rate; } set { _parking_rate = value; } }
        public string PointTime { get { return _point_time; } set { _point_time = value; } }
        public string RegisterTime { get { return _register_time; } set { _register_time = value; } }
        public string RoomNo { get { return _room_no; } set { _room_no = value; } }
    }

    public partial class PointsRedeemPrintModelS
    {
        public string CardID { get { return _card_id; } set { _card_id = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Operator { get { return _operator; } set { _operator = value; } }
        public string RedeemDate { get { return _redeem_date; } set { _redeem_date = value; } }
        /// <summary>
        /// Surplus and RedeemDate are strings, kept exactly as set.
        /// </summary>
        public string Surplus { get { return _surplus; } set { _surplus = value; } }
    }

    public partial class PrePaymentPrintModelS
    {
        public string Address { get { return _address; } set { _address = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Contacts { get { return _contacts; } set { _contacts = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        /// <summary>
        /// PrePaymentPrintModelS and SettlementPrintModelS both expose PreReceivableSurplus over a
        /// _pre_receivable_surplus field, each on its own instance.
        /// </summary>
        public string PreReceivableSurplus { get { return _pre_receivable_surplus; } set { _pre_receivable_surplus = value; } }
    }

    public partial class RightCircumstancesPrintModelS
    {
        public string Arrival { get { return _arrival; } set { _arrival = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Custonmer { get { return _custonmer; } set { _custonmer = value; } }
        public string Departure { get { return _departure; } set { _departure = value; } }
        public string IdNo { get { return _id_no; } set { _id_no = value; } }
        public string InStandard { get { return _in_standard; } set { _in_standard = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string OrderNo { get { return _order_no; } set { _order_no = value; } }
        public string PayWay { get { return _pay_way; } set { _pay_way = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        public string Price { get { return _price; } set { _price = value; } }
        public string Remark { get { return _remark; } set { _remark = value; } }
        public string RoomNum { get { return _room_num; } set { _room_num = value; } }
        public string Team { get { return _team; } set { _team = value; } }
    }

    public partial class RoomChangePrintModelS
    {
        /// <summary>
        /// The Current and Original pairs alias separate fields, so setting CurrentRoomNo never
        /// changes OriginalRoomNo; the printed change is only as complete as the caller makes both
        /// sides.
        /// </summary>
        public string CurrentPrice { get { return _current_price; } set { _current_price = value; } }
        public string CurrentRoomNo { get { return _current_room_no; } set { _current_room_no = value; } }
        public string CurrentRoomType { get { return _current_room_type; } set { _current_room_type = value; } }
        public string FrontTel { get { return _front_tel; } set { _front_tel = value; } }
        public string HotelAddress { get { return _hotel_address; } set { _hotel_address = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string OperationDate { get { return _operation_date; } set { _operation_date = value; } }
        public string Operator { get { return _operator; } set { _operator = value; } }
        public string OriginalPrice { get { return _original_price; } set { _original_price = value; } }
        public string OriginalRoomNo { get { return _original_room_no; } set { _original_room_no = value; } }
        public string OriginalRoomType { get { return _original_room_type; } set { _original_room_type = value; } }
        public string Reason { get { return _reason; } set { _reason = value; } }
    }

    public partial class SettlementPrintModelS
    {
        public string Address { get { return _address; } set { _address = value; } }
        public string Cashier { get { return _cashier; } set { _cashier = value; } }
        public string Contacts { get { return _contacts; } set { _contacts = value; } }
        /// <summary>
        /// Hang aliases _hang and, like the other members, takes any string or null.
        /// </summary>
        public string Hang { get { return _hang; } set { _hang = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        public string PreReceivableSurplus { get { return _pre_receivable_surplus; } set { _pre_receivable_surplus = value; } }
    }

    public partial class VipRechargePrintModelS
    {
        /// <summary>
        /// Only CardID gets an alias in this class.
        /// </summary>
        public string CardID { get { return _card_id; } set { _card_id = value; } }
    }

    public partial class VipRegistrationPrintModelS
    {
        public string Address { get { return _address; } set { _address = value; } }
        public string CardID { get { return _card_id; } set { _card_id = value; } }
        public string CardType { get { return _card_type; } set { _card_type = value; } }
        /// <summary>
        /// IDNo is written upper-case here, unlike IdNo on the refund and collection models,
        /// although each aliases a field named _id_no in its own class.
        /// </summary>
        public string IDNo { get { return _id_no; } set { _id_no = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Operator { get { return _operator; } set { _operator = value; } }
        public string Phone { get { return _phone; } set { _phone = value; } }
        /// <summary>
        /// RegistrationDate is a string, so the date prints in whatever format it was set with.
        /// </summary>
        public string RegistrationDate { get { return _registration_date; } set { _registration_date = value; } }
        public string Remark { get { return _remark; } set { _remark = value; } }
    }
}
