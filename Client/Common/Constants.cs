/*
 * Holds compile-time constants shared across the client: prompt and error texts, display labels,
 * code strings compared with or sent to the server, paging defaults used by DataPager and
 * SelectHY, and nested enums naming log types. Every member is const, so its value is copied into
 * each calling assembly at build time, and changing a value needs every referencing project
 * rebuilt. Several names hold identical values, so code comparing values cannot tell those names
 * apart.
 */
namespace Common
{
    /// <summary>
    /// 客户端常量：提示语、系统代码（营业项目、支付方式、权限、流水号、系统参数）与日志类型。
    /// 代码类常量的值与服务端及数据库中的代码一致（无另行约定时即为常量名本身）。
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Messages for empty start and end time fields. Like the other ...NOTNULL constants, they
        /// are text for the user rather than codes.
        /// </summary>
        public const string ADDZDFENDHOURNOTNULL = "结束小时不能为空";
        public const string ADDZDFENDMINNOTNULL = "结束分钟不能为空";
        public const string ADDZDFSTARTHOURNOTNULL = "起始小时不能为空";
        public const string ADDZDFSTARTMINNOTNULL = "起始分钟不能为空";
        /// <summary>
        /// Each BBQX00 value repeats its name including the lowercase suffix. C# string equality is
        /// case-sensitive, so the exact casing is part of any match.
        /// </summary>
        public const string BBQX00cy = "BBQX00cy";
        public const string BBQX00dd = "BBQX00dd";
        public const string BBQX00dw = "BBQX00dw";
        public const string BBQX00fl = "BBQX00fl";
        public const string BBQX00hy = "BBQX00hy";
        public const string BBQX00jb = "BBQX00jb";
        public const string BBQX00kz = "BBQX00kz";
        public const string BBQX00sp = "BBQX00sp";
        public const string BBQX00yj = "BBQX00yj";
        public const string BBQX00yy = "BBQX00yy";
        public const string BBQX00zj = "BBQX00zj";
        /// <summary>
        /// This is a yes/no question rather than a status. BMD, SETGS, SETZC, SETZX, SMSDelete and
        /// TOOLTIPDEL all end in a question mark and read as confirmation prompts.
        /// </summary>
        public const string BMD = "该客人在黑名单中,是否继续?";
        /// <summary>
        /// BRSK, KYSK and SK hold the same walk-in guest text. DW and KYDW share the unit text, and
        /// HY and KYHY share the member text; with KYZJ they give the four guest source names.
        /// </summary>
        public const string BRSK = "散客";
        public const string CARDNONOTNULL = "卡号不能为空";
        public const string CHECKINAFTER = "入住后";
        public const string ClearCardError = "清卡失败";
        public const string ClearCardSuccess = "清卡成功";
        public const string ContentNULL = "内容不能为空";
        /// <summary>
        /// Used as a key rather than shown text; its value is its own name.
        /// </summary>
        public const string CURRENT_MODULE = "CURRENT_MODULE";
        public const string CWGL = "财务管理";
        /// <summary>
        /// YWCZCODE, YWCZSRAli, YWCZSRWXin, YWCZSRYHK and YWCZZSCODE all begin with this value
        /// followed by a hyphen.
        /// </summary>
        public const string CZCODE = "YW-CZ";
        public const string DDGX = "DDGX";
        public const string DHLX0 = "DHLX0";
        public const string DHLX1 = "DHLX1";
        public const string DJ = "DJ";
        public const string DW = "单位";
        /// <summary>
        /// Generic operation failure text. ERROR8 is exactly ERROR0 and ERROR2 joined by a comma.
        /// </summary>
        public const string ERROR0 = "操作失败";
        public const string ERROR2 = "数据已存在";
        public const string ERROR20 = "数据已被使用,不能删除";
        public const string ERROR3 = "数据不存在或已被修改";
        public const string ERROR6 = "迷你吧库存不足！";
        public const string ERROR7 = "会员卡余额不足";
        public const string ERROR8 = "操作失败,数据已存在";
        public const string ERROR9 = "名称已存在";
        /// <summary>The server's sign-in result while the unregistered trial runs, followed by its last day.</summary>
        public const string ERROR13 = "系统未注册,试用期至";
        /// <summary>
        /// Shown when a remote call fails; unlike ERROR0, it directs the user to the network
        /// connection.
        /// </summary>
        public const string EXCEPTION = "远程调用失败,请检查网络连接";
        /// <summary>
        /// FALSE and TRUE hold Chinese yes/no display words, not the bool literals. Comparing them
        /// with bool.ToString() output, which gives "False" or "True", never matches.
        /// </summary>
        public const string FALSE = "否";
        public const string FEIQI = "废弃";
        /// <summary>
        /// FFANG, HSHOU and FEIQI are action names shown as text: issue, recover and discard.
        /// </summary>
        public const string FFANG = "发放";
        /// <summary>
        /// FIXEDTIME, HALFDAY and HOUR name timing options as display text: fixed time, by half day
        /// and by hour.
        /// </summary>
        public const string FIXEDTIME = "固定时间";
        /// <summary>
        /// Room rate plan names. Every FJFA value is a full label ending in 房价, except FJFAMF, the
        /// free room label.
        /// </summary>
        public const string FJFADW = "单位房价";
        public const string FJFAHDFJ = "活动房价";
        public const string FJFAHY = "会员房价";
        public const string FJFAMF = "免费房";
        public const string FJFASGFJ = "手工房价";
        public const string FJFASK = "散客房价";
        public const string FJFATS = "特殊房价";
        public const string FJFAZD = "钟点房价";
        public const string FJFAZJ = "中介房价";
        public const string FTBZ1 = "FTBZ1";
        public const string FTBZ14 = "FTBZ14";
        public const string FTBZ2 = "FTBZ2";
        public const string FTBZ3 = "FTBZ3";
        public const string FTBZ4 = "FTBZ4";
        public const string FTBZ5 = "FTBZ5";
        public const string FWGL = "房务管理";
        /// <summary>
        /// GoodsType3 holds the same 全部 text as Orderdate7, Ordertype7, QBU and TEAM, used as an
        /// "all" option.
        /// </summary>
        public const string GoodsType1 = "遗失物品";
        public const string GoodsType2 = "酒店遗留物品";
        public const string GoodsType3 = "全部";
        public const string GUESTCERTIDNOTNULL = "证件号码不能为空";
        public const string GUESTNAMENOTNULL = "宾客姓名不能为空";
        public const string HALFDAY = "按半天";
        public const string HBM = "HBM";
        /// <summary>
        /// HDLX3 is an int rather than a string like the other codes, so it is compared as a
        /// number.
        /// </summary>
        public const int HDLX3 = 3;
        public const string HOUR = "按小时";
        public const string HSHOU = "回收";
        public const string HSTAND = "HSTAND";
        /// <summary>
        /// HTPZ parameter codes have a four-digit suffix, and the value is the whole name with
        /// leading zeros included.
        /// </summary>
        public const string HTPZ0006 = "HTPZ0006";
        public const string HTPZ0007 = "HTPZ0007";
        public const string HTPZ0009 = "HTPZ0009";
        public const string HTPZ0010 = "HTPZ0010";
        public const string HTPZ0012 = "HTPZ0012";
        public const string HTPZ0015 = "HTPZ0015";
        public const string HTPZ0017 = "HTPZ0017";
        public const string HTPZ0020 = "HTPZ0020";
        public const string HTPZ0025 = "HTPZ0025";
        public const string HTPZ0031 = "HTPZ0031";
        public const string HTPZ0032 = "HTPZ0032";
        public const string HTPZ0033 = "HTPZ0033";
        public const string HTPZ0034 = "HTPZ0034";
        public const string HTPZ0037 = "HTPZ0037";
        public const string HTPZ0038 = "HTPZ0038";
        public const string HTPZ0039 = "HTPZ0039";
        public const string HTPZ0041 = "HTPZ0041";
        public const string HTPZ0042 = "HTPZ0042";
        public const string HTPZ0043 = "HTPZ0043";
        public const string HTPZ0045 = "HTPZ0045";
        public const string HTSF = "HTSF";
        public const string HY = "会员";
        public const string HYEXACTCX = "HYEXACTCX";
        public const string HYTPYENOTNULL = "会员类型不能为空";
        public const string HZDF = "HZDF";
        public const string HZW = "HZW";
        public const string IDFileNotExists = "身份证阅读器驱动文件不存在";
        public const string InitError = "初始化失败";
        public const string ISEXISTCARDNO = "该卡号已存在";
        public const string ISEXISTGOOD = "已存在";
        public const string ISVAILD = "该会员卡无效";
        public const string JBMS = "JBMS";
        public const string JZD = "结账单";
        /// <summary>
        /// JZZT0 holds the string "0", not the int 0. SMSNOT, YOSnoSyn and PRINTCODE1 are also
        /// single-digit strings.
        /// </summary>
        public const string JZZT0 = "0";
        public const string KYDW = "单位";
        public const string KYHY = "会员";
        public const string KYSK = "散客";
        public const string KYZJ = "中介";
        public const string M_Export = "M_Export";
        public const string MakeCardError = "制卡失败";
        public const string MakeCardSuccess = "制卡成功";
        public const string MemberCardNo = "请输入会员卡号";
        public const string MemberFileNotExists = "会员卡读卡器驱动文件不存在";
        public const string MEMBERTYPENOTNULL = "会员类型不能为空";
        public const string NAMENOTNULL = "名称不能为空";
        public const string NEWPWD = "新密码不能为空";
        public const string NOTFINDGUEST = "未找到宾客信息";
        /// <summary>
        /// Short upper-case codes such as OC, OD, OO, OS, VC and VD are matched as exact strings,
        /// so case matters.
        /// </summary>
        public const string OC = "OC";
        public const string OD = "OD";
        public const string OKNEWPWD = "两次输入的新密码不一致";
        public const string OLDPWD = "原密码不正确";
        public const string OO = "OO";
        /// <summary>
        /// Date range options for order lists. The numeric suffix does not follow the order of the
        /// texts (Orderdate13 is 明天 while Orderdate2 is 昨天), so it cannot be used to sort them.
        /// </summary>
        public const string Orderdate1 = "今天";
        public const string Orderdate13 = "明天";
        public const string Orderdate14 = "后天";
        public const string Orderdate15 = "上周";
        public const string Orderdate16 = "本周";
        public const string Orderdate2 = "昨天";
        public const string Orderdate3 = "近期";
        public const string Orderdate4 = "最近一周";
        public const string Orderdate5 = "本月";
        public const string Orderdate6 = "上月";
        public const string Orderdate7 = "全部";
        /// <summary>
        /// Order state filters. Ordertype7 is the "all" option, and OrdertypeFJ adds the
        /// complimentary-room filter outside the numbered series.
        /// </summary>
        public const string Ordertype1 = "未入住";
        public const string Ordertype2 = "逾期未到";
        public const string Ordertype3 = "预期未退";
        public const string Ordertype4 = "已入住";
        public const string Ordertype5 = "已离店";
        public const string Ordertype6 = "未结账";
        public const string Ordertype7 = "全部";
        public const string Ordertype8 = "手工OTA订单";
        public const string Ordertype9 = "非手工OTA订单";
        public const string OrdertypeFJ = "赠送房";
        public const string OS = "OS";
        public const string OVEROUTTIME = "超过退房时间";
        /// <summary>
        /// Paging starts at 1, matching DataPager's default PageIndex and the 1-based page in
        /// PageChangedEventArgs.
        /// </summary>
        public const int PageIndex = 1;
        /// <summary>
        /// Default rows per page. DataPager's PageSize defaults to it and SelectHY passes it to
        /// Refresh on every page change, so changing it alters both at once.
        /// </summary>
        public const int Pagesize = 20;
        /// <summary>
        /// Paymethod17 has the same value as YYXM_JS_SK_AliCreditIn, and Paymethod2 the same as
        /// YYXM_JS_SK_XJ, so either name matches the same code.
        /// </summary>
        public const string Paymethod17 = "YW-JS-SK-AliCreditIn";
        public const string Paymethod2 = "YW-JS-SK-XJ";
        public const string PCTDY = "PCTDY";
        /// <summary>
        /// PRINTCODE1 and PRINTCODE76 are strings of digits and compare as text, not as numbers.
        /// </summary>
        public const string PRINTCODE1 = "1";
        public const string PRINTCODE76 = "76";
        public const string PRINTKNOW = "PRINTKNOW";
        public const string PRINTYJ = "PRINTYJ";
        public const string PRINTYL = "PRINTYL";
        /// <summary>
        /// Display names of member recharge items. PROJECTHYCZ is the general item, the others add
        /// a payment method, PROJECTHYZS is the gift item and PROJECTKZF is card payment.
        /// </summary>
        public const string PROJECTHYAliCZ = "会员支付宝充值";
        public const string PROJECTHYCZ = "会员充值";
        public const string PROJECTHYWXinCZ = "会员微信充值";
        public const string PROJECTHYXJCZ = "会员现金充值";
        public const string PROJECTHYYHKCZ = "会员银行卡充值";
        public const string PROJECTHYZS = "会员赠送";
        public const string PROJECTKZF = "会员卡支付";
        public const string PWDNOTNULL = "密码不能为空";
        public const string QBU = "全部";
        public const string QTYY = "前台营业";
        public const string ReadCardError = "读卡失败";
        public const string ReadCardSuccess = "读卡成功";
        public const string RFX = "RFX";
        /// <summary>
        /// Check-in kinds as display text: normal, hourly room and special.
        /// </summary>
        public const string RZBZLX1 = "正常入住";
        public const string RZBZLX2 = "钟点房";
        public const string RZBZLX3 = "特殊入住";
        public const string RZSCFL1 = "RZSCFL1";
        public const string RZSCFL2 = "RZSCFL2";
        public const string RZSCFL3 = "RZSCFL3";
        public const string RZSCFL4 = "RZSCFL4";
        /// <summary>
        /// RZZT3 to RZZT5 hold the strings "2", "3" and "4"; the value, not the digit in the name,
        /// is what gets compared.
        /// </summary>
        public const string RZZT3 = "2";
        public const string RZZT4 = "3";
        public const string RZZT5 = "4";
        public const string RZZTFZ = "RZZTFZ";
        public const string SamePWD = "新密码不能与原密码相同";
        public const string SElECTWWAREHOUSE = "请选择仓库";
        public const string SETGS = "确定要设为挂失吗?";
        public const string SETZC = "确定要设为正常吗?";
        public const string SETZX = "确定要注销吗?";
        public const string SK = "散客";
        public const string SMSDelete = "确定要删除该短信模板吗?";
        /// <summary>
        /// SMS sending states and template switches as display text. SMSNOT and SMSYES are the
        /// strings "0" and "1".
        /// </summary>
        public const string SMSDF = "待发送";
        public const string SMSF = "发送失败";
        public const string SMSNOT = "0";
        public const string SMSQY = "启用";
        public const string SMSTY = "停用";
        public const string SMSYES = "1";
        public const string SMSYF = "已发送";
        public const string SoftOpening = "SoftOpening";
        /// <summary>
        /// Exactly "Success" with a capital S. DoorLockProcess checks driver results against the
        /// same text, written as a literal rather than through this constant.
        /// </summary>
        public const string SUCCESS = "Success";
        public const string TCC = "TCC";
        public const string TCQ = "TCQ";
        /// <summary>
        /// Team list filters: TEAM is all, TEAM1 unsettled and TEAM2 settled.
        /// </summary>
        public const string TEAM = "全部";
        public const string TEAM1 = "未结账";
        public const string TEAM2 = "已结账";
        public const string TEMNAMENOTNULL = "模板名称不能为空";
        public const string TEMTYPEOTNULL = "模板类型不能为空";
        /// <summary>
        /// Call range levels as display text. THJBBD shares its text 本地 with YDBD.
        /// </summary>
        public const string THJBBD = "本地";
        public const string THJBGN = "国内";
        public const string THJBQN = "全能";
        public const string THJBSN = "市内";
        public const string TIMECOMPARE = "开始时间不能大于结束时间";
        public const string TIMELENGTHERROR = "时长设置有误";
        public const string TOOLEXPORTALL = "正在导出全部数据,请稍候...";
        public const string TOOLTIPDEL = "确定要删除吗?";
        public const string TOOLTIPSLEEP = "正在加载,请稍候...";
        public const string TOOLTIPTITLE = "提示";
        public const string TRUE = "是";
        /// <summary>
        /// TSQX codes are compared as whole strings, so the four-digit suffix and its leading zeros
        /// are part of the match.
        /// </summary>
        public const string TSQX0002 = "TSQX0002";
        public const string TSQX0003 = "TSQX0003";
        public const string TSQX0004 = "TSQX0004";
        public const string TSQX0006 = "TSQX0006";
        public const string TSQX0007 = "TSQX0007";
        public const string TSQX0008 = "TSQX0008";
        public const string TSQX0009 = "TSQX0009";
        public const string TSQX0010 = "TSQX0010";
        public const string TSQX0011 = "TSQX0011";
        public const string TSQX0012 = "TSQX0012";
        public const string TSQX0013 = "TSQX0013";
        public const string TSQX0014 = "TSQX0014";
        public const string TSQX0015 = "TSQX0015";
        public const string TSQX0016 = "TSQX0016";
        public const string TSQX0017 = "TSQX0017";
        public const string TSQX0018 = "TSQX0018";
        public const string TSQX0019 = "TSQX0019";
        public const string TSQX0020 = "TSQX0020";
        public const string TSQX0021 = "TSQX0021";
        public const string TSQX0022 = "TSQX0022";
        public const string TSQX0023 = "TSQX0023";
        public const string TSQX0024 = "TSQX0024";
        public const string TSQX0025 = "TSQX0025";
        public const string TSQX0026 = "TSQX0026";
        public const string TSQX0027 = "TSQX0027";
        public const string TSQX0028 = "TSQX0028";
        public const string TSQX0029 = "TSQX0029";
        public const string TSQX0030 = "TSQX0030";
        public const string TSQX0031 = "TSQX0031";
        public const string TSQX0032 = "TSQX0032";
        public const string TSQX0033 = "TSQX0033";
        public const string TSQX0036 = "TSQX0036";
        public const string TSQX0050 = "TSQX0050";
        public const string TSQX0051 = "TSQX0051";
        public const string TSQX0052 = "TSQX0052";
        public const string TSQX0053 = "TSQX0053";
        public const string TSQX0055 = "TSQX0055";
        public const string TSQX0056 = "TSQX0056";
        public const string TSQX0057 = "TSQX0057";
        /// <summary>
        /// Codes mixing case with underscores (U_CheckIn, U_Export, U_Gua, U_XGU, M_Export) keep
        /// that exact casing in their values.
        /// </summary>
        public const string U_CheckIn = "U_CheckIn";
        public const string U_Export = "U_Export";
        public const string U_Gua = "U_Gua";
        public const string U_XGU = "U_XGU";
        public const string UHYLX = "UHYLX";
        public const string UNIT = "UNIT";
        public const string VC = "VC";
        public const string VD = "VD";
        public const string WCK = "WCK";
        public const string WCKD = "WCKD";
        public const string WDW = "WDW";
        public const string WFL = "WFL";
        public const string WHP = "WHP";
        public const string WRKD = "WRKD";
        /// <summary>
        /// Gender display texts: XBN is male and XBV is female.
        /// </summary>
        public const string XBN = "男";
        public const string XBV = "女";
        public const string YD = "YD";
        /// <summary>
        /// Booking source labels. YDBD is local and YDZY is the own channel. The others name
        /// outside channels, some split into pay-at-hotel (现付) and prepaid (预付) variants.
        /// </summary>
        public const string YDAL = "阿里";
        public const string YDBD = "本地";
        public const string YDGW = "官网";
        public const string YDJFHF = "积分换房";
        public const string YDQNEXF = "去哪儿现付";
        public const string YDQNEYF = "去哪儿预付";
        /// <summary>
        /// YDWRZ, YDYQX, YDYRZ and YDYTF are booking state labels: not checked in, cancelled,
        /// checked in and checked out.
        /// </summary>
        public const string YDWRZ = "未入住";
        public const string YDWX = "微信";
        public const string YDXCSZ = "携程闪住";
        public const string YDXCXF = "携程现付";
        public const string YDXCYF = "携程预付";
        public const string YDYNXF = "艺龙现付";
        public const string YDYNYF = "艺龙预付";
        public const string YDYQX = "已取消";
        public const string YDYRZ = "已入住";
        public const string YDYTF = "已退房";
        /// <summary>
        /// YDZT0, YDZT1, YEZT2 and YEZT3 are code strings equal to their names, separate from the
        /// YD display labels.
        /// </summary>
        public const string YDZT0 = "YDZT0";
        public const string YDZT1 = "YDZT1";
        public const string YDZY = "自有";
        public const string YEZT2 = "YEZT2";
        public const string YEZT3 = "YEZT3";
        public const string YJ = "YJ";
        public const string YOSnoSyn = "0";
        public const string YWBZXX1 = "YWBZXX1";
        public const string YWBZXX2 = "YWBZXX2";
        /// <summary>
        /// YWCZCODE ends in -XJ, the same suffix as ZFFS_XJ, whose display name is 现金. Its name
        /// does not follow the YWCZSR pattern of YWCZSRAli, YWCZSRWXin and YWCZSRYHK.
        /// </summary>
        public const string YWCZCODE = "YW-CZ-SR-XJ";
        public const string YWCZSRAli = "YW-CZ-SR-Ali";
        public const string YWCZSRWXin = "YW-CZ-SR-WXin";
        public const string YWCZSRYHK = "YW-CZ-SR-YHK";
        public const string YWCZZSCODE = "YW-CZ-SR-ZS";
        public const string YXGL = "营销管理";
        /// <summary>
        /// The part of each name after YYXM_ is the value after "YW-" with hyphens turned into
        /// underscores. For example, YYXM_JS_SK_XJ holds "YW-JS-SK-XJ", so a new code's name can be
        /// derived from its value.
        /// </summary>
        public const string YYXM_JS_DJJ = "YW-JS-DJJ";
        public const string YYXM_JS_GZ_DW = "YW-JS-GZ-DW";
        public const string YYXM_JS_GZ_GFC = "YW-JS-GZ-GFC";
        public const string YYXM_JS_GZ_GFR = "YW-JS-GZ-GFR";
        public const string YYXM_JS_GZ_GRC = "YW-JS-GZ-GRC";
        public const string YYXM_JS_GZ_GRR = "YW-JS-GZ-GRR";
        public const string YYXM_JS_GZ_ZJ = "YW-JS-GZ-ZJ";
        public const string YYXM_JS_JFZF = "YW-JS-JFZF";
        public const string YYXM_JS_MD = "YW-JS-MD";
        public const string YYXM_JS_SK_AliCreditIn = "YW-JS-SK-AliCreditIn";
        public const string YYXM_JS_SK_AliPay = "YW-JS-SK-AliPay";
        public const string YYXM_JS_SK_HYK = "YW-JS-SK-HYK";
        public const string YYXM_JS_SK_WXinPay = "YW-JS-SK-WXinPay";
        public const string YYXM_JS_SK_XJ = "YW-JS-SK-XJ";
        public const string YYXM_JS_SK_YHK = "YW-JS-SK-YHK";
        public const string YYXM_JS_TK_XJ = "YW-JS-TK-XJ";
        public const string YYXM_JS_TK_YHK = "YW-JS-TK-YHK";
        public const string YYXM_JS_YJ = "YW-JS-YJ";
        public const string YYXM_JS_YJ_AliPay = "YW-JS-YJ-AliPay";
        public const string YYXM_JS_YJ_HYDB = "YW-JS-YJ-HYDB";
        public const string YYXM_JS_YJ_WXinPay = "YW-JS-YJ-WXinPay";
        public const string YYXM_JS_YJ_XJ = "YW-JS-YJ-XJ";
        public const string YYXM_JS_YJ_YHK = "YW-JS-YJ-YHK";
        public const string YYXM_JS_YJ_YSQ = "YW-JS-YJ-YSQ";
        public const string YYXM_JS_ZDY = "YW-JS-ZDY";
        public const string YYXM_JS_ZP = "YW-JS-ZP";
        /// <summary>
        /// The SR codes form two levels: YW-SR-FF and YW-SR-XF are prefixes of their children, such
        /// as YW-SR-FF-ZD and YW-SR-XF-QT.
        /// </summary>
        public const string YYXM_SR_FF = "YW-SR-FF";
        public const string YYXM_SR_FF_BRZ = "YW-SR-FF-BRZ";
        public const string YYXM_SR_FF_FFZK = "YW-SR-FF-FFZK";
        public const string YYXM_SR_FF_JCF = "YW-SR-FF-JCF";
        public const string YYXM_SR_FF_QRZ = "YW-SR-FF-QRZ";
        public const string YYXM_SR_FF_ZD = "YW-SR-FF-ZD";
        public const string YYXM_SR_XF = "YW-SR-XF";
        public const string YYXM_SR_XF_KFB = "YW-SR-XF-KFB";
        public const string YYXM_SR_XF_QT = "YW-SR-XF-QT";
        /// <summary>
        /// Payment methods pair a ZFFS code with a _Name display text; for example, ZFFS_XJ pairs
        /// with ZFFS_XJ_Name.
        /// </summary>
        public const string ZFFS_Ali_Name = "支付宝";
        public const string ZFFS_AliPay = "ZFFS-AliPay";
        public const string ZFFS_HYK = "ZFFS-HYK";
        public const string ZFFS_HYK_Name = "会员卡";
        public const string ZFFS_QT = "ZFFS-QT";
        public const string ZFFS_WXin_Name = "微信";
        public const string ZFFS_WXinPay = "ZFFS-WXinPay";
        public const string ZFFS_XJ = "ZFFS-XJ";
        public const string ZFFS_XJ_Name = "现金";
        public const string ZFFS_YHK = "ZFFS-YHK";
        public const string ZFFS_YHK_Name = "银行卡";
        public const string ZFFS_YSQ = "ZFFS-YSQ";
        public const string ZFFS_YSQ_Name = "预授权";
        public const string ZFRZTS = "ZFRZTS";
        public const string ZHH = "ZHH";
        public const string ZJ = "ZJ";
        public const string ZSXN0 = "ZSXN0";
        public const string ZSXN1 = "ZSXN1";
        public const string ZSXN6 = "ZSXN6";
        public const string ZSXN7 = "ZSXN7";
        public const string ZSXN8 = "ZSXN8";

        /// <summary>
        /// Log type enums. Members have no explicit values, so each number is the member's position
        /// counted from 0. Inserting or reordering members changes the numbers of those after it,
        /// and ToString() returns the Chinese member name.
        /// </summary>
        public enum LdLog
        {
            入住计量,
            取消计量,
            续住计量
        }

        /// <summary>
        /// Lock-related log types, numbered 0 to 3 in declaration order.
        /// </summary>
        public enum LockLog
        {
            二次确认,
            卡房,
            房间上锁试住房间,
            房间解锁试退房间
        }

        /// <summary>
        /// Member log types: points accumulation is 0, profile editing 1 and account deposit or
        /// withdrawal 2.
        /// </summary>
        public enum MemberLog
        {
            积分累积,
            编辑会员档案,
            账户存取
        }

        /// <summary>
        /// OrderYdLog and YdddLog share member names but not numbers: 打印 is 11 here and 6 in
        /// YdddLog, and the two types cannot be compared without casts.
        /// </summary>
        public enum OrderYdLog
        {
            预定,
            修改预定,
            修改预定房态,
            催付,
            入住办理,
            其他,
            分配,
            取消订单,
            同意申请,
            填写宾客档案,
            房价重定义,
            打印,
            排定房间,
            撤单,
            涉及恶意电商订单,
            用订操作,
            确认,
            订单修改,
            订单确认人,
            订单重取房价,
            订金操作,
            重新分配,
            预定抵达确认,
            预计到离,
            预订单
        }

        /// <summary>
        /// Nested in Constants, so it is written Constants.Other and does not clash with other
        /// types named Other.
        /// </summary>
        public enum Other
        {
            State变更,
            临时定房,
            升级定房,
            备注信息变更,
            房价方案变更,
            注册会员,
            用户排房,
            试锁房间,
            跟进人变更
        }

        /// <summary>
        /// Rzddlog and TfLog both start with 入住, so both members are 0. Comparing them directly
        /// does not compile, because they are different enum types.
        /// </summary>
        public enum Rzddlog
        {
            入住,
            入住办理,
            房取消,
            拒绝入住,
            换房,
            换房办理,
            换联房,
            搜索查询,
            续住办理,
            调价
        }

        public enum TfLog
        {
            入住,
            升级定房,
            房费重取,
            无条件换房,
            有条件换房,
            用户定房,
            预定
        }

        public enum YdddLog
        {
            预定,
            修改预定,
            修改预定房态,
            入住办理,
            分配,
            取消订单,
            打印,
            排定房间,
            确认,
            订单修改,
            调整房价,
            重新分配,
            预计到离,
            预订单
        }

        /// <summary>
        /// ZwLog numbers 更改, 绑定, 强制退房 and 正常退房 as 0 to 3.
        /// </summary>
        public enum ZwLog
        {
            更改,
            绑定,
            强制退房,
            正常退房
        }
    }
}
