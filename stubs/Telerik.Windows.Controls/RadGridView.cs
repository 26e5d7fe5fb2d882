// Stand-in for Telerik.Windows.Controls.RadGridView: a WPF DataGrid with Telerik's selection, cell and row-details events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class RadGridView : DataGrid
    {
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register("ShowGroupPanel", typeof(bool), typeof(RadGridView), new PropertyMetadata(true));

        public static readonly DependencyProperty RowIndicatorVisibilityProperty =
            DependencyProperty.Register("RowIndicatorVisibility", typeof(Visibility), typeof(RadGridView),
                new PropertyMetadata(Visibility.Visible, (d, e) => ((RadGridView)d).HeadersVisibility =
                    (Visibility)e.NewValue == Visibility.Visible ? DataGridHeadersVisibility.All : DataGridHeadersVisibility.Column));

        /// <summary>
        /// Multiple becomes Extended here, so several rows are picked with Ctrl or Shift, unlike
        /// Telerik's Multiple, where each click toggles a row.
        /// </summary>
        public static new readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(RadGridView),
                new PropertyMetadata(SelectionMode.Single, (d, e) => ((DataGrid)d).SelectionMode =
                    (SelectionMode)e.NewValue == SelectionMode.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended));

        public RadGridView()
        {
            base.SelectionMode = DataGridSelectionMode.Single;
        }

        /// <summary>Whether the grouping bar shows; there is no grouping bar here.</summary>
        public bool ShowGroupPanel
        {
            get { return (bool)GetValue(ShowGroupPanelProperty); }
            set { SetValue(ShowGroupPanelProperty, value); }
        }

        /// <summary>Whether the row headers show.</summary>
        public Visibility RowIndicatorVisibility
        {
            get { return (Visibility)GetValue(RowIndicatorVisibilityProperty); }
            set { SetValue(RowIndicatorVisibilityProperty, value); }
        }

        /// <summary>Single, or Multiple/Extended for several rows.</summary>
        public new SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        public new event EventHandler<GridViewSelectedCellsChangedEventArgs> SelectedCellsChanged;

        public new event EventHandler<GridViewRowDetailsEventArgs> RowDetailsVisibilityChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(e.RemovedItems, e.AddedItems));
        }

        protected override void OnSelectedCellsChanged(SelectedCellsChangedEventArgs e)
        {
            base.OnSelectedCellsChanged(e);
            SelectedCellsChanged?.Invoke(this, new GridViewSelectedCellsChangedEventArgs(e.RemovedCells, e.AddedCells));
        }

        protected override void OnRowDetailsVisibilityChanged(DataGridRowDetailsEventArgs e)
        {
            base.OnRowDetailsVisibilityChanged(e);
            RowDetailsVisibilityChanged?.Invoke(this, new GridViewRowDetailsEventArgs(e.Row as GridViewRow, e.Row.DetailsVisibility));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }
    }

    public class SelectionChangeEventArgs : EventArgs
    {
        public SelectionChangeEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = new List<object>(removedItems.Cast<object>());
            AddedItems = new List<object>(addedItems.Cast<object>());
        }

        public IList<object> AddedItems { get; private set; }

        public IList<object> RemovedItems { get; private set; }
    }

    public class GridViewSelectedCellsChangedEventArgs : EventArgs
    {
        public GridViewSelectedCellsChangedEventArgs(IList<DataGridCellInfo> removedCells, IList<DataGridCellInfo> addedCells)
        {
            RemovedCells = removedCells;
            AddedCells = addedCells;
        }

        public IList<DataGridCellInfo> AddedCells { get; private set; }

        public IList<DataGridCellInfo> RemovedCells { get; private set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A row of a RadGridView.</summary>
    public class GridViewRow : DataGridRow
    {
    }

    public class GridViewRowDetailsEventArgs : EventArgs
    {
        public GridViewRowDetailsEventArgs(GridViewRow row, Visibility visibility)
        {
            Row = row;
            Visibility = visibility;
        }

        public GridViewRow Row { get; private set; }

        public Visibility Visibility { get; private set; }
    }
}
