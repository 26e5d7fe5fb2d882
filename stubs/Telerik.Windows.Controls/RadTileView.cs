// Stand-in for Telerik.Windows.Controls.RadTileView and RadTileViewItem: an ItemsControl laying tiles out in ColumnsCount columns.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum TileViewMaximizeMode
    {
        Zero,
        ZeroOrOne,
        One
    }

    public class RadTileView : ItemsControl
    {
        public static readonly DependencyProperty ColumnsCountProperty =
            DependencyProperty.Register("ColumnsCount", typeof(int), typeof(RadTileView), new PropertyMetadata(0));

        public static readonly DependencyProperty MaximizeModeProperty =
            DependencyProperty.Register("MaximizeMode", typeof(TileViewMaximizeMode), typeof(RadTileView),
                new PropertyMetadata(TileViewMaximizeMode.ZeroOrOne));

        public static readonly DependencyProperty IsAutoScrollingEnabledProperty =
            DependencyProperty.Register("IsAutoScrollingEnabled", typeof(bool), typeof(RadTileView), new PropertyMetadata(true));

        public RadTileView()
        {
            var grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetBinding(UniformGrid.ColumnsProperty,
                new Binding("ColumnsCount") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RadTileView), 1) });
            ItemsPanel = new ItemsPanelTemplate(grid);
        }

        public int ColumnsCount
        {
            get { return (int)GetValue(ColumnsCountProperty); }
            set { SetValue(ColumnsCountProperty, value); }
        }

        public TileViewMaximizeMode MaximizeMode
        {
            get { return (TileViewMaximizeMode)GetValue(MaximizeModeProperty); }
            set { SetValue(MaximizeModeProperty, value); }
        }

        public bool IsAutoScrollingEnabled
        {
            get { return (bool)GetValue(IsAutoScrollingEnabledProperty); }
            set { SetValue(IsAutoScrollingEnabledProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTileViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTileViewItem;
        }
    }

    /// <summary>One tile: a header with the maximize toggle over the content; its restored size is its size.</summary>
    public class RadTileViewItem : HeaderedContentControl
    {
        private static readonly ControlTemplate DefaultTemplate = CreateTemplate();

        public static readonly DependencyProperty RestoredWidthProperty =
            DependencyProperty.Register("RestoredWidth", typeof(double), typeof(RadTileViewItem),
                new PropertyMetadata(double.NaN, (d, e) => ((RadTileViewItem)d).Width = (double)e.NewValue));

        public static readonly DependencyProperty RestoredHeightProperty =
            DependencyProperty.Register("RestoredHeight", typeof(double), typeof(RadTileViewItem),
                new PropertyMetadata(double.NaN, (d, e) => ((RadTileViewItem)d).Height = (double)e.NewValue));

        public RadTileViewItem()
        {
            Template = DefaultTemplate;
        }

        public double RestoredWidth
        {
            get { return (double)GetValue(RestoredWidthProperty); }
            set { SetValue(RestoredWidthProperty, value); }
        }

        public double RestoredHeight
        {
            get { return (double)GetValue(RestoredHeightProperty); }
            set { SetValue(RestoredHeightProperty, value); }
        }

        private static ControlTemplate CreateTemplate()
        {
            var header = new FrameworkElementFactory(typeof(DockPanel));
            header.SetValue(DockPanel.DockProperty, Dock.Top);
            // The toggle is bound to nothing, so tiles never maximize, and MaximizeMode and
            // IsAutoScrollingEnabled only store their values, unlike in Telerik's RadTileView.
            var toggle = new FrameworkElementFactory(typeof(ToggleButton));
            toggle.SetValue(DockPanel.DockProperty, Dock.Right);
            header.AppendChild(toggle);
            var headerPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
            headerPresenter.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            header.AppendChild(headerPresenter);
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(header);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            return new ControlTemplate(typeof(RadTileViewItem)) { VisualTree = panel };
        }
    }
}
