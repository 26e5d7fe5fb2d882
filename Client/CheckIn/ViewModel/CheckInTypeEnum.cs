namespace CheckIn.ViewModel
{
    /// <summary>开房方式: the values of CheckInNewVM.CheckInType (the stay kind the room price is looked up for).</summary>
    public enum CheckInTypeEnum
    {
        /// <summary>全日房</summary>
        CheckNormal = 1,
        /// <summary>钟点房</summary>
        CheckFanHour = 2,
        /// <summary>特殊房价</summary>
        CheckFanSpecailPrice = 3,
        /// <summary>免费房</summary>
        CheckFanFree = 4
    }
}
