/*
 * Runs as a Quartz job and picks its work from the job key's name. A name split on '-' whose first
 * part is "qly" uploads pending hotel XML records when XmlService.IsInter is set, and an "sms"
 * name starts the SMS send queue. Any other name is read as "uniqueId|hotelCode|checkInType" and
 * sent to the automatic charging service. Exceptions are logged and swallowed, so Quartz sees the
 * job complete.
 */
using System;
using System.Collections.Generic;
using Quartz;
using MELREVIO.Server.Core.Common;
using log4net;
using System.ServiceModel;
using MELREVIO.Server.Common;  
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Service.Sms;

namespace MELREVIO.Server.Service.Jobs.Impl
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class AccountImpl  : IJob
    {
        private ILog log = LogManager.GetLogger(typeof(AccountImpl));

        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        { 
            DateTime now = DateTime.Now;
            string name = context.JobDetail.Key.Name;
            log.Info("进入AccountImpl：" + name);
            try
            {
                string[] names = name.Split('-');

                // A "qly-..." name that fails this test, such as "qly-1" while IsInter is false,
                // falls to the final branch, where splitting on '|' yields one part and bZs[2]
                // throws into the catch below.
                if (XmlService.IsInter && names.Length > 1 && "qly".Equals(names[0]) && !string.IsNullOrEmpty(names[1]))
                {
                    IHXmlUpdownService hxus = SpringContextHolder<IHXmlUpdownService>.GetObject("HotelService");
                    // Flags "0,2" is the search filter, and each matching record is uploaded in
                    // turn.
                    List<THXmlUpdown> list = hxus.SearchHXmlUpdown(new THXmlUpdown { Flags = "0,2" });
                    if (list.Count > 0)
                    {
                        foreach (THXmlUpdown txu in list)
                        {
                            XmlService.upload(txu);
                        }
                    }
                    Console.WriteLine("手动qly--" + DateTime.Now);
                }
                else if (names.Length > 1 && "sms".Equals(names[0]) && !string.IsNullOrEmpty(names[1]))
                {
                    ICreateQueueServcie createQs = SpringContextHolder<ICreateQueueServcie>.GetObject("CreateSmsQueue");
                    createQs.SendSms();
                }
                else
                {
                    // Parts are positional: "A1001|H01|1" gives uniqueId "A1001", hotelCode "H01"
                    // and checkInType "1". Fewer than three parts throws IndexOutOfRangeException,
                    // which is caught below.
                    string[] bZs = context.JobDetail.Key.Name.Split('|');
                    string uniqueId = bZs[0];
                    string checkInType = bZs[2];
                    string hotelCode = bZs[1];
                    IAutoChargingService autoChargingService =
                      SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");

                    // Only "1" (full-day charge) and "2" (convert to normal check-in) act; other
                    // values end the job silently.
                    switch (checkInType)
                    {
                        case "1":
                            log.Info("进入FullDayChargingAction：" + uniqueId + "-" + hotelCode);
                            autoChargingService.FullDayChargingAction(uniqueId, hotelCode);
                            log.Info("结束FullDayChargingAction：" + uniqueId + "-" + hotelCode);
                            break;
                        case "2":
                            log.Info("进入ConvertToNoramlCheckInAction：" + uniqueId + "-" + hotelCode);
                            autoChargingService.ConvertToNoramlCheckInAction(uniqueId, hotelCode);
                            log.Info("结束ConvertToNoramlCheckInAction：" + uniqueId + "-" + hotelCode);
                            break;
                    }

                }
           
            }
            catch (Exception e)
            {
                // No exception reaches Quartz, so a failed charge is not refired; only this log
                // records it.
                log.Error(e.Message, e);
            }
            log.Info("结束AccountImpl：" + name);
            return System.Threading.Tasks.Task.CompletedTask;
        }
    } 
}
