/*
 * Shows coded messages through a MessageBox or, when Responder is set, through that function
 * instead, and returns the chosen button as text. Lookup reads the message file once into a static
 * table that all instances share. MessageShow takes the kind and text from that table, picks the
 * buttons and icon from the kind, and builds the caption from Caption followed by the code in
 * brackets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // メッセージの表示。文言は実行ファイルのフォルダの Data/Messages.txt（1行: コード TAB 種類 TAB 文言、
    // 種類は OK / YesNo / YesNoCancel / OKCancel、文言中の \n は改行）から読む。
    // MessageShow は閉じたボタンを "Yes" / "No" / "OK" / "Cancel" で返す。
    public class MessageManager
    {
        /// <summary>
        /// Maps each code to its kind and text. It stays null until the first Lookup and is never
        /// reread after that, so a file that is added or edited later is not seen, and a missing
        /// file leaves the table empty.
        /// </summary>
        private static Dictionary<string, string[]> messages;

        // 設定すると MessageBox の代わりに呼ばれる（コード, 文言, 種類）→ 答え。画面を出せない実行（テスト）用。
        public static Func<string, string, string, string> Responder;

        public MessageManager(string caption_)
        {
            Caption = caption_;
        }

        public string Caption { get; set; }

        public static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Messages.txt"); }
        }

        // コードの（種類, 文言）。ファイルにないコードは OK とコードそのもの。
        public static string[] Lookup(string code_)
        {
            if (messages == null)
            {
                Dictionary<string, string[]> m = new Dictionary<string, string[]>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length >= 3 && p[0].Trim().Length > 0)
                        {
                            // A later line with the same code replaces an earlier one, and fields
                            // after the third tab are ignored. Only the text keeps its surrounding
                            // spaces.
                            m[p[0].Trim()] = new string[] { p[1].Trim(), p[2].Replace("\\n", "\n") };
                        }
                    }
                }
                messages = m;
            }
            string[] r;
            return messages.TryGetValue(code_, out r) ? r : new string[] { "OK", code_ };
        }

        public string MessageShow(string code_)
        {
            string[] m = Lookup(code_);
            if (Responder != null)
            {
                return Responder(code_, m[1], m[0]);
            }
            MessageBoxButtons buttons;
            switch (m[0])
            {
                case "YesNo": buttons = MessageBoxButtons.YesNo; break;
                case "YesNoCancel": buttons = MessageBoxButtons.YesNoCancel; break;
                case "OKCancel": buttons = MessageBoxButtons.OKCancel; break;
                default: buttons = MessageBoxButtons.OK; break;
            }
            // Only the OK kind gets the Information icon; this also covers unknown kinds and codes
            // that are not in the file. Every choice kind gets Question.
            MessageBoxIcon icon = buttons == MessageBoxButtons.OK ? MessageBoxIcon.Information : MessageBoxIcon.Question;
            // The caption is Caption plus the code in brackets; for example, X and E01 give "X
            // [E01]". DialogResult.ToString gives the button name.
            return MessageBox.Show(m[1], Caption + " [" + code_ + "]", buttons, icon).ToString();
        }
    }
}
