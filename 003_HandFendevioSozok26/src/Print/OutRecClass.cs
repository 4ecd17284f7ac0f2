/*
 * Holds the three types that carry one layout field through printing: a field name that points
 * either to a DataManager item or to a table column, the print conditions parsed from the layout's
 * extra tokens, and the per-field print record that the hooks edit. A FieldNameClass and a
 * JyokenClass are built once for each layout line. Every OutRecClass made from that line shares
 * them, while each OutRecClass gets its own Bounds, Text and IsPrint.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Hand.Fendevio.Sozok26.Print
{
    /// <summary>
    /// 帳票の項目名。"様式_D_n_列" は n 番目に追加した表（DataRows[n-1]）の列、それ以外は DataManager の項目。
    /// </summary>
    public class FieldNameClass
    {
        /// <summary>
        /// The match is searched anywhere in the name but anchored at its end, and \w also matches
        /// underscores, so "X_D_1_A_B" yields table 1 and column "A_B".
        /// </summary>
        private static readonly Regex detail = new Regex(@"_D_(\d+)_(\w+)$");

        public FieldNameClass(string name_)
        {
            Name = name_;
            TableIndex = -1;
            Match m = detail.Match(name_);
            if (m.Success)
            {
                // The number in the name counts from 1 while DataRows is indexed from 0:
                // "様式_D_2_C5" gives TableIndex 1 and Column "C5". A digit run too large for int
                // throws OverflowException.
                TableIndex = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 1;
                Column = m.Groups[2].Value;
            }
        }

        public string Name { get; private set; }
        /// <summary>DataRows の添字（項目なら -1）</summary>
        public int TableIndex { get; private set; }
        public string Column { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// レイアウトの印字条件。レイアウト行の 6 列目以降の "名前=値" または "名前"。
    /// </summary>
    public class JyokenClass
    {
        public JyokenClass(string[] tokens_)
        {
            個別判定要素 = string.Empty;
            書式 = string.Empty;
            行数 = 1;
            foreach (string token in tokens_)
            {
                // A token without '=' is a flag whose value is empty. Only the first '=' splits,
                // so the value may itself contain '='. When a key repeats, the last one wins.
                int eq = token.IndexOf('=');
                string key = eq < 0 ? token : token.Substring(0, eq);
                string value = eq < 0 ? string.Empty : token.Substring(eq + 1);
                switch (key)
                {
                    case "個別判定要素": 個別判定要素 = value; break;
                    case "実体なし": 実体なし = true; 文字 = value; break;
                    case "ゼロ判定": ゼロ判定 = true; break;
                    case "書式": 書式 = value; break;
                    // A non-numeric 行数 or 行間 throws, and so does any unknown key, so a mistyped
                    // condition stops the whole layout from loading.
                    case "行数": 行数 = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "行間": 行間 = float.Parse(value, CultureInfo.InvariantCulture); break;
                    case "右寄せ": 右寄せ = true; break;
                    default: throw new FormatException("印字条件が不明です: " + token);
                }
            }
        }

        /// <summary>帳票ごとのフックが見る判定の値（"ハイフン"、"税理士パターン12" など）</summary>
        public string 個別判定要素 { get; private set; }
        /// <summary>データを持たない固定の文字（文字 を印字する）</summary>
        public bool 実体なし { get; private set; }
        public string 文字 { get; private set; }
        /// <summary>値が 0 のとき onJyokenZero が true を返した場合だけ "0" を印字する</summary>
        public bool ゼロ判定 { get; private set; }
        /// <summary>数値の書式（例 "#,##0"）</summary>
        public string 書式 { get; private set; }
        /// <summary>明細の 1 ページの行数と行の間隔(mm)</summary>
        public int 行数 { get; private set; }
        public float 行間 { get; private set; }
        public bool 右寄せ { get; private set; }
    }

    /// <summary>
    /// 印字する 1 項目。フック（onJudgeJyoken、onJyokenZero、OnEditData）が Text と IsPrint を直す。
    /// </summary>
    public class OutRecClass
    {
        public OutRecClass(FieldNameClass fieldName_, JyokenClass jyoken_, RectangleF bounds_, string text_)
        {
            FieldName = fieldName_;
            Jyoken = jyoken_;
            Bounds = bounds_;
            // Text starts as one line holding the raw or formatted value. Hooks may replace the
            // array with several lines, which DrawPage joins with newlines and shrinks the font
            // for.
            Text = new string[] { text_ };
            IsPrint = true;
        }

        public FieldNameClass FieldName { get; private set; }
        public JyokenClass Jyoken { get; private set; }
        /// <summary>印字位置（mm）</summary>
        public RectangleF Bounds { get; set; }
        /// <summary>印字する文字。要素ごとに 1 行。</summary>
        public string[] Text { get; set; }
        public bool IsPrint { get; set; }
    }
}
