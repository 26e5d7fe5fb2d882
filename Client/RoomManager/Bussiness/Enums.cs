namespace RoomManager
{
    /// <summary>The kind of stay a room-type availability check is made for (CheckInRoomPara._checkin_type).</summary>
    public enum EnumCheckInType
    {
        /// <summary>A check-in: the rooms themselves are checked too.</summary>
        CheckIn = 1,
        /// <summary>A booking.</summary>
        Destine = 2,
        /// <summary>A stay extension.</summary>
        Long = 3
    }

    /// <summary>How a stay is priced, as the order's _standard_type holds it.</summary>
    public enum EnumPriceType
    {
        PriceByDay = 1,
        PriceByHour = 2,
        PriceByPro = 3
    }

    /// <summary>A room's business attribute; a room with any attribute other than No is highlighted in room management.</summary>
    public enum BusinessAttr
    {
        No
    }
}
