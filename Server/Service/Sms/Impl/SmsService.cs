/*
 * Exposes the SMS features of a hotel system as a WCF service: SMS batches, the send queue, sign
 * registration, templates and template contents, plus the hotel's SMS sign. Each method forwards
 * to a business object on BusinessFacade. Most methods first read the caller's hotel code from
 * User.GetUser() and write it onto the request, replacing any value the client sent. Updates and
 * deletes search by Id and hotel code before acting, throw ERROR3 (ERROR21 for template content)
 * when nothing matches, and throw ERROR0 when the business call returns false. Updating a queue
 * entry, or calling SendSmsAngin, schedules a one-shot Quartz job of type AccountImpl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Business;
using MELREVIO.Server.Models.Pms.Common;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;

namespace MELREVIO.Server.Service.Sms.Impl
{
    /// <summary>
    /// ConcurrencyMode.Multiple lets WCF run several calls on one instance at once, and
    /// UseSynchronizationContext = false runs them on thread-pool threads. The class has no
    /// instance fields, so concurrent calls share nothing held here. IncludeExceptionDetailInFaults
    /// sends exception details to the client, which is why each method rethrows with a chosen
    /// message.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SmsService : BaseService, ISFieldService, ISQueueService, IRegisterInfoService, ISTempletService, ISTempletContentService
    {
        #region M2:SField
        /// <summary>
        /// 短信批次
        /// </summary>
        public List<TSField> SearchSField(TSField sField)
        {

            try
            {
                // The filter is passed on unchanged, with no hotel code stamped. Any failure is
                // replaced by GETDATEERROR, so the original message is lost.
                return BusinessFacade.SFieldBusiness.SearchSField(sField);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public IList<Hashtable> QuerySField(TSField sField)
        {
            return null;
        }

        public bool DeleteSField(TSField sField)
        {
            return false;
        }

        public bool UpdateSField(TSField sField)
        {
            return false;
        }

        public bool SaveSField(TSField sField)
        {
            return false;
        }
        #endregion

        #region M2：SQueue
        /// <summary>
        /// 查找短信
        /// </summary>
        public Page<TSQueue> SearchSQueue(TSQueue sQueue, PageUtil pageUtil)
        {
            try
            {
                // Stamping HotelCode changes the caller's sQueue object as well as the query.
                Page<TSQueue> page = new Page<TSQueue>();
                string HotelCode = User.GetUser().HotelCode;
                sQueue.HotelCode = HotelCode;
                // This first query returns only the page described by pageUtil.
                var list = BusinessFacade.SQueueBusiness.SearchSQueue(sQueue, pageUtil);

                if (pageUtil != null)
                {
                    // A second, unpaged query (pageUtil null) gives the total. For example, with
                    // 45 matching rows and 20 per page, list holds at most 20 rows and the total
                    // count is 45. When pageUtil is null, only the first query runs and
                    // page.pageUtil stays null.
                    pageUtil.setTotalCount(BusinessFacade.SQueueBusiness.SearchSQueue(sQueue, null).Count);
                }
                page.List = list;
                page.pageUtil = pageUtil;
                return page;
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public List<THHotel> SeachHotelSign(THHotel hHotel)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                // The lookup is built only from the session's hotel code.
                return BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = HotelCode });
            }
            catch (Exception e)
            {

                // Rethrowing with e.Message keeps the text but drops the exception type and stack
                // trace.
                throw new Exception(e.Message);
            }
        }

        public bool UpdateHotelSign(THHotel hHotel)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;

                // Only HotelCode, SmsSign and Id go to the update, so other fields on hHotel are
                // not passed on.
                return BusinessFacade.HHotelBusiness.UpdateHHotel(new THHotel { HotelCode = HotelCode, SmsSign = hHotel.SmsSign, Id = hHotel.Id });
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }


        public IList<Hashtable> QuerySQueue(TSQueue sQueue)
        {
            throw new NotSupportedException();
        }

        public bool DeleteSQueue(TSQueue sQueue)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                sQueue.HotelCode = HotelCode;
                // The probe holds only Id and the session hotel code, so the existence check
                // matches that one record within the caller's hotel and ignores the other fields
                // on sQueue.
                TSQueue _sQueue = new TSQueue();
                _sQueue.Id = sQueue.Id;
                _sQueue.HotelCode = HotelCode;
                List<TSQueue> lists;
                try
                {
                    // A null pageUtil asks for an unpaged search. A search failure becomes
                    // GETDATEERROR, and the outer catch rethrows that same message.
                    lists = BusinessFacade.SQueueBusiness.SearchSQueue(_sQueue, null).ToList();
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETDATEERROR);
                }
                // An empty result throws ERROR3. Otherwise the full sQueue, already stamped with
                // the hotel code, is deleted.
                if (lists.Any())
                {
                    bool result = BusinessFacade.SQueueBusiness.DeleteSQueue(sQueue);
                    if (result)
                    {

                        return true;
                    }
                    else
                    {
                        // Thrown inside the try, so the outer catch rethrows it as a new Exception
                        // with the same message.
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    throw new Exception(Constants.ERROR3);
                }
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }

        public bool UpdateSQueue(TSQueue sQueue)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                // The session hotel code goes only on the probe. Unlike DeleteSQueue,
                // sQueue.HotelCode is not overwritten, so the update receives the value the client
                // sent.
                TSQueue _sQueue = new TSQueue();
                _sQueue.Id = sQueue.Id;
                _sQueue.HotelCode = HotelCode;
                List<TSQueue> lists;
                try
                {
                    lists = BusinessFacade.SQueueBusiness.SearchSQueue(_sQueue, null).ToList();
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETDATEERROR);
                }
                if (lists.Any())
                {
                    bool result = BusinessFacade.SQueueBusiness.UpdateSQueue(sQueue);
                    if (result)
                    {

                        // The job is scheduled only after a successful update.
                        // DateTime.Now.ToBinary() packs the clock ticks and the DateTime kind into
                        // one long, so calls for the same Id at different moments get different
                        // ids. For Id 12, the id is "sms-12-" followed by that number, which can
                        // be negative.
                        string jobId = "sms-" + sQueue.Id + "-" + DateTime.Now.ToBinary();
                        // The second argument is passed as given.
                        QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobId, 1);// 添加一次简单的触发作业

                        return true;
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    throw new Exception(Constants.ERROR3);
                }
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 短信发送暂时无保存
        /// </summary>
        public bool SaveSQueue(TSQueue sQueue)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region M2：RegisterInfo
        /// <summary>
        /// 签名设置
        /// </summary>
        public List<TSRegisterInfo> SearchSRegisterInfo(TSRegisterInfo sRegisterInfo)
        {
            try
            {

                // The hotel code is stamped before the search, so results are filtered by the
                // session hotel whatever the client sent.
                string HotelCode = User.GetUser().HotelCode;
                sRegisterInfo.HotelCode = HotelCode;
                return BusinessFacade.SRegisterInfoBusiness.SearchSRegisterInfo(sRegisterInfo);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public IList<Hashtable> QuerySRegisterInfo(TSRegisterInfo sRegisterInfo)
        {
            throw new NotSupportedException();
        }

        public bool DeleteSRegisterInfo(TSRegisterInfo sRegisterInfo)
        {
            try
            {
                // There is no existence check, and the business result is returned as is: false
                // comes back as false, not as ERROR0.
                string HotelCode = User.GetUser().HotelCode;
                sRegisterInfo.HotelCode = HotelCode;
                return BusinessFacade.SRegisterInfoBusiness.DeleteSRegisterInfo(sRegisterInfo);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public bool UpdateSRegisterInfo(TSRegisterInfo sRegisterInfo)
        {
            throw new NotSupportedException();
        }

        public bool SaveSRegisterInfo(TSRegisterInfo sRegisterInfo)
        {


            try
            {
                // Any failure during the save is reported as GETDATEERROR, the same message the
                // searches use.
                string HotelCode = User.GetUser().HotelCode;
                sRegisterInfo.HotelCode = HotelCode;
                return BusinessFacade.SRegisterInfoBusiness.SaveSRegisterInfo(sRegisterInfo);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }
        #endregion

        /// <summary>
        /// 短信协议重发机制
        /// </summary>
        public void SendSmsAngin(TSQueue tsQueue)
        {
            // Uses the same job id scheme as UpdateSQueue. Nothing is looked up or checked first,
            // so a job is scheduled for whatever Id the client sends.
            string jobId = "sms-" + tsQueue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobId, 1);// 添加一次简单的触发作业
        }

        #region M2  STemplet
        public List<TSTemplet> SearchSTemplet(TSTemplet sTemplet)
        {
            try
            {
                // The filter is passed on unchanged, with no hotel code stamped.
                return BusinessFacade.StempletBusiness.SearchSTemplet(sTemplet);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public IList<Hashtable> QuerySTemplet(TSTemplet sTemplet)
        {
            throw new NotSupportedException();
        }

        public bool DeleteSTemplet(TSTemplet sTemplet)
        {
            throw new NotSupportedException();
        }

        public bool UpdateSTemplet(TSTemplet sTemplet)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                sTemplet.HotelCode = HotelCode;
                // The probe holds only Id and the session hotel code, so the check finds the
                // record only if it belongs to the caller's hotel.
                TSTemplet _sTemplet = new TSTemplet();
                _sTemplet.Id = sTemplet.Id;
                _sTemplet.HotelCode = HotelCode;
                List<TSTemplet> lists;
                try
                {
                    lists = BusinessFacade.StempletBusiness.SearchSTemplet(_sTemplet);
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETDATEERROR);
                }
                // No match throws ERROR3. A match updates with the stamped sTemplet, and a false
                // result throws ERROR0.
                if (lists.Any())
                {
                    bool result = BusinessFacade.StempletBusiness.UpdateSTemplet(sTemplet);
                    if (result)
                    {
                        return true;
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    throw new Exception(Constants.ERROR3);
                }
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }

        public bool SaveSTemplet(TSTemplet sTemplet)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                sTemplet.HotelCode = HotelCode;
                // The save runs with no existence check. Failures keep their own message instead
                // of becoming GETDATEERROR.
                return BusinessFacade.StempletBusiness.SaveSTemplet(sTemplet);
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }
        #endregion

        #region M2 STempletContent
        public List<TSTempletcontent> SearchSTempletContent(TSTempletcontent sTempletcontent)
        {
            try
            {
                // The filter is passed on unchanged, with no hotel code stamped.
                return BusinessFacade.STempletContentBusiness.SearchSTempletContent(sTempletcontent);
            }
            catch (System.Exception)
            {
                throw new System.Exception(Constants.GETDATEERROR);
            }
        }

        public IList<System.Collections.Hashtable> QuerySTempletContent(TSTempletcontent sTempletcontent)
        {
            throw new NotSupportedException();
        }

        public bool DeleteSTempletContent(TSTempletcontent sTempletcontent)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                sTempletcontent.HotelCode = HotelCode;
                // The probe holds only Id and the session hotel code, following the same pattern
                // as the other deletes.
                TSTempletcontent _sTempletcontent = new TSTempletcontent();
                _sTempletcontent.Id = sTempletcontent.Id;
                _sTempletcontent.HotelCode = HotelCode;
                List<TSTempletcontent> lists;
                try
                {
                    lists = BusinessFacade.STempletContentBusiness.SearchSTempletContent(_sTempletcontent);
                }
                catch (Exception)
                {
                    throw new Exception(Constants.GETDATEERROR);
                }
                if (lists.Any())
                {
                    // Deletes with the full sTempletcontent, whose HotelCode was stamped at the
                    // start.
                    bool result = BusinessFacade.STempletContentBusiness.DeleteSTempletContent(sTempletcontent);
                    if (result)
                    {
                        return true;
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    // A missing record throws ERROR21 here, while the other update and delete
                    // methods throw ERROR3.
                    throw new Exception(Constants.ERROR21);
                }
            }
            catch (Exception e)
            {

                throw new Exception(e.Message);
            }
        }

        public bool UpdateSTempletContent(TSTempletcontent sTempletcontent)
        {
            try
            {
                string HotelCode = User.GetUser().HotelCode;
                sTempletcontent.HotelCode = HotelCode;
                // Acts as an upsert. Without an Id, the content is saved as a new record with no
                // existence check. With an Id, it is updated only after the probe finds it. For
                // example, Id null leads to SaveSTempletContent, while Id 7 with hotel "H1"
                // searches for {Id = 7, HotelCode = "H1"} first.
                if (!sTempletcontent.Id.HasValue)
                {
                    bool result = BusinessFacade.STempletContentBusiness.SaveSTempletContent(sTempletcontent);
                    if (result)
                    {
                        return true;
                    }
                    else
                    {
                        throw new Exception(Constants.ERROR0);
                    }
                }
                else
                {
                    TSTempletcontent _sTemplet = new TSTempletcontent();
                    _sTemplet.Id = sTempletcontent.Id;
                    _sTemplet.HotelCode = HotelCode;
                    List<TSTempletcontent> lists;
                    try
                    {
                        // A search failure becomes GETDATEERROR, and the outer catch keeps that
                        // message.
                        lists = BusinessFacade.STempletContentBusiness.SearchSTempletContent(_sTemplet);
                    }
                    catch (Exception)
                    {
                        throw new Exception(Constants.GETDATEERROR);
                    }
                    if (lists.Any())
                    {
                        bool result = BusinessFacade.STempletContentBusiness.UpdateSTempletContent(sTempletcontent);
                        if (result)
                        {
                            return true;
                        }
                        else
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }
                    else
                    {
                        // No record with this Id in the caller's hotel, so nothing is updated.
                        throw new Exception(Constants.ERROR3);
                    }
                }

            }
            catch (Exception e)
            {

                // Every error inside the method, including ERROR0 and ERROR3, comes out here as a
                // plain Exception carrying only the message.
                throw new Exception(e.Message);
            }
        }

        public bool SaveSTempletContent(TSTempletcontent sTempletcontent)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
