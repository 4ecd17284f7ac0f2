using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 印刷プレビュー画面。PrintPreviewControl に Document のページを表示し、印刷・ページ送り・拡大縮小と、
    // OptionButtonVisible のときオプションボタン（OptionButtonClick を起こす）を持つ。
    public class PrintPreviewDialog : Form
    {
        public delegate void EventHandlerButtonClick(object sender, EventArgs e);

        // オプションボタンが押された
        public event EventHandlerButtonClick OptionButtonClick;

        private readonly PrintPreviewControl preview = new PrintPreviewControl();
        private readonly ToolStripButton optionButton = new ToolStripButton("印字設定");

        public PrintPreviewDialog()
        {
            Text = "印刷プレビュー";
            Width = 900;
            Height = 700;
            StartPosition = FormStartPosition.CenterParent;
            preview.Dock = DockStyle.Fill;
            preview.UseAntiAlias = true;
            ToolStrip bar = new ToolStrip();
            bar.Items.Add(new ToolStripButton("印刷", null, (s, e) => PrintDocument()));
            bar.Items.Add(new ToolStripButton("前ページ", null, (s, e) => preview.StartPage = Math.Max(0, preview.StartPage - 1)));
            bar.Items.Add(new ToolStripButton("次ページ", null, (s, e) => preview.StartPage = preview.StartPage + 1));
            bar.Items.Add(new ToolStripButton("拡大", null, (s, e) => { preview.AutoZoom = false; preview.Zoom = preview.Zoom * 1.25; }));
            bar.Items.Add(new ToolStripButton("縮小", null, (s, e) => { preview.AutoZoom = false; preview.Zoom = preview.Zoom / 1.25; }));
            optionButton.Visible = false;
            optionButton.Click += (s, e) => { if (OptionButtonClick != null) OptionButtonClick(this, e); };
            bar.Items.Add(optionButton);
            bar.Items.Add(new ToolStripButton("閉じる", null, (s, e) => Close()));
            Controls.Add(preview);
            Controls.Add(bar);
        }

        public PrintPreviewControl PreviewControl
        {
            get { return preview; }
        }

        public PrintDocument Document
        {
            get { return preview.Document; }
            set { preview.Document = value; }
        }

        public bool OptionButtonVisible
        {
            get { return optionButton.Visible; }
            set { optionButton.Visible = value; }
        }

        public string OptionButtonText
        {
            get { return optionButton.Text; }
            set { optionButton.Text = value; }
        }

        private void PrintDocument()
        {
            if (Document == null) return;
            using (PrintDialog d = new PrintDialog())
            {
                d.Document = Document;
                if (d.ShowDialog(this) == DialogResult.OK) Document.Print();
            }
        }
    }
}
