/*
 * Defines the DataSet that holds the return data and builds every table and column at construction
 * time from an embedded text schema. LoadSchema reads the schema line by line. A TABLE line starts
 * a new table and can copy another table's columns; every other line adds one column or a numbered
 * range of columns, each with a fixed default for its type. Seven tables get a RowTable whose rows
 * are typed classes with read-only column properties; the rest are plain DataTables. TypedRow
 * supplies the getters that read DBNull as 0 or an empty string.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;

namespace DenshiMaster
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     申告データの型付きDataSet。列の定義は埋め込みの Data/DBD.schema.txt
    ///     （"TABLE 名前 [LIKE 元の表]" の行に続けて "列名 型 [見出し]" の行）から読み込む。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class DBD : DataSet
    {
        /// <summary>
        /// Manifest resource name, so the text file has to be embedded under exactly this name.
        /// </summary>
        private const string SchemaResource = "DenshiMaster.DBD.schema.txt";

        public DBD()
        {
            DataSetName = "DBD";
            // GetManifestResourceStream gives null when the resource is missing, and the
            // StreamReader then throws, so a DBD can't be built without the schema.
            using (Stream st = typeof(DBD).Assembly.GetManifestResourceStream(SchemaResource))
            using (StreamReader sr = new StreamReader(st, System.Text.Encoding.UTF8))
            {
                LoadSchema(sr);
            }
        }

        /// <summary>スキーマ定義を読み、表と列を作る。型付き行の表は RowTable で作る。</summary>
        private void LoadSchema(TextReader reader_)
        {
            DataTable table = null;
            string line;
            while ((line = reader_.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Words are split on runs of spaces or tabs, so columns can be aligned freely.
                string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                // Every other line adds columns to the most recent TABLE, so column lines must
                // follow a TABLE line.
                if (w[0] == "TABLE")
                {
                    table = NewTable(w[1]);
                    Tables.Add(table);
                    // "TABLE WS082A01 LIKE S082A01": 作業表は元の表と同じ列で作る
                    if (w.Length > 3 && w[2] == "LIKE")
                    {
                        // The source table must be defined earlier in the file, since Tables[w[3]]
                        // finds only tables already added. Copied columns keep their type, default
                        // and caption, and later lines can still add or retype columns.
                        foreach (DataColumn c in Tables[w[3]].Columns)
                        {
                            DataColumn n = table.Columns.Add(c.ColumnName, c.DataType);
                            n.DefaultValue = c.DefaultValue;
                            n.Caption = c.Caption;
                        }
                    }
                    continue;
                }
                // Everything after the type is the caption, rejoined with single spaces; e.g. "C5
                // string 取得者 氏名" gives the caption "取得者 氏名".
                AddColumns(table, w[0], w[1], w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : null);
            }
        }

        /// <summary>"C3-C10" の範囲指定も受け付けて列を追加する。</summary>
        private static void AddColumns(DataTable table_, string name_, string type_, string caption_)
        {
            int dash = name_.IndexOf('-');
            // A dash after the first character marks a range.
            if (dash > 0)
            {
                // The prefix is the first character, and the numbers sit on each side of the dash
                // with the repeated prefix skipped, so "C3-C10" adds C3 through C10.
                int from = int.Parse(name_.Substring(1, dash - 1));
                int to = int.Parse(name_.Substring(dash + 2));
                for (int n = from; n <= to; n++)
                    AddColumn(table_, name_.Substring(0, 1) + n, type_, caption_);
                return;
            }
            AddColumn(table_, name_, type_, caption_);
        }

        /// <summary>列を追加する。既にある列（範囲指定で作った列）は後の行の型と見出しに直す。</summary>
        private static void AddColumn(DataTable table_, string name_, string type_, string caption_)
        {
            Type type;
            object defaultValue;
            switch (type_)
            {
                // Each type has a fixed zero-like default, so new rows start with 0, 0m, false or
                // an empty string instead of DBNull.
                case "int": type = typeof(int); defaultValue = 0; break;
                case "decimal": type = typeof(decimal); defaultValue = 0m; break;
                case "bool": type = typeof(bool); defaultValue = false; break;
                case "string": type = typeof(string); defaultValue = ""; break;
                // Any other type name stops loading with an error naming the table and column.
                default: throw new InvalidDataException("DBD schema: unknown type " + type_ + " of " + table_.TableName + "." + name_);
            }
            DataColumn col = table_.Columns[name_];
            if (col == null)
            {
                col = table_.Columns.Add(name_, type);
            }
            else
            {
                // A column seen again, such as one made by a range or by LIKE, is retyped. Its
                // default is cleared first and the new type's default is set after. DataType can
                // change only while the table has no rows, which holds during loading.
                col.DefaultValue = DBNull.Value;
                col.DataType = type;
            }
            col.DefaultValue = defaultValue;
            // A line without a caption keeps whatever caption the column already had.
            if (caption_ != null) col.Caption = caption_;
        }

        /// <summary>型付き行を持つ表はその行クラスの表で作る。</summary>
        private static DataTable NewTable(string name_)
        {
            DataTable t;
            switch (name_)
            {
                // These names get typed rows; any name not listed here becomes a plain DataTable.
                case "KZYUZO1": t = new RowTable<KZYUZO1Row>(); break;
                case "SZAIRI1": t = new RowTable<SZAIRI1Row>(); break;
                case "S11F231": t = new RowTable<S11F231Row>(); break;
                case "HHZ0KN1": t = new RowTable<HHZ0KN1Row>(); break;
                case "KSA0101": t = new RowTable<KSA0101Row>(); break;
                case "KSA0111": t = new RowTable<KSA0111Row>(); break;
                case "KSA0202": t = new RowTable<KSA0202Row>(); break;
                default: t = new DataTable(); break;
            }
            t.TableName = name_;
            return t;
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     行クラスが TRow の表。Select などが TRow[] を返す。
        /// </summary>
        /// ------------------------------------------------------------------------
        public class RowTable<TRow> : DataTable where TRow : DataRow
        {
            public RowTable() { }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder_)
            {
                // Reflection with NonPublic is needed because each row class has an internal
                // constructor taking a DataRowBuilder; a TRow without such a constructor fails
                // here when a row is created.
                return (DataRow)Activator.CreateInstance(typeof(TRow),
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { builder_ }, null);
            }

            protected override DataTable CreateInstance()
            {
                // Clone and Copy create their new table through this, so cloned tables keep the
                // typed row class.
                return new RowTable<TRow>();
            }
        }

        /// ------------------------------------------------------------------------
        /// <summary>
        ///     型付き行の共通部分。DBNull は 0 / "" として読む。
        /// </summary>
        /// ------------------------------------------------------------------------
        public abstract class TypedRow : DataRow
        {
            protected TypedRow(DataRowBuilder rb_) : base(rb_) { }

            protected int GetInt(string col_)
            {
                // The column is looked up by name, so a getter for a column the schema lacks
                // throws.
                object o = this[col_];
                // Convert.ToInt32 also accepts decimal or string values, rounding or parsing them.
                return o == DBNull.Value ? 0 : Convert.ToInt32(o);
            }

            protected decimal GetDec(string col_)
            {
                object o = this[col_];
                return o == DBNull.Value ? 0m : Convert.ToDecimal(o);
            }

            protected string GetStr(string col_)
            {
                object o = this[col_];
                return o == DBNull.Value ? "" : o.ToString();
            }
        }

        /// <summary>被相続人（KZYUZO1）</summary>
        public class KZYUZO1Row : TypedRow
        {
            /// <summary>
            /// Rows are created only through RowTable, which reaches this internal constructor by
            /// reflection.
            /// </summary>
            internal KZYUZO1Row(DataRowBuilder rb_) : base(rb_) { }
            /// <summary>
            /// Properties are read-only; writes go through the row indexer or CalculateDefault.Set.
            /// </summary>
            public int C1 { get { return GetInt("C1"); } }
            public int C2 { get { return GetInt("C2"); } }
            public string C31 { get { return GetStr("C31"); } }
        }

        /// <summary>財産（SZAIRI1）</summary>
        public class SZAIRI1Row : TypedRow
        {
            internal SZAIRI1Row(DataRowBuilder rb_) : base(rb_) { }
            public int C1 { get { return GetInt("C1"); } }
            public string C111 { get { return GetStr("C111"); } }
            public string C112 { get { return GetStr("C112"); } }
            public string C113 { get { return GetStr("C113"); } }
            public string C114 { get { return GetStr("C114"); } }
            public string C116 { get { return GetStr("C116"); } }
            public string C117 { get { return GetStr("C117"); } }
            public string C118 { get { return GetStr("C118"); } }
            public string C119 { get { return GetStr("C119"); } }
            public string C120 { get { return GetStr("C120"); } }
            public decimal C121 { get { return GetDec("C121"); } }
            public string C122 { get { return GetStr("C122"); } }
            public string C123 { get { return GetStr("C123"); } }
            public decimal C124 { get { return GetDec("C124"); } }
            public string C171 { get { return GetStr("C171"); } }
            public string C172 { get { return GetStr("C172"); } }
            public string C173 { get { return GetStr("C173"); } }
            public int C211 { get { return GetInt("C211"); } }
            public string C212 { get { return GetStr("C212"); } }
            public decimal C213 { get { return GetDec("C213"); } }
            public decimal C214 { get { return GetDec("C214"); } }
            public string C215 { get { return GetStr("C215"); } }
            public decimal C216 { get { return GetDec("C216"); } }
            public string C217 { get { return GetStr("C217"); } }
            public decimal C218 { get { return GetDec("C218"); } }
            public decimal C219 { get { return GetDec("C219"); } }
            public decimal C220 { get { return GetDec("C220"); } }
            public int C231 { get { return GetInt("C231"); } }
        }

        /// <summary>第11表付表2の3（S11F231）</summary>
        public class S11F231Row : TypedRow
        {
            internal S11F231Row(DataRowBuilder rb_) : base(rb_) { }
            public int C1 { get { return GetInt("C1"); } }
        }

        /// <summary>非上場株式の評価（HHZ0KN1）。C21〜C29 は印刷する明細書のフラグ。</summary>
        public class HHZ0KN1Row : TypedRow
        {
            internal HHZ0KN1Row(DataRowBuilder rb_) : base(rb_) { }
            public int C1 { get { return GetInt("C1"); } }
            /// <summary>
            /// Each flag reads as 0 when unset.
            /// </summary>
            public int C21 { get { return GetInt("C21"); } }
            public int C22 { get { return GetInt("C22"); } }
            public int C23 { get { return GetInt("C23"); } }
            public int C24 { get { return GetInt("C24"); } }
            public int C25 { get { return GetInt("C25"); } }
            public int C26 { get { return GetInt("C26"); } }
            public int C27 { get { return GetInt("C27"); } }
            public int C28 { get { return GetInt("C28"); } }
            public int C29 { get { return GetInt("C29"); } }
        }

        /// <summary>贈与税の申告（KSA0101、C2 人番号）</summary>
        public class KSA0101Row : TypedRow
        {
            internal KSA0101Row(DataRowBuilder rb_) : base(rb_) { }
            public int C2 { get { return GetInt("C2"); } }
        }

        /// <summary>KSA0111（C190 の有無で印字を決める）</summary>
        public class KSA0111Row : TypedRow
        {
            internal KSA0111Row(DataRowBuilder rb_) : base(rb_) { }
            /// <summary>
            /// Reads 0 when the column holds DBNull.
            /// </summary>
            public decimal C190 { get { return GetDec("C190"); } }
        }

        /// <summary>KSA0202（件数だけを見る）</summary>
        public class KSA0202Row : TypedRow
        {
            /// <summary>
            /// Has no properties; being typed only changes the row class.
            /// </summary>
            internal KSA0202Row(DataRowBuilder rb_) : base(rb_) { }
        }
    }
}
