/*
 * Base screens that show rows of a table in D.T in a grid bound through a DataView, so grid edits
 * land directly in the table's rows. SettingTable or SettingOwnTable must run first: until
 * IsGridTable is set, DBReDraw draws nothing. DBReDraw then builds a view filtered to the screen's
 * key and sorted by VIEWIDX, and builds the columns if there are none. With a TabControl host, the
 * data columns are split into pages of PageColumns, and a tab change clears the columns so the
 * next redraw rebuilds them. Bad input is left as a row error that GridHasError later reports, and
 * the NeedCheck subclasses use it before actions or before leaving.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using Infragistics.Win.UltraWinGrid;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     相続税の画面の基本クラス。レイアウトを持たない画面は、自分の表（ID + "1"）の
    ///     キーの行を ultraGrid1 に表示し、編集はそのまま T に書き戻す。
    ///     タブ・分割コントロールを持つ画面では、その中にグリッドを置き、タブは列のページになる。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozok : FormDataSelectBase
    {
        /// <summary>1ページ（タブ）に並べるデータ列の数</summary>
        private const int PageColumns = 8;

        /// <summary>画面の表の行を表示するグリッド</summary>
        public UltraGrid ultraGrid1;

        /// <summary>画面の表名（null ならグリッドを使わない）</summary>
        protected string IsGridTable;
        /// <summary>キー列名（null なら全行）</summary>
        protected string IsGridKey;
        /// <summary>キー以外の抽出条件</summary>
        protected string IsGridWhere = string.Empty;
        /// <summary>列のページ分けに使うタブ（null ならページなし）</summary>
        protected TabControl IsGridTabs;
        /// <summary>グリッドで行を足し・消しできるか（人の表のように一覧で行を管理する画面は false）</summary>
        protected bool IsGridRowEdit = true;

        /// <summary>
        /// Replaced on every DBReDraw and null until the first draw with a table set; GridRowCount,
        /// GridCurrentRow and GridAddRow read it.
        /// </summary>
        private DataView gridView;

        public FormMDIBaseSozok()
        {
            InitializeGrid();
        }

        public FormMDIBaseSozok(DataManager D)
            : base(D)
        {
            InitializeGrid();
        }

        private void InitializeGrid()
        {
            ultraGrid1 = new UltraGrid();
            ultraGrid1.Name = "ultraGrid1";
            ultraGrid1.Dock = DockStyle.Left;
            // Hidden until SettingTable places it and docks it to fill.
            ultraGrid1.Visible = false;
            // Columns come only from MakeGridColumns, which skips VIEWIDX and columns on other
            // pages.
            ultraGrid1.AutoGenerateColumns = false;
            ultraGrid1.RowHeadersWidth = 24;
            ultraGrid1.DataError += ultraGrid1_DataError;
            ultraGrid1.CellEndEdit += ultraGrid1_CellEndEdit;
            // GridAddRow supplies new rows, so they get the screen key and the next VIEWIDX.
            FormSub.WorkTableEditor.HookRowAdd(ultraGrid1, GridAddRow);
            // 左に寄せられたとき（FormMain が高 DPI で付け直す）も画面の幅いっぱいに表示する
            ultraGrid1.DockChanged += delegate
            {
                if (ultraGrid1.Dock == DockStyle.Left && ultraGrid1.Parent != null) ultraGrid1.Width = ultraGrid1.Parent.ClientSize.Width;
            };
            this.Controls.Add(ultraGrid1);
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     画面の表（table_ のうち keyField_ が IsKey の行、where_ で絞る）とグリッドの置き場所を
        ///     設定します。host_ が null ならフォーム、TabControl なら列のページ、SplitContainer なら
        ///     Panel1 に置く。keyField_ が null なら表の全行を表示する。
        /// </summary>
        /// ------------------------------------------------------------
        protected void SettingTable(string table_, string keyField_, int key_, string where_, Control host_)
        {
            IsGridTable = table_;
            IsGridKey = keyField_;
            IsGridWhere = where_ ?? string.Empty;
            IsKey = key_;

            if (host_ != null)
            {
                // The grid leaves the form; a SplitContainer takes it in Panel1 with Panel2
                // hidden, and a TabControl takes it on its first page below.
                this.Controls.Remove(ultraGrid1);
                host_.Dock = DockStyle.Fill;
                if (host_ is SplitContainer)
                {
                    (host_ as SplitContainer).Panel1.Controls.Add(ultraGrid1);
                    (host_ as SplitContainer).Panel2Collapsed = true;
                }
                this.Controls.Add(host_);
                host_.BringToFront();
            }
            // IsGridTabs stays null for any host that is not a TabControl, which turns off column
            // paging in MakeGridColumns and SelectedPage.
            IsGridTabs = host_ as TabControl;
            if (IsGridTabs != null)
            {
                IsGridTabs.TabPages.Clear();
                // The key is already stored in IsGridKey, so IsDataColumn leaves the key column
                // out of the page count.
                AddGridPages(table_);
                IsGridTabs.TabPages[0].Controls.Add(ultraGrid1);
                IsGridTabs.SelectedIndexChanged += delegate
                {
                    if (IsGridTabs.SelectedTab == null) return;
                    // The pending edit is committed while the grid still shows the old page's
                    // columns.
                    LeaveGridCell();
                    IsGridTabs.SelectedTab.Controls.Add(ultraGrid1);
                    // The Tag holds {table name, page number}.
                    IsGridTable = (string)((object[])IsGridTabs.SelectedTab.Tag)[0];
                    // Emptying the columns makes DBReDraw call MakeGridColumns for the new page's
                    // range.
                    ultraGrid1.Columns.Clear();
                    DBReDraw();
                    OnChangePageState(IsGridTabs.SelectedIndex, IsGridTabs.TabCount);
                    // メニューの状態はタブで変わる（総括表・取引相場のない株式）
                    if (MdiParent is FormMain) ((FormMain)MdiParent).ChangeMenuList(true);
                };
            }
            ultraGrid1.Dock = DockStyle.Fill;
            ultraGrid1.Visible = true;
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     前後の記録へ移動するキーリストを設定します（Table_S11F21 のコンストラクタと同じ手順）。
        /// </summary>
        /// ------------------------------------------------------------
        protected void SettingKeyList(string id_, string table_, string where_, string sort_, string field_)
        {
            IsId = id_;
            IsTableName = table_;
            IsWhere = where_;
            IsSort = sort_;
            IsFieldName = field_;

            // The base class's KeyListSetting and ChangeIndex_EnableButton run with the fields set
            // just above, in this order.
            KeyListSetting();
            ChangeIndex_EnableButton();
        }

        /// <summary>
        ///     画面 id_ の表 id_ + "1" の、keyField_ が key_ の行を表示し、一覧の表 listTable_（省略時は同じ表）の
        ///     keyField_ を一覧の順（VIEWIDX）に移動します。
        /// </summary>
        protected void SettingOwnTable(string id_, string keyField_, int key_, Control host_, string listTable_ = null)
        {
            // A null where_ becomes an empty filter in SettingTable.
            SettingTable(id_ + "1", keyField_, key_, null, host_);
            // Without a key column there is no record to move between, so no key list is built.
            if (keyField_ != null)
            {
                SettingKeyList(id_, listTable_ ?? id_ + "1", "", "VIEWIDX", keyField_);
            }
        }

        /// <summary>
        ///     表 table_ の、キーが同じ行をタブのページに足します。データ列（キー列・VIEWIDX 以外）は
        ///     PageColumns ずつのページに分ける（ページの Tag は {表名, 列のページ番号}）。
        /// </summary>
        protected void AddGridPages(string table_)
        {
            int count = 0;
            foreach (DataColumn col in D.T.Tables[table_].Columns)
            {
                if (IsDataColumn(col)) count++;
            }
            // This is ceiling division with at least one page: 17 data columns give (17 + 7) / 8 =
            // 3 pages, and 0 data columns still give 1.
            int pages = Math.Max(1, (count + PageColumns - 1) / PageColumns);
            for (int p = 0; p < pages; p++)
            {
                // Only multi-page tables get numbered titles, such as "T (2)".
                TabPage page = new TabPage(table_ + (pages > 1 ? " (" + (p + 1) + ")" : ""));
                page.Tag = new object[] { table_, p };
                IsGridTabs.TabPages.Add(page);
            }
        }

        private bool IsDataColumn(DataColumn col_)
        {
            return col_.ColumnName != IsGridKey && col_.ColumnName != "VIEWIDX";
        }

        /// <summary>選択中のタブの番号（タブのない画面では 0）</summary>
        protected int SelectedTab
        {
            // SelectedIndex is -1 when no tab is selected, and that maps to 0.
            get { return IsGridTabs == null ? 0 : Math.Max(0, IsGridTabs.SelectedIndex); }
        }

        /// <summary>選択中のタブの、表の列のページ番号</summary>
        private int SelectedPage
        {
            get { return IsGridTabs == null || IsGridTabs.SelectedTab == null ? 0 : (int)((object[])IsGridTabs.SelectedTab.Tag)[1]; }
        }

        /// <summary>グリッドの列：キー列（読取専用）と選択中ページのデータ列</summary>
        private void MakeGridColumns()
        {
            DataTable table = D.T.Tables[IsGridTable];
            ultraGrid1.Columns.Clear();
            int index = 0;
            foreach (DataColumn col in table.Columns)
            {
                bool data = IsDataColumn(col);
                if (col.ColumnName == "VIEWIDX") continue;
                // index counts only data columns, and only when there are tabs, because of
                // short-circuiting. On page 1 this shows data columns 8 to 15, while the key
                // column is shown on every page.
                if (data && IsGridTabs != null && index++ / PageColumns != SelectedPage) continue;

                DataGridViewColumn gc = col.DataType == typeof(bool)
                    ? (DataGridViewColumn)new DataGridViewCheckBoxColumn()
                    : new DataGridViewTextBoxColumn();
                gc.DataPropertyName = col.ColumnName;
                gc.Name = col.ColumnName;
                gc.HeaderText = col.Caption;
                // The key column is always read-only, and so is every column when the data is
                // read-only.
                gc.ReadOnly = !data || D.IsReadOnly;
                gc.SortMode = DataGridViewColumnSortMode.NotSortable;
                if (col.DataType == typeof(decimal) || col.DataType == typeof(int))
                {
                    gc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    // Decimals get thousands separators and up to two decimals, while ints keep
                    // their default text and are only right-aligned.
                    gc.DefaultCellStyle.Format = col.DataType == typeof(decimal) ? "#,##0.##" : "";
                }
                ultraGrid1.Columns.Add(gc);
            }
            // This recolours the read-only columns just created.
            TargetReflesh();
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     表のキーの行を読み直してグリッドに表示します。
        /// </summary>
        /// ------------------------------------------------------------
        public override void DBReDraw()
        {
            // The base redraw runs first, even for screens without a grid table.
            base.DBReDraw();
            if (IsGridTable == null || D == null) return;

            DataTable table = D.T.Tables[IsGridTable];
            if (table == null) return;

            string filter = IsGridWhere;
            if (IsGridKey != null)
            {
                // For where "A=1", key C1 and key value 3, the filter becomes "(A=1) AND C1=3";
                // with no where it is "C1=3".
                filter = (filter.Length == 0 ? "" : "(" + filter + ") AND ") + IsGridKey + "=" + GridKeyValue.ToString();
            }
            // CurrentRows leaves out deleted rows, so GridRowCount counts only live rows.
            gridView = new DataView(table, filter, table.Columns.Contains("VIEWIDX") ? "VIEWIDX" : "", DataViewRowState.CurrentRows);
            gridView.AllowNew = gridView.AllowDelete = IsGridRowEdit && !D.IsReadOnly;
            gridView.ListChanged += delegate (object s_, System.ComponentModel.ListChangedEventArgs e_)
            {
                // グリッドでの変更・追加・削除はそのまま T の行に入っているので、データを変更済みにする
                if (e_.ListChangedType != System.ComponentModel.ListChangedType.Reset) D.Modified = true;
            };

            // Columns survive redraws, such as record moves, and are rebuilt only after a tab
            // change empties them.
            if (ultraGrid1.Columns.Count == 0) MakeGridColumns();
            ultraGrid1.DataSource = gridView;
            ultraGrid1.AllowUserToDeleteRows = gridView.AllowDelete;
        }

        /// <summary>記録を移動した後はグリッドの最初の入力セルへ</summary>
        protected override void ChangeIndex_MoveFirstField()
        {
            if (IsGridTable != null) GridMoveFirst();
            else base.ChangeIndex_MoveFirstField();
        }

        /// <summary>入力できない列は計算項目の色で表示する</summary>
        protected override void TargetReflesh()
        {
            base.TargetReflesh();
            foreach (DataGridViewColumn c in ultraGrid1.Columns)
            {
                // Editable columns fall back to the grid's own default background.
                c.DefaultCellStyle.BackColor = c.ReadOnly ? ControlsManager.CalcColor(CalcColor) : ultraGrid1.DefaultCellStyle.BackColor;
            }
        }

        /// <summary>グリッドに表示する行のキー列の値（既定は IsKey）</summary>
        protected virtual int GridKeyValue
        {
            // Subclasses can override this to show rows whose key differs from IsKey; the filter,
            // new rows and the deactivate check all use it.
            get { return IsKey; }
        }

        /// <summary>グリッドの現在行（なければ null）</summary>
        protected DataRow GridCurrentRow
        {
            get
            {
                DataRowView v = ultraGrid1.CurrentRow == null ? null : ultraGrid1.CurrentRow.DataBoundItem as DataRowView;
                // With no current grid row, the first row of the view stands in.
                if (v == null && gridView != null && gridView.Count > 0) v = gridView[0];
                return v == null ? null : v.Row;
            }
        }

        /// <summary>グリッドの現在行の C1（行がなければ 0）</summary>
        protected int CurrentC1()
        {
            DataRow row = GridCurrentRow;
            // A missing row or a DBNull C1 gives 0. The row's table must have a C1 column.
            return row == null || row["C1"] is DBNull ? 0 : Convert.ToInt32(row["C1"]);
        }

        /// <summary>グリッドの行数</summary>
        protected int GridRowCount
        {
            get { return gridView == null ? 0 : gridView.Count; }
        }

        /// <summary>編集中のセルを確定し、行を表に書き戻します。</summary>
        protected void LeaveGridCell()
        {
            try
            {
                if (ultraGrid1.IsCurrentCellInEditMode)
                {
                    // The cell value goes to the row view first.
                    ultraGrid1.EndEdit();
                }
                if (gridView != null && ultraGrid1.BindingContext != null)
                {
                    // Then the row view is committed to the DataRow.
                    ultraGrid1.BindingContext[gridView].EndCurrentEdit();
                }
                if (Row != null && Row.Editor != null)
                {
                    // Last, the base screen's own editor leaves its cell.
                    Row.Editor.LeaveCell();
                }
            }
            catch { }
        }

        /// <summary>型に合わない入力の行があれば、その行を選んで知らせ（SOZOKI050）、true を返します。</summary>
        protected bool GridHasError()
        {
            foreach (DataGridViewRow r in ultraGrid1.Rows)
            {
                // Only the first row with an error is selected and reported.
                if (!string.IsNullOrEmpty(r.ErrorText))
                {
                    ultraGrid1.ClearSelection();
                    r.Selected = true;
                    // Without a message manager no message is shown, but true is still returned.
                    if (D.MessageManKobetu != null) D.MessageManKobetu.MessageShow("SOZOKI050");
                    return true;
                }
            }
            return false;
        }

        /// <summary>グリッドの行 row_ の最初の入力セルへ移動します。</summary>
        protected void GridMoveFirst(int row_ = 0)
        {
            foreach (DataGridViewColumn c in ultraGrid1.Columns)
            {
                // The first editable column is chosen. If row_ is past the last row, nothing
                // moves.
                if (!c.ReadOnly && ultraGrid1.Rows.Count > row_)
                {
                    ultraGrid1.CurrentCell = ultraGrid1.Rows[row_].Cells[c.Index];
                    ultraGrid1.Focus();
                    return;
                }
            }
        }

        private void ultraGrid1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // 型に合わない入力は表に書かず、行にエラーを残す（画面を離れるときに確認する）
            ultraGrid1.Rows[e.RowIndex].ErrorText = ultraGrid1.Columns[e.ColumnIndex].HeaderText + ": " + e.Exception.Message;
            // This suppresses the grid's default error dialog.
            e.ThrowException = false;
        }

        private void ultraGrid1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A successful edit of any cell clears the error for the whole row.
            ultraGrid1.Rows[e.RowIndex].ErrorText = string.Empty;
            // セルの編集が終われば行を表に書き戻す（保存・記録の移動・画面を閉じる前に値が T にある）
            if (gridView != null && ultraGrid1.BindingContext != null) ultraGrid1.BindingContext[gridView].EndCurrentEdit();
        }

        /// <summary>表に行を足し、その最初の入力セルへ移動します（行を足せない画面では false）。</summary>
        private bool GridAddRow()
        {
            // Refuses when there is no view yet, row editing is off for the screen, or the data is
            // read-only.
            if (gridView == null || !IsGridRowEdit || D.IsReadOnly) return false;
            // The pending edit is committed before a new row is added.
            LeaveGridCell();
            // 新しい行はこの画面のキーと、表の最後に続く表示順を持つ
            DataTable table = gridView.Table;
            DataRow row = table.NewRow();
            if (IsGridKey != null) row[IsGridKey] = GridKeyValue;
            if (table.Columns.Contains("VIEWIDX"))
            {
                // MAX runs over the whole table, not just the filtered rows. A maximum of 5 gives
                // 6, and an empty table (DBNull) gives 1.
                object max = table.Compute("MAX(VIEWIDX)", string.Empty);
                row["VIEWIDX"] = (max is DBNull ? 0 : Convert.ToInt32(max)) + 1;
            }
            table.Rows.Add(row);
            // The new row is assumed to be the grid's last row, since the view sorts by VIEWIDX
            // and its VIEWIDX is the largest.
            GridMoveFirst(ultraGrid1.Rows.Count - 1);
            return true;
        }

    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     人の一覧が変わったときに、選択肢（コンボ）の表示を作り直す画面の基本クラス。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozok5 : FormMDIBaseSozok
    {
        public FormMDIBaseSozok5() { }
        public FormMDIBaseSozok5(DataManager D) : base(D) { }

        /// <summary>一覧の変更後、表を読み直し、選択肢と表示を作り直します。</summary>
        public virtual void ChangeComboList()
        {
            // The rows are reloaded before ReDraw rebuilds the display.
            DBReDraw();
            ReDraw();
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     画面を離れるときに入力を確認する画面の基本クラス。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozokNeedCheck : FormMDIBaseSozok5
    {
        public FormMDIBaseSozokNeedCheck() { }
        public FormMDIBaseSozokNeedCheck(DataManager D) : base(D) { }

        /// <summary>1: 表示中の記録がなくなったので、閉じて開き直す（FormMain.MdiChildAfterCloseProc）</summary>
        public int IsHanteiFlg { get; set; }

        /// <summary>編集中のセルを確定します。</summary>
        public void LeaveCell()
        {
            LeaveGridCell();
        }

        /// <summary>操作の前の確認。true なら操作を取りやめる。</summary>
        public virtual Boolean IsNeedCheck()
        {
            return GridHasError();
        }

        /// <summary>画面を離れる前の確認。true なら画面に留まる。</summary>
        public virtual Boolean IsNeedCheck_Deactivate()
        {
            // The flag is set when neither the view nor the whole table, which Select searches
            // without IsGridWhere, has a row for the screen's key.
            if (IsGridKey != null && GridRowCount == 0 && D.T.Tables[IsGridTable].Select(IsGridKey + "=" + GridKeyValue.ToString()).Length == 0)
            {
                IsHanteiFlg = 1;
            }
            // The grid's row errors still decide whether the screen stays open.
            return GridHasError();
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     画面を離れるときに入力を確認する画面（離れるときの確認のみ）の基本クラス。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozokNeedCheck1 : FormMDIBaseSozok5
    {
        public FormMDIBaseSozokNeedCheck1(DataManager D) : base(D) { }

        /// <summary>編集中のセルを確定します。</summary>
        public void LeaveCell()
        {
            LeaveGridCell();
        }

        /// <summary>画面を離れる前の確認。true なら画面に留まる。</summary>
        public virtual Boolean IsNeedCheck_Deactivate()
        {
            return GridHasError();
        }
    }
}
