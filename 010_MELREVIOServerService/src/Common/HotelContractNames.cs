namespace MELREVIO.Server.Service.Common
{
    /// <summary><see cref="MELREVIO.Server.Service.Hotel.IHAccounts"/> under the name the Common pieces use.</summary>
    public interface IHAccounts : MELREVIO.Server.Service.Hotel.IHAccounts
    {
    }

    /// <summary><see cref="MELREVIO.Server.Service.Hotel.IHBusinessService"/> under the name the Common pieces use.</summary>
    public interface IHBusinessService : MELREVIO.Server.Service.Hotel.IHBusinessService
    {
    }
}
