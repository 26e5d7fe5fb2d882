// Stand-in for the room registration client MELREVIO.Server.Common.Registerbypad (reports rooms taken and freed to the
// hotel's registration pads). No registration system is connected to this machine: reports go nowhere.
using MELREVIO.Server.NewModel.RegisterApi;

namespace MELREVIO.Server.Common
{
    public class Registerbypad
    {
        /// <summary>Reports a room check-in (checkType true) or check-out (false).</summary>
        public string ExeRegister(CheckInfo info, string hotelCode)
        {
            return string.Empty;
        }
    }
}
