using System.Linq;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Common.OTA
{
    /// <summary>Finds the intermediary (t_u_medi) that stands for an order channel; called as <c>OTA.Instance.GetMedi</c>.</summary>
    public static class Instance
    {
        /// <summary>
        /// The hotel's intermediary whose source is the order's source; among several, the one whose
        /// identification is the order type. Null when the hotel has none for that source.
        /// </summary>
        public static TUMedi GetMedi(string orderSource, string orderType, string hotelCode)
        {
            if (string.IsNullOrEmpty(orderSource))
            {
                return null;
            }
            var medis = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { HotelCode = hotelCode, Source = orderSource });
            return medis.FirstOrDefault(m => m.MediIdentification == orderType) ?? medis.FirstOrDefault();
        }
    }
}
