namespace MELREVIO.Server.Service.Jms.Models
{
    /// <summary>
    /// 逐日价
    /// </summary>
    public class OneDayPricePms
    {

        /// <summary>
        /// 逐日价 
        /// </summary>
        public string dayTime { get; set; }
        /// <summary>
        /// 每天价格拼接 
        /// </summary>
        public string pricedetail { get; set; }
    }
}
