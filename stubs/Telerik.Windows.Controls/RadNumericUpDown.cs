// Stand-in for Telerik.Windows.Controls.RadNumericUpDown: a plain WPF RangeBase.
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadNumericUpDown : RangeBase
    {
    }
}
