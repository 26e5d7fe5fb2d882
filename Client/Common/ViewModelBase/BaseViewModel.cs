/*
 * Base class for page view models. It raises change notifications for status, owning module, busy
 * flag, busy text and error tip, and turns CloseCommand into a RequestClose event. It also gives
 * derived classes protected methods that invoke the open-window, close-window and notify-view
 * delegates. Dispose only forwards to the virtual OnDispose, which is empty here, so any cleanup
 * belongs in an override.
 */
using System;
using System.Windows.Input;
using Model;
using System.Windows;
using Common.Event;
using Common.Command;
using Model.UserModels;
using Model.HotelModels;
using Model.ServiceConnect;
using Model.UserService;

namespace Common.ViewModelBase
{
    /// <summary>
    /// 页面ViewModel 基类
    /// </summary>
    public class BaseViewModel : NotificationChanged, IDisposable
    {
        #region 固定属性

        /// <summary>
        /// 操作状态
        /// </summary>
        private ViewModelStatus _Status;

        /// <summary>
        /// 操作状态
        /// </summary>
        public ViewModelStatus Status
        {
            get { return _Status; }
            // Status raises a notification on every set, even when the value is unchanged, unlike
            // IsBusy, which raises one only on a real change.
            set
            {
                _Status = value;
                // The name passed here matches the property name, so bindings that listen for
                // "Status" refresh.
                this.RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// 所属模块
        /// </summary>
        private string _BelongModule;

        /// <summary>
        /// 所属模块
        /// </summary>
        public string BelongModule
        {
            get
            {
                return _BelongModule;
            }
            set
            {
                _BelongModule = value;
                this.RaisePropertyChanged("BelongModule");
            }
        }

        /// <summary>
        /// 是否繁忙
        /// </summary>
        private Boolean _IsBusy;

        /// <summary>
        /// 是否繁忙
        /// </summary>
        public Boolean IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                // Skipping equal values avoids repeated notifications when the busy flag is set to
                // the state it already has.
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    this.RaisePropertyChanged("IsBusy");
                }
            }
        }
        /// <summary>
        /// 提示语句
        /// </summary>
        private string _BusyContent = Constants.TOOLTIPSLEEP;

        /// <summary>
        /// 提示语句
        /// 若有加载效果此处必须修改，不能为空
        /// 若没有请使用空格
        /// </summary>
        public string BusyContent
        {
            // The backing field starts as Constants.TOOLTIPSLEEP, so this getter returns that text
            // until a value is assigned.
            get
            {
                return _BusyContent;
            }
            set
            {
                _BusyContent = value;
                this.RaisePropertyChanged("BusyContent");
            }
        }
        /// <summary>
        /// 显示名字
        /// </summary>
        public string DisPlayName { get; set; }
        /// <summary>
        /// 关闭命令
        /// </summary>
        private RelayCommand _closeCommand;

        /// <summary>
        /// 关闭命令
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // The command is created on first read and then reused; it ignores its parameter,
                // and every execution goes through OnRequestClose.
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(param => this.OnRequestClose());
                return _closeCommand;
            }
        }

        /// <summary>
        /// 请求关闭命令
        /// </summary>
        public event EventHandler RequestClose;

        /// <summary>
        /// 执行请求关闭命令
        /// </summary>
        private void OnRequestClose()
        {
            // Copying the delegate to a local before the null check means a handler removed on
            // another thread between the check and the call cannot cause a null reference.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                // With no subscriber, the close request is dropped without any error.
                handler(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 错误提示
        /// </summary>
        private string _errorTip;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string ErrorTip
        {
            get { return _errorTip; }
            set
            {
                _errorTip = value;
                this.RaisePropertyChanged("ErrorTip");
            }
        }
        #endregion
        #region 事件
        /// <summary>
        /// 显示窗体
        /// </summary>
        public EventHandler<ShowEventArgs> OpenWindowEvent;

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public EventHandler<ShowEventArgs> CloseWindowEvent;

        /// <summary>
        /// 通知界面更改
        /// </summary>
        public EventHandler<ShowEventArgs> NotfityViewEvent;
        #endregion

        #region IDisposable 成员

        /// <summary>
        /// 单类释放对象
        /// </summary>
        public void Dispose()
        {
            // Dispose does no cleanup of its own; callers that hold the object as IDisposable
            // reach the derived OnDispose override through it.
            this.OnDispose();
        }

        /// <summary>
        /// 单类释放对象
        /// </summary>
        public virtual void OnDispose()
        {
        }

        #endregion
        #region  委托

        /// <summary>
        /// 显示窗口
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnNotfityOpenWindowEvent(ShowEventArgs args)
        {
            // OpenWindowEvent, CloseWindowEvent and NotfityViewEvent are public delegate fields
            // rather than events, so outside code can replace them with = as well as combine them
            // with +=. The copy is read once and invoked with this view model as sender.
            EventHandler<ShowEventArgs> handler = this.OpenWindowEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnNotfityCloseWindowEvent(ShowEventArgs args)
        {
            // The method is virtual, so a derived class can change or suppress the close-window
            // notification before it reaches the handlers.
            EventHandler<ShowEventArgs> handler = this.CloseWindowEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        /// <summary>
        /// 通知界面更改
        /// </summary>
        /// <param name="args"></param>
        protected virtual void OnNotfityViewEvent(ShowEventArgs args)
        {
            // The same args object is passed to every handler unchanged, so handlers and the
            // raising code share one instance.
            EventHandler<ShowEventArgs> handler = this.NotfityViewEvent;
            if (handler != null)
            {
                handler(this, args);
            }
        }
        #endregion
    }
}
