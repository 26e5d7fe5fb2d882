/*
 * Resolves which hotel a history-order request belongs to and passes query, delete, update, save
 * and checkout-transfer calls on to the history-order business layer. HotelCodeOrDefault picks the
 * code in this order: the code given in the request, then the session user's hotel, then the first
 * hotel record found. Query, update and save write the resolved code back into the entity the
 * caller passed in. Delete and transfer instead pass it as a separate argument, together with the
 * session user's QlyHotelCode. Every method rethrows a failure as a new plain Exception that
 * carries only the original message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>
        /// 请求所给的酒店编码；未给时取登录用户的酒店，无会话时取本店（单店安装只有一家酒店）。
        /// </summary>
        private static string HotelCodeOrDefault(string hotelCode)
        {
            // A blank or whitespace-only code counts as missing, so it falls through to the
            // session and then to the hotel table.
            if (!string.IsNullOrWhiteSpace(hotelCode))
            {
                return hotelCode;
            }
            // A null user means there is no session, for example a background or kiosk call.
            THUser user = Common.User.GetUser();
            if (user != null && !string.IsNullOrWhiteSpace(user.HotelCode))
            {
                return user.HotelCode;
            }
            // The search uses an empty THHotel filter, so it returns the first hotel row. If the
            // table is empty the method returns null.
            THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault();
            return hotel == null ? null : hotel.HotelCode;
        }

        /// <summary>
        /// 查询历史订单（行形式）
        /// </summary>
        public IList<Hashtable> QueryUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            try
            {
                // The caller's object is changed in place, so after the call the caller sees the
                // resolved Hotelcode.
                uHistoryOrder.Hotelcode = HotelCodeOrDefault(uHistoryOrder.Hotelcode);
                return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.QueryUHistoryOrder(uHistoryOrder);
            }
            catch (Exception ex)
            {
                // The new Exception keeps only the message text, so callers cannot tell failure
                // types apart and the inner exception is not attached.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除历史订单（按编号或订单号）
        /// </summary>
        public bool DeleteUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            try
            {
                THUser user = Common.User.GetUser();
                // The entity itself is left unchanged here. The resolved code and the session's
                // QlyHotelCode, which is null without a session, go as separate arguments.
                return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.DeleteUHistoryOrder(uHistoryOrder, user == null ? null : user.QlyHotelCode, HotelCodeOrDefault(uHistoryOrder.Hotelcode));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新历史订单
        /// </summary>
        public bool UpdateUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            try
            {
                uHistoryOrder.Hotelcode = HotelCodeOrDefault(uHistoryOrder.Hotelcode);
                return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.UpdateUHistoryOrder(uHistoryOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 保存历史订单
        /// </summary>
        public bool SaveUHistoryOrder(TUHistoryOrder uHistoryOrder)
        {
            try
            {
                uHistoryOrder.Hotelcode = HotelCodeOrDefault(uHistoryOrder.Hotelcode);
                // A timestamp supplied by the caller is kept. Only a missing one is stamped with
                // the local server time.
                if (uHistoryOrder.CreateTime == null)
                {
                    uHistoryOrder.CreateTime = DateTime.Now;
                }
                return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder(uHistoryOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 离店转存历史订单（新行，编号由库生成）
        /// </summary>
        public bool SaveUHistoryOrder_into(TUHistoryOrder uHistoryOrder)
        {
            try
            {
                THUser user = Common.User.GetUser();
                // The session hotel code and the resolved hotel code are passed alongside the
                // entity, in the same way as in DeleteUHistoryOrder.
                return BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SaveUHistoryOrder_into(uHistoryOrder, user == null ? null : user.QlyHotelCode, HotelCodeOrDefault(uHistoryOrder.Hotelcode), 1);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
