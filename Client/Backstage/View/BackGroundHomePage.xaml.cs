/*
 * Shows the backstage home page of tile buttons and disables each button whose permission the
 * current user's role lacks. A click sends the button's caption text through the default MVVM
 * Light messenger as a string notification tagged AddTabItemHandleHT, and whichever recipient is
 * registered for that tag acts on it. The view model is created here and set as the data context.
 * The permission checks run in the constructor and again on Loaded.
 */
using System.Windows;
using System.Windows.Controls;
using Backstage.ViewModel;
using Common;
using Common.Message;
using GalaSoft.MvvmLight.Messaging;

namespace Backstage.View
{
    /// <summary>
    /// BackGroundHomePage.xaml 的交互逻辑
    /// </summary>
    public partial class BackGroundHomePage : UserControl
    {
        BackGroundHomePageVM _vm;
        public BackGroundHomePage()
        {
            InitializeComponent(); 
            // The field is always null in a fresh instance, so every construction creates a new
            // view model.
            if (_vm == null)
            {
                _vm = new BackGroundHomePageVM();
            }
            this.DataContext = _vm;
            percontrol();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // The caption text itself is the message payload, so renaming a button's Content
            // changes what is sent. A button with null Content would throw here.
            string tileType = button.Content.ToString();
            Messenger.Default.Send(new GalaSoft.MvvmLight.Messaging.NotificationMessage<string>(tileType,"AddTabItemHandleHT"));
        }
        /// <summary>
        /// 根据权限控制后台按钮
        /// </summary>
        public  void percontrol()
        {
  
            // Each check maps one permission code to one button and only ever disables it. Nothing
            // here re-enables a button, so a button is usable only when it starts enabled in the
            // markup and the role holds its code.
            if (!User.VerifyRolePerm(Constants.HTPZ0009)) {
                 this.JTXX.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0007)) {
                this.YHGL.IsEnabled = false;
            }

            if (!User.VerifyRolePerm(Constants.HTPZ0043))
            {
                this.JSGL.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0032))
            {
                this.SJCSH.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0012))
            {
                this.FXSZ.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0010))
            {
                this.FZJK.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0037))
            {
                this.QTFJF.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0038))
            {
                this.TSFJF.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0039))
            {
                this.ZDFJF.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0025))
            {
                this.JBJG.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0033))
            {
                this.CZZSGZ.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0034))
            {
                this.JFDH.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0020))
            {
                this.SJGZ.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0041))
            {
                this.ZJXX.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0006))
            {
                this.Qjcs.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0017))
            {
                this.ZLWP.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0031))
            {
                this.ZFFS.IsEnabled = false;
            }

            if (!User.VerifyRolePerm(Constants.HTPZ0015))
            {
                this.JFGZ.IsEnabled = false;
            }
            if (!User.VerifyRolePerm(Constants.HTPZ0045))
            {
                this.JFHF.IsEnabled = false;
            }
           
            if (!User.VerifyRolePerm(Constants.HTPZ0042))
            {
                this.DWXX.IsEnabled = false;
            }

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Running the checks again on Loaded gives the same result, because they only ever set
            // IsEnabled to false.
            percontrol();
        }


    }

}
