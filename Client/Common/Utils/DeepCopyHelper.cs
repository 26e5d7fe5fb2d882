/*
 * Copies public instance property values from one object to another by matching names, even
 * between unrelated types. Values are assigned, not cloned, so reference-type properties end up
 * shared by both objects.
 */
using System.Reflection;

namespace Common.Utils
{
    public class DeepCopyHelper
    {
        /// <summary>
        /// 把 source 的公共属性值复制到 target 中同名、可写、类型兼容的属性
        /// </summary>
        public static void CopyPropertiesValue(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }
            foreach (PropertyInfo from in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!from.CanRead || from.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                PropertyInfo to = target.GetType().GetProperty(from.Name, BindingFlags.Public | BindingFlags.Instance);
                // A target property is skipped when it is absent, read-only, indexed or unable to
                // hold the source type. For example, an int source is not copied to a long target.
                if (to == null || !to.CanWrite || to.GetIndexParameters().Length > 0 || !to.PropertyType.IsAssignableFrom(from.PropertyType))
                {
                    continue;
                }
                to.SetValue(target, from.GetValue(source, null), null);
            }
        }
    }
}
