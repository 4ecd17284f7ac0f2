/*
 * Shows the rows of one table in a read-only grid, one line per key, in VIEWIDX order. OK hands
 * the real table row to OnSelect. Groups collects rows matching IsFilter by IsKeyColumn, and
 * Reload binds a copy of each group's first row while keeping the originals in keyRows at matching
 * indices. AddRow, DeleteRow and MoveRow edit the table, renumber VIEWIDX where needed, mark the
 * data modified and reload, then reselect by key or index. Derived lists set the key column and
 * linked tables, add buttons and override InitRow and OnSelect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     一覧ダイアログの基本クラス。表の行（抽出条件・VIEWIDX 順）を読取専用・行選択の
    ///     グリッドに表示し、OK で選んだ行を OnSelect に渡す。キャンセルは何も返さない。
    ///     追加・削除・上へ・下へのボタンは派生クラスが AddButton で置き、行の操作は
    ///     AddRow / DeleteRow / MoveRow が行う。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormListBase : Form
    {
        /// <summary>
        /// DataManager given to the constructor; the listed table is looked up in it by name on
        /// each use.
        /// </summary>
        protected DataManager D;
        protected DataGridView grid;
        protected FlowLayoutPanel panelButtons;
        protected Button buttonOK;
        protected Button buttonCancel;
        /// <summary>「この帳票を作成する」（CheckMake を呼んだ一覧だけが持つ）</summary>
        protected CheckBox checkMake;

        /// <summary>一覧の表・抽出条件・並び順・行を識別するキー列</summary>
        protected string IsTable;
        /// <summary>
        /// An empty filter makes DataTable.Select return every row.
        /// </summary>
        protected string IsFilter = string.Empty;
        protected string IsSortColumn = "VIEWIDX";
        /// <summary>
        /// Derived lists may switch the key to C1 in their constructor; each lookup reads the field
        /// afresh.
        /// </summary>
        protected string IsKeyColumn = "C2";
        /// <summary>行のキーの画面が表示する他の表（行を消すとき、同じキーの行も消す）</summary>
        protected string[] IsLinkedTables = new string[0];

        /// <summary>表示する行：キーごとに表示順で最初の行（画面の表はキーに複数の行を持てる）</summary>
        private List<DataRow> keyRows = new List<DataRow>();
        private int startIndex;

        protected FormListBase(DataManager dm_, string table_, string filter_, int index_, string caption_)
        {
            D = dm_;
            IsTable = table_;
            IsFilter = filter_ ?? string.Empty;
            startIndex = index_;
            // The controls are built before the caption is set; the rows are loaded later, in
            // OnLoad.
            InitializeList();
            Text = caption_;
        }

        private void InitializeList()
        {
            SuspendLayout();
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // Double-clicking a data row acts as OK only while OK is enabled; header cells have
            // RowIndex -1 and are ignored.
            grid.CellDoubleClick += delegate (object s_, DataGridViewCellEventArgs e_) { if (e_.RowIndex >= 0 && buttonOK.Enabled) buttonOK.PerformClick(); };
            grid.SelectionChanged += delegate { OnSelectionChanged(); };

            panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 38;
            panelButtons.FlowDirection = FlowDirection.LeftToRight;
            panelButtons.Padding = new Padding(4);

            buttonOK = new Button();
            buttonOK.Text = "OK";
            // OK has no DialogResult of its own, so the dialog stays open unless ExecOK finds a
            // selected row.
            buttonOK.Click += delegate { ExecOK(); };
            buttonCancel = new Button();
            buttonCancel.Text = "キャンセル";
            buttonCancel.DialogResult = DialogResult.Cancel;
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);

            Controls.Add(grid);
            // Docking works in reverse z-order, so the bottom panel, added after the fill grid, is
            // docked first and the grid fills what remains.
            Controls.Add(panelButtons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(680, 400);
            ResumeLayout(false);
        }

        /// <summary>ボタンを OK・キャンセルの前に置く</summary>
        protected Button AddButton(string text_, EventHandler click_)
        {
            Button b = new Button();
            b.Text = text_;
            b.AutoSize = true;
            b.Click += click_;
            panelButtons.Controls.Add(b);
            // Keeps added buttons in the order they were added, ahead of OK and Cancel. The first
            // call moves the button to index 0 (count 3), the second to index 1 (count 4), and so
            // on.
            panelButtons.Controls.SetChildIndex(b, panelButtons.Controls.Count - 3);
            return b;
        }

        /// <summary>
        ///     「この帳票を作成する」を置く。checked_: 帳票の設定（IsWindowFormConfig）、
        ///     enabled_: 作成できる行があるか。切り替えると設定を保存し、OnMakeChanged を呼ぶ。
        /// </summary>
        protected void CheckMake(string id_, bool checked_, bool enabled_)
        {
            // Checked is set before the handler is attached, so the initial value is not saved
            // back.
            checkMake = new CheckBox();
            checkMake.Text = "この帳票を作成する";
            checkMake.AutoSize = true;
            checkMake.Dock = DockStyle.Top;
            checkMake.Padding = new Padding(6, 4, 0, 4);
            checkMake.Checked = checked_;
            checkMake.Enabled = enabled_;
            checkMake.CheckedChanged += delegate
            {
                CalculateCommon.IsWindowFormConfig(D, id_, checkMake.Checked);
                OnMakeChanged();
            };
            Controls.Add(checkMake);
        }

        protected virtual void OnMakeChanged()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Reload();
            // Loads the rows first; a start index outside the rows leaves the grid's default
            // selection.
            if (startIndex >= 0 && startIndex < grid.Rows.Count)
            {
                SelectIndex(startIndex);
            }
        }

        /// <summary>一覧の行（表示順）</summary>
        protected DataTable Table
        {
            get { return D.T.Tables[IsTable]; }
        }

        /// <summary>抽出条件の行をキーごとにまとめる（キーの順は最初の行の表示順）</summary>
        private List<List<DataRow>> Groups()
        {
            // Rows come sorted by VIEWIDX and are grouped by the boxed key value. Example: (key 2,
            // VIEWIDX 1), (key 1, 2), (key 2, 3) gives [key 2: two rows], [key 1: one row].
            List<List<DataRow>> groups = new List<List<DataRow>>();
            Dictionary<object, List<DataRow>> byKey = new Dictionary<object, List<DataRow>>();
            foreach (DataRow r in Table.Select(IsFilter, IsSortColumn))
            {
                List<DataRow> g;
                if (!byKey.TryGetValue(r[IsKeyColumn], out g))
                {
                    g = new List<DataRow>();
                    byKey.Add(r[IsKeyColumn], g);
                    groups.Add(g);
                }
                g.Add(r);
            }
            return groups;
        }

        /// <summary>表の行を読み直し、選んでいた行（キー）を選び直す</summary>
        protected void Reload()
        {
            DataRow before = SelectedRow;
            // The key is captured before the rebuild; a row that is no longer in its table yields
            // no key.
            object key = before != null && before.RowState != DataRowState.Detached ? before[IsKeyColumn] : null;
            keyRows = Groups().ConvertAll(g => g[0]);
            // Binds a copy holding only the first row of each key, so the grid rows line up with
            // keyRows.
            DataTable shown = Table.Clone();
            foreach (DataRow r in keyRows) shown.ImportRow(r);
            grid.DataSource = shown;
            foreach (DataGridViewColumn col in grid.Columns)
            {
                DataColumn dc = Table.Columns[col.DataPropertyName];
                // The column caption is used as the header when it differs from the column name.
                col.HeaderText = dc != null && dc.Caption != dc.ColumnName ? dc.Caption : col.DataPropertyName;
                col.Visible = col.DataPropertyName != "VIEWIDX";
                // Grid sorting is disabled so that grid row order keeps matching keyRows, which
                // SelectedRow and IsIndex rely on.
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            grid.AutoResizeColumns();
            if (key != null)
            {
                SelectKey(key);
            }
            // Called directly so that OK's enabled state follows the new rows even if no selection
            // event fires.
            OnSelectionChanged();
        }

        /// <summary>選択中の行（なければ null）</summary>
        protected DataRow SelectedRow
        {
            get
            {
                if (grid.CurrentRow == null || grid.CurrentRow.Index < 0 || grid.CurrentRow.Index >= keyRows.Count) return null;
                return keyRows[grid.CurrentRow.Index];
            }
        }

        /// <summary>選択中の行の番号。OK 後に FormMain が一覧の位置として保存する。</summary>
        public int IsIndex
        {
            // Returns 0 when no row is current, the same as the first row.
            get { return grid.CurrentRow == null ? 0 : grid.CurrentRow.Index; }
        }

        protected void SelectIndex(int index_)
        {
            if (index_ < 0 || index_ >= grid.Rows.Count) return;
            // The current cell must be visible, since setting CurrentCell to a hidden cell throws;
            // the hidden VIEWIDX column is therefore skipped.
            grid.CurrentCell = grid.Rows[index_].Cells[FirstVisibleColumn()];
            grid.Rows[index_].Selected = true;
        }

        protected void SelectKey(object key_)
        {
            for (int i = 0; i < keyRows.Count; i++)
            {
                if (Equals(keyRows[i][IsKeyColumn], key_))
                {
                    SelectIndex(i);
                    return;
                }
            }
        }

        private int FirstVisibleColumn()
        {
            foreach (DataGridViewColumn col in grid.Columns)
            {
                // Takes the first visible column by collection index, not by display order.
                if (col.Visible) return col.Index;
            }
            return 0;
        }

        protected virtual void OnSelectionChanged()
        {
            // OK is usable only while a real row is selected.
            buttonOK.Enabled = SelectedRow != null;
        }

        /// <summary>OK：選択行を OnSelect に渡して閉じる（行がなければ閉じない）</summary>
        private void ExecOK()
        {
            DataRow row = SelectedRow;
            if (row == null) return;
            OnSelect(row);
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>OK で選ばれた行のキーを保存する</summary>
        protected virtual void OnSelect(DataRow row_)
        {
        }

        /// <summary>列の値を int で読む（列がない・空なら 0）</summary>
        protected static int IntOf(DataRow row_, string column_)
        {
            // Reads through a string and TryParse, so "12" gives 12, while "1.5", "abc" or a
            // boolean give 0.
            if (row_ == null || !row_.Table.Columns.Contains(column_) || row_[column_] == DBNull.Value) return 0;
            int v;
            return int.TryParse(Convert.ToString(row_[column_]), out v) ? v : 0;
        }

        /// <summary>列の値を文字列で読む（列がなければ空）</summary>
        protected static string StrOf(DataRow row_, string column_)
        {
            if (row_ == null || !row_.Table.Columns.Contains(column_)) return string.Empty;
            // DBNull converts to an empty string.
            return Convert.ToString(row_[column_]);
        }

        /// <summary>抽出条件に合う行の列の最大値（行がなければ 0）</summary>
        protected int MaxOf(string column_)
        {
            // Starts at 0, so negative values are ignored and an empty table gives 0.
            int max = 0;
            foreach (DataRow r in Table.Select(IsFilter))
            {
                max = Math.Max(max, IntOf(r, column_));
            }
            return max;
        }

        /// <summary>行の削除を確かめる（メッセージがなければ確かめない）</summary>
        protected bool ConfirmDelete()
        {
            // Without a message manager the delete goes ahead unasked; otherwise only a "Yes" or
            // "OK" answer allows it.
            if (D.MessageManKobetu == null) return true;
            string ans = D.MessageManKobetu.MessageShow("SOZOKQ001");
            return ans == "Yes" || ans == "OK";
        }

        /// <summary>
        ///     行を末尾に追加する：キー列は最大値 + 1、VIEWIDX は最後、その他の列は既定値。
        ///     InitRow で派生クラスが値を足す。追加した行を選ぶ。
        /// </summary>
        protected DataRow AddRow()
        {
            // Columns still DBNull after NewRow get an empty string, or the default of their value
            // type, e.g. 0 or false.
            DataRow row = Table.NewRow();
            foreach (DataColumn col in Table.Columns)
            {
                if (row[col] == DBNull.Value)
                {
                    row[col] = col.DataType == typeof(string) ? (object)string.Empty : Activator.CreateInstance(col.DataType);
                }
            }
            // Example: keys 1 and 3 give a new key of 4; VIEWIDX one above the maximum puts the
            // row last. InitRow runs after both and may overwrite them.
            row[IsKeyColumn] = MaxOf(IsKeyColumn) + 1;
            row["VIEWIDX"] = MaxOf("VIEWIDX") + 1;
            InitRow(row);
            Table.Rows.Add(row);
            D.Modified = true;
            // The grid is rebuilt to show the new row, which is then selected by its key.
            Reload();
            SelectKey(row[IsKeyColumn]);
            return row;
        }

        protected virtual void InitRow(DataRow row_)
        {
        }

        /// <summary>行のキーの行をすべて表から（IsLinkedTables からも）除き、残りの VIEWIDX を 1 から振り直す</summary>
        protected void DeleteRow(DataRow row_)
        {
            // The grid position is captured first, so the row at the same position is selected
            // afterwards, clamped to the last row; with no rows left, SelectIndex ignores -1.
            int index = IsIndex;
            List<List<DataRow>> groups = Groups();
            // No group is found when the row does not match the filter; nothing is deleted then.
            List<DataRow> g = groups.Find(x => Equals(x[0][IsKeyColumn], row_[IsKeyColumn]));
            if (g == null) return;
            groups.Remove(g);
            foreach (string t in IsLinkedTables)
            {
                // Linked rows are matched by key column and value alone, e.g. "C2=3", regardless
                // of IsFilter.
                foreach (DataRow r in D.T.Tables[t].Select(IsKeyColumn + "=" + g[0][IsKeyColumn])) r.Table.Rows.Remove(r);
            }
            foreach (DataRow r in g) Table.Rows.Remove(r);
            // Only the remaining groups are renumbered, closing the gap left by the deletion.
            Renumber(groups);
            Reload();
            SelectIndex(Math.Min(index, grid.Rows.Count - 1));
        }

        /// <summary>行のキーを表示順で一つ上（dir_ = -1）か下（+1）のキーと入れ替える。端なら false。</summary>
        protected bool MoveRow(DataRow row_, int dir_)
        {
            List<List<DataRow>> groups = Groups();
            // Whole key groups are swapped. Example: A, B, C with B moved up (-1) gives i = 1, j =
            // 0 and the order B, A, C.
            int i = groups.FindIndex(x => Equals(x[0][IsKeyColumn], row_[IsKeyColumn]));
            int j = i + dir_;
            if (i < 0 || j < 0 || j >= groups.Count) return false;
            List<DataRow> g = groups[i];
            groups[i] = groups[j];
            groups[j] = g;
            Renumber(groups);
            Reload();
            SelectKey(row_[IsKeyColumn]);
            return true;
        }

        /// <summary>キーの順に、キーの中は今の順に VIEWIDX を 1 から振る</summary>
        private void Renumber(List<List<DataRow>> groups_)
        {
            // Numbers run across groups in list order: [key 2: two rows], [key 1: one row] gives
            // 1, 2, 3. Modified is set even when the numbers are unchanged.
            int n = 1;
            foreach (List<DataRow> g in groups_)
            {
                foreach (DataRow r in g) r["VIEWIDX"] = n++;
            }
            D.Modified = true;
        }
    }
}
