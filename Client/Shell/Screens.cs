/*
 * Holds the whole menu as data. Each entry names a module, the text shown and a type name, and
 * MainWindow reads All in order to build one top-level menu per module, in the order modules first
 * appear. Views are named by string, so nothing here depends on their assemblies at compile time,
 * and each type is looked up only at run time with Type.GetType. An entry's text is also the key
 * for reusing its tab and for open requests sent by text.
 */
using Common;

namespace Shell
{
    /// <summary>One menu entry: the module it is listed under, its text, and the view (or window) it opens.</summary>
    public sealed class Screen
    {
        /// <summary>
        /// Stores the three strings as given, with no checks. A ViewType that can't be loaded shows
        /// up only when MainWindow builds its menu or handles a request.
        /// </summary>
        public Screen(string module, string text, string viewType)
        {
            Module = module;
            Text = text;
            // Expected in the form "Namespace.Type, Assembly". Type.GetType loads that assembly by
            // its simple name and returns null when the type isn't found, which is what MainWindow
            // tests.
            ViewType = viewType;
        }

        /// <summary>
        /// The grouping key, compared as an exact string. Entries sharing it land under one
        /// top-level menu and one NavigtionHeaderModel, and Open checks the model whose name equals
        /// it. An entry listed after other modules still joins its module's existing menu, because
        /// the headers are kept in a dictionary.
        /// </summary>
        public string Module { get; private set; }

        /// <summary>
        /// Used three ways: as the menu item's header, as the tab header Open looks up before
        /// creating a view, and as the content that open-tab notifications must equal. Two entries
        /// with the same text would share a single tab, and a request by text would reach only the
        /// first.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>Assembly-qualified name of the view; the container creates it, so its constructor may take the container and region manager.</summary>
        public string ViewType { get; private set; }
    }

    /// <summary>
    /// The screens the main window's menu opens, in menu order. An entry whose view type cannot be loaded is
    /// shown disabled. The back-office tiles
    /// ("AddTabItemHandleHT") and the report centre ("AddTabItemHandle…") open entries by their text.
    /// </summary>
    public static class Screens
    {
        /// <summary>
        /// Used as a module name. The first report entry has this same string as its text, so a
        /// request for 报表中心 opens that entry and checks the Report module.
        /// </summary>
        public const string Report = "报表中心";
        /// <summary>
        /// Like Report, this is also the text of the first entry under it, which is the one a
        /// request by that text opens.
        /// </summary>
        public const string Backstage = "后台设置";
        /// <summary>
        /// A module name only. No entry uses it as its text.
        /// </summary>
        public const string Settings = "系统设置";

        /// <summary>
        /// The order here is menu order, both for modules and for items within each module. Each
        /// entry resolves fresh through the container: a Window type opens as a new modal dialog
        /// every time, and any other type gets one tab per text. Some types are listed under two
        /// texts, such as AddRoomTypeWindow (新增房型 and 房型设置), MemberRechargeRule, UnitMainView and
        /// IntermediaryView. When such a type is not a Window, its two texts give two separate
        /// tabs, each holding its own instance.
        /// </summary>
        public static readonly Screen[] All =
        {
            new Screen(Constants.QTYY, "房态图", "RoomManager.View.RoomStateView, RoomManager"),
            new Screen(Constants.QTYY, "房态盘", "RoomManager.View.RoomStateFWView, RoomManager"),
            new Screen(Constants.QTYY, "预订管理", "DestineManagement.View.DestineManagementView, DestineManagement"),
            new Screen(Constants.QTYY, "预订查询", "DestineManagement.View.DestineOrderManagementView, DestineManagement"),
            new Screen(Constants.QTYY, "预订房间", "DestineManagement.View.DestineRoomView, DestineManagement"),
            new Screen(Constants.QTYY, "散客入住", "CheckIn.ChildWindow.CheckInNew, CheckIn"),
            new Screen(Constants.QTYY, "订单查询", "Reception.Bussiness.OrderInquiry, Reception"),
            new Screen(Constants.QTYY, "换单管理", "Reception.ChangeOrderView.ChangeOrderManage, Reception"),
            new Screen(Constants.QTYY, "在住客人", "GuestInformation.View.CheckInGuestInfo, GuestInformation"),
            new Screen(Constants.QTYY, "早餐管理", "CheckIn.View.BreakfastManagement, CheckIn"),
            new Screen(Constants.QTYY, "停车管理", "CheckIn.View.ParkingManagement, CheckIn"),
            new Screen(Constants.QTYY, "交班", "Reception.AccountsProcessView.ShiftWindowNew, Reception"),
            new Screen(Constants.QTYY, "班次查询", "Reception.Bussiness.ShiftDateQuery, Reception"),

            new Screen(Constants.FWGL, "房间管理", "RoomManager.View.RoomManageView, RoomManager"),
            new Screen(Constants.FWGL, "团队管理", "RoomManager.View.TeamManagerView, RoomManager"),
            new Screen(Constants.FWGL, "清洁查询", "RoomManager.View.RoomCleanQueryView, RoomManager"),
            new Screen(Constants.FWGL, "房态日志", "RoomManager.View.RoomLogView, RoomManager"),
            new Screen(Constants.FWGL, "维修记录", "RoomManager.View.RepairRecordView, RoomManager"),
            new Screen(Constants.FWGL, "房态打印", "RoomManager.Views.RoomStatePrintView, RoomManager"),

            new Screen(Constants.YXGL, "会员管理", "MemberManagement.View.MainMember, MemberManagement"),
            new Screen(Constants.YXGL, "客人档案", "GuestInformation.View.MainGuest, GuestInformation"),
            new Screen(Constants.YXGL, "物品管理", "GuestInformation.View.GuestGoodsManagement, GuestInformation"),
            new Screen(Constants.YXGL, "协议单位", "CustomerManagement.View.UnitMainView, CustomerManagement"),
            new Screen(Constants.YXGL, "中介管理", "CustomerManagement.View.IntermediaryView, CustomerManagement"),
            new Screen(Constants.YXGL, "会员卡消费", "MemberManagement.View.MemberCardConsume, MemberManagement"),
            new Screen(Constants.YXGL, "会员消费", "MemberManagement.View.MemberConsume, MemberManagement"),
            new Screen(Constants.YXGL, "充值规则", "MemberManagement.View.MemberRechargeRule, MemberManagement"),
            new Screen(Constants.YXGL, "积分兑换规则", "MemberManagement.View.MemberPointExchangeRule, MemberManagement"),
            new Screen(Constants.YXGL, "会员挂失", "MemberManagement.ChildWindow.MemberLoss, MemberManagement"),
            new Screen(Constants.YXGL, "短信管理", "SmsManagement.View.SmsMainView, SmsManagement"),
            new Screen(Constants.YXGL, "短信模板", "SmsManagement.View.TemplateManageView, SmsManagement"),
            new Screen(Constants.YXGL, "群发短信", "SmsManagement.View.MassSmsView, SmsManagement"),

            new Screen(Constants.CWGL, "商品维护", "DepotManagement.Views.ProductMaintenanceView, DepotManagement"),
            new Screen(Constants.CWGL, "入库管理", "DepotManagement.Views.PutInStockView, DepotManagement"),
            new Screen(Constants.CWGL, "供应商结算", "DepotManagement.Views.SupplierSettlementView, DepotManagement"),
            new Screen(Constants.CWGL, "供应商维护", "DepotManagement.Views.SupplierMaintenanceView, DepotManagement"),
            new Screen(Constants.CWGL, "账户维护", "DepotManagement.Views.AccountMaintenanceView, DepotManagement"),
            new Screen(Constants.CWGL, "仓库维护", "DepotManagement.Views.WareHouseView, DepotManagement"),
            new Screen(Constants.CWGL, "销售统计", "DepotManagement.Views.SalesStatisticsReportView, DepotManagement"),
            new Screen(Constants.CWGL, "单位账务", "CustomerManagement.View.UnitAccountPrcessView, CustomerManagement"),
            new Screen(Constants.CWGL, "中介账务", "CustomerManagement.View.IntermediarAccountProcessView, CustomerManagement"),
            new Screen(Constants.CWGL, "单位应收查询", "CustomerManagement.View.UnitReceivablesQueryView, CustomerManagement"),
            new Screen(Constants.CWGL, "中介应收查询", "CustomerManagement.View.IntermediarReceivablesQueryView, CustomerManagement"),

            new Screen(Report, "报表中心", "Reception.View.ReportCenter, Reception"),
            new Screen(Report, "营业日报", "Reports.View.BusinessByDay, Reports"),
            new Screen(Report, "营业月报", "Reports.View.BusinessByMonth, Reports"),
            new Screen(Report, "营业时间段报表", "Reports.View.BusinessPeriodReport, Reports"),
            new Screen(Report, "营业年报", "Reports.View.BusinessReportByYear, Reports"),
            new Screen(Report, "经理日报", "Reports.View.ManagerDaily, Reports"),
            new Screen(Report, "交班明细表(已结-按订单)", "Reports.View.CheckoutShiftSchedueByOrderReport, Reports"),
            new Screen(Report, "前台业绩明细表", "Reports.View.CheckinFeatDetailReport, Reports"),
            new Screen(Report, "前台业绩汇总表", "Reports.View.CheckinFeatSummaryReport, Reports"),
            new Screen(Report, "接单员业绩汇总表", "Reports.View.ReceptionistReport, Reports"),
            new Screen(Report, "销售员-中介业绩明细表", "Reports.View.MediFeatDetailReport, Reports"),
            new Screen(Report, "销售员-中介业绩汇总表", "Reports.View.MediFeatSummaryReport, Reports"),
            new Screen(Report, "入住分析表-按渠道", "Reports.View.CheckinAnalysisByChannel, Reports"),
            new Screen(Report, "冲调报表", "Reports.View.AccountRedReport, Reports"),
            new Screen(Report, "结账汇总表", "Reports.View.AccountSummaryReport, Reports"),
            new Screen(Report, "结账明细表", "Reports.View.AccountDetailReport, Reports"),
            new Screen(Report, "会员卡消费明细表", "Reports.View.MemberCardConsumptionDetailsReport, Reports"),
            new Screen(Report, "会员卡充值明细表", "Reports.View.MemberCardRechargeDetailsReport, Reports"),
            new Screen(Report, "中介消费汇总表", "Reports.View.MediConsumeSummaryReport, Reports"),
            new Screen(Report, "中介挂账汇总表", "Reports.View.MediBillSummaryReport, Reports"),
            new Screen(Report, "单位消费汇总表", "Reports.View.UnitConsumeSummaryReport, Reports"),
            new Screen(Report, "早餐券发放日报", "Reports.View.BreakFastDayReport, Reports"),
            new Screen(Report, "早餐券发放明细表", "Reports.View.BreakFastSendReport, Reports"),
            new Screen(Report, "早餐券回收明细表", "Reports.View.BreakFastRecycleRpt, Reports"),
            new Screen(Report, "全天房订单明细表", "Reports.View.OrderByCheckinAlldayReport, Reports"),
            new Screen(Report, "特殊房订单明细表", "Reports.View.OrderByCheckinSpecialReport, Reports"),
            new Screen(Report, "钟点房订单明细表", "Reports.View.OrderByCheckinHourReport, Reports"),
            new Screen(Report, "免费房订单明细表", "Reports.View.OrderByCheckinFreeReport, Reports"),
            new Screen(Report, "今日预离订单明细表", "Reports.View.TodayYLOrder, Reports"),
            new Screen(Report, "反结订单明细表", "Reports.View.FjOrderReport, Reports"),
            new Screen(Report, "入住订单汇总表", "Reports.View.CheckInOrderTotalReport, Reports"),
            new Screen(Report, "会员结算月报", "Reports.View.MemberSettlementMonthReport, Reports"),
            new Screen(Report, "入库明细表", "Reports.View.PutInDetailReport, Reports"),
            new Screen(Report, "入库汇总表", "Reports.View.PutInSummaryReport, Reports"),
            new Screen(Report, "出库明细表", "Reports.View.PutOutDetailReport, Reports"),
            new Screen(Report, "出库汇总表", "Reports.View.PutOutSummaryReport, Reports"),
            new Screen(Report, "联号营业日报", "Reports.View.BusinessByLinkDay, Reports"),

            new Screen(Backstage, "后台设置", "Backstage.View.BackGroundHomePage, Backstage"),
            new Screen(Backstage, "用户管理", "Backstage.ReceptionistBasicInfoSet.OperatorRightsMaintenance, Backstage"),
            new Screen(Backstage, "角色管理", "Backstage.ReceptionistBasicInfoSet.LinkRoleMaintain, Backstage"),
            new Screen(Backstage, "支付方式", "Backstage.View.Payment.PayMethodMaintenance, Backstage"),
            new Screen(Backstage, "新增房型", "RoomManager.ChildWindow.AddRoomTypeWindow, RoomManager"),
            new Screen(Backstage, "全天房计费", "CheckInStandard.View.CheckInStandardView, CheckInStandard"),
            new Screen(Backstage, "钟点房计费", "CheckInStandard.View.HourStandardView, CheckInStandard"),
            new Screen(Backstage, "特殊房计费", "CheckInStandard.View.SpecialStandardView, CheckInStandard"),
            new Screen(Backstage, "升级规则", "MarketManager.View.PromotionruleView, MarketManager"),
            new Screen(Backstage, "积分规则", "MarketManager.View.AccruleView, MarketManager"),
            new Screen(Backstage, "房型设置", "RoomManager.ChildWindow.AddRoomTypeWindow, RoomManager"),
            new Screen(Backstage, "充值赠送规则", "MemberManagement.View.MemberRechargeRule, MemberManagement"),
            new Screen(Backstage, "积分兑换", "MemberManagement.View.MemberPointExchangeRule, MemberManagement"),
            new Screen(Backstage, "中介信息", "CustomerManagement.View.IntermediaryView, CustomerManagement"),
            new Screen(Backstage, "单位信息", "CustomerManagement.View.UnitMainView, CustomerManagement"),

            new Screen(Settings, "全局参数", "GlobalParametersSetting.View.GlobalSettingView, GlobalParametersSetting"),
            new Screen(Settings, "第三方接口", "Backstage.View.ThirdCofig, Backstage"),
            new Screen(Settings, "模拟数据", "Backstage.View.DataPercent, Backstage"),
        };
    }
}
