// Stand-in for Telerik.Windows.Controls.RadBusyIndicator: a ContentControl with IsBusy that disables its content while busy.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(RadBusyIndicator),
                new PropertyMetadata(false, (d, e) => ((RadBusyIndicator)d).IsEnabled = !(bool)e.NewValue));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
    }
}
