// Stand-in for Telerik's docking controls (RadDocking, RadSplitContainer, RadPaneGroup, RadPane): a DockPanel of tab groups.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>Lays its split containers out in a DockPanel, each docked where its InitialPosition says.</summary>
    public class RadDocking : ItemsControl
    {
        /// <summary>
        /// Only stored here, and no document host is laid out, whereas Telerik's RadDocking shows
        /// one when this is true.
        /// </summary>
        public static readonly DependencyProperty HasDocumentHostProperty =
            DependencyProperty.Register("HasDocumentHost", typeof(bool), typeof(RadDocking), new PropertyMetadata(true));

        public RadDocking()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockPanel)));
        }

        public bool HasDocumentHost
        {
            get { return (bool)GetValue(HasDocumentHostProperty); }
            set { SetValue(HasDocumentHostProperty, value); }
        }
    }

    public enum DockState
    {
        DockedLeft,
        DockedBottom,
        DockedRight,
        DockedTop,
        FloatingDockable,
        FloatingOnly
    }

    public class RadSplitContainer : ItemsControl
    {
        public static readonly DependencyProperty InitialPositionProperty =
            DependencyProperty.Register("InitialPosition", typeof(DockState), typeof(RadSplitContainer),
                new PropertyMetadata(DockState.DockedLeft, (d, e) => DockPanel.SetDock((UIElement)d, ToDock((DockState)e.NewValue))));

        public RadSplitContainer()
        {
            DockPanel.SetDock(this, ToDock(InitialPosition));
        }

        public DockState InitialPosition
        {
            get { return (DockState)GetValue(InitialPositionProperty); }
            set { SetValue(InitialPositionProperty, value); }
        }

        private static Dock ToDock(DockState state)
        {
            switch (state)
            {
                case DockState.DockedRight: return Dock.Right;
                case DockState.DockedTop: return Dock.Top;
                case DockState.DockedBottom: return Dock.Bottom;
                // The floating states dock left, since this stub opens no floating windows as
                // Telerik's docking does.
                default: return Dock.Left;
            }
        }
    }

    public class RadPaneGroup : RadTabControl
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadPane();
        }
    }

    public class RadPane : RadTabItem
    {
        /// <summary>
        /// CanUserClose and CanFloat are only stored; unlike Telerik's RadPane, these panes offer
        /// no close button and cannot float.
        /// </summary>
        public static readonly DependencyProperty CanUserCloseProperty =
            DependencyProperty.Register("CanUserClose", typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        public static readonly DependencyProperty CanFloatProperty =
            DependencyProperty.Register("CanFloat", typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        public bool CanUserClose
        {
            get { return (bool)GetValue(CanUserCloseProperty); }
            set { SetValue(CanUserCloseProperty, value); }
        }

        public bool CanFloat
        {
            get { return (bool)GetValue(CanFloatProperty); }
            set { SetValue(CanFloatProperty, value); }
        }
    }
}
