/*
 * Lets an outside system, named by its source code, read protocol units and intermediaries for a
 * hotel, add or update an intermediary, read an order's charges and balance, post a charge, and
 * check whether a charge for its own order number already exists. Each string method reads the
 * request XML into a DataSet, uses the first SUVERL row, checks the required fields, and passes
 * the source through IsThirdSource. It then calls business objects taken from the Spring context
 * or from BusinessFacade, and builds a Context reply whose Msg ID is OK or ERR. An exception in
 * these methods becomes an ERR reply carrying its message; IsExistsAccounts returns a bool and
 * rethrows instead. QueryUOrderAcc is the only method that runs inside a TransactionScope, and it
 * adds the auto-charging lines through AutoCharging.
 */
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.User;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Transactions;
using System.Xml;

namespace MELREVIO.Server.Service.Common
{
    ///<summary>
    /// 描述:基础设置service
    /// 时间:2011-12-09
    ///</summary>
    public partial class ThirdpartyService : BaseService, IThirdpartyService
    {
        /// <summary>
        /// 获取单位协议信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetUnitPotoCol(string message)
        {
            // Any exception inside the try ends up in the ERR reply below, including a missing
            // SUVERL table or column (a NullReferenceException or ArgumentException).
            try
            {
                DataSet HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                // With DTD processing prohibited, the reader throws on any DOCTYPE, so such a
                // request gets an ERR reply instead of being read.
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                // ReadXml infers the tables from element names: each SUVERL element becomes a row
                // of table SUVERL and its children become columns, so only row 0 is used below.
                HotelSet.ReadXml(_xmlTR);
                //酒店代码
                string HotelCode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                //模式
                string mode = HotelSet.Tables["SUVERL"].Rows[0]["mode"].ToString();
                string name = HotelSet.Tables["SUVERL"].Rows[0]["name"].ToString();
                string source = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源
                // Both searches below pass IsDisable 0 as a filter value.
                int isDisable = 0;

                if (string.IsNullOrEmpty(HotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填!");
                }

                // The source is checked after the hotel code, so a request missing both gets the
                // hotel code message.
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }


                IList<TUProtocolUnit> list = new List<TUProtocolUnit>();
                // The business object is looked up by its registered name on each call.
                IUProtocolUnitBusiness unitBusiness = SpringContextHolder<IUProtocolUnitBusiness>.GetObject("UProtocolUnitBusiness");

                // Mode "1" puts name in the Name filter; any other mode, including an empty one,
                // puts it in the Spells filter. For example, mode "2" with name "abc" searches
                // Spells = "abc".
                if (mode == "1")
                {
                    list = unitBusiness.SearchUProtocolUnit_third(new TUProtocolUnit()
                    {
                        HotelCode = HotelCode,
                        Name = name,
                        IsDisable = (short)isDisable,
                    });
                }
                else
                {
                    list =unitBusiness.SearchUProtocolUnit_third(new TUProtocolUnit()
                    {
                        HotelCode = HotelCode,
                        Spells = name,
                        IsDisable = (short)isDisable,
                    });
                }

                // The reply is built by appending strings; Name, Linkman and Addr go through
                // XmlText before they are written.
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"OK\">成功</Msg>";
                _result += "<Body>";

                foreach (TUProtocolUnit tuprotocol in list)
                {
                    _result += "<SUVERL>";
                    _result += "<hotel_code>" + tuprotocol.HotelCode + "</hotel_code>";
                    _result += "<archives_no>" + tuprotocol.ArchivesNo + "</archives_no>";
                    _result += "<name>" + XmlText(tuprotocol.Name) + "</name>";
                    _result += " <link_man>" + XmlText(tuprotocol.Linkman) + "</link_man>";
                    _result += "<mobile>" + tuprotocol.Mobile + "</mobile>";
                    _result += "<tel>" + tuprotocol.Tel + "</tel>";
                    _result += "<fax>" + tuprotocol.Fax + "</fax>";
                    _result += "<email>" + tuprotocol.Email + "</email>";
                    _result += "<addr>" + XmlText(tuprotocol.Addr) + "</addr>";
                    // Convert.ToInt64 rounds a decimal to the nearest whole number, with halves
                    // going to the even side, so 1500.5 is written as 1500 and 1501.5 as 1502; a
                    // null value is written as 0.
                    _result += "<attach_amount>" + Convert.ToInt64(tuprotocol.AttachAmount) + "</attach_amount>";
                    _result += "<balance>" + tuprotocol.Balance + "</balance>";
                    _result += "<contract_no>" + tuprotocol.ContractNo + "</contract_no>";
                    // Dates are written with their default ToString, which uses the server's
                    // current culture; a null value gives an empty element.
                    _result += "<contract_begin>" + tuprotocol.ContractBegin + "</contract_begin>";
                    _result += "<contract_end>" + tuprotocol.ContractEnd + "</contract_end>";
                    _result += "<user_id>" + tuprotocol.UserId + "</user_id>";
                    _result += "<creater>" + tuprotocol.Creater + "</creater>";
                    _result += "<create_time>" + tuprotocol.CreateTime + "</create_time>";
                    _result += "<source>" + tuprotocol.Source + "</source>";
                    _result += "</SUVERL>";
                }
                
                // When no unit matches, the reply is still OK, with an empty Body.
                _result += "</Body></Context>";

                return _result;
            }
            catch (Exception e)
            {
                // The error reply has no Body; the exception text follows the failure word
                // directly inside Msg.
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                _result += "<Context>";
                _result += "<Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }
        }



        /// <summary>
        /// 获取协议客户信息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetMediPotoCol(string message)
        {
            // Works like GetUnitPotoCol except that there is no mode: the name always filters on
            // MediName.
            try
            {
                DataSet HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                HotelSet.ReadXml(_xmlTR);
                //酒店代码
                string HotelCode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string name = HotelSet.Tables["SUVERL"].Rows[0]["name"].ToString();
                // The source is used only for the authorisation check, not as a search filter.
                string source = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源
                
                int isDisable = 0;

                if (string.IsNullOrEmpty(HotelCode))
                {
                    throw new Exception("宾馆代码不能为空:必填！");
                }

                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                IUMediBusiness mediBusiness = SpringContextHolder<IUMediBusiness>.GetObject("UMediBusiness");

                // The filter uses hotel code, intermediary name and IsDisable 0; whether the name
                // must match exactly depends on SearchUMedi.
                IList<TUMedi> umedilist = mediBusiness.SearchUMedi(new TUMedi()
                {
                    HotelCode = HotelCode,
                    MediName = name,
                    IsDisable = (short)isDisable,
                });

                // In this reply every string field goes through XmlText; amounts and dates are
                // written with their default ToString.
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"OK\">成功</Msg>";
                _result += "<Body>";

                foreach (TUMedi umedi in umedilist)
                {
                    _result += "<SUVERL>";
                    _result += "<hotel_code>" + XmlText(umedi.HotelCode) + "</hotel_code>";
                    _result += "<medi_code>" + XmlText(umedi.MediCode) + "</medi_code>";
                    _result += "<medi_name>" + XmlText(umedi.MediName) + "</medi_name>";
                    _result += "<fax>" + XmlText(umedi.Fax) + "</fax>";
                    _result += "<link_man>" + XmlText(umedi.LinkMan) + "</link_man>";
                    _result += "<mobile>" + XmlText(umedi.Mobile) + "</mobile>";
                    _result += "<tel>" + XmlText(umedi.Tel) + "</tel>";
                    _result += "<email>" + XmlText(umedi.Email) + "</email>";
                    // Unlike the unit reply, the attach amount is written as the decimal's own
                    // string, without rounding.
                    _result += "<attach_amount>" + umedi.AttachAmount + "</attach_amount>";
                    _result += "<balance>" + umedi.Balance + "</balance>";
                    _result += "<contract_no>" + XmlText(umedi.ContractNo) + "</contract_no>";
                    _result += "<contract_begin>" + umedi.ContractBegin + "</contract_begin>";
                    _result += "<contract_end>" + umedi.ContractEnd + "</contract_end>";
                    _result += "<user_id>" + XmlText(umedi.UserId) + "</user_id>";
                    _result += "<creater>" + XmlText(umedi.Creater) + "</creater>";
                    _result += "<create_time>" + umedi.CreateTime + "</create_time>";
                    _result += "<source>" + XmlText(umedi.Source) + "</source>";
                    _result += "</SUVERL>";
                }
                _result += "</Body>";
                _result += "</Context>";


                return _result;
            }
            catch (Exception e)
            {
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                _result += "<Context>";
                _result += "<Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }
        }

        /// <summary>
        /// 修改,新增协议客户
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string SetMediPotolCol(string message)
        {
            
            // Every column below is read before any check, so a request that lacks one of these
            // columns fails with a column error, not with the matching required-field message.
            try
            {
                DataSet HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                // As above, the request is parsed with DTDs prohibited, and only the first SUVERL
                // row is used.
                HotelSet.ReadXml(_xmlTR);
                //姓名
                string name = HotelSet.Tables["SUVERL"].Rows[0]["name"].ToString();
                //联系人
                string link_man = HotelSet.Tables["SUVERL"].Rows[0]["link_man"].ToString();
                //手机号
                string mobile = HotelSet.Tables["SUVERL"].Rows[0]["mobile"].ToString();
                //AttachItem
                string attach_amount = HotelSet.Tables["SUVERL"].Rows[0]["AttachItem"].ToString();
                //Tel
                string tel = HotelSet.Tables["SUVERL"].Rows[0]["Tel"].ToString();
                //ContractNo
                string contractno = HotelSet.Tables["SUVERL"].Rows[0]["ContractNo"].ToString();
                //Fax
                string fax = HotelSet.Tables["SUVERL"].Rows[0]["Fax"].ToString();
                //Email
                string email = HotelSet.Tables["SUVERL"].Rows[0]["Email"].ToString();
                //ContractDate
                string contractdate = HotelSet.Tables["SUVERL"].Rows[0]["ContractDate"].ToString();
                //CheckInStand
                string checkinstand = HotelSet.Tables["SUVERL"].Rows[0]["CheckInStand"].ToString();
                //BankCard
                string bankcard = HotelSet.Tables["SUVERL"].Rows[0]["BankCard"].ToString();
                //Ticket
                string ticket = HotelSet.Tables["SUVERL"].Rows[0]["Ticket"].ToString();
                //SalesMan
                HotelSet.Tables["SUVERL"].Rows[0]["SalesMan"].ToString();
                //Remark
                string remark = HotelSet.Tables["SUVERL"].Rows[0]["Remark"].ToString();
                // The raw source code is kept for IsThirdSource; what is saved is its
                // GetThirdChinese form.
                string source = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString();
                string hotelcode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                //是否禁用
                short disable = string.IsNullOrEmpty(HotelSet.Tables["SUVERL"].Rows[0]["Is_diabled"].ToString())
                    ? short.Parse("0")
                    : short.Parse(HotelSet.Tables["SUVERL"].Rows[0]["Is_diabled"].ToString());

                // The checks run in this order and stop at the first empty field: name, link man,
                // mobile, attach amount, check-in standard, source. Tel, contract number, fax,
                // email, contract date, bank card, ticket and remark may be empty.
                if (string.IsNullOrEmpty(name))
                {
                    throw new Exception("姓名不能为空:必填!");
                }

                if (string.IsNullOrEmpty(link_man))
                {
                    throw new Exception("联系人不能为空:必填!");
                }

                if (string.IsNullOrEmpty(mobile))
                {
                    throw new Exception("手机号不能为空:必填!");
                }

                // Only emptiness is checked here; a value such as "abc" passes this check and
                // fails later in decimal.Parse, which the catch reports as an ERR reply.
                if (string.IsNullOrEmpty(attach_amount))
                {
                    throw new Exception("挂账额度不能为空:必填!");
                }

                if (string.IsNullOrEmpty(checkinstand))
                {
                    throw new Exception("入住标准不能为空:必填!");
                }
                if (string.IsNullOrEmpty(source))
                {
                    throw new Exception("操作来源不能为空:必填!");
                }

                //未授权的第三方
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方没有授权请咨询授权!");
                }
                //生成编号
                ISerialNoBusiness snb = SpringContextHolder<ISerialNoBusiness>.GetObject("SerialNoBusiness");
                // The new record's MediCode is taken from the serial number sequence for
                // Constants.MEDI before the save.
                string medicode = snb.GetSerialNo(Constants.MEDI);//生成编号

                // The intermediary service is looked up under the name "UserService".
                IUnitMediService unitMediMgr = SpringContextHolder<IUnitMediService>.GetObject("UserService");

                // The fields are parsed while the object is built, so a bad number or date throws
                // before UpdateorAddUMedi runs. An empty ContractDate gives a null ContractEnd,
                // and a ticket of "2" gives BreakfastNum 2 (empty gives null). A non-empty
                // Is_diabled value is parsed as a short, so "1" gives IsDisable 1.
                string _result_t = unitMediMgr.UpdateorAddUMedi(new TUMedi()
                {
                    HotelCode = hotelcode,
                    IsDisable = disable,
                    Source = GetThirdChinese(source),
                    MediName = name,//姓名
                    LinkMan = link_man,//联系人
                    MediCode = medicode,
                    Mobile = mobile,
                    AttachAmount = decimal.Parse(attach_amount),//挂账额度
                    Standard = checkinstand,//入住标准
                    Tel = tel,//电话
                    ContractNo = contractno,//合同号
                    Fax = fax,//传真
                    Email = email,//email
                    ContractEnd = string.IsNullOrEmpty(contractdate) ? (DateTime?)null : DateTime.Parse(contractdate),//协议截止日期
                    BankAccount = bankcard,//挂账账户
                    Remark = remark,//备注
                    BreakfastNum = string.IsNullOrEmpty(ticket) ? (int?)null : int.Parse(ticket),//早餐票
                }, null);

                // Only a result equal to Constants.SUCCESS counts as success; any other returned
                // text is placed right after the failure word in Msg.
                if (Constants.SUCCESS.Equals(_result_t))
                {
                    string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    _result += "<Msg ID=\"OK\">成功</Msg>";
                    _result += "</Context>";
                    return _result;
                }
                else
                {
                    string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    _result += "<Msg ID=\"ERR\">失败" + _result_t + "</Msg>";
                    _result += "</Context>";
                    return _result;
                }


            }
            catch (Exception e)
            {
                // Parse errors from decimal, DateTime, int or short end here with the exception
                // text.
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"ERR\">失败" + e.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }
        }


        /// <summary>
        /// 第三方获取订单账务
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string QueryUOrderAcc(string message)
        {
            // Exceptions from parsing, the checks or the queries turn into the ERR reply below.
            try
            {
                // The account query and the auto-charging look-ups share one ambient transaction;
                // Complete is called only after the reply is built, so a throw leaves the scope
                // uncompleted and it rolls back when disposed.
                using (TransactionScope _scope = new TransactionScope())
                {
                    DataSet HotelSet = new DataSet();
                    StringReader _xmlstr = new StringReader(message);
                    XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                    _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                    HotelSet.ReadXml(_xmlTR);
                    //订单号
                    string order_no = HotelSet.Tables["SUVERL"].Rows[0]["order_no"].ToString().Trim();
                    //酒店代码
                    string hotelcode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();
                    //来源
                    string source = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString().Trim();

                    // The values were trimmed, so an order number or hotel code made only of
                    // spaces fails here.
                    if (string.IsNullOrEmpty(order_no))
                    {
                        throw new Exception("订单号必填,不能为空！");
                    }
                    if (string.IsNullOrEmpty(hotelcode))
                    {
                        throw new Exception("宾馆代码,不能为空！");
                    }
                    // The source is trimmed before IsThirdSource, so " X " is checked as "X".
                    if (!IsThirdSource(source))
                    {
                        throw new Exception("该第三方未授权请咨询授权");
                    }


                    // Charges are read by order number and hotel code through the third-party
                    // query.
                    IHAccountsBusiness hAccountsBusiness = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");

                    THAccounts account = new THAccounts()
                    {
                        No = order_no,
                        HotelCode = hotelcode
                    };

                    List<THSettlement> TSettlements = null;
                    // The query returns one Hashtable per charge and fills TSettlements through
                    // the out parameter; AutoCharging needs that list to name each business type.
                    IList<Hashtable> AccountsList = hAccountsBusiness.QueryTHAccounts_ThirdPart(account, null,out TSettlements);

                    IAutoChargingService ac = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");

                    //如果是关联号则查询所有订单的账务
                    if (account.No == null && account.RelaCode != null)
                    {
                        // The account was built with a non-empty No, so this branch runs only if
                        // the query changed No to null and set RelaCode. In that case every order
                        // under the relation code gets its own auto-charging line.
                        var _orderRelaList = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela() { Hotelcode = hotelcode, RelaCode = account.RelaCode });
                        if (_orderRelaList != null && _orderRelaList.Count > 0)
                        {
                            foreach (TUOrderRela _orderRela in _orderRelaList)
                            {
                                // Each call may add one row to AccountsList, after the rows the
                                // query returned.
                                AutoCharging(hotelcode, AccountsList, TSettlements, ac, _orderRela.OrderNo);
                            }
                        }
                    }

                    // For a single order, at most one auto-charging line is added after the stored
                    // charges.
                    if (account.No != null)
                    {
                        AutoCharging(hotelcode, AccountsList, TSettlements, ac, account.No);
                    }

                    string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    _result += "<Msg ID=\"OK\">成功</Msg>";
                    _result += "<Body>";
                    // Only these seven keys are written; the other keys AutoCharging fills, such
                    // as business_name, do not reach the reply. Only business_detail goes through
                    // XmlText.
                    if (AccountsList.Count != 0)
                    {
                        foreach (Hashtable acc in AccountsList)
                        {
                            _result += "<SUVERL><hotel_code>" + acc["hotel_code"] + "</hotel_code>";
                            _result += "<order_no>" + acc["no"] + "</order_no>";
                            _result += "<room_no>" + acc["room_no"] + "</room_no>";
                            _result += "<consume_time>" + acc["consume_time"] + "</consume_time>";
                            _result += "<business_type>" + acc["business_type"] + "</business_type>";
                            _result += "<business_detail>" + XmlText(acc["business_detail"]) + "</business_detail>";
                            _result += "<money>" + acc["money"] + "</money>";
                            _result += "</SUVERL>";
                        }
                    }
                    _result += "</Body>";
                    _result += "</Context>";

                    // This is reached only when the reply is complete, so the transaction commits
                    // only on the OK path.
                    _scope.Complete();
                    return _result;
                }
            }
            catch (Exception ex)
            {
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }

        }

        /// <summary>
        /// Asks the auto-charging service for the order's pending charge. If there is one, copies
        /// it into a Hashtable with the same keys as the query rows, sets username to "System" and
        /// business_name from the settlements, and appends it to the caller's list. A null result
        /// adds nothing.
        /// </summary>
        private static void AutoCharging(string hotelCode, IList<Hashtable> AccountsList, List<THSettlement> TSettlements, IAutoChargingService ac, string orderNo)
        {
            THAccounts account = ac.GetAutoChargingAccount(orderNo, hotelCode);
            Hashtable accountHas = new Hashtable();
            if (account != null)
            {
                accountHas["id"] = account.Id;
                accountHas["hotel_code"] = account.HotelCode;
                accountHas["no"] = account.No;
                accountHas["room_code"] = account.RoomCode;
                accountHas["room_no"] = account.RoomNo;
                accountHas["consume_time"] = account.ConsumeTime;
                accountHas["business_type"] = account.BusinessType;
                accountHas["business_detail"] = account.BusinessDetail;
                accountHas["money"] = account.Money;
                accountHas["custom_acc_no"] = account.CustomAccNo;
                accountHas["acc_attr"] = account.AccAttr;
                accountHas["red"] = account.Red;
                accountHas["serial_no"] = account.SerialNo;
                accountHas["num"] = account.Num;
                accountHas["voucher_no"] = account.VoucherNo;
                accountHas["class_no"] = account.ClassNo;
                accountHas["room_night_no"] = account.RoomNightNo;
                accountHas["page"] = account.Page;
                accountHas["creater"] = account.Creater;
                accountHas["remark"] = account.Remark;
                accountHas["create_time"] = account.CreateTime;
                accountHas["payment_method"] = account.PaymentMethod;
                accountHas["rich_id"] = account.RichId;
                accountHas["warehouse_code"] = account.WarehouseCode;
                // The username is fixed to "System" for these lines; no user is looked up.
                accountHas["username"] = "System";


                string name = "";
                // Takes the name of the first settlement whose Code equals the business type; when
                // none matches, business_name stays empty. For example, type "A" against
                // settlements B, A gives A's name.
                foreach (THSettlement th in TSettlements)
                {
                    if (th.Code.Equals(account.BusinessType))
                    {
                        name = th.Name;
                        break;
                    }
                }

                accountHas["business_name"] = name;

                // The caller's list is changed in place; QueryUOrderAcc relies on this to include
                // the line in its reply.
                AccountsList.Add(accountHas);
            }
        }

        /// <summary>
        /// 第三方获取预授权余额
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetAccountsYue(string message)
        {
            try
            {
                DataSet HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                HotelSet.ReadXml(_xmlTR);
                //酒店代码
                string hotelcode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string no = HotelSet.Tables["SUVERL"].Rows[0]["no"].ToString();//订单号
                string source = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源

                // Hotel code and order number are checked before the source.
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("宾馆代码不能为空:必填!");
                }
                if (string.IsNullOrEmpty(no))
                {
                    throw new Exception("订单号不能为空:必填!");
                }
                if (!IsThirdSource(source))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                IHAccountsBusiness Accbiz = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");

                // The base balance for the order comes from SelectHAccountsYue.
                decimal money = Accbiz.SelectHAccountsYue(new THAccounts { HotelCode = hotelcode, No = no });

                decimal ysqsum = 0;
                // Adds up Money over the order's entries with either of these two business types;
                // a null Money counts as 0.
                var ysqlist = Accbiz.SearchHAccounts(new THAccounts { HotelCode = hotelcode, No = no}).Where(p => p.BusinessType == "YW-JS-YJ-YSQ" || p.BusinessType == "YW-JS-DJ-YSQ").ToList();
                ysqlist.ForEach(arc => { ysqsum += arc.Money??0; });

                // The reply is the balance minus that sum. For example, a balance of 500 with
                // entries of 200 and 100 of those types gives 200.
                money = money - ysqsum;

                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";

                _result += "<Msg ID=\"OK\">成功</Msg>";
                _result += "<Body>";
                // The decimal is written with its default ToString, so its scale is kept (for
                // example 200.00).
                _result += "<SUVERL><money>" + money + "</money></SUVERL>";
                _result += "</Body></Context>";

                return _result;
            }
            catch (Exception e)
            {
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }
        }

        /// <summary>
        /// 第三方反结账务
        /// </summary>
        /// <param name="message">xml数据</param>
        /// <returns>string</returns>
        public string Setaccounts(string message)
        {
            // An exception anywhere, including from the look-ups that use First, becomes an ERR
            // reply.
            try
            {
                var HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                HotelSet.ReadXml(_xmlTR);
                //酒店代码
                string hotelcode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();
                string no = HotelSet.Tables["SUVERL"].Rows[0]["no"].ToString();//订单号
                // An empty consume_time is set to DateTime.Now.ToString(); it is read back later
                // with DateTime.Parse under the same culture, and create_time is handled the same
                // way.
                string consume_time = (!string.IsNullOrEmpty(HotelSet.Tables["SUVERL"].Rows[0]["consume_time"].ToString()))
                    ? HotelSet.Tables["SUVERL"].Rows[0]["consume_time"].ToString()
                    : DateTime.Now.ToString();//业务时间
                string business_type = HotelSet.Tables["SUVERL"].Rows[0]["business_type"].ToString();//业务类型
                string business_detail = HotelSet.Tables["SUVERL"].Rows[0]["business_detail"].ToString();//业务详情
                string money = HotelSet.Tables["SUVERL"].Rows[0]["money"].ToString();//金额
                string custom_acc_no = HotelSet.Tables["SUVERL"].Rows[0]["custom_acc_no"].ToString();//来往账号
                string acc_attr = HotelSet.Tables["SUVERL"].Rows[0]["acc_attr"].ToString();//帐户属性
                string archives_no = HotelSet.Tables["SUVERL"].Rows[0]["archives_no"].ToString();//往来对象编码
                string sname = HotelSet.Tables["SUVERL"].Rows[0]["Source"].ToString();//来源
                string remark = HotelSet.Tables["SUVERL"].Rows[0]["remark"].ToString();//备注
                string create_time = (!string.IsNullOrEmpty(HotelSet.Tables["SUVERL"].Rows[0]["create_time"].ToString()))
                    ? HotelSet.Tables["SUVERL"].Rows[0]["create_time"].ToString()
                    : DateTime.Now.ToString();//业务时间
                string payment_method = HotelSet.Tables["SUVERL"].Rows[0]["payment_method"].ToString();//支付方式

                #region 临时处理
                // Whatever payment_method the request carries, the saved entry uses "ZFFS-QT".
                payment_method = "ZFFS-QT";
                #endregion
                //房号
                var room_no = HotelSet.Tables["SUVERL"].Rows[0]["room_no"].ToString();

                //账务状态为已结或走结时不能反结
                IUOrderRelaService _uopservice = SpringContextHolder<IUOrderRelaService>.GetObject("UserService");
                // First throws when no relation row exists for the order and hotel, which gives an
                // ERR reply. A null InvoicState throws on Equals.
                var _uopinfo = _uopservice.SearchUOrderRela(new TUOrderRela { OrderNo = no, Hotelcode = hotelcode }).First();
                string _invoicestate = _uopinfo.InvoicState;
                // A state of "3" or "0" rejects the request before any other check runs.
                if (_invoicestate.Equals("3") || _invoicestate.Equals("0"))
                    throw new Exception("走结或已结的账务不能第三方反结！");
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空:必填！");
                }
                if (string.IsNullOrEmpty(no))
                {
                    throw new Exception("订单号不能为空:必填！");
                }
                // Besides being present, the business type must exist as a settlement code, which
                // is checked next.
                if (string.IsNullOrEmpty(business_type))
                {
                    throw new Exception("业务类型不能为空:必填！");
                }

                // The settlement is searched by code alone; a count of zero rejects the type.
                int Settle = BusinessFacade.HSettlementBusiness.SearchHSettlement(new THSettlement { Code = business_type }).Count;
                if (Settle == 0)
                {
                    throw new Exception("该业务类型代码不存在");
                }
                if (string.IsNullOrEmpty(business_detail))
                {
                    throw new Exception("业务详情不能为空:必填！");
                }
                if (string.IsNullOrEmpty(sname))
                {
                    throw new Exception("来源不能为空:必填！");
                }

                //未授权的第三方
                if (!IsThirdSource(sname))
                {
                    throw new Exception("该第三方未授权请咨询授权");
                }

                IHAccountsBusiness accountsBiz = SpringContextHolder<IHAccountsBusiness>.GetObject("HAccountsBusiness");
                IHShiftBusiness shiftBiz = SpringContextHolder<IHShiftBusiness>.GetObject("HShiftBusiness");
                IUOrderBusiness orderBiz = SpringContextHolder<IUOrderBusiness>.GetObject("UOrderBusiness");


                //解决订单和账务号不一致的情况
                room_no = orderBiz.SearchUOrder(new TUOrder { OrderNo = no }).First().RoomNo;


                // The class number comes from the first shift with Whether 0 for the hotel; if
                // there is none, First throws.
                string classno = shiftBiz.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelcode }, null).First().No;

                // This relation row supplies GroupMark and RelaCode for the group branch below.
                var RO = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, OrderNo = no }).First();

                // decimal.Parse on money and DateTime.Parse on the two times throw on bad text,
                // which gives an ERR reply.
                THAccounts _account = new THAccounts
                {
                    HotelCode = hotelcode,
                    No = no,
                    ClassNo = classno,
                    ConsumeTime = DateTime.Parse(consume_time),
                    BusinessType = business_type,
                    BusinessDetail = business_detail,
                    Money = decimal.Parse(money),
                    CustomAccNo = custom_acc_no,
                    AccAttr = acc_attr,
                    ArchivesNo = archives_no,
                    Remark = remark,
                    CreateTime = DateTime.Parse(create_time),
                    PaymentMethod = payment_method,
                    RoomNo = room_no,
                    Source = GetThirdChinese(sname),
                };

                // When GroupMark is "2" and the team found by relation code has MaleCode "002",
                // the entry is posted under the relation code instead of the order number, with no
                // room number.
                if (RO.GroupMark == "2")
                {
                    var _male =
                        BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam { RelaCode = RO.RelaCode }).First().MaleCode;
                    if (_male == "002")
                    {
                        _account.No = RO.RelaCode;
                        _account.RoomNo = null;
                    }
                }

                // The entry is saved only if every check above has passed.
                bool res = accountsBiz.SaveHAccounts(_account);

                if (res)
                {
                    string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    _result += "<Msg ID=\"OK\">成功</Msg>";
                    _result += "</Context>";
                    return _result;
                }
                else
                {
                    string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                    _result += "<Msg ID=\"ERR\">失败:" + res + "</Msg>";
                    _result += "</Context>";
                    return _result;
                }
            }
            catch (Exception e)
            {
                string _result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                _result += "<Msg ID=\"ERR\">失败:" + e.Message + "</Msg>";
                _result += "</Context>";
                return _result;
            }
        }


        /// <summary>
        /// 根据OA中的订单号检查此订单是否已经做过扣费
        /// </summary>
        /// <param name="message">传入的xml文件，包含分销协议单位编号、原OA中的订单号</param>
        /// <returns>是否做过扣费(true:表示做过扣费；false:表示没做过扣费)</returns>
        /// <remarks>
        /// 用于解决由于通讯失败时造成的第三方订单重复扣款的问题
        /// </remarks>
        public bool IsExistsAccounts(string message)
        {
            // Stays false unless a matching entry is found.
            bool _result = false;
            try
            {
                DataSet HotelSet = new DataSet();
                StringReader _xmlstr = new StringReader(message);
                XmlTextReader _xmlTR = new XmlTextReader(_xmlstr);
                _xmlTR.DtdProcessing = DtdProcessing.Prohibit;
                HotelSet.ReadXml(_xmlTR);

                //酒店代码
                string hotelcode = HotelSet.Tables["SUVERL"].Rows[0]["hotel_code"].ToString();//酒店代码
                // The outside system's own order number; it is matched against the BusinessDetail
                // of stored entries.
                string third_no = HotelSet.Tables["SUVERL"].Rows[0]["third_no"].ToString();//OA第三方订单号

                if (string.IsNullOrEmpty(hotelcode)) throw new Exception("酒店代码不能为空:必填！");
                if (string.IsNullOrEmpty(third_no)) throw new Exception("第三方订单号不能为空:必填！");

                // Counts the hotel's entries whose BusinessDetail equals the outside order number;
                // any count above zero means the charge was already posted.
                int accounts_count = BusinessFacade.DataAccessFacade.HAccountsDao.SearchTHAccountsAgain(new THAccounts { HotelCode = hotelcode, BusinessDetail = third_no }).Count();
                if (accounts_count > 0) _result = true;
            }
            catch (Exception)
            {
                // Unlike the string methods, errors are not turned into a reply; the caller gets
                // the exception itself.
                throw;
            }

            return _result;
        }
    }
}
