/*
 * Lets the user edit the acquirer rows of one asset. Setting IsC1 replaces the WZAKYO1 rows for
 * that asset number (C2) with copies of the matching SZAKYO1 rows in C5 order, then binds them
 * with NewRow so rows can be added and deleted. On OK, if anything changed, SZAKYO1 rows whose C5
 * no longer appears among the work rows are removed. Each work row is then copied onto the SZAKYO1
 * row with the same C5, or onto a new row. C5 is the only link between the two tables, so two work
 * rows with the same C5 end up on one SZAKYO1 row.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.FormSub;

namespace Hand.Fendevio.Sozok26.FormSelectSub
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     付表２の３の利用区分：財産 IsC1 の取得者の明細（SZAKYO1、C2 = 財産番号）を作業表 WZAKYO1 に
    ///     写して編集し、OK で SZAKYO1 に書き戻す（行番号 C5 で対応、消した行は消す）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormS11F23KubunSelect : FormSubEditBase
    {
        /// <summary>
        /// Asset number used by NewRow and OnOK; it is assigned only through the IsC1 setter.
        /// </summary>
        private int isC1;

        public FormS11F23KubunSelect(DataManager D)
            : base(D)
        {
        }

        /// <summary>財産番号。設定すると明細を作業表に写して表示する。</summary>
        public int IsC1
        {
            get { return isC1; }
            set
            {
                isC1 = value;
                string where = "C2=" + value.ToString();
                DataTable work = D.T.Tables["WZAKYO1"];
                // Clearing the asset's work rows first means a second assignment of the same
                // number does not double them.
                foreach (DataRow r in work.Select(where)) work.Rows.Remove(r);
                foreach (DataRow s in D.T.Tables["SZAKYO1"].Select(where, "C5"))
                {
                    DataRow w = work.NewRow();
                    // Only columns present in both tables are copied; other work columns keep
                    // their defaults.
                    CopyCommon(s, w);
                    work.Rows.Add(w);
                }
                // C2 and C5 are read-only so the key that pairs rows in OnOK cannot be edited;
                // passing NewRow turns on adding and deleting.
                SettingWork("WZAKYO1", where, "C5", null, NewRow, "C2", "C5");
            }
        }

        private void NewRow(DataRow row_)
        {
            row_["C2"] = isC1;
            // CalculateDefault.Next is given the whole work table, not only the rows filtered by
            // C2.
            row_["C5"] = CalculateDefault.Next(row_.Table, "C5");
        }

        /// <summary>同じ名前の列の値を写す</summary>
        private static void CopyCommon(DataRow from_, DataRow to_)
        {
            foreach (DataColumn c in to_.Table.Columns)
            {
                // Values are matched by column name, so the two tables may order their columns
                // differently.
                if (from_.Table.Columns.Contains(c.ColumnName)) to_[c] = from_[c.ColumnName];
            }
        }

        protected override bool OnOK()
        {
            // ExecOK sets IsChange from the editor just before calling OnOK; when nothing changed,
            // SZAKYO1 is left untouched.
            if (!IsChange) return true;
            string where = "C2=" + isC1.ToString();
            DataTable target = D.T.Tables["SZAKYO1"];
            DataRow[] work = D.T.Tables["WZAKYO1"].Select(where, "C5");
            // Removal pass: a SZAKYO1 row of this asset with no work row of the same C5 was
            // deleted in the editor.
            foreach (DataRow s in target.Select(where))
            {
                if (Array.Find(work, w => Equals(w["C5"], s["C5"])) == null) target.Rows.Remove(s);
            }
            foreach (DataRow w in work)
            {
                // For asset 7 and a work row with C5 = 3, the filter is "C2=7 AND C5=3", which
                // finds at most the paired SZAKYO1 row.
                DataRow[] found = target.Select(where + " AND C5=" + Convert.ToString(w["C5"]));
                DataRow s = found.Length > 0 ? found[0] : target.NewRow();
                CopyCommon(w, s);
                if (found.Length == 0)
                {
                    // A new SZAKYO1 row takes the next VIEWIDX of SZAKYO1, replacing any value
                    // copied from the work row; existing rows keep theirs.
                    s["VIEWIDX"] = CalculateDefault.Next(target, "VIEWIDX");
                    target.Rows.Add(s);
                }
            }
            return true;
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     特例農地等の選択（WSELTB1 の区分 4）。OK で変わっていれば IsChange（FormMain が
    ///     WSELTB1_TO_SZAKYO1_POST で書き込む）。「項目の編集」は ButtonChangeClick。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormS12000Select1 : FormSubEditBase
    {
        public FormS12000Select1(DataManager D)
            : base(D)
        {
            // Shows WSELTB1 rows with C1 = 4 in VIEWIDX order. No row initializer is passed, so
            // rows cannot be added or deleted. C1, C2, C3 and C5 are read-only, and the S12000S
            // prefix adds the list-edit button.
            SettingWork("WSELTB1", "C1=4", "VIEWIDX", "S12000S", null, "C1", "C2", "C3", "C5");
        }
    }
}
