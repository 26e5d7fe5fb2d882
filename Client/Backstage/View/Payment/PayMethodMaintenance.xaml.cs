/*
 * Lists payment methods through PayMethodMaintenanceVM and handles the add, edit and delete
 * buttons. Add and edit open AddPayMethodWindow as a modal dialog and reload the list once it
 * closes. Delete hands the clicked row to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Backstage.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.HotelService;
using Telerik.Windows.Controls;

namespace Backstage.View.Payment
{
    /// <summary>
    /// PayMethodMaintenance.xaml 的交互逻辑
    /// </summary>
    public partial class PayMethodMaintenance : UserControl
    {
        private PayMethodMaintenanceVM _vm;

        public PayMethodMaintenance(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            _vm = new PayMethodMaintenanceVM(container, regionManager);
            DataContext = _vm;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // A new entry starts with _ischarge and _isrefund set to "1" and _isjf set to "0".
            var win = new AddPayMethodWindow(new THSettlement { _ischarge = "1", _isrefund = "1", _isjf = "0" });
            win.ShowDialog();
            // ShowDialog blocks until the dialog closes, so this reload sees whatever was saved.
            // The list is reloaded even when the dialog was cancelled.
            _vm.Refresh();
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadButton;
            // The row button's DataContext is the grid row. The handler does nothing when the
            // sender is not a RadButton or its DataContext is not a THSettlement.
            var selectedRow = btn == null ? null : btn.DataContext as THSettlement;
            if (selectedRow == null) return;
            // The row object itself is passed in, not a copy, so the dialog edits the same
            // instance the grid shows.
            var win = new AddPayMethodWindow(selectedRow);
            win.ShowDialog();
            _vm.Refresh();
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadButton;
            var selectedRow = btn == null ? null : btn.DataContext as THSettlement;
            if (selectedRow == null) return;
            // Confirmation, the server call and any reload are all left to the view model.
            _vm.ExcuteDelCommand(selectedRow);
        }
    }
}
