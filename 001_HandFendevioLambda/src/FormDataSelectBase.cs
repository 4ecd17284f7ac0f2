/*
 * Steps a screen through a list of integer keys taken from one table of the data. Each navigation
 * button commits the current editor, reloads the keys, picks a target index and, if that changes
 * IsKey, redraws the data and moves input to the first field. The button states are then
 * recomputed from where IsKey sits in the list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Lambda
{
    // キーの一覧を持ち、最初・前へ・次へ・最後でキーを切り替える画面の基底。
    // キーの一覧は T.Tables[IsTableName].Select(IsWhere, IsSort) の IsFieldName 列。
    // IsFirst / IsBefore / IsNext / IsLast はそれぞれのボタンが使えるか。
    public class FormDataSelectBase : FormMDIBase
    {
        private readonly List<int> keys = new List<int>();

        public FormDataSelectBase()
        {
        }

        public FormDataSelectBase(DataManager D) : base(D)
        {
        }
        // 表示中のキー
        public int IsKey { get; set; }
        public string IsId { get; set; }
        public string IsTableName { get; set; }
        public string IsWhere { get; set; }
        public string IsSort { get; set; }
        public string IsFieldName { get; set; }
        public bool IsFirst { get; private set; }
        public bool IsBefore { get; private set; }
        public bool IsNext { get; private set; }
        public bool IsLast { get; private set; }

        // キーの一覧を読み直す
        public void KeyListSetting()
        {
            keys.Clear();
            // Without data or a known table the list stays empty, and every button state then
            // comes out false.
            if (D == null || string.IsNullOrEmpty(IsTableName) || !D.T.Tables.Contains(IsTableName)) return;
            foreach (DataRow r in D.T.Tables[IsTableName].Select(IsWhere ?? string.Empty, IsSort ?? string.Empty))
            {
                // Null cells are skipped, and values are taken through Convert.ToInt32, so the
                // column must hold values convertible to int.
                object v = r[IsFieldName];
                // 同じキーの行が続いても一覧には一度だけ
                if (v != DBNull.Value && !keys.Contains(Convert.ToInt32(v))) keys.Add(Convert.ToInt32(v));
            }
        }

        // 表示中のキーの位置からボタンの可否を決める
        public void ChangeIndex_EnableButton()
        {
            int i = keys.IndexOf(IsKey);
            bool any = keys.Count > 0;
            // If IsKey is not in the list, First and Last are offered whenever any key exists, but
            // Before and Next are not; with keys 3, 5, 8 and IsKey 8, First and Before are true,
            // Next and Last false.
            IsFirst = i < 0 ? any : i > 0;
            IsBefore = i > 0;
            IsNext = i >= 0 && i < keys.Count - 1;
            IsLast = i < 0 ? any : i < keys.Count - 1;
        }

        public void ButtonFirst()
        {
            Move(k => 0);
        }

        public void ButtonBefore()
        {
            // An unknown IsKey gives -2, which Move ignores.
            Move(k => k.IndexOf(IsKey) - 1);
        }

        public void ButtonNext()
        {
            // The explicit -1 keeps an unknown IsKey from jumping to index 0, as IndexOf(-1) + 1
            // would.
            Move(k => k.IndexOf(IsKey) < 0 ? -1 : k.IndexOf(IsKey) + 1);
        }

        public void ButtonLast()
        {
            Move(k => k.Count - 1);
        }

        private void Move(Func<List<int>, int> index_)
        {
            // The editor is committed before the keys are reloaded, so a value typed into the
            // current record is stored before the screen changes.
            if (Row != null) Row.CommitEditor();
            KeyListSetting();
            int i = index_(keys);
            // Out-of-range indexes and the current key are ignored, so Next on the last key only
            // refreshes the button states.
            if (i >= 0 && i < keys.Count && keys[i] != IsKey)
            {
                IsKey = keys[i];
                ReDrawReflesh();
                ChangeIndex_MoveFirstField();
            }
            ChangeIndex_EnableButton();
        }

        // 表示中のキーで作り直して表示し、ボタンの可否を決め直す
        public void ReDrawReflesh()
        {
            DBReDraw();
            ReDraw();
            ChangeIndex_EnableButton();
        }

        // キーを切り替えた後の入力位置（既定は最初の RowList の最初の入力セル）
        protected virtual void ChangeIndex_MoveFirstField()
        {
            List<RowList> lists = RowLists(this);
            if (lists.Count > 0) lists[0].MoveFirst();
        }
    }
}
