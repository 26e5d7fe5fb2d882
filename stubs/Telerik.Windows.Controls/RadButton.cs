// Stand-in for Telerik.Windows.Controls.RadButton: a plain WPF Button.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }
}
