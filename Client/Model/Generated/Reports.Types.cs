// Data types of Model.Reports as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.Reports
{
    public partial class JbReports
    {
        public bool Display { get; set; }
    }

    public partial class JtReports
    {
        public bool Display { get; set; }
    }

    public partial class KzReports
    {
        public bool Display { get; set; }
    }

    public partial class Reports
    {
        public Model.Reports.JbReports JbReports { get; set; }

        public Model.Reports.JtReports JtReports { get; set; }

        public Model.Reports.KzReports KzReports { get; set; }

        public Model.Reports.SpReports SpReports { get; set; }

        public Model.Reports.YjReports YjReports { get; set; }

        public Model.Reports.YyReports YyReports { get; set; }

        public Model.Reports.ZjReports ZjReports { get; set; }
    }

    public partial class SpReports
    {
        public bool Display { get; set; }
    }

    public partial class YjReports
    {
        public bool Display { get; set; }
    }

    public partial class YyReports
    {
        public bool Display { get; set; }
    }

    public partial class ZjReports
    {
        public bool Display { get; set; }
    }
}
