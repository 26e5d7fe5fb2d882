/*
 * Loads the in-house orders linked to one room's order number as selectable rows, and writes a
 * room-management on/off flag back for the rows the user ticks. The constructor asks UserConnect
 * for every order relation sharing _MaxStateModel's order number and keeps those in state "3". It
 * wraps each one in a ProlongLivedModel with lease-manager items as remark choices, ticks the row
 * for the room that was passed in, and selects the first row. SaveHandle later reads the rows'
 * _IsChecked flags, stamps state "1" or "0" on those orders and sends copies of them to
 * UserConnect.SetRoomManager in one call. Every property setter raises a change notification by
 * name so bound views refresh.
 */
using Common.ViewModelBase;
using Model;
using Model.Business;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using RoomManager.Bussiness;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RoomManager.ViewModel
{
    public class RoomManagerViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public RoomManagerViewModel(RoomMaxStateModel _maxmodel)
        {
            // This must be assigned before the query below, because the search filter reads
            // _MaxStateModel._order_no.
            _MaxStateModel = _maxmodel;
            _uOrderList = new ObservableCollection<ProlongLivedModel>();
            ObservableCollection<OrderRelaModel> uorders = UserConnect.SearchAllOrderRela(new Model.UserService.TUOrder() { _order_no = this._MaxStateModel._order_no });
            // Only relations whose _in_state is exactly "3" become rows; all others are dropped
            // before any row is built.
            ObservableCollection<OrderRelaModel> models = new ObservableCollection<OrderRelaModel>(uorders.Where<OrderRelaModel>(c => c._in_state == "3"));
            foreach (OrderRelaModel m in models)
            {
                // _PLiveDate defaults to one day after the due check-out, e.g. a due check-out on
                // the 5th gives the 6th, with a count of one day.
                ProlongLivedModel _prolongmodel = new ProlongLivedModel()
                {
                    _IsChecked = m.UOrder._room_manage_state == "1",
                    _UOrderRela = m,
                    _PLiveCount = 1,
                    _PLiveDate = Convert.ToDateTime(m.UOrder._due_check_out_time).AddDays(1),
                    _SelectRemark = string.Empty,
                    _IsOpenPop = false
                };
                // The lease-manager items are fetched with an empty filter object inside the loop,
                // so each row gets its own fresh set of THBusinessRemark objects.
                TULeaseManger[] mangeritems = RoomConnect.SearchULeaseManger(new TULeaseManger());
                foreach (TULeaseManger item in mangeritems)
                {
                    // Each lease item becomes a remark choice: its _items_code is the business
                    // code, its _title is the text, and the hotel code comes from the logged-in
                    // user.
                    THBusinessRemark _model = new THBusinessRemark()
                    {
                        _busi_code = item._items_code,
                        _content = item._title,
                        _hotel_code = Common.User.GetUser()._hotel_code
                    };
                    _prolongmodel._BusinessRemarkList.Add(_model);
                }
                // The display text defaults to "未启" and becomes "开启" only when the state is
                // exactly "1"; a null, empty or any other value keeps the default.
                m.UOrder._isboot = "未启";
                if (!string.IsNullOrEmpty(m.UOrder._room_manage_state) && m.UOrder._room_manage_state == "1")
                {
                    m.UOrder._isboot = "开启";
                }
                // This overrides the state-based _IsChecked set above. A row starts ticked only if
                // its room number equals the room that opened this view, so every row sharing that
                // number is ticked.
                _prolongmodel._IsChecked = false;
                if (m.RoomNumber == _maxmodel._room_no)
                {
                    _prolongmodel._IsChecked = true;
                }
                _uOrderList.Add(_prolongmodel);
            }
            // With no qualifying orders, _SelectUOrderItem stays null.
            if (_uOrderList.Count > 0)
            {
                _SelectUOrderItem = _uOrderList[0];
            }
        }

        /// <summary>
        /// 保存处理
        /// </summary>
        public bool SaveHandle(bool isboot)
        {
            List<ProlongLivedModel> _updatelist = _uOrderList.ToList();
            bool isupdate = false;
            _updatelist = _uOrderList.Where(p => p._IsChecked).ToList();
            List<TUOrder> uorders = new List<TUOrder>();
            foreach (ProlongLivedModel model in _updatelist)
            {
                // The order object held by the row is changed in place, so the bound rows show the
                // new state even before the service call. Turning management off also clears the
                // remark, while turning it on keeps the existing remark.
                model._UOrderRela.UOrder._room_manage_state = isboot ? "1" : "0";
                model._UOrderRela.UOrder._room_manage_remark = isboot ? model._UOrderRela.UOrder._room_manage_remark : string.Empty;
                // A new TUOrder is built field by field from the row's order, carrying the
                // just-updated state and remark, and is sent instead of the row's own object.
                TUOrder uorder = new TUOrder()
                {
                    _id = model._UOrderRela.UOrder._id,
                    _order_no = model._UOrderRela.UOrder._order_no,
                    _hotelcode = model._UOrderRela.UOrder._hotelcode,
                    _name = model._UOrderRela.UOrder._name,
                    _spell = model._UOrderRela.UOrder._spell,
                    _cred_type_code = model._UOrderRela.UOrder._cred_type_code,
                    _cred_no = model._UOrderRela.UOrder._cred_no,
                    _email = model._UOrderRela.UOrder._email,
                    _room_no = model._UOrderRela.UOrder._room_no,
                    _room_type_code = model._UOrderRela.UOrder._room_type_code,
                    _standard_type = model._UOrderRela.UOrder._standard_type,
                    _standard = model._UOrderRela.UOrder._standard,
                    _price = model._UOrderRela.UOrder._price,
                    _market_type = model._UOrderRela.UOrder._market_type,
                    _channel = model._UOrderRela.UOrder._channel,
                    _check_in_time = model._UOrderRela.UOrder._check_in_time,
                    _due_check_out_time = model._UOrderRela.UOrder._due_check_out_time,
                    _days = model._UOrderRela.UOrder._days,
                    _secrecy = model._UOrderRela.UOrder._secrecy,
                    _address = model._UOrderRela.UOrder._address,
                    _others = model._UOrderRela.UOrder._others,
                    _call_level = model._UOrderRela.UOrder._call_level,
                    _account_to = model._UOrderRela.UOrder._account_to,
                    _free_talk = model._UOrderRela.UOrder._free_talk,
                    _create_time = model._UOrderRela.UOrder._create_time,
                    _member_acc_no = model._UOrderRela.UOrder._member_acc_no,
                    _unit_acc_no = model._UOrderRela.UOrder._unit_acc_no,
                    _in_class_no = model._UOrderRela.UOrder._in_class_no,
                    _in_creater = model._UOrderRela.UOrder._in_creater,                   
                    _salesman = model._UOrderRela.UOrder._salesman,
                    _invoice_no = model._UOrderRela.UOrder._invoice_no,
                    _park_no = model._UOrderRela.UOrder._park_no,
                    _need_breakfast = model._UOrderRela.UOrder._need_breakfast,
                    _breakfast = model._UOrderRela.UOrder._breakfast,
                    _remark = model._UOrderRela.UOrder._remark,
                    _activity_code = model._UOrderRela.UOrder._activity_code,
                    _guarantee_no = model._UOrderRela.UOrder._guarantee_no,
                    _archives_no = model._UOrderRela.UOrder._archives_no,
                    _medi_code = model._UOrderRela.UOrder._medi_code,
                    _room_manage_state = model._UOrderRela.UOrder._room_manage_state,
                    _room_manage_remark = model._UOrderRela.UOrder._room_manage_remark,
                    _rela_code = model._UOrderRela.UOrder._rela_code,
                    _room_code = model._UOrderRela.UOrder._room_code
                };
                uorders.Add(uorder);
                // isupdate ends true only if at least one row was ticked.
                isupdate = true;
            }
            // The service is called once with all collected orders, and it is called even when the
            // array is empty.
            UserConnect.SetRoomManager(uorders.ToArray());
            // The return value reports whether any row was ticked, not whether the service call
            // succeeded.
            return isupdate;
        }

        /// <summary>
        /// The popup flag starts true until a binding or caller sets it.
        /// </summary>
        private bool _staypop = true;
        /// <summary>
        /// 是否打开弹窗
        /// </summary>
        public bool Staypop
        {
            get { return _staypop; }
            set { _staypop = value; RaisePropertyChanged("Staypop"); }
        }

        private string _headertext;
        /// <summary>
        /// 窗体标题
        /// </summary>
        public string _HeaderText
        {
            set { _headertext = value; RaisePropertyChanged("_HeaderText"); }
            get { return _headertext; }
        }

        private RoomMaxStateModel _maxstatemodel;
        /// <summary>
        /// 房间信息
        /// </summary>
        public RoomMaxStateModel _MaxStateModel
        {
            set { _maxstatemodel = value; RaisePropertyChanged("_MaxStateModel"); }
            get { return _maxstatemodel; }
        }

        /// <summary>
        /// This holds the rows built by the constructor; its items are what SaveHandle filters by
        /// _IsChecked.
        /// </summary>
        private ObservableCollection<ProlongLivedModel> _uorderlist;
        /// <summary>
        /// 订单集合
        /// </summary>
        public ObservableCollection<ProlongLivedModel> _uOrderList
        {
            set
            {
                _uorderlist = value;
                RaisePropertyChanged("_uOrderList");
            }
            get
            {
                // Lazy creation means the getter never returns null, even if the setter was given
                // null.
                if (_uorderlist == null)
                {
                    _uorderlist = new ObservableCollection<ProlongLivedModel>();
                }
                return _uorderlist;
            }
        }

        /// <summary>
        /// This is set to the first row after loading; it is null when no order qualified.
        /// </summary>
        private ProlongLivedModel _selectuorderitem;
        /// <summary>
        /// 选择订单
        /// </summary>
        public ProlongLivedModel _SelectUOrderItem
        {
            set { _selectuorderitem = value; RaisePropertyChanged("_SelectUOrderItem"); }
            get { return _selectuorderitem; }
        }

        /// <summary>
        /// This is a view-model-level remark list, separate from the per-row _BusinessRemarkList
        /// that the constructor fills.
        /// </summary>
        private ObservableCollection<THBusinessRemark> _businessremarklist;
        /// <summary>
        /// 店内备注项目集合
        /// </summary>
        public ObservableCollection<THBusinessRemark> _BusinessRemarkList
        {
            set
            {
                _businessremarklist = value;
                RaisePropertyChanged("_BusinessRemarkList");
            }
            get
            {
                // Like the order list, it is created on first read so callers never get null.
                if (_businessremarklist == null)
                {
                    _businessremarklist = new ObservableCollection<THBusinessRemark>();
                }
                return _businessremarklist;
            }
        }

        /// <summary>
        /// This is a view-model-level selected remark; the rows have their own _SelectRemark, which
        /// the constructor starts as an empty string.
        /// </summary>
        private string _selectremark;
        /// <summary>
        /// 选择的备注
        /// </summary>
        public string _SelectRemark
        {
            set { _selectremark = value; RaisePropertyChanged("_SelectRemark"); }
            get { return _selectremark; }
        }
    }
}
