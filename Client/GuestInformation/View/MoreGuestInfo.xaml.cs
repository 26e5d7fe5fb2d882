/*
 * Code-behind for a modal window that adds or edits a guest through MoreGuestInfoViewModel. The
 * constructors set the mode, lock or hide controls and initialise the view model before making it
 * the DataContext. While adding, typing in the search box queries guests by spell and fills a
 * popup list; arrow keys with Return, or a click, pick a guest into EditTuGuest. Each closing path
 * stops the view model's timer, and RadWindow_Closed stops it again on any close.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common.Control;
using GuestInformation.ViewModel;
using Model;
using Model.ServiceConnect;
using Model.UserService;
using Telerik.Windows.Controls;

namespace GuestInformation.View
{
    /// <summary>
    ///     MoreGuestInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MoreGuestInfo
    {
        /// <summary>
        /// True in edit mode; on save it chooses UpdateGuestInfo over AddGuestInfo, and it turns
        /// off the arrow-key navigation of the popup list.
        /// </summary>
        private bool _isEdit;
        private MoreGuestInfoViewModel _moreGuestInfoViewModel;
        private RoomMaxStateModel _roomState;
        private TUGuest _tuguest;
        /// <summary>
        /// Starts at 0 and is set to 1 by any key release in the search box; while it is 0, text
        /// changes only close the popup, so text set before any typing starts no search.
        /// </summary>
        public int flag;
        /// <summary>
        /// Read by the caller after the window closes: true after SaveButtonNew, false after
        /// cancel; the other save path leaves it unchanged.
        /// </summary>
        public bool issave;


        public MoreGuestInfo(TUGuest tuGuest, RoomMaxStateModel roomState, bool isEdit, string type = null)
        {
            InitializeComponent();
            _moreGuestInfoViewModel = new MoreGuestInfoViewModel();
            _roomState = roomState;
            //判断是否为编辑，只有编辑才会顶部显示搜索框
            _isEdit = isEdit;
            _tuguest = tuGuest;
            // Edit mode locks the search and certificate fields unless type is "1".
            if (isEdit && type != "1")
            {
                SearchTextBox.IsEnabled = false;
                CerTextBox.IsEnabled = false;
                CertTypeBox.IsEnabled = false;
            }
            if (!isEdit)
            {
                //如果是增加界面，黑名单按钮不显示
                black.Visibility = Visibility.Collapsed;
            }
            //客人初始化
            _moreGuestInfoViewModel.Init(tuGuest, roomState, isEdit, type);
            DataContext = _moreGuestInfoViewModel;
        }

        /// <summary>
        /// Room-based constructor: _isEdit stays false, so saving adds a guest, and the black
        /// button keeps its default visibility.
        /// </summary>
        public MoreGuestInfo(TUGuest tuGuest, RoomMaxStateModel roomState)
        {
            InitializeComponent();
            _moreGuestInfoViewModel = new MoreGuestInfoViewModel();
            _roomState = roomState;
            _tuguest = tuGuest;
            //客人初始化
            _moreGuestInfoViewModel.InitGuestByRoom(tuGuest, roomState, Visibility.Collapsed);
            DataContext = _moreGuestInfoViewModel;
        }

        private void SaveButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            //客人信息验证
            if (!_isEdit)
            {
                // The window closes only when the add or update succeeds; on failure it stays
                // open, yet the timer is still stopped below.
                if (_moreGuestInfoViewModel.AddGuestInfo())
                {
                    Close();
                }
            }
            else //编辑
            {
                if (_moreGuestInfoViewModel.UpdateGuestInfo())
                {
                    Close();
                }
            }
            _moreGuestInfoViewModel.StopTimerBeforeClosed();
        }

        private void CannelButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            _moreGuestInfoViewModel.StopTimerBeforeClosed();
            issave = false;
            Close();
        }

        private void GuestGridView_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            InitNewGuest();
        }

        private void InitNewGuest()
        {
            // SelectedItem is null when no row is selected, which leaves EditTuGuest null and
            // skips the handler subscription.
            _moreGuestInfoViewModel.EditTuGuest = GuestGridView.SelectedItem as TUGuest;
            if (_moreGuestInfoViewModel.EditTuGuest != null)
                _moreGuestInfoViewModel.EditTuGuest.PropertyChanged +=
                    _moreGuestInfoViewModel.EditTuGuest_PropertyChanged;
            // Puts the caret at the end of the search text before the popup closes.
            SearchTextBox.SelectionStart = SearchTextBox.Text.Length;
            _moreGuestInfoViewModel.IsOpenVm = false;
        }

        private void SearchTextBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            //检查搜索到的客人、回车赋值
            flag = 1;
            // In edit mode a key release still sets flag, but list navigation is skipped.
            if (_isEdit)
                return;
            //键入Down向下移动
            if (GuestGridView.Items.Count > 0)
            {
                if (e.Key == Key.Down)
                {
                    GuestGridView.SelectedIndex = GuestGridView.SelectedIndex + 1;
                }
                else if (e.Key == Key.Up)
                {
                    // On the first row, Up does nothing and the scroll is skipped.
                    if (GuestGridView.SelectedIndex <= 0)
                        return;
                    GuestGridView.SelectedIndex = GuestGridView.SelectedIndex - 1;
                }
                else if (e.Key == Key.Return)
                {
                    InitNewGuest();
                }

                if (GuestGridView.SelectedItem != null)
                    GuestGridView.ScrollIntoView(GuestGridView.SelectedItem);
            }
        }

        private void FieldTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            FieldTextBox FieldTextBox = sender as FieldTextBox;
            string text = FieldTextBox.Text;
            // Queries page 1 with up to 20 guests whose spell matches the text; the popup opens
            // only when the result list is not empty.
            if (text.Length >= 1)
            {
                if (flag == 0)
                {
                    _moreGuestInfoViewModel.IsOpenVm = false;
                    return;
                }

                //搜索匹配客人
                _moreGuestInfoViewModel.TuGuestCollection =
                    UserConnect.SearchUGuestPage(new TUGuest
                                                     {
                                                         _spell = text
                                                     }, new PageUtil { _pageIndex = 1, _pagesize = 20 }).List;
                if (_moreGuestInfoViewModel.TuGuestCollection.Count > 0)
                    _moreGuestInfoViewModel.IsOpenVm = true;
                else
                    _moreGuestInfoViewModel.IsOpenVm = false;
            }
            else
            {
                _moreGuestInfoViewModel.IsOpenVm = false;
            }
        }

        private void SearchTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (_isEdit)
                _moreGuestInfoViewModel.IsOpenVm = false;
        }


        private void black_Click(object sender, RoutedEventArgs e)
        {
            // Looks up guests by the archive number of the constructor's guest and opens the Black
            // dialog for the first match; the window closes whether or not a match is found.
            TUGuest tuGuest = UserConnect.SearchUGuest(new TUGuest
            {
                _archives_no = Convert.ToString(_tuguest._archives_no)
            }).FirstOrDefault();
            if (tuGuest != null)
            {
                Black black = new Black(tuGuest);
                black.ShowDialog();
            }
            _moreGuestInfoViewModel.StopTimerBeforeClosed();
            Close();
        }



        private void RadWindow_Closed(object sender, WindowClosedEventArgs e)
        {
            _moreGuestInfoViewModel.StopTimerBeforeClosed();
        }

        private void SaveButtonNew_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without calling AddGuestInfo or UpdateGuestInfo; the caller learns of the
            // choice only through issave.
            _moreGuestInfoViewModel.StopTimerBeforeClosed();
            issave = true;
            this.Close();
        }
    }
}
