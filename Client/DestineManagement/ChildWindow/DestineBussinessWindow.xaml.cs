/*
 * Code-behind for a reservation dialog. Its constructor creates a DestineBussinessViewModel, makes
 * it the DataContext and registers for a "Close" message. Most handlers re-read the view model
 * from DataContext and forward the clicked row or the selected item to it. The window's own logic
 * covers four things: showing a help topic, a popup that closes by timer, a remark dialog for each
 * row, and SelctRoomMethod. SelctRoomMethod opens a room picker and spreads the picked rooms over
 * the given reservation row and a list of extra rows.
 */
using CheckIn.ChildWindow;
using CheckIn.ViewModel;
using Common.Control;
using DestineManagement.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Model.RoomService;
using Model.UserModels;
using Model.UserService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DestineManagement.ChildWindow
{
    /// summary
    /// DestineBussinessWindow.xaml 的交互逻辑
    /// /summary
    public partial class DestineBussinessWindow : Telerik.Windows.Controls.RadWindow
    {
        /// <summary>
        /// View model behind the window. Many handlers reassign it from DataContext before use, so
        /// it always ends up as whatever DataContext currently holds.
        /// </summary>
        private DestineBussinessViewModel _vm;

        /// <summary>
        /// Set to true only by the first constructor's "Close" message handler, after the window
        /// has closed. The caller can read it once the window is gone to tell a message-driven
        /// close from other closes.
        /// </summary>
        public bool isRingClose = false;

        /// <summary>
        /// Main constructor. It wires the help handlers for F1 and clicks, sets the application's
        /// main window as owner, and builds the view model from the given reservation data, hotel
        /// code and guest.
        /// </summary>
        public DestineBussinessWindow(DestineManagementBusModel dmb, string hotelcode, TUGuestByPhone ringGuest)
        {
            InitializeComponent();
            this.MouseLeftButtonDown +=RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
            this.Owner = Application.Current.MainWindow;
            _vm = new DestineBussinessViewModel(dmb, hotelcode, ringGuest);
            this.DataContext = _vm;

            if (dmb != null)
            {
                // When the reservation's order type is "8", the BtnHourStandard and
                // BtnPreferentialStandard buttons are disabled. dmb._Reserve is read without a
                // null check, so a non-null dmb must carry a reservation.
                if (dmb._Reserve._order_type == "8")
                {
                    BtnHourStandard.IsEnabled = false;
                    BtnPreferentialStandard.IsEnabled = false;
                }
            }

            // Registers this window with the default MVVM Light messenger, with the window itself
            // as recipient. Any String message equal to "Close" sent through the default messenger
            // closes it.
            Messenger.Default.Register<String>(this, (cmdSring) =>
            {
                if (cmdSring == "Close")
                {
                    this.Close();
                    // The flag is set after Close() returns, so code that runs during closing
                    // still sees false.
                    isRingClose = true;
                }
            });

        }

        /// <summary>
        /// Checks the live keyboard state for F1 rather than e.Key, so help opens whenever F1 is
        /// held down while any key event reaches the window.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {

                string installpath = AppDomain.CurrentDomain.BaseDirectory;

                HelpAction();
            }
        }

        /// <summary>
        /// Hit-tests the visual tree at the click point. The callback returns Stop on the first
        /// result, so only the topmost visual is checked. Help opens only when that visual is an
        /// Image named "helpBtn".
        /// </summary>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);

            VisualTreeHelper.HitTest(this, null, func =>
            {

                if (func.VisualHit is Image)
                {
                    Image image = func.VisualHit as Image;

                    if (image.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }

                return HitTestResultBehavior.Stop;
            }, new PointHitTestParameters(p));
        }


        /// <summary>
        /// Appends the help file name to the application base directory. It then uses WinForms
        /// Help.ShowHelp with no parent control to open that compiled help file at a fixed topic
        /// anchor.
        /// </summary>
        private void HelpAction()
        {
            string installpath = AppDomain.CurrentDomain.BaseDirectory;
            string path = installpath + "金天鹅帮助手册.chm";

            System.Windows.Forms.Help.ShowHelp(null, path, System.Windows.Forms.HelpNavigator.Topic, "预订.html#7.2.2.1");
        }

        /// <summary>
        /// Constructor that builds the view model from a room state model. Unlike the main
        /// constructor, it adds no F1 or click help handlers, does not check the order type, and
        /// never sets isRingClose.
        /// </summary>
        public DestineBussinessWindow(Model.RoomMinStateModel u_model)
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            _vm = new DestineBussinessViewModel(u_model);
            this.DataContext = _vm;
            Messenger.Default.Register<String>(this, (cmdSring) =>
            {
                if (cmdSring == "Close")
                {
                    this.Close();
                }
            });
        }

        private void Tb_GroupName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }



        /// <summary>
        /// Shows the tip popup and starts the two-second timer. Marking the event handled stops the
        /// key-up from bubbling further.
        /// </summary>
        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            tipPopup.IsOpen = true;
            timer.Elapsed += timer_Elapsed;
            timer.Start();
            e.Handled = true;
        }


        /// <summary>
        /// System.Timers.Timer raises Elapsed on a worker thread, so the popup is closed through
        /// the window's Dispatcher. Stopping first keeps the auto-resetting timer from firing again
        /// every two seconds.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            timer.Stop();

            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(ClosePopup));
        }


        private void ClosePopup()
        {
            tipPopup.IsOpen = false;
        }

        /// summary
        /// 选择客户信息
        /// /summary
        /// param name="sender"/param
        /// param name="e"/param
        private void BtnSelectCustormer_Click(object sender, RoutedEventArgs e)
        {
            _vm.BtnSelectCustormer_Click(sender, e);
        }

        /// <summary>
        /// Stay length passed to the room picker as Days. It starts at 1 and is overwritten from
        /// the reservation's _daynum in Btn_SelectRoom_Click.
        /// </summary>
        private int _days = 1;
        /// <summary>
        /// Interval of 2000 ms, which is the time the tip popup stays open.
        /// </summary>
        System.Timers.Timer timer = new System.Timers.Timer(2000);

        /// summary
        /// 标准选择之后改变
        /// /summary
        /// param name="sender"/param
        /// param name="e"/param
        private void StandardName_SelectionChanged(object sender, EventArgs e)
        {
            // Reads the CheckInStandard chosen in the combo box and lets the view model
            // recalculate the row for it.
            _vm = this.DataContext as DestineBussinessViewModel;
            CheckInStandard standard = (sender as Telerik.Windows.Controls.RadComboBox).SelectedItem as CheckInStandard;
            _vm.StandarSelectChang(standard);

        }

        private void selectVm_SelectCustormerSelect(object sender, EventArgs e)
        {
            if (_vm == null)
            {
                _vm = this.DataContext as DestineBussinessViewModel;
            }
            // Copies the customer chosen in the SelectKY control's view model into this view
            // model, then calls ChangedCust so dependent fields update.
            _vm.SelectCustomer = ((sender as SelectKY).DataContext as SelectKyViewMode).SelectCustomer;
            _vm.ChangedCust();
        }

        private void Btn_FastSave_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Btn_FastCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without saving anything.
            this.Close();
        }



        #region 选择房间
        /// <summary>
        /// Copies the reservation's arrival time into the clicked row and stores its day count in
        /// _days. It then hands the row, wrapped in a new one-item list, to the view model's
        /// BatchSelctRoomMethod.
        /// </summary>
        private void Btn_SelectRoom_Click(object sender, EventArgs e)
        {
            _vm = this.DataContext as DestineBussinessViewModel;
            var item = (sender as Telerik.Windows.Controls.RadButton).DataContext as ResserveRoomModel;
            item._in_time = _vm._uReserve._in_time;
            _days = (int)_vm._uReserve._daynum;
            ObservableCollection<ResserveRoomModel> _distineroomlist = new ObservableCollection<ResserveRoomModel>();
            _distineroomlist.Add(item);
            _vm.BatchSelctRoomMethod(item, _distineroomlist);
        }

        /// <summary>
        /// Opens the room picker modally, filtered to the row's room type, arrival time and _days.
        /// The first picked room goes onto item, and the others are added to _distineroomlist as
        /// new rows of amount 1. The branch taken depends on how many rooms were picked compared
        /// with the row's ordered amount.
        /// </summary>
        public void SelctRoomMethod(ResserveRoomModel item, ObservableCollection<ResserveRoomModel> _distineroomlist)
        {
            if (_vm == null)
            {
                _vm = this.DataContext as DestineBussinessViewModel;
            }

            SelectRoom selectvm = new SelectRoom(new SelectRoomPar { Roomtype_code = item._SelectrRoomType._room_type_code,
            SelectBoxType = true, IsBook = true, BookTime = item._in_time, Days = _days,SelectRoomType="1"});
            selectvm.ShowDialog();
            var selectroomlist = (selectvm.DataContext as SelectRoomViewModel).SelectRoomClientObc;

            // Strips the marker text from the picked rooms' numbers in place. This must happen
            // before any room number below is stored or compared against the list.
            foreach (var item1 in selectroomlist)
            {
                //预离房去掉
                if (item1.Room._room_no.Contains("(预离)"))
                {
                    item1.Room._room_no = item1.Room._room_no.Replace("(预离)", "");
                }
            }

            if (selectroomlist != null)
            {
                if (selectroomlist.Count > 0)
                {
                    // Loads every room type from the room service for the row's drop-down. The
                    // row's selected type is then matched by the code of the first picked room,
                    // and FirstOrDefault leaves it null if no code matches.
                    TRRoomType[] lista = Model.ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType());
                    ObservableCollection<TRRoomType> roomtypes = new ObservableCollection<TRRoomType>();
                    foreach (var lit in lista)
                    {
                        roomtypes.Add(lit);
                    }
                    item._rRoomTypeList = roomtypes;
                    item._SelectrRoomType = roomtypes.FirstOrDefault(r => r._room_type_code.Equals(selectroomlist[0].TRoomType._room_type_code));
                    item._RoomTypeTitle = selectroomlist[0].RoomType;
                    item._ReserveRoom._roomtype_code = selectroomlist[0].TRoomType._room_type_code;
                    // Resets the row's standard to the first standard in the view model's list.
                    item._SelectStandard = _vm.CheckInStandardObc.FirstOrDefault();

                    // The row's price before any change, kept as a fallback. New rows use it when
                    // the selected standard has no FullPrice.
                    decimal? standardPrice = item._ReserveRoom._price;

                    //同一时间的预订量
                    int ordercount = (int)item._ReserveRoom._amount;
                    //去除已删除的数据
                    var residueList = _distineroomlist.Where(p => p._RoomNumber == selectroomlist[0].Room._room_no);

                    // The first picked room goes onto item only when at least as many rooms were
                    // picked as ordered and that room number is not already in the list. For
                    // example, with amount 3 and 2 picked, item keeps no room number.
                    if (selectroomlist.Count >= ordercount && residueList.Count() <= 0)
                    {
                        item._RoomNumber = selectroomlist[0].Room._room_no;
                        item.IsAmount = false;
                        item._ReserveRoom._room_code = selectroomlist[0].Room._room_code;
                    }

                    // For order type "6", the method stops after the first room is assigned. The
                    // amount is left unchanged and no extra rows are added.
                    if (_vm._uReserve._order_type == "6")
                    {
                        return;
                    }
                    // The row's amount becomes the number of rooms still unassigned, with a
                    // minimum of 1. Amount 5 with 2 picked gives 3, amount 2 with 2 picked gives
                    // 1, and amount 2 with 3 picked gives 1.
                    item._ReserveRoom._amount = ordercount - selectroomlist.Count > 0 ? ordercount - selectroomlist.Count : 1;
                    
                    // Fewer rooms picked than ordered: item stays unassigned with the remaining
                    // amount, and every picked room, including the first, gets its own new row.
                    // For example, amount 3 with 2 picked leaves item at 1 and adds two rows.
                    if (selectroomlist.Count < ordercount)
                    {
                        for (int i = 0; i < selectroomlist.Count; i++)
                        {
                            // Each new row copies the standard's code, name and room code, plus
                            // the house plan, from item. Every new row takes its title from the
                            // first picked room, but its selected type comes from its own room.
                            ResserveRoomModel selectmodel = new ResserveRoomModel
                            {
                                _rRoomTypeList = roomtypes,
                                _ReserveRoom = new TUReserveRoom(),
                                _RoomTypeTitle = selectroomlist[0].RoomType,
                                _SelectrRoomType = roomtypes.FirstOrDefault(r => r._room_type_code.Equals(selectroomlist[i].TRoomType._room_type_code)),
                                _SelectStandard = new CheckInStandard()
                            };
                            selectmodel._SelectStandard.StandardCode = item._SelectStandard.StandardCode;
                            selectmodel._SelectStandard.StandardName = item._SelectStandard.StandardName;
                            selectmodel._SelectHousePlan = item._SelectHousePlan;
                            selectmodel._SelectStandard.RoomCode = item._SelectStandard.RoomCode;
                            selectmodel._RoomNumber = selectroomlist[i].Room._room_no;
                            selectmodel.IsAmount = false;
                            selectmodel._ReserveRoom._room_code = selectroomlist[i].Room._room_code;
                            selectmodel._ReserveRoom._roomtype_code = selectroomlist[i].TRoomType._room_type_code;
                            // Uses the standard's FullPrice when it has one, otherwise the row's
                            // earlier price.
                            selectmodel._SelectStandard.FullPrice = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            selectmodel._ReserveRoom._price = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            selectmodel._ReserveRoom._amount = 1;
                            _distineroomlist.Add(selectmodel);
                        }
                    }
                    else if (selectroomlist.Count > ordercount)
                    {
                        // More rooms picked than ordered: item has already taken the first room,
                        // so the loop starts at index 1. Rooms whose number is already in the list
                        // are skipped.
                        for (int i = 1; i < selectroomlist.Count; i++)
                        {
                            ResserveRoomModel selectmodel = new ResserveRoomModel
                            {
                                _rRoomTypeList = roomtypes,
                                _ReserveRoom = new TUReserveRoom(),
                                _RoomTypeTitle = selectroomlist[0].RoomType,
                                _SelectrRoomType = roomtypes.FirstOrDefault(r => r._room_type_code.Equals(selectroomlist[i].TRoomType._room_type_code)),
                                _SelectStandard = new CheckInStandard()
                            };
                            selectmodel._SelectStandard.StandardCode = item._SelectStandard.StandardCode;
                            selectmodel._SelectStandard.StandardName = item._SelectStandard.StandardName;
                            selectmodel._SelectHousePlan = item._SelectHousePlan;
                            selectmodel._SelectStandard.RoomCode = item._SelectStandard.RoomCode;
                            selectmodel._SelectStandard.FullPrice = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            selectmodel._ReserveRoom._price = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            if (i < selectroomlist.Count)
                            {
                                selectmodel._RoomNumber = selectroomlist[i].Room._room_no;
                                selectmodel.IsAmount = false;
                                selectmodel._ReserveRoom._room_code = selectroomlist[i].Room._room_code;
                                selectmodel._ReserveRoom._roomtype_code = selectroomlist[i].TRoomType._room_type_code;
                                selectmodel._ReserveRoom._amount = 1;
                            }

                            var p1 = _distineroomlist.Where(p => p._RoomNumber == selectmodel._RoomNumber);
                            var p2 = _distineroomlist.Where(x => x._SelectrRoomType._room_type_code == selectmodel._SelectrRoomType._room_type_code && x._RoomNumber == selectmodel._RoomNumber);

                            // A new row is added only when its room number is not yet in the list.
                            // This keeps repeated selections from creating duplicate rows.
                            if (p1.Count() <= 0)
                            {
                                if (p2.Count() > selectroomlist.Count)
                                {
                                    if (_distineroomlist[i + 1]._RoomNumber == null && _distineroomlist[i + 1]._SelectrRoomType._room_type_code == selectmodel._SelectrRoomType._room_type_code)
                                    {
                                        _distineroomlist[i + 1] = selectmodel;
                                    }
                                }
                                else
                                    _distineroomlist.Add(selectmodel);
                            }
                        }
                    }
                    else if (selectroomlist.Count == ordercount)
                    {
                        // Counts match: item took the first room, and each remaining room is added
                        // as a row of amount 1 unless its number is already listed. For example,
                        // amount 3 with 3 picked gives item room one and adds rows for rooms two
                        // and three.
                        for (int i = 1; i < selectroomlist.Count; i++)
                        {
                            ResserveRoomModel selectmodel = new ResserveRoomModel
                            {
                                _rRoomTypeList = roomtypes,
                                _ReserveRoom = new TUReserveRoom(),
                                _RoomTypeTitle = selectroomlist[0].RoomType,
                                _SelectrRoomType = roomtypes.FirstOrDefault(r => r._room_type_code.Equals(selectroomlist[i].TRoomType._room_type_code)),
                                _SelectStandard = new CheckInStandard()
                            };
                            selectmodel._SelectStandard.StandardCode = item._SelectStandard.StandardCode;
                            selectmodel._SelectStandard.StandardName = item._SelectStandard.StandardName;
                            selectmodel._SelectStandard.RoomCode = item._SelectStandard.RoomCode;
                            selectmodel._SelectHousePlan = item._SelectHousePlan;
                            selectmodel._SelectStandard.FullPrice = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            selectmodel._RoomNumber = selectroomlist[i].Room._room_no;
                            selectmodel.IsAmount = false;
                            selectmodel._ReserveRoom._room_code = selectroomlist[i].Room._room_code;
                            selectmodel._ReserveRoom._roomtype_code = selectroomlist[i].TRoomType._room_type_code;
                            selectmodel._ReserveRoom._amount = 1;
                            selectmodel._ReserveRoom._price = item._SelectStandard.FullPrice != null ? item._SelectStandard.FullPrice : standardPrice;
                            var distRoom = _distineroomlist.Where(p => p._RoomNumber == selectmodel._RoomNumber);

                            if (distRoom.Count() <= 0)
                            {
                                _distineroomlist.Add(selectmodel);
                            }

                        }
                    }
                }
            }
        }
        #endregion

        private void Btn_SelectEvent_Click(object sender, EventArgs e)
        {
            _vm = this.DataContext as DestineBussinessViewModel;
            var selcetprice = (sender as Telerik.Windows.Controls.RadComboBox).DataContext as ResserveRoomModel;
            // Forwards the price choice to the view model unless the row's _is_handprice is
            // exactly 1. A null value or any other value lets the recalculation run.
            if (selcetprice._ReserveRoom._is_handprice != 1 || !selcetprice._ReserveRoom._is_handprice.HasValue)
            {
                _vm.Btn_SelectEvent_Click(selcetprice);
            }
        }

        private void BtnRemark_Click(object sender, EventArgs e)
        {
            _vm = this.DataContext as DestineBussinessViewModel;
            var reseve = (sender as Telerik.Windows.Controls.RadButton).DataContext as ResserveRoomModel;
            // Opens the remark editor modally with the row's current remark. The new text is
            // copied back only when the dialog's RemarkMV exists and was not cancelled.
            Remark remarkui = new Remark(reseve._ReserveRoom._remark);
            remarkui.Owner = Application.Current.MainWindow;
            remarkui.ShowDialog();
            var vr = remarkui.DataContext as RemarkMV;
            if (vr != null)
            {
                if (!vr.Cancel)
                {
                    reseve._ReserveRoom._remark = vr.Txtremark;
                }
            }
        }

        private void StandardOutTime_KeyDown(object sender, KeyEventArgs e)
        {
            // Marks every key press as handled, so the field cannot be typed into from the
            // keyboard.
            e.Handled = true;
        }

        private void daysNumericUpDown_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Focus follows the pointer: entering the days field focuses it, and leaving it moves
            // focus to the fast save button.
            this.daysNumericUpDown.Focus();
        }

        private void daysNumericUpDown_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Btn_FastSave.Focus();
        }

        private void StandardInTime_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
    }
}
