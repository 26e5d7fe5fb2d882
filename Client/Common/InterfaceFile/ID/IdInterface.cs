/*
 * Reads an ID card through a driver DLL chosen by the local IdReaderType setting. ProxyObject
 * loads the DLL, and the driver's ReadCard method fills a Hashtable. FieldMap then copies each
 * table entry onto the matching TUGuest property by reflection. Every stage writes the shared
 * result string, and the first value other than "Success" ends the read with an empty guest.
 */
using System;
using System.Collections;
using System.Reflection;
using Model.UserService;

namespace Common.InterfaceFile.ID
{
    /// <summary>
    /// 身份证阅读器：驱动为 IdReader\&lt;阅读器类型&gt;\&lt;阅读器类型&gt;.dll，阅读器类型取自本机设置。
    /// 驱动方法 ReadCard(object[] { Hashtable }) 把证件内容按键 Name、Sex、Nation、Birthday、Address、CertNo、Photo
    /// 写入表中，返回 "Success" 或错误说明。
    /// </summary>
    public class IdInterface
    {
        private const string Folder = "IdReader";

        /// <summary>
        /// Pairs of driver key and TUGuest property name: the left key is looked up in the driver's
        /// table, and the right name is set on the guest.
        /// </summary>
        private static readonly string[][] FieldMap =
        {
            new[] { "Name", "_name" },
            new[] { "Sex", "_sex" },
            new[] { "Nation", "_nation" },
            new[] { "Birthday", "_birthday" },
            new[] { "Address", "_address" },
            new[] { "CertNo", "_cert_no" },
            new[] { "Photo", "_photo" }
        };

        /// <summary>
        /// 阅读器驱动是否存在
        /// </summary>
        public static bool FileExists()
        {
            return DeviceDriver.Exists(Folder, LocalConfigProperties.GetLocalSettingIdReaderType());
        }

        /// <summary>
        /// 读身份证；未读到时返回的客人证件号为 null。result 为 "Success" 或错误说明。
        /// </summary>
        public static TUGuest ReadCard(ref string result)
        {
            TUGuest guest = new TUGuest();
            ProxyObject proxy = new ProxyObject();
            result = proxy.LoadAssembly(DeviceDriver.GetPath(Folder, LocalConfigProperties.GetLocalSettingIdReaderType()));
            if (result != "Success")
            {
                return guest;
            }
            Hashtable card = new Hashtable();
            // The table travels inside the argument array, so the entries the driver adds are
            // visible here after the call returns.
            result = proxy.Invoke("ReadCard", new object[] { card });
            if (result != "Success")
            {
                return guest;
            }
            foreach (string[] pair in FieldMap)
            {
                SetField(guest, pair[1], card[pair[0]]);
            }
            return guest;
        }

        private static void SetField(TUGuest guest, string name, object value)
        {
            PropertyInfo property = typeof(TUGuest).GetProperty(name);
            // Keys the driver left out and names TUGuest lacks are both skipped, leaving the
            // property at its default.
            if (property == null || value == null)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // A value already of the property's type, or of the underlying type when the property
            // is nullable, is assigned directly. Any other value goes through Convert.ChangeType,
            // for example a string into a DateTime property.
            property.SetValue(guest, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type), null);
        }
    }
}
