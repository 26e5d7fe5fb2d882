// Stand-in for Telerik.Windows.Controls.Label: a plain WPF Label.
namespace Telerik.Windows.Controls
{
    public class Label : System.Windows.Controls.Label
    {
    }
}
