/*
 * Backs a goods-receipt screen: a header list of receipt serial numbers, a detail list for the
 * selected receipt, date and code filters, and commands to add, search and print receipts. The
 * constructor fills the header list with an unfiltered query. Later searches reuse the shared
 * twGoodsIn object and overwrite its date bounds and code on each run. Selecting a header row
 * fetches that receipt's detail rows by its in-code. Adding goods opens a modal dialog and then
 * re-runs the search with the current filters, and printing pulls a data source for the selected
 * receipt from the hotel service.
 */
using Common.BaseWindow;
using Common.Event;
using Common.Utils;
using Common.ViewModelBase;
using DepotManagement.ChildWindow;
using Microsoft.Practices.Prism.Commands;
using Model;
using Model.WWarehouseService;
using PrintDocument;
using PrintDocument.DocumentRenderer;
using Report.DocumentRenderer;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Model.ServiceConnect;
using Model.HotelService;
namespace DepotManagement.ViewModels
{
    public class PutInStockViewModel : BaseViewModel
    {

        #region 字段

        private PutInSerialNo _SelectPutInSerialNo;
        private string _SearchText;
        private ObservableCollection<PutInSerialNo> _PutInSerialNoList = new ObservableCollection<PutInSerialNo>();
        private ObservableCollection<PutInSerialNo> _TwPutInDetailList = new ObservableCollection<PutInSerialNo>();
        /// <summary>
        /// Filter object reused by every ExecSearch call; each call overwrites its two date bounds
        /// and its code, so those three fields never keep values from an earlier search.
        /// </summary>
        private TWGoodsIn _twGoodsIn = new TWGoodsIn();
        private DateTime? _BeginDateTime = null;
        private DateTime? _EndDateTime = null;
        #endregion

        #region 构造

        public PutInStockViewModel()
        {
            Refresh();
        }

        /// <summary>
        /// Public so the owning view can reload the header list; it runs the same unfiltered query
        /// as the constructor and ignores the current search fields.
        /// </summary>
        public void Refresh()
        {
            GetSearchWGoodsIn();
        }


        #endregion

        #region 方法

        /// <summary>
        /// 获取头部列表
        /// </summary>
        private void GetSearchWGoodsIn()
        {
            // A fresh TWGoodsIn is passed rather than twGoodsIn, so no date or code filter applies
            // here.
            PutInSerialNoList = WareHouseConnect.QueryWGoodsIn(new TWGoodsIn());
        }

        #endregion

        #region 属性

        public ObservableCollection<PutInSerialNo> PutInSerialNoList
        {
            get
            {
                return _PutInSerialNoList;
            }
            set
            {
                _PutInSerialNoList = value;
                RaisePropertyChanged("PutInSerialNoList");
            }
        }

        public PutInSerialNo SelectPutInSerialNo
        {
            get
            {
                return _SelectPutInSerialNo;
            }
            set
            {
                _SelectPutInSerialNo = value;
                RaisePropertyChanged("SelectPutInSerialNo");

                // A null selection, such as after the header list is replaced, leaves the detail
                // list as it is.
                if (SelectPutInSerialNo != null)
                {
                    TWGoodsIn searchmodel = new TWGoodsIn { _in_code = SelectPutInSerialNo.InCode };
                    // Empties the collection the view is bound to before the query runs, and then
                    // the property is swapped for the returned collection.
                    TwPutInDetailList.Clear();
                    TwPutInDetailList = WareHouseConnect.SearchWGoodsIn(searchmodel);
                }
            }
        }

        public ObservableCollection<PutInSerialNo> TwPutInDetailList
        {
            get
            {
                return _TwPutInDetailList;
            }
            set
            {
                _TwPutInDetailList = value;
                RaisePropertyChanged("TwPutInDetailList");
            }
        }

        public string SearchText
        {
            get
            {
                return _SearchText;
            }
            set
            {
                _SearchText = value;
                RaisePropertyChanged("SearchText");
                // Every assignment runs a full query, so the header list follows the text as it
                // changes.
                ExecSearch();
            }
        }

        public TWGoodsIn twGoodsIn
        {
            get { return _twGoodsIn; }
            set { _twGoodsIn = value; RaisePropertyChanged("twGoodsIn"); }
        }

        public DateTime? BeginDateTime
        {
            get
            {
                return _BeginDateTime;
            }
            set
            {
                _BeginDateTime = value;
                RaisePropertyChanged("BeginDateTime");
            }
        }

        public DateTime? EndDateTime
        {
            get
            {
                return _EndDateTime;
            }
            set
            {
                _EndDateTime = value;
                RaisePropertyChanged("EndDateTime");
            }
        }
        #endregion

        #region 命令

        //入库命令
        public DelegateCommand AddGoodsCommand
        {
            get
            {
                // A new command is built on every read; CanExecAddGoods always returns true, so
                // the command is always enabled.
                return new DelegateCommand(ExecAddGoods, CanExecAddGoods);
            }
        }

        void ExecAddGoods()
        {
            PutInGoodsView tool = new PutInGoodsView();
            tool.Owner = Application.Current.MainWindow;
            // ShowDialog blocks until the dialog closes, so the search that follows sees any
            // receipts the dialog saved.
            tool.ShowDialog();
            this.ExecSearch();
        }

        bool CanExecAddGoods()
        {
            return true;
        }

        //打印命令

        public DelegateCommand PrintRKD
        {
            get
            {
                return new DelegateCommand(ExecPrint, CanPrint);
            }
        }

        private bool CanPrint()
        {
            return true;
        }

        private void ExecPrint()
        {
            // Printing without a selected header row does nothing.
            if (SelectPutInSerialNo == null)
            {
                return;
            }
            // The data source is keyed by the receipt's in-code together with the signed-in user's
            // hotel code.
            GoodsInPrintModelS source = HotelConnect.GetGoodInDataSource(SelectPutInSerialNo.InCode, Common.User.GetUser()._hotel_code);

            CommonPrintNew.Print(source, new GoodsInRenderer());
        }

        //查询命令
        public DelegateCommand SearchCommand
        {
            get
            {
                return new DelegateCommand(ExecSearch, CanExecSearch);
            }
        }
        private void ExecSearch()
        {
            // Only the date part is kept, so the range starts at midnight of the begin day.
            twGoodsIn._where_begintime = BeginDateTime.HasValue ? (DateTime?)BeginDateTime.Value.Date : null;
            // The end bound is midnight after the end day, so the whole end day is included; an
            // end value of 15:30 on some day becomes 00:00 of the next day.
            twGoodsIn._where_endtime = EndDateTime.HasValue ? (DateTime?)EndDateTime.Value.Date.AddDays(1) : null;
            // A null or empty SearchText is passed through unchanged as the code filter.
            twGoodsIn._in_code=SearchText;
            PutInSerialNoList = WareHouseConnect.QueryWGoodsIn(twGoodsIn);

        }
        private bool CanExecSearch()
        {
            return true;
        }
        #endregion
    }
}
