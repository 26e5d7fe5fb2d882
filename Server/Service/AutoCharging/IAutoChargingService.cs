using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.AutoCharging
{
    /// <summary>
    /// Only members marked OperationContract are exposed to remote callers; AlterJob and
    /// AddJobAfterRoolBack below are not.
    /// </summary>
    [ServiceContract]
    public interface IAutoChargingService
    {
        /// <summary>
        /// 全天房处理定时任务
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        void FullDayChargingAction(string orderNo, string hotelCode);

        /// <summary>
        /// 全天房转普通房处理任务
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        void ConvertToNoramlCheckInAction(string orderNo, string hotelCode);

        /// <summary>
        /// 预约客户转入住，入住客户自动前台收取下一天房费任务
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        void CheckInAddJob(string orderNo, string hotelCode);

        /// <summary>
        /// 删除指定定时任务
        /// </summary>
        /// <param name="orderNo"></param>
        [OperationContract]
        void DelJob(string orderNo);

        /// <summary>
        /// 入住客户自动前台收取下一天房费任务的业务逻辑
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        THAccounts GetAutoChargingAccount(string orderNo, string hotelCode);

        /// <summary>
        /// 组客户自动前台收取下一天房费任务的业务逻辑
        /// </summary>
        /// <param name="relaCode"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        List<THAccounts> GetGroupAutoChargingAccount(string relaCode, string hotelCode);

        /// <summary>
        /// 添加自动定时任务
        /// </summary>
        /// <param name="order"></param>
        [OperationContract]
        void AddJob(TUOrder order, DateTime nextTime, string flag);

        /// <summary>
        /// 消单时，取消全天房定时任务
        /// </summary>
        /// <param name="orderNo"></param>
        /// <param name="hotelCode"></param>
        [OperationContract]
        void AlterToNormalStandard(string standardCode, string hotelCode,string orderNo);

        /// <summary>
        /// Price lookups for an order, one per price source; each returns its own model type, so
        /// callers must know which source applies to the order.
        /// </summary>
        [OperationContract]
        TURoomPrice GetVipRoomPrice(TUOrder order);

        [OperationContract]
        TUProtocolPrice GetUnitRoomPrice(TUOrder order);

        [OperationContract]
        TUMedRakeBack GetMediRoomPrice(TUOrder order);

        [OperationContract]
        TURoomPrice GetSKRoomPrice(TUOrder order);
        /// <summary>
        /// Has no OperationContract, so WCF leaves it out of the contract; only code holding an
        /// implementation instance can call it.
        /// </summary>
        void AlterJob(TUOrder _order);

        /// <summary>
        /// Also not an operation, so remote clients cannot reach it; it can only be invoked
        /// in-process.
        /// </summary>
        void AddJobAfterRoolBack(TUOrder _order);
    }
}
