/*
 * Routes user-facing messages through a replaceable static delegate. By default it posts a message
 * box onto the WPF application's dispatcher, so any thread may call it. When no WPF application is
 * running, the message is dropped.
 */
using System;

namespace Common.Event
{
    /// <summary>
    /// 提示消息参数
    /// </summary>
    public class EventHandlerArgs : EventArgs
    {
        /// <summary>
        /// 提示内容
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// 全局提示消息：默认以消息框显示，界面壳可替换 ShowMessage
    /// </summary>
    public class CustomShowMessage
    {
        public delegate void ShowMessageEventHandler(object sender, EventHandlerArgs e);

        public static ShowMessageEventHandler ShowMessage = ShowInMessageBox;

        private static void ShowInMessageBox(object sender, EventHandlerArgs e)
        {
            System.Windows.Application app = System.Windows.Application.Current;
            if (app == null)
            {
                return;
            }
            // BeginInvoke queues the box and returns at once, so the caller is not blocked waiting
            // for the user.
            app.Dispatcher.BeginInvoke(new Action(() => System.Windows.MessageBox.Show(e.Message, Constants.TOOLTIPTITLE)));
        }
    }
}
