/*
 * Drives the reservation-management screen. It resolves the user's hotel, fills the filter lists
 * and loads reservation orders page by page, turning each server order and its room rows into a
 * row model whose button flags come from Buttonconstraint. The filter selections, the hotel and
 * the advanced-search fields feed GetQueryCondition, which rebuilds the shared U_Reserve query
 * that both SelectReseveOrderList and the spreadsheet export read. Most row actions first reload
 * the order's details through GetReserveRoomListNew and check AtuoCancle, then open a dialog or
 * call the server, and usually end by reloading the current page. The selection-change handlers
 * are gated by _flag and _count, so restoring or first setting a filter does not always start a
 * query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Model.UserModels;
using System.Collections.ObjectModel;
using Common;
using Common.Command;
using Common.CommonViewModel;
using Common.ViewModelBase;
using Microsoft.Practices.Prism.Commands;
using Model.HotelService;
using Common.Event;
using Common.Utils;
using System.Windows;
using System.Windows.Input;
using Model.RoomService;
using Model.ServiceConnect;
using DestineManagement.ChildWindow;
using Model.UserService;
using Common.CommonView;
using Reception.Bussiness;
using Common.ShowWindow;
using TUMember = Model.UserService.TUMember;
namespace DestineManagement.ViewModel
{
    /// <summary>
    /// 预定管理VM
    /// </summary>
    public class DestineOrderManagementVM : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// 上一个预定时间
        /// </summary>
        ReserveIntime _selectintime = null;

        /// <summary>
        /// 上一个状态
        /// </summary>
        ReserveState _selectstate = null;

        /// <summary>
        /// 上一个预订方式
        /// </summary>
        ReserveMethod _selectmethod = null;

        /// <summary>
        /// 是否选择
        /// </summary>
        bool _flag = false;

        /// <summary>
        /// Query object last built by GetQueryCondition; SelectReseveOrderList and
        /// CreateExportDataSoure hand it to QueryUReservePage right after rebuilding it, so it
        /// carries the filters of the latest query or export.
        /// </summary>
        TUReserve U_Reserve;

        /// <summary>
        /// Counter shared by the three selection-change handlers. SelectDestineTypeChange raises it
        /// from 0 to 3 and skips its query on each of those steps, SelectReserveIntimeChange raises
        /// it from 0 to 1 and from 2 to 3, and SelectCheckStateChange skips its query while it is
        /// 1; once it reaches 3 it stays there and every handler queries normally.
        /// </summary>
        int _count = 0; 
        #region 变量定义
        /// <summary>
        /// Starts as an empty hotel so Hotel._hotel_code can be read before the constructor's
        /// lookup; its code is copied into every query built by GetQueryCondition and passed to the
        /// booking window.
        /// </summary>
        private THHotel hotel = new THHotel();
        private string isShowHotel = "Hidden";
        string _isremark = "更多>>";
        #endregion

        /// <summary>
        /// Order matters here: Hotel must be resolved before Refresh, because Refresh ends by
        /// running the first query and GetQueryCondition copies Hotel._hotel_code into it.
        /// </summary>
        public DestineOrderManagementVM()
        {
            // When no hotel code is set yet, the logged-in user's hotel code becomes the search
            // filter; if the user has none, the condition stays empty and the first hotel returned
            // is used.
            if (string.IsNullOrWhiteSpace(Hotel._hotel_code))
            {
                THHotel condition = new THHotel();
                string hotelcode = Common.User.GetUser()._hotel_code;
                if (!string.IsNullOrWhiteSpace(hotelcode))
                {
                    condition._hotel_code = hotelcode;
                }
                // FirstOrDefault keeps the default Hotel when the search returns nothing, instead
                // of throwing.
                THHotel userhotel = HotelConnect.SearchHHotelList(condition).FirstOrDefault();
                if (userhotel != null)
                {
                    Hotel = userhotel;
                }
            }
            Refresh();
            // Other screens can request a reload by sending a NotificationMessage whose text is
            // exactly 刷新订单管理; the handler reruns an advanced query from Constants.PageIndex with
            // the current selections, so typed search fields are kept.
            Messenger.Default.Register<NotificationMessage>(this, pm =>
            {
                if (pm.Notification == "刷新订单管理")
                {
                    SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Constants.PageIndex, Constants.Pagesize);
                }
            });
        }

        #region Command



        #region 清空查询条件的command
        RelayCommand _emptyCommand;
        /// <summary>
        /// The RelayCommand is created on first read and cached in _emptyCommand, so every read
        /// returns the same instance.
        /// </summary>
        public ICommand EmptyCommand
        {
            get
            {
                return _emptyCommand ?? (_emptyCommand = new RelayCommand((param) =>
                {
                    EmptyCom();
                }));
            }
        }
        /// <summary>
        /// Clears the advanced-search fields and reloads the first page as a plain query; on that
        /// path GetQueryCondition clears the same fields again and also resets RoomTypeConditon to
        /// the first room type.
        /// </summary>
        private void EmptyCom()
        {
            this.InBeginTime = null;
            this.InEndTime = null;
            this.DestinePerson = null;
            this.Mobile = null;
            this.GropName = null;
            this.BatchNum = null;
            this.Roomno = null;

            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);

        }

        #endregion
        #region 查询按钮
        RelayCommand _searchCommand;
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new RelayCommand(p =>
                {
                    SearchRerserve();
                }));
            }
        }
        /// <summary>
        /// Runs an advanced query from the first page, so person, mobile, group, batch, third-party
        /// number, room type and the arrival range typed on the screen join the filter.
        /// </summary>
        public void SearchRerserve()
        {
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Constants.PageIndex, Constants.Pagesize);

        }
        #endregion
        #region 选择预订方式
        RelayCommand _selectDestineTypeCommand;
        public ICommand SelectDestineTypeCommand
        {
            get
            {
                return _selectDestineTypeCommand ?? (_selectDestineTypeCommand = new RelayCommand(p =>
                {
                    SelectDestineTypeChange();
                }));
            }
        }
        /// <summary>
        /// Handles a change of booking method. It returns early when the selected method has no
        /// OrderSource, when _flag marks a null selection that the setter replaced with the
        /// previous one, or while _count is below 3.
        /// </summary>
        public void SelectDestineTypeChange()
        {
            if (this.SelectedDestineType.OrderSource == null)
            {
                return;
            }
            if (_flag)
            {
                return;
            }
            // Trace, if no other handler touches _count: the first three calls move it 0→1, 1→2
            // and 2→3 and return; from the fourth call on it stays 3 and the first page reloads as
            // a plain query.
            if (_count == 0)
            {
                _count++;
                return;
            }
            else if (_count == 1)
            {
                _count++;
                return;
            }
            else if (_count == 2)
            {
                _count++;
                return;
            }
            else if (_count == 3)
            {
                _count = 3;
            }
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);

        }
        #endregion
        #region 选择状态
        RelayCommand _selectCheckStateCommand;
        public ICommand SelectCheckStateCommand
        {

            get
            {
                return _selectCheckStateCommand ?? (_selectCheckStateCommand = new RelayCommand(p =>
                {
                    SelectCheckStateChange();
                }));
            }
        }
        /// <summary>
        /// Handles a change of check state with the same null and _flag guards; it skips the query
        /// only while _count is exactly 1, and otherwise reloads the first page as a plain query.
        /// </summary>
        public void SelectCheckStateChange()
        {
            if (this.SelectedCheckState.State == null)
            {
                return;
            }
            if (_flag)
            {
                return;

            }
            if (_count == 1)
            {
                return;
            }
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);

        }
        #endregion
        #region 选择预订时间
        RelayCommand _selectReserveIntimeCommand;
        public ICommand SelectReserveIntimeCommand
        {
            get
            {
                return _selectReserveIntimeCommand ?? (_selectReserveIntimeCommand = new RelayCommand(p =>
                {
                    SelectReserveIntimeChange();
                }));
            }
        }

        /// <summary>
        /// Handles a change of arrival-time range. With _count at 0 it moves to 1 and still
        /// queries; with _count at 2 it moves to 3 and skips the query; at 1 or 3 it queries
        /// without touching the counter.
        /// </summary>
        public void SelectReserveIntimeChange()
        {
            if (this.SelectedReserveIntime.ReserveDate == null)
            {
                return;
            }
            if (_flag)
            {
                return;
            }
            if (_count == 0)
            {
                _count++;
            }
             if (_count == 2)
            {
                _count++;
                return;
            }
          
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);
        }
        #endregion
        #region 添加预定
        /// <summary>
        /// 预定命令
        /// </summary>
        RelayCommand _addCommand;
        public ICommand AddCommand
        {
            get
            {
                return _addCommand ?? (_addCommand = new RelayCommand(param =>
                {
                    AddCom();
                }));
            }
        }
        /// <summary>
        /// Opens the booking window for a new order with the current hotel code. ShowDialog blocks
        /// until the window closes, after which the first page is reloaded as a plain query.
        /// </summary>
        private void AddCom()
        {

            // Clearing the selected row first means the booking window receives a null model,
            // unlike modify, which passes a copy of the row.
            _SelectReserveBusItem = null;
            DestineBussinessWindow ui_Dbw = new DestineBussinessWindow(_SelectReserveBusItem, Hotel._hotel_code, null);
            ui_Dbw.Owner = Application.Current.MainWindow;
            ui_Dbw.Header = "预订";
            ui_Dbw.ShowDialog();

            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);

        }
        #endregion

        #region 定金管理
        /// <summary>
        /// 信用管理命令
        /// </summary>
        public ICommand CreditLimitCommand
        {
            get
            {
                // Unlike the cached RelayCommands above, each read of this property builds a new
                // DelegateCommand; its parameter is the row model the action applies to.
                return new DelegateCommand<DestineManagementBusModel>(p =>
                    {

                        ShowCridit(p);
                    });
            }
        }
        /// <summary>
        /// 显示信用管理
        /// </summary>
        /// <param name="model"></param>
        public void ShowCridit(DestineManagementBusModel model)
        {

            //先找出根据主单号带过来的关系表单，接着根据主单号和关系表单
            GetReserveRoomListNew(model);

            // Details are reloaded first so the deposit dialog gets the server's customer,
            // standard and room data; AtuoCancle then asks the server whether the order is in
            // state "1", and if so the dialog is not opened and only the current page is
            // refreshed.
            if (AtuoCancle(model))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,该订单已经自动取消" });
                // Reloads the page held in Page.PageUtil._pageIndex rather than the first page, so
                // the list stays on the page the row came from; the true flag keeps the
                // advanced-search fields in the filter.
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
                return;
            }
            // DepositManagement receives the row model itself; after the dialog closes, the
            // current page is reloaded with the advanced fields kept.
            DepositManagement depmanage = new DepositManagement(model);
            depmanage.ShowDialog();

            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
        }
        #endregion
        #region ReservDetail
        /// <summary>
        /// 预定查看命令
        /// </summary>
        public ICommand ReservDetailCommand
        {
            get
            {
                return new DelegateCommand<DestineManagementBusModel>(p =>
                {
                    ReservDetail(p);
                });
            }

        }
        /// <summary>
        /// 预定查看按钮
        /// </summary>
        /// <param name="model"></param>
        public void ReservDetail(DestineManagementBusModel model)
        {


            //先找出根据主单号带过来的关系表单，接着根据主单号和关系表单
            GetReserveRoomListNew(model);

            // Unlike the other row actions, this one skips the AtuoCancle check and does not
            // reload the list after the dialog closes.
            ReservDetail dp = new ReservDetail(model);
            dp.ShowDialog();
        }

        #endregion
        #region Modify
        public ICommand ModifyCommand
        {
            get
            {
                return new DelegateCommand<DestineManagementBusModel>(p =>
                {
                    ShowModifyCommand(p);
                });
            }

        }

        /// <summary>
        /// 修改预订
        /// </summary>
        /// <param name="modle"></param>
        public void ShowModifyCommand(DestineManagementBusModel modle)
        {

            //先找出根据主单号带过来的关系表单，接着根据主单号和关系表单
            GetReserveRoomListNew(modle);
            // Same guard as the deposit action: an order the server already holds in state "1" is
            // not opened for editing, and the current page is refreshed instead.
            if (AtuoCancle(modle))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,该订单已经自动取消" });
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
                return;
            }

            //将团队默认名称清空去掉

            DestineManagementBusModel travemodl = modle.Copy();
            // Buttonconstraint writes 个人 into empty group names for display, and here the copy
            // handed to the booking window gets null instead. Equals would throw on a null
            // _groupname; rows built by SelectReseveOrderList pass through Buttonconstraint, which
            // never leaves it empty.
            if (modle._Reserve._groupname.Equals("个人"))
            {
                travemodl._Reserve._groupname = null;
            }

            // The booking window gets the copy and the current hotel code; however it closes, the
            // current page is reloaded afterwards with the advanced fields kept.
            DestineBussinessWindow ui_Dbw = new DestineBussinessWindow(travemodl, Hotel._hotel_code, null);
            ui_Dbw.Owner = Application.Current.MainWindow;
            ui_Dbw.Header = "预订";
            ui_Dbw.ShowDialog();

            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);

        }
        #endregion

        #region Confirm
        public ICommand ConfirmCommand
        {
            get
            {
                return new DelegateCommand<DestineManagementBusModel>(p =>
                {
                    ShowConfirmCommand(p);
                });
            }

        }

        /// <summary>
        /// 确认预订
        /// </summary>
        /// <param name="model"></param>
        public void ShowConfirmCommand(DestineManagementBusModel model)
        {

            //先找出根据主单号带过来的关系表单，接着根据主单号和关系表单
            GetReserveRoomListNew(model);
            if (AtuoCancle(model))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,该订单已经自动取消" });
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
                return;
            }
            DestineManagementBusModel travemodl = model.Copy();
            if (model._Reserve._groupname.Equals("个人"))
            {
                travemodl._Reserve._groupname = null;
            }
            // Source "4" orders get their own confirmation dialog on the copy; this check is
            // independent of the next one, and after the dialog the method falls through to the
            // page reload.
            if (model._Reserve._order_source == "4")
            {
                ConfirmQunarOrder confirmQunar = new ConfirmQunarOrder(travemodl);
                confirmQunar.ShowDialog();
            }
            // Sources "2" and "3" are confirmed through UserConnect.AlneRiaOrderAuditing; the only
            // difference between them here is the channel name inserted into the prompt.
            if (model._Reserve._order_source == "2" || model._Reserve._order_source == "3")
            {
                string resvetype = model._Reserve._order_source == "3" ? "艺龙" : "携程";
                // Precedence: ! applies to the nullable result first, then ?? true. A true answer
                // becomes false and continues; false becomes true and null becomes null then true,
                // and both of those return without any server call or reload.
                if (!UMessageBox.Show(Constants.TOOLTIPTITLE, "该订单为" + resvetype + "订单,确定要接单吗?") ?? true)
                {
                    return;
                }
                // The audit call takes the raw TUReserveRoom entries, so they are unwrapped from
                // the room models that GetReserveRoomListNew just reloaded.
                List<TUReserveRoom> roomLst = new List<TUReserveRoom>();
                foreach (ResserveRoomModel item in model._ReserveRoomList)
                {
                    roomLst.Add(item._ReserveRoom);
                }
                // An empty TUOrder list, the order, its rooms, the code "14" and Orderstatus.接单
                // are sent; the reply is compared with the literal Success, and any other reply
                // text is shown after 订单操作失败.
                string result = UserConnect.AlneRiaOrderAuditing(new List<TUOrder>(), model._Reserve, roomLst, "14", Orderstatus.接单);
                if (result.Equals("Success"))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作成功" });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作失败," + result });
                    // A failed audit returns without reloading, so the row keeps its previous
                    // state and buttons.
                    return;
                }
            }


            // Orders of any other source reach here with no dialog or server call, so for them
            // confirm only refreshes the current page.
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);

        }
        #endregion

        #region NoShow
        public ICommand NoShowCommand
        {
            get
            {
                return new DelegateCommand<DestineManagementBusModel>(p =>
                {
                    ShowNowShowCommand(p);
                });
            }

        }

        /// <summary>
        /// NowShow预订
        /// </summary>
        /// <param name="model"></param>
        public void ShowNowShowCommand(DestineManagementBusModel model)
        {

            //先找出根据主单号带过来的关系表单，接着根据主单号和关系表单
            GetReserveRoomListNew(model);
            if (AtuoCancle(model))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,该订单已经自动取消" });
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
                return;
            }
            // This is the row model itself, not a copy; only the fallback branch below copies it
            // before opening a dialog.
            DestineManagementBusModel travemodl = model;
            // Order type "6", which the message calls an online credit-stay order, cannot be
            // marked NoShow without a guarantee: a null or zero _guarantee_amount stops here with
            // a message and no reload.
            if (travemodl._Reserve._order_type == "6" && (travemodl._Reserve._guarantee_amount == null || travemodl._Reserve._guarantee_amount == 0))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该线上信用住订单为无担保订单,不允许NoShow!" });
                return;
            }
            // By this point a type "6" order has a non-zero guarantee. This branch acts only when
            // the last arrival date is before today; when it is today or later nothing is sent and
            // the method goes straight to the room-state refresh and reload. A type "6" order with
            // no last arrival date skips this branch and falls to the source checks below.
            if (travemodl._Reserve._order_type == "6" && travemodl._Reserve._last_arrival_datetime != null && travemodl._Reserve._guarantee_amount != null)
            {
                // Only the date parts are compared, so a last arrival of yesterday at 23:00
                // qualifies while any time today does not.
                if (travemodl._Reserve._last_arrival_datetime.Value.Date < DateTime.Now.Date)
                {
                    // Same nullable-confirmation idiom as in confirm: only an explicit yes
                    // continues, and the prompt shows the guarantee amount.
                    if (!UMessageBox.Show(Constants.TOOLTIPTITLE, "该订单为线上信用住订单,担保费:" + travemodl._Reserve._guarantee_amount + "元,确定要NoShow吗?") ?? true)
                    {
                        return;
                    }

                    // The server call takes only the order number; success means a reply equal to
                    // Constants.SUCCESS, and a failure returns before the room refresh and reload.
                    string statu = HotelConnect.SaveNoShowAliCreditOrder(model._Reserve._order_no);
                    if (statu == Constants.SUCCESS)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "线上信用住订单NoShow操作成功" });
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,请检查" });
                        return;
                    }
                }
            }
            else if (model._Reserve._order_source == "2" || model._Reserve._order_source == "3")
            {
                // Sources "2" and "3" go through the audit call after a yes/no prompt naming the
                // channel; declining returns with no reload.
                string resvetype = model._Reserve._order_source == "3" ? "艺龙" : "携程";
                if (!UMessageBox.Show(Constants.TOOLTIPTITLE, "该订单为" + resvetype + "订单,确定要NoShow吗?") ?? true)
                {
                    return;
                }
                List<TUReserveRoom> roomLst = new List<TUReserveRoom>();
                foreach (ResserveRoomModel item in model._ReserveRoomList)
                {
                    roomLst.Add(item._ReserveRoom);
                }
                string result = string.Empty;
                // Order type "7" uses audit code "4" with no Orderstatus argument; every other
                // type uses code "14" with Orderstatus.NoShow, the same pattern as confirm and
                // cancel with their own statuses.
                if (model._Reserve._order_type == "7")
                {
                    result = UserConnect.AlneRiaOrderAuditing(new List<TUOrder>(), model._Reserve, roomLst, "4");
                }
                else
                {
                    result = UserConnect.AlneRiaOrderAuditing(new List<TUOrder>(), model._Reserve, roomLst, "14", Orderstatus.NoShow);
                }
                if (result.Equals("Success"))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作成功" });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作失败," + result });
                    return;
                }
            }
            else
            {
                // All remaining orders open the NoShow dialog from Reception.Bussiness on a copy
                // whose 个人 placeholder group name is cleared, as in modify and confirm.
                DestineManagementBusModel travemodla = model.Copy();
                if (model._Reserve._groupname.Equals("个人"))
                {
                    travemodla._Reserve._groupname = null;
                }
                Reception.Bussiness.NoShow noshow = new Reception.Bussiness.NoShow(travemodla);
                noshow.ShowDialog();
            }

            // After any NoShow path that did not return early, the rooms that have an assigned
            // room code are collected so MessageEx.RefreshRoomStateEx can update their room state;
            // rooms without a code are left out. The current page is then reloaded.
            List<ResserveRoomModel> ui_ReserveRoomlist = model._ReserveRoomList.Where(x => !string.IsNullOrEmpty(x._ReserveRoom._room_code)).ToList<ResserveRoomModel>();
            {
                List<string> ui_ListRoomCode = new List<string>();
                foreach (var item in ui_ReserveRoomlist)
                {
                    ui_ListRoomCode.Add(item._ReserveRoom._room_code);
                }
                MessageEx.RefreshRoomStateEx(ui_ListRoomCode);
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
            }
        }
        #endregion

        #region 取消预订

        /// <summary>
        /// 取消预订
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand<DestineManagementBusModel>(p =>
                {
                    // The button toggles: an order whose state equals Constants.YDZT0 is sent with
                    // YDZT1, and any other state is sent with YDZT0. _state must not be null,
                    // since Equals is called on it.
                    if (p._Reserve._state.Equals(Constants.YDZT0))
                    {
                        CanCelDestine(p, Constants.YDZT1);
                    }
                    else
                    {
                        CanCelDestine(p, Constants.YDZT0);
                    }
                });
            }
        }
        /// <summary>
        /// 取消预订
        /// </summary>
        /// <param name="destine"></param>
        public void CanCelDestine(DestineManagementBusModel destine, string RZZT)
        {
            // AtuoCancle runs first on every call because it is the left operand of &&; its result
            // blocks the action only when RZZT is "1", so calls with any other RZZT are never
            // stopped by it.
            if (AtuoCancle(destine) && RZZT == "1")
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "操作失败,该订单已经自动取消" });
                SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
                return;
            }
            // Only when RZZT is "1" are source "2" and "3" orders first sent through the audit
            // call with Orderstatus.取消; a declined prompt or a failed audit returns before the
            // local update.
            if (RZZT == "1")
            {
                if (destine._Reserve._order_source == "2" || destine._Reserve._order_source == "3")
                {
                    string resvetype = destine._Reserve._order_source == "3" ? "艺龙" : "携程";
                    if (!UMessageBox.Show(Constants.TOOLTIPTITLE, "该订单为" + resvetype + "订单,确定要取消吗?") ?? true)
                    {
                        return;
                    }

                    List<TUReserveRoom> roomLst = new List<TUReserveRoom>();
                    foreach (ResserveRoomModel item in destine._ReserveRoomList)
                    {
                        roomLst.Add(item._ReserveRoom);
                    }
                    string result = UserConnect.AlneRiaOrderAuditing(new List<TUOrder>(), destine._Reserve, roomLst, "14", Orderstatus.取消);
                    if (result.Equals("Success"))
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作成功" });
                    }
                    else
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "订单操作失败," + result });
                        return;
                    }
                }

            }
            // The cancel button is disabled around the server update and enabled again after the
            // reply; whatever text UpdateCancelReserve returns is shown as the message.
            IsBtnCancelEnable = false;

            string str = UserConnect.UpdateCancelReserve(destine._Reserve._order_no, RZZT);
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = str });
            IsBtnCancelEnable = true;
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Page.PageUtil._pageIndex, Constants.Pagesize);
            // Buttonconstraint is applied to the passed model, whose _state this method does not
            // change; the reloaded page builds its own row models with their own flags.
            Buttonconstraint(destine);
        }
        #endregion

        #endregion

        #region 方法
        /// <summary>
        /// 根据时间区间计算时间
        /// </summary>
        /// <param name="intime"></param>
        /// <returns></returns>
        private Hashtable Times(ReserveIntime intime)
        {
            // Returns a Hashtable holding start and end DateTimes for the selected arrival range.
            // Any ReserveDate other than the three handled constants, including Orderdate16 which
            // Refresh selects by default, yields today: start at the beginning of today and end
            // one second before the next midnight.
            Hashtable u_ht = new Hashtable();
            DateTime u_begintime = DateTime.Now;
            DateTime u_endtime = DateTime.Now;
            // Subtracting the current hour, minute and second moves now back to the start of
            // today; for example 14:25:30 becomes 00:00:00, and the end becomes 23:59:59 of the
            // same day.
            u_begintime = u_begintime.AddHours(-DateTime.Now.Hour).AddMinutes(-DateTime.Now.Minute).AddSeconds(-DateTime.Now.Second);
            u_endtime = u_begintime.AddHours(24).AddSeconds(-1);
            // Orderdate15 selects the week before this one: from this week's Monday minus 7 days
            // to this Monday minus 1 day, the previous Sunday, both at midnight.
            if (intime.ReserveDate == Constants.Orderdate15)
            {
                u_begintime = GetThisWeekStartTime().AddDays(-7);
                u_endtime = GetThisWeekStartTime().AddDays(-1);
            }
            //本周
            else if (intime.ReserveDate == Constants.Orderdate13)
            {
                u_begintime = GetThisWeekStartTime();
                u_endtime = GetThisWeekEndTime();
            }
            //下周
            else if (intime.ReserveDate == Constants.Orderdate14)
            {
                // The range for Orderdate14 starts the day after this week's Sunday and ends that
                // Sunday plus 7 days, both at midnight.
                u_begintime = GetThisWeekEndTime().AddDays(1);
                u_endtime = GetThisWeekEndTime().AddDays(7);
            }
            u_ht.Add("start", u_begintime);
            u_ht.Add("end", u_endtime);
            return u_ht;
        }

        /// <summary>
        /// Weeks run Monday to Sunday: DayOfWeek reports Sunday as 0, which is remapped to 7 so
        /// Sunday counts as the last day. Example: on a Wednesday i is 3 and the result is today
        /// plus 4 days; on a Sunday i becomes 7 and the result is today. The result is a date at
        /// midnight.
        /// </summary>
        private DateTime GetThisWeekEndTime()
        {
            DateTime u_weekendtime;
            DateTime u_TimeStart = DateTime.Now.Date;
            int i = (int)u_TimeStart.DayOfWeek;
            if (i == 0)
            {
                i = 7;
            }

            u_weekendtime = u_TimeStart.AddDays(7 - i);
            return u_weekendtime;
        }


        /// <summary>
        /// Uses the same Monday-based numbering as GetThisWeekEndTime. Example: on a Wednesday i is
        /// 3 and the result is today minus 2 days; on a Sunday i is 7 and the result is today minus
        /// 6 days, the Monday before.
        /// </summary>
        private DateTime GetThisWeekStartTime()
        {
            DateTime u_weekstarttime;
            DateTime u_TimeStart = DateTime.Now.Date;
            int i = (int)u_TimeStart.DayOfWeek;
            if (i == 0)
            {
                i = 7;
            }

            u_weekstarttime = u_TimeStart.AddDays(1 - i);

            return u_weekstarttime;
        }


        /// <summary>
        /// 获取预订状态
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private string GetReserveState(ReserveState state)
        {
            // Translates the selected state constant into the code sent as _state: ZSXN1 to "0",
            // ZSXN0 to "1", ZSXN6 to "3", ZSXN7 to "4" and ZSXN8 to "5". Any other value, such as
            // the Orderdate7 entry that Refresh puts first in CheckStateList, yields an empty
            // string.
            string u_stragte = string.Empty;
            if (Constants.ZSXN1 == state.State)
            {
                u_stragte = "0";
            }
            else if (Constants.ZSXN0 == state.State)
            {
                u_stragte = "1";
            }
            else if (Constants.ZSXN6 == state.State)
            {
                u_stragte = "3";
            }
            else if (Constants.ZSXN7 == state.State)
            {
                u_stragte = "4";
            }
            else if (Constants.ZSXN8 == state.State)
            {
                u_stragte = "5";
            }
            return u_stragte;
        }
        /// <summary>
        /// 获取预订方式
        /// </summary>
        /// <param name="methods"></param>
        /// <returns></returns>
        private Hashtable GetReserveType(ReserveMethod methods, string ordertype)
        {
            // Maps the selected booking method to an order source and order type, returned under
            // the keys ordersource and ordertype. For YDBD, YDWX, YDGW and YDZY the type is the
            // passed ordertype, which GetQueryCondition passes as an empty string; the other
            // branches fix both values, for example YDXCXF gives source "2" and type "5".
            Hashtable ht_re = new Hashtable();
            string u_ordersource = string.Empty;
            string u_ordertype = string.Empty;

            if (methods.OrderSource == Constants.YDBD)
            {
                u_ordersource = "0";
                u_ordertype = ordertype;
            }
            else if (methods.OrderSource == Constants.YDWX)
            {
                u_ordersource = "1";
                u_ordertype = ordertype;
            }
            else if (methods.OrderSource == Constants.YDAL)
            {
                u_ordersource = "6";
                u_ordertype = "6";
            }
            else if (methods.OrderSource == Constants.YDQNEYF)
            {
                u_ordersource = "4";
                u_ordertype = "1";
            }
            else if (methods.OrderSource == Constants.YDQNEXF)
            {
                u_ordersource = "4";
                u_ordertype = "5";
            }
            else if (methods.OrderSource == Constants.YDYNXF)
            {
                u_ordersource = "3";
                u_ordertype = "5";
            }
            else if (methods.OrderSource == Constants.YDYNYF)
            {
                u_ordersource = "3";
                u_ordertype = "1";
            }
            else if (methods.OrderSource == Constants.YDXCXF)
            {
                u_ordersource = "2";
                u_ordertype = "5";
            }
            else if (methods.OrderSource == Constants.YDXCYF)
            {
                u_ordersource = "2";
                u_ordertype = "1";
            }
            else if (methods.OrderSource == Constants.YDXCSZ)
            {
                u_ordersource = "2";
                u_ordertype = "7";
            }
            else if (methods.OrderSource == Constants.YDGW)
            {
                u_ordersource = "7";
                u_ordertype = ordertype;
            }
            else if (methods.OrderSource == Constants.YDZY)
            {
                u_ordersource = "8";
                u_ordertype = ordertype;
            }
            else if (methods.OrderSource == Constants.YDJFHF)
            {
                // YDJFHF sets only the type, to "8", and leaves the source empty; a method
                // matching no branch, such as Orderdate7, leaves both empty.
                u_ordertype = "8";
            }
            // Both keys are always added, holding an empty string rather than null when unset, so
            // the null checks in GetQueryCondition never meet a missing key.
            ht_re.Add("ordersource", u_ordersource);
            ht_re.Add("ordertype", u_ordertype);
            return ht_re;
        }

        #region 查询预订单
        /// <summary>
        /// 查询预订单
        /// </summary>
        public void SelectReseveOrderList(ReserveIntime intime, ReserveState state, ReserveMethod mothod, bool ishighseach, int pageindex, int pagesize)
        {
            // Central reload behind the filter changes, searches and row actions. IsBusy is raised
            // here and lowered by the completion callback given to AsyncLoadData.LoadData;
            // ishighseach decides whether the advanced-search fields join the filter, and
            // pageindex and pagesize go into the server page request.
            this.IsBusy = true;

            AsyncLoadData ui_LoadData = new AsyncLoadData();
            ui_LoadData.LoadData(() =>
            {
                // The selections of this query are remembered so the selected-item setters can
                // restore them when the binding later pushes null; _flag is reset so the next real
                // selection change is handled again.
                this._flag = false;
                this._selectintime = intime;
                this._selectstate = state;
                this._selectmethod = mothod;

                //获取时间区间
                GetQueryCondition(intime, state, mothod, ishighseach);

                Dictionary<object, object>[] roomlist = null;
                // The server returns the page of orders and, through roomlist, the room rows for
                // those orders; Page is replaced, and its PageUtil is what the row actions later
                // read to reload the same page.
                this.Page = UserConnect.QueryUReservePage(U_Reserve, new PageUtil
                {
                    _pageIndex = pageindex,
                    _pagesize = pagesize
                }, out roomlist);
                ObservableCollection<DestineManagementBusModel> u_ReserveBusList = this.Page.List;
                // The bound list is emptied first and replaced by a newly built collection once
                // every order has been processed.
                ReserveBusList.Clear();
                ObservableCollection<DestineManagementBusModel> destineList = new ObservableCollection<DestineManagementBusModel>();
                DestineManagementBusModel u_resresmodel;
                foreach (DestineManagementBusModel item in u_ReserveBusList)
                {
                    u_resresmodel = new DestineManagementBusModel();
                    int u_totalcount = 0;
                    // Rooms are matched to their order by main_order_no; every room row must carry
                    // that key, because the dictionary indexer throws KeyNotFoundException on a
                    // missing one.
                    IEnumerable<Dictionary<object, object>> u_hastable = roomlist.Where(p => p["main_order_no"].ToString() == item._Reserve._order_no);
                    ObservableCollection<ResserveRoomModel> u_ResserveRoomModelItos = SelectDestineRoom(u_hastable);

                    u_resresmodel._Reserve = item._Reserve;
                    ///设置用户界面显示的订单编号字段,如果结合了第三方单号就显示为第三方单号,否则显示编号
                    u_resresmodel._Reserve._displayorder = item._Reserve._order_no;

                    // The displayed order number is the third-party number when one exists,
                    // otherwise the internal _order_no.
                    if (!string.IsNullOrEmpty(item._Reserve._third_order_no))
                    {
                        u_resresmodel._Reserve._displayorder = item._Reserve._third_order_no;
                    }

                    // Total booked rooms is the sum of _amount over the order's room rows, with a
                    // null amount counted as 0.
                    u_ResserveRoomModelItos.ToList().ForEach(p =>
                    {
                        u_totalcount += p._ReserveRoom._amount == null ? 0 : (int)p._ReserveRoom._amount;
                    });
                    // _IsTownHouse is Constants.TRUE when the order has at least one room row and
                    // Constants.FALSE when it has none.
                    u_resresmodel._IsTownHouse = u_ResserveRoomModelItos.Count > 0 ? Constants.TRUE : Constants.FALSE;

                    u_resresmodel._ReserveRoomList = u_ResserveRoomModelItos;

                    u_resresmodel.Reservation = item.Reservation;
                    // _StrDestineRoomCount reads assigned/total: rows that have a room_code over
                    // the summed amounts. Example: three rows with amounts 1, 2 and null, two of
                    // them with room codes, give 2/3.
                    var ui_count = u_resresmodel._ReserveRoomList.Where(p => !string.IsNullOrEmpty(p._ReserveRoom._room_code)
                        ).Count();
                    u_resresmodel._StrDestineRoomCount = ui_count.ToString() + "/" + u_totalcount.ToString();
                    // Button flags are computed for each row before it is added, so every row in
                    // the new list already carries them.
                    Buttonconstraint(u_resresmodel);
                    destineList.Add(u_resresmodel);
                }
                // Assigning the new collection raises PropertyChanged for ReserveBusList, so the
                // view rebinds to the complete list in one step.
                ReserveBusList = destineList;
            }, () => { this.IsBusy = false; });
        }
        /// <summary>
        /// 获取查询条件
        /// </summary>
        private void GetQueryCondition(ReserveIntime intime, ReserveState state, ReserveMethod mothod, bool ishighseach)
        {
            //根据时间区间和状态以及查询方式查询
            Hashtable ht = Times(intime);
            // Builds the TUReserve filter into U_Reserve from the three selections, the hotel and,
            // for advanced searches, the typed fields. The arrival range from Times is the default
            // and is converted back from the Hashtable's object values.
            DateTime start = Convert.ToDateTime(ht["start"]);
            DateTime end = Convert.ToDateTime(ht["end"]);

            TUReserve u_reserve = new TUReserve()
            {
                _in_time = start,
                _in_time1 = end
            };
            // GetReserveType receives an empty ordertype, so the sources whose branch keeps the
            // passed type are filtered by source with an empty type.
            Hashtable ht_re = GetReserveType(mothod, string.Empty);
            string u_ordersource = ht_re["ordersource"] == null ? null : ht_re["ordersource"].ToString();
            //预订类型
            string u_ordertype = ht_re["ordertype"] == null ? null : ht_re["ordertype"].ToString();
            //预订状态
            string u_strte = GetReserveState(state);

            u_reserve._order_source = u_ordersource;
            u_reserve._order_type = u_ordertype;
            u_reserve._state = u_strte;
            u_reserve._hotelcode = Hotel._hotel_code;
            //如果是高级查询加入以下条件
            if (ishighseach)
            {
                // Empty range fields are filled from the default range and written back through
                // the bound properties, so after an advanced search the screen shows the range
                // actually used.
                if (InBeginTime == null)
                {
                    InBeginTime = start;
                }
                if (InEndTime == null)
                {
                    InEndTime = end;
                }
                u_reserve._in_time = InBeginTime;
                u_reserve._in_time1 = InEndTime;
                u_reserve._name = DestinePerson;
                u_reserve._mobile = Mobile;
                u_reserve._groupname = GropName;
                u_reserve._batch_no = BatchNum;
                // The Roomno property is sent as _third_order_no.
                u_reserve._third_order_no = Roomno;
                // The selected room type's code is sent in _standard_type; with the leading 全部
                // entry selected this is null.
                u_reserve._standard_type = RoomTypeConditon._room_type_code;
            }
            else
            {
                // A plain query clears every advanced field, so changing a filter after an
                // advanced search drops the typed values.
                this.InBeginTime = null;
                this.InEndTime = null;
                this.DestinePerson = null;
                this.Mobile = null;
                this.GropName = null;
                this.BatchNum = null;
                this.Roomno = null;

                // RoomTypeList.First() throws on an empty list; Refresh adds the 全部 entry before
                // its first plain query, so this holds once Refresh has run.
                this.RoomTypeConditon = RoomTypeList.First();
            }
            // U_Reserve is replaced with a new object rather than updated in place, and callers
            // read it right after this call.
            U_Reserve = u_reserve;
        }



        private void NewMethod(Dictionary<object, object>[] roomlist, ObservableCollection<DestineManagementBusModel> u_ReserveBusList)
        {
            DestineManagementBusModel u_resresmodel;
            foreach (DestineManagementBusModel item in u_ReserveBusList)
            {
                u_resresmodel = new DestineManagementBusModel();
                IEnumerable<Dictionary<object, object>> u_hastable = roomlist.Where(p => p["main_order_no"].ToString() == item._Reserve._order_no);
                ObservableCollection<ResserveRoomModel> u_ResserveRoomModelItos = SelectDestineRoom(u_hastable);

                u_resresmodel._Reserve = item._Reserve;
                ///设置用户界面显示的订单编号字段,如果结合了第三方单号就显示为第三方单号,否则显示编号
                u_resresmodel._Reserve._displayorder = item._Reserve._order_no;

                if (!string.IsNullOrEmpty(item._Reserve._third_order_no))
                {
                    u_resresmodel._Reserve._displayorder = item._Reserve._third_order_no;
                }
                u_resresmodel._IsTownHouse = u_ResserveRoomModelItos.Count > 0 ? Constants.TRUE : Constants.FALSE;
                u_resresmodel._ReserveRoomList = u_ResserveRoomModelItos;

                u_resresmodel.Reservation = item.Reservation;

                //statusbar添加天数统计
                item._StrDestineRoomCount = item._RoomokCount.ToString() + "/" + item._DestineRoomCount.ToString();

                Buttonconstraint(u_resresmodel);
            }
        }

        /// <summary>
        /// Converts each room-row dictionary into a ResserveRoomModel by matching key names;
        /// unlisted keys are ignored, and a key that is absent leaves that field at its default.
        /// Text fields turn null into an empty string, while id, amount, price, create_time and
        /// is_handprice are unboxed with casts, so their boxed values must be exactly long, int,
        /// decimal and DateTime, or null for the nullable ones.
        /// </summary>
        public ObservableCollection<ResserveRoomModel> SelectDestineRoom(IEnumerable<Dictionary<object, object>> u_hastable)
        {
            ObservableCollection<ResserveRoomModel> u_RoomModelList = new ObservableCollection<ResserveRoomModel>();
            try
            {

                foreach (Dictionary<object, object> item in u_hastable)
                {
                    ResserveRoomModel u_ReserveRoom = new ResserveRoomModel();
                    foreach (KeyValuePair<object, object> itemKv in item)
                    {
                        if (itemKv.Key.ToString() == "id")
                        {
                            u_ReserveRoom._ReserveRoom._id = (long)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "order_no")
                        {
                            u_ReserveRoom._ReserveRoom._order_no = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "room_no")
                        {
                            u_ReserveRoom._RoomNumber = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "room_type_title")
                        {
                            u_ReserveRoom._RoomTypeTitle = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "roomtype_code")
                        {
                            u_ReserveRoom._ReserveRoom._roomtype_code = itemKv.Value == null ? "" : itemKv.Value.ToString();
                            // The room-type code is also copied into _SelectrRoomType, so the
                            // row's room-type selection starts on the stored type.
                            u_ReserveRoom._SelectrRoomType._room_type_code = u_ReserveRoom._ReserveRoom._roomtype_code;
                        }
                        else if (itemKv.Key.ToString() == "amount")
                        {
                            u_ReserveRoom._ReserveRoom._amount = (int?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "unit_acc_no")
                        {
                            u_ReserveRoom._ReserveRoom._unit_acc_no = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "price")
                        {
                            u_ReserveRoom._ReserveRoom._price = (decimal?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "room_code")
                        {
                            u_ReserveRoom._ReserveRoom._room_code = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "remark")
                        {
                            u_ReserveRoom._ReserveRoom._remark = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "create_time")
                        {
                            u_ReserveRoom._ReserveRoom._create_time = (DateTime?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "state")
                        {
                            u_ReserveRoom._ReserveRoom._state = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "hotelcode")
                        {
                            u_ReserveRoom._ReserveRoom._hotelcode = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "in_time")
                        {
                            u_ReserveRoom._in_time = itemKv.Value == null ? null : (DateTime?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "out_time")
                        {
                            u_ReserveRoom._out_time = itemKv.Value == null ? null : (DateTime?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "main_order_no")
                        {
                            // main_order_no fills both _rela_code and _ReserveRoom._main_order_no
                            // with the same text.
                            u_ReserveRoom._rela_code = itemKv.Value == null ? "" : itemKv.Value.ToString();
                            u_ReserveRoom._ReserveRoom._main_order_no = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "is_handprice")
                        {
                            u_ReserveRoom._ReserveRoom._is_handprice = (int?)itemKv.Value;
                        }
                        else if (itemKv.Key.ToString() == "activity_code")
                        {
                            u_ReserveRoom._ReserveRoom._activity_code = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "event_name")
                        {
                            u_ReserveRoom._ReserveRoom._event_name = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                        else if (itemKv.Key.ToString() == "event_type")
                        {
                            u_ReserveRoom._ReserveRoom._event_type = itemKv.Value == null ? "" : itemKv.Value.ToString();
                        }
                    }
                    u_RoomModelList.Add(u_ReserveRoom);
                }
            }
            catch (Exception)
            {
                // throw; rethrows the caught exception with its original stack trace, so a cast
                // failure reaches the caller unchanged.
                throw;

            }
            return u_RoomModelList;

        }
        #endregion
        #endregion

        /// <summary>
        /// 刷新加载预定界面
        /// </summary>
        public void Refresh()
        {
            //预定刷新的时候加载
            #region 预定时间
            ReserveIntimeList.Clear();
            // Rebuilds the three filter lists and their defaults, loads room types, then runs the
            // first plain query. The three filter lists are cleared first, so calling Refresh
            // again does not duplicate their entries.
            ReserveIntimeList.Add(new ReserveIntime
            {
                ReserveDate = Constants.Orderdate15
            });
            ReserveIntimeList.Add(new ReserveIntime
            {
                ReserveDate = Constants.Orderdate16
            });
            ReserveIntimeList.Add(new ReserveIntime
            {
                ReserveDate = Constants.Orderdate13
            });
            ReserveIntimeList.Add(new ReserveIntime
            {
                ReserveDate = Constants.Orderdate14
            });
            // Orderdate16 is the default range; Times handles it like any unmatched value, which
            // gives today.
            SelectedReserveIntime = ReserveIntimeList.FirstOrDefault(p => p.ReserveDate == Constants.Orderdate16);
            #endregion
            #region 预订状态
            CheckStateList.Clear();
            CheckStateList.Add(new ReserveState
                {
                    State = Constants.Orderdate7
                });
            CheckStateList.Add(new ReserveState
            {
                State = Constants.ZSXN1
            });
            CheckStateList.Add(new ReserveState
            {
                State = Constants.ZSXN0
            });
            CheckStateList.Add(new ReserveState
            {
                State = Constants.ZSXN6
            });
            CheckStateList.Add(new ReserveState
            {
                State = Constants.ZSXN7
            });
            CheckStateList.Add(new ReserveState
            {
                State = Constants.ZSXN8
            });
            // ZSXN1 is the default state, which GetReserveState sends as "0".
            SelectedCheckState = CheckStateList.FirstOrDefault(p => p.State == Constants.ZSXN1);
            #endregion
            #region 预订方式
            DestineTypeList.Clear();
            // Orderdate7 heads both this list and the state list; GetReserveType and
            // GetReserveState map it to empty strings.
            DestineTypeList.Add(new ReserveMethod
                {
                    OrderSource = Constants.Orderdate7
                });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDBD,
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDWX,
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDAL
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDQNEYF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDQNEXF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDYNXF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDYNYF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDXCXF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDXCYF
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDGW
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDZY
            });
            DestineTypeList.Add(new ReserveMethod
            {
                OrderSource = Constants.YDJFHF
            });
            #endregion

            #region 房型
            // An empty TRRoomType is passed as the search condition for room types.
            TRRoomType[] RoomTypelst = RoomConnect.SearchRRoomType(new TRRoomType());
            // The 全部 entry has a null code, so choosing it sends a null _standard_type in advanced
            // searches.
            RoomTypeList.Add(new TRRoomType
                {
                    _room_type_code = null,
                    _room_type_title = "全部"
                });
            foreach (TRRoomType RoomTypeitem in RoomTypelst)
            {
                RoomTypeList.Add(RoomTypeitem);
            }
            this.RoomTypeConditon = RoomTypeList.First();
            #endregion

            // The booking method is selected last, after the room types exist and just before the
            // first query runs.
            SelectedDestineType = DestineTypeList.FirstOrDefault(p => p.OrderSource == Constants.Orderdate7);
            // This plain query also resets RoomTypeConditon through GetQueryCondition.
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, false, Constants.PageIndex, Constants.Pagesize);
        }

        /// <summary>
        /// 按钮响应条件
        /// </summary>
        public void Buttonconstraint(DestineManagementBusModel destine)
        {
            // Derives a row's action-button flags from its order state, order type, source,
            // Reservation and room states; the checks run in sequence, and later ones override
            // earlier ones. Example: source "0", state "0", type "1", Reservation 0 and two rooms
            // in states "2" and "1": the state "0" rule turns on IsAlter, IsDJ and IsNoShow, then
            // the any-room-"2" rule turns off IsNoShow, IsDJ, IsConfirm and IsCancelRecoverBtn,
            // leaving only IsAlter on.
            if (string.IsNullOrEmpty(destine._Reserve._groupname))
            {
                // An empty group name is shown as 个人; modify, confirm and the NoShow dialog path
                // turn it back to null on their copies.
                destine._Reserve._groupname = "个人";
            }
            else
            {
                destine._Reserve._groupname = destine._Reserve._groupname;
            }

            // State "1" turns off IsAlter, IsDJ, IsNoShow and IsConfirm but leaves
            // IsCancelRecoverBtn to the other rules, so the cancel toggle can stay available.
            if (destine._Reserve._state == "1")
            {
                destine.IsAlter = false;
                destine.IsDJ = false;
                destine.IsNoShow = false;
                destine.IsConfirm = false;
            }
            ///即时处理正常预定单，显示全部按钮
            if (destine._Reserve._state == "0")
            {
                // State "0" turns on IsAlter, IsDJ and IsNoShow; IsConfirm and IsCancelRecoverBtn
                // keep whatever value the model already had unless a later rule sets them.
                destine.IsAlter = true;
                destine.IsDJ = true;
                destine.IsNoShow = true;
            }
            if (destine._Reserve._state == "3")
            {
                // State "3" turns off all five flags.
                destine.IsAlter = false;
                destine.IsDJ = false;
                destine.IsNoShow = false;
                destine.IsCancelRecoverBtn = false;
                destine.IsConfirm = false;
            }
            ///线上信用住订单限制操作
            if (destine._Reserve._order_type == "6" || destine.Reservation != 0
                || destine._Reserve._order_type == "7")
            {
                // Order types "6" and "7", and any order with a non-zero Reservation, lose the
                // cancel and confirm buttons.
                destine.IsCancelRecoverBtn = false;
                destine.IsConfirm = false;
                // For types "6" and "7" in state "0", IsDJ goes off and IsNoShow is forced on;
                // later source and room-state rules can still turn IsNoShow off.
                if (destine._Reserve._order_type == "6" || destine._Reserve._order_type == "7")
                {
                    if (destine._Reserve._state == "0")
                    {
                        destine.IsDJ = false;
                        if (!destine.IsNoShow)
                        {
                            destine.IsNoShow = true;
                        }
                    }
                }

            }
            #region 001 去哪儿订单无法操作(取代)
            // Source "4" orders lose NoShow and cancel; confirm is left to the other rules.
            if (destine._Reserve._order_source == "4")
            {
                destine.IsNoShow = false;
                destine.IsCancelRecoverBtn = false;
            }
            #endregion
            //显示接单按钮
            if (destine._Reserve._state == "4")
            {
                destine.IsAlter = false;
                destine.IsDJ = false;
                destine.IsNoShow = false;
                destine.IsCancelRecoverBtn = false;
                // State "4" turns every flag off except IsConfirm, which it turns on, and no later
                // rule can change any of them for this state.
                destine.IsConfirm = true;
            }
            // State "5" turns all five flags off, and no later rule turns any of them back on.
            if (destine._Reserve._state == "5")
            {
                destine.IsAlter = false;
                destine.IsDJ = false;
                destine.IsNoShow = false;
                destine.IsCancelRecoverBtn = false;
                destine.IsConfirm = false;
            }
            //判断携程和艺龙订单
            if (destine._Reserve._order_source == "2" || destine._Reserve._order_source == "3")
            {
                //取消订单取消按钮不可以点击
                if (destine._Reserve._state == "1")
                {
                    destine.IsCancelRecoverBtn = false;
                }
                //携程下的操作只有24小时确认， 所以NoShow不可用
                if (destine._Reserve._order_source == "2")
                {
                    destine.IsNoShow = false;
                }
            }
            // When every room is in state "2" and the order is in state "0", IsAlter and IsConfirm
            // go off. An empty room list also matches, since both counts are 0, so a state "0"
            // order without rooms triggers this rule and the matching rule for state "3" rooms.
            if (destine._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() == destine._ReserveRoomList.Count && destine._Reserve._state == "0")
            {
                destine.IsAlter = false;
                destine.IsConfirm = false;
            }

            // A single room in state "2" is enough to turn off IsNoShow, IsDJ, IsConfirm and
            // IsCancelRecoverBtn on a state "0" order.
            if (destine._ReserveRoomList.Where(p => p._ReserveRoom._state == "2").Count() > 0 && destine._Reserve._state == "0")
            {
                destine.IsNoShow = false;
                destine.IsDJ = false;
                destine.IsConfirm = false;
                destine.IsCancelRecoverBtn = false;
            }

            //批量预定的房间如果全部取消就不可以修改只能批量预定
            if (destine._ReserveRoomList.Where(p => p._ReserveRoom._state == "3").Count() == destine._ReserveRoomList.Count && destine._Reserve._state == "0")
            {
                destine.IsAlter = false;
                destine.IsConfirm = false;
            }
            // Rooms in state "3" follow the same two rules as state "2": all of them turns off
            // IsAlter and IsConfirm, and any of them turns off IsNoShow, IsDJ, IsConfirm and
            // IsCancelRecoverBtn.
            if (destine._ReserveRoomList.Where(p => p._ReserveRoom._state == "3").Count() > 0 && destine._Reserve._state == "0")
            {
                destine.IsNoShow = false;
                destine.IsDJ = false;
                destine.IsConfirm = false;
                destine.IsCancelRecoverBtn = false;
            }
            // Only source "0" orders can keep IsDJ, since this last rule turns it off for every
            // other source.
            if (destine._Reserve._order_source != "0")
            {
                destine.IsDJ = false;
            }
        }
        /// <summary>
        /// 显示预订界面客户账号和档案等
        /// </summary>
        /// <param name="item"></param>
        public void GetReserveRoomList(DestineManagementBusModel item)
        {
            // Customer lookup order is member number first, then unit account, then _medi_code;
            // only the first non-blank one is used, and CustomerType becomes "1", "2" or "3" to
            // match. Each lookup uses First(), which throws InvalidOperationException when the
            // server returns no match.
            if (!string.IsNullOrWhiteSpace(item._Reserve._menber_no))
            {
                item._SelectCustomer.CustomerType = "1";
                item._SelectCustomer.CustomerCode = item._Reserve._menber_no;

                // Only members with _member_state 1 are searched, and the member's type code is
                // then used to fetch the type name.
                MemberClient member = UserConnect.QueryUMember(new TUMember { _acc_no = item._Reserve._menber_no, _member_state = 1 }).First();                              //  根据账号查询档案

                TUMemberType type = UserConnect.SearchUMemberType(new TUMemberType { _type_code = member._member_type }).First();             //  根据档案类型查询
                string typename = string.Empty;
                if (!string.IsNullOrWhiteSpace(type._type_name))
                {
                    // The display name is the member name followed by the type name and card
                    // number in parentheses, or just the card number when the type has no name; a
                    // type named Gold with card 123 gives Name(Gold123).
                    typename = "(" + type._type_name + member._card_no + ")";
                }
                else
                {
                    typename = "(" + member._card_no + ")";
                }
                item._SelectCustomer.CustormerName = member._name + typename;
            }
            else if (!string.IsNullOrWhiteSpace(item._Reserve._unit_acc_no))
            {
                item._SelectCustomer.CustomerType = "2";
                item._SelectCustomer.CustomerCode = item._Reserve._unit_acc_no;
                item._SelectCustomer.CustormerName = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = item._Reserve._unit_acc_no }).First()._name;
            }
            else if (!string.IsNullOrWhiteSpace(item._Reserve._medi_code))
            {
                item._SelectCustomer.CustomerType = "3";
                item._SelectCustomer.CustomerCode = item._Reserve._medi_code;
                item._SelectCustomer.CustormerName = UserConnect.SearchUMedi(new TUMedi { _medi_code = item._Reserve._medi_code }).First()._medi_name;
            }

            // Standard type "1" reads normal standards, "2" hour rooms, "3" special room plans;
            // each fills CheckInStandardObc and selects the first entry.
            if (item._Reserve._standard_type.Equals("1"))
            {
                item.NormalStandard = true;
                ObservableCollection<THStandard> thstand = HotelConnect.SearchHStandard(new THStandard { _standard_code = item._Reserve._standard });
                if (thstand.Any())
                {
                    item._SelectStandard.StandardCode = thstand.First()._standard_code;
                    item._SelectStandard.StandardName = thstand.First()._standard_name;
                }
                item.CheckInStandardObc.Clear();

                foreach (THStandard is_ in thstand)
                {
                    CheckInStandard is__ = new CheckInStandard()
                    {
                        StandardCode = is_._standard_code,
                        StandardName = is_._standard_name,
                        OutTime = is_._out_time
                    };
                    item.CheckInStandardObc.Add(is__);
                }
            }
            else if (item._Reserve._standard_type.Equals("3"))
            {
                item.PreferentialStandard = true;
                ObservableCollection<TRSpecialRoom> trspwcialroom = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom { _plan_code = item._Reserve._standard });
                if (trspwcialroom.Any())
                {
                    item._SelectStandard.StandardCode = trspwcialroom.First()._plan_code;
                    item._SelectStandard.StandardName = trspwcialroom.First()._planname;
                }

                item.CheckInStandardObc.Clear();
                foreach (TRSpecialRoom is_ in trspwcialroom)
                {
                    CheckInStandard is__ = new CheckInStandard()
                    {
                        StandardCode = is_._plan_code,
                        StandardName = is_._planname,
                        OutTime = is_._out_time
                    };
                    item.CheckInStandardObc.Add(is__);
                }
            }
            else if (item._Reserve._standard_type.Equals("2"))
            {
                item.HourStandard = true;
                ObservableCollection<TRHourRoom> trhourrooltype = RoomConnect.SearchRHourRoom(new TRHourRoom { _z_code = item._Reserve._standard });
                if (trhourrooltype.Any())
                {
                    item._SelectStandard.StandardCode = trhourrooltype.First()._z_code;
                    item._SelectStandard.StandardName = trhourrooltype.First()._z_name;
                }

                item.CheckInStandardObc.Clear();
                foreach (TRHourRoom is_ in trhourrooltype)
                {
                    CheckInStandard is__ = new CheckInStandard()
                    {
                        StandardCode = is_._z_code,
                        StandardName = is_._z_name,
                        OutTime = is_._end_time
                    };
                    item.CheckInStandardObc.Add(is__);
                }
            }
            // Each room's price plan follows _is_handprice: 1 gives FJFASGFJ with event 无, 2 gives
            // FJFAHDFJ with the event name looked up by activity code (left as it was if no event
            // is found), and any other value gives FJFASK with event 无.
            foreach (var item1 in item._ReserveRoomList)
            {
                if (item1._ReserveRoom._is_handprice == 1)
                {
                    item1._SelectHousePlan = Constants.FJFASGFJ;
                    item1.SelectActivitytype.Event_name = "无";
                }
                else if (item1._ReserveRoom._is_handprice == 2)//活动房价
                {
                    item1._SelectHousePlan = Constants.FJFAHDFJ;
                    THEventMain eventmain = HotelConnect.SearchTHEventMain(new THEventMain
                    {
                        _event_code = item1._ReserveRoom._activity_code
                    }).FirstOrDefault();
                    if (eventmain != null)
                    {
                        item1.SelectActivitytype.Event_name = eventmain._event_name;
                    }
                }
                else
                {
                    item1._SelectHousePlan = Constants.FJFASK;
                    item1.SelectActivitytype.Event_name = "无";
                }
            }
        }

        /// <summary>
        /// Reloads an order's details from the server before an action dialog opens: one
        /// GetRerserveRoomInfo call supplies the customer and the check-in standards, and a second
        /// call replaces the room list. Unlike GetReserveRoomList it makes no per-field customer
        /// lookups, and its event names come from the room rows themselves.
        /// </summary>
        public void GetReserveRoomListNew(DestineManagementBusModel item)
        {
            SelectReserveRoom allreserveroom = UserConnect.GetRerserveRoomInfo(item._Reserve);
            item._SelectCustomer.CustomerType = allreserveroom.CustomerType;
            item._SelectCustomer.CustormerName = allreserveroom.CustormerName;
            item._SelectCustomer.CustomerCode = allreserveroom.CustomerCode;

            // The standards are rebuilt from scratch on each call, so opening the same row twice
            // does not duplicate them.
            item.CheckInStandardObc.Clear();
            if (!string.IsNullOrEmpty(item._Reserve._salesman))
            {
                // UserName is a screen-level property, not part of the row; when the order has no
                // salesman or the user is not found, it keeps its previous value.
                THUser user = Model.WareHouseConnect.SearchHUser(new THUser { _user_id = item._Reserve._salesman }).FirstOrDefault();
                if (user != null)
                {
                    UserName = user._name;
                }
            }
            // Each standard row must contain method, standard_code, standard_name and out_time.
            // The method flags accumulate, so an order with standards of two methods sets both
            // flags.
            foreach (Dictionary<object, object> item1 in allreserveroom.StandRoomlist)
            {
                if (item1["method"].ToString() == Constants.RZBZLX1)
                {
                    item.NormalStandard = true;
                }
                if (item1["method"].ToString() == Constants.RZBZLX2)
                {
                    item.HourStandard = true;
                }
                if (item1["method"].ToString() == Constants.RZBZLX3)
                {
                    item.PreferentialStandard = true;
                }
                item._SelectStandard.StandardCode = item1["standard_code"].ToString();
                item._SelectStandard.StandardName = item1["standard_name"].ToString();
                CheckInStandard is__ = new CheckInStandard()
                {
                    StandardCode = item1["standard_code"].ToString(),
                    StandardName = item1["standard_name"].ToString(),
                    OutTime = Convert.ToDateTime(item1["out_time"])
                };
                // _SelectStandard is reassigned on every row, so after the loop it holds the last
                // standard read.
                item._SelectStandard = is__;
                item.CheckInStandardObc.Add(is__);
            }
            // The room list built during the page load is replaced by a list fetched from the
            // server by order number.
            item._ReserveRoomList = UserConnect.SelectDestineRoom(new TUReserve { _order_no = item._Reserve._order_no });
            foreach (var item1 in item._ReserveRoomList)
            {
                if (item1._ReserveRoom._is_handprice == 1)
                {
                    item1._SelectHousePlan = Constants.FJFASGFJ;
                    item1.SelectActivitytype.Event_name = "无";
                }
                else if (item1._ReserveRoom._is_handprice == 2)//活动房价
                {
                    item1._SelectHousePlan = Constants.FJFAHDFJ;
                    item1.SelectActivitytype.Event_code = item1._ReserveRoom._activity_code;
                    item1.SelectActivitytype.Event_name = item1._ReserveRoom._event_name;
                }
                else
                {
                    // Rooms that are neither hand-priced nor activity-priced get event 无, and
                    // their _SelectHousePlan is not set here.
                    item1.SelectActivitytype.Event_name = "无";
                }
            }

        }

        /// <summary>
        /// 房价方案1-散客房2-长住3-团队 4 -免费 5-同行 6-会议 7-协议
        /// </summary>
        /// <param name="markeType"></param>
        /// <param name="checkinType"></param>
        /// <returns></returns>
        private string GetRoomPricePlan(string markeType, int checkinType)
        {
            // Picks a price-plan constant from market type and check-in type. Check-in types 2, 3
            // and 4 give FJFAZD, FJFATS and FJFAMF for every market type; type 1 depends on the
            // market: 单位 gives FJFADW, 中介 gives FJFAZJ, 会员 gives FJFAHY, and 散客 or any other text
            // gives FJFASK. Any other check-in type gives FJFASK. Example: (会员, 1) gives FJFAHY
            // and (单位, 5) gives FJFASK.
            string pricePlan = Constants.FJFASK;
            switch (markeType)
            {
                case "散客":
                    switch (checkinType)
                    {
                        case 1:
                            pricePlan = Constants.FJFASK;
                            break;
                        case 2:
                            pricePlan = Constants.FJFAZD;
                            break;
                        case 3:
                            pricePlan = Constants.FJFATS;
                            break;
                        case 4:
                            pricePlan = Constants.FJFAMF;
                            break;
                        default:
                            pricePlan = Constants.FJFASK;
                            break;

                    }
                    break;
                case "单位":
                    switch (checkinType)
                    {
                        case 1:
                            pricePlan = Constants.FJFADW;
                            break;
                        case 2:
                            pricePlan = Constants.FJFAZD;
                            break;
                        case 3:
                            pricePlan = Constants.FJFATS;
                            break;
                        case 4:
                            pricePlan = Constants.FJFAMF;
                            break;
                        default:
                            pricePlan = Constants.FJFASK;
                            break;
                    }
                    break;
                case "中介":
                    switch (checkinType)
                    {
                        case 1:
                            pricePlan = Constants.FJFAZJ;
                            break;
                        case 2:
                            pricePlan = Constants.FJFAZD;
                            break;
                        case 3:
                            pricePlan = Constants.FJFATS;
                            break;
                        case 4:
                            pricePlan = Constants.FJFAMF;
                            break;
                        default:
                            pricePlan = Constants.FJFASK;
                            break;
                    }
                    break;
                case "会员":
                    switch (checkinType)
                    {
                        case 1:
                            pricePlan = Constants.FJFAHY;
                            break;
                        case 2:
                            pricePlan = Constants.FJFAZD;
                            break;
                        case 3:
                            pricePlan = Constants.FJFATS;
                            break;
                        case 4:
                            pricePlan = Constants.FJFAMF;
                            break;
                        default:
                            pricePlan = Constants.FJFASK;
                            break;
                    }
                    break;
                default:
                    switch (checkinType)
                    {
                        case 1:
                            pricePlan = Constants.FJFASK;
                            break;
                        case 2:
                            pricePlan = Constants.FJFAZD;
                            break;
                        case 3:
                            pricePlan = Constants.FJFATS;
                            break;
                        case 4:
                            pricePlan = Constants.FJFAMF;
                            break;
                        default:
                            pricePlan = Constants.FJFASK;
                            break;
                    }
                    break;
            }
            return pricePlan;
        }

        /// <summary>
        /// 判断订单是否已经自动取消
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool AtuoCancle(DestineManagementBusModel model)
        {
            // Asks the server for this order number restricted to state "1"; any match means the
            // server holds the order as state "1" even if the row on screen shows otherwise. Any
            // exception is caught and reported as false, so a failed check lets the action go
            // ahead.
            try
            {
                bool result = false;
                ObservableCollection<TUReserve> oc = UserConnect.SearchUReserve(new TUReserve { _order_no = model._Reserve._order_no, _state = "1" });
                if (oc.Count > 0)
                {
                    result = true;
                }
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }


        #region 属性定义
        /// <summary>
        /// 预定时间
        /// </summary>
        ObservableCollection<ReserveIntime> _reserveIntimeList = null;
        public ObservableCollection<ReserveIntime> ReserveIntimeList
        {
            get { return _reserveIntimeList ?? (_reserveIntimeList = new ObservableCollection<ReserveIntime>()); }
            set
            {
                _reserveIntimeList = value;
                this.RaisePropertyChanged("ReserveIntimeList");
            }
        }
        /// <summary>
        /// 当前预订日期
        /// </summary>
        ReserveIntime _selectedReserveIntime = null;
        public ReserveIntime SelectedReserveIntime
        {
            // The getter never returns null: it creates an empty ReserveIntime on first read, so
            // the handlers can read ReserveDate without a null check.
            get { return _selectedReserveIntime ?? (_selectedReserveIntime = new ReserveIntime()); }
            set
            {
                // A null from the binding is replaced by the selection remembered by the last
                // query and sets _flag, which makes the change handler return early; a real value
                // clears _flag.
                if (value == null)
                {
                    _flag = true;
                    value = _selectintime;
                }
                else
                {
                    _flag = false;
                }
                _selectedReserveIntime = value;
                this.RaisePropertyChanged("SelectedReserveIntime");
            }
        }
        /// <summary>
        /// 预定状态
        /// </summary>
        ObservableCollection<ReserveState> _checkStateList = null;
        public ObservableCollection<ReserveState> CheckStateList
        {
            get { return _checkStateList ?? (_checkStateList = new ObservableCollection<ReserveState>()); }
            set
            {
                _checkStateList = value;
                this.RaisePropertyChanged("CheckStateList");
            }
        }
        /// <summary>
        /// 当前选中预订状态
        /// </summary>
        ReserveState _selectedCheckState = null;
        public ReserveState SelectedCheckState
        {
            get { return _selectedCheckState ?? (_selectedCheckState = new ReserveState()); }
            set
            {
                // Same null-restore rule as SelectedReserveIntime, using the state remembered by
                // the last query.
                if (value == null)
                {
                    _flag = true;
                    value = _selectstate;
                }
                else
                {
                    _flag = false;
                }
                _selectedCheckState = value;
                this.RaisePropertyChanged("SelectedCheckState");
            }
        }
        /// <summary>
        /// 预定方式
        /// </summary>
        ObservableCollection<ReserveMethod> _destineTypeList = null;
        public ObservableCollection<ReserveMethod> DestineTypeList
        {
            get { return _destineTypeList ?? (_destineTypeList = new ObservableCollection<ReserveMethod>()); }
            set
            {
                _destineTypeList = value;
                this.RaisePropertyChanged("DestineTypeList");
            }
        }
        /// <summary>
        /// 当前选中预定方式
        /// </summary>
        ReserveMethod _selectedDestineType = null;
        public ReserveMethod SelectedDestineType
        {
            get { return _selectedDestineType ?? (_selectedDestineType = new ReserveMethod()); }
            set
            {
                // Same null-restore rule, using the booking method remembered by the last query.
                if (value == null)
                {
                    _flag = true;
                    value = _selectmethod;
                }
                else
                {
                    _flag = false;
                }
                _selectedDestineType = value;
                this.RaisePropertyChanged("SelectedDestineType");
            }
        }
        /// <summary>
        /// 酒店
        /// </summary>
        public THHotel Hotel
        {
            get { return hotel; }
            set
            {
                hotel = value;
                base.RaisePropertyChanged("Hotel");
            }
        }
        string userName;
        /// <summary>
        /// 操作人名称
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; this.RaisePropertyChanged("UserName"); }
        }

        #region 酒店选择按钮
        public DelegateCommand<object> SelectHotelCommand
        {
            // Each read returns a new command whose CanExecute always returns true.
            get { return new DelegateCommand<object>(ExecSelectHotelCommand, CanExecSelectHotelCommand); }
        }
        private bool CanExecSelectHotelCommand(object arg)
        {
            return true;
        }
        private void ExecSelectHotelCommand(object obj)
        {
            SelectHotel lect = new SelectHotel();
            lect.ShowDialog();
            // The dialog's DataContext is read after ShowDialog returns; the hotel is replaced
            // only when the chosen hotel has a non-null code, but the advanced query from the
            // first page runs in both cases.
            SelectHotelVm vm = lect.DataContext as SelectHotelVm;
            if (vm.SelectHotel._hotel_code != null)
            {
                this.Hotel = vm.SelectHotel;
            }
            SelectReseveOrderList(this.SelectedReserveIntime, this.SelectedCheckState, this.SelectedDestineType, true, Constants.PageIndex, Constants.Pagesize);
        }
        #endregion

        /// <summary>
        /// 显示高级查询
        /// </summary>
        public string IsShowHotel
        {
            get { return isShowHotel; }
            set
            {
                isShowHotel = value;
                base.RaisePropertyChanged("IsShowHotel");
            }
        }
        /// <summary>
        /// 显示备注
        /// </summary>
        public string IsRemark
        {
            get { return _isremark; }
            set
            {
                _isremark = value;
                this.RaisePropertyChanged("IsRemark");
            }
        }

        #region 高级查询

        /// <summary>
        /// 是否已预定
        /// </summary>
        bool _isDestine = false;
        public bool IsDestine
        {
            get { return _isDestine; }
            set
            {
                _isDestine = value;
                this.RaisePropertyChanged("IsDestine");
            }
        }
        DateTime? _InBeginTime = null;
        /// <summary>
        /// Advanced-search arrival start; GetQueryCondition fills it from the default range when it
        /// is empty and clears it on a plain query. InEndTime below follows the same rules.
        /// </summary>
        public DateTime? InBeginTime
        {
            get
            {
                return _InBeginTime;
            }
            set
            {
                _InBeginTime = value;
                this.RaisePropertyChanged("InBeginTime");
            }
        }
        DateTime? _InEndTime = null;
        public DateTime? InEndTime
        {
            get { return _InEndTime; }
            set
            {
                _InEndTime = value;
                this.RaisePropertyChanged("InEndTime");
            }
        }
        /// <summary>
        /// 预订人
        /// </summary>
        string _DestinePerson = null;
        public string DestinePerson
        {
            get { return _DestinePerson; }
            set
            {
                _DestinePerson = value;
                this.RaisePropertyChanged("DestinePerson"); ;
            }
        }
        /// <summary>
        /// 联系方式
        /// </summary>
        string _Mobile = null;
        public string Mobile
        {
            get { return _Mobile; }
            set
            {
                _Mobile = value;
                this.RaisePropertyChanged("Mobile");
            }
        }
        string _GropName = null;
        /// <summary>
        /// 团队名称
        /// </summary>
        public string GropName
        {
            get { return _GropName; }
            set
            {
                _GropName = value;
                this.RaisePropertyChanged("GropName");
            }
        }
        string _BatchNum = null;
        /// <summary>
        /// 批次号
        /// </summary>
        public string BatchNum
        {
            get { return _BatchNum; }
            set
            {
                _BatchNum = value; this.RaisePropertyChanged("BatchNum");
            }
        }
        String _Roomno = null;
        /// <summary>
        /// 第三方订单号
        /// </summary>
        public string Roomno
        {
            get { return _Roomno; }
            set { _Roomno = value; this.RaisePropertyChanged("Roomno"); }
        }

        #endregion

        /// <summary>
        /// 房型
        /// </summary>
        ObservableCollection<TRRoomType> _roomTypeList = new ObservableCollection<TRRoomType>();
        /// <summary>
        /// Refresh fills it with a leading 全部 entry whose code is null, followed by the room types
        /// from the server.
        /// </summary>
        public ObservableCollection<TRRoomType> RoomTypeList
        {
            get { return _roomTypeList; }
            set
            {
                _roomTypeList = value;
                this.RaisePropertyChanged("RoomTypeList");
            }
        }
        TRRoomType _roomTypeConditon = new TRRoomType();
        /// <summary>
        /// 查询房型条件
        /// </summary>
        public TRRoomType RoomTypeConditon
        {
            // Its _room_type_code is sent as _standard_type in advanced searches, and plain
            // queries reset it to the first room type.
            get { return _roomTypeConditon; }
            set
            {
                _roomTypeConditon = value;
                this.RaisePropertyChanged("RoomTypeConditon");
            }
        }

        #region 展示绑定的Model
        ObservableCollection<DestineManagementBusModel> _reservebuslist;
        /// <summary>
        /// 展示预订的Model
        /// </summary>
        public ObservableCollection<DestineManagementBusModel> ReserveBusList
        {
            // Never null for readers, since it is created on first read; SelectReseveOrderList
            // clears it and then assigns a newly built collection.
            get
            {
                if (_reservebuslist == null)
                {
                    _reservebuslist = new ObservableCollection<DestineManagementBusModel>();
                }
                return _reservebuslist;
            }
            set { _reservebuslist = value; this.RaisePropertyChanged("ReserveBusList"); }
        }

        ObservableCollection<ResserveRoomModel> _reserveroomlist;
        /// <summary>
        /// 展示预订的房间
        /// </summary>
        public ObservableCollection<ResserveRoomModel> ReserveRoomList
        {
            get
            {
                if (_reserveroomlist == null)
                {
                    _reserveroomlist = new ObservableCollection<ResserveRoomModel>();
                }
                return _reserveroomlist;
            }
            set
            {
                _reserveroomlist = value;
                this.RaisePropertyChanged("ReserveRoomList");
            }
        }
        #endregion

        #endregion

        #region 选择的item
        /// <summary>
        /// 选择的对象
        /// </summary>
        DestineManagementBusModel _selectreservebusitem;
        /// <summary>
        /// 选中对象
        /// </summary>
        public DestineManagementBusModel _SelectReserveBusItem
        {
            // AddCom sets it to null, and QueryInfo writes log entries onto it, so it must hold a
            // row before logs are requested.
            get { return _selectreservebusitem; }
            set
            {
                _selectreservebusitem = value;
                this.RaisePropertyChanged("_SelectReserveBusItem");
            }
        }
        #endregion

        #region 属性
        DataPage<DestineManagementBusModel> _page;
        /// <summary>
        /// Holds the last server page; its PageUtil._pageIndex is what the row actions pass back
        /// when they reload the current page.
        /// </summary>
        public DataPage<DestineManagementBusModel> Page
        {
            get { return _page ?? (_page = new DataPage<DestineManagementBusModel>()); }
            set { _page = value; this.RaisePropertyChanged("Page"); }
        }
        DataPage<TUReserve> _checkpage;
        public DataPage<TUReserve> CheckPage
        {
            get { return _checkpage ?? (_checkpage = new DataPage<TUReserve>()); }
            set { _checkpage = value; this.RaisePropertyChanged("CheckPage"); }
        }
        #endregion

        #region 导出
        public DelegateCommand<object> ExportCommand
        {
            get { return new DelegateCommand<object>(ExecExport, CanExecExport); }
        }
        private void ExecExport(object o)
        {
            ExportData();
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void ExportData()
        {
            // Exports the orders matching the current filters to a spreadsheet file through
            // ExportToExcelByNPOI. Nothing is queried unless SetSavePath returns true; the export
            // then takes its rows from CreateExportDataSoure, its columns from CreateDic, and
            // passes each value through DataTransformFunc.
            ExportToExcelByNPOI<DestineManagementBusModel, List<DestineManagementBusModel>> excel = new ExportToExcelByNPOI<DestineManagementBusModel, List<DestineManagementBusModel>>();

            bool isok = excel.SetSavePath("预定查询");
            if (isok)
            {
                excel.dataToExport = this.CreateExportDataSoure();
                excel.customExportData = this.CreateDic();
                excel.GenerateExcel(DataTransformFunc);
            }
        }

        /// <summary>
        /// Called for each exported value with its property path. Only _Reserve._state is
        /// translated: "0", "1", "3", "4" and "5" become 正常, 取消, NOSHOW, 待确认 and 拒单, and any other
        /// state exports as null. Every other column passes its value through unchanged.
        /// </summary>
        private object DataTransformFunc(string name, object value)
        {
            object obj = null;
            switch (name)
            {
                case "_Reserve._state":
                    if ((string)value == "0")
                        obj = "正常";
                    else if ((string)value == "1")
                        obj = "取消";
                    else if ((string)value == "3")
                        obj = "NOSHOW";
                    else if ((string)value == "5")
                        obj = "拒单";
                    else if ((string)value == "4")
                        obj = "待确认";
                    break;
                default:
                    obj = value;
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Maps each exported property path on DestineManagementBusModel (dotted for nested
        /// _Reserve fields) to its column header; Reservation appears under 预订金.
        /// </summary>
        private Dictionary<string, string> CreateDic()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic.Add("_Reserve._name", "预订人");
            dic.Add("_Reserve._order_method", "预订方式");
            dic.Add("_Reserve._mobile", "手机号码");
            dic.Add("_Reserve._create_time", "预订时间");
            dic.Add("_Reserve._in_time", "预抵时间");
            dic.Add("_Reserve._daynum", "天数");
            dic.Add("_StrDestineRoomCount", "间数");
            dic.Add("Reservation", "预订金");
            dic.Add("_Reserve._state", "状态");
            dic.Add("_Reserve._groupname", "团队");
            dic.Add("_Reserve._cred_no", "证件号");
            dic.Add("_Reserve._order_no", "预订单号");
            dic.Add("_Reserve._batch_no", "批次号");

            return dic;
        }
        /// <summary>
        /// Rebuilds the filter as an advanced search, which also fills empty range fields on the
        /// screen, then fetches the matching orders with a null PageUtil instead of the screen's
        /// page settings.
        /// </summary>
        private List<DestineManagementBusModel> CreateExportDataSoure()
        {
            GetQueryCondition(SelectedReserveIntime, SelectedCheckState, SelectedDestineType, true);
            List<DestineManagementBusModel> destineLst = new List<DestineManagementBusModel>();

            Dictionary<Object, Object>[] roomlist = null;
            DataPage<DestineManagementBusModel> page = UserConnect.QueryUReservePage(U_Reserve, null, out roomlist);
            for (int i = 0; i < page.List.Count(); i++)
            {
                DestineManagementBusModel destine = new DestineManagementBusModel();
                DestineManagementBusModel dbm = new DestineManagementBusModel();
                destine = page.List[i];
                int u_totalcount = 0;
                int RoomokCount = 0;
                // Room rows are fetched with one extra server call per order, by main order
                // number.
                ObservableCollection<ResserveRoomModel> GetList = UserConnect.SearchUReserveRoom(new TUReserveRoom { _main_order_no = destine._Reserve._order_no });
                u_totalcount = GetList.Count();
                // Here the text is rows with a room code over the number of rows, not over the
                // summed amounts as in the list view. Example: three rows with amounts 2, 1 and 1
                // and one room code export as 1/3, while the screen shows 1/4.
                RoomokCount = GetList.Where(p => !string.IsNullOrEmpty(p._ReserveRoom._room_code)).Count();
                dbm._StrDestineRoomCount = RoomokCount.ToString() + "/" + u_totalcount.ToString();
                destine._StrDestineRoomCount = dbm._StrDestineRoomCount;
                destineLst.Add(destine);
            }
            return destineLst;
        }
        private bool CanExecExport(object o)
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Loads details for a row by tab index: 1 loads the order's logs, 0 reloads its room and
        /// standard details through GetReserveRoomListNew, and any other index does nothing.
        /// </summary>
        public void QueryInfo(int index, DestineManagementBusModel itemOrderRela)
        {
            OrderRelaModel ord = new OrderRelaModel();

            switch (index)
            {
                //日志
                case 1:
                    ObservableCollection<TUCheckInLog> checkloglist = new ObservableCollection<TUCheckInLog>();
                    TUCheckInLog _TuCheckInlog = new TUCheckInLog { _order_no = itemOrderRela._Reserve._order_no };
                    // Logs are searched by order number with a null paging argument; each entry is
                    // copied with its business type translated by GetBusinesstypeByChinesse and
                    // its _creater moved into _name.
                    foreach (TUCheckInLog item in UserConnect.SearchUCheckInLog(_TuCheckInlog,null).List)
                    {
                        TUCheckInLog temp = new TUCheckInLog();
                        temp._business_type = GetBusinesstypeByChinesse(item._business_type);
                        temp._business_detail = item._business_detail;
                        temp._create_time = item._create_time;
                        temp._name = item._creater;
                        temp._id = item._id;
                        temp._ip = item._ip;
                        temp._isChanged = item._isChanged;
                        temp._isDeleted = item._isDeleted;
                        temp._price = item._price;
                        ord.TuCheckInLogList.Add(temp);
                        checkloglist.Add(temp);
                    }
                    // The logs go onto _SelectReserveBusItem rather than the itemOrderRela
                    // argument, so the selected row must be set before this case runs.
                    _SelectReserveBusItem._CheckInLogList = checkloglist;
                    break;
                case 0:
                    //住房详情
                    GetReserveRoomListNew(itemOrderRela);
                    break;
                default:
                    break;
            }


        }
        /// <summary>
        /// CanCelDestine sets it false before the server update and back to true after the reply.
        /// </summary>
        public bool IsBtnCancelEnable
        {
            get { return isbtncancelenable; }
            set
            {
                isbtncancelenable = value;
                this.RaisePropertyChanged("IsBtnCancelEnable");
            }
        }
        bool isbtncancelenable = true;

        /// <summary>
        /// 日志
        /// </summary>
        ObservableCollection<TUCheckInLog> _checkinlog;

        public ObservableCollection<TUCheckInLog> CheckInLogList
        {
            get
            {
                if (_checkinlog == null)
                {
                    _checkinlog = new ObservableCollection<TUCheckInLog>();
                }
                return _checkinlog;
            }
            set
            {
                _checkinlog = value;
                this.RaisePropertyChanged("CheckInLogList");
            }
        }

        /// <summary>
        /// Translates a log business-type code such as Y1-4 or Y3-8 into the name of the matching
        /// member of one of the Constants log enums, using ToString.
        /// </summary>
        public string GetBusinesstypeByChinesse(string smallbusinesstype)
        {
            string result = string.Empty;
            switch (smallbusinesstype)
            {
                case "Y1-1":
                    result = Constants.YdddLog.预定.ToString();
                    break;
                case "Y1-2":
                    result = Constants.YdddLog.修改预定.ToString();
                    break;
                case "Y1-3":
                    result = Constants.YdddLog.修改预定房态.ToString();
                    break;
                case "Y1-4":
                    result = Constants.YdddLog.确认.ToString();
                    break;
                case "Y1-5":
                    result = Constants.YdddLog.打印.ToString();
                    break;
                case "Y1-6":
                    result = Constants.YdddLog.分配.ToString();
                    break;
                case "Y1-7":
                    result = Constants.YdddLog.重新分配.ToString();
                    break;
                case "Y2-0":
                    result = Constants.Rzddlog.入住.ToString();
                    break;
                case "Y2-1":
                    result = Constants.Rzddlog.换房.ToString();
                    break;
                case "Y2-2":
                    result = Constants.Rzddlog.拒绝入住.ToString();
                    break;
                case "Y3-0":
                    result = Constants.OrderYdLog.预定.ToString();
                    break;
                case "Y3-1":
                    result = Constants.OrderYdLog.修改预定.ToString();
                    break;
                case "Y3-2":
                    result = Constants.OrderYdLog.修改预定房态.ToString();
                    break;
                case "Y3-3":
                    result = Constants.OrderYdLog.确认.ToString();
                    break;
                case "Y3-4":
                    result = Constants.OrderYdLog.打印.ToString();
                    break;
                case "Y3-5":
                    result = Constants.OrderYdLog.分配.ToString();
                    break;
                case "Y3-6":
                    result = Constants.OrderYdLog.重新分配.ToString();
                    break;
                case "Y3-7":
                    result = Constants.OrderYdLog.催付.ToString();
                    break;
                case "Y3-8":
                    result = Constants.OrderYdLog.撤单.ToString();
                    break;
                case "Y3-9":
                    result = Constants.OrderYdLog.涉及恶意电商订单.ToString();
                    break;
                case "Y3-10":
                    result = Constants.OrderYdLog.其他.ToString();
                    break;
                case "Y3-13":
                    result = Constants.OrderYdLog.同意申请.ToString();
                    break;
                case "Y4-0":
                    result = Constants.ZwLog.绑定.ToString();
                    break;
                case "Y4-1":
                    result = Constants.ZwLog.更改.ToString();
                    break;
                case "Y5-0":
                    result = Constants.TfLog.预定.ToString();
                    break;
                case "Y5-1":
                    result = Constants.TfLog.入住.ToString();
                    break;
                case "Y6-0":
                    result = Constants.Other.房价方案变更.ToString();
                    break;
                case "Y6-1":
                    result = Constants.Other.State变更.ToString();
                    break;
                case "Y6-2":
                    result = Constants.Other.备注信息变更.ToString();
                    break;
                case "Y6-3":
                    result = Constants.Other.跟进人变更.ToString();
                    break;
                default:
                    // An unknown code gives the name of the zero value of Constants.YdddLog, or
                    // the text 0 if that enum has no member with value 0.
                    result = default(Constants.YdddLog).ToString();
                    break;

            }
            return result;
        }
    }
}
