namespace Common
{
    /// <summary>
    /// 入住办理方式
    /// </summary>
    public enum CheckIntype
    {
        /// <summary>普通入住</summary>
        Standard,
        /// <summary>预订转入住（会员）</summary>
        Reserve_member,
        /// <summary>团队入住</summary>
        TeamIn_group,
        /// <summary>构造会员入住</summary>
        CtorIn_member,
        /// <summary>团队预订转入住</summary>
        ReTeamIn_group
    }
}
