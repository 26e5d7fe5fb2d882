/*
 * Code-behind for a dialog that edits an existing TSTemplet. It binds an EditTemplateVm, gives it
 * the template, and initializes it. It supports help through F1 or by clicking an image named
 * helpBtn. OK closes the dialog and sets _isSave only when Save succeeds, and the other button
 * closes without saving.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using SmsManagement.ViewModel;
using Model.SmsService;
using System.Windows.Media;
using System.Windows.Input;
namespace SmsManagement.View
{
    public partial class EditTemplate
    {
        private EditTemplateVm _editTemplateVm;

        public bool _isSave = false;

        public EditTemplate(TSTemplet tSTemplet)
        {
            InitializeComponent();
            _editTemplateVm = new EditTemplateVm();
            this.DataContext = _editTemplateVm;
            // TsTemplet must be assigned before Init, because Init is called without arguments and
            // works from this property.
            _editTemplateVm.TsTemplet = tSTemplet;
            _editTemplateVm.Init();
            this.MouseLeftButtonDown += new MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new KeyEventHandler(Window_KeyDown);
        }

        private void OkButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (_editTemplateVm.Save())
            {
                // Public flag the opener can read after the dialog closes; it stays false on
                // cancel or a failed save.
                _isSave = true;
                Close();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Reads the current F1 state instead of e.Key, so another key pressed while F1 is held
            // also opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(sender as UIElement);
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
                           // Stopping at the first hit means only the topmost visual at the click
                           // point decides whether help opens.
                           return HitTestResultBehavior.Stop;
                           //返回结果为ruStop，在击中图像后即退出，如果想得到所有可命中内容，返回HitTestResultBehavior.Continue
                       }),
                       new PointHitTestParameters(position)
                );
        }
        private void HelpAction()
        {
            string startPath = AppDomain.CurrentDomain.BaseDirectory;      // 获取启动目录  
            // Same help file as the add dialog, but at the edit topic anchor.
            System.Windows.Forms.Help.ShowHelp(null, startPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "首页.html#10.1.1.2");
        }
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

}
