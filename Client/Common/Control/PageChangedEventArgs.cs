/*
 * Carries the page number DataPager moved to, fixed at construction because the setter is private.
 */
using System;

namespace Common.Control
{
    /// <summary>
    /// 翻页参数
    /// </summary>
    public class PageChangedEventArgs : EventArgs
    {
        public PageChangedEventArgs(int currentPageIndex)
        {
            CurrentPageIndex = currentPageIndex;
        }

        /// <summary>
        /// 新的当前页（从 1 开始）
        /// </summary>
        public int CurrentPageIndex { get; private set; }
    }
}
