/*
 * Exposes XML-in, XML-out operations on ThirdpartyService for outside callers: listing a hotel's
 * member store activities, adding or updating a protocol unit, querying unit accounts, recording a
 * unit charge and settling unit accounts. The activity query parses its message with
 * XmlSerializer, and the others load it into a DataSet and read the first row of a SUVERL table.
 * Each operation checks its required fields and requires the caller's key or source to pass
 * IsThirdSource. It then calls either a business facade or a service object fetched by name from
 * SpringContextHolder. Failures inside each try block are caught and written into the returned XML
 * with the exception text instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models;
using MELREVIO.Server.Core;
using MELREVIO.Server.Service.User;
using System.ServiceModel;
using MELREVIO.Server.NewModel.WeiWang.Result;
using System.IO;
using System.Xml.Serialization;
using MELREVIO.Server.NewModel.WeiWang;
using MELREVIO.Server.NewModel.WeiWang.Base;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using System.Data;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Hotel;
using RaldeVia.Interface.Service;
using System.Xml;
using System.Collections;
using MELREVIO.Server.Models.Hotel;


namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        /// <summary>
        /// 店内会员营销活动
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetMemberStoreActive(string message)
        {
            string retXML = string.Empty;
            // The response is created before the try so that the catch block can set the failure
            // fields on this same object and serialize it.
            var response = new MELREVIO.Server.NewModel.WeiWang.Base.Context();
            try
            {
                // Malformed XML makes Deserialize throw. A missing quereMemeberStoreActive element
                // leaves that property null, so the first field access below throws instead;
                // either way the catch block produces the failure reply.
                XmlSerializer serializer = new XmlSerializer(typeof(MELREVIO.Server.NewModel.WeiWang.Base.request));

                StringReader sr = new StringReader(message);

                var signreqContext = (MELREVIO.Server.NewModel.WeiWang.Base.request)serializer.Deserialize(sr);
               
                ///校验请求数据

                string hotel_code = string.Empty;
                // Hotel code and key are required, and each check throws so that its message
                // reaches the caller through the catch block's resMessage.
                if (string.IsNullOrEmpty(signreqContext.quereMemeberStoreActive.hotel_code))
                {
                    throw new Exception("酒店代码不能为空：必填！");
                }

                if (string.IsNullOrEmpty(signreqContext.quereMemeberStoreActive.key))
                {
                    throw new Exception("授权码不能为空:必填！");
                }

                // IsThirdSource decides whether the key belongs to a recognised third party; an
                // unrecognised key stops the request here.
                if (!IsThirdSource(signreqContext.quereMemeberStoreActive.key))
                {
                    throw new Exception("该第三方没有授权请咨询授权！");
                }

                // For the two keys tested here, hotel_code arrives as a QlyHotelCode and is
                // translated into the internal HotelCode through SearchHHotel, taking the first
                // match. Any other caller's hotel_code is used unchanged.
                if (signreqContext.quereMemeberStoreActive.key == "Melrevio_wx" || signreqContext.quereMemeberStoreActive.key == "Melrevio_gw")
                {
                    List<THHotel> listhotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { QlyHotelCode = signreqContext.quereMemeberStoreActive.hotel_code });
                    if (listhotel.Count() == 0)
                    {
                        throw new Exception("该酒店代码不属于系统，请核实！");
                    }
                    hotel_code = listhotel.First().HotelCode;
                }
                else
                {
                    hotel_code = signreqContext.quereMemeberStoreActive.hotel_code;
                }

                //会员类型
                long? cardTypeId = null;
                // type_code is optional. When it is blank, cardTypeId stays null in the activity
                // search. When it is given, it must match a member type of the resolved hotel, and
                // the first match's Id is used.
                if (!string.IsNullOrWhiteSpace(signreqContext.quereMemeberStoreActive.type_code))
                {
                    List<Models.User.TUMemberType> listMemberType = BusinessDataAccessFacade.BusinessFacade.UMemberTypeBusiness.SearchUMemberType(
                        new Models.User.TUMemberType
                        {
                            HotelCode = hotel_code,
                            TypeCode = signreqContext.quereMemeberStoreActive.type_code
                        }, string.Empty);
                    if (listMemberType.Count() == 0)
                    {
                        throw new Exception("该会员类型代码不属于系统,请核实");
                    }
                    cardTypeId = listMemberType.First().Id;
                }

                // A blank activits_type defaults to "1", and the assignment inside int.Parse also
                // writes that default back into the request object. A non-numeric value makes
                // int.Parse throw and produces a failure reply.
                List<Models.Member.TMActivities> listTMActivities = BusinessDataAccessFacade.BusinessFacade.TMActivitiesBusiness.SearchTMActivities(
                    new Models.Member.TMActivities
                    {
                        HotelCode = hotel_code,
                        ActivityType = int.Parse(signreqContext.quereMemeberStoreActive.activits_type =string.IsNullOrWhiteSpace(signreqContext.quereMemeberStoreActive.activits_type)?"1": signreqContext.quereMemeberStoreActive.activits_type),
                        ActivitiesName = signreqContext.quereMemeberStoreActive.activities_name,
                        CardTypeId = cardTypeId
                    });

                #region 给响应实体对象赋值
                // Result "0" marks success and "1", set in the catch block, marks failure. The
                // whole Context is serialized by SerialZe.
                response.result = "0";
                response.resMessage = "成功";
                response.Body = new MELREVIO.Server.NewModel.WeiWang.Base.Body();
                response.Body.memeberStoreActiveResp = new MELREVIO.Server.NewModel.WeiWang.Response.memeberStoreActiveResp();

                response.Body.memeberStoreActiveResp.memeberStoreActiveList = new List<MELREVIO.Server.NewModel.WeiWang.Response.memeberStoreActiveDetail>();
                // Builds one detail entry per activity found. An empty search still gives a
                // success reply with an empty list.
                foreach (var item in listTMActivities)
                {

                    memeberStoreActiveDetail detail = new memeberStoreActiveDetail();

                    detail.activities_name = item.ActivitiesName;
                    // A null begin or end time becomes an empty string; any other value is
                    // formatted down to the second.
                    detail.begin_time = item.BeginTime != null ? item.BeginTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
                    detail.end_time = item.EndTime != null ? item.EndTime.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
                    // The caller's original hotel_code is echoed back, not the translated internal
                    // code.
                    detail.hotel_code = signreqContext.quereMemeberStoreActive.hotel_code;
                    //1赠送代金券
                    if (item.ActivityType == 1)
                    {

                        // Reads the first store-value mode of the activity and then the first
                        // present rule of that mode. First() throws when either is missing, which
                        // turns the whole reply into a failure.
                        Models.Member.TMStoreValueMode mode = BusinessDataAccessFacade.BusinessFacade.TMStoreValueModeBusiness.SearchTMStoreValueMode(
                            new Models.Member.TMStoreValueMode
                            {
                                ActivitiesId = item.Id
                            }).First();

                        Models.Member.TMAmountPresentRule rule = BusinessDataAccessFacade.BusinessFacade.TMAmountPresentRuleBusiness.SearchTMAmountPresentRule(
                            new Models.Member.TMAmountPresentRule
                            {
                                StoreValueModeId = mode.Id
                            }).First();
                        // present_mode "0" computes the amount as Ratio percent of PresentBegin: a
                        // Ratio of 10 and a PresentBegin of 500 give 10 × 500 / 100 = 50. Any
                        // other mode reports the rule's fixed PresentAmount.
                        detail.present_mode = mode.PresentMode.ToString();
                        if(detail.present_mode=="0")
                        {
                            //返现
                            detail.present_amount = (Convert.ToDecimal(mode.Ratio) * Convert.ToDecimal(rule.PresentBegin) / 100).ToString();
                        }
                        else
                        {
                            //代金券
                            detail.present_amount = rule.PresentAmount.ToString();
                        }
                       
                        ///普通满减规则 充值金额
                        detail.present_recharge = rule.PresentBegin.ToString();
                        // A null Point is reported as "0"; otherwise its string form is used.
                        detail.present_point = rule.Point == null ? "0" : rule.Point.ToString();
                    }
                    else//2普通满减
                    {
                        // Every activity type other than 1 reads the first accumulation rule of
                        // the activity. Daymoney becomes the amount and Point the points, and
                        // present_mode and present_recharge are left unset.
                        Models.Market.TMAccrule accRule = BusinessDataAccessFacade.BusinessFacade.MAccruleBusiness.SearchMAccrule(new Models.Market.TMAccrule
                        {
                            ActivitiesId = item.Id
                        }, string.Empty).First();

                        detail.present_amount = accRule.Daymoney.ToString();
                        detail.present_point = accRule.Point.ToString();
                    }
                    response.Body.memeberStoreActiveResp.memeberStoreActiveList.Add(detail);
                }
                #endregion
                retXML = SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), response);
            }
            catch (Exception ex)
            {
                // Body may be partly built or still null at this point. Only result and resMessage
                // change to report the failure.
                response.result = "1";
                response.resMessage = "操作失败:" + ex.Message;
                retXML = SerialZe(typeof(MELREVIO.Server.NewModel.WeiWang.Base.Context), response);
            }
            return retXML;

        }

        /// <summary>
        /// 维护单位协议单位(
        /// 方法名SetUnitPotoCol;
        /// 姓名name-<string>；
        /// 联系人link_man-<string>；
        /// 手机号mobile<string>；
        /// 挂账额度AttachItem<string>；
        /// 电话Tel<string>；
        /// 合同编号ContractNo<string>；
        /// 传真Fax<string>；
        /// 邮箱Email<string>；
        /// 地址Address<string>；
        /// 合同到期日ContractDate<string>；
        /// 入住标准CheckInStand<string>；
        /// 银行账号BankCard<string>；
        /// 赠送早餐数Ticket<string>；
        /// 销售员SalesMan<string>；
        /// 备注Remark<string>；
        /// 操作来源Source<string>；
        /// 酒店代码hotel_code<string>；
        /// 是否停用Is_diabled<string>；
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetUnitPotoCol(string message)
        {
            try
            {
                //解析xml到
                DataSet Ds = new DataSet();
                   // ReadXml infers tables from the XML, so the SUVERL element becomes a table,
                   // and only its first row is read below.
                   StringReader SR = new StringReader(message);
                    XmlTextReader XTR = new XmlTextReader(SR);
                    // With no resolver, the reader fetches no external resources such as DTDs
                    // while parsing the message.
                    XTR.XmlResolver = null;
                    Ds.ReadXml(XTR);

                    // Each field must exist as a column of SUVERL, or the indexer throws. A column
                    // that exists in the table but has no value in the first row reads as an empty
                    // string, because DBNull.ToString() returns "".
                    string name = Ds.Tables["SUVERL"].Rows[0]["name"].ToString();
                    string link_man = Ds.Tables["SUVERL"].Rows[0]["link_man"].ToString();
                    string mobile = Ds.Tables["SUVERL"].Rows[0]["mobile"].ToString();
                    string attach_item = Ds.Tables["SUVERL"].Rows[0]["AttachItem"].ToString();
                    string tel = Ds.Tables["SUVERL"].Rows[0]["Tel"].ToString();
                    string contract_no = Ds.Tables["SUVERL"].Rows[0]["ContractNo"].ToString();
                    string fax = Ds.Tables["SUVERL"].Rows[0]["Fax"].ToString();
                    string email = Ds.Tables["SUVERL"].Rows[0]["Email"].ToString();
                    string address = Ds.Tables["SUVERL"].Rows[0]["Address"].ToString();
                    string contract_dates = Ds.Tables["SUVERL"].Rows[0]["ContractDate"].ToString();
                    string check_in_stand = Ds.Tables["SUVERL"].Rows[0]["CheckInStand"].ToString();
                    string bank_card = Ds.Tables["SUVERL"].Rows[0]["BankCard"].ToString();
                    string ticket = Ds.Tables["SUVERL"].Rows[0]["Ticket"].ToString();
                    string sales_man = Ds.Tables["SUVERL"].Rows[0]["SalesMan"].ToString();
                    string remark = Ds.Tables["SUVERL"].Rows[0]["Remark"].ToString();
                    string source = Ds.Tables["SUVERL"].Rows[0]["Source"].ToString();
                    string hotel_code = Ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                    // An empty Is_diabled defaults to 0, and a non-numeric value makes short.Parse
                    // throw.
                    short is_diabled = string.IsNullOrEmpty(Ds.Tables["SUVERL"].Rows[0]["Is_diabled"].ToString()) ? short.Parse("0") : short.Parse(Ds.Tables["SUVERL"].Rows[0]["Is_diabled"].ToString());


                // Name, contact, mobile, credit limit, check-in standard and source are required.
                // The other fields may be empty.
                if(string.IsNullOrEmpty(name))
                {
                    throw new Exception("姓名不能为空:必填!");
                }
                if(string.IsNullOrEmpty(link_man))
                {
                    throw new Exception("联系人不能为空:必填!");
                }
                if(string.IsNullOrEmpty(mobile))
                {
                    throw new Exception("手机号不能为空:必填!");
                }
                if (string.IsNullOrEmpty(attach_item))
                {
                    throw new Exception("挂账额度不能为空:必填!");
                }
                if (string.IsNullOrEmpty(check_in_stand))
                {
                    throw new Exception("入住标准不能为空:必填!");
                }
                if (string.IsNullOrEmpty(source))
                {
                    throw new Exception("操作来源不能为空:必填!");
                }

                // The source field also serves as the authorisation key checked by IsThirdSource.
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方没有授权请咨询授权！");
                }
                //1.添加或者修改协议单位
                var objUnitHotelBusiness = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");
                // Every call that passes validation takes a new serial number from the UNIT series
                // and sends it as ArchivesNo.
                var unitCode = objUnitHotelBusiness.GetSerialNo(Constants.UNIT);
                
           
                var userService = SpringContextHolder<IUnitMediService>.GetObject("UserService");
                // The object initializer parses AttachAmount, the optional contract date and the
                // optional breakfast count, so a bad number or date throws before the service is
                // reached. Creater is not set, Source stores GetThirdChinese(source), and null is
                // passed as the second argument.
                var i = userService.UpdateorAddUProtocolUnit_third(new Models.User.TUProtocolUnit
                {
                    HotelCode = hotel_code,
                    IsDisable = is_diabled,
                    Name = name,
                    Linkman = link_man,
                    Mobile = mobile,
                    AttachAmount = decimal.Parse(attach_item),
                    ArchivesNo =unitCode,
                    Standard = check_in_stand,
                    Source = GetThirdChinese(source),
                    Tel = tel,
                    ContractNo = contract_no,
                    Fax = fax,
                    Email = email,
                    Addr = address,
                    ContractEnd = string.IsNullOrEmpty(contract_dates) ? (DateTime?)null : DateTime.Parse(contract_dates), //合同到期日
                    BankAccount = bank_card,
                    Remark = remark,
                    BreakfastNum = string.IsNullOrEmpty(ticket) ? (int?)null : int.Parse(ticket),
                }, 
                    null
                );







                // Only an exact match with Constants.SUCCESS counts as success. Any other returned
                // value is appended to the ERR message.
                if (Constants.SUCCESS.Equals(i))
                {

                    string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    xmljg += "<Msg ID=\"OK\">成功</Msg>";
                    xmljg += "</Context>";

                    return xmljg;
                }
                string xmljgs = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljgs = xmljgs + "<Msg ID=\"ERR\">失败" + i + "</Msg>";
                xmljgs += "</Context>";

                return xmljgs;
            }
            catch (Exception ex)
            {
                // Exceptions from parsing, validation and the service all come back as an ERR
                // message carrying ex.Message.
                string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljg = xmljg + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                xmljg += "</Context>";

                return xmljg;

            }

        }

        /// <summary>
        ///  获赞单位账户方法名
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetUnitAccount(string message)
        {
            try
            {
                //解析消息取得条件
                DataSet Ds = new DataSet();
                // Parsed the same way as in SetUnitPotoCol, with only the first SUVERL row
                // supplying the query conditions.
                StringReader SR = new StringReader(message);
                XmlTextReader XTR = new XmlTextReader(SR);
                XTR.XmlResolver = null;
                Ds.ReadXml(XTR);

                string CustomType =Ds.Tables["SUVERL"].Rows[0]["CustomType"].ToString();//客户类型
                string MediCode = Ds.Tables["SUVERL"].Rows[0]["MediCode"].ToString(); //客户编号
                string UnitName =Ds.Tables["SUVERL"].Rows[0]["UnitName"].ToString(); //客户名称
                string TypeCode = Ds.Tables["SUVERL"].Rows[0]["TypeCode"].ToString();//账户大小类型
                string source = Ds.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源

                // Only the source is checked here; the other conditions may be empty.
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                string retXML =string.Empty;

                var userService = SpringContextHolder<IUnitMediService>.GetObject("UserService");
                // CustomType must parse as a short, so an empty value throws and yields an ERR
                // reply. The result is enumerated as Hashtables, with one entry per account row.
                var objectlist = userService.QueryUMedi_third(new Models.User.TUMedi { CustomType =short.Parse(CustomType), MediCode = MediCode,UnitName=UnitName,
                TypeCode=TypeCode});


                        // The reply is assembled by string concatenation: an OK message, then one
                        // SUVERL element per row inside Body. An empty result gives an empty Body.
                        retXML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                        retXML += "<Msg ID=\"OK\">成功</Msg>";
                        retXML += "<Body>";
                        foreach (System.Collections.Hashtable Table in objectlist)
                        {
                            retXML += "<SUVERL>";
                            // Codes and names go through XmlText, while the amount fields are
                            // concatenated as they are. A key missing from the Hashtable yields
                            // null, which writes nothing between the tags.
                            retXML += "<medi_code>" + XmlText(Table["medi_code"]) + "</medi_code>";
                            retXML += "<medi_name>" + XmlText(Table["medi_name"]) + "</medi_name>";
                            retXML += "<custom_type>" + Table["custom_type"] + "</custom_type>";
                            retXML += "<archives_no>" + XmlText(Table["archives_no"]) + "</archives_no>";
                            retXML += "<name>" + XmlText(Table["name"]) + "</name>";
                            retXML += "<medi_attach_amount>" + Table["medi_attach_amount"] + "</medi_attach_amount>";
                            retXML += "<arch_mode>" + Table["arch_mode"] + "</arch_mode>";
                            retXML += "<ratio>" + Table["ratio"] + "</ratio>";
                            retXML += "<unit_attach_amount>" + Table["unit_attach_amount"] + "</unit_attach_amount>";
                            retXML += "<yskxj>" + Table["yskxj"] + "</yskxj>";
                            retXML += "<yskyhk>" + Table["yskyhk"] + "</yskyhk>";
                            retXML += "<yskzp>" + Table["yskzp"] + "</yskzp>";
                            retXML += "<jsysk>" + Table["jsysk"] + "</jsysk>";
                            retXML += "<zjgz>" + Table["zjgz"] + "</zjgz>";
                            retXML += " <dwgz>" + Table["dwgz"] + "</dwgz > ";
                            retXML += "<xj>" + Table["xj"] + "</xj >";
                            retXML += "<yhk>" + Table["yhk"] + "</yhk >";
                            retXML += " <zp>" + Table["zp"] + "</zp > ";
                            retXML += "<md>" + Table["md"] + "</md > ";
                            retXML += "<zjfy>" + Table["zjfy"] + "</zjfy >";
                            retXML += " <dwwjsze>" + Table["dwwjsze"] + "</dwwjsze > ";
                            retXML += "<wjsze>" + Table["wjsze"] + "</wjsze >";
                            retXML += "</SUVERL>";
                        }
                        retXML += "</Body></Context>";
            

                        return retXML;
            }
            catch (Exception ex)
            {

                string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljg = xmljg + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                xmljg += "</Context>";

                return xmljg;
            }

        }

        /// <summary>
        /// Convert.ToString turns the value into text, with null becoming an empty string.
        /// SecurityElement.Escape then replaces &lt;, &gt;, &amp;, quotes and apostrophes with
        /// entities, so the text can sit inside an element.
        /// </summary>
        private static string XmlText(object value)
        {
            return System.Security.SecurityElement.Escape(Convert.ToString(value));
        }

        /// <summary>
        /// 单位消费接口
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetUnitCollection(string message)
        {
            try
            {
                //解析消息取得条件
                DataSet Ds = new DataSet();
                // Parsed the same way as the other DataSet-based methods; only the first SUVERL
                // row is read.
                StringReader SR = new StringReader(message);
                XmlTextReader XTR = new XmlTextReader(SR);
                XTR.XmlResolver = null;
                Ds.ReadXml(XTR);


     
                string business_type=Ds.Tables["SUVERL"].Rows[0]["business_type"].ToString();//消费类型
                string business_detail =Ds.Tables["SUVERL"].Rows[0]["business_detail"].ToString(); //业务详情
                string money =Ds.Tables["SUVERL"].Rows[0]["money"].ToString(); //消费金额
                string source =Ds.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源
                string custom_acc =Ds.Tables["SUVERL"].Rows[0]["custom_acc"].ToString();//客户账号
                string hotel_code =Ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();//酒店代码
                string custom_type = Ds.Tables["SUVERL"].Rows[0]["custom_type"].ToString();//客户类型



                // The checks run in this order, so a missing or unauthorised source is reported
                // before any other missing field. hotel_code and business_detail are not required.
                if (string.IsNullOrEmpty(source))
                {
                    throw new Exception("来源不能为空:必填！");
                }

                if(!IsThirdSource(source))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                if(string.IsNullOrEmpty(business_type))
                {
                      throw new Exception("业务类型不能尅空:必填！");
                }

                if (string.IsNullOrEmpty(money))
                {
                    throw new Exception("金额不能为空:必填！");
                }

                if (string.IsNullOrEmpty(custom_acc))
                {
                    throw new Exception("客户账号不能为空:必填！");
                }

                if (string.IsNullOrEmpty(custom_type))
                {
                    throw new Exception("客户类型不能为空:必填！");
                }

                var hotelService = SpringContextHolder<IHUnitAccountService>.GetObject("HotelService");
                // money and custom_type are parsed inside the initializer, so a bad value throws
                // before the service is called. Creater keeps the raw source while Source stores
                // GetThirdChinese(source).
                var i = hotelService.UpdateorAddHUnitAccount(new Models.Hotel.THUnitAccount
                {

                    HotelCode = hotel_code,
                    CustomAcc = custom_acc,
                    BusinessType =business_type, 
                    BusinessDetail =business_detail,
                    Money = decimal.Parse(money),
                    Creater = source,
                    CustomType = short.Parse(custom_type),
                    Source =GetThirdChinese(source)
                });
                // Success here is a prefix test, so the service's returned string may carry more
                // text after SUCCESS. The whole string is echoed inside the OK message.
                if (i.StartsWith(Constants.SUCCESS))
                {
                    string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    xmljg = xmljg + "<Msg ID=\"OK\">成功" + i + "</Msg>";
                    xmljg += "</Context>";
                    return xmljg;
                }
                string xmljgs = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljgs = xmljgs + "<Msg ID=\"ERR\">失败" + i + "</Msg>";
                xmljgs += "</Context>";

                return xmljgs;



            }
            catch (Exception ex)
            {
                string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljg = xmljg + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                xmljg += "</Context>";
                return xmljg;

            }
        }

        /// <summary>
        /// Takes two messages of the same SUVERL shape, one from the hotel side (dcmessage) and one
        /// from the settlement side (jsmessage). It builds one THUnitAccount from each and passes
        /// the two one-item lists to AccountsClear_Third. Only the dcmessage fields go through the
        /// required-field and source checks, but a parse failure in either message lands in the
        /// catch block.
        /// </summary>
        public string SetUnitAccount(string dcmessage,string jsmessage)
        {
            try
            {
                List<THUnitAccount> dcInfolist = new List<THUnitAccount>();
                //解析酒店端传过来的消息取得信息
                using (DataSet dcDs = new DataSet())
                {
                    StringReader dcSR = new StringReader(dcmessage);
                    XmlTextReader dcXTR = new XmlTextReader(dcSR);
                    dcXTR.XmlResolver = null;
                    dcDs.ReadXml(dcXTR);




                    //解析数据，解析结算端传过来的消息
                    using (DataSet jsDs = new DataSet())
                    {
                        // jsmessage is parsed and turned into a record before dcmessage is
                        // validated, so a bad jsmessage is reported first.
                        StringReader jsSR = new StringReader(jsmessage);
                        XmlTextReader jsXTR = new XmlTextReader(jsSR);
                        jsXTR.XmlResolver = null;
                        jsDs.ReadXml(jsXTR);


                        //酒店代码
                        string jshotel_code =jsDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                        //客户账n号
                        string jscustom_acc =jsDs.Tables["SUVERL"].Rows[0]["custom_acc"].ToString();
                        //客户类型
                        string jscustom_type =jsDs.Tables["SUVERL"].Rows[0]["custom_type"].ToString();
                        //充值卡号
                        string jscard_no =jsDs.Tables["SUVERL"].Rows[0]["card_no"].ToString();
                        //业务类型
                        string jsbusinesstype =jsDs.Tables["SUVERL"].Rows[0]["businesstype"].ToString();
                        /// 业务详情
                        string jsbusiness_detail =jsDs.Tables["SUVERL"].Rows[0]["business_detail"].ToString();
                        //订单号
                        string jsorder_no =jsDs.Tables["SUVERL"].Rows[0]["order_no"].ToString();
                        ///此次第三方交易商户订单号
                        string jsthird=jsDs.Tables["SUVERL"].Rows[0]["third"].ToString();
                        //时间
                        string jstime =jsDs.Tables["SUVERL"].Rows[0]["time"].ToString();
                        //客户来源
                        string jssource =jsDs.Tables["SUVERL"].Rows[0]["Source"].ToString();
                        //金额
                        string jsmoney =jsDs.Tables["SUVERL"].Rows[0]["money"].ToString();
                        //备注
                        string jsu_remark =jsDs.Tables["SUVERL"].Rows[0]["u_remark"].ToString();
                        //是否红冲
                        string jsred =jsDs.Tables["SUVERL"].Rows[0]["red"].ToString();
                        //会员卡号ID
                        string jsrich_id=jsDs.Tables["SUVERL"].Rows[0]["rich_id"].ToString();
                        //发票号
                        string jsvoucher_no=jsDs.Tables["SUVERL"].Rows[0]["voucher_no"].ToString();
                        //是否外挂结算
                        string jsis_setlle=jsDs.Tables["SUVERL"].Rows[0]["is_setlle"].ToString();
                        //结算时间
                        string jssettle_time=jsDs.Tables["SUVERL"].Rows[0]["settle_time"].ToString();


                        // Every numeric and date field is parsed without checks. An empty time,
                        // settle_time, red, rich_id or is_setlle value makes Parse throw and
                        // returns an ERR reply.
                        THUnitAccount unitAccount = new THUnitAccount();
                        unitAccount.HotelCode = jshotel_code;
                        unitAccount.CardNo = jscard_no;
                        unitAccount.CustomAcc = jscustom_acc;
                        unitAccount.CustomType = short.Parse(jscustom_type);
                        unitAccount.BusinessType = jsbusinesstype;
                        unitAccount.BusinessDetail = jsbusiness_detail;
                        unitAccount.OrderNo = jsorder_no;
                        unitAccount.Third = jsthird;
                        unitAccount.Time = DateTime.Parse(jstime);
                        unitAccount.Creater = jssource;
                        unitAccount.Money = decimal.Parse(jsmoney);
                        unitAccount.Remark = jsu_remark;
                        unitAccount.Red = short.Parse(jsred);
                        unitAccount.RichId = long.Parse(jsrich_id);
                        unitAccount.VoucherNo = jsvoucher_no;
                        unitAccount.IsSettle = short.Parse(jsis_setlle);
                        unitAccount.SettleTime = DateTime.Parse(jssettle_time);
                        unitAccount.Source = jssource;
                        dcInfolist.Add(unitAccount);

                    }



                    string hotel_code = dcDs.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();//酒店代码
                    string custom_acc = dcDs.Tables["SUVERL"].Rows[0]["custom_acc"].ToString();//客户账号
                    string custom_type = dcDs.Tables["SUVERL"].Rows[0]["custom_type"].ToString();//客户类型
                    string card_no = dcDs.Tables["SUVERL"].Rows[0]["card_no"].ToString();//充值卡号
                    string businesstype = dcDs.Tables["SUVERL"].Rows[0]["businesstype"].ToString();//业务类型
                    string business_detail = dcDs.Tables["SUVERL"].Rows[0]["business_detail"].ToString();//业务详情
                    string order_no = dcDs.Tables["SUVERL"].Rows[0]["order_no"].ToString();//订单号
                    string third = dcDs.Tables["SUVERL"].Rows[0]["third"].ToString();
                    string time = dcDs.Tables["SUVERL"].Rows[0]["time"].ToString();
                    string source = dcDs.Tables["SUVERL"].Rows[0]["Source"].ToString();
                    string money = dcDs.Tables["SUVERL"].Rows[0]["money"].ToString();
                    string u_remark = dcDs.Tables["SUVERL"].Rows[0]["u_remark"].ToString();
                    string red = dcDs.Tables["SUVERL"].Rows[0]["red"].ToString();
                    string rich_id = dcDs.Tables["SUVERL"].Rows[0]["rich_id"].ToString();
                    string voucher_no = dcDs.Tables["SUVERL"].Rows[0]["voucher_no"].ToString();
                    string is_setlle = dcDs.Tables["SUVERL"].Rows[0]["is_setlle"].ToString();
                    string settle_time = dcDs.Tables["SUVERL"].Rows[0]["settle_time"].ToString();

                    // Required fields are checked in this order, and the first missing one is
                    // reported. card_no, third, u_remark and voucher_no may be empty, while time,
                    // red, rich_id, is_setlle and settle_time must still parse below.
                    if(string.IsNullOrEmpty(hotel_code))
                    {
                        throw new Exception("酒店代码不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(custom_acc))
                    {
                        throw new Exception("客户账号不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(custom_type))
                    {
                        throw new Exception("客户类型不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(businesstype))
                    {
                        throw new Exception("业务类型不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(business_detail))
                    {
                        throw new Exception("业务详情不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(order_no))
                    {
                        throw new Exception("订单号不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(money))
                    {
                        throw new Exception("金额不能为空:必填！");
                    }
                    if (string.IsNullOrEmpty(source))
                    {
                        throw new Exception("客户来源不能为空:必填！");
                    }
                    if(!IsThirdSource(source))
                    {
                        throw new Exception("该第三方没有授权请咨询授权");
                    }

                    // Uses the same field mapping and the same parse rules for numbers and dates
                    // as the record built from jsmessage.
                    THUnitAccount unitAccount2 = new THUnitAccount();
                    unitAccount2.HotelCode = hotel_code;//酒店代码
                    unitAccount2.CardNo = card_no;//充值卡号
                    unitAccount2.CustomAcc = custom_acc;//客户账号
                    unitAccount2.CustomType = short.Parse(custom_type);//客户类型
                    unitAccount2.BusinessType = businesstype;//业务类型
                    unitAccount2.BusinessDetail = business_detail;//业务详情
                    unitAccount2.OrderNo = order_no;//订单号
                    unitAccount2.Third = third;//此次第三方交易商户订单号
                    unitAccount2.Time= DateTime.Parse(time); //时间
                    unitAccount2.Creater = source;//来源
                    unitAccount2.Money = decimal.Parse(money);//金额
                    unitAccount2.Remark = u_remark; //备注
                    unitAccount2.Red = short.Parse(red); //是否红冲
                    unitAccount2.RichId = long.Parse(rich_id); //会员卡号Id
                    unitAccount2.VoucherNo = voucher_no; //发票号
                    unitAccount2.Source = source; //来源
                    unitAccount2.IsSettle = short.Parse(is_setlle); //是否外挂结算
                    unitAccount2.SettleTime = DateTime.Parse(settle_time); //结算时间
                    List<THUnitAccount> jsInfolist = new List<THUnitAccount>();
                    jsInfolist.Add(unitAccount2);

                    var userService = SpringContextHolder<IHUnitAccountService>.GetObject("HotelService");
                    // Success requires an exact match with Constants.SUCCESS. Any other returned
                    // value is echoed in the ERR message.
                    var i = userService.AccountsClear_Third(jsInfolist,dcInfolist);
                    if (Constants.SUCCESS.Equals(i))
                    {
                        string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                        xmljg += "<Msg ID=\"OK\">成功</Msg>";
                        xmljg += "</Context>";
                        return xmljg;
                    }
                    string xmljgs = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    xmljgs = xmljgs + "<Msg ID=\"ERR\">失败" + i + "</Msg>";
                    xmljgs += "</Context>";

                    return xmljgs;

                }

            }
            catch (Exception ex)
            {

                string xmljg = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmljg = xmljg + "<Msg ID=\"ERR\">失败" + ex.Message + "</Msg>";
                xmljg += "</Context>";
                return xmljg;
            }
        }
    }

}
