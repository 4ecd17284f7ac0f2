/*
 * Keeps one shared ConfigManager whose Setting is read from Data\Settings.xml under the
 * application base folder on the first GetInstance call, and written back by Save with
 * XmlSerializer. Load always starts from a new Setting, so a missing file or any exception while
 * reading leaves the defaults: ColorIndex 0, empty RecentFiles and DataFolder, and IsTPZ1_1_1
 * true. Save creates the Data folder if needed and replaces the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Hand.Fendevio.Lambda
{
    // 設定。実行ファイルのフォルダの Data/Settings.xml（Setting を XmlSerializer で書いたもの）。
    // ファイルがなければ既定値。
    public class ConfigManager
    {
        /// <summary>
        /// Created lazily by GetInstance, which runs Load before returning, so callers never see a
        /// null Setting.
        /// </summary>
        private static ConfigManager instance;

        public static ConfigManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ConfigManager();
                instance.Load();
            }
            return instance;
        }

        public Setting Setting { get; private set; }

        public static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Settings.xml"); }
        }

        public void Load()
        {
            // Assigned before the try so Setting already holds defaults when the file is absent.
            Setting = new Setting();
            try
            {
                if (File.Exists(FilePath))
                {
                    using (FileStream fs = File.OpenRead(FilePath))
                    {
                        Setting = (Setting)new XmlSerializer(typeof(Setting)).Deserialize(fs);
                    }
                }
            }
            catch
            {
                // Any read or parse failure discards the partial result and falls back to
                // defaults, without telling the caller.
                Setting = new Setting();
            }
        }

        public void Save()
        {
            // File.Create needs the folder to exist; CreateDirectory does nothing when it already
            // does.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream fs = File.Create(FilePath))
            {
                new XmlSerializer(typeof(Setting)).Serialize(fs, Setting);
            }
        }
    }

    public class Setting
    {
        public Setting()
        {
            // XmlSerializer runs this constructor before filling elements, so a file without these
            // elements still yields non-null values.
            SozokSetting = new SozokSetting();
            RecentFiles = new List<string>();
            DataFolder = string.Empty;
        }

        // 計算項目の色（ControlsManager.CalcColors の番号）
        public int ColorIndex { get; set; }
        public SozokSetting SozokSetting { get; set; }
        // 最近開いたデータ（新しい順）
        public List<string> RecentFiles { get; set; }
        // データファイルのフォルダ（空ならマイドキュメント）
        public string DataFolder { get; set; }
        // バックアップログ画面の位置と大きさ（空なら既定）
        public string BackupLogBounds { get; set; }
    }

    public class SozokSetting
    {
        public SozokSetting()
        {
            IsTPZ1_1_1 = true;
        }

        // 第1表の付表1の1（税理士欄 等）を印刷する
        public bool IsTPZ1_1_1 { get; set; }
    }
}
