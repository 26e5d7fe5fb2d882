using System.Windows.Media;
using Common.ViewModelBase;

namespace Reception.ViewModel
{
    /// <summary>
    /// 报表类别: common reports, single-hotel reports, group reports.
    /// </summary>
    public enum RptCategory
    {
        Common,
        Hotel,
        Group
    }

    /// <summary>
    /// 报表分组 of the report centre.
    /// </summary>
    public enum RptType
    {
        Business,
        Shift,
        Analysis,
        Order,
        Goods,
        Uint,
        Medi,
        Member,
        Account,
        Seal
    }

    /// <summary>
    /// 报表中心的一个报表磁贴
    /// </summary>
    public class ReportModel : NotificationChanged
    {
        public RptCategory RptCategory { get; set; }

        public RptType RptType { get; set; }

        /// <summary>The report layout file; null where the report opens by name.</summary>
        public string RdlxName { get; set; }

        public string RptDesc { get; set; }

        public string RptCode { get; set; }

        public string RptName { get; set; }

        /// <summary>The tile's shape.</summary>
        public string PathData { get; set; }

        private Brush _pathFillBrush;

        /// <summary>The tile's fill; search hits are drawn in another colour.</summary>
        public Brush PathFillBrush
        {
            get { return _pathFillBrush; }
            set { _pathFillBrush = value; RaisePropertyChanged("PathFillBrush"); }
        }
    }
}
