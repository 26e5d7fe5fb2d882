/*
 * Resolves the calling user from the sessionId header of the incoming service message, using that
 * value as the key for a lookup in the session store, whose SessionModel holds the THUser. GetUser
 * also caches that user in a static property, and SetUser acts only once that cache has been
 * filled. A failure at any step is logged and turns into a null result.
 */
using System;
using MELREVIO.Server.Core.Common.Session;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.Hotel;
using System.ServiceModel;
using MELREVIO.Server.Service.Common.Intercept;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Service.Hotel;



namespace MELREVIO.Server.Service.Common
{
    public sealed class User
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(User));

        /// <summary>
        /// Static, so one value is shared by all requests and threads; it holds whichever user the
        /// last successful GetUser found.
        /// </summary>
        private static THUser thUser { get; set; }

        public static THUser GetUser()
        {
            ServiceInterpector itSpt = new ServiceInterpector();
            try
            {
                string sessionId = itSpt.GetHeaderValue("sessionId", "http://hotelservice.example");
                if (string.IsNullOrEmpty(sessionId))
                {
                    return null;
                }

                object session = Core.Common.Session.Session.GetSession.Get(sessionId);
                if (session == null)
                {
                    return null;
                }

                // A session object of another type makes this cast throw, and the catch below
                // turns that into null.
                THUser thUser = ((SessionModel)session).ThUser;
                User.thUser = thUser;
                IHotelService httelService = SpringContextHolder<IHotelService>.GetObject("HotelService");
                bool link = httelService.IsLinkHotelVesion();
                if (!link && String.IsNullOrWhiteSpace(thUser.HotelCode))//HotelCode为null时可能会影响非酒店项目（单机版）的使用
                {
                    //所有酒店项目统一规划  HotelCode未授权项目为普通版的HotelCode
                    IHHotelBusiness hHotelBusiness = SpringContextHolder<IHHotelBusiness>.GetObject("HHotelBusiness");
                    // Uses the first hotel from an unfiltered search; an empty result throws here,
                    // and GetUser then returns null.
                    thUser.HotelCode = hHotelBusiness.SearchHHotel(new THHotel())[0].HotelCode;
                }
                return thUser;

            }
            catch (Exception ex)
            {
                log.Error("GetUser()出错：" + ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Copies both hotel codes onto the user that GetUser returns for the current request, not
        /// onto the cached one. The user argument is dereferenced outside any try, so it must not
        /// be null.
        /// </summary>
        public static bool SetUser(THUser user)
        {
            //非集团黑名单新添加的酒店启用和禁用功能会引起发布时SetUser未初始化
            if (thUser != null)
            {
                THUser thuser = GetUser();
                if (thuser != null)
                {
                    thuser.HotelCode = user.HotelCode;
                    thuser.QlyHotelCode = user.QlyHotelCode;
                    return true;
                }
            }
            return false;
        }
    }
}
