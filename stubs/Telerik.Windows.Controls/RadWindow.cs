// Stand-in for Telerik.Windows.Controls.RadWindow: a WPF Window with Header, PreviewClosed and a Closed event carrying the dialog result.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadWindow : Window
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(RadWindow),
                new PropertyMetadata(null, (d, e) => ((RadWindow)d).Title = e.NewValue == null ? null : e.NewValue.ToString()));

        /// <summary>The window's caption; shown as the title.</summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>The owner: a window, or the window that holds the given control.</summary>
        public new ContentControl Owner
        {
            get { return base.Owner; }
            set { base.Owner = value == null ? null : value as Window ?? GetWindow(value); }
        }

        /// <summary>Raised before the window closes; setting Cancel to true keeps it open.</summary>
        public event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;

        /// <summary>Raised after the window has closed, with its dialog result.</summary>
        public new event EventHandler<WindowClosedEventArgs> Closed;

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
                return;
            var args = new WindowPreviewClosedEventArgs();
            PreviewClosed?.Invoke(this, args);
            if (args.Cancel == true)
                e.Cancel = true;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            bool? result = null;
            try
            {
                result = DialogResult;
            }
            catch (InvalidOperationException)
            {
            }
            Closed?.Invoke(this, new WindowClosedEventArgs { DialogResult = result });
        }
    }

    public class WindowPreviewClosedEventArgs : EventArgs
    {
        public bool? Cancel { get; set; }
    }

    public class WindowClosedEventArgs : EventArgs
    {
        public bool? DialogResult { get; set; }
    }
}
