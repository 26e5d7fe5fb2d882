/*
 * Reverses an account entry, fully or in part, by saving a new red entry with negated money that
 * points back to the original through RichId and by marking the original's AccAttr. Limits are
 * checked against the stored original and the sum of earlier reversals. The business type then
 * decides the side effect: member figures are adjusted with a matching unit-account row, a
 * negative unit-account row is recorded for a deposit, or sold goods go back to stock batch by
 * batch. A YYXM6 entry first reverses its matching YYXM5 entry by calling this method again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Common;
using MELREVIO.Server.Business.Hotel.Interface;
using MELREVIO.Server.Business.Hotel.Impl;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Common;
using MELREVIO.Server.Business.XML;
using MELREVIO.Server.Business.XML.Impl;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Business.Depot.Interface;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Core.Common.Utils;
using BusinessDataAccessFacade;

namespace MELREVIO.Server.Service.Hotel.Impl
{
    public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService,
                IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService,
                IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService,ISysConfigService,IHPhoneService
   {
       #region 冲调
       #region 账务表------智慧版

       public string SaveRichHAccounts(THAccounts hAccounts, string flag, string info)
       {
           try
           {
               // Only the length of this sample (31 characters) matters; it is the threshold for
               // the room-fee test below.
               string roomFeeSample = "15/07/20 14:21-15/07/21 14:01"+"房费";
               // && binds tighter than ||, so this blocks GFR, GFC, or a type that starts with
               // "YW-JS-SR-FF", is at least 31 characters long and contains a hyphen.
               if (hAccounts.BusinessType == "YW-JS-GZ-GFR" || hAccounts.BusinessType == "YW-JS-GZ-GFC" ||
                    hAccounts.BusinessType.StartsWith("YW-JS-SR-FF")&&hAccounts.BusinessType.Length>=roomFeeSample.Length&&
                   hAccounts.BusinessType.Contains('-'))
               {
                   throw new Exception("该条账务不能冲调");
               }
               // The positive amount is kept here because hAccounts.Money is negated before the
               // member and deposit steps use this value.
               decimal money = hAccounts.Money ?? 0;//冲调账务的钱
               long? adjustedAccountId = hAccounts.Id;//所冲调账务的Id
               string hotelcode = hAccounts.HotelCode;//酒店编号
               if (String.IsNullOrEmpty(hotelcode))
               {
                   hotelcode = Common.User.GetUser().HotelCode;
               }
               hAccounts.HotelCode = hotelcode;
               // The reason is appended to BusinessDetail; with no detail, the text starts with
               // the comma.
               if (hAccounts.BusinessDetail != null)
               {
                   hAccounts.BusinessDetail = hAccounts.BusinessDetail + ",原因：" + hAccounts.Info;
               }
               else
               {
                   hAccounts.BusinessDetail = ",原因：" + hAccounts.Info;
               }
               // Stays -1 when Flag is neither "1" nor "2". The member step still writes this
               // value into the unit-account row's Third.
               long liRet = -1;

               // Partial object with only Id, Red, Remark and later AccAttr, used to flag the
               // original entry.
               THAccounts tHaccounts_UpdataRed = new THAccounts();
               tHaccounts_UpdataRed.Red = 1;
               tHaccounts_UpdataRed.Remark = info;
               tHaccounts_UpdataRed.Id = hAccounts.Id;
               THAccounts tHaccounts_temp = new THAccounts();
               tHaccounts_temp.Id =hAccounts.Id;
               // The stored original; its Money and Num are the limits, not the caller's values.
               THAccounts tHaccounts = BusinessFacade.HAccountsBusiness.SearchHAccounts(tHaccounts_temp).FirstOrDefault();

               //如果此条账务是押金6代付部分冲销的
               if (hAccounts.BusinessType.Equals(Constants.YYXM6))
               {
                   // The order is looked up through the stored entry's CustomAccNo. A missing
                   // relation makes the InvoicState check throw.
                   TUOrderRela tUOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, OrderNo = tHaccounts.CustomAccNo }).FirstOrDefault();

                   //如果订单账目已经结清则不能冲调
                   if (tUOrderRela.InvoicState == "2" || tUOrderRela.InvoicState == "3")
                   {
                       throw new Exception("该条账务不能冲调");
                   }
                   //冲调代付方对应的代付账务
                   THAccounts tHaccounts1 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts
                   {
                       No = tHaccounts.CustomAccNo,
                       HotelCode = hotelcode,
                       BusinessType = Constants.YYXM5,
                       Money = tHaccounts.Money
                   }).FirstOrDefault();
                   if (tHaccounts1 == null)
                   {
                       throw new Exception("冲调失败！");
                   }
                   // Money is copied before this call negates hAccounts.Money, so the nested call
                   // receives the positive amount. Because that entry is YYXM5, the nested call
                   // does not recurse again.
                   tHaccounts1.Money = hAccounts.Money;
                   tHaccounts1.Flag = hAccounts.Flag;
                   tHaccounts1.Info = "代付方冲调代付账务";
                   this.SaveRichHAccounts(tHaccounts1, null, null);
               }
               //如果是用冲调标志为完全冲调的方式
               if (hAccounts.Flag.Equals("1"))
               {
                   THAccounts tHaccounts1 = new THAccounts();
                   tHaccounts1.RichId = hAccounts.Id;
                   // Any entry whose RichId is this Id means a reversal already exists, and a full
                   // reversal is then refused.
                   List<THAccounts> tHaccountlist = BusinessFacade.HAccountsBusiness.SearchHAccounts(tHaccounts1);
                   if (tHaccountlist.Count > 0)
                   {
                       throw new Exception("被冲调过的数据不能再进行完全冲调");
                   }
                   tHaccounts_UpdataRed.AccAttr = Constants.ZSX0;
                   BusinessFacade.HAccountsBusiness.UpdateHAccounts(tHaccounts_UpdataRed);
                   hAccounts.Red = 1;
                   hAccounts.Remark = info;
                   hAccounts.AccAttr = Constants.ZSX4;
                   hAccounts.RichId = hAccounts.Id;
                   // Full reversal: Money 200 with RoomNightNo 1 is saved as −200 and −1. A null
                   // or non-positive RoomNightNo is kept as it is.
                   hAccounts.Money = -hAccounts.Money;

                   hAccounts.RoomNightNo = hAccounts.RoomNightNo > 0 && hAccounts.RoomNightNo != null ? 0 - hAccounts.RoomNightNo : hAccounts.RoomNightNo;
                   liRet = BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
               }
               else if (hAccounts.Flag.Equals("2"))//如果是用冲调标志为部分冲调的方式
               {
                   if (hAccounts.BusinessType.StartsWith("YW-SR-XF"))//如果是物品消费的冲调
                   {
                       THAccounts tHaccounts1 = new THAccounts();
                       tHaccounts1.RichId = adjustedAccountId;
                       // Earlier partial reversals save Num without negation, so their Num values
                       // add up as positive counts.
                       List<THAccounts> tHaccountlist = BusinessFacade.HAccountsBusiness.SearchHAccounts(tHaccounts1);
                       float num = 0;
                       foreach (var item in tHaccountlist)
                       {
                           num = (float)(num + item.Num);
                       }
                       float? sumNum = hAccounts.Num + num;
                       // For example, a stored Num of 5 with 2 already reversed refuses a request
                       // for 4, because 6 exceeds 5.
                       if (sumNum > tHaccounts.Num)
                       {
                           throw new Exception("冲调数不能大于总数");
                       }
                       tHaccounts_UpdataRed.AccAttr = Constants.ZSX5;
                       BusinessFacade.HAccountsBusiness.UpdateHAccounts(tHaccounts_UpdataRed);
                       hAccounts.Red = 1;
                       hAccounts.Remark = info;
                       hAccounts.AccAttr = Constants.ZSX4;
                       hAccounts.RichId = adjustedAccountId;
                       var info1 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts()
                       {
                           Id = hAccounts.Id
                       }).FirstOrDefault();
                       hAccounts.Num = hAccounts.Num ;
                       hAccounts.Money = -hAccounts.Money;
                       // Partial reversals clear a positive RoomNightNo to null instead of
                       // negating it.
                       hAccounts.RoomNightNo = hAccounts.RoomNightNo > 0 && hAccounts.RoomNightNo != null ? (float?)null : hAccounts.RoomNightNo;
                       liRet = BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                   }
                   else//如果是账目或者是登记的冲调。
                   {
                       decimal total = 0;
                       total += tHaccounts.Money ?? 0;
                       THAccounts tHaccounts1 = new THAccounts();
                       tHaccounts1.RichId = adjustedAccountId;
                       List<THAccounts> tHaccountlist = BusinessFacade.HAccountsBusiness.SearchHAccounts(tHaccounts1);
                       decimal total1 = 0;
                       foreach (var item in tHaccountlist)
                       {
                           total1 += item.Money ?? 0;
                       }
                       // Earlier reversals are stored negative, so the limit is what remains. A
                       // stored 300 with −100 already reversed allows up to 200, and 250 throws.
                       if (hAccounts.Money > total1 + total)
                       {
                           throw new Exception("冲调数不能大于总数");
                       }
                       tHaccounts_UpdataRed.AccAttr = Constants.ZSX5;
                       BusinessFacade.HAccountsBusiness.UpdateHAccounts(tHaccounts_UpdataRed);
                       hAccounts.Red = 1;
                       hAccounts.Remark = info;
                       hAccounts.AccAttr = Constants.ZSX4;
                       hAccounts.RichId = adjustedAccountId;

                       hAccounts.Money = -hAccounts.Money;
                       hAccounts.RoomNightNo = hAccounts.RoomNightNo > 0 && hAccounts.RoomNightNo != null ? (float?)null : hAccounts.RoomNightNo;
                       //如果是账务
                       liRet = BusinessFacade.HAccountsBusiness.SaveHAccounts_id(hAccounts);
                   }
               }
               //如果是会员的预存或者是消费的情况
               if (hAccounts.BusinessType.Equals(Constants.YYXM12) || hAccounts.BusinessType.Equals(Constants.YYXM15))
               {
                   TUMember tuMember = new TUMember();
                   tuMember.AccNo = hAccounts.CustomAccNo;
                   TUMember tuMemberTemp = BusinessFacade.UMemberBusiness.SearchUMember(tuMember).FirstOrDefault();
                   // The hotel's QlyHotelCode is passed to UpdateUMember together with the hotel
                   // code.
                   string Codes = BusinessFacade.HHotelBusiness.SearchHHotel(new THHotel() { HotelCode = hotelcode }).First().QlyHotelCode;
                   decimal moneyConsume = 0, moneyover = 0;
                   moneyConsume = tuMemberTemp.ConsumeMoney??0;
                   moneyover =tuMemberTemp.Overage ?? 0;
                   // tuMember is a fresh object carrying the member's Id and only the figures set
                   // below; it is what UpdateUMember receives.
                   tuMember.Id = tuMemberTemp.Id ?? 0;
                   if (hAccounts.BusinessType.Equals(Constants.YYXM12))//只有会员预存
                   {
                       // Overage is raised by the original positive amount.
                       tuMember.Overage = moneyover + money;
                       decimal? moneyuseover = 0;
                       decimal? moneyusingover = 0;
                       // Sums the YYXM15 entries of this customer and order, giving the total
                       // already used.
                       List<THAccounts> tHaccounts1= BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hotelcode, CustomAccNo = hAccounts.CustomAccNo ?? "",No=hAccounts.No,BusinessType=Constants.YYXM15});
                       if (tHaccounts1.Count > 0)
                       {
                           foreach (var item in tHaccounts1)
                           {
                               moneyuseover = moneyuseover + item.Money;
                           }
                       }
                       if (moneyuseover>0)//如果这个客人在以前有用过预存作为消费，那么用的小计一定小于等于冲值的金额
                       {
                           TUOrderRela tUOrderRela = BusinessFacade.UOrderRelaBusiness.SearchUOrderRela(new TUOrderRela { Hotelcode = hotelcode, OrderNo = hAccounts.No }).FirstOrDefault();
                           //查找此条预存从开始使用到此条预存冲销之前的客人使用预存为消费的金额
                           if (tUOrderRela != null && (tUOrderRela.InvoicState == "0" || tUOrderRela.InvoicState == "1"))//这个条账目没有收款或者是部分收款
                           {
                               // Sums the YYXM12 entries of the same customer and order.
                               List<THAccounts> tHaccounts2 = BusinessFacade.HAccountsBusiness.SearchHAccounts(new THAccounts() { HotelCode = hotelcode, CustomAccNo = hAccounts.CustomAccNo ?? "", No = hAccounts.No, BusinessType = Constants.YYXM12 });
                               if (tHaccounts2.Count > 0)
                               {
                                   foreach (var item in tHaccounts2)
                                   {
                                       moneyusingover = moneyusingover + item.Money;
                                   }
                               }
                               if (moneyuseover < moneyusingover + money)
                               {
                                   decimal? moneySure = 0;
                                   // ConsumeMoney grows by the lesser of money and (prestored +
                                   // money − used). For example, with used 300, prestored 200 and
                                   // money 150, 50 is added. When used is not below prestored +
                                   // money, ConsumeMoney is left unset.
                                   decimal differ = (moneyusingover ?? 0) + money - (moneyuseover ?? 0);
                                   if (differ > money)
                                   {
                                       moneySure = money;
                                   }
                                   else
                                   {
                                       moneySure = differ;
                                   }

                                   tuMember.ConsumeMoney = moneyConsume + (moneySure??0);

                               }
                           }
                           else
                           {
                               tuMember.ConsumeMoney = moneyConsume + money;
                           }
                       }
                       else
                       {
                           tuMember.ConsumeMoney = moneyConsume + money;
                       }

                       // TotalConsume is lowered by the original amount.
                       tuMember.TotalConsume = (tuMemberTemp.TotalConsume ?? 0) - money;//修改总消费
                       BusinessFacade.UMemberBusiness.UpdateUMember(tuMember, Codes, hotelcode);

                       ///添加黄金承兑员储值的冲调纪录
                       THUnitAccount tHUnitAccount = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount()
                       {
                           HotelCode = hotelcode,
                           Third = adjustedAccountId.ToString()
                       }).FirstOrDefault();
                       THUnitAccount tHUnitAccount1 = new THUnitAccount();
                       // Both names refer to the fetched row, so the fields below are set on that
                       // row before it is saved. A null lookup result throws here.
                       tHUnitAccount1 = tHUnitAccount;
                       // Third now holds the id of the new reversal entry, or -1 when no reversal
                       // was saved.
                       tHUnitAccount1.Third = liRet.ToString();
                       tHUnitAccount1.Money = -money;
                       tHUnitAccount1.Red = 1;
                       tHUnitAccount1.Remark = info;
                       tHUnitAccount1.RichId = tHUnitAccount.Id;
                       tHUnitAccount1.AccountBookCode = null;
                       tHUnitAccount1.IsSettle = 0;
                       // The bool from longtobool is not checked, so a failed save still ends in
                       // SUCCESS.
                       Utils.longtobool(BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(tHUnitAccount1));
                   }
               }
                   //如果是押金的情况
               else if (hAccounts.BusinessType.Equals(Constants.YYXM3) || hAccounts.BusinessType.Equals(Constants.YYXM4) ||
                   hAccounts.BusinessType.Equals(Constants.YYXM5) || hAccounts.BusinessType.Equals(Constants.YYXM6))
               {
                   //添加黄金承兑员储值的冲调纪录
                   //黄金承兑员的一种特殊处理，押金类流水账冲调时关联住单号和账目编号，其它冲调都只关联住单号，不关联账目编号。
                   //guest.No和账目编号独立不相关
                   if (hAccounts.BusinessType.Equals(Constants.YYXM3) || hAccounts.BusinessType.Equals(Constants.YYXM4))//新老业务的押金都当作老业务的押金处理
                   {
                       // The deposit row is found by the original entry's id in Third, then
                       // rewritten with the order number, the negated amount and a cleared book
                       // code.
                       THUnitAccount tHUnitAccount = BusinessFacade.HUnitAccountBusiness.SearchHUnitAccount(new THUnitAccount()
                       {
                           HotelCode =hotelcode,
                           Third = adjustedAccountId.ToString()
                       }).FirstOrDefault();
                       THUnitAccount tHUnitAccount1 = new THUnitAccount();
                       tHUnitAccount1 = tHUnitAccount;
                       tHUnitAccount1.OrderNo = hAccounts.No;
                       tHUnitAccount1.Money = -money;
                       tHUnitAccount1.IsSettle = 0;
                       tHUnitAccount1.AccountBookCode = null;
                       Utils.longtobool(BusinessFacade.HUnitAccountBusiness.SaveHUnitAccount(tHUnitAccount1));
                   }
               }
                   //如果是物品消费的情况，代付方关联的账目
               else if (hAccounts.BusinessType.StartsWith("YW-SR-XF") && hAccounts.CustomAccNo != "")
               {
                   // CustomAccNo holds comma-separated sale ids. The quantity to return is spread
                   // over those sales in order.
                   string[] sale = hAccounts.CustomAccNo.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                   double? num = hAccounts.Num;
                   foreach (string ss in sale)
                   {
                       TWSale tWSale = new TWSale();
                       Hashtable salelist = BusinessFacade.WSaleBusiness.SearchWSale(new TWSale { Id = Convert.ToInt64(ss) }).FirstOrDefault();
                       if (salelist != null)
                       {
                           double? saleNum = Convert.ToDouble(salelist["num"].ToString()); //销售数量
                           // Each sale takes as much of the remaining quantity as it can.
                           // Returning 5 over sales of 3 and 4 takes 3 and then 2; once num
                           // reaches 0, later sales take 0.
                           if (saleNum >= num)
                           {
                               saleNum = num;
                               num = 0;
                           }
                           else
                           {
                               num = num - saleNum;
                           }
                           tWSale.WarehouseCode = salelist["warehouse_code"].ToString();
                           tWSale.GoodsCode = salelist["goods_code"].ToString();
                           tWSale.HotelCode = hotelcode;
                           tWSale.Price = Convert.ToDecimal(salelist["price"].ToString());
                           tWSale.Cost = Convert.ToDecimal(salelist["cost"].ToString());
                           tWSale.SaleTime = Convert.ToDateTime(salelist["sale_time"].ToString());
                           tWSale.Seller = salelist["seller"].ToString();
                           TWGoodsInDetail query = new TWGoodsInDetail();
                           query.WarehouseCode = salelist["warehouse_code"].ToString();
                           query.GoodsCode = salelist["goods_code"].ToString();
                           query.HotelCode = hotelcode;
                           query.InPrice = Convert.ToDecimal(salelist["cost"].ToString());
                           // Stock batches are matched by warehouse, goods, hotel and the sale's
                           // cost as the in-price.
                           List<TWGoodsInDetail> rulist = BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetailByGoodsCode(query);
                           if (rulist != null)
                           {
                               for (int i = 0; i < rulist.Count; i++)
                               {
                                   TWGoodsInDetail tWGoodsInDetail = rulist[i];
                                   double? GoodsInRemainNum = rulist[i].OutNum;//物品明细未消耗的数量
                                   decimal? InPrice = rulist[i].InPrice;//库存价格

                                   double? remainNum = 0;
                                   double? returnNum = 0;
                                   // The loop stops as soon as this sale's quantity is used up.
                                   // Batches with an OutNum of 0 or less are skipped.
                                   if (saleNum > 0)
                                   {
                                       if (GoodsInRemainNum > 0)
                                       {
                                           // Each batch takes up to its OutNum. Returning 5 over
                                           // batches with OutNum 3 and 10 takes 3 (leaving 0) and
                                           // then 2 (leaving 8).
                                           if (GoodsInRemainNum >= saleNum)
                                           {
                                               remainNum = GoodsInRemainNum - saleNum;
                                               returnNum = saleNum;
                                               saleNum = saleNum - saleNum;
                                           }
                                           else
                                           {
                                               remainNum = GoodsInRemainNum - GoodsInRemainNum;
                                               returnNum = GoodsInRemainNum;
                                               saleNum = saleNum - GoodsInRemainNum;
                                           }
                                           // One negative-Num sale row is saved per batch, costed
                                           // at that batch's in-price.
                                           tWSale.Num = -(returnNum);
                                           tWSale.Cost = InPrice;
                                           BusinessFacade.WSaleBusiness.SaveWSale(tWSale);
                                           tWGoodsInDetail.OutNum = remainNum;
                                           BusinessFacade.WGoodsInDetailBusiness.UpdateWGoodsInDetail(tWGoodsInDetail);
                                           TWGoodsStore tWGoodsStore1 = new TWGoodsStore();
                                           tWGoodsStore1.GoodsCode = tWSale.GoodsCode;
                                           tWGoodsStore1.HotelCode = hotelcode;
                                           tWGoodsStore1.WarehouseCode = tWSale.WarehouseCode;
                                           TWGoodsStore tWGoodsStore = BusinessFacade.WGoodsStoreBusiness.SearchWGoodsStore(tWGoodsStore1).FirstOrDefault();
                                           // The store quantity grows by the returned count, and
                                           // its amount by the count times the batch in-price. A
                                           // missing store row throws here.
                                           tWGoodsStore.StoreNum = tWGoodsStore.StoreNum + (double)returnNum;
                                           tWGoodsStore.TotalAmount = tWGoodsStore.TotalAmount + (decimal)returnNum * InPrice;
                                           BusinessFacade.WGoodsStoreBusiness.UpdateWGoodsStore(tWGoodsStore);
                                       }
                                   }
                                   else
                                   {
                                       break;
                                   }
                               }
                           }
                       }
                   }
               }

               // SUCCESS is returned whenever no exception occurred, including when Flag matched
               // neither branch and nothing was saved.
               return Constants.SUCCESS;
           }
           catch (Exception e)
           {
               // Every failure, including the refusal messages above, reaches the caller as a
               // plain Exception with the same message.
               throw new Exception(e.Message);
           }
       }
       #endregion
       #endregion
   }
}
