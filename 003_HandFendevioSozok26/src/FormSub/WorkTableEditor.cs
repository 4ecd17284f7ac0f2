/*
 * Grid that edits the rows of one DataTable matching a filter, through a DataView in the given
 * sort. Bind remembers those rows' values the first time after construction or Reset. IsChanged
 * compares the current rows with that snapshot position by position, and Restore replaces the
 * filtered rows with it. Rows are added through HookRowAdd's Down-arrow or double-click path and
 * deleted by removing them from the table, both only when a new-row initializer was bound. String
 * columns with a list under prefix_column become combo columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSub
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     作業表の行を編集するグリッド（サブフォーム共通）。抽出条件の行を並び順に表示し、
    ///     最初に結び付けたときの値を覚えておき、Restore で元に戻す（キャンセル）。
    ///     項目（リストプレフィックス + "_" + 列名）にリストがある文字列の列はコンボにする。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class WorkTableEditor : DataGridView
    {
        private DataManager dm;
        private DataTable table;
        private string filter, sort, listPrefix;
        private string[] readOnlyColumns;
        private Action<DataRow> initNewRow;
        /// <summary>
        /// Item arrays of the filtered rows in sort order at the first Bind; null means nothing is
        /// remembered yet.
        /// </summary>
        private List<object[]> snapshot;
        private DataView view;

        public WorkTableEditor()
        {
            Dock = DockStyle.Fill;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersWidth = 24;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            // Suppresses the exception DataGridView would raise for a value that does not fit the
            // cell's column.
            DataError += delegate (object s_, DataGridViewDataErrorEventArgs e_) { e_.ThrowException = false; };
            UserDeletingRow += WorkTableEditor_UserDeletingRow;
            HookRowAdd(this, AddRow);
        }

        /// <summary>
        ///     Mono の DataGridView は DataView に結び付けた新しい行（*）の入力で行を二重に作り、抽出条件の
        ///     ある表では落ちるので、その行は使わず、最後の行での↓キーか行の下の空き場所のダブルクリックで add_ に行を足させる。
        /// </summary>
        public static void HookRowAdd(DataGridView grid_, Func<bool> add_)
        {
            grid_.AllowUserToAddRows = false;
            grid_.KeyDown += delegate (object s_, KeyEventArgs e_)
            {
                // Down on the last row, or with no current row, adds a row. Handled takes AddRow's
                // result, so when adding is not allowed the key keeps its normal effect.
                if (e_.KeyCode == Keys.Down && (grid_.CurrentRow == null || grid_.CurrentRow.Index == grid_.Rows.Count - 1)) e_.Handled = add_();
            };
            grid_.MouseDoubleClick += delegate (object s_, MouseEventArgs e_)
            {
                // A hit type of None means no cell or header was clicked, such as the empty area
                // below the last row.
                if (grid_.HitTest(e_.X, e_.Y).Type == DataGridViewHitTestType.None) add_();
            };
        }

        /// <summary>行を足し（値は Table_TableNewRow が埋める）、その最初の入力セルへ移る。行を足せなければ false。</summary>
        private bool AddRow()
        {
            // Adding needs an initializer and a bound view; otherwise the caller sees false.
            if (initNewRow == null || view == null) return false;
            Commit();
            // NewRow raises TableNewRow, so Table_TableNewRow fills the row before Add. The row
            // shows in the view only if it matches the filter, which the initializer must ensure,
            // as NewRow in FormS11F23KubunSelect does by setting C2.
            table.Rows.Add(table.NewRow());
            foreach (DataGridViewColumn c in Columns)
            {
                // Moves to the first editable column of the last grid row, which is the new row
                // only when the sort places it last.
                if (!c.ReadOnly && Rows.Count > 0) { CurrentCell = Rows[Rows.Count - 1].Cells[c.Index]; break; }
            }
            return true;
        }

        /// <summary>
        ///     表の抽出条件の行を結び付ける。最初の呼び出しで元の値を覚える（Reset までそのまま）。
        ///     initNewRow_ が null でなければ行の追加・削除ができ、新しい行の値を埋める。
        /// </summary>
        public void Bind(DataManager dm_, DataTable table_, string filter_, string sort_, string listPrefix_, Action<DataRow> initNewRow_, params string[] readOnly_)
        {
            dm = dm_;
            // Detaches from the previous table so it no longer triggers this grid's initializer.
            if (table != null) table.TableNewRow -= Table_TableNewRow;
            table = table_;
            // A null filter becomes empty, which Select and DataView treat as "all rows".
            filter = filter_ ?? string.Empty;
            sort = sort_;
            listPrefix = listPrefix_;
            initNewRow = initNewRow_;
            readOnlyColumns = readOnly_ ?? new string[0];
            // The snapshot is taken only when none exists, so a later DBReDraw calling Bind again
            // keeps the original values that Cancel restores.
            if (snapshot == null)
            {
                snapshot = new List<object[]>();
                foreach (DataRow r in table.Select(filter, sort)) snapshot.Add((object[])r.ItemArray.Clone());
            }
            table.TableNewRow += Table_TableNewRow;
            // Deleting is tied to the initializer, matching AddRow.
            AllowUserToDeleteRows = initNewRow_ != null;
            Rebind();
        }

        /// <summary>元の値を捨てる（次の Bind で覚え直す）</summary>
        public void Reset()
        {
            snapshot = null;
        }

        /// <summary>列を作り直して表示し直す（リストの編集の後など）</summary>
        public void Rebind()
        {
            if (table == null) return;
            view = new DataView(table, filter, sort, DataViewRowState.CurrentRows);
            // The source is detached before the columns are rebuilt and attached again only after
            // every column exists; with AutoGenerateColumns off, only these columns appear.
            DataSource = null;
            Columns.Clear();
            foreach (DataColumn col in table.Columns)
            {
                // VIEWIDX is never shown; it only orders rows.
                if (col.ColumnName == "VIEWIDX") continue;
                DataGridViewColumn gc;
                string[] items = ListItems(col);
                if (items != null)
                {
                    DataGridViewComboBoxColumn cc = new DataGridViewComboBoxColumn();
                    cc.Items.AddRange(items);
                    // Values already in the rows are added to the items so a row holding a value
                    // missing from the list still displays it.
                    foreach (DataRowView rv in view)
                    {
                        string v = Convert.ToString(rv[col.ColumnName]);
                        if (!cc.Items.Contains(v)) cc.Items.Add(v);
                    }
                    cc.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
                    gc = cc;
                }
                else if (col.DataType == typeof(bool))
                {
                    gc = new DataGridViewCheckBoxColumn();
                }
                else
                {
                    gc = new DataGridViewTextBoxColumn();
                }
                gc.Name = col.ColumnName;
                gc.DataPropertyName = col.ColumnName;
                gc.HeaderText = col.Caption != col.ColumnName ? col.Caption : col.ColumnName;
                // Read-only columns are matched by exact column name.
                gc.ReadOnly = Array.IndexOf(readOnlyColumns, col.ColumnName) >= 0;
                // Header clicks do not re-sort, so the rows keep the view's order.
                gc.SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns.Add(gc);
            }
            DataSource = view;
            AutoResizeColumns();
        }

        /// <summary>列の項目のリストの表示文字列（リストがなければ null）</summary>
        private string[] ListItems(DataColumn col_)
        {
            // Lists apply only with a prefix and only to string columns; other columns return null
            // and become text or check boxes.
            if (listPrefix == null || col_.DataType != typeof(string)) return null;
            string[,] list = dm[FieldName(col_.ColumnName)].L[null];
            if (list == null || list.GetLength(0) == 0) return null;
            string[] items = new string[list.GetLength(0)];
            // The first entry of each list row becomes the item, with null turned into an empty
            // string.
            for (int i = 0; i < items.Length; i++) items[i] = list[i, 0] ?? string.Empty;
            return items;
        }

        /// <summary>列のリストの項目名</summary>
        public string FieldName(string column_)
        {
            return listPrefix + "_" + column_;
        }

        /// <summary>カーソルのある列の名前（なければ null）</summary>
        public string CurrentColumnName
        {
            // Returns the table column name bound to the cell, not the header text.
            get { return CurrentCell == null ? null : Columns[CurrentCell.ColumnIndex].DataPropertyName; }
        }

        /// <summary>表示中の行で列に入っている値（重複なし）</summary>
        public List<string> ValuesOf(string column_)
        {
            List<string> result = new List<string>();
            // Uses the filter but not the sort, skips empty strings, and keeps the order of first
            // appearance.
            foreach (DataRow r in table.Select(filter))
            {
                string v = Convert.ToString(r[column_]);
                if (v.Length > 0 && !result.Contains(v)) result.Add(v);
            }
            return result;
        }

        /// <summary>編集中のセルを確定する</summary>
        public void Commit()
        {
            if (view == null) return;
            // EndEdit closes the cell edit and EndCurrentEdit pushes it into the DataRow, so
            // Select and ItemArray see the new value.
            EndEdit();
            if (BindingContext != null) BindingContext[view].EndCurrentEdit();
        }

        /// <summary>覚えた値から変わったか</summary>
        public bool IsChanged
        {
            get
            {
                // With no snapshot taken, the table counts as unchanged.
                if (table == null || snapshot == null) return false;
                DataRow[] rows = table.Select(filter, sort);
                // A different count means rows were added or deleted.
                if (rows.Length != snapshot.Count) return true;
                for (int i = 0; i < rows.Length; i++)
                {
                    object[] now = rows[i].ItemArray;
                    for (int c = 0; c < now.Length; c++)
                    {
                        // Row i is compared with snapshot row i in sort order, so changing a sort
                        // column value that reorders rows also counts as a change.
                        if (!Equals(now[c], snapshot[i][c])) return true;
                    }
                }
                return false;
            }
        }

        /// <summary>抽出条件の行を覚えた値に戻す（変わっていなければ何もしない）</summary>
        public void Restore()
        {
            // An uncommitted cell edit is dropped first; if the rows still match the snapshot,
            // nothing is rebuilt.
            CancelEdit();
            if (!IsChanged) return;
            // The grid is detached before rows are removed and re-added.
            DataSource = null;
            foreach (DataRow r in table.Select(filter)) table.Rows.Remove(r);
            // The remembered values return as new DataRow objects, so references held to the old
            // rows no longer point into the table.
            foreach (object[] values in snapshot) table.Rows.Add((object[])values.Clone());
        }

        private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            if (initNewRow == null) return;
            foreach (DataColumn col in table.Columns)
            {
                // DBNull cells get defaults: an empty string for string columns, since Activator
                // cannot build a string, and the zero value for value types, such as 0 for int and
                // false for bool.
                if (e.Row[col] == DBNull.Value)
                    e.Row[col] = col.DataType == typeof(string) ? (object)string.Empty : Activator.CreateInstance(col.DataType);
            }
            // The initializer runs after the defaults and can overwrite them.
            initNewRow(e.Row);
        }

        /// <summary>削除は行を表から除く（Deleted の状態で残さない）</summary>
        private void WorkTableEditor_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid's own delete is cancelled and the row is removed from the table instead.
            // The row then leaves Select at once, so IsChanged sees the shorter count.
            e.Cancel = true;
            DataRowView rv = e.Row.DataBoundItem as DataRowView;
            // A pending new row, or an item that is not a DataRowView, is left alone.
            if (rv == null || rv.IsNew) return;
            table.Rows.Remove(rv.Row);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes so the table does not keep calling into a disposed grid.
            if (disposing && table != null) table.TableNewRow -= Table_TableNewRow;
            base.Dispose(disposing);
        }
    }
}
