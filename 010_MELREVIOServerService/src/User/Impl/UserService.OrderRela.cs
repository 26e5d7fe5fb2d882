using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>
        /// 请求所给的酒店编码；未给时取本店（单店安装只有一家酒店）。
        /// </summary>
        private static string OrderRelaHotelCode(string hotelCode)
        {
            if (!string.IsNullOrWhiteSpace(hotelCode))
            {
                return hotelCode;
            }
            THHotel hotel = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel()).FirstOrDefault();
            return hotel == null ? null : hotel.HotelCode;
        }

        /// <summary>
        /// 查询所有（取消、拒绝永久删除）账目列表，分页
        /// </summary>
        public Page<Hashtable> QueryAllTUOrderRela(TUOrderRela uOrderRela, PageUtil pageUtil)
        {
            try
            {
                uOrderRela.Hotelcode = OrderRelaHotelCode(uOrderRela.Hotelcode);
                Page<Hashtable> page = new Page<Hashtable>();
                page.List = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(uOrderRela, pageUtil);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(uOrderRela).Count);
                }
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 更新账目
        /// </summary>
        public string UpdateUOrderRela(TUOrderRela uOrderRela)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(uOrderRela) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 协议单位分页查询（客源选择）；isGuestSource 时按名称模糊匹配，不限本店
        /// </summary>
        public Page<TUProtocolUnit> SearchUProtocolUnitPageByguestsource(TUProtocolUnit uProtocolUnit, PageUtil pageUtil, bool isGuestSource)
        {
            try
            {
                if (!isGuestSource)
                {
                    uProtocolUnit.HotelCode = OrderRelaHotelCode(uProtocolUnit.HotelCode);
                }
                Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                page.List = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil, isGuestSource);
                if (pageUtil != null)
                {
                    pageUtil.setTotalCount(BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, null, isGuestSource).Count);
                }
                page.pageUtil = pageUtil;
                return page;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 会员及其客史档案（同档案号）
        /// </summary>
        public List<Hashtable> QueryUMemberAndGuest(TUMember uMember)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryUMemberAndGuest(uMember);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
