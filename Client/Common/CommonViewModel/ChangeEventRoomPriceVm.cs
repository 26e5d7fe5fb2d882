/*
 * Lets the user switch the event (活动) pricing on one room's order and saves the new event code and
 * price back to the order. The constructor stores the room state model and room number, then
 * Refresh loads the matching order and derives a target type, a customer type code and a customer
 * code from the order's market type. Refresh then queries the events for that order into
 * EventRoomList and preselects the first one. Save relies on the Order, CustomerType and
 * selectCustmeCode that Refresh left behind. After a successful update it shows a message and logs
 * an anomaly record.
 */
#region 引用

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.CommBusiness;
using Common.Event;
using Common.ViewModelBase;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;

#endregion

namespace Common.CommonViewModel
{
    public class ChangeEventRoomPriceVm : BaseViewModel
    {
        #region 字段
        /// <summary>
        /// Set in Refresh to 4, 5, 6 or 8 by market type and sent as _target_type in the event
        /// query.
        /// </summary>
        short targetType=0;
        private string roomno = null;
        /// <summary>
        /// Customer code passed to GetRoomPrice in Save: the member's type for members, otherwise
        /// the archive number; it stays empty for unmatched market types.
        /// </summary>
        private string selectCustmeCode = "";
        /// <summary>
        /// Customer type code "1", "2" or "3" for GetRoomPrice; it stays empty when the market type
        /// matches no case.
        /// </summary>
        private string CustomerType = "";
        public ChangeEventRoomPriceVm(Model.RoomMaxStateModel _maxmodel,String RoomNo)
        {
            _MaxStateModel = _maxmodel;
            roomno = RoomNo;
            // All service queries run during construction, so the lists are filled before any
            // binding reads them.
            Refresh(RoomNo);
        }
        private void Refresh(String RoomNo)
        {

            string archivesNo = null;

            // The order is matched on both the order number from the room state model and the room
            // number passed in.
            Order = UserConnect.SearchUOrder(new TUOrder { _order_no = _MaxStateModel._order_no, _room_no=RoomNo}).FirstOrDefault();
            EventRoomList.Clear();
            // The default event covers today only, from midnight to one second before the next
            // midnight. For example, it runs from 00:00:00 to 23:59:59 of the current date. It is
            // sent inside the query model as _thEventMain.
            THEventMain defaultEvent = new THEventMain()
            {
                _id=-4,
                _start_date=DateTime.Now.Date,
                _end_date=DateTime.Now.AddDays(1).Date.AddSeconds(-1),
                _event_type="2",
                _is_enable=1,
            };
            // Each case fills archivesNo and the codes used later. Any other market type gets
            // target type 8 and leaves archivesNo null and both codes empty.
            switch (Order._market_type)
            {
                    case "会员":
                    archivesNo=Order._member_acc_no;
                        targetType = 4;
                        CustomerType = "1";
                    // For members the price code is the member's type, found by the member account
                    // number, not the account number itself.
                    var customerModel=UserConnect.SearchUMember(new TUMember{_acc_no=archivesNo}).FirstOrDefault();
                    selectCustmeCode= customerModel._member_type;
                    break;

                    
                    case "单位":
                    archivesNo=Order._unit_acc_no;
                        targetType = 5;
                        CustomerType = "2";
                    selectCustmeCode = archivesNo;
                    break;
                    case "中介":
                    archivesNo=Order._medi_code;
                    targetType = 6;
                    CustomerType = "3";
                    selectCustmeCode = archivesNo;
                    break;

                default:
                    targetType = 8;
                    break;
            }
            var thEventMainByRoomTypeModel=new THEventMainByRoomType
            {
                _market_type=Order._market_type,
                _archives_no=archivesNo,
                _room_type_code=Order._room_type_code,
                _standard_type=Order._standard_type,
                _target_type=targetType,
                _thEventMain=defaultEvent
            };
            var eventlist = HotelConnect.SearchTHEventMainList(thEventMainByRoomTypeModel).ToList();
            if (eventlist.Any())
            {
                eventlist.ForEach(x=>{EventRoomList.Add(x);});
            }
            // When no event is found, a placeholder named "无" with an empty event code is added,
            // so SelectEvent is never left null. Save treats that empty code as "no event".
            if(EventRoomList.Count>0)
            {
                SelectEvent = EventRoomList[0];
            }
            else
            {
                EventRoomList.Add(new THEventMain { _event_name="无",_event_code=string.Empty});
                SelectEvent = EventRoomList[0];
            }
        }
        #endregion

        #region 属性绑定

        /// <summary>
        /// 选择的活动属性绑定
        /// </summary>
        private THEventMain selectEvent;
        public THEventMain SelectEvent
        {
            get { return selectEvent; }
            set
            {
                selectEvent = value;
                this.RaisePropertyChanged("SelectEvent");
            }
        }

        /// <summary>
        /// 活动列表属性绑定
        /// </summary>
        private ObservableCollection<THEventMain> _EventRoomList;
        public ObservableCollection<THEventMain> EventRoomList
        {
            get { return _EventRoomList ?? (_EventRoomList = new ObservableCollection<THEventMain>()); }
            set
            {
                _EventRoomList = value;
                RaisePropertyChanged("EventRoomList");
            }
        }

        /// <summary>
        /// 订单
        /// </summary>
        private TUOrder _Order;
        public TUOrder Order
        {
            get { return _Order; }
            set
            {
                _Order = value;
                RaisePropertyChanged("Order");
            }
        }

        /// <summary>
        /// 新修改活动的房间
        /// </summary>
        private Model.RoomMaxStateModel _maxstatemodel;
        public Model.RoomMaxStateModel _MaxStateModel
        {
            get { return _maxstatemodel; }
            set
            {
                _maxstatemodel = value;
                RaisePropertyChanged("_MaxStateModel");
            }
        }
        #endregion

        #region 保存修改

        /// <summary>
        /// 保存更改的活动
        /// </summary>
        private readonly CommEventMain commEventMain = new CommEventMain();
        /// <summary>
        /// Returns true when nothing changed or the update succeeded, and false otherwise. When the
        /// placeholder event (empty code) is chosen, msg stays null, so the failure branch runs and
        /// false is returned.
        /// </summary>
        public bool Save()
        {
            string msg = null;
            RoomPriceModelNew RoomPriceModel = new RoomPriceModelNew();
            if (SelectEvent._event_code != Order._activity_code)
            {
                if (SelectEvent._event_code != string.Empty)
                {
                    List<THEventRoomPrice> hg = SelectEvent.thEventRoomPrice.ToList();
                    THEventRoomPrice RoomPriceList = hg.Where(x => x._room_type_code == Order._room_type_code).FirstOrDefault();
                    // The shared CommEventMain instance is given the current event list before
                    // GetRoomPrice is called on it.
                    commEventMain.EVENT_MAIN_LIST = EventRoomList.ToList();
                    // The price is recomputed from the order's room type, standard type and
                    // standard, plus the customer codes set in Refresh and the selected event
                    // code.
                    RoomPriceModel = commEventMain.GetRoomPrice(Order._room_type_code, (short)Order._standard_type, CustomerType, selectCustmeCode, Order._standard, SelectEvent._event_code, User.GetUser()._hotel_code);

                    //修改order中的价格
                    msg = UserConnect.UpdateUOrder(new TUOrder
                    {
                        _id = Order._id,
                        _activity_code = SelectEvent._event_code,
                        _price = RoomPriceModel.RoomPrice,
                        _is_handprice = 2
                    });
                }

                // The update counts as successful only when the service's reply equals
                // Constants.SUCCESS.
                if (msg == Constants.SUCCESS)
                {
                    CustomShowMessage.ShowMessage(null, new Event.EventHandlerArgs { Message = "更改成功！" });
                    // Logs the plan change under the anomaly code "YD-FJHD". The old plan and
                    // price come from the room state model, and the new ones from the selected
                    // event and the computed price. Old and new room are both roomno, since only
                    // the price changes.
                    RoomConnect.SaveRAnomaly(new TRAnomaly
                    {
                        _anomalytypecode = "YD-FJHD",
                        _roomcode = _MaxStateModel._room_code,
                        _oldpriceplan = _MaxStateModel.event_name,
                        _oldprice = _MaxStateModel._price.ToString(),
                        _newpriceplan = SelectEvent._event_name,
                        _newprice = RoomPriceModel.RoomPrice.ToString(),
                        _employee = User.GetUser()._name,
                        _oldroom = roomno,
                        _newroom = roomno
                    });
                    return true;
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new Event.EventHandlerArgs { Message = "更改失败！" });
                }
                return false;
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new Event.EventHandlerArgs { Message = "未做任何更改！" });
            }
            return true;
        }
        #endregion

    }
}
