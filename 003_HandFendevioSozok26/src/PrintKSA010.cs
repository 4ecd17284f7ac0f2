/*
 * Builds the KSA010 form's print data. Each selected key gets its own draw object, loaded with
 * KSA0101, KSA0102 and KZYUZO1 rows, and its page count comes from the non-empty KSA0102 rows at
 * three per page. The draw object's handlers then work on each output record: JyokenPrint rewrites
 * or hides field text, Zero answers per-field tests from the loaded rows plus KSA0111 and KSA0202
 * lookups, and OnEditData fills fixed values when IsTest. The handlers index DataRows by the order
 * in which SetSelectedItems appends the row sets.
 */
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.Print;
using System.Data;
using Hand.Fendevio.Shared.Sozoku;
using DB = DenshiMaster.DBD;

namespace Hand.Fendevio.Sozok26
{
    internal class PrintKSA010 : SozokuPrintClass
    {
        /// <summary>
        /// Number of KSA0102 rows per page, used in SetSelectedItems to derive MaxPageNo.
        /// </summary>
        public static int ROWNUM_PERPAGE = 3;
        /// <summary>
        /// Passed to TrimEmptyRow as the KSA0102 columns left out of its row check.
        /// </summary>
        public static string[] KSA0102_EXCLUSION_COLS = { "C2", "C5" };

        public PrintKSA010(string id_, DataManager dm_) : base(id_, dm_)
        {
        }

        /// <summary>
        /// Pairs columnNameList_ with valueList_ by index, so valueList_ needs at least as many
        /// entries. Each pair gets its own draw object, and an empty list adds none.
        /// </summary>
        public override void SetSelectedItems(System.Collections.Generic.List<string> columnNameList_, System.Collections.Generic.List<int> valueList_)
        {
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                int index = drawClasses.Add(new DrawKSA010("KSA010", "SozokPrn26.dll", DataManager));
                var drawClass = (SozokuDrawClass)drawClasses[index];

                // The handlers read DataRows[0] as KSA0101 rows, DataRows[1] for the KSA0102 C110
                // values and DataRows[2] as KZYUZO1 rows, which matches this append order.
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "C1", "KSA0101", drawClass);
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "C5", "KSA0102", drawClass);

                // TrimEmptyRow works on the last DataRows entry, which here is the KSA0102 set, so
                // it must run before KZYUZO1 is appended. The count is rounded up to whole pages:
                // 7 rows give (7+2)/3 = 3 pages, and 0 rows still give 1 page.
                int rowCount = PrintSozokuCommonCls.TrimEmptyRow(ref drawClass.DataRows[drawClass.DataRows.GetUpperBound(0)],
                    DataManager.T.Tables["KSA0102"], KSA0102_EXCLUSION_COLS);
                ((DrawKSA010)(drawClasses[index])).MaxPageNo = rowCount > 0 ? (rowCount + (ROWNUM_PERPAGE - 1)) / ROWNUM_PERPAGE : 1;

                // KZYUZO1 rows are matched on C2 of the first KSA0101 row, with -1 as the key when
                // no such row was loaded.
                SetSelectedItems_Append("C2=", drawClass.DataRows[0].Length > 0 ? ((DB.KSA0101Row)drawClass.DataRows[0][0]).C2 : -1, "C1", "KZYUZO1", drawClass);
            }
        }

        private class DrawKSA010 : SozokuDrawClass
        {
            /// <summary>
            /// Hooks the two handlers through which the base draw class asks for field-level
            /// decisions.
            /// </summary>
            public DrawKSA010(string id_, string printdll_, DataManager dm_) : base(id_, printdll_, dm_)
            {
                onJudgeJyoken += JyokenPrint;
                onJyokenZero += Zero;
            }

            private void JyokenPrint(ref OutRecClass outrec_, DataManager dm_, int recno_)
            {
                switch (outrec_.FieldName.ToString())
                {
                    case "PRINT_SYUSEI":
                        // The mark prints only when the first KZYUZO1 row's C31 equals "修正", and
                        // the text is blank when no KZYUZO1 row was loaded.
                        if (DataRows[2].Length > 0)
                        {
                            outrec_.Text[0] = ((DB.KZYUZO1Row)DataRows[2][0]).C31 == "修正" ? "（修正）" : "";
                        }
                        else
                        {
                            outrec_.Text[0] = "";
                        }
                        break;

                    case "KSA010_D_1_C16":
                    case "KSA010_D_1_C17":
                        // C16 and C17 print only when the IsTPZ1_1_1 setting is on.
                        if (!ConfigManager.GetInstance().Setting.SozokSetting.IsTPZ1_1_1)
                        {
                            outrec_.IsPrint = false;
                            return;
                        }
                        break;

                    case "KSA010_D_1_C18":
                        // C18 of the first KSA0101 row goes through Utility.GengoNo, and a result
                        // of zero or less prints blank.
                        int gengo = Utility.GengoNo(DataRows[0][0]["C18"].ToString());
                        outrec_.Text[0] = gengo > 0 ? gengo.ToString() : "";
                        break;

                    case "KSA010_D_1_C22":
                        if (outrec_.Jyoken.個別判定要素 == "ハイフン")
                        {
                            outrec_.Text[0] = "-";
                            return;
                        }
                        break;

                    case "KSA010_D_2_C118":
                        // Wraps printed, non-empty text in parentheses, so "5" becomes "(5)".
                        if (outrec_.IsPrint && outrec_.Text[0] != string.Empty)
                        {
                            outrec_.Text[0] = "(" + outrec_.Text[0] + ")";
                            return;
                        }
                        break;

                    case "KSA010_D_2_C119":
                    case "KSA010_D_2_C121":
                    case "KSA010_D_2_C123":
                        if (outrec_.IsPrint && outrec_.Text[0] != string.Empty)
                        {
                            // outrec_ is passed by ref, so StringWariai may change the record as
                            // well as the returned text.
                            outrec_.Text[0] = SozokuUtility.StringWariai(outrec_.Text[0], false, ref outrec_);
                            return;
                        }
                        break;

                    case "X_ZEIRISHIADR1":
                    case "X_ZEIRISHIADR2":
                    case "X_ZEIRISHIADR":
                    case "X_ZEIRISHINM":
                    case "X_ZEIRISHITYOKUSETUZYUNIN":
                    case "X_ZEIRISHIKATAGAKI":
                    case "X_ZEIRISHIJIMUSYONM":
                    case "X_ZEIRISHITELtel1":
                    case "X_ZEIRISHITELtel2":
                    case "X_ZEIRISHITELtel3":
                        // The same IsPrintZeirishi pattern check decides visibility for every
                        // X_ZEIRISHI field listed.
                        outrec_.IsPrint = PrintSozokuCommonCls.IsPrintZeirishi(outrec_, true, PrintSozokuCommonCls.GetZeirishiPrintPattern(true));
                        // tel2 is hidden when its DataManager value is empty and the condition has
                        // 実体なし set.
                        if (outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHITELtel2"
                            && DataManager["X_ZEIRISHITELtel2"].S == string.Empty && outrec_.Jyoken.実体なし)
                        {
                            outrec_.IsPrint = false;
                            return;
                        }
                        // The single address field prints ADR1 and ADR2 joined with no separator.
                        if (outrec_.IsPrint && outrec_.FieldName.ToString() == "X_ZEIRISHIADR")
                            outrec_.Text[0] = DataManager["X_ZEIRISHIADR1"].S + DataManager["X_ZEIRISHIADR2"].S;
                        break;
                }
            }

            /// <summary>
            /// Gives a per-field true or false from the loaded rows, and unlisted fields get false.
            /// Several cases look up the first KSA0111 row whose C2 matches the first KSA0101 row
            /// and test whether its C190 is nonzero.
            /// </summary>
            private bool Zero(FieldNameClass fieldname_, DataManager dm_, int recno_)
            {
                switch (fieldname_.ToString())
                {
                    case "KSA010_D_1_C101":
                    case "KSA010_D_1_C107":
                    case "KSA010_D_1_C109":
                        // For C107 and C109, a nonzero C101 is enough for true, while C101 itself
                        // skips this test.
                        if (fieldname_.ToString() != "KSA010_D_1_C101" && (decimal)DataRows[0][0]["C101"] != 0) return true;
                        // Otherwise the result is true only if the first KSA0102 row has a
                        // non-empty C110 and the matching KSA0111 C190 is nonzero.
                        if (DataRows.Length >= 2 && DataRows[1].Length > 0 && (string)DataRows[1][0]["C110"] != string.Empty)
                        {
                            DB.KSA0111Row[] selectRows = (DB.KSA0111Row[])dm_.T.Tables["KSA0111"].Select("C2=" + DataRows[0][0]["C2"].ToString());
                            if (selectRows.Length > 0 && selectRows[0].C190 != 0)
                                return true;
                        }
                        return false;

                    case "KSA010_D_2_C128":
                        // Unlike the other cases, this one tests the record at recno_, giving one
                        // answer per detail row.
                        return (string)DataRows[1][recno_]["C110"] != string.Empty;

                    case "KSA010_D_1_C201":
                    case "KSA010_D_1_C202":
                        // C202 is true at once when C201 is nonzero.
                        if (fieldname_.ToString() == "KSA010_D_1_C202" && (decimal)DataRows[0][0]["C201"] != 0) return true;

                        // True needs a KSA0202 row with the same C2 and a non-empty C110, plus a
                        // nonzero KSA0111 C190.
                        DB.KSA0202Row[] skg = (DB.KSA0202Row[])dm_.T.Tables["KSA0202"].Select("C2=" + DataRows[0][0]["C2"].ToString() + " AND C110<>''");
                        if (skg.Length > 0)
                        {
                            DB.KSA0111Row[] selectRows = (DB.KSA0111Row[])dm_.T.Tables["KSA0111"].Select("C2=" + DataRows[0][0]["C2"].ToString());
                            if (selectRows.Length > 0 && selectRows[0].C190 != 0)
                                return true;
                        }
                        return false;

                    case "KSA010_D_1_C301":
                        // C301 needs a nonzero KSA0111 C190 and a non-empty C110, taken from
                        // either the first KSA0102 row or any matching KSA0202 row.
                        DB.KSA0111Row[] rows = (DB.KSA0111Row[])dm_.T.Tables["KSA0111"].Select("C2=" + DataRows[0][0]["C2"].ToString());
                        if (rows.Length > 0 && rows[0].C190 != 0)
                        {
                            if (DataRows[1].Length > 0 && (string)DataRows[1][0]["C110"] != string.Empty)
                                return true;

                            DB.KSA0202Row[] kskRows = (DB.KSA0202Row[])dm_.T.Tables["KSA0202"].Select("C2=" + DataRows[0][0]["C2"].ToString() + " AND C110<>''");
                            if (kskRows.Length > 0)
                                return true;
                        }
                        return false;
                }
                return false;
            }

            /// <summary>
            /// Changes records only when IsTest is set, and leaves them untouched otherwise.
            /// </summary>
            public override void OnEditData(ref OutRecClass outrec_)
            {
                if (IsTest)
                {
                    // Records with the condition element "税理士パターン12" are hidden before any
                    // per-field handling.
                    if (outrec_.Jyoken.個別判定要素 == "税理士パターン12")
                    {
                        outrec_.IsPrint = false;
                        return;
                    }

                    switch (outrec_.FieldName.ToString())
                    {
                        case "PRINT_SYUSEI":
                            outrec_.IsPrint = false;
                            break;

                        case "KSA010_D_1_C22":
                            if (outrec_.Jyoken.個別判定要素 == "ハイフン")
                            {
                                outrec_.Text[0] = "-";
                                return;
                            }
                            // The hyphen condition keeps "-" as JyokenPrint does, and other C22
                            // records get "999".
                            outrec_.Text[0] = "999";
                            break;

                        case "KSA010_D_1_C10":
                            if (outrec_.Jyoken.個別判定要素 == "一番下")
                                outrec_.IsPrint = false;
                            break;

                        // Replaces the text with fixed runs of nines, using comma grouping for the
                        // D_2 fields.
                        case "KSA010_D_1_C23":
                        case "KSA010_D_1_C27":
                        case "KSA010_D_1_C28":
                            outrec_.Text[0] = "9999";
                            break;

                        case "KSA010_D_1_C26":
                            outrec_.Text[0] = "999999";
                            break;

                        case "KSA010_D_2_C119":
                        case "KSA010_D_2_C121":
                        case "KSA010_D_2_C122":
                            outrec_.Text[0] = "999,999,999";
                            break;

                        case "KSA010_D_2_C123":
                            outrec_.Text[0] = "999,999";
                            break;
                    }
                }
            }
        }
    }
}
