/*
 * Asset selection screens over the WSELTB1 rows of one kind: 1, 2 or 3. The shared base binds the
 * editor to that kind, renames OK to make, and on OK asks the owner through ButtonMakeClick to
 * build the form, storing the returned number in IsNo. Kind 1 adds a preview button. Kind 2 adds a
 * usage-kind button and, when ButtonMakeClick_Reset is bound, rebuilds an existing form instead of
 * making a new one.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.FormSub;

namespace Hand.Fendevio.Sozok26.FormSelectSub
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     財産の選択画面（WSELTB1 の帳票区分の行）の共通部分。財産ごとに「選択」（C4）を付け、
    ///     作成（OK）で ButtonMakeClick に帳票を作らせ、返った番号を IsNo にして閉じる。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormZaisanSubBase : FormSubEditBase
    {
        public delegate int Event_FSelect_ButtonMakeClick(SozokCommonCls.ZaisanSelectFormType Type_);

        public event Event_FSelect_ButtonMakeClick ButtonMakeClick;

        /// <summary>作った（選んだ）帳票の番号。作らなかったときは空。</summary>
        public string IsNo { get; protected set; }

        protected readonly SozokCommonCls.ZaisanSelectFormType IsFormType;

        protected FormZaisanSubBase(DataManager D, SozokCommonCls.ZaisanSelectFormType type_, int kind_)
            : base(D)
        {
            IsFormType = type_;
            IsNo = string.Empty;
            buttonOK.Text = "作成";
            // The filter C1=kind means each subclass sees only its own rows, e.g. kind 2 gives
            // C1=2.
            SettingWork("WSELTB1", "C1=" + kind_.ToString(), "VIEWIDX", null, null, "C1", "C2", "C3", "C5");
        }

        /// <summary>選んだ財産で帳票を作る（番号 0 は作った帳票なし）</summary>
        protected override bool OnOK()
        {
            if (ButtonMakeClick != null)
            {
                // A number of 0 or less leaves IsNo empty, meaning no form was made. IsChange is
                // set whenever the handler ran, and with no handler the dialog closes with nothing
                // changed.
                int no = ButtonMakeClick(IsFormType);
                IsNo = no > 0 ? no.ToString() : string.Empty;
                IsChange = true;
            }
            return true;
        }

        /// <summary>カーソルのある行の財産番号（WSELTB1.C3、行がなければ 0）</summary>
        protected int SelectedAsset
        {
            get
            {
                if (editor.CurrentRow == null) return 0;
                DataRowView rv = editor.CurrentRow.DataBoundItem as DataRowView;
                // No current row, or a row not bound to a DataRowView, gives 0, which callers
                // treat as no asset.
                return rv == null ? 0 : CalculateDefault.Int(rv.Row, "C3");
            }
        }
    }

    /// <summary>小規模宅地等の選択（第11表付表2の1の2、区分 1）。プレビューで付表を見られる。</summary>
    public class FormS11F21Select1 : FormZaisanSubBase
    {
        public delegate void Event_FSelect_ButtonPreviewClick(SozokCommonCls.ZaisanSelectFormType Type_);

        public event Event_FSelect_ButtonPreviewClick ButtonPreviewClick;

        public FormS11F21Select1(DataManager D)
            : base(D, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2, 1)
        {
            AddButton("プレビュー", delegate
            {
                // Preview raises the event without closing the dialog.
                if (ButtonPreviewClick != null) ButtonPreviewClick(IsFormType);
            });
        }
    }

    /// <summary>特定計画山林の選択（第11表付表4、区分 3）</summary>
    public class FormS11F40Select1 : FormZaisanSubBase
    {
        public FormS11F40Select1(DataManager D)
            : base(D, SozokCommonCls.ZaisanSelectFormType.第11表付表4, 3)
        {
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     一の宅地等の選択（第11表付表2の3、区分 2）。一の宅地等の画面から開いたとき
    ///     （ButtonMakeClick_Reset が結ばれている）は、その一の宅地等（IsC1 の財産、番号 IsC232）を
    ///     作り直す。利用区分は選んだ財産の ButtonKubunClick（財産番号、一の宅地等の行番号 C233）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormS11F23Select : FormZaisanSubBase
    {
        public delegate void Event_FSelect_ButtonMakeClick_Reset(int C1_, int C232_);
        public delegate void Event_ButtonKubunClick(int C1_, int C233_);

        public event Event_FSelect_ButtonMakeClick_Reset ButtonMakeClick_Reset;
        public event Event_ButtonKubunClick ButtonKubunClick;

        public int IsC1 { get; set; }
        public int IsC232 { get; set; }

        public FormS11F23Select(DataManager D)
            : base(D, SozokCommonCls.ZaisanSelectFormType.第11表付表2の3, 2)
        {
            AddButton("利用区分", delegate
            {
                int asset = SelectedAsset;
                // Nothing happens when there is no asset under the cursor or no listener.
                if (asset == 0 || ButtonKubunClick == null) return;
                // Pending cell edits are committed before the handler reads the data, and the
                // editor is rebound afterwards so the handler's changes show.
                editor.Commit();
                DataRow[] rows = D.T.Tables["S11F231"].Select("C1=" + asset.ToString());
                // C233 comes from the asset's first S11F231 row, or is 0 when it has none.
                ButtonKubunClick(asset, rows.Length > 0 ? CalculateDefault.Int(rows[0], "C233") : 0);
                editor.Rebind();
            });
        }

        protected override bool OnOK()
        {
            // With no reset handler, OK behaves like the base make.
            if (ButtonMakeClick_Reset == null) return base.OnOK();
            ButtonMakeClick_Reset(IsC1, IsC232);
            // The rebuild keeps the existing number IsC232, so that number is reported rather than
            // a new one.
            IsNo = IsC232.ToString();
            IsChange = true;
            return true;
        }
    }
}
