/*
 * Checks out a group of hotel orders that share one relation code, and computes the combined
 * account balance for those linked orders. OutTeam checks the hotel code and order list, then
 * loads the current shift number, the hotel's Qly code, the stored orders, the rooms and the team
 * record. With flag set, it closes the whole relation once its balance is zero. Otherwise it
 * checks every room and every order balance, prepares batches of room, reservation, relation,
 * history and member-account updates, and passes each order in turn to SaveOutNewMethod, stopping
 * at the first failure. GetUnionAccStat adds auto-charged fees to the relation's account
 * statistics and works out the totals, the balance and whether it is owed or refundable.
 */
using log4net;

using System.Data;
using System.ServiceModel;
using System.Collections.Generic;

using System.Linq;
using MELREVIO.Server.Service.Common;
using System;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Business.GenPKey;
using MELREVIO.Server.Models.Sys;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Room;

using MELREVIO.Common;
using MELREVIO.Server.Models.YuHan;
using log4net.Repository.Hierarchy;
using MELREVIO.Server.Business.Member;
using MELREVIO.Server.Business.User;

using MELREVIO.Server.Models.Comm;
using Quartz;

using System.Web;
using MELREVIO.Server.Service.Web;
using TopSdk.Qimen;
using TopSdk;

using MELREVIO.Server.Service.StructDto;


using MELREVIO.Server.Common;
using MELREVIO.Server.Service.Common.Utils;
using ThoughtWorks.QRCode.Codec;
using System.Drawing.Imaging;
using MELREVIO.Server.Models.Log;
using zxing;
using msgpush;
using MELREVIO.Server.Models.Parameter;
using MELREVIO.Server.Business.Common;
using MELREVIO.Server.Business.Parameter;
using MELREVIO.Server.Models.User.TUSetOutTemp;
using MELREVIO.Server.Business.Account;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Core.Common;
using Quartz.AdoJobStore;
using MELREVIO.Server.NewModel.Base.Spread;
using MELREVIO.Server.NewModel.Account;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Business.Sys;
using MELREVIO.Server.Err;
using MELREVIO.Server.Service.AutoCharging;
using MELREVIO.Server.Service.Hotel.Dao;
using MELREVIO.Server.NewModel.Hotel;

using MELREVIO.Server.Core.Cache;
using MELREVIO.Server.Models.SessionData;

using MELREVIO.Server.Business.User.User;
using MELREVIO.Server.Models.CA.Model;
using MELREVIO.Server.Business.User.TUCheckInLog;
using MELREVIO.Server.Business.Account.THAccountAndAccStatData;
using MELREVIO.Server.Service.Common.Order;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.NewModel.Base;
using MELREVIO.Server.Common.Utils;
using System.Xml.Serialization;

using MELREVIO.Server.Models.BillRelated;
using MELREVIO.Server.Models.Hotel.HotelWaiterServe;
using MELREVIO.Server.NewModel.Hotel.Help;
using MELREVIO.Server.NewModel.Hotel.Model;
using MELREVIO.Server.Models.Message;
using MELREVIO.Server.Models.Hotel.HotelPhone;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts,IHCheckinAnalysisByGuestService,IHCheckinAnalysisByRoomtypeService,IHCheckinAnalysisbyStandandServive, IHEventMainService,IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService,
        IHUnitAccountService, IPrintDataService, IBankAccountService,  IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService,
        IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService,
        IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,IGetServerTime,ISysHzService,IHBillNoMaintenanceService,IHBillRelatedService,IHPrintHistoryService,IHMessageService,IHInvoiceRecordsService,IHGuestcontrolService,IHAccountBookService,IHChangeOrderService,ISysConfigService,IHPhoneService
    {
        /// <summary>
        /// 团队退房
        /// </summary>
        /// <param name="tuOrderList">订单列表，不光包含订单信息还有对应的房间信息</param>
        /// <param name="flag">true为退团，false为退房</param>
        /// <param name="hotelCode">酒店代码</param>
        /// <param name="thirdType">第三方类型</param>
        /// <returns>返回退房结果</returns>
        public CheckOutResponse OutTeam(List<TUOrder> tuOrderList, bool flag, string hotelCode, string thirdType = null)
        {
            // A blank hotel code is reported in the response, while an empty order list below
            // raises an exception instead.
            if (string.IsNullOrWhiteSpace(hotelCode))
            {
                return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "酒店代码不能为空！" };
            }
            if (tuOrderList.Count <= 0) throw new Exception("没有可操作的退房订单！");
            // Type "2" is passed to GetGroupTHAccountAndAccStat and SaveOutNewMethod to mark the
            // operation as a team checkout.
            string type = "2";                                                                                                 //操作类型为团队退房

            // The whole batch is treated as one relation, so the first order's relation code is
            // used for the team, the balance and the relation record.
            string relaCode = tuOrderList[0].RelaCode;


            List<TUOrder> tuorderList = new List<TUOrder>();                                               //  退房前订单
            List<TRRoom> trroomList = new List<TRRoom>();                                                  //  退房前房态和房务状态
            List<TUHistoryOrder> TUHistoryOrderList = new List<TUHistoryOrder>();
            // The shift number comes from the first shift record of this hotel with Whether = 0,
            // and it is stamped on every settlement record; FirstOrDefault().No throws if no such
            // record exists.
            string shiftNo = BusinessFacade.HShiftBusiness.SearchHShift(new THShift() { Whether = 0, Hotelcode = hotelCode }).FirstOrDefault().No;
            List<THAccounts> tHAccountsList = new List<THAccounts>();                                      // 消费
            // First() throws if the hotel code matches no hotel.
            var qlyHospitalcode = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelCode }).First().QlyHotelCode;

            #region 消费的数据
            string orderNoListStr = null;
            string roomCodeListStr = null;
            List<TUOrderRela> TUOrderRelaList = new List<TUOrderRela>();
            List<TRRoom> trroomListUpdate = new List<TRRoom>();
            List<TUReserveRoom> tUReserveRoomList = new List<TUReserveRoom>();
            List<TUMember> tUMemberList = new List<TUMember>();
            List<TUHistoryOrder> tUHistoryOrderList = new List<TUHistoryOrder>();
            List<TUCheckInLog> tUCheckInLogList = new List<TUCheckInLog>();
            List<AccStatData> accStatDataList = new List<AccStatData>();

            List<THAccountAndAccStatData> thaasList1 = new List<THAccountAndAccStatData>();
            #endregion

            // Builds a comma-separated key list for the IN-style query filters, e.g. orders A1 and
            // A2 give "A1,A2," and the trailing comma is removed on the next line to leave
            // "A1,A2".
            tuOrderList.ForEach(x => orderNoListStr += "" + x.OrderNo + ",");

            if (orderNoListStr.Length < 1)
            {
                return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "在住订单不存在！" };

            }
            orderNoListStr = orderNoListStr.Substring(0, orderNoListStr.Length - 1);
            tuOrderList.ForEach(x => roomCodeListStr += "" + x.RoomCode + ",");
            roomCodeListStr = roomCodeListStr.Substring(0, roomCodeListStr.Length - 1);
            // The orders are read again from storage by number, so the loop below works on stored
            // values rather than on the caller's copies.
            tuorderList = BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder() { InOrderNo = orderNoListStr, Hotelcode = hotelCode });
            trroomList = BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom() { InRoomCode = roomCodeListStr, HotelCode = hotelCode });
            // The team record is found by relation code alone; its MaleCode later selects which
            // project codes count as member spending.
            var tUTeam = BusinessFacade.UTeamBusiness.SearchUTeam(new TUTeam() { RelaCode = relaCode }).FirstOrDefault();
            DateTime dTime = DateTime.Now;
            if (flag)
            {
                //退团
                try
                {
                    TUOrderRela tuOrderRela = new TUOrderRela();
                    tuOrderRela.Hotelcode = hotelCode;
                    tuOrderRela.RelaCode = tuOrderList[0].RelaCode;
                    THAccounts tHAccounts = new THAccounts();
                    tHAccounts.No = null;
                    tHAccounts.RelaCode = tuOrderList[0].RelaCode;
                    tHAccounts.HotelCode = hotelCode;
                    // With No set to null the balance is taken over the whole relation, and any
                    // nonzero value, positive or negative, blocks the team exit.
                    decimal pTatol = BusinessFacade.HAccountsBusiness.SelectHAccountsYue(tHAccounts);
                    if (pTatol != 0)
                    {
                        return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "账务未平不能退团!" };
                    }
                    BusinessFacade.UTeamBusiness.UpdateUTeam(new TUTeam() { RelaCode = tuOrderList[0].RelaCode, OutTime = dTime });
                    // For a team exit the relation record is keyed by the relation code itself
                    // rather than by a single order number.
                    tuOrderRela.OrderNo = tuOrderList[0].RelaCode;
                    tuOrderRela.InState = Constants.RZZT4;
                    tuOrderRela.InvoicShift = shiftNo;
                    tuOrderRela.InvoicTime = dTime;
                    tuOrderRela.InvoicState = Constants.JZZT3;
                    tuOrderRela.InvoicCreater = User.GetUser().UserId;
                    bool isSuccess = BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(tuOrderRela, qlyHospitalcode, hotelCode);
                    if (isSuccess)
                    {
                        return new CheckOutResponse { ResultCode = ResultCodeEnum.Success, ResultRemark = "退团成功" };
                    }
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "退团失败" };

                }
                catch (Exception e)
                {
                    // Only the message of the original exception is carried into the new one.
                    throw new Exception(e.Message);
                }
            }
            else
            {
                #region 退房
                foreach (TRRoom t in trroomList)
                {
                    // Only rooms in state OC or OD can be checked out; one bad room rejects the
                    // whole batch before any update is made.
                    if (t.RoomStateCode != Constants.OC && t.RoomStateCode != Constants.OD)
                    {
                        return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = t.RoomNo + "房间状态不正确！" };
                    }
                    // Each room becomes VD with an empty service state, collected here and written
                    // later inside SaveOutNewMethod.
                    trroomListUpdate.Add(
                         new TRRoom() { RoomCode = t.RoomCode, RoomStateCode = Constants.VD, RoomServiceStateCode = "", HotelCode = hotelCode }
                    );
                }
                //获取账户统计和消费数据
                thaasList1 = GetGroupTHAccountAndAccStat(orderNoListStr, relaCode, type, hotelCode);

                // Each stored order contributes member-account links, a reservation update, a
                // balance check, a relation settlement and a history record.
                foreach (TUOrder t in tuorderList)
                {
                    //添加消费记录到会员账户中
                    var getZX = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hotelCode, No = t.OrderNo });
                    // Only entries whose business type starts with "YW-SR" are considered; each
                    // one is linked to the team's relation code as its custom account once for
                    // every project code that prefixes it.
                    var lsitZX = getZX.Where(x => x.BusinessType.StartsWith("YW-SR"));
                    var memberType = tUTeam.MaleCode;
                    var projectRelaCode = BusinessFacade.UProjectRelaBusiness.SearchUProjectRela(new TUProjectRela() { ModelCode = memberType });
                    foreach (var item in lsitZX)
                    {
                        foreach (var projectRela in projectRelaCode)
                        {
                            if (item.BusinessType.StartsWith(projectRela.ProjectCode))
                            {
                                THAccounts tHAccounts1 = new THAccounts() { Id = item.Id, CustomAccNo = tUTeam.RelaCode, No = t.OrderNo };
                                tHAccountsList.Add(tHAccounts1);
                            }
                        }
                    }
                    //判断是否为预约房间 退房后预约房间状态随之更新成已退房(目前设计为一对一关系)
                    var tuReserveRoom = BusinessFacade.UReserveRoomBusiness.SearchUReserveRoom(new TUReserveRoom() { OrderNo = t.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                    // A reservation linked to the order is marked state "3" so it leaves along
                    // with the room.
                    if (tuReserveRoom != null)
                    {
                        tUReserveRoomList.Add(new TUReserveRoom() { OrderNo = t.OrderNo, State = "3", Hotelcode = hotelCode });
                    }
                    // If no statistics entry matches the order, accQuery stays a fresh empty
                    // AccStatData, so the null check below does not skip it.
                    AccStatData accQuery = new AccStatData();
                    foreach (THAccountAndAccStatData thaas in thaasList1)
                    {
                        if (thaas.accStatData.OrderNo == t.OrderNo)
                        {
                            accQuery = thaas.accStatData;
                            break;
                        }
                    }
                    #region 判读账户,如果退房的时候账户不平则给一个提示信息
                    if (accQuery != null)
                    {
                        // A null balance is rejected along with any nonzero one, so checkout needs
                        // a balance of exactly zero.
                        if (accQuery.Ye != 0 || accQuery.Ye == null)
                        {

                            return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "账务未平不能退团!" };
                        }
                    }
                    #endregion
                    TUOrderRela tuOrderRela = new TUOrderRela();
                    tuOrderRela.OrderNo = t.OrderNo;
                    tuOrderRela.InState = Constants.RZZT4;
                    tuOrderRela.InvoicShift = shiftNo;
                    tuOrderRela.InvoicTime = DateTime.Now;
                    tuOrderRela.InvoicState = Constants.JZZT3;
                    // When no user is signed in, the settlement is credited to the fixed text
                    // "自助机退房" instead of a user id.
                    if (User.GetUser() != null)
                    {
                        tuOrderRela.InvoicCreater = User.GetUser().UserId;
                    }
                    //App后台退房为null
                    else
                    {
                        tuOrderRela.InvoicCreater = "自助机退房";//退房员工工号为"自助机退房"
                    }
                    TUOrderRelaList.Add(tuOrderRela);
                    //更新退房原因类型
                    foreach (TUOrder tUOrder in tuOrderList)
                    {
                        if (tUOrder.OrderNo == t.OrderNo)
                        {
                            t.Cancel_Auto = tUOrder.Cancel_Auto;
                            break;
                        }
                    }

                    // The history record is built from the stored order, its balance statistics
                    // and the shift number.
                    TUHistoryOrderList.Add(GetTUHistoryOrder(t, accQuery, shiftNo));         //添加历史订单
                }

                #region 单笔订单循环退房

                List<OrderInfoManage> orderInfoSuccess = new List<OrderInfoManage>();     //退房成功的订单列表
                List<OrderInfoManage> orderInfoFail = new List<OrderInfoManage>();        //退房失败的订单列表

                // The save service is resolved from the container under the name "HotelService"
                // instead of being called on this instance, so the call goes through whatever
                // object is registered there.
                ISaveOutService bean = SpringContextHolder<ISaveOutService>.GetObject("HotelService");
                int count = 0;
                for (int i = 0; i < tuOrderList.Count; i++)
                {
                    try
                    {
                        // Every call gets the full prepared lists and the total order count,
                        // together with the current order.
                        bool isSuccess = bean.SaveOutNewMethod(type, tuOrderList[i], hotelCode, qlyHospitalcode, false, tuOrderList.Count,
                                    trroomListUpdate, tUReserveRoomList, TUHistoryOrderList, tUCheckInLogList,
                                    TUOrderRelaList, thaasList1, shiftNo, tUTeam, tHAccountsList, null);
                        //成功加入退房列表
                        OrderInfoManage orderMange = new OrderInfoManage();
                        orderMange.OrderNo = tuOrderList[i].OrderNo;
                        orderMange.RoomCode = tuOrderList[i].RoomCode;
                        orderMange.RoomNo = tuOrderList[i].RoomNo;

                        // On a false result the order is recorded as failed and the loop stops, so
                        // later orders are not tried.
                        if (isSuccess)
                        {
                            orderInfoSuccess.Add(orderMange);
                            count++;
                        }
                        else
                        {
                            orderInfoFail.Add(orderMange);
                            break;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the save call ends the whole checkout with a generic
                        // "退房失败" message.
                        throw new Exception("退房失败");
                    }

                    TRRoom room = new TRRoom();
                    // Runs only after a successful save, because a failure breaks out of the loop
                    // before reaching this line.
                    OutThirdCommonMethod(tuOrderList[i], room, qlyHospitalcode, hotelCode);
                }
                // All room codes of the batch go into the session, whether or not every order
                // succeeded.
                SessionEx.AddRoomListToSeeion(roomCodeListStr);

                // Success needs every input order to have been saved; the count > 0 part also
                // rules out an empty run.
                if (count > 0 && count == tuOrderList.Count)
                {
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.Success, ResultRemark = "退房成功", SuccessOrderInfoList = orderInfoSuccess };
                }
                else
                {
                    // On failure the response's SuccessOrderInfoList holds the failed orders, not
                    // the ones that succeeded.
                    return new CheckOutResponse { ResultCode = ResultCodeEnum.Error, ResultRemark = "退房失败", SuccessOrderInfoList = orderInfoFail };
                }

                #endregion
            }
            #endregion
        }



        #region 获取联房账务统计acc
        /// <summary>
        /// 获取联房账务统计
        /// </summary>
        /// <param name="relaCode"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        public AccStatData GetUnionAccStat(string relaCode, string hotelCode, string cancelAuto)
        {
            // Auto-charged room fees are fetched separately from the relation's account statistics
            // and merged into them below.
            IAutoChargingService autoChargingService = SpringContextHolder<IAutoChargingService>.GetObject("AutoChargingService");
            List<THAccounts> autoFfSums = autoChargingService.GetGroupAutoChargingAccount(relaCode, hotelCode);

            decimal autoFf = 0;
            if (autoFfSums != null && autoFfSums.Count > 0)
                autoFfSums.ForEach(x => autoFf += x.Money ?? 0);

            var acc = BusinessFacade.HAccountsBusiness.GetAllianceAccStat(new TUOrderRela() { RelaCode = relaCode, Hotelcode = hotelCode });
            acc.AutoFf = autoFf;
            // Room fees Ff include the auto-charged total, and AutoFf keeps that part on its own.
            acc.Ff = acc.Ff + autoFf;

            acc.WxZfbPay = acc.WxPAY + acc.ZfbPay;
            // Example: Ff 300 plus auto 100 gives 400; with Sp 50 total spending Zxf is 450. With
            // Xj 500 and every other payment 0, Zsk is 500, and with Thirdxf and Grc 0 the balance
            // Ye is 500 - 450 - 0 = 50.
            acc.Zxf = acc.Ff + acc.Sp;
            acc.Zsk = acc.Xj + acc.Yhk + acc.Hyk + acc.Qtsk + acc.WxZfbPay;
            decimal? thirdxf = acc.Thirdxf + acc.Grc;
            // These are nullable decimals, so a single null operand makes Ye null; then Ye > 0 is
            // false and the else branch gives "应收" with a null DisYe.
            acc.Ye = acc.Zsk - acc.Zxf - thirdxf;
            // A positive balance means the guests paid more than they spent, so the amount is
            // shown as to be refunded.
            if (acc.Ye > 0)
            {
                acc.YsYt = "应退";
                acc.DisYe = acc.Ye;
            }
            else
            {
                acc.YsYt = "应收";
                // DisYe is always shown as a non-negative amount and YsYt gives the direction,
                // e.g. Ye -80 becomes "应收" with DisYe 80.
                acc.DisYe = -acc.Ye;
            }
            return acc;
        }
        #endregion
    }
}
