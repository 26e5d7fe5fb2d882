/*
 * Holds one row of consumption data as nine private fields, each exposed through a get/set
 * property that stores and returns the value with no checks or conversion.
 */
using System;

namespace Reports.ReportModels
{
    /// <summary>
    /// 产品消费子项Model-模糊查询专用
    /// TABLE  TOrderFoodRecord
    /// </summary>
    public class OrderCheckChild
    {
        private string _no;
        /// <summary>
        /// The time and both money fields are nullable, so an unset value reads as null rather than
        /// DateTime.MinValue or 0.
        /// </summary>
        private DateTime? _consume_time;
        private string _businessname;
        private decimal? _consumemoney;
        private string _class_no;
        private string _name;
        private string _room_no;
        private string _Creater;
        private decimal? _jsmoney;

        public string no
        {
            get { return _no; }
            set { _no = value; }
        }

        public DateTime? consume_time
        {
            get { return _consume_time; }
            set { _consume_time = value; }
        }

        public string businessname
        {
            get { return _businessname; }
            set { _businessname = value; }
        }

        /// <summary>
        /// consumemoney and jsmoney are stored separately; nothing here relates or totals them.
        /// </summary>
        public decimal? consumemoney
        {
            get { return _consumemoney; }
            set { _consumemoney = value; }
        }

        public string class_no
        {
            get { return _class_no; }
            set { _class_no = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string room_no
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string Creater
        {
            get { return _Creater; }
            set { _Creater = value; }
        }

        public decimal? jsmoney
        {
            get { return _jsmoney; }
            set { _jsmoney = value; }
        }
    }
}
