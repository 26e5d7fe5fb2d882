namespace Model
{
    /// <summary>The signed-in operator: the server's user record plus what the client works out at sign-in.</summary>
    public class HUser : Model.HotelService.THUser
    {
        /// <summary>Whether the sign-in succeeded.</summary>
        public bool IsSuccess { get; set; }

        /// <summary>Whether the operator works in several hotels and may switch between them.</summary>
        public bool _IsChangeHotel { get; set; }
    }
}
