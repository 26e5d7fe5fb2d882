/*
 * Answers third-party member requests passed as XML strings. Each public method follows the same
 * path: it parses the request into a DataSet, reads the first SUVERL row, validates the fields,
 * calls business services fetched by name from SpringContextHolder, and builds an XML reply. The
 * two queries return an OK Msg plus one SUVERL element per record, and the setters return only a
 * Msg. Every failure, including the validation errors thrown on purpose, is caught and turned into
 * an ERR Msg that carries the exception text, so callers learn the outcome from the reply and
 * never from an exception. SetMemberMoney alone changes its reply format by source, serializing a
 * Context object for Melrevio_wx and Melrevio_gw. No method here calls another method of this
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Collections.Concurrent;
using MELREVIO.Server.Service;
using MELREVIO.Server.Service.WebStock;
using MELREVIO.Server.Service.Market;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Service.Member;
using MELREVIO.Server.Business.User.Impl;
using System.Transactions;
using System.Xml.Serialization;
using log4net;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.TouristAttractions;
using MELREVIO.Server.Service.WxPayment;
using MELREVIO.Server.Service.Goods;
using MELREVIO.Server.DataAccess;
using System.Collections;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.NewModel.WeiWang.Response;
using F2FPayDll;
using System.Web.Script.Serialization;
using MELREVIO.Server.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.PaymentCenter.Unionpay.Request;
using MELREVIO.Server.NewModel.PaymentCenter.Unionpay.Response;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using MELREVIO.Server.NewModel.WxActivity.Request;
using MELREVIO.Server.DataAccess.WxActivity.Impl;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Goods;
using MELREVIO.Server.Service.OAuth;

namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region 会员服务接口

        /// <summary>
        /// 会员服务接口:查询会员信息
        /// </summary>
        /// <param name="message">输入参数message格式
        /// card_no：卡号
        /// acc_no：会员号
        /// hotel_code：酒店代码
        /// Tel：手机号
        /// mode:卡号区分方式(1是卡号 0实体卡号)
        /// Source：来源
        ///  <?xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        ///  <Body>
        ///    <SUVERL>
        ///        <card_no>实体卡号</card_no>
        ///        <acc_no>会员号</acc_no>
        ///        <hotel_code>酒店代码</hotel_code>
        ///        <tel>手机号</tel>
        ///        <mode>卡号区分方式</mode?    
        ///        <Source>来源</Source>
        ///    </SUVERL> 
        /// </Body>
        /// </Context>
        /// </param>
        /// <returns>SQX查询流
        /// 输入参数message格式
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Msg ID=“result">成功/失败</Msg>
        ///  <Body>
        ///    <SUVERL>
        ///        <archives_no>客户档案号</archives_no>
        ///        <name>姓名</name>
        ///        <cert_no>身份证件号码</cert_no>
        ///        <card_no>实体卡号</card_no>
        ///        <acc_no>会员号</acc_no>
        ///        <card_serial_no>卡序列号</card_serial_no>
        ///        <password>密码</password>
        ///        <total_score>累计积分</total_score>
        ///        <total_consume>累计消费</total_consume>
        ///        <total_exchange>累计兑换</total_exchange>
        ///        <total_recharge>累计充值</total_recharge>
        ///        <total_money>累计金额</total_money>
        ///        <member_type>会员类型</member_type>
        ///        <member_state>会员状态</member_state>
        ///        <tel>手机号</tel>
        ///        <source>来源</source>
        ///        <weixin>微信号</weixin>
        ///        <open_id>微信openid</open_id>
        ///        <overage>充值余额</overage>
        ///        <present>赠送余额</present>
        ///        <invalid_date>失效日期</invalid_date>
        ///        <grant_date>发卡日期</grant_date>
        ///        <salesman>发卡人</salesman>
        ///        <last_mod_time>修改时间</last_mod_time>
        ///        <remain_point>剩余积分</remain_point>
        ///        <freeze_money>冻结金额</freeze_money>
        ///        <consume_money>消费金额</consume_money>
        ///        <overdraw_amount>透支金额</overdraw_amount>
        ///        <intr_arch_no>别名</intr_arch_no>
        ///        <hotel_code>酒店代码</hotel_code>
        ///        <remark>备注</remark>
        ///        <create_time>创建时间</create_time>   
        ///    </SUVERL> 
        ///    <SUVERL>
        ///        <archives_no>客户档案号</archives_no>
        ///        <name>姓名</name>
        ///        <cert_no>身份证件号码</cert_no>
        ///        <card_no>实体卡号</card_no>
        ///        <acc_no>会员号</acc_no>
        ///        <card_serial_no>卡序列号</card_serial_no>
        ///        <password>密码</password>
        ///        <total_score>累计积分</total_score>
        ///        <total_consume>累计消费</total_consume>
        ///        <total_exchange>累计兑换</total_exchange>
        ///        <total_recharge>累计充值</total_recharge>
        ///        <total_money>累计金额</total_money>
        ///        <member_type>会员类型</member_type>
        ///        <member_state>会员状态</member_state>
        ///        <tel>手机号</tel>
        ///        <source>来源</source>
        ///        <weixin>微信号</weixin>
        ///        <open_id>微信openid</open_id>
        ///        <overage>充值余额</overage>
        ///        <present>赠送余额</present>
        ///        <invalid_date>失效日期</invalid_date>
        ///        <grant_date>发卡日期</grant_date>
        ///        <salesman>发卡人</salesman>
        ///        <last_mod_time>修改时间</last_mod_time>
        ///        <remain_point>剩余积分</remain_point>
        ///        <freeze_money>冻结金额</freeze_money>
        ///        <consume_money>消费金额</consume_money>
        ///        <overdraw_amount>透支金额</overdraw_amount>
        ///        <intr_arch_no>别名</intr_arch_no>
        ///        <hotel_code>酒店代码</hotel_code>
        ///        <remark>备注</remark>
        ///        <create_time>创建时间</create_time>   
        ///    </SUVERL> 
        /// </Body>
        /// </Context>
        /// </returns>
        public string GetMember(string message)
        {
            // Everything below runs inside this try, including the hotel-code and source checks
            // that throw on purpose, so that any failure becomes an ERR reply instead of reaching
            // the caller.
            try
            {
                //判断参数不能为空，否则返回错误报文
                DataSet parameterDs = new DataSet();
                XmlDocument xmldoc = new XmlDocument();
                StringReader stringReader = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stringReader);
                // Clearing the resolver stops the reader from fetching any external DTD or entity
                // that the message refers to, so only the text of the message itself is parsed.
                reader.XmlResolver = null;
                // ReadXml infers a schema from the message, so each SUVERL element becomes a row
                // of a table named SUVERL with one column per child element. If the message has no
                // SUVERL element, the table lookup below yields null and the method falls into the
                // catch.
                parameterDs.ReadXml(reader);

                //截取值本地化
                string cardNo = parameterDs.Tables["SUVERL"].Rows[0]["card_no"].ToString();
                // Only row 0 is read, so a request with several SUVERL elements is answered for
                // the first one alone. Each named child must appear in the message or the column
                // lookup throws, and an empty element reads as an empty string.
                string accNo = parameterDs.Tables["SUVERL"].Rows[0]["acc_no"].ToString();
                string hotelCode = parameterDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string tel = parameterDs.Tables["SUVERL"].Rows[0]["tel"].ToString();
                // Any value other than "1", including an empty mode, takes the else branch below.
                string modeType = parameterDs.Tables["SUVERL"].Rows[0]["mode"].ToString();
                // The request column is Source with a capital S, while the reply below writes
                // source in lower case.
                string source = parameterDs.Tables["SUVERL"].Rows[0]["Source"].ToString();

                // Hotel code is the only field required here; card number, member number and phone
                // may all be empty and go to the query as they are.
                if (string.IsNullOrEmpty(hotelCode))
                {
                    // The exception text becomes the body of the ERR Msg, after the 失败: prefix.
                    throw new Exception("酒店代码不能为空,必填");
                }

                // The source is checked after the hotel code, so a request missing both reports
                // the hotel code error; IsThirdSource decides which callers are accepted.
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方没有授权请咨询授权");
                }

                // The business object is fetched by its registered name on each call rather than
                // held in a field.
                UMemberBusiness member = SpringContextHolder<UMemberBusiness>.GetObject("UMemberBusiness");
                IList<Hashtable> list = null;

                //mode:卡号区分方式(1是卡号 0实体卡号)
                if (modeType == "1")
                {

                    // With mode 1 the card number goes into CardNo, and the phone number is part
                    // of the filter.
                    list = member.QueryUMember_third(new TUMember
                    {
                        HotelCode = hotelCode,
                        AccNo = accNo,
                        CardNo = cardNo,
                        Tel = tel
                    });
                }
                else
                {
                    // For any other mode the card number goes into CardNos instead, and the phone
                    // number read above is not passed to the query.
                    list = member.QueryUMember_third(new TUMember
                    {
                        HotelCode = hotelCode,
                        AccNo = accNo,
                        CardNos = cardNo,
                    });
                }

                // The reply is built by string concatenation: the declaration and the Context
                // opening tag first, then an OK Msg, then a Body holding one SUVERL per row.
                string result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";

                // OK is reported whether or not any member matched; a query with no rows gives an
                // empty Body.
                result += "<Msg ID=\"OK\">成功</Msg>";
                result += "<Body>";
                if (list.Count != 0)
                {
                    // Each Hashtable row is written with the same fixed set of keys. A key missing
                    // from a row concatenates as null, which C# turns into an empty element such
                    // as <weixin></weixin>.
                    foreach (Hashtable mem in list)
                    {
                        // Elements are written in the same order as the reply format documented
                        // above.
                        result += "<SUVERL>";
                        result += "<archives_no>" + (mem)["archives_no"] + "</archives_no>";
                        // name passes through XmlText before it is written, as does remark below.
                        // The other values use their default string form, so dates and amounts
                        // appear as the server formats them.
                        result += "<name>" + XmlText((mem)["name"]) + "</name>";
                        result += "<cert_no>" + (mem)["cert_no"] + "</cert_no>";
                        result += "<card_no>" + (mem)["card_no"] + "</card_no>";
                        result += "<acc_no>" + (mem)["acc_no"] + "</acc_no>";
                        result += "<card_serial_no>" + (mem)["card_serial_no"] + "</card_serial_no>";
                        result += "<password>" + (mem)["password"] + "</password>";
                        result += "<total_score>" + (mem)["total_score"] + "</total_score>";
                        result += "<total_consume>" + (mem)["total_consume"] + "</total_consume>";
                        result += "<total_exchange>" + (mem)["total_exchange"] + "</total_exchange>";
                        result += "<total_recharge>" + (mem)["total_recharge"] + "</total_recharge>";
                        result += "<total_money>" + (mem)["total_money"] + "</total_money>";
                        result += "<member_type>" + (mem)["member_type"] + "</member_type>";
                        result += "<member_state>" + (mem)["member_state"] + "</member_state>";
                        result += "<tel>" + (mem)["tel"] + "</tel>";
                        result += "<source>" + (mem)["source"] + "</source>";
                        result += "<weixin>" + (mem)["weixin"] + "</weixin>";
                        result += "<open_id>" + (mem)["open_id"] + "</open_id>";
                        result += "<overage>" + (mem)["overage"] + "</overage>";
                        result += "<present>" + (mem)["present"] + "</present>";
                        result += "<invalid_date>" + (mem)["invalid_date"] + "</invalid_date>";
                        result += "<grant_date>" + (mem)["grant_date"] + "</grant_date>";
                        result += "<salesman>" + (mem)["salesman"] + "</salesman>";
                        result += "<last_mod_time>" + (mem)["last_mod_time"] + "</last_mod_time>";
                        result += "<remain_point>" + (mem)["remain_point"] + "</remain_point>";
                        result += "<freeze_money>" + (mem)["freeze_money"] + "</freeze_money>";
                        result += "<consume_money>" + (mem)["consume_money"] + "</consume_money>";
                        result += "<overdraw_amount>" + (mem)["overdraw_amount"] + "</overdraw_amount>";
                        result += "<intr_arch_no>" + (mem)["intr_arch_no"] + "</intr_arch_no>";
                        result += "<hotel_code>" + (mem)["hotel_code"] + "</hotel_code>";
                        result += "<remark>" + XmlText((mem)["remark"]) + "</remark>";
                        result += "<create_time>" + (mem)["create_time"] + "</create_time>";

                        result += "</SUVERL>";
                    }
                }
                // Body and Context are closed after the loop so the reply has the same shape
                // whether or not rows were found.
                result += "</Body>";
                result += "</Context>";

                return result;
            }
            catch (Exception ex)
            {
                string resultRrr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                // The error reply has no Body, only the Msg with the exception text.
                resultRrr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                resultRrr += "</Context>";
                return resultRrr;
            }
        }
        #endregion

        #region 会员类型查询
        /// <summary>
        /// 会员类型查询
        /// </summary>
        /// <param name="message">输入参数message格式
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Body>
        /// <SUVERL>
        ///  <hotel_code>酒店代码</hotel_code>
        ///     <type_code>会员类型代码</type_code>
        ///     <type_name>会员类型名称</type_name>
        ///      <level>会员等级</level>
        ///      <accrule_code>积分规则代码</accrule_code>
        /// </SUVERL>
        /// </Body>
        ///</Context>
        ///</param>
        /// <returns></returns>
        /// 会员类型查询接口
        /// 输入参数message格式
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Msg ID=“result">成功/失败</Msg>
        ///  <Body>
        ///    <SUVERL>
        ///        <type_code>会员类型代码</type_code>
        ///        <type_name>会员类型名称</type_name>
        ///        <level>会员级</level>
        ///        <recharge>是否充值</recharge>
        ///        <card_cost>会员费</card_cost>
        ///        <reserve_time>储值期限（月）</reserve_time>
        ///        <overdraw>是否允许透支</overdraw>
        ///        <integral>功能</integral>
        ///        <out_time>失效时间</out_time>
        ///        <remark>备注</remark
        ///        <hotel_code>酒店代码</hotel_code>
        ///        <accrule_code>积分规则代码</accrule_code>
        ///        <checkin_standard>免费入住标准</checkin_standard>
        ///        <system_default>系统默认</system_default>  
        ///    </SUVERL> 
        ///  <SUVERL>
        ///        <type_code>会员类型代码</type_code>
        ///        <type_name>会员类型名称</type_name>
        ///        <level>会员级</level>
        ///        <recharge>是否充值</recharge>
        ///        <card_cost>会员费</card_cost>
        ///        <reserve_time>储值期限（月）</reserve_time>
        ///         <overdraw>是否允许透支</overdraw>
        ///        <integral>功能</integral>
        ///        <out_time>失效时间</out_time>
        ///        <remark>备注</remark>
        ///        <hotel_code>酒店代码</hotel_code>
        ///        <accrule_code>积分规则代码</accrule_code>
        ///        <checkin_standard>免费入住标准</checkin_standard>
        ///         <system_default>系统默认</system_default> 
        ///    </SUVERL> 
        /// </Body>
        /// </Context>
        public string GetMemberType(string message)
        {
            // None of the five filter values is checked for emptiness. Only their presence as
            // elements in the message is required, and empty values go to the search as they are.
            try
            {
                //判断参数不能为空，否则返回错误报文
                DataSet parameterDs = new DataSet();
                XmlDocument xmldoc = new XmlDocument();
                StringReader stringReader = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stringReader);
                reader.XmlResolver = null;
                // Schema inference works as in GetMember: row 0 of the SUVERL table supplies the
                // filter, and a missing element ends in the catch with the lookup error as the
                // message.
                parameterDs.ReadXml(reader);

                //截取值本地化
                string hotelCode = parameterDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string typeCode = parameterDs.Tables["SUVERL"].Rows[0]["type_code"].ToString();
                string typeName = parameterDs.Tables["SUVERL"].Rows[0]["type_name"].ToString();
                // The level is kept as a string and assigned to Level unchanged.
                string levelss = parameterDs.Tables["SUVERL"].Rows[0]["level"].ToString();
                string accruleCode = parameterDs.Tables["SUVERL"].Rows[0]["accrule_code"].ToString();

                // Unlike GetMember, no source check is made, so this query is answered without
                // IsThirdSource.
                UMemberTypeBusiness member = SpringContextHolder<UMemberTypeBusiness>.GetObject("UMemberTypeBusiness");

                // The second argument to SearchUMemberType is an empty string here, while
                // SetMemberMoney passes null in the same position when it looks up a type name.
                var list = member.SearchUMemberType(new TUMemberType
                {
                    HotelCode = hotelCode,
                    TypeCode = typeCode,
                    TypeName = typeName,
                    Level = levelss,
                    AccruleCode = accruleCode
                }, string.Empty);
                // One specific type code is removed from the search result whatever filter was
                // sent; every other returned type is written out.
                List<TUMemberType> mEmberTlistType = list.Where(p => p.TypeCode != "UHYLX150114000001").ToList();
                string result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                result += "<Msg ID=\"OK\">成功</Msg>";
                result += "<Body>";
                // If no types remain after the search and the filter, the reply is still OK with
                // an empty Body.
                if (mEmberTlistType.Count != 0)
                {
                    foreach (TUMemberType mem in mEmberTlistType)
                    {
                        result += "<SUVERL>";
                        result += "<type_code>" + (mem).TypeCode + "</type_code>";
                        // TypeName and Remark pass through XmlText. The other properties are
                        // written in their ToString form, and a null property writes an empty
                        // element.
                        result += "<type_name>" + XmlText((mem).TypeName) + "</type_name>";
                        result += "<level>" + (mem).Level + "</level>";
                        result += "<recharge>" + (mem).Recharge + "</recharge>";
                        result += "<card_cost>" + (mem).CardCost + "</card_cost>";
                        result += "<reserve_time>" + (mem).ReserveTime + "</reserve_time>";
                        result += "<overdraw>" + (mem).Overdraw + "</overdraw>";
                        result += "<integral>" + (mem).Integral + "</integral>";
                        result += "<out_time>" + (mem).OutTime + "</out_time>";
                        result += "<remark>" + XmlText((mem).Remark) + "</remark>";
                        result += "<hotel_code>" + (mem).HotelCode + "</hotel_code>";
                        result += "<accrule_code>" + (mem).AccruleCode + "</accrule_code>";
                        result += "<checkin_standard>" + (mem).CheckinStandard + "</checkin_standard>";
                        result += "<system_default>" + (mem).SystemDefault + "</system_default>";
                        result += "</SUVERL>";
                    }
                }
                result += "</Body>";
                result += "</Context>";
                return result;
            }
            catch (Exception ex)
            {
                string resultRrr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                // Errors use the same ERR Msg format as GetMember.
                resultRrr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                resultRrr += "</Context>";
                return resultRrr;
            }
        }
        #endregion


        #region 设置会员充值
        /// <summary>
        /// 设置会员充值
        /// </summary>
        /// <param name="message">
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Body>
        /// <SUVERL>
        ///     <card_no>会员卡卡号</card_no>
        ///     <RechargeMoney>充值金额</RechargeMoney>
        ///     <Source>充值来源</Source>
        ///     <GiftMoney>赠送金额</GiftMoney>
        ///     <IsMoneyOrCard>类型 0:赠送金额 1:办理卡金额</IsMoneyOrCard>
        ///     <hotel_code>酒店代码</hotel_code>
        /// </SUVERL>
        /// </Body>
        ///</Context>
        ///</param>
        /// <returns>
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Msg ID=“result">返回状态</Msg>
        ///微旺返回UTF-8编码xml数据
        /// </Context>
        /// </returns>
        public string SetMemberMoney(string message)
        {
            // The whole request is logged before parsing, so a malformed message still appears in
            // the log.
            log.Info("设置会员充值请求:" + message);

            string result = string.Empty;

            // source is declared outside the try because the catch uses it to pick the reply
            // format. If parsing fails before source is assigned, it stays empty and the plain Msg
            // format is used.
            string source = string.Empty;
            // contextBody is shared with the catch in the same way, and on failure the catch sets
            // only result and resMessage on it.
            Context contextBody = new Context();

            try
            {
                //判断参数不能为空，否则返回错误报文
                DataSet parameterDs = new DataSet();
                XmlDocument xmldoc = new XmlDocument();
                StringReader stringReader = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stringReader);
                reader.XmlResolver = null;
                // A message that is not well-formed XML throws here, before source is known.
                parameterDs.ReadXml(reader);

                //截取值本地化
                string cardNo = parameterDs.Tables["SUVERL"].Rows[0]["card_no"].ToString();
                // rp is kept as text and converted with Convert.ToDecimal where it is used. An
                // empty or non-numeric amount throws there and becomes an error reply.
                string rp = parameterDs.Tables["SUVERL"].Rows[0]["RechargeMoney"].ToString();
                // From here on source holds the caller's value, so any later failure is answered
                // in the format that matches that caller.
                source = parameterDs.Tables["SUVERL"].Rows[0]["Source"].ToString();
                // isChargeCount is passed as the last argument to SaveRecharge_ThirdParty.
                bool isChargeCount = true;

                // The checks run in this order: source present, source authorized, card number
                // present. The first check that fails decides the error text.
                if (string.IsNullOrEmpty(source))
                {
                    throw new Exception("充值来源不能为空;必填");
                }

                if (!IsThirdSource(source)) {
                    throw new Exception("该第三方没有授权请咨询授权");
                }

                // Because the card number is checked after authorization, an unauthorized caller
                // with no card number gets the authorization error.
                if (string.IsNullOrEmpty(cardNo))
                {
                    throw new Exception("会员卡号不能为空:必填!");
                }

                // The member is looked up by card number alone. First throws when no member has
                // that card, and that error becomes the reply.
                TUMember member = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { CardNo = cardNo }).First();
				
                // hotelCode starts as the member's own hotel. gm will hold the gift amount as text
                // and stays empty when none is set.
                string hotelCode = member.HotelCode; string gm = string.Empty;


                // Requests from Melrevio_wx or Melrevio_gw take the gift amount from the member
                // type's rules and later get a serialized Context reply. Every other source
                // supplies the gift amount in the message and gets a Msg reply.
                if (source =="Melrevio_wx" || source=="Melrevio_gw")//微信或者网维 都是微信公众号推广来的
                {
                    //获取会员类型
                    TUMemberType memberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = hotelCode, TypeCode = member.MemberType }, string.Empty).First();
                    String isRecharge = memberType.Recharge.ToString();
                    // Recharge is compared as text after ToString, so only the exact value "0"
                    // blocks the recharge for these sources.
                    if (isRecharge == "0")
                    {
                        throw new Exception("该会员卡不能充值");
                    }
                    //如果该会员可充值，取得其赠送金额
                    var memService = SpringContextHolder<ITMActivitiesService>.GetObject("MemberService");
                    // The gift is computed from the recharge amount, the member type's Id and the
                    // hotel. For example, RechargeMoney 500 is passed as 500m, and the returned
                    // amount is stored as text in gm.
                    gm = memService.ComputePresnetMoney_Third(Convert.ToDecimal(rp), int.Parse(memberType.Id.ToString()), hotelCode).ToString();
                }
                else
                {
                    //判断赠送金额
                    gm = parameterDs.Tables["SUVERL"].Rows[0]["GiftMoney"].ToString();
                    // For other sources the message must carry IsMoneyOrCard and hotel_code.
                    // GiftMoney may be empty, and then zero is used as the gift.
                    string type = parameterDs.Tables["SUVERL"].Rows[0]["IsMoneyOrCard"].ToString();
                    // hotel_code must be present and non-empty for these sources, while the
                    // recharge itself is booked under member.HotelCode.
                    hotelCode = parameterDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                    if (string.IsNullOrEmpty(hotelCode))
                    {
                        throw new Exception("宾馆代码不能为空:必填!");
                    }

                    if (string.IsNullOrEmpty(type))
                    {
                        throw new Exception("该会员卡是否能充值:必填!");
                    }

                    // An IsMoneyOrCard value of "0" refuses the recharge, and any other non-empty
                    // value lets it proceed.
                    if (type.Equals("0"))
                    {
                        isChargeCount = false;
                        throw new Exception("该会员卡不能充值");
                    }


                }
                //保存会员充值
                IUMemberService memberService = SpringContextHolder<IUMemberService>.GetObject("UserService");

                //执行会员充值
                List<long> ua = memberService.SaveRecharge_ThirdParty(new TUMember { CardNo = cardNo, HotelCode = member.HotelCode, Source = GetThirdChinese(source) }, Convert.ToDecimal(rp), Convert.ToDecimal(string.IsNullOrEmpty(gm) ? "0" : gm), isChargeCount);
                
                //执行成功
                if (ua[0] > -1)
                {
                    // Reached when the first value returned by SaveRecharge_ThirdParty is zero or
                    // more. The wx and gw sources then receive the member's figures, and other
                    // sources a bare OK Msg.
                    if (source =="Melrevio_wx" || source=="Melrevio_gw")
                    {
                        // The member is read again after the recharge, so the reply carries the
                        // values stored after it rather than the record loaded at the start.
                        TUMember memberInfos = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { CardNo = cardNo }).First();
                        // In the serialized Context, result "0" with 成功 marks success, and the
                        // failure paths below use "1".
                        contextBody.result = "0";
                        contextBody.resMessage = "成功";
                        contextBody.Body = new Body();
                        contextBody.Body.memberinfoResp = new memberinfoResp();
                        // hotelCode in the reply is the hotel's QlyHotelCode, not the member's
                        // HotelCode. First throws if no hotel record matches, which sends the
                        // request to the catch.
                        contextBody.Body.memberinfoResp.hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = member.HotelCode }).First().QlyHotelCode;
                        // money is filled from ConsumeMoney, and integral below from TotalScore.
                        contextBody.Body.memberinfoResp.money = memberInfos.ConsumeMoney.ToString();
                        // idNumber is always sent empty.
                        contextBody.Body.memberinfoResp.idNumber = string.Empty;
                        contextBody.Body.memberinfoResp.cardNumber = memberInfos.CardNo;
                        contextBody.Body.memberinfoResp.mobile = memberInfos.Tel;
                        contextBody.Body.memberinfoResp.integral = memberInfos.TotalScore.ToString();
                        contextBody.Body.memberinfoResp.memberTypeCode = memberInfos.MemberType;
                        // The type name is looked up with the type code from the member record
                        // read before the recharge, with null as the second search argument.
                        contextBody.Body.memberinfoResp.memberTypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = member.HotelCode, TypeCode = member.MemberType }, null).First().TypeName;
                        contextBody.Body.memberinfoResp.memberCode = memberInfos.AccNo;
                        // giftMoney repeats gm, or "0" when no gift was set.
                        contextBody.Body.memberinfoResp.giftMoney = string.IsNullOrEmpty(gm) ? "0" : gm;//返回赠送金额
                        // SerialZe turns the Context object into the XML string returned to these
                        // sources.
                        result = SerialZe(typeof(Context),contextBody);//序列化
                        return result;
                    }
                    else
                    {
                        // Other sources learn only that the recharge succeeded; no balances are
                        // returned to them.
                        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context><Msg ID=\"OK\">成功</Msg></Context>";
                    }
                }
                else
                {
                    // A negative first result is reported as failure without any reason text.
                    if (source =="Melrevio_wx" ||source=="Melrevio_gw")
                    {
                        contextBody.result = "1";
                        contextBody.resMessage = "失败";
                        result = SerialZe(typeof(Context),contextBody);//序列化
                        return result;
                    }
                    else
                    {
                        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context><Msg ID=\"ERR\">失败</Msg></Context>";
                    }
                }
            }
            catch (Exception ex)
            {
                // The format is chosen from source, so an exception thrown before source was read
                // always produces the plain Msg reply.
                if (source =="Melrevio_wx" || source=="Melrevio_gw")
                {
                    // Only result and resMessage are set here. A Body attached to contextBody
                    // before the failure stays on the object and is serialized with it.
                    contextBody.result ="1";
                    contextBody.resMessage = "操作失败:" + ex.Message;
                    result = SerialZe(typeof(Context),contextBody);//序列化
                    return result;
                }
                else
                {
                    string resultRrr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    // Unlike the other methods, this prefix has no colon, so the exception text
                    // follows 失败 directly.
                    resultRrr += "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                    resultRrr += "</Context>";

                    return resultRrr;
                }
            }
        }
        #endregion

        #region 设置会员赠送积分
        /// <summary>
        /// 设置会员赠送积分
        /// </summary>
        /// <param name="message">
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Body>
        /// <SUVERL>
        ///     <accruletype>天数/金额</accruletype>
        ///     <daymoney>积分方式类型</daymoney>
        ///     <point>积多少分</point>
        ///     <hotel_code>酒店代码</hotel_code>
        ///     <accrulename>积分规则名称</accrulename>
        ///     <cardid>会员卡类型代码</cardid>
        ///     <activities_name>积分规则活动名称</activities_name>
        ///     <begin_time>开始时间</begin_time>
        ///     <end_time>结束时间</end_time>
        ///     <operator>操作用户</operator>
        /// </SUVERL>
        /// </Body>
        ///</Context>
        ///</param>
        /// <returns>
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Msg ID=“result">返回状态</Msg>
        /// </Context>
        /// </returns>
        public string SetActive(string message)
        {
            // Five fields are required: accruletype, daymoney, point, hotel_code and cardid.
            // accrulename, activities_name and operator may be empty, and no source check is made
            // before the rule is saved.
            try
            {
                //判断参数不能为空，否则返回错误报文
                DataSet parameterDs = new DataSet();
                XmlDocument xmldoc = new XmlDocument();
                StringReader stringReader = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stringReader);
                reader.XmlResolver = null;
                parameterDs.ReadXml(reader);

                //截取值本地化
                string accruletype = parameterDs.Tables["SUVERL"].Rows[0]["accruletype"].ToString();
                string daymoney = parameterDs.Tables["SUVERL"].Rows[0]["daymoney"].ToString();
                string point = parameterDs.Tables["SUVERL"].Rows[0]["point"].ToString();
                string hotelCode = parameterDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string accrulename = parameterDs.Tables["SUVERL"].Rows[0]["accrulename"].ToString();
                string cardid = parameterDs.Tables["SUVERL"].Rows[0]["cardid"].ToString();
                string activity_name = parameterDs.Tables["SUVERL"].Rows[0]["activities_name"].ToString();
                // begin_time and end_time are not checked for emptiness, but DateTime.Parse below
                // throws on an empty or unparseable value, so both must carry a date.
                string begin_time = parameterDs.Tables["SUVERL"].Rows[0]["begin_time"].ToString();
                string end_time = parameterDs.Tables["SUVERL"].Rows[0]["end_time"].ToString();
				string operatorUser = parameterDs.Tables["SUVERL"].Rows[0]["operator"].ToString();
				
				// The checks throw in declaration order, so only the first missing field is
				// reported.
				if (string.IsNullOrEmpty(accruletype))
                {
                    throw new Exception("积分方式类型不能为空,必填!");
                }

                if (string.IsNullOrEmpty(daymoney))
                {
                    throw new Exception("天数/金额不能为空,必填!");
                }

                if (string.IsNullOrEmpty(point))
                {
                    throw new Exception("积多少分不能为空,必填!");
                }

                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("酒店代码不能为空,必填!");
                }

                if (string.IsNullOrEmpty(cardid))
                {
                    throw new Exception("会员卡类型代码不能为空,必填!");
                }

                ITMActivitiesService activitiesService;
                // The values below are parsed with the current culture: daymoney as a decimal,
                // point as a float, cardid as a long and accruletype as an int. accruletype must
                // therefore be an integer, because it also becomes ActivityType. Any parse failure
                // ends in the catch.
                activitiesService = SpringContextHolder<ITMActivitiesService>.GetObject("MemberService");

                //执行更新
                string res = activitiesService.SavePointActivivies(new TMAccrule
                {
                    HotelCode = hotelCode,
                    Accrulename = accrulename,
                    Accruletype = accruletype,
                    Daymoney = decimal.Parse(daymoney),
                    Point = float.Parse(point)

                }
                , new TMActivities
                {

                    HotelCode = hotelCode,
				    Operator=operatorUser,
                    BeginTime = DateTime.Parse(begin_time),
                    EndTime = DateTime.Parse(end_time),
                    CardTypeId = long.Parse(cardid),
                    ActivitiesName = activity_name,
                    ActivityType = int.Parse(accruletype)
                });


                //执行成功
                if (Constants.SUCCESS.Equals(res))
                {
                    // Success is recognized only when the service returns a value equal to
                    // Constants.SUCCESS.
                    string result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";

                    result += "<Msg ID=\"OK\">成功</Msg>";
                    result += "</Context>";
                    return result;
                }
                else
                {
                    // Any other return value becomes a plain ERR Msg, and the service's returned
                    // text is not passed back.
                    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context><Msg ID=\"ERR\">失败</Msg></Context>";
                }

            }
            catch (Exception ex)
            {
                // Validation and parse errors arrive here with their message text.
                string resultRrr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                resultRrr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                resultRrr += "</Context>";
                return resultRrr;
            }
        }
        #endregion

        #region 设置兑换规则
        /// <summary>
        /// 设置兑换规则
        /// </summary>
        /// <param name="message">输入参数message格式
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Body>
        /// <SUVERL>
        ///     <needpoint>所需积分</needpoint>
        ///     <hotel_code>酒店代码</hotel_code>
        ///     <cardid>会员卡类型代码</cardid>
        ///     <activities_name>兑换规则活动名称</activities_name>
        ///     <begin_time>开始时间</begin_time>
        ///     <end_time>结束时间</end_time>
        ///     <operator>操作用户</operator>
        ///     <giftvoucher>赠品券名称</giftvoucher>
        ///     <exchagetype>兑换类型</exchagetype>
        ///     <voucher_money>立减金额</voucher_money>
        /// </SUVERL> 
        /// </Body>
        /// </Context></param>
        /// <returns>积分规则输出流
        /// <? xml version=”1.0” encoding=”UTF-8”? >
        /// <Context>
        /// <Msg ID=“result">返回状态</Msg>
        /// </Context></returns>
        public string SetExchange(string message)
        {
            // Parsing follows SetActive, but more fields are required here: needpoint, hotel_code,
            // cardid, activities_name, begin_time, end_time and exchagetype. operator, giftvoucher
            // and voucher_money may be empty.
            try
            {
                //判断参数不能为空，否则返回错误报文
                DataSet parameterDs = new DataSet();
                StringReader stringReader = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stringReader);
                reader.XmlResolver = null;
                // As in the other methods, each element read below must exist in the SUVERL row or
                // the lookup throws.
                parameterDs.ReadXml(reader);

                //截取值本地化
                string needpoint = parameterDs.Tables["SUVERL"].Rows[0]["needpoint"].ToString();
                string hotelCode = parameterDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string cardid = parameterDs.Tables["SUVERL"].Rows[0]["cardid"].ToString();
                string activity_name = parameterDs.Tables["SUVERL"].Rows[0]["activities_name"].ToString();
                string begin_time = parameterDs.Tables["SUVERL"].Rows[0]["begin_time"].ToString();
                string end_time = parameterDs.Tables["SUVERL"].Rows[0]["end_time"].ToString();
                string operatorUser = parameterDs.Tables["SUVERL"].Rows[0]["operator"].ToString();
                string giftvoucher = parameterDs.Tables["SUVERL"].Rows[0]["giftvoucher"].ToString();
                string exchagetype = parameterDs.Tables["SUVERL"].Rows[0]["exchagetype"].ToString();
                // voucher_money is optional: an empty value becomes a null VoucherMoney, and any
                // other value must parse as an int, so a value such as 12.5 fails the whole
                // request.
                string voucherMoney = parameterDs.Tables["SUVERL"].Rows[0]["voucher_money"].ToString();

                // The checks run in declaration order and stop at the first empty field.
                if (string.IsNullOrEmpty(needpoint))
                {
                    throw new Exception("所需积分不能为空:必填!");
                }

                if (string.IsNullOrEmpty(hotelCode))
                {
                    throw new Exception("宾馆嗲吗不能为空:必填!");
                }

                if (string.IsNullOrEmpty(cardid))
                {
                    throw new Exception("会员卡类型代码不能为空:必填!");
                }

                if (string.IsNullOrEmpty(activity_name))
                {
                    throw new Exception("积分兑换活动名称不能为空:必填!");
                }

                if (string.IsNullOrEmpty(begin_time))
                {
                    throw new Exception("积分兑换活动的开始时间不能为空:必填!");
                }

                if (string.IsNullOrEmpty(end_time))
                {
                    throw new Exception("积分兑换活动结束时间不能为空:必填!");
                }

                if (string.IsNullOrEmpty(exchagetype))
                {
                    throw new Exception("兑换类型不能为空:必填!");
                }
                ITMActivitiesService activitiesService;

                // NeedPoint must parse as an int and cardid as a long, and begin_time and end_time
                // go through DateTime.Parse. ActivityType is the constant 3 here, while SetActive
                // takes it from accruletype.
                activitiesService = SpringContextHolder<ITMActivitiesService>.GetObject("MemberService");

                //执行更新
                string res = activitiesService.SavePointExchangeRuleActivivies(new TMPointExchangeRule
                {
                    NeedPoint = int.Parse(needpoint),
                    GiftVoucher = giftvoucher,
                    ExchangeType = exchagetype,
                    VoucherMoney = string.IsNullOrEmpty(voucherMoney) ? (int?)null : int.Parse(voucherMoney)
                }, new TMActivities
                {

                    HotelCode = hotelCode,
                    Operator = operatorUser,
                    BeginTime = DateTime.Parse(begin_time),
                    EndTime = DateTime.Parse(end_time),
                    CardTypeId = long.Parse(cardid),
                    ActivitiesName = activity_name,
                    ActivityType = 3
                });



                // Only a result equal to Constants.SUCCESS produces the OK Msg; any other result
                // gives an ERR Msg without detail.
                if (Constants.SUCCESS.Equals(res))
                {
                    string result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";

                    result += "<Msg ID=\"OK\">成功</Msg>";
                    result += "</Context>";
                    return result;
                }
                else
                {
                    return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context><Msg ID=\"ERR\">失败</Msg></Context>";
                }


            }
            catch (Exception ex)
            {
                // Any error, including a failed int or date parse, is returned with its message
                // text.
                string resultRrr = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                resultRrr += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                resultRrr += "</Context>";
                return resultRrr;
            }
        }
        #endregion
    }
}
