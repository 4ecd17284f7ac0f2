/*
 * Keeps one data set in memory: the program's DataSet T, named string items created on first
 * access, and per-file lists. Writing an item through S marks the data modified and raises
 * Calculate through InvokeCalculate, unless InvokeEvent is false or the data is read-only. Save
 * copies every table of T into a new DataSet, adds an item table and a list table, and writes it
 * all as XML with schema. Load reads such a file, clears the current data through NewData, merges
 * only the tables T already has, then restores items and lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

namespace Hand.Fendevio.Lambda
{
    // 計算イベント（プログラムが DataManager.Calculate に登録する）
    public delegate void CalculateEventHandler(DataManager dm_, CalcEventArgs e_);

    // データ（申告一件分）の管理。T はプログラムの DataSet、項目は名前付きの文字列値。
    // データファイルは T の各テーブルと項目（LAMBDA_ITEM）、編集したリスト（LAMBDA_LIST）を一つの DataSet XML にしたもの。
    public class DataManager
    {
        // データファイルの開く・保存ダイアログのフィルタ
        public const string FileFilter = "相続税データ (*.s26)|*.s26|すべてのファイル (*.*)|*.*";

        /// <summary>
        /// Names of the item and list tables inside the file; Load keeps them out of the merge into
        /// T.
        /// </summary>
        private const string ItemTable = "LAMBDA_ITEM";
        private const string ListTable = "LAMBDA_LIST";

        /// <summary>
        /// The indexer fills this lazily, so every name ever read gets an entry, while Save writes
        /// only non-empty values.
        /// </summary>
        private readonly Dictionary<string, DataItem> items = new Dictionary<string, DataItem>();
        // データファイルごとに編集されたリスト（ListSource より優先）
        internal readonly Dictionary<string, string[,]> FileLists = new Dictionary<string, string[,]>();

        public DataManager(DataSet t_)
        {
            T = t_;
            InvokeEvent = true;
            FilePath = string.Empty;
            InitialShinkokuKubun = string.Empty;
            ListSource = new Dictionary<string, string[,]>();
        }
        public DataSet T { get; private set; }
        public bool Modified { get; set; }
        public bool IsReadOnly { get; set; }
        public string FilePath { get; set; }
        public LambdaStorage StorageForLoad { get; set; }
        public int Ban { get; set; }
        public int Version { get; set; }
        public string InitialShinkokuKubun { get; set; }
        // false の間は項目の S 書き込みで計算イベントを起こさない
        public bool InvokeEvent { get; set; }
        // 次の計算を全計算にする（ForcedInvokeCalculate で消費される）
        public bool AllCalculate { get; set; }
        public MessageManager MessageManKobetu { get; set; }
        // 項目のリスト（L）の既定値。プログラムが項目名をキーに設定する。
        public Dictionary<string, string[,]> ListSource { get; set; }

        // 計算イベント
        public event CalculateEventHandler Calculate;

        /// <summary>
        /// Never returns null: an unknown name creates and stores an empty item, so reading an item
        /// is enough to register it.
        /// </summary>
        public DataItem this[string name_]
        {
            get
            {
                DataItem item;
                if (!items.TryGetValue(name_, out item))
                {
                    item = new DataItem(this, name_);
                    items.Add(name_, item);
                }
                return item;
            }
        }

        public DataItem this[object name_]
        {
            get { return this[Convert.ToString(name_)]; }
        }

        // 計算イベントを起こす（InvokeEvent が false なら何もしない）
        public void InvokeCalculate(CalcEventArgs e_)
        {
            if (InvokeEvent && Calculate != null)
            {
                Calculate(this, e_);
            }
        }

        // InvokeEvent に関わらず計算イベントを起こす。AllCalculate ならば全計算として。
        public void ForcedInvokeCalculate()
        {
            // The finally clears AllCalculate even when a handler throws, so a full calculation is
            // requested for one call only.
            try
            {
                if (Calculate != null)
                {
                    Calculate(this, new CalcEventArgs(string.Empty, null, -1, AllCalculate));
                }
            }
            finally
            {
                AllCalculate = false;
            }
        }
        // 新しい空のデータにする
        public void NewData()
        {
            // AcceptChanges after Clear leaves the emptied tables with no pending changes.
            T.Clear();
            T.AcceptChanges();
            // Dropping the items means DataItem objects obtained earlier are no longer those the
            // indexer returns.
            items.Clear();
            FileLists.Clear();
            FilePath = string.Empty;
            IsReadOnly = false;
            Modified = false;
        }

        // データを閉じる（空のデータに戻す）
        public void Close()
        {
            NewData();
        }

        // データファイルを読み込む
        public void Load(string path_)
        {
            // The file is read before NewData, so a file that fails to read throws while the
            // current data is still in place.
            DataSet file = ReadFile(path_);
            NewData();
            bool enforce = T.EnforceConstraints;
            // Constraints are off during the merge so tables can be filled in any order; the
            // finally restores the previous setting.
            T.EnforceConstraints = false;
            try
            {
                foreach (DataTable src in file.Tables)
                {
                    // Tables the file has but T does not define are skipped, and
                    // MissingSchemaAction.Ignore drops columns T lacks.
                    if (src.TableName != ItemTable && src.TableName != ListTable && T.Tables.Contains(src.TableName))
                    {
                        T.Tables[src.TableName].Merge(src, false, MissingSchemaAction.Ignore);
                    }
                }
                // AcceptChanges marks the loaded rows Unchanged, so freshly opened data has no
                // pending changes.
                T.AcceptChanges();
                foreach (KeyValuePair<string, string> kv in ItemsOf(file))
                {
                    // Written through ESS, which raises no calculate event and leaves Modified
                    // alone.
                    this[kv.Key].ESS = kv.Value;
                }
                if (file.Tables.Contains(ListTable))
                {
                    Dictionary<string, List<string[]>> rows = new Dictionary<string, List<string[]>>();
                    // Sorting by NAME, ROWNO restores each list's row order, e.g. file rows
                    // (A,1),(A,0) come back as A[0], A[1].
                    foreach (DataRow r in file.Tables[ListTable].Select("", "NAME, ROWNO"))
                    {
                        string name = r["NAME"].ToString();
                        if (!rows.ContainsKey(name)) rows.Add(name, new List<string[]>());
                        rows[name].Add(new string[] { r["C0"].ToString(), r["C1"].ToString() });
                    }
                    foreach (KeyValuePair<string, List<string[]>> kv in rows)
                    {
                        // Rebuilt as string[n, 2], the same shape Save writes.
                        string[,] list = new string[kv.Value.Count, 2];
                        for (int i = 0; i < kv.Value.Count; i++)
                        {
                            list[i, 0] = kv.Value[i][0];
                            list[i, 1] = kv.Value[i][1];
                        }
                        FileLists[kv.Key] = list;
                    }
                }
            }
            finally
            {
                T.EnforceConstraints = enforce;
            }
            FilePath = path_;
            Modified = false;
        }

        // データファイルに保存する
        public void Save(string path_)
        {
            // The status item is set before the copy, so it is written into the item table too.
            this["X_STATUS"].ESS = DataStatusType.Saved.ToString();
            DataSet file = new DataSet("LambdaData");
            foreach (DataTable t in T.Tables)
            {
                // Copy clones schema and rows, so the file DataSet never takes T's own tables.
                file.Tables.Add(t.Copy());
            }
            DataTable it = file.Tables.Add(ItemTable);
            it.Columns.Add("NAME", typeof(string));
            it.Columns.Add("VALUE", typeof(string));
            foreach (DataItem item in items.Values)
            {
                // Empty values are left out; on Load such an item simply keeps its empty default.
                if (item.S != string.Empty)
                {
                    it.Rows.Add(item.Name, item.S);
                }
            }
            DataTable lt = file.Tables.Add(ListTable);
            lt.Columns.Add("NAME", typeof(string));
            lt.Columns.Add("ROWNO", typeof(int));
            lt.Columns.Add("C0", typeof(string));
            lt.Columns.Add("C1", typeof(string));
            foreach (KeyValuePair<string, string[,]> kv in FileLists)
            {
                for (int i = 0; i < kv.Value.GetLength(0); i++)
                {
                    // A one-column list is stored with an empty code.
                    lt.Rows.Add(kv.Key, i, kv.Value[i, 0], kv.Value.GetLength(1) > 1 ? kv.Value[i, 1] : "");
                }
            }
            // The folder is created first so WriteXml does not fail on a missing directory;
            // GetFullPath resolves a relative path against the current directory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path_)));
            file.WriteXml(path_, XmlWriteMode.WriteSchema);
            FilePath = path_;
            Modified = false;
        }

        // データファイルの項目だけを読む（最近開いたデータの一覧用）
        public static Dictionary<string, string> ReadItems(string path_)
        {
            // Reads the whole file but returns only its item table as name to value, without
            // touching any DataManager.
            return ItemsOf(ReadFile(path_));
        }

        private static DataSet ReadFile(string path_)
        {
            DataSet file = new DataSet();
            file.ReadXml(path_, XmlReadMode.ReadSchema);
            return file;
        }

        private static Dictionary<string, string> ItemsOf(DataSet file_)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (file_.Tables.Contains(ItemTable))
            {
                foreach (DataRow r in file_.Tables[ItemTable].Rows)
                {
                    // A repeated name keeps the value of its last row.
                    result[r["NAME"].ToString()] = r["VALUE"].ToString();
                }
            }
            return result;
        }
    }

    // DataManager の項目。値は一つの文字列で、未設定は空文字。
    // S: 書き込むと Modified を立て、InvokeEvent 中は計算イベントを起こす（照会モードでは書かない）。
    // SS: イベントなしで書く（照会モードでは書かない）。ESS: 表示用、照会モードでも書く。
    // B / I / C: bool / int / decimal として読み書き（書き込みは S と同じ）。L[key]: リスト（string[行, 2]）。
    public class DataItem
    {
        private readonly DataManager dm;
        /// <summary>
        /// Never null: every setter maps null to the empty string.
        /// </summary>
        private string value = string.Empty;

        internal DataItem(DataManager dm_, string name_)
        {
            dm = dm_;
            Name = name_;
        }

        public string Name { get; private set; }

        public string S
        {
            get { return value; }
            set
            {
                // Read-only mode drops the write silently, and an unchanged value returns before
                // Modified or the event, so writing the same text twice raises the event once.
                if (dm.IsReadOnly) return;
                string v = value ?? string.Empty;
                if (v == this.value) return;
                this.value = v;
                dm.Modified = true;
                // The event fires after the value is stored, so handlers read the new value.
                dm.InvokeCalculate(new CalcEventArgs(Name));
            }
        }

        public string SS
        {
            get { return value; }
            set
            {
                if (dm.IsReadOnly) return;
                this.value = value ?? string.Empty;
            }
        }

        public string ESS
        {
            get { return value; }
            set { this.value = value ?? string.Empty; }
        }

        public bool B
        {
            get
            {
                // Only "true" or "1", ignoring case and surrounding spaces, reads as true;
                // anything else, including empty, is false.
                string v = value.Trim().ToLowerInvariant();
                return v == "true" || v == "1";
            }
            set { S = value ? "true" : "false"; }
        }

        public int I
        {
            // Truncates toward zero, e.g. a C of -2.7 gives -2.
            get { return (int)Math.Truncate(C); }
            // Invariant culture keeps the stored text free of local number formatting.
            set { S = value.ToString(CultureInfo.InvariantCulture); }
        }

        public decimal C
        {
            get { return Utility.ToDecimal(value); }
            set { S = value.ToString(CultureInfo.InvariantCulture); }
        }

        public DataItemList L
        {
            // A new view is made on each access; it holds only the manager and the name, and the
            // lists themselves live in the manager.
            get { return new DataItemList(dm, Name); }
        }
    }

    // 項目のリスト。行ごとに [0] 表示文字列、[1] コード。key が null なら項目自身のリスト、
    // それ以外は「項目名/key」のリスト。データファイルで編集されたものを優先し、なければ ListSource、なければ空。
    public class DataItemList
    {
        private readonly DataManager dm;
        private readonly string name;

        internal DataItemList(DataManager dm_, string name_)
        {
            dm = dm_;
            name = name_;
        }

        public string[,] this[string key_]
        {
            get
            {
                // For example, item "A" with key "x" looks up "A/x".
                string k = key_ == null ? name : name + "/" + key_;
                string[,] list;
                if (dm.FileLists.TryGetValue(k, out list)) return list;
                if (dm.ListSource != null && dm.ListSource.TryGetValue(k, out list)) return list;
                // A new empty 0×2 array is returned and not stored, so writing into it changes
                // nothing.
                return new string[0, 2];
            }
            set
            {
                string k = key_ == null ? name : name + "/" + key_;
                // The array itself is stored under the key and saved with the data, even when it
                // equals the ListSource default; null becomes an empty list.
                dm.FileLists[k] = value ?? new string[0, 2];
                dm.Modified = true;
            }
        }
    }

    // データファイルを置くフォルダ（開く・保存ダイアログの初期フォルダ）
    public class LambdaStorage
    {
        public LambdaStorage(string folder_)
        {
            Folder = folder_;
        }

        public string Folder { get; set; }
    }
}
