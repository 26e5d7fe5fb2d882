/*
 * Stores THLog records through AreaDb, stamping a missing creation time before the insert and
 * returning AreaDb's success flag.
 */
using System;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Business.Hotel
{
    public interface ILogBusiness
    {
        bool InsertCreateLog(THLog log);
    }

    /// <summary>The request log of the sessions.</summary>
    public class LogBusiness : ILogBusiness
    {
        public bool InsertCreateLog(THLog log)
        {
            // A null CreateTime is filled with DateTime.Now (local time); a time already set by
            // the caller is kept.
            if (log.CreateTime == null) log.CreateTime = DateTime.Now;
            return AreaDb.Insert(log);
        }
    }
}
