/*
 * Report classes for the forms described below, each turning selected keys into SozokuDrawClass
 * instances. For each selected key they create one draw class and append the related tables in a
 * fixed order, so DataRows[0] and DataRows[1] match _D_1_ and _D_2_ in the form layouts. Detail
 * forms also compute MaxPageNo from their detail table and ROWNUM_PERPAGE.
 */
using System.Collections.Generic;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.Print;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 取引相場のない株式（出資）の評価明細書の 1 表。選ばれた会社ごとに 1 様式:
    /// DataRows[0] は会社（HHZ0KN1）、[1] はその会社の判定画面の行（HHZ0001、VIEWIDX 順）。
    /// </summary>
    internal abstract class PrintHHZSheet : SozokuPrintClass
    {
        protected PrintHHZSheet(string id_, DataManager dm_) : base(id_, dm_)
        {
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // columnNameList_ and valueList_ are paired by index, so valueList_ must have at least
            // as many entries as columnNameList_.
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                SozokuDrawClass drawClass = new SozokuDrawClass(Id, "SozokPrn26.dll", DataManager);
                drawClasses.Add(drawClass);
                // The company rows come first and the judgment rows second; swapping these calls
                // would swap what _D_1_ and _D_2_ read.
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "C1", "HHZ0KN1", drawClass);
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "VIEWIDX", "HHZ0001", drawClass);
            }
        }
    }

    /// <summary>第1表の1 評価上の株主の判定及び会社規模の判定の明細書</summary>
    internal class PrintHHZ010 : PrintHHZSheet { public PrintHHZ010(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第1表の2 評価上の株主の判定及び会社規模の判定の明細書（続）</summary>
    internal class PrintHHZ012 : PrintHHZSheet { public PrintHHZ012(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第2表 特定の評価会社の判定の明細書</summary>
    internal class PrintHHZ020 : PrintHHZSheet { public PrintHHZ020(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第3表 一般の評価会社の株式及び株式に関する権利の価額の計算明細書</summary>
    internal class PrintHHZ030 : PrintHHZSheet { public PrintHHZ030(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第4表 類似業種比準価額等の計算明細書</summary>
    internal class PrintHHZ040 : PrintHHZSheet { public PrintHHZ040(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第5表 1株当たりの純資産価額（相続税評価額）の計算明細書</summary>
    internal class PrintHHZ050_1 : PrintHHZSheet { public PrintHHZ050_1(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第6表 特定の評価会社の株式及び株式に関する権利の価額の計算明細書</summary>
    internal class PrintHHZ060 : PrintHHZSheet { public PrintHHZ060(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第7表 株式等保有特定会社の株式の価額の計算明細書</summary>
    internal class PrintHHZ070 : PrintHHZSheet { public PrintHHZ070(string id_, DataManager dm_) : base(id_, dm_) { } }
    /// <summary>第8表 株式等保有特定会社の株式の価額の計算明細書（続）</summary>
    internal class PrintHHZ080 : PrintHHZSheet { public PrintHHZ080(string id_, DataManager dm_) : base(id_, dm_) { } }

    /// <summary>
    /// ［特定納税猶予分・（C1）一般分］判定。選ばれた C1 ごとに 1 様式: DataRows[0] は HHZ0001 の行（VIEWIDX 順）、
    /// ROWNUM_PERPAGE 行ずつのページ。
    /// </summary>
    internal class PrintHHZ0C1 : SozokuPrintClass
    {
        /// <summary>
        /// This is public and mutable. Here it only feeds PageCount, while each detail field's 行数
        /// in the layout decides which rows a page shows.
        /// </summary>
        public static int ROWNUM_PERPAGE = 15;

        public PrintHHZ0C1(string id_, DataManager dm_) : base(id_, dm_)
        {
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                SozokuDrawClass drawClass = new SozokuDrawClass(Id, "SozokPrn26.dll", DataManager);
                drawClasses.Add(drawClass);
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "VIEWIDX", "HHZ0001", drawClass);
                // Uses DataRows[0], the table just appended: 31 rows give 3 pages.
                drawClass.MaxPageNo = PageCount(drawClass.DataRows[0].Length, ROWNUM_PERPAGE);
            }
        }

        /// <summary>行数をページの行数で割った切り上げ（行がなくても 1）</summary>
        internal static int PageCount(int rowCount_, int perPage_)
        {
            // Ceiling division: 16 rows at 15 per page give (16+14)/15 = 2, exactly 15 rows give
            // 1, and 0 rows still give one page so the form prints once.
            return rowCount_ > 0 ? (rowCount_ + perPage_ - 1) / perPage_ : 1;
        }
    }

    /// <summary>
    /// 第11表付表2の1の2（小規模宅地等の明細）。選ばれた財産（SZAIRI1.C1）ごとに 1 様式:
    /// DataRows[0] は財産の行（SZAIRI1）、[1] はその明細（SZAKYO1、行番号 C5 順）を ROWNUM_PERPAGE 行ずつ。
    /// </summary>
    internal class PrintS11F2X : SozokuPrintClass
    {
        public static int ROWNUM_PERPAGE = 5;

        public PrintS11F2X(string id_, DataManager dm_) : base(id_, dm_)
        {
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            for (int i = 0; i < columnNameList_.Count; i++)
            {
                SozokuDrawClass drawClass = new SozokuDrawClass(Id, "SozokPrn26.dll", DataManager);
                drawClasses.Add(drawClass);
                SetSelectedItems_Append(columnNameList_[i], valueList_[i], "C1", "SZAIRI1", drawClass);
                // Detail rows are those whose C2 equals the selected value, sorted by C5, whatever
                // operator the first selection used.
                SetSelectedItems_Append("C2=", valueList_[i], "C5", "SZAKYO1", drawClass);
                // Pages follow the detail table DataRows[1]: 11 detail rows at 5 per page give 3
                // pages.
                drawClass.MaxPageNo = PrintHHZ0C1.PageCount(drawClass.DataRows[1].Length, ROWNUM_PERPAGE);
            }
        }
    }

    /// <summary>
    /// 相続税の総額の計算書（第5表の付表用）。申告データの項目（S050F1_T_…）だけを印字する 1 様式で、
    /// レコードの選択はない。
    /// </summary>
    internal class PrintS050F0 : SozokuPrintClass
    {
        public PrintS050F0(string id_, DataManager dm_) : base(id_, dm_)
        {
        }

        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            // The key lists are ignored. This single draw class keeps its default of one page and
            // prints only DataManager items.
            drawClasses.Add(new SozokuDrawClass(Id, "SozokPrn26.dll", DataManager));
        }
    }
}
