namespace MELREVIO.Server.Service.Common
{
    /// <summary>XML helpers of the service layer; the code names this class (an alias in HotelService.HotelSaveAndMemberChanges) and calls none of its members.</summary>
    public static class XmlHelp
    {
    }
}
