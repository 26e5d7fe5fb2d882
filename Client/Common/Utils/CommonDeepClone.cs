using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace Common.Utils
{
    /// <summary>
    /// 通用的深拷贝类，可用于各种对象 现提供对象的克隆方法
    /// </summary>
    public class CommonDeepClone
    {
        /// <summary>
        /// 通用的 深度克隆 方法
        /// object=source.MemberwiseClone();//只能复制值类型成员，而不能复制引用类型成员，如果对象中有引用类型成员时，需要进行深拷贝
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeepClone<T>(T obj)
        {
            using (MemoryStream RamStream = new MemoryStream())
            {
                // BinaryFormatter needs every type in the object graph marked [Serializable],
                // otherwise Serialize throws.
                BinaryFormatter Formatter = new BinaryFormatter();
                Formatter.Serialize(RamStream, obj);// 开始执行系列化
                RamStream.Position = 0;//将内存的位置设置为0，从第一个开始读起。
                return (T)Formatter.Deserialize(RamStream);// 最后一步：反序列化。
            }
        }
    }
}
