/*
 * Code-behind for a dialog that creates a template from a TSTempletcontent. The constructor binds
 * a fresh AddTemplateVm, seeds it, and hooks F1 and mouse-click help handling. OK closes the
 * dialog only when the view model's Save succeeds, and it records that in _isSave. Cancel closes
 * without saving.
 */
using System;
using System.Windows;
using SmsManagement.ViewModel;
using Model.SmsService;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;

namespace SmsManagement.View
{
    /// <summary>
    /// AddTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class AddTemplate
    {
        private AddTemplateVm _addTemplateVm;

        /// <summary>
        /// Public so the opener can read it after the dialog closes; it becomes true only after a
        /// successful Save, so a cancel leaves it false.
        /// </summary>
        public bool _isSave = false;
        public AddTemplate(TSTempletcontent tsTempletcontent)
        {
            InitializeComponent();
            // Parents the dialog to the application's main window.
            this.Owner = System.Windows.Application.Current.MainWindow;
            _addTemplateVm = new AddTemplateVm();
            this.DataContext = _addTemplateVm;
            // Init runs after DataContext is assigned, so the bindings already point at the view
            // model being filled.
            _addTemplateVm.Init(tsTempletcontent);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
        }

        private void OkButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (_addTemplateVm.Save())
            {
                _isSave = true;
                Close();
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Asks whether F1 is held at the moment of the key event rather than reading e.Key, so
            // any key pressed while F1 is down also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(sender as UIElement);
            // Hit-tests the window at the click point and opens help only if the visual found is
            // an Image named helpBtn.
            VisualTreeHelper.HitTest(
                       this,
                       null,
                          new HitTestResultCallback(
                       delegate(HitTestResult func)
                       {
                           if (func.VisualHit is System.Windows.Controls.Image)
                           {
                               var img = func.VisualHit as System.Windows.Controls.Image;
                               if (img.Name == "helpBtn")
                               {
                                   this.HelpAction();
                               }
                           }
                           // Returning Stop after the first result means only the topmost visual
                           // under the cursor is checked; an Image lying beneath another element
                           // never triggers help.
                           return HitTestResultBehavior.Stop;
                           //返回结果为ruStop，在击中图像后即退出，如果想得到所有可命中内容，返回HitTestResultBehavior.Continue
                       }),
                       new PointHitTestParameters(position)
                );
        }
        private void HelpAction()
        {
            string startPath = AppDomain.CurrentDomain.BaseDirectory;      // 获取启动目录  
            // Opens the help file from the application's base directory at a fixed topic anchor;
            // the edit dialog opens a different anchor.
            System.Windows.Forms.Help.ShowHelp(null, startPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "首页.html#10.1.1.1");
        }
    }
}
