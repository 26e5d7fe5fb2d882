using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Model.Common;

namespace Model.ServiceConnect
{
    /// <summary>
    /// Opens a channel to one server contract, sends the session header and closes the channel again.
    /// The server address comes from the client's settings (appSettings "ServerAddress"), default http://127.0.0.1:8090/.
    /// </summary>
    public static class ServiceInvoker
    {
        /// <summary>Header the server's interceptor reads the session from.</summary>
        public const string SessionHeaderName = "sessionId";
        public const string SessionHeaderNamespace = "http://hotelservice.example";
        public const string DefaultServerAddress = "http://127.0.0.1:8090/";

        private static string serverAddress;
        private static readonly ConcurrentDictionary<string, object> factories = new ConcurrentDictionary<string, object>();

        /// <summary>Base address of the server; set before the first call to change it.</summary>
        public static string ServerAddress
        {
            get
            {
                if (serverAddress == null)
                {
                    var configured = ConfigurationManager.AppSettings["ServerAddress"];
                    serverAddress = string.IsNullOrEmpty(configured) ? DefaultServerAddress : configured;
                }
                return serverAddress;
            }
            set
            {
                serverAddress = value;
                factories.Clear();
            }
        }

        public static Binding CreateBinding()
        {
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                SendTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(10),
                OpenTimeout = TimeSpan.FromMinutes(1),
                CloseTimeout = TimeSpan.FromMinutes(1)
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
            binding.ReaderQuotas.MaxDepth = 256;
            binding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
            return binding;
        }

        /// <summary>Endpoint of a contract: &lt;server&gt;/&lt;ServiceClassName&gt;/&lt;ContractName&gt;.</summary>
        public static EndpointAddress CreateAddress(string service, string contract)
        {
            var root = ServerAddress.EndsWith("/") ? ServerAddress : ServerAddress + "/";
            return new EndpointAddress(root + service + "/" + contract);
        }

        private static ChannelFactory<TChannel> Factory<TChannel>(string service)
        {
            var contract = typeof(TChannel);
            var key = service + "|" + contract.FullName;
            return (ChannelFactory<TChannel>)factories.GetOrAdd(key, k =>
            {
                var name = contract.Name;
                var attrs = contract.GetCustomAttributes(typeof(ServiceContractAttribute), false);
                if (attrs.Length > 0 && !string.IsNullOrEmpty(((ServiceContractAttribute)attrs[0]).Name))
                {
                    name = ((ServiceContractAttribute)attrs[0]).Name;
                }
                return new ChannelFactory<TChannel>(CreateBinding(), CreateAddress(service, name));
            });
        }

        /// <summary>Adds the session header of the signed-in client to the current outgoing message.</summary>
        public static void AddSessionHeader()
        {
            var sessionId = Session.GetSession.SessionId();
            if (!string.IsNullOrEmpty(sessionId))
            {
                OperationContext.Current.OutgoingMessageHeaders.Add(
                    MessageHeader.CreateHeader(SessionHeaderName, SessionHeaderNamespace, sessionId));
            }
        }

        public static TResult Call<TChannel, TResult>(string service, Func<TChannel, TResult> operation)
        {
            var factory = Factory<TChannel>(service);
            TChannel channel;
            // The factory opens on its first channel; Mono's ChannelFactory does not allow that from two threads at once.
            lock (factory)
            {
                channel = factory.CreateChannel();
            }
            var comm = (ICommunicationObject)channel;
            try
            {
                TResult result;
                using (new OperationContextScope((IContextChannel)channel))
                {
                    AddSessionHeader();
                    result = operation(channel);
                }
                comm.Close();
                return result;
            }
            catch (FaultException)
            {
                // A fault is the server's answer: the channel is sound, and aborting it under Mono cancels other calls in flight.
                comm.Close();
                throw;
            }
            catch
            {
                comm.Abort();
                // Under Mono an aborted channel can take its factory's transport with it: the next call builds a new factory.
                factories.TryRemove(service + "|" + typeof(TChannel).FullName, out _);
                throw;
            }
        }

        public static void Invoke<TChannel>(string service, Action<TChannel> operation)
        {
            Call<TChannel, object>(service, c => { operation(c); return null; });
        }
    }

    /// <summary>Base of the generated-style service clients: endpoint and binding from <see cref="ServiceInvoker"/>,
    /// and the session header on every message.</summary>
    public class ServiceClientBase<TChannel> : ClientBase<TChannel> where TChannel : class
    {
        protected ServiceClientBase(string service)
            : base(ServiceInvoker.CreateBinding(), ServiceInvoker.CreateAddress(service, ContractName()))
        {
            Endpoint.EndpointBehaviors.Add(new SessionHeaderBehavior());
        }

        private static string ContractName()
        {
            var attrs = typeof(TChannel).GetCustomAttributes(typeof(ServiceContractAttribute), false);
            return attrs.Length > 0 && !string.IsNullOrEmpty(((ServiceContractAttribute)attrs[0]).Name)
                ? ((ServiceContractAttribute)attrs[0]).Name
                : typeof(TChannel).Name;
        }
    }

    /// <summary>Adds the sessionId header to each request of a client that is not called through <see cref="ServiceInvoker"/>.</summary>
    public class SessionHeaderBehavior : IEndpointBehavior, IClientMessageInspector
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(this);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, IClientChannel channel)
        {
            var sessionId = Session.GetSession.SessionId();
            if (!string.IsNullOrEmpty(sessionId) && request.Headers.FindHeader(ServiceInvoker.SessionHeaderName, ServiceInvoker.SessionHeaderNamespace) < 0)
            {
                request.Headers.Add(MessageHeader.CreateHeader(ServiceInvoker.SessionHeaderName, ServiceInvoker.SessionHeaderNamespace, sessionId));
            }
            return null;
        }

        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
        }
    }
}
