/*
 * Renders one form instance. It loads a tab-separated layout for the form ID once per process,
 * turns each layout line into one or more print records for a page, and draws them at millimetre
 * positions. Values come either from DataManager items or from the row tables that report classes
 * append to DataRows, where a name's _D_n_ picks DataRows[n-1]. Each record passes through zero
 * handling, then the onJudgeJyoken event, then the virtual OnEditData, so later steps can override
 * earlier ones. DrawPage serves both the preview images and the printed document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Text;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.Print
{
    /// <summary>項目の印字条件を判定して Text・IsPrint を直すフック</summary>
    public delegate void JudgeJyokenEventHandler(ref OutRecClass outrec_, DataManager dm_, int recno_);
    /// <summary>値が 0 の項目（ゼロ判定）を "0" と印字するか</summary>
    public delegate bool JyokenZeroEventHandler(FieldNameClass fieldname_, DataManager dm_, int recno_);

    /// <summary>
    /// 帳票 1 様式（1 レコード分）の描画。レイアウト（Data/Print/様式ID.txt）の各項目を、
    /// 値 → ゼロ判定(onJyokenZero) → onJudgeJyoken → OnEditData の順に通して IsPrint のものを印字する。
    /// </summary>
    public class SozokuDrawClass
    {
        /// <summary>
        /// Shared by all instances, keyed by form ID and guarded by a lock in Layout. A layout file
        /// edited while the program runs is not reread.
        /// </summary>
        private static readonly Dictionary<string, List<LayoutField>> layouts = new Dictionary<string, List<LayoutField>>();
        /// <summary>
        /// Resolved once by FontName and then reused for every page.
        /// </summary>
        private static string fontName;

        /// <param name="printdll_">レイアウトの入れ物。"SozokPrn26.dll" の様式は Data/Print のファイルにある。</param>
        public SozokuDrawClass(string id_, string printdll_, DataManager dm_)
        {
            Id = id_;
            DataManager = dm_;
            // Starts with no tables and one page. Report classes append tables through AppendRows
            // and may raise MaxPageNo for detail forms.
            DataRows = new DataRow[0][];
            MaxPageNo = 1;
        }

        public string Id { get; private set; }
        public DataManager DataManager { get; private set; }
        /// <summary>SetSelectedItems_Append で追加した表ごとの行（追加した順）</summary>
        public DataRow[][] DataRows;
        public int MaxPageNo { get; set; }
        /// <summary>見本印刷（見本の値を印字する）</summary>
        public bool IsTest { get; set; }

        public event JudgeJyokenEventHandler onJudgeJyoken;
        public event JyokenZeroEventHandler onJyokenZero;

        /// <summary>最後のフック。帳票クラスが印字内容を直す。</summary>
        public virtual void OnEditData(ref OutRecClass outrec_)
        {
            // 既定では直さない
        }

        /// <summary>表の行を DataRows の末尾に追加する</summary>
        internal void AppendRows(DataRow[] rows_)
        {
            // Growing by one keeps the append order, which is what the _D_n_ numbers in layout
            // names refer to: the first appended table is n = 1.
            Array.Resize(ref DataRows, DataRows.Length + 1);
            DataRows[DataRows.Length - 1] = rows_;
        }

        /// <summary>ページ（1 から）の印字項目を、フックを通した後の状態で返す</summary>
        public List<OutRecClass> MakeOutRecs(int pageNo_)
        {
            List<OutRecClass> list = new List<OutRecClass>();
            foreach (LayoutField f in Layout)
            {
                int lines = f.Jyoken.行数;
                for (int line = 0; line < lines; line++)
                {
                    // 明細（行数 > 1）はページごとに行数ずつ進む。それ以外は先頭行。
                    int recno = lines > 1 ? (pageNo_ - 1) * lines + line : 0;
                    string value;
                    bool zero = false;
                    if (f.Jyoken.実体なし)
                    {
                        value = f.Jyoken.文字;
                    }
                    else if (!TryGetValue(f, recno, out value, out zero))
                    {
                        // A detail line past the end of its table, or a field naming a table that
                        // was never appended, is skipped entirely rather than printed blank, so no
                        // hook sees it.
                        continue;
                    }
                    RectangleF rect = f.Bounds;
                    rect.Offset(0, line * f.Jyoken.行間);
                    OutRecClass outrec = new OutRecClass(f.Name, f.Jyoken, rect, value);
                    Judge(ref outrec, recno, zero);
                    list.Add(outrec);
                }
            }
            return list;
        }

        /// <summary>値が 0 の項目は空欄。ゼロ判定の項目は onJyokenZero が true のときだけ "0" を印字する。</summary>
        private void Judge(ref OutRecClass outrec_, int recno_, bool zero_)
        {
            if (zero_ && outrec_.Jyoken.ゼロ判定)
            {
                // A zero in a ゼロ判定 field prints only if the onJyokenZero subscriber says so; with
                // no subscriber it is hidden. Its text becomes 0 in the field's 書式, for example
                // "0" for "#,##0".
                outrec_.IsPrint = onJyokenZero != null && onJyokenZero(outrec_.FieldName, DataManager, recno_);
                outrec_.Text[0] = Format(0m, outrec_.Jyoken.書式);
            }
            else if (zero_)
            {
                // A zero in an ordinary field stays printable but with empty text, so hooks can
                // still put text there.
                outrec_.Text[0] = string.Empty;
            }
            if (onJudgeJyoken != null)
            {
                onJudgeJyoken(ref outrec_, DataManager, recno_);
            }
            // OnEditData runs last, after every onJudgeJyoken subscriber, so a report subclass has
            // the final say over Text, Bounds and IsPrint.
            OnEditData(ref outrec_);
        }

        /// <summary>項目の値と、それが 0（数値の列・書式のある項目の 0、ゼロ判定の項目の空・0）か。明細の行がなければ false。</summary>
        private bool TryGetValue(LayoutField f_, int recno_, out string value_, out bool zero_)
        {
            value_ = string.Empty;
            // zero_ starts as the field's ゼロ判定 flag. So a null or DBNull value counts as zero only
            // for ゼロ判定 fields; otherwise it prints as an empty string.
            zero_ = f_.Jyoken.ゼロ判定;
            object v;
            if (f_.Name.TableIndex < 0)
            {
                v = DataManager[f_.Name.Name].S;
            }
            else
            {
                // Returns false when the table index or the record number is out of range, which
                // MakeOutRecs uses to skip the line.
                if (f_.Name.TableIndex >= DataRows.Length || recno_ >= DataRows[f_.Name.TableIndex].Length) return false;
                v = DataRows[f_.Name.TableIndex][recno_][f_.Name.Column];
            }
            if (v == null || v == DBNull.Value) return true;
            string s = Convert.ToString(v, CultureInfo.InvariantCulture);
            decimal d;
            bool number = v is decimal || v is int;
            // Commas are removed before parsing, so "1,200" with 書式 "#,##0" parses to 1200 and
            // prints as "1,200". A value that does not parse keeps its text unchanged.
            if ((number || f_.Jyoken.書式.Length > 0) && decimal.TryParse(s.Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                zero_ = d == 0;
                if (f_.Jyoken.書式.Length > 0) s = Format(d, f_.Jyoken.書式);
            }
            else if (zero_)
            {
                // Non-numeric text in a ゼロ判定 field falls back to Utility.ToDecimal for the zero
                // test.
                zero_ = Utility.ToDecimal(s) == 0;
            }
            value_ = s;
            return true;
        }

        private static string Format(decimal d_, string format_)
        {
            // An empty 書式 prints the plain invariant form of the decimal.
            return format_.Length > 0 ? d_.ToString(format_, CultureInfo.InvariantCulture) : d_.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>ページ（1 から）を描く。レイアウトの mm を装置のピクセルに直して描く（Mono は mm 単位の文字位置を誤る）。</summary>
        public void DrawPage(Graphics g_, int pageNo_)
        {
            // Saving here and restoring at the end leaves the caller's page unit and text
            // rendering hint as they were after this switch to pixels.
            GraphicsState state = g_.Save();
            g_.PageUnit = GraphicsUnit.Pixel;
            g_.TextRenderingHint = TextRenderingHint.AntiAlias;
            // Layout units are millimetres and DPI/25.4 gives pixels per mm, so at 100 dpi one mm
            // is about 3.94 pixels.
            float kx = g_.DpiX / 25.4f, ky = g_.DpiY / 25.4f;
            foreach (OutRecClass outrec in MakeOutRecs(pageNo_))
            {
                if (!outrec.IsPrint) continue;
                // The font size is the box height in points times 0.75, divided among the text
                // lines and clamped to 4–10.5 pt. A 4 mm box gives 4/25.4*72*0.75 ≈ 8.5 pt for one
                // line and 4.25 pt for two.
                RectangleF b = outrec.Bounds;
                // 高さに収まる大きさ（最大 10.5pt）
                float size = Math.Max(4f, Math.Min(10.5f, b.Height / 25.4f * 72f * 0.75f / Math.Max(1, outrec.Text.Length)));
                using (Font font = new Font(FontName, size))
                using (StringFormat sf = new StringFormat())
                {
                    // 右寄せ aligns the text right within its box. Text is always centred vertically.
                    sf.Alignment = outrec.Jyoken.右寄せ ? StringAlignment.Far : StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    g_.DrawString(string.Join("\n", outrec.Text), font, Brushes.Black, new RectangleF(b.X * kx, b.Y * ky, b.Width * kx, b.Height * ky), sf);
                }
            }
            g_.Restore(state);
        }

        /// <summary>日本語の字形を持つフォント（なければ既定のゴシック）</summary>
        private static string FontName
        {
            get
            {
                // Probes the candidates in order and keeps the first one that resolves to its own
                // name. If none does, the generic sans-serif name stays.
                if (fontName == null)
                {
                    fontName = FontFamily.GenericSansSerif.Name;
                    foreach (string name in new[] { "MS Gothic", "IPAGothic", "IPAexGothic", "Noto Sans CJK JP" })
                    {
                        // ない名前は既定のフォントに置き換わる
                        using (Font f = new Font(name, 10f))
                        {
                            if (f.Name == name) { fontName = name; break; }
                        }
                    }
                }
                return fontName;
            }
        }

        /// <summary>この様式のレイアウト（一度読んだものは使い回す）</summary>
        private List<LayoutField> Layout
        {
            get
            {
                List<LayoutField> layout;
                // The check and the insert happen under one lock, so concurrent first calls for
                // the same form read the file only once.
                lock (layouts)
                {
                    if (!layouts.TryGetValue(Id, out layout))
                    {
                        // A missing layout file throws from File.ReadAllLines the first time the
                        // layout is used, which is the first MakeOutRecs for that form.
                        layout = ReadLayout(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Print", Id + ".txt"));
                        layouts.Add(Id, layout);
                    }
                }
                return layout;
            }
        }

        /// <summary>1 行 1 項目: 項目名 TAB X TAB Y TAB 幅 TAB 高さ [TAB 印字条件…]（mm）。# で始まる行は注記。</summary>
        private static List<LayoutField> ReadLayout(string path_)
        {
            List<LayoutField> list = new List<LayoutField>();
            foreach (string line in File.ReadAllLines(path_, Encoding.UTF8))
            {
                // Only lines whose first character is # are notes; a line with leading spaces
                // before # is parsed as a field.
                if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
                string[] w = line.Split('\t');
                // Fewer than five tab-separated columns throws, with the file path and the line
                // text in the message. Columns after the fifth become condition tokens, so an
                // extra trailing tab yields an empty token, which JyokenClass rejects as unknown.
                if (w.Length < 5) throw new FormatException(path_ + ": " + line);
                string[] tokens = new string[w.Length - 5];
                Array.Copy(w, 5, tokens, 0, tokens.Length);
                list.Add(new LayoutField
                {
                    Name = new FieldNameClass(w[0]),
                    Bounds = new RectangleF(Mm(w[1]), Mm(w[2]), Mm(w[3]), Mm(w[4])),
                    Jyoken = new JyokenClass(tokens),
                });
            }
            return list;
        }

        private static float Mm(string s_)
        {
            // Parsed with the invariant culture, so the decimal separator is always '.' whatever
            // the machine's locale.
            return float.Parse(s_, CultureInfo.InvariantCulture);
        }

        private class LayoutField
        {
            public FieldNameClass Name;
            public RectangleF Bounds;
            public JyokenClass Jyoken;
        }
    }
}
