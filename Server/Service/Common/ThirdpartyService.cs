/*
 * Exposes WCF operations that outside callers invoke with an XML string and that answer with an
 * XML string: two order lookups and a member registration. Each operation loads the request into a
 * DataSet and reads its fields from the first row of the SUVERL table. It checks the required
 * values and the caller code through IsThirdSource, then calls business objects obtained from
 * SpringContextHolder or BusinessDataAccessFacade. The order lookups build their reply by string
 * concatenation. Member registration replies with either the same Msg/Context shape or, for two
 * particular source codes, a serialized Context object. Exceptions raised while handling a request
 * are caught and become an ERR reply instead of a fault.
 */
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.Service.Front;
using MELREVIO.Server.Service.Front.weixin;
using System;
using System.Linq;
using System.ServiceModel;
using System.Text;

namespace MELREVIO.Server.Service.Common
{
    [Serializable]
    [ServiceBehavior(
         IncludeExceptionDetailInFaults = true,
         ConcurrencyMode = ConcurrencyMode.Multiple,
         UseSynchronizationContext = false)]
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region 订单查询开放接口
        /// <summary>
        /// 订单查询开放接口
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetOrder(string message)
        {
            // Stays empty only until either the success envelope or the error envelope replaces
            // it.
            var res = string.Empty;
            try
            {
                var dscontext = new System.Data.DataSet();
                // DataSet.ReadXml infers its tables from element names, so an <SUVERL> element
                // becomes table "SUVERL" and each child element becomes a column of its row.
                System.IO.StringReader stream = new System.IO.StringReader(message);
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
                // With Prohibit, the reader throws an XmlException when it meets a DOCTYPE, so no
                // DTD or entity definitions in the request are processed. The exception lands in
                // the catch below.
                reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                dscontext.ReadXml(reader);

                // Only row 0 is read. If there is no SUVERL element, Tables["SUVERL"] is null and
                // a NullReferenceException results. A missing child element makes the column
                // lookup throw. Both cases end as an ERR reply carrying the exception text.
                string orderNo = dscontext.Tables["SUVERL"].Rows[0]["orderno"].ToString();
                string hotelCode = dscontext.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string name = dscontext.Tables["SUVERL"].Rows[0]["name"].ToString();
                string credNo = dscontext.Tables["SUVERL"].Rows[0]["cred_no"].ToString();
                string roomNo = dscontext.Tables["SUVERL"].Rows[0]["room_no"].ToString();
                // The key only authorizes the caller through IsThirdSource. It is never used as a
                // search criterion.
                string key = dscontext.Tables["SUVERL"].Rows[0]["key"].ToString();

                #region 检测
                // Hotel code is the only required search field. The other fields go to the search
                // as empty strings when absent.
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填!");
                }
                // Runs after the hotel-code check, so a request missing both reports the hotel
                // code first.
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                #endregion
                // The business object is resolved by its registered name on every call.
                var uob = SpringContextHolder<Business.User.Impl.UOrderBusiness>.GetObject("UOrderBusiness");
                var order = new Models.User.TUOrder()
                {
                    OrderNo = orderNo,
                    Hotelcode = hotelCode,
                    RoomNo = roomNo,
                    Name = name,
                    CredNo = credNo
                };
                // The TUOrder instance serves only as a filter. How empty fields narrow the result
                // depends on SearchUOrder.
                var orders = uob.SearchUOrder(order);
                // Reply shape: <Context>, a Msg with ID OK, then a Body holding one SUVERL element
                // per order. No matches still gives OK with an empty Body.
                res = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                //增加抬头信息
                res += "<Msg ID=\"OK\">成功</Msg>";
                res += "<Body>";
                if (orders.Count != 0)
                {
                    foreach (var item in orders)
                    {
                        decimal yue;

                        #region ==取得用钱券有效余额==

                        // Sum of Exchange over this order's account rows whose BusinessType is one
                        // of the two codes tested below. It starts at 0 for each order.
                        decimal ysqsum = 0;
                        var haccountsbus = SpringContextHolder<Business.Hotel.IHAccountsBusiness>.GetObject("HAccountsBusiness");
                        // Filters by the hotel code taken from the request and by this order's
                        // number, not by item.Hotelcode.
                        var haccounts = new Models.Hotel.THAccounts { HotelCode = hotelCode, No = item.OrderNo };
                        var yyzyslist = haccountsbus.SearchHAccounts(haccounts).Where(p => p.BusinessType == "YW-JS-YJ-YSQ" || p.BusinessType == "YW-JS-DJ-YSQ").ToList();
                        yyzyslist.ForEach(p => ysqsum = ysqsum + p.Exchange);

                        #endregion

                        //最后取得的有效余额为视图中的余额-用钱券有效金额
                        yue = haccountsbus.SelectHAccountsYue(new Models.Hotel.THAccounts() { HotelCode = hotelCode, No = item.OrderNo });
                        // For example, if SelectHAccountsYue returns 500 and the matching rows
                        // have Exchange 100 and 50, the reported Yue is 350.
                        yue = yue - ysqsum;

                        // Hotel code, order number, room, credential and room type are inserted as
                        // they are. Only remark and name go through XmlText.
                        res = res + "<SUVERL><hotel_code>" + item.Hotelcode + "</hotel_code>";
                        res = res + "<order_no>" + item.OrderNo + "</order_no>";
                        res = res + "<room_no>" + item.RoomNo + "</room_no>";
                        res = res + "<cred_no>" + item.CredNo + "</cred_no>";
                        res = res + "<room_type_code>" + item.RoomTypeCode + "</room_type_code>";
                        // A null remark becomes an empty string before XmlText. Name is passed to
                        // XmlText without that substitution.
                        string remark = item.Remark == null ? string.Empty : item.Remark;
                        res = res + "<remark>" + XmlText(remark) + "</remark>";
                        res = res + "<name>" + XmlText(item.Name) + "</name>";
                        res = res + "<OutTime>" + item.DueCheckOutTime + "</OutTime>";
                        // The decimal is written with its default ToString, which follows the
                        // current culture.
                        res = res + "<Yue>" + yue + "</Yue>";
                        res += "</SUVERL>";
                    }
                }
                res += "</Body>";
                res += "</Context>";
            }
            catch (Exception err)
            {
                // The error envelope has only a Msg with ID ERR, holding "失败:" followed by the raw
                // exception message. There is no Body, and the message is not passed through
                // XmlText.
                res = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                res = res + "<Msg ID=\"ERR\">失败:" + err.Message;
                //增加抬头信息
                res += "</Msg>";
                res += "</Context>";
            }
            return res;
        }
        #endregion
        #region 历史订单查询开放接口
        /// <summary>
        /// Same flow as GetOrder, applied to history records. It uses different request element
        /// names (checkInno, Name, Idnumber, Room_no) and computes no balance.
        /// </summary>
        public string GetHistoryOrder(string message)
        {
            var res = string.Empty;
            try
            {
                var dscontext = new System.Data.DataSet();
                System.IO.StringReader stream = new System.IO.StringReader(message);
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
                reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                dscontext.ReadXml(reader);

                // As in GetOrder, a missing SUVERL table or column throws and becomes the ERR
                // reply.
                string checkInno = dscontext.Tables["SUVERL"].Rows[0]["checkInno"].ToString();
                string hotelCode = dscontext.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string name = dscontext.Tables["SUVERL"].Rows[0]["Name"].ToString();
                string idNumber = dscontext.Tables["SUVERL"].Rows[0]["Idnumber"].ToString();
                string roomNo = dscontext.Tables["SUVERL"].Rows[0]["Room_no"].ToString();
                string key = dscontext.Tables["SUVERL"].Rows[0]["key"].ToString();

                #region 检测
                // Hotel code is required. The caller key is checked afterwards through
                // IsThirdSource.
                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填!");
                }
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }
                #endregion
                // The history business object is resolved by name per call. The TUHistoryOrder
                // below is used as the search filter.
                var uob = SpringContextHolder<Business.User.Impl.UHistoryOrderBusiness>.GetObject("UHistoryOrderBusiness");
                var order = new Models.User.TUHistoryOrder
                {
                    CheckInno = checkInno,
                    Hotelcode = hotelCode,
                    Name = name,
                    Roomno = roomNo,
                    Idnumber = idNumber
                };
                var orders = uob.SearchUHistoryOrder(order);
                res = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                //增加抬头信息
                res += "<Msg ID=\"OK\">成功</Msg>";
                res += "<Body>";
                // Each record is written directly. Only Name is passed through XmlText.
                if (orders.Count != 0)
                {
                    foreach (var item in orders)
                    {
                        res = res + "<SUVERL><hotel_code>" + item.Hotelcode + "</hotel_code>";
                        res = res + "<CheckInno>" + item.CheckInno + "</CheckInno>";
                        res = res + "<Name>" + XmlText(item.Name) + "</Name>";
                        res = res + "<Idnumber>" + item.Idnumber + "</Idnumber>";
                        res = res + "<Room_no>" + item.Roomno + "</Room_no>";
                        res = res + "<Out_time>" + item.OutTime + "</Out_time>";
                        res = res + "<Roomtypecode>" + item.Roomtypecode + "</Roomtypecode>";
                        res += "</SUVERL>";
                    }
                }
                res += "</Body>";
                res += "</Context>";
            }
            catch (Exception err)
            {
                // Same ERR envelope as GetOrder, with the unescaped exception message.
                res = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                res = res + "<Msg ID=\"ERR\">失败:" + err.Message;
                //增加抬头信息
                res += "</Msg>";
                res += "</Context>";
            }
            return res;
        }
        #endregion
        #region 会员建档接口
        /// <summary>
        /// 会员建档接口
        /// </summary>
        /// <param name="message">数据集</param>
        /// <returns></returns>
        public string InsertMemberGuest(string message)
        {
            // thirdparty is declared outside the try so the catch can pick the reply format. temp
            // holds the isGroup text and defaults to "0".
            var thirdparty = string.Empty; var temp = "0";
            // Created before the try so that the failure branch and the catch can fill in result
            // and resMessage.
            var weiWangContext = new MELREVIO.Server.NewModel.WeiWang.Base.Context();
            try
            {

            #region 解析

            #region 数据集

            var dscontext = new System.Data.DataSet();
            System.IO.StringReader stream = new System.IO.StringReader(message);
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
            reader.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            dscontext.ReadXml(reader);
            #endregion
            #region 判断会员来源
            // The source is read first because it selects both the validation path and the reply
            // format. If reading it throws, thirdparty stays empty and the catch answers in the
            // Msg/Context format.
            thirdparty = dscontext.Tables["SUVERL"].Rows[0]["source"].ToString();
            if (string.IsNullOrEmpty(thirdparty))
            {
                throw new Exception("会员来源不能为空:必填！");
            }
            #endregion
            #region 获取参数
            // These seven columns are read for every source, so each must exist in the request
            // even when its value is empty.
            string hotelCode = dscontext.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
            string password = dscontext.Tables["SUVERL"].Rows[0]["password"].ToString();
            string name = dscontext.Tables["SUVERL"].Rows[0]["name"].ToString();
            string tel = dscontext.Tables["SUVERL"].Rows[0]["tel"].ToString();
            string sex = dscontext.Tables["SUVERL"].Rows[0]["sex"].ToString();
            string certNo = dscontext.Tables["SUVERL"].Rows[0]["cert_no"].ToString();
            string memberType = dscontext.Tables["SUVERL"].Rows[0]["member_type"].ToString();
            string archivesNo = null;
            string cardNo = null;
            string accNo = null;
            string cardSerialNo = null;
            string totalScore = null;
            string totalConsume = null;
            string totalExchange = null;
            string totalRecharge = null;
            string totalMoney = null;
            string memberState = null;
            string weixin = null;
            string openId = null;
            string overage = null;
            string present = null;
            string invalidDate = null;
            string grantDate = null;
            string salesman = null;
            string lastModTime = null;
            string remainPoint = null;
            string freezeMoney = null;
            string consumeMoney = null;
            string overdrawAmount = null;
            string intrArchNo = null;
            string remark = null;
            string createTime = null;
            // Stays empty unless the request comes from one of the two special sources.
            string QlyHotelcode = string.Empty;

            #endregion
            #region 验证

            #region 海鸟功能参数
            // For these two sources, the incoming hotel_code is matched against
            // THHotel.QlyHotelCode and replaced by that hotel's HotelCode. First() throws when no
            // hotel matches, giving a failure reply.
            if (thirdparty == "Melrevio_wx" || thirdparty == "Melrevio_gw")
            {
                QlyHotelcode = hotelCode;
                var availablehotels = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel { QlyHotelCode = hotelCode }).First();
                hotelCode = availablehotels.HotelCode;
                // Phone and password are required here, and the card number is taken from the
                // phone number.
                if (string.IsNullOrEmpty(tel))
                {
                    throw new Exception("手机号不能为空:必填！");
                }
                if (string.IsNullOrEmpty(password))
                {
                    throw new Exception("密码不能为空:必填！");
                }
                openId = dscontext.Tables["SUVERL"].Rows[0]["open_id"].ToString();
                cardNo = tel;
            }
            #endregion
            #region 会员接口参数
            else
            {
                // isGroup is the only optional column, checked with Columns.Contains. Every other
                // column read below must be present or the row lookup throws.
                if (dscontext.Tables["SUVERL"].Columns.Contains("isGroup"))
                {
                    temp = dscontext.Tables["SUVERL"].Rows[0]["isGroup"].ToString();

                    // A present but empty isGroup falls back to "0", so int.Parse(temp) later
                    // always receives text.
                    if (string.IsNullOrEmpty(temp))
                    {
                        temp = "0";
                    }
                }
                archivesNo = dscontext.Tables["SUVERL"].Rows[0]["archives_no"].ToString();
                cardNo = dscontext.Tables["SUVERL"].Rows[0]["card_no"].ToString();
                accNo = dscontext.Tables["SUVERL"].Rows[0]["acc_no"].ToString();
                cardSerialNo = dscontext.Tables["SUVERL"].Rows[0]["card_serial_no"].ToString();
                totalScore = dscontext.Tables["SUVERL"].Rows[0]["total_score"].ToString();
                totalConsume = dscontext.Tables["SUVERL"].Rows[0]["total_consume"].ToString();
                totalExchange = dscontext.Tables["SUVERL"].Rows[0]["total_exchange"].ToString();
                totalRecharge = dscontext.Tables["SUVERL"].Rows[0]["total_recharge"].ToString();
                totalMoney = dscontext.Tables["SUVERL"].Rows[0]["total_money"].ToString();
                memberState = dscontext.Tables["SUVERL"].Rows[0]["member_state"].ToString();
                weixin = dscontext.Tables["SUVERL"].Rows[0]["weixin"].ToString();
                openId = dscontext.Tables["SUVERL"].Rows[0]["open_id"].ToString();
                overage = dscontext.Tables["SUVERL"].Rows[0]["overage"].ToString();
                present = dscontext.Tables["SUVERL"].Rows[0]["present"].ToString();
                invalidDate = dscontext.Tables["SUVERL"].Rows[0]["invalid_date"].ToString();
                grantDate = dscontext.Tables["SUVERL"].Rows[0]["grant_date"].ToString();
                salesman = dscontext.Tables["SUVERL"].Rows[0]["salesman"].ToString();
                lastModTime = dscontext.Tables["SUVERL"].Rows[0]["last_mod_time"].ToString();
                remainPoint = dscontext.Tables["SUVERL"].Rows[0]["remain_point"].ToString();
                freezeMoney = dscontext.Tables["SUVERL"].Rows[0]["freeze_money"].ToString();
                consumeMoney = dscontext.Tables["SUVERL"].Rows[0]["consume_money"].ToString();
                overdrawAmount = dscontext.Tables["SUVERL"].Rows[0]["overdraw_amount"].ToString();
                intrArchNo = dscontext.Tables["SUVERL"].Rows[0]["intr_arch_no"].ToString();
                remark = dscontext.Tables["SUVERL"].Rows[0]["remark"].ToString();
                createTime = dscontext.Tables["SUVERL"].Rows[0]["create_time"].ToString();
                // Name and certificate number are required only for sources outside the two
                // special ones.
                if (string.IsNullOrEmpty(name))
                {
                    throw new Exception("姓名不能为空:必填！");
                }
                if (string.IsNullOrEmpty(certNo))
                {
                    throw new Exception("身份证号不能为空:必填！");
                }
            }
            #endregion

            #region 公共参数
            // These checks apply to every source. For the special sources, hotelCode here is
            // already the translated code.
            if (string.IsNullOrEmpty(hotelCode))
            {
                throw new Exception("酒店代码不能为空:必填！");
            }
            if (string.IsNullOrEmpty(cardNo))
            {
                throw new Exception("会员卡号不能为空:必填！");
            }
            if (string.IsNullOrEmpty(thirdparty))
            {
                throw new Exception("会员来源不能为空:必填！");
            }
            if (string.IsNullOrEmpty(memberType))
            {
                throw new Exception("会员类型不能为空:必填！");
            }
            #endregion
            #region 判断请求方
            //判断会员类型存在
            var count =
                BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                    new Models.User.TUMemberType
                    {
                        TypeCode = memberType
                    },string.Empty
                    ).Count();
            // The type lookup filters only by TypeCode, so a type defined for any hotel satisfies
            // this check.
            if (count <= 0)
            {
                throw new Exception("该会员类型不属于本系统:请获取本系统的会员类型！");
            }
            // Source authorization runs last, so field errors are reported before an authorization
            // error.
            if (!IsThirdSource(thirdparty))
            {
                throw new Exception("当前第三方来源代码不正确请咨询第三方授权!");
            }
            #endregion
            #endregion
            #endregion

            #region 上传

            #region 准备

            ///取得会员业务类
            var ubc =
                SpringContextHolder<Service.User.IUMemberService>.GetObject("UserService");
            //赋值会员
            var member = new Models.User.TUMember
                {
                    IsGroup = int.Parse(temp),
                    ArchivesNo = archivesNo,
                    AccNo = accNo,
                    CardNo = cardNo,
                    CardSerialNo = cardSerialNo,
                    Password = password,
                    TotalScore = string.IsNullOrEmpty(totalScore) ? 0 : int.Parse(totalScore),
                    TotalConsume = string.IsNullOrEmpty(totalConsume) ? 0 : decimal.Parse(totalConsume),
                    TotalExchange = string.IsNullOrEmpty(totalExchange) ? 0 : int.Parse(totalExchange),
                    TotalRecharge = string.IsNullOrEmpty(totalRecharge) ? 0 : decimal.Parse(totalRecharge),
                    TotalMoney = string.IsNullOrEmpty(totalMoney) ? 0 : decimal.Parse(totalMoney),
                    MemberType = memberType,
                    MemberState = string.IsNullOrEmpty(memberState) ? short.Parse("1") : short.Parse(memberState),
                    Tel = tel,
                    Source = GetThirdChinese(thirdparty),
                    Weixin = weixin,
                    OpenId = openId,
                    Overage = string.IsNullOrEmpty(overage) ? 0 : decimal.Parse(overage),
                    Present = string.IsNullOrEmpty(present) ? 0 : decimal.Parse(present),
                    InvalidDate = string.IsNullOrEmpty(invalidDate) ? (DateTime?)DateTime.Now : DateTime.Parse(invalidDate),
                    GrantDate = string.IsNullOrEmpty(grantDate) ? (DateTime?)DateTime.Now : DateTime.Parse(grantDate),
                    Salesman = salesman,
                    LastModTime = string.IsNullOrEmpty(lastModTime) ? (DateTime?)DateTime.Now : DateTime.Parse(lastModTime),
                    RemainPoint = string.IsNullOrEmpty(remainPoint) ? 0 : int.Parse(remainPoint),
                    FreezeMoney = string.IsNullOrEmpty(freezeMoney) ? 0 : decimal.Parse(freezeMoney),
                    ConsumeMoney = string.IsNullOrEmpty(consumeMoney) ? 0 : decimal.Parse(consumeMoney),
                    OverdrawAmount = string.IsNullOrEmpty(overdrawAmount) ? 0 : decimal.Parse(overdrawAmount),
                    IntrArchNo = intrArchNo,
                    HotelCode = hotelCode,
                    Remark = remark,
                    CreateTime = string.IsNullOrEmpty(createTime) ? (DateTime?)DateTime.Now : DateTime.Parse(createTime)
                };
            // In the member object above, an empty optional field becomes 0, becomes 1 for
            // MemberState, or becomes DateTime.Now for dates. Non-empty text goes through int,
            // decimal, short or DateTime.Parse under the current culture, so a malformed value
            // throws and ends in the failure reply. Guest Sex follows the same default of 1, and
            // Spell is derived from the name by GetPingyin.
            var guest = new Models.User.TUGuest()
                {
                    CertNo = certNo,
                    Name = name,
                    Sex = string.IsNullOrEmpty(sex) ? short.Parse("1") : short.Parse(sex),
                    Spell = new GetPingyin().Convert(name, false)
                };
            #endregion

            //先查询是否会员
            var members = ubc.SearchUMember(new Models.User.TUMember { CardNo = member.CardNo });
            // Holds the string result from the update or save call. It is compared with "-1"
            // below.
            var res = string.Empty;
            #region 操作
            // An existing card number means an update for ordinary sources. For the two special
            // sources it means rejection.
            if (members.Count > 0)
            {


                if (thirdparty == "Melrevio_wx" || thirdparty == "Melrevio_gw")
                {
                    throw new Exception("会员已存在:" + member.CardNo);
                }

                // Reusing the stored Id makes UpdateUMemberAndUGuest target the existing member
                // record.
                member.Id = members.First().Id;

                // Looks up the guest by the member's ArchivesNo. First() throws when no guest
                // matches, which ends in the failure reply.
                var newguest = new Models.User.TUGuest()
                {
                    ArchivesNo = members.First().ArchivesNo
                };
                //判断是否存在宾客
                if (BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(newguest).First().Id != null)
                {

                    // This second lookup uses the incoming guest (certificate, name, sex, spell)
                    // as its filter and takes the first match. Its ArchivesNo, Id and CreateTime
                    // are carried over. The remaining profile fields are reset to empty or default
                    // values, with Mobile set to the request's tel.
                    var oldguest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guest).First();
                    guest.ArchivesNo = oldguest.ArchivesNo;
                    guest.Id = oldguest.Id;
                    guest.BlackCreater = string.Empty;
                    guest.BlackReason = string.Empty;
                    guest.CertType = "0";
                    guest.Company = string.Empty;
                    guest.Creater = string.Empty;
                    guest.Email = string.Empty;
                    guest.Hobby = string.Empty;
                    guest.Mobile = tel;
                    guest.Nationality = string.Empty;
                    guest.Need = string.Empty;
                    guest.Qq = string.Empty;
                    guest.Regions = string.Empty;
                    guest.Remark = string.Empty;
                    guest.Weixin = string.Empty;
                    guest.ArchivesNo = oldguest.ArchivesNo;
                    guest.CreateTime = oldguest.CreateTime;
                    guest.Address = string.Empty;
                    guest.Black = 0;
                    guest.CarNo = string.Empty;
                    guest.BlackTime = DateTime.Now;
                    // Member and guest are updated together in one service call.
                    res = ubc.UpdateUMemberAndUGuest(member, guest);
                }

            }
            else
            {
                // New registrations go through the third-party save method, whose result is turned
                // into a string for the "-1" comparison.
                res = ubc.SaveUMemberAndUGuest_ThirdParty(member, guest).ToString();
            }
            #endregion

            #endregion

            #region 返回

            // Any result other than "-1" is treated as success.
            if (!res.Equals("-1") || res.Equals(MELREVIO.Server.Core.Common.Constants.SUCCESS))
            {
                if (thirdparty == "Melrevio_wx" || thirdparty == "Melrevio_gw")
                {
                    // Re-reads the member by card number so the reply carries the stored Id,
                    // defaults and account values instead of the request copy.
                    members = ubc.SearchUMember(new Models.User.TUMember { CardNo = member.CardNo });
                    member = members.First();
                    weiWangContext.result = "0";
                    weiWangContext.resMessage = "成功";
                    var hXmlUpdown = new Models.Hotel.THXmlUpdown
                    {
                        Hotelcode = hotelCode,
                        QlyHotelcode = QlyHotelcode
                    };
                    // Records the registration in HXmlUpdown with both hotel codes,
                    // BusinessType.hykzc, flag "1" and the new member Id.
                    this.SaveHXmlUpdown(hXmlUpdown, BusinessType.hykzc, "1", member.Id.ToString(), string.Empty, string.Empty, string.Empty);
                    //成功
                    weiWangContext.Body = new MELREVIO.Server.NewModel.WeiWang.Base.Body();
                    weiWangContext.Body.memberinfoResp = new NewModel.WeiWang.Response.memberinfoResp();
                    // The hotel code in the reply is translated back to the QlyHotelCode the
                    // caller sent.
                    weiWangContext.Body.memberinfoResp.hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new Models.Hotel.THHotel { HotelCode = member.HotelCode }).First().QlyHotelCode;
                    weiWangContext.Body.memberinfoResp.money = member.ConsumeMoney.ToString();
                    weiWangContext.Body.memberinfoResp.idNumber = guest.CertNo;
                    weiWangContext.Body.memberinfoResp.cardNumber = member.CardNo;
                    weiWangContext.Body.memberinfoResp.name = guest.Name;
                    weiWangContext.Body.memberinfoResp.mobile = member.Tel;
                    weiWangContext.Body.memberinfoResp.integral = member.RemainPoint.ToString();
                    weiWangContext.Body.memberinfoResp.memberTypeCode = member.MemberType;
                    // This lookup filters by hotel as well as type code, unlike the earlier check.
                    // First() can therefore throw for a type that exists only under another hotel,
                    // and that leads to the failure reply.
                    weiWangContext.Body.memberinfoResp.memberTypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new Models.User.TUMemberType
                    {
                        HotelCode = member.HotelCode,
                        TypeCode = member.MemberType
                    }, null).First().TypeName;
                    weiWangContext.Body.memberinfoResp.memberCode = member.AccNo;
                    weiWangContext.Body.memberinfoResp.openid = member.OpenId;
                    weiWangContext.Body.memberinfoResp.password = member.Password;
                    weiWangContext.Body.memberinfoResp.sex = guest.Sex.ToString();
                    // SerialZe turns the filled Context into the XML string returned to the
                    // caller.
                    message = this.SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), weiWangContext);
                    return message;
                }
                else
                {
                    var valueRes = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    valueRes += "<Msg ID=\"OK\">成功</Msg>";
                    valueRes += "</Context>";
                    return valueRes;
                }
            }
            else
            {
                if (thirdparty == "Melrevio_wx" || thirdparty == "Melrevio_gw")
                {
                    // result "1" marks failure in the serialized reply. message is assigned here,
                    // and the method returns it at the end.
                    weiWangContext.result = "1";
                    weiWangContext.resMessage = "失败";
                    message = this.SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), weiWangContext);
                }
                else
                {
                    var valueRes = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    valueRes += "<Msg ID=\"ERR\">失败</Msg>";
                    valueRes += "</Context>";
                    return valueRes;
                }
            }
            #endregion
            }
            catch (Exception err)
            {

                // Reply format follows thirdparty as it stood when the exception occurred. If the
                // source was never read, it is empty and the Msg/Context format is used.
                if (thirdparty == "Melrevio_wx" || thirdparty == "Melrevio_gw")
                {
                    weiWangContext.result = "1";
                    // The special-source failure text is "操作失败:" followed by the exception
                    // message.
                    weiWangContext.resMessage = "操作失败:" + err.Message;
                    message = this.SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), weiWangContext);
                }
                else
                {
                    var valueRes = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    // Ordinary sources get the same ERR envelope as the order lookups, with the
                    // exception message appended unescaped.
                    valueRes = valueRes + "<Msg ID=\"ERR\">失败:" + err.Message + "</Msg>";
                    valueRes += "</Context>";
                    message = valueRes;
                }
            }
            // The message parameter is reused as the return value. It holds either a serialized
            // Context or an error envelope from the branches above.
            return message;
        }
        #endregion
    }
}
