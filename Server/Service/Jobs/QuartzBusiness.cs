/*
 * Wraps one Quartz scheduler whose jobs and triggers live in MySQL tables, reached through a
 * lazily created shared instance. The constructor builds the static factory from InitDataSource,
 * and every method then fetches the scheduler from it, blocking on each async call with
 * GetAwaiter().GetResult(). Each job and its trigger share one name in fixed job and trigger
 * groups. Removal therefore finds trigger keys by name prefix and hands each name to
 * DeleteJobBase, which clears both. The add methods schedule a one-shot or cron trigger and then
 * start the scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quartz;
using Quartz.Impl;
using Quartz.Impl.Matchers;
using System.Xml;
using System.Collections;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common;
using log4net;

namespace MELREVIO.Server.Service.Jobs
{
    public class QuartzBusiness
    { 
        /// <summary>
        /// Static and reassigned by every constructor call, so a direct new QuartzBusiness()
        /// replaces the factory that all instances use.
        /// </summary>
        public static ISchedulerFactory sfFactory = null;
        /// <summary>
        /// volatile lets the unlocked first check in GetInstance see an instance fully built by
        /// another thread.
        /// </summary>
        private static volatile QuartzBusiness _instance = null;
        /// <summary>
        /// Every job created here uses JOB_GROUP_NAME and every trigger uses TRIGGER_GROUP_NAME,
        /// and all lookups filter on these. Jobs in other groups, such as Hello's "group1", are out
        /// of reach of this class.
        /// </summary>
        private static string JOB_GROUP_NAME = "EXTJWEB_JOBGROUP_NAME";
        public static string TRIGGER_GROUP_NAME = "EXTJWEB_TRIGGERGROUP_NAME";
        private static readonly Object lockHelper = new Object();
        private ILog log = LogManager.GetLogger(typeof(QuartzBusiness));
        public QuartzBusiness()
        {
            NameValueCollection properties = new NameValueCollection();
            InitDataSource(properties); 
            sfFactory = new StdSchedulerFactory(properties);
        }

        /// <summary>
        /// The outer check skips the lock once the instance exists. The inner check stops two
        /// threads that both passed the outer one from each building a factory.
        /// </summary>
        public static QuartzBusiness GetInstance()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new QuartzBusiness();
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Fills the Quartz settings in place: a 10-thread pool, a non-clustered ADO store on MySQL
        /// with the QRTZ_ prefix, and binary serialization of job data.
        /// </summary>
        public static void InitDataSource(NameValueCollection properties)
        { 
                properties["quartz.scheduler.instanceName"] = "TestScheduler";
                properties["quartz.scheduler.instanceId"] = "instance_one";
                properties["quartz.threadPool.type"] = "Quartz.Simpl.SimpleThreadPool, Quartz";
                properties["quartz.threadPool.threadCount"] = "10";
                properties["quartz.threadPool.threadPriority"] = "Normal";
                // 300000 ms is five minutes; a trigger whose fire time has passed by more than
                // this counts as misfired and follows its misfire policy instead of firing
                // normally.
                properties["quartz.jobStore.misfireThreshold"] = "300000";
                // Jobs are stored in the database tables prefixed QRTZ_, so scheduled charging jobs
                // survive a restart.
                properties["quartz.jobStore.type"] = "Quartz.Impl.AdoJobStore.JobStoreTX, Quartz";
                properties["quartz.jobStore.useProperties"] = "false";
                // "default" ties the store to the quartz.dataSource.default.* entries set below.
                properties["quartz.jobStore.dataSource"] = "default";
                properties["quartz.jobStore.tablePrefix"] = "QRTZ_";
                properties["quartz.jobStore.clustered"] = "false";
                properties["quartz.jobStore.lockHandler.type"] = "Quartz.Impl.AdoJobStore.UpdateLockRowSemaphore, Quartz";
                properties["quartz.jobStore.selectWithLockSQL"] = "SELECT * FROM {0}LOCKS UPDLOCK WHERE LOCK_NAME = @lockName";
                                
                properties["quartz.dataSource.default.connectionString"] = ConnectionString(); 
                properties["quartz.dataSource.default.provider"] = "MySqlConnector";
                properties["quartz.jobStore.driverDelegateType"] = "Quartz.Impl.AdoJobStore.MySQLDelegate, Quartz";
                properties["quartz.serializer.type"] = "binary";
        }

        /// <summary>
        /// Builds the database connection string from the database config file next to the
        /// executable; a missing key is formatted as empty text. The job store keeps its own
        /// transactions, so its connections do not join a caller's TransactionScope.
        /// </summary>
        private static string ConnectionString()
        {
            XmlDocument configDoc = ConfigUtil.Load(AppDomain.CurrentDomain.BaseDirectory + Constants.DbConfigName);
            Hashtable pars = ConfigUtil.GetKeyValueByXmlDoc(configDoc);
            string conn = string.Format("server={0};port={1};database={2};user id={3};password={4};AutoEnlist=false;", (string)pars["datasource"], (string)pars["port"], (string)pars["database"], (string)pars["userId"], (string)pars["password"]);

            return conn;
        }
 
        /// <summary>
        /// Replaces any job of this name with a one-shot job that fires millisecond ms from now;
        /// for example, 60000 runs it about a minute later. For the exact name "BusinessReport", it
        /// first removes every trigger whose name starts with "BusinessReport", including the
        /// per-hotel "BusinessReport-&lt;code&gt;" jobs. Otherwise it removes the same-named job
        /// only while that job still has triggers. Failures are rethrown wrapped with a message
        /// prefix.
        /// </summary>
        public void AddSimpleTriggerJob<TJob>(string jobName, double millisecond) where TJob : IJob
        {
            try
            {
                IScheduler sched = null;
                  sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
              
                if (jobName == "BusinessReport")
                {
                    var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
                    NameMatcher<TriggerKey>.NameStartsWith("BusinessReport")).GetAwaiter().GetResult();
                    
                    foreach (TriggerKey key in set)
                    {
                        log.Info("开始删除BusinessReport Temp Job：" + key.Name);
                        DeleteJobBase(sched, key.Name);
                        log.Info("结束删除BusinessReport Temp Job：" + key.Name);
                    }
                }
                else
                {
                    IReadOnlyCollection<ITrigger> triggers = sched.GetTriggersOfJob(new JobKey(jobName, JOB_GROUP_NAME)).GetAwaiter().GetResult();

                    // A job with no triggers left is not deleted here.
                    if (triggers != null && triggers.Count > 0)
                    {
                        DeleteJobBase(sched, jobName);
                    }
                }

                log.Info("开始添加SimpleTriggerJob：" + jobName);
                AddSimpleTriggerBase<TJob>(jobName, millisecond, sched);
                log.Info("结束添加SimpleTriggerJob：" + jobName);
            }
            catch (Exception e)
            {
                throw new Exception("任务处理时出错:" + e.Message, e);
            }
        }
        /// <summary>
        /// The fire time is computed in UTC. The builder gets no schedule, so it makes a simple
        /// trigger that fires once, which is why the cast to ISimpleTrigger holds. Start is called
        /// after each scheduling, so the job runs even when nothing started the scheduler earlier.
        /// </summary>
        private static void AddSimpleTriggerBase<TJob>(string name, double millisecond, IScheduler sched) where TJob : IJob
        {
            DateTime runTime = DateTime.UtcNow.AddMilliseconds(millisecond);
            //定义这个工作，并将其绑定到我们的IJob实现类  
            IJobDetail job = JobBuilder.Create<TJob>().WithIdentity(name, JOB_GROUP_NAME).Build();
            //创建一个触发器   
            ISimpleTrigger  trigger = (ISimpleTrigger) TriggerBuilder.Create()
            .WithIdentity(name, TRIGGER_GROUP_NAME) 
            .StartAt(new DateTimeOffset(runTime))
            .Build(); 
            //创建任务  
            sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
            sched.Start().GetAwaiter().GetResult();
        }


        /// <summary>
        /// Uses a separate StdSchedulerFactory without the properties from InitDataSource, not
        /// sfFactory. Its job and trigger have fixed names in "group1".
        /// </summary>
        public static void Hello()
        {
            ISchedulerFactory sf = new StdSchedulerFactory();
            IScheduler sched = sf.GetScheduler().GetAwaiter().GetResult();
            
            //标记任务触发时间  
            DateTimeOffset runTime = DateBuilder.EvenMinuteDate(new DateTimeOffset(DateTime.UtcNow));

            //定义这个工作，并将其绑定到我们的IJob实现类  
            IJobDetail job = JobBuilder.Create<Impl.BusinessReptImpl>()
            .WithIdentity("job1", "group1")
            .Build();
            //创建一个触发器   
            ITrigger trigger = TriggerBuilder.Create()
            .WithIdentity("trigger1", "group1")
            .StartAt(runTime)
            .Build();
            //创建任务  
            sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
            sched.Start().GetAwaiter().GetResult();

        }

        /// <summary>
        /// A malformed cronExpression makes WithCronSchedule throw before anything is scheduled.
        /// </summary>
        private static void AddCronTriggerBase<TJob>(String jobName, string cronExpression, IScheduler sched) where TJob : IJob
        {
            //定义这个工作，并将其绑定到我们的IJob实现类  
            IJobDetail job = JobBuilder.Create<TJob>().WithIdentity(jobName, JOB_GROUP_NAME).Build();
            //创建一个触发器  
            ICronTrigger trigger = (ICronTrigger) TriggerBuilder.Create()
            .WithIdentity(jobName, TRIGGER_GROUP_NAME)
            .WithCronSchedule(cronExpression)
            .Build();
            //创建任务  
            sched.ScheduleJob(job, trigger).GetAwaiter().GetResult();
            sched.Start().GetAwaiter().GetResult();
        }
       
        /// <summary>
        /// Removes every job whose trigger name starts with "BusinessReport-" plus the hotel code;
        /// finding none is not an error. Failures are rethrown wrapped.
        /// </summary>
        public void DeleteBusinessReportJob(string hoteCode)
        {
            try
            {
                IScheduler sched = null;
                sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
              
                var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
                                   NameMatcher<TriggerKey>.NameStartsWith("BusinessReport-" + hoteCode)).GetAwaiter().GetResult();
                if (set.Count > 0)
                {
                    foreach (TriggerKey triggerKey in set)
                    {
                        DeleteJobBase(sched, triggerKey.Name);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("任务处理时出错:" + e.Message, e);
            }
        }

        /// <summary>
        /// Returns true when at least one trigger name begins with "BusinessReport-" plus the code.
        /// A scheduler failure is rethrown rather than reported as false.
        /// </summary>
        public bool IsExistsBusinessReportJob(string hoteCode)
        {
            bool isExits = false;
            try
            {
                IScheduler sched = null;
                sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
             
                var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
                    NameMatcher<TriggerKey>.NameStartsWith("BusinessReport-" + hoteCode)).GetAwaiter().GetResult();
                if (set.Count > 0)
                {
                    isExits = true;
                }
            }
            catch (Exception e)
            {
                isExits = false;
                throw new Exception("任务处理时出错:" + e.Message, e);
            }
            return isExits;
        }
         
        /// <summary>
        /// Runs a prefix test over the trigger group; an empty name matches every trigger there and
        /// returns true if any exist. The bare throw keeps the original stack trace.
        /// </summary>
        public bool AllOrderJob(string  name)
        {
            try
            {
                IScheduler sched = null;
                sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
              
                var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
                    NameMatcher<TriggerKey>.NameStartsWith(name)).GetAwaiter().GetResult();
                if (set.Count > 0)
                {
                   return true;
                }
                return false;
            }
            catch (Exception)
            { 
                throw;
            }
        }


        /// <summary>
        /// Adding is skipped when a trigger of this name already exists, so a changed
        /// cronExpression for an existing name has no effect until that job is deleted. Exceptions
        /// are rewrapped with the same message.
        /// </summary>
        public void AddCronTrigger<TJob>(String jobName, string cronExpression) where TJob : IJob
        {
            try
            {
                IScheduler sched = null;
                 sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
                 
                ITrigger trigger = sched.GetTrigger(new TriggerKey(jobName, TRIGGER_GROUP_NAME)).GetAwaiter().GetResult();

                if (trigger != null)
                {
                    return;
                }
                log.Info("开始添加CronTrigger：" + jobName);
                AddCronTriggerBase<TJob>(jobName, cronExpression, sched);
                log.Info("结束添加CronTrigger：" + jobName);
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e);
            }
        }

        /// <summary>
        /// The prefix "orderNo|hotelCode" matches the "uniqueId|hotelCode|checkInType" names that
        /// AccountImpl parses, so charging jobs of any check-in type for that order and hotel are
        /// removed. Exceptions are not wrapped and reach the caller as thrown.
        /// </summary>
        public void DelJob(string orderNo,string hotelCode)
        {    
            List<string> path = new List<string>();
            IScheduler sched = null;
            sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
          
            var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
           NameMatcher<TriggerKey>.NameStartsWith(orderNo+"|"+hotelCode)).GetAwaiter().GetResult();
            if (set.Count > 0)
            {
                foreach (TriggerKey triggerKey in set)
                {
                    log.Info("开始删除自动计费Job：" + triggerKey.Name);
                    DeleteJobBase(sched, triggerKey.Name);
                    log.Info("结束删除自动计费Job：" + triggerKey.Name);
                }
            }
        }
        /// <summary>
        /// Uses the same prefix lookup as DelJob, but the pause, unschedule and delete steps run
        /// inline for each key, and all errors propagate unchanged.
        /// </summary>
        public void DelJobCopy(string orderNo, string hotelCode)
        {
            try
            {
                #region
                List<string> path = new List<string>();
                IScheduler sched = null;
                sched = sfFactory.GetScheduler().GetAwaiter().GetResult();
               
                var set = sched.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(TRIGGER_GROUP_NAME),
               NameMatcher<TriggerKey>.NameStartsWith(orderNo+"|"+hotelCode)).GetAwaiter().GetResult();
                if (set.Count > 0)
                {
                    foreach (TriggerKey triggerKey in set)
                    {
                        log.Info("开始删除自动计费Job：" + triggerKey.Name);
                        sched.PauseTrigger(triggerKey).GetAwaiter().GetResult();
                        sched.UnscheduleJob(triggerKey).GetAwaiter().GetResult();
                        sched.DeleteJob(new JobKey(triggerKey.Name, triggerKey.Group)).GetAwaiter().GetResult();
                        log.Info("结束删除自动计费Job：" + triggerKey.Name);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            #endregion
        }



        /// <summary>
        /// Finds the job by its job key rather than by trigger name, and removes it through each
        /// trigger's JobKey.Name, which is the job's own name. A job with no triggers is left as it
        /// is.
        /// </summary>
        public void DelJobByName(string name)
        {
            IScheduler sched = null;
            sched = sfFactory.GetScheduler().GetAwaiter().GetResult();

            IReadOnlyCollection<ITrigger> triggers = sched.GetTriggersOfJob(new JobKey(name, JOB_GROUP_NAME)).GetAwaiter().GetResult();
            if (triggers.Count > 0)
            {
                foreach (ITrigger trigger in triggers)
                {
                    log.Info("开始删除JobByName：" + name);
                    DeleteJobBase(sched, trigger.JobKey.Name);
                    log.Info("结束删除JobByName：" + name);
                }
            }
        }


        /// <summary>
        /// Removes the named job first, then AddSimpleTriggerJob schedules the new one-shot run.
        /// </summary>
        public void AddSimpleJobForce<TJob>(string jobName, double millisecond) where TJob : IJob
        {
            DelJobByName(jobName);
            AddSimpleTriggerJob<TJob>(jobName, millisecond);
        } 
        
        
        /// <summary>
        /// Relies on the trigger and the job sharing one name. Pausing stops the trigger from
        /// firing, and unscheduling removes it. Deleting the job also clears any triggers still
        /// attached to it.
        /// </summary>
        private void DeleteJobBase(IScheduler sched, string name)
        {
            sched.PauseTrigger(new TriggerKey(name, TRIGGER_GROUP_NAME)).GetAwaiter().GetResult();
            sched.UnscheduleJob(new TriggerKey(name, TRIGGER_GROUP_NAME)).GetAwaiter().GetResult();
             
            sched.DeleteJob(new JobKey(name, JOB_GROUP_NAME)).GetAwaiter().GetResult();
        }
    }
}
