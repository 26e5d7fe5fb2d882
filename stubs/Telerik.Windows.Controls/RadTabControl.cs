// Stand-in for Telerik.Windows.Controls.RadTabControl and RadTabItem: a WPF TabControl whose SelectionChanged carries RadSelectionChangedEventArgs.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }
    }

    public class RadTabControl : TabControl
    {
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(RadSelectionChangedEventHandler), typeof(RadTabControl));

        public new event RadSelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.OriginalSource == this)
                RaiseEvent(new RadSelectionChangedEventArgs(SelectionChangedEvent, e.RemovedItems, e.AddedItems));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTabItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TabItem;
        }
    }

    public class RadTabItem : TabItem
    {
    }
}
