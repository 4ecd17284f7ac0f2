/*
 * Opens the bundled help page in the shell's browser. It builds a file URI with a fragment that
 * names the screen, or the screen and tab when the page has that anchor. If the shell launch
 * fails, it falls back to xdg-open.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// F1 ヘルプ：同梱の Data/Help.html を画面の見出し（id。タブの見出し id_タブ番号 があればそこ）で開く
    /// </summary>
    public static class SozokHelp
    {
        /// <summary>ヘルプのファイル</summary>
        public static string HelpFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Help.html"); }
        }

        /// <summary>
        /// 画面 id_（区分 kubun_、選択中のタブ tab_）のヘルプを既定のブラウザで開く。開いた URI を返す（ファイルがなければ空）。
        /// </summary>
        public static string HelpMain(string id_, string kubun_, int tab_)
        {
            if (!File.Exists(HelpFile))
            {
                return string.Empty;
            }
            string anchor = id_;
            // The whole file is read on each call. For id "KSOZK1" and tab 2, the tab anchor is
            // used only if the text contains id="KSOZK1_2" exactly.
            if (tab_ > 0 && File.ReadAllText(HelpFile).Contains("id=\"" + id_ + "_" + tab_.ToString() + "\""))
            {
                anchor = id_ + "_" + tab_.ToString();
            }
            string uri = new Uri(HelpFile).AbsoluteUri + "#" + anchor;
            try
            {
                Process.Start(uri);
            }
            catch
            {
                // Mono（Linux）は URI を関連付けで開けないので xdg-open に渡す。それもなければ何もしない
                try { Process.Start(new ProcessStartInfo("xdg-open", "\"" + uri + "\"") { UseShellExecute = false }); }
                catch { }
            }
            // The URI is returned even when neither launch succeeded.
            return uri;
        }
    }
}
