// Test stand-in for WPF's PresentationCore, which Mono lacks: copied beside the tests only, so that view models
// with Visibility fields (AddUserVM), the board's room tiles (RoomMinStateModel, its BitmapImage) and the print models
// with their logo images load under Mono. The client itself builds against the real WPF.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public enum Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : System.Windows.Media.ImageSource
    {
    }
}
