/*
 * Code-behind for a WPF room-status board built on Telerik tile views. Each room is a
 * RoomMinStateModel bound to a tile that switches between a small size and an expanded size,
 * either medium or full. Expanding a tile first shrinks every other enlarged tile, then starts a
 * BackgroundWorker that loads the room's details through the shared static view model, and finally
 * re-inserts the item so the tile re-renders. Most button handlers check a permission, open a
 * modal dialog for one room operation, close the tile's popups through the editableGrid field, and
 * return the tile to its small state, often followed by RefreshMin. Popup-opening buttons must set
 * editableGrid before any handler that toggles its popups runs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;
using Telerik.Windows.Controls;
using RoomManager.ChildWindow;
using RoomManager.Bussiness;
using Model.UserModels;
using Model.HotelModels;
using System.Collections.Generic;
using Characters;
using Common;
using Common.Event;
using Model.RoomService;
using CheckIn.ChildWindow;
using Model;
using RoomManager.ViewModel;
using System.Media;
using Microsoft.Practices.Unity;
using System.Windows.Data;
using Microsoft.Practices.Prism.Regions;
using Model.ServiceConnect;
using Model.UserService;
using Model.RoomModels;
using GuestInformation.View;
using Reception.AccountsProcessView;

namespace RoomManager.View
{
    /// <summary>
    /// RoomStateView.xaml 的交互逻辑
    /// RoomStateView.xaml的交互逻辑
    /// </summary>
    public partial class RoomStateView : UserControl
    {
        # region 参数
        #region oorgoo

        /// <summary>
        /// IOC容器
        /// </summary>
        private readonly IUnityContainer _container;

        /// <summary>
        /// 画布中的编辑区域
        /// </summary>
        private Grid editableGrid;

        /// <summary>
        /// 房态视图界面虚拟机
        /// </summary>
        private static RoomStateViewModel _vm = null;

        /// <summary>
        /// 账户虚拟机
        /// </summary>
       public static AccountsOrder Accountsorder;
       #endregion oorgoo

        #endregion
        #region 构造函数
        #region orrgo
        /// <summary> 初始化一个新的 View.RoomStateView 实例 </summary>
        /// <param name="container">IUnityContainer</param>
        /// <param name="regionManager">IRegionManager</param>
        public RoomStateView(IUnityContainer container, IRegionManager regionManager)
        {
            // The container is kept so later code in this view can resolve services from the same
            // container instance.
            _container = container;
            // InitializeComponent must run first, because the XAML builds the named controls
            // (StateScrollView, SearchText, UnionSummary, TeamSummary) that the handlers below use
            // directly.
            InitializeComponent();
            // _vm is static, so it is shared by every RoomStateView. Each new instance made
            // through this constructor replaces the view model that every earlier instance uses.
            _vm = new RoomStateViewModel(container, regionManager);
            // The XAML bindings resolve against this view model, including RoomStateList, whose
            // groups each hold an RModelList of room tiles.
            DataContext = _vm;
            // Refresh is called once, after the DataContext is set, so the first load of room data
            // reaches bindings that already exist.
            _vm.Refresh();
        }
        #endregion

        /// <summary>
        /// This parameterless constructor does not call InitializeComponent and does not set _vm,
        /// so an instance made this way relies on whatever static view model an earlier instance
        /// created.
        /// </summary>
        public RoomStateView()
        {
        }
        #endregion

        #region 快速创建房态界面
        #region orrgo
        /// <summary>
        /// 展开或收起房态
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void OpenRoomState_Click(object sender, RoutedEventArgs e)
        {
            // The click can come from any element inside the tile, so the code walks up the visual
            // tree to the RadTileViewItem. If no such ancestor exists, clickItem is null and
            // OpenRoomState throws on item.DataContext.
            RadTileViewItem clickItem =
                    VisualUpwardSearch<RadTileViewItem>(e.OriginalSource as DependencyObject) as RadTileViewItem;
            // The same routine handles both expanding and collapsing; the tile's current
            // RestoredWidth and RestoredHeight decide which one happens.
            OpenRoomState(clickItem);
        }

        /// <summary>
        /// 快速创建房态界面
        /// </summary>
        /// <param name="item">房态TileViewItem</param>
        public void OpenRoomState(RadTileViewItem item)
        {
            // The small size comes from the view model. ft_SizeChanged derives the column count
            // from the same width, so the two stay consistent.
            double newMinWidth = _vm.SmallRoomItemWidth;
            double newMinHeight = _vm.SmallRoomItemHeight;

            // The tile's DataContext must be a RoomMinStateModel with a non-null _state; otherwise
            // the Equals calls below throw.
            var _frameModel = item.DataContext as RoomMinStateModel;
            // The expanded size depends on the room state. States matching one of the six FTBZ
            // constants expand to 450 by 300, and any other state expands to 300 by 200. For
            // example, a tile whose _state equals Constants.FTBZ3 gets newMaxWidth 450 and
            // newMaxHeight 300.
            double newMaxWidth = !(_frameModel._state.Equals(Constants.FTBZ1) || _frameModel._state.Equals(Constants.FTBZ2)
                                         || _frameModel._state.Equals(Constants.FTBZ3) || _frameModel._state.Equals(Constants.FTBZ4)
                                         || _frameModel._state.Equals(Constants.FTBZ5) || _frameModel._state.Equals(Constants.FTBZ14))
                                     ? 300 : 450;
            // This repeats the same six-state test as the width, so the height is 300 exactly when
            // the width is 450, and 200 when the width is 300.
            double newMaxHeight = !(_frameModel._state.Equals(Constants.FTBZ1) || _frameModel._state.Equals(Constants.FTBZ2)
                               || _frameModel._state.Equals(Constants.FTBZ3) || _frameModel._state.Equals(Constants.FTBZ4)
                               || _frameModel._state.Equals(Constants.FTBZ5) || _frameModel._state.Equals(Constants.FTBZ14))
                           ? 200 : 300;

            #region 房态放大处理
            // The tile expands only when it is exactly at the small size. A tile whose size
            // matches neither the small size nor the current state's expanded size falls through
            // both branches unchanged. For example, a tile opened at 450 by 300 whose state later
            // changed to a non-FTBZ state now expects 300 by 200, so neither branch matches.
            if (item.RestoredWidth == newMinWidth && item.RestoredHeight == newMinHeight)
            {
                // Before expanding, every other tile in every group that is not at the small size
                // is reset. The clicked tile is still small at this point, so it is skipped, which
                // leaves at most one enlarged tile.
                foreach (var key in _vm.RoomStateList)
                {
                    for (int i = 0; i < key.RModelList.Count; i++)
                    {
                        RoomMinStateModel min = key.RModelList[i];
                        // This comparison uses exact floating-point equality, which works because
                        // sizes are only ever assigned from the same SmallRoomItemWidth and
                        // SmallRoomItemHeight values or from the fixed constants above.
                        if (min.RestoredWidth != newMinWidth || min.RestoredHeight != newMinHeight)
                        {
                            //防止点击再缩小的时候出现问题
                            min.RestoredWidth = newMinWidth;
                            // Both detail panels are hidden and the compact panel is shown, so the
                            // collapsed tile shows the same content as one collapsed by the
                            // else-if branch below.
                            min.RestoredHeight = newMinHeight;
                            min.Lived_Visibility = false;
                            min.Not_Lived_Visibility = false;
                            min.MinState_Visibility = true;
                            // _IsOpen is cleared together with the size reset, so the model's open
                            // flag stays in step with the tile's actual size.
                            min._IsOpen = false;
                            var _minModel = min;
                            // Removing and re-inserting the same object at index i leaves the
                            // list's contents unchanged but reports a change at that position to
                            // anything bound to the list, so the tile picks up its reset size.
                            // RefreshView uses the same technique.
                            key.RModelList.RemoveAt(i);
                            key.RModelList.Insert(i, _minModel);
                        }
                    }
                }

                // This branch is the negation of the six-state test above, so it covers the 300 by
                // 200 medium view. The else branch covers the 450 by 300 full view.
                if (!(_frameModel._state.Equals(Constants.FTBZ1) || _frameModel._state.Equals(Constants.FTBZ2)
                                         || _frameModel._state.Equals(Constants.FTBZ3) || _frameModel._state.Equals(Constants.FTBZ4)
                                         || _frameModel._state.Equals(Constants.FTBZ5) || _frameModel._state.Equals(Constants.FTBZ14)))//关房 顾名 维修清扫 锁房不查入住登记
                {
                    // When _yyd is exactly "1", no medium data is loaded here; only the tab index
                    // is set to 1, whose content MediumContent_SelectionChanged loads through
                    // QueryReserveInfo. Any other value, including null, starts RefreshMedium on a
                    // worker.
                    if (_frameModel._yyd != "1")
                    {
                        // A new BackgroundWorker is created for each expansion. Its completion
                        // handler detaches both handlers, so workers from earlier clicks hold no
                        // subscriptions.
                        BackgroundWorker worker2 = new BackgroundWorker();
                        worker2.DoWork += OnBackgroundWorkerDoWork2;
                        worker2.RunWorkerCompleted += OnBackgroundWorker2RunWorkerCompleted;
                        worker2.RunWorkerAsync(_frameModel);
                    }
                    else
                    {
                        // Setting the tab index here lets the tab control's selection handler load
                        // the reservation data, instead of a background load.
                        _frameModel.TabSelectedIndex = 1;
                    }
                    // The visibility flags are set right after RunWorkerAsync returns, while the
                    // worker may still be loading, so the panel can appear before its data
                    // arrives.
                    _frameModel.Not_Lived_Visibility = true;
                }
                else
                {
                    // Rooms in the six listed states load their full in-house data through
                    // RefreshMax. OnBackgroundWorkerDoWork disables the tile's action buttons
                    // until that load finishes.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += OnBackgroundWorkerDoWork;
                    worker.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
                    worker.RunWorkerAsync(_frameModel);
                    _frameModel.Lived_Visibility = true;
                }
                // The compact panel is hidden for both expanded variants, and _IsOpen marks the
                // model as the one enlarged tile.
                _frameModel.MinState_Visibility = false;
                _frameModel._IsOpen = true;

                // The size is written to the tile item only after the model's flags are set. It is
                // the tile's RestoredWidth, not the model's, that the branch test above reads on
                // the next click.
                item.RestoredWidth = newMaxWidth;
                item.RestoredHeight = newMaxHeight;

                // RefreshView re-inserts this model in its group so the new flags and sizes reach
                // the bound tile, and may scroll the board to the right.
                RefreshView(_frameModel);
            }
            #endregion

            #region 房态缩小处理
            else if (item.RestoredWidth == newMaxWidth && item.RestoredHeight == newMaxHeight)
            {
                //根据clickItem查找对应的房态数据 实体Model
                item.RestoredWidth = newMinWidth;
                // Collapsing reverses the expansion: the tile goes back to the small size, both
                // detail panels are hidden, and no background work is started.
                item.RestoredHeight = newMinHeight;
                _frameModel.Lived_Visibility = false;
                _frameModel.Not_Lived_Visibility = false;
                _frameModel.MinState_Visibility = true;
                _frameModel._IsOpen = false;

                // The same re-insert step as after expansion makes the list report the collapsed
                // tile as changed.
                RefreshView(_frameModel);
            }
            #endregion
        }
        /// <summary>
        /// This runs on the thread that called RunWorkerAsync, here the UI thread, after
        /// OnBackgroundWorkerDoWork2 returns or throws.
        /// </summary>
        void OnBackgroundWorker2RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = e.Result;

            // Cast the sender object back to the type of worker that
            // generated the event, in this case a BackgroundWorker object.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Unsubscribe from the DoWork and RunWorkerCompleted events.
            // We no longer need to be notified when the worker is done.
            worker.DoWork -= OnBackgroundWorkerDoWork2;
            worker.RunWorkerCompleted -= OnBackgroundWorker2RunWorkerCompleted;

            // Check to see if an error occurred in the background process.

            if (e.Error != null)
            {
                // An error from RefreshMedium on the worker thread is raised again here on the UI
                // thread, after both handlers have been detached.
                throw e.Error;
            }

        }

        /// <summary>
        /// This runs on a thread-pool thread, so RefreshMedium performs the medium-view data load
        /// away from the UI thread.
        /// </summary>
        private void OnBackgroundWorkerDoWork2(object sender, DoWorkEventArgs e)
        {
            var _frameModel = e.Argument as RoomMinStateModel;
            // The model is stored as the result before loading. The completion handler can read it
            // when no exception occurred.
            e.Result = _frameModel;
            //加载数据

            _vm.RefreshMedium(_frameModel);

        }
        /// <summary>
        /// This handles completion of the full-view load started for the six FTBZ states, and
        /// restores the tile's buttons.
        /// </summary>
        void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Retrieve the result of the asynchronous operation
            // from the RunWorkerCompletedEventArgs parameter.
            RoomMinStateModel result = e.Error == null ? (RoomMinStateModel)e.Result : null;

            // Cast the sender object back to the type of worker that
            // generated the event, in this case a BackgroundWorker object.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Unsubscribe from the DoWork and RunWorkerCompleted events.
            // We no longer need to be notified when the worker is done.
            worker.DoWork -= OnBackgroundWorkerDoWork;
            // Both handlers are detached before the result is processed, so this worker instance
            // keeps no references to this view.
            worker.RunWorkerCompleted -= OnBackgroundWorkerRunWorkerCompleted;
            // The buttons are enabled here on success. When RefreshMax threw, the worker has
            // already enabled them again.
            if (result != null)
            {
                // Re-enabling on the UI thread after a successful RefreshMax pairs with the
                // disabling at the start of OnBackgroundWorkerDoWork.
                result.IsBtnSpEnbale = true;
                result.IsChkRoomBtnEnable = true;
            }

            // Check to see if an error occurred in the background process.

            if (e.Error != null)
            {
                // A RefreshMax failure is rethrown on the UI thread after the catch in the worker
                // has already restored both buttons.
                throw e.Error;
            }

        }

        /// <summary>
        /// This runs off the UI thread: it disables the tile's two action buttons, runs RefreshMax,
        /// and on failure restores the buttons before rethrowing.
        /// </summary>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var _frameModel = e.Argument as RoomMinStateModel;
            e.Result = _frameModel;
            //加载数据
            _frameModel.IsBtnSpEnbale = false;
            // The buttons stay disabled for the whole load, so the user cannot act on a
            // half-loaded room; the success path re-enables them in
            // OnBackgroundWorkerRunWorkerCompleted.
            _frameModel.IsChkRoomBtnEnable = false;
            try
            {
                _vm.RefreshMax(_frameModel);
            }
            catch
            {
                _frameModel.IsBtnSpEnbale = true;
                _frameModel.IsChkRoomBtnEnable = true;
                // A bare throw keeps the original exception, which BackgroundWorker then hands to
                // the completion handler through e.Error.
                throw;
            }
        }
        /// <summary>
        /// 刷新指定房间号的房态
        /// </summary>
        /// <param name="_minmodel"></param>
        private void RefreshView(RoomMinStateModel _minmodel)
        {
            // Rooms are matched by _room_code across every group. Each matching entry is
            // re-inserted at its own index, so the list reports a change there without changing
            // its order.
            foreach (var key in _vm.RoomStateList)
            {
                for (int i = 0; i < key.RModelList.Count; i++)
                {
                    if (key.RModelList[i]._room_code == _minmodel._room_code)
                    {
                        RoomMinStateModel min = key.RModelList[i];
                        key.RModelList.RemoveAt(i);
                        key.RModelList.Insert(i, min);

                        // The board is scrolled fully right when the room falls in one of the last
                        // two columns of its row. For example, with ColumnCountNow 8, index 7
                        // gives 8 % 8 = 0 and index 6 gives 7 % 8 = 7, so both scroll, while index
                        // 5 gives 6 and does not.
                        if ((i + 1) % _vm.ColumnCountNow == 0 || (i + 1) % _vm.ColumnCountNow == (_vm.ColumnCountNow - 1))
                        {
                            StateScrollView.ScrollToRightEnd();
                        }
                    }
                }
            }
        }

        #endregion
        #endregion

        #region 找子控件
        #region orrgo
        /// <summary>
        /// 找子控件
        /// </summary>
        /// <typeparam name="T">DependencyObject</typeparam>
        /// <param name="parent">父控件</param>
        /// <param name="name">子控件名字</param>
        /// <returns>子控件对象</returns>
        public T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            // This is a depth-first, pre-order search of the visual tree below parent, in
            // child-index order, so the first match found at the shallowest branch visited wins.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // Name is read through the FrameworkElement NameProperty dependency property, so
                // only x:Name or Name values set on elements are compared.
                string controlName = child.GetValue(NameProperty) as string;
                if (controlName == name)
                {
                    // The first element whose name matches ends the search, even when it is not a
                    // T; in that case the cast gives null and null is returned.
                    return child as T;
                }
                // The recursion goes into this child's subtree before moving on to the child's
                // next sibling.
                T result = FindVisualChildByName<T>(child, name);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
        /// <summary>
        /// This walks up from source until the element's runtime type is exactly T. A subclass of T
        /// does not match, and reaching the root returns null.
        /// </summary>
        private static DependencyObject VisualUpwardSearch<T>(DependencyObject source)
        {
            while (source != null && source.GetType() != typeof(T))
            {
                source = VisualTreeHelper.GetParent(source);
            }
            return source;
        }
        #endregion
        #endregion

        #region 事件

        #region orrgo
        /// <summary>
        /// 状态变更 确定房间登记,入住状态
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs when a tile's inner Grid loads. It finds the enclosing tile and collapses
            // the ToggleButton that FindChildByType returns, so the tile offers no built-in expand
            // toggle and size changes go only through OpenRoomState.
            var TileViewItem = VisualUpwardSearch<RadTileViewItem>(e.OriginalSource as DependencyObject) as RadTileViewItem;
            ToggleButton PartialExpand = TileViewItem.FindChildByType<ToggleButton>();
            PartialExpand.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 初始化小状态展示
        /// </summary>
        /// <param name="_minmodel"></param>
        public void InitializeMinState(RoomMinStateModel _minmodel)
        {
            // This returns the model to the compact layout after an operation. Unlike the collapse
            // branch in OpenRoomState, it does not change _IsOpen.
            _minmodel.RestoredWidth = _vm.SmallRoomItemWidth;
            _minmodel.RestoredHeight = _vm.SmallRoomItemHeight;
            _minmodel.Lived_Visibility = false;
            _minmodel.Not_Lived_Visibility = false;
            _minmodel.MinState_Visibility = true;
            // The same re-insert step makes the bound tile pick up the reset size and flags.
            RefreshView(_minmodel);
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="uiControls"></param>
        private void SetNotEditable(UIElementCollection uiControls)
        {
            // Despite its name, this does not change editability. It flips IsOpen on each Popup
            // that is a direct child of the given collection. Children that are not popups, and
            // popups nested deeper, are left alone.
            foreach (UIElement element in uiControls)
            {
                if (element is Popup)
                {
                    Popup storyObject = (Popup)element;
                    // Each call toggles the popup, so a button that opens a popup and a later
                    // handler that calls this again close it. Two calls in a row restore the
                    // original state.
                    if (storyObject.IsOpen == false)
                    {
                        storyObject.IsOpen = true;
                    }
                    else
                    {
                        storyObject.IsOpen = false;
                    }
                }
            }
        }
        /// <summary>
        /// 用户资料打开或关闭
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Guests_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Content is expected to be a Grid holding the popup. Storing it
            // in editableGrid lets a later dialog handler close the same popup.
            RadButton btn = sender as RadButton;
            editableGrid = btn.Content as Grid;
            SetNotEditable(editableGrid.Children);
        }
        /// <summary>
        /// 全单信息打开或关闭
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Orders_Click(object sender, RoutedEventArgs e)
        {
            // Before toggling the order popup, the team-related buttons inside it are shown or
            // hidden from the room's group mark.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _minmodel = btn.DataContext as RoomMinStateModel;
            editableGrid = btn.Content as Grid;
            // The values "0", "", and "1" give the same layout: two buttons collapsed and the Lf
            // button visible. "2" reverses all three. Any other value, including null, leaves the
            // current visibilities as they are.
            switch (_minmodel._group_mark)
            {
                case "0":
                case "":
                    _minmodel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Collapsed;
                    _minmodel.MaxStateModel.IsTeamBtnVisibility = Visibility.Collapsed;
                    _minmodel.MaxStateModel.IsLfBtnVisility = Visibility.Visible;
                    break;
                case "1"://团队主单
                    _minmodel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Collapsed;
                    _minmodel.MaxStateModel.IsTeamBtnVisibility = Visibility.Collapsed;
                    _minmodel.MaxStateModel.IsLfBtnVisility = Visibility.Visible;
                    break;
                case "2":
                    _minmodel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Visible;
                    _minmodel.MaxStateModel.IsTeamBtnVisibility = Visibility.Visible;
                    _minmodel.MaxStateModel.IsLfBtnVisility = Visibility.Collapsed;
                    break;
            }
            SetNotEditable(editableGrid.Children);
        }
        /// <summary>
        /// 挂账
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Bills_Click(object sender, RoutedEventArgs e)
        {
            // The bill dialog needs the full-view model's _rela_code, so a room whose details were
            // never loaded by RefreshMax shows an error message and stops.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            if (_roomMinModel.MaxStateModel._rela_code == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "数据加载错误" });
                return;
            }
            //账户主单号
            string roomCodeListStr = null;
            // The three order types compared here by their literal strings bypass the regular bill
            // windows. Two of them share CreditInAccountsProcessWindow, and the third uses
            // CripAccountsProcessWindow.
            if (_roomMinModel._order_type == "线上信用住" || _roomMinModel._order_type == "线下信用住" || _roomMinModel._order_type == "携程闪住")
            {
                if(_roomMinModel._order_type != "携程闪住")
                {
                    var creditWindow = new CreditInAccountsProcessWindow(_roomMinModel.MaxStateModel);
                    creditWindow.ShowDialog();
                }
                else
                {
                    var cripWindow = new CripAccountsProcessWindow(_roomMinModel.MaxStateModel);
                    cripWindow.ShowDialog();
                }
                // For these order types only the current room's code is refreshed afterwards,
                // instead of a list returned by a dialog.
                roomCodeListStr = _roomMinModel._room_code;
            }
            else
            {
                // The feature set comes from the version type of the user's first hotel, so
                // _hHotels must have at least one entry.
                Model.HotelModels.MaleControlByVesersiontype versionType = Common.User.VerifyByVersiontype(Common.User.GetUser()._hHotels[0]._version_type);
                // When the LanleriaInterFace flag is set, the advanced bill window is used;
                // otherwise the standard one is used. Both are given the same model and the number
                // 1, and both report back the room codes they affected.
                if (versionType.LanleriaInterFace == true)
                {
                    AccountsProcessAdvancedWindow window = new AccountsProcessAdvancedWindow(_roomMinModel.MaxStateModel, 1);
                    window.ShowDialog();
                    roomCodeListStr = window.roomCodeListStr;
                }
                else
                {
                    var window = new AccountsProcessWindow(_roomMinModel.MaxStateModel, 1);
                    window.ShowDialog();
                    roomCodeListStr = window.roomCodeListStr;
                }
            }
            // The room list refresh runs on a separate thread that is not awaited, so
            // InitializeMinState below runs while the refresh may still be in progress.
            Thread thread = new Thread(() => { _vm.RefreshRoomList(roomCodeListStr); });
            thread.Start();
            this.InitializeMinState(_roomMinModel);
        }

        /// <summary>
        /// 房间服务项打开或关闭
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_RoomService_Click(object sender, RoutedEventArgs e)
        {
            // This is the same popup toggle as Btn_Guests_Click, applied to the room-service
            // button's content grid.
            RadButton btn = sender as RadButton;
            editableGrid = btn.Content as Grid;
            SetNotEditable(editableGrid.Children);
        }

        /// <summary>
        /// 房间服务项打开或关闭
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_MaxRoomService_Click(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            // Unlike most handlers here, this one returns quietly when the button has no room
            // model.
            if (_roomMinModel == null)
            {
                return;
            }
            // editableGrid is stored before the buttons are configured, so a later dialog handler
            // closes this same popup.
            editableGrid = btn.Content as Grid;
            {
                #region 还房 领房 清扫
                // Of the two cleaning buttons, exactly one is enabled when the state is OC or OD,
                // and they are swapped between the two states. Any other state leaves both flags
                // unchanged.
                if (_roomMinModel._room_state_code.Equals(Constants.OC))
                {
                    _roomMinModel.MaxStateModel.IsDirtyBtn = true;
                    _roomMinModel.MaxStateModel.IsNeatBtn = false;
                }
                else if (_roomMinModel._room_state_code.Equals(Constants.OD))
                {
                    _roomMinModel.MaxStateModel.IsDirtyBtn = false;
                    _roomMinModel.MaxStateModel.IsNeatBtn = true;
                }
                #endregion

                #region 转团队 加入团队 取消转账
                // The group-mark mapping matches Btn_Orders_Click, so both popups show the same
                // team and transfer buttons for a room.
                switch (_roomMinModel._group_mark)
                {
                    case "0":
                    case "":
                        _roomMinModel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Collapsed;
                        _roomMinModel.MaxStateModel.IsTeamBtnVisibility = Visibility.Collapsed;
                        _roomMinModel.MaxStateModel.IsLfBtnVisility = Visibility.Visible;
                        break;
                    case "1"://团队主单
                        _roomMinModel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Collapsed;
                        _roomMinModel.MaxStateModel.IsTeamBtnVisibility = Visibility.Collapsed;
                        _roomMinModel.MaxStateModel.IsLfBtnVisility = Visibility.Visible;
                        break;
                    case "2":
                        _roomMinModel.MaxStateModel.IsChangeMalePayBtnVisility = Visibility.Visible;
                        _roomMinModel.MaxStateModel.IsTeamBtnVisibility = Visibility.Visible;
                        _roomMinModel.MaxStateModel.IsLfBtnVisility = Visibility.Collapsed;
                        break;
                }
                #endregion
            }
            // The popup is toggled last, after its buttons' flags have been set.
            SetNotEditable(editableGrid.Children);
        }
        /// <summary>
        /// 盘房
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Dirty_Click(object sender, RoutedEventArgs e)
        {
            // Status changes made from this and the following room-state buttons share the
            // TSQX0011 permission check; failing it leaves the tile untouched.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            // The state moves from OC to OD, or from VC or OO to VD. Rooms in any other state are
            // not changed, but the tile is still reset to its small form.
            if (_roomMinModel._room_state_code.Equals(Constants.OC))
            {
                _vm.ChangedRoomState(_roomMinModel, Constants.OD);
            }
            else if (_roomMinModel._room_state_code.Equals(Constants.VC) || _roomMinModel._room_state_code.Equals(Constants.OO))
            {
                _vm.ChangedRoomState(_roomMinModel, Constants.VD);
            }
            this.InitializeMinState(_roomMinModel);
        }
        /// <summary>
        /// 清扫房
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Neat_Click(object sender, RoutedEventArgs e)
        {
            // Cleaning does not use the tile's cached data. It looks up the room record by room
            // number and builds the dialog input from the server copy.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            var rr = new TRRoom() { _room_no = _roomMinModel._room_no };
            var m = Model.ServiceConnect.RoomConnect.SearchRRoom(rr);
            // The first record returned is used. If the search returns nothing, room is null and
            // the property reads below throw.
            var room = m.FirstOrDefault();
            #region 清洁房间
            // The batch cleaning dialog takes a collection; here it receives a single entry.
            // _id.Value requires the record's id to be set.
            var collection = new ObservableCollection<RoomManageInfoModel>(){
                   new RoomManageInfoModel(){
                        RoomCode = room._room_code,
                        RoomID = room._id.Value,
                        RoomComment = room._remark,
                        RoomManageInfo = _roomMinModel._room_manage_remark,
                        RoomNo = room._room_no,
                        RoomState = room._room_state_code,
                        RoomType = room._room_type_code
                        
                   } };
            var clearRooms = new BatchMakeClean(collection);
            clearRooms.ShowDialog();
            #endregion
            // The tile is reset after the modal dialog closes, whatever the user did in it.
            this.InitializeMinState(_roomMinModel);
        }

        /// <summary>
        /// This is the same cleaning flow as Btn_Neat_Click, for the menu button. It also toggles
        /// the popup held in editableGrid, which the menu button is expected to have set.
        /// </summary>
        private void Btn_Neat_Click_Menu(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            var rr = new TRRoom() { _room_no = _roomMinModel._room_no };
            var m = Model.ServiceConnect.RoomConnect.SearchRRoom(rr);
            var room = m.FirstOrDefault();
            #region 清洁房间
            var collection = new ObservableCollection<RoomManageInfoModel>(){
                   new RoomManageInfoModel(){
                        RoomCode = room._room_code,
                        RoomID = room._id.Value,
                        RoomComment = room._remark,
                        RoomManageInfo = _roomMinModel._room_manage_remark,
                        RoomNo = room._room_no,
                        RoomState = room._room_state_code,
                        RoomType = room._room_type_code
                        
                   } };
            var clearRooms = new BatchMakeClean(collection);
            clearRooms.ShowDialog();
            #endregion
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_roomMinModel);
        }
        
        /// <summary>
        /// 维修房
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Maintain_Click(object sender, RoutedEventArgs e)
        {
            // Unlike cleaning, the repair dialog is filled from the tile's own id, code, and
            // number, with no server lookup.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            #region 维修房间
            var room = new RoomManageInfoModel
            {
                RoomID = _roomMinModel._id.Value,
                RoomCode = _roomMinModel._room_code,
                RoomNo = _roomMinModel._room_no
            };
            var collection = new ObservableCollection<RoomManageInfoModel> { room };
            // Setting Owner to the main window keeps the modal dialog above the application's main
            // window.
            var view = new BatchRepairRoomWnd(collection) { Owner = System.Windows.Application.Current.MainWindow };
            view.ShowDialog();
            #endregion
            this.InitializeMinState(_roomMinModel);
        }
        
        /// <summary>
        /// 维修房
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_MediumMaintain_Click(object sender, RoutedEventArgs e)
        {
            // This is the medium-view counterpart of Btn_Maintain_Click. After the dialog it also
            // closes the popup held in editableGrid.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            #region 维修房间
            var room = new RoomManageInfoModel
            {
                RoomID = _roomMinModel._id.Value,
                RoomCode = _roomMinModel._room_code,
                RoomNo = _roomMinModel._room_no
            };
            var collection = new ObservableCollection<RoomManageInfoModel> { room };
            var view = new BatchRepairRoomWnd(collection) { Owner = System.Windows.Application.Current.MainWindow };
            view.ShowDialog();
            #endregion
            SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_roomMinModel);
        }
        /// <summary>
        /// 可用房
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Available_Click(object sender, RoutedEventArgs e)
        {
            // Making the room available is handled entirely by the view model; this handler only
            // checks the permission and resets the tile.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            _vm.AvailableRoom(_roomMinModel);
            this.InitializeMinState(_roomMinModel);
        }
        /// <summary>
        /// 锁房
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Loack_Click(object sender, RoutedEventArgs e)
        {
            // Locking is handled by LockRoom in the view model, under the same TSQX0011 permission
            // as the other state changes.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0011))
            {
                return;
            }
            _vm.LockRoom(_roomMinModel);
            this.InitializeMinState(_roomMinModel);
        }
        /// <summary>
        /// 换房
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_ChangeRoom_Click(object sender, RoutedEventArgs e)
        {
            // Changing rooms uses its own permission, TSQX0008. One order type is rejected by name
            // before the dialog opens.
            RadButton btn = sender as RadButton;
            RoomMinStateModel _roomMinModel = btn.DataContext as RoomMinStateModel;
            var _user = User.GetUser();
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0008))
            {
                return;
            }
            if (_roomMinModel._order_type == "携程闪住")
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "携程闪住订单不能换房" });
                return;
            }

            // The dialog receives the order type as well as the full-view model.
            var changeRoom = new ChangeRoomWindow(_roomMinModel.MaxStateModel, _roomMinModel._order_type);
            changeRoom.ShowDialog();

            this.InitializeMinState(_roomMinModel);
        }
        /// <summary>
        /// 备用金打印
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_impress(object sender, RoutedEventArgs e)
        {
            // Accountsorder is a public static field. It is copied from the view model when one
            // exists; otherwise the value left by an earlier call is passed on.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            if (_vm != null)
            {
                Accountsorder = _vm.AccountsOrders;
            }
            // The deposit window is opened with an empty accounts collection, an empty string, and
            // 0 together with the current order.
            var PayDeposit = new Reception.AccountsProcessView.PayDepositWindow(Accountsorder, new ObservableCollection<Accounts>(), "", 0);
            PayDeposit.ShowDialog();
            this.InitializeMinState(_minmodel);
            // After the dialog, the tile is reset and then RefreshMin reloads the compact data for
            // this room.
            _vm.RefreshMin(_minmodel);
        }
        /// <summary>
        /// 酒水打印
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_Goods_Click(object sender, RoutedEventArgs e)
        {
            // This uses the same shared Accountsorder as Btn_impress, passed to the minibar
            // window.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            if (_vm != null)
            {
                Accountsorder = _vm.AccountsOrders;
            }
            var minibars = new Reception.AccountsProcessView.MinibarsWindow(Accountsorder, new ObservableCollection<Accounts>(), "");
            minibars.ShowDialog();
            // A full board refresh runs only when the order's IsVerifyPassword flag is set after
            // the dialog; in every case this room is then reset and reloaded by RefreshMin.
            if (_vm != null && Accountsorder.IsVerifyPassword)
            {
                _vm.Refresh();
            }
            this.InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);
        }
        /// <summary>
        /// 续住
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_PLived_Click(object sender, RoutedEventArgs e)
        {
            // Extending a stay needs TSQX0007. A null or empty order type skips the order-type
            // check entirely.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0007))
            {
                return;
            }
            if (!string.IsNullOrEmpty(_minmodel._order_type))
            {
                // The three order types compared here by their literal strings cannot extend a
                // stay, and the message names the rejected type.
                if (_minmodel._order_type == "携程闪住" || _minmodel._order_type == "携程" || _minmodel._order_type == "艺龙")
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = _minmodel._order_type + "订单不能续住" });
                    return;
                }
            }
            var prolong = new ProlongLivedWindow(_minmodel.MaxStateModel);
            prolong.ShowDialog();
            this.InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);
        }
        /// <summary>
        /// 更改房价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_ChangeRates_Click(object sender, RoutedEventArgs e)
        {
            // Rate changes have two paths, chosen by the TSQX0023 role permission.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyRolePerm(Constants.TSQX0023))
            {
                // Without the role permission, VerifyAuthoritySGGJ supplies a user for the change;
                // when it returns null, no dialog opens. On this path the dialog gets the returned
                // user instead of the current one.
                var result = User.VerifyAuthoritySGGJ(Constants.TSQX0023);
                if (result != null)
                {
                    var changeRoomPriceView = new ChangeRatesWindow(_minmodel.MaxStateModel, result);
                    changeRoomPriceView.ShowDialog();
                }
            }
            else
            {
                // A _standard_type of "4" blocks the change with a message and returns before the
                // popup and the tile are reset. This check runs only on the path for users holding
                // the role permission.
                if("4".Equals(_minmodel.MaxStateModel._standard_type))
                {
                    Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "免费房不允许更改房价！"});
                    return;
                }
                var changeRoomPriceView = new ChangeRatesWindow(_minmodel.MaxStateModel, User.GetUser());
                changeRoomPriceView.ShowDialog();
            }
            // The popup is closed and the tile reset on both paths, including when
            // VerifyAuthoritySGGJ returned null.
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);
        }
        /// <summary>
        /// 入住
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_RoomLived_Click(object sender, RoutedEventArgs e)
        {

            // Check-in requires TSQX0006. The permission is checked before the model null check,
            // so a user without the permission gets no error message.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0006))
            {
                return;
            }
            if (_minmodel == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "获取房态失败" });
                return;
            }
            // Check-in needs only the tile's compact fields, so it works for rooms whose full
            // details were never loaded.
            var _roomInfo = new CheckInRoomModel()
            {
                RoomNo = _minmodel._room_no,
                RoomType = _minmodel._room_type_title,
                RoomCode = _minmodel._room_code,
                Id = _minmodel._id,
                RoomTypeCode = _minmodel._room_type_code
            };
            // CheckInNew is used with one argument here; Btn_HourRoomLived_Click passes an extra
            // 1.
            var check = new CheckInNew(_roomInfo);
            check.Owner = System.Windows.Application.Current.MainWindow;
            check.ShowDialog();
            this.InitializeMinState(_minmodel);

        }

        /// <summary>
        /// 房间管理
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_RoomManager_Click(object sender, RoutedEventArgs e)
        {
            // Room management needs TSQX0012 and passes the full-view model to RoomManagerWindow.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0012))
            {
                return;
            }

            var _roomManager = new RoomManagerWindow(_minmodel.MaxStateModel);
            _roomManager.ShowDialog();
            this.InitializeMinState(_minmodel);
        }
        /// <summary>
        /// 房间操作状态(联房 撤销联房 拆分联房)
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void Btn_AllianceRoom_Click(object sender, RoutedEventArgs e)
        {
            // Linking rooms requires TSQX0009 and returns quietly when the button has no room
            // model.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0009))
            {
                return;
            }
            if (_minmodel == null)
            {
                return;
            }
            // Two order types are rejected by name as credit-stay orders, and a third has its own
            // message. The IsNullOrEmpty test below is implied by the string equality that follows
            // it.
            if (_minmodel._order_type == "线上信用住" || _minmodel._order_type == "线下信用住")
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "信用住订单不能联房" });
                return;
            }
            if (!string.IsNullOrEmpty(_minmodel._order_type) && _minmodel._order_type == "携程闪住")
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "携程闪住订单不能联房" });
                return;
            }
            // The popup held in editableGrid is closed only after the link dialog has been shown.
            AllianceRoomWindow room = new AllianceRoomWindow(_minmodel.MaxStateModel);
            room.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }
        /// <summary>
        /// 房态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RoomStateTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 房间备注
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Remark_Click(object sender, RoutedEventArgs e)
        {
            // The room remark dialog is keyed only by _room_code, so it does not need the
            // full-view model.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var remark = new RoomStateRemark(_minmodel._room_code);
            remark.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }
        /// <summary>
        /// 房间备注
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void remark_Click(object sender, RoutedEventArgs e)
        {
            // This is the same remark dialog as Btn_Remark_Click, without the popup toggle, for a
            // button that is not inside a popup.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var remark = new RoomStateRemark(_minmodel._room_code);
            remark.ShowDialog();
            this.InitializeMinState(_minmodel);
        }


        private void RightPane_SelectionChanged(object sender, RadSelectionChangedEventArgs e)

        {
            // Selecting index 1 of the right pane initializes the conditions, and index 2 reloads
            // the check-in log; other tabs load nothing here.
            RadPaneGroup paneGroup = sender as RadPaneGroup;
            if (paneGroup.SelectedIndex == 1)//选择了入住Tab按钮
            {
                _vm.InitializeCondition();
            }
            if (paneGroup.SelectedIndex == 2)
            {
                _vm.RefreshCheckInLog();
            }
        }
        /// <summary>
        /// 加入黑名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Black_Click(object sender, RoutedEventArgs e)
        {
            // The guest is found by the full-view model's archive number, converted to text for
            // the search.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;

            // FirstOrDefault() gives null when no guest has this archive number, and the window is
            // then not opened.
            var _guest = UserConnect.SearchUGuest(new TUGuest() { _archives_no = Convert.ToString(_minmodel.MaxStateModel._archives_no) }).FirstOrDefault();
            if (_guest != null)
            {
                var _black = new Black(_guest);

                _black.ShowDialog();
            }
            // The popup is closed and the tile reset whether or not a matching guest was found.
            SetNotEditable(editableGrid.Children);

            InitializeMinState(_minmodel);
        }
        /// <summary>
        /// 入住人信息
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void BtnGuest_Click(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            // The order relation is looked up by _rela_code and the first record is used. If none
            // is found, _orderrela is null and reading _group_mark throws.
            var _orderrela = UserConnect.SearchUOrderRela(new TUOrderRela() { _rela_code = _minmodel.MaxStateModel._rela_code }).FirstOrDefault();
            // Group marks "1" and "2" are handled as team orders through the batch guest editor.
            // Any other mark edits a single guest found by archive number.
            if (_orderrela._group_mark == "1" || _orderrela._group_mark == "2")//团队
            {
                var _guestinfo = new BatchAlterGuestInfo(_minmodel.MaxStateModel._rela_code, _minmodel.MaxStateModel);
                _guestinfo.Owner = Application.Current.MainWindow;
                _guestinfo.ShowDialog();
            }
            else
            {

                var _cus = UserConnect.SearchUGuest(new TUGuest() { _archives_no = Convert.ToString(_minmodel.MaxStateModel._archives_no) });

                // Only the first guest returned for the archive number is edited. An empty result
                // opens no window but still runs the popup and tile reset below.
                if (_cus.Any())
                {
                    // MoreGuestInfo is passed true and "1" together with the guest and the
                    // full-view model.
                    var _newGuest = new MoreGuestInfo(_cus[0], _minmodel.MaxStateModel,true,"1");
                    _newGuest.Owner = Application.Current.MainWindow;
                    _newGuest.ShowDialog();
                }
            }
            SetNotEditable(editableGrid.Children);
            InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);
        }

        /// <summary>
        /// 同住人
        /// </summary>
        /// <param name="sender">事件发生的控件</param>
        /// <param name="e">事件基类</param>
        private void BtnTogther_Click(object sender, RoutedEventArgs e)
        {
            // Co-residents are looked up by the order number stored in the full-view model's
            // _order_no, and passed to the Together window with false and the room number.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var _together = UserConnect.SearchUTogether(new TUTogether() { _checkinno = _minmodel.MaxStateModel._order_no });
            var _result = new CheckIn.ChildWindow.Together(_together, false, _minmodel.MaxStateModel._order_no, _minmodel.MaxStateModel._room_no);
            _result.ShowDialog();
            SetNotEditable(editableGrid.Children);
            InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);

        }

        /// <summary>
        /// 变更标准
        /// </summary>
        private void BtnChangedStandard_Click(object sender, RoutedEventArgs e)
        {
            // The standard-change dialog receives the full-view model and is owned by the main
            // window.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var changedStandard = new ChangedStandardView(_minmodel.MaxStateModel);
            changedStandard.Owner = Application.Current.MainWindow;
            changedStandard.ShowDialog();
            SetNotEditable(editableGrid.Children);
            InitializeMinState(_minmodel);
        }
        /// <summary>
        /// 会员转换
        /// </summary>
        private void BtnConvertMember_Click(object sender, RoutedEventArgs e)
        {
            // This handler shows only a fixed message; it performs no member conversion.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "功能待开发" });
        }
        /// <summary>
        /// 订单备注
        /// </summary>
        private void BtnNull_Click(object sender, RoutedEventArgs e)
        {
            // The order remark dialog is keyed by the compact model's _order_no.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var remark = new OrderByRemark(_minmodel._order_no);
            remark.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }

        private void BtnRoomPrice_Click(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            // The event room-price dialog receives both the full-view model and the room number,
            // and RefreshMin reloads the tile afterwards.
            var roomPrice = new Common.CommonView.ChangeEventRoomPrice(_minmodel.MaxStateModel, _minmodel._room_no);
            roomPrice.ShowDialog();
            SetNotEditable(editableGrid.Children);
            InitializeMinState(_minmodel);
            _vm.RefreshMin(_minmodel);
        }

        private void TileRoomState_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 中级房态的触碰按钮点击事件
        /// 切换页面显示
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">事件参数</param>
        private void MediumContent_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // The tab control's DataContext is the room model, which is read before the null check
            // below; a null sender would already fail at that point.
            RadTabControl tabClick = sender as RadTabControl;
            var _minmodel = tabClick.DataContext as RoomMinStateModel;
            if (tabClick != null && tabClick.SelectedItem != null)
            {
                // Any non-null _yyd other than "0" makes tab 1 visible. It is never hidden again
                // here, so the tab stays visible for later rooms shown in the same control.
                if (_minmodel._yyd != null && !_minmodel._yyd.Equals("0"))
                {
                    var tabDemo = tabClick.Items.GetItemAt(1);
                    (tabDemo as RadTabItem).Visibility = Visibility.Visible;
                }
                // Each tab loads its own data only when selected. Index 0 is information, 1 is
                // reservation, 2 is room accounting, and 3 is the room log; other indexes do
                // nothing.
                switch (tabClick.SelectedIndex)
                {
                    case 0://信息Tab加载
                        _vm.RefreshMedium(_minmodel);
                        break;
                    case 1://预约Tab加载
                        _vm.QueryReserveInfo(_minmodel);
                        break;
                    case 2://房态帐务Tab加载
                        _vm.RefreshMediumFWardRoomState(_minmodel);
                        break;
                    case 3://日志Tab加载
                        _vm.QueryRoomLog_Medium(_minmodel);
                        break;
                }
            }
        }
        /// <summary>
        /// 在住房态的触碰按钮点击事件
        /// 切换页面显示
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">事件参数</param>
        private void MaxContent_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // This is the full-view counterpart of MediumContent_SelectionChanged. Index 0 loads
            // nothing here, because RefreshMax fills it when the tile opens, and index 4 adds the
            // order log.
            RadTabControl tabClick = sender as RadTabControl;
            var _minmodel = tabClick.DataContext as RoomMinStateModel;
            if (tabClick == null)
            {
                return;
            }
            // The same _yyd rule as in the medium view makes the reservation tab visible.
            if (_minmodel._yyd != null && !_minmodel._yyd.Equals("0"))
            {
                var tabDemo = tabClick.Items.GetItemAt(1);
                (tabDemo as RadTabItem).Visibility = Visibility.Visible;
            }
            switch (tabClick.SelectedIndex)
            {
                case 1://预约Tab加载
                    _vm.QueryReserveInfo(_minmodel);
                    break;
                case 2://房态帐务Tab加载
                    _vm.RefreshMaxFWardRoomState(_minmodel);
                    break;
                case 3://日志Tab加载
                    {
                        _vm.QueryRoomLog_Max(_minmodel);
                        break;
                    }
                case 4://操作日
                    {
                        _vm.QueryOrderLog(_minmodel);
                        break;
                    }

            }
        }

        private void ButtonJionTeam_OnClick(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            // The team dialog receives the full-view model and is owned by the main window.
            var window = new TeamWindow(_minmodel.MaxStateModel) { Owner = Application.Current.MainWindow };
            window.ShowDialog();
            SetNotEditable(editableGrid.Children);
            InitializeMinState(_minmodel);
        }
        /// <summary>
        /// If the room already has a pending reservation today, the booking window is opened with
        /// no room preselected.
        /// </summary>
        private void Btn_Destine_Click(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            // Only reservations with _state "0" whose _in_time1 is today's date, taken from the
            // local clock, are searched.
            DateTime date1 = DateTime.Now.Date;
            //查找预约房态
            RoomMinStateModel _resminmodel = new RoomMinStateModel();
            // _resminmodel refers to the same object as _minmodel, because the new
            // RoomMinStateModel is replaced at once. Clearing its codes below also clears the
            // tile's own codes until they are restored.
            _resminmodel = _minmodel;
            string _roomcode = _minmodel._room_code;
            string _roomno = _minmodel._room_no;
            // For each matching reservation, its rooms are searched for this room code with _state
            // "0"; the first hit stops the loop.
            var _resCollection = UserConnect.SearchUReserve(new TUReserve() { _in_time1 = date1, _state = "0" });
            if (_resCollection.Count > 0)
            {
                foreach (var _rese in _resCollection)
                {
                    var Resers = UserConnect.SearchUReserveRoom(new TUReserveRoom() { _main_order_no = _rese._order_no, _state = "0", _room_code = _resminmodel._room_code });
                    if (Resers.Count > 0)
                    {
                        // Both the code and the number are cleared only when a hit is found, so
                        // the window constructor sees null codes for a room that is already
                        // reserved.
                        _resminmodel._room_code = null;
                        _resminmodel._room_no = null;
                        break;
                    }

                }
            }
            DestineManagement.ChildWindow.DestineBussinessWindow destineBus = new DestineManagement.ChildWindow.DestineBussinessWindow(_resminmodel);
            // The codes are restored right after the window is constructed and before it is shown,
            // so only the constructor sees the cleared values.
            _resminmodel._room_code = _roomcode;
            _resminmodel._room_no = _roomno;
            destineBus.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }

        /// <summary>
        /// 账户批量改日期
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMalePay_Click(object sender, RoutedEventArgs e)
        {
            // The batch date change for accounts is keyed by the full-view model's _rela_code.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            var _result = new ChangeMalePayWindow(_minmodel.MaxStateModel._rela_code);
            _result.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }

        /// <summary>
        /// 入住人信息弹出单高度改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FwPopup_medi_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The medium popup's measured height is passed to the view model, presumably for a
            // layout value bound elsewhere.
            _vm.FwPopup_medi_Height = (sender as StackPanel).ActualHeight;
        }

        /// <summary>
        /// 补办房卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_ReissueDoorCard_Click(object sender, RoutedEventArgs e)
        {
            // Each room-card handler requires TSQX0031 and looks up the room by the code held in
            // the full-view model.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;

            //权限检查

            if (!User.VerifyAuthority(Constants.TSQX0031))
            {
                return;
            }

            DoorLockModel logModel = new DoorLockModel();

            var rroom = new Model.RoomService.TRRoom() { _room_code = _minmodel.MaxStateModel._room_code };
            var rr = Model.ServiceConnect.RoomConnect.SearchRRoom(rroom);
            // The first room record is used; an empty search result throws at rr[0].
            logModel.TrRoom = rr[0];
            logModel.CheckInTime = _minmodel.MaxStateModel._check_in_time;
            logModel.DueCheckOutTime = _minmodel.MaxStateModel._due_check_out_time;

            // Reissuing a card requires only a non-blank lock interface code on the room record.
            // If it is blank, nothing happens, and the popup and tile stay as they are.
            if (!string.IsNullOrWhiteSpace(rr[0]._interface_code))
            {
                // ShowDoorLockUI is called with 0, 0 here and in Btn_NewReissueDoorCard_Click, and
                // with 1, 0 in Btn_GoOnReissueDoorCard_Click.
                DoorLockProcess.ShowDoorLockUI(logModel, 0, 0);
                SetNotEditable(editableGrid.Children);
                InitializeMinState(_minmodel);
            }
        }
        /// <summary>
        /// 制房卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_NewReissueDoorCard_Click(object sender, RoutedEventArgs e)
        {
            // Making a new card follows the reissue flow, with one extra condition from the local
            // lock setting.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;

            //权限检查

            if (!User.VerifyAuthority(Constants.TSQX0031))
            {
                return;
            }

            DoorLockModel logModel = new DoorLockModel();

            var rroom = new Model.RoomService.TRRoom() { _room_code = _minmodel.MaxStateModel._room_code };
            var rr = Model.ServiceConnect.RoomConnect.SearchRRoom(rroom);
            logModel.TrRoom = rr[0];
            logModel.CheckInTime = _minmodel.MaxStateModel._check_in_time;
            logModel.DueCheckOutTime = _minmodel.MaxStateModel._due_check_out_time;

            var config= LocalConfigProperties.GetLocalSettingLockerIsActived();

            // Besides a non-blank interface code, the local lock setting must equal "1"; config
            // must not be null, because Equals is called on it.
            if (!string.IsNullOrWhiteSpace(rr[0]._interface_code)&& config.Equals("1"))
            {
                DoorLockProcess.ShowDoorLockUI(logModel, 0, 0);
                SetNotEditable(editableGrid.Children);
                InitializeMinState(_minmodel);
            }
        }
        /// <summary>
        /// 续发房卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_GoOnReissueDoorCard_Click(object sender, RoutedEventArgs e)
        {
            // Continuing a card uses the same two conditions as making a new card, but passes 1 as
            // the first mode argument.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;

            //权限检查

            if (!User.VerifyAuthority(Constants.TSQX0031))
            {
                return;
            }

            DoorLockModel logModel = new DoorLockModel();

            var rroom = new Model.RoomService.TRRoom() { _room_code = _minmodel.MaxStateModel._room_code };
            var rr = Model.ServiceConnect.RoomConnect.SearchRRoom(rroom);
            logModel.TrRoom = rr[0];
            logModel.CheckInTime = _minmodel.MaxStateModel._check_in_time;
            logModel.DueCheckOutTime = _minmodel.MaxStateModel._due_check_out_time;

            var config = LocalConfigProperties.GetLocalSettingLockerIsActived();

            if (!string.IsNullOrWhiteSpace(rr[0]._interface_code) && config.Equals("1"))
            {
                DoorLockProcess.ShowDoorLockUI(logModel, 1, 0);
                SetNotEditable(editableGrid.Children);
                InitializeMinState(_minmodel);
            }
        }

        /// <summary>
        /// 订单属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOrder_Click(object sender, RoutedEventArgs e)
        {
            // The order-property dialog receives the full-view model and is modal; the popup and
            // tile are reset after it closes.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            Reception.Bussiness.AlterOrderProperty change = new Reception.Bussiness.AlterOrderProperty(_minmodel.MaxStateModel);
            change.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }

        /// <summary>
        /// 信用住改预约
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCreditCheckIn_Click(object sender, RoutedEventArgs e)
        {
            // CreditCheckIn receives the full-view model; after it closes, the same popup toggle
            // and tile reset run.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            CreditCheckIn change = new CreditCheckIn(_minmodel.MaxStateModel);
            change.ShowDialog();
            this.SetNotEditable(editableGrid.Children);
            this.InitializeMinState(_minmodel);
        }

        /// <summary>
        /// This CanExecute handler opens the SelectAccountRooom dialog each time the command
        /// binding raises it, and leaves e.CanExecute unset.
        /// </summary>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            SelectAccountRooom Select = new SelectAccountRooom();
            Select.ShowDialog();

        }

        /// <summary>
        /// A room-inspection request is pushed as a JSON message to the Floor module, after which
        /// the button is disabled and the room's status refreshed.
        /// </summary>
        private void ChkRoom_Click(object sender, RoutedEventArgs e)
        {
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //执行推送命令
            MsgPush.Contract.Model.RoomServiceModel rskmodel = new MsgPush.Contract.Model.RoomServiceModel()
            {
                RoomCode = _minmodel._room_code,
                RoomNo = _minmodel._room_no,
                ShowMsgTxt = _minmodel._room_no + "房请求查房",
                OrderNo = _minmodel._order_no
            };
            // The model is serialized with the push library's own serializer, so the receiver can
            // deserialize it as a RoomServiceModel.
            string message = MsgPush.Contract.PushMsgUtils.JsonSerialize<MsgPush.Contract.Model.RoomServiceModel>(rskmodel);
            // The message is sent as MsgType.Room to a list holding only Module.Floor, with a
            // fixed title.
            Common.MessageEx.SendNotificationMsgEx(message, MsgPush.Contract.Enums.MsgType.Room, new List<MsgPush.Contract.Enums.Module> { MsgPush.Contract.Enums.Module.Floor }, "查房请求");
            //查房后禁用查房按钮
            btn.IsEnabled = false;
            //刷新房态时参数为房间号，此处不应该使用房间名称
            Common.MessageEx.RefreshRoomStateEx(rskmodel.RoomCode);
            // The button stays disabled until the tile is recreated or rebound; InitializeMinState
            // only resets the size and panel flags.
            this.InitializeMinState(_minmodel);
        }

        /// <summary>
        /// When the split container resizes, the column count is recalculated and copied to every
        /// group. RefreshView later uses it for its scroll test.
        /// </summary>
        private void ft_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var sc = sender as RadSplitContainer;
            var contentWidth = sc.ActualWidth;
            // Twenty units are subtracted from the width before columns are counted.
            _vm.RoomStateGridWidth = contentWidth - 20;
            // The cast truncates. For example, with ActualWidth 1000 and SmallRoomItemWidth 120,
            // (1000 - 20) / 120 = 8.17 gives 8 columns, and a width below one tile plus 20 gives
            // 0.
            _vm.ColumnCountNow = (int)(_vm.RoomStateGridWidth / _vm.SmallRoomItemWidth);
            // Each group stores its own _ColumnCount, so every group must be updated to keep the
            // layout consistent.
            foreach (var vm in _vm.RoomStateList)
            {
                vm._ColumnCount = _vm.ColumnCountNow;
            }
        }
        #endregion

        #region 查询
        private void SearchBtn_Clicked(object sender, RoutedEventArgs e)
        {

            ObservableCollection<RoomStateModel> roomSearchResult = new ObservableCollection<RoomStateModel>();
            string search_condition = SearchText.Text;
            // The view model performs the search. The text box is cleared afterwards, so each
            // search starts from an empty box.
            roomSearchResult = _vm.SearchRoomResult(search_condition);
            SearchText.Text = "";
            // A single match is picked out as selectedRoom, but nothing further is done with it
            // here.
            if (roomSearchResult.Count == 1)
            {
                RoomStateModel selectedRoom = roomSearchResult.FirstOrDefault();
            }
        }
        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Enter runs the same search as the button and then clears the box.
            if (e.Key == Key.Return)
            {
                ObservableCollection<RoomStateModel> roomSearchResult = _vm.SearchRoomResult(SearchText.Text);
                SearchText.Text = "";
            }
        }
        /// <summary>
        /// The union and team lists both pass their selection to SelectTeamHandle, which receives
        /// null when the selected item is not a ConditionsModel.
        /// </summary>
        private void SelectUnionChange(object sender, EventArgs e)
        {
            ConditionsModel conditionModel = UnionSummary.SelectedItem as ConditionsModel;
            _vm.SelectTeamHandle(conditionModel);
        }

        private void SelectTeamChange(object sender, EventArgs e)
        {
            ConditionsModel conditionModel = TeamSummary.SelectedItem as ConditionsModel;
            _vm.SelectTeamHandle(conditionModel);
        }
        #endregion

        /// <summary>
        /// 触碰屏读卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReadCard_Click(object sender, RoutedEventArgs e)
        {
            // The door-lock reader window is opened with 1 and shown modally; no room data is
            // passed to it.
            var doorlock = new Common.InterfaceFile.DoorLock.DoorLock(1);
            doorlock.ShowDialog();
        }

        #region 自动定位到固定Tile
        private void tileview_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// 钟点房入住
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_HourRoomLived_Click(object sender, RoutedEventArgs e)
        {
            // Hourly-room check-in follows Btn_RoomLived_Click, with the same permission, model
            // check, and room info.
            RadButton btn = sender as RadButton;
            var _minmodel = btn.DataContext as RoomMinStateModel;
            //权限检查
            if (!User.VerifyAuthority(Constants.TSQX0006))
            {
                return;
            }
            if (_minmodel == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "获取房态失败" });
                return;
            }
            var _roomInfo = new CheckInRoomModel()
            {
                RoomNo = _minmodel._room_no,
                RoomType = _minmodel._room_type_title,
                RoomCode = _minmodel._room_code,
                Id = _minmodel._id,
                RoomTypeCode = _minmodel._room_type_code
            };
            // The extra argument 1 is what distinguishes this CheckInNew call from the one in
            // Btn_RoomLived_Click.
            var check = new CheckInNew(_roomInfo,1);
            check.Owner = System.Windows.Application.Current.MainWindow;
            check.ShowDialog();
            this.InitializeMinState(_minmodel);
        }
#endregion
    }
}
