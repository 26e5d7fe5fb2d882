/*
 * Code-behind for a Telerik window used to add promotion rules. Its data context is the first view
 * registered in the Prism region named "AddPromotionrule", so its bindings resolve against
 * whatever object that region holds. Pressing F1 or clicking an image named helpBtn opens one
 * fixed topic of a compiled help file in the application's base directory.
 */
using System;
using System.Linq;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Regions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Image = System.Windows.Controls.Image;

namespace MarketManager.View
{
    /// <summary>
    /// AddPromotionruleView.xaml 的交互逻辑
    /// </summary>
    public partial class AddPromotionruleView : RadWindow
    {
        public AddPromotionruleView()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
            // FirstOrDefault leaves DataContext null when the region holds no views.
            DataContext = ServiceLocator.Current.GetInstance<IRegionManager>().GetViews("AddPromotionrule").FirstOrDefault();
           
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(sender as UIElement);
            // Hit testing stops at the topmost visual under the click, so help opens only when
            // that visual is the help image itself and not an element drawn over it.
            VisualTreeHelper.HitTest(this,
                null, new HitTestResultCallback(
                    delegate(HitTestResult func)
                    {
                        if (func.VisualHit is Image)
                        {
                            Image img = func.VisualHit as Image;
                            if (img.Name == "helpBtn")
                            {
                                HelpAction();
                            }
                        }
                        return HitTestResultBehavior.Stop;
                    }),
                new PointHitTestParameters(pos));
        }

        private void HelpAction()
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, baseDirectory + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "散客与会员.html#13.4.5.1");
        }
    }
}
