// Stand-in for WxPayAPI.WxPayData of the WeChat Pay SDK sample library (WxPayAPI): the
// name/value set of a WeChat Pay request or answer.
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace WxPayAPI
{
    public class WxPayData
    {
        private readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public void SetValue(string key, object value)
        {
            values[key] = value;
        }

        /// <summary>The value under key, or null when the answer has none.</summary>
        public object GetValue(string key)
        {
            object value;
            values.TryGetValue(key, out value);
            return value;
        }

        /// <summary>The values as "key=value" lines, for the log.</summary>
        public string ToPrintStr()
        {
            var text = new StringBuilder();
            foreach (var pair in values)
            {
                text.Append(pair.Key).Append('=').Append(pair.Value).Append("<br>");
            }
            return text.ToString();
        }

        /// <summary>The values as XML, for the log.</summary>
        public string ToXmlPrintString()
        {
            var xml = new StringBuilder("<xml>");
            foreach (var pair in values)
            {
                xml.Append('<').Append(pair.Key).Append('>')
                   .Append(SecurityElement.Escape(pair.Value == null ? string.Empty : pair.Value.ToString()))
                   .Append("</").Append(pair.Key).Append('>');
            }
            return xml.Append("</xml>").ToString();
        }
    }
}
