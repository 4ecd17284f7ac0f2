/*
 * Keeps a rolling, timestamped log in a ListBox that fills a window kept out of the taskbar, and
 * echoes each entry to the debug output; a user close only hides the window, so the entries
 * survive.
 */
using System;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok26.FormDebug
{
    /// <summary>
    /// 動作ログ（再計算の対象と計測結果など）。最後の MaxLines 行を持ち、表示すればその一覧を見られる。
    /// </summary>
    public class DebugLogForm : Form
    {
        private const int MaxLines = 1000;
        private readonly ListBox list = new ListBox();

        public DebugLogForm()
        {
            Text = "動作ログ";
            Width = 640;
            Height = 400;
            ShowInTaskbar = false;
            list.Dock = DockStyle.Fill;
            list.HorizontalScrollbar = true;
            Controls.Add(list);
        }

        /// <summary>時刻付きで一行足す（古い行から捨てる）</summary>
        public void EventLogAdd(string text_)
        {
            list.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff") + "  " + text_);
            while (list.Items.Count > MaxLines) list.Items.RemoveAt(0);
            System.Diagnostics.Debug.WriteLine(text_);
        }

        /// <summary>閉じても捨てずに隠す（ログを持ち続ける）</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide; other close reasons let the form close
            // normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
