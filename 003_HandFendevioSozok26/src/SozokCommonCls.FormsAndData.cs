/*
 * Keeps state shared by the selection dialogs and runs two checks on the declaration data. It
 * holds references to the open sub-form and to the sub-form opened from it. It also remembers the
 * last selected row for each list screen in a static dictionary, so those positions last for the
 * life of the process. Read15 writes the 第15表 kind list into the DataManager's list source.
 * 農業相続人配偶者 compares the spouses among the heirs with the acquirers of transferred farmland.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Shared.Sozoku;

namespace Hand.Fendevio.Sozok26
{
    public partial class SozokCommonCls
    {
        #region 選択画面・サブフォーム
        /// <summary>資産選択画面の帳票種別（付表ごとの選択ウィザード）</summary>
        public enum ZaisanSelectFormType
        {
            None,
            第11表付表2の1の2,
            第11表付表2の3,
            第11表付表4,
            第12表,
        }

        /// <summary>データ選択・相続税個別処理のコマンド</summary>
        public enum SOZOKEditType
        {
            最初,
            前へ,
            次へ,
            最後,
            データ一覧,
            財産リスト,
            データ受入,
            テキスト出力,
            一の宅地選択,
            特例農地選択,
            相続税の総額,
            認定承継会社,
            認定医療法人,
            判定,
        }

        /// <summary>表示中のサブフォーム（選択ダイアログ等）。閉じたら null に戻す。</summary>
        public static FormMDIBase SubForm = null;

        /// <summary>サブフォームから開いた二つ目のサブフォーム（利用区分など）</summary>
        public static FormMDIBase NestedSubForm = null;

        // 一覧画面ごとの最後に選んだ行の位置
        private static readonly Dictionary<string, int> selectFormIndex = new Dictionary<string, int>();

        /// <summary>一覧画面 id_ の前回の選択位置（初めてなら 0）</summary>
        public static int Get_SelectForm_Index(string id_)
        {
            int index;
            // A null id shares the empty-string key with "", and an id not seen before gives 0.
            return selectFormIndex.TryGetValue(id_ ?? string.Empty, out index) ? index : 0;
        }

        /// <summary>一覧画面 id_ の選択位置を覚える</summary>
        public static void Set_SelectForm_Index(string id_, int index_)
        {
            // Negative positions are stored as 0, so Get_SelectForm_Index does not hand back a
            // negative index.
            selectFormIndex[id_ ?? string.Empty] = index_ < 0 ? 0 : index_;
        }
        #endregion

        #region 申告データ
        /// <summary>財産の種類（第15表の区分）を選ぶ項目</summary>
        public const string 第15表種類項目 = "SZAIRI_D_1_C2";

        /// <summary>
        /// 第15表（相続財産の種類別価額表）の区分を、財産の種類の選択肢（先頭は空白）として読み込む。
        /// データに編集済みのリストがあればそちらが優先される。
        /// </summary>
        public static void Read15(DataManager dm_)
        {
            string[] kinds = { "", "土地", "家屋", "事業（農業）用財産", "有価証券", "現金、預貯金等", "家庭用財産", "その他の財産" };
            string[,] list = new string[kinds.Length, 2];
            for (int i = 0; i < kinds.Length; i++)
            {
                list[i, 0] = kinds[i];
                // Column 0 holds the label and column 1 its code. Row 0 is blank with an empty
                // code, "土地" at index 1 gets "1", and so on up to "その他の財産" with "7".
                list[i, 1] = i == 0 ? string.Empty : i.ToString();
            }
            // Assigning replaces whatever list was held under this field name.
            dm_.ListSource[第15表種類項目] = list;
        }

        /// <summary>
        /// 保存後の確認：特例農地（第12表に転記した取得者明細 SZAKYO1.C1&lt;&gt;0）の取得者（C101 人番号）に
        /// 配偶者（KSOZK11.C4 続柄が配偶者・妻・夫）がいれば SOZOKI040 を表示して true を返す。
        /// </summary>
        public static bool 農業相続人配偶者(DataManager dm_)
        {
            List<int> spouses = new List<int>();
            foreach (DataRow p in dm_.T.Tables["KSOZK11"].Select(string.Empty))
            {
                // When KSOZK11 has no C4 column, every relationship reads as empty, no spouse is
                // collected, and the method returns false.
                string zokugara = dm_.T.Tables["KSOZK11"].Columns.Contains("C4") ? SozokuUtility.SuperTrim(Convert.ToString(p["C4"])) : string.Empty;
                // A person number of 0 is not collected, so acquirer rows whose C101 is 0 cannot
                // match.
                if ((zokugara == "配偶者" || zokugara == "妻" || zokugara == "夫") && CalculateDefault.Int(p, "C2") != 0)
                {
                    spouses.Add(CalculateDefault.Int(p, "C2"));
                }
            }
            foreach (DataRow k in dm_.T.Tables["SZAKYO1"].Select("C1<>0"))
            {
                if (spouses.Contains(CalculateDefault.Int(k, "C101")))
                {
                    // True is returned on the first match even when there is no message manager to
                    // show SOZOKI040.
                    if (dm_.MessageManKobetu != null)
                    {
                        dm_.MessageManKobetu.MessageShow("SOZOKI040");
                    }
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
