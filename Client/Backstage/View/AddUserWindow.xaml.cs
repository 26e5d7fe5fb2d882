/*
 * Hosts the dialog for adding a user. The constructor wraps the given HUser in an AddUserViewModel
 * and binds it as the data context, OK closes only after the view model's Save succeeds, and Close
 * shuts the window without saving. Two handlers keep a select-all check box and a checked list
 * view in step. Help opens a topic of the CHM file in the application folder on F1 or on a click
 * on the image named helpBtn.
 */
using System;
using System.Windows;
using Backstage.ViewModel;
using Common;
using Common.Message;
using Telerik.Windows.Controls;
using Model;
using System.Windows.Controls;

namespace Backstage.View
{
    /// <summary>
    /// AddUserWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddUserWindow : RadWindow
    {
        AddUserViewModel _vm;
        public AddUserWindow(HUser hUser)
        {
            InitializeComponent();
            if (System.Windows.Application.Current.MainWindow != null)
            {
                this.Owner = System.Windows.Application.Current.MainWindow;
            }
            _vm = new AddUserViewModel(hUser);
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(RadWindow_MouseLeftButtonDown);
            this.KeyDown += new System.Windows.Input.KeyEventHandler(Window_KeyDown);
            this.DataContext =_vm;
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F1))
            {
                HelpAction();
            }
        }

        void RadWindow_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.Point mousePoint = e.GetPosition(sender as UIElement);
            // Stopping after the first hit means only the topmost visual under the cursor is
            // checked against the name helpBtn.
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
            System.Windows.Forms.Help.ShowHelp(null, path + "金天鹅帮助手册.chm", System.Windows.Forms.HelpNavigator.Topic, "酒店.html#13.1.3.1");
        }
        private void RbtOk_Click(object sender, RoutedEventArgs e)
        {
            // When Save returns false the window stays open with the user's input intact.
            if (_vm.Save())
            {
                Close();
            }
        }

        private void RbtClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnUncheckItem(object sender, RoutedEventArgs e)
        {
            // Unchecking any single item clears the select-all box, because the list is then no
            // longer fully selected.
            selectAll.IsChecked = false;
        }

        private void OnSelectAllChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // IsChecked is a nullable bool. Only an explicit true selects every item; both false
            // and the null indeterminate state clear the whole selection.
            if (selectAll.IsChecked != null && selectAll.IsChecked.Value)
            {
                checkedListView.SelectAll();
            }
            else
            {
                checkedListView.UnselectAll();
            }
        }
    }
}
