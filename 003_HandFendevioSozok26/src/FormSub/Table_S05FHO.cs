/*
 * Edits six S050F1_T items as grid rows of a private table (item name, caption, value), where only
 * the value is editable. OK and print preview both call Post, which writes every value back to D.
 * Post then computes the basic deduction as fixed amount + per-heir amount × number of heirs, and
 * the taxable estate as total taxable price − deduction × 10, floored at 0. It stores both results
 * and reloads the grid values from D.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Shared.Sozoku;

namespace Hand.Fendevio.Sozok26.FormSub
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     相続税の総額の計算書（第５表の付表用）：項目 S050F1_T_… を一覧で編集する。
    ///     OK・プレビューで項目に書き、基礎控除額（定額 + 比例額 × 法定相続人の数）と
    ///     課税遺産総額（課税価格の合計額 − 基礎控除額、0 未満は 0）を計算する。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class Table_S05FHO : FormSubEditBase
    {
        /// <summary>印刷プレビュー（FormMain が相続税の総額の計算書を表示する）</summary>
        public event EventHandler buttonPrintPreview;

        /// <summary>
        /// Item name and caption pairs; their order is the grid's row order.
        /// </summary>
        private static readonly string[,] Items =
        {
            { "S050F1_T_1_1_1", "課税価格の合計額（千円）" },
            { "S050F1_T_1_2_1", "基礎控除の定額（万円）" },
            { "S050F1_T_1_2_2", "基礎控除の法定相続人一人当たり（万円）" },
            { "S050F1_T_1_2_3", "法定相続人の数" },
            { "S050F1_T_1_2_4", "遺産に係る基礎控除額（万円）" },
            { "S050F1_T_1_3_1", "課税遺産総額（千円）" },
        };

        private readonly DataTable values = new DataTable("S05FHO");

        public Table_S05FHO(DataManager D)
            : base(D)
        {
            values.Columns.Add("項目", typeof(string));
            values.Columns.Add("内容", typeof(string));
            values.Columns.Add("値", typeof(string));
            for (int i = 0; i < Items.GetLength(0); i++)
            {
                // Values are read from D once, when the form is built.
                values.Rows.Add(Items[i, 0], Items[i, 1], D[Items[i, 0]].S);
            }
            // No row initializer, so the six rows cannot be added to or deleted.
            SettingWork(values, string.Empty, null, null, null, "項目", "内容");
            AddButton("印刷プレビュー", delegate
            {
                // Commit before Post so the value being typed is posted and previewed.
                editor.Commit();
                Post();
                if (buttonPrintPreview != null) buttonPrintPreview(this, EventArgs.Empty);
            });
        }

        protected override bool OnOK()
        {
            Post();
            return true;
        }

        /// <summary>一覧の値を項目に書き、計算する項目を書き直す</summary>
        private void Post()
        {
            foreach (DataRow r in values.Rows)
            {
                D[Convert.ToString(r["項目"])].S = Convert.ToString(r["値"]);
            }
            // Deduction in units of 10,000 yen: a fixed 3000 plus a per-heir 600 with 3 heirs
            // gives 4800.
            decimal kiso = Value("S050F1_T_1_2_1") + Value("S050F1_T_1_2_2") * Value("S050F1_T_1_2_3");
            // The total is in thousands, so the deduction is multiplied by 10: a total of 100000 −
            // 48000 gives 52000, while a total of 40000 gives 0.
            decimal kazei = Math.Max(0m, Value("S050F1_T_1_1_1") - kiso * 10m);
            D["S050F1_T_1_2_4"].S = kiso.ToString();
            D["S050F1_T_1_3_1"].S = kazei.ToString();
            // Reloads the grid from D so it shows the values D now holds, including the two
            // computed ones.
            foreach (DataRow r in values.Rows)
            {
                r["値"] = D[Convert.ToString(r["項目"])].S;
            }
        }

        private decimal Value(string name_)
        {
            return SozokuUtility.StringToDecimal(D[name_].S);
        }
    }
}
