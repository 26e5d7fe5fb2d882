/*
 * Takes XML messages from outside parties and applies member-card operations to them: posting
 * consumption against a card, changing a card number, changing card state, changing a password,
 * and creating or updating a member type along with its room prices. Every public method parses
 * the message into a DataSet, reads fields from the "SUVERL" table, validates them, checks the
 * sender with IsThirdSource, and then calls a service fetched from SpringContextHolder. The reply
 * is a small XML string whose Msg element has the ID OK or ERR, and any exception is caught and
 * turned into an ERR reply carrying its message. SetMemberCoustomer can instead return a
 * serialized Context for the two sources it names. SetMemberType uses GetListRoomPrice and
 * GetAdvanceRoomFee to fill in room prices for the member type it saves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.Models.Income;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Models.Hotel;
using System.Data;
using MELREVIO.Server.Models.Room;
using System.Xml;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// 第三方操作 服务类
    /// </summary>
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        #region 第三方操作

        /// <summary>
        ///会员消费（挂账）
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetMemberCoustomer(string message)
        {
            // temple_url is declared outside the try so the catch block can choose the reply
            // format. It holds the Source of the last row read. If parsing fails before the first
            // Source is read, it stays empty and the failure goes down the plain XML branch.
            string temple_url = string.Empty;
            string resultString = string.Empty;
            // Created before the try so that the success and failure branches for the two named
            // sources fill and serialize the same Context.
            Context context = new Context();
            try
            {
                DataSet ds = new DataSet();
                System.IO.StringReader sr = new System.IO.StringReader(message);
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(sr);
                // With DTD processing prohibited, the reader throws on any message that contains a
                // DTD. The null XmlResolver stops it from fetching external resources. Either
                // failure lands in the catch as an ERR reply.
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                xmlReader.XmlResolver = null;
                // InferSchema builds tables from the element structure, so each repeated record
                // element becomes a row of the "SUVERL" table. If that table is absent, Tables
                // returns null and the loop throws. If a column is missing, the row indexer
                // throws. Both cases end in the catch.
                ds.ReadXml(xmlReader, XmlReadMode.InferSchema);
                List<TUMember> inputmodel = new List<TUMember>();
                // Every row is validated and converted before anything is saved. One bad row
                // therefore rejects the whole batch, and SaveConllection_thirds is never called
                // with a partial list.
                for (int i = 0; i < ds.Tables["SUVERL"].Rows.Count; i++)
                {
                    string acc_no = ds.Tables["SUVERL"].Rows[i]["acc_no"].ToString();
                    string hotel_code = ds.Tables["SUVERL"].Rows[i]["hotel_code"].ToString();
                    string ConstumeMoney = ds.Tables["SUVERL"].Rows[i]["ConstumeMoney"].ToString();
                    temple_url = ds.Tables["SUVERL"].Rows[i]["Source"].ToString();
                    string password = ds.Tables["SUVERL"].Rows[i]["password"].ToString();
                    int score = 0;
                    // An empty score becomes 0, and a non-numeric one makes Int32.Parse throw. For
                    // example, "15" gives 15 and "" gives 0.
                    score = string.IsNullOrEmpty(ds.Tables["SUVERL"].Rows[i]["score"].ToString()) ? 0 : Int32.Parse(ds.Tables["SUVERL"].Rows[i]["score"].ToString());
                    string thirdorder = ds.Tables["SUVERL"].Rows[i]["third_order"].ToString();
                    if (string.IsNullOrEmpty(acc_no))
                        throw new Exception("会员卡号不能为空:必填!");
                    if (string.IsNullOrEmpty(hotel_code))
                        throw new Exception("宾馆代码不能为空:必填!");
                    // A password is required only when the amount is positive, so a zero amount
                    // such as "0" may arrive without one. An amount that float.Parse cannot read
                    // throws here, before the remaining checks run.
                    if ((float.Parse(ConstumeMoney) > 0) && (string.IsNullOrEmpty(password)))
                        throw new Exception("消费金额大于零,会员卡密码不能为空:必填!");
                    if (string.IsNullOrEmpty(ConstumeMoney))
                        throw new Exception("消费金额不能为空:必填!");
                    if (string.IsNullOrEmpty(temple_url))
                        throw new Exception("消费来源不能为空:必填!");
                    if (string.IsNullOrEmpty(thirdorder))
                        throw new Exception("第三方订单号不能为空:必填！");
                    // The Source must pass IsThirdSource before any record is built; the same gate
                    // stands in front of every operation in this class.
                    if (!IsThirdSource(temple_url))
                        throw new Exception("该第三方没有授权请咨询授权！");
                    // Source and Thirdorder both use the value from GetThirdChinese. The order
                    // reference is prefixed with that value and "第三方挂账", so an order "A100" is
                    // stored as that value followed by "第三方挂账A100".
                    TUMember tumodel = new TUMember()
                    {
                        HotelCode = hotel_code,
                        CardNo = acc_no,
                        Source = GetThirdChinese(temple_url),
                        Password = password,
                        Thirdmoney = decimal.Parse(ConstumeMoney),
                        Thirdscore = score,
                        Thirdorder = GetThirdChinese(temple_url) + "第三方挂账" + thirdorder
                    };
                    inputmodel.Add(tumodel);
                }
                // The whole list goes to the accounts service in a single call, and only after
                // every row has passed validation.
                IHAccounts accountsService = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                accountsService.SaveConllection_thirds(inputmodel);

                // The reply format depends on the Source of the last row. These two sources get a
                // serialized Context with member details; all others get a fixed OK message.
                if (temple_url == "Melrevio_wx" || temple_url == "Melrevio_gw")
                {
                    // After saving, the member is re-read using only the first row's hotel code
                    // and card number, so for a batch the reply describes that first card. First
                    // throws if no member matches, which produces the failure Context.
                    TUMember u = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(new TUMember { HotelCode = inputmodel.First().HotelCode, CardNo = inputmodel.First().CardNo }).First();

                    context.result = "0";
                    context.resMessage = "成功";
                    context.Body = new MELREVIO.Server.NewModel.WeiWang.Base.Body();

                    //第三方客户信息返回
                    context.Body.memberinfoResp = new memberinfoResp()
                    {
                        hotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = u.HotelCode }).First().QlyHotelCode,
                        name = u.Name,
                        money = u.ConsumeMoney.ToString(),
                        idNumber = string.Empty,
                        cardNumber = u.CardNo,
                        mobile = u.Tel,
                        integral = u.TotalScore.ToString(),
                        memberTypeCode = u.MemberType,
                        memberTypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = u.HotelCode, TypeCode = u.MemberType }, null).First().TypeName,
                        memberCode = u.AccNo,
                        orderid = u.Thirdorder
                        
                    };

                    resultString = SerialZe(typeof(Context), context);

                    return resultString;

                }
                else
                {
                    // Other sources get a fixed reply with no member data, whatever the saved rows
                    // contained.
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool += "<Msg ID=\"OK\">成功</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
            }
            catch (Exception ex)
            {
                // Uses whatever temple_url was read before the exception. An error in an early row
                // of a batch is reported in the plain format even if a later row named one of
                // these sources.
                if (temple_url == "Melrevio_wx" || temple_url == "Melrevio_gw")
                {
                    
                    // The failure Context carries only result "1" and a fixed message, and does
                    // not include ex.Message. If the exception came while memberinfoResp was being
                    // built, Body was already assigned and is serialized as it stands.
                    context.result = "1";
                    context.resMessage = "失败";

                    resultString = resultString = SerialZe(typeof(Context), context);

                    return resultString;
                }
                else
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    // The exception text is appended straight after "失败" inside Msg, so each
                    // validation message above reaches the caller word for word.
                    retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
               
            }
        }


        /// <summary>
        /// 会员信息卡号信息更换
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetExchangeMemberCardNo(string message)
        {
            // Replaces a member's card number. Only the first "SUVERL" row is read, and any
            // further rows are ignored. The old card number, new card number and hotel code are
            // required; Source is only passed to IsThirdSource here and has no separate emptiness
            // check.
            try
            {
                DataSet ds = new DataSet();
                System.IO.StringReader sr = new System.IO.StringReader(message);
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(sr);
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                ds.ReadXml(xmlReader);
                // Rows[0] throws when the table has no rows, and the reply is then an ERR carrying
                // that exception's message.
                string acc_no = ds.Tables["SUVERL"].Rows[0]["oldacc_no"].ToString();
                string new_accno = ds.Tables["SUVERL"].Rows[0]["newacc_no"].ToString();
                string hotel_code = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string remark = ds.Tables["SUVERL"].Rows[0]["Remark"].ToString();
                string temple_url = ds.Tables["SUVERL"].Rows[0]["Source"].ToString();
                if (string.IsNullOrEmpty(acc_no))
                    throw new Exception("原会员卡号不能为空:必填！");
                if (string.IsNullOrEmpty(new_accno))
                    throw new Exception("新会员卡号不能为空:必填！");
                if (string.IsNullOrEmpty(hotel_code))
                    throw new Exception("宾馆代码不能为空:必填！");
                if (!IsThirdSource(temple_url))
                    throw new Exception("该第三方没有授权请咨询受权！");

                IHAccounts accountsService = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                // The member is identified by hotel code and old card number. The new card number
                // and the remark go in the second and third arguments, and the fourth is empty.
                // The service's string result is compared with Constants.SUCCESS, and any other
                // text is treated as an error.
                string res = accountsService.UpdateChangeMember_third(new TUMember { HotelCode = hotel_code, CardNo = acc_no, Source = GetThirdChinese(temple_url) }, new_accno, remark, string.Empty);
                if (Constants.SUCCESS.Equals(res))
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool += "<Msg ID=\"OK\">成功</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
                else
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    // Here the text that follows "失败" is the service's returned string, not an
                    // exception message.
                    retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + res + "</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
            }
            catch (Exception ex)
            {
                string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                retVal_bool += "</Context>";
                return retVal_bool;
            }
        }
        /// <summary>
        /// 注销会员卡信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetExchangeMemberCancel(string message)
        {
            // Changes the state of a member card. The state comes from Memberstate and must parse
            // as a short.
            try
            {
                DataSet ds = new DataSet();
                System.IO.StringReader sr = new System.IO.StringReader(message);
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(sr);
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                ds.ReadXml(xmlReader);
                string acc_no = ds.Tables["SUVERL"].Rows[0]["acc_no"].ToString();
                string hotel_code = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string remark = ds.Tables["SUVERL"].Rows[0]["Remark"].ToString();
                string state = ds.Tables["SUVERL"].Rows[0]["Memberstate"].ToString();
                string temple_url = ds.Tables["SUVERL"].Rows[0]["Source"].ToString();

                if (string.IsNullOrEmpty(acc_no))
                    throw new Exception("会员卡号不能为空:必填！");
                if (string.IsNullOrEmpty(hotel_code))
                    throw new Exception("宾馆代码不能为空:必填！");
                if (string.IsNullOrEmpty(state))
                    throw new Exception("会员状态不能为空:必填！");
                if (string.IsNullOrEmpty(temple_url))
                    throw new Exception("消费来源不能为空:必填！");
                if (!IsThirdSource(temple_url))
                    throw new Exception("该第三方没有授权请咨询授权！");

                IHAccounts accountsService = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                // State and remark travel on the member model, and all three string arguments are
                // empty. The card-number and password changes differ: they pass their new values
                // as arguments. A Memberstate of "2" becomes 2; a value short.Parse rejects throws
                // and gets an ERR reply.
                string res = accountsService.UpdateChangeMember_third(new TUMember { HotelCode = hotel_code, CardNo = acc_no, MemberState = short.Parse(state), Remark = remark, Source = GetThirdChinese(temple_url) }, string.Empty, string.Empty, string.Empty);
                if (Constants.SUCCESS.Equals(res))
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool += "<Msg ID=\"OK\">成功</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
                else
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + res + "</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
            }
            catch (Exception ex)
            {
                string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                retVal_bool += "</Context>";
                return retVal_bool;
            }
        }
        /// <summary>
        /// 会员卡修改密码信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetExchangeMemberPassword(string message)
        {
            // Changes a card password. Only the new password is required; the old one is passed
            // along even when empty.
            try
            {
                DataSet ds = new DataSet();
                System.IO.StringReader sr = new System.IO.StringReader(message);
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(sr);
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                ds.ReadXml(xmlReader);
                string acc_no = ds.Tables["SUVERL"].Rows[0]["acc_no"].ToString();
                string hotel_code = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string oldpassword = ds.Tables["SUVERL"].Rows[0]["oldpassword"].ToString();
                string newpassword = ds.Tables["SUVERL"].Rows[0]["newpassword"].ToString();
                string temple_url = ds.Tables["SUVERL"].Rows[0]["Source"].ToString();
                if (string.IsNullOrEmpty(acc_no))
                    throw new Exception("会员卡号不能为空:必填！");
                if (string.IsNullOrEmpty(hotel_code))
                    throw new Exception("宾馆代码不能为空:必填！");
                if (string.IsNullOrEmpty(newpassword))
                    throw new Exception("新密码不能为空:必填！");
                if (string.IsNullOrEmpty(temple_url))
                    throw new Exception("来源不能为空:必填！");
                if (!IsThirdSource(temple_url))
                    throw new Exception("该第三方没有授权请咨询授权！");

                IHAccounts accountsService = SpringContextHolder<IHAccounts>.GetObject("HotelService");
                // The old password goes into Password on the member model and the new one into the
                // fourth argument; the second and third arguments are empty.
                string res = accountsService.UpdateChangeMember_third(new TUMember { HotelCode = hotel_code, Password = oldpassword, CardNo = acc_no, Source = GetThirdChinese(temple_url) }, string.Empty, string.Empty, newpassword);
                if (Constants.SUCCESS.Equals(res))
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool += "<Msg ID=\"OK\">成功</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
                else
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + res + "</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
            }
            catch (Exception ex)
            {
                string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                retVal_bool += "</Context>";
                return retVal_bool;
            }
        }
        /// <summary>
        /// 会员类型维护
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetMemberType(string message)
        {
            // Creates or updates a member type, identified by its name within a hotel. It then
            // builds and saves room prices for every room type of that hotel under this member
            // type. Both saves must return Constants.SUCCESS for the reply to be OK.
            try
            {
                DataSet ds = new DataSet();
                System.IO.StringReader sr = new System.IO.StringReader(message);
                System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(sr);
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                ds.ReadXml(xmlReader);
                string type_name = ds.Tables["SUVERL"].Rows[0]["type_name"].ToString();
                string hotel_code = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string level = ds.Tables["SUVERL"].Rows[0]["level"].ToString();
                string recharge = ds.Tables["SUVERL"].Rows[0]["recharge"].ToString();
                string temple_url = ds.Tables["SUVERL"].Rows[0]["Source"].ToString();
                string card_cost = ds.Tables["SUVERL"].Rows[0]["card_cost"].ToString();
                string overdraw = ds.Tables["SUVERL"].Rows[0]["overdraw"].ToString();
                string remark = ds.Tables["SUVERL"].Rows[0]["remark"].ToString();

                if (string.IsNullOrEmpty(hotel_code))
                    throw new Exception("宾馆代码不能为空,必填！");
                if (string.IsNullOrEmpty(type_name))
                    throw new Exception("会员类型名称不能为空，必填！");
                if (string.IsNullOrEmpty(level))
                    throw new Exception("会员级别不能为空,必填！");
                // The pattern accepts an optional sign, digits and at most one dot. "3", "-1" and
                // "2.5" pass and "A1" fails; "." or "+" on its own also matches.
                if (!System.Text.RegularExpressions.Regex.IsMatch(level, @"^[+-]?\d*[.]?\d*$"))
                    throw new Exception("会员级别一定得为数字");
                // Length counts the sign and the dot as well, so "12345" is rejected while "-1.5",
                // four characters, is accepted.
                if (level.Length > 4)
                    throw new Exception("会员级别不能大于4位数");
                if (string.IsNullOrEmpty(temple_url))
                    throw new Exception("来源不能为空,必填！");
                // Empty overdraw and recharge values are allowed and leave the matching model
                // fields unassigned. When present, each must be exactly "0" or "1".
                if (!string.IsNullOrEmpty(overdraw) && !overdraw.Equals("0") && !overdraw.Equals("1"))
                    throw new Exception("是否透支只能为0或者1");
                if (!string.IsNullOrEmpty(recharge) && !recharge.Equals("0") && !recharge.Equals("1"))
                    throw new Exception("否可充值只能为0或者1");
                // An empty card cost defaults to "0", so by the next check card_cost is never
                // empty and only the number pattern decides. A value such as "." matches the
                // pattern but makes decimal.Parse throw further down.
                if (string.IsNullOrEmpty(card_cost))
                    card_cost = "0";
                if (!string.IsNullOrEmpty(card_cost) && !System.Text.RegularExpressions.Regex.IsMatch(card_cost, @"^[+-]?\d*[.]?\d*$"))
                    throw new Exception("卡费一定得为数字");

                if (!IsThirdSource(temple_url))
                    throw new Exception("该第三方没有授权请咨询授权！");
                IUMemberTypeService memberTypeService = SpringContextHolder<IUMemberTypeService>.GetObject("UserService");
                TUMemberType model = new TUMemberType();
                model.TypeName = type_name;
                model.HotelCode = hotel_code;
                model.Level = level;
                if (!string.IsNullOrEmpty(overdraw))
                    model.Overdraw = short.Parse(overdraw);
                if (!string.IsNullOrEmpty(recharge))
                    model.Recharge = short.Parse(recharge);
                model.Remark = remark;
                model.CardCost = decimal.Parse(card_cost);
                string res = string.Empty;
                // The lookup is by type name and hotel. When a match has an Id, its Id and
                // TypeCode are copied onto the model; if the first match has a null Id, neither is
                // copied. When nothing matches, a fresh TypeCode comes from the serial number
                // generator under Constants.UHYLX.
                if (memberTypeService.SearchUMemberType(new TUMemberType { TypeName = model.TypeName, HotelCode = model.HotelCode }).Count > 0)
                {
                    if (memberTypeService.SearchUMemberType(new TUMemberType { TypeName = model.TypeName, HotelCode = model.HotelCode }).First().Id != null)
                    {
                        model.Id = memberTypeService.SearchUMemberType(new TUMemberType { TypeName = model.TypeName, HotelCode = model.HotelCode }).First().Id;
                        model.TypeCode = memberTypeService.SearchUMemberType(new TUMemberType { TypeName = model.TypeName, HotelCode = model.HotelCode }).First().TypeCode;
                    }
                }
                else
                {
                    model.TypeCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.UHYLX);
                }
                // The model reaches UpdateorAddUMemberType either with the stored Id and TypeCode
                // or with only a new TypeCode.
                res = memberTypeService.UpdateorAddUMemberType(model);
                if (Constants.SUCCESS.Equals(res))
                {
                    IURoomPriceService roompriceindex = SpringContextHolder<IURoomPriceService>.GetObject("UserService");
                    // Room prices are built only after the member type is saved, using the
                    // TypeCode settled above. Their save result decides the final reply.
                    string result = roompriceindex.UpdateorAddURoomPrice(GetListRoomPrice(model.TypeCode, hotel_code));
                    if (result.Equals(Constants.SUCCESS))
                    {
                        string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                        retVal_bool += "<Msg ID=\"OK\">成功</Msg>";
                        retVal_bool += "</Context>";
                        return retVal_bool;
                    }
                    else
                    {
                        string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                        retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + result + "</Msg>";
                        retVal_bool += "</Context>";
                        return retVal_bool;
                    }
                }
                else
                {
                    string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + res + "</Msg>";
                    retVal_bool += "</Context>";
                    return retVal_bool;
                }
            }
            catch (Exception ex)
            {
                string retVal_bool = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                retVal_bool = retVal_bool + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                retVal_bool += "</Context>";
                return retVal_bool;
            }

        }
        /// <summary>
        /// Returns one price row per room type of the hotel for the given member type. A stored
        /// price for that room type is copied field by field; otherwise a default is derived from
        /// the room type's own prices. Derived rows get a null Id, while copied rows keep their
        /// stored Id.
        /// </summary>
        private List<TURoomPrice> GetListRoomPrice(string typecode, string hotelcode)
        {
            List<TURoomPrice> listRoomPriceinput = new List<TURoomPrice>();
            List<TRRoomType> list_roomtype = BusinessDataAccessFacade.BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType() { HotelCode = hotelcode });
            List<TURoomPrice> list_roomprice = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.SearchURoomPrice(new TURoomPrice() { TypeCode = typecode, HotelCode = hotelcode }, string.Empty);
            listRoomPriceinput.Clear();
            foreach (var trRoomType in list_roomtype)
            {
                TURoomPrice tuRoomPricedb = new TURoomPrice();
                tuRoomPricedb.RoomtypeCode = trRoomType.RoomTypeCode;
                // Matching is by room type code among the stored prices for this member type and
                // hotel. An empty list and a missing match both give null.
                TURoomPrice turoomPrice = list_roomprice.Count == 0 ? null : list_roomprice.FirstOrDefault(x => x.RoomtypeCode == trRoomType.RoomTypeCode);
                if (turoomPrice == null)
                {
                    decimal discountPrice = 0;

                    //默认是会员价格
                    TUMemberType tuMemberType =
                        BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                            new TUMemberType { HotelCode = hotelcode, TypeCode = typecode }, string.Empty).FirstOrDefault();
                    // If the given type code finds no member type, the first member type of the
                    // hotel is used instead.
                    if (tuMemberType == null)
                    {
                        tuMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                            new TUMemberType { HotelCode = hotelcode }, string.Empty).FirstOrDefault();
                    }
                    // The member price is used by default. It is replaced by the individual price
                    // when the chosen member type's SystemDefault is "0".
                    discountPrice = (decimal)trRoomType.MembersPrice;
                    if (tuMemberType.SystemDefault == "0")
                        discountPrice = (decimal)trRoomType.IndividualPrice;

                    tuRoomPricedb.TypeCode = typecode;
                    tuRoomPricedb.HotelCode = hotelcode;
                    tuRoomPricedb.DiscountPrice = discountPrice;
                    // The start price is half the discount price, and AddTopMoney equals the
                    // discount price. With a discount price of 200, the start price is 100,
                    // AddTopMoney is 200 and the first deposit from GetAdvanceRoomFee is 300.
                    tuRoomPricedb.StartPrice = discountPrice * (decimal)0.5;
                    tuRoomPricedb.AddUnitTimePrice = (decimal)trRoomType.HoursPrice;
                    tuRoomPricedb.AddTopMoney = discountPrice;
                    tuRoomPricedb.FirstDeposit = GetAdvanceRoomFee((float)discountPrice);
                    tuRoomPricedb.BreakfastNum = 0;
                    tuRoomPricedb.Id = default(long?);
                }
                else
                {
                    tuRoomPricedb.TypeCode = typecode;
                    // Copied rows read each nullable field through Value. A stored price with any
                    // of these fields null throws InvalidOperationException, and the whole member
                    // type request ends in ERR.
                    var tumdiscountPrice = turoomPrice.DiscountPrice.Value;
                    tuRoomPricedb.DiscountPrice = tumdiscountPrice;
                    tuRoomPricedb.StartPrice = turoomPrice.StartPrice.Value;
                    tuRoomPricedb.AddUnitTimePrice = turoomPrice.AddUnitTimePrice.Value;
                    tuRoomPricedb.AddTopMoney = turoomPrice.AddTopMoney.Value;
                    tuRoomPricedb.FirstDeposit = turoomPrice.FirstDeposit.Value;
                    tuRoomPricedb.Id = turoomPrice.Id.Value;
                    tuRoomPricedb.HotelCode = turoomPrice.HotelCode;
                    tuRoomPricedb.LastModTime = turoomPrice.LastModTime.Value;
                    tuRoomPricedb.Remark = turoomPrice.Remark;
                    tuRoomPricedb.BreakfastNum = turoomPrice.BreakfastNum.Value;
                }
                listRoomPriceinput.Add(tuRoomPricedb);
            }

            return listRoomPriceinput;
        }
        /// <summary>
        /// Rounds an amount up to the next value whose only nonzero digit is the leading one. The
        /// fraction is truncated, the first digit goes up by one and the remaining digits become
        /// zeros.
        /// </summary>
        public static decimal GetAdvanceRoomFee(float p)
        {
            int s = (int)p;
            // 首位值
            int first = Convert.ToInt32(s.ToString().Substring(0, 1));
            //位数
            int length = s.ToString().Length;
            // For 268.5, s is 268, first is 2 and length is 3, giving 3 × 10² = 300. An exact 300
            // still rises to 400, and any value below 1 gives 1. A negative value makes the first
            // character a minus sign, which Convert.ToInt32 rejects.
            return (decimal)((first + 1) * Math.Pow(10, length - 1));
        }

        
        #endregion

    }
}
