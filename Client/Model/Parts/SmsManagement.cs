// What the SmsManagement part needs of Model beyond the generated service references.
namespace Model.SmsService
{
    public partial class TSTemplet
    {
        /// <summary>Whether the event's SMS is sent (1) or held (0), under the name the part reads (the wire field is _is_send).</summary>
        public int? _issend
        {
            get { return _is_send; }
            set { _is_send = value; }
        }

        /// <summary>The business event's name as the settings list shows it (not sent).</summary>
        public string _templettype { get; set; }
    }
}
