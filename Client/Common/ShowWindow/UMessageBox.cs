/*
 * A modal yes/no dialog built in code: a wrapped message above two buttons, sized to its content
 * and centred on the main window when that window is loaded. Show blocks until the user answers.
 * It returns true only for the yes button; the no button, Escape or closing the window all give
 * false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Common.ShowWindow
{
    /// <summary>
    /// 确认对话框：确定返回 true，取消或关闭返回 false
    /// </summary>
    public class UMessageBox : Window
    {
        private UMessageBox(string title, string message, string yesText, string noText)
        {
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            MinWidth = 280;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The main window becomes the owner only if it exists, is loaded and is not this
            // dialog, because WPF requires an owner window to have been shown already.
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow != this && Application.Current.MainWindow.IsLoaded)
            {
                Owner = Application.Current.MainWindow;
            }

            // IsDefault lets Enter trigger yes, and IsCancel lets Escape trigger no. Setting
            // DialogResult closes the dialog.
            Button yes = new Button { Content = yesText, MinWidth = 70, Margin = new Thickness(4), IsDefault = true };
            yes.Click += (s, e) => DialogResult = true;
            Button no = new Button { Content = noText, MinWidth = 70, Margin = new Thickness(4), IsCancel = true };
            no.Click += (s, e) => DialogResult = false;

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(yes);
            buttons.Children.Add(no);
            StackPanel root = new StackPanel { Margin = new Thickness(12) };
            root.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 420, Margin = new Thickness(0, 0, 0, 12) });
            root.Children.Add(buttons);
            Content = root;
        }

        public static bool? Show(string title, string message)
        {
            return Show(title, message, "确定", "取消");
        }

        public static bool? Show(string title, string message, string yesText, string noText)
        {
            UMessageBox box = new UMessageBox(title, message, yesText, noText);
            return box.ShowDialog() == true;
        }
    }
}
