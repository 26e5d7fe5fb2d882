/*
 * Checks a session id carried in a SOAP header on each incoming WCF call, and rejects unknown or
 * expired sessions with a FaultException. SessionServiceBehavior can be registered from
 * configuration; it attaches a new ServiceInterpector to every endpoint dispatcher, so
 * AfterReceiveRequest runs before each operation and BeforeSendReply runs after it. All session
 * state lives in the shared Session singleton: SessionDic holds known sessions and SessionTime
 * holds the ones still live. The class also has helpers that read a header of the current
 * operation and write an operation log entry for a session.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common.Exceptions;
using MELREVIO.Server.Core.Common.Serializer;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Core.Common.Utils;
using System.Net;
using System.Net.Sockets;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Common;
using System.ServiceModel.Configuration;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Utils;
namespace MELREVIO.Server.Service.Common.Intercept
{
    //拦截器
    public class ServiceInterpector : IDispatchMessageInspector
    {
        #region implement IDispatchMessageInspector
        /// <summary>
        /// 获得请求消息
        /// </summary>
        /// <param name="request"></param>
        /// <param name="channel"></param>
        /// <param name="instanceContext"></param>
        /// <returns></returns>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            string action = request.Headers.Action;
            // The hh pattern is a 12-hour clock with no AM/PM marker; this line is only a console
            // trace and does not affect the call.
            Console.WriteLine(action + "获得请求时间戳: " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));
            string sessionId = null;
            // FindHeader returns -1 when no header with this name and namespace is present, so the
            // header is read only for a non-negative index.
            int index = request.Headers.FindHeader("sessionId", "http://hotelservice.example");
            if (index > -1)
            {
                //1键入相应头信息
                sessionId = request.Headers.GetHeader<string>(index);
            }
            // A call without the header passes unchecked; returning null means no correlation
            // state reaches BeforeSendReply.
            if (sessionId == null)
            {
                return null;
            }

            // The id must be in SessionDic first; an id missing there gets the same fault as an
            // expired one.
            var session = Core.Common.Session.Session.GetSession.SessionDic().ContainsKey(sessionId);
            if (!session)
            {
                throw new FaultException(Core.Common.Constants.ERROR_NO2);
            }
            //判断session是否过期
            bool acted = ExpiredSession(sessionId);
            //未过期
            if (!acted)
            {
                //2维持session
                DoSession.Update(sessionId);
            }
            else
            {
                //已过期
                DoSession.Update(sessionId);
                // DoSession.Update is called for the expired id too, before the fault, so both
                // branches make the same call and differ only in throwing.
                throw new FaultException(Core.Common.Constants.ERROR_NO2);
            }
            return null;
        }

        /// <summary>
        /// 请求处理完毕后发送消息
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="correlationState"></param>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
            // Only writes a trace line; the reply is passed on unchanged.
            Console.WriteLine("回复请求时间戳: " + DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));
        }
        #endregion

        /// <summary>
        /// 记录操作日志
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="action"></param>
        public void InsertCreateLog(string sessionId, string action)
        {
            try
            {
                // The log business object is resolved before the session check, so a failed lookup
                // also ends in the generic exception below.
                ILogBusiness logBusiness = SpringContextHolder<ILogBusiness>.GetObject("LogBusiness");
                if (!Core.Common.Session.Session.GetSession.SessionDic().ContainsKey(sessionId))
                {
                    // An unknown session id writes no log entry and returns without error.
                    return;
                }
                SessionModel sessionModel = (SessionModel)Core.Common.Session.Session.GetSession.Get(sessionId);
                THLog THLog = new THLog();
                THLog.SessionId = sessionId;
                THLog.UserId = sessionModel.ThUser.UserId;
                THLog.UserName = sessionModel.ThUser.Name;
                string ipaddress4WithMask = GetIpaddress4();
                string ipaddress = GetIpaddress();
                // The stored client IP is kept whenever it differs from the value GetIpaddress
                // returns; only when the two match is the GetIpaddress4 result used.
                THLog.RequestIp = sessionModel.ThUser.Ip != ipaddress ? sessionModel.ThUser.Ip : ipaddress4WithMask;
                THLog.RequestUrl = action;
                logBusiness.InsertCreateLog(THLog);
            }
            catch (Exception)
            {

                // Any failure, including a session with no user, surfaces as a plain Exception
                // with a fixed database-connection message, and the original exception is not
                // attached.
                throw new Exception("网络连接数据库失败！");
            }
        }

        private string GetIpaddress()
        {
            // Only the first address the host name resolves to is checked: the result is an empty
            // string unless that address is IPv6, and indexing throws if there are no addresses.
            IPAddress[] ipAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            String ipAddr = string.Empty;
            if (ipAddresses[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                ipAddr = ipAddresses[0].ToString();
            }
            return ipAddr;
        }
        private string GetIpaddress4()
        {
            IPAddress[] ipAddresses = Dns.GetHostAddresses(Dns.GetHostName());
            String ipAddr = string.Empty;
            // The IPv4 counterpart of GetIpaddress: an empty string unless the first resolved
            // address is IPv4.
            if (ipAddresses[0].AddressFamily == AddressFamily.InterNetwork)
            {
                ipAddr = ipAddresses[0].ToString();
            }
            return ipAddr;
        }


        /// <summary>
        /// 头部信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ns"></param>
        /// <returns></returns>
        public string GetHeaderValue(string name, string ns = "http://hotelservice.example")
        {
            // Reads from OperationContext.Current, so it works only while an operation call is
            // being processed.
            MessageHeaders headers = OperationContext.Current.IncomingMessageHeaders;
            int index = headers.FindHeader(name, ns);
            if (index > -1)
            {
                return headers.GetHeader<string>(index);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 维持未过期的session
        /// </summary>
        /// <param name="sessionId"></param>
        private void UpdateSession(string sessionId)
        {
            // Refreshes only sessions still present in SessionTime; an expired id is left
            // untouched.
            if (ExpiredSession(sessionId))
            {
                return;
            }
            DoSession.Update(sessionId);
        }

        /// <summary>
        /// 判断session是否过期
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public static bool ExpiredSession(string sessionId)
        {
            var st = Core.Common.Session.Session.GetSession.SessionTime();
            // True whenever SessionTime has no entry for the id, including ids that never had one.
            return !st.ContainsKey(sessionId);
        }
    }

    //拦截器
    public class SessionServiceBehavior : BehaviorExtensionElement, IServiceBehavior
    {
        #region override BehaviorExtensionElement
        protected override object CreateBehavior()
        {
            return new SessionServiceBehavior();
        }
        #endregion
        #region override BehaviorExtensionElement
        public override Type BehaviorType
        {
            get { return typeof(SessionServiceBehavior); }
        }

        #endregion
        #region implement IServiceBehavior
        /// <summary>
        /// No checks are made on the service description, so any service may carry this behavior.
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {

        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {

        }
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // Every endpoint on every channel dispatcher gets its own inspector instance, so all
            // endpoints of the host are checked.
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher endpointDispatcher in dispatcher.Endpoints)
                {
                    // 注册Session验证拦截器
                    endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new ServiceInterpector());
                }
            }
        }
        #endregion
    }
}
