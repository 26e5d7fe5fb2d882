/*
 * WCF contract for breakfast vouchers. Each operation takes a TUBreakfastVoucher: searches return
 * either a full list or a Page sliced by PageUtil, and delete, update and save report success only
 * as a bool.
 */
using System.Collections.Generic;
using System.ServiceModel;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Settle;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;

namespace MELREVIO.Server.Service.User
{
    /// <summary>
    /// Delete and update receive a whole model rather than an id, so the caller must fill in
    /// whichever fields identify the target voucher.
    /// </summary>
    [ServiceContract]
    public interface IUBreakfastVoucherService
    {
        ///<summary>
        /// 查询早餐券
        ///</summary>
        [OperationContract]
        List<TUBreakfastVoucher> SearchBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel);

        /// <summary>
        /// 查询早餐券Page
        /// </summary>
        [OperationContract]
        Page<TUBreakfastVoucher> SearchBreakfastVoucherPage(TUBreakfastVoucher BreakfastVoucherModel, PageUtil page);

        /// <summary>
        /// 删除早餐券
        /// </summary>
        [OperationContract]
        bool DeleteBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel);

        /// <summary>
        /// 更新早餐券
        /// </summary>
        [OperationContract]
        bool UpdateBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel);

        /// <summary>
        /// 保存早餐券
        /// </summary>
        [OperationContract]
        bool SaveBreakfastVoucher(TUBreakfastVoucher BreakfastVoucherModel);
    }
}
