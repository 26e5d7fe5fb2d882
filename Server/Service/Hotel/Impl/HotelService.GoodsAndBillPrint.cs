/*
 * Builds the data behind printed warehouse goods-in and goods-out slips for a hotel.
 * SetConfigPrint turns a document code into a template name, document type and default title. Each
 * data-source method creates a model, sets CanPrint to 2, runs SetConfigPrint and then
 * SetBasePrint, and returns at once if CanPrint has become 0. Otherwise it reads the slip header
 * as a Hashtable and copies its columns in. It then looks up any matching cash-payment entry and
 * the warehouse title, and adds one line per detail row. GetGuestKnow reads a hotel constant and
 * returns it as a list of non-empty lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELREVIO.Server.NewModel.Hotel.PrintModel;
using System.Collections;
using MELREVIO.Server.Common;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.BusinessDataAccessFacade;
using MELREVIO.Server.Models.Marketing;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Business;
using MELREVIO.Server.NewCommon;
using MELREVIO.Server.NewModel.Hotel;
using MELREVIO.Server.Models;
using MELREVIO.Server.NewModel.Hotel.StorageModel;
using MELREVIO.Server.NewCommon.Utilities;
using System.ServiceModel.Web;

namespace MELREVIO.Server.Service.Hotel.Impl
{
	public partial class HotelService : BaseService, IHAccounts, IHCheckinAnalysisByGuestService, IHCheckinAnalysisByRoomtypeService, IHCheckinAnalysisbyStandandServive, IHEventMainService, IHEventPointExchRoomLogService, IHotelService, IHBusinessService, IHBusinessRemarkService, INaviGationService, IPoliceService, ISaveOutService, IHUnitAccountService, IPrintDataService, IBankAccountService, IDeptService, IEmplService, IUserService, IUserHotelService, IPermissionService, IRoleService, IRolePermService, IUserRoleService, IHLinkService, IUpdateLogService, ISysConstantService, IThStandardService, IHSettlementService, IHShiftService, IHModuleConstService, IHXmlUpdownService, IGetServerTime, ISysHzService, IHBillNoMaintenanceService, IHBillRelatedService, IHPrintHistoryService, IHMessageService, IHInvoiceRecordsService, IHGuestcontrolService, IHAccountBookService, IHChangeOrderService, ISysConfigService, IHPhoneService
	{
        /// <summary>
        /// Fills DocName, DocType and InvoiceName on the model it is given and returns that same
        /// instance, so callers can ignore the return value. An unrecognised dcType leaves all
        /// three fields as they were. Callers run it before any code that sets a more specific
        /// InvoiceName, because this method would overwrite that title.
        /// </summary>
        private BasePrintModelS SetConfigPrint(BasePrintModelS printmodel, string dcType)
        {
            // Several codes share one DocName but keep their own DocType. For example, DWYSKD and
            // ZJYSKD both use the PrePaymentDoc template, while DocType and title still tell them
            // apart.
            switch (dcType)
            {
                case "HFD":
                    {
                        printmodel.DocName = "RoomChangeDoc";
                        printmodel.DocType = "HFD";
                        printmodel.InvoiceName = "换房单";
                        break;
                    }
                case "HYCZD":
                    {
                        printmodel.DocName = "VipRechargeDoc";
                        printmodel.DocType = "HYCZD";
                        printmodel.InvoiceName = "会员卡充值单";
                        break;
                    }
                case "HYDJD":
                    {
                        printmodel.DocName = "VipRegistrationDoc";
                        printmodel.DocType = "HYDJD";
                        printmodel.InvoiceName = "会员登记单";
                        break;
                    }
                case "JFDHLPD":
                    {
                        printmodel.DocName = "PointsRedeemDoc";
                        printmodel.DocType = "JFDHLPD";
                        printmodel.InvoiceName = "积分兑换单";
                        break;
                    }
                case "MXZD":
                    {
                        printmodel.DocName = "DetailBillDoc";
                        printmodel.DocType = "MXZD";
                        printmodel.InvoiceName = "明细账单";
                        break;
                    }
                case "TEAMMXZD":
                    {
                        printmodel.DocName = "TeamDetailBillDoc";
                        printmodel.DocType = "TEAMMXZD";
                        printmodel.InvoiceName = "团队明细账单";
                        break;
                    }
                case "RZD":
                    {
                        printmodel.DocName = "CheckInDoc";
                        printmodel.DocType = "RZD";
                        printmodel.InvoiceName = "入住单";
                        break;
                    }
                case "TEAMRZD":
                    {
                        printmodel.DocName = "TeamCheckInDoc";
                        printmodel.DocType = "TEAMRZD";
                        printmodel.InvoiceName = "团队入住单";
                        break;
                    }
                // YDDLS is folded into YDD: both codes end up with DocType "YDD", so nothing after
                // this step can tell which code was passed.
                case "YDD":
                case "YDDLS":
                    {
                        printmodel.DocName = "DestineDoc";
                        printmodel.DocType = "YDD";
                        printmodel.InvoiceName = "预订单";
                        break;
                    }
                case "YDJD":
                    {
                        printmodel.DocName = "RightCircumstancesDoc";
                        printmodel.DocType = "YDJD";
                        printmodel.InvoiceName = "预订金单";
                        break;
                    }
                case "YJD":
                    {
                        printmodel.DocName = "DepositDoc";
                        printmodel.DocType = "YJD";
                        printmodel.InvoiceName = "押金单";
                        break;
                    }
                case "TEAMHZZD":
                    {
                        printmodel.DocName = "TeamSummarizingDoc";
                        printmodel.DocType = "TEAMHZZD";
                        printmodel.InvoiceName = "团队汇总账单";
                        break;
                    }
                case "HZZD":
                    {
                        printmodel.DocName = "SummarizingDoc";
                        printmodel.DocType = "HZZD";
                        printmodel.InvoiceName = "汇总账单";
                        break;
                    }
                case "ZHZD":
                    {
                        printmodel.DocName = "SummaryByBusinessDoc";
                        printmodel.DocType = "ZHZD";
                        printmodel.InvoiceName = "综合账单";
                        break;
                    }
                case "TEAMZHZD":
                    {
                        printmodel.DocName = "TeamSummaryByBusinessDoc";
                        printmodel.DocType = "TEAMZHZD";
                        printmodel.InvoiceName = "团队综合账单";
                        break;
                    }
                case "DWYSKD":
                    {
                        printmodel.DocName = "PrePaymentDoc";
                        printmodel.DocType = "DWYSKD";
                        printmodel.InvoiceName = "单位预收款单";
                        break;
                    }
                case "ZJYSKD":
                    {
                        printmodel.DocName = "PrePaymentDoc";
                        printmodel.DocType = "ZJYSKD";
                        printmodel.InvoiceName = "中介预收款单";
                        break;
                    }
                case "DWJZD":
                    {
                        printmodel.DocName = "SettlementDoc";
                        printmodel.DocType = "DWJZD";
                        printmodel.InvoiceName = "单位账务结算单";
                        break;
                    }
                case "ZJJZD":
                    {
                        printmodel.DocName = "SettlementDoc";
                        printmodel.DocType = "ZJJZD";
                        printmodel.InvoiceName = "中介账务结算单";
                        break;
                    }
                case "LFRZD":
                    {
                        printmodel.DocName = "AlRoomCheckInDoc";
                        printmodel.DocType = "LFRZD";
                        printmodel.InvoiceName = "联房入住单";
                        break;
                    }
                case "CKD":
                    {
                        printmodel.DocName = "GoodsOutDoc";
                        printmodel.DocType = "CKD";
                        printmodel.InvoiceName = "出库单";
                        break;
                    }
                case "RKD":
                    {
                        printmodel.DocName = "GoodsInDoc";
                        printmodel.DocType = "RKD";
                        printmodel.InvoiceName = "入库单";
                        break;
                    }
                case "SKD":
                    {
                        printmodel.DocName = "CollectionDoc";
                        printmodel.DocType = "SKD";
                        printmodel.InvoiceName = "收款单";
                        break;
                    }
                case "TKD":
                    {
                        printmodel.DocName = "RefundDoc";
                        printmodel.DocType = "TKD";
                        printmodel.InvoiceName = "退款单";
                        break;
                    }
                case "DWSKD":
                    {
                        printmodel.DocName = "QtCollectionDoc";
                        printmodel.DocType = "DWSKD";
                        printmodel.InvoiceName = "单位收款单";
                        break;
                    }
                case "ZJSKD":
                    {
                        printmodel.DocName = "QtCollectionDoc";
                        printmodel.DocType = "ZJSKD";
                        printmodel.InvoiceName = "中介收款单";
                        break;
                    }
                case "DWTKD":
                    {
                        printmodel.DocName = "QtRefundDoc";
                        printmodel.DocType = "DWTKD";
                        printmodel.InvoiceName = "单位退款单";
                        break;
                    }
                case "ZCJ":
                    {
                        printmodel.DocName = "BreakFastDoc";
                        printmodel.DocType = "ZCJ";
                        printmodel.InvoiceName = "早餐券";
                        break;
                    }
                case "TCD":
                    {
                        printmodel.DocName = "ParkingTicketDoc";
                        printmodel.DocType = "TCD";
                        printmodel.InvoiceName = "停车券";
                        break;
                    }
            }
            return printmodel;
        }  
		/// <summary>
		/// Returns null when the hotel has no PRINTKNOW constant or its FirstValue is null.
		/// Otherwise it returns the text split into lines.
		/// </summary>
		private List<string> GetGuestKnow(string hotelCode)
		{
			THSysConstant constant = BusinessFacade.HSysConstantBusiness.SearchHSysConstant(new THSysConstant { Code = Constants.PRINTKNOW, HotelCode = hotelCode}).FirstOrDefault();
			if (constant == null || constant.FirstValue == null)
			{
				return null;
			}

			// Passing "\r\n" as a char array splits on each of the two characters on its own.
			// RemoveEmptyEntries then drops the empty pieces that "\r\n" pairs and blank lines
			// produce. For example, "a\r\n\r\nb\nc" becomes ["a", "b", "c"].
			List<string> ls = constant.FirstValue.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

			if (ls != null)
			{
				return ls;
			}

			return null;
		}

        #region 打印数据源
		/// <summary>
		/// 打印数据源-入库单
		/// </summary>
		/// <param name="id"></param>
		/// <param name="hotelCode"></param>
		/// <returns></returns>
		GoodsInPrintModelS IPrintDataService.GetGoodInDataSource(string id, string hotelCode)
		{
			// The model's InvoiceName starts as the generic goods-in title from SetConfigPrint and
			// may be replaced below by one that matches in_type.
			GoodsInPrintModelS printmodel = new GoodsInPrintModelS();
            // CanPrint starts at 2 and is passed through SetBasePrint. Only the value 0 after that
            // call stops the build and returns a model with no slip data.
            printmodel.CanPrint = 2;
            SetConfigPrint(printmodel, "RKD");
            // SetBasePrint must run after SetConfigPrint and before the header query, so a slip
            // that may not be printed costs no database reads.
            SetBasePrint(printmodel, hotelCode, null, "RKD");
            //不可打印
            if (printmodel.CanPrint == 0)
            {
                return printmodel;
            }
			
			//查询主表入库单的详细信息
			Hashtable ht = BusinessFacade.WGoodsInBusiness.QueryWGoodsIn(new TWGoodsIn { InCode = id }).FirstOrDefault();
			
			// OrderNo and DataID are set before the header lookup. A model returned for an unknown
			// id therefore still carries the id, while every other field stays empty.
			printmodel.OrderNo = id;
			// For goods-in, DataID is just the slip's own code. The goods-out method instead fills
			// DataID with each detail row's related number.
			printmodel.DataID = new List<string> { id };
			
			if (ht != null)
			{
				string type = string.Empty;

				//入库类型
				if (ht["in_type"] != null)
				{
					type = ht["in_type"].ToString();

					// in_type values 1 to 4 choose a more specific title. Any other value keeps
					// the generic title that SetConfigPrint set.
					switch (type)
					{
						case "1":  
							printmodel.InvoiceName = "进货入库单";
							break;
						case "2":
							printmodel.InvoiceName = "期初入库单";
							break;
						case "3":
							printmodel.InvoiceName = "调拨入库单";
							break;
						case "4":
							printmodel.InvoiceName = "报溢入库单";
							break;
					}
				}
				
				//经手人
				if (ht["creater"] != null)
				{
					printmodel.Cashier = ht["creater"].ToString();
				}

				//操作人
				if (ht["operator"] != null)
				{
					printmodel.Manager = ht["operator"].ToString();
				}
				
				//入库日期
				if (ht["in_time"] != null)
				{
					printmodel.InDepotTime = ht["in_time"].ToString();
				}

				//供货单位
				if (ht["supplier_title"] != null)
				{
					printmodel.Supplier = ht["supplier_title"].ToString();
				}

				//折扣
				if (ht["rebate"] != null)
				{
					// The stored rebate is shown with a percent sign and is not changed otherwise.
					// A rebate of 95 prints as "95%".
					printmodel.DiscountRate = ht["rebate"].ToString() + "%";
                }

                //备注
                if (ht["remark"] != null)
                {
                    printmodel.Comments = ht["remark"].ToString();
                }
				
				//合计
				if (ht["in_money"] != null)
				{
					printmodel.Sum = ht["in_money"].ToString();
				}

				//获取付款方式
				IList<Hashtable> huaList = BusinessFacade.WUnitAccountBusiness.SelectTWUnitAccountDetail(new TWUnitAccount { 
					Code=id,
					BusinessType="4"//采购入库用现金支付
				});
				// Single() expects exactly one cash-payment entry (BusinessType "4") for this slip
				// code. With no entries Payment stays unset, and with two or more Single() throws.
				if (huaList.Count > 0)
				{
					printmodel.Payment = huaList.Single()["price"].ToString();
				}

				// If the header has no warehouse_code, the warehouse search runs with an empty
				// code. When that finds nothing, InDepot stays unset.
				string warehouseCode = "";

				if (ht["warehouse_code"] != null)
				{
					warehouseCode = ht["warehouse_code"].ToString();
				}

				//入库仓库
				TWWarehouse wh = BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse { WarehouseCode = warehouseCode }).FirstOrDefault();
				if (wh != null)
				{
					printmodel.InDepot = wh.WarehouseTitle;
				}
				
				//入库物品
				List<TWGoodsInDetail> inList = BusinessFacade.WGoodsInDetailBusiness.SearchWGoodsInDetail(new TWGoodsInDetail { InCode = id });
                // Detail rows are added in the order the search returns them. Each goods title
                // comes from a separate lookup by GoodsCode.
                inList.ForEach(a =>
                {
                    // Null rows and rows with a quantity of zero are left off the printed list.
                    if (a != null && a.GoodsNum != 0)
                    {
                        BillInfoS gs = new BillInfoS();
                        gs.GoodsName = BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods { GoodsCode = a.GoodsCode }).FirstOrDefault().GoodsTitle;

                        gs.GoodsCount = a.GoodsNum.ToString();

                        gs.InPrice = a.InPrice.ToString();

                        // The line total is unit price times quantity, rounded to two places with
                        // Math.Round's default banker's rounding. For example, 12.345 × 3 =
                        // 37.035, which becomes 37.04, while 0.125 × 1 becomes 0.12. This total is
                        // worked out here and is not taken from a stored amount.
                        gs.TotalPrice = Math.Round(a.InPrice.Value * (decimal)a.GoodsNum.Value, 2).ToString();
                        printmodel.GoodsList.Add(gs);
                    }
                });
			}

			return printmodel;
		}

		/// <summary>
		/// 打印数据源-出库单
		/// </summary>
		/// <param name="id"></param>
		/// <param name="hotelCode"></param>
		/// <returns></returns>
		GoodsInPrintModelS IPrintDataService.GetGoodOutDataSource(string id, string hotelCode)
		{
			// The goods-out slip reuses the goods-in model. InDepot holds the outbound warehouse
			// title and InDepotTime holds out_time.
			GoodsInPrintModelS printmodel = new GoodsInPrintModelS();
            printmodel.CanPrint = 2;
            SetConfigPrint(printmodel, "CKD");
            SetBasePrint(printmodel, hotelCode, null, "CKD");
            //不可打印
            if (printmodel.CanPrint == 0)
            {
                return printmodel;
            }
            // Collects each outbound detail's RelatedDetailNo, one entry per detail row, and later
            // becomes DataID. It includes duplicates and nulls exactly as the rows hold them.
            List<String> relatedNoList = new List<string>();
			//查询主表出库单的详细信息
			Hashtable ht = BusinessFacade.WGoodsOutBusiness.QueryWGoodsOut(new TWGoodsOut { OutCode = id }).FirstOrDefault();
			
			// Unlike goods-in, DataID is not set here. If no header is found, DataID keeps
			// whatever value the model starts with.
			printmodel.OrderNo = id;

			if (ht != null)
			{
				string type = string.Empty;

				//出库类型
				if (ht["out_type"] != null)
				{
					type = ht["out_type"].ToString();

					// out_type values 1 to 4 choose a specific title. Any other value keeps the
					// generic goods-out title.
					switch (type)
					{
						case "1":
							printmodel.InvoiceName = "退货出库单";
							break;
						case "2":
							printmodel.InvoiceName = "普通出库";
							break;
						case "3":
							printmodel.InvoiceName = "调拨出库";
							break;
						case "4":
							printmodel.InvoiceName = "报损出库";
							break;
					}
				}
				
				//经手人
				if (ht["creater"] != null)
				{
					printmodel.Cashier = ht["creater"].ToString();
				}

				//操作人
				if (ht["operator"] != null)
				{
					printmodel.Manager = ht["operator"].ToString();
				}
				
				//出库日期
				if (ht["out_time"] != null)
				{
					printmodel.InDepotTime = ht["out_time"].ToString();
				}

				//供货单位
				if (ht["supplier_title"] != null)
				{
					printmodel.Supplier = ht["supplier_title"].ToString();
				}
				
				//合计
				if (ht["in_money"] != null)
				{
					// This header amount is only a first value: it is replaced after the detail
					// loop by the sum of the detail OutMoney values.
					printmodel.Sum = ht["in_money"].ToString();
				}

				//折扣
				if (ht["rebate"] != null)
				{
					printmodel.DiscountRate = ht["rebate"].ToString() + "%";
                }

                //备注
                if (ht["remark"] != null)
                {
                    printmodel.Comments = ht["remark"].ToString();
                }

				//获取付款方式
				IList<Hashtable> huaList = BusinessFacade.WUnitAccountBusiness.SelectTWUnitAccountDetail(new TWUnitAccount { 
					Code=id,
					BusinessType="4"
				});
				if (huaList.Count > 0)
				{
					printmodel.Payment = huaList.Single()["price"].ToString();
				}

				// An empty out_warehouse_code leads to a search with an empty code. InDepot is set
				// only when a warehouse is found.
				string warehouseCode = "";

				if (ht["out_warehouse_code"] != null)
				{
					warehouseCode = ht["out_warehouse_code"].ToString();
				}

				//出库仓库
				TWWarehouse wh = BusinessFacade.WWarehouseBusiness.SearchWWarehouse(new TWWarehouse { WarehouseCode = warehouseCode }).FirstOrDefault();
				if (wh != null)
				{
					printmodel.InDepot = wh.WarehouseTitle;
				}
				
				//出库物品
				List<TWGoodsOutDetail> outList = BusinessFacade.WGoodsOutDetailBusiness.SearchWGoodsOutDetail(new TWGoodsOutDetail { OutCode = id });
                // Adds up the stored OutMoney of every detail row so the slip total matches the
                // recorded amounts rather than the recomputed line totals.
                decimal sum = 0;
                // Unlike goods-in, outbound rows with a quantity of zero are not skipped; each row
                // becomes a printed line.
                outList.ForEach(outDetail =>
                {
                    BillInfoS gs = new BillInfoS();
                    gs.GoodsName = BusinessFacade.WGoodsBusiness.SearchTwGoods(new TWGoods { GoodsCode = outDetail.GoodsCode }).FirstOrDefault().GoodsTitle;
                    gs.GoodsCount = outDetail.GoodsNum.ToString();
                    gs.InPrice = outDetail.OutPrice.ToString();
                    // The printed line total is OutPrice times GoodsNum rounded to two places. It
                    // can differ from the OutMoney added to sum: a price of 1.005 for 2 items
                    // gives 2.01 here, while OutMoney may hold another amount.
                    gs.TotalPrice = Math.Round(outDetail.OutPrice.Value * outDetail.GoodsNum.Value, 2).ToString();
                    relatedNoList.Add(outDetail.RelatedDetailNo);
                    printmodel.GoodsList.Add(gs);
                    sum += outDetail.OutMoney.Value;
                });
                // Overwrites the header's in_money with the rounded sum of detail OutMoney values.
                // With details of 10.004 and 5.003 the sum 15.007 prints as "15.01". With no
                // detail rows the total prints as "0".
                printmodel.Sum = Math.Round(sum, 2).ToString();
                // DataID lists the related detail numbers in the order of the outbound rows, not
                // the slip code.
                printmodel.DataID = relatedNoList;
			}

			return printmodel;
        }


        /// <summary>
        /// 打印数据源-明细账单
        /// </summary>
        /// <param name="id"></param>
        /// <param name="hotelCode"></param>
        /// <returns></returns>
        DetailBillPrintModelS IPrintDataService.GetBillDetailsDataSource(string id, string hotelCode, string type, string orderNo, int isPrint)
        {
            return new DetailBillPrintModelS();
        }
        #endregion

    }
}
