// What 003_CheckInStandard needs of the client model beyond the generated types.
using System;

namespace Model.RoomService
{
    public partial class RoomPriceModel
    {
        /// <summary>
        /// The advance room fee (deposit) for a price: the price rounded up on its leading digit,
        /// e.g. 188 gives 200 and 200 gives 300.
        /// </summary>
        public static decimal GetAdvanceRoomFee(decimal price)
        {
            int endPrice = (int)price;
            int flag = Convert.ToInt32(endPrice.ToString().Substring(0, 1));
            int len = endPrice.ToString().Length;
            return (decimal)((flag + 1) * Math.Pow(10, len - 1));
        }
    }
}
