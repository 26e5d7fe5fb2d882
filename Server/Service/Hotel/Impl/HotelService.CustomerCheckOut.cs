/*
 * Checks guests out and reverses a completed checkout. SaveOutCustomer walks the given orders one
 * by one. For each it reads the balance, marks matching housekeeping messages, runs any automatic
 * price cancel and requires a zero balance. It then closes the order relation under the open shift
 * and passes the order to CheckOutCommonMethod, then to the source-specific, job, business,
 * notification and third-party steps. SaveFCheckOut first confirms that the order has a
 * checked-out relation. It then runs the commission and member-point calculations over the
 * submitted entries and posts each entry through the saver for its business type. Last it restamps
 * the relation and history order under the current shift and writes a reverse-checkout log.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using MELREVIO.Server.Models.Utils;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Guest;
using MELREVIO.Server.Models.PrintData;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Room;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Core.Common;
using System.Reflection;
using System.Transactions;
using MELREVIO.Server.Common.Third;
using System.Dynamic;
using MELREVIO.Server.Service.MsgPush;
using MELREVIO.Server.Service.Jobs;
using MELREVIO.Server.Shared.Guid;
using MELREVIO.Server.Models.OverAccepted;
using MELREVIO.Server.Models.DataDictionary;
using MsgPush.Contract.Model;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Models.Wechat;
using ErrorCode = MELREVIO.Server.Common.Errors.ErrorCode;
using MELREVIO.Server.Common.FullPayParaly;
using MsgPush.Contract.Enums;
using MsgPush.Contract;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, 
        IHCheckinAnalysisbyStandandServive,IHEventMainService,IHEventPointExchRoomLogService,IHotelService,IHBusinessService,
        IHBusinessRemarkService,INaviGationService,IPoliceService,ISaveOutService,IHUnitAccountService,IPrintDataService ,
        IBankAccountService,IDeptService,IEmplService,IUserService,IUserHotelService,IPermissionService,IRoleService,IRolePermService,
        IUserRoleService,IHLinkService,IUpdateLogService,ISysConstantService,IThStandardService,IHSettlementService,IHShiftService,IHModuleConstService,IHXmlUpdownService
        ,IGetServerTime,ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService,IHMessageService,IHInvoiceRecordsService,IHGuestcontrolService,
        IHAccountBookService,IHChangeOrderService,ISysConfigService,IHPhoneService
    {

        /// <summary>
        /// 退房处理
        /// </summary>
        /// <param name="tUOrder"></param>
        /// <returns></returns>
        public string SaveOutCustomer(List<TUOrder> tUOrder, string hotelCode,string thirdType = null)
        {

            // Stays empty unless the loop finishes or CheckOutCommonMethod reports an error; an
            // empty list still ends with the success text.
            string outString = "";
            try
            {
                // One timestamp is captured up front so every order in this call shares the same
                // InvoicTime.
                DateTime time = DateTime.Now;
                if (string.IsNullOrEmpty(hotelCode))
                {
                    // Needs a logged-in user. A caller with no user, such as the self-service
                    // path, must pass hotelCode or this throws before any order is processed.
                    hotelCode = User.GetUser().HotelCode;
                }
                // Every place that sets this to false throws right after, so reaching the end with
                // the loop done means every order passed.
                bool issuccess = true;
                string NO = "";
                //获取清楚超时住店配置
                string QlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel { HotelCode = hotelCode }).First().QlyHotelCode;
                foreach (TUOrder TUOrderr in tUOrder)
                {
                    // Carries only the hotel and the chosen room state to ThirdPartyCommonMethod;
                    // the stored room row is read into rroom.
                    TRRoom tRRoom = new TRRoom();
                    //获取房间状态
                    TRRoom rroom = BusinessDataAccessFacade.BusinessFacade.RRoomBusiness.SearchRRoom(new TRRoom { RoomCode = TUOrderr.RoomCode, HotelCode = hotelCode }).FirstOrDefault();
                    //经济型酒店自助退房将房间修改为脏房
                    if (thirdType == "1")
                    {
                        tRRoom.RoomStateCode = "OD";
                    }
                    else
                    {
                        // When thirdType is not "1" the stored state is reused, so a room code
                        // with no room row fails here with a null reference.
                        tRRoom.RoomStateCode = rroom.RoomStateCode;
                    }
                    tRRoom.HotelCode = hotelCode;
                    // Re-read for every order; FirstOrDefault() yields null when no shift with
                    // Whether 0 exists, and reading No then throws.
                    NO = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(new THShift { Whether = 0, Hotelcode = hotelCode }, null).FirstOrDefault().No;
                    TUHistoryOrder UOrder = new TUHistoryOrder();
                    var obj = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYuee(new THAccounts() { No = TUOrderr.OrderNo, RoomNo = TUOrderr.RoomNo });
                    // With no balance row both figures are 0; otherwise Roomcharge comes from
                    // column "ff" and UOrder is handed to CheckOutCommonMethod.
                    UOrder.Roomcharge = obj.Count == 0 ? 0 : Convert.ToDecimal(obj.FirstOrDefault()["ff"]);
                    // Math.Round with no digits rounds to a whole number with banker's rounding,
                    // so cy 10.2 plus sp 2.3 gives 12, and a sum of 13.5 gives 14.
                    UOrder.Other = obj.Count == 0 ? 0 : Math.Round(Convert.ToDecimal(obj.FirstOrDefault()["cy"]) + Convert.ToDecimal(obj.FirstOrDefault()["sp"]));
                    if (HousekeepingSet())
                    {
                        List<THMessage> message = BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.SearchHMessage( new THMessage { HotelCode = hotelCode ,MsgState = 2});
                        // The first Where keeps only bodies holding both braces, so only those
                        // bodies reach the JSON deserializer; the second keeps messages whose
                        // RoomCode equals this order's room.
                        var MsgS = message.Where(y => y.MsgBody.Contains("{") && y.MsgBody.Contains("}")).Where(x => PushMsgUtils.JsonDeserialize<RoomServiceModel>(x.MsgBody).RoomCode == TUOrderr.RoomCode).ToList();
                        MsgS.ForEach(p =>
                        {
                            BusinessDataAccessFacade.BusinessFacade.HMessageBusiness.UpdateHMessage(new THMessage { Id = p.Id, MsgState = 8 });
                        });
                    }
                    //根据主单信息取得订单来源和类型传到T-U-ORDER
                    TUOrder selectbyorderobj = BusinessDataAccessFacade.BusinessFacade.UOrderBusiness.SearchUOrder(new TUOrder { OrderNo = TUOrderr.OrderNo, Hotelcode = hotelCode }).FirstOrDefault();
                    // The order has to be found by number and hotel before its source, type and
                    // third-party number are copied onto the caller's object.
                    if (selectbyorderobj == null)
                    {
                        issuccess = false;
                        throw new Exception("该订单不是在住订单请核实！");
                    }
                    TUOrderr.OrderSource = selectbyorderobj.OrderSource;
                    TUOrderr.OrderType = selectbyorderobj.OrderType;
                    TUOrderr.ThirdOrderNo = selectbyorderobj.ThirdOrderNo;
                    //退房前自动取消订单价格
                    THAccounts tt = new THAccounts();
                    tt.No = TUOrderr.OrderNo;
                    if (!"yes".Equals(TUOrderr.Cancel_Auto))
                    {
                        // Runs before the balance is read, so anything it changes is counted in
                        // dd.
                        GetAuto(TUOrderr.RelaCode, TUOrderr.OrderNo, hotelCode);
                    }
                    decimal dd = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SelectHAccountsYue(tt);
                    // The balance must be exactly zero; a remainder of 0.01 blocks checkout just
                    // as a larger one does.
                    if (dd != 0)
                    {
                        issuccess = false;
                        throw new Exception("账务未平不能退房");
                    }
                    TUOrderRela selectParam = new TUOrderRela();
                    selectParam.OrderNo = TUOrderr.OrderNo;
                    selectParam.InState = Constants.RZZT4;
                    selectParam.InvoicShift = NO;
                    selectParam.InvoicTime = time;
                    selectParam.InvoicState = Constants.JZZT3;
                    if (User.GetUser() != null)
                    {
                        selectParam.InvoicCreater = User.GetUser().UserId;
                    }
                    else
                    {
                        selectParam.InvoicCreater = "自助机退房";
                    }
                    // Only the result of this update decides whether the cancel log is written; a
                    // false result does not stop the checkout.
                    bool result = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela_no(selectParam, QlyHotelCode,hotelCode);

                    if ("yes".Equals(TUOrderr.Cancel_Auto))
                    {
                        // The log of the cancelled auto-billing is written only when the caller
                        // cancelled it and the relation update succeeded. Ip and Name come from
                        // the logged-in user when there is one.
                        if (result)
                        {
                            TUCheckInLog tcl = new TUCheckInLog();
                            tcl.HotelCode = hotelCode;
                            THUser verificartionHotelUser = User.GetUser();
                            tcl.Ip = verificartionHotelUser != null ? verificartionHotelUser.Ip : null;
                            tcl.Creater = verificartionHotelUser != null ? verificartionHotelUser.Name : "自助机退房";
                            tcl.RoomNo = TUOrderr.RoomNo;
                            tcl.OrderNo = TUOrderr.OrderNo;
                            tcl.Name = selectbyorderobj.Name;
                            tcl.Price = TUOrderr.Price;
                            tcl.BusinessType = Logtype.GetBusinesstype("订单异动日志", "取消自动计费");
                            tcl.BusinessDetail = "订单异动日志（取消自动计费：房间号：" + tcl.RoomNo + "房间价格:" + tcl.Price + ")";
                            tcl.Bigbusinesstype = tcl.BusinessType.Substring(0, 2);
                            tcl.CreateTime = System.DateTime.Now;
                            BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tcl);
                        }
                    }

                    // A null or empty return means success; any text is the error message thrown
                    // below.
                    string strError = CheckOutCommonMethod(TUOrderr, NO, hotelCode, tt, QlyHotelCode, UOrder);
                    if (string.IsNullOrEmpty(strError))
                    {
                        IHXmlUpdownBusiness hXmlUpdownBusin = SpringContextHolder<IHXmlUpdownBusiness>.GetObject("HXmlUpdownBusiness");

                        // OrderSource "6" orders get InState1 "9" set before SetOrderByAl reads
                        // them.
                        if (TUOrderr.OrderSource != null && TUOrderr.OrderSource.Equals("6"))
                        {
                            TUOrderr.InState1 = "9";
                            hXmlUpdownBusin.SetOrderByAl(TUOrderr, hotelCode, QlyHotelCode);
                        }
                        // 先删除订单有效期
                        QuartzBusiness.GetInstance().DelJobCopy(TUOrderr.OrderNo, hotelCode);


                        // Runs after the job copy is removed and before the notification and
                        // third-party steps.
                        SaveBusiness(TUOrderr, hotelCode);

                        // The house-message switch is read once per order; the push needs both
                        // this and a non-blank room number.
                        bool IsMsg = HouseTx();
                        //退房发送房间脏消息
                        if (!string.IsNullOrWhiteSpace(TUOrderr.RoomNo))
                        {
                            if (IsMsg)
                            {
                                ChannelManager.Instance.PushNotificationMsg(TUOrderr.RoomNo + "号房间已退房", MsgType.RuleMsg, new List<global::MsgPush.Contract.Enums.Module> { global::MsgPush.Contract.Enums.Module.前台及管家功能模块 }, selectParam.InvoicCreater, hotelCode, "无动作");
                            }
                        }

                        // Receives tRRoom with state "OD" for thirdType "1", otherwise the stored
                        // room state.
                        ThirdPartyCommonMethod(TUOrderr, tRRoom, QlyHotelCode, hotelCode);
                    }
                    else
                    {
                        issuccess = false;
                        outString = strError;
                        // The thrown text goes to the catch, so this outString is never returned;
                        // orders handled before this one in the same call stay checked out.
                        throw new Exception(outString);
                    }
                }

                if (issuccess)
                {
                    outString = "退房成功";
                }
            }
            catch (Exception e)
            {
                // Any failure reaches the caller as a plain Exception that carries only the
                // original message.
                throw new Exception(e.Message);
            }

            return outString;
        }

        /// <summary>
        /// 财务反结
        /// </summary>
        /// <param name="hAccountslist">生成的THAccounts集合</param>
        /// <param name="fCheckOrderRela">UOrderRela对象</param>
        /// <returns></returns>
        public string SaveFCheckOut(List<THAccounts> hAccountslist, TUOrderRela fCheckOrderRela)
        {
            // For a non-empty list this ends up as the last saver's result, or the minibar result
            // if minibar entries exist.
            string msg = "";
            List<THAccounts> minibarAccounts = new List<THAccounts>();//专门来装小酒吧数据，然后全部在一起添加H_ACCOUNTS_TEMP
            try
            {
                //查询此单是否已经反结
                TUOrderRela para = new TUOrderRela();
                para.OrderNo = fCheckOrderRela.OrderNo;	//订单编号
                para.InState = "6";		//客人状态 //退房
                para.InvoicState = "1";	//结账状态 // 理论上讲只有退房订单才可以反结，已入账订单不可以反结
                // SingleOrDefault throws if more than one relation matches, and no match ends the
                // reversal before anything is posted.
                TUOrderRela ursss = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(para).SingleOrDefault();
                if (ursss == null)
                {
                    throw new Exception("反结失败！请稍后再试！");
                }
                //获取班次
                string hotelcode = User.GetUser().HotelCode;
                THShift shiftSearch = new THShift();
                shiftSearch.Hotelcode = hotelcode;
                shiftSearch.Whether = 0;
                List<THShift> thsList = BusinessDataAccessFacade.BusinessFacade.HShiftBusiness.SearchHShift(shiftSearch, null);
                // Indexing [0] throws when no open shift exists; the first open shift's number
                // stamps the relation and history rows.
                string shiftNo = thsList[0].No;

                List<THAccounts> saveCommissions = new List<THAccounts>();//记录所有有佣金的数据
                foreach (THAccounts bo in hAccountslist)
                {   //记录有佣金的数据


                    // An entry is collected when its type starts with "YW-SR" or equals JSGZZJ.
                    if ((bo.BusinessType.StartsWith("YW-SR")) || bo.BusinessType == Constants.JSGZZJ)
                    {
                        saveCommissions.Add(bo);
                    }

                }

                List<IGrouping<string, THAccounts>> glist = saveCommissions.GroupBy(x => x.No).ToList();//分区，，相同的放一块
                foreach (IGrouping<string, THAccounts> ig in glist)
                {
                    //处理佣金(核心计算)
                    CommissionMethod(ig.Key, saveCommissions, hotelcode);
                }

                //处理一笔佣金分出多笔佣金===》会计核算
                List<THAccounts> tempCommissions = new List<THAccounts>();
                foreach (THAccounts bo in hAccountslist)
                {
                    if ((bo.BusinessType.StartsWith("YW-SR")))
                    {
                        //佣金分成
                        bo.No = bo.Page;
                        tempCommissions.Add(bo);
                    }

                }


                //佣金分成 处理
                List<IGrouping<string, THAccounts>> sslist = tempCommissions.GroupBy(x => x.No).ToList();//分区，，相同的放一块
                foreach (IGrouping<string, THAccounts> ig in sslist)
                {
                    //处理佣金(核心计算)
                    ComputeMemberPointNewMethod(ig.Key, tempCommissions, hotelcode, fCheckOrderRela.OrderNo, "FJ", new TUOrderRela());
                }


                foreach (THAccounts bo in hAccountslist)
                {
                    bo.HotelCode = hotelcode;
                    bo.No = fCheckOrderRela.OrderNo;
                    bo.Page = null;

                    // A refund flag of 1 flips the sign before saving, so 200 is posted as -200,
                    // and the history totals below see -200.
                    if (bo.Red == 1)//退款
                    {
                        bo.Money = -bo.Money;
                        msg = SaveRichHAccounts(bo, "", "");
                    }
                    else
                    {
                        //预约定金
                        if (bo.BusinessType.IndexOf(Constants.YYXM31) > -1)
                        {
                            msg = SaveYjAccounts(bo);
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM30) > -1)//房租
                        {

                            bool b = SaveHAccounts(bo);
                            if (b)
                            {
                                msg = Constants.SUCCESS;
                            }
                            else
                            {
                                msg = Constants.ERROR0;
                            }
                        }
                        else if ((bo.BusinessType.IndexOf(Constants.YYXM33) > -1) || (bo.BusinessType.IndexOf(Constants.YYXM38) > -1))
                        {
                            msg = SaveCollectionHAccounts(bo, new TUMember());
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM34) > -1)//退款
                        {
                            msg = SaveRefundHAccounts(bo);
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM35) > -1)//挂账
                        {
                            //挂账单位账务记录新加二次确认入账功能
                            bo.HUnitAccount.OrderNo = fCheckOrderRela.OrderNo;
                            msg = SaveGuaHAccounts(bo, new THUnitAccount(), new THAccounts());
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM1) > -1 || bo.BusinessType.IndexOf(Constants.YYXM2) > -1
                            || bo.BusinessType.IndexOf(Constants.YYXM36) > -1)
                        {
                            msg = SaveOtherHAccounts(bo);
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM7) > -1)
                        {
                            msg = SaveFreeHAccounts(bo);
                        }
                        else if (bo.BusinessType.IndexOf(Constants.YYXM32) > -1)
                        {
                            //小酒吧账务
                            minibarAccounts.Add(bo);
                            //将小酒吧数据添加在temp表中
                        }
                    }

                    // The first failing saver returns its message at once. Entries already saved
                    // stay posted, and the relation, history and log updates below are skipped.
                    if (!String.IsNullOrEmpty(msg) && msg != Constants.SUCCESS)
                    {
                        return msg;
                    }
                }

                if (minibarAccounts.Count > 0)
                {
                    // Minibar entries are saved together in one call after every other entry is
                    // posted.
                    msg = SaveMinibarHAccounts(minibarAccounts);
                }

                // Single() throws unless exactly one history order has this CheckInno.
                TUHistoryOrder uorderrealhistory = BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder() { CheckInno = fCheckOrderRela.OrderNo }).Single();

                //更新关系表的结账状态 
                fCheckOrderRela.InvoicState = Constants.JZZT3;
                fCheckOrderRela.InvoicShift = shiftNo;//结账班次
                fCheckOrderRela.InvoicTime = DateTime.Now;
                fCheckOrderRela.InvoicCreater = User.GetUser().UserId;
                BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.UpdateUOrderRela(fCheckOrderRela);
                uorderrealhistory.InvoicClassNo = shiftNo;
                // The chained assignment gives the in, out and invoice operator fields the same
                // user id.
                uorderrealhistory.Inoperator = uorderrealhistory.Outoperator = uorderrealhistory.InvoicOperator = fCheckOrderRela.InvoicCreater;
                uorderrealhistory.InvoicTime = fCheckOrderRela.InvoicTime;
                // Sums Money of entries whose type contains YYXM30; a normal 300 and a
                // refund-flagged 200 give 300 + (-200) = 100.
                uorderrealhistory.Roomcharge = hAccountslist.Where(cc => cc.BusinessType.Contains(Constants.YYXM30)).Sum(cc => cc.Money) ?? 0;//房费
                uorderrealhistory.Other = hAccountslist.Where(cc => cc.BusinessType.Contains(Constants.YYXM32)).Sum(cc => cc.Money) ?? 0;//其他
                BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.UpdateUHistoryOrder(uorderrealhistory);
                //反结日志（离店日志）
                TUCheckInLog tcl = new TUCheckInLog();
                tcl.HotelCode = hotelcode;
                THUser countuser = User.GetUser();
                tcl.Ip = countuser.Ip;
                tcl.Creater = countuser.Name;
                tcl.RoomNo = uorderrealhistory.Roomno;
                // The log records RelatedOrderNo, not the reversed OrderNo.
                tcl.OrderNo = fCheckOrderRela.RelatedOrderNo;
                tcl.Name = uorderrealhistory.Name;
                tcl.BusinessDetail = "离店日志（反结账：房间号：" + tcl.RoomNo + ")";
                tcl.BusinessType = Logtype.GetBusinesstype("离店日志", "反结账");
                // The big type is the first two characters of the business type, so a type shorter
                // than two characters throws here.
                tcl.Bigbusinesstype = tcl.BusinessType.Substring(0, 2);
                tcl.CreateTime = System.DateTime.Now;
                bool BLLFCHECKSave = BusinessDataAccessFacade.BusinessFacade.UCheckInLogBusiness.SaveUCheckInLog(tcl);
                // With an empty entry list msg is still empty here, so success depends only on the
                // log save; a failed save returns "".
                if (hAccountslist.Count() == 0)
                {
                    if (BLLFCHECKSave)
                    {
                        msg = Constants.SUCCESS;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return msg;

        }

    }
}
