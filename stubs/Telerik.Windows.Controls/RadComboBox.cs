// Stand-in for Telerik.Windows.Controls.RadComboBox: a plain WPF ComboBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }
}
