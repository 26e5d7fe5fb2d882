namespace MELREVIO.Server.Common
{
    /// <summary>
    /// The kind of a check-in: walk-in, from a reservation, group, pre-authorised, ….
    /// CheckInNew and Checkin test one kind under more than one name, and the check-in window sends the
    /// kinds under its own names (CtorIn_member, Reserve_member, TeamIn_group, ReTeamIn_group, Standard):
    /// those names are kept last, each with the value of its kind.
    /// </summary>
    public enum CheckIntype
    {
        ALLGROUP,
        COMMON,
        PREAUTHOR,
        REGISTER,
        RESERVEVATION,
        TUANRUZHU,
        TUANWALKIN,
        YUDING,
        团单主单预订,
        团单城市预订,
        宾馆预订,
        普通入住,
        GroupCheckIn = 团单城市预订,
        PublicTransfer = 团单主单预订,
        ReceptionP = 宾馆预订,
        ReserveTogetherCheckIn = 宾馆预订,
        Standard = 普通入住,
        CtorIn_member = 普通入住,
        Reserve_member = 宾馆预订,
        TeamIn_group = 团单城市预订,
        ReTeamIn_group = 团单主单预订
    }
}
