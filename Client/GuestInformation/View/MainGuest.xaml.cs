/*
 * Code-behind for the guest list view: it builds a MainGuestViewModel as its data context and
 * passes grid, pager, key and button events on to it. Row buttons read the GuestModel from their
 * DataContext, open the MoreGuestInfo or Black dialog modally, then ask the view model to refresh
 * that guest. Most handlers re-read the view model from DataContext before calling it and do
 * nothing when that cast gives null.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Common;
using Common.Control;
using GuestInformation.ViewModel;
using Model;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GuestInformation.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainGuest : UserControl
    {
        private MainGuestViewModel _mainGuestViewModel;
        public MainGuest()
        {
            InitializeComponent();
            _mainGuestViewModel = new MainGuestViewModel();
            DataContext = _mainGuestViewModel;

        }

        /// <summary>
        /// Opens the row's guest in edit mode; ShowDialog blocks, so the refresh below runs only
        /// after the dialog has closed.
        /// </summary>
        private void MoreButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            RadButton button = sender as RadButton;
            if (button == null) return;
            GuestModel model = button.DataContext as GuestModel;
            if (model != null)
            {
                TUGuest tUGuest = model.TuGuest;
                MoreGuestInfo moreGuestInfo = new MoreGuestInfo(tUGuest, new RoomMaxStateModel(), true)
                {
                    Owner = Application.Current.MainWindow
                };
                moreGuestInfo.ShowDialog();
                //更新定位
                _mainGuestViewModel = DataContext as MainGuestViewModel;
                if (_mainGuestViewModel == null) return;
                _mainGuestViewModel.RefreshSpecifiyGuest(model);
            }
        }

        /// <summary>
        /// A guest whose _black is 1 needs a confirmation before UpdateGuestInfoB is called; any
        /// other value opens the Black dialog for the guest instead.
        /// </summary>
        private void BlackButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            RadButton button = sender as RadButton;
            if (button == null) return;
            GuestModel model = button.DataContext as GuestModel;
            if (model == null) return;
            //单击黑名单，更新客人信息
            TUGuest tuGuest = model.TuGuest;
            if (tuGuest._black == 1)
            {
                bool? isYes = Common.ShowWindow.UMessageBox.Show(Constants.TOOLTIPTITLE, Constants.BMD);
                // Only an explicit yes goes on; a false or null result returns before the update
                // and the row refresh.
                if (isYes != true) return;
                //点击黑名单转换状态
                if (_mainGuestViewModel == null) return;
                _mainGuestViewModel.UpdateGuestInfoB(tuGuest);
            }
            else
            {
                Black black = new Black(tuGuest);
                black.ShowDialog();
            }
            //更新定位
            _mainGuestViewModel = DataContext as MainGuestViewModel;
            if (_mainGuestViewModel == null) return;
            _mainGuestViewModel.RefreshSpecifiyGuest(model);
        }

        /// <summary>
        /// 查询客人入住情况，单击查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectIndexChanged(object sender, RadSelectionChangedEventArgs e)
        {
            // The guest comes from the tab control's DataContext and is passed on even when that
            // cast gives null.
            RadTabControl button = sender as RadTabControl;
            if (button == null) return;
            GuestModel model = button.DataContext as GuestModel;
            // Only selecting the first tab reloads room consumption, starting at page 1.
            if (button.SelectedIndex == 0)
            {
                _mainGuestViewModel = DataContext as MainGuestViewModel;
                if (_mainGuestViewModel != null)
                {
                    _mainGuestViewModel.GetRoomConsume(model, 1);
                }

            }
        }

        /// <summary>
        /// Loads the requested page of the guest list with the shared Constants.Pagesize.
        /// </summary>
        private void dataPager1_PageChanged(object sender, PageChangedEventArgs e)
        {
            if (_mainGuestViewModel == null)
                _mainGuestViewModel = DataContext as MainGuestViewModel;
            if (_mainGuestViewModel != null)
                _mainGuestViewModel.SearchPage(e.CurrentPageIndex, Constants.Pagesize);
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only the Return key starts a search; other keys are ignored.
            if (e.Key != Key.Return) return;
            if (_mainGuestViewModel == null)
                _mainGuestViewModel = DataContext as MainGuestViewModel;
            if (_mainGuestViewModel != null)
                _mainGuestViewModel.ExcuteSearchCommand();
        }

        private void Export_OnClick(object sender, RoutedEventArgs e)
        {
            // The export is left entirely to the view model's ExportNPOI.
            _mainGuestViewModel = DataContext as MainGuestViewModel;
            if (_mainGuestViewModel != null)
                _mainGuestViewModel.ExportNPOI();
        }

        private void AddButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Opens MoreGuestInfo in add mode with a blank guest and an empty room state, then
            // refreshes the whole list once the modal dialog closes.
            MoreGuestInfo moreGuestInfo = new MoreGuestInfo(new TUGuest(), new RoomMaxStateModel(), false)
            {
                Owner = Application.Current.MainWindow
            };
            moreGuestInfo.ShowDialog();
            _mainGuestViewModel.Refresh();

        }

        /// <summary>
        /// Handles a pager placed inside a grid row: it walks up the visual tree to that row,
        /// selects it and loads the requested consumption page for the row's guest.
        /// </summary>
        private void dataPager2_PageChanged(object sender, PageChangedEventArgs e)
        {
            DataPager dataPager = sender as DataPager;
            int Index = dataPager.PageIndex;

            GridViewRow gridViewRow = dataPager.GetVisualParent<GridViewRow>();
            gridViewRow.IsSelected = true;
            GuestModel model = gridViewRow.Item as GuestModel;

            if (_mainGuestViewModel == null)
                _mainGuestViewModel = DataContext as MainGuestViewModel;
            if (_mainGuestViewModel != null)
                _mainGuestViewModel.GetRoomConsume(model, e.CurrentPageIndex);
        }
    }
}
