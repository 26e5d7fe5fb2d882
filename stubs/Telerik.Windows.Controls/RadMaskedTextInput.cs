// Stand-in for Telerik.Windows.Controls.RadMaskedTextInput: a plain WPF TextBox.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadMaskedTextInput : TextBox
    {
    }
}
