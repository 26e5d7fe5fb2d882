namespace MELREVIO.Server.Common.Enums
{
    /// <summary>t_h_user.forbidden</summary>
    public enum ForbiddenFlag : short { 发布 = 0, 禁用 = 1 }
    /// <summary>t_h_user.sex</summary>
    public enum HUserSexType : short { 女 = 0, 男 = 1 }
    /// <summary>t_h_user.salesman</summary>
    public enum HUserSalesmanType : short { 未选中 = 0, 选中 = 1 }
    /// <summary>t_h_user.allow_manual_price</summary>
    public enum HUserAllowManualPriceType : short { 不允许 = 0, 允许 = 1 }
    /// <summary>t_h_user_role.is_link_role</summary>
    public enum HUserRoleLinkType : short { 否 = 0, 是 = 1 }
    /// <summary>t_h_user_hotel.isdefault</summary>
    public enum HUserHotelIsDefaultType : short { 否 = 0, 是 = 1 }
    /// <summary>is_link of hotels and users</summary>
    public enum HHotelIsLink { 单店 = 0, 连锁 = 1 }
}
