using System;
using System.IO;
using System.Xml.Serialization;

namespace MELREVIO.Server.NewModel.Common
{
    /// <summary>
    /// The setting of the regional police report interface, kept as DATA\ShuZhouApiPoliceType.xml next to the
    /// executable like the other interface settings.
    /// </summary>
    [Serializable]
    public class ShuZhouApiPoliceType
    {
        private static string PathOf()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DATA", typeof(ShuZhouApiPoliceType).Name + ".xml");
        }

        /// <summary>Writes the setting; "1" when saved, "0" when not.</summary>
        public static string setApiPoliceType(ShuZhouApiPoliceType setting)
        {
            try
            {
                string path = PathOf();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = File.Create(path))
                {
                    new XmlSerializer(typeof(ShuZhouApiPoliceType)).Serialize(stream, setting);
                }
                return "1";
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>The saved setting; an empty one when none is saved.</summary>
        public static ShuZhouApiPoliceType GetApiPoliceType()
        {
            string path = PathOf();
            if (!File.Exists(path))
            {
                return new ShuZhouApiPoliceType();
            }
            using (FileStream stream = File.OpenRead(path))
            {
                return (ShuZhouApiPoliceType)new XmlSerializer(typeof(ShuZhouApiPoliceType)).Deserialize(stream);
            }
        }
    }
}
