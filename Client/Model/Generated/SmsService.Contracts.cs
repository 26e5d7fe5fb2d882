// Server contracts the client calls (name, operations and parameter names as the server declares them).
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Model.ServiceConnect;

namespace Model.SmsService
{
    /// <summary>
    /// Name and Namespace on the ServiceContract fix the contract's identity on the wire, so the
    /// interface's CLR namespace can change without changing which server contract it binds to.
    /// </summary>
    [ServiceContract(Name = "ISFieldService", Namespace = "http://tempuri.org/")]
    public interface ISFieldService
    {
        /// <summary>
        /// OperationContract sets no Name, so the method name is the operation name and the action;
        /// changing a method name, including the spelling of SeachHotelSign, stops it reaching the
        /// server operation.
        /// </summary>
        [OperationContract]
        List<Model.SmsService.TSField> SearchSField(Model.SmsService.TSField sField);

    }

    [ServiceContract(Name = "ISQueueService", Namespace = "http://tempuri.org/")]
    public interface ISQueueService
    {
        [OperationContract]
        bool DeleteSQueue(Model.SmsService.TSQueue sQueue);

        [OperationContract]
        List<Model.SmsService.THHotel> SeachHotelSign(Model.SmsService.THHotel hHotel);

        /// <summary>
        /// SearchSQueue is the only paged operation in these contracts: it takes a PageUtil
        /// alongside the TSQueue filter and returns a ServerPage&lt;TSQueue&gt;.
        /// </summary>
        [OperationContract]
        ServerPage<Model.SmsService.TSQueue> SearchSQueue(Model.SmsService.TSQueue sQueue, Model.SmsService.PageUtil pageUtil);

        /// <summary>
        /// SendSmsAngin is not marked IsOneWay, so despite returning void the caller still waits
        /// for the server's reply and receives any fault it sends.
        /// </summary>
        [OperationContract]
        void SendSmsAngin(Model.SmsService.TSQueue tsQueue);

        [OperationContract]
        bool UpdateHotelSign(Model.SmsService.THHotel hHotel);

        [OperationContract]
        bool UpdateSQueue(Model.SmsService.TSQueue sQueue);

    }

    [ServiceContract(Name = "ISTempletContentService", Namespace = "http://tempuri.org/")]
    public interface ISTempletContentService
    {
        [OperationContract]
        bool DeleteSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent);

        [OperationContract]
        List<Model.SmsService.TSTempletcontent> SearchSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent);

        [OperationContract]
        bool UpdateSTempletContent(Model.SmsService.TSTempletcontent sTempletcontent);

    }

    [ServiceContract(Name = "ISTempletService", Namespace = "http://tempuri.org/")]
    public interface ISTempletService
    {
        [OperationContract]
        bool SaveSTemplet(Model.SmsService.TSTemplet sTemplet);

        [OperationContract]
        List<Model.SmsService.TSTemplet> SearchSTemplet(Model.SmsService.TSTemplet sTemplet);

        [OperationContract]
        bool UpdateSTemplet(Model.SmsService.TSTemplet sTemplet);

    }
}
