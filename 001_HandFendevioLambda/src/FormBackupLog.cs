/*
 * Shows the backup log text file from the Data folder under the application's base directory in a
 * read-only multiline box. It also keeps the window's bounds in the shared configuration: OnLoad
 * restores them when saved, OnFormClosed stores them as an invariant-culture rectangle string and
 * saves.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // バックアップ・標準システム情報更新のログ画面。ログ（Data/BackupLog.txt）を表示し、
    // 画面の位置と大きさを設定（BackupLogBounds）に覚える。SettingFileReset でその表示設定を消す。
    public class FormBackupLog : Form
    {
        public FormBackupLog()
        {
            Text = "バックアップ・標準システム情報更新";
            Width = 600;
            Height = 400;
            TextBox log = new TextBox();
            log.Multiline = true;
            log.ReadOnly = true;
            log.ScrollBars = ScrollBars.Both;
            log.Dock = DockStyle.Fill;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "BackupLog.txt");
            // A missing log leaves the box empty; the file is read once, when the form is built.
            if (File.Exists(path)) log.Text = File.ReadAllText(path);
            Controls.Add(log);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string b = ConfigManager.GetInstance().Setting.BackupLogBounds;
            if (!string.IsNullOrEmpty(b))
            {
                StartPosition = FormStartPosition.Manual;
                // Parsed with the invariant culture, the same way OnFormClosed writes it.
                Bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(b);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ConfigManager.GetInstance().Setting.BackupLogBounds = new RectangleConverter().ConvertToInvariantString(Bounds);
            ConfigManager.GetInstance().Save();
            base.OnFormClosed(e);
        }

        // 表示設定（位置と大きさ）を既定に戻す
        public void SettingFileReset()
        {
            // Null makes the next OnLoad skip restoring, so the form opens with its default size
            // and position.
            ConfigManager.GetInstance().Setting.BackupLogBounds = null;
            ConfigManager.GetInstance().Save();
        }
    }
}
