/*
 * Builds the work tables that edit screens use, on top of small DataRow helpers that the other
 * calculation classes share. Set, Int, Bool and Dec read and write columns by name and quietly
 * skip a missing column, Next hands out max+1 numbers, and WorkTable creates a work table on
 * demand from its source table's columns. The company and medical-corporation screens get either a
 * copy of an existing row or a fresh row in a single-row work table. The asset-selection screen
 * gets one WSELTB1 row per SZAIRI1 asset, with its starting selection derived by ZaisanNo.
 * F11MakeDefultData seeds SZAKYO1 detail rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 初期データとワークテーブルの作成
    /// </summary>
    public static class CalculateDefault
    {
        #region 表の共通処理
        /// <summary>列があれば値を入れる（列の型に変換する）。</summary>
        internal static void Set(DataRow row_, string col_, object value_)
        {
            // A missing column is ignored, so the same call works on tables whose schemas differ.
            DataColumn col = row_.Table.Columns[col_];
            if (col == null)
            {
                return;
            }
            // Null and DBNull both fall back to the column's default, which for DBD columns is 0,
            // 0m, false or an empty string depending on type.
            if (value_ == null || value_ == DBNull.Value)
            {
                row_[col] = col.DefaultValue;
                return;
            }
            // String columns take the value's text form; other columns go through
            // Convert.ChangeType, so a value that can't be converted, such as text in an int
            // column, throws.
            row_[col] = col.DataType == typeof(string) ? Convert.ToString(value_) : Convert.ChangeType(value_, col.DataType);
        }

        /// <summary>列の値を int で読む（列がない・DBNull・数値でなければ 0）。</summary>
        internal static int Int(DataRow row_, string col_)
        {
            if (!row_.Table.Columns.Contains(col_) || row_[col_] == DBNull.Value)
            {
                return 0;
            }
            int i;
            // Parses the text form, so a decimal such as 2.5 or a bool value gives 0 rather than a
            // rounded or converted number.
            return int.TryParse(Convert.ToString(row_[col_]), out i) ? i : 0;
        }

        /// <summary>列の値を bool で読む（true / 1 なら true）。</summary>
        internal static bool Bool(DataRow row_, string col_)
        {
            if (!row_.Table.Columns.Contains(col_))
            {
                return false;
            }
            // Convert.ToString turns DBNull into an empty string, so DBNull reads as false; a bool
            // column's True lowers to "true".
            string v = Convert.ToString(row_[col_]).Trim().ToLowerInvariant();
            return v == "true" || v == "1";
        }

        /// <summary>列の値を decimal で読む。</summary>
        internal static decimal Dec(DataRow row_, string col_)
        {
            if (!row_.Table.Columns.Contains(col_) || row_[col_] == DBNull.Value)
            {
                return 0m;
            }
            return Shared.Sozoku.SozokuUtility.StringToDecimal(Convert.ToString(row_[col_]));
        }

        /// <summary>列の最大値 + 1（行がなければ 1）。</summary>
        internal static int Next(DataTable table_, string col_)
        {
            int max = 0;
            foreach (DataRow r in table_.Rows)
            {
                // Rows marked Deleted are skipped because reading their values throws; e.g. live
                // C21 values 1, 2 and 5 give 6, and an empty table gives 1.
                if (r.RowState != DataRowState.Deleted)
                {
                    max = Math.Max(max, Int(r, col_));
                }
            }
            return max + 1;
        }

        /// <summary>
        /// ワークテーブル name_ を返す。DBD にない時は元の表 source_ と同じ列で作る。
        /// </summary>
        internal static DataTable WorkTable(DataManager dm_, string name_, string source_)
        {
            // Created only once: Clone copies the columns and their defaults but no rows, and the
            // new table stays in the DataSet for later calls.
            if (!dm_.T.Tables.Contains(name_))
            {
                DataTable t = dm_.T.Tables[source_].Clone();
                t.TableName = name_;
                dm_.T.Tables.Add(t);
            }
            return dm_.T.Tables[name_];
        }

        /// <summary>財産の表示文字列（種類・細目・所在場所）</summary>
        internal static string ZaisanText(DataRow szairi_)
        {
            List<string> parts = new List<string>();
            // Missing or blank columns are skipped, so C2 "宅地", C3 "" and C4 "自用地" give "宅地 自用地",
            // and an all-blank asset gives an empty string.
            foreach (string c in new string[] { "C2", "C3", "C4" })
            {
                if (szairi_.Table.Columns.Contains(c) && Convert.ToString(szairi_[c]).Trim() != string.Empty)
                {
                    parts.Add(Convert.ToString(szairi_[c]).Trim());
                }
            }
            return string.Join(" ", parts.ToArray());
        }
        #endregion

        #region 認定承継会社・認定医療法人
        /// <summary>
        /// 認定承継会社の登録画面が編集するワーク行（WS082A01）を作る。
        /// mode_ 0: 次の会社番号（C21）の新しい行、1: S082A01 の C21=C21_ の行の写し。
        /// </summary>
        public static void MakeWorkTable_S082A01(DataManager dm_, int mode_, int C21_)
        {
            MakeWork(dm_, "S082A01", "WS082A01", mode_, C21_);
        }

        /// <summary>認定医療法人の登録画面のワーク行（WS085A01）を作る。mode_ は MakeWorkTable_S082A01 と同じ。</summary>
        public static void MakeWorkTable_S085A01(DataManager dm_, int mode_, int C21_)
        {
            MakeWork(dm_, "S085A01", "WS085A01", mode_, C21_);
        }

        private static void MakeWork(DataManager dm_, string table_, string work_, int mode_, int C21_)
        {
            DataTable src = dm_.T.Tables[table_];
            DataTable work = WorkTable(dm_, work_, table_);
            // The work table is emptied each time, so it holds at most one row, and Post reads it
            // as Rows[0].
            work.Rows.Clear();
            DataRow w = work.NewRow();
            if (mode_ == 1)
            {
                // Copies the first row whose C21 matches; if none matches, the work table stays
                // empty and a later Post with mode 1 does nothing.
                DataRow[] rows = src.Select("C21=" + C21_.ToString());
                if (rows.Length == 0)
                {
                    return;
                }
                w.ItemArray = rows[0].ItemArray;
            }
            else
            {
                // Any mode other than 1 starts a fresh row numbered past the current maximum; e.g.
                // C21 values 1 and 3 give 4. The number is provisional, since Post checks it again
                // when adding.
                Set(w, "C21", Next(src, "C21"));
                Set(w, "VIEWIDX", Next(src, "VIEWIDX"));
            }
            work.Rows.Add(w);
        }
        #endregion

        #region 資産選択（WSELTB1）
        /// <summary>
        /// 資産選択画面のワーク（WSELTB1）を作る。財産（SZAIRI1）一件ごとに一行：
        /// C1 帳票区分（1 付表2の1の2、2 付表2の3、3 付表4、4 第12表）、C2 その財産が既に持つ番号（0 なし）、
        /// C3 財産番号、C4 選択、C5 財産の表示。
        /// 区分 4（特例農地）の no_ は第12表の番号で、その番号に転記済み（SZAKYO1.C1=no_）の財産を選択済みにする。
        /// </summary>
        public static void MakeWorkTable_WSELTB1(DataManager dm_, string id_, int no_, int kind_)
        {
            MakeSelect(dm_, kind_, no_, 0);
        }

        /// <summary>
        /// 一の宅地等の選択のやり直し用：財産 key_ が属する一の宅地等（S11F231.C232）の財産を選択済みにして WSELTB1 を作る。
        /// </summary>
        public static void MakeWorkTable_WSELTB1(DataManager dm_, int key_, int kind_)
        {
            // Only kind 2 has groups. For the other kinds the group stays 0 and no_ is 0, so kinds
            // 1, 3 and 5 select assets that already carry a number, and kind 4 selects none.
            int group = 0;
            if (kind_ == 2)
            {
                DataRow[] rows = dm_.T.Tables["S11F231"].Select("C1=" + key_.ToString());
                if (rows.Length > 0)
                {
                    // If the key asset has no S11F231 row, the group stays 0 and no asset starts
                    // selected.
                    group = Int(rows[0], "C232");
                }
            }
            MakeSelect(dm_, kind_, 0, group);
        }

        private static void MakeSelect(DataManager dm_, int kind_, int no_, int group_)
        {
            // WSELTB1 is looked up directly, not through WorkTable, so it has to be part of the
            // DataSet already.
            DataTable sel = dm_.T.Tables["WSELTB1"];
            sel.Rows.Clear();
            int idx = 0;
            // Assets are listed in VIEWIDX then C1 order, and the work rows get VIEWIDX 1, 2, 3…
            // in that order, independent of the assets' own VIEWIDX values.
            foreach (DataRow z in dm_.T.Tables["SZAIRI1"].Select(string.Empty, "VIEWIDX, C1"))
            {
                int asset = Int(z, "C1");
                int no = ZaisanNo(dm_, kind_, z, no_);
                bool selected;
                switch (kind_)
                {
                    case 2:
                        // For kind 2 only the assets in the chosen asset's group start selected;
                        // assets in other groups show their group number in C2 but stay
                        // unselected.
                        selected = group_ != 0 && no == group_;
                        break;
                    default:
                        selected = no != 0;
                        break;
                }
                DataRow r = sel.NewRow();
                Set(r, "VIEWIDX", ++idx);
                Set(r, "C1", kind_);
                Set(r, "C2", no);
                Set(r, "C3", asset);
                Set(r, "C4", selected);
                Set(r, "C5", ZaisanText(z));
                sel.Rows.Add(r);
            }
        }

        /// <summary>財産 z_ が区分 kind_ で既に持つ番号（0 ならなし）</summary>
        internal static int ZaisanNo(DataManager dm_, int kind_, DataRow z_, int no_)
        {
            int asset = Int(z_, "C1");
            switch (kind_)
            {
                case 1:
                    // Kinds 1 and 3 read the asset's own flag and number columns; the number
                    // counts only when the flag is exactly 1.
                    return Int(z_, "C201") == 1 ? Int(z_, "C211") : 0;
                case 3:
                    return Int(z_, "C401") == 1 ? Int(z_, "C411") : 0;
                case 2:
                    // Kind 2 reports the group (C232) of the first S11F231 row for the asset.
                    DataRow[] rows = dm_.T.Tables["S11F231"].Select("C1=" + asset.ToString());
                    return rows.Length > 0 ? Int(rows[0], "C232") : 0;
                case 4:
                    // Kind 4 answers only for a given table number: it returns no_ when a detail
                    // row links this asset to it, so with no_ 0 every asset gets 0.
                    return no_ != 0 && dm_.T.Tables["SZAKYO1"].Select("C2=" + asset.ToString() + " AND C1=" + no_.ToString()).Length > 0 ? no_ : 0;
                case ConvertUkeire.KubunS084F:
                    DataTable s084 = dm_.T.Tables["S084F11"];
                    // Kind 5 returns 1 as a presence marker, not a row number, and 0 when S084F11
                    // has no C3 column.
                    return s084.Columns.Contains("C3") && s084.Select("C3=" + asset.ToString()).Length > 0 ? 1 : 0;
            }
            // Unknown kinds give 0.
            return 0;
        }

        /// <summary>資産選択のワーク（WSELTB1）を空にする。</summary>
        public static void WSELTB1_Clear(DataManager dm_)
        {
            dm_.T.Tables["WSELTB1"].Rows.Clear();
        }

        /// <summary>一の宅地等の利用区分のワーク（WZAKYO1）を空にする。</summary>
        public static void Clear_WZAKYO1(DataManager dm_)
        {
            dm_.T.Tables["WZAKYO1"].Rows.Clear();
        }
        #endregion

        #region 付表2の1の2
        /// <summary>
        /// 財産 key_ の取得者の明細（SZAKYO1、C2=key_、C5 行番号）の初期データを作る。
        /// 明細が一行もなければ一行作り、add_ が true なら（相続人列追加）一行足す。
        /// </summary>
        public static void F11MakeDefultData(DataManager dm_, SozokCommonCls.ZaisanSelectFormType type_, int key_, bool add_)
        {
            // Nothing is created for key 0, for no form type, or for read-only data.
            if (key_ == 0 || type_ == SozokCommonCls.ZaisanSelectFormType.None || dm_.IsReadOnly)
            {
                return;
            }
            DataTable t = dm_.T.Tables["SZAKYO1"];
            DataRow[] rows = t.Select("C2=" + key_.ToString());
            if (rows.Length > 0 && !add_)
            {
                // Existing details are left as they are unless an extra row is asked for.
                return;
            }
            int rowNo = 0;
            foreach (DataRow r in rows)
            {
                // The new row number is one past the highest C5 among this asset's rows, e.g. 1
                // and 2 give 3, and 1 when there are none.
                rowNo = Math.Max(rowNo, Int(r, "C5"));
            }
            DataRow n = t.NewRow();
            Set(n, "C2", key_);
            Set(n, "C5", rowNo + 1);
            Set(n, "VIEWIDX", Next(t, "VIEWIDX"));
            t.Rows.Add(n);
            // Only the explicit add marks the data modified; the automatic first row leaves
            // Modified as it was.
            if (add_)
            {
                dm_.Modified = true;
            }
        }
        #endregion
    }
}
