// MarketConnect: the calls in the form the client makes them, each on the server operation named in Server/OPERATIONS.md.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Model.ServiceConnect;

namespace Model.ServiceConnect
{
    public static partial class MarketConnect
    {
        /// <summary>
        /// Converts the rule to the service's TMPromotionrule type and runs DeleteMPromotionrule on
        /// IMPromotionruleService under the "MarketService" name. The server's string reply comes
        /// back through Conv.To.
        /// </summary>
        public static string DeleteMPromotionrule(Model.HotelService.TMPromotionrule mPromotionrule)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MarketService.IMPromotionruleService, string>("MarketService", c => c.DeleteMPromotionrule(Conv.To<Model.HotelService.TMPromotionrule>(mPromotionrule))));
        }

        /// <summary>
        /// The server replies with a List of TMPromotionrule. It is converted into an
        /// ObservableCollection of MPromotionrule and passed through WithTypeNames before it is
        /// returned.
        /// </summary>
        public static ObservableCollection<Model.HotelService.MPromotionrule> SearchMPromotionrule(Model.HotelService.TMPromotionrule mPromotionrule)
        {
            return WithTypeNames(Conv.To<ObservableCollection<Model.HotelService.MPromotionrule>>(ServiceInvoker.Call<Model.MarketService.IMPromotionruleService, List<Model.HotelService.TMPromotionrule>>("MarketService", c => c.SearchMPromotionrule(Conv.To<Model.HotelService.TMPromotionrule>(mPromotionrule)))));
        }

        /// <summary>
        /// A single operation covers both insert and update, and the client code does not choose
        /// between them. Only the server's string reply is returned.
        /// </summary>
        public static string UpdateorAddMPromotionrule(Model.HotelService.TMPromotionrule obj)
        {
            return Conv.To<string>(ServiceInvoker.Call<Model.MarketService.IMPromotionruleService, string>("MarketService", c => c.UpdateorAddMPromotionrule(Conv.To<Model.HotelService.TMPromotionrule>(obj))));
        }
    }
}
