/*
 * Writes the edited work rows back into the real tables and keeps dependent tables in step. Post
 * applies add, change, delete and move operations from the single-row work tables built by
 * CalculateDefault, renumbering C21 and VIEWIDX where needed. S082A0_POST then rebuilds the three
 * appendix tables from the company list. WSELTB1_TO_SZAKYO1_POST turns the kind 4 selections on
 * the asset-selection work into C1 links on SZAKYO1 detail rows.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// ワークテーブルから本来の表への書き込み
    /// </summary>
    public static class CalculateDefaultToTable
    {
        /// <summary>
        /// 認定承継会社（S082A01）の更新。mode_ 0: ワーク行（WS082A01）を追加、1: C21_ の行をワーク行で変更、
        /// 2: 削除、3: 一つ上へ、4: 一つ下へ（並び順 VIEWIDX を隣の行と入れ替える）。
        /// 行は C21（会社番号）で、C20_ が 0 でなければ C20 も合わせて特定する。
        /// </summary>
        public static void S082A0_POST(DataManager dm_, int mode_, int C21_, int C20_)
        {
            // The appendix sync below runs after every mode, even when Post changed nothing.
            Post(dm_, "S082A01", "WS082A01", mode_, C21_, C20_);
            // 付表１～３（S082F11・F21・F31）：その付表の会社（一覧と同じ条件）ごとに C1=会社番号の行を置き、外れた会社の行を除く
            for (int i = 1; i <= 3; i++)
            {
                DataTable f = dm_.T.Tables["S082F" + i + "1"];
                // The table names come out as S082F11, S082F21 and S082F31. The filter picks
                // companies whose C57 names that appendix with a full-width digit and whose C11
                // and C21 are nonzero.
                DataRow[] firms = dm_.T.Tables["S082A01"].Select("C57='付表" + "１２３"[i - 1] + "' AND C11<>0 AND C21<>0");
                // Select returns an array, so removing rows while looping over it is allowed.
                // Matching uses Equals on the boxed values, so C21 and C1 must hold the same type
                // to match.
                foreach (DataRow r in f.Select())
                {
                    if (!Array.Exists(firms, a => Equals(a["C21"], r["C1"]))) f.Rows.Remove(r);
                }
                foreach (DataRow a in firms)
                {
                    // Companies that already have a row keep it untouched; only missing companies
                    // are appended, at the end.
                    if (f.Select("C1=" + a["C21"]).Length > 0) continue;
                    DataRow n = f.NewRow();
                    CalculateDefault.Set(n, "C1", a["C21"]);
                    CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(f, "VIEWIDX"));
                    f.Rows.Add(n);
                }
            }
        }

        /// <summary>認定医療法人（S085A01）の更新。mode_ は S082A0_POST と同じ。</summary>
        public static void S085A0_POST(DataManager dm_, int mode_, int C21_, int C20_)
        {
            Post(dm_, "S085A01", "WS085A01", mode_, C21_, C20_);
        }

        private static void Post(DataManager dm_, string table_, string work_, int mode_, int C21_, int C20_)
        {
            DataTable t = dm_.T.Tables[table_];
            // With C20_ 0 only C21 is matched, so a delete removes every row with that C21.
            string where = "C21=" + C21_.ToString() + (C20_ != 0 ? " AND C20=" + C20_.ToString() : string.Empty);
            DataRow[] targets = mode_ == 0 ? new DataRow[0] : t.Select(where);
            DataTable work = CalculateDefault.WorkTable(dm_, work_, table_);
            switch (mode_)
            {
                case 0:
                    if (work.Rows.Count == 0)
                    {
                        return;
                    }
                    // The work row's VIEWIDX is copied here but overwritten below.
                    DataRow n = t.NewRow();
                    CopyValues(work.Rows[0], n, false);
                    // 会社番号が空または使用済みなら次の番号にする。新しい行は最後に並べる。
                    int c21 = CalculateDefault.Int(n, "C21");
                    // The check runs before the row is added, so it never finds the new row
                    // itself; e.g. existing C21 1 and 2 with a work value of 2 gives 3.
                    if (c21 == 0 || t.Select("C21=" + c21.ToString()).Length > 0)
                    {
                        CalculateDefault.Set(n, "C21", CalculateDefault.Next(t, "C21"));
                    }
                    CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(t, "VIEWIDX"));
                    t.Rows.Add(n);
                    // Clearing the work after a successful post means a repeated call with mode 0
                    // or 1 does nothing.
                    work.Rows.Clear();
                    break;
                case 1:
                    if (work.Rows.Count == 0 || targets.Length == 0)
                    {
                        return;
                    }
                    // Passing true keeps the target's place in the list; only the first matching
                    // row is updated.
                    CopyValues(work.Rows[0], targets[0], true);
                    work.Rows.Clear();
                    break;
                case 2:
                    if (targets.Length == 0)
                    {
                        return;
                    }
                    foreach (DataRow r in targets)
                    {
                        t.Rows.Remove(r);
                    }
                    break;
                case 3:
                case 4:
                    // Move returns false for a row at the end, which returns here and leaves
                    // Modified untouched.
                    if (targets.Length == 0 || !Move(t, targets[0], mode_ == 3 ? -1 : 1))
                    {
                        return;
                    }
                    break;
                default:
                    // Unknown modes change nothing.
                    return;
            }
            dm_.Modified = true;
        }

        /// <summary>同じ名前の列の値を写す。keepOrder_ なら VIEWIDX は写さない。</summary>
        private static void CopyValues(DataRow from_, DataRow to_, bool keepOrder_)
        {
            foreach (DataColumn c in from_.Table.Columns)
            {
                // Columns missing in the target are skipped, and Set converts each value to the
                // target column's type.
                if ((keepOrder_ && c.ColumnName == "VIEWIDX") || !to_.Table.Columns.Contains(c.ColumnName))
                {
                    continue;
                }
                CalculateDefault.Set(to_, c.ColumnName, from_[c]);
            }
        }

        /// <summary>
        /// 行 row_ を並び順で step_（-1 上、1 下）の隣と入れ替える。先に VIEWIDX を 1, 2, 3… に振り直す。
        /// 端の行なら何もせず false。
        /// </summary>
        internal static bool Move(DataTable t_, DataRow row_, int step_)
        {
            // IndexOf compares row references, so row_ must be a row of t_ itself.
            DataRow[] rows = t_.Select(string.Empty, "VIEWIDX");
            int pos = Array.IndexOf(rows, row_);
            int other = pos + step_;
            // Edge moves and rows not found return before any renumbering, so a failed move writes
            // nothing.
            if (pos < 0 || other < 0 || other >= rows.Length)
            {
                return false;
            }
            // Renumbering first closes gaps and duplicates, so the swap gives neighbouring values;
            // e.g. VIEWIDX 2, 5, 9 with the middle row moving up becomes 1, 2, 3, and then the
            // first two swap to 2 and 1.
            for (int i = 0; i < rows.Length; i++)
            {
                if (CalculateDefault.Int(rows[i], "VIEWIDX") != i + 1)
                {
                    rows[i]["VIEWIDX"] = i + 1;
                }
            }
            rows[pos]["VIEWIDX"] = other + 1;
            rows[other]["VIEWIDX"] = pos + 1;
            return true;
        }

        /// <summary>
        /// 特例農地等の選択（WSELTB1 区分 4）を第12表 no_ に転記する：選択した財産の取得者明細（SZAKYO1）を
        /// C1=no_ にし（明細がなければ一行作る）、選択を外した財産の C1=no_ の明細は C1=0 に戻す。
        /// </summary>
        public static void WSELTB1_TO_SZAKYO1_POST(DataManager dm_, int no_)
        {
            DataTable kyo = dm_.T.Tables["SZAKYO1"];
            // Only kind 4 selection rows are handled.
            foreach (DataRow s in dm_.T.Tables["WSELTB1"].Select("C1=4"))
            {
                int asset = CalculateDefault.Int(s, "C3");
                bool selected = CalculateDefault.Bool(s, "C4");
                DataRow[] rows = kyo.Select("C2=" + asset.ToString());
                if (selected)
                {
                    // A selected asset without details gets one with row number 1 to hold the
                    // link.
                    if (rows.Length == 0)
                    {
                        DataRow n = kyo.NewRow();
                        CalculateDefault.Set(n, "C2", asset);
                        CalculateDefault.Set(n, "C5", 1);
                        CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(kyo, "VIEWIDX"));
                        kyo.Rows.Add(n);
                        rows = new DataRow[] { n };
                    }
                    // Every detail row of the asset is linked to no_, replacing any other table
                    // number it had.
                    foreach (DataRow r in rows)
                    {
                        CalculateDefault.Set(r, "C1", no_);
                    }
                }
                else
                {
                    foreach (DataRow r in rows)
                    {
                        // Unselected assets lose only links to this number; details linked to
                        // other numbers stay.
                        if (CalculateDefault.Int(r, "C1") == no_)
                        {
                            CalculateDefault.Set(r, "C1", 0);
                        }
                    }
                }
            }
            // Set even when no row changed.
            dm_.Modified = true;
        }
    }
}
