using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using log4net;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Service.Common.Intercept;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Service.Jobs.Impl;

namespace MELREVIO.Server.Host
{
    /// <summary>
    /// The server's start: fills the registry, opens one ServiceHost per service class and
    /// plans the scheduled jobs.
    /// </summary>
    public static class Program
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        /// <summary>The names that the code asks SpringContextHolder for.</summary>
        private static readonly string[] RegistryNames =
        {
            "HotelService", "UserService", "RoomService", "MemberService", "WWarehouseService", "AutoChargingService",
            "CreateSmsQueue", "GenerateBusinessReptSer", "RegisterCodeService", "ApiPoliceTypeComm",
            "HAccountsBusiness", "HBusinessBusiness", "HCheckinAnalysisByRoomtypeBusiness", "HEventMainBusiness",
            "HEventPointExchRoomLogBusiness", "HHotelBusiness", "HLinkBusiness", "HShiftBusiness", "HStandardBusiness",
            "HSysConstantBusiness", "HUpdateLogBusiness", "HXmlUpdownBusiness", "LogBusiness", "MPointLogBusiness",
            "RRepairPlanBusiness", "RRoomBusiness", "RRoomStateLogBusiness", "RRoomTypeBusiness", "SerialNoBusiness",
            "UGuestBusiness", "UHistoryOrderBusiness", "UMedRakeBackBusiness", "UMediBusiness", "UMemberBusiness",
            "UMemberTypeBusiness", "UOrderBusiness", "UOrderRelaBusiness", "UProjectRelaBusiness",
            "UProtocolPriceBusiness", "UProtocolUnitBusiness", "UReserveBusiness", "UReserveRoomBusiness",
            "URoomPriceBusiness", "UTeamBusiness"
        };

        public static void Main(string[] args)
        {
            log4net.Config.XmlConfigurator.Configure();
            string port = ConfigurationManager.AppSettings["port"] ?? "8090";
            Register();
            // The scheduler's start runs on pool threads, which the services' listeners hold once they are open.
            Thread jobs = new Thread(StartJobs) { IsBackground = true, Name = "jobs" };
            jobs.Start();
            if (!jobs.Join(TimeSpan.FromMinutes(1)))
            {
                log.Warn("the scheduled jobs are still starting");
            }
            Start("http://127.0.0.1:" + port + "/");
            // The vendor's cloud template service (stand-in in stubs/SmsTemplateCloud) at the address the services post to.
            try
            {
                SmsTemplateCloud.TemplateCloud.Start(ConfigurationManager.AppSettings["MassSmsUrl"]);
            }
            catch (Exception ex)
            {
                log.Warn("the SMS template service did not start at MassSmsUrl: " + ex.Message);
            }
            log.Info("server started on port " + port);
            new ManualResetEvent(false).WaitOne();
        }

        /// <summary>Opens every service under <paramref name="baseAddress"/>.</summary>
        public static List<ServiceHost> Start(string baseAddress)
        {
            List<ServiceHost> hosts = new List<ServiceHost>();
            List<Type> services = typeof(QuartzBusiness).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract
                && Contracts(t).Any()).ToList();
            foreach (Type type in services)
            {
                ServiceHost host = new ServiceHost(type, new Uri(baseAddress + type.Name));
                // One listener per service (…/<Service>/) dispatches to its contracts' endpoints by address:
                // under Mono each listener holds a pool thread while it waits.
                Uri listenUri = new Uri(baseAddress + type.Name + "/");
                BasicHttpBinding binding = Binding();
                foreach (Type contract in Contracts(type))
                {
                    if (type.Name == "ThirdpartyService")
                    {
                        WebHttpBinding web = new WebHttpBinding { MaxReceivedMessageSize = int.MaxValue };
                        host.AddServiceEndpoint(contract, web, contract.Name).EndpointBehaviors.Add(new WebHttpBehavior());
                    }
                    else
                    {
                        host.AddServiceEndpoint(contract, binding, contract.Name, listenUri);
                    }
                }
                host.Description.Behaviors.Add(new SessionServiceBehavior());
                ServiceDebugBehavior debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
                debug.IncludeExceptionDetailInFaults = true;
                debug.HttpHelpPageEnabled = false;
                host.Open();
                log.Info("opened " + host.BaseAddresses[0]);
                hosts.Add(host);
            }
            return hosts;
        }

        private static IEnumerable<Type> Contracts(Type service)
        {
            return service.GetInterfaces().Where(i => i.IsDefined(typeof(ServiceContractAttribute), false)
                && i.GetMethods().Any(m => m.IsDefined(typeof(OperationContractAttribute), false)));
        }

        /// <summary>BasicHttpBinding with the large quotas that lists and files need.</summary>
        public static BasicHttpBinding Binding()
        {
            BasicHttpBinding binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                SendTimeout = TimeSpan.FromMinutes(10),
                ReceiveTimeout = TimeSpan.FromMinutes(10)
            };
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            return binding;
        }

        /// <summary>Registers the named objects, once.</summary>
        private static void Register()
        {
            Type[] types = new[] { typeof(QuartzBusiness).Assembly, typeof(BusinessDataAccessFacade.BusinessFacade).Assembly }
                .SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToArray();
            foreach (string name in RegistryNames)
            {
                Type type = types.FirstOrDefault(t => t.Name == name);
                if (type == null)
                {
                    log.Warn("nothing to register as " + name);
                    continue;
                }
                SpringContextHolder.Register(name, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Plans the jobs that nothing else schedules: the every-day job and the planner of the
        /// room-status job, which plans one "ChangeRoomStatus-&lt;hotel&gt;" job per hotel; then starts the
        /// cloud heartbeat and upload threads and the message listener (NMS) on the configured broker.
        /// </summary>
        private static void StartJobs()
        {
            try
            {
                QuartzBusiness quartz = QuartzBusiness.GetInstance();
                quartz.AddCronTrigger<EveryDayJobImpl>("EveryDayJob", "0 0 0 * * ?");
                quartz.AddSimpleJobForce<AlterCheckInRoomStatusImpl>("ChangeRoomStatusTemp", 1000);
                // Closes the business days missed while the server was down and plans the next "BusinessReport-" job.
                SpringContextHolder<MELREVIO.Server.Service.BusinessReport.IGenerateBusinessReptSer>.GetObject("GenerateBusinessReptSer").GenerateBusinessRept();
            }
            catch (Exception ex)
            {
                log.Error("the scheduled jobs did not start", ex);
            }
            // The heartbeat to the vendor's cloud and the upload of the queued rows (t_h_xml_updown) to head office.
            MELREVIO.Server.Common.XmlService.StartHearBeat();
            MELREVIO.Server.Common.XmlService.StartHearBeat_Qly();
            try
            {
                MELREVIO.Server.Service.Jms.NMS.GetInstance().StartListen();
            }
            catch (Exception ex)
            {
                log.Error("the message listener did not start", ex);
            }
        }
    }
}
