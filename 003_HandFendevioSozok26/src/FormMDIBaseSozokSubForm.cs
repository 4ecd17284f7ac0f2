/*
 * Two dialog bases. FormMDIBaseSozokSubForm swallows the Insert key while SettingFlg is true, by
 * reporting the key as handled. FormMDIBaseSozokSubForm1 shows the page position in its own title.
 */
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     メイン画面から開くサブ画面（ダイアログ）の基本クラス。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozokSubForm : FormMDIBaseSozok
    {
        public FormMDIBaseSozokSubForm() { }
        public FormMDIBaseSozokSubForm(DataManager D) : base(D) { }

        /// <summary>
        ///     メイン画面が「上書き」ツールの状態をこの画面に合わせている間 true。
        ///     その間は Insert キーで上書きモードを切り替えない。
        /// </summary>
        public bool SettingFlg { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SettingFlg && keyData == Keys.Insert)
            {
                // Returning true marks the key as handled, so it goes no further.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     ページを持つサブ画面の基本クラス。ダイアログの間はメイン画面の情報バーが見えないので、
    ///     ページの位置を自分の見出しに出す。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormMDIBaseSozokSubForm1 : FormMDIBaseSozokSubForm
    {
        private string baseText;

        /// <summary>ページの位置を見出しに表示します（ChangePageState イベントの処理）。</summary>
        public new void ChangePageState(int pageNo_, int pageCount_)
        {
            // The first call captures the plain title, and later calls add the page position to
            // it.
            if (baseText == null) baseText = Text;
            // Page 0 of 3 on title "X" gives "X（1 / 3 ページ）"; a count of 1 or less restores "X".
            Text = pageCount_ > 1 ? baseText + "（" + (pageNo_ + 1) + " / " + pageCount_ + " ページ）" : baseText;
        }
    }
}
