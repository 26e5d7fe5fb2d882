/*
 * Runs order-relation (account) operations and a few related lookups. Each method resolves the
 * hotel code through HotelCodeOrDefault where one applies and delegates to a business object on
 * BusinessDataAccessFacade.BusinessFacade. Bool results are mapped to Constants.SUCCESS or ERROR0,
 * and failures are rethrown as a plain Exception with the same message. Paged queries run twice:
 * once with pageUtil for the page, and once without paging to count the total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Order;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Service.User.Impl
{
    public partial class UserService
    {
        /// <summary>
        /// 查询所有（取消、拒绝永久删除）账目列表，分页
        /// </summary>
        public Page<Hashtable> QueryAllTUOrderRela(TUOrderRela uOrderRela, PageUtil pageUtil)
        {
            try
            {
                // The resolved hotel code is written back onto the filter, so both queries below
                // use it.
                uOrderRela.Hotelcode = HotelCodeOrDefault(uOrderRela.Hotelcode);
                Page<Hashtable> page = new Page<Hashtable>();
                page.List = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.QueryAllTUOrderRela(uOrderRela, pageUtil);
                if (pageUtil != null)
                {
                    // The total is the row count of the same query run without paging. It is set
                    // only when pageUtil is not null. With a null pageUtil, page.pageUtil is null
                    // as well.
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
                // The record is passed as it is. Unlike the other methods here, its Hotelcode is
                // not resolved.
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(uOrderRela) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 删除取号取消的订单
        /// </summary>
        public string DeleteUOrderRela(TUOrderRela uOrderRela)
        {
            try
            {
                uOrderRela.Hotelcode = HotelCodeOrDefault(uOrderRela.Hotelcode);
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.DeleteUOrderRela(uOrderRela) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 新增账目
        /// </summary>
        public string SaveUOrderRela(TUOrderRela uOrderRela)
        {
            try
            {
                // The resolved hotel code goes to SaveUOrderRela as a separate argument and is not
                // written onto uOrderRela.
                string hotelCode = HotelCodeOrDefault(uOrderRela.Hotelcode);
                // CreateTime is defaulted to the current time only when the caller left it null.
                if (uOrderRela.CreateTime == null)
                {
                    uOrderRela.CreateTime = DateTime.Now;
                }
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SaveUOrderRela(uOrderRela, null, hotelCode) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取在店账目汇总（按订单号，或按关系码汇总整组）
        /// </summary>
        public Hashtable GetOrderAccountAggregated(TUOrderRela uOrderRela)
        {
            try
            {
                uOrderRela.Hotelcode = HotelCodeOrDefault(uOrderRela.Hotelcode);
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.GetOrderAccountAggregated(uOrderRela);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按订单号取订单（关系表及其订单，在住或已离店）
        /// </summary>
        public List<Hashtable> GetNormalTUOrderListByOrderNo(List<string> orderNoList)
        {
            try
            {
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.GetNormalTUOrderListByOrderNo(orderNoList);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按订单号取订单，实体形式
        /// </summary>
        public List<NormalTUOrderModel> GetNormalTUOrderModelList(List<string> orderNoList)
        {
            try
            {
                var business = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness;
                // Same query as GetNormalTUOrderListByOrderNo, with each hashtable row mapped to
                // NormalTUOrderModel by RowsAs.
                return business.RowsAs<NormalTUOrderModel>(business.GetNormalTUOrderListByOrderNo(orderNoList));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 客人结账退房后反结：生成反结订单（新订单号，关联原订单）并返回
        /// </summary>
        public TUOrderRela SaveFCheckOutUOrderRela(TUOrderRela oldOrderRela)
        {
            try
            {
                oldOrderRela.Hotelcode = HotelCodeOrDefault(oldOrderRela.Hotelcode);
                // A new number is taken from SerialNoBusiness with Constants.UDDH before the save.
                // It is passed in as the reverse-checkout order's number.
                string orderNo = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetSerialNo(Constants.UDDH);
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SaveFCheckOutUOrderRela(oldOrderRela, orderNo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 取消反结（或未保存的非在住客挂账）：删除未结账、无账目的反结订单
        /// </summary>
        public string CancelCheckOut(string orderNo)
        {
            try
            {
                // HotelCodeOrDefault is given null, so the hotel code always comes from that
                // helper rather than the caller.
                return BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.CancelCheckOut(orderNo, HotelCodeOrDefault(null)) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 按入住类型（1全天房 2钟点房 3特殊房 4免费房）查询时段内的入住明细
        /// </summary>
        public List<CheckInDetail> GetCheckInDetailByStandCode(DateTime? checkintime, DateTime? checkintime1, string standcode, string hotelcode)
        {
            try
            {
                var business = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness;
                // The two times are passed through unchanged, nullable as received. Only the hotel
                // code is resolved before the rows are mapped to CheckInDetail.
                return business.RowsAs<CheckInDetail>(business.GetCheckInDetailByStandCode(checkintime, checkintime1, standcode, HotelCodeOrDefault(hotelcode)));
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
                // When isGuestSource is true, the filter's HotelCode is left as sent.
                if (!isGuestSource)
                {
                    uProtocolUnit.HotelCode = HotelCodeOrDefault(uProtocolUnit.HotelCode);
                }
                Page<TUProtocolUnit> page = new Page<TUProtocolUnit>();
                page.List = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnitPage(uProtocolUnit, pageUtil, isGuestSource);
                if (pageUtil != null)
                {
                    // The count query reuses the same filter and isGuestSource flag with a null
                    // page, so the total matches the paged search.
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
                // The member filter is passed through unchanged, with no hotel code added.
                return BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.QueryUMemberAndGuest(uMember);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
