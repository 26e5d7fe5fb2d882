namespace MELREVIO.Server.Common
{
    /// <summary>The kind of a check-in: walk-in, from a reservation, group, pre-authorised, ….</summary>
    public enum CheckIntype
    {
        ALLGROUP,
        COMMON,
        GroupCheckIn,
        PREAUTHOR,
        PublicTransfer,
        ReceptionP,
        REGISTER,
        ReserveTogetherCheckIn,
        RESERVEVATION,
        TUANRUZHU,
        TUANWALKIN,
        YUDING,
        团单主单预订,
        团单城市预订,
        宾馆预订,
        普通入住
    }
}
