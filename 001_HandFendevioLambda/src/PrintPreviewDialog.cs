/*
 * A preview window with a toolbar that works in one of two modes, chosen again on every action.
 * Normally the PrintPreviewControl shows Document. When page images are given and no printer can
 * be found, a scrolling PictureBox shows one image at a time instead. ShowImage switches which
 * panel is visible and enables printing only in control mode. Step and Zoom change the page index
 * and zoom factor in image mode, or the control's StartPage and Zoom otherwise. The option button
 * stays hidden until OptionButtonVisible is set, and it passes its clicks on as OptionButtonClick
 * with this form as sender.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 印刷プレビュー画面。PrintPreviewControl に Document のページを表示し、印刷・ページ送り・拡大縮小と、
    // OptionButtonVisible のときオプションボタン（OptionButtonClick を起こす）を持つ。
    // プリンタが一台もない環境（Mono は Document を描けない）では PageImages のページ画像を表示する（印刷は不可）。
    public class PrintPreviewDialog : Form
    {
        public delegate void EventHandlerButtonClick(object sender, EventArgs e);

        // オプションボタンが押された
        public event EventHandlerButtonClick OptionButtonClick;

        private readonly PrintPreviewControl preview = new PrintPreviewControl();
        private readonly ToolStripButton optionButton = new ToolStripButton("印字設定");
        private readonly ToolStripButton printButton;
        private readonly Panel imagePanel = new Panel();
        private readonly PictureBox picture = new PictureBox();
        private IList<Image> pageImages;
        private int page;
        /// <summary>
        /// This is the zoom for image mode only. Each 拡大 multiplies it by 1.25 and each 縮小 by 0.8,
        /// so one of each brings it back to about 1.0.
        /// </summary>
        private double zoom = 1.0;

        public PrintPreviewDialog()
        {
            Text = "印刷プレビュー";
            Width = 900;
            Height = 700;
            StartPosition = FormStartPosition.CenterParent;
            preview.Dock = DockStyle.Fill;
            preview.UseAntiAlias = true;
            ToolStrip bar = new ToolStrip();
            printButton = new ToolStripButton("印刷", null, (s, e) => PrintDocument());
            bar.Items.Add(printButton);
            bar.Items.Add(new ToolStripButton("前ページ", null, (s, e) => Step(-1)));
            bar.Items.Add(new ToolStripButton("次ページ", null, (s, e) => Step(1)));
            bar.Items.Add(new ToolStripButton("拡大", null, (s, e) => Zoom(1.25)));
            bar.Items.Add(new ToolStripButton("縮小", null, (s, e) => Zoom(0.8)));
            imagePanel.Dock = DockStyle.Fill;
            imagePanel.AutoScroll = true;
            imagePanel.Visible = false;
            picture.SizeMode = PictureBoxSizeMode.StretchImage;
            imagePanel.Controls.Add(picture);
            Controls.Add(imagePanel);
            optionButton.Visible = false;
            optionButton.Click += (s, e) => { if (OptionButtonClick != null) OptionButtonClick(this, e); };
            bar.Items.Add(optionButton);
            bar.Items.Add(new ToolStripButton("閉じる", null, (s, e) => Close()));
            Controls.Add(preview);
            // The toolbar is added last because docking is laid out from the back of the z-order.
            // It therefore takes its top strip first, and the two Fill panels share the rest.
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

        // ページの画像（プリンタがないときに表示する）。設定すると先頭ページから表示し直す。
        public IList<Image> PageImages
        {
            get { return pageImages; }
            set
            {
                pageImages = value;
                page = 0;
                ShowImage();
            }
        }

        private bool UseImages
        {
            get
            {
                if (pageImages == null || pageImages.Count == 0) return false;
                // Any exception while asking for printers is treated as having no printers, so the
                // images are shown.
                try { return PrinterSettings.InstalledPrinters.Count == 0; }
                catch (Exception) { return true; }
            }
        }

        private void ShowImage()
        {
            bool images = UseImages;
            imagePanel.Visible = images;
            preview.Visible = !images;
            printButton.Enabled = !images;
            if (!images) return;
            // Clamps the index into the image list. With 3 images, 5 becomes 2 and -1 becomes 0,
            // so paging past either end stays on the last or first page.
            page = Math.Max(0, Math.Min(page, pageImages.Count - 1));
            picture.Image = pageImages[page];
            // Width and height are scaled by zoom and truncated; for example, a 1000×1414 image at
            // 1.25 becomes 1250×1767.
            picture.Size = new Size((int)(picture.Image.Width * zoom), (int)(picture.Image.Height * zoom));
            Text = "印刷プレビュー (" + (page + 1) + " / " + pageImages.Count + ")";
        }

        private void Step(int delta_)
        {
            if (UseImages)
            {
                page += delta_;
                ShowImage();
            }
            else
            {
                // Only the lower bound is checked here.
                preview.StartPage = Math.Max(0, preview.StartPage + delta_);
            }
        }

        private void Zoom(double factor_)
        {
            if (UseImages)
            {
                zoom *= factor_;
                ShowImage();
            }
            else
            {
                // AutoZoom is turned off so the control keeps the manual zoom.
                preview.AutoZoom = false;
                preview.Zoom = preview.Zoom * factor_;
            }
        }

        public bool OptionButtonVisible
        {
            get { return optionButton.Visible; }
            set { optionButton.Visible = value; }
        }

        private void PrintDocument()
        {
            if (Document == null) return;
            using (PrintDialog d = new PrintDialog())
            {
                d.Document = Document;
                // Prints only when the user confirms the dialog. The printer chosen there reaches
                // the print through the same Document.
                if (d.ShowDialog(this) == DialogResult.OK) Document.Print();
            }
        }
    }
}
