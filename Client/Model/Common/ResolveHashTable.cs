using Model.ServiceConnect;

namespace Model.Common
{
    /// <summary>Copies a record (a data object or a Hashtable row) into an object of another model type by member name.</summary>
    public static class ResolveHashTable
    {
        public static object ConvertModel(object source, object target)
        {
            return Conv.Copy(source, target);
        }
    }
}
