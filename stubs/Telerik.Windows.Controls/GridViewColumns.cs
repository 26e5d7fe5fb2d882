// Stand-in for Telerik's grid columns (GridViewColumn, GridViewDataColumn, GridViewCheckBoxColumn): DataGrid template columns
// that show DataMemberBinding when no cell template is given.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class GridViewColumn : DataGridTemplateColumn
    {
    }

    public class GridViewDataColumn : GridViewColumn
    {
        private Binding _dataMemberBinding;

        /// <summary>The binding of the column's value to the row's item; also its sort path.</summary>
        public Binding DataMemberBinding
        {
            get { return _dataMemberBinding; }
            set
            {
                _dataMemberBinding = value;
                if (value != null && value.Path != null && string.IsNullOrEmpty(SortMemberPath))
                    SortMemberPath = value.Path.Path;
            }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (CellTemplate != null || CellTemplateSelector != null || DataMemberBinding == null)
                return base.GenerateElement(cell, dataItem);
            return GenerateValueElement();
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (CellEditingTemplate != null || CellEditingTemplateSelector != null || CellTemplate != null || DataMemberBinding == null)
                return base.GenerateEditingElement(cell, dataItem);
            var box = new TextBox();
            box.SetBinding(TextBox.TextProperty, DataMemberBinding);
            return box;
        }

        /// <summary>The element that shows the value when there is no cell template.</summary>
        protected virtual FrameworkElement GenerateValueElement()
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, DataMemberBinding);
            return text;
        }
    }

    public class GridViewCheckBoxColumn : GridViewDataColumn
    {
        protected override FrameworkElement GenerateValueElement()
        {
            var box = new CheckBox { IsEnabled = !IsReadOnly, HorizontalAlignment = HorizontalAlignment.Center };
            box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, DataMemberBinding);
            return box;
        }
    }
}
