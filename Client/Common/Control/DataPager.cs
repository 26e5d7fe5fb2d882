/*
 * Builds a four-button pager in code. Each button computes a target page when clicked, and GoTo
 * clamps it into 1..PageCount, stores it in PageIndex, then raises PageChanged and afterwards runs
 * PageChangedCommand. A change to PageIndex, PageSize or TotalCount, whether from code or a
 * binding, only refreshes the info text through OnPagingChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common.Control
{
    /// <summary>
    /// 分页条：首页、上一页、下一页、末页。用户翻页时触发 PageChanged 并执行 PageChangedCommand；
    /// 代码设置 PageIndex 不触发事件。
    /// </summary>
    public class DataPager : UserControl
    {
        /// <summary>
        /// Defaults to 1, the first page.
        /// </summary>
        public static readonly DependencyProperty PageIndexProperty =
            DependencyProperty.Register("PageIndex", typeof(int), typeof(DataPager), new PropertyMetadata(1, OnPagingChanged));

        /// <summary>
        /// Defaults to Constants.Pagesize, which is 20.
        /// </summary>
        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register("PageSize", typeof(int), typeof(DataPager), new PropertyMetadata(Constants.Pagesize, OnPagingChanged));

        /// <summary>
        /// Defaults to 0, which PageCount still reports as one page.
        /// </summary>
        public static readonly DependencyProperty TotalCountProperty =
            DependencyProperty.Register("TotalCount", typeof(int), typeof(DataPager), new PropertyMetadata(0, OnPagingChanged));

        /// <summary>
        /// 翻页时以新页码为参数执行的命令
        /// </summary>
        public static readonly DependencyProperty PageChangedCommandProperty =
            DependencyProperty.Register("PageChangedCommand", typeof(ICommand), typeof(DataPager));

        public event EventHandler<PageChangedEventArgs> PageChanged;

        /// <summary>
        /// Created as a field initializer so that UpdateInfo can already write to it inside the
        /// constructor.
        /// </summary>
        private readonly TextBlock _info = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(8, 0, 8, 0) };

        public DataPager()
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            panel.Children.Add(MakeButton("首页", () => 1));
            // The lambdas read PageIndex at click time. On page 1, "上一页" targets 0, GoTo clamps
            // that to 1, and nothing fires.
            panel.Children.Add(MakeButton("上一页", () => PageIndex - 1));
            panel.Children.Add(_info);
            panel.Children.Add(MakeButton("下一页", () => PageIndex + 1));
            panel.Children.Add(MakeButton("末页", () => PageCount));
            Content = panel;
            // 视图未设 TotalCount 时，按数据上下文的 Page（各界面存放查询结果处）计数。
            SetBinding(TotalCountProperty, "Page.PageUtil._totalCount");
            UpdateInfo();
        }

        /// <summary>
        /// 当前页（从 1 开始）
        /// </summary>
        public int PageIndex
        {
            get { return (int)GetValue(PageIndexProperty); }
            set { SetValue(PageIndexProperty, value); }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        /// <summary>
        /// 记录总数
        /// </summary>
        public int TotalCount
        {
            get { return (int)GetValue(TotalCountProperty); }
            set { SetValue(TotalCountProperty, value); }
        }

        public ICommand PageChangedCommand
        {
            get { return (ICommand)GetValue(PageChangedCommandProperty); }
            set { SetValue(PageChangedCommandProperty, value); }
        }

        public int PageCount
        {
            // Ceiling division. With TotalCount 41 and PageSize 20, (41 + 19) / 20 gives 3; with
            // TotalCount 0 the result 0 is raised to 1, and a non-positive PageSize also gives 1.
            get { return PageSize <= 0 ? 1 : Math.Max(1, (TotalCount + PageSize - 1) / PageSize); }
        }

        private Button MakeButton(string text, Func<int> target)
        {
            Button button = new Button { Content = text, Margin = new Thickness(2), Padding = new Thickness(6, 0, 6, 0) };
            button.Click += (s, e) => GoTo(target());
            return button;
        }

        private void GoTo(int index)
        {
            index = Math.Max(1, Math.Min(index, PageCount));
            if (index == PageIndex)
            {
                return;
            }
            // PageIndex is set before any notification, so handlers and the command already see
            // the new page.
            PageIndex = index;
            EventHandler<PageChangedEventArgs> handler = PageChanged;
            if (handler != null)
            {
                handler(this, new PageChangedEventArgs(index));
            }
            ICommand command = PageChangedCommand;
            // The command is checked with the same page number and skipped if CanExecute refuses,
            // although PageChanged has already been raised by then.
            if (command != null && command.CanExecute(index))
            {
                command.Execute(index);
            }
        }

        private static void OnPagingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataPager)d).UpdateInfo();
        }

        private void UpdateInfo()
        {
            // For example, PageIndex 2, PageSize 20 and TotalCount 41 show "第 2/3 页，共 41 条".
            _info.Text = string.Format("第 {0}/{1} 页，共 {2} 条", PageIndex, PageCount, TotalCount);
        }
    }
}
