using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.Service.Hotel;
using MELREVIO.Server.Core.Common;

namespace MELREVIO.Server.Service.Common
{
    /// <summary>
    /// Passes a stay's change of departure (check-out, extension) on to the police interface set up for the hotel
    /// (registered under the name "ApiPoliceTypeComm").
    /// </summary>
    public class ApiPoliceTypeComm : BaseService
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ApiPoliceTypeComm));

        /// <summary>
        /// For each guest of the order that the police system registered: a departure at or before now reports the
        /// check-out, a later one re-sends the guest with the new departure.
        /// </summary>
        public void ApiPoliceTypeUpdate(TUOrder order, DateTime? departure)
        {
            try
            {
                IPoliceService policeService = SpringContextHolder<IPoliceService>.GetObject("HotelService");
                string name = policeService.GetHaveconfigName(order.Hotelcode);
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }
                ApiPoliceType config = policeService.Getconfig(name, order.Hotelcode);
                if (!config.IsOpen)
                {
                    return;
                }
                PoliceCall police = new PoliceCall(name, config.DllName, order.Hotelcode);
                List<PoliceGuest> registered = BusinessDataAccessFacade.BusinessFacade.HPoliceinterfaceBusiness.SearchPoliceGuest(new PoliceGuest { OrderNo = order.OrderNo });
                foreach (PoliceGuest guest in registered.Where(g => !string.IsNullOrEmpty(g.Guestid)))
                {
                    TUGuest tuGuest = BusinessDataAccessFacade.BusinessFacade.UGuestBusiness.SearchUGuest(new TUGuest { ArchivesNo = guest.ArchivesNo }).FirstOrDefault();
                    if (tuGuest == null)
                    {
                        continue;
                    }
                    string time = departure.HasValue ? departure.Value.ToString("yyyy-MM-dd HH:mm:ss") : string.Empty;
                    PoliceGuest request = police.GetRequests(order, tuGuest, time, config.HotelId == null ? null : config.HotelId.hotelId);
                    request.Guestid = guest.Guestid;
                    if (!departure.HasValue || departure.Value <= DateTime.Now)
                    {
                        police.sendCheckOutInfo(request);
                    }
                    else
                    {
                        police.sendGuestinfo(request);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("公安接口更新离店信息失败:" + e.Message, e);
            }
        }
    }
}
