/*
 * Shared helpers for the report classes: trimming trailing blank detail rows and deciding which
 * tax-accountant fields to print. The static CurrentDataManager is overwritten by each
 * SozokuPrintClass constructor, so GetZeirishiPrintPattern reads the data of the most recently
 * created report class.
 */
using System;
using System.Data;
using System.Globalization;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.Print
{
    /// <summary>帳票クラスに共通の処理</summary>
    public static class PrintSozokuCommonCls
    {
        private const string ZeirishiPattern = "税理士パターン";

        /// <summary>印字中の申告データ（最後に作った帳票クラスのもの）</summary>
        internal static DataManager CurrentDataManager { get; set; }

        /// <summary>
        /// 末尾の空行（除外列と VIEWIDX 以外の列がすべて空・0 の行）を rows_ から取り除き、残りの行数を返す。
        /// 途中の空行は様式の空欄として残す。
        /// </summary>
        public static int TrimEmptyRow(ref DataRow[] rows_, DataTable table_, string[] exclusionCols_)
        {
            int count = rows_.Length;
            // Only trailing blank rows are dropped: for rows [filled, blank, filled, blank, blank]
            // the count stops at 3 and the middle blank stays.
            while (count > 0 && IsEmptyRow(rows_[count - 1], table_, exclusionCols_))
            {
                count--;
            }
            if (count != rows_.Length)
            {
                // The new array keeps the runtime element type of the original, so a typed row
                // array stays typed after trimming. When nothing was trimmed, the caller's array
                // is left as it was.
                DataRow[] trimmed = (DataRow[])Array.CreateInstance(rows_.GetType().GetElementType(), count);
                Array.Copy(rows_, trimmed, count);
                rows_ = trimmed;
            }
            return count;
        }

        private static bool IsEmptyRow(DataRow row_, DataTable table_, string[] exclusionCols_)
        {
            foreach (DataColumn col in table_.Columns)
            {
                if (col.ColumnName == "VIEWIDX" || Array.IndexOf(exclusionCols_, col.ColumnName) >= 0) continue;
                object v = row_[col];
                // DBNull counts as blank. Strings are blank when only whitespace, booleans when
                // false, and any other value when it converts to decimal zero; Convert.ToDecimal
                // throws for types it cannot convert, such as DateTime.
                if (v == DBNull.Value) continue;
                if (v is string)
                {
                    if (((string)v).Trim().Length > 0) return false;
                }
                else if (v is bool)
                {
                    if ((bool)v) return false;
                }
                else if (Convert.ToDecimal(v, CultureInfo.InvariantCulture) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 税理士欄の項目を印字するか。print_ が false なら印字しない。個別判定要素が "税理士パターンN" の項目は
        /// N が印字パターン pattern_ のときだけ、それ以外の項目は常に印字する。
        /// </summary>
        public static bool IsPrintZeirishi(OutRecClass outrec_, bool print_, int pattern_)
        {
            if (!print_) return false;
            string kobetu = outrec_.Jyoken.個別判定要素;
            // An empty or unrelated 個別判定要素 prints unconditionally. For "税理士パターン12" the suffix "12"
            // is compared as text with pattern_, so pattern 12 prints the field and pattern 1 does
            // not.
            if (!kobetu.StartsWith(ZeirishiPattern)) return true;
            return kobetu.Substring(ZeirishiPattern.Length) == pattern_.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 税理士欄の印字パターン: 申告書の税理士欄（sinkokusyo_）なら申告データの税理士区分 X_ZEIRISHIKBN の番号、
        /// それ以外は 0（区分によらない欄）。
        /// </summary>
        public static int GetZeirishiPrintPattern(bool sinkokusyo_)
        {
            int kbn;
            // Falls back to 0 in three cases: the form is not the return itself, no report class
            // has set CurrentDataManager yet, or X_ZEIRISHIKBN is not an integer.
            if (!sinkokusyo_ || CurrentDataManager == null
                || !int.TryParse(CurrentDataManager["X_ZEIRISHIKBN"].S, NumberStyles.Integer, CultureInfo.InvariantCulture, out kbn))
            {
                return 0;
            }
            return kbn;
        }
    }
}
