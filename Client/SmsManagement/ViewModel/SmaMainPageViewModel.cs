/*
 * Drives the SMS home page. Refsher loads the SMS account record and the hotel signature, then
 * counts queue entries with status 1 for yesterday, for the current month and in total.
 * SaveCommand brackets the signature and saves it. The constructor only sets the display name, so
 * nothing loads until Refsher is called, and HotelSign stays null until then. Errors in loading or
 * saving are shown through CustomShowMessage and are not rethrown.
 */
using Common;
using Common.Command;
using Common.Event;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model;
using Model.CreateSmsQueueService;
using Model.ServiceConnect;
using Model.SmsService;
using Model.UserModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SmsManagement.ViewModel
{
    /// <summary>
    /// 短信首页控制器
    /// </summary>
    public class SmaMainPageViewModel : BaseViewModel
    {
        #region 字段属性
        /// <summary>
        /// 保存命令
        /// </summary>
        private ICommand _saveCommand;

        /// <summary>
        /// 昨日发送量
        /// </summary>
        private int _yesterdayCount;

        /// <summary>
        /// 当月发送量
        /// </summary>
        private int _monthCount;

        /// <summary>
        /// 累计发送量
        /// </summary>
        private int _allCount;
        /// <summary>
        /// 发送队列数据
        /// </summary>
        private ObservableCollection<TSQueue> _tsQueueObc;
        /// <summary>
        /// 短信查询实体
        /// </summary>
        private TSInfo _tsInfo;
        /// <summary>
        /// 短信签名
        /// </summary>
        private THHotel _hotelSign;
        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public SmaMainPageViewModel()
        {
            #region 初始化数据
            // Nothing else happens on construction; Refsher loads the data.
            this.DisPlayName = "首页";
            #endregion
        }
        #endregion

        #region 方法
        /// <summary>
        /// 刷新主页数据
        /// </summary>
        public void Refsher()
        {
            // Both loads share one try block. If GetSmsId throws, HotelSign is not reloaded
            // either, and the notice shows Constants.SMSNOT.
            try
            {
                this.TsInfo = CreateSmsQueueConnect.GetSmsId();
                this.HotelSign = SmsConnect.SeachHotelSign(new THHotel());
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                EventHandlerArgs item = new EventHandlerArgs();
                item.Message = Constants.SMSNOT;
                eventhandler(null, item);
            }

            // TsInfo is null when the server returned none, or when GetSmsId threw before the
            // first successful load. In that case a local TSInfo gives the view an object to bind
            // to, and no queue figures are loaded.
            if (this.TsInfo == null)
            {
                this.TsInfo = new TSInfo();
                this.TsInfo._id = Constants.SMSNOT;
                this.TsInfo._msgAmount = "0";
            }
            else
            {
                // The _id returned by the server is replaced by Constants.SMSYES, and the counts
                // below are computed only in this branch.
                this.TsInfo._id = Constants.SMSYES;
                // Passes null paging; all three counts are taken from the rows in the returned
                // list.
                DataPage<TSQueue> tsQueue = SmsConnect.SearchSQueue(new TSQueue { _status = 1 }, null);
                this.TsQueueObc = tsQueue.List;
                // The time comes from HotelConnect, not the local clock. For example, on the first
                // day of a month, entries created the day before count toward YesterdayCount but
                // not MonthCount. AllCount is simply the number of rows.
                DateTime now = HotelConnect.GetDateTime();
                //昨日
                this.YesterdayCount = this.TsQueueObc.Where(tsQueue1 => tsQueue1._createtime.Value.Date == now.AddDays(-1).Date).Count();
                //当月
                this.MonthCount = this.TsQueueObc.Where(tsQueue1 => tsQueue1._createtime.Value.Year == now.Year && tsQueue1._createtime.Value.Month == now.Month).Count();
                //累计
                this.AllCount = this.TsQueueObc.Select(tsQueue1 => tsQueue1).Count();
            }

        }
        #endregion

        #region 命令属性和方法
        /// <summary>
        /// 保存命令
        /// </summary>
        public ICommand SaveCommand
        {
            get 
            {
                if (this._saveCommand == null)
                {
                    // Built once and cached; IsSave returns true, so the command can always run.
                    this._saveCommand = new RelayCommand(
                        param => this.ExcuteSaveCommand(),
                        param => this.IsSave);
                }
                return this._saveCommand;
            }
        }
        /// <summary>
        /// 添加按钮的是否启用
        /// </summary>
        public bool IsSave
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// 执行保存命命令
        /// </summary>
        private void ExcuteSaveCommand()
        {
            // Needs HotelSign set by Refsher; otherwise the property access throws, and the catch
            // shows Constants.SMSF.
            try
            {
                //如果是注册时填写的签名
                if (string.IsNullOrWhiteSpace(this.HotelSign._sms_sign))
                {
                    // An empty or whitespace signature falls back to the hotel name inside 【】
                    // brackets.
                    this.HotelSign._sms_sign = "【" + this.HotelSign._name + "】";
                }
                // The two checks add whichever bracket is missing: "Sample" and "【Sample" both
                // become "【Sample】", and an already bracketed value stays the same.
                if (!this.HotelSign._sms_sign.StartsWith("【"))
                {
                    this.HotelSign._sms_sign = "【" + this.HotelSign._sms_sign;
                }
                if (!this.HotelSign._sms_sign.EndsWith("】"))
                {
                    this.HotelSign._sms_sign = this.HotelSign._sms_sign + "】";
                }
                // HotelSign is edited in place before this call, so the bound object keeps the
                // bracketed text even when the update fails.
                bool result = SmsConnect.UpdateHotelSign(this.HotelSign);
                // A false result and an exception both end with Constants.SMSF.
                if (result == true)
                {
                    
                    CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs item = new EventHandlerArgs();
                    item.Message = Constants.SUCCESS;
                    eventhandler(null, item);
                }
                else
                {
                    CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                    EventHandlerArgs item = new EventHandlerArgs();
                    item.Message = Constants.SMSF;
                    eventhandler(null, item);
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessageEventHandler eventhandler = CustomShowMessage.ShowMessage;
                EventHandlerArgs item = new EventHandlerArgs();
                item.Message = Constants.SMSF;    
                eventhandler(null, item);
            }
        }

        #endregion

        #region 属性方法
        /// <summary>
        /// 昨日发送量
        /// </summary>
        public int YesterdayCount
        {
            get { return _yesterdayCount; }
            set
            {
                _yesterdayCount = value;
                RaisePropertyChanged("YesterdayCount");
            }
        }

        /// <summary>
        /// 当月发送量
        /// </summary>
        public int MonthCount
        {
            get { return _monthCount; }
            set
            {
                _monthCount = value;
                RaisePropertyChanged("MonthCount");
            }
        }

        /// <summary>
        /// 累计发送量
        /// </summary>
        public int AllCount
        {
            get { return _allCount; }
            set
            {
                _allCount = value;
                RaisePropertyChanged("AllCount");
            }
        }

        /// <summary>
        /// 发送队列数据
        /// </summary>
        public ObservableCollection<TSQueue> TsQueueObc
        {
            get
            {
                // Never returns null; an empty collection is created until Refsher assigns the
                // queue rows.
                if (this._tsQueueObc == null)
                {
                    this._tsQueueObc = new ObservableCollection<TSQueue>();
                }
                return this._tsQueueObc;
            }
            set
            {
                this._tsQueueObc = value;
                this.RaisePropertyChanged("TsQueueObc");
            }
        }

        /// <summary>
        /// 短信查询实体
        /// </summary>
        public TSInfo TsInfo
        {
            // Stays null until Refsher runs.
            get { return this._tsInfo; }
            set
            {
                this._tsInfo = value;
                this.RaisePropertyChanged("TsInfo");
            }
        }
        /// <summary>
        /// 短信签名
        /// </summary>
        public THHotel HotelSign
        {
            get { return this._hotelSign; }
            set
            {
                this._hotelSign = value;
                this.RaisePropertyChanged("HotelSign");
            }
        }
        #endregion
    }
}
