/*
 * Converts an amount given as text into Chinese capital numerals. The value is rounded to cents.
 * IntegerToCn writes the whole part in four-digit groups, and GetCnString adds the yuan, jiao and
 * fen units and the closing 整.
 */
using System;
using System.Text;

namespace Common
{
    /// <summary>
    /// 金额转中文大写
    /// </summary>
    public class MoneyToString
    {
        private static readonly string[] Digits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        private static readonly string[] Units = { "", "拾", "佰", "仟" };
        private static readonly string[] Sections = { "", "万", "亿", "万亿" };

        /// <summary>
        /// 例："1234.5" → "壹仟贰佰叁拾肆元伍角整"；负数前加"负"；不是数字时返回空串
        /// </summary>
        public static string GetCnString(string money)
        {
            decimal value;
            if (string.IsNullOrWhiteSpace(money) || !decimal.TryParse(money.Trim(), out value))
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder();
            if (value < 0)
            {
                result.Append("负");
                value = -value;
            }
            // Rounding happens after the sign is removed, so "-0.005" becomes 0.01 with the 负
            // prefix.
            value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            long integer = (long)Math.Truncate(value);
            // After rounding, the fraction is a whole number of cents. For example, 1234.56 gives
            // integer 1234, fraction 56, jiao 5 and fen 6.
            int fraction = (int)((value - integer) * 100);
            int jiao = fraction / 10;
            int fen = fraction % 10;

            if (integer > 0)
            {
                result.Append(IntegerToCn(integer)).Append("元");
            }
            if (jiao == 0 && fen == 0)
            {
                if (integer == 0)
                {
                    // Zero alone yields 零元整.
                    result.Append("零元");
                }
                result.Append("整");
                return result.ToString();
            }
            if (jiao > 0)
            {
                result.Append(Digits[jiao]).Append("角");
            }
            else if (integer > 0)
            {
                // A zero fills the missing jiao between yuan and fen; for example, 5.05 reads
                // 伍元零伍分.
                result.Append("零");
            }
            if (fen > 0)
            {
                result.Append(Digits[fen]).Append("分");
            }
            else
            {
                result.Append("整");
            }
            return result.ToString();
        }

        private static string IntegerToCn(long integer)
        {
            StringBuilder text = new StringBuilder();
            int section = 0;
            bool needZero = false;
            while (integer > 0)
            {
                // Groups are taken from the lowest four digits upward. Each group's text, with its
                // section unit appended, is inserted before what is already built.
                int part = (int)(integer % 10000);
                StringBuilder partText = new StringBuilder();
                if (part > 0)
                {
                    bool zero = false;
                    for (int i = 3; i >= 0; i--)
                    {
                        int d = part / (int)Math.Pow(10, i) % 10;
                        if (d == 0)
                        {
                            // A zero inside a group is written once, and only between non-zero
                            // digits. So 1005 gives 壹仟零伍, while 1000 gives 壹仟.
                            zero = partText.Length > 0;
                            continue;
                        }
                        if (zero)
                        {
                            partText.Append(Digits[0]);
                            zero = false;
                        }
                        partText.Append(Digits[d]).Append(Units[i]);
                    }
                    partText.Append(Sections[section]);
                    if (needZero)
                    {
                        partText.Append(Digits[0]);
                    }
                    text.Insert(0, partText.ToString());
                }
                // Decides whether the next, higher group ends with a zero. For 10005, the low
                // group 5 is under 1000, so the high group becomes 壹万零 and the result is 壹万零伍.
                needZero = part > 0 && part < 1000 || (part == 0 && text.Length > 0);
                integer /= 10000;
                section++;
            }
            return text.ToString();
        }
    }
}
