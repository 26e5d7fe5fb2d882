/*
 * Provides the service operations for shift settings, shift account summaries, upload records for
 * the QlyHotelCode link, messages, account books and guest control. Where needed, each operation
 * takes the hotel code from the current user and hands storage to BusinessFacade. Shift updates
 * and deletes feed SaveHXmlUpdown. That method wraps an XML fragment from
 * HXmlUpdownBusiness.SaveHXml in an upload envelope and stores it as a THXmlUpdown row, but only
 * when the hotel has a non-empty QlyHotelCode. Most public methods turn a boolean business result
 * into Constants.SUCCESS or Constants.ERROR0, and rethrow failures as a new Exception that carries
 * only the original message. GetzjType is a private helper that turns the first row of a grouped
 * cash report into a table of decimals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.Business.Config;
using MELREVIO.Server.Business.Config.Impl;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Business.Hotel.Parameter;
using MELREVIO.Server.Business.Hotel.Parameter.Impl;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Business.Sys.Impl;
using MELREVIO.Server.Common;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Models.Config;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Service.Common;
using Quartz.Job.oracle;
using MELREVIO.Server.Service.MobilePay.Request;
using MELREVIO.Server.Service.MobilePay.BusinessLogic;
using MobilePayService.Message.Responses;
using Alipay;
using WxPayAPI;
using MELREVIO.Network;
using Apache.NMS;
using Apache.NMS.ActiveMQ;
using System.Linq.Expressions;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using MELREVIO.Server.Models;
using MELREVIO.Server.Service.Common.Converter;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts,IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,IHInvoiceRecordsService,IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        /// <summary>
        /// Builds a new Hashtable from the first row of the grouped report. It copies only a fixed
        /// set of 36 known keys and converts each value to decimal. Any other key in the row is
        /// silently dropped.
        /// </summary>
        private Hashtable GetzjType(IList<Hashtable> cashreportgrouplist)
        {
            Hashtable reportlist = new Hashtable();
            // Only element 0 is read, and any later rows are ignored. An empty list throws
            // ArgumentOutOfRangeException here, and a null list throws NullReferenceException.
            foreach (DictionaryEntry rl in cashreportgrouplist[0])
            {
                // Keys are compared with object.Equals, so only string keys that match exactly,
                // including case, are copied. Every branch below follows the same pattern with a
                // different key.
                if (rl.Key.Equals("qrz"))
                {
                    // The value goes through ToString and then Convert.ToDecimal, which uses the
                    // current culture. For example, "12.50" becomes 12.50m. A null value throws
                    // NullReferenceException, and non-numeric text throws FormatException. The
                    // source is a Hashtable, so each key appears once and Add never meets a
                    // duplicate.
                    reportlist.Add("qrz", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("brz"))
                {
                    reportlist.Add("brz", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("zd"))
                {
                    reportlist.Add("zd", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("ffzk"))
                {
                    reportlist.Add("ffzk", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("jcf"))
                {
                    reportlist.Add("jcf", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("kfb"))
                {
                    reportlist.Add("kfb", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("pc"))
                {
                    reportlist.Add("pc", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hy"))
                {
                    reportlist.Add("hy", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("dh"))
                {
                    reportlist.Add("dh", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("cy"))
                {
                    reportlist.Add("cy", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("kl"))
                {
                    reportlist.Add("kl", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("qt"))
                {
                    reportlist.Add("qt", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("zdy"))
                {
                    reportlist.Add("zdy", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("zp"))
                {
                    reportlist.Add("zp", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("djj"))
                {
                    reportlist.Add("djj", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyk"))
                {
                    reportlist.Add("hyk", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("md"))
                {
                    reportlist.Add("md", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("zj"))
                {
                    reportlist.Add("zj", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("dw"))
                {
                    reportlist.Add("dw", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("grr"))
                {
                    reportlist.Add("grr", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hycz"))
                {
                    reportlist.Add("hycz", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczqt"))
                {
                    reportlist.Add("hyczqt", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("xjs"))
                {
                    reportlist.Add("xjs", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("xjt"))
                {
                    reportlist.Add("xjt", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("yhks"))
                {
                    reportlist.Add("yhks", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("yhkt"))
                {
                    reportlist.Add("yhkt", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("groups"))
                {
                    reportlist.Add("groups", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("thirdparty"))
                {
                    reportlist.Add("thirdparty", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczxj"))
                {
                    reportlist.Add("hyczxj", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczyhk"))
                {
                    reportlist.Add("hyczyhk", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczzs"))
                {
                    reportlist.Add("hyczzs", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("ysq"))
                {
                    reportlist.Add("ysq", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("alipay"))
                {
                    reportlist.Add("alipay", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("wxinpay"))
                {
                    reportlist.Add("wxinpay", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczali"))
                {
                    reportlist.Add("hyczali", Convert.ToDecimal(rl.Value.ToString()));
                }
                else if (rl.Key.Equals("hyczwxin"))
                {
                    reportlist.Add("hyczwxin", Convert.ToDecimal(rl.Value.ToString()));
                }
            }
            // A known key that is missing from the source row is absent from the result rather
            // than zero. The Hashtable indexer returns null for it, so readers must allow for a
            // missing entry.
            return reportlist;

        }



        /// <summary>
        /// 更新或保存交班设置
        /// </summary>
        /// <param name="hShift">交班设置信息</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string UpdateHShift(THShift hShift) 
        {
            try
            {
                // The caller's Hotelcode is always replaced with the logged-in user's hotel before
                // the update runs.
                string hotelCode = User.GetUser().HotelCode;
                hShift.Hotelcode = hotelCode;
                bool result = BusinessFacade.HShiftBusiness.UpdateHShift(hShift);
                if (result)
                {
                    // Looks up the hotel's QlyHotelCode only after a successful update. First()
                    // throws InvalidOperationException when no THHotel matches, and the catch
                    // below rethrows that as a plain Exception even though the update at 210 has
                    // already run.
                    string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                    // A single THXmlUpdown is reused for every shift row in the loop.
                    // SaveHXmlUpdown overwrites Flag, Num, Yt and SXml on each call, so values
                    // from one iteration do not carry into the next.
                    THXmlUpdown hXmlUpdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = QlyHotelCode };
                    // When the hotel has no QlyHotelCode, no upload record is queued and the
                    // method still returns SUCCESS.
                    if (!String.IsNullOrEmpty(QlyHotelCode))
                    {
                        // Uses hShift itself as the search criteria. Every row that matches it
                        // after the update is queued with action code "3" and its Id as the
                        // whereid.
                        List<THShift> Ssn = BusinessFacade.HShiftBusiness.SearchHShift(hShift, null);
                        foreach (THShift ss in Ssn)
                        {
                            // SaveHXmlUpdown logs and swallows its own errors, so a failed upload
                            // record never changes the SUCCESS result.
                            SaveHXmlUpdown(hXmlUpdown, BusinessType.T_H_SHIFT, "3", ss.Id.ToString(), String.Empty, String.Empty, String.Empty);
                        }
                    }
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                // Only the message survives. The original exception type, inner exception and
                // stack trace are not kept.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 根据编号删除交班设置
        /// </summary>
        /// <param name="hShift">交班设置信息，主键不能为空</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string DeleteHShift(THShift hShift) 
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hShift.Hotelcode = hotelCode;
                // The same hotel lookup as in UpdateHShift, but here it runs before the delete. If
                // First() throws, nothing is deleted.
                string QlyHotelCode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                THXmlUpdown hXmlUpdown = new THXmlUpdown() { Hotelcode = hotelCode, QlyHotelcode = QlyHotelCode };
                if (!String.IsNullOrEmpty(QlyHotelCode))
                {
                    // The search must run before DeleteHShift at 258, while the matching rows
                    // still exist and their Ids can be read. Each row is queued with action code
                    // "2". Those records are stored even if the delete then returns false.
                    List<THShift> Ssn = BusinessFacade.HShiftBusiness.SearchHShift(hShift, null);
                    foreach (THShift ss in Ssn)
                    {
                        SaveHXmlUpdown(hXmlUpdown, BusinessType.T_H_SHIFT, "2", ss.Id.ToString(), String.Empty, String.Empty, String.Empty);
                    }
                }
                bool result = BusinessFacade.HShiftBusiness.DeleteHShift(hShift);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Saves through SaveHShift after forcing the user's hotel code. Unlike UpdateHShift and
        /// DeleteHShift, it queues no upload record.
        /// </summary>
        public string UpdateorAddHShift(THShift hShift)
        {
            try
            {
                string hotelCode = User.GetUser().HotelCode;
                hShift.Hotelcode = hotelCode;
                bool result = BusinessFacade.HShiftBusiness.SaveHShift(hShift);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 查询交班账务汇总信息
        /// </summary>
        /// <param name="hAccount">交班账务信息</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public Hashtable QueryHShiftSummary(THAccounts hAccount) 
        {
            try
            {
                // Collects 19 individually queried figures plus four derived sums, each under a
                // fixed string key. Hashtable.Add would throw on a repeated key, so each key is
                // added once.
                Hashtable hashtable = new Hashtable();
                string hotelCode = User.GetUser().HotelCode;
                hAccount.HotelCode = hotelCode;
                // Every figure is a separate business query on the same hAccount, whose HotelCode
                // was just forced to the current user's hotel. All figures therefore cover one
                // hotel and whatever other criteria the caller set.
                decimal Acc_Room = BusinessFacade.HAccountsBusiness.Select_Acc_Room(hAccount);
                decimal Acc_Consumption = BusinessFacade.HAccountsBusiness.Select_Acc_Consumption(hAccount);
                decimal Acc_MemberPay = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay(hAccount);
                //业主卡拆分

                decimal Acc_MemberPay_Cash = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay_Cash(hAccount);
                // The member-pay total is also fetched split into cash, bank, Ali, WXin and
                // others. These parts are reported as they are and are not used in any sum below.
                decimal Acc_MemberPay_Bank = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay_Bank(hAccount);
                decimal Acc_MemberPay_Ali = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay_Ali(hAccount);
                decimal Acc_MemberPay_WXin = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay_WXin(hAccount);
                decimal Acc_MemberPay_Others = BusinessFacade.HAccountsBusiness.Select_Acc_MemberPay_Others(hAccount);

                decimal Acc_Cash = BusinessFacade.HAccountsBusiness.Select_Acc_Cash(hAccount);
                decimal Acc_Bank = BusinessFacade.HAccountsBusiness.Select_Acc_Bank(hAccount);
                decimal Acc_Other = BusinessFacade.HAccountsBusiness.Select_Acc_Other(hAccount);
                decimal Acc_ThirdParty = BusinessFacade.HAccountsBusiness.Select_Acc_ThirdParty(hAccount);
                decimal Cash_Room = BusinessFacade.HAccountsBusiness.Select_Cash_Room(hAccount);
                decimal Cash_Consumption = BusinessFacade.HAccountsBusiness.Select_Cash_Consumption(hAccount);
                decimal Cash_MemberPay = BusinessFacade.HAccountsBusiness.Select_Cash_MemberPay(hAccount);
                decimal Cash_Cash = BusinessFacade.HAccountsBusiness.Select_Cash_Cash(hAccount);
                decimal Cash_Bank = BusinessFacade.HAccountsBusiness.Select_Cash_Bank(hAccount);
                decimal Cash_Other = BusinessFacade.HAccountsBusiness.Select_Cash_Other(hAccount);
                decimal Cash_ThirdParty = BusinessFacade.HAccountsBusiness.Select_Cash_ThirdParty(hAccount);

                hashtable.Add("Acc_Room", Acc_Room);
                hashtable.Add("Acc_Consumption", Acc_Consumption);
                hashtable.Add("Acc_MemberPay", Acc_MemberPay);
                hashtable.Add("Acc_MemberPay_Cash", Acc_MemberPay_Cash);
                hashtable.Add("Acc_MemberPay_Bank", Acc_MemberPay_Bank);
                hashtable.Add("Acc_MemberPay_Ali", Acc_MemberPay_Ali);
                hashtable.Add("Acc_MemberPay_WXin", Acc_MemberPay_WXin);
                hashtable.Add("Acc_MemberPay_Others", Acc_MemberPay_Others);
                hashtable.Add("Acc_Cash", Acc_Cash);
                hashtable.Add("Acc_Bank", Acc_Bank);
                hashtable.Add("Acc_Other", Acc_Other);
                hashtable.Add("Acc_ThirdParty", Acc_ThirdParty);
                hashtable.Add("Cash_Room", Cash_Room);
                hashtable.Add("Cash_Consumption", Cash_Consumption);
                hashtable.Add("Cash_MemberPay", Cash_MemberPay);
                hashtable.Add("Cash_Cash", Cash_Cash);
                hashtable.Add("Cash_Bank", Cash_Bank);
                hashtable.Add("Cash_Other", Cash_Other);
                hashtable.Add("Cash_ThirdParty", Cash_ThirdParty);
                // For example, Acc_Room 500 and Acc_Consumption 120 give QZ_SR_Sum 620.
                hashtable.Add("QZ_SR_Sum", Acc_Room + Acc_Consumption);
                // Only cash, bank and other enter this sum. Acc_ThirdParty and the member-pay
                // figures stay separate, so Acc_Cash 300, Acc_Bank 200 and Acc_Other 50 give 550
                // whatever Acc_ThirdParty is.
                hashtable.Add("QZ_JS_Sum", Acc_Cash + Acc_Bank + Acc_Other);
                // The Cash_ figures are summed the same way as the Acc_ ones. Room plus
                // consumption make one sum, and cash plus bank plus other make the other, with
                // Cash_ThirdParty and Cash_MemberPay left out.
                hashtable.Add("SF_SR_Sum", Cash_Room + Cash_Consumption);
                hashtable.Add("SF_JS_Sum", Cash_Cash + Cash_Bank + Cash_Other);
                return hashtable;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

        }


        /// <summary>
        /// 删除千里眼与宾馆互传信息
        /// </summary>
        /// <param name="hXmlUpdown">千里眼与宾馆互传信息</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public bool DelteHXmlUpdown(THXmlUpdown hXmlUpdown) 
        {
            try
            {
                // Passes the criteria straight to the business layer without setting a hotel code.
                return BusinessFacade.HXmlUpdownBusiness.DeleteHXmlUpdown(hXmlUpdown);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 根据条件查找千里眼与宾馆互传信息List
        /// </summary>
        /// <param name="hXmlUpdown">千里眼与宾馆互传信息</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public List<THXmlUpdown> SearchHXmlUpdown(THXmlUpdown hXmlUpdown) 
        {
            try
            {
                // Searches with the criteria exactly as supplied. No hotel code from the current
                // user is applied.
                return BusinessFacade.HXmlUpdownBusiness.SearchHXmlUpdown(hXmlUpdown);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 保存数据上传记录表并写对应XML文件  将pid改为了文本
        /// </summary>
        /// <param name="hXmlUpdown"></param>
        /// <param name="yt"></param>
        /// <param name="action"></param>
        /// <param name="whereid"></param>
        /// <exception cref="System.Exception"></exception>
        public void SaveHXmlUpdown(THXmlUpdown hXmlUpdown, BusinessType yt, string action, string whereid, string whereparame1 = "", string whereparame2 = "", string islink = "") 
        {
            // The whole body sits in a try whose catch only logs, so callers never see an
            // exception. That includes the validation exceptions thrown below, which end up only
            // in the log.
            try
            {
                // These fields are reset on every call, which matters when one THXmlUpdown object
                // is passed repeatedly, as UpdateHShift and DeleteHShift do.
                hXmlUpdown.Flag = 0;//记录是否已经上传
                hXmlUpdown.Num = 0;//上传次数
                hXmlUpdown.Yt = Convert.ToString((int)yt);//宾馆业务类型 SYS_CONSTANT  PID POS105 账务上传  POS104全景系统业务类型
                String QlyHotelcode = hXmlUpdown.QlyHotelcode;
                // The HMLinkTHverify type skips the hotel-code checks. Otherwise both branches
                // build the same envelope.
                if (BusinessType.HMLinkTHverify != yt)
                {
                    // Hotelcode is checked first, so when both codes are empty only the
                    // local-hotel-code message reaches the log.
                    if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode) || string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                    {
                        if (string.IsNullOrEmpty(hXmlUpdown.Hotelcode))
                        {
                            throw new Exception("千里眼上传时本地宾馆代码不能为空，必填");
                        }
                        else if (string.IsNullOrEmpty(hXmlUpdown.QlyHotelcode))
                        {
                            throw new Exception("千里眼上传时千里眼宾馆代码不能为空，必填");
                        }
                    }
                    else
                    {
                        // Replaces full-width commas with ASCII commas, so an id list typed either
                        // way reaches SaveHXml in one form. For example, "12，15" becomes "12,15".
                        whereid = whereid.Replace("，", ",");
                        string returnXML = string.Empty;
                        string updownString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                        returnXML = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                        // && binds tighter than ||, so the hotelCode element is dropped when yt is
                        // T_H_BILLING with any action, or when action is "1" and yt is
                        // HMLinkTHverify. In this branch yt is never HMLinkTHverify, so only
                        // T_H_BILLING removes it.
                        if (action.Equals("1") && (BusinessType.HMLinkTHverify).Equals(yt) || (BusinessType.T_H_BILLING).Equals(yt))
                        {
                            returnXML = String.Empty;
                        }
                        updownString += returnXML + "<objs>";
                        // SaveHXml builds the fragment that is placed inside <objs>. whereparame1,
                        // whereparame2 and islink pass through to it unchanged.
                        string updoanObjs = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2, islink);
                        // An empty fragment means nothing is stored, and no record or log entry is
                        // written.
                        if (!String.IsNullOrEmpty(updoanObjs))
                        {
                            updownString += updoanObjs;
                            updownString += "</objs></upload>";
                            // With QlyHotelcode "Q1", SXml becomes the XML declaration followed by
                            // <upload><hotelCode><![CDATA[Q1]]></hotelCode><objs>, then the
                            // fragment, then </objs></upload>. The record is then saved.
                            hXmlUpdown.SXml = updownString;
                            BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                        }


                    }
                }
                else
                {
                    // In this branch QlyHotelcode is not checked, so an empty code produces an
                    // empty CDATA section unless action is "1", which drops the element.
                    whereid = whereid.Replace("，", ",");
                    string returnXML = string.Empty;
                    string updownString = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><upload>";
                    returnXML = "<hotelCode><![CDATA[" + hXmlUpdown.QlyHotelcode + "]]></hotelCode>";
                    if (action.Equals("1") && (BusinessType.HMLinkTHverify).Equals(yt) || (BusinessType.T_H_BILLING).Equals(yt))
                    {
                        returnXML = String.Empty;
                    }
                    updownString += returnXML + "<objs>";
                    string updoanObjs = BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXml(hXmlUpdown, yt, action, whereid, whereparame1, whereparame2, islink);
                    if (!String.IsNullOrEmpty(updoanObjs))
                    {
                        updownString += updoanObjs;
                        updownString += "</objs></upload>";
                        hXmlUpdown.SXml = updownString;
                        BusinessDataAccessFacade.BusinessFacade.HXmlUpdownBusiness.SaveHXmlUpdown(hXmlUpdown);
                    }
                }
            }
            catch (Exception e)
            {
                // The log line carries the business type name and the exception message. The stack
                // trace is not recorded.
                this.log.Error("千里眼保存数据上传失败:业务为" + yt.ToString() + e.Message);

            }
        }

        /// <summary>
        /// 更新数据上传记录表
        /// </summary>
        /// <param name="hXmlUpdown"></param>
        /// <exception cref="System.Exception"></exception>
        public string UpdateHXmlUpdown(THXmlUpdown hXmlUpdown) 
        {
            try
            {
                // Updates the record as supplied and maps the boolean result to SUCCESS or ERROR0.
                bool result = BusinessFacade.HXmlUpdownBusiness.UpdateHXmlUpdown(hXmlUpdown);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public string SaveYserverClicent(THYserverClicent obj)
        {
            string hotelCode = User.GetUser().HotelCode;
            try
            {
                // obj is saved exactly as passed, and no hotel code is applied to it.
                bool result = BusinessFacade.HYserverClicentBusiness.SaveHYserverClicent(obj);
                if (result)
                {
                    return Constants.SUCCESS;
                }
                else
                {
                    return Constants.ERROR0;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 获取宾馆服务器时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTime()
        {
            // Returns the server's local wall-clock time with Kind Local, not UTC. A client in
            // another time zone receives the server's time.
            return DateTime.Now;
        }

        public List<THMessage> SearchHMessage(THMessage hMessage)
        {
            string hotelCode = User.GetUser().HotelCode;
            // Search results are limited to the user's hotel by overwriting HotelCode. The delete,
            // update and save methods below pass the message through without setting it.
            hMessage.HotelCode = hotelCode;
            return BusinessFacade.HMessageBusiness.SearchHMessage(hMessage);
        }

        public bool DeleteHMessage(THMessage hMessage)
        {
            return BusinessFacade.HMessageBusiness.DeleteHMessage(hMessage);
        }

        public bool UpdateHMessage(THMessage hMessage)
        {
            return BusinessFacade.HMessageBusiness.UpdateHMessage(hMessage);
        }

        public bool SaveHMessage(THMessage hMessage)
        {
            return BusinessFacade.HMessageBusiness.SaveHMessage(hMessage);
        }

        //账簿名称信息
        public bool UpdateHAccountBook(THAccountBook hMessage)
        {
            // The name-uniqueness check runs only when a new name is supplied. A null name skips
            // straight to the update.
            if (hMessage.AccountBookName != null)
            {
                THAccountBook a = new THAccountBook();
                a.AccountBookName = hMessage.AccountBookName;
                IList<THAccountBook> list = BusinessFacade.HAccountBookBusiness.SearchHAccountBookNew(a, null);
                // The book being edited is excluded, so keeping its current name succeeds. For
                // example, saving book Id 7 as "A" passes, but if book Id 9 is also named "A" the
                // method returns false and nothing is updated.
                List<THAccountBook> otherBooks = list.Where(x => x.Id != hMessage.Id).ToList();
                if (otherBooks.Count > 0)
                {
                    return false;
                }
                return BusinessFacade.HAccountBookBusiness.UpdateHAccountBook(hMessage);
            }
            else
            {
                return BusinessFacade.HAccountBookBusiness.UpdateHAccountBook(hMessage);
            }

        }


        public bool UpdateTHAccountBookNew(THAccountBook hMessage)
        {
            // Goes straight to UpdateTHAccountBookNew without the duplicate-name check that
            // UpdateHAccountBook performs.
            return BusinessFacade.HAccountBookBusiness.UpdateTHAccountBookNew(hMessage);
        }

        public bool InsertHAccountBook(THAccountBook hMessage)
        {
            THAccountBook a = new THAccountBook();
            a.AccountBookName = hMessage.AccountBookName;
            // Looks for existing books with the same name through SearchHAccountBook with no
            // paging. Any match makes the insert return false instead of throwing.
            IList<THAccountBook> list = BusinessFacade.HAccountBookBusiness.SearchHAccountBook(a, null);
            if (list.Count > 0)
            {
                return false;
            }
            return BusinessFacade.HAccountBookBusiness.InsertHAccountBook(hMessage);
        }

        public bool DeleteHAccountBook(THAccountBook hMessage)
        {
            // Deletes with the criteria exactly as passed. No hotel code is applied.
            return BusinessFacade.HAccountBookBusiness.DeleteHAccountBook(hMessage);
        }

        public Page<THAccountBook> SearchHAccountBook(THAccountBook hMessage, PageUtil pageUtil)
        {
            try
            {
                Page<THAccountBook> pages = new Page<THAccountBook>();
                // Fetches the requested page first. When pageUtil is null, this returns the full
                // list and the Page carries a null pageUtil.
                pages.List = BusinessFacade.HAccountBookBusiness.SearchHAccountBook(hMessage, pageUtil);
                if (pageUtil != null)
                {
                    // A second query without paging is run only to count matches. For example,
                    // with 45 matching books and 20 per page, List holds 20 books and the total
                    // count is 45.
                    pageUtil.setTotalCount(BusinessFacade.HAccountBookBusiness.SearchHAccountBook(hMessage, null).Count);
                }
                pages.pageUtil = pageUtil;
                return pages;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// 根据条件查询住店客人
        /// </summary>
        /// <param name="thguest"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public List<THGuestcontrol> SearchGuestcontrol(THGuestcontrol thguest)
        {
            try
            {
                List<THGuestcontrol> tg = new List<THGuestcontrol>();
                string hotelCode = User.GetUser().HotelCode;
                // thguest is passed unchanged as the search criteria, and the result list is
                // returned as is.
                tg = BusinessFacade.HGuestcontrolBusiness.SearchGuestcontrol(thguest);
                return tg;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        public bool UpdateGuestcontrol(THGuestcontrol thguestcontrol) 
        { return true; }
        public bool InsertGuestcontrol(THGuestcontrol thguestcontrol) { return true; }
        public bool DeleteGuestcontrol(THGuestcontrol thguestcontrol) { return true; }

    }
}
