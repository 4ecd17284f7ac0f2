/*
 * Base form for data screens that host RowList controls over a shared DataManager. A RowList
 * reports entering a cell through RowListEntered, which records it as Row and raises the state
 * events, and reports a commit through RowListCommitted, which announces the save state and
 * redraws. StateChange works out the row, cell, combo, save and overwrite states from D and Row
 * and pushes them to listeners on activation and on entering a cell. Derived screens override the
 * redraw methods, the MovingCell and BeforeCalculate hooks and RowAdd; the defaults just refresh
 * every RowList in the control tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Lambda
{
    // MDI 子画面・サブ画面の基底。画面上の RowList の入力を取りまとめ、状態の変化をイベントでメイン画面へ知らせる。
    public class FormMDIBase : Form
    {
        public delegate void InvokeChangeState(bool state_);
        public delegate void InvokeChangeRowsEditState(RowEditState rowEditState_);
        public delegate void InvokeChangeCellEditState(bool editable_);
        public delegate void InvokeChangeSaveState(bool modified_);
        public delegate void InvokeChangePageState(int pageNo_, int pageCount_);

        // 上書きモードが変わった（Insert キー）
        public event InvokeChangeState ChangeOverWriteState;
        // 入力中のセルがコンボか
        public event InvokeChangeState ChangeSelectComboBox;
        // 行・列の編集操作の可否
        public event InvokeChangeRowsEditState ChangeRowEditState;
        // 入力中のセルが入力可能か
        public event InvokeChangeCellEditState ChangeCellEditState;
        // データが変更されているか（保存の可否）
        public event InvokeChangeSaveState ChangeSaveState;
        // ページ（タブ）の位置。ページを持つ画面が OnChangePageState で起こす。
        public event InvokeChangePageState ChangePageState;

        // 上書きモード（全画面共通）
        public static bool IsOverWrite { get; private set; }

        /// <summary>
        /// Backing field of CalcColor; each set repaints through TargetReflesh.
        /// </summary>
        private int calcColor;

        public FormMDIBase()
        {
            AutoScroll = true;
            KeyPreview = true;
            // A 1×1 label at the origin gives ControlScroll something to scroll into view.
            DummyScrollControl = new Label();
            DummyScrollControl.Name = "DummyScrollControl";
            DummyScrollControl.Size = new Size(1, 1);
            DummyScrollControl.Location = new Point(0, 0);
            Controls.Add(DummyScrollControl);
            // The form subscribes its own virtual handler, so an override of FormMDIBase_Activated
            // runs on every activation.
            Activated += FormMDIBase_Activated;
        }

        public FormMDIBase(DataManager D) : this()
        {
            this.D = D;
        }
        public DataManager D { get; set; }
        // 表示中の画面か（false の画面は離脱時の確認をしない）
        public bool IsShow { get; set; }
        // スクロール位置を先頭に戻すための目印
        public Control DummyScrollControl { get; private set; }
        public MessageManager MessageMan { get; set; }
        // ダイアログとして開いたときのメイン画面
        public Form DialogFormMainBase { get; set; }
        // 入力中の RowList
        public RowList Row { get; private set; }

        // 計算項目の色の番号（ControlsManager.CalcColors）
        public int CalcColor
        {
            get { return calcColor; }
            set
            {
                calcColor = value;
                TargetReflesh();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // 画面に置かれたエディタ用の入力欄（どこにも結び付いていないもの）は RowList が使うまで隠す
            foreach (Control c in Controls)
            {
                IInputCompo ic = c as IInputCompo;
                // An editor with neither a Cell nor a DataItem counts as a spare editor; only
                // direct children of the form are checked, not controls inside panels.
                if (ic != null && ic.Cell == null && ic.DataItem == null) c.Visible = false;
            }
            if (D != null)
            {
                // Without data nothing is drawn; base.OnLoad runs last, so Load handlers see the
                // drawn screen.
                DBReDraw();
                ReDraw();
            }
            base.OnLoad(e);
        }

        // スクロールを左上に戻す
        public void ControlScroll()
        {
            AutoScrollPosition = Point.Empty;
            ScrollControlIntoView(DummyScrollControl);
        }

        public void SetContextMenuStrip(ContextMenuStrip menu_)
        {
            ContextMenuStrip = menu_;
            foreach (RowList r in RowLists(this)) r.ContextMenuStrip = menu_;
        }

        // 画面上の RowList（入れ子も含む）
        protected static List<RowList> RowLists(Control parent_)
        {
            List<RowList> result = new List<RowList>();
            foreach (Control c in parent_.Controls)
            {
                // The search descends into every other container but not into a RowList itself.
                if (c is RowList) result.Add((RowList)c);
                else result.AddRange(RowLists(c));
            }
            return result;
        }
        // データを作り直して表示する（既定は表示し直すだけ）
        public virtual void DBReDraw()
        {
            TargetReflesh();
        }

        // 表示し直す
        public virtual void ReDraw()
        {
            TargetReflesh();
        }

        // 表示対象（既定は画面のすべての RowList）を表示し直す
        protected virtual void TargetReflesh()
        {
            foreach (RowList r in RowLists(this)) r.Refresh();
        }
        // 項目へ移動する（ヘッダ・フッタの項目、明細なら現在の行）
        public void MoveFieldNo(string fno_)
        {
            foreach (RowList r in RowLists(this))
            {
                // Sections are tried in header, footer, detail order; the first RowList and
                // section holding the field wins, and with no match nothing moves.
                foreach (RowList.Section s in new RowList.Section[] { r.header, r.footer, r.meisai })
                {
                    if (s.Cells.Exists(c => c.FieldName == fno_))
                    {
                        s.MoveFieldNo(fno_);
                        return;
                    }
                }
            }
        }

        // RowList の明細の項目へ移動する。firstRow_ なら先頭行、でなければ現在の行。
        public void MoveFieldNo(RowList row_, string fno_, bool firstRow_)
        {
            row_.meisai.MoveFieldNo(fno_, firstRow_ ? 0 : row_.CurrentRowNum);
        }

        // 入力中の項目名
        public string GetActiveFldNo()
        {
            return Row == null ? string.Empty : Row.CurrentFieldName;
        }

        // 明細の先頭行を入力中か
        public bool GetIsFirstRow()
        {
            return Row != null && Row.IsMeisaiActive && Row.CurrentRowNum == 0;
        }

        // セル移動のキーが押された。既定は RowList の既定の移動（画面がすでに別のセルへ移していれば移動しない）。
        public virtual void FormMDIBase_MovingCell(MoveEventArgs e_)
        {
            if (!e_.Handled && Row != null && Row.CurrentFieldName == e_.FNo && Row.CurrentRowNum == e_.RowNum)
            {
                Row.DefaultMove(e_);
            }
        }

        // セルに入った（sender はエディタ）。既定は状態イベントを起こす。
        public virtual void FormMDIBase_EnterCell(object sender)
        {
            StateChange();
        }

        // 入力値が書き込まれ、計算イベントの前。画面が行の補正をするためのもの（既定では何もしない）。
        public virtual void FormMDIBase_BeforeCalculate(CalcEventArgs e)
        {
        }

        internal void RowListEntered(RowList row_, IInputCompo editor_)
        {
            // Row is set before the hook runs, so an override of FormMDIBase_EnterCell already
            // sees the new cell through Row.
            Row = row_;
            FormMDIBase_EnterCell(editor_);
        }

        internal void RowListCommitted()
        {
            if (ChangeSaveState != null) ChangeSaveState(D != null && D.Modified);
            ReDraw();
        }

        internal static void ToggleOverWrite(FormMDIBase form_)
        {
            // The flag is static and shared by all forms, but only the form passed in is notified;
            // others report the new value on their next StateChange.
            IsOverWrite = !IsOverWrite;
            if (form_ != null && form_.ChangeOverWriteState != null) form_.ChangeOverWriteState(IsOverWrite);
        }
        public virtual void FormMDIBase_Activated(object sender, EventArgs e)
        {
            StateChange();
        }

        // 現在の状態をすべての状態イベントで知らせる
        public void StateChange()
        {
            bool writable = D != null && !D.IsReadOnly;
            Cell cell = Row == null ? null : Row.CurrentCell;
            // Row insertion is offered only when the data is writable and the detail section is
            // active; a read-only file turns off row and cell editing, while the combo, save and
            // overwrite states are still reported.
            if (ChangeRowEditState != null)
                ChangeRowEditState(writable && Row != null && Row.IsMeisaiActive ? RowEditState.行の挿入 : RowEditState.None);
            if (ChangeCellEditState != null) ChangeCellEditState(writable && cell != null && !cell.ReadOnly);
            // cell is non-null only when Row is, so Row is safe to read here.
            if (ChangeSelectComboBox != null) ChangeSelectComboBox(cell != null && Row.Editor is laComboBox);
            if (ChangeSaveState != null) ChangeSaveState(D != null && D.Modified);
            if (ChangeOverWriteState != null) ChangeOverWriteState(IsOverWrite);
        }

        protected void OnChangePageState(int pageNo_, int pageCount_)
        {
            if (ChangePageState != null) ChangePageState(pageNo_, pageCount_);
        }
        // 行の挿入（メニュー）: 入力中の明細行の位置で RowAdd を呼び、作り直して表示する
        public void RowInsert()
        {
            if (Row == null) return;
            // The editor is committed first so the copied row takes the current values; the two
            // redraws then show the new row.
            Row.CommitEditor();
            RowAdd(Row.CurrentRowNum, Row.TableName, GetActiveFldNo());
            DBReDraw();
            ReDraw();
        }

        // 行を追加する。既定: tableId_ のテーブルに、index_ の明細行から明細の入力列以外（キーなど）を写した行を足す。
        // 主キーの最後の数値列と VIEWIDX は最大値 + 1。
        public virtual void RowAdd(Int32 index_, String tableId_, String fieldNo_)
        {
            if (D == null || D.IsReadOnly || Row == null || !D.T.Tables.Contains(tableId_)) return;
            DataTable t = D.T.Tables[tableId_];
            // A missing or out-of-range source row leaves the new row with column defaults only.
            DataRow src = Row.DataRows != null && index_ >= 0 && index_ < Row.DataRows.Length ? Row.DataRows[index_] : null;
            List<string> inputs = Row.MeisaiColumns();
            DataRow n = t.NewRow();
            foreach (DataColumn c in t.Columns)
            {
                // Auto-increment columns and columns the detail edits are not copied, so the new
                // row shares keys and other fixed values but not the inputs.
                if (src != null && !c.AutoIncrement && !inputs.Contains(c.ColumnName)) n[c] = src[c];
            }
            List<DataColumn> next = new List<DataColumn>();
            // The maximum is over the whole table, e.g. key (ID, NO) with rows (1,1), (1,2),
            // (2,5): a row copied from ID 1 gets NO 6, not 3.
            if (t.PrimaryKey.Length > 0) next.Add(t.PrimaryKey[t.PrimaryKey.Length - 1]);
            if (t.Columns.Contains("VIEWIDX")) next.Add(t.Columns["VIEWIDX"]);
            foreach (DataColumn c in next)
            {
                // String and auto-increment columns are not numbered here.
                if (c.AutoIncrement || c.DataType == typeof(string)) continue;
                object max = t.Compute("MAX(" + c.ColumnName + ")", "");
                // An empty table yields DBNull, so numbering starts at 1; the sum is converted
                // back to the column's type.
                n[c] = Convert.ChangeType((max == DBNull.Value ? 0m : Convert.ToDecimal(max)) + 1, c.DataType);
            }
            t.Rows.Add(n);
            D.Modified = true;
        }
    }
}
