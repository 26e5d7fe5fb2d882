/*
 * Dialog for adding or editing a role, backed by a LinkAddRoleVM that serves as its data context.
 * Saving is handed to the view model, and the window closes only when the save reports success.
 * Two radio handlers flip the view model's IsLink flag and refresh it before re-assigning the data
 * context. Help opens from F1 or from a click on an image named helpBtn, but only when the role
 * constructor wired those handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Backstage.ViewModel;
using Model;
using Telerik.Windows.Controls;

namespace Backstage.ReceptionistBasicInfoSet
{
    /// <summary>
    /// LinkAddRoleWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LinkAddRoleWindow : RadWindow
    {
        private LinkAddRoleVM _vm;

        /// <summary>
        /// Constructor for a given role; unlike the parameterless one, it also wires the F1 key and
        /// mouse-click help handlers.
        /// </summary>
        public LinkAddRoleWindow(HRole role)
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            IsEnabledChanged += LoginWindow_IsEnabledChanged;
            MouseLeftButtonDown += RadWindow_MouseLeftButtonDown;
            KeyDown += Window_KeyDown;  
            _vm = new LinkAddRoleVM(role);
            DataContext = _vm;
        }

        void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the live key state, so any KeyDown raised while F1 is held
            // opens help.
            if (Keyboard.IsKeyDown(Key.F1))
            {
                string startPath = AppDomain.CurrentDomain.BaseDirectory;


                //显示打开帮助文档目录1窗口 
                HelpAction();
            }

        }
        private void RadWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point mouseP = e.GetPosition(sender as UIElement);
            // The callback returns Stop after the first hit, so only the topmost visual under the
            // cursor is examined.
            VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(func =>
            {

                if (func.VisualHit is System.Windows.Controls.Image)
                {

                    Image img = func.VisualHit as Image;


                    //点击了帮助按钮
                    if (img.Name == "helpBtn")
                    {
                        HelpAction();
                    }

                }
                return HitTestResultBehavior.Stop;
            }), new PointHitTestParameters(mouseP));
        }
        private void HelpAction()
        {
            string startPath = AppDomain.CurrentDomain.BaseDirectory;

            // Opens the compiled help file from the application's base directory at a fixed topic;
            // the path joins the directory and file name by plain concatenation.
            System.Windows.Forms.Help.ShowHelp(null, startPath + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "酒店.html#13.1.2.1");

        }

        void LoginWindow_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Disabling the window closes it, so setting IsEnabled to false from outside acts as a
            // close request.
            if (!((bool)e.NewValue))
            {
                Close();
            }
        }

        /// <summary>
        /// Parameterless constructor for a new role; it wires neither the F1 nor the mouse help
        /// handler.
        /// </summary>
        public LinkAddRoleWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            IsEnabledChanged += LoginWindow_IsEnabledChanged;
            _vm=new LinkAddRoleVM();
            DataContext = _vm;

        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Closes only on a successful save, so a failed save leaves the entered data on
            // screen.
            if (_vm.Save())
            {
                Close();
            }
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Non-linked mode: IsLink false; the other radio handler sets it true, and both
            // refresh the view model.
            _vm.IsLink=false;
            _vm.Refresh();
            DataContext = _vm;
        }

        private void RadioButton_Check(object sender, RoutedEventArgs e)
        {
            _vm.IsLink = true;
            _vm.Refresh();
            DataContext = _vm;
        }


    }
}
