/*
 * Handles the money side of checking out of a hotel order: recalculating member account balances
 * and recording commission owed to a referring unit. MemberBalance finds the order's relation
 * record and takes one of two scopes. For group checkout it sums the whole related group;
 * otherwise it sums the single order. For each member account found, it totals prepayments and
 * consumption, then passes both sums to UpdateMemberAccountByAcc, which lowers the member's frozen
 * money by any surplus. CommissionMethod classifies one order's account lines into room income,
 * spending, settlement payments and room nights, then books the unit's commission from its ratio
 * setting.
 */
using System;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Exceptions;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.NewCommon.Exceptions;
using System.Data;
using System.Linq;
using System.Transactions;
using System.ServiceModel;

using MELREVIO.Server.Service.Common;
using System.Web;
using MELREVIO.Server.DataAccess.Hotel;
using MELREVIO.Server.NewModel.Customer;
using MELREVIO.Server.NewModel.Facility;
using System.Collections.Generic;
using MELREVIO.Server.Service.Customer.Impl;
using MELREVIO.Server.Service.Customer;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.Service.Common.Interface;
using MELREVIO.Server.Service.Facility.Impl;
using MELREVIO.Server.Service.Facility;
using MELREVIO.Server.Service.Finance;
using MELREVIO.Server.BusinessDataAccessFacade;
using TOP;
using MELREVIO.Server.Service.Common.FileService.Interface;
using MELREVIO.Common;
using MELREVIO.Server.Service.Common.FileService.Impl;
using MELREVIO.Server.Service.Common.PrintService;
using MELREVIO.Server.Models.Common;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.Service.Common.PrintService.Impl;
using log4net;
using MELREVIO.Server.DataAccess;
using MELREVIO.Server.Service.Common.CardDeviceService.Impl;
using MELREVIO.Server.DataAccess.User.Entity;
using MELREVIO.Server.DataAccess.Hotel.Entity;
using Icbc.Opa.Sdk.Client;
using Icbc.Opa.Sdk.Common;
using MELREVIO.Server.Service.Sale;
using Quartz;
using MELREVIO.Server.Common.Quartz;
using Icbc.Opa.Sdk.Client.Request;
using Icbc.Opa.Sdk.Util.encoders;
using MELREVIO.Server.DataAccess.Interface;
using MELREVIO.Server.NewCommon.CommonUtil;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Service.User;
using MELREVIO.Server.BusinessDataAccessFacade.Hotel.SqlProvider;
using MELREVIO.Server.DataAccess.Hotel.SqlMap.Hotel;
using Hanshow.Sdk.Client.Request.MSIApi;
using Hanshow.Sdk.Client;
using MELREVIO.Server.NewModel;
using MELREVIO.Server.Service.Common.MailService;
using Ucs.Pms.Sdk.Client.Request;
using Ucs.Pms.Sdk.Client;
using MELREVIO.Server.Service.Common.PayService;
using MELREVIO.Server.Service.Common.IniFile;
using MELREVIO.Server.NewModel.AlneRia;
using MELREVIO.Server.Service.Common.PayService.Impl;
using Apache.NMS;
using MELREVIO.Server.NewModel.L2F2PayService;
using MELREVIO.Server.NewModel.Hotel;
using Apache.NMS.Util;
using Ucs.Pms.Sdk.Request;
using MELREVIO.Server.Service.OnLine.CustomerControl;
using MELREVIO.Server.Service.OnLine.CustomerControl.Impl;
using MELREVIO.Server.Service.OnLine.DynamicCodeControl;
using MELREVIO.Server.Service.OnLine.DynamicCodeControl.Impl;
using MELREVIO.Server.Service.OnLine.SqlProvider;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// Hotel相关访问服务
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive
        , IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService
        , IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService
        , IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService
        , IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService
        , IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
    {
       
        /// <summary>
        /// Audits an order from source "2" or "3" as having left; any other source, or a null
        /// order, does nothing.
        /// </summary>
        private void AlneRiaOrderAuditing(TUOrder order)
        {           
            if (order != null)
            {
                // The check-in service is fetched from the container under the name "UserService",
                // not by its own type name.
                ICheckInService checkInService = SpringContextHolder<ICheckInService>.GetObject("UserService");
                if (order.OrderSource == "2" || order.OrderSource == "3")
                {
                    List<TUOrder> orderList = new List<TUOrder>();
                    orderList.Add(order);
                    // The order goes in as a one-item list with "14" and the Leave status; the two
                    // null arguments are passed unchanged.
                    string validateResult = checkInService.AlneRiaOrderAuditing(orderList, null, null, "14", Orderstatus.Leave);
                    // A result other than "Success" is only logged, so the checkout that called
                    // this carries on.
                    if (validateResult != "Success")
                    {
                        log.Error(validateResult);
                    }
                    BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=order.Hotelcode,No=order.OrderNo,BusinessType="YW-JS-YJ-YSQ"});
                }
            }
        }

        /// <summary>
        /// 会员差额计算 
        /// 按照订单（或关联组）查询会员账位流水
        /// 筛选出会员账位并且检测到余额更改时根据账位的差额（预交-消费记录的差额）重新修改余额
        /// </summary>
        private void MemberBalance(string orderNo, string hotelCode, string u_qlycode,string memberAccNo = null,TMAccrule currMemberPointRule=null)
        {
            try
            {//获取订单关联关系
            // The first relation record decides the scope; with no relation record at all, no
            // balance is changed.
            List<TUOrderRela> orderRelaListTemp = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela {Hotelcode=hotelCode,OrderNo=orderNo});

            
            List<THAccounts> accounts = new List<THAccounts>();
            if(orderRelaListTemp.Count>0)
            {
                // RelaCode, GroupMark and InvoicState are all read from that first record, and the
                // switch below depends on them.
                string relaCode = orderRelaListTemp.FirstOrDefault().RelaCode; //关联业务号
                string groupMark = orderRelaListTemp.FirstOrDefault().GroupMark;//关联已退房状态
                string invoiceState=orderRelaListTemp.FirstOrDefault().InvoicState;//发票状态
                List<THAccounts> accountsTemp = new List<THAccounts>(); //账位临时变更集合
                List<THAccounts> settleAccounts = new List<THAccounts>();//存放账位结算账户
                // GroupMark "1" sums every account line sharing the RelaCode; any other value sums
                // only the lines of this order number.
                switch(groupMark)
                {
                    // Group sums run only if some related order has invoice state "3" or this
                    // order's state is "0" or "2". Otherwise the group case changes nothing.
                    case "1"://组退房
                        //获取组内是否还有房间未办理退房
                        List<TUOrderRela> orderRelaListTemp1 = BusinessDataAccessFacade.BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela {Hotelcode=hotelCode,RelaCode=relaCode,InvoicState="3"});
                        //是否会员账单(关联订单房间都已退房 且已结账)
                        if(orderRelaListTemp1.Count>0||invoiceState=="0"||invoiceState=="2")
                        {
                            accounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,RelaCode=relaCode});
                    
                     // Member accounts are found by grouping the member-prepay and
                     // member-card-payment lines by CustomAccNo, so each account is handled once
                     // even with many lines.
                     if(accounts.Count>0)
                     {
                      
                            //获取组里会员账号
                        var accountList=accounts.Where(x=>x.BusinessType=="YW-JS-YJ-HYDB"||x.BusinessType=="YW-JS-SK-HYK").GroupBy(g=>g.CustomAccNo).Select(m => new { 
				    memberAccount = m.Key
			}).ToList();


                              //计算单个会员差额
                        if(accountList.Count>0)
                        {
                            // Both totals restart at 0 for each member, so one member's amounts
                            // never carry over into the next.
                            foreach (var memberAcc in accountList)
                            {
                                  //重置会员预交余额
                               decimal? currMemberHyDbTotal=0;
                               //重置会员消费余额
                               decimal? currMemberHySkTotal=0;

                               accountsTemp.Clear();
                                settleAccounts.Clear();
                            
                                // The prepaid total comes from the YYXM15 lines and the
                                // consumption total from the YYXM12 lines, both limited to this
                                // member and group. Each result replaces the list that was cleared
                                // above.
                                settleAccounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,CustomAccNo=memberAcc.memberAccount,RelaCode=relaCode,BusinessType=MELREVIO.Server.Common.Constants.YYXM15});
                                accountsTemp = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,CustomAccNo=memberAcc.memberAccount,RelaCode=relaCode,BusinessType=MELREVIO.Server.Common.Constants.YYXM12});
                               
                            
                                //会员预交业务总和
                             
                                if(settleAccounts.Count>0)
                                {
                                    foreach (var temp in settleAccounts)
                                    {
                                        // Money is added as a nullable decimal, so a single null
                                        // Money makes the whole total null.
                                        // UpdateMemberAccountByAcc then reads that as a difference
                                        // of 0.
                                        currMemberHyDbTotal=currMemberHyDbTotal+temp.Money;
                                    }
                                }
                                //会员消费总计
                                if (accountsTemp.Count>0)
                                {
                                    foreach (var temp1 in accountsTemp)
                                    {
                                        currMemberHySkTotal=currMemberHySkTotal+temp1.Money;
                                    }
                                }
                                //更改会员账号余额
                                UpdateMemberAccountByAcc(currMemberHyDbTotal,currMemberHySkTotal,memberAcc.memberAccount,hotelCode,u_qlycode);

                            }
                        }
                       
                     }
                     
                        }
                     
                        break;
                    // Single-order path: the same per-member totals as the group case, but
                    // filtered by order number instead of RelaCode.
                    default:
                        List<THAccounts> amounts=BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,No=orderNo});
                        if(amounts.Count>0)
                        {
                        var accountList=amounts.Where(x=>x.BusinessType=="YW-JS-YJ-HYDB"||x.BusinessType=="YW-JS-SK-HYK").GroupBy(g=>g.CustomAccNo).Select(m => new { 
				    memberAccount = m.Key
			}).ToList();
                        if(accountList.Count>0)
                        {
                            foreach (var memberAcc in accountList)
                            {
                                  //重置会员预交余额
                               decimal? currMemberHyDbTotal=0;
                               //重置会员消费余额
                               decimal? currMemberHySkTotal=0;

                               accountsTemp.Clear();
                                settleAccounts.Clear();

                                // The query differs from the group case only in No=orderNo, so
                                // only this order's lines count toward the member's totals.
                                settleAccounts = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,CustomAccNo=memberAcc.memberAccount,No=orderNo,BusinessType=MELREVIO.Server.Common.Constants.YYXM15});
                                accountsTemp = BusinessDataAccessFacade.BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts{HotelCode=hotelCode,CustomAccNo=memberAcc.memberAccount,No=orderNo,BusinessType=MELREVIO.Server.Common.Constants.YYXM12});
                            
                            
                                //会员预交业务总和
                             
                                if(settleAccounts.Count>0)
                                {
                                    foreach (var temp in settleAccounts)
                                    {
                                        currMemberHyDbTotal=currMemberHyDbTotal+temp.Money;
                                    }
                                }
                                //会员消费总计
                                if (accountsTemp.Count>0)
                                {
                                    foreach (var temp1 in accountsTemp)
                                    {
                                        currMemberHySkTotal=currMemberHySkTotal+temp1.Money;
                                    }
                                }
                                
                                //更改会员账号余额
                                UpdateMemberAccountByAcc(currMemberHyDbTotal,currMemberHySkTotal,memberAcc.memberAccount,hotelCode,u_qlycode);
                            
                            }
                        }
                        }
                        break;
                }
            }
               
            }
            catch(Exception ex)
            {
               // Any failure is logged and rethrown as a plain Exception that keeps only the
               // message, so callers cannot catch by the original exception type.
               log.Error("结账退房重算会员余额时异常"+ex.Message);
               throw new Exception(ex.Message);
            }
        }
        // 根据会员账号更改余额
        private void UpdateMemberAccountByAcc(decimal? hydbSum,decimal? hyskSum,string memberAccNo,string hotelCode,string u_qlycode)
        {
            // Reduces a member's frozen money by the surplus of prepayments over consumption and
            // recomputes the money the member can spend. The member is looked up by account number
            // alone.
            TUMember member=new TUMember();
            member.AccNo=memberAccNo;
            List<TUMember> memberList=BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(member);
            // With no member for the account number, the method throws ERROR3, which aborts
            // MemberBalance for every member after this one.
            if (memberList.Count < 1)
                {
                    throw new Exception(MELREVIO.Server.Common.Constants.ERROR3);
                }
            // Because ?? binds looser than subtraction, this reads (hydbSum - hyskSum) ?? 0. A
            // null in either sum gives 0, and the zero then skips the update.
            decimal diff=hydbSum-hyskSum??0;

            TUMember memberModel= new TUMember();
            memberModel.Id=memberList[0].Id;
            // Only a positive surplus changes anything. When consumption equals or exceeds
            // prepayments, the member record is left as it is.
            if(diff>0)
            {
                decimal freezeMoney=0;
                // Frozen money is lowered by the surplus and floored at 0. For example, frozen 500
                // with surplus 200 becomes 300, while surplus 700 gives 0.
                freezeMoney = memberList[0].FreezeMoney - diff > 0 ? (decimal)memberList[0].FreezeMoney - diff : 0;
                memberModel.FreezeMoney = freezeMoney;
                // Spendable money is total minus consumed minus the new frozen amount, with nulls
                // read as 0. For example, total 1000, consumed 400 and frozen 300 give 300.
                memberModel.ConsumeMoney = (memberList[0].TotalMoney ?? 0) - (memberList[0].TotalConsume ?? 0) - freezeMoney;
                
                // The update model carries only Id, FreezeMoney and ConsumeMoney, so only those
                // fields are meant to change.
                BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(memberModel,u_qlycode,hotelCode);
            }
        }

        /// <summary>
        /// 酒店单位往来账位计算
        /// </summary>
        private void CommissionMethod(string orderNo, List<THAccounts> accountsList, string hotelCode)
        {
            // Template commission record for the unit. Its CustomAcc, OrderNo and Money are filled
            // in below before it can be saved.
            THUnitAccount tHUnitAccount=new THUnitAccount
            {
                CustomType=1,
                BusinessType=MELREVIO.Server.Common.Constants.DWJSFY,
                BusinessDetail=MELREVIO.Server.Common.Constants.DWJSFY_DETAIL,
                Time=DateTime.Now,
                IsSettle=0,
                HotelCode= hotelCode,
                           Creater=Common.User.GetUser().UserId,

            };
            decimal? income = 0;//入账，住宿产生的收入
            decimal? spend = 0;//出账，消费记录

            float? nightNo = 0;//房晚数
            decimal? settleAmount = 0;//结算联系人实际付款
            // The referring unit comes from the history order whose check-in number equals
            // orderNo; only the first match is used.
            TUHistoryOrder guest = (from temp in BusinessDataAccessFacade.BusinessFacade.UHistoryOrderBusiness.SearchUHistoryOrder(new TUHistoryOrder {CheckInno=orderNo})  select temp).FirstOrDefault(); //根据住宿单号查询对应历史客单信息
            // Without a history order or a unit code there is no one to pay, so the method returns
            // without writing anything.
            if ((guest != null) && (guest.MediCode != null))
            {
                tHUnitAccount.CustomAcc = guest.MediCode;
                foreach (THAccounts temp2 in accountsList)
                {
                    // accountsList may hold other orders' lines, and only lines of this order add
                    // to the totals.
                    if (temp2.No == orderNo)
                    {
                        tHUnitAccount.OrderNo = temp2.No;
                        // Room-charge types count as income. Listed consumption types count as
                        // spending, and JSGZZJ lines count as the amount the settlement contact
                        // actually paid. Other types add only to the room-night count.
                        if (temp2.BusinessType=="YW-SR-FF-QRZ" 
                        || temp2.BusinessType=="YW-SR-FF-BRZ"
                        || temp2.BusinessType=="YW-SR-FF-ZD"
                        || temp2.BusinessType=="YW-SR-FF-FFZK"
                        || temp2.BusinessType=="YW-SR-FF-JCF"
                        )//获取客单计算单位往来账位时依赖的房费
                        {
                            income=income+temp2.Money;

                        }else if(temp2.BusinessType=="YW-SR-XF-KFB"
                        ||temp2.BusinessType=="YW-SR-XF-PC"
                        ||temp2.BusinessType=="YW-SR-XF-HY"
                        ||temp2.BusinessType=="YW-SR-XF-DH"
                        ||temp2.BusinessType=="YW-SR-XF-KL"
                        ||temp2.BusinessType=="YW-SR-XF-QT"
                        ||temp2.BusinessType=="YW-SR-XF-CY")//获取客单计算单位往来账位时依赖消费金额(酒店消费记录)
                        
                        {
                            spend=spend+temp2.Money;
                           
                        }else if(temp2.BusinessType==MELREVIO.Server.Common.Constants.JSGZZJ)
                        {
                             settleAmount=settleAmount+temp2.Money;
                        }

                        // Room nights from reversal lines (Red 1) are signed by Flag. With Flag
                        // "1", a positive count is subtracted, so a reversed 2-night line cancels
                        // an earlier +2.
                        if (temp2.Red == 1)
                        {
                            if (temp2.Flag.Equals("1"))
                            {
                                nightNo = nightNo + ((temp2.RoomNightNo > 0 && temp2.RoomNightNo != null) ? (-(temp2.RoomNightNo)) : temp2.RoomNightNo);
                            }
                            else
                            {
                                // For a reversal line without Flag "1", only a positive night
                                // count is added; zero, negative or null adds 0.
                                nightNo = nightNo + ((temp2.RoomNightNo > 0 && temp2.RoomNightNo != null) ? temp2.RoomNightNo : 0);
                            }
                        }
                        else
                        {
                            // Ordinary lines add their night count with null treated as 0.
                            nightNo = nightNo + (temp2.RoomNightNo == null ? 0 : temp2.RoomNightNo);
                        }
                    }
                }
                
                // Income plus spending together form the base for ArchMode 5.
                decimal? temp1 = income + spend;
                TUMedi medi=null;

                List<TUMedi> mediList = new List<TUMedi>();
                if (!string.IsNullOrEmpty(tHUnitAccount.CustomAcc))
                {
                    // The unit's settings are looked up by unit code within this hotel, and the
                    // first match is used.
                    mediList = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi { Id = null, MediCode = tHUnitAccount.CustomAcc, HotelCode = hotelCode });
                }
                if (mediList != null && mediList.Count > 0)
                {
                    medi = mediList[0];
                    // Ratio is stored as "a|b" and applied as b/a. Any ratio starting with "0" is
                    // skipped, which also avoids dividing by a zero denominator.
                    if (medi.Ratio != "0" && medi.Ratio != "0|0" && !medi.Ratio.StartsWith("0"))
                    {
                        if (medi.ArchMode == 1 && medi.ArchMode != null)
                        {

                            string[] temp3 = medi.Ratio.Split('|');

                            // ArchMode 1 pays on room income. For example, Ratio "100|8" with
                            // income 500 gives 500 × 8/100 = 40.
                            tHUnitAccount.Money = income * (Convert.ToDecimal(temp3[1]) / Convert.ToDecimal(temp3[0]));
                        }
                        else if (medi.ArchMode == 2 && medi.ArchMode != null)
                        {

                            string[] temp4 = medi.Ratio.Split('|');

                            // ArchMode 2 pays per room night. For example, Ratio "1|20" with 3
                            // nights gives 60.
                            tHUnitAccount.Money = Convert.ToDecimal(nightNo) * Convert.ToDecimal(temp4[1]) / Convert.ToDecimal(temp4[0]);
                        }else if (medi.ArchMode == 5 && medi.ArchMode != null)
                        {

                            string[] temp4 = medi.Ratio.Split('|');

                            // ArchMode 5 pays on room income plus spending. For example, Ratio
                            // "100|5" on 500 + 300 gives 40.
                            tHUnitAccount.Money = temp1 * (Convert.ToDecimal(temp4[1]) / Convert.ToDecimal(temp4[0]));
                        }else if (medi.ArchMode == 6 && medi.ArchMode != null)
                        {

                            string[] temp4 = medi.Ratio.Split('|');

                            // ArchMode 6 pays on the settlement contact's actual payment. Other
                            // ArchMode values leave Money as the record was built.
                            tHUnitAccount.Money =  settleAmount * (Convert.ToDecimal(temp4[1]) / Convert.ToDecimal(temp4[0]));
                        }

                        // A null or zero commission writes nothing, so orders with no qualifying
                        // amounts leave no empty record.
                        if (tHUnitAccount.Money != null && !(tHUnitAccount.Money == 0))
                        {
                            try
                            {
                                // Earlier YW-DWJS-FY records for the same unit, order and hotel
                                // are merged into the new amount. For example, an existing 40 plus
                                // a new 40 becomes one record of 80.
                                List<THUnitAccount> list = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount { CustomAcc = tHUnitAccount.CustomAcc, OrderNo = orderNo, BusinessType = "YW-DWJS-FY", HotelCode = hotelCode });               
                                #region  针对同一客单同一单位佣金核算金额叠加，补偿不足
                                // The old rows are deleted only after their sum has been added, so
                                // the saved record carries the full accumulated commission.
                                if(list.Count()>0)
                                {
                                    tHUnitAccount.Money=tHUnitAccount.Money+list.Sum(x=>x.Money);
                                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.DeleteHUnitAccount(new THUnitAccount { CustomAcc = tHUnitAccount.CustomAcc, OrderNo = orderNo, BusinessType = "YW-DWJS-FY", HotelCode = hotelCode });
                                }     
                                #endregion
                                // Exactly one commission record per unit and order remains after
                                // the save.
                                BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(tHUnitAccount);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
        }

    }
}
