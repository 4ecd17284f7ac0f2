/*
 * Decides whether a list item allows deleting rows, allows reordering, or has a leading blank
 * choice, by checking membership in two fixed name lists. Both lists hold only
 * SozokCommonCls.第15表種類項目, so that item alone is fixed and has a blank head.
 */
using System.Collections.Generic;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 項目のリスト（FormListEdit で編集する選択肢）の編集の可否。
    /// 第15表の区分に決まっている選択肢（財産の種類）は削除も並べ替えもできない。
    /// 先頭に空白の選択肢がある項目は、その行を除いて扱う。
    /// </summary>
    public static class ListManager
    {
        // 削除・並べ替えのできない項目
        private static readonly List<string> fixedLists = new List<string> { SozokCommonCls.第15表種類項目 };

        // 先頭に空白の選択肢を置く項目
        private static readonly List<string> headEmptyLists = new List<string> { SozokCommonCls.第15表種類項目 };

        /// <summary>項目 fieldName_ のリストの行を削除できるか</summary>
        public static bool CanDelete(string fieldName_)
        {
            // Deleting and sorting both read fixedLists, so their answers always agree.
            return !fixedLists.Contains(fieldName_);
        }

        /// <summary>項目 fieldName_ のリストを並べ替えられるか</summary>
        public static bool CanSort(string fieldName_)
        {
            return !fixedLists.Contains(fieldName_);
        }

        /// <summary>項目 fieldName_ のリストの先頭（見出しの次の行）が空白の選択肢か</summary>
        public static bool HasHeadEmpty(string fieldName_)
        {
            // An exact, case-sensitive match on the item name.
            return headEmptyLists.Contains(fieldName_);
        }
    }
}
