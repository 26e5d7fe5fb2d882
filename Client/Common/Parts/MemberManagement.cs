// What the MemberManagement part needs of Common.
namespace Common
{
    /// <summary>Customer kind of a unit-account entry (_custom_type); members are 2.</summary>
    public enum CustomType
    {
        Member = 2
    }
}

namespace Common.ShowWindow
{
    /// <summary>The message box that the member import names (as an alias) beside UMessageBox.</summary>
    public static class MessageBox
    {
    }

    /// <summary>Shows a short notice to the operator.</summary>
    public static class PopupWindowExtension
    {
        public static void Show(string message)
        {
            Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = message });
        }
    }
}
