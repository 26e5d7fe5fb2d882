using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml.Serialization;
using MELREVIO.Server.NewModel.ApiPolice;
using MELREVIO.Server.NewModel.Common;

namespace MELREVIO.Server.Common.Utils
{
    /// <summary>
    /// Server version and the settings of the in-room and partner systems, each kept as an XML file
    /// DATA\&lt;setting type&gt;.xml next to the executable.
    /// </summary>
    public static class Utils
    {
        private const string Saved = "1";
        private const string NotSaved = "0";

        /// <summary>The server's version (its assembly version).</summary>
        public static Version CurrentVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public static string setApiItvSystem(ItvSystem itvSystem) { return Save(itvSystem); }
        public static ItvSystem getApiItvSystem(ItvSystem itvSystem) { return Load(itvSystem); }
        public static string setApiIpadSystem(IpadSystem ipadSystem) { return Save(ipadSystem); }
        public static IpadSystem getApiIpadSystem(IpadSystem ipadSystem) { return Load(ipadSystem); }
        public static string setApiGuestSystem(GuestSystem guestSystem) { return Save(guestSystem); }
        public static GuestSystem getApiGuestSystem(GuestSystem guestSystem) { return Load(guestSystem); }
        public static string setApiXiezhuSystem(XiezhuSystem xiezhuSystem) { return Save(xiezhuSystem); }
        public static XiezhuSystem getApiXiezhuSystem(XiezhuSystem xiezhuSystem) { return Load(xiezhuSystem); }
        public static string setApiNaviGationSystem(NaviGationSystem naviGationSystem) { return Save(naviGationSystem); }
        public static NaviGationSystem getApiNaviGationSystem(NaviGationSystem naviGationSystem) { return Load(naviGationSystem); }
        public static string setApiLockMobileSystem(LockMobileSystem lockMobileSystem) { return Save(lockMobileSystem); }
        public static LockMobileSystem getApiLockMobileSystem(LockMobileSystem lockMobileSystem) { return Load(lockMobileSystem); }
        public static string setApiPoliceType(ApiPoliceType apiPoliceType) { return Save(apiPoliceType); }

        /// <summary>The text as an int; 0 when it is not a number.</summary>
        public static int ToInt32(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }

        /// <summary>The police interface setting; an empty (closed) one when none is saved.</summary>
        public static ApiPoliceType GetApiPoliceType()
        {
            return Load(new ApiPoliceType());
        }

        /// <summary>Whether a self-service (guest) system is set up.</summary>
        public static bool Isopen()
        {
            return File.Exists(PathOf(typeof(GuestSystem)));
        }

        /// <summary>The type name of the self-service system set up, or null.</summary>
        public static string Processtype()
        {
            return Isopen() ? Load(new GuestSystem()).TypeName : null;
        }

        /// <summary>This machine's first IPv4 address.</summary>
        public static string Ipaddress()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address.ToString();
                }
            }
            return IPAddress.Loopback.ToString();
        }

        private static string PathOf(Type type)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DATA", type.Name + ".xml");
        }

        /// <summary>Writes the setting; "1" when saved, "0" when not.</summary>
        private static string Save<T>(T setting)
        {
            try
            {
                string path = PathOf(typeof(T));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, setting);
                }
                return Saved;
            }
            catch (System.Exception)
            {
                return NotSaved;
            }
        }

        /// <summary>The saved setting, or <paramref name="query"/> itself when none is saved.</summary>
        private static T Load<T>(T query)
        {
            string path = PathOf(typeof(T));
            if (!File.Exists(path))
            {
                return query;
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
