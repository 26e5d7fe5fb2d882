/*
 * Drives a paged search over queued SMS records. The user's template type, send status, date
 * preset and phone number are each copied into a TSQueue filter, which is passed to
 * SmsConnect.SearchSQueue. The returned page is wrapped into SQueue rows in SQueueObc, and each
 * row is tagged with the template name that matches its template id. Choosing a date preset always
 * re-runs the search, while choosing a send status re-runs it only after a search through
 * ExcuteSearchCommand has succeeded. Delete and Begin change one record through SmsConnect and
 * reload with the configured page settings on success. SearchPage reloads with an explicit page
 * index and size.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Command;
using Common.Config;
using Common.Event;
using Common.ViewModelBase;
using Model;
using Model.ServiceConnect;
using Model.SmsModels;
using Model.SmsService;
using Model.UserModels;
using SmsManagement.Bussiness;

namespace SmsManagement.ViewModel
{
    public class SmsSearchViewModel : BaseViewModel
    {
        private DataPage<TSQueue> _page;
        private string _tel;
        private string _tsTemplet;
        private ObservableCollection<string> _tsTempletObc;
        private ObservableCollection<SQueue> _sQueueObc;

        private ICommand _searchCommand;
        private List<SendStatus> _sendStatusList;
        /// <summary>
        /// Set only after a search through ExcuteSearchCommand succeeds. Until then, changing
        /// SelectSendStatus does not search, so the default selection made while SendStatusList is
        /// first built triggers no query.
        /// </summary>
        private bool _isRef = false;
        private SendStatus _selectSendStatus;
        private ObservableCollection<OrderInquiryDate> orderdateList;
        private OrderInquiryDate _selectOrderDate;
        private DateTime? _beginDate;
        private DateTime? _endDate;
        private string _cardNo;

        public SmsSearchViewModel()
        {
            DisPlayName = ("短信查询");
            // Refsher fills the template choices and also runs the first query, so results are
            // loaded as soon as the view model is built.
            Refsher();
        }

        /// <summary>
        /// Rebuilds the template choices from the TempletType enum names with Constants.Orderdate7
        /// in front, selects that first entry and then searches. Setting TsTemplet does not search
        /// by itself, which is why Fifter is called explicitly here.
        /// </summary>
        public void Refsher()
        {
            TsTempletObc.Clear();
            Enum.GetNames(typeof(TempletType)).ToList().ForEach(x => TsTempletObc.Add(x));
            TsTempletObc.Insert(0,Constants.Orderdate7);
            TsTemplet = TsTempletObc[0];
            Fifter();
        }

        public void Fifter()
        {
            long? templetId = null;
            // The literal "全部" leaves the id null, so no template filter is sent. Any other text
            // is parsed as a TempletType name, and text that is not one makes Enum.Parse throw.
            templetId = TsTemplet == "全部" ? templetId : (int)(Enum.Parse(typeof(Bussiness.TempletType), TsTemplet));
            // If nothing has been selected yet, SelectSendStatus supplies a new SendStatus, so the
            // status filter is that object's default StatusId. Null dates and a null phone number
            // are passed through as they are.
            var item = new TSQueue()
            {
                _status = SelectSendStatus.StatusId,
                _templateid = templetId,
                _where_begintime = BeginDate,
                _where_endtime = EndDate,
                _tel = Tel
            };
            // Always requests the page given by Constants.PageIndex and Constants.Pagesize;
            // SearchPage is the route to any other page.
            Page = SmsConnect.SearchSQueue(item, new PageUtil() { _pageIndex = Constants.PageIndex, _pagesize = Constants.Pagesize });
            // Cleared before the loop so rows from an earlier search do not stay mixed in.
            SQueueObc.Clear();
            foreach (var tsQueue in Page.List)
            {
                SQueue queue = new SQueue();
                queue.TsQueue = tsQueue;
                // Picks the choice string equal to the enum name of the record's template id; when
                // nothing matches, TemName stays null.
                var tem = TsTempletObc.FirstOrDefault(x => x == Enum.GetName(typeof(TempletType), tsQueue._templateid));
                queue.TemName = tem;
                SQueueObc.Add(queue);
            }
        }
        #region bin

        public DataPage<TSQueue> Page
        {
            get
            {
                // Created lazily so bindings never read a null page before the first search.
                return _page == null ? _page = new DataPage<TSQueue>() : _page;
            }
            set
            {
                _page = value;
                this.RaisePropertyChanged("Page");
            }
        }
        public string Tel
        {
            get
            {
                return _tel;
            }
            set
            {
                _tel = value;
                this.RaisePropertyChanged("Tel");
            }
        }

        public string TsTemplet
        {
            get
            {
                return _tsTemplet;
            }
            set
            {
                _tsTemplet = value;
                this.RaisePropertyChanged("TsTemplet");
            }
        }

        public ObservableCollection<string> TsTempletObc
        {
            get
            {
                return _tsTempletObc == null ? _tsTempletObc = new ObservableCollection<string>() : _tsTempletObc;

            }
            set
            {
                _tsTempletObc = value;
                this.RaisePropertyChanged("TsTempletObc");
            }
        }
        public ObservableCollection<SQueue> SQueueObc
        {
            get
            {
                return _sQueueObc == null ? _sQueueObc = new ObservableCollection<SQueue>() : _sQueueObc;

            }
            set
            {
                _sQueueObc = value;
                this.RaisePropertyChanged("SQueueObc");
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                // Created once and cached. IsSearch always returns true, so the command is always
                // enabled.
                return _searchCommand ?? (_searchCommand = new RelayCommand(param => this.ExcuteSearchCommand(), param => this.IsSearch));
            }
        }



        public bool IsSearch
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// A failed search shows its message and leaves _isRef as it was, so status changes still
        /// do not search until a search succeeds.
        /// </summary>
        private void ExcuteSearchCommand()
        {
            try
            {
                Fifter();
                _isRef = true;
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }

        public List<SendStatus> SendStatusList
        {
            get
            {
                // Built on first read with four entries: Constants.Orderdate7 with a null id,
                // followed by ids 0, 1 and 2. The selection below goes through the setter, which
                // searches only if _isRef is already true.
                if (_sendStatusList == null)
                {
                    _sendStatusList = new List<SendStatus>();
                    _sendStatusList.Add(new SendStatus { StatusName = Constants.Orderdate7, StatusId = null });
                    _sendStatusList.Add(new SendStatus { StatusName = Constants.SMSDF, StatusId = 0 });
                    _sendStatusList.Add(new SendStatus { StatusName = Constants.SMSYF, StatusId = 1 });
                    _sendStatusList.Add(new SendStatus { StatusName = Constants.SMSF, StatusId = 2 });



                    this.SelectSendStatus = this.SendStatusList[0];
                }
                return _sendStatusList;
            }
            set
            {
                _sendStatusList = value;
                this.RaisePropertyChanged("SendStatusList");
            }
        }

        public SendStatus SelectSendStatus
        {
            get { return _selectSendStatus ?? (_selectSendStatus = new SendStatus()); }
            set
            {
                _selectSendStatus = value;
                this.RaisePropertyChanged("SelectSendStatus");
                // Ties status changes to an automatic re-search, but only once the first
                // successful search has set _isRef.
                if (_isRef)
                {
                    this.ExcuteSearchCommand();
                }
            }
        }
        public ObservableCollection<OrderInquiryDate> _OrderDateList
        {
            get
            {
                if (orderdateList == null)
                {
                    orderdateList = new ObservableCollection<OrderInquiryDate>();
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate1});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate2});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate3});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate4});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate5});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate6});
                    orderdateList.Add(new OrderInquiryDate { OrderDate = Constants.Orderdate7});
                    // This selection searches immediately, because the SelectOrderDate setter
                    // always calls ExcuteSearchCommand; that search also sets _isRef if it
                    // succeeds.
                    this.SelectOrderDate = this.orderdateList[0];
                }
                return orderdateList;
            }
            set
            {
                orderdateList = value;
                this.RaisePropertyChanged("_OrderDateList");
            }
        }

        public OrderInquiryDate SelectOrderDate
        {
            get { return _selectOrderDate ?? (_selectOrderDate = new OrderInquiryDate()); }
            set
            {
                // Each preset sets BeginDate and EndDate from DateTime.Now, keeping the current
                // time of day, and the setter then always searches. A value that matches none of
                // the constants leaves both dates unchanged.
                _selectOrderDate = value;
                this.RaisePropertyChanged("SelectOrderDate");
                DateTime currentDate = DateTime.Now;
                if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate1))
                {
                    BeginDate = currentDate;
                    EndDate = currentDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate2))
                {
                    BeginDate = currentDate.AddDays(-1);
                    EndDate = currentDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate3))
                {
                    BeginDate = currentDate.AddDays(-3);
                    EndDate = currentDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate4))
                {
                    BeginDate = currentDate.AddDays(-7);
                    EndDate = currentDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate5))
                {
                    // Start of the current month: on day 15, AddDays(-14) lands on day 1.
                    BeginDate = currentDate.AddDays(-currentDate.Day + 1);
                    EndDate = currentDate;
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate6))
                {
                    // Previous calendar month: on day 15, BeginDate goes back 14 days to day 1 and
                    // then back one month, while EndDate goes back 15 days to the last day of the
                    // previous month.
                    BeginDate = currentDate.AddDays(-currentDate.Day + 1).AddMonths(-1);
                    EndDate = currentDate.AddDays(-currentDate.Day);
                }
                else if (SelectOrderDate.OrderDate.Equals(Constants.Orderdate7))
                {
                    BeginDate = null;
                    EndDate = null;
                }
                this.ExcuteSearchCommand();
            }
        }
        public DateTime? BeginDate
        {
            get { return _beginDate; }
            set
            {
                _beginDate = value;
                this.RaisePropertyChanged("BeginDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                this.RaisePropertyChanged("EndDate");
            }
        }

        public string CardNo
        {
            get { return _cardNo; }
            set
            {
                _cardNo = value;
                this.RaisePropertyChanged("CardNo");
            }
        }
        #endregion

        /// <summary>
        /// Deletes one record. On success the list is reloaded through Fifter, which uses the
        /// configured page settings rather than the page currently shown.
        /// </summary>
        public void Delete(TSQueue tsQueue)
        {
            try
            {
                bool result = SmsConnect.DeleteSQueue(tsQueue);
                if (result)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                    Fifter();
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                }
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }
        /// <summary>
        /// Looks the record up again by id without paging, sets its status to 0 (the id paired with
        /// Constants.SMSDF in SendStatusList) and saves it. SendSmsAngin runs whenever the lookup
        /// found the record, whatever the update returned. An empty lookup does nothing and shows
        /// no message.
        /// </summary>
        public void Begin(TSQueue tsQueue)
        {
            try
            {
                DataPage<TSQueue> dataPage = SmsConnect.SearchSQueue(new TSQueue() { _id = tsQueue._id }, null);
                if (dataPage.List.Any())
                {
                    TSQueue item = dataPage.List[0];
                    item._status = 0;
                    bool result = SmsConnect.UpdateSQueue(item);
                    if (result)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });
                        Fifter();
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });
                    }
                    SmsConnect.SendSmsAngin(item);
                }

            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
            }
        }

        /// <summary>
        /// Builds the same filter as Fifter, including the enum parse that throws on unknown
        /// template text, but uses the caller's page index and size. Exceptions are not caught
        /// here.
        /// </summary>
        public void SearchPage(int currentPageIndex, int pagesize)
        {
            long? templetId = null;
            templetId = TsTemplet == "全部" ? templetId : (int)(Enum.Parse(typeof(Bussiness.TempletType), TsTemplet));
            var item = new TSQueue()
            {
                _status = SelectSendStatus.StatusId,
                _templateid = templetId,
                _where_begintime = BeginDate,
                _where_endtime = EndDate,
                _tel = Tel
            };
            Page = SmsConnect.SearchSQueue(item, new PageUtil() { _pageIndex = currentPageIndex, _pagesize = pagesize });
            SQueueObc.Clear();
            foreach (var tsQueue in Page.List)
            {
                SQueue queue = new SQueue();
                queue.TsQueue = tsQueue;
                var tem = TsTempletObc.FirstOrDefault(x => x == Enum.GetName(typeof(TempletType), tsQueue._templateid));
                queue.TemName = tem;
                SQueueObc.Add(queue);
            }
        }
    }
}
