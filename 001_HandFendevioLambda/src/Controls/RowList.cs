/*
 * Draws a scrolling panel of labels for header cells, one set of detail cells per DataRow, and
 * footer cells. Each label's position comes from its section's origin plus the scroll offset, and
 * one text or combo editor is reused over whichever cell is selected. Setting a different DataRows
 * clears built, so the next Refresh or MoveTo rebuilds every label. Refresh then reloads texts
 * from DataManager fields or row columns. MoveTo commits the previous edit, then fills and places
 * the editor. CommitEditor writes the text back, raises the form's before-calculate hook and the
 * DataManager calculation, then refreshes. Movement keys go to the form or to DefaultMove, which
 * walks the Order list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    // ヘッダ・明細・フッタからなる入力表。ヘッダ・フッタのセルは DataManager の項目に、明細のセルは
    // DataRows の各行の列に結び付く。セルはラベルで表示し、入力はその上に置くエディタ
    // （laTextBox / laComboBox、画面に置かれた未使用のものがあればそれを使う）で行う。
    // 座標と文字列形式は Cell.cs の先頭を参照。
    public class RowList : Panel
    {
        // ヘッダ・明細・フッタの一つ
        public class Section
        {
            /// <summary>
            /// Used by MoveFieldNo to pass moves on to RowList.MoveTo.
            /// </summary>
            private readonly RowList owner;

            internal Section(RowList owner_, bool isMeisai_)
            {
                owner = owner_;
                IsMeisai = isMeisai_;
                Cells = new List<Cell>();
                FixedCells = new List<FixedCell>();
            }

            public bool IsMeisai { get; private set; }
            public List<Cell> Cells { get; private set; }
            public List<FixedCell> FixedCells { get; private set; }
            public DataRow[] DataRows { get; internal set; }

            public int RowsCount
            {
                // Header and footer count as a single row; the detail section has one row per
                // DataRow, or 0 when DataRows is null.
                get { return IsMeisai ? (DataRows == null ? 0 : DataRows.Length) : 1; }
            }

            // 項目へ移動する（明細では現在の行）
            public void MoveFieldNo(string fno_)
            {
                MoveFieldNo(fno_, IsMeisai ? owner.CurrentRowNum : -1);
            }

            // 項目の指定行へ移動する
            public void MoveFieldNo(string fno_, int row_)
            {
                // An unknown field name gives index -1, and MoveTo then does nothing.
                owner.MoveTo(this, Cells.FindIndex(c => c.FieldName == fno_), IsMeisai ? row_ : -1);
            }
        }

        // セル・固定文字のラベル（S が null なら固定文字）。文字が枠の高さを越えても描く。
        private class CellLabel : Label
        {
            /// <summary>
            /// S is null for fixed labels, which Refresh skips. Index points into S.Cells. Row is
            /// -1 for header and footer cells.
            /// </summary>
            public Section S;
            public int Index;
            public int Row;

            public CellLabel(Rectangle bounds_, ContentAlignment align_, ContextMenuStrip menu_)
            {
                AutoSize = false;
                Bounds = bounds_;
                TextAlign = align_;
                ContextMenuStrip = menu_;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(BackColor);
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, Width - 1, Height - 1);
                using (StringFormat f = new StringFormat(StringFormatFlags.NoClip))
                using (Brush b = new SolidBrush(ForeColor))
                {
                    f.Alignment = TextAlign == ContentAlignment.MiddleRight ? StringAlignment.Far
                        : TextAlign == ContentAlignment.MiddleLeft ? StringAlignment.Near : StringAlignment.Center;
                    f.LineAlignment = StringAlignment.Center;
                    // The drawing box is the larger of the label height and the measured text
                    // height, centred on the label. With NoClip, overflow spreads up and down.
                    // Example: a 20 px label whose text measures 32 px is drawn from y = -6.
                    float h = Math.Max(Height, e.Graphics.MeasureString(Text, Font, Width - 4, f).Height);
                    e.Graphics.DrawString(Text, Font, b, new RectangleF(2, (Height - h) / 2, Width - 4, h), f);
                }
            }
        }

        /// <summary>
        /// Every label now on the panel. Build owns them and disposes them before creating new
        /// ones.
        /// </summary>
        private readonly List<CellLabel> labels = new List<CellLabel>();
        /// <summary>
        /// False until the first Build, and set false again whenever DataRows changes.
        /// </summary>
        private bool built;
        /// <summary>
        /// Set while CommitEditor runs, so a commit started from the events and refresh it triggers
        /// returns at once.
        /// </summary>
        private bool committing;

        private Control editor;
        private Section editSection;
        /// <summary>
        /// editSection null means nothing is being edited; editIndex is then -1.
        /// </summary>
        private int editIndex = -1;

        public RowList()
        {
            header = new Section(this, false);
            meisai = new Section(this, true);
            footer = new Section(this, false);
            AutoScroll = true;
            AlternatingRowColor = Color.White;
            DesignRowCount = 1;
            DoubleBuffered = true;
        }
        public Color AlternatingRowColor { get; set; }
        // 行・列カーソル（この実装では描かない。画面はどれも表示しない設定）
        public int ColumnCursorHeight { get; set; }
        public int RowCursorWidth { get; set; }
        public bool ShowColumnCursor { get; set; }
        public bool ShowRowCursor { get; set; }
        public int DesignRowCount { get; set; }
        public int HeaderHeight { get; set; }
        public int HeaderWidth { get; set; }
        public int FooterHeight { get; set; }
        public int FooterWidth { get; set; }
        public MeisaiType GridType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Cell> HeaderCells { get { return header.Cells; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FixedCell> HeaderFixedCells { get { return header.FixedCells; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Cell> MeisaiCells { get { return meisai.Cells; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FixedCell> MeisaiFixedCells { get { return meisai.FixedCells; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<Cell> FooterCells { get { return footer.Cells; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<FixedCell> FooterFixedCells { get { return footer.FixedCells; } }

        public Section header { get; private set; }
        public Section meisai { get; private set; }
        public Section footer { get; private set; }

        // 明細の行（設定すると行が変わったときに作り直す）
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow[] DataRows
        {
            get { return meisai.DataRows; }
            set
            {
                DataRow[] old = meisai.DataRows;
                // Counts as unchanged when it is the same array, both are null, or the lengths
                // match and the loop finds the same row objects in order. Example: a new array
                // holding the same rows does not rebuild, but null followed by an empty array
                // does.
                bool same = old == value || (old != null && value != null && old.Length == value.Length);
                for (int i = 0; same && old != null && value != null && i < old.Length; i++)
                {
                    same = old[i] == value[i];
                }
                if (same) return;
                // The pending edit is committed while CurrentRowNum still points into the old
                // rows.
                CommitEditor();
                meisai.DataRows = value;
                built = false;
            }
        }

        public int CurrentRowNum { get; set; }

        // 画面のデータ
        private DataManager D
        {
            get
            {
                // Null when the panel is not on a FormMDIBase; header and footer then show empty
                // text and nothing is committed.
                FormMDIBase f = FindForm() as FormMDIBase;
                return f == null ? null : f.D;
            }
        }

        // 入力中のエディタ（入力中でなければ null）
        public IInputCompo Editor
        {
            get { return editSection == null ? null : editor as IInputCompo; }
        }

        public Cell CurrentCell
        {
            get { return editSection == null ? null : editSection.Cells[editIndex]; }
        }

        public string CurrentFieldName
        {
            get { return CurrentCell == null ? string.Empty : CurrentCell.FieldName; }
        }

        public bool IsMeisaiActive
        {
            get { return editSection == meisai; }
        }

        // 明細行のテーブル名（行がなければ空）
        public string TableName
        {
            get { return DataRows != null && DataRows.Length > 0 ? DataRows[0].Table.TableName : string.Empty; }
        }

        // 明細のセルが書き込む列名
        public List<string> MeisaiColumns()
        {
            return MeisaiCells.ConvertAll(c => c.ColumnName);
        }
        /// <summary>
        /// Detail rows start below the header and the detail heading band. Example: HeaderHeight
        /// 100 and fixed cells reaching y 20 and 40 give 140.
        /// </summary>
        private int RowsTop { get { return HeaderHeight + Bottom(MeisaiFixedCells.ConvertAll(c => c.Y + c.Height)); } }
        /// <summary>
        /// Kept at least 1 so row positions stay distinct even with no detail cells.
        /// </summary>
        private int RowHeight { get { return Math.Max(1, Bottom(MeisaiCells.ConvertAll(c => c.Y + c.Height))); } }
        private int FooterTop
        {
            get
            {
                // 標準 reserves DesignRowCount slots even with fewer rows. Example: RowsTop 140,
                // RowHeight 20, 3 rows, DesignRowCount 10 gives 340; with 連結A it gives 200.
                int slots = GridType == MeisaiType.標準 ? Math.Max(meisai.RowsCount, DesignRowCount) : meisai.RowsCount;
                return RowsTop + slots * RowHeight;
            }
        }

        /// <summary>
        /// Returns 0 for an empty list, so an empty band adds no height.
        /// </summary>
        private static int Bottom(List<int> values_)
        {
            int m = 0;
            foreach (int v in values_) m = Math.Max(m, v);
            return m;
        }

        private Rectangle CellBounds(Section s_, Cell c_, int row_)
        {
            Point o = s_ == header ? new Point(0, 0)
                : s_ == footer ? new Point(0, FooterTop)
                : new Point(0, RowsTop + row_ * RowHeight);
            // AutoScrollPosition is zero or negative once scrolled, so adding it turns layout
            // coordinates into current client coordinates.
            return new Rectangle(o.X + c_.X + AutoScrollPosition.X, o.Y + c_.Y + AutoScrollPosition.Y, c_.Width, c_.Height);
        }

        private void Build()
        {
            SuspendLayout();
            foreach (CellLabel l in labels)
            {
                Controls.Remove(l);
                l.Dispose();
            }
            labels.Clear();
            // Scrolling back to the origin first makes the fixed labels, which ignore the scroll
            // offset, line up with CellBounds.
            AutoScrollPosition = Point.Empty;
            AddFixed(HeaderFixedCells, 0, 0);
            AddFixed(MeisaiFixedCells, 0, HeaderHeight);
            AddFixed(FooterFixedCells, 0, FooterTop);
            AddCells(header, -1);
            for (int r = 0; r < meisai.RowsCount; r++) AddCells(meisai, r);
            AddCells(footer, -1);
            // The scroll extent covers the wider of header and footer and the right edge of every
            // detail cell, down to the bottom of the footer.
            int width = Math.Max(HeaderWidth, FooterWidth);
            foreach (Cell c in MeisaiCells) width = Math.Max(width, c.X + c.Width);
            AutoScrollMinSize = new Size(width, FooterTop + FooterHeight);
            built = true;
            // If rows were removed, the current row returns to 0 so it stays in range.
            if (CurrentRowNum >= meisai.RowsCount) CurrentRowNum = 0;
            // 作り直しても入力中のセルはそのまま（明細の行がなくなったら入力をやめる）
            if (editSection != null && editSection.IsMeisai && ((IInputCompo)editor).CurrentRecordNum >= meisai.RowsCount)
            {
                HideEditor();
            }
            else if (editSection != null)
            {
                editor.Bounds = CellBounds(editSection, CurrentCell, CurrentRowNum);
                editor.Text = DisplayText(editSection, CurrentCell, CurrentRowNum);
                editor.BringToFront();
            }
            ResumeLayout();
        }

        private void AddFixed(List<FixedCell> cells_, int x_, int y_)
        {
            foreach (FixedCell f in cells_)
            {
                CellLabel l = new CellLabel(new Rectangle(x_ + f.X, y_ + f.Y, f.Width, f.Height), ContentAlignment.MiddleCenter, ContextMenuStrip);
                l.Text = f.Text;
                l.BackColor = SystemColors.Control;
                labels.Add(l);
                Controls.Add(l);
            }
        }

        private void AddCells(Section s_, int row_)
        {
            for (int i = 0; i < s_.Cells.Count; i++)
            {
                // Numbers are right-aligned, check marks centred, and text and combo cells
                // left-aligned.
                CellLabel l = new CellLabel(CellBounds(s_, s_.Cells[i], row_), s_.Cells[i].Kind == CellKind.Number ? ContentAlignment.MiddleRight
                    : s_.Cells[i].Kind == CellKind.Check ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft, ContextMenuStrip);
                l.S = s_;
                l.Index = i;
                l.Row = row_;
                l.Click += Label_Click;
                labels.Add(l);
                Controls.Add(l);
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            // Existing labels and the editor keep the panel's context menu in step with it.
            foreach (CellLabel l in labels) l.ContextMenuStrip = ContextMenuStrip;
            if (editor != null) editor.ContextMenuStrip = ContextMenuStrip;
        }
        // 値を表示し直す
        public override void Refresh()
        {
            // A stale layout is rebuilt before any text is set.
            if (!built) Build();
            FormMDIBase f = FindForm() as FormMDIBase;
            // The colour index comes from the form's CalcColor, or 0 without a form.
            Color calc = ControlsManager.CalcColor(f == null ? 0 : f.CalcColor);
            foreach (CellLabel c in labels)
            {
                if (c.S == null) continue;
                Cell cell = c.S.Cells[c.Index];
                c.Text = DisplayText(c.S, cell, c.Row);
                // Read-only cells use the calculated colour. Odd detail rows use
                // AlternatingRowColor. Header and footer have row -1, and -1 % 2 is -1, so they
                // stay white.
                c.BackColor = cell.ReadOnly ? calc : (c.Row % 2 == 1 ? AlternatingRowColor : Color.White);
            }
            // A focused editor is left alone so text being typed is not overwritten.
            if (editSection != null && editor != null && !editor.Focused)
            {
                editor.Text = DisplayText(editSection, CurrentCell, CurrentRowNum);
            }
            base.Refresh();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // First display happens once the window handle exists.
            Refresh();
        }

        // セルの値（項目または行の列）
        private string RawValue(Section s_, Cell c_, int row_)
        {
            DataManager d = D;
            if (s_ != meisai)
            {
                // Header and footer values are read through the DataManager field's S.
                return d == null ? string.Empty : d[c_.FieldName].S;
            }
            if (row_ < 0 || row_ >= s_.RowsCount) return string.Empty;
            DataRow r = s_.DataRows[row_];
            // Deleted or detached rows and columns missing from the table show empty, because
            // reading a deleted row's values throws.
            if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached || !r.Table.Columns.Contains(c_.ColumnName)) return string.Empty;
            object v = r[c_.ColumnName];
            if (v == null || v == DBNull.Value) return string.Empty;
            // Dates use yyyy/MM/dd, and booleans become "true"/"false" so the check display and
            // ToColumnValue can read them.
            if (v is DateTime) return ((DateTime)v).ToString("yyyy/MM/dd");
            if (v is bool) return (bool)v ? "true" : "false";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private string DisplayText(Section s_, Cell c_, int row_)
        {
            string v = RawValue(s_, c_, row_);
            if (c_.Kind == CellKind.Check)
            {
                // "true", "True" and "1" show as checked; everything else, including empty, shows
                // unchecked.
                return v == "true" || v == "True" || v == "1" ? "■" : "□";
            }
            // Values that already contain a comma are shown as they are. Example: "1234567.50"
            // shows as "1,234,567.5", and "12.0" as "12".
            if (c_.Kind == CellKind.Number && v.Length > 0 && v.IndexOf(',') < 0)
            {
                decimal d;
                if (decimal.TryParse(v, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                {
                    return d.ToString("#,##0.##########", CultureInfo.InvariantCulture);
                }
            }
            return v;
        }

        private void Label_Click(object sender, EventArgs e)
        {
            CellLabel l = (CellLabel)sender;
            MoveTo(l.S, l.Index, l.Row);
            // Clicking a check cell toggles it straight after the editor moves there.
            if (l.S.Cells[l.Index].Kind == CellKind.Check) ToggleCheck();
        }

        // 最初の入力可能なセルへ移動する
        public void MoveFirst()
        {
            // Find returns a default Pos with a null S when no cell is editable, so nothing moves.
            Pos p = Order().Find(x => !x.S.Cells[x.I].ReadOnly);
            if (p.S != null) MoveTo(p.S, p.I, p.R);
        }

        // セルへ移動してエディタを置く
        internal void MoveTo(Section s_, int index_, int row_)
        {
            // An invalid cell index, or a detail row out of range, leaves the current edit
            // untouched.
            if (index_ < 0 || index_ >= s_.Cells.Count) return;
            if (s_.IsMeisai && (row_ < 0 || row_ >= s_.RowsCount)) return;
            // Commit comes first because it reads editSection and CurrentRowNum, which are
            // overwritten below.
            CommitEditor();
            if (!built) Refresh();
            Cell cell = s_.Cells[index_];
            DataManager d = D;
            Control ed = GetEditor(cell.Kind == CellKind.Combo);
            // Switching between text and combo cells hides the other editor.
            if (editor != null && editor != ed) editor.Visible = false;
            editor = ed;
            editSection = s_;
            editIndex = index_;
            if (s_.IsMeisai) CurrentRowNum = row_;
            IInputCompo ic = (IInputCompo)ed;
            ic.Cell = cell;
            // Detail cells have no DataItem; the editor is tied to them only through
            // CurrentRecordNum.
            ic.DataItem = s_.IsMeisai || d == null ? null : d[cell.FieldName];
            ic.CurrentRecordNum = s_.IsMeisai ? row_ : 0;
            ic.IsInput = true;
            // Check cells are read-only in the text box, so typing cannot change them; only click
            // or Space toggles them.
            bool readOnly = cell.ReadOnly || cell.Kind == CellKind.Check || d == null || d.IsReadOnly;
            laComboBox cb = ed as laComboBox;
            if (cb != null)
            {
                cb.Filling = true;
                cb.Items.Clear();
                // Combo candidates come from the first column of the field's L[null] list; with no
                // DataManager the list is empty.
                string[,] list = d == null ? new string[0, 2] : d[cell.FieldName].L[null];
                for (int i = 0; i < list.GetLength(0); i++) cb.Items.Add(list[i, 0] ?? string.Empty);
                cb.Filling = false;
            }
            else
            {
                ((TextBox)ed).ReadOnly = readOnly;
                ((TextBox)ed).TextAlign = cell.Kind == CellKind.Number ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
            ed.Text = DisplayText(s_, cell, row_);
            ed.Bounds = CellBounds(s_, cell, row_);
            ed.Font = Font;
            ed.ContextMenuStrip = ContextMenuStrip;
            ed.Visible = true;
            ed.BringToFront();
            ScrollControlIntoView(ed);
            // Bounds are set again because ScrollControlIntoView can change AutoScrollPosition,
            // which CellBounds includes.
            ed.Bounds = CellBounds(s_, cell, row_);
            // If Focus fails, the editor is made the form's ActiveControl instead; an
            // ArgumentException from that is ignored.
            if (!ed.Focus())
            {
                ContainerControl f = FindForm();
                try { if (f != null) f.ActiveControl = ed; } catch (ArgumentException) { }
            }
            // 入力は表示中の値を置き換える
            if (ed is TextBox) ((TextBox)ed).SelectAll();
            FormMDIBase form = FindForm() as FormMDIBase;
            if (form != null) form.RowListEntered(this, ic);
        }

        // エディタを得る。RowList 自身のもの、なければ画面に置かれた未使用のもの（Cell も DataItem もないもの）を
        // 引き取り、それもなければ作る。
        private Control GetEditor(bool combo_)
        {
            Type t = combo_ ? typeof(laComboBox) : typeof(laTextBox);
            Control found = null;
            foreach (Control c in Controls)
            {
                // An editor of this type already inside the panel is reused as it is, without a
                // second MouseClick handler.
                if (c.GetType() == t) return c;
            }
            if (Parent != null)
            {
                foreach (Control c in Parent.Controls)
                {
                    IInputCompo ic = c as IInputCompo;
                    // Only an editor on the parent with no Cell, no DataItem and IsInput false is
                    // taken over.
                    if (c.GetType() == t && ic.Cell == null && ic.DataItem == null && !ic.IsInput)
                    {
                        found = c;
                        break;
                    }
                }
            }
            if (found != null)
            {
                // The editor found is moved from the parent into this panel.
                Parent.Controls.Remove(found);
            }
            else
            {
                found = combo_ ? (Control)new laComboBox() : new laTextBox();
            }
            if (combo_) ((laComboBox)found).Owner = this;
            else
            {
                ((laTextBox)found).Owner = this;
                // Clicking a text editor toggles it when the current cell is a check cell;
                // ToggleCheck does nothing for other cells.
                found.MouseClick += (s, e) => ToggleCheck();
            }
            found.TabStop = false;
            Controls.Add(found);
            return found;
        }

        private void HideEditor()
        {
            if (editor != null)
            {
                editor.Visible = false;
                IInputCompo ic = (IInputCompo)editor;
                // Unbinding means the editor no longer reports a cell or data item; with
                // editSection null, Editor and CurrentCell also become null.
                ic.Cell = null;
                ic.DataItem = null;
            }
            editSection = null;
            editIndex = -1;
        }

        // エディタの値を項目または行に書き込み、計算前イベント・計算イベントを起こす
        internal void CommitEditor()
        {
            if (committing || editSection == null || editor == null) return;
            Cell cell = CurrentCell;
            DataManager d = D;
            // Read-only cells, a missing DataManager and read-only data are never written.
            if (cell.ReadOnly || d == null || d.IsReadOnly) return;
            string text = editor.Text;
            // The check symbol on screen is converted back to "true" or "false" before comparing.
            if (cell.Kind == CellKind.Check) text = text == "■" ? "true" : "false";
            string old = RawValue(editSection, cell, CurrentRowNum);
            if (cell.Kind == CellKind.Number)
            {
                // Commas are ignored in the comparison. Example: "1,000" over a stored "1000" is
                // unchanged, so nothing is committed.
                text = text.Replace(",", "").Trim();
                old = old.Replace(",", "");
            }
            if (text == old) return;
            committing = true;
            try
            {
                DataRow row = null;
                if (editSection.IsMeisai)
                {
                    row = DataRows[CurrentRowNum];
                    // The commit is skipped when the row's table has no such column.
                    if (!row.Table.Columns.Contains(cell.ColumnName)) return;
                    DataColumn col = row.Table.Columns[cell.ColumnName];
                    try
                    {
                        row[col] = ToColumnValue(text, col.DataType);
                    }
                    catch (Exception)
                    {
                        // A value the column rejects, such as bad text or an overflow, puts the
                        // stored value back in the editor and skips calculation.
                        editor.Text = DisplayText(editSection, cell, CurrentRowNum);
                        return;
                    }
                    // Detail writes go straight into the DataRow, so the data is marked modified
                    // here.
                    d.Modified = true;
                }
                else
                {
                    bool invoke = d.InvokeEvent;
                    d.InvokeEvent = false;
                    // InvokeEvent is off during the set and restored even if it throws; the
                    // calculation is raised explicitly below instead.
                    try { d[cell.FieldName].S = text; }
                    finally { d.InvokeEvent = invoke; }
                }
                // The row is -1 for header and footer cells.
                CalcEventArgs e = new CalcEventArgs(cell.FieldName, row, editSection.IsMeisai ? CurrentRowNum : -1, false);
                FormMDIBase form = FindForm() as FormMDIBase;
                if (form != null) form.FormMDIBase_BeforeCalculate(e);
                d.InvokeCalculate(e);
                // Without a form, the panel redraws itself.
                if (form != null) form.RowListCommitted(); else Refresh();
            }
            finally
            {
                committing = false;
            }
        }

        private static object ToColumnValue(string text_, Type type_)
        {
            if (type_ == typeof(string)) return text_;
            // Empty text stores DBNull for every non-string column.
            if (text_.Length == 0) return DBNull.Value;
            if (type_ == typeof(bool)) return text_ == "true" || text_ == "1";
            // Dates are parsed with the current culture, not the invariant one.
            if (type_ == typeof(DateTime)) return DateTime.Parse(text_, CultureInfo.CurrentCulture);
            // Check values written to numeric columns become 1 or 0.
            if (text_ == "true" || text_ == "false") text_ = text_ == "true" ? "1" : "0";
            decimal v;
            if (!decimal.TryParse(text_, NumberStyles.Number, CultureInfo.InvariantCulture, out v)) throw new FormatException(text_);
            // Example: "1,234" parses to 1234 and becomes Int32 1234. "12.5" into an Int32 column
            // rounds to even, giving 12.
            return Convert.ChangeType(v, type_, CultureInfo.InvariantCulture);
        }

        private void ToggleCheck()
        {
            if (editor == null || CurrentCell == null || CurrentCell.Kind != CellKind.Check) return;
            // Only the editor text flips here; CommitEditor stores it as "true" or "false".
            editor.Text = editor.Text == "■" ? "□" : "■";
            CommitEditor();
        }

        // エディタのキー。移動キーは画面の FormMDIBase_MovingCell（画面がなければ既定の移動）へ。
        internal void EditorKeyDown(KeyEventArgs e_)
        {
            if (CurrentCell == null) return;
            // Space toggles a check cell and is consumed.
            if (e_.KeyCode == Keys.Space && CurrentCell.Kind == CellKind.Check)
            {
                ToggleCheck();
                e_.Handled = true;
                return;
            }
            // Keys that InputKeys.IsMoveKey does not accept reach the editor as normal input.
            if (!InputKeys.IsMoveKey(e_.KeyData)) return;
            e_.Handled = true;
            e_.SuppressKeyPress = true;
            // The edit is committed before the move, so the move handler sees the stored value.
            CommitEditor();
            MoveEventArgs m = new MoveEventArgs(CurrentFieldName, e_, CurrentRowNum);
            FormMDIBase form = FindForm() as FormMDIBase;
            if (form != null) form.FormMDIBase_MovingCell(m); else DefaultMove(m);
        }

        private struct Pos
        {
            public Section S;
            public int I;
            /// <summary>
            /// R is the detail row, or -1 for header and footer.
            /// </summary>
            public int R;
        }

        // セルの入力順（ヘッダ、明細の各行、フッタ）
        private List<Pos> Order()
        {
            List<Pos> order = new List<Pos>();
            foreach (Section s in new Section[] { header, meisai, footer })
            {
                // Header and footer are visited once, each with R -1.
                for (int r = 0; r < (s.IsMeisai ? s.RowsCount : 1); r++)
                {
                    for (int i = 0; i < s.Cells.Count; i++)
                    {
                        Pos p;
                        p.S = s;
                        p.I = i;
                        p.R = s.IsMeisai ? r : -1;
                        order.Add(p);
                    }
                }
            }
            return order;
        }

        // 既定のセル移動。Tab / Enter は次（Shift で前）の入力可能なセル、上下は明細なら同じ列の上下の行、
        // それ以外は前後のセル。
        public void DefaultMove(MoveEventArgs e_)
        {
            if (editSection == null) return;
            Keys k = e_.KeyEventArgs.KeyCode;
            bool back = e_.KeyEventArgs.Shift;
            if (k == Keys.Up || k == Keys.Down)
            {
                // Up or Down within the detail rows moves to the same column in the neighbouring
                // row. At the first or last row, or outside the detail section, it falls through
                // to the previous or next cell in order.
                back = k == Keys.Up;
                int r = CurrentRowNum + (back ? -1 : 1);
                if (editSection.IsMeisai && r >= 0 && r < meisai.RowsCount)
                {
                    MoveTo(meisai, editIndex, r);
                    return;
                }
            }
            List<Pos> order = Order();
            // Header and footer entries match on R -1; detail entries must match the current row.
            // If nothing matches, cur is -1 and the loop does not run.
            int cur = order.FindIndex(p => p.S == editSection && p.I == editIndex && (p.R == -1 || p.R == CurrentRowNum));
            // Read-only cells are skipped. The walk stops at either end of the list without
            // wrapping around.
            for (int i = cur + (back ? -1 : 1); cur >= 0 && i >= 0 && i < order.Count; i += back ? -1 : 1)
            {
                if (!order[i].S.Cells[order[i].I].ReadOnly)
                {
                    MoveTo(order[i].S, order[i].I, order[i].R);
                    return;
                }
            }
        }
    }
}
