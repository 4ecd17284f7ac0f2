/*
 * Drives the print preview. MakePrintClass looks the screen or form ID up in a fixed table,
 * creates the matching report class and passes it the keys found in the record table. Preview then
 * expands each draw class into its pages. The same page list feeds both the PrintDocument, which
 * draws the pages one by one in PrintPage, and a set of pre-rendered 100 dpi bitmaps that the
 * dialog shows and that are redrawn when the option button is pressed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.Print;
using PrintPreviewDialog = Hand.Fendevio.Lambda.PrintPreviewDialog;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 帳票の印刷プレビュー。帳票 ID（または画面 ID）の帳票クラスを作って印字するレコードを選び、
    /// その描画クラスのページを Lambda の PrintPreviewDialog に表示する。
    /// </summary>
    public class PrintSozoku
    {
        // 帳票 ID または画面 ID, 帳票 ID, レコードの表, その表のキー列, 帳票クラスに渡す選択列
        private static readonly string[,] reports =
        {
            { "KSA010", "KSA010", "KSA0101", "C2", "C2=" },
            { "Z00000", "KSA010", "KSA0101", "C2", "C2=" },
            { "HHZ0KN", "HHZ0KN", "HHZ0KN1", "C1", "C1=" },
            { "HHZ000", "HHZ0KN", "HHZ0KN1", "C1", "C1=" },
            { "HHZ0C1", "HHZ0C1", "HHZ0001", "C1", "C1=" },
            { "S11F2X", "S11F2X", "SZAKYO1", "C2", "C1=" },
            { "S11F21", "S11F2X", "SZAKYO1", "C2", "C1=" },
            { "S050F0", "S050F0", "", "", "" },
            { "S05FHO", "S050F0", "", "", "" },
        };

        /// <summary>プレビュー表示中（二重に開かない）</summary>
        public static bool IsActived { get; set; }

        private readonly DataManager dm;

        public PrintSozoku(DataManager dm_)
        {
            dm = dm_;
        }

        /// <summary>プレビューにオプションボタン（印字設定）を出す</summary>
        public bool IsOption2 { get; set; }
        /// <summary>オプションボタンが押された</summary>
        public event PrintPreviewDialog.EventHandlerButtonClick Option2_Click;
        /// <summary>プレビュー・メッセージの親</summary>
        public Form MainForm { get; set; }

        /// <summary>帳票 id_ のレコード key_（-1 は全件）をプレビューする</summary>
        public void Preview(string id_, int key_)
        {
            SozokuPrintClass pc = MakePrintClass(id_, key_);
            // A null class means the ID is not in the table. An empty DrawClasses means no key
            // matched, because MakePrintClass returns before SetSelectedItems in that case.
            if (pc == null || pc.DrawClasses.Count == 0)
            {
                MessageBox.Show(MainForm, pc == null ? "この画面の帳票はありません。" : "印刷するデータがありません。", "印刷プレビュー",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            List<KeyValuePair<SozokuDrawClass, int>> pages = new List<KeyValuePair<SozokuDrawClass, int>>();
            // Pages are listed draw class by draw class: classes A and B with MaxPageNo 2 and 1
            // give (A,1), (A,2), (B,1).
            foreach (SozokuDrawClass drawClass in pc.DrawClasses)
            {
                for (int p = 1; p <= drawClass.MaxPageNo; p++)
                {
                    pages.Add(new KeyValuePair<SozokuDrawClass, int>(drawClass, p));
                }
            }
            // The images are rendered before the dialog opens, so it has pages to show even
            // without a printer.
            List<Image> images = RenderPages(pages);
            using (PrintDocument doc = MakeDocument(pc.Id, pages))
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                dialog.Document = doc;
                // プリンタのない環境ではページの画像を表示する
                dialog.PageImages = images;
                dialog.OptionButtonVisible = IsOption2;
                // After the subscriber changes settings, the handler re-renders every page and
                // swaps the new images in before disposing the old ones, so the dialog never holds
                // disposed images.
                dialog.OptionButtonClick += (s, e) =>
                {
                    if (Option2_Click != null) Option2_Click(s, e);
                    // 印字設定が変わったら描き直す
                    dialog.PreviewControl.InvalidatePreview();
                    List<Image> old = images;
                    images = RenderPages(pages);
                    dialog.PageImages = images;
                    old.ForEach(x => x.Dispose());
                };
                dialog.ShowDialog(MainForm);
            }
            // images is captured by the handler, so this disposes the latest set, not necessarily
            // the one rendered first.
            images.ForEach(x => x.Dispose());
        }

        /// <summary>帳票クラスを作って印字するレコードを選ぶ。帳票のない id_ なら null。</summary>
        public SozokuPrintClass MakePrintClass(string id_, int key_)
        {
            // Linear search for the first row whose first column equals id_; a screen ID and a
            // form ID can map to the same report class.
            int r = 0;
            while (r < reports.GetLength(0) && reports[r, 0] != id_) r++;
            if (r == reports.GetLength(0)) return null;

            SozokuPrintClass pc;
            // Form IDs not named in the switch get PrintS050F0; the S050F0 rows reach it through
            // the default branch.
            switch (reports[r, 1])
            {
                case "KSA010": pc = new PrintKSA010("KSA010", dm); break;
                case "HHZ0KN": pc = new PrintHHZ0KN("HHZ0KN", dm); break;
                case "HHZ0C1": pc = new PrintHHZ0C1("HHZ0C1", dm); break;
                case "S11F2X": pc = new PrintS11F2X("S11F2X", dm); break;
                default: pc = new PrintS050F0("S050F0", dm); break;
            }
            List<string> columns = new List<string>();
            List<int> values = new List<int>();
            // Rows with an empty table name skip key selection and call SetSelectedItems with
            // empty lists.
            if (reports[r, 2].Length > 0)
            {
                // レコードの表にある key_（-1 なら表のすべてのキー、小さい順）
                DataTable table = dm.T.Tables[reports[r, 2]];
                string keyColumn = reports[r, 3];
                // key_ -1 gives an empty filter and so every row. Rows come sorted by the key
                // column, so equal keys are adjacent.
                foreach (DataRow row in table.Select(key_ < 0 ? "" : keyColumn + "=" + key_, keyColumn))
                {
                    int value = Convert.ToInt32(row[keyColumn]);
                    // Consecutive duplicates are dropped: keys 1, 1, 2 give values [1, 2], each
                    // paired with the row's selection column.
                    if (values.Count == 0 || values[values.Count - 1] != value)
                    {
                        columns.Add(reports[r, 4]);
                        values.Add(value);
                    }
                }
                // When no rows match, the class is returned without draw classes, which Preview
                // reports as no data.
                if (values.Count == 0) return pc;
            }
            pc.SetSelectedItems(columns, values);
            return pc;
        }

        /// <summary>ページを順に印字する A4 縦の文書</summary>
        private static PrintDocument MakeDocument(string name_, List<KeyValuePair<SozokuDrawClass, int>> pages_)
        {
            int index = 0;
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = name_;
            // PaperSize takes hundredths of an inch, so 827 by 1169 is 8.27 by 11.69 inches, the
            // A4 size.
            doc.DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
            doc.DefaultPageSettings.Landscape = false;
            // Resetting on BeginPrint lets the same document be previewed and then printed, each
            // run starting from the first page.
            doc.BeginPrint += (s, e) => index = 0;
            doc.PrintPage += (s, e) =>
            {
                pages_[index].Key.DrawPage(e.Graphics, pages_[index].Value);
                index++;
                // HasMorePages turns false after the last entry of pages_.
                e.HasMorePages = index < pages_.Count;
            };
            return doc;
        }

        /// <summary>各ページを A4（100dpi）の画像に描く</summary>
        private static List<Image> RenderPages(List<KeyValuePair<SozokuDrawClass, int>> pages_)
        {
            List<Image> images = new List<Image>();
            foreach (KeyValuePair<SozokuDrawClass, int> page in pages_)
            {
                // 827 by 1169 pixels at 100 dpi is the A4 page, so DrawPage's DPI-based mm
                // conversion matches the paper layout.
                Bitmap bmp = new Bitmap(827, 1169);
                bmp.SetResolution(100f, 100f);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    // A new bitmap starts transparent, so it is cleared to white before the page
                    // is drawn.
                    g.Clear(Color.White);
                    page.Key.DrawPage(g, page.Value);
                }
                images.Add(bmp);
            }
            return images;
        }
    }
}
