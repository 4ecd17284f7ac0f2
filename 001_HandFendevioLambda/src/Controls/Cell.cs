// Cell / FixedCell の文字列形式（resx にはこの文字列を TypeConverter 経由で書く）
//
//   Cell      : "FieldName;X;Y;Width;Height;Kind;ReadOnly"
//       FieldName  ヘッダ・フッタは DataManager の項目名（S11F21_T_1_1_1）。明細は
//                  「…_列名」で、最後の '_' の後ろが DataRow の列名（SZAKYO_D_1_C111 → C111）。
//       Kind       T 文字、N 数値（右寄せ・3桁カンマ）、C コンボ（項目名の L[null] の [,0] が候補）、
//                  B チェック（"true"/"false"、クリックかスペースで切替）。省略時 T。
//       ReadOnly   1 = 入力不可（計算項目、計算色で表示）、0 または省略 = 入力可。
//   FixedCell : "X;Y;Width;Height;Text"   Text は ';' を含んでよい。\n は改行。
//
// 座標（ピクセル）の原点: ヘッダのセルは RowList の左上、明細の FixedCell は明細見出し帯の左上
// （見出し帯はヘッダの直下、高さは MeisaiFixedCells の最大 Y+Height）、明細のセルは各行の左上
// （行の高さは MeisaiCells の最大 Y+Height）、フッタのセルはフッタの左上（明細の直下）。
using System;
using System.ComponentModel;
using System.Globalization;

namespace Hand.Fendevio.Lambda.Controls
{
    // 明細の並べ方。標準: 明細欄は少なくとも DesignRowCount 行の高さ、連結A: フッタが最終行の直後に続く。
    public enum MeisaiType
    {
        標準,
        連結A,
    }

    // 入力セルの種類
    public enum CellKind
    {
        Text,
        Number,
        Combo,
        Check,
    }

    // RowList の入力セル（項目または明細行の列に結び付く）
    [TypeConverter(typeof(CellConverter))]
    [Serializable]
    public class Cell
    {
        public string FieldName { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public CellKind Kind { get; set; }
        public bool ReadOnly { get; set; }

        // 明細行の列名（FieldName の最後の '_' の後ろ）
        public string ColumnName
        {
            get
            {
                // Example: "SZAKYO_D_1_C111" has its last '_' at index 10, giving "C111"; a name
                // with no '_' is returned whole.
                int p = FieldName.LastIndexOf('_');
                return p >= 0 ? FieldName.Substring(p + 1) : FieldName;
            }
        }

        public static Cell Parse(string text_)
        {
            // Fields are split on every ';', so a FieldName cannot contain ';'. Missing trailing
            // fields get defaults: numbers 0, Kind T, ReadOnly false.
            string[] p = text_.Split(';');
            Cell c = new Cell();
            c.FieldName = p[0].Trim();
            c.X = Num(p, 1);
            c.Y = Num(p, 2);
            c.Width = Num(p, 3);
            c.Height = Num(p, 4);
            // The kind letter is trimmed and upper-cased, so "n" works too; any letter other than
            // N, C or B gives Text.
            string k = p.Length > 5 ? p[5].Trim().ToUpperInvariant() : "T";
            c.Kind = k == "N" ? CellKind.Number : k == "C" ? CellKind.Combo : k == "B" ? CellKind.Check : CellKind.Text;
            // Only the exact text "1", after trimming, makes the cell read-only.
            c.ReadOnly = p.Length > 6 && p[6].Trim() == "1";
            return c;
        }

        internal static int Num(string[] p_, int i_)
        {
            // An index past the end gives 0. Text that is not an integer throws FormatException.
            // The invariant culture keeps parsing independent of the machine's locale.
            return p_.Length > i_ ? int.Parse(p_[i_].Trim(), CultureInfo.InvariantCulture) : 0;
        }

        public override string ToString()
        {
            // "TNCB" is indexed by the CellKind value (Text 0 to Check 3), so this string, the
            // enum order and the letters in Parse must stay in step. All seven fields are always
            // written, so Parse reads this output back unchanged.
            return string.Join(";", FieldName, X, Y, Width, Height, "TNCB"[(int)Kind], ReadOnly ? "1" : "0");
        }
    }

    // RowList の固定文字（ラベル）
    [TypeConverter(typeof(FixedCellConverter))]
    [Serializable]
    public class FixedCell
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Text { get; set; }

        public static FixedCell Parse(string text_)
        {
            // At most 5 parts, so any ';' after the fourth stays in Text. Example: "0;0;80;20;a;b"
            // gives Text "a;b".
            string[] p = text_.Split(new char[] { ';' }, 5);
            FixedCell c = new FixedCell();
            c.X = Cell.Num(p, 0);
            c.Y = Cell.Num(p, 1);
            c.Width = Cell.Num(p, 2);
            c.Height = Cell.Num(p, 3);
            // A literal backslash followed by n becomes a real newline; ToString turns it back.
            c.Text = p.Length > 4 ? p[4].Replace("\\n", "\n") : string.Empty;
            return c;
        }

        public override string ToString()
        {
            return string.Join(";", X, Y, Width, Height, (Text ?? string.Empty).Replace("\n", "\\n"));
        }
    }

    // Cell / FixedCell と文字列の変換（resx 用）
    public class CellConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            // Only strings are parsed here; any other source type is left to the base
            // TypeConverter.
            return s == null ? base.ConvertFrom(context, culture, value) : Parse(s);
        }

        /// <summary>
        /// Virtual so FixedCellConverter can reuse all the conversion plumbing and change only the
        /// parse step.
        /// </summary>
        protected virtual object Parse(string text_)
        {
            return Cell.Parse(text_);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // ToString produces the same semicolon form that Parse accepts.
            if (destinationType == typeof(string) && value != null) return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    public class FixedCellConverter : CellConverter
    {
        protected override object Parse(string text_)
        {
            return FixedCell.Parse(text_);
        }
    }
}
