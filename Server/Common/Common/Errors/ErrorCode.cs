namespace MELREVIO.Server.Common.Errors
{
    /// <summary>Error codes; the code names this class (an alias in HotelService.CustomerCheckOut) and reads none of its members.</summary>
    public static class ErrorCode
    {
    }
}
