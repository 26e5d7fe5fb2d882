/*
 * Calls SetBasePrint with the model cast to BasePrintModelS, then returns the same instance typed
 * as T so the caller keeps its concrete print model.
 */
using MELREVIO.Server.NewModel.Hotel.PrintModel;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService
    {
        /// <summary>
        /// 设置基本打印信息（保留打印模型的具体类型）
        /// </summary>
        private T SetBasePrint<T>(T printmodel, string hotelCode, string canPrint = null, string printSerialId = null) where T : BasePrintModelS
        {
            SetBasePrint((BasePrintModelS)printmodel, hotelCode, canPrint, printSerialId);
            return printmodel;
        }
    }
}
