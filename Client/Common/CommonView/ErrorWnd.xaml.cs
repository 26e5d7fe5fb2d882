/*
 * A window that only loads its XAML layout.
 */
using Telerik.Windows.Controls;

namespace Common.CommonView
{
    public partial class ErrorWnd : RadWindow
    {
        public ErrorWnd()
        {
            InitializeComponent();
        }
    }
}
