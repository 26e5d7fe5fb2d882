/*
 * Header values shared by every bill, held as display-ready strings plus image sources for the A4
 * and 76 mm layouts; the detail and summary models inherit them.
 */
using System.Windows.Media;

namespace PrintDocument.PrintModel
{
    /// <summary>
    /// 账单打印公用表头
    /// </summary>
    public class BasePrintModel
    {
        public string InvoiceName { get; set; }

        /// <summary>
        /// CommonPrint.Print records the print under this number and links each related account
        /// number to it.
        /// </summary>
        public string InvoiceNo { get; set; }

        public string HotelName { get; set; }

        public string PrintTime { get; set; }

        public ImageSource LogoSourceA4 { get; set; }

        public string SoftOpeningSourceA4 { get; set; }

        public ImageSource LogoSource76 { get; set; }

        public ImageSource QRSource76 { get; set; }

        public string BillNo { get; set; }

        public string Arrival { get; set; }

        public string Departure { get; set; }

        public string Customer { get; set; }

        public string Mediation { get; set; }

        public string Company { get; set; }

        public string CardID { get; set; }

        public string CardType { get; set; }

        public string VipCardBalance { get; set; }

        public string AvailablePoints { get; set; }

        /// <summary>
        /// Together with TotalReceipts and OtherTotal, this feeds the detail bill's Balance.
        /// </summary>
        public string TotalConsumption { get; set; }

        public string TotalReceipts { get; set; }

        public string OtherTotal { get; set; }

        public string Cashier { get; set; }

        public string BookTel { get; set; }

        public string Address { get; set; }
    }
}
