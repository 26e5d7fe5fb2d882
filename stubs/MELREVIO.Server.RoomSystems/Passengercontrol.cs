// Stand-in for the in-room guest-control client MELREVIO.Server.Common.Passengercontrol (lights, power and service
// lamps of the rooms). No room controller is connected to this machine: commands go nowhere; the service-lamp report
// is still turned into the text the front desk is shown.
using System.Collections.Generic;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.Common;
using MELREVIO.Server.NewModel.GuestControl.Base;

namespace MELREVIO.Server.Common
{
    public class Passengercontrol
    {
        /// <summary>Sends the room's new state (check-in, check-out, close room) to the guest-control system set up.</summary>
        public string ExePassegeControlNew(AddressBook addressBook, GuestSystem guestSystem)
        {
            return string.Empty;
        }

        /// <summary>The text shown for a room's service-lamp report: the lamps that are on ("1"), after <paramref name="prefix"/>.</summary>
        public string GetMessageByliduDesCript(MessageByLidu message, string prefix)
        {
            List<string> lamps = new List<string>();
            if (message.Clear_status == "1") lamps.Add("请即清理");
            if (message.DND_status == "1") lamps.Add("请勿打扰");
            if (message.Serve_state == "1") lamps.Add("请求服务");
            if (message.SOS_state == "1") lamps.Add("紧急呼叫");
            if (message.CheckOut_state == "1") lamps.Add("请求退房");
            if (message.Clothes_state == "1") lamps.Add("洗衣服务");
            string state = lamps.Count == 0 ? "服务状态已清除" : string.Join("、", lamps);
            return prefix + message.RoomNo + "号房间：" + state;
        }
    }
}
