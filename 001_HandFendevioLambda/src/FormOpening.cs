/*
 * Start-up dialog where the user picks new data, a file from the open dialog, or an entry in the
 * recent list. Every choice ends in Choose, which sets FileName and DialogResult together and
 * closes the form, so the caller reads both after ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 起動時の画面。新規作成なら FileName = "New"、データを開くならそのファイルのパス、閉じたら ""。
    public class FormOpening : Form
    {
        private readonly UCDataListRecentOpen recent = new UCDataListRecentOpen();

        public FormOpening()
        {
            Text = "はじめに";
            Width = 640;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;
            FileName = string.Empty;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Top;
            buttons.Height = 40;
            AddButton(buttons, "新規作成", (s, e) => Choose("New"));
            AddButton(buttons, "開く...", (s, e) => OpenFile());
            // Nothing happens when no recent entry is selected.
            AddButton(buttons, "最近開いたデータを開く", (s, e) => { if (recent.SelectedPath != null) Choose(recent.SelectedPath); });
            AddButton(buttons, "キャンセル", (s, e) => Choose(string.Empty));
            Label label = new Label();
            label.Text = "最近開いたデータ";
            label.Dock = DockStyle.Top;
            recent.Dock = DockStyle.Fill;
            recent.FileSelected += Choose;
            // The fill control is added first and the top-docked ones last, so the buttons sit
            // above the label and the list fills the rest.
            Controls.Add(recent);
            Controls.Add(label);
            Controls.Add(buttons);
        }

        private static void AddButton(Control panel_, string text_, EventHandler click_)
        {
            Button b = new Button();
            b.Text = text_;
            b.AutoSize = true;
            b.Click += click_;
            panel_.Controls.Add(b);
        }

        public DataManager DataManager { get; set; }
        // "New"、開くファイルのパス、または ""
        public string FileName { get; set; }

        private void Choose(string fileName_)
        {
            FileName = fileName_;
            // An empty name means cancel; New or any path gives OK.
            DialogResult = fileName_.Length == 0 ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }

        private void OpenFile()
        {
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = DataManager.FileFilter;
                // The dialog starts in the storage folder only when a DataManager with storage has
                // been assigned.
                if (DataManager != null && DataManager.StorageForLoad != null) d.InitialDirectory = DataManager.StorageForLoad.Folder;
                if (d.ShowDialog(this) == DialogResult.OK) Choose(d.FileName);
            }
        }
    }
}
