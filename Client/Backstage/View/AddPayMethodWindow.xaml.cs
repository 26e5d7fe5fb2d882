/*
 * Hosts the dialog for adding a payment method. The constructor wraps the given settlement record
 * in an AddPayMethodViewModel and binds it as the data context. OK hands saving to the view model
 * and closes only when that succeeds, while Close shuts the window without saving. Help opens a
 * topic of the CHM file in the application folder, either on F1 or on a click on the image named
 * helpBtn.
 */
using System;
using System.Windows;
using Backstage.ViewModel;
using Common;
using Common.Message;
using Telerik.Windows.Controls;
using Model;
using Model.HotelService;
using Model.ServiceConnect;
using System.Windows.Controls;
namespace Backstage.View
{
    /// <summary>
    /// AddPayMethodWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddPayMethodWindow : RadWindow
    {
        AddPayMethodViewModel _vm;
        public AddPayMethodWindow(THSettlement thSettlement)
        {
            InitializeComponent();
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(Window_KeyDown);
        
            // The owner is set only when a main window exists, which ties the dialog to it; when
            // there is none, the dialog opens unowned.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                this.Owner = System.Windows.Application.Current.MainWindow;
            }
            _vm = new AddPayMethodViewModel(thSettlement);
            this.DataContext =_vm;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // This reads the live keyboard state rather than e.Key, so any key-down on the window
            // opens help while F1 is held.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F1))
            {
                HelpAction();
            }
        }

        void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Point mousePoint = e.GetPosition(sender as UIElement);
            // The callback returns Stop, so the hit test ends after the first, topmost visual.
            // Help opens only when helpBtn itself is the frontmost element under the cursor.
            System.Windows.Media.VisualTreeHelper.HitTest(this, null, result =>
            {

                //获取光标当前所在对象
                if (result.VisualHit is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image btn = result.VisualHit as System.Windows.Controls.Image;
                    if (btn.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return System.Windows.Media.HitTestResultBehavior.Stop;
            }, new System.Windows.Media.PointHitTestParameters(mousePoint));
        }

        private void HelpAction()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            System.Windows.Forms.Help.ShowHelp(null, path + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "系统.html#13.7.3.1");
        }
        private void RbtOk_Click(object sender, RoutedEventArgs e)
        {
            // When Save returns false the dialog stays open, so the entered values are kept for
            // correction.
            if (_vm.Save())
            {
                Close();
            }
        }

        private void RbtClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
