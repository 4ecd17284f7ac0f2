/*
 * Sets up visual styles and GDI-based control text, which must happen before any window exists,
 * then runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace Hand.Fendevio.Sozok26
{
    static class Program
    {
        /// <summary>プログラムの開始：メイン画面を出す</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
