// Stand-in for the police guest-registration interface MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile.PoliceCall,
// which loads the region's police DLL named in policeinterface\<type>\policeconfig and uploads guests to it. Here the
// upload service runs on this machine: every report is stored as an XML file under <app folder>\police\<hotel>\, and
// each registered guest gets its police serial number as the id the police system hands back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.NewModel.ApiPolice;

namespace MELREVIO.Server.NewCommon.ApiPolice.InterfaceFile
{
    public class PoliceCall
    {
        private static readonly object sync = new object();
        private readonly string typeName;
        private readonly string dllName;
        private readonly string hotelCode;

        /// <param name="typeName">The police interface type set up for the hotel.</param>
        /// <param name="dllName">The region's interface library named in its configuration.</param>
        /// <param name="hotelCode">The hotel reporting.</param>
        public PoliceCall(string typeName, string dllName, string hotelCode)
        {
            this.typeName = typeName;
            this.dllName = dllName;
            this.hotelCode = hotelCode;
        }

        /// <summary>
        /// Registers the check-ins' guests, main guest first and then the companions, each with the next of
        /// <paramref name="policeNos"/>; answers the registered guests with the id the police system gave them.
        /// </summary>
        public List<PoliceGuest> sendMainGuestInfo(List<TUCheckIn> checkIns, string flag, List<string> policeNos)
        {
            List<PoliceGuest> registered = new List<PoliceGuest>();
            int next = 0;
            foreach (TUCheckIn checkIn in checkIns)
            {
                List<TUGuest> guests = new List<TUGuest> { checkIn.TuGest };
                if (checkIn.Tutogethers != null)
                {
                    guests.AddRange(checkIn.Tutogethers.FindAll(g => g != null));
                }
                foreach (TUGuest guest in guests)
                {
                    string policeNo = next < policeNos.Count ? policeNos[next] : null;
                    next++;
                    PoliceGuest policeGuest = new PoliceGuest
                    {
                        OrderNo = checkIn.TuOrder == null ? null : checkIn.TuOrder.OrderNo,
                        ArchivesNo = guest == null ? null : guest.ArchivesNo,
                        PoliceNo = policeNo,
                        Guestid = policeNo
                    };
                    Store("checkin", policeGuest);
                    registered.Add(policeGuest);
                }
            }
            return registered;
        }

        /// <summary>The guest's record as the police system wants it for a later report.</summary>
        public PoliceGuest GetRequests(TUOrder order, TUGuest guest, string expand, string policeHotelId)
        {
            return new PoliceGuest
            {
                OrderNo = order.OrderNo,
                ArchivesNo = guest.ArchivesNo,
                Gasthauscode = policeHotelId,
                Expandpamram2 = expand
            };
        }

        /// <summary>Reports a guest's changed registration.</summary>
        public string sendGuestinfo(PoliceGuest guest)
        {
            return Store("guest", guest);
        }

        /// <summary>Reports a guest's check-out.</summary>
        public string sendCheckOutInfo(PoliceGuest guest)
        {
            return Store("checkout", guest);
        }

        /// <summary>Reports that a guest's check-out was cancelled.</summary>
        public string sendCancleCheckOutInfo(PoliceGuest guest)
        {
            return Store("cancelcheckout", guest);
        }

        private string Store(string kind, PoliceGuest guest)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "police", hotelCode ?? string.Empty);
            string file = Path.Combine(folder, kind + "-" + DateTime.Now.Ticks + ".xml");
            lock (sync)
            {
                Directory.CreateDirectory(folder);
                using (FileStream stream = File.Create(file))
                {
                    new XmlSerializer(typeof(PoliceGuest)).Serialize(stream, guest);
                }
            }
            return file;
        }
    }
}
