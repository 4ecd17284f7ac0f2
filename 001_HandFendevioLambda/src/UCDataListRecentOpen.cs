/*
 * Lists the recently opened data files kept in the shared settings and lets the user pick one.
 * Reload builds one row per file that still exists, fills the fiscal-year column from the file's
 * items through FormatItems, and stores the full path in the row's Tag. SelectedPath reads that
 * path back, and a double-click passes it to FileSelected. AddRecent updates and saves the same
 * settings list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 最近開いたデータの一覧（設定の RecentFiles）。事業年度の列は JigyoNendo.Format の <項目名;書式> を
    // 各ファイルの項目の値で埋めたもの。行をダブルクリックすると FileSelected を起こす。
    public class UCDataListRecentOpen : UserControl
    {
        public delegate void FileSelectedHandler(string path_);

        /// <summary>
        /// Shared by every instance. The header text and width are read only when a list is
        /// constructed, but Format is read on each Reload.
        /// </summary>
        public static DataListColumnSetting JigyoNendo = new DataListColumnSetting("事業年度", string.Empty, 90);

        private const int MaxFiles = 10;
        private readonly ListView list = new ListView();

        public event FileSelectedHandler FileSelected;

        public UCDataListRecentOpen()
        {
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.MultiSelect = false;
            list.Columns.Add("ファイル名", 200);
            list.Columns.Add(JigyoNendo.HeaderText, JigyoNendo.Width);
            list.Columns.Add("更新日時", 130);
            list.Columns.Add("場所", 300);
            list.DoubleClick += (s, e) =>
            {
                if (SelectedPath != null && FileSelected != null) FileSelected(SelectedPath);
            };
            Controls.Add(list);
        }

        public string SelectedPath
        {
            get { return list.SelectedItems.Count == 0 ? null : (string)list.SelectedItems[0].Tag; }
        }

        // 一覧を読み直す（なくなったファイルは出さない）
        public void Reload()
        {
            list.Items.Clear();
            foreach (string path in ConfigManager.GetInstance().Setting.RecentFiles)
            {
                // Missing files are only hidden here; they stay in the settings list.
                if (!File.Exists(path)) continue;
                string jigyo;
                try { jigyo = FormatItems(JigyoNendo.Format, DataManager.ReadItems(path)); }
                catch (Exception) { jigyo = string.Empty; }
                ListViewItem item = new ListViewItem(new string[]
                {
                    Path.GetFileName(path), jigyo, File.GetLastWriteTime(path).ToString("yyyy/MM/dd HH:mm"), Path.GetDirectoryName(path)
                });
                item.Tag = path;
                list.Items.Add(item);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Reload();
        }

        // 開いた・保存したファイルを一覧の先頭に入れて設定を保存する
        public static void AddRecent(string path_)
        {
            List<string> files = ConfigManager.GetInstance().Setting.RecentFiles;
            string full = Path.GetFullPath(path_);
            // Paths are compared in full form and without regard to case, so reopening a listed
            // file moves it to the top instead of adding it twice.
            files.RemoveAll(f => string.Equals(f, full, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, full);
            // Keeps at most MaxFiles entries, so adding an 11th drops the oldest one at the end.
            if (files.Count > MaxFiles) files.RemoveRange(MaxFiles, files.Count - MaxFiles);
            ConfigManager.GetInstance().Save();
        }

        // <項目名;書式> を項目の値で置き換える。書式は整数の値に使う（d2 なら 2 桁）。
        public static string FormatItems(string format_, Dictionary<string, string> items_)
        {
            return Regex.Replace(format_ ?? string.Empty, "<([^;>]+)(;([^>]*))?>", m =>
            {
                string v;
                if (!items_.TryGetValue(m.Groups[1].Value, out v)) return string.Empty;
                long n;
                string fmt = m.Groups[3].Value;
                // For example, <NENDO;d2> with NENDO = 5 gives 05. An unknown item gives an empty
                // string, a value that is not an integer is inserted unchanged, and text outside
                // the tags is kept.
                return fmt.Length > 0 && long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n.ToString(fmt) : v;
            });
        }
    }
}
