/*
 * Builds the hotel service's reversal of unit and agent ledger entries and the data behind four
 * printed slips: member registration, member recharge, points redemption and unit or agent
 * settlement. SaveUnitRichHAccounts does all its writes inside one TransactionScope. It first
 * marks the original ledger row, then saves a negated reversal row, and then adjusts an agent or
 * unit balance, or a resident member's totals and consumption bill, depending on the business
 * type. Each print builder first calls SetConfigPrint, then SetBasePrint with the same template
 * code, and returns early when CanPrint ends up 0; otherwise it fills the model from member, unit
 * or agent queries. IsPrintChongTiao is a helper that reshapes a list of account rows for printing
 * according to a system constant.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Authentication;
using System.ServiceModel;
using System.Transactions;
using System.Data;
using System.Web;
using System.Web.Script.Serialization;

using MELREVIO.Server.Common;
using MELREVIO.Server.Common.Enums;
using MELREVIO.Server.Core;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Models;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business;
using MELREVIO.Server.Business.User;
using MELREVIO.Server.Models.Custom;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.System;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Service.Custom;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using MELREVIO.Server.NewModel.Hotel.BO;
using CashRegisterManagement.DataBase.Common.Utils;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    /// <summary>
    /// 酒店基础信息
    /// </summary>
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive,
        IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService,
        IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService,
        IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService,
        IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService,
        IHChangeOrderService, ISysConfigService, IHPhoneService
    {
        #region 冲调
        /// <summary>
        /// 冲调
        /// </summary>
        /// <param name="hAccounts">冲调账</param>
        ///<param name="flag">1完全冲调2部分冲调</param>
        /// <returns></returns>
        public String SaveUnitRichHAccounts(THUnitAccount hAccounts, String flag,String info)
        {
            //补充异常处理
            try
            {
                // Every update and insert below joins this ambient transaction. Any exception
                // thrown before scope.Complete() leaves the scope uncompleted, so all earlier
                // writes, including the status change on the original row, are rolled back.
                using (TransactionScope scope = new TransactionScope())
                {
                // Both values are captured before the branches run. hAccounts.Money is negated and
                // RichId may be overwritten later, while Money must keep the positive amount for
                // the balance adjustments further down.
                decimal Money = hAccounts.Money ?? 0;
                long? RichId = hAccounts.RichId;
  
                // When the caller sends no hotel code, the current user's hotel is used, because
                // the agent, unit and hotel lookups below all filter by it.
                if (string.IsNullOrWhiteSpace(hAccounts.HotelCode))
                {
                    string hotelCode = Common.User.GetUser().HotelCode;
                    hAccounts.HotelCode = hotelCode;
                }

                // The reversal reason is taken from hAccounts.Info, not from the info parameter.
                hAccounts.BusinessDetail += ",原因："+hAccounts.Info;

                // This partial object carries only Id, Red and AccAttr, so the update touches the
                // original row identified by RichId. HAccounts is a separate object used only to
                // load that original row.
                THUnitAccount updateHAccounts = new THUnitAccount();
                updateHAccounts.Red = 1;
                updateHAccounts.Id = hAccounts.RichId;
                THUnitAccount HAccounts = new THUnitAccount();
                HAccounts.Id = hAccounts.RichId;
                //原来的账
                THUnitAccount oldHAccounts = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(HAccounts).FirstOrDefault();
                // The branch is chosen by hAccounts.Flag. If Flag is neither "1" nor "2", no
                // ledger row is written, but the balance steps below still run with the requested
                // Money.
                if (hAccounts.Flag.Equals("1"))//1完全冲掉
                {
                    THUnitAccount selectRedHAccounts = new THUnitAccount();
                    selectRedHAccounts.RichId = hAccounts.RichId;
                    List<THUnitAccount> list = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(selectRedHAccounts);
                    // Any existing row whose RichId points at the original means it was already
                    // reversed, fully or partially, so a full reversal is refused.
                    if (list.Count > 0)
                    {
                        throw new Exception("被冲调过的数据不能再进行完全冲调");
                    }
                    //更改为冲调状态
                    updateHAccounts.AccAttr = Constants.ZSX0;
                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(updateHAccounts);
                    //新增冲调账
                    hAccounts.Red = 1;
                    hAccounts.AccAttr = Constants.ZSX4;
                    if (oldHAccounts != null)
                    {
                        // A full reversal always uses the stored amount of the original, ignoring
                        // what the caller sent. Money is updated too, so the later balance
                        // adjustment uses the same figure.
                        Money = oldHAccounts.Money ?? 0;
                        hAccounts.Money = Money;
                    }
                    // The new row is the negative of the original, for example an original of 500
                    // produces a reversal row of -500.
                    hAccounts.Money = -hAccounts.Money;

                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount( hAccounts);
                }else if(hAccounts.Flag.Equals("2")){//2部分除掉，把没有冲调的录入
                    decimal nodecimal = 0;
                    // allMoney is the original amount; a partial reversal needs the original row
                    // to exist.
                    decimal allMoney = nodecimal + (oldHAccounts.Money ?? 0);

                    THUnitAccount selectRedHAccounts = new THUnitAccount();
                    selectRedHAccounts.RichId = RichId;
                    List<THUnitAccount> list = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(selectRedHAccounts);
                    decimal money=0;
                    // Reversal rows are stored negative, so this sum is zero or below and reduces
                    // the amount still open.
                    foreach (THUnitAccount accounts in list)
                    {
                        money += accounts.Money.Value;
                    }
                    // Example: original 500 and earlier reversals -200 leave 300 open. A request
                    // of 350 throws, while 300 is accepted and saved as -300.
                    if (hAccounts.Money > money + allMoney)
                    {
                        throw new Exception("冲调数不能大于总数");
                    }

                    // The original is marked with the partial-reversal attribute rather than ZSX0,
                    // so later partial reversals remain possible.
                    updateHAccounts.AccAttr = Constants.ZSX5;
                    //更改原账为部分冲调
                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.UpdateHUnitAccount(updateHAccounts);
                    //新增冲调账
                    hAccounts.Red = 1;
                    hAccounts.AccAttr = Constants.ZSX4;
                    // RichId is set back from the captured value so the new row links to the
                    // original row.
                    hAccounts.RichId = RichId;
                    hAccounts.Money = -hAccounts.Money;
                    BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(hAccounts);
                }

                // 挂账减掉,按冲调类型区分 1 中介 0 单位
                if (hAccounts.BusinessType.Equals("YW-DWJS-YSK"))
                {
                    // CustomType 1 looks up an agent by MediCode and CustomType 0 looks up a
                    // protocol unit by archive number, both matched on CustomAcc and the hotel.
                    // Other values change no balance.
                    if (hAccounts.CustomType == 1)
                    {
                        TUMedi medi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = hAccounts.CustomAcc, HotelCode = hAccounts.HotelCode }).FirstOrDefault();
                        if (medi != null)
                        {
                            // Money is positive here (the original amount for a full reversal, the
                            // requested amount otherwise), so the balance grows by the reversed
                            // amount, for example 800 plus a 300 reversal gives 1100.
                            medi.Balance = medi.Balance + Money;
                            BusinessDataAccessFacade.BusinessFacade.UMediBusiness.UpdateUMedi(medi);
                        }
                    }
                    else if (hAccounts.CustomType == 0)
                    {
                        TUProtocolUnit unit = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = hAccounts.CustomAcc, HotelCode = hAccounts.HotelCode }).FirstOrDefault();
                        if (unit != null)
                        {
                            unit.Balance = unit.Balance + Money;
                            BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.UpdateUProtocolUnit(unit);
                        }
                    }
                }

                //常住客冲调需要消费表
                if (hAccounts.BusinessType.Equals(Constants.DWYYXM12))
                {
                    

                    // memberModel is first used as the query by account number and is then reused
                    // as the update object, carrying only Id and the three changed totals.
                    TUMember memberModel = new TUMember();
                    memberModel.AccNo = hAccounts.CardNo;
                    TUMember tumeber = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.SearchUMember(memberModel).FirstOrDefault();
                    // First() throws when the hotel record is missing, which rolls back the whole
                    // transaction. The group hotel code is passed on to UpdateUMember.
                    string qlyHotelCode = BusinessDataAccessFacade.BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hAccounts.HotelCode }).First().QlyHotelCode;
                    decimal consumMoney = tumeber.ConsumeMoney ?? 0;
                    decimal overage = tumeber.Overage ?? 0;

                    // The reversed amount is added back to the remaining balance and to
                    // ConsumeMoney and is subtracted from TotalConsume. Example: overage 100,
                    // total 900 and Money 50 give 150 and 850.
                    memberModel.Id = (tumeber.Id) ?? 0;
                    memberModel.Overage = overage + Money;
                    memberModel.TotalConsume = (tumeber.TotalConsume ?? 0) - Money;
                    memberModel.ConsumeMoney = consumMoney + Money;

                    //常住客消费修改
                    BusinessDataAccessFacade.BusinessFacade.UMemberBusiness.UpdateUMember(memberModel,qlyHotelCode, hAccounts.HotelCode );

                    //消费账修改
                    THUnitAccount unitAccount = new THUnitAccount();
                    unitAccount.AccountBookCode = hAccounts.AccountBookCode;
                    unitAccount.CustomAcc = hAccounts.CardNo;

                    
                    // This finds the consumption row by account book code, with the member's card
                    // number as CustomAcc.
                    THUnitAccount billAccounts = BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(unitAccount).FirstOrDefault();


                    // selectRedHAccounts is the same object as billAccounts, not a copy, so the
                    // fetched row itself is changed and then passed to SaveHUnitAccount as the
                    // reversal entry.
                    THUnitAccount selectRedHAccounts = billAccounts;
                    selectRedHAccounts.HotelCode = hAccounts.HotelCode;
                    selectRedHAccounts.IsSettle = 0;        //是否结算
                    selectRedHAccounts.Red = 1;            //是否红冲
                    selectRedHAccounts.Money = -selectRedHAccounts.Money;
                    // The reversal points at the consumption row through its own Id, which is read
                    // after the other fields have been changed.
                    selectRedHAccounts.RichId = billAccounts.Id;    //红冲对应的父id

                    //新增冲调账
                    bool unitFlag = MELREVIO.Server.Core.Common.Utils.Utils.longtobool(BusinessDataAccessFacade.BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(selectRedHAccounts));

                }

                // The transaction commits only here, when the scope is disposed at the end of the
                // using block.
                scope.Complete();
                return MELREVIO.Server.Common.Constants.SUCCESS;
                }
            }
            catch (Exception ex)
            {
                // Only the message is rethrown in a new Exception, so callers lose the original
                // exception type and stack, which survive only in the log.
                log.Error("冲调失败：", ex);
                throw new Exception(ex.Message);
            }

        }
      #endregion

        #region 打印接口

        
        #region  新增会员
        /// <summary>
        /// 新增会员
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        VipRegistrationPrintModelS IPrintDataService.GetVIPRegistrationDataSource(string id, string hotelCode)
        {
            // CanPrint starts at 2, and only SetConfigPrint can change it here, because
            // SetBasePrint is called with a null canPrint.
            VipRegistrationPrintModelS stock = new VipRegistrationPrintModelS()
            {
                CanPrint = 2   //不管判读如何都设置为打印
            };

            //打印配置
            SetConfigPrint(stock, "HYDJD");

            //基本信息
            SetBasePrint(stock, hotelCode, null, "HYDJD");
            // When printing is switched off, the model is returned with only the base fields, and
            // no member query is made.
            if (stock.CanPrint == 0)
            {
                return stock;
            }

            //业务数据
            IUMemberBusiness udd = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness;
            // The query result is filtered again to rows whose card_no exactly equals id, and the
            // first such row is used.
            Hashtable ht = udd.QueryUMember(new TUMember() { CardNo = id }).Where(cc => cc["card_no"].ToString() == id).FirstOrDefault();

            stock.CardID = id;
            // Each field is copied only when its key holds a value, so missing columns leave the
            // model property unset.
            if (ht["name"] != null)
            {
                stock.Name = ht["name"].ToString();
            }
            if (ht["cert_no"] != null)
            {
                stock.IDNo = ht["cert_no"].ToString();
            }
            if (ht["tel"] != null)
            {
                stock.Phone = ht["tel"].ToString();
            }
            if (ht["address"] != null)
            {
                stock.Address = ht["address"].ToString();
            }
            if (ht["TUMember_remark"] != null)
            {
                stock.Remark = ht["TUMember_remark"].ToString();
            }
            if (ht["type_name"] != null)
            {
                stock.CardType = ht["type_name"].ToString();
            }
           
            stock.Operator = Common.User.GetUser().Name;
            // The registration date is the time of printing, not a stored registration time.
            stock.RegistrationDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            stock.PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");

            return stock;
        }
        #endregion

        #region  会员充值
        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        VipRechargePrintModelS IPrintDataService.GetVIPRechInDataSource(string id, string hotelCode)
        {
            VipRechargePrintModelS stock = new VipRechargePrintModelS()
            {
                CanPrint = 2   //不管判读如何都设置为打印
            };

            //打印配置
            SetConfigPrint(stock, "HYCZD");

            //基本信息
            SetBasePrint(stock, hotelCode, null, "HYCZD");
            if (stock.CanPrint == 0)
            {
                return stock;
            }

            //业务数据
            IUMemberBusiness udd = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness;
            Hashtable ht = udd.QueryUMember(new TUMember() { CardNo = id }).Where(cc => cc["card_no"].ToString() == id).FirstOrDefault();

            stock.CardID = id;
            // When no member matches, only CardID and the base print fields are filled; Cashier,
            // times and Balance stay unset.
            if (ht != null)
            {
                if (ht["name"] != null)
                {
                    stock.Name = ht["name"].ToString();
                }
                stock.Cashier = Common.User.GetUser().Name;
                stock.RechargeTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                stock.PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                // A null overage prints as "0".
                stock.Balance = ht["overage"] == null ? "0" : ht["overage"].ToString();
            }

            return stock;
        }
#endregion
        
        #region  会员积分兑换礼品
        /// <summary>
        /// 会员积分兑换礼品
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        PointsRedeemPrintModelS IPrintDataService.GetPointRedeemDataSource(string id, string hotelCode)
        {
            PointsRedeemPrintModelS stock = new PointsRedeemPrintModelS()
            {
                CanPrint = 2   //不管判读如何都设置为打印
            };

            //打印配置
            SetConfigPrint(stock, "JFDHLPD");

            //基本信息
            SetBasePrint(stock, hotelCode, null, "JFDHLPD");
            if (stock.CanPrint == 0)
            {
                return stock;
            }

            //业务数据
            IUMemberBusiness udd = BusinessDataAccessFacade.BusinessFacade.UMemberBusiness;
            Hashtable ht = udd.QueryUMember(new TUMember() { CardNo = id }).Where(cc => cc["card_no"].ToString() == id).FirstOrDefault();

            stock.CardID = id;
            if (ht != null)
            {
                if (ht["name"] != null)
                {
                    stock.Name = ht["name"].ToString();
                }
                // Convert.ToInt32 turns a null remain_point into 0, and the result is printed as
                // text.
                stock.Surplus = Convert.ToInt32(ht["remain_point"]).ToString();
                stock.Operator = Common.User.GetUser().Name;
                stock.RedeemDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                stock.PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            }

            //获取本次会员简单积分信息
            TMPointExchangeLog pointModel = BusinessDataAccessFacade.BusinessFacade.MPointExchangeLogBusiness.SearchMPointExchangeLog(new TMPointExchangeLog() { HotelCode = hotelCode, CardNumber = id }).First();

            // DataID carries the Id of the first exchange-log record found for this hotel and
            // card; First() throws when none exists.
            stock.DataID = new List<string>() { pointModel.Id.ToString() };

            return stock;
        }
        #endregion

        #region  挂账结账
        /// <summary>
        /// 挂账结账
        /// </summary>
        /// <param name="id">单位编号</param>
        /// <returns></returns>
        SettlementPrintModelS IPrintDataService.GetSettlementDataSource(string id, string hotelCode, int custom_type, int accountCount, decimal accountSum,List<BillInfoS> billsInfo)
        {
            // Templates are chosen by custom_type: 0 for units (DWJZD) and 1 for agents (ZJJZD).
            // Any other value skips SetConfigPrint and SetBasePrint, so no hotel name or invoice
            // number is set and CanPrint stays 2.
            SettlementPrintModelS stock = new SettlementPrintModelS()
            {
                CanPrint = 2   //不管判读如何都设置为打印
            };
            //打印配置
            if (custom_type == 0)
            {
                SetConfigPrint(stock, "DWJZD");
                SetBasePrint(stock, hotelCode, null,"DWJZD");
            }
            else if (custom_type == 1)
            {
                SetConfigPrint(stock, "ZJJZD");
                SetBasePrint(stock, hotelCode,null, "ZJJZD");
            }

            if (stock.CanPrint == 0)
            {
                return stock;
            }
            //基本信息

            BillInfoS bill = new BillInfoS()
            {
                Count = accountCount.ToString(),
                Payment = Convert.ToDecimal(accountSum),
                Time = DateTime.Now.Date.ToString("yyyy-MM-dd HH:mm")
            };
            // The bill line's Time comes from DateTime.Now.Date, so its time part always prints as
            // 00:00.
            if (custom_type == 0)
            {
                // First() throws when no unit has this archive number, so the null check after it
                // only matters if the search returns null entries.
                TUProtocolUnit unit = BusinessDataAccessFacade.BusinessFacade.UProtocolUnitBusiness.SearchUProtocolUnit(new TUProtocolUnit() { ArchivesNo = id }).First();

                if (unit != null)
                {
                    bill.BusinessItem = "单位挂账";
                    stock.Contacts = unit.Linkman;
                    stock.Phone = unit.Mobile;
                    stock.Address = "单位地址 Address:" + unit.Addr;
                    stock.Name = unit.Name;

                }
            }
            else if (custom_type == 1)
            {
                TUMedi medi = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.SearchUMedi(new TUMedi() { MediCode = id }).First();
                if (medi != null)
                {
                    bill.BusinessItem = "中介挂账";
                    stock.Contacts = medi.LinkMan;
                    stock.Phone = medi.Mobile;
                    stock.Name = medi.MediName;
                }
            }

            // The agent query is called with CustomType, so it serves both units and agents; a
            // missing row leaves PreReceivableSurplus unset.
            Hashtable ht = BusinessDataAccessFacade.BusinessFacade.UMediBusiness.QueryUMedi(new TUMedi() { MediCode = id, CustomType = custom_type, HotelCode = hotelCode }).FirstOrDefault();
            if (ht != null)
            {
                // Five deposit columns are added and jsysk is subtracted, with null values
                // converting to 0. Example: 100 + 50 + 0 + 0 + 20 − 30 = 140.
                stock.PreReceivableSurplus = (Convert.ToDecimal(ht["yskxj"]) + Convert.ToDecimal(ht["yskyhk"])
                    + Convert.ToDecimal(ht["yskzp"]) + Convert.ToDecimal(ht["yskali"]) + Convert.ToDecimal(ht["yskwxin"]) - Convert.ToDecimal(ht["jsysk"])).ToString();
            }

            // The new bill line is appended to the caller's own list, which then becomes
            // BillInfoList, so the caller sees the added entry.
            billsInfo.Add(bill);
            stock.BillInfoList = billsInfo;
            stock.Hang = accountSum.ToString();
            stock.Cashier = Common.User.GetUser().Name;
            return stock;
        }
      #endregion

        #endregion

        #region 公用方法

        /// <summary>
        /// 设置基本打印信息
        /// </summary>
        /// <param name="printmodel"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        private BasePrintModelS SetBasePrint(BasePrintModelS printmodel, string hotelCode, string canPrint = null, string printSerialId = null) {
            // The hotel name comes from the current user's hotel list; a hotelCode not in that
            // list makes Find return null and the .Name access throws.
            printmodel.HotelName = Common.User.GetUser().HHotels.Find(x => x.HotelCode == hotelCode).Name;
            printmodel.PrintTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            // Every caller in this document passes null here, so this constant lookup is skipped
            // for them. When it does run, a FirstValue of "0" returns before a serial number is
            // drawn.
            if (canPrint != null)
            {
                List<THSysConstant> list = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant() { Code = canPrint, HotelCode = hotelCode });
                if (list.Count > 0)
                {
                    string canPrintValue = list.FirstOrDefault().FirstValue;
                    printmodel.CanPrint = int.Parse(canPrintValue);
                    if (printmodel.CanPrint == 0)
                    {
                        return printmodel;
                    }
                }
            }

            // The template code doubles as the serial code, so each print that reaches this point
            // asks for the next bill number; an empty result leaves InvoiceNo unchanged.
            if (printSerialId != null)
            {
                string serialno = BusinessDataAccessFacade.BusinessFacade.SerialNoBusiness.GetBillNo(new THSerial() { SerialCode = printSerialId, HotelCode = hotelCode });

                if (!string.IsNullOrEmpty(serialno))
                {
                    printmodel.InvoiceNo = serialno;
                }
            }

            return printmodel;
        }

        /// <summary>
        /// 过滤冲调
        /// </summary>
        /// <param name="accountList"></param>
        /// <returns></returns>
        private List<THAccounts> IsPrintChongTiao(List<THAccounts> accountList)
        {
            // The constant is looked up by code only, without a hotel filter, and the first match
            // decides. When it is missing or not "0", the list is returned unchanged.
            THSysConstant sysconfig = BusinessDataAccessFacade.BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant() { Code = Constants.PCTDY }).FirstOrDefault();

            if (sysconfig != null && sysconfig.FirstValue == "0")//批量冲调是否生成账单 0不生成，1生成
            {
                List<THAccounts> redAccounts = new List<THAccounts>();//账单的冲调账列表
                // Only reversal rows whose detail contains "部分冲调" are kept; other red rows drop
                // out of the result.
                redAccounts = accountList.Where(a => a.Red == 1 && a.BusinessDetail.Contains("部分冲调")).ToList();
                // The loop runs over an array copy because redAccounts grows inside it.
                foreach (THAccounts red in redAccounts.ToArray())//循环所有冲调账
                {
                    THAccounts old = accountList.FirstOrDefault(a => a.Id == red.RichId);//找到原账
                    THAccounts redInList = redAccounts.FirstOrDefault(p => p.Id == red.RichId);//找到冲调原账
                    // The original row is added once, even when it has several partial reversals,
                    // because later matches find it already in redAccounts.
                    if (old != null && redInList == null)
                    {
                        redAccounts.Add(old);//把原账加入冲调账列表
                    }
                }
                // The result is every row with Red != 1, followed by the kept partial reversals
                // and the original rows they point to.
                accountList = accountList.Where(a => a.Red != 1).ToList();
                accountList.AddRange(redAccounts);
            }


            return accountList;
        }
        #endregion
    }
}
