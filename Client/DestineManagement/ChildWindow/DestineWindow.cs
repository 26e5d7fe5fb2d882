using Common;
using Model.UserModels;

namespace DestineManagement.ChildWindow
{
    /// <summary>The booking window opened from the booking board: a new booking, or the given one to modify, in the current hotel.</summary>
    public class DestineWindow : DestineBussinessWindow
    {
        public DestineWindow()
            : this(null)
        {
        }

        public DestineWindow(DestineManagementBusModel model)
            : base(model, User.GetUser()._hotel_code, null)
        {
        }
    }
}
