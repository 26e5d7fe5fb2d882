/*
 * Declares a WCF contract for issuing numbered identifiers by type code and for updating a
 * THSerial record; both number getters take only a code string and return the number as a string.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using MELREVIO.Server.Models.Hotel;

namespace MELREVIO.Server.Service.Common
{
    [ServiceContract]
    public interface ISerialNoService
    {
        /// <summary>
        /// 取得业务流水号(分配单号 如：BH2009120100001)
        /// </summary>
        /// <param name="code">单据类型:如分配单：BH</param>
        /// <returns>若失败返回为空</returns>
        [OperationContract]
        string GetSerialNo(string code);

        /// <summary>
        /// 取得单据顺序号(入库单  如：D200912288551050)
        /// </summary>
        /// <param name="code">单据代号:如入库单：D</param>
        /// <returns>若失败返回为空</returns>
        [OperationContract]
        string GetBillNo(string code);

        /// <summary>
        /// Takes a whole THSerial and reports the outcome only as true or false, with no reason
        /// given for a failure.
        /// </summary>
        [OperationContract]
        bool UpdateSerial(THSerial thserial);
    }
}
