/*
 * Saves an update-log record by passing it unchanged to the business facade and returning that
 * call's success flag; any failure is rethrown as a plain Exception carrying only the original
 * message.
 */
using System;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService
    {
        /// <summary>
        /// 保存更新日志
        /// </summary>
        /// <param name="hUpdateLog">更新日志</param>
        /// <returns>是否保存成功</returns>
        public bool SaveHUpdateLog(THUpdateLog hUpdateLog)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.HUpdateLogBusiness.SaveHUpdateLog(hUpdateLog);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
