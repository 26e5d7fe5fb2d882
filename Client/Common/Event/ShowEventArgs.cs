/*
 * Event arguments carrying one string that identifies which window a show, close or refresh
 * notification concerns.
 */
using System;

namespace Common.Event
{
    /// <summary>
    /// 窗体显示、关闭、刷新通知的参数
    /// </summary>
    public class ShowEventArgs : EventArgs
    {
        public ShowEventArgs(string disPlayName)
        {
            DisPlayName = disPlayName;
        }

        /// <summary>
        /// 窗体标识
        /// </summary>
        public string DisPlayName { get; set; }
    }
}
