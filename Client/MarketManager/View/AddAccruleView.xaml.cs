/*
 * Code-behind for a window whose close button and title bar come from a shared application-level
 * control template. Once loaded, it finds those template parts by name, wires the button to close
 * the window, and lets a left-button press on the title border drag it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace MarketManager.View
{
    /// <summary>
    /// AddAccruleView.xaml 的交互逻辑
    /// </summary>
    public partial class AddAccruleView : Window
    {
        public AddAccruleView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AddAccrule_Loaded);  
        }

        /// <summary>
        /// Named template parts can be found with this window as the templated parent only after
        /// the template has been applied, so the lookup waits for Loaded.
        /// </summary>
        void AddAccrule_Loaded(object sender, RoutedEventArgs e)
        { 
            ControlTemplate sampleControlTemplate = (ControlTemplate)Application.Current.Resources["ChildStyleControlTemplate"];
            Button btnClose = (Button)sampleControlTemplate.FindName("btnClose", this);
            btnClose.Click += ((param0, param1) =>
            { this.Close(); });
            Border titleBorder = (Border)sampleControlTemplate.FindName("titleBorder", this);
            titleBorder.MouseLeftButtonDown += new MouseButtonEventHandler(titleBorder_MouseLeftButtonDown);

        }
        void titleBorder_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down at the moment it is called, so the
            // state is checked first.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

    }
}
