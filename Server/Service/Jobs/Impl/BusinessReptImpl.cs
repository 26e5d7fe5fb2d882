/*
 * Quartz job that resolves the GenerateBusinessReptSer service from the container and has it
 * generate the business report, logging entry and exit with the job key name.
 */
namespace MELREVIO.Server.Service.Jobs.Impl
{
    using MELREVIO.Server.Core.Common;
    using MELREVIO.Server.Service.BusinessReport;
    using log4net;
    using Quartz;
    using System;
    using System.ServiceModel;

    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple,UseSynchronizationContext=false)]
    public class BusinessReptImpl : IJob
    {
        private static log4net.ILog log = LogManager.GetLogger(typeof(BusinessReptImpl));
        public System.Threading.Tasks.Task Execute(IJobExecutionContext context)
        {
            try
            {
                log.Info("进入BusinessReptImpl：" + context.JobDetail.Key.Name);

                IGenerateBusinessReptSer iGenerateBusinessReptSer = SpringContextHolder<IGenerateBusinessReptSer>.GetObject("GenerateBusinessReptSer");
                iGenerateBusinessReptSer.GenerateBusinessRept();

                log.Info("结束BusinessReptImpl：" + context.JobDetail.Key.Name);
            }
            catch (System.Exception ex)
            {
                // Errors are logged and swallowed, so the returned task always completes
                // successfully and Quartz never sees a failure.
                log.Error(ex.Message, ex);
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
