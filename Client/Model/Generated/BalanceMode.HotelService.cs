using System.Collections.ObjectModel;

namespace Model.HotelService
{
    /// <summary>A stay's folio: its entries and the order's totals by payment kind.</summary>
    public class BalanceMode<T>
    {
        public ObservableCollection<T> List { get; set; }

        public Model.UserModels.AccountStatistics OrderAccount { get; set; }
    }
}
