/*
 * Base class for bindable view models. A subclass calls RaisePropertyChanged with the property
 * name after changing a value, so bound views read it again.
 */
using System.ComponentModel;

namespace Common.ViewModelBase
{
    /// <summary>
    /// 属性更改通知基类
    /// </summary>
    public class NotificationChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 通知绑定属性已更改
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
