/*
 * Provides the dialog shared by the file import, export and confirmation screens, plus the CSV
 * import into SZAIRI1. FormFileBase lays out a message, a file name box, an optional browse button
 * and OK/Cancel. OK calls the overridden Exec and closes only when it returns true. Importers read
 * text with ReadText, split it into a header and value rows, and pass them to AppendRows.
 * AppendRows matches header cells to columns, converts values with ToValue and numbers the new
 * rows. FormUkeire splits lines with its own CSV parser and numbers C1; FormUkeireQuestion passes
 * no dialog, so it shows only its question and the buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Shared.Sozoku;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     ファイルを選んで受け入れ・出力するダイアログの共通部分：説明、ファイル名と参照、OK・キャンセル。
    ///     OK は Exec（false なら閉じない）。表とテキストの行の読み書きもここに置く
    ///     （1 行目が列名の見出し、列名か見出し（Caption）で表の列に対応させる）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormFileBase : Form
    {
        /// <summary>
        /// FormUkeireQuestion passes null here, and its Exec never reads it.
        /// </summary>
        protected DataManager D;
        protected TextBox textFile;
        protected Label labelMessage;
        /// <summary>
        /// When this is null, no browse button is made and the file box is hidden.
        /// </summary>
        private readonly FileDialog fileDialog;

        protected FormFileBase(DataManager dm_, string caption_, string message_, FileDialog fileDialog_)
        {
            D = dm_;
            fileDialog = fileDialog_;
            Text = caption_;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(520, 130);

            labelMessage = new Label();
            labelMessage.Text = message_;
            labelMessage.SetBounds(12, 10, 496, 36);
            Controls.Add(labelMessage);
            textFile = new TextBox();
            textFile.SetBounds(12, 52, 410, 22);
            Controls.Add(textFile);
            if (fileDialog_ != null)
            {
                Button browse = new Button();
                browse.Text = "参照...";
                browse.SetBounds(428, 51, 80, 24);
                browse.Click += delegate
                {
                    // The dialog opens on the name already typed, and the chosen name is copied
                    // back only on OK.
                    fileDialog.FileName = textFile.Text;
                    if (fileDialog.ShowDialog(this) == DialogResult.OK) textFile.Text = fileDialog.FileName;
                };
                Controls.Add(browse);
            }
            else
            {
                textFile.Visible = false;
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.SetBounds(340, 92, 80, 26);
            // Setting DialogResult closes the modal form, so it closes only when Exec returns
            // true; otherwise the user can correct the name and retry.
            ok.Click += delegate { if (Exec(textFile.Text)) DialogResult = DialogResult.OK; };
            Button cancel = new Button();
            cancel.Text = "キャンセル";
            // Cancel closes the form through its DialogResult and never calls Exec.
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(428, 92, 80, 26);
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>OK の処理（false なら閉じない）</summary>
        protected virtual bool Exec(string path_)
        {
            // This default accepts at once, which is all the confirmation dialog needs.
            return true;
        }

        /// <summary>メッセージを出す（メッセージ管理がなければ出さない）</summary>
        protected void Message(MessageManager mm_, string code_)
        {
            // When the manager is null, the message is skipped.
            if (mm_ != null) mm_.MessageShow(code_);
        }

        /// <summary>ファイルの文字列：UTF-8（BOM 可）として読めなければ Shift_JIS</summary>
        protected static string ReadText(string path_)
        {
            byte[] bytes = File.ReadAllBytes(path_);
            try
            {
                // The strict decoder (throwOnInvalid true) throws on any invalid UTF-8 sequence,
                // which is what switches to code page 932; a leading U+FEFF left by a BOM is
                // removed.
                string s = new UTF8Encoding(false, true).GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(932).GetString(bytes);
            }
        }

        /// <summary>
        ///     見出しと値の行を表 table_ の末尾に足す。見出しが列名か見出しに合う列だけを読み、
        ///     numbered_ の列（キー）は最大値 + 1 から振る。VIEWIDX は最後に続ける。足した行の数を返す。
        /// </summary>
        protected static int AppendRows(DataTable table_, string[] header_, List<string[]> rows_, string numbered_)
        {
            // map[i] is the column for header cell i, or null when nothing matches, in which case
            // that position's values are skipped.
            DataColumn[] map = new DataColumn[header_.Length];
            bool any = false;
            for (int i = 0; i < header_.Length; i++)
            {
                string h = header_[i].Trim();
                foreach (DataColumn c in table_.Columns)
                {
                    // VIEWIDX and the numbered key are never mapped, so file values cannot set
                    // them. The header is trimmed but compared case-sensitively, and if several
                    // columns match, the last one in column order wins.
                    if (c.ColumnName != "VIEWIDX" && c.ColumnName != numbered_ && (c.ColumnName == h || c.Caption == h)) map[i] = c;
                }
                any |= map[i] != null;
            }
            // If no header cell matches, InvalidDataException goes to the caller's catch and
            // nothing is appended.
            if (!any) throw new InvalidDataException("no column");
            int count = 0;
            foreach (string[] values in rows_)
            {
                DataRow n = table_.NewRow();
                foreach (DataColumn c in table_.Columns)
                {
                    // Every column first gets a non-null default, an empty string or the value
                    // type's default (0, false), so columns absent from the file are not left
                    // DBNull.
                    n[c] = c.DataType == typeof(string) ? (object)string.Empty : Activator.CreateInstance(c.DataType);
                }
                // Both lengths bound the loop: a short line leaves its remaining columns at the
                // defaults, and values beyond the header are ignored.
                for (int i = 0; i < map.Length && i < values.Length; i++)
                {
                    if (map[i] != null) n[map[i]] = ToValue(map[i].DataType, values[i]);
                }
                // Each row is numbered before it is added, and rows are added one at a time, so
                // every call to Next sees the rows appended earlier in this loop.
                if (numbered_ != null) n[numbered_] = CalculateDefault.Next(table_, numbered_);
                n["VIEWIDX"] = CalculateDefault.Next(table_, "VIEWIDX");
                table_.Rows.Add(n);
                count++;
            }
            return count;
        }

        private static object ToValue(Type type_, string s_)
        {
            // A null value is treated as an empty string.
            s_ = s_ ?? string.Empty;
            if (type_ == typeof(string)) return s_;
            if (type_ == typeof(bool))
            {
                string v = s_.Trim().ToLowerInvariant();
                // Only "true" or "1", ignoring case and surrounding spaces, give true; anything
                // else gives false.
                return v == "true" || v == "1";
            }
            decimal d = SozokuUtility.StringToDecimal(s_);
            // Decimal columns keep the fraction, while other types are truncated toward zero
            // first, e.g. "12.7" becomes 12 and "-3.9" becomes -3. A ChangeType exception, such as
            // overflow, fails the whole import.
            return type_ == typeof(decimal) ? (object)d : Convert.ChangeType(Math.Truncate(d), type_);
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     データ受入：CSV ファイル（1 行目は財産リストの列名か見出し）の行を財産（SZAIRI1）に足す。
    ///     財産番号 C1 は続きの番号。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormUkeire : FormFileBase
    {
        public FormUkeire(DataManager dm_)
            : base(dm_, "データ受入", "財産リストに受け入れる CSV ファイル（1 行目は列名）を選んでください。",
                   new OpenFileDialog { Filter = "CSV ファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*" })
        {
        }

        protected override bool Exec(string path_)
        {
            try
            {
                List<string[]> lines = new List<string[]>();
                foreach (string line in ReadText(path_).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
                {
                    if (line.Trim().Length > 0) lines.Add(SplitCsv(line));
                }
                // A header plus at least one data row is required here, unlike the text import.
                if (lines.Count < 2) throw new InvalidDataException("no rows");
                string[] header = lines[0];
                lines.RemoveAt(0);
                // C1 is numbered, so any C1 column in the CSV is ignored.
                AppendRows(D.T.Tables["SZAIRI1"], header, lines, "C1");
                D.Modified = true;
                return true;
            }
            catch (Exception)
            {
                Message(D.MessageManKobetu, "SOZOKI902");
                return false;
            }
        }

        /// <summary>CSV の一行を値に分ける（"…" の中のカンマと "" を扱う）</summary>
        private static string[] SplitCsv(string line_)
        {
            List<string> result = new List<string>();
            StringBuilder sb = new StringBuilder();
            // quoted is true from an opening quote to its closing quote; commas in between are
            // kept as text.
            bool quoted = false;
            for (int i = 0; i < line_.Length; i++)
            {
                char c = line_[i];
                if (quoted)
                {
                    // Inside quotes, a doubled quote gives one literal quote and skips the second,
                    // e.g. "a ""b"", c" yields a "b", c.
                    if (c == '"' && i + 1 < line_.Length && line_[i + 1] == '"') { sb.Append('"'); i++; }
                    else if (c == '"') quoted = false;
                    else sb.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { result.Add(sb.ToString()); sb.Length = 0; }
                else sb.Append(c);
            }
            // The last field is always added, so an empty line gives one empty field and a
            // trailing comma gives a trailing empty field. Lines are split before parsing, so a
            // quoted value is never joined across lines.
            result.Add(sb.ToString());
            return result.ToArray();
        }
    }

    /// <summary>受入の確認（CRZ310・CRZ160 の受入の前）</summary>
    public class FormUkeireQuestion : FormFileBase
    {
        /// <summary>
        /// With no data manager and no dialog, only the question and the buttons show; OK uses the
        /// base Exec, so the caller just reads OK or Cancel.
        /// </summary>
        public FormUkeireQuestion()
            : base(null, "データ受入", "付表2の1の2の財産を受け入れます。\n今の明細は置き換わります。よろしいですか？", null)
        {
        }
    }
}
