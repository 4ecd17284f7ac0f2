/*
 * Moves the rows of ISANBU1 between the data set and tab-separated text files whose first line
 * holds the column names. The import reads the file with the shared ReadText and splits each
 * non-blank line on tabs. It passes the header and the value rows to AppendRows, after copying the
 * table so that a failure can put the old rows back. The export writes every column except
 * VIEWIDX, in VIEWIDX order, as UTF-8 with a byte order mark, which is the layout the import reads
 * back. On failure both show the message SOZOKI902 and return false, so the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     テキスト受入（ISANBU）：タブ区切りのテキスト（1 行目は列名、FormTextOut が書く形）の行を
    ///     ISANBU1 に足す。「今の行を置き換える」なら先に今の行を消す。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormTextIN : FormFileBase
    {
        /// <summary>
        /// When this box is checked, Exec empties ISANBU1 before appending, so the file's rows
        /// replace the current ones.
        /// </summary>
        private readonly CheckBox checkReplace;

        public FormTextIN(DataManager dm_)
            : base(dm_, "テキスト受入", "受け入れるテキストファイル（タブ区切り、1 行目は列名）を選んでください。",
                   new OpenFileDialog { Filter = "テキスト ファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*" })
        {
            checkReplace = new CheckBox();
            checkReplace.Text = "今の行を置き換える";
            checkReplace.AutoSize = true;
            checkReplace.Location = new System.Drawing.Point(12, 94);
            Controls.Add(checkReplace);
        }

        protected override bool Exec(string path_)
        {
            try
            {
                List<string[]> lines = new List<string[]>();
                // Splitting on both CRLF and LF reads files with either line ending;
                // whitespace-only lines are dropped.
                foreach (string line in ReadText(path_).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
                {
                    if (line.Trim().Length > 0) lines.Add(line.Split('\t'));
                }
                // A file with only a header passes this check, and AppendRows then adds nothing;
                // it still throws if no header cell matches a column.
                if (lines.Count < 1) throw new InvalidDataException("empty");
                string[] header = lines[0];
                lines.RemoveAt(0);
                DataTable table = D.T.Tables["ISANBU1"];
                // The copy is taken before the clear, so the catch below can restore the rows
                // whether the failure came from the clear or partway through AppendRows.
                DataTable backup = table.Copy();
                try
                {
                    if (checkReplace.Checked) table.Rows.Clear();
                    AppendRows(table, header, lines, null);
                }
                catch
                {
                    table.Rows.Clear();
                    foreach (DataRow r in backup.Rows) table.ImportRow(r);
                    // Rethrowing sends control to the outer catch, which shows the message and
                    // returns false.
                    throw;
                }
                // Set only after the append succeeds.
                D.Modified = true;
                return true;
            }
            catch (Exception)
            {
                Message(D.MessageManKobetu, "SOZOKI902");
                return false;
            }
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     テキスト出力（ISANBU）：ISANBU1 の行を表示順にタブ区切りで書く（1 行目は列名、VIEWIDX は書かない）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormTextOut : FormFileBase
    {
        private readonly MessageManager messageMan;

        public FormTextOut(DataManager dm_, MessageManager messageManager_)
            : base(dm_, "テキスト出力", "出力するテキストファイルの名前を指定してください。",
                   new SaveFileDialog { Filter = "テキスト ファイル (*.txt)|*.txt|すべてのファイル (*.*)|*.*", DefaultExt = "txt" })
        {
            messageMan = messageManager_;
        }

        protected override bool Exec(string path_)
        {
            // A blank name returns false without a message, so the dialog stays open.
            if (path_.Trim().Length == 0) return false;
            DataTable table = D.T.Tables["ISANBU1"];
            List<DataColumn> cols = new List<DataColumn>();
            foreach (DataColumn c in table.Columns)
            {
                // VIEWIDX only orders the rows, so it is used for sorting and not written.
                if (c.ColumnName != "VIEWIDX") cols.Add(c);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Join("\t", cols.ConvertAll(c => c.ColumnName).ToArray())).Append("\r\n");
            foreach (DataRow r in table.Select(string.Empty, "VIEWIDX"))
            {
                // Inside each value, tabs and LF become spaces and CR is dropped, so every record
                // stays on one line with the header's column count, e.g. "a\r\nb" is written as "a
                // b".
                sb.Append(string.Join("\t", cols.ConvertAll(c => Convert.ToString(r[c]).Replace('\t', ' ').Replace("\r", "").Replace('\n', ' ')).ToArray())).Append("\r\n");
            }
            try
            {
                // UTF8Encoding(true) writes a BOM, which ReadText strips on import.
                File.WriteAllText(path_, sb.ToString(), new UTF8Encoding(true));
            }
            catch (Exception)
            {
                Message(messageMan, "SOZOKI902");
                return false;
            }
            // The success message is shown only after the write has not thrown.
            Message(messageMan, "SOZOKI901");
            return true;
        }
    }
}
