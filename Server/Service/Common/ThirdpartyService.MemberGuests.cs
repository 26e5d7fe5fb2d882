/*
 * Imports member data that third parties send as XML, reading it into a DataSet and always taking
 * the first row of the SUVERL table, then writes it into the member and guest records.
 * UpdateMemberGuest updates or creates one member keyed by account number and keeps stored guest
 * values that the request leaves out. It records the change through SaveHXmlUpdown and answers
 * with a serialized Context holding the member's details. ThirdSetMemberGuest takes a full member
 * record and first ensures the member type exists for the hotel, along with room prices for that
 * type. It then updates or creates the member keyed by card number and answers with a hand-built
 * Context XML carrying an OK or ERR message. In both methods the source code must pass
 * IsThirdSource, and every exception becomes a failure reply instead of leaving the method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Xml;
using System.IO;
using log4net;

using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.NewCommon.Utils;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;

namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        /// <summary>
        /// 更新会员信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string UpdateMemberGuest(string message)
        {
            // Created before the try so that both the failure branch and the catch can reuse it.
            Context context=new Context();
            string result = string.Empty;

            try
            {
                DataSet ds = new DataSet();
                StringReader sr = new StringReader(message);
                XmlTextReader xmlrdr = new XmlTextReader(sr);
                // DTD handling is prohibited and no resolver is set before ReadXml, so the request
                // cannot load external content.
                xmlrdr.DtdProcessing = DtdProcessing.Prohibit;
                xmlrdr.XmlResolver = null;

                // ReadXml infers the tables from the elements. A missing SUVERL table, row or
                // unguarded column throws into the catch.
                ds.ReadXml(xmlrdr);
                // source has no Contains guard, so the column must exist; a DBNull value turns
                // into an empty string through ToString and fails the check below.
                string source = ds.Tables["SUVERL"].Rows[0]["source"].ToString();

                if (string.IsNullOrEmpty(source)) {
                    throw new Exception("会员来源不能为空:必填！");
                }

                // Optional fields stay null when their column is absent and become an empty string
                // when the element is present but empty, and later code treats the two
                // differently. For example, a null cert_no keeps the stored number, while an empty
                // one overwrites it.
                string password = null;
                string name = null;
                string tel = null;
                string cert_no = null;
                string sex = null;

                if (ds.Tables["SUVERL"].Columns.Contains("password")) {
                    password = ds.Tables["SUVERL"].Rows[0]["password"].ToString();
                }
                if (ds.Tables["SUVERL"].Columns.Contains("name")) {
                    name = ds.Tables["SUVERL"].Rows[0]["name"].ToString();
                }
                if (ds.Tables["SUVERL"].Columns.Contains("tel")) {
                    tel = ds.Tables["SUVERL"].Rows[0]["tel"].ToString();
                }
                if (ds.Tables["SUVERL"].Columns.Contains("cert_no")) {
                    cert_no = ds.Tables["SUVERL"].Rows[0]["cert_no"].ToString();
                }

                // open_id and acc_no are read without a guard, so every request must carry both
                // columns.
                string openId = ds.Tables["SUVERL"].Rows[0]["open_id"].ToString();
                string accNo = ds.Tables["SUVERL"].Rows[0]["acc_no"].ToString();
                string type_Code = null;

                if (ds.Tables["SUVERL"].Columns.Contains("type_code")) {
                    type_Code = ds.Tables["SUVERL"].Rows[0]["type_code"].ToString();
                }
                if (ds.Tables["SUVERL"].Columns.Contains("sex")) {
                    sex = ds.Tables["SUVERL"].Rows[0]["sex"].ToString();
                }

                // The account number is mandatory because it is the key for finding the existing
                // member below.
                if (accNo.Equals(string.Empty)) {
                    throw new Exception("会员账号不能为空:必填！");
                }

                if (openId == null) {
                    throw new Exception("openid不能为null:必填！");
                }

                // The same source value authorizes the request and, through GetThirdChinese,
                // becomes the member's Source.
                bool IsSourcePass = IsThirdSource(source);
                if (IsSourcePass == false) {
                    throw new Exception("当前第三方来源代码不正确请咨询第三方授权!");
                }

                // The member service is obtained from SpringContextHolder under the name
                // UserService.
                var UMemberService = SpringContextHolder<IUMemberService>.GetObject("UserService");
                // model.AccNo keeps the value as received; the trimmed form is used only for the
                // search below and for the reload after saving.
                TUMember model = new TUMember
                {
                    AccNo = accNo,
                    Password=password,
                    Tel = tel,
                    Source=GetThirdChinese(source),
                    OpenId = openId
                };

                // A supplied type code must already exist among the member types. When no type
                // code is sent, MemberType is left unset on the model.
                if (!string.IsNullOrEmpty(type_Code))
                {
                    int ss = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { TypeCode = type_Code }, string.Empty).Count();
                    if (ss <= 0) { throw new Exception("系统中没有该会员类型"); }
                    model.MemberType = type_Code;
                }
                accNo = accNo.Trim();

                GetPingyin pinyin = new GetPingyin();
                // The existing member is found by the trimmed account number, and the first match
                // is used if there are several.
                List<TUMember> list = UMemberService.SearchUMember(new TUMember { AccNo = accNo });
                
                // The guest starts with the request's name; the certificate number and the
                // spelling are set only when those values were sent.
                TUGuest modelGuest = new TUGuest { Name = name };
                if (cert_no != null)
                {
                    modelGuest.CertNo = cert_no;
                }
                if (name != null)
                {
                    modelGuest.Spell = pinyin.Convert(name, false);
                }
                string saveResult = string.Empty;
                // An existing member is updated in place, with Id, HotelCode and ArchivesNo copied
                // from the stored record so the update targets it.
                if (list.Count() > 0)
                {
                    model.Id = list.First().Id;
                    
                    log.Error("id号为:" + model.Id);

                    model.HotelCode = list.First().HotelCode;
                    model.ArchivesNo = list.First().ArchivesNo;

                    TUGuest guestModelarc = new TUGuest();
                    guestModelarc.ArchivesNo = list.First().ArchivesNo;

                    // The stored guest is found by the member's archives number, and First throws
                    // when there is none. If its Id is null, no save runs and saveResult stays
                    // empty.
                    if (BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guestModelarc).First().Id != null)
                    {
                        // Values left out of the request fall back to the stored guest's
                        // certificate number and name, each read by repeating the same search.
                        if (modelGuest.CertNo == null)
                        {
                            TUGuest ss = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guestModelarc).First();
                            modelGuest.CertNo = ss.CertNo;
                        }

                        if (modelGuest.Name == null)
                        {
                            TUGuest ss = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guestModelarc).First();
                            modelGuest.Name = ss.Name;
                        }


                        TUGuest s = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = guestModelarc.ArchivesNo }).First();

                        modelGuest.ArchivesNo = s.ArchivesNo;
                        // Sex is kept from the stored guest unless the request sends one; a
                        // non-numeric sex makes short.Parse throw into the catch.
                        modelGuest.Sex = s.Sex;

                        if (!string.IsNullOrEmpty(sex))
                        {
                            modelGuest.Sex = short.Parse(sex);
                        }

                        // Apart from the merged name, certificate number and sex, the guest keeps
                        // only Id, ArchivesNo and CreateTime from the stored record. All other
                        // fields are set to fixed values: text emptied, CertType "0", Black 0,
                        // BlackTime the current time and Mobile the request's tel.
                        modelGuest.Id = s.Id;
                        modelGuest.BlackCreater = string.Empty;
                        modelGuest.BlackReason = string.Empty;
                        modelGuest.CertType = "0";
                        modelGuest.Company = string.Empty;
                        modelGuest.Creater = string.Empty;
                        modelGuest.Email = string.Empty;
                        modelGuest.Hobby = string.Empty;
                        modelGuest.Mobile = tel;
                        modelGuest.Nationality = string.Empty;
                        modelGuest.Need = string.Empty;
                        modelGuest.Qq = string.Empty;
                        modelGuest.Regions = string.Empty;
                        modelGuest.Remark = string.Empty;
                        modelGuest.Weixin = string.Empty;
                        modelGuest.ArchivesNo = s.ArchivesNo;
                        modelGuest.CreateTime = s.CreateTime;
                        modelGuest.Address = string.Empty;
                        modelGuest.Black = 0;
                        modelGuest.CarNo = string.Empty;
                        modelGuest.BlackTime = DateTime.Now;

                        saveResult = UMemberService.UpdateUMemberAndUGuest(model, modelGuest);
                    }
                    
                }
                else
                {
                    // No member has this account number, so a new member and guest are saved
                    // together and the returned value is turned into text for the check below.
                    saveResult = UMemberService.SaveUMemberAndUGuest_ThirdParty(model, modelGuest).ToString();
                }

                // Any save result other than "-1" is taken as success.
                if (!saveResult.Equals("-1") || saveResult.Equals(Constants.SUCCESS))
                {
                    // The member is reloaded by account number so the reply shows stored values
                    // such as card number, balance and points, including those of a newly created
                    // member.
                    List<TUMember> list1 = UMemberService.SearchUMember(new TUMember { AccNo = accNo });

                    model = list1.First();

                    string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = model.HotelCode }).First().QlyHotelCode;
                    THXmlUpdown xml = new THXmlUpdown { Hotelcode = model.HotelCode, QlyHotelcode = qlyHotelCode };
                    // The change is recorded through SaveHXmlUpdown with the member's Id; the
                    // THXmlUpdown carries both the internal and the Qly hotel code.
                    SaveHXmlUpdown(xml, BusinessType.Mem, "3", model.Id.ToString(), string.Empty, string.Empty, string.Empty);
                    context.result = "0";
                    context.resMessage = "成功";
                    // Name, certificate number and sex come from modelGuest as sent or merged; the
                    // other fields come from the reloaded member.
                    context.Body = new Body { memberinfoResp = new NewModel.WeiWang.Response.memberinfoResp() };
                    context.Body.memberinfoResp.hotelCode = qlyHotelCode;
                    context.Body.memberinfoResp.name = modelGuest.Name;  //会员姓名
                    context.Body.memberinfoResp.money = model.ConsumeMoney.ToString(); //余额
                    context.Body.memberinfoResp.idNumber = modelGuest.CertNo; //身份证号
                    context.Body.memberinfoResp.cardNumber = model.CardNo;   //会员卡号
                    context.Body.memberinfoResp.mobile = model.Tel;    //手机号
                    context.Body.memberinfoResp.integral = model.RemainPoint.ToString(); //积分
                    context.Body.memberinfoResp.memberTypeCode = model.MemberType;   //会员卡类型代码
                    // The type name is found by hotel code and type code; First throws if the
                    // member's type is not defined for its hotel.
                    context.Body.memberinfoResp.memberTypeName = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(new TUMemberType { HotelCode = model.HotelCode, TypeCode = model.MemberType }, null).First().TypeName;  //会员卡类型名称
                    context.Body.memberinfoResp.memberCode = model.AccNo;
                    context.Body.memberinfoResp.openid = model.OpenId;
                    context.Body.memberinfoResp.password = model.Password;
                    context.Body.memberinfoResp.sex = modelGuest.Sex.ToString();

                    result = SerialZe(typeof(Context), context);
                }
                else
                {
                    // Only a save result of "-1" reaches this branch.
                    context.result = "1";
                    context.resMessage = "操作失败:更新会员信息失败";
                    result = SerialZe(typeof(Context), context);
                }
            }
            catch (Exception ex)
            {
                // Parse errors, missing columns, empty lookups and validation messages all end
                // here as result "1" with the exception text.
                context.result = "1";
                context.resMessage = "操作失败:" + ex.Message;
                result = SerialZe(typeof(Context), context);
            }

            return result;
        }
        /// <summary>
        /// 会员基本信息传递
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string ThirdSetMemberGuest(string message)
        {
            try
            {
                // Unlike UpdateMemberGuest, every column below is read without a Contains guard,
                // so the request must carry all of them. A missing column throws an
                // ArgumentException, which the catch returns as an ERR message.
                DataSet ds = new DataSet();
                StringReader sr = new StringReader(message);
                XmlTextReader xmlrdr = new XmlTextReader(sr);
                xmlrdr.DtdProcessing = DtdProcessing.Prohibit;
                xmlrdr.XmlResolver = null;
                ds.ReadXml(xmlrdr);

                string archives_no = ds.Tables["SUVERL"].Rows[0]["archives_no"].ToString();
                string name = ds.Tables["SUVERL"].Rows[0]["name"].ToString();
                string cert_no = ds.Tables["SUVERL"].Rows[0]["cert_no"].ToString();
                string card_no = ds.Tables["SUVERL"].Rows[0]["card_no"].ToString();
                string acc_no = ds.Tables["SUVERL"].Rows[0]["acc_no"].ToString();                                    //会员编号 
                string card_serial_no = ds.Tables["SUVERL"].Rows[0]["card_serial_no"].ToString();                    //会员卡流动号
                string cardpassword= ds.Tables["SUVERL"].Rows[0]["password"].ToString();                              //密码
                string total_score = ds.Tables["SUVERL"].Rows[0]["total_score"].ToString();                          //会员总积分                      
                string total_consume = ds.Tables["SUVERL"].Rows[0]["total_consume"].ToString();                      //会员总消费
                string total_exchange = ds.Tables["SUVERL"].Rows[0]["total_exchange"].ToString();                    //会员总兑换积分
                string total_recharge = ds.Tables["SUVERL"].Rows[0]["total_recharge"].ToString();                   //会员总充值
                string total_money = ds.Tables["SUVERL"].Rows[0]["total_money"].ToString();                          //会员总金额
                string member_name = ds.Tables["SUVERL"].Rows[0]["member_name"].ToString();                          //会员类型名称
                string member_state = ds.Tables["SUVERL"].Rows[0]["member_state"].ToString();                        //会员状态
                string tel = ds.Tables["SUVERL"].Rows[0]["tel"].ToString();                                          //电话
                string source = ds.Tables["SUVERL"].Rows[0]["source"].ToString();                                    //会员来源
                string weixin = ds.Tables["SUVERL"].Rows[0]["weixin"].ToString();                                    //微信号
                string open_id = ds.Tables["SUVERL"].Rows[0]["open_id"].ToString();                                  //对接postId
                string overage = ds.Tables["SUVERL"].Rows[0]["overage"].ToString();                                  //余额
                string present = ds.Tables["SUVERL"].Rows[0]["present"].ToString();                                  //赠送金
                string invalid_date = ds.Tables["SUVERL"].Rows[0]["invalid_date"].ToString();                        //失效日期
                string grant_date = ds.Tables["SUVERL"].Rows[0]["grant_date"].ToString();                            //发卡日期
                string salesman = ds.Tables["SUVERL"].Rows[0]["salesman"].ToString();                                //业务员
                string last_mod_time = ds.Tables["SUVERL"].Rows[0]["last_mod_time"].ToString();                      //最后异动时间
                string remain_point = ds.Tables["SUVERL"].Rows[0]["remain_point"].ToString();                        //剩余积分
                string freeze_money = ds.Tables["SUVERL"].Rows[0]["freeze_money"].ToString();                        //冻结金额
                string consume_money = ds.Tables["SUVERL"].Rows[0]["consume_money"].ToString();                      //消费金额
                string overdraw_amount = ds.Tables["SUVERL"].Rows[0]["overdraw_amount"].ToString();                  //透支金额
                string intr_arch_no = ds.Tables["SUVERL"].Rows[0]["intr_arch_no"].ToString();                        //介绍人档案
                string hotel_code = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();                            //酒店代码,
                string remark = ds.Tables["SUVERL"].Rows[0]["remark"].ToString();                                    //备注
                string create_time = ds.Tables["SUVERL"].Rows[0]["create_time"].ToString();                          //创建时间
                string sex = ds.Tables["SUVERL"].Rows[0]["sex"].ToString();                                          //性别

                // Only these six fields are checked for emptiness; the others may be empty and get
                // defaults when the member is built.
                if (hotel_code.Equals(string.Empty)){ 
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (name.Equals(string.Empty)){ 
                    throw new Exception("姓名不能为空:必填！");
                }
                if (cert_no.Equals(string.Empty)){ 
                    throw new Exception("身份证号不能为空:必填！");
                }
                if (card_no.Equals(string.Empty)){ 
                    throw new Exception("会员卡号不能为空:必填！");
                }
                if (source.Equals(string.Empty)){ 
                    throw new Exception("会员来源不能为空:必填！");
                }
                if (member_name.Equals(string.Empty)){ 
                    throw new Exception("会员类型名称不能为空:必填！");
                }

                // The source authorizes the request and later becomes the member's Source through
                // GetThirdChinese.
                bool IsSourcePass = IsThirdSource(source);
                if (IsSourcePass == false)
                {
                    throw new Exception("当前第三方来源代码不正确请咨询第三方授权!");
                }


                // The member type is identified by its name within the hotel, and the fixed values
                // set below are written whether the type is new or already exists.
                var memberTypeService = SpringContextHolder<IUMemberTypeService>.GetObject("UserService");
                TUMemberType mt = new TUMemberType();
                mt.TypeName = member_name;
                mt.HotelCode = hotel_code;
                mt.Level = "1";
                mt.Overdraw = 0;
                mt.Recharge = 0;
                mt.Remark = "会员大数据中的会员类型";
                mt.CardCost = null;

                string tu = string.Empty;
                // An existing type with this name and hotel supplies its Id and TypeCode, so
                // UpdateorAddUMemberType updates that type. Each call here repeats the same
                // search.
                if (memberTypeService.SearchUMemberType(new TUMemberType { TypeName=mt.TypeName, HotelCode = mt.HotelCode}).Count() > 0)
                {
                    if (memberTypeService.SearchUMemberType(new TUMemberType { TypeName = mt.TypeName, HotelCode = mt.HotelCode }).First().Id != null) {
                        mt.Id = memberTypeService.SearchUMemberType(new TUMemberType { TypeName = mt.TypeName, HotelCode = mt.HotelCode }).First().Id;
                        mt.TypeCode = memberTypeService.SearchUMemberType(new TUMemberType { TypeName = mt.TypeName, HotelCode = mt.HotelCode }).First().TypeCode;
                    }
                }
                else
                {
                    // A new type takes its code from the serial number for Constants.UHYLX and is
                    // saved without an Id.
                    mt.TypeCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.UHYLX);
                }

                tu = memberTypeService.UpdateorAddUMemberType(mt);
                
                // The member is written only after the type save returns Constants.SUCCESS, and
                // then only if the room-price save for that type also succeeds.
                if (Constants.SUCCESS.Equals(tu))
                {
                    var rp = SpringContextHolder<IURoomPriceService>.GetObject("UserService");
                    // Room prices for the type code and hotel come from GetListRoomPrice and are
                    // updated or added in one call.
                    string ss = rp.UpdateorAddURoomPrice(GetListRoomPrice(mt.TypeCode, hotel_code));

                    if (ss.Equals(Constants.SUCCESS))
                    {
                        var acc = SpringContextHolder<IUMemberService>.GetObject("UserService");
                        // Empty numeric fields become 0, empty dates the current time and an empty
                        // member_state 1, while any non-empty value that fails to parse throws
                        // into the catch. Example: total_score "" gives 0, "120" gives 120, and
                        // "12a" ends the request with an ERR reply.
                        TUMember model = new TUMember
                        {
                            ArchivesNo = archives_no,
                            AccNo = acc_no,
                            CardNo = card_no,
                            CardSerialNo = card_serial_no,
                            TotalScore = string.IsNullOrEmpty(total_score) ? 0 : int.Parse(total_score),
                            TotalConsume = string.IsNullOrEmpty(total_consume) ? 0 : decimal.Parse(total_consume),
                            TotalExchange = string.IsNullOrEmpty(total_exchange) ? 0 : int.Parse(total_exchange),
                            TotalRecharge = string.IsNullOrEmpty(total_recharge) ? 0 : decimal.Parse(total_recharge),
                            TotalMoney = string.IsNullOrEmpty(total_money) ? 0 : decimal.Parse(total_money),
                            MemberType = mt.TypeCode,
                            MemberState = string.IsNullOrEmpty(member_state) ? (short)1 : short.Parse(member_state),
                            Tel = tel,
                            Source = GetThirdChinese(source),
                            Weixin = weixin,
                            OpenId = open_id,
                            Overage = string.IsNullOrEmpty(overage) ? 0 : decimal.Parse(overage),
                            Present = string.IsNullOrEmpty(present) ? 0 : decimal.Parse(present),
                            InvalidDate = string.IsNullOrEmpty(invalid_date) ? DateTime.Now : DateTime.Parse(invalid_date),
                            GrantDate = string.IsNullOrEmpty(grant_date) ? DateTime.Now : DateTime.Parse(grant_date),
                            Salesman = salesman,
                            LastModTime = string.IsNullOrEmpty(last_mod_time) ? DateTime.Now : DateTime.Parse(last_mod_time),
                            RemainPoint = string.IsNullOrEmpty(remain_point) ? 0 : int.Parse(remain_point),
                            FreezeMoney = string.IsNullOrEmpty(freeze_money) ? 0 : decimal.Parse(freeze_money),
                            ConsumeMoney = string.IsNullOrEmpty(consume_money) ? 0 : decimal.Parse(consume_money),
                            OverdrawAmount = string.IsNullOrEmpty(overdraw_amount) ? 0 : decimal.Parse(overdraw_amount),
                            IntrArchNo = intr_arch_no,
                            HotelCode = hotel_code,
                            Remark = remark,
                            CreateTime = string.IsNullOrEmpty(create_time) ? DateTime.Now : DateTime.Parse(create_time)
                        };


                        GetPingyin pinyin = new GetPingyin();
                        // An empty sex defaults to 1, and the spelling is generated from the name
                        // through GetPingyin.
                        TUGuest modelGuest = new TUGuest
                        {
                            CertNo = cert_no,
                            Name = name,
                            Sex = string.IsNullOrEmpty(sex) ? (short)1 : short.Parse(sex),
                            Spell = pinyin.Convert(name, false)
                        };


                        // Here an existing member is matched by card number, not by account
                        // number.
                        List<TUMember> list = acc.SearchUMember(new TUMember { CardNo = model.CardNo });
                        string saveResult = string.Empty;
                        if (list.Count() > 0)
                        {
                            // For an update, the member takes the stored Id but keeps the
                            // request's ArchivesNo, while the guest takes the stored guest's
                            // ArchivesNo and Id.
                            model.Id = list.First().Id;
                            TUGuest guestModelarc = new TUGuest();
                            guestModelarc.ArchivesNo = list.First().ArchivesNo;
                            // When no guest exists for the stored archives number, nothing is
                            // saved and saveResult stays empty.
                            if (BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guestModelarc).Count() > 0)
                            {
                                TUGuest s = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(guestModelarc).First();
                                modelGuest.ArchivesNo = s.ArchivesNo;
                                modelGuest.Id = s.Id;
                                // Guest fields this request does not carry are set to the same
                                // fixed values as in UpdateMemberGuest, with Mobile taken from tel
                                // and CreateTime kept from the stored guest.
                                modelGuest.BlackCreater = string.Empty;
                                modelGuest.BlackReason = string.Empty;
                                modelGuest.CertType = "0";
                                modelGuest.Company = string.Empty;
                                modelGuest.Creater = string.Empty;
                                modelGuest.Email = string.Empty;
                                modelGuest.Hobby = string.Empty;
                                modelGuest.Mobile = tel;
                                modelGuest.Nationality = string.Empty;
                                modelGuest.Need = string.Empty;
                                modelGuest.Qq = string.Empty;
                                modelGuest.Regions = string.Empty;
                                modelGuest.Remark = string.Empty;
                                modelGuest.Weixin = string.Empty;
                                modelGuest.ArchivesNo = s.ArchivesNo;
                                modelGuest.CreateTime = s.CreateTime;
                                modelGuest.Address = string.Empty;
                                modelGuest.Black = 0;
                                modelGuest.CarNo = string.Empty;
                                modelGuest.BlackTime = DateTime.Now;

                                saveResult = acc.UpdateUMemberAndUGuest(model, modelGuest);
                            }
                        }
                        else
                        {
                            // A card number with no stored member leads to saving a new member
                            // together with its guest.
                            saveResult = acc.SaveUMemberAndUGuest_ThirdParty(model, modelGuest).ToString();
                        }


                        // Success needs a non-empty result other than "-1"; an empty saveResult
                        // from a skipped update leads to the ERR reply.
                        if (!string.IsNullOrEmpty(saveResult) && (!saveResult.Equals("-1") || saveResult.Equals(Constants.SUCCESS)))
                        {
                            string resString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                            resString += "<Msg ID=\"OK\">成功</Msg>";
                            resString += "</Context>";

                            return resString;
                        }
                        else
                        {
                            string resString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                            // This ERR text appends tu, the member-type save result, not
                            // saveResult.
                            resString += "<Msg ID=\"ERR\">失败" + tu + "</Msg>";
                            resString += "</Context>";

                            return resString;
                        }
                    }
                    else
                    {
                        string resString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                        // Here the room-price save result is appended to the ERR text.
                        resString += "<Msg ID=\"ERR\">失败" + ss + "</Msg>";
                        resString += "</Context>";

                        return resString;
                    }
                }
                else
                {
                    string resString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    // The member-type save did not return Constants.SUCCESS, and its result text
                    // is appended.
                    resString += "<Msg ID=\"ERR\">失败" + tu + "</Msg>";
                    resString += "</Context>";

                    return resString;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the validation messages above, becomes an ERR reply
                // with its message after the failure prefix.
                string resString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                resString += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                resString += "</Context>";

                return resString;
            }
        }
    }
}
