/*
 * Code-behind for the dialog that adds or edits one member point-exchange rule. The constructor
 * wraps the passed model in an AddAccRuleNewViewModel that becomes the DataContext, and parents
 * the window to the main window. It wires F1 and clicks on an image named helpBtn to the same help
 * call. The OK button closes the window only when the view model's OkAddOrEdit returns true, so a
 * rejected save leaves the dialog open.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MarketManager.ViewModel;
using Model.Member;
using Help = System.Windows.Forms.Help;

namespace MarketManager.View
{
    /// <summary>
    /// AddAccRuleNew.xaml 的交互逻辑
    /// </summary>
    public partial class AddAccRuleNew
    {
        AddAccRuleNewViewModel _addVm;
        public AddAccRuleNew(MemberPointExchangeModel memberPointExchangeModel)
        {
            InitializeComponent();
            // Owner is the application's main window, so the dialog is shown over it.
            Owner = Application.Current.MainWindow;
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            this.KeyDown += Window_KeyDown;
            _addVm = new AddAccRuleNewViewModel(memberPointExchangeModel);
            DataContext = _addVm;
        }

        /// <summary>
        /// 键盘事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.F1))
            {
                HelpAction();
            }
        }
        /// <summary>
        /// 鼠标事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(sender as UIElement);
            // The callback looks only at the first visual hit and then stops, so the help image
            // must be the topmost element under the pointer for the click to open help.
            HitTestResultCallback htrCallback = new HitTestResultCallback(func =>
            {
                if (func.VisualHit is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image m = func.VisualHit as System.Windows.Controls.Image;
                    if (m.Name == "helpBtn")
                    {
                        HelpAction();
                    }
                }
                return HitTestResultBehavior.Stop;
            });
            //进行HitTest，查找绘图中鼠标点取的图素
            VisualTreeHelper.HitTest(this, null, htrCallback, new PointHitTestParameters(p));
        }
        /// <summary>
        /// 帮助文档
        /// </summary>
        private void HelpAction()
        {
            string filePath = AppDomain.CurrentDomain.BaseDirectory;
            // Opens the compiled help file from the application's base directory at a fixed topic
            // anchor, so the file must sit in that directory.
            Help.ShowHelp(null, filePath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "散客与会员.html#13.4.2.1");
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_addVm.OkAddOrEdit())
                Close();
        }

        private void ButtonCanel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
