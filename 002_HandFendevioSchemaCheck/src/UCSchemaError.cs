/*
 * An error-list pane whose column widths and display order are kept in a per-user text file. Each
 * instance loads the file when constructed, saves whenever a column width changes, and saves again
 * when disposed. All live instances are held in a static list, so SettingReset_Sozok can delete
 * the file and reset every open pane. The loading flag stops width changes made while applying a
 * setting from being written back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Hand.Fendevio.SchemaCheck
{
    /// <summary>
    /// スキーマチェックのエラー一覧ペイン。列の幅と並び順は利用者ごとの設定ファイルに保存され、
    /// SettingReset_Sozok で既定に戻る。
    /// </summary>
    public class UCSchemaError : UserControl
    {
        #region 列の既定
        static readonly string[] ColumnTexts = { "No", "対象", "帳票", "項目", "エラー内容" };
        static readonly int[] DefaultWidths = { 40, 60, 140, 160, 400 };
        #endregion

        /// <summary>
        /// Holds every constructed pane until it is disposed. Dispose removes the pane from this
        /// list, so a second Dispose does not save again.
        /// </summary>
        static readonly List<UCSchemaError> instances = new List<UCSchemaError>();
        readonly ListView listView1 = new ListView();
        bool loading;

        public UCSchemaError()
        {
            loading = true;
            Name = "UCSchemaError";
            Text = "エラー一覧";
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.AllowColumnReorder = true;
            listView1.HideSelection = false;
            for (int i = 0; i < ColumnTexts.Length; i++) listView1.Columns.Add(ColumnTexts[i], DefaultWidths[i]);
            // Only width changes trigger a save. A column dragged to a new position is written at
            // the next width change or when the pane is disposed.
            listView1.ColumnWidthChanged += (s, e) => { if (!loading) SaveSetting(); };
            Controls.Add(listView1);
            LoadSetting();
            loading = false;
            instances.Add(this);
        }

        #region 表示設定
        /// <summary>相続税の表示設定ファイル（列ごとに「幅,表示順」の行）。</summary>
        static string SettingPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Hand.Fendevio", "SchemaCheck", "UCSchemaError_Sozok.txt");
            }
        }

        /// <summary>エラー一覧の表示設定（列の幅・並び順）を既定に戻す。</summary>
        public static void SettingReset_Sozok()
        {
            try { if (File.Exists(SettingPath)) File.Delete(SettingPath); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            // Iterates over a copy of the list. Each pane gets default widths and its natural
            // column order, and nothing is saved because ApplySetting sets loading.
            foreach (UCSchemaError uc in instances.ToArray()) uc.ApplySetting(DefaultWidths, null);
        }

        void LoadSetting()
        {
            try
            {
                if (!File.Exists(SettingPath)) return;
                string[] lines = File.ReadAllLines(SettingPath);
                // If the file's line count differs from the column count, the file is ignored and
                // the constructor's default widths stay. A line that fails to parse makes the
                // catch below apply the defaults.
                if (lines.Length != ColumnTexts.Length) return;
                int[] widths = new int[lines.Length], order = new int[lines.Length];
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] v = lines[i].Split(',');
                    widths[i] = int.Parse(v[0]);
                    order[i] = int.Parse(v[1]);
                }
                ApplySetting(widths, order);
            }
            catch (Exception) { ApplySetting(DefaultWidths, null); }
        }

        void ApplySetting(int[] widths_, int[] order_)
        {
            loading = true;
            try
            {
                for (int i = 0; i < widths_.Length; i++) listView1.Columns[i].Width = widths_[i];
                // Widths are set before display order. With no order given, each column goes back
                // to its own index.
                for (int i = 0; i < widths_.Length; i++) listView1.Columns[i].DisplayIndex = order_ == null ? i : order_[i];
            }
            finally { loading = false; }
        }

        void SaveSetting()
        {
            try
            {
                string[] lines = new string[listView1.Columns.Count];
                for (int i = 0; i < lines.Length; i++)
                    lines[i] = listView1.Columns[i].Width + "," + listView1.Columns[i].DisplayIndex;
                // Creates the folder on the first save. I/O and permission errors are swallowed,
                // so the pane keeps working without a saved layout.
                Directory.CreateDirectory(Path.GetDirectoryName(SettingPath));
                File.WriteAllLines(SettingPath, lines);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && instances.Remove(this)) SaveSetting();
            base.Dispose(disposing);
        }
    }
}
