using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;

namespace MELREVIO.Server.Service.BusinessReport
{
    /// <summary>
    /// Report generation entry points; the begin/end pairs take a date range and a hotel code, so
    /// the same range can be run for one hotel at a time.
    /// </summary>
    [ServiceContract]
    public interface IGenerateBusinessReptSer
    {
        /// <summary>
        /// 对所有酒店的按照夜间审计时间自动生成营业统计报表
        /// </summary>
        [OperationContract]   
        void GenerateBusinessRept();

        /// <summary>
        /// 对指定酒店的班次交接汇总表数据进行查询
        /// </summary>
        [OperationContract]
        void GenerateBusinessReptByShift(string hotelCode);

        /// <summary>
        /// 获取酒店营业统计报表的起始日期
        /// </summary>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        [OperationContract]
        DateTime GetBusinessBeginDateTime(string hotelCode);
        /// <summary>
        /// Builds the business report for one hotel for the given hotel date, unlike
        /// GenerateBusinessRept, which covers all hotels.
        /// </summary>
        [OperationContract]
        void GenerateBusinessRptByHotelCode(string hotelCode, DateTime hotelDate);

        /// <summary>
        /// 对符合日期条件的酒店编码统计到报表中
        /// </summary>
        /// <param name="beginDateTime"></param>
        /// <param name="endDateTime"></param>
        [OperationContract]
        void ProcessData(DateTime beginDateTime, DateTime endDateTime, string hotelcode);

        /// <summary>
        /// 获取要生成按宾客类型分析表的时间记录
        /// </summary>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        [OperationContract]
        DateTime GetAnalysisByGuestDateTime(string hotelCode);

        /// <summary>
        /// 按宾客类型分析表汇总
        /// </summary>
        /// <param name="beginDatetime"></param>
        /// <param name="endDatetime"></param>
        /// <param name="hotelcode"></param>
        [OperationContract]
        void MakeAnalysisByGuestData(DateTime beginDatetime, DateTime endDatetime, string hotelcode);


        /// <summary>
        /// 按房价类型分析表汇总
        /// </summary>
        /// <param name="beginDatetime"></param>
        /// <param name="endDatetime"></param>
        /// <param name="hotelcode"></param>
        [OperationContract]
        void MakeAnalysisByStandandData(DateTime beginDatetime, DateTime endDatetime, string hotelcode);
    }
}
