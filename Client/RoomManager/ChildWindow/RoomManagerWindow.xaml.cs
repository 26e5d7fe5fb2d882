/*
 * Lets the user set or release room management for a set of guest orders, and edit each order's
 * room-management remark along the way. The constructor wraps the given room state in a view
 * model, makes it the data context and preselects the order whose number matches. The check-box
 * handlers keep each row's _IsChecked in step with the select-all box. The remark pickers append
 * the chosen remark text to the order, and several handlers close whichever remark popup is open.
 * Save and unlock both pass to SaveHandle and close the window only when it returns true.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows.Input;
using Model;
using Common;
using Common.Event;
using Model.ServiceConnect;
using Model.UserService;
using Model.RoomService;
using Model.HotelService;
using Telerik.Windows.Controls;
using RoomManager.ViewModel;
using RoomManager.Bussiness;
using System.Windows.Threading;
using MsgPush.Contract;
using TUOrder = Model.UserModels.AccountsOrder;

namespace RoomManager.ChildWindow
{
    public partial class RoomManagerWindow : RadWindow
    {
        /// <summary>
        /// Set in the constructor and read again from DataContext by several handlers;
        /// ck_ckroom_Click and the remark pickers use it as it stands.
        /// </summary>
        RoomManagerViewModel _vm;

        public RoomManagerWindow(RoomMaxStateModel _maxmodel)
        {
            InitializeComponent();
            _vm = new RoomManagerViewModel(_maxmodel);
            this.Owner = Application.Current.MainWindow;
            this.DataContext = _vm;
            // Replaces Telerik's static LocalizationManager.Manager with one reading
            // GridViewResources, so the change applies to every Telerik control in the process,
            // not just this window.
            Telerik.Windows.Controls.LocalizationManager.Manager = new Telerik.Windows.Controls.LocalizationManager()
            {
                ResourceManager = Model.Properties.GridViewResources.ResourceManager
            };
            // First throws if no order in _uOrderList has the passed _order_no, so the room model
            // must belong to one of the loaded orders.
            _vm._SelectUOrderItem = _vm._uOrderList.Where(p => p._UOrderRela.UOrder._order_no == _maxmodel._order_no).First();
        }

        private void ck_allselect_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as RoomManagerViewModel;
            if (_vm._uOrderList != null && _vm._uOrderList.Count > 0)
            {
                // An indeterminate (null) state counts as unchecked, so every row is cleared.
                if (this.ck_allselect.IsChecked.GetValueOrDefault() == true && this.ck_allselect.IsChecked.HasValue)
                {
                    foreach (ProlongLivedModel p in _vm._uOrderList)
                    {
                        p._IsChecked = true;
                    }
       
                }
                else
                {
                    foreach (ProlongLivedModel p in _vm._uOrderList)
                    {
                        p._IsChecked = false;
                    }
          
                }
            }
        }

        private void ck_ckroom_Click(object sender, RoutedEventArgs e)
        {
            CheckBox ck = sender as CheckBox;
            ProlongLivedModel order = ck.DataContext as ProlongLivedModel;
            if (order != null)
            {
                // Ticking the last unchecked row ticks select-all; unticking a row clears
                // select-all while any row is unchecked.
                if (order._IsChecked)
                {
                    if (_vm._uOrderList.Where(o => o._IsChecked == false).Count() == 0)
                    {
                        this.ck_allselect.IsChecked = true;
                    }
                }
                else
                {
                    if (_vm._uOrderList.Where(o => o._IsChecked == false).Count() > 0)
                    {
                        this.ck_allselect.IsChecked = false;
                    }
                }
            }
        }

        private void LBox_BusinessRemark_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RadListBox box = sender as RadListBox;
            ProlongLivedModel order = box.DataContext as ProlongLivedModel;
            if (box.SelectedItem == null) return;
            THBusinessRemark remark = box.SelectedItem as THBusinessRemark;
            // A null remark is started fresh: null += text yields just the text plus a trailing
            // space, e.g. "Quiet ".
            if (order._UOrderRela.UOrder._room_manage_remark == null)
            {
                order._UOrderRela.UOrder._room_manage_remark += remark._content + " ";

                var _guest_ = _vm._uOrderList.Where(order_ => order_._IsOpenPop == true).FirstOrDefault();
                if (_guest_ != null)
                {
                    _guest_._IsOpenPop = false;
                }
            }
            else
            {
                // Otherwise the remark is treated as space-separated words, and the choice is
                // appended only if no word equals it. With "Quiet ", selecting "Quiet" leaves it
                // unchanged and selecting "Late" gives "Quiet Late ". The popup closes only when
                // text was added.
                if (order._UOrderRela.UOrder._room_manage_remark.Split(' ').Count() > 0)
                {
                    string[] v = order._UOrderRela.UOrder._room_manage_remark.Split(' ');
                    if (v.Where(v_ => v_ == remark._content).FirstOrDefault() == null)
                    {
                        order._UOrderRela.UOrder._room_manage_remark += remark._content + " ";

                        var _guest_ = _vm._uOrderList.Where(order_ => order_._IsOpenPop == true).FirstOrDefault();
                        if (_guest_ != null)
                        {
                            _guest_._IsOpenPop = false;
                        }
                    }
                }
            }
        }

        private void RadGv_RoomManager_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            _vm = this.DataContext as RoomManagerViewModel;
            ProlongLivedModel model = _vm._SelectUOrderItem;
            // The header is the room number, room type and guest name, separated by two spaces.
            // It is built only when a row is selected.
            if (model != null)
                _vm._HeaderText = model._UOrderRela.RoomNumber + "  " + model._UOrderRela.RoomTypeTitle + "  " + model._UOrderRela.UOrder._name;

            // Any grid selection change also closes a remark popup left open on some row.
            var _guest_ = _vm._uOrderList.Where(order => order._IsOpenPop == true).FirstOrDefault();
            if (_guest_ != null)
            {
                _guest_._IsOpenPop = false;
            }
        }

        private void Input_SelectRemark_GotFocus(object sender, RoutedEventArgs e)
        {
            // Closes the first open popup found, then opens this row's, so focusing another row's
            // remark box moves the popup there.
            var _guest_ = _vm._uOrderList.Where(order => order._IsOpenPop == true).FirstOrDefault();
            if (_guest_ != null)
            {
                _guest_._IsOpenPop = false;
            }

            var v = sender as TextBox;
            var model = v.DataContext as ProlongLivedModel;
            model._IsOpenPop = true;
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // SaveHandle(true) runs synchronously on the UI dispatcher. When it returns false, a
            // prompt to select rooms is shown and the early return keeps the window open for
            // another try.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                if (_vm.SaveHandle(true))
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs
                    {
                        Message = "设置房管成功!"
                    });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs
                    {
                        Message = "请选中要设置房管的房间!"
                    });
                    return;
                }
                this.Close();
            }));
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Btn_Unlock_Click(object sender, RoutedEventArgs e)
        {
            _vm = this.DataContext as RoomManagerViewModel;
            // Same flow as save but with SaveHandle(false); the window closes only after it
            // returns true.
            Application.Current.Dispatcher.Invoke(new Action(delegate
            {
                if (_vm.SaveHandle(false))
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs
                    {
                        Message = "解除房管成功!"
                    });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs
                    {
                        Message = "请选中要解除房管的房间!"
                    });
                    return;
                }
                this.Close();
            }));
        }

        private void RadWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // Any mouse movement over the window closes the open remark popup; the null check
            // skips this while _vm is unset.
            if (_vm != null)
            {
                var _guest_ = _vm._uOrderList.Where(order => order._IsOpenPop == true).FirstOrDefault();
                if (_guest_ != null)
                {
                    _guest_._IsOpenPop = false;
                } 
            }
        }


        /// <summary>
        /// Applies the same append-if-absent rule as LBox_BusinessRemark_SelectionChanged when the
        /// list box gains focus with an item already selected. Unlike that handler, it also closes
        /// the popup when the remark already holds the word.
        /// </summary>
        private void LBox_BusinessRemark_GotFocus(object sender, RoutedEventArgs e)
        {
            RadListBox box = sender as RadListBox;
            ProlongLivedModel order = box.DataContext as ProlongLivedModel;
            if (box.SelectedItem == null) return;
            THBusinessRemark remark = box.SelectedItem as THBusinessRemark;
            if (order._UOrderRela.UOrder._room_manage_remark == null)
            {
                order._UOrderRela.UOrder._room_manage_remark += remark._content + " ";

                var _guest_ = _vm._uOrderList.Where(order_ => order_._IsOpenPop == true).FirstOrDefault();
                if (_guest_ != null)
                {
                    _guest_._IsOpenPop = false;
                }
            }
            else
            {
                if (order._UOrderRela.UOrder._room_manage_remark.Split(' ').Count() > 0)
                {
                    string[] v = order._UOrderRela.UOrder._room_manage_remark.Split(' ');
                    if (v.Where(v_ => v_ == remark._content).FirstOrDefault() == null)
                    {
                        order._UOrderRela.UOrder._room_manage_remark += remark._content + " ";

                        var _guest_ = _vm._uOrderList.Where(order_ => order_._IsOpenPop == true).FirstOrDefault();
                        if (_guest_ != null)
                        {
                            _guest_._IsOpenPop = false;
                        }
                    }
                    else
                    {
                        var _guest_ = _vm._uOrderList.Where(order_ => order_._IsOpenPop == true).FirstOrDefault();
                        if (_guest_ != null)
                        {
                            _guest_._IsOpenPop = false;
                        }
                    }
                }
            }
        }

    }
}
