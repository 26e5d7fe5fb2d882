/*
 * Builds a string of initials from a text, one letter per kept character, and then sets its case.
 * GetInitial maps each character either to one letter or to '\0', and Convert keeps only the
 * non-'\0' results. ASCII letters and digits are kept as they are. Other characters are encoded as
 * two GB2312 bytes and looked up by range in AreaStarts. Everything else is dropped.
 */
using System.Text;

namespace Common.Utils
{
    /// <summary>
    /// 取汉字拼音首字母（简拼），用于按拼音检索。一级汉字按 GB2312 区位码区段取首字母；
    /// 字母、数字原样保留，其他字符忽略。
    /// </summary>
    public class GetPingyin
    {
        /// <summary>
        /// Sorted ascending. Entries i and i+1 bound the half-open code range that maps to
        /// AreaLetters[i], so this array must stay exactly one entry longer than AreaLetters (24
        /// against 23).
        /// </summary>
        private static readonly int[] AreaStarts =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC,
            0xC2E8, 0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1, 0xD7FA
        };
        private const string AreaLetters = "ABCDEFGHJKLMNOPQRSTWXYZ";
        /// <summary>
        /// Looked up once, when the class is first used, and shared by every instance and call.
        /// </summary>
        private static readonly Encoding Gb2312 = Encoding.GetEncoding("gb2312");

        /// <param name="text">中文文本</param>
        /// <param name="upperCase">true 返回大写字母，false 返回小写字母</param>
        public string Convert(string text, bool upperCase)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder();
            foreach (char c in text)
            {
                char initial = GetInitial(c);
                if (initial != '\0')
                {
                    result.Append(initial);
                }
            }
            string spell = result.ToString();
            // Case folding also reaches ASCII letters that were kept as typed. For example, "a 1"
            // with upperCase true gives "A1": the space is dropped and the 'a' is raised.
            return upperCase ? spell.ToUpperInvariant() : spell.ToLowerInvariant();
        }

        private static char GetInitial(char c)
        {
            if (c < 0x80)
            {
                return char.IsLetterOrDigit(c) ? c : '\0';
            }
            byte[] bytes = Gb2312.GetBytes(c.ToString());
            // Any character that does not encode to exactly two bytes gets no initial.
            if (bytes.Length != 2)
            {
                return '\0';
            }
            // The lead byte goes into the high half, so the combined codes compare in GB2312 byte
            // order.
            int code = bytes[0] << 8 | bytes[1];
            // A code below the first start, or at or above the last entry, lies outside every
            // range.
            if (code < AreaStarts[0] || code >= AreaStarts[AreaStarts.Length - 1])
            {
                return '\0';
            }
            // This is a linear search. Once the bounds check above passes, a sorted table always
            // has a matching range, so the final '\0' is not reached.
            for (int i = 0; i < AreaLetters.Length; i++)
            {
                if (code >= AreaStarts[i] && code < AreaStarts[i + 1])
                {
                    return AreaLetters[i];
                }
            }
            return '\0';
        }
    }
}
