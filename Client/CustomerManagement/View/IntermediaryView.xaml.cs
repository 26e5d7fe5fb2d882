/*
 * Code-behind for the intermediary list. Query and paging both set the view model's pageindex and
 * then call Refresh. Disable passes the selected intermediary to DisableHandle.
 */
using System.Windows;
using System.Windows.Controls;
using CustomerManagement.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;

namespace CustomerManagement.View
{
    /// <summary>中介管理: intermediaries with their commission per room type; disable and export (IntermediaryViewModel).</summary>
    public partial class IntermediaryView : UserControl
    {
        private readonly IntermediaryViewModel _vm;

        public IntermediaryView(IUnityContainer unity, IRegionManager region)
        {
            InitializeComponent();
            _vm = new IntermediaryViewModel(unity, region);
            DataContext = _vm;
        }

        private void Btn_Query_Click(object sender, RoutedEventArgs e)
        {
            // The chained assignment puts the pager and the view model back on
            // Constants.PageIndex, so a new query does not keep the page from earlier paging.
            _vm.pageindex = DataPager1.PageIndex = Common.Constants.PageIndex;
            _vm.Refresh();
        }

        private void DataPager_PageChanged(object sender, Common.Control.PageChangedEventArgs e)
        {
            _vm.pageindex = e.CurrentPageIndex;
            _vm.Refresh();
        }

        private void Btn_Disable_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no intermediary is selected.
            if (_vm._uMediaryItem != null)
            {
                _vm.DisableHandle(_vm._uMediaryItem);
            }
        }
    }
}
