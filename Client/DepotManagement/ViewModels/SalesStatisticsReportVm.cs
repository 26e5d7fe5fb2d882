/*
 * Backs a sales report with a warehouse picker, a date range, a search command and an Excel
 * export. The constructor loads warehouses, inserts an "所有仓库" entry with a null code, selects it,
 * and then runs the first query. Each query builds a TWSale filter from the current picks and
 * keeps it in the sale field. The export re-runs the service call with that stored filter instead
 * of the current screen values, and writes through ExportToExcelByNPOI with a header map and an
 * identity value transform.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using System.Collections.ObjectModel;
using Common.ViewModelBase;
using Model;
using Microsoft.Practices.Prism.Commands;
using Model.WWarehouseService;
using Common;
using Common.Utils;

namespace DepotManagement.ViewModels
{
    public class SalesStatisticsReportVm: BaseViewModel
    {
        #region 字段
        /// <summary>
        /// Filter of the last completed query; export uses it, so the file follows the most recent
        /// search and not edits made to the pickers since then.
        /// </summary>
        private TWSale sale = new TWSale();
        private ObservableCollection<WSale> _WSaleList=new ObservableCollection<WSale>();
        private ObservableCollection<TWWarehouse> _WarehouseList = new ObservableCollection<TWWarehouse>();
        private DateTime? _BeginDate = null;
        private DateTime? _EndDate =null;

        private TWWarehouse _SelectTwWarehouse = new TWWarehouse();
        #endregion

        #region 构造

        public SalesStatisticsReportVm()
        {
            Init();
            this.Refresh();
        }

        #endregion

        #region 方法
        private void Init()
        {
            WarehouseList = WareHouseConnect.SearchWWarehouse(new TWWarehouse(),"1");
            // A null warehouse code is sent in the filter while this entry is selected.
            WarehouseList.Insert(0,new TWWarehouse{ _warehouse_title="所有仓库",_warehouse_code=null});
            SelectTwWarehouse = WarehouseList[0];
        }

        public void Refresh()
        {
            GetSaleData();
        }

        /// <summary>
        /// 查询销售信息
        /// </summary>
        private void GetSaleData()
        {
            try
            {
                // Clears the bound collection first, so the grid empties before the service
                // replies.
                WSaleList.Clear();
                TWSale o = new TWSale
                {
                    _warehouse_code = SelectTwWarehouse != null ? SelectTwWarehouse._warehouse_code : null,
                    _where_begintime= BeginDate.HasValue ? (DateTime?)(BeginDate.Value.Date) : null,
                    _where_endtime=EndDate.HasValue?(DateTime?)EndDate.Value.Date.AddDays(1):null,
                };
                WSaleList = WareHouseConnect.SearchWSale(o);
                // Stored only after the query returns; if SearchWSale throws, the previous filter
                // stays in place for export.
                sale = o;
            }
            catch (Exception)
            {
                
                throw;
            }
            
        }
        #endregion

        #region 属性

        public ObservableCollection<WSale> WSaleList
        {
            get { return _WSaleList; }
            set { _WSaleList = value; RaisePropertyChanged("WSaleList"); }
        }

        public ObservableCollection<TWWarehouse> WarehouseList
        {
            get { return _WarehouseList; }
            set { _WarehouseList = value; RaisePropertyChanged("WarehouseList"); }
        }

        public DateTime? BeginDate
        {
            get { return _BeginDate; }
            set { _BeginDate = value; RaisePropertyChanged("BeginDate"); }
        }

        public DateTime? EndDate
        {
            get { return _EndDate; }
            set { _EndDate = value; RaisePropertyChanged("EndDate"); }
        }

        public TWWarehouse SelectTwWarehouse
        {
            get { return _SelectTwWarehouse; }
            set { _SelectTwWarehouse = value; RaisePropertyChanged("SelectTwWarehouse"); }
        }
        #endregion 

        #region 命令
     
        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand SearchCommand
        {
            get
            {
                return new DelegateCommand(ExecSearch, CanExecSearch);
            }
        }
        private void ExecSearch()
        {
            GetSaleData();
        }

        private bool CanExecSearch()
        {
            return true;
        }

        /// <summary>
        /// 导出
        /// </summary>
        public DelegateCommand<object> ExportCommand
        {
            get
            {
                return new DelegateCommand<object>(ExecExport, CanExecExport);
            }
        }

        private bool CanExecExport(object o)
        {
            return true;
        }

        private void ExecExport(object o)
        {
            ExportData();
        }

        private void ExportData()
        {
            ExportToExcelByNPOI<WSale, List<WSale>> exportHelper = new ExportToExcelByNPOI<WSale, List<WSale>>();
            // Passes the default file name; when the user cancels the path choice, no data is
            // fetched and nothing is written.
            bool result = exportHelper.SetSavePath("销售明细查询");
            if (result)
            {
                // A second service call, so the export reflects the data at export time rather
                // than the rows currently in the grid.
                exportHelper.dataToExport = CreateExportDataSoure();
                // Maps WSale property names to the column headers shown in the sheet.
                exportHelper.customExportData = CreateDic();
                exportHelper.GenerateExcel(DataTransformFunc);
            }
        }

        private object DataTransformFunc(string name, object value)
        {
            // Returns each cell value unchanged, so values are written exactly as the service
            // returned them.
            return value;
        }

        private Dictionary<string, string> CreateDic()
        {
             return new Dictionary<string, string> 
            { 
                { "GoodsTitle", "品名" }, 
                { "Saletime", "销售时间" }, 
                { "Num", "数量" }, 
                { "Price", "单价" }, 
                { "GoodsTotalAmount", "金额" }  
            };
            
           
          
        }

        private List<WSale> CreateExportDataSoure()
        {
            return WareHouseConnect.SearchWSale(sale).ToList<WSale>();
        }

#endregion
        };
   
}
