/*
 * Binds TeamManagerViewModel and loads the group list on load, on query and on page change. When a
 * group row is chosen, it asks the view model for that group's rooms and accounts.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using Common.Control;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using RoomManager.Bussiness;
using RoomManager.ViewModel;

namespace RoomManager.View
{
    /// <summary>
    /// 团队管理: groups by name, dates and state, with the chosen group's rooms and accounts.
    /// </summary>
    public partial class TeamManagerView : UserControl
    {
        private readonly TeamManagerViewModel _vm;

        public TeamManagerView(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            _vm = new TeamManagerViewModel(container, regionManager);
            DataContext = _vm;
            // Load and query both start from Constants.PageIndex, whatever page the pager was
            // showing. Page changes pass the pager's own index.
            Loaded += (s, e) => _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        private void Query_Click(object sender, RoutedEventArgs e)
        {
            _vm.Refresh(Constants.PageIndex, Constants.Pagesize);
        }

        private void DataPager_PageChanged(object sender, PageChangedEventArgs e)
        {
            _vm.Refresh(e.CurrentPageIndex, Constants.Pagesize);
        }

        private void TeamGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TeamBusModel model = TeamGrid.SelectedItem as TeamBusModel;
            // A cleared selection refreshes nothing, so the detail and account lists keep the last
            // group's rows.
            if (model != null)
            {
                _vm.RefreshTeamDetails(model);
                _vm.RefreshAccounts(model);
            }
        }
    }
}
