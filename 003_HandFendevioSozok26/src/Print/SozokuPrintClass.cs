/*
 * Base for one report type. The constructor records the data and publishes it as
 * PrintSozokuCommonCls.CurrentDataManager, then SetSelectedItems creates draw classes and fills
 * their DataRows. Callers read DrawClasses in order to get the pages to print.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.Print
{
    /// <summary>
    /// 帳票 1 種類。SetSelectedItems で選ばれたレコードごとに描画クラス（SozokuDrawClass）を drawClasses に積む。
    /// </summary>
    public abstract class SozokuPrintClass
    {
        protected ArrayList drawClasses = new ArrayList();

        protected SozokuPrintClass(string id_, DataManager dm_)
        {
            Id = id_;
            DataManager = dm_;
            // This is static and shared, so constructing a second report class replaces the data
            // that GetZeirishiPrintPattern reads.
            PrintSozokuCommonCls.CurrentDataManager = dm_;
        }

        public string Id { get; private set; }
        public DataManager DataManager { get; private set; }
        /// <summary>印字する描画クラス（印字する順）</summary>
        public ArrayList DrawClasses { get { return drawClasses; } }

        /// <summary>列名（"C1=" のように演算子付き）と値の組ごとに印字するレコードを選ぶ</summary>
        public abstract void SetSelectedItems(List<string> columnNameList_, List<int> valueList_);

        public void SetSelectedItems(string columnName_, int value_)
        {
            SetSelectedItems(new List<string> { columnName_ }, new List<int> { value_ });
        }

        /// <summary>表 table_ の "column_ + value_" の行を sortColumn_ の順に drawClass_.DataRows の末尾に追加する（行がなくても空の配列を追加する）</summary>
        protected void SetSelectedItems_Append(string column_, int value_, string sortColumn_, string table_, SozokuDrawClass drawClass_)
        {
            // The filter is the column with its operator followed by the number: "C1=" and 3 give
            // "C1=3". Each call appends exactly one table, even an empty one, which keeps the
            // layout's _D_n_ numbering stable.
            DataRow[] rows = DataManager.T.Tables[table_].Select(column_ + value_.ToString(), sortColumn_);
            drawClass_.AppendRows(rows);
        }
    }
}
