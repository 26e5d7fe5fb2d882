/*
 * Converts an object between two data contract types. It writes the object into memory with the
 * source type's serializer and reads it back with the target's. This works only when both
 * contracts use the same names and namespaces. One serializer pair is built per type pair and
 * reused.
 */
using System.IO;
using System.Runtime.Serialization;

namespace Common.Utils
{
    /// <summary>
    /// 在结构相同的两个数据契约类型之间转换（例如不同服务引用生成的同一服务端类型）
    /// </summary>
    public static class EquivelantStructureConversion<TFrom, TTo>
    {
        private static readonly DataContractSerializer FromSerializer = new DataContractSerializer(typeof(TFrom));
        private static readonly DataContractSerializer ToSerializer = new DataContractSerializer(typeof(TTo));

        public static TTo Convert(TFrom source)
        {
            if (source == null)
            {
                return default(TTo);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                FromSerializer.WriteObject(stream, source);
                stream.Position = 0;
                return (TTo)ToSerializer.ReadObject(stream);
            }
        }
    }
}
