/*
 * Equality comparer whose Equals delegates to a supplied CompareDelegate, returning false when
 * none was given. GetHashCode hashes the ToString text, so items the delegate treats as equal must
 * also produce the same text.
 */
using System.Collections.Generic;

namespace Common.Utils
{
    public class Compare<T> : IEqualityComparer<T>
    {
        private CompareDelegate<T> _compare=null;
        public Compare(CompareDelegate<T> d)
        {
            _compare=d;
        } 
        
        public bool Equals(T x,T y)
        {
            return _compare!=null&&_compare.Invoke(x,y);
        }

        public int GetHashCode(T obj)
        {
            return obj.ToString().GetHashCode();
        } 
    }
}
