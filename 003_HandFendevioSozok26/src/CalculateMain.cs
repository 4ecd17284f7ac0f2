/*
 * Holds the recalculation state flags and derives totals from detail rows. On a full run,
 * Calculate refreshes the acquirer choice list and then totals every asset and every S11F231 row.
 * When a single SZAKYO1 row changes, it totals only that row's asset. ExecuteSZAIRI sums the
 * detail areas into SZAIRI1. ExecuteS11F23 calls it before reading the asset total, so it copies a
 * current value into S11F231. ExecuteUkeire rebuilds a receiving table from the flagged SZAIRI1
 * assets.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 再計算の状態と計算処理
    /// </summary>
    public static class CalculateMain
    {
        /// <summary>再計算の対象グループ（0 なし、1 基本情報、2 第9・10表、3 財産・付表、4 被相続人、5 評価）</summary>
        public static int IsCalculateGroup = 0;

        /// <summary>再計算のきっかけになった表の ID（"SZAIRI"、"S082A0" など）</summary>
        public static string IsCalculateDBName = string.Empty;

        /// <summary>第14表（S14000）の編集を再計算の対象にするか</summary>
        public static bool IsTargetTable = false;

        /// <summary>行の編集・削除があったか（再計算で戻す）</summary>
        public static bool IsEditDeleteHantei = false;

        /// <summary>
        /// DataManager の計算イベント（項目の書き込みと ForcedInvokeCalculate）。
        /// 全計算なら取得者の選択肢（相続人）を作り直し、全財産と全ての一の宅地等を計算する。
        /// 取得者明細（SZAKYO1）の行の変更ならその財産を計算する。
        /// </summary>
        public static void Calculate(DataManager dm_, CalcEventArgs e_)
        {
            // A null argument does nothing.
            if (e_ != null && e_.IsAll)
            {
                SetSozokuList(dm_);
                foreach (DataRow z in dm_.T.Tables["SZAIRI1"].Select(string.Empty))
                {
                    ExecuteSZAIRI(dm_, CalculateDefault.Int(z, "C1"));
                }
                foreach (DataRow r in dm_.T.Tables["S11F231"].Select(string.Empty))
                {
                    // Called once per S11F231 row, using that row's C233 value.
                    ExecuteS11F23(dm_, CalculateDefault.Int(r, "C233"));
                }
            }
            else if (e_ != null && e_.Row != null && e_.Row.Table.TableName == "SZAKYO1")
            {
                // The asset is taken from the detail row's C2.
                ExecuteSZAIRI(dm_, CalculateDefault.Int(e_.Row, "C2"));
            }
        }

        /// <summary>取得者の項目（SZAKYO_D_1_C111）の選択肢：計算対象者（KSOZK11）の氏名（C3）と人番号（C2）</summary>
        public const string 取得者項目 = "SZAKYO_D_1_C111";

        private static void SetSozokuList(DataManager dm_)
        {
            // People with number 0 are left out. The list is in VIEWIDX then person-number order
            // and is an empty array, not null, when nobody qualifies.
            DataRow[] persons = dm_.T.Tables["KSOZK11"].Select("C2<>0", "VIEWIDX, C2");
            string[,] list = new string[persons.Length, 2];
            for (int i = 0; i < persons.Length; i++)
            {
                list[i, 0] = Convert.ToString(persons[i]["C3"]);
                list[i, 1] = Convert.ToString(persons[i]["C2"]);
            }
            dm_.ListSource[取得者項目] = list;
        }

        /// <summary>
        /// 財産 C1_ の計算：取得者明細（SZAKYO1、C2=C1_）があれば、その面積の列 C214・C216 の合計を
        /// 財産（SZAIRI1）の同じ列（付表2の1の2 のフッタの合計）にする。
        /// </summary>
        public static void ExecuteSZAIRI(DataManager dm_, int C1_)
        {
            DataRow[] rows = dm_.T.Tables["SZAIRI1"].Select("C1=" + C1_.ToString());
            if (rows.Length == 0)
            {
                return;
            }
            DataRow[] kyo = dm_.T.Tables["SZAKYO1"].Select("C2=" + C1_.ToString());
            // Without details the asset's totals are left as they are rather than reset to 0.
            if (kyo.Length == 0)
            {
                return;
            }
            foreach (string col in new string[] { "C214", "C216" })
            {
                decimal sum = 0m;
                // e.g. two details with C214 100.5 and 49.5 give 150.
                foreach (DataRow k in kyo)
                {
                    sum += CalculateDefault.Dec(k, col);
                }
                // Written only when it differs, so an unchanged total is not written to the row.
                if (CalculateDefault.Dec(rows[0], col) != sum)
                {
                    CalculateDefault.Set(rows[0], col, sum);
                }
            }
        }

        /// <summary>
        /// 一の宅地等の行 C233_ の計算：その財産を計算し（ExecuteSZAIRI）、財産の取得面積の合計（SZAIRI1.C214）を
        /// 行の面積（S11F231.C235）にする。
        /// </summary>
        public static void ExecuteS11F23(DataManager dm_, int C233_)
        {
            DataTable t = dm_.T.Tables["S11F231"];
            // Tables without a C233 column are skipped.
            if (!t.Columns.Contains("C233"))
            {
                return;
            }
            foreach (DataRow r in t.Select("C233=" + C233_.ToString()))
            {
                int asset = CalculateDefault.Int(r, "C1");
                ExecuteSZAIRI(dm_, asset);
                DataRow[] z = dm_.T.Tables["SZAIRI1"].Select("C1=" + asset.ToString());
                // An asset missing from SZAIRI1 gives an area of 0.
                decimal area = z.Length > 0 ? CalculateDefault.Dec(z[0], "C214") : 0m;
                if (CalculateDefault.Dec(r, "C235") != area)
                {
                    CalculateDefault.Set(r, "C235", area);
                }
            }
        }

        /// <summary>
        /// 受入（CRZ310・CRZ160）：画面 id_ の表（id_ + "1"）の C1=code_ の行を、付表2の1の2 の財産
        /// （SZAIRI1.C201=1、番号 C211 順）一件ごとの行（C2 行番号、C3 財産番号、C4 財産の表示）で置き換える。
        /// </summary>
        public static void ExecuteUkeire(DataManager dm_, string id_, int code_)
        {
            // The table name is the screen ID plus "1", e.g. CRZ310 becomes CRZ3101.
            DataTable t = dm_.T.Tables[id_ + "1"];
            foreach (DataRow r in t.Select("C1=" + code_.ToString()))
            {
                // Old rows for this code are removed first, so receiving again replaces rather
                // than duplicates.
                t.Rows.Remove(r);
            }
            int no = 0;
            // Only assets flagged C201=1 are taken, ordered by their number C211, and C2 restarts
            // at 1 on each call.
            foreach (DataRow z in dm_.T.Tables["SZAIRI1"].Select("C201=1", "C211"))
            {
                DataRow n = t.NewRow();
                CalculateDefault.Set(n, "C1", code_);
                CalculateDefault.Set(n, "C2", ++no);
                CalculateDefault.Set(n, "C3", CalculateDefault.Int(z, "C1"));
                CalculateDefault.Set(n, "C4", CalculateDefault.ZaisanText(z));
                CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(t, "VIEWIDX"));
                t.Rows.Add(n);
            }
            // Set even when no rows were written.
            dm_.Modified = true;
        }
    }
}
