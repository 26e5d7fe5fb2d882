namespace MELREVIO.Server.Common
{
    /// <summary>Whose balance a unit-account row belongs to (t_h_unit_account.accounts_type).</summary>
    public enum AccountTypeEnum
    {
        CustomerBalance = 1,
        GroupBalance = 2,
        ProtocolBalance = 3,
        MediatorBalance = 4
    }

    /// <summary>Kind of money movement on a unit account (money_type).</summary>
    public enum MoneyTypeEnum
    {
        Recharge = 1,
        Refund = 2,
        OtherPayment = 3
    }

    /// <summary>Direction of an "other payment" on a unit account (transaction_mode).</summary>
    public enum TransactionModeEnum
    {
        DepositCash = 1,
        PayCash = 2
    }

    /// <summary>Module that issued a goods-out bill (t_w_goods_out.module_code); F is the front desk.</summary>
    public enum ModuleCodeEnums
    {
        F = 1
    }

    /// <summary>State of a bill (t_w_goods_out.state).</summary>
    public enum BillStateEnum
    {
        Open = 0,
        Checkout = 1
    }

    /// <summary>Print templates the server fills.</summary>
    public enum EmPrintTemplateType
    {
        ChangeRoomPrint = 1,
        DepositForChangeRoomPrint = 2,
        GroupPrint = 3,
        MoneyGetPrint = 4
    }

    /// <summary>Where a print document's data comes from (PrintDocumentS.PrintDataSourceType).</summary>
    public static class PrintDataSourceType
    {
        public const string MELREVIO = "MELREVIO";
    }

    /// <summary>Output form of a print document (PrintDocumentS.PrintDocumentType).</summary>
    public static class PrintDocumentType
    {
        public const string Pdf = "Pdf";
        public const string A4 = "A4";
    }

    /// <summary>A string-coded state: compare through Value.</summary>
    public class CodeValue
    {
        public CodeValue(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>Sale state of a room (t_r_room.sale_state).</summary>
    public static class RoomSaleStateEnum
    {
        public static readonly CodeValue UnSold = new CodeValue("0");
        public static readonly CodeValue SoldOut = new CodeValue("1");
        public static readonly CodeValue Locked = new CodeValue("2");
        public static readonly CodeValue HallOpen = new CodeValue("3");
        public static readonly CodeValue Maintenance = new CodeValue("4");
        public static readonly CodeValue Internal = new CodeValue("5");
    }

    /// <summary>Business status of a room as the room queries give it (room_status = t_r_room.room_state_code).</summary>
    public static class RoomBusinessStatusEnum
    {
        public static readonly CodeValue Using = new CodeValue("OC");
        public static readonly CodeValue Waiting = new CodeValue("OD");
        public static readonly CodeValue WaitCheckIn = new CodeValue("YD");
        public static readonly CodeValue Booking = new CodeValue("YD");
        public static readonly CodeValue Repair = new CodeValue("OO");
        public static readonly CodeValue Repairing = new CodeValue("OS");
        public static readonly CodeValue ExpectedLeave = new CodeValue("C_H_32");
        public static readonly CodeValue Stealing = new CodeValue("TZ");
        public static readonly CodeValue Thief = new CodeValue("TZ");
    }
}
