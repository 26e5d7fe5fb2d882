// Stand-in for Telerik.Windows.Controls.RadListBox: a plain WPF ListBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
    }
}
