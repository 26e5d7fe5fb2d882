/*
 * Edits per-room-type prices for one special plan identified by SelectZCode, which filters stored
 * TRSpecialRoomPrice records by _plan_code. Refresh builds one RoomPriceModel per room type, from
 * the stored price or, when none exists, from room-type defaults. Save submits the list through
 * RoomConnect and on success raises NotfityViewEvent keyed "specialSetting" so a subscriber can
 * close the window. SelectZCode has to be assigned before Refresh.
 */
using System;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace CheckInStandard.ViewModel
{
    using Common.Command;
    using Common.Event;
    using Common.ViewModelBase;
    using System.Collections.ObjectModel;
    using Common.ShowWindow;
    using Model.RoomService;
    using Common;
    using Model.ServiceConnect;
    using Model.RoomModels;
    using System.Linq;
    public class SpecialSettingVm : BaseViewModel
    {

        public void Refresh()
        {
            var roomTypes = RoomConnect.SearchRRoomType(new TRRoomType());
            // All plan prices come back in one query and are paired with room types in memory. The
            // first record whose _room_code equals the type code wins, and types with no record
            // fall back to defaults.
            var roomPrices = RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice() { _plan_code = SelectZCode });
            // Clearing and refilling keeps the same collection instance, so the view updates
            // through item notifications.
            SpecialRoomPriceModelList.Clear();
            foreach (var roomType in roomTypes)
            {
                var model = new RoomPriceModel();
                model.RoomTypeCode = roomType._room_type_code;
                model.RoomTypeName = roomType._room_type_title;
                var roomPrice = roomPrices.FirstOrDefault(x => x._room_code == roomType._room_type_code);
                // Defaults: FullPrice and AddTopMoney take _individual_price, StartPrice takes
                // half of it (300 gives 150), AddUnitTimePrice takes _hours_price, and the deposit
                // comes from RoomPriceModel.GetAdvanceRoomFee; Id stays null. A null
                // _individual_price or _hours_price makes .Value throw.
                if (roomPrice == null)
                {
                    model.Code = this.SelectZCode;
                    model.FullPrice = roomType._individual_price.Value;
                    model.StartPrice = roomType._individual_price.Value * (decimal)0.5;
                    model.AddUnitTimePrice = roomType._hours_price.Value;
                    model.AddTopMoney = roomType._individual_price.Value;
                    model.AdvanceRoomFee = RoomPriceModel.GetAdvanceRoomFee(roomType._individual_price.Value);
                    model.Id = null;

                }
                else
                {
                    // Values come from the stored record, including its Id, hotel code and
                    // modification time; _full_price fills FullPrice here as _price does in the
                    // hourly list.
                    model.Code = roomPrice._plan_code;
                    model.FullPrice = roomPrice._full_price.Value;
                    model.StartPrice = roomPrice._start_price.Value;
                    model.AddUnitTimePrice = roomPrice._add_unit_time_price.Value;
                    model.AddTopMoney = roomPrice._add_top_money.Value;
                    model.AdvanceRoomFee = roomPrice._deposit.Value;
                    model.Id = roomPrice._id.Value;
                    model.HotelCode = roomPrice._hotel_code;
                    model.LastModTime = roomPrice._last_mod_time.Value;
                    model.Remark = roomPrice._remark;
                }
                SpecialRoomPriceModelList.Add(model);
            }
        }

        //删除
        public System.Windows.Input.ICommand DelCommand
        {
            get
            {
                return new DelegateCommand<HourSettingClient>(this.ExcuteDelCommand);
            }
        }

        void ExcuteDelCommand(HourSettingClient obj)
        {
            // Raises NotfityViewEvent with "specialSetting" without saving; the argument has no
            // effect.
            this.OnNotfityViewEvent(new ShowEventArgs("specialSetting"));
        }

        //保存
        void Save()
        {
            try
            {
                string ret = RoomConnect.SaveRSpecialRoomPrice(SpecialRoomPriceModelList);
                // If the service returns null, Equals throws, and the catch rethrows, so no
                // message is shown for that case.
                if (ret.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR0 });
                    return;
                }
                else if (ret.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.ERROR2 });
                    return;
                }
                else
                {
                    // Any result other than ERROR0 or ERROR2 is taken as success.
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Constants.SUCCESS });
                    this.OnNotfityViewEvent(new ShowEventArgs("specialSetting"));

                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        private RelayCommand _saveCommand;

        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand((param) => this.Save(), param => this.CanSave));
            }
        }

        /// <summary>
        /// 房间净卖标准Code
        /// </summary>
        public string SelectZCode { get; set; }

        public bool CanSave
        {
            get { return true; }
        }

        public ObservableCollection<RoomPriceModel> SpecialRoomPriceModelList
        {
            get
            {
                return _SpecialRoomPriceModelList;
            }
            set
            {
                _SpecialRoomPriceModelList = value;
                this.RaisePropertyChanged("SpecialRoomPriceModelList");
            }
        }

        private ObservableCollection<RoomPriceModel> _SpecialRoomPriceModelList = new ObservableCollection<RoomPriceModel>();
    }
}
