/*
 * Backs a form that adds or edits a room type. Bound properties hold the input, and Save runs
 * CheckAllInputData, then copies the values into a TRRoomType and sends it through
 * RoomConnect.UpdateorAddRRoomType. IsAddFlag picks the mode. In add mode a new room type code is
 * fetched with WareHouseConnect.GetSerialNo. In edit mode the existing _id is sent instead. A
 * successful save and Cancel both call OnNotfityViewEvent(null), so the view hears the same signal
 * either way.
 */
using Common;
using Common.Command;
using Constants = Common.Constants;
using Common.Event;
using Common.ViewModelBase;
using MessageManagement;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.Unity;
using Model;
using Model.RoomService;
using Model.ServiceConnect;
using Model.SysSetService;
using System;
using System.Windows;
using System.Windows.Input;

namespace RoomManager.ViewModel
{
   /// <summary>
   /// Most properties carry a leading underscore so they match the TRRoomType members that Save
   /// fills. Each one raises change notification under that exact string, so bindings must use
   /// those names.
   /// </summary>
   public class AddRoomTypeViewModel : BaseViewModel
    {
        IUnityContainer _unity;
        public AddRoomTypeViewModel(IUnityContainer unity)
        {
            this._unity = unity;
        }
        RelayCommand _savecommand = null;
        public ICommand SaveCommand
        {
            get
            {
                // The command is built on first read and cached, so every binding to SaveCommand
                // gets the same instance.
                if (_savecommand == null)
                {
                    // The command parameter is ignored. Save reads only this view model's own
                    // properties.
                    _savecommand = new RelayCommand(param => this.Save());
                }
                return _savecommand;
            }
        }
        RelayCommand _cancelcommand = null;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelcommand == null)
                {
                    // Built once, like SaveCommand. Executing it never contacts the server.
                    _cancelcommand = new RelayCommand(param => this.Cancel());
                }
                return _cancelcommand;
            }
        }

        /// <summary>
        /// 判断是新增还是修改，标识
        /// </summary>
        private bool _isaddflag;
        /// <summary>
        /// Set this before Save runs. True requests a fresh code and leaves _id unset. False sends
        /// _id so the existing record is targeted.
        /// </summary>
        public bool IsAddFlag
        {
            get { return _isaddflag; }
            // The notification name is a literal string, so renaming the property without changing
            // the string would silently break bindings.
            set { _isaddflag = value; RaisePropertyChanged("IsAddFlag"); }
        }

        private decimal? _agreement_priceField;
        /// <remarks/>
        /// 协议价格
        /// </remarks>
        public decimal? _agreement_price
        {
            get { return this._agreement_priceField; }
            set { this._agreement_priceField = value; RaisePropertyChanged("_agreement_price"); }
        }


        private int? _check_in_numField;
        /// <remarks/>
        /// 可入住人数
        /// </remarks>
        public int? _check_in_num
        {
            get { return this._check_in_numField; }
            set { this._check_in_numField = value; RaisePropertyChanged("_check_in_num"); }
        }


        private decimal? _first_depositField;
        /// <remarks/>
        /// 首日押金
        /// </remarks>
        public decimal? _first_deposit
        {
            get { return this._first_depositField; }
            set { this._first_depositField = value; RaisePropertyChanged("_first_deposit"); }
        }


        private decimal? _hours_priceField;
        /// <remarks/>
        /// 小时价格
        /// </remarks>
        public decimal? _hours_price
        {
            get { return this._hours_priceField; }
            set { this._hours_priceField = value; RaisePropertyChanged("_hours_price"); }
        }


        /// <summary>
        /// Save reads this only when IsAddFlag is false.
        /// </summary>
        private long? _idField;
        /// <remarks/>
        /// 主键
        /// </remarks>
        public long? _id
        {
            get { return this._idField; }
            set { this._idField = value; RaisePropertyChanged("_id"); }
        }


        private decimal? _individual_priceField;
        /// <remarks/>
        /// 散客价格
        /// </remarks>
        public decimal? _individual_price
        {
            get { return this._individual_priceField; }
            set { this._individual_priceField = value; RaisePropertyChanged("_individual_price"); }
        }


        /// <summary>
        /// Save does not copy this value into the record it sends.
        /// </summary>
        private string _informationField;
        /// <remarks/>
        /// 房间名称
        /// </remarks>
        public string _information
        {
            get { return this._informationField; }
            set { this._informationField = value; RaisePropertyChanged("_information"); }
        }


        private decimal? _market_priceField;
        /// <remarks/>
        /// 挂牌价格
        /// </remarks>
        public decimal? _market_price
        {
            get { return this._market_priceField; }
            set { this._market_priceField = value; RaisePropertyChanged("_market_price"); }
        }


        private decimal? _mediation_priceField;
        /// <remarks/>
        /// 中介价格
        /// </remarks>
        public decimal? _mediation_price
        {
            get { return this._mediation_priceField; }
            set { this._mediation_priceField = value; RaisePropertyChanged("_mediation_price"); }
        }


        private decimal? _members_priceField;
        /// <remarks/>
        /// 会员价格
        /// </remarks>
        public decimal? _members_price
        {
            get { return this._members_priceField; }
            set { this._members_priceField = value; RaisePropertyChanged("_members_price"); }
        }


        /// <summary>
        /// Unlike the other prices, this is not validated. Save sends it as a string: null stays
        /// null, and 50.00m becomes "50.00" formatted in the current culture.
        /// </summary>
        private decimal? _next_depositField;
        /// <remarks/>
        /// 次日起押金
        /// </remarks>
        public decimal? _next_deposit
        {
            get { return this._next_depositField; }
            set { this._next_depositField = value; RaisePropertyChanged("_next_deposit"); }
        }


        /// <summary>
        /// Neither this nor _reservation or _remark is checked. Save passes each as is, including
        /// null.
        /// </summary>
        private int? _over_reserve_numField;
        /// <remarks/>
        /// 超订数
        /// </remarks>
        public int? _over_reserve_num
        {
            get { return this._over_reserve_numField; }
            set { this._over_reserve_numField = value; RaisePropertyChanged("_over_reserve_num"); }
        }


        private string _remarkField;
        /// <remarks/>
        /// 备注
        /// </remarks>
        public string _remark
        {
            get { return this._remarkField; }
            set { this._remarkField = value; RaisePropertyChanged("_remark"); }
        }


        private int? _reservationField;
        /// <remarks/>
        /// 预定数
        /// </remarks>
        public int? _reservation
        {
            get { return this._reservationField; }
            set { this._reservationField = value; RaisePropertyChanged("_reservation"); }
        }


        /// <summary>
        /// Save never reads this property. In add mode the code sent comes from GetSerialNo
        /// instead.
        /// </summary>
        private string _room_type_codeField;
        /// <remarks/>
        /// 房型编码，新增时由系统生成
        /// </remarks>
        public string _room_type_code
        {
            get { return this._room_type_codeField; }
            set { this._room_type_codeField = value; RaisePropertyChanged("_room_type_code"); }
        }


        private string _room_type_titleField;
        /// <remarks/>
        /// 房型名称
        /// </remarks>
        public string _room_type_title
        {
            get { return this._room_type_titleField; }
            set { this._room_type_titleField = value; RaisePropertyChanged("_room_type_title"); }
        }



        /// <summary>
        /// 保存房型
        /// </summary>
        public void Save()
        {
            // Validation runs before any server call. A non-empty result is the first rule that
            // failed, and the save stops there.
            string info = CheckAllInputData();
            if (!string.IsNullOrWhiteSpace(info))
            {
                // Messages go through the static ShowMessage handler with a null sender. The text
                // is the validation message or a Constants value.
                CustomShowMessage.ShowMessageEventHandler del = CustomShowMessage.ShowMessage;
                del(null, new EventHandlerArgs() { Message = info });
                return;
            }

            // Only the fields listed here are copied. Mode-specific fields are added below,
            // depending on IsAddFlag.
            TRRoomType room = new TRRoomType()
            {    _room_type_title = this._room_type_title,
                _check_in_num =this._check_in_num,
                _first_deposit =   this._first_deposit,
                _next_deposit = this._next_deposit?.ToString(),
                _market_price =this._market_price,
                _individual_price = this._individual_price,
                _agreement_price = this._agreement_price,
                _members_price = this._members_price,
                _mediation_price =this._mediation_price,
                _hours_price =    this._hours_price,
                _over_reserve_num =this._over_reserve_num,
                _reservation =    this._reservation,
                _remark = this._remark
            };
            // A serial number is requested only for new room types, using the Constants.RFX prefix
            // key. Edits keep their code on the server side.
            if (IsAddFlag)
            {
                room._room_type_code = WareHouseConnect.GetSerialNo(Constants.RFX);
            }
            else {
                room._id = this._id;
            }
            // One call handles both add and update. The reply is compared with the error
            // constants, and any other string counts as success.
            string result = RoomConnect.UpdateorAddRRoomType(room);
            // ERROR0 is checked before ERROR2. Each error shows the constant itself as the message
            // and returns before the view is notified.
            if (result.Equals(Constants.ERROR0))
            {
                CustomShowMessage.ShowMessageEventHandler del = CustomShowMessage.ShowMessage;
                del(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
                return;
            }
            else if (result.Equals(Constants.ERROR2))
            {
                CustomShowMessage.ShowMessageEventHandler del = CustomShowMessage.ShowMessage;
                del(null, new EventHandlerArgs() { Message = Constants.ERROR2 });
                return;
            }
            else
            {
                CustomShowMessage.ShowMessageEventHandler del = CustomShowMessage.ShowMessage;
                del(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
            }
            // This line is reached only after the success message. The view gets the same null
            // notification that Cancel sends.
            this.OnNotfityViewEvent(null);
        }

        /// <summary>
        /// 关闭当前窗体
        /// </summary>
        public void Cancel()
        {
            // Edits typed into the form are dropped, because nothing is sent to RoomConnect.
            this.OnNotfityViewEvent(null);
        }

        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        public string CheckAllInputData()
        {
            // Rules run in a fixed order: title, guest count, first-day deposit, then market,
            // walk-in, agreement, member, agent and hourly price. Only the first failure is
            // reported. For example, with title "Deluxe" and _check_in_num 0, the guest-count
            // message is returned and no price is examined.
            string result = string.Empty;
            // Whitespace-only titles are rejected, as well as null or empty ones.
            if (string.IsNullOrWhiteSpace(_room_type_title))
            {
                result = "房型名称为空";
                return result;
            }
            // For a nullable value, null <= 0 is false, so the explicit null test is what rejects
            // an empty field.
            if (_check_in_num == null || _check_in_num <= 0)
            {
                result = "可入住人数不能小于或等于0";
                return result;
            }
            if (_first_deposit == null || _first_deposit <= 0)
            {
                result = "首日押金不能小于或等于0";
                return result;
            }
            if (_market_price == null || _market_price <= 0)
            {
                result = "挂牌价不能小于或等于0";
                return result;
            }
            if (_individual_price == null || _individual_price <= 0)
            {
                result = "散客价不能小于或等于0";
                return result;
            }
            if (_agreement_price == null || _agreement_price <= 0)
            {
                result = "协议价不能小于或等于0";
                return result;
            }
            if (_members_price == null || _members_price <= 0)
            {
                result = "会员价不能小于或等于0";
                return result;
            }
            if (_mediation_price == null || _mediation_price <= 0)
            {
                result = "中介价不能小于或等于0";
                return result;
            }
            if (_hours_price == null || _hours_price <= 0)
            {
                result = "小时价不能小于或等于0";
                return result;
            }           
            // An empty string means every rule passed, which is how Save tells success from
            // failure.
            return result;
        }
    }
}
