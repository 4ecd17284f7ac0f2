/*
 * Reads default tax accountant values from Data/Zeirishi.txt beside the application and writes
 * each key starting with X_ZEIRISHI into the given DataManager. Other keys, lines starting with
 * '#', and lines without a name before '=' are skipped.
 */
using System;
using System.IO;
using System.Text;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 税理士マスター：新しい申告に書く税理士の既定値（Data/Zeirishi.txt、「項目名=値」の行）
    /// </summary>
    public static class FormZeirishiMaster
    {
        public static string MasterFile
        {
            // Resolved from the application base directory, not the current working directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Zeirishi.txt"); }
        }

        /// <summary>税理士マスターの X_ZEIRISHI で始まる項目を dm_ に書く（ファイルがなければ何もしない）。</summary>
        public static void DefaultZeirishiSet(DataManager dm_)
        {
            if (!File.Exists(MasterFile))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(MasterFile, Encoding.UTF8))
            {
                int eq = line.IndexOf('=');
                // An eq of -1 (no '=') or 0 (line starts with '=', as in "=abc") is skipped.
                if (line.StartsWith("#") || eq <= 0)
                {
                    continue;
                }
                // The split is at the first '=', so "X_ZEIRISHI_A=a=b" stores the value "a=b".
                string key = line.Substring(0, eq).Trim();
                // Ordinal comparison, so the prefix is case-sensitive.
                if (key.StartsWith("X_ZEIRISHI", StringComparison.Ordinal))
                {
                    // Both key and value are trimmed; a later line with the same key overwrites an
                    // earlier one.
                    dm_[key].SS = line.Substring(eq + 1).Trim();
                }
            }
        }
    }
}
