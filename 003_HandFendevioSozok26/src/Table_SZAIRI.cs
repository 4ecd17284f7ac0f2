/*
 * Shows SZAIRI1 in one tab per CalculateSZAIRI.FormType value, each tab holding a RowList built
 * column by column from the table. Only the 財産リスト tab is editable, and it shows all rows. The
 * other tabs show the rows matching FilterOf, ordered by VIEWIDX. Switching tabs or adding a first
 * row goes through DBReDraw, which refills only the selected tab's list. RowAdd numbers each new
 * row from the current maxima.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using Infragistics.Win.UltraWinTabControl;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     財産リスト: SZAIRI1 の行を、CalculateSZAIRI.FormType ごとのタブの RowList に表示する。
    ///     財産リストのタブは全行、他のタブはその帳票の対象の行（FilterOf）。明細は SZAIRI1 の列から作る。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class Table_SZAIRI : FormMDIBaseSozokNeedCheck
    {
        public UltraTabControl ultraTabControl1 = new UltraTabControl();

        public Table_SZAIRI(DataManager D)
            : base(D)
        {
            ultraTabControl1.Dock = DockStyle.Fill;
            // Enum.GetValues returns the values in numeric order, so tab order follows the enum
            // values. The Tag set below is what IsFormType reads back.
            foreach (CalculateSZAIRI.FormType type in Enum.GetValues(typeof(CalculateSZAIRI.FormType)))
            {
                TabPage page = new TabPage(type.ToString());
                page.Tag = type;
                page.AutoScroll = true;
                RowList list = MakeRowList(D, type == CalculateSZAIRI.FormType.財産リスト);
                if (type == CalculateSZAIRI.FormType.財産リスト)
                {
                    // 財産のないうちは行の挿入（入力中の明細行が要る）が使えないので、空き場所のクリックで最初の行を足す
                    list.MouseDown += delegate
                    {
                        // Acts only while the list is empty; once a row exists, a click here does
                        // nothing.
                        if (list.DataRows != null && list.DataRows.Length > 0) return;
                        RowAdd(0, "SZAIRI1", null);
                        // The redraw is needed because DataRows holds a Select snapshot that lacks
                        // the row just added.
                        DBReDraw();
                        list.MoveFirst();
                    };
                }
                page.Controls.Add(list);
                ultraTabControl1.TabPages.Add(page);
            }
            ultraTabControl1.SelectedIndexChanged += delegate
            {
                // The newly selected tab is refilled first, then state is updated and the new
                // index and tab count are reported.
                DBReDraw();
                StateChange();
                OnChangePageState(ultraTabControl1.SelectedIndex, ultraTabControl1.TabCount);
            };
            Controls.Add(ultraTabControl1);
            // A Fill control at the front of the z-order docks last, so the tabs take whatever
            // space the other docked controls leave.
            ultraTabControl1.BringToFront();
        }

        /// <summary>財産リスト以外のタブの行の条件（その帳票の対象の財産）</summary>
        private static string FilterOf(CalculateSZAIRI.FormType type_)
        {
            switch (type_)
            {
                // For example, 小規模宅地等 shows rows with C201=1. The empty default makes Select
                // return all rows.
                case CalculateSZAIRI.FormType.小規模宅地等: return "C201=1";
                case CalculateSZAIRI.FormType.特定計画山林: return "C401=1";
                default: return string.Empty;
            }
        }

        /// <summary>表の列（VIEWIDX 以外）を1行に並べた明細の RowList。選択肢（L）のある文字の列はコンボ。</summary>
        private static RowList MakeRowList(DataManager D, bool editable_)
        {
            DataTable table = D.T.Tables["SZAIRI1"];
            RowList list = new RowList();
            list.GridType = MeisaiType.標準;
            list.DesignRowCount = 10;
            list.AlternatingRowColor = System.Drawing.Color.WhiteSmoke;
            int x = 0;
            foreach (DataColumn col in table.Columns)
            {
                if (col.ColumnName == "VIEWIDX") continue;
                string field = "SZAIRI_D_1_" + col.ColumnName;
                // A bool column gives "B" and a non-string column such as an int C1 gives "N". A
                // string column whose field has list entries gives "C", and any other string
                // column gives "T".
                string kind = col.DataType == typeof(bool) ? "B" : col.DataType != typeof(string) ? "N" : D[field].L[null].GetLength(0) > 0 ? "C" : "T";
                // C1 is read-only on every tab because RowAdd assigns it.
                bool ro = !editable_ || col.ColumnName == "C1";
                list.MeisaiCells.Add(Cell.Parse(string.Format("{0};{1};0;68;22;{2};{3}", field, x, kind, ro ? 1 : 0)));
                list.MeisaiFixedCells.Add(FixedCell.Parse(string.Format("{0};0;68;34;{1}", x, col.Caption)));
                // Each column starts 70 further right, so five columns make the row 350 wide.
                x += 70;
            }
            list.HeaderWidth = list.FooterWidth = x;
            list.Width = x;
            // Sized for the rows present now plus one: with 3 rows, 34 + 22 × 4 + 40 = 162.
            list.Height = 34 + 22 * (table.Rows.Count + 1) + 40;
            return list;
        }

        /// <summary>選択中のタブの帳票の種類</summary>
        public CalculateSZAIRI.FormType IsFormType
        {
            get { return (CalculateSZAIRI.FormType)ultraTabControl1.SelectedTab.Tag; }
        }

        /// <summary>選択中のタブの RowList</summary>
        public RowList IsActiveRowList
        {
            get { return (RowList)ultraTabControl1.SelectedTab.Controls[0]; }
        }

        /// <summary>選択中のタブで入力中の行</summary>
        public int IsActiveCurrentRowNum
        {
            get { return IsActiveRowList.CurrentRowNum; }
        }

        /// <summary>行の挿入: 新しい財産の行（財産番号 C1 と表示順は最大 + 1）を財産リストに足します。</summary>
        public override void RowAdd(Int32 index_, String tableId_, String fieldNo_)
        {
            if (D.IsReadOnly || IsFormType != CalculateSZAIRI.FormType.財産リスト) return;
            DataTable t = D.T.Tables["SZAIRI1"];
            DataRow n = t.NewRow();
            foreach (string col in new string[] { "C1", "VIEWIDX" })
            {
                // MAX over an empty table is DBNull, so the first row gets 1; otherwise a maximum
                // of 7 gives 8. C1 and VIEWIDX are computed separately from their own maxima.
                object max = t.Compute("MAX(" + col + ")", string.Empty);
                n[col] = (max is DBNull ? 0 : Convert.ToInt32(max)) + 1;
            }
            t.Rows.Add(n);
            D.Modified = true;
        }

        /// <summary>選択中のタブの行を読み直して表示します。</summary>
        public override void DBReDraw()
        {
            RowList list = IsActiveRowList;
            list.DataRows = D.T.Tables["SZAIRI1"].Select(FilterOf(IsFormType), "VIEWIDX");
            // Math.Max keeps the list from shrinking; with 10 rows it grows to at least 34 + 22 ×
            // 11 + 40 = 316.
            list.Height = Math.Max(list.Height, 34 + 22 * (list.DataRows.Length + 1) + 40);
            list.Refresh();
        }
    }
}
