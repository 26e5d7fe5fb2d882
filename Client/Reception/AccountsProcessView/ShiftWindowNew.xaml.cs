/*
 * Code-behind for a shift handover window backed by a ShiftNewVM. The view model's handleMode
 * picks which of two panels is visible: 1 shows XjMode and any other value shows SyMode. F1, or a
 * click whose topmost hit is an Image named helpBtn, opens the compiled help file in the
 * application base directory at a fixed topic. Each of the two OK handlers calls one save method
 * on the view model, SaveHandle or SaveHandleNew, and closes the window only when that save
 * returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Event;
using Reception.ViewModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Reception.AccountsProcessView
{
    /// <summary>
    /// ShiftWindowNew.xaml 的交互逻辑
    /// </summary>
    public partial class ShiftWindowNew
    {
        private Reception.ViewModel.ShiftNewVM _vm;
        public ShiftWindowNew()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            KeyDown += new KeyEventHandler(Window_KeyDown);
            _vm = new ShiftNewVM();
            // The constructor sets panel visibility only once, so a later change to handleMode
            // does not switch panels here.
            if (_vm.handleMode == 1)
            {
                XjMode.Visibility = Visibility.Visible;
                SyMode.Visibility = Visibility.Collapsed;
            }
            else
            {
                XjMode.Visibility = Visibility.Collapsed;
                SyMode.Visibility = Visibility.Visible;
            }
            DataContext = _vm;
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the live key state rather than e.Key, so any key press
            // while F1 is held also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }

        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //点击鼠标左键时
            //用户直接点击到帮助按钮的时候，执行鼠标左键点击期间客户代码指定的任务。
            Point point = e.GetPosition(sender as UIElement);
            // The callback returns Stop on its first result, so only the topmost visual under the
            // click is checked; a helpBtn image covered by another element does not trigger help.
            VisualTreeHelper.HitTest(this, null,
                               func => 
                               {
                                   //获取点击的控件元素名称
                                   //如果名称和期望名称一致，则可执行自定义的点击事件
                                   if (func.VisualHit is Image)
                                   {
                                       Image obj = func.VisualHit as Image;
                                       if (obj.Name == "helpBtn")
                                       {
                                           HelpAction();
                                       }
                                   }
                                   return HitTestResultBehavior.Stop;
                               }, new PointHitTestParameters(point)
                               );
        }

        private void HelpAction()
        {
            string DirectoryName = AppDomain.CurrentDomain.BaseDirectory; 
            // With a null parent, Help.ShowHelp opens the .chm at the named topic; the file name
            // is appended directly to BaseDirectory.
            System.Windows.Forms.Help.ShowHelp(null, DirectoryName + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "交班.html#7.9.1.1");
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHandle())
            {
                Close();
            }
        }
        /// <summary>
        /// Uses the same close-on-success pattern as BtnOk_Click, but saves through SaveHandleNew.
        /// </summary>
        private void BtnOk_Click_New(object sender, RoutedEventArgs e)
        {
            if (_vm.SaveHandleNew())
            {
                Close();
            }
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
           Close();
        }
    }
}
