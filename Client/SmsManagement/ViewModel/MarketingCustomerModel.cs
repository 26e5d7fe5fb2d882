/*
 * Holds one customer row as bindable properties (id, type, code, name and a color flag); each
 * setter stores the value and raises a change notification under the property's name.
 */
using Model;

namespace SmsManagement.ViewModel
{
    public class MarketingCustomerModel : ModelsBase
    {


        /// <summary>
        /// Id and ColorFlag are nullable, so a row can carry no id or no flag.
        /// </summary>
        private long? _id;
        private string _custormerType;
        private string _customerCode;
        private string _custormerName;
        private int? _colorFlag;

        public long? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                this.RaisePropertyChanged("Id");
            }
        }
       
        public int? ColorFlag
        {
            get { return _colorFlag; }
            set
            {
                _colorFlag = value;
                RaisePropertyChanged("ColorFlag");
            }
        }

        public string CustomerType
        {
            get
            {
                return _custormerType;
            }
            set
            {
                _custormerType = value;
                this.RaisePropertyChanged("CustomerType");
            }
        }

        public string CustomerCode
        {
            get
            {
                return _customerCode;
            }
            set
            {
                _customerCode = value;
                this.RaisePropertyChanged("CustomerCode");
            }
        }

        /// <summary>
        /// The notification name keeps the property's own spelling, CustormerName, so bindings must
        /// use that spelling too.
        /// </summary>
        public string CustormerName
        {
            get
            {
                return _custormerName;
            }
            set
            {
                _custormerName = value;
                this.RaisePropertyChanged("CustormerName");
            }
        }

      
    }
}
