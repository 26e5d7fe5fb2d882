// Test stand-in for WPF's PresentationFramework, which Mono lacks: copied beside the tests only, so that the pickers'
// GuestState (its SelectionMode) loads under Mono. The client itself builds against the real WPF.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Controls
{
    public enum SelectionMode
    {
        Single = 0,
        Multiple = 1,
        Extended = 2
    }
}
