/*
 * These are shared string codes and texts for the server: config file names, Chinese user-facing
 * messages, hyphenated business-item and payment codes, state codes, check-in rule values, and
 * system-constant and serial-number keys. The class derives from
 * MELREVIO.Server.Core.Common.Constants, and the empty MELREVIO.Server.Constants derives from it
 * again, so every member is reachable under either name. Many groups reuse short values such as
 * "0" or "1", so a value only has meaning within its own group. The nested enums number their
 * members from 0 in declaration order unless a value is given, so Businesstype runs from 预订 0 to
 * 离店 3, and reordering members shifts those numbers.
 */
namespace MELREVIO.Server.Common
{
    /// <summary>
    /// Server constants: messages, business-item, payment and state codes, log kinds and config file names.
    /// Code values equal the codes stored in the database and used by the client (the constant's own name unless stated).
    /// </summary>
    public class Constants : MELREVIO.Server.Core.Common.Constants
    {
        // config files next to the executable
        public const string DbConfigName = "DbConfig.xml";
        public const string BDbConfigName = "BDbConfig.xml";
        public const string BConfigName = "BConfig.xml";
        public const string UPDATE_PACKET = "update.zip";

        // messages
        public const string ERROR0 = "操作失败";
        /// <summary>
        /// These messages are ready-to-show Chinese texts. For example, ERROR2 reads "data already
        /// exists" and ERROR3 reads "data does not exist or has been changed".
        /// </summary>
        public const string ERROR1 = "注册码已过期,请联系供应商";
        public const string ERROR2 = "数据已存在";
        public const string ERROR3 = "数据不存在或已被修改";
        public const string ERROR6 = "迷你吧库存不足！";
        public const string ERROR7 = "会员卡余额不足";
        public const string ERROR11 = "试用期已结束,请注册后使用";
        public const string ERROR12 = "注册码错误";
        /// <summary>Followed by the trial's last day (yyyy-MM-dd).</summary>
        public const string ERROR13 = "系统未注册,试用期至";
        public const string ERROR14 = "超过授权台数";
        public const string ERROR15 = "积分计算失败";
        public const string ERROR16 = "积分日志保存失败";
        public const string ERROR21 = "短信余额不足";
        public const string ERRORSHIFT0 = "保存交班信息出错";
        public const string GETDATEERROR = "获取数据失败";
        public const string SMSERROR = "短信保存失败";
        public const string UPDATEGUESTERROR = "更新宾客信息失败";
        public const string GETGUESTERROR = "获取宾客信息失败";
        public const string SAVEGUESTERROR = "保存宾客信息失败";
        /// <summary>
        /// SAVEGUESTERROR and INSERTGUESTF carry the same text, so the message alone does not tell
        /// the two cases apart.
        /// </summary>
        public const string INSERTGUESTF = "保存宾客信息失败";
        public const string SAVEMEMBERERROR = "保存会员信息失败";
        public const string UPDATEMEMBERERROR = "更新会员信息失败";
        public const string GETMEMBERERROR = "获取会员信息失败";
        public const string GUESTNAMENOTNULL = "宾客姓名不能为空";
        public const string GUESTCERTIDNOTNULL = "证件号码不能为空";
        public const string CARDNOALREADY = "该卡号已存在";
        public const string CARDNONOTNULL = "卡号不能为空";
        public const string GETCHAGNEDCARDERROR = "获取换卡记录失败";
        public const string INSERTCHANGEDERROR = "保存换卡记录失败";
        public const string GETPOINTERROR = "获取积分记录失败";
        public const string GETPOINTEXLOG = "获取积分兑换记录失败";
        public const string GETPROMATIONLOG = "获取升级记录失败";
        public const string GETRESERVEERROR = "获取预订信息失败";
        public const string UPDATERESERVEERROR = "更新预订信息失败";
        public const string RZTNOCOUNT = "入住房间数超过预订房间数";
        public const string OOTIP = "为维修房";
        public const string OSTIP = "为停用房";
        public const string RZTSOCOD = "为脏房";
        public const string OLDPWD = "原密码不正确";
        public const string OLDPWDERROR = "修改密码失败";
        public const string EXISTSACTIVITY = "该时间段已存在活动";
        public const string INVALIDACTIVITY = "活动时间无效";
        public const string DefaultId = "System";

        // business items (营业项目)
        public const string YYXM1 = "YW-JS-ZDY";
        /// <summary>
        /// Codes are built from hyphen-separated parts, and the shorter codes below are prefixes of
        /// longer ones. YYXM33 (YW-JS-SK) heads YYXM10 to 12, WXINPAY and ZFFS23. YYXM31 heads
        /// YYXM13 to 15. YYXM34 heads YYXM8, YYXM9 and the two TK codes. YYXM35 heads YYXM3 to 6.
        /// YYXM30 heads YYXM17 to 19.
        /// </summary>
        public const string YYXM2 = "YW-JS-DJJ";
        public const string YYXM3 = "YW-JS-GZ-ZJ";
        public const string YYXM4 = "YW-JS-GZ-DW";
        public const string YYXM5 = "YW-JS-GZ-GRR";
        public const string YYXM6 = "YW-JS-GZ-GRC";
        public const string YYXM7 = "YW-JS-MD";
        public const string YYXM8 = "YW-JS-TK-XJ";
        public const string YYXM9 = "YW-JS-TK-YHK";
        public const string YYXM10 = "YW-JS-SK-XJ";
        public const string YYXM11 = "YW-JS-SK-YHK";
        public const string YYXM12 = "YW-JS-SK-HYK";
        public const string YYXM13 = "YW-JS-YJ-XJ";
        public const string YYXM14 = "YW-JS-YJ-YHK";
        public const string YYXM15 = "YW-JS-YJ-HYDB";
        public const string YYXM17 = "YW-SR-FF-QRZ";
        public const string YYXM18 = "YW-SR-FF-BRZ";
        public const string YYXM19 = "YW-SR-FF-ZD";
        public const string YYXM23 = "YW-SR-XF-KFB";
        public const string YYXM30 = "YW-SR-FF";
        public const string YYXM31 = "YW-JS-YJ";
        public const string YYXM32 = "YW-SR-XF";
        public const string YYXM33 = "YW-JS-SK";
        public const string YYXM34 = "YW-JS-TK";
        public const string YYXM35 = "YW-JS-GZ";
        public const string YYXM36 = "YW-JS-ZZ";
        public const string YYXM38 = "YW-JS-ZP";
        /// <summary>
        /// Spelling and case differ between related codes: the refund codes end in AliPay and
        /// WeChatPay, while the collection codes end in AliPay and WXinPay. Each must be matched
        /// exactly as written.
        /// </summary>
        public const string YYXM_TK_ALIPAY = "YW-JS-TK-AliPay";
        public const string YYXM_TK_WECHATPAY = "YW-JS-TK-WeChatPay";
        public const string WXINPAY = "YW-JS-SK-WXinPay";
        public const string ZFFS23 = "YW-JS-SK-AliPay";
        /// <summary>
        /// JSGZZJ and JSGZDW repeat the values of YYXM3 and YYXM4, so either name gives the same
        /// code.
        /// </summary>
        public const string JSGZZJ = "YW-JS-GZ-ZJ";
        public const string JSGZDW = "YW-JS-GZ-DW";
        public const string DWJSFY = "YW-DWJS-FY";
        /// <summary>
        /// Unlike its neighbours, DWJSFY_DETAIL is a Chinese text (unit settlement fee), not a
        /// code.
        /// </summary>
        public const string DWJSFY_DETAIL = "单位结算费用";
        public const string DWJSTK_ALIPAY = "YW-DWJS-TK-AliPay";
        public const string DWJSTK_WXinPAY = "YW-DWJS-TK-WeChatPay";
        public const string DWYYXM12 = "YW-DWJS-HYK";
        /// <summary>
        /// The recharge codes form their own YW-CZ-SR family, apart from the YW-JS codes above.
        /// </summary>
        public const string YWCZ = "YW-CZ-SR-XJ";
        public const string YWCZZS = "YW-CZ-SR-ZS";
        public const string YWCZSRYHK = "YW-CZ-SR-YHK";
        public const string YWCZSRAli = "YW-CZ-SR-Ali";
        public const string YWCZSRWXin = "YW-CZ-SR-WXin";

        // member account projects (shown as text)
        public const string DYWCZ = "会员充值";
        /// <summary>
        /// These are display texts rather than codes. Their names follow the YWCZ codes above
        /// (recharge, gift, bank card, Alipay, WeChat), while KZF is card payment.
        /// </summary>
        public const string DYWCZZS = "会员赠送";
        public const string YHKCZ = "会员银行卡充值";
        public const string AliCZ = "会员支付宝充值";
        public const string WXinCZ = "会员微信充值";
        public const string KZF = "会员卡支付";

        // payment methods
        public const string ZFFS3 = "ZFFS-HYK";
        public const string ZFFS4 = "ZFFS-QT";
        /// <summary>
        /// ZFFS_AliPay and ZFFS_WXinPay use the ZFFS prefix, so they are different strings from the
        /// YW-JS-SK codes with the same endings.
        /// </summary>
        public const string ZFFS_AliPay = "ZFFS-AliPay";
        public const string ZFFS_WXinPay = "ZFFS-WXinPay";
        public const string FKFS1 = "FKFS1";
        public const string FKFS2 = "FKFS2";

        // order, account and room states
        public const string RZZT4 = "4";
        /// <summary>
        /// Values repeat across groups: RZZT4 and ZSX4 are both "4", and JZZT0 and ZSX0 are both
        /// "0". A stored state must therefore be compared with the constants of the column it came
        /// from.
        /// </summary>
        public const string RZZT5 = "5";
        public const string JZZT0 = "0";
        public const string JZZT1 = "1";
        public const string JZZT3 = "3";
        public const string ZSX0 = "0";
        public const string ZSX2 = "2";
        public const string ZSX4 = "4";
        public const string ZSX5 = "5";
        public const string YEZT1 = "YEZT1";
        public const string YEZT2 = "YEZT2";
        public const string YEZT3 = "YEZT3";
        public const string FTBZ1 = "FTBZ1";
        public const string FTBZ2 = "FTBZ2";
        public const string FTBZ4 = "FTBZ4";
        public const string FTBZ5 = "FTBZ5";
        public const string FTBZ6 = "FTBZ6";
        public const string FTBZ7 = "FTBZ7";
        public const string FTBZ8 = "FTBZ8";
        public const string FTBZ10 = "FTBZ10";
        public const string FTBZ14 = "FTBZ14";
        public const string RZSCFL1 = "RZSCFL1";
        public const string RZSCFL2 = "RZSCFL2";
        public const string RZSCFL3 = "RZSCFL3";
        public const string RZSCFL4 = "RZSCFL4";
        public const string RZSCFL5 = "RZSCFL5";
        /// <summary>
        /// The RZBZLX values are Chinese texts, not codes: normal check-in, hourly room and special
        /// check-in.
        /// </summary>
        public const string RZBZLX1 = "正常入住";
        public const string RZBZLX2 = "钟点房";
        public const string RZBZLX3 = "特殊入住";

        // check-in standard rules: check-out rule (out_room_model: 1 fixed time, 2 24 hours, 3 custom)
        public const string C_DAY = "1";
        public const string C_PROHIBITSPLIT = "2";
        public const string C_BY = "3";
        // overtime charge way (1 by hour, 2 by half day)
        public const string C_HALFDAY = "1";
        /// <summary>
        /// C_STARTPRICE is "2" here while PRICE_STARTPRICE is "1", so names that share STARTPRICE
        /// do not share a value.
        /// </summary>
        public const string C_STARTPRICE = "2";
        // full-day rule (full_model: 1 at a fixed time, 2 a length after check-out time)
        public const string R_A = "1";
        /// <summary>
        /// R_A and R_B reuse "1" and "2", as C_DAY, C_HALFDAY and their partners do. Each set
        /// belongs to its own rule field, out_room_model or full_model.
        /// </summary>
        public const string R_B = "2";
        // the price GetRoomPrice reads from the price row (1 starting, 2 per added hour, 3 full day, 4 ceiling)
        public const string PRICE_FULLDAY = "3";
        /// <summary>
        /// These are listed out of numeric order: PRICE_FULLDAY is "3" and PRICE_STARTPRICE is "1",
        /// following the numbering in the comment above.
        /// </summary>
        public const string PRICE_STARTPRICE = "1";
        public const string PRICE_ADDTIMEPRICE = "2";
        public const string PRICE_ADDTOPMONEY = "4";

        // room anomalies
        public const string YDLXF = "YD-LXF";
        public const string YDHF = "YD-HF";
        public const string YDFJ = "YD-FJ";

        // system constants looked up by code
        public const string ZKZZ = "C_ZKZZ";
        /// <summary>
        /// The keys mix separators: ZKZZ is C_ZKZZ with an underscore and C_LCRZ is C-LCRZ with a
        /// hyphen. Several PRINT names hold shorter P- values, so each key must be used exactly as
        /// written.
        /// </summary>
        public const string C_LCRZ = "C-LCRZ";
        public const string YSSJ = "YSSJ";
        public const string PCTDY = "PCTDY";
        public const string QJCY = "QJ-CY";
        public const string CONSTANT_TYPE_0 = "0";
        public const string PRINTRZ = "PRINTRZ";
        public const string PRINTYJ = "PRINTYJ";
        public const string PRINTHF = "PRINTHF";
        public const string PRINTSK = "P-SK";
        public const string PRINTTK = "P-TK";
        public const string PRINTZD = "PRINTZD";
        public const string PRINTZCJ = "P-ZCJ";
        public const string PRINTKNOW = "PRINTKNOW";
        public const string PRINYDD = "PRINYDD";

        // serial-number keys
        public const string YD = "YD";
        /// <summary>
        /// The serial-number keys equal their own names. YD also begins the room anomaly codes
        /// above, but as a key it is the bare string YD.
        /// </summary>
        public const string BC = "BC";
        public const string JOB = "JOB";
        public const string MEDI = "MEDI";
        public const string UNIT = "UNIT";
        public const string UHYLX = "UHYLX";

        /// <summary>Business kinds written into check-in logs.</summary>
        public enum Businesstype { 预订, 订单, 入住, 离店 }
        /// <summary>Reservation log kinds.</summary>
        public enum YdddLog { 新订单, 确认, 取消, 预抵离, NoShow }
        /// <summary>Check-in log kinds.</summary>
        public enum Rzddlog { 入住, 开房, 钟点房 }
        /// <summary>Check-out log kinds.</summary>
        public enum TfLog { 退房, 离店 }
        /// <summary>Customer kind of a unit account: 0 unit, 1 bank.</summary>
        public enum DWKHLB { DW = 0, YH = 1 }
        /// <summary>Member point log kinds.</summary>
        public enum MemberPointType { Accumulate = 0, Conversion = 1 }
    }
}

namespace MELREVIO.Server
{
    /// <summary>
    /// The constants under the bare name <c>Constants</c> for code that imports both
    /// MELREVIO.Server.Common and MELREVIO.Server.Core.Common.
    /// </summary>
    public class Constants : MELREVIO.Server.Common.Constants
    {
    }
}
