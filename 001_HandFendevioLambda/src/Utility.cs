/*
 * Small parsing helpers. One maps a Japanese era name, initial or number to its index; the other
 * turns a formatted number string into a decimal.
 */
using System.Globalization;

namespace Hand.Fendevio.Lambda
{
    public static class Utility
    {
        private static readonly string[] gengo = { "明治", "大正", "昭和", "平成", "令和" };

        // 元号の番号（明治 1、大正 2、昭和 3、平成 4、令和 5）。元号名・その略字（M/T/S/H/R）で始まる文字列、
        // または番号そのものを受け付ける。分からなければ 0。
        public static int GengoNo(string text_)
        {
            string s = (text_ ?? string.Empty).Trim();
            if (s.Length == 0) return 0;
            for (int i = 0; i < gengo.Length; i++)
            {
                // Full era names are tried first, then their first character, so 平成31 and 平31 both
                // give 4.
                if (s.StartsWith(gengo[i]) || s.StartsWith(gengo[i].Substring(0, 1))) return i + 1;
            }
            // Latin initials are matched without regard to case, so h30 gives 4. After that only
            // the numbers 1 to 5 are accepted, so 31 gives 0.
            int p = "MTSHR".IndexOf(char.ToUpperInvariant(s[0]));
            if (p >= 0) return p + 1;
            int n;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) && n >= 1 && n <= gengo.Length ? n : 0;
        }

        // カンマ・空白付きの数字文字列を decimal に。数字でなければ 0。
        public static decimal ToDecimal(string text_)
        {
            decimal d;
            string s = (text_ ?? string.Empty).Replace(",", "").Replace("，", "").Trim();
            // Both ASCII and full-width commas are stripped first, so 1,234.5 gives 1234.5.
            return decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0m;
        }
    }
}
