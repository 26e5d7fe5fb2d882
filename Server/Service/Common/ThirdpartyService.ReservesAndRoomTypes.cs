/*
 * Answers three kinds of third-party query: reservations, room types and room prices. Each request
 * is parsed into a DataSet, and fields are read from the first row of its SUVERL table. The hotel
 * code and key are checked, the key is confirmed through IsThirdSource, and a business object is
 * queried. The reply is one concatenated string: a Context holding an OK Msg and a Body with one
 * SUVERL element per result. Any exception, including a missing table, row or column, is caught
 * and becomes a Context with only an ERR Msg. No state is shared; every call builds its own
 * DataSet and reply.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using MELREVIO.Server.Common.Util;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Common;
using System.ServiceModel;
using System.Collections;
using Quartz;
using Quartz.Impl;
using Quartz.Util;
using Apache.NMS.ActiveMQ.Commands;
using MELREVIO.Server.Models;
using System.ServiceModel.Channels;
using System.Collections.Concurrent;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using MELREVIO.Server.Business.CD;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Repository;
using MELREVIO.Server.Models.Room;

namespace MELREVIO.Server.Service.Common
{
    public partial class ThirdpartyService:BaseService, IThirdpartyService
    {
        /// <summary>
        /// //获得预约单
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetReserve(string message)
        {
            #region 根据更新规则抽取xml文件
            // Parsing, validation, query and reply building all sit inside this try, so a caller
            // always gets XML back and never a service fault.
            try
            {
                // DataSet.ReadXml infers tables from element names, so each SUVERL element in the
                // request becomes a row of a table named SUVERL.
                DataSet ds = new DataSet();
                StringReader stream = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stream);
                // With XmlResolver set to null before ReadXml, the reader does not fetch external
                // entities or DTDs that the message refers to.
                reader.XmlResolver = null;
                ds.ReadXml(reader);
                // Only Rows[0] is read, so extra SUVERL elements are ignored. If the table or one
                // of these columns is absent, the indexer throws and the catch returns the ERR
                // reply; an element that is present but empty gives an empty string.
                string hotelcode = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();//酒店代码
                string orderno = ds.Tables["SUVERL"].Rows[0]["order_no"].ToString().Trim();//订单号
                string intime = ds.Tables["SUVERL"].Rows[0]["in_time"].ToString().Trim();//入住时间
                string credno = ds.Tables["SUVERL"].Rows[0]["cred_no"].ToString().Trim();//证件号码
                string key = ds.Tables["SUVERL"].Rows[0]["key"].ToString().Trim(); //授权码
                string ordertype = ds.Tables["SUVERL"].Rows[0]["order_type"].ToString().Trim();//订单类型
                string ordersource = ds.Tables["SUVERL"].Rows[0]["order_source"].ToString().Trim();//订单来源
                string mobile = ds.Tables["SUVERL"].Rows[0]["Mobile"].ToString().Trim();//手机号
                // The checks run in this order, so a request missing both hotel code and key
                // reports only the hotel-code message.
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空,必填！");
                }
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("第三方授权码不能为空:必填！");
                }
                // The key is tested for emptiness first, so IsThirdSource is only called with a
                // non-empty value.
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");//验证该第三方
                }
                if (string.IsNullOrEmpty(intime))
                {
                    throw new Exception("预订时间不能为空:必填");
                }
                // DateTime.Parse uses the server's current culture; text it cannot read, such as
                // "tomorrow", throws FormatException and ends in the ERR reply.
                var reserveinTime = DateTime.Parse(intime);
            
                // Apart from the hotel code and in-time, the criteria are passed on unvalidated,
                // so empty strings reach SelectReserveByReserveRoom as they were read.
                TUReserve tucontion = new TUReserve()
                { 
                    Hotelcode = hotelcode,
                    OrderNo = orderno,
                    CredNo = credno,
                    OrderType = ordertype,
                    OrderSource = ordersource,
                    InTime1 = reserveinTime,
                    Mobile = mobile
                };
                // Each Hashtable is one result row whose keys are the column names read in the
                // loop below.
                IList<Hashtable> alltuhash = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SelectReserveByReserveRoom(tucontion);
                // The OK Msg is written before any rows, so an empty result still returns success
                // with an empty Body.
                string xmltemp = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Context>" +
                             "<Msg ID=\"OK\">成功</Msg>";
                xmltemp += "<Body>";
                // A Hashtable returns null for an absent key, and concatenating null adds nothing,
                // so a missing column gives an empty element. Only the free-text fields go through
                // XmlText; the other values are inserted in their ToString form.
                foreach (var all in alltuhash)
                {
                    xmltemp += "<SUVERL>" +
                            "<order_no>" + all["order_no"] + "</order_no>" +
                            "<name>" + XmlText(all["name"]) + "</name>" +
                            "<cred_no>" + all["cred_no"] + "</cred_no>" +
                            "<mobile>" + all["mobile"] + "</mobile>" +
                            "<groupname>" + XmlText(all["groupname"]) + "</groupname>" +
                            "<menber_no>" + all["menber_no"] + "</menber_no>" +
                            "<in_time>" + all["in_time"] + "</in_time>" +
                            "<out_time>" + all["out_time"] + "</out_time>" +
                            "<daynum>" + all["daynum"] + "</daynum>" +
                            "<channel>" + all["channel"] + "</channel>" +
                            "<market_type>" + all["market_type"] + "</market_type>" +
                            "<state>" + all["state"] + "</state>" +
                            "<create_time>" + all["create_time"] + "</create_time>" +
                            "<creater>" + XmlText(all["creater"]) + "</creater>" +
                            "<hotelcode>" + all["hotelcode"] + "</hotelcode>" +
                            "<salesman>" + XmlText(all["salesman"]) + "</salesman>" +
                            "<unit_acc_no>" + all["unit_acc_no"] + "</unit_acc_no>" +
                            "<isgroup>" + all["isgroup"] + "</isgroup>" +
                            "<standard_type>" + all["standard_type"] + "</standard_type>" +
                            "<standard>" + XmlText(all["standard"]) + "</standard>" +
                            "<remark>" + XmlText(all["remark"]) + "</remark>" +
                            "<keep_time>" + all["keep_time"] + "</keep_time>" +
                            "<activity_code>" + all["activity_code"] + "</activity_code>" +
                            "<medi_code>" + all["medi_code"] + "</medi_code>" +
                            "<credit_limit>" + all["credit_limit"] + "</credit_limit>" +
                            "<order_source>" + all["order_source"] + "</order_source>" +
                            "<order_type>" + all["order_type"] + "</order_type>" +
                            "<third_order_no>" + all["third_order_no"] + "</third_order_no>" +
                            "<room_credit_limit>" + all["room_credit_limit"] + "</room_credit_limit>" +
                            "<guarantee_type>" + all["guarantee_type"] + "</guarantee_type>" +
                            "<guarantee_amount>" + all["guarantee_amount"] + "</guarantee_amount>" +
                            "<room_type_title>" + XmlText(all["room_type_title"]) + "</room_type_title>" +
                            "<price>" + all["price"] + "</price>" +
                            "<room_no>" + all["room_no"] + "</room_no>" +
                            "<room_code>" + all["room_code"] + "</room_code>" +
                            "<roomtype_code>" + all["roomtype_code"] + "</roomtype_code>" +
                            "<reserveorder>" + all["reserveorder"] + "</reserveorder>" +
                            "</SUVERL>";
                }
                // Body and Context are closed only after the loop has finished, so the reply is
                // well-formed only when the loop completes.
                xmltemp += "</Body></Context>";
                return xmltemp;
            }
            catch (Exception ex)
            {
                // The error reply has no Body, so callers tell the outcomes apart by the Msg ID
                // attribute, OK or ERR, with the exception text after the failure prefix.
                string msgxml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                msgxml += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                msgxml += "</Context>";
                return msgxml;
            }
           
            #endregion
        }


        /// <summary>
        /// 房型信息
        /// </summary>
        ///<param name="message"></param>
        /// <returns></returns>
        public string GetRoomType(string message)
        {
            #region 根据更新规则抽取xml文件
            // Follows the same parse, validate, query and concatenate sequence as GetReserve, with
            // the room-type search as the query.
            try
            {
                DataSet ds = new DataSet();
                StringReader stream = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                ds.ReadXml(reader);
                string hotelcode = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();//酒店代码
                // room_type_title and room_type_code are not validated, so empty values go into
                // the search criteria as empty strings.
                string roomtypetitle = ds.Tables["SUVERL"].Rows[0]["room_type_title"].ToString().Trim();//房型代码
                string roomtypecode = ds.Tables["SUVERL"].Rows[0]["room_type_code"].ToString().Trim();//房型代码
                string key = ds.Tables["SUVERL"].Rows[0]["key"].ToString().Trim(); //授权码
                // The hotel code is checked first, then that a key is present, then that the key
                // is authorised; the first failing check decides the message.
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("宾馆代码不能为空！");
                }
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("来源不能为空:必填！");
                }
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");//验证该第三方
                }
                // The business object is fetched by the name "RRoomTypeBusiness" from the Spring
                // container on every call.
                IRRoomTypeBusiness roomtypebus = SpringContextHolder<IRRoomTypeBusiness>.GetObject("RRoomTypeBusiness");
                // The three request values become the TRRoomType criteria; how empty title or code
                // values filter is decided inside SearchRRoomType.
                List<TRRoomType> alltrlist = roomtypebus.SearchRRoomType(new TRRoomType()
                {
                    HotelCode = hotelcode,
                    RoomTypeCode = roomtypecode,
                    RoomTypeTitle = roomtypetitle
                });
                string xmltemp = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmltemp += "<Msg ID=\"OK\">成功</Msg>";
                xmltemp += "<Body>";
                // Each TRRoomType becomes one SUVERL element. Prices and counts are written by
                // their ToString form; title, information, reservation and remark go through
                // XmlText.
                foreach (TRRoomType all in alltrlist)
                {
                    xmltemp += "<SUVERL>" +
                           "<hotel_code>" + all.HotelCode + "</hotel_code>" +
                           "<room_type_code>" + all.RoomTypeCode + "</room_type_code>" +
                           "<room_type_title>" + XmlText(all.RoomTypeTitle) + "</room_type_title>" +
                           "<market_price>" + all.MarketPrice + "</market_price>" +
                           "<individual_price>" + all.IndividualPrice + "</individual_price>" +
                           "<agreement_price>" + all.AgreementPrice + "</agreement_price>" +
                           "<members_price>" + all.MembersPrice + "</members_price>" +
                           "<mediation_price>" + all.MediationPrice + "</mediation_price>" +
                           "<over_reserve_num>" + all.OverReserveNum + "</over_reserve_num>" +
                           "<check_in_num>" + all.CheckInNum + "</check_in_num>" +
                           "<information>" + XmlText(all.Information) + "</information>" +
                           "<reservation>" + XmlText(all.Reservation) + "</reservation>" +
                           "<first_deposit>" + all.FirstDeposit + "</first_deposit>" +
                           "<next_deposit>" + all.NextDeposit + "</next_deposit>" +
                           "<hours_price>" + all.HoursPrice + "</hours_price>" +
                           "<remark>" + XmlText(all.Remark) + "</remark>" +
                           "</SUVERL>";
                }
                // An empty result list still produces the OK Msg and an empty Body.
                xmltemp += "</Body></Context>";
                return xmltemp;
            }
            catch (Exception ex)
            {
                // Same ERR reply shape as the other handlers: no Body, just the exception message.
                string msgxml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                msgxml += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                msgxml += "</Context>";
                return msgxml;
            }
            #endregion
        }

        /// <summary>
        /// Returns price rows for a hotel, filtered by the price type code and room-type code from
        /// the request. It uses the same parse, validate and concatenate pattern as the other
        /// handlers in this class.
        /// </summary>
        public string GetRoomPrice(string message)
        {
            #region 根据更新规则抽取xml文件
            // Every failure, including unauthorised keys and query errors, is turned into the ERR
            // reply by the catch below.
            try
            {
                DataSet ds = new DataSet();
                StringReader stream = new StringReader(message);
                XmlTextReader reader = new XmlTextReader(stream);
                reader.XmlResolver = null;
                ds.ReadXml(reader);
                // The request element names here are type_code and roomtype_code, which differ
                // from the room_type_code used by GetRoomType.
                string hotelcode = ds.Tables["SUVERL"].Rows[0]["hotel_code"].ToString().Trim();//酒店代码
                string typecode = ds.Tables["SUVERL"].Rows[0]["type_code"].ToString().Trim();//价格代码
                string roomtypecode = ds.Tables["SUVERL"].Rows[0]["roomtype_code"].ToString().Trim();//房型代码
                string key = ds.Tables["SUVERL"].Rows[0]["key"].ToString().Trim(); //授权码
                // type_code and roomtype_code are optional; only the hotel code and key are
                // required.
                if (string.IsNullOrEmpty(hotelcode))
                {
                    throw new Exception("酒店代码不能为空,必填！");
                }
                if (string.IsNullOrEmpty(key))
                {
                    throw new Exception("授权代码不能为空,必填！");
                }
                if (!IsThirdSource(key))
                {
                    throw new Exception("该第三方未授权请咨询授权");//验证该第三方
                }

                // The criteria object carries the request values unchanged, including empty
                // strings for omitted filters.
                TURoomPrice roomp = new TURoomPrice() { 
                    HotelCode = hotelcode,
                    TypeCode = typecode,
                    RoomtypeCode = roomtypecode
                };
                // Rows come back as Hashtables keyed by column name, read by the loop below.
                IList<Hashtable> ihashtable = BusinessDataAccessFacade.BusinessFacade.URoomPriceBusiness.QueryURoomPrice(roomp);
                string xmltemp = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                xmltemp += "<Msg ID=\"OK\">成功</Msg>";
                xmltemp += "<Body>";
                // A column missing from a row gives null and so an empty element; only remark is
                // passed through XmlText.
                foreach (var alltemp in ihashtable)
                {
                    xmltemp += "<SUVERL>" +
                            "<type_code>" + alltemp["type_code"] + "</type_code>" +
                            "<roomtype_code>" + alltemp["roomtype_code"] + "</roomtype_code>" +
                            "<discount_price>" + alltemp["discount_price"] + "</discount_price>" +
                            "<breakfast_num>" + alltemp["breakfast_num"] + "</breakfast_num>" +
                            "<first_deposit>" + alltemp["first_deposit"] + "</first_deposit>" +
                            "<next_deposit>" + alltemp["next_deposit"] + "</next_deposit>" +
                            "<start_price>" + alltemp["start_price"] + "</start_price>" +
                            "<add_unit_time_price>" + alltemp["add_unit_time_price"] + "</add_unit_time_price>" +
                            "<add_top_money>" + alltemp["add_top_money"] + "</add_top_money>" +
                            "<last_mod_time>" + alltemp["last_mod_time"] + "</last_mod_time>" +
                            "<remark>" + XmlText(alltemp["remark"]) + "</remark>" +
                            "<hotel_code>" + alltemp["hotel_code"] + "</hotel_code>" +
                            "</SUVERL>";
                }
                // Closing tags are appended after the loop, so an empty result gives an empty Body
                // with the OK Msg.
                xmltemp += "</Body></Context>";
                return xmltemp;
            }
            catch (Exception ex)
            {
                // The ERR reply carries the exception message and no Body.
                string msgxml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Context>";
                msgxml += "<Msg ID=\"ERR\">失败:" + ex.Message + "</Msg>";
                msgxml += "</Context>";
                return msgxml;
            }
            #endregion
        }
    }
}
