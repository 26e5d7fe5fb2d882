/*
 * Turns a query-like string such as "id=5&type=A" into a dictionary {"id":"5","type":"A"}, with
 * string keys and values stored as object.
 */
using System;
using System.Collections.Generic;

namespace Reports.ReportCommon
{
    public static class CommStaticMethod
    {
        /// <summary>
        /// 将hyperLink转换为Dictionary
        /// </summary>
        /// <param name="hyperLink"></param>
        /// <returns></returns>
        public static Dictionary<object, object> HyperLinkToDictionary(string hyperLink)
        {
            Dictionary<object, object> dic = new Dictionary<object, object>();

            string[] itemstr = hyperLink.Split(new char[] { '&' });

            foreach (string item in itemstr)
            {
                string[] childitemstr = item.Split(new char[] { '=' });
                // An item without '=' throws on index 1, a repeated key throws from Add, and text
                // after a second '=' is dropped.
                dic.Add(childitemstr[0], childitemstr[1]);
            }
            return dic;
        }
    }
}
