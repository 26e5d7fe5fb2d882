using System.Collections.Generic;

namespace Model.HotelService
{
    public partial class BasePrintModelS
    {
        public string PrintTime
        {
            get { return _print_time; }
            set { _print_time = value; }
        }
    }

    public partial class RefundPrintModelS
    {
        public List<string> ServiceGuides
        {
            get { return _service_guides; }
            set { _service_guides = value; }
        }
    }
}
