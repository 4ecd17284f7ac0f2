/*
 * Helpers the screen tests share for filling tables, finding buttons, answering modal dialogs and
 * reaching the main window's data manager.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;

namespace Sozok26.Tests
{
    /// <summary>テストが画面を操作する手段（行の追加、ボタンを探す、モーダルのダイアログに答える）</summary>
    internal static class Ui
    {
        /// <summary>
        /// Same pairing as PrintTests.AddRow: the arguments alternate column name and value, and
        /// the row is appended to t_.
        /// </summary>
        internal static DataRow Add(DataTable t_, params object[] columnValues_)
        {
            DataRow r = t_.NewRow();
            for (int i = 0; i < columnValues_.Length; i += 2) r[(string)columnValues_[i]] = columnValues_[i + 1];
            t_.Rows.Add(r);
            return r;
        }

        /// <summary>
        /// Depth-first search that returns the first visible button whose text matches exactly, or
        /// null.
        /// </summary>
        internal static Button Find(Control root_, string text_)
        {
            foreach (Control c in root_.Controls)
            {
                if (c is Button && c.Text == text_ && c.Visible) return (Button)c;
                Button b = Find(c, text_);
                if (b != null) return b;
            }
            return null;
        }

        /// <summary>
        ///     T のダイアログが開いたら（モーダルのループの中で）一度だけ act を呼ぶ。
        ///     その後 2 秒たっても開いていれば（ボタンが閉じなかった・act が失敗した）閉じて、テストを止めない。
        /// </summary>
        internal static Timer WhenOpen<T>(Action<T> act_) where T : Form
        {
            Timer timer = new Timer();
            T shown = null;
            int wait = 0;
            timer.Interval = 50;
            // While shown is null, each tick scans the open forms. Once a form is found, ticks
            // only watch it until it hides or 40 ticks pass (about 2 seconds at 50 ms).
            timer.Tick += delegate
            {
                if (shown != null)
                {
                    if (!shown.Visible) timer.Stop();
                    else if (++wait > 40) { timer.Stop(); shown.Close(); }
                    return;
                }
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        shown = (T)f;
                        // If act_ throws, the dialog is closed so its modal loop ends instead of
                        // blocking the test.
                        try { act_(shown); } catch { shown.Close(); }
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        internal static DataManager DataOf(FormMain main_)
        {
            // Reads the private _dataManager field declared on FormMainBase. Rows that tests add
            // to this object are what the screens then show.
            return (DataManager)typeof(FormMainBase).GetField("_dataManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main_);
        }
    }
}
