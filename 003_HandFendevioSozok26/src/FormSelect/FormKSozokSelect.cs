/*
 * Lists the people of the calculation table (or the decedent table for KZYUZO) by key C2 and lets
 * the user add, delete and reorder them. Before a delete it asks the main form to close dependent
 * screens; after a change it raises recalculation events. Deleting a person also reports which
 * flag columns are still set among the people who remain.
 */
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     計算対象者（KSOZK1 → KSOZK11）・被相続人（KZYUZO → KZYUZO1）の一覧。
    ///     追加・削除・上へ・下へで行を変え、FormMain が画面を閉じ再計算するイベントを出す。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormKSozokSelect : FormListBase
    {
        public delegate void Event_Hantei_FormClose(int Case_);
        public delegate void Event_Recalculation();
        public delegate void Event_Action(string IsID_);
        public delegate void Event_Before_Delete(string C32_, string C33_, string C34_);
        public delegate void Event_After_Delete(byte C27_, byte C39_, byte C40_, byte C41_, byte C42_, string C43_, string C44_, string C45_, string C46_, byte C47_, byte C49_);
        public delegate void Event_After_Delete_Zuzo();
        public delegate void Event_Before_UpDown(string IsID_);

        public event Event_Hantei_FormClose Exec_Hantei_FormClose;
        public event Event_Recalculation Exec_Recalculation;
        public event Event_Action Recalculation;
        public event Event_Before_Delete Before_Delete;
        public event Event_After_Delete After_Delete;
        public event Event_After_Delete_Zuzo After_Delete_Zuzo;
        public event Event_Before_UpDown Before_UpDown;

        private readonly string IsID;

        public int IsSelectC1 { get; private set; }
        public int IsSelectC2 { get; private set; }

        /// <summary>
        /// Only the ID "KZYUZO" selects the decedent table; any other ID uses the person table.
        /// </summary>
        public FormKSozokSelect(DataManager dm_, string id_, int index_, Form owner_)
            : base(dm_, id_ == "KZYUZO" ? "KZYUZO1" : "KSOZK11", string.Empty, index_,
                   id_ == "KZYUZO" ? "被相続人の選択" : "計算対象者の選択")
        {
            IsID = id_;
            Owner = owner_;
            // 人の添付書類の画面は人番号 C2 の行を表示する
            if (id_ != "KZYUZO") IsLinkedTables = new[] { "KZDIRS1", "KZTPS11", "KZTPS21", "KZDIRZ1", "KZTPZ11", "KZTPZ21" };
            AddButton("追加", delegate { ExecAdd(); });
            AddButton("削除", delegate { ExecDelete(); });
            AddButton("上へ", delegate { ExecMove(-1); });
            AddButton("下へ", delegate { ExecMove(1); });
        }

        protected override void OnSelect(DataRow row_)
        {
            // Stored only when OK picks a row; each value is 0 when the column is empty or not an
            // integer.
            IsSelectC1 = IntOf(row_, "C1");
            IsSelectC2 = IntOf(row_, "C2");
        }

        /// <summary>新しい人は区分 C1 = 1（0 は計算対象外の行）</summary>
        protected override void InitRow(DataRow row_)
        {
            row_["C1"] = 1;
        }

        private void ExecAdd()
        {
            // AddRow gives the new person key C2 = max + 1, and InitRow then sets C1 to 1.
            AddRow();
            if (Recalculation != null) Recalculation(IsID);
        }

        private void ExecDelete()
        {
            DataRow row = SelectedRow;
            if (row == null || !ConfirmDelete()) return;

            // 開いている画面を閉じてから行を消す
            if (Exec_Hantei_FormClose != null) Exec_Hantei_FormClose(IsID == "KZYUZO" ? 23 : 16);
            if (IsID == "KZYUZO")
            {
                DeleteRow(row);
                if (After_Delete_Zuzo != null) After_Delete_Zuzo();
            }
            else
            {
                // The string flags and the C32–C34 values are read before DeleteRow removes the
                // row.
                string c43 = StrOf(row, "C43"), c44 = StrOf(row, "C44"), c45 = StrOf(row, "C45"), c46 = StrOf(row, "C46");
                if (Before_Delete != null) Before_Delete(StrOf(row, "C32"), StrOf(row, "C33"), StrOf(row, "C34"));
                DeleteRow(row);
                // 数値のフラグは残った人の誰かが立てていれば 1、誰もいなければ 0（0 の画面は閉じる）。
                // 文字のフラグは消した人のもの。
                if (After_Delete != null)
                {
                    // Numeric flags are computed after the delete, over the rows that remain.
                    // Example: people with C27 = 1 and C27 = 0; deleting the first gives
                    // Any("C27") = 0.
                    After_Delete(Any("C27"), Any("C39"), Any("C40"), Any("C41"), Any("C42"),
                                 c43, c44, c45, c46, Any("C47"), Any("C49"));
                }
            }
            // Both recalculation events follow either branch.
            if (Recalculation != null) Recalculation(IsID);
            if (Exec_Recalculation != null) Exec_Recalculation();
        }

        /// <summary>残った行のどれかで列が 0 以外なら 1</summary>
        private byte Any(string column_)
        {
            // With an empty filter this scans every row of the table, not just the first row of
            // each key.
            foreach (DataRow r in Table.Select(IsFilter))
            {
                if (IntOf(r, column_) != 0) return 1;
            }
            return 0;
        }

        private void ExecMove(int dir_)
        {
            DataRow row = SelectedRow;
            if (row == null) return;
            // Before_UpDown is raised even when the row is already at the edge and nothing moves.
            if (Before_UpDown != null) Before_UpDown(IsID);
            if (MoveRow(row, dir_) && Recalculation != null) Recalculation(IsID);
        }
    }
}
