/*
 * Code-behind for the promotion rule list view. It creates its view model, and once loaded it
 * subscribes to that view model's open and close events, so the view model can show and dismiss an
 * AddPromotionruleView window. Both handlers share the window held in a field, so a close must
 * follow an open. Grid rows are numbered from one, and the title text box takes focus when it
 * loads visible.
 */
using MarketManager.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Windows.Controls;
using Common.Event;
using Telerik.Windows.Controls;
using System.Windows.Media.Effects;

namespace MarketManager.View
{
    /// <summary>
    /// Interaction logic for PromotionruleView.xaml
    /// </summary>
    public partial class PromotionruleView : UserControl
    {
        AddPromotionruleView addPromotionrule;
        private PromotionruleViewModel vm;
        public PromotionruleView(IUnityContainer container, IRegionManager regionManager)
        {
            InitializeComponent();
            vm = new PromotionruleViewModel(container, regionManager);
            this.DataContext = vm;
          
        }

        private void CloseWindow(object sender, ShowEventArgs e)
        {

            addPromotionrule.Close();
        }

        private void PromotionruleViewModel_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm = this.DataContext as PromotionruleViewModel;
            // The null checks stop repeated Loaded events from attaching the handlers twice; a
            // handler attached elsewhere beforehand also prevents these from being added.
            if (vm.OpenWindowEvent == null)
            {
                vm.OpenWindowEvent += OpenWindow;
            }

            if (vm.CloseWindowEvent == null)
            {
                vm.CloseWindowEvent += CloseWindow;
            }
        }

        private void OpenWindow(object sender, ShowEventArgs e)
        {
            addPromotionrule = new AddPromotionruleView { Owner = Application.Current.MainWindow };
            addPromotionrule.Show();
       }

        private void DataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void tb_title_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb.IsVisible)
            {
                tb.Focus();
            }
        }
    }
}
