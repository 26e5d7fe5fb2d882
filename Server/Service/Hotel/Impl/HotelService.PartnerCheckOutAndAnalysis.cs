/*
 * Collects front-desk operations on HotelService that talk to partner platforms, plus thin report
 * queries. SaveNoShowAliCreditOrder first reports a credit-stay no-show through AliAPI. Only if
 * that succeeds does it write an order relation, a revenue row, a payment row, reserve and room
 * state changes and a history row, each step gated on the one before. QunarCheckOut resends a
 * checkout through QunarOrderCheckOut and writes a check-in log for either outcome.
 * ZhongHuiOrderFlashCheckOut builds one payment request per order, sends them as a single batch
 * and queues a sync record on success. The report methods hand their parameters to
 * HAccountsBusiness, defaulting the hotel code to the session user's where a report input has
 * none.
 */
#region
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Transactions;
using Quartz;
using Quartz.Impl;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Export;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Authority;
using MELREVIO.Server.NewModel.KSJ.Requset;
using MELREVIO.Server.NewModel.KSJ.Response;
using MELREVIO.Server.Core.Log;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.User;
using TopSdk.VATSystem;
using MELREVIO.Server.NewCommon.Cambodia;
using Top.Api.Request;
using Top.Api.Response;
using Top.Api.Domain;
using Top.Api;
using MELREVIO.Server.Common.Ota;
using Apache.NMS.ActiveMQ;
using Apache.NMS;
using MELREVIO.Server.Core.Security;
using MsgPush.Contract;
using MELREVIO.Server.NewModel.Ota.Antfin;
using MELREVIO.Server.Models.Common.Request;
using MELREVIO.Server.NewCommon.Quartz;
using MELREVIO.Server.Models.DeliveryOrder;
using MELREVIO.Server.Core.Utils.Serialize;
using System.Runtime.Serialization.Json;
using Alipay.EbppInvoice.SDK.Util;
using MELREVIO.Server.Models.Statistics;
using MELREVIO.Server.Models.BankAccount;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.NewCommon.JCCtrip.Model.OrderInterface;
using MELREVIO.Server.NewModel.Bca;
using MELREVIO.Server.Models.Authority.ExtEnum;
using MELREVIO.Server.Models.User.Interface;
using MELREVIO.Server.Models.Receiver;
using MELREVIO.Server.Models.ElectronPriceTag;
using MELREVIO.Server.NewModel.CambodiaZXG;
using MELREVIO.Server.NewModel.QrCode;
using MELREVIO.Server.NewModel.Alpay;
using MELREVIO.Server.NewModel.CmbHotel;
using MELREVIO.Server.NewModel.ZhongHui;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.NewModel.Common;
#endregion

namespace MELREVIO.Server.Service.Hotel.Impl
{
    using User = MELREVIO.Server.Service.Common.User;

    public partial class HotelService : BaseService, IHotelService
    {
        #region SaveNoShowAliCreditOrder
        /// <summary>
        /// 线上宝信用住订单NoShow
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns></returns>
        public string SaveNoShowAliCreditOrder(string orderNo)
        {
            // Every row written below is stamped with the logged-in user's hotel code.
            string hotelcode = User.GetUser().HotelCode;//登录人所在HOTEL CODE             
            // First throws when no hotel row matches; that exception is rewrapped by the catch
            // below only if raised inside the try, and this call is outside it.
            string qlyHotelCode = SearchHHotel_qly(new THHotel() {HotelCode = hotelcode }).First().QlyHotelCode; 
            // QlyHotelCode selects which partner configuration AliAPI uses.
            AliAPI api = new AliAPI(qlyHotelCode);
            string result = string.Empty;
            // Every exception inside reaches the caller as a plain Exception carrying only the
            // original message.
            try 
            {
                //线上信用住订单NoShow
                XhotelOrderAlipayfaceUpdateRequest req = new XhotelOrderAlipayfaceUpdateRequest()
                {
                    Tid = long.Parse(orderNo),
                    OptType = 5,
                };
                // The request built above parses orderNo with long.Parse, so a non-numeric order
                // number throws before any remote call.
                XhotelOrderAlipayfaceUpdateResponse res = api.UpdateOnlineOrder(req);
                // With a null response, result stays empty and the method returns an empty string.
                if (res != null)
                {
                    // A remote error is returned as a message and logged; nothing is written
                    // locally.
                    if (res.IsError)
                    {
                        result = "信用住订单NoShow失败：" + res.SubErrCode + "," + res.SubErrMsg;

                        log.Error("信用住订单NoShow失败:" + res.SubErrCode + "," + res.SubErrMsg);
                    }
                    else
                    {
                        // If no reservation has this order number, the method returns an empty
                        // string and writes nothing locally, even though the remote no-show
                        // already went through.
                        List<TUReserve> tu = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { OrderNo = orderNo });
                        if (tu.Count > 0)
                        {
                            // Room code and room number are taken from the first reserve-room row
                            // for the order.
                            List<TUReserveRoom> trrs = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.QueryUReserveRoomJob(new TUReserveRoom() { OrderNo = orderNo });
                            List<TRRoom> room = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom()
                            {
                                RoomCode = trrs.FirstOrDefault().RoomCode
                            });
                            //班次
                            THShift shift = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift()
                            {
                                Hotelcode = hotelcode,
                                Whether = 0
                            }, null).FirstOrDefault();
                            // A new relation code is drawn from the DDGX serial sequence before
                            // the relation row is saved.
                            string orderRelaCode = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.DDGX);
                            // The relation row records the order as invoiced in the current shift,
                            // by the current user, at this moment, with states "3" and "2".
                            bool isok = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(
                                new TUOrderRela()
                                {
                                    RelaCode = orderRelaCode,
                                    OrderNo = orderNo,
                                    InvoicState = "3",
                                    InState = "2",
                                    InvoicTime = DateTime.Now,
                                    InvoicShift = shift.No,
                                    InvoicCreater = User.GetUser().UserId,
                                    Hotelcode = hotelcode
                                });
                            // From here each save runs only if the previous one returned true, and
                            // any false throws the same generic message. Nothing in this method
                            // undoes rows written before the failing step.
                            if (isok)
                            { 
                                //营收流水
                                THAccounts accountSrNs = new THAccounts()
                                {
                                    HotelCode = hotelcode,
                                    No = orderNo,
                                    RoomCode = trrs.FirstOrDefault().RoomCode,
                                    RoomNo = room.FirstOrDefault().RoomNo,
                                    Money = tu.FirstOrDefault().GuaranteeAmount,
                                    ClassNo = shift.No,
                                    Creater = User.GetUser().UserId,
                                    CreateTime = DateTime.Now,
                                    Num = 1,
                                    BusinessType = "YW-SR-FF-NOSHOW",
                                    BusinessDetail = "NoShow房费",
                                    RoomNightNo = 1
                                };
                                // The revenue row books the reservation's GuaranteeAmount as one
                                // room night of no-show room charge.
                                isok = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(accountSrNs);
                                if (isok)
                                {
                                    //现金流水，信用住
                                    THAccounts accountJsSk = new THAccounts()
                                    {
                                        HotelCode = hotelcode,
                                        No = orderNo,
                                        RoomCode = trrs.FirstOrDefault().RoomCode,
                                        RoomNo = room.FirstOrDefault().RoomNo,
                                        Money = tu.FirstOrDefault().GuaranteeAmount,
                                        ClassNo = shift.No,
                                        Creater = User.GetUser().UserId,
                                        CreateTime = DateTime.Now,
                                        Num = 1,
                                        BusinessType = "YW-JS-SK-AliCreditIn",
                                        BusinessDetail = "信用住结账",
                                        PaymentMethod = "ZFFS-AliCreditIn"
                                    };
                                    // The payment row uses the same GuaranteeAmount as the revenue
                                    // row, paid with ZFFS-AliCreditIn, so the order's charge and
                                    // payment are equal.
                                    isok = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SaveHAccounts(accountJsSk);
                                    if (isok)
                                    {
                                        // The reservation is set to State "3".
                                        isok = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.UpdateUReserve(new TUReserve()
                                        {
                                            Id = tu.FirstOrDefault().Id,
                                            State = "3"
                                        });
                                        if (isok)
                                        {
                                            // Only the first reserve-room row is updated, to State
                                            // "4"; any other rooms on the order keep their state.
                                            isok = BusinessDataAccessFacade.BusinessFacade.UReserveRoomBusiness.UpdateUReserveRoom(new TUReserveRoom()
                                            {
                                                Id = trrs.FirstOrDefault().Id,
                                                State = "4"
                                            });
                                            if (isok)
                                            {
                                                //历史
                                                TUHistoryOrder uHistoryOrder = new TUHistoryOrder();
                                                // The history row copies guest, stay and channel
                                                // details from the first reservation. Room fields
                                                // are left blank, and Price and Breakfast are set to
                                                // 0.
                                                uHistoryOrder.Hotelcode = hotelcode;
                                                uHistoryOrder.CheckInno = orderNo;
                                                uHistoryOrder.Name = tu.FirstOrDefault().Name;
                                                uHistoryOrder.Spell = String.Empty;
                                                uHistoryOrder.Type = "0";
                                                uHistoryOrder.Idnumber = tu.FirstOrDefault().CredNo;
                                                uHistoryOrder.Email = String.Empty;
                                                uHistoryOrder.Roomno = string.Empty;
                                                uHistoryOrder.Roomtypecode = string.Empty;
                                                uHistoryOrder.StandardType = tu.FirstOrDefault().StandardType;
                                                uHistoryOrder.Standard = tu.FirstOrDefault().Standard;
                                                uHistoryOrder.Price = 0;
                                                uHistoryOrder.MarketType = tu.FirstOrDefault().MarketType;
                                                uHistoryOrder.Channel = tu.FirstOrDefault().Channel;
                                                uHistoryOrder.CheckIntime = tu.FirstOrDefault().InTime;
                                                uHistoryOrder.Duecheckouttime = tu.FirstOrDefault().OutTime;
                                                uHistoryOrder.Days = tu.FirstOrDefault().Daynum;
                                                uHistoryOrder.InfoSecret = String.Empty;
                                                uHistoryOrder.Address = String.Empty;
                                                uHistoryOrder.OtherInfo = String.Empty;
                                                uHistoryOrder.CallLevel = String.Empty;
                                                uHistoryOrder.AccountInto = 0;
                                                uHistoryOrder.CallFree = 0;
                                                uHistoryOrder.OutTime = DateTime.Now;
                                                uHistoryOrder.CreateTime = DateTime.Now;
                                                uHistoryOrder.UnitAccNo = tu.FirstOrDefault().UnitAccNo;
                                                // The current shift and user fill every in, out and
                                                // invoice operator slot, since check-in and checkout
                                                // are both recorded by this call.
                                                uHistoryOrder.Inorder = shift.No;
                                                uHistoryOrder.Inoperator = User.GetUser().UserId;
                                                uHistoryOrder.Outorder = shift.No;
                                                uHistoryOrder.Outoperator = User.GetUser().UserId;
                                                uHistoryOrder.Salesman = tu.FirstOrDefault().Salesman;
                                                uHistoryOrder.Remark = tu.FirstOrDefault().Remark;
                                                // Roomcharge equals the guarantee amount charged
                                                // above.
                                                uHistoryOrder.Roomcharge = tu.FirstOrDefault().GuaranteeAmount;
                                                uHistoryOrder.Other = 0;
                                                uHistoryOrder.MemberCode = String.Empty;
                                                uHistoryOrder.InvoiceNo = String.Empty;
                                                uHistoryOrder.ParkNo = String.Empty;
                                                uHistoryOrder.Breakfast = 0;
                                                uHistoryOrder.ActivityCode = tu.FirstOrDefault().ActivityCode;
                                                uHistoryOrder.RoomManageState = string.Empty;
                                                uHistoryOrder.RoomManageRemark = String.Empty;
                                                uHistoryOrder.MediCode = tu.FirstOrDefault().MediCode;
                                                uHistoryOrder.IsHandPrice = 0;
                                                uHistoryOrder.NeedBreakfast = 0;
                                                uHistoryOrder.MemberAccNo = tu.FirstOrDefault().MenberNo;
                                                uHistoryOrder.InvoicClassNo = shift.No;
                                                uHistoryOrder.InvoicOperator = User.GetUser().UserId;
                                                uHistoryOrder.InvoicTime = DateTime.Now;
                                                uHistoryOrder.RoomCode = String.Empty;
                                                uHistoryOrder.OrderSource = tu.FirstOrDefault().OrderSource;
                                                uHistoryOrder.OrderType = tu.FirstOrDefault().OrderType;
                                                uHistoryOrder.ThirdOrderNo = tu.FirstOrDefault().ThirdOrderNo;
                                                uHistoryOrder.CreditLimit = tu.FirstOrDefault().CreditLimit;
                                                uHistoryOrder.RoomCreditLimit = tu.FirstOrDefault().RoomCreditLimit;
                                                uHistoryOrder.Gift_flash_limit = tu.FirstOrDefault().Gift_flash_limit;
                                                // The history save's result is not checked; SUCCESS
                                                // is returned once the earlier steps have passed.
                                                BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder(uHistoryOrder);
                                                result = Constants.SUCCESS;
                                            }
                                            else
                                            {
                                                throw new Exception("线上信用住订单NoShow失败");
                                            }
                                        }
                                        else
                                        {
                                            throw new Exception("线上信用住订单NoShow失败");
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception("线上信用住订单NoShow失败");
                                    }
                                }
                                else
                                {
                                    throw new Exception("线上信用住订单NoShow失败");
                                }
                            }
                            else
                            { 
                                throw new Exception("线上信用住订单NoShow失败");
                            }
                        }
                    }         
                }
            }
            catch (Exception e)
            {
                // The rewrapped exception keeps only the message text.
                throw new Exception(e.Message);
            }

            return result;
        }
        #endregion

        #region QunarCheckOut
        /// <summary>
        /// 去哪儿联房退房失败重传
        /// </summary>
        /// <param name="uOrderRela">订单关系</param>
        /// <param name="Order">订单</param>
        /// <returns>成功/失败:错误信息</returns> 
        public string QunarCheckOut(TUOrderRela uOrderRela, TUOrder Order)
        {
            // The relation's hotel code is used when present; otherwise the session user's hotel
            // code is used.
            string hotelCode = null;
            hotelCode = uOrderRela.Hotelcode;
            if (string.IsNullOrEmpty(uOrderRela.Hotelcode))
            {
                hotelCode = User.GetUser().HotelCode;
            }
            string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode
            }).First().QlyHotelCode;
            // The lookup filter matches other relation rows with the same hotel and RelaCode.
            TUOrderRela re = new TUOrderRela();
            re.Hotelcode = hotelCode;
            re.RelaCode = uOrderRela.RelaCode;
            string responseStr = Constants.ERROR0;
            // For a group booking (GroupMark "1"), the checkout is resent only when no relation
            // row under this code still has InState "3".
            if (uOrderRela.GroupMark == "1")//联房
            {
                re.InState = "3";
                List<TUOrderRela> relaList = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(re);
                if (relaList.Count > 0)
                {
                    // This early return skips the check-in log entirely.
                    return "不是联房最后一间房间退房";
                }
                // The reservation is found by using RelaCode as OrderNo; First throws if none
                // exists.
                TUReserve uReservePara = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReservePage(new TUReserve()
                {
                    OrderNo = uOrderRela.RelaCode
                }, null).First();
                List<TUHistoryOrder> uHistoryOrder = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder()
                {
                    RelaCode = uOrderRela.RelaCode
                });
                // QunarOrderCheckOut's return string decides both the value returned and which log
                // entry is written.
                responseStr = QunarOrderCheckOut(uHistoryOrder, uReservePara);

            }
            else
            {
                // A non-group order takes the same lookups without the last-room check.
                TUReserve uReservePara = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReservePage(new TUReserve()
                {
                    OrderNo = uOrderRela.RelaCode
                }, null).First();
                List<TUHistoryOrder> uHistoryOrder = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder()
                {
                    RelaCode = uOrderRela.RelaCode
                });
                responseStr = QunarOrderCheckOut(uHistoryOrder, uReservePara);
            }


            //退房后记录日志
            if (responseStr == Constants.SUCCESS)
            {
                // The success log entry records the checkout time, falling back to now when
                // InvoicTime is null. Room, order number, guest name and price come from Order.
                TUCheckInLog uCheckInLog = new TUCheckInLog();
                uCheckInLog.HotelCode = hotelCode;
                uCheckInLog.Ip = User.GetUser().Ip;
                uCheckInLog.Creater = User.GetUser().Name;
                uCheckInLog.RoomNo = Order.RoomNo;
                uCheckInLog.OrderNo = Order.OrderNo;
                uCheckInLog.Name = Order.Name;
                uCheckInLog.Price = Order.Price;
                uCheckInLog.BusinessType = Logtype.GetBusinesstype("退房日志", "OTA去哪儿退房");
                uCheckInLog.BusinessDetail = "退房日志(OTA去哪儿退房/结账时间：" + (uOrderRela.InvoicTime ?? DateTime.Now) + "/房间号:" + Order.RoomNo + "/金额：" + uCheckInLog.Price + ")";
                // Bigbusinesstype is the first two characters of the business type; Substring
                // throws if the string is shorter than that.
                uCheckInLog.Bigbusinesstype = uCheckInLog.BusinessType.Substring(0, 2);
                uCheckInLog.CreateTime = DateTime.Now;
                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
            }
            else
            {
                // The failure log entry embeds responseStr so the partner's reason is kept.
                TUCheckInLog uCheckInLog = new TUCheckInLog();
                uCheckInLog.HotelCode = hotelCode;
                uCheckInLog.Ip = User.GetUser().Ip;
                uCheckInLog.Creater = User.GetUser().Name;
                uCheckInLog.RoomNo = Order.RoomNo;
                uCheckInLog.OrderNo = Order.OrderNo;
                uCheckInLog.Name = Order.Name;
                uCheckInLog.Price = Order.Price;
                uCheckInLog.BusinessType = Logtype.GetBusinesstype("退房日志", "OTA去哪儿退房");
                uCheckInLog.BusinessDetail = "退房日志(OTA去哪儿退房/接口调用失败,失败原因：" + responseStr + "/房间号:" + Order.RoomNo + "/金额：" + uCheckInLog.Price + ")";
                uCheckInLog.Bigbusinesstype = uCheckInLog.BusinessType.Substring(0, 2);
                uCheckInLog.CreateTime = DateTime.Now;
                BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(uCheckInLog);
            }
            // The caller gets Constants.SUCCESS, Constants.ERROR0, the group-booking notice or
            // whatever QunarOrderCheckOut returned.
            return responseStr;
        }
        #endregion

        #region ZhongHuiOrderFlashCheckOut
        /// <summary>
        /// 众荟订单离店
        /// </summary>
        /// <param name="tuorders">订单</param>
        /// <param name="xftotalcout">总消费额</param>
        /// <returns></returns>
        public string ZhongHuiOrderFlashCheckOut(List<TUOrder> tuorders, decimal xftotalcout)
        {
            // Sends one batched checkout payment request covering every order in tuorders. Each
            // request carries the same xftotalcout as its total cost.
            try
            {
                string hotelcode = User.GetUser().HotelCode;
                // The hotel comes from the user's cached HHotels list; Find returns null when the
                // code is not in that list.
                THHotel thhotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelcode);
                List<OrderApplyPaymentRQ> list = new List<OrderApplyPaymentRQ>();

                // The reserve-room service is fetched from the Spring container under the name
                // "UserService".
                IUReserveRoomService service = SpringContextHolder<IUReserveRoomService>.GetObject("UserService");
                foreach (var item in tuorders)
                {
                    // Each order's reserve-room records are found by hotel and order number.
                    var roomser = service.SearchUReserveRoom(new TUReserveRoom()
                    {
                        Hotelcode = thhotel.HotelCode,
                        OrderNo = item.OrderNo,
                    });

                    // The main_order_no of the first reserve-room record becomes the hotel
                    // confirmation number; First throws if the order has none.
                    string htlconfirmno = roomser.First()["main_order_no"].ToString();
                    OrderApplyPaymentRQ rq = new OrderApplyPaymentRQ();
                    rq.OrderID = item.ThirdOrderNo;
                    rq.HtlConfirmNo = htlconfirmno;
                    rq.HotelId = thhotel.Zhhotelcode;
                    // Every request gets the whole xftotalcout, not a per-order share.
                    rq.TotalCost = xftotalcout;
                    rq.RoomNo = item.RoomNo;
                    rq.ClientName = item.Name;

                    DateTime now = System.DateTime.Now;
                    // Arrival and departure fall back to the current time when the order has none;
                    // otherwise the stored value is formatted and parsed back into a DateTime.
                    rq.ArriveTime = item.CheckInTime != null ? DateTime.Parse(item.CheckInTime.ToString()) : now;
                    rq.DepartureTime = item.DueCheckOutTime != null ? DateTime.Parse(item.DueCheckOutTime.ToString()) : now;
                    list.Add(rq);
                }


                // All requests go in one call, and the whole batch succeeds or fails on one
                // response string.
                string strApp = ZhongHuiFlashCheckout.OrderApplyPaymentRQ(list);
                // Success means the text "Success" appears anywhere in the response.
                if (strApp.IndexOf("Success") >= 0)
                {
                    THXmlUpdown home = new THXmlUpdown();
                    // Only the reservation matched by the first order's ThirdOrderNo gets a sync
                    // record.
                    TUReserve tureserve = BusinessDataAccessFacade.BusinessFacade.UReserveBusiness.SearchUReserve(new TUReserve() { Hotelcode = hotelcode, ThirdOrderNo = tuorders[0].ThirdOrderNo }).First();
                    string order = tureserve.OrderNo;
                    home.Hotelcode = thhotel.HotelCode;
                    string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = home.Hotelcode }).First().QlyHotelCode;
                    if (!String.IsNullOrEmpty(qlyHotelCode))
                    {
                        home.QlyHotelcode = qlyHotelCode;
                        // The sync record marks that order with business type DDJD and
                        // Orderstatus.DepartureRoom.
                        SaveHXmlUpdown(home, BusinessType.DDJD, "1", "", order, Orderstatus.DepartureRoom.ToString(), String.Empty);
                    }
                    return Constants.SUCCESS;

                }
                else
                {
                    log.Error("众荟闪住离店失败:" + strApp);
                    // This exception is caught just below, logged a second time and rethrown as a
                    // new Exception with the same message.
                    throw new Exception(strApp);
                }
            }
            catch (Exception ex)
            {
                log.Error("众荟闪住离店失败:" + ex.Message);
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 营收分析报表

        #region 日结与月结分析营收明细与分析报表
        /// <summary>
        /// 查询日结与月结分析表
        /// </summary>
        /// <param name="hAccounts">实体参数</param>
        /// <returns>余额对象</returns>
        public Balance<Hashtable> SearchAllHAccountsList(THAccounts hAccounts)
        {
            // Always returns null.
            return null;
        }
        #endregion

        #region 查询客人分析表
        /// <summary>
        /// 查询客人分析表
        /// </summary>
        /// <param name="thaccounts">实体参数</param>
        /// <returns>集合</returns>
        public List<Hashtable> QueryAnalysisByGuestRpt(THAccounts thaccounts)
        {
            try
            {
                // Passes the guest analysis query straight through; a null result is returned as
                // null, and any exception becomes a plain Exception with its message.
                List<Hashtable> ret = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByGuestRpt(thaccounts);
                if (ret != null)
                {
                    return ret;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 查询会员分析表
        /// <summary>
        /// 查询会员分析表
        /// </summary>
        /// <param name="thaccounts">实体参数</param>
        /// <returns>集合</returns>
        public List<Hashtable> QueryAnalysisByMemberRpt(THAccounts thaccounts)
        {
            try
            {
                // Passes the member analysis query straight through; the result and error handling
                // are the same as the guest report.
                List<Hashtable> ret = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByMemberRpt(thaccounts);
                if (ret != null)
                {
                    return ret;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 查询媒体分析表
        /// <summary>
        /// 查询媒体分析表
        /// </summary>
        /// <param name="thaccounts">实体参数</param>
        /// <returns>集合</returns>
        public List<Hashtable> QueryAnalysisByMediRpt(THAccounts thaccounts)
        {
            try
            {
                // Passes the media analysis query straight through, with the same null and
                // exception handling.
                List<Hashtable> ret = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByMediRpt(thaccounts);
                if (ret != null)
                {
                    return ret;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        #region 查询单位分析表
        /// <summary>
        /// 查询单位分析表
        /// </summary>
        /// <param name="thaccounts">实体参数</param>
        /// <returns>集合</returns>
        public List<Hashtable> QueryAnalysisByUnitRpt(THAccounts thaccounts)
        {
            try
            {
                // Passes the unit analysis query straight through, with the same null and
                // exception handling.
                List<Hashtable> ret = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.QueryAnalysisByUnitRpt(thaccounts);
                if (ret != null)
                {
                    return ret;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion 
 
        #region 自定义报表
        #region 现金流量表
        /// <summary>
        /// 现金流量表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<CashFlowDetails> SelectCashFlowDetails(ReportInPutPar rip)
        {
            // A blank or whitespace hotel code is replaced on the caller's rip object with the
            // session user's hotel code before the query runs.
            if (string.IsNullOrWhiteSpace(rip.HotelCode))
            {
                var hotelCode = User.GetUser().HotelCode;
                rip.HotelCode = hotelCode;
            }
            return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectCashFlowDetails(rip);
        }
        #endregion

        #region 前台结算明细表
        /// <summary>
        /// 前台结算明细表
        /// </summary>
        /// <param name="rip"></param>
        /// <returns></returns>
        public IList<CashFlowDetails> SelectFrontSettlementDetails(ReportInPutPar rip)
        {
            // The same hotel-code default as the cash flow report is applied before the front-desk
            // settlement query runs.
            if (string.IsNullOrWhiteSpace(rip.HotelCode))
            {
                var hotelCode = User.GetUser().HotelCode;
                rip.HotelCode = hotelCode;
            }
            return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectFrontSettlementDetails(rip);
        }
        #endregion
        #endregion 
        #endregion
    }
}
