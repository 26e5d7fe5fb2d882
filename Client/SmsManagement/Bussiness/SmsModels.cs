using System;
using Model;
using Model.SmsService;

namespace SmsManagement.Bussiness
{
    /// <summary>
    /// The business events that send an SMS; the value is t_s_templet.templet_code (and t_s_queue.templateid),
    /// the name is what the screens list.
    /// </summary>
    public enum TempletType
    {
        增加会员 = 1,
        会员充值 = 2,
        会员消费 = 3,
        宾客入住 = 4,
        会员生日 = 5,
        增加协议单位 = 6,
        协议消费 = 7,
        宾客回访 = 8,
        会员回访 = 9,
        会员支付 = 11,
        宾客预抵 = 12,
        取消预订 = 13
    }

    /// <summary>One business event's template setting with the wording it sends.</summary>
    public class Templet : ModelsBase
    {
        private TSTemplet _tsTemplet;
        public TSTemplet TsTemplet
        {
            get { return _tsTemplet; }
            set { _tsTemplet = value; RaisePropertyChanged("TsTemplet"); }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set { _content = value; RaisePropertyChanged("Content"); }
        }
    }

    /// <summary>A wording of a business event's SMS with the event's name.</summary>
    public class TempletContent : ModelsBase
    {
        private TSTempletcontent _tsTempletcontent;
        public TSTempletcontent TsTempletcontent
        {
            get { return _tsTempletcontent; }
            set { _tsTempletcontent = value; RaisePropertyChanged("TsTempletcontent"); }
        }

        private string _templetName;
        public string TempletName
        {
            get { return _templetName; }
            set { _templetName = value; RaisePropertyChanged("TempletName"); }
        }
    }

    /// <summary>A field that a wording may contain, ticked when the wording holds it.</summary>
    public class SmsField : ModelsBase
    {
        private TSField _tsField;
        public TSField TsField
        {
            get { return _tsField; }
            set { _tsField = value; RaisePropertyChanged("TsField"); }
        }

        private bool _isCheck;
        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; RaisePropertyChanged("IsCheck"); }
        }
    }

    /// <summary>A choice of the switch filter: EnableId is t_s_templet.is_send, null for all.</summary>
    public class EnableStatus
    {
        public string EnableName { get; set; }

        public int? EnableId { get; set; }
    }

    /// <summary>A choice of the send-state filter: StatusId is t_s_queue.status, null for all.</summary>
    public class SendStatus
    {
        public string StatusName { get; set; }

        public int? StatusId { get; set; }
    }

    /// <summary>Arguments of the SMS main view model's notice to its owner.</summary>
    public class CustomEventArgs : EventArgs
    {
    }
}
