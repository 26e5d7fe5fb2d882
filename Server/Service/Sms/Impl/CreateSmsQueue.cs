/*
 * Builds SMS messages for hotel events and queues them, then sends queued messages to a remote web
 * service. Member, guest, protocol-unit, reservation and anomaly events all follow the same path.
 * Each checks the hotel's SMS account through GetSmsId and checks that an event template exists
 * and is not held up. CreateContent then loads the template text into shared instance state, and
 * the Init helpers and direct Replace calls fill its placeholders. The finished TSQueue row is
 * checked by AbleSendSms, saved, and followed by a scheduled Quartz job. SendSms later reads rows
 * in the Enter status, wraps each one in an XML request and records Success or Fail from the
 * parsed reply.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using MELREVIO.Server.Core;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Common;
using BusinessDataAccessFacade;
using MELREVIO.Server.Core.Dao;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;
using System.Reflection;
using Quartz;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.WebService;
using System.Xml;
using System.Text.RegularExpressions;
using log4net;

namespace MELREVIO.Server.Service.Sms.Impl
{
    /// <summary>
    /// The event methods share _dic, _sendContent, _sendTel and dictionary between calls. Each one
    /// relies on CreateContent resetting the template state before any placeholders are replaced,
    /// and on no other call changing that state partway through.
    /// </summary>
    public class CreateSmsQueue : BaseService, ICreateQueueServcie
    {
        /// <summary>
        /// 发送内容
        /// </summary>
        private string _sendContent;

        /// <summary>
        /// 发送号码
        /// </summary>
        private string _sendTel;
        /// <summary>
        /// Maps a template field name, such as a property name or a key like "_room_no", to the
        /// exact placeholder text that appears in _sendContent. CreateContent fills it and every
        /// placeholder replacement looks it up.
        /// </summary>
        private Dictionary<string, string> _dic = new Dictionary<string, string>();

        /// <summary>
        /// Holds the name-to-inner-XML pairs from the most recent remote reply parsed by
        /// ResoveResultXmlString. GetSmsId and SendSms read "result" or "errMsg" from it right
        /// after parsing.
        /// </summary>
        public Dictionary<string, string> dictionary = new Dictionary<string, string>();

        /// <summary>
        /// Logs account-lookup problems and send failures for this class.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(CreateSmsQueue));

        /// <summary>
        /// 增加会员
        /// </summary>
        /// <param name="uMember"></param>
        /// <param name="uGuest"></param>
        public void CreateAddMemberQueue(TUMember uMember, TUGuest uGuest)
        {
            // The hotel is first looked up from the member's own HotelCode, and First() throws if
            // nothing is found. When a user is logged in, the code and hotel are replaced by that
            // user's hotel from HHotels.
            string hotelCode = uMember.HotelCode;
            IHotelService service = SpringContextHolder<IHotelService>.GetObject("HotelService");
            THHotel hotel = service.SearchHHotel_qly(new THHotel { HotelCode = uMember.HotelCode }).First();
            THUser user = Service.Common.User.GetUser();
            if (user != null)
            {
                hotelCode = user.HotelCode;
                hotel = user.HHotels.Find(x => x.HotelCode == hotelCode);
            }

            // A null account or a remaining MsgAmount of zero or less ends the method quietly, and
            // nothing is queued.
            TSInfo tsInfo = GetSmsId(hotel);
            if(tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // Template code 1 must exist for this hotel. Its first match must not be set to
            // Holdup; otherwise the method returns without queuing anything.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 1, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // The guest's name is copied onto the member so that InitMember fills a Name
            // placeholder with it.
            uMember.Name = uGuest.Name;
            // CreateContent must run before the Init calls, because it resets _dic and
            // _sendContent. The Init calls only replace placeholders recorded in _dic.
            CreateContent(1, hotelCode);
            InitMember(uMember);
            InitGuest(uGuest);

            // The hotel's SmsSign is prefixed to the filled text, and the member's Tel becomes the
            // destination number.
            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uMember.Tel,
                TemplateId = 1
            };
            // When AbleSendSms rejects the row, it is dropped without being saved and without an
            // error.
            if(!AbleSendSms(queue))
            {
                return;
            }
            // A false result from saving is turned into an exception carrying Constants.SMSERROR,
            // so the caller sees the failure.
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            // The job name combines queue.Id, as read after saving, with DateTime.Now.ToBinary().
            // Two jobs for the same id therefore still get different names. The AccountImpl job is
            // scheduled with the value 1.0.
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        /// <summary>
        /// 检测
        /// </summary>
        /// <param name="tsQueue"></param>
        /// <returns></returns>
        private bool AbleSendSms(TSQueue tsQueue)
        {
            // The checks run in order. An empty or null Tel rejects first, then empty or null
            // Content. When HotelCode is non-blank, the hotel record must have a non-blank
            // QlyHotelCode. Only when HotelCode is blank is the number tested with IsHandset.
            bool b = false;
            if(tsQueue.Tel == ""|| tsQueue.Tel == null)
            {
                b = false;
            }else if(tsQueue.Content == ""|| tsQueue.Content == null)
            {
                b = false;
            }
            else if(!string.IsNullOrWhiteSpace(tsQueue.HotelCode))
            {
                // The lookup uses FirstOrDefault and then reads result.QlyHotelCode, so it expects
                // a hotel row to exist for the code.
                THHotel result = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = tsQueue.HotelCode }).FirstOrDefault();
                if (string.IsNullOrWhiteSpace(result.QlyHotelCode))
                {
                    b = false;
                }
                else
                    b = true;
            }
            else
            {

                if (!IsHandset(tsQueue.Tel))
                {
                    b = false;
                }
                else
                {
                    b = true;
                }
            }
            return b;
        }
        /// <summary>
        /// 手机正则判断
        /// </summary>
        /// <param name="str_handset"></param>
        /// <returns></returns>
        public bool IsHandset(string str_handset)
        {
            // The pattern is anchored only at the start. It needs one or more '1' characters, then
            // one or more characters from the set 3, 4, 5, 7, 8 or comma, then nine digits, and
            // any trailing text is allowed. For example, "13812345678" matches as '1', '3', then
            // the nine digits "812345678".
            return System.Text.RegularExpressions.Regex.IsMatch(str_handset, @"^[1]+[3,4,5,7,8]+\d{9}");
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="uMember"></param>
        /// <param name="uGuest"></param>
        /// <param name="recharge"></param>
        /// <param name="gift"></param>
        public void CreateMemberRecQueue(TUMember uMember, TUGuest uGuest, decimal recharge, decimal gift)
        {
            // User.GetUser() is dereferenced without a null check, so this path needs a logged-in
            // user whose HHotels contains the user's own HotelCode.
            string hotelCode = User.GetUser().HotelCode;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // Template code 2 is used for recharge messages. A missing template or one set to
            // Holdup returns without queuing.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 2, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            uMember.Name = uGuest.Name;
            CreateContent(2, hotelCode);
            InitMember(uMember);
            InitGuest(uGuest);
            // The recharge and gift amounts are filled after the Init calls, using
            // decimal.ToString(). For example, 100.50m becomes "100.50" under a culture that uses
            // '.' as the decimal separator.
            if (_dic.ContainsKey("_cz_money"))
            {
                _sendContent = _sendContent.Replace(_dic["_cz_money"], recharge.ToString());
            }
            if (_dic.ContainsKey("_zs_money"))
            {
                _sendContent = _sendContent.Replace(_dic["_zs_money"], gift.ToString());
            }

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uMember.Tel,
                TemplateId = 2
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        /// <summary>
        /// 会员充值(第三方系统)
        /// </summary>
        /// <param name="uMember"></param>
        /// <param name="uGuest"></param>
        /// <param name="recharge"></param>
        /// <param name="gift"></param>
        public void CreateMemberRecQueue_Third(TUMember uMember, TUGuest uGuest, decimal recharge, decimal gift,THHotel hotel)
        {
            // Works the same as CreateMemberRecQueue, but takes the hotel as a parameter and the
            // code from the member instead of from a logged-in user. The account lookup and the
            // SmsSign prefix both use the passed hotel.
            string hotelCode = uMember.HotelCode;
            THHotel thhotel = hotel;
            TSInfo tsInfo = GetSmsId(thhotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // The template is chosen by the member's HotelCode, which may differ from the code of
            // the passed hotel.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 2, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            uMember.Name = uGuest.Name;
            CreateContent(2, hotelCode);
            InitMember(uMember);
            InitGuest(uGuest);
            if (_dic.ContainsKey("_cz_money"))
            {
                _sendContent = _sendContent.Replace(_dic["_cz_money"], recharge.ToString());
            }
            if (_dic.ContainsKey("_zs_money"))
            {
                _sendContent = _sendContent.Replace(_dic["_zs_money"], gift.ToString());
            }

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uMember.Tel,
                TemplateId = 2
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        /// <summary>
        /// 会员消费
        /// </summary>
        /// <param name="uMember"></param>
        /// <param name="point">消费积分</param> 
        /// <param name="money">消费</param>
        public void CreateMemberConQueue(TUMember uMember, int point, decimal money)
        {
            // The member's Name is taken from the first guest with the same ArchivesNo.
            // FirstOrDefault().Name expects such a guest to exist.
            string hotelCode = User.GetUser().HotelCode;
            uMember.Name = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = uMember.ArchivesNo }).FirstOrDefault().Name;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
             TSInfo tsInfo = GetSmsId(hotel);
             if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
             {
                 return;
             }
            // Template code 3 is used for consumption messages.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 3, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            CreateContent(3, hotelCode);
            // The ConsumeMoney placeholder receives the member's Overage, or "0" when it is null;
            // the money argument is used for AllConsume. This runs before InitMember, so a member
            // property with the same name finds no placeholder left to replace.
            if (_dic.ContainsKey("ConsumeMoney"))
            {
                string v = uMember.Overage == null ? "0" : uMember.Overage.ToString();
                _sendContent = _sendContent.Replace(_dic["ConsumeMoney"], v);
            }
            InitMember(uMember);
            // ConPoint, HotelName and AllConsume are filled from the arguments and the hotel. Each
            // Replace swaps every occurrence of the placeholder.
            if (_dic.ContainsKey("ConPoint"))
            {
                _sendContent = _sendContent.Replace(_dic["ConPoint"], point.ToString());
            }
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            if (_dic.ContainsKey("AllConsume"))
            {
                _sendContent = _sendContent.Replace(_dic["AllConsume"], money.ToString());
            }

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uMember.Tel,
                TemplateId = 3
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        /// <summary>
        /// Queues a payment message using template code 11. The hotel comes from the member's
        /// HotelCode, and a logged-in user's hotel takes its place when one exists, as in
        /// CreateAddMemberQueue.
        /// </summary>
        public void CreateMemberPayQueue(TUMember uMember, decimal money)
        {
            string hotelCode = uMember.HotelCode;
            THHotel hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First();
            if (Service.Common.User.GetUser() != null)
            {
                hotelCode = Service.Common.User.GetUser().HotelCode;
                hotel = Service.Common.User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            }
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 11, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // The guest lookup happens only after the account and template checks pass.
            // FirstOrDefault().Name expects a guest with the member's ArchivesNo.
            uMember.Name = BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = uMember.ArchivesNo }).FirstOrDefault().Name;
            CreateContent(11, hotelCode);
            // As in CreateMemberConQueue, ConsumeMoney is filled with Overage before InitMember
            // runs, and money fills AllConsume.
            if (_dic.ContainsKey("ConsumeMoney"))
            {
                string v = uMember.Overage == null ? "0" : uMember.Overage.ToString();
                _sendContent = _sendContent.Replace(_dic["ConsumeMoney"], v);
            }
            InitMember(uMember);
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            if (_dic.ContainsKey("AllConsume"))
            {
                _sendContent = _sendContent.Replace(_dic["AllConsume"], money.ToString());
            }

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uMember.Tel,
                TemplateId = 11
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }

        /// <summary>
        /// 宾客入住
        /// </summary>
        /// <param name="order"></param>
        /// <param name="uGuest"></param>
        public void CreateGuestCheckInQueue(TUOrder order, TUGuest uGuest)
        {
            // With a logged-in user, the order's Hotelcode is overwritten with the user's
            // HotelCode, which changes the caller's object. Without a user, the hotel is read by
            // the order's existing code and First() throws if none is found.
            THHotel hotel = new THHotel();
            if (Service.Common.User.GetUser() != null)
            {
                order.Hotelcode = User.GetUser().HotelCode;
                hotel = User.GetUser().HHotels.Find(x => x.HotelCode == order.Hotelcode);
            }
            else
            {
                hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = order.Hotelcode }).First();
            }
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // Template code 4 is used for check-in messages.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 4, HotelCode = order.Hotelcode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // InitOrder runs before InitGuest. A placeholder matching a property of both types is
            // filled from the order, because the guest pass no longer finds it.
            CreateContent(4, order.Hotelcode);
            InitOrder(order);
            InitGuest(uGuest);
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            // All rooms come from the orders that share the relation code of this order's relation
            // record. Each room number is followed by a comma, so rooms 101 and 102 give
            // "101,102,".
            if (_dic.ContainsKey("_room_no"))
            {
                string roomNos = null;
                // FirstOrDefault is dereferenced at once, so an order relation row must exist for
                // this OrderNo when the template uses "_room_no".
                TUOrderRela ordRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { OrderNo = order.OrderNo, Hotelcode = order.Hotelcode }).FirstOrDefault();
                List<TUOrder> orders = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { RelaCode = ordRela.RelaCode, Hotelcode = order.Hotelcode });
                foreach (TUOrder ord in orders)
                {
                    roomNos = roomNos + ord.RoomNo + ",";
                }
                _sendContent = _sendContent.Replace(_dic["_room_no"], roomNos);
            }
            // The room type title replaces its placeholder only when a type matches the order's
            // RoomTypeCode; otherwise the placeholder text stays in the message.
            if (_dic.ContainsKey("_room_type"))
            {
                List<TRRoomType> rtype = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { RoomTypeCode = order.RoomTypeCode, HotelCode = order.Hotelcode });
                if (rtype.Any())
                {
                    string rtypetitle = rtype[0].RoomTypeTitle;
                    _sendContent = _sendContent.Replace(_dic["_room_type"], rtypetitle);
                }
            }

            // The destination is the guest's Mobile, not a member Tel.
            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = order.Hotelcode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = uGuest.Mobile,
                TemplateId = 4
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        public void CreateMemberBirQueue()
        {
            // Loads member rows as Hashtables, filtered by a WhereBeginTime of now. Column names
            // such as "hotel_code" and "tel" are read straight from each row.
            IList<Hashtable> memlist = BusinessFacade.UMemberBusiness.QueryUMember(new TUMember { WhereBeginTime = DateTime.Now });
            // This local shadows the _sendContent field. Each member's text starts from a fresh
            // copy of the template, so one member's values never carry over to the next.
            string _sendContent = string.Empty;
            foreach (Hashtable member in memlist)
            {
                string hotelcode = member["hotel_code"] == null ? "" : member["hotel_code"].ToString();
                THHotel hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelcode }).FirstOrDefault();

                // CreateContent runs for every member before that member's account check, and it
                // loads template code 5 for the member's hotel.
                CreateContent(5, hotel.HotelCode);
                TSInfo tsInfo = GetSmsId(hotel);
                // A missing account or zero remaining balance uses return, not continue. This ends
                // processing of every remaining member in the list.
                if (tsInfo != null)
                {
                    if (Convert.ToInt32(tsInfo.MsgAmount) <= 0)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                // The template checks also return, so a hotel without an active code-5 template
                // stops the whole loop.
                List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 5, HotelCode = hotelcode });
                if (listTemplet.Any())
                {
                    TSTemplet sTemplet = listTemplet[0];
                    if (sTemplet.IsSend == (int)SendStatus.Holdup)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
                // Copies the freshly built template text into the local variable before any
                // placeholders are filled.
                _sendContent = this._sendContent;
                // Members with a null "tel" column are skipped without any message being built.
                if (member["tel"] != null)
                {
                    // Each template field whose key is also a Hashtable column is replaced with
                    // that column's value, unless the value is null.
                    foreach (KeyValuePair<string, string> v in _dic)
                    {
                        if (member.Contains(v.Key))
                        {
                            if (member[v.Key] != null)
                            {
                                _sendContent = _sendContent.Replace(v.Value, member[v.Key].ToString());
                            }
                        }
                    }
                    if (_dic.ContainsKey("HotelName"))
                    {
                        _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
                    }
                    TSQueue queue = new TSQueue
                    {
                        Content = hotel.SmsSign + _sendContent,
                        HotelCode = hotelcode,
                        CreateTime = DateTime.Now,
                        Status = (int)MsgStatus.Enter,
                        Tel = member["tel"].ToString(),
                        TemplateId = 5
                    };
                    // Unlike the account and template checks, a rejected row only skips this
                    // member.
                    if (!AbleSendSms(queue))
                    {
                        continue;
                    }
                    bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

                    if (!flag)
                    {
                        throw new Exception(Constants.SMSERROR);
                    }
                    string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
                    QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
                }
            }
        }
        /// <summary>
        /// 增加协议单位
        /// </summary>
        /// <param name="tuProtocolUnit"></param>
        public void CreateUnitAddQueue(TUProtocolUnit tuProtocolUnit)
        {
            // Needs a logged-in user, whose hotel supplies the account, the template lookup and
            // the SmsSign prefix.
            string hotelCode = User.GetUser().HotelCode;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // Template code 6 is used when a protocol unit is added.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 6, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            CreateContent(6, hotelCode);
            InitProtocolUnit(tuProtocolUnit);
            // A template without a HotelName placeholder ends the method, so code 6 is only queued
            // when the template names the hotel.
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            else
            {
                return;
            }
            // The destination is the unit's Mobile.
            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = tuProtocolUnit.Mobile,
                TemplateId = 6
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }
        /// <summary>
        /// 宾客预抵
        /// </summary>
        /// <param name="model"></param>
        public void CreateGuestDesQueue(TUReserve model)
        {
            // The hotel comes from the logged-in user's HHotels when there is a user, and from the
            // hotel table otherwise. Either way it is matched on the reservation's Hotelcode.
            string hotelCode = model.Hotelcode;
            THHotel hotel = new THHotel();
            if (Service.Common.User.GetUser() != null)
            {
                hotel = Service.Common.User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            }
            else
            {
                hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
            }
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            // Template code 12 is used for expected-arrival messages.
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 12, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            CreateContent(12, hotelCode);
            if (_dic.ContainsKey("Name"))
            {
                _sendContent = _sendContent.Replace(_dic["Name"], model.Name);
            }
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            // For each room type of the hotel, counts the reserved rooms under this main order
            // number and lists only the types with at least one room. For example, a type titled
            // "Twin" with 2 rooms adds "Twin:2间,". With no matches, the placeholder is replaced
            // with null, which removes it.
            if (_dic.ContainsKey("_room_type_info"))
            {
                string rtypetitle = null;
                List<TRRoomType> rtypes = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = model.Hotelcode });
                foreach (TRRoomType ty in rtypes)
                {
                    int num = BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { MainOrderNo = model.OrderNo, RoomtypeCode = ty.RoomTypeCode }).Count();
                    if (num > 0)
                        rtypetitle = rtypetitle + ty.RoomTypeTitle + ":" + num + "间,";
                }
                _sendContent = _sendContent.Replace(_dic["_room_type_info"], rtypetitle);
            }
            // Daynum, InTime and KeepTime are read with .Value. Each must have a value when its
            // placeholder appears in the template, or an InvalidOperationException is thrown.
            if (_dic.ContainsKey("Day"))
            {
                _sendContent = _sendContent.Replace(_dic["Day"], model.Daynum.Value.ToString());
            }
            if (_dic.ContainsKey("Time"))
            {
                // The arrival date uses the two-digit-year format yy-MM-dd, and the keep time
                // below also includes hours and minutes.
                _sendContent = _sendContent.Replace(_dic["Time"], model.InTime.Value.ToString("yy-MM-dd"));
            }
            if (_dic.ContainsKey("ReseTime"))
            {
                _sendContent = _sendContent.Replace(_dic["ReseTime"], model.KeepTime.Value.ToString("yy-MM-dd HH:mm"));
            }
            if (_dic.ContainsKey("BatchNum"))
            {
                _sendContent = _sendContent.Replace(_dic["BatchNum"], model.BatchNo);
            }
            // The hotel's phone number is read from the hotel table even when the hotel came from
            // the user's list, and First() requires that row to exist.
            if (_dic.ContainsKey("Tel"))
            {
                string tel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = model.Hotelcode }).First().Tel;
                _sendContent = _sendContent.Replace(_dic["Tel"], tel);
            }

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = model.Hotelcode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = model.Mobile,
                TemplateId = 12
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);
            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }

        /// <summary>
        /// Builds a reservation-cancellation message from template code 13. It fills the same
        /// placeholders as CreateGuestDesQueue, except the keep time and the hotel phone.
        /// </summary>
        public void CreateDesCancleQueue(TUReserve model)
        {
            string hotelCode = model.Hotelcode;
            THHotel hotel = new THHotel();
            if (Service.Common.User.GetUser() != null)
            {
                hotel = Service.Common.User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            }
            else
            {
                hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).FirstOrDefault();
            }
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 13, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            CreateContent(13, hotelCode);
            if (_dic.ContainsKey("Name"))
            {
                _sendContent = _sendContent.Replace(_dic["Name"], model.Name);
            }
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            // The room-type summary is built the same way as in CreateGuestDesQueue, by counting
            // reserved rooms per type under the main order number.
            if (_dic.ContainsKey("_room_type_info"))
            {
                string rtypetitle = null;
                List<TRRoomType> rtypes = BusinessFacade.RRoomTypeBusiness.SearchRRoomType(new TRRoomType { HotelCode = model.Hotelcode });
                foreach (TRRoomType ty in rtypes)
                {
                    int num = BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom { MainOrderNo = model.OrderNo, RoomtypeCode = ty.RoomTypeCode }).Count();
                    if (num > 0)
                        rtypetitle = rtypetitle + ty.RoomTypeTitle + ":" + num + "间,";
                }
                _sendContent = _sendContent.Replace(_dic["_room_type_info"], rtypetitle);
            }
            if (_dic.ContainsKey("Day"))
            {
                // Daynum and InTime must have values when their placeholders appear, because
                // .Value is read directly.
                _sendContent = _sendContent.Replace(_dic["Day"], model.Daynum.Value.ToString());
            }
            if (_dic.ContainsKey("Time"))
            {
                _sendContent = _sendContent.Replace(_dic["Time"], model.InTime.Value.ToString("yy-MM-dd"));
            }
           
            if (_dic.ContainsKey("BatchNum"))
            {
                _sendContent = _sendContent.Replace(_dic["BatchNum"], model.BatchNo);
            }            

            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = model.Hotelcode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = model.Mobile,
                TemplateId = 13
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);
            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }

 
        /// <summary>
        /// 协议消费通知
        /// </summary>
        /// <param name="tuProtocolUnit"></param>
        public void CreateUnitConQueue(TUProtocolUnit tuProtocolUnit, float _gz_money)
        {
            // Queues a protocol-unit consumption message from template code 7, using the logged-in
            // user's hotel.
            string hotelCode = User.GetUser().HotelCode;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = 7, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            CreateContent(7, hotelCode);
            // InitProtocolUnit fills placeholders from the unit's properties first. The hotel name
            // and amounts are filled after that.
            InitProtocolUnit(tuProtocolUnit);
            if (_dic.ContainsKey("HotelName"))
            {
                _sendContent = _sendContent.Replace(_dic["HotelName"], hotel.Name);
            }
            if (_dic.ContainsKey("_gz_money"))
            {
                // The amount passed in is written with float.ToString().
                _sendContent = _sendContent.Replace(_dic["_gz_money"], _gz_money.ToString());
            }
            // Adds up Money over the unit's unsettled accounts (IsSettle 0) of business type
            // Constants.JSGZDW. For example, balances of 100 and 50.5 give "150.5". An empty list
            // sums to 0.
            if (_dic.ContainsKey("_gz_allMoney"))
            {
                List<THUnitAccount> listAcc = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(
                    new THUnitAccount
                    {
                        CustomAcc = tuProtocolUnit.ArchivesNo,
                        BusinessType = Constants.JSGZDW,
                        IsSettle = 0
                    });
                var sum = listAcc.Sum(acc => acc.Money);
                _sendContent = _sendContent.Replace(_dic["_gz_allMoney"], sum.ToString());
            }
            // The destination is the unit's Tel, whereas CreateUnitAddQueue uses Mobile.
            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = tuProtocolUnit.Tel,
                TemplateId = 7
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }

        /// <summary>
        /// The template code is passed in as i, so one method serves several anomaly message types.
        /// </summary>
        public void CreateAnomalyQueue(TRAnomaly trAnomaly, int i)
        {
            string hotelCode = User.GetUser().HotelCode;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            TSInfo tsInfo = GetSmsId(hotel);
            if (tsInfo == null || Convert.ToInt32(tsInfo.MsgAmount) <= 0)
            {
                return;
            }
            List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = i, HotelCode = hotelCode });

            if (listTemplet.Any())
            {
                TSTemplet sTemplet = listTemplet[0];
                if (sTemplet.IsSend == (int)SendStatus.Holdup)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            /*8 为 排班异常到工 9异常未到岗31代表维修上报 32维修处理  或以上*/
            CreateContent(i, hotelCode);
            // Property values of the anomaly record are filled in, along with the room number
            // looked up from its RoomCode.
            InitTrAnomaly(trAnomaly);

            // The destination is _sendTel, which CreateContent sets from the template only for the
            // PayAnomaly and PayAndWorkAnomaly codes. For other codes it keeps whatever value an
            // earlier call left.
            TSQueue queue = new TSQueue
            {
                Content = hotel.SmsSign + _sendContent,
                HotelCode = hotelCode,
                CreateTime = System.DateTime.Now,
                Status = (int)MsgStatus.Enter,
                Tel = _sendTel,
                TemplateId = i
            };
            if (!AbleSendSms(queue))
            {
                return;
            }
            bool flag = BusinessFacade.SQueueBusiness.SaveSQueue(queue);

            if (!flag)
            {
                throw new Exception(Constants.SMSERROR);
            }
            string jobName = "sms-" + queue.Id + "-" + DateTime.Now.ToBinary();
            QuartzBusiness.GetInstance().AddSimpleTriggerJob<AccountImpl>(jobName, 1.0);
        }

        /// <summary>
        /// Returns the SMS account for the logged-in user's current hotel by passing that hotel to
        /// GetSmsId.
        /// </summary>
        public TSInfo GetSmsInfo()
        {
            string hotelCode = User.GetUser().HotelCode;
            THHotel hotel = User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode);
            return GetSmsId(hotel);
        }

        /// <summary>
        /// 获取短信账户
        /// </summary>
        /// <param name="thhotel"></param>
        /// <returns></returns>
        public TSInfo GetSmsId(THHotel thhotel)
        {
            // The request wraps hotelCode, hotelName and telPhone elements inside request and sms
            // elements. The text values are escaped by EscapeXmlText.
            string xmlhead = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            StringBuilder xmlheadd = new StringBuilder(xmlhead);
            xmlheadd.Append("<request>");
            xmlheadd.Append("<sms>");
            xmlhead = xmlheadd.ToString();
            string xmlfoot = "</sms></request>";

            try
            {
                // With no network reported by XmlService.IsInter, or a blank QlyHotelCode, an
                // error is logged and null is returned. Callers treat null as "do not queue".
                if (XmlService.IsInter) //判断网络
                {
                    if (!string.IsNullOrWhiteSpace(thhotel.QlyHotelCode))
                    {
                        StringBuilder xmlbodyb = new StringBuilder();
                        xmlbodyb.AppendFormat("<hotelCode>{0}</hotelCode>", EscapeXmlText(thhotel.QlyHotelCode));
                        xmlbodyb.AppendFormat("<hotelName>{0}</hotelName>", EscapeXmlText(thhotel.Name));
                        xmlbodyb.AppendFormat("<telPhone>{0}</telPhone>", EscapeXmlText(thhotel.Tel));
                        string xmlbody = xmlbodyb.ToString();
                        XmlDocument xmldoc = new XmlDocument();

                        string xml = xmlhead + xmlbody + xmlfoot;

                        MelrevioServiceClient hjc = new MelrevioServiceClient();
                        // The remote reply is parsed into the shared dictionary. A "result" of "0"
                        // means the "data" entry holds an XML document with an SMS root.
                        string xmls = hjc.getHotelSmsId(xml);
                        hjc.Close();
                        ResoveResultXmlString(xmls);
                        if (dictionary["result"].Equals("0"))
                        {
                            xmldoc.LoadXml(dictionary["data"]);
                            XmlNode node = xmldoc.SelectSingleNode("SMS");
                            XmlNodeList xl = node.ChildNodes;
                            Dictionary<string, string> dir = new Dictionary<string, string>();
                            dir.Clear();
                            // Each child element of SMS becomes one entry in dir. The keys id,
                            // msgAmount, msgTotal and IsOpen must all be present, or the indexer
                            // throws.
                            foreach (XmlNode xn in xl)
                            {
                                dir.Add(xn.Name, xn.InnerXml);
                            }

                            TSInfo tsinfo = new TSInfo();
                            tsinfo.Id = dir["id"];
                            tsinfo.MsgAmount = dir["msgAmount"];
                            tsinfo.MsgTotal = dir["msgTotal"];
                            tsinfo.IsOpen = dir["IsOpen"];
                            // An IsOpen of "0" returns null, so every event method stops without
                            // queuing.
                            if (tsinfo.IsOpen == "0")
                            {
                                log.Error("小飞鸽业务未开通！");
                                return null;
                            }
                            // A zero or negative balance is only logged here and the account is
                            // still returned. The event methods then stop on MsgAmount <= 0
                            // themselves.
                            if (Convert.ToInt32(tsinfo.MsgAmount) <= 0)
                            {
                                //如进行必须在保存酒店基础资料时弹出，此处打印为代理商短信量不足，目前为仅打印日志
                                log.Error("小飞鸽剩余短信不足！");
                            }
                            // The account id and hotel code are recorded only when the
                            // register-info table has no rows at all. SendSms later reads its
                            // Account from the first such row.
                            List<TSRegisterInfo> tss = BusinessFacade.SRegisterInfoBusiness.SearchSRegisterInfo(new TSRegisterInfo { });
                            if (!tss.Any())
                            {
                                bool b = BusinessFacade.SRegisterInfoBusiness.SaveSRegisterInfo(new TSRegisterInfo { Account = tsinfo.Id, HotelCode = thhotel.HotelCode });
                                if (b == false)
                                {
                                    throw new Exception(Constants.ERROR0);
                                }
                            }
                            return tsinfo;
                        }
                        log.Error("小飞鸽账户获取失败：" + dictionary["result"]);
                        return null;
                    }
                    log.Error("千里眼酒店代码为空");//提供千里眼错误信息
                    return null;

                }            
                log.Error("小飞鸽云端网络不通，请检测网络状况");
                return null;
            }
            catch (Exception e)
            {
                // Any failure, including one thrown by the register save above, is rethrown as a
                // new Exception that carries only the original message.
                throw new Exception(e.Message);
            }
        }
        /// <summary>
        /// 生成发送短信工作
        /// </summary>
        public void SendSms()
        {
            // Must run after event methods have saved rows in the Enter status. Each row is marked
            // Enter2 before it is sent and ends as Success or Fail.
            try
            {
                string xmlrs = "";
                //查询要发送短信
                IList<TSQueue> queues = BusinessFacade.SQueueBusiness.SearchSQueue(new TSQueue { Status = (int)MsgStatus.Enter }, null);
                // An empty register-info table leaves rinfo as a new object, so its Account goes
                // into the request as an empty id.
                TSRegisterInfo rinfo = new TSRegisterInfo();

                List<TSRegisterInfo> rinfos = BusinessFacade.SRegisterInfoBusiness.SearchSRegisterInfo(new TSRegisterInfo { });
                if (rinfos.Any())
                {
                    rinfo = rinfos[0];
                }
                
                // Templates are loaded once, filtered by a SendTime of 25. Each queue row is
                // matched to a template by TemplateId and HotelCode.
                List<TSTemplet> listTemplet = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet
                {
                    SendTime = 25
                });
                string mtype = string.Empty;
                string utime = string.Empty;

                foreach (var tsQueue in queues)
                {
                    var sTemplet = listTemplet.Find(x => x.TempletCode == tsQueue.TemplateId && x.HotelCode == tsQueue.HotelCode);

                    if (sTemplet != null)
                    {
                        if (sTemplet.Id != null)//消息模板不为空
                        {
                            mtype = "2";
                            // A matched template with an Id sends at a fixed hour with msgType
                            // "2". Hours below 12 use today's date and other hours use tomorrow's.
                            // For example, a SendTime of 9 gives today's date followed by "
                            // 9:00:00", without zero padding.
                            if (sTemplet.SendTime < 12)
                            {
                                utime = (DateTime.Now).ToString("yyyy-MM-dd") + " " + sTemplet.SendTime + ":00:00";
                            }
                            else
                            {
                                utime = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")
                                        + " " + sTemplet.SendTime + ":00:00";
                            }

                        }
                        else
                        {
                            // Without a matching template, or with a template that has no Id, the
                            // current time is sent with msgType "1".
                            utime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            mtype = "1";
                        }
                    }
                    else
                    {
                        utime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        mtype = "1";
                    }

                    // The row's hotel must exist, and its QlyHotelCode is sent as the hotelCode
                    // element.
                    THHotel hotel = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = tsQueue.HotelCode }).FirstOrDefault();
                    string hotelCode = hotel.QlyHotelCode;
                    #region Xml拼接
                    string xmlhead = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
                    StringBuilder xmlheadd = new StringBuilder(xmlhead);
                    xmlheadd.Append("<request>");
                    xmlheadd.Append("<sms>");
                    xmlhead = xmlheadd.ToString();
                    string xmlfoot = "</sms></request>";                   
                    StringBuilder xmlbody = new StringBuilder();
                    xmlbody.AppendFormat("<id>{0}</id>", EscapeXmlText(rinfo.Account));
                    xmlbody.AppendFormat("<hotelCode>{0}</hotelCode>", EscapeXmlText(hotelCode));//千里眼酒店代码LF成公司代码
                    xmlbody.AppendFormat("<msgType>{0}</msgType>", mtype);//1代表精确发送。2代表指定时间段发送3指定时间发送
                    xmlbody.AppendFormat("<sendTime>{0}</sendTime>", utime);//支持自定义时间如2010-12-12,6代表定时6点发送，指定时间发送优先于精确发送
                    xmlbody.AppendFormat("<msgContent>{0}</msgContent>", EscapeXmlText(tsQueue.Content));//短信内容
                    xmlbody.AppendFormat("<phoneNumber>{0}</phoneNumber>", EscapeXmlText(tsQueue.Tel));//手机号码

                    string xmlbd = xmlbody.ToString();
                    string xml = xmlhead + xmlbd + xmlfoot;
                    #endregion Xml拼接

                    
                    MelrevioServiceClient hjc = new MelrevioServiceClient();///调用云端接口
                    ///调整短信信息，防止分布式服务的重复发送
                    xmlrs = "";
                    try
                    {
                        // The status is changed to Enter2 before the remote call, so a later run
                        // that searches for Enter rows does not pick this row up again.
                        tsQueue.Status = (int)MsgStatus.Enter2;
                        BusinessFacade.SQueueBusiness.UpdateSQueue(tsQueue);
                        xmlrs = hjc.sendMsg(xml);//返回值先判空

                    }
                    catch (Exception e)
                    {
                        log.Error("云端网络错误,发送短信失败!");
                        tsQueue.Status = (int)MsgStatus.Fail;
                        bool failFlag = BusinessFacade.SQueueBusiness.UpdateSQueue(tsQueue);
                        if (!failFlag)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                    }

                    // An empty reply gives the dictionary "result" and "resultMessage" but no
                    // "errMsg". errMsg is then null, so that row is also marked Fail.
                    hjc.Close();
                    ResoveResultXmlString(xmlrs);
                    string errMsg;
                    dictionary.TryGetValue("errMsg", out errMsg);
                    // Only an errMsg of exactly "0" counts as sent. Any other value, or a missing
                    // value, is treated as a failure.
                    if ("0".Equals(errMsg))//发送成功修改短信队列状态：待发送更改为完成状态
                    {
                        tsQueue.Status = (int)MsgStatus.Success;
                        try
                        {
                            bool flag = BusinessFacade.SQueueBusiness.UpdateSQueue(tsQueue);
                            if (!flag)
                            {
                                // A failed status update throws Constants.ERROR0. The outer catch
                                // logs it and rethrows it, which stops the remaining rows in this
                                // run.
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new Exception(Constants.ERROR0);
                        }

                    }
                    else//发送失败目前进行失败重发.修改短信队列状态：待发送更改为等待状态
                    {

                        log.Error("发送短信失败：" + errMsg);
                        // A failed send is stored as Fail. This method does not pick up Fail rows
                        // again, because it only searches for Enter.
                        tsQueue.Status = (int)MsgStatus.Fail;
                        try
                        {
                            bool flag = BusinessFacade.SQueueBusiness.UpdateSQueue(tsQueue);
                            if (!flag)
                            {
                                throw new Exception(Constants.ERROR0);
                            }
                        }
                        catch (Exception e)
                        {
                            throw new Exception(Constants.ERROR0);
                        }
                        
                    }


                }

            }
            catch (Exception ex)
            {
                // Every error that reaches this point is logged with its exception and rethrown
                // unchanged to the caller.
                log.Error("发送短信队列异常：" + ex.Message, ex);
                throw;
   
            }
        }
        
        /// <summary>
        /// 初始化预警的变量和值
        /// </summary>
        /// <param name="trAnomaly"></param>
        private void InitTrAnomaly(TRAnomaly trAnomaly)
        {
            //依次判断短信模板的字段是否在异常表中，并对其进行替换
            Type tyeg = trAnomaly.GetType();
            // Walks the record's public properties. Each property whose name is a key in _dic and
            // whose value is not null replaces its placeholder with value.ToString().
            PropertyInfo[] pifs = tyeg.GetProperties();
            foreach (PropertyInfo pif in pifs)
            {
                if (_dic.ContainsKey(pif.Name))
                {
                    object v = pif.GetValue(trAnomaly, null);
                    if (v != null)
                    {
                        _sendContent = _sendContent.Replace(_dic[pif.Name], v.ToString());
                    }
                }
                // This RoomCode lookup sits inside the property loop, so it runs once for each
                // property. After the first replacement finds and swaps the placeholder, later
                // Replace calls find nothing left. Whichever runs first, this room number or a
                // RoomCode property value, is what the message shows.
                if (_dic.ContainsKey("RoomCode"))
                {
                    string hotelCode = Service.Common.User.GetUser().HotelCode;
                    List<TRRoom> rlists = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = trAnomaly.RoomCode, HotelCode = hotelCode });
                    if (rlists.Any())
                    {
                        string num = rlists[0].RoomNo;
                        _sendContent = _sendContent.Replace(_dic["RoomCode"], num);
                    }
                }
            }
        }
        /// <summary>
        /// 初始化单位和值
        /// </summary>
        /// <param name="unit"></param>
        private void InitProtocolUnit(TUProtocolUnit unit)
        {
            //依次判短信模板的字段是否在协议单位中，并对其进行替换
            Type tyeg = unit.GetType();
            // Replaces each placeholder whose key matches a public property name of the unit with
            // that property's non-null value. Placeholders with no matching property are left as
            // they are.
            PropertyInfo[] pifs = tyeg.GetProperties();
            foreach (PropertyInfo pif in pifs)
            {
                if (_dic.ContainsKey(pif.Name))
                {
                    object v = pif.GetValue(unit, null);
                    if (v != null)
                    {
                        _sendContent = _sendContent.Replace(_dic[pif.Name], v.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as InitProtocolUnit, but on the order's public properties. The guest
        /// check-in path fills these placeholders before the guest's own.
        /// </summary>
        private void InitOrder(TUOrder order)
        {
            //依次判短信模板的字段是否在订单中，并对其进行替换
            Type tyeg = order.GetType();
            PropertyInfo[] pifs = tyeg.GetProperties();
            foreach (PropertyInfo pif in pifs)
            {
                if (_dic.ContainsKey(pif.Name))
                {
                    object v = pif.GetValue(order, null);
                    if (v != null)
                    {
                        _sendContent = _sendContent.Replace(_dic[pif.Name], v.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Fills placeholders from the member's public properties. Callers that copy a guest name
        /// onto Name first, or pre-fill ConsumeMoney, control which value ends up in the text.
        /// </summary>
        private void InitMember(TUMember uMember)
        {
            //依次判短信模板的字段是否在会员中，并对其进行替换
            Type tyeg = uMember.GetType();
            PropertyInfo[] pifs = tyeg.GetProperties();
            foreach (PropertyInfo pif in pifs)
            {
                if (_dic.ContainsKey(pif.Name))
                {
                    object v = pif.GetValue(uMember, null);
                    if (v != null)
                    {
                        _sendContent = _sendContent.Replace(_dic[pif.Name], v.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Fills placeholders from the guest's public properties. Any placeholder already replaced
        /// by an earlier Init call is no longer found here.
        /// </summary>
        private void InitGuest(TUGuest uGuest)
        {
            //依次判短信模板的字段是否在宾客中，并对其进行替换
            Type tyeg = uGuest.GetType();
            PropertyInfo[] pifs = tyeg.GetProperties();
            foreach (PropertyInfo pif in pifs)
            {
                if (_dic.ContainsKey(pif.Name))
                {
                    object v = pif.GetValue(uGuest, null);
                    if (v != null)
                    {
                        _sendContent = _sendContent.Replace(_dic[pif.Name], v.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Resets the template state and then reloads it. Only a template with IsSend 1 for this
        /// code and hotel is used. If none is found, _sendContent and _dic stay empty.
        /// </summary>
        private void CreateContent(int id, string hotelcode)
        {
            _dic.Clear();
            _sendContent = string.Empty;
            //查询短信模板
            List<TSTemplet> tsTemplets = BusinessFacade.StempletBusiness.SearchSTemplet(new TSTemplet { TempletCode = id, HotelCode = hotelcode,IsSend=1});

            if (tsTemplets.Any())
            {
                //查询短信内容
                TSTemplet tsTemplet = tsTemplets[0];
                // Only the two anomaly codes take their destination number from the template;
                // other codes leave _sendTel unchanged.
                if (id == (int)TempletCode.PayAnomaly || id == (int)TempletCode.PayAndWorkAnomaly)
                {
                    _sendTel = tsTemplet.Tel;
                }
                List<TSTempletcontent> listtsContent = BusinessFacade.STempletContentBusiness.SearchSTempletContent(new TSTempletcontent
                {
                    Id = tsTemplet.ContentId
                });
                // A template whose content row is missing throws Constants.GETDATEERROR instead of
                // sending an empty text.
                if (listtsContent.Any())
                {
                    TSTempletcontent tsTempletcontent = listtsContent[0];
                    _sendContent = tsTempletcontent.Content;

                    //查询短信字段对应的汉字内容
                    List<TSField> listtsFields = BusinessFacade.SFieldBusiness.SearchSField(new TSField
                    {
                        TempletId = id
                    });

                    // Records only the fields of this template id whose placeholder text actually
                    // appears in the content. Two fields with the same FieldName would make
                    // Dictionary.Add throw.
                    foreach (var item in listtsFields)
                    {
                        if (_sendContent.Contains(item.FieldChinaName))
                        {
                            _dic.Add(item.FieldName, item.FieldChinaName);
                        }
                    }
                }
                else
                {
                    throw new Exception(Constants.GETDATEERROR);
                }
            }
        }
        /// <summary>
        /// SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with XML entities, so
        /// "A&amp;B" becomes "A&amp;amp;B". A null value stays null, which AppendFormat writes as
        /// empty text.
        /// </summary>
        private static string EscapeXmlText(object value)
        {
            return value == null ? null : System.Security.SecurityElement.Escape(value.ToString());
        }

        #region 解析xml公用方法
        /// <summary>
        /// Clears the shared dictionary before every parse and returns that same instance. Anything
        /// a caller kept from an earlier call is replaced.
        /// </summary>
        public Dictionary<string, string> ResoveResultXmlString(string xml)
        {
            dictionary.Clear();
            // A null or empty reply is recorded as result "1" with a message, so callers that
            // check for "0" see a failure.
            if (string.IsNullOrEmpty(xml))
            {
                dictionary.Add("result", "1");
                dictionary.Add("resultMessage", "云端返回值为空！！！");
            }
            else
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.LoadXml(xml);
                // The root element must be named either results or returnResult. Each child
                // element is added under its name with its inner XML. A repeated child name would
                // make Add throw.
                XmlNode node = xmldoc.SelectSingleNode("results");
                if (node == null)
                {
                    node = xmldoc.SelectSingleNode("returnResult");
                }

                XmlNodeList xpl = node.ChildNodes;
                foreach (XmlNode xn in xpl)
                {
                    dictionary.Add(xn.Name, xn.InnerXml);
                }
            }
            return dictionary;

        }
        #endregion
    }
}
