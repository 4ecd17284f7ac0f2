/*
 * Shared helpers for the inheritance-tax screens and dialogs, all working on the tables of a
 * DataManager. They cover row lookups by number, per-screen open flags, and creating schedule
 * entries from the asset-selection work table WSELTB1. The creation methods keep three things in
 * step: the asset rows (SZAIRI1 flags and numbers, or S11F231 group rows), the SELECT1 list with
 * one row per kind and number, and the number shown back in WSELTB1. A static buffer copies
 * attachment rows between people. Heirs are looked up by number or name, and two checks run over
 * the asset tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Shared.Sozoku;
using DB = DenshiMaster.DBD;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 画面とダイアログが共通に使う判定・作成処理
    /// </summary>
    public static class CalculateCommon
    {
        #region 行の検索
        /// <summary>被相続人（KZYUZO1）の人番号 C2=key_ の行（なければ null）</summary>
        public static DB.KZYUZO1Row IsKZYUZO1Row(DataManager dm_, int key_)
        {
            // If several rows match, they are ordered by VIEWIDX and the first one on screen is
            // returned.
            DataRow[] rows = dm_.T.Tables["KZYUZO1"].Select("C2=" + key_.ToString(), "VIEWIDX");
            return rows.Length > 0 ? (DB.KZYUZO1Row)rows[0] : null;
        }

        /// <summary>財産番号 C1=key_ の財産（SZAIRI1）の行（なければ null）</summary>
        public static DB.SZAIRI1Row IsSZAIRI1Row(DataManager dm_, int key_)
        {
            // No sort order is given, so with duplicate numbers the first row in table order wins.
            DataRow[] rows = dm_.T.Tables["SZAIRI1"].Select("C1=" + key_.ToString());
            return rows.Length > 0 ? (DB.SZAIRI1Row)rows[0] : null;
        }

        /// <summary>
        /// 一の宅地等の番号 C232=no_ の S11F231 の行。head_ なら代表の行（C231=1）を、なければその番号の最初の行を返す。
        /// </summary>
        public static DB.S11F231Row IsS11F231Row(DataManager dm_, int no_, bool head_)
        {
            DataTable t = dm_.T.Tables["S11F231"];
            DataRow[] rows = t.Select("C232=" + no_.ToString(), "VIEWIDX");
            if (head_)
            {
                foreach (DataRow r in rows)
                {
                    if (CalculateDefault.Int(r, "C231") == 1)
                    {
                        return (DB.S11F231Row)r;
                    }
                }
            }
            // Reached when head_ is false or no row of the group is marked C231=1; the first row
            // by VIEWIDX is then used.
            return rows.Length > 0 ? (DB.S11F231Row)rows[0] : null;
        }
        #endregion

        #region 画面の設定
        /// <summary>
        /// 画面 id_ を一覧を通さずに直接開くか（項目 SFORM_T_0_id の "true"）。未設定は false。
        /// </summary>
        public static bool IsWindowFormConfig(DataManager D, string id_)
        {
            return D["SFORM_T_0_" + id_].B;
        }

        /// <summary>画面 id_ を直接開くかを書き込む。</summary>
        public static void IsWindowFormConfig(DataManager D, string id_, bool value_)
        {
            // Stored as the text true or false.
            D["SFORM_T_0_" + id_].SS = value_ ? "true" : "false";
        }

        /// <summary>今日の元号（新しい申告の日付の既定値）</summary>
        public static string NowNewNengo()
        {
            // Compares today with the first day of 令和. From that day on the default is 令和; before
            // it, 平成.
            return DateTime.Today >= new DateTime(2019, 5, 1) ? "令和" : "平成";
        }
        #endregion

        #region 資産選択の作成ボタン
        /// <summary>
        /// 資産選択画面（WSELTB1）の選択を付表に反映する。
        /// 付表2の1の2（区分 1: SZAIRI1.C201/C211）・付表4（区分 3: C401/C411）：選択した財産で番号のないものに
        /// 次の番号を付け、選択を外した財産の番号を消す。付表2の3（区分 2）：選択した財産で新しい一の宅地等を作る。
        /// 一覧（SELECT1: C1 区分、C2 番号、C3 財産番号、C4 並び）も合わせる。戻り値は最初に作った番号（なければ 0）。
        /// </summary>
        public static int F11MakeButtonClick(DataManager dm_, SozokCommonCls.ZaisanSelectFormType type_)
        {
            int made = 0;
            switch (type_)
            {
                case SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2:
                    made = MakeFlagged(dm_, 1, "C201", "C211");
                    break;
                case SozokCommonCls.ZaisanSelectFormType.第11表付表4:
                    made = MakeFlagged(dm_, 3, "C401", "C411");
                    break;
                case SozokCommonCls.ZaisanSelectFormType.第11表付表2の3:
                    made = MakeGroup(dm_, 0, 0);
                    break;
                default:
                    // Any other selection type changes nothing and leaves Modified as it was.
                    return 0;
            }
            // Set for every handled type, even when nothing was selected or created.
            dm_.Modified = true;
            return made;
        }

        /// <summary>一の宅地等 C232_ を、WSELTB1（区分 2）で選択した財産で作り直す。代表は C1_（選択されていなければ最初の財産）。</summary>
        public static void F23MakeButtonClick(DataManager dm_, int C1_, int C232_)
        {
            MakeGroup(dm_, C1_, C232_);
            dm_.Modified = true;
        }

        private static int MakeFlagged(DataManager dm_, int kind_, string flag_, string no_)
        {
            int made = 0;
            DataTable select = dm_.T.Tables["SELECT1"];
            // Rows of this kind are walked in screen order, so new numbers are given out in the
            // order the assets appear on the selection screen.
            foreach (DataRow s in dm_.T.Tables["WSELTB1"].Select("C1=" + kind_.ToString(), "VIEWIDX"))
            {
                DB.SZAIRI1Row z = IsSZAIRI1Row(dm_, CalculateDefault.Int(s, "C3"));
                if (z == null)
                {
                    // A selection row that points to an asset no longer in SZAIRI1 is skipped, and
                    // its shown number is left as it was.
                    continue;
                }
                int current = CalculateDefault.ZaisanNo(dm_, kind_, z, 0);
                bool selected = CalculateDefault.Bool(s, "C4");
                if (selected && current == 0)
                {
                    // AddSelect adds the SELECT1 row before the next asset is handled, so the next
                    // NextNo call counts it. With numbers 1 and 3 in use, the next number is 4;
                    // gaps are not refilled.
                    int no = NextNo(select, kind_);
                    CalculateDefault.Set(z, flag_, 1);
                    CalculateDefault.Set(z, no_, no);
                    AddSelect(select, kind_, no, z.C1);
                    if (kind_ == 1)
                    {
                        CalculateDefault.F11MakeDefultData(dm_, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2, z.C1, false);
                    }
                    // made keeps the first number created in this pass; later numbers do not
                    // overwrite it.
                    made = made == 0 ? no : made;
                    current = no;
                }
                else if (!selected && current != 0)
                {
                    CalculateDefault.Set(z, flag_, 0);
                    CalculateDefault.Set(z, no_, 0);
                    RemoveSelect(select, kind_, current);
                    current = 0;
                }
                // Writes the resulting number back, or 0 after deselection, so the selection
                // screen shows it.
                CalculateDefault.Set(s, "C2", current);
            }
            return made;
        }

        /// <summary>一の宅地等（S11F231: C1 財産番号、C231 代表、C232 番号、C233 行番号）を作る。group_ が 0 なら新しい番号。</summary>
        private static int MakeGroup(DataManager dm_, int head_, int group_)
        {
            DataTable t = dm_.T.Tables["S11F231"];
            DataTable select = dm_.T.Tables["SELECT1"];
            List<int> assets = new List<int>();
            // Only kind 2 is read here. The selected asset numbers are kept in screen order.
            foreach (DataRow s in dm_.T.Tables["WSELTB1"].Select("C1=2", "VIEWIDX"))
            {
                if (CalculateDefault.Bool(s, "C4"))
                {
                    assets.Add(CalculateDefault.Int(s, "C3"));
                }
            }
            // A new group with nothing selected is not created, and no table is touched.
            if (group_ == 0 && assets.Count == 0)
            {
                return 0;
            }
            int no = group_ != 0 ? group_ : NextNo(select, 2);
            // 作り直す番号の行と、選んだ財産が他の一の宅地等に入っていればその行を外す
            foreach (DataRow r in t.Select(string.Empty))
            {
                int asset = CalculateDefault.Int(r, "C1");
                if (CalculateDefault.Int(r, "C232") == no || assets.Contains(asset))
                {
                    int old = CalculateDefault.Int(r, "C232");
                    t.Rows.Remove(r);
                    // If the removed row was the last one of its group, that group's SELECT1 entry
                    // is removed too. Otherwise another group that just lost a row may have lost
                    // its head, and HeadOf repairs that.
                    if (t.Select("C232=" + old.ToString()).Length == 0)
                    {
                        RemoveSelect(select, 2, old);
                    }
                    else if (old != no)
                    {
                        HeadOf(dm_, old);
                    }
                }
            }
            if (assets.Count == 0)
            {
                // Rebuilding an existing group with nothing selected only clears its rows and
                // returns 0.
                return 0;
            }
            if (!assets.Contains(head_))
            {
                // A head_ that is not among the selected assets, including 0 for a new group, is
                // replaced by the first selected asset.
                head_ = assets[0];
            }
            foreach (int asset in assets)
            {
                DataRow n = t.NewRow();
                CalculateDefault.Set(n, "C1", asset);
                CalculateDefault.Set(n, "C231", asset == head_ ? 1 : 0);
                CalculateDefault.Set(n, "C232", no);
                CalculateDefault.Set(n, "C233", CalculateDefault.Next(t, "C233"));
                CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(t, "VIEWIDX"));
                t.Rows.Add(n);
            }
            // The group's list entry is replaced rather than added to, so the group ends with one
            // SELECT1 row whose C3 is the current head.
            RemoveSelect(select, 2, no);
            AddSelect(select, 2, no, head_);
            return no;
        }

        /// <summary>一の宅地等 no_ に代表の行がなければ最初の行を代表にし、一覧の財産番号を合わせる。</summary>
        private static void HeadOf(DataManager dm_, int no_)
        {
            DataRow[] rows = dm_.T.Tables["S11F231"].Select("C232=" + no_.ToString(), "VIEWIDX");
            // Nothing to do for an empty group or one that already has a head.
            if (rows.Length == 0 || Array.Exists(rows, r => CalculateDefault.Int(r, "C231") == 1))
            {
                return;
            }
            CalculateDefault.Set(rows[0], "C231", 1);
            foreach (DataRow s in dm_.T.Tables["SELECT1"].Select("C1=2 AND C2=" + no_.ToString()))
            {
                CalculateDefault.Set(s, "C3", CalculateDefault.Int(rows[0], "C1"));
            }
        }

        private static int NextNo(DataTable select_, int kind_)
        {
            int max = 0;
            foreach (DataRow r in select_.Select("C1=" + kind_.ToString()))
            {
                // Returns the highest number used for the kind plus one, or 1 when the kind has no
                // rows yet.
                max = Math.Max(max, CalculateDefault.Int(r, "C2"));
            }
            return max + 1;
        }

        private static void AddSelect(DataTable select_, int kind_, int no_, int asset_)
        {
            DataRow n = select_.NewRow();
            CalculateDefault.Set(n, "C1", kind_);
            CalculateDefault.Set(n, "C2", no_);
            CalculateDefault.Set(n, "C3", asset_);
            // The order column C4 is set equal to the number.
            CalculateDefault.Set(n, "C4", no_);
            CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(select_, "VIEWIDX"));
            select_.Rows.Add(n);
        }

        private static void RemoveSelect(DataTable select_, int kind_, int no_)
        {
            foreach (DataRow r in select_.Select("C1=" + kind_.ToString() + " AND C2=" + no_.ToString()))
            {
                select_.Rows.Remove(r);
            }
        }
        #endregion

        #region 添付書類のコピー・貼付け
        private static string copyId = null;
        /// <summary>
        /// Static, so one buffer is shared by every DataManager and screen until the next copy.
        /// Rows are held as value arrays, not as DataRow references.
        /// </summary>
        private static readonly List<object[]> copyRows = new List<object[]>();

        /// <summary>添付書類 id_ の人 C2_ の行（表 id_ + "1"）を覚える。</summary>
        public static void ExecCopy(DataManager D, string id_, int C2_)
        {
            // The buffer is cleared even when the person has no rows. Copying a person with no
            // rows therefore makes later pastes do nothing.
            copyRows.Clear();
            copyId = id_;
            foreach (DataRow r in D.T.Tables[id_ + "1"].Select("C2=" + C2_.ToString(), "VIEWIDX"))
            {
                copyRows.Add(r.ItemArray);
            }
        }

        /// <summary>覚えた行で、添付書類 id_ の人 C2_ の行を置き換える（同じ書類のコピーがなければ何もしない）。</summary>
        public static void ExecPaste(DataManager D, string id_, int C2_)
        {
            if (copyId != id_ || copyRows.Count == 0)
            {
                return;
            }
            DataTable t = D.T.Tables[id_ + "1"];
            // Pasting onto the person copied from also works, because the buffer holds values
            // taken at copy time rather than the rows removed here.
            foreach (DataRow r in t.Select("C2=" + C2_.ToString()))
            {
                t.Rows.Remove(r);
            }
            foreach (object[] values in copyRows)
            {
                DataRow n = t.NewRow();
                n.ItemArray = values;
                // Every copied column is kept except the person number C2, which is replaced by
                // the target, and VIEWIDX, which is given anew for each row.
                CalculateDefault.Set(n, "C2", C2_);
                CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(t, "VIEWIDX"));
                t.Rows.Add(n);
            }
            D.Modified = true;
        }
        #endregion

        #region 相続人
        /// <summary>
        /// 相続人（KSOZK11: C2 人番号、C3 氏名）を code_（人番号）か name_（氏名、または「番号 氏名」）で探し、
        /// 行 row_ の codeCol_ に人番号、nameCol_ に氏名、inputCol_ に氏名を書く。見つからなければ番号と氏名を既定値（空）に戻す。
        /// </summary>
        public static void SetSozokuJyoho(DataManager D, string code_, string name_, string codeCol_, string nameCol_, string inputCol_, DataRow row_)
        {
            if (row_ == null)
            {
                // Without a target row there is no lookup and no change.
                return;
            }
            DataRow person = FindPerson(D, code_, name_);
            // Without a match, the number and name columns are set to null, while the input column
            // keeps what was typed.
            CalculateDefault.Set(row_, codeCol_, person == null ? null : (object)CalculateDefault.Int(person, "C2"));
            CalculateDefault.Set(row_, nameCol_, person == null ? null : person["C3"]);
            if (person != null)
            {
                CalculateDefault.Set(row_, inputCol_, person["C3"]);
            }
        }

        private static DataRow FindPerson(DataManager D, string code_, string name_)
        {
            DataTable t = D.T.Tables["KSOZK11"];
            int code;
            string name = SozokuUtility.SuperTrim(name_);
            // A number in code_ takes priority. name_ is split only when code_ is not an integer,
            // and in that case int.TryParse leaves code at 0.
            if (!int.TryParse(SozokuUtility.SuperTrim(code_), out code))
            {
                // 「番号 氏名」の形ならその番号で探す
                string[] parts = name.Split(new char[] { ' ', '\u3000' }, 2);
                if (parts.Length == 2 && int.TryParse(parts[0], out code))
                {
                    name = SozokuUtility.SuperTrim(parts[1]);
                }
            }
            foreach (DataRow r in t.Select(string.Empty, "VIEWIDX"))
            {
                // A nonzero number matches on C2 alone. With number 0, the trimmed name must equal
                // the trimmed C3, and an empty name matches nobody. The first hit in VIEWIDX order
                // is returned.
                if ((code != 0 && CalculateDefault.Int(r, "C2") == code)
                    || (code == 0 && name != string.Empty && SozokuUtility.SuperTrim(Convert.ToString(r["C3"])) == name))
                {
                    return r;
                }
            }
            return null;
        }
        #endregion

        #region 判定
        /// <summary>
        /// 判定 300001：付表の対象財産（区分 1 は SZAIRI1.C201=1、3 は C401=1）の取得者明細（SZAKYO1）に、
        /// 面積（C214）か金額（C216）があるのに取得者（C111）が空の行があれば true。
        /// </summary>
        public static bool ISHantei_300001(DataManager D, int kind_)
        {
            // Any kind other than 3 uses the C201 flag.
            string flag = kind_ == 3 ? "C401" : "C201";
            foreach (DataRow z in D.T.Tables["SZAIRI1"].Select(flag + "=1"))
            {
                // A detail row belongs to an asset when SZAKYO1.C2 equals the asset's C1.
                foreach (DataRow k in D.T.Tables["SZAKYO1"].Select("C2=" + CalculateDefault.Int(z, "C1").ToString()))
                {
                    if ((CalculateDefault.Dec(k, "C214") != 0 || CalculateDefault.Dec(k, "C216") != 0)
                        && SozokuUtility.SuperTrim(Convert.ToString(k["C111"])) == string.Empty)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>小規模宅地等の限度面積（㎡）</summary>
        public const decimal 限度面積 = 400m;

        /// <summary>
        /// 第11表付表1の調整限度の超過：付表2の1の2の全財産（SZAIRI1.C201=1）の特例の対象とする面積（C216）の合計が
        /// 限度面積を超えれば true。再計算待ちの間（再計算ボタン表示中）は合計が古いので判定しない。
        /// </summary>
        public static bool IsS11F10_TyoseiGendoOver(DataManager D, FormMain mainForm_)
        {
            // With no main form, the check always runs.
            if (mainForm_ != null && mainForm_.Is再計算ボタンVisible)
            {
                return false;
            }
            decimal total = 0m;
            foreach (DataRow z in D.T.Tables["SZAIRI1"].Select("C201=1"))
            {
                total += CalculateDefault.Dec(z, "C216");
            }
            // The test is strictly greater than. Areas of 250 and 150 sum to exactly 400 and are
            // not over; 250 and 150.01 are.
            return total > 限度面積;
        }
        #endregion
    }
}
