/*
 * Checks the inputs, then hands account merge, split and transfer to HAccountsBusiness, which does
 * all writing. Each method turns any exception into a plain Exception that keeps only the original
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店服务接口：账务合并、拆分、转账。
    /// </summary>
    public partial class HotelService
    {
        /// <summary>
        /// 账务合并：合并到 hAccounts（其 Id 为保留的那笔），其余各笔删除
        /// </summary>
        public string SaveMergeAcc(THAccounts hAccounts, List<THAccounts> hAccountsList)
        {
            try
            {
                // A merge needs the surviving entry's Id and at least two entries; otherwise "失败"
                // is returned without calling the business layer.
                if (hAccounts == null || hAccounts.Id == null || hAccountsList == null || hAccountsList.Count < 2)
                {
                    return "失败";
                }
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.MergeHAccounts(hAccounts, hAccountsList) ? "成功" : "失败";
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 账务拆分：各笔金额之和须等于原账金额
        /// </summary>
        public string SaveSplitAcc(THAccounts hAccounts, List<THAccounts> splitAccountsList)
        {
            try
            {
                if (hAccounts == null || hAccounts.Id == null || splitAccountsList == null || splitAccountsList.Count == 0)
                {
                    return Constants.ERROR0;
                }
                // The amount to split is read from storage by Id, not taken from the caller's
                // object.
                THAccounts stored = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts { Id = hAccounts.Id }).FirstOrDefault();
                if (stored == null)
                {
                    return Constants.ERROR3;
                }
                // Null split amounts count as 0. Stored 300 split into 100 and 200 passes; 100 and
                // 150 returns ERROR0. A null stored Money never equals the sum, so it also returns
                // ERROR0.
                if (stored.Money != splitAccountsList.Sum(x => x.Money ?? 0))
                {
                    return Constants.ERROR0;
                }
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SplitHAccounts(hAccounts, splitAccountsList) ? Constants.SUCCESS : Constants.ERROR0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 转账：所选账务转到 uOrder 所指订单
        /// </summary>
        public bool SaveTransferAccounts(List<THAccounts> hAccountsList, TUOrder uOrder)
        {
            try
            {
                // An empty list, or a target order without OrderNo, returns false before any
                // write.
                if (hAccountsList == null || hAccountsList.Count == 0 || uOrder == null || string.IsNullOrEmpty(uOrder.OrderNo))
                {
                    return false;
                }
                return BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.TransferHAccounts(hAccountsList, uOrder);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
