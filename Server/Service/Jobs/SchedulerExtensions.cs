using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Quartz;
using Quartz.Impl.Matchers;

namespace MELREVIO.Server.Service.Jobs
{
    /// <summary>Trigger look-ups by group and name together.</summary>
    public static class SchedulerExtensions
    {
        /// <summary>The keys of the triggers in the group whose names match <paramref name="name"/>.</summary>
        public static async Task<IReadOnlyCollection<TriggerKey>> GetTriggerKeys(this IScheduler scheduler, GroupMatcher<TriggerKey> group, NameMatcher<TriggerKey> name)
        {
            IReadOnlyCollection<TriggerKey> keys = await scheduler.GetTriggerKeys(group).ConfigureAwait(false);
            return keys.Where(name.IsMatch).ToList();
        }
    }
}
