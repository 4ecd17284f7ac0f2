/*
 * Normalizes strings typed into the forms. It trims ASCII and full-width blanks from both ends and
 * folds full-width ASCII characters to half-width. It then parses amounts to decimal or rewrites
 * ratio strings. StringToDecimal and StringWariai both run SuperTrim before ToHankaku, so neither
 * passes null to ToHankaku.
 */
using System;
using System.Globalization;
using System.Text;
using Hand.Fendevio.Sozok26.Print;

namespace Hand.Fendevio.Shared.Sozoku
{
    /// <summary>
    /// 相続税システム共通の文字列・数値ユーティリティ
    /// </summary>
    public static class SozokuUtility
    {
        /// <summary>
        /// 前後の空白（半角・全角・タブ・改行）を取り除く。null は空文字になる。内側の文字は変えない。
        /// </summary>
        public static string SuperTrim(string value_)
        {
            if (value_ == null)
            {
                return string.Empty;
            }
            return value_.Trim(' ', '\u3000', '\t', '\r', '\n', '\u00A0');
        }

        /// <summary>
        /// 金額・数量の文字列を decimal にする。全角数字、桁区切り、前後の空白、「△」「▲」の負号を受け付け、
        /// 空または数値でない文字列は 0 になる。
        /// </summary>
        public static decimal StringToDecimal(string value_)
        {
            // Commas are removed after width folding, so full-width commas go as well: "１，２３４"
            // becomes "1234" and parses to 1234.
            string s = ToHankaku(SuperTrim(value_)).Replace(",", string.Empty);
            if (s.Length == 0)
            {
                return 0m;
            }
            bool minus = false;
            // Only a leading triangle marks a negative, so "△500" yields -500. The triangles lie
            // outside the folded range and pass through ToHankaku unchanged.
            if (s[0] == '△' || s[0] == '▲')
            {
                minus = true;
                s = s.Substring(1);
            }
            decimal d;
            // The invariant culture keeps '.' as the decimal point whatever the machine locale.
            // Unparseable text such as "abc" yields 0 instead of throwing.
            if (!decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                return 0m;
            }
            return minus ? -d : d;
        }

        /// <summary>
        /// 割合の文字列を印字用にそろえる。「1/3」「１／３」「3分の1」を分子と分母に分け、
        /// bunnoKatachi_ が false なら「1/3」、true なら「3分の1」で返す。
        /// 分数でない文字列（小数など）は前後の空白を除いたまま返す。
        /// </summary>
        public static string StringWariai(string value_, bool bunnoKatachi_, ref OutRecClass outrec_)
        {
            string s = ToHankaku(SuperTrim(value_));
            string bunsi = null;
            string bunbo = null;
            int slash = s.IndexOf('/');
            int bunno = s.IndexOf("分の", StringComparison.Ordinal);
            // A separator at index 0 is not accepted, so "/3" comes back unchanged. The slash form
            // is tried before "分の".
            if (slash > 0)
            {
                bunsi = SuperTrim(s.Substring(0, slash));
                bunbo = SuperTrim(s.Substring(slash + 1));
            }
            else if (bunno > 0)
            {
                // In "3分の1" the number before 分の is the denominator, giving bunbo "3" and bunsi
                // "1". The +2 skips the two characters of 分の.
                bunbo = SuperTrim(s.Substring(0, bunno));
                bunsi = SuperTrim(s.Substring(bunno + 2));
            }
            if (string.IsNullOrEmpty(bunsi) || string.IsNullOrEmpty(bunbo))
            {
                return s;
            }
            return bunnoKatachi_ ? bunbo + "分の" + bunsi : bunsi + "/" + bunbo;
        }

        /// <summary>全角の数字・記号（！〜～）を半角にする。</summary>
        private static string ToHankaku(string value_)
        {
            StringBuilder sb = new StringBuilder(value_.Length);
            foreach (char c in value_)
            {
                // The block U+FF01–U+FF5E sits a constant 0xFEE0 above '!'–'~', so "１" (U+FF11)
                // becomes "1" (U+0031).
                if (c >= '\uFF01' && c <= '\uFF5E')
                {
                    sb.Append((char)(c - 0xFEE0));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
