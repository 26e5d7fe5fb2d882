/*
 * Hosts the accrual-rule list screen. It builds its view model from the container and region
 * manager and makes it the DataContext. Both buttons open an AddAccRuleNew dialog modally, then
 * reload the list through Vm.Refresh once the dialog has closed.
 */
using Common.ControlDataSource;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using Model.Member;
using System.Windows;
using System.Windows.Controls;

namespace MarketManager.View
{
    /// <summary>
    /// AccruleView.xaml 的交互逻辑
    /// </summary>
    public partial class AccruleView : UserControl
    {
        private MarketManager.ViewModel.AccruleViewModel Vm;
        public AccruleView(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            Vm = new ViewModel.AccruleViewModel(container, regionManager);
            DataContext = Vm;
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Adding starts from a fresh MemberPointExchangeModel; because ShowDialog blocks,
            // Refresh runs only after the dialog is closed.
            AddAccRuleNew addMember = new AddAccRuleNew(new MemberPointExchangeModel());
            addMember.ShowDialog();
            if (Vm == null)
                Vm = this.DataContext as MarketManager.ViewModel.AccruleViewModel;
            Vm.Refresh();
        }
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (Vm == null)
                Vm = this.DataContext as MarketManager.ViewModel.AccruleViewModel;
            var btn = sender as Telerik.Windows.Controls.RadButton;
            if (btn == null)
                return;
            // The clicked row's DataContext is the model handed to the dialog; a click from a
            // non-RadButton, or from a row without such a model, does nothing.
            MemberPointExchangeModel card = btn.DataContext as MemberPointExchangeModel;
            if (card == null)
                return;

            AddAccRuleNew addRule = new AddAccRuleNew(card);
            addRule.ShowDialog();
            Vm.Refresh();
        }
    }
}
