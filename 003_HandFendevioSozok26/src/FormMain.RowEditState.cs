/*
 * Keeps the MDI container's toolbars and menus in step with the active child form, and dispatches
 * the data-navigation and data-import commands to it. Most decisions use the first six characters
 * of a child form's Name. These prefixes choose which edit commands stay enabled, whether the
 * first, previous, next, last and list buttons follow the form's FormDataSelectBase flags, and
 * which sub screen opens. Sub screens are shown modally between setting and clearing IsShowSubForm
 * and IsItiranClick. While IsShowSubForm is true, ChangeRowEditState disables every row and column
 * edit command. Command handlers end by refreshing menus through ChangeMenuList(true), and most
 * methods swallow exceptions silently.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using PrintPreviewDialog = Hand.Fendevio.Lambda.PrintPreviewDialog;
using Hand.Fendevio.Sozok26.FormSelect;
using Hand.Fendevio.Sozok26.FormSub;
using Hand.Fendevio.Sozok26.FormSelectSub;
using Hand.Fendevio.SchemaCheck;
using Hand.Fendevio.Shared.Sozoku;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 総括表画面を表示する為のMDIコンテナーフォーム 
    /// </summary>
    public partial class FormMain : Hand.Fendevio.Lambda.FormMainBase
    {
        #region 表示メソッド
        /// <summary>
        /// ショートカットメニューのツールチップ文言を表示の印刷に合わせて変更する
        /// </summary>
        private void CHANGE_ToolTipText()
        {
            // Both texts start empty, so a caption that matches no case below clears the tooltip
            // instead of keeping an old one.
            string strToolTipText1;            //ツールチップ文言 T印刷の場合
            string strToolTipText2;            //ツールチップ文言 T最初以外の場合
            strToolTipText1 = string.Empty;
            strToolTipText2 = string.Empty;
            // Any exception, such as an unknown tool key, is swallowed, and any tooltips not yet
            // assigned keep their previous text.
            try
            {
                // The caption of the toolbar tool "Tデータ受入" picks the text, because that one tool
                // is reused for data import, residential land selection or special farmland
                // selection.
                switch (this.Toolbars.Tools["Tデータ受入"].SharedProps.Caption)
                {
                    case "データ受入(&T)":
                        {
                            strToolTipText1 = "データの受入を行います";
                            break;
                        }
                    case "一の宅地選択(&T)":
                        {
                            strToolTipText1 = "一の宅地等の選択画面を表示します";
                            break;
                        }
                    case "特例農地選択(&T)":
                        {
                            strToolTipText1 = "特例農地等の選択画面を表示します";
                            break;
                        }
                }
                // The toolbar tool (T) and the menu tool (M) always get the same text.
                Toolbars.Tools["Tデータ受入"].SharedProps.ToolTipText = strToolTipText1;
                Toolbars.Tools["Mデータ受入"].SharedProps.ToolTipText = strToolTipText1;
                // The second group works the same way, keyed on the caption of "Tテキスト出力".
                switch (Toolbars.Tools["Tテキスト出力"].SharedProps.Caption)
                {
                    case "テキスト出力(&X)":
                        {
                            strToolTipText2 = "テキストファイルとして出力を行います";
                            break;
                        }
                    case "（C1）判定(&X)":
                        {
                            strToolTipText2 = "(C1)判定のプレビュー画面を表示します";
                            break;
                        }
                    case "相続税の総額(&X)":
                        {
                            strToolTipText2 = "相続税の総額の計算書（第５表の付表用）の画面を表示します";
                            break;
                        }
                    case "認定承継会社(&X)":
                        {
                            strToolTipText2 = "認定承継会社等の画面を表示します";
                            break;
                        }
                }
                Toolbars.Tools["Tテキスト出力"].SharedProps.ToolTipText = strToolTipText2;
                Toolbars.Tools["Mテキスト出力"].SharedProps.ToolTipText = strToolTipText2;
            }
            catch
            {
            }
        }
        #endregion

        #region "F1でのヘルプファイル呼び出し"
        /// <summary>
        /// Handles F1 for MDI children only, opening help for the screen identified by the child's
        /// Name.
        /// </summary>
        private void mdi_KeyDown(object sender, KeyEventArgs e)
        {
            string[] formName;
            int plusCount;

            formName = null;
            plusCount = 0;
            try
            {
                //Keys.F1⇒ヘルプを表示
                if ((e.KeyCode == Keys.F1) && (sender is FormMDIBase))
                {
                    // The name must split on '_' into exactly two parts, for example "ABC_DEF"; a
                    // name with no underscore or with more than one opens no help.
                    formName = ((Control)sender).Name.Split('_');
                    if (formName.Length == 2)
                    {
                        // For these three screen kinds the currently selected tab number is passed
                        // to the help call, so help can follow the tab; any other screen passes 0.
                        switch (formName[0])
                        {
                            case "HHZ000":
                                plusCount = (sender as Table_HHZ000).IsSelectTab;
                                break;
                            case "TEZ000":
                                plusCount = (sender as Table_TEZ000).IsSelectTab;
                                break;
                            case "Z00000":
                                plusCount = (sender as Table_Z00000).IsSelectTab;
                                break;
                        }

                        //ヘルプ呼出し
                        SozokHelp.HelpMain(formName[0], formName[1], plusCount);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// 表示状態をリセットする
        /// </summary>
        /// <returns></returns>
        protected override bool UltraSettingReset()
        {
            // The base reset's result is returned unchanged; the extra resets below run whether it
            // succeeds or not.
            bool ret;

            ret = base.UltraSettingReset();

            //"F30104:[バックアップ・標準システム情報更新]ダイアログの表示設定をリセットする"
            using (FormBackupLog FormBackupLog = new FormBackupLog())
            {
                // The dialog is created only to reset its saved display settings, and the using
                // block disposes it right away.
                FormBackupLog.SettingFileReset();
            }

            //エラー一覧の表示設定をリセットする
            UCSchemaError.SettingReset_Sozok();

            // The menu enable state is rebuilt only when the base reset reported success.
            if (ret)
            {
                MenuEnableSet();
            }

            return ret;
        }

        /// <summary>
        /// データリストから一覧表を開く
        /// </summary>
        protected override void OldListMove()
        {
            // Any exception from the base list move is swallowed, so a failed move leaves the
            // current screen as it is.
            try
            {
                 base.OldListMove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// フォーカスに応じたウィンドウの最大化を行う
        /// </summary>
        /// <param name="sender_"></param>
        /// <param name="eventArgs_"></param>
        protected override void JohoBarChange(object sender_, EventArgs eventArgs_)
        {
            // The base handling runs first, and the recalculation button is adjusted only after
            // it.
            base.JohoBarChange(sender_, eventArgs_);

            // When a calculation group is pending (non-zero), the recalculation button is made
            // visible; this method never hides it.
            if (CalculateMain.IsCalculateGroup != 0)
            {
                if (Is再計算ボタンVisible == false)
                {
                    Is再計算ボタンVisible = true;
                }
            }
        }

        /// <summary>
        /// 入力／照会モードの状態で出来る操作の範囲を定める
        /// </summary>
        /// <param name="rowEditState_"></param>
        protected override void ChangeRowEditState(RowEditState rowEditState_)
        {
            // A failure anywhere in this method is swallowed, for example a child whose Name is
            // shorter than six characters and makes Substring throw; the menus are then left
            // partly updated.
            try
            {
                // While a modal sub screen is open, all fourteen row and column edit commands are
                // disabled, and the method returns before the active child is examined.
                if (this.IsShowSubForm == true)
                {
                    this.MenuEnableSetSub("列の編集", false);
                    this.MenuEnableSetSub("列の挿入", false);
                    this.MenuEnableSetSub("列の削除", false);
                    this.MenuEnableSetSub("列のコピー", false);
                    this.MenuEnableSetSub("列の貼付け", false);
                    this.MenuEnableSetSub("左へ移動", false);
                    this.MenuEnableSetSub("右へ移動", false);
                    this.MenuEnableSetSub("行の編集", false);
                    this.MenuEnableSetSub("行の挿入", false);
                    this.MenuEnableSetSub("行の削除", false);
                    this.MenuEnableSetSub("行のコピー", false);
                    this.MenuEnableSetSub("行の貼付け", false);
                    this.MenuEnableSetSub("上へ移動", false);
                    this.MenuEnableSetSub("下へ移動", false);
                    this.MenuEnableControl(-1);
                    return;
                }

                // The first six characters of the active child's Name decide which rule applies.
                if (this.ActiveMdiChild != null)
                {
                    switch (this.ActiveMdiChild.Name.Substring(0, 6))
                    {
                        // A list screen uses the base rules only when its form type is 財産リスト;
                        // every other form type gets all edit commands disabled. If the name
                        // matches but the child is not a Table_SZAIRI, nothing changes.
                        case "SZAIRI":
                            if (this.ActiveMdiChild is Table_SZAIRI)
                            {
                                CalculateSZAIRI.FormType wType;

                                wType = (this.ActiveMdiChild as Table_SZAIRI).IsFormType;
                                if (wType == CalculateSZAIRI.FormType.財産リスト)
                                {
                                    base.ChangeRowEditState(rowEditState_);
                                }
                                else
                                {
                                    this.MenuEnableSetSub("列の編集", false);
                                    this.MenuEnableSetSub("列の挿入", false);
                                    this.MenuEnableSetSub("列の削除", false);
                                    this.MenuEnableSetSub("列のコピー", false);
                                    this.MenuEnableSetSub("列の貼付け", false);
                                    this.MenuEnableSetSub("左へ移動", false);
                                    this.MenuEnableSetSub("右へ移動", false);
                                    this.MenuEnableSetSub("行の編集", false);
                                    this.MenuEnableSetSub("行の挿入", false);
                                    this.MenuEnableSetSub("行の削除", false);
                                    this.MenuEnableSetSub("行のコピー", false);
                                    this.MenuEnableSetSub("行の貼付け", false);
                                    this.MenuEnableSetSub("上へ移動", false);
                                    this.MenuEnableSetSub("下へ移動", false);
                                    MenuEnableControl(-1);
                                }
                            }
                            break;
                        // These screens use the base rules and also update the navigation buttons
                        // from their FormDataSelectBase flags.
                        case "KZYUZO":
                            base.ChangeRowEditState(rowEditState_);
                            ChangeRowEditState_データ選択ツールバー(this.ActiveMdiChild as FormMDIBase);
                            break;
                        // These screens use the base rules only, so the navigation buttons keep
                        // whatever state they had before.
                        case "S04000":
                        case "S08000":
                        case "S080S0":
                        case "S084F1":
                        case "S09000":
                        case "S10000":
                        case "S11200":
                        case "S11F30":
                        case "S11F41":
                        case "S13000":
                        case "S14000":
                        case "HZYOZY":
                        case "HTENTO":
                        case "HYOKIN":
                        case "HSANRI":
                        case "ISANBU":
                            base.ChangeRowEditState(rowEditState_);
                            break;
                        case "HHZ000":
                            base.ChangeRowEditState(rowEditState_);
                            ChangeRowEditState_データ選択ツールバー(this.ActiveMdiChild as FormMDIBase);
                            break;
                        // Base rules first, then copy and paste are switched off again, because
                        // the base call may have enabled them.
                        case "S06000":
                            base.ChangeRowEditState(rowEditState_);
                            //列のコピー／列の貼付け／行のコピー／行の貼付けを禁止
                            this.MenuEnableSetSub("列のコピー", false); //コンテキストメニュー／編集
                            this.MenuEnableSetSub("列の貼付け", false); //コンテキストメニュー／編集
                            this.MenuEnableSetSub("行のコピー", false); //コンテキストメニュー／編集
                            this.MenuEnableSetSub("行の貼付け", false); //コンテキストメニュー／編集
                            break;
                        case "Z00000":
                            base.ChangeRowEditState(rowEditState_);
                            ChangeRowEditState_データ選択ツールバー(this.ActiveMdiChild as FormMDIBase);
                            break;
                        // Unlisted screens allow no row or column editing; the navigation buttons
                        // are still refreshed by name, and for unlisted names they end up
                        // disabled.
                        default:
                            this.MenuEnableSetSub("列の編集", false);
                            this.MenuEnableSetSub("列の挿入", false);
                            this.MenuEnableSetSub("列の削除", false);
                            this.MenuEnableSetSub("列のコピー", false);
                            this.MenuEnableSetSub("列の貼付け", false);
                            this.MenuEnableSetSub("左へ移動", false);
                            this.MenuEnableSetSub("右へ移動", false);
                            this.MenuEnableSetSub("行の編集", false);
                            this.MenuEnableSetSub("行の挿入", false);
                            this.MenuEnableSetSub("行の削除", false);
                            this.MenuEnableSetSub("行のコピー", false);
                            this.MenuEnableSetSub("行の貼付け", false);
                            this.MenuEnableSetSub("上へ移動", false);
                            this.MenuEnableSetSub("下へ移動", false);
                            ChangeRowEditState_データ選択ツールバー(this.ActiveMdiChild as FormMDIBase);
                            break;

                    }
                }
                else
                {
                    // With no child open, the base rules apply, every navigation button is
                    // disabled and MenuEnableControl(-1) runs, as in the sub-screen case.
                    base.ChangeRowEditState(rowEditState_);
                    ChangeRowEditState_データ選択ツールバー(null);
                    MenuEnableControl(-1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// データ選択系ツールバー、データ選択系コンテキストメニューの有効／無効を設定する
        /// </summary>
        ///<param name="mdi_">FormMDIBase</param>
        private void ChangeRowEditState_データ選択ツールバー(FormMDIBase mdi_)
        {
            ToolStripMenuItem item;

            // Each navigation command lives in three places: the toolbar tool (T), the menu tool
            // (M) and an entry in the context menu's "Toolデータ選択" drop-down, indexed by the
            // MenuStrip_ constants. All three are kept equal.
            item = this.contextMenuStrip1.Items["Toolデータ選択"] as ToolStripMenuItem;
            // A null form disables first, previous, next and last, and also the list entry, which
            // has only the context-menu form.
            if (mdi_ == null)
            {
                this.MenuEnableSetSub("T最初", false);
                this.MenuEnableSetSub("M最初", false);
                item.DropDownItems[MenuStrip_最初].Enabled = false;
                this.MenuEnableSetSub("T前へ", false);
                this.MenuEnableSetSub("M前へ", false);
                item.DropDownItems[MenuStrip_前へ].Enabled = false;
                this.MenuEnableSetSub("T次へ", false);
                this.MenuEnableSetSub("M次へ", false);
                item.DropDownItems[MenuStrip_次へ].Enabled = false;
                this.MenuEnableSetSub("T最後", false);
                this.MenuEnableSetSub("M最後", false);
                item.DropDownItems[MenuStrip_最後].Enabled = false;
                item.DropDownItems[MenuStrip_一覧].Enabled = false;
                return;
            }
            // For the listed prefixes each button follows the matching FormDataSelectBase flag;
            // for example, IsFirst false and IsNext true disables "first" and enables "next" in
            // all three places.
            switch (mdi_.Name.Substring(0, 6))
            {
                case "KSOZK1":
                case "KZYUZO":
                case "KZDIRS":
                case "KZTPS1":
                case "KZTPS2":
                case "KZDIRZ":
                case "KZTPZ1":
                case "KZTPZ2":
                case "HTOTI1":
                case "HSYAK1":
                case "HNOUTI":
                case "HEIGYO":
                case "HHZ000":
                case "HTEIKI":
                case "S11F21":
                case "S11F23":
                case "S11F40":
                case "Z00000":
                case "KSB010":
                    // A listed name that is not a FormDataSelectBase changes nothing here, so the
                    // earlier button state stays.
                    if (mdi_ is FormDataSelectBase)
                    {
                        this.MenuEnableSetSub("T最初", (mdi_ as FormDataSelectBase).IsFirst);
                        this.MenuEnableSetSub("M最初", (mdi_ as FormDataSelectBase).IsFirst);
                        item.DropDownItems[MenuStrip_最初].Enabled = ((mdi_ as FormDataSelectBase).IsFirst);
                        this.MenuEnableSetSub("T前へ", (mdi_ as FormDataSelectBase).IsBefore);
                        this.MenuEnableSetSub("M前へ", (mdi_ as FormDataSelectBase).IsBefore);
                        item.DropDownItems[MenuStrip_前へ].Enabled = ((mdi_ as FormDataSelectBase).IsBefore);
                        this.MenuEnableSetSub("T次へ", (mdi_ as FormDataSelectBase).IsNext);
                        this.MenuEnableSetSub("M次へ", (mdi_ as FormDataSelectBase).IsNext);
                        item.DropDownItems[MenuStrip_次へ].Enabled = ((mdi_ as FormDataSelectBase).IsNext);
                        this.MenuEnableSetSub("T最後", (mdi_ as FormDataSelectBase).IsLast);
                        this.MenuEnableSetSub("M最後", (mdi_ as FormDataSelectBase).IsLast);
                        item.DropDownItems[MenuStrip_最後].Enabled = ((mdi_ as FormDataSelectBase).IsLast);
                        // The list entry is always enabled for listed data-select screens,
                        // whatever the position flags are.
                        item.DropDownItems[MenuStrip_一覧].Enabled = true;
                    }
                    break;
                // Every other screen has all five navigation entries disabled.
                default:
                    this.MenuEnableSetSub("T最初", false);
                    this.MenuEnableSetSub("M最初", false);
                    item.DropDownItems[MenuStrip_最初].Enabled = false;
                    this.MenuEnableSetSub("T前へ", false);
                    this.MenuEnableSetSub("M前へ", false);
                    item.DropDownItems[MenuStrip_前へ].Enabled = false;
                    this.MenuEnableSetSub("T次へ", false);
                    this.MenuEnableSetSub("M次へ", false);
                    item.DropDownItems[MenuStrip_次へ].Enabled = false;
                    this.MenuEnableSetSub("T最後", false);
                    this.MenuEnableSetSub("M最後", false);
                    item.DropDownItems[MenuStrip_最後].Enabled = false;
                    item.DropDownItems[MenuStrip_一覧].Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// データ選択
        /// </summary>
        /// <param name="mdi_"></param>
        /// <param name="type_"></param>
        private void SozokDataListEdit(FormMDIBase mdi_, SozokCommonCls.SOZOKEditType type_)
        {
            string wBeforeWindowName;
            string wBeforeWindowTitle;

            try
            {
                // "List" closes the current child and reopens the same screen by its saved name
                // and title; the other types move within the record set.
                if (type_ == SozokCommonCls.SOZOKEditType.データ一覧)
                {
                    wBeforeWindowName = string.Empty;
                    wBeforeWindowTitle = string.Empty;

                    try
                    {
                        // IsItiranClick stays true while the form is closed and reopened, and the
                        // finally block always clears it.
                        this.IsItiranClick = true; //一覧画面をクリックした。

                        // Name and title are read before ChildFormClose, because mdi_ is closed by
                        // that call and is not used afterwards.
                        wBeforeWindowName = mdi_.Name;
                        wBeforeWindowTitle = mdi_.Text;
                        base.ChildFormClose(mdi_.Name);

                        // Only these prefixes are reopened; for any other screen the form is
                        // closed and nothing replaces it.
                        switch (wBeforeWindowName.Substring(0, 6))
                        {
                            case "KSOZK1": //財産リストメイン
                            case "KZYUZO": //相続財産明細表入力
                            case "KZDIRS": //遺産分割（子らによる分割）
                            case "KZTPS1": //特別受益（被相続人から相続人への生前贈与）
                            case "KZTPS2": //特別受益（被相続人から相続人以外の人への生前贈与）
                            case "KZDIRZ": //相続財産以外の財産の遺産分割
                            case "KZTPZ1": //生前贈与（被相続人から相続人への生前贈与）
                            case "KZTPZ2": //生前贈与（被相続人から相続人以外の人への生前贈与）
                            case "S11F21": //取得財産の明細書（２）
                            case "S11F23": //取得財産の明細書（２の付表１）
                            case "S11F40": //小規模宅地等についての課税価格の計算明細書
                            case "HTOTI1": //［特定納税猶予分］取得財産（土地等の明細）
                            case "HSYAK1": //［特定納税猶予分］取得財産（その他の財産の明細）
                            case "HNOUTI": //［特定納税猶予分］特例農地等の明細
                            case "HEIGYO": //［特定納税猶予分］取得財産の明細（取得財産のうち特定非上場株式等に該当するもの）
                            case "HHZ000": //［特定納税猶予分・（C1）一般分］判定
                            case "HTEIKI": //［特例・（C1）法定相続分を超えない財産］判定
                            case "Z00000": //第１表～第１１・１１の２表
                            case "KSB010": //債務控除
                                TyouhyouShow(wBeforeWindowName, wBeforeWindowTitle);
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Runs even when closing or reopening fails, so the flag is cleared and
                        // the menu list rebuilt either way.
                        this.IsItiranClick = false;
                        ChangeMenuList(true);
                    }
                }
                else if (type_ == SozokCommonCls.SOZOKEditType.財産リスト)
                {
                    // The property-list type is handled as if the "SZAIRI_SHINK" tool had been
                    // clicked, by calling the toolbar click handler directly with a null sender.
                    this.ultraToolbarsManager1_ToolClick(null, new ToolClickEventArgs(GetTool("SZAIRI_SHINK"), null));
                }
                else if (mdi_ is FormDataSelectBase)
                {
                    switch (mdi_.Name.Substring(0, 6))
                    {
                        case "KSOZK1": //財産リストメイン
                        case "KZYUZO": //相続財産明細表入力
                        case "KZDIRS": //遺産分割（子らによる分割）
                        case "KZTPS1": //特別受益（被相続人から相続人への生前贈与）
                        case "KZTPS2": //特別受益（被相続人から相続人以外の人への生前贈与）
                        case "KZDIRZ": //相続財産以外の財産の遺産分割
                        case "KZTPZ1": //生前贈与（被相続人から相続人への生前贈与）
                        case "KZTPZ2": //生前贈与（被相続人から相続人以外の人への生前贈与）
                        case "HTOTI1": //［特定納税猶予分］取得財産（土地等の明細）
                        case "HSYAK1": //［特定納税猶予分］取得財産（その他の財産の明細）
                        case "HNOUTI": //［特定納税猶予分］特例農地等の明細
                        case "HEIGYO": //［特定納税猶予分］取得財産の明細（取得財産のうち特定非上場株式等に該当するもの）
                        case "HHZ000": //［特定納税猶予分・（C1）一般分］判定
                        case "HTEIKI": //［特例・（C1）法定相続分を超えない財産］判定
                        case "S010S0": //被相続人
                        case "S030S0": //相続人
                        case "S08000": //相続人等の欠格事由
                        case "S08200": //相続人等の欠格事由
                        case "S082S0": //相続人等の欠格事由
                        case "S082F1": //相続人等の欠格事由
                        case "S082F2": //相続人等の欠格事由
                        case "S082F3": //相続人等の欠格事由
                        case "S08400": //特例の適用を受けた農地等の明細書の作成にあたっての確認
                        case "S084S0": //特例の適用を受けた農地等の明細書の作成にあたっての確認
                        case "S11F21": //取得財産の明細書（２）
                        case "S11F23": //取得財産の明細書（２の付表１）
                        case "S11F40": //小規模宅地等についての課税価格の計算明細書
                        case "S12000": //特例農地
                        case "CRZ310":
                        case "CRZ160":
                        case "TEZ000": //総括表
                        case "Z00000": //第１表から第１１・１１の２表
                        case "KSB010": //債務控除
                            // Only the four position types move; any other type falls through and
                            // only the buttons are refreshed.
                            switch (type_)
                            {
                                case SozokCommonCls.SOZOKEditType.最初:
                                    (mdi_ as FormDataSelectBase).ButtonFirst();
                                    break;
                                case SozokCommonCls.SOZOKEditType.前へ:
                                    (mdi_ as FormDataSelectBase).ButtonBefore();
                                    break;
                                case SozokCommonCls.SOZOKEditType.次へ:
                                    (mdi_ as FormDataSelectBase).ButtonNext();
                                    break;
                                case SozokCommonCls.SOZOKEditType.最後:
                                    (mdi_ as FormDataSelectBase).ButtonLast();
                                    break;
                            }
                            // The buttons are refreshed after the move so they match the new
                            // position. For listed prefixes that the toolbar method does not know,
                            // such as S010S0, this refresh disables them.
                            this.ChangeRowEditState_データ選択ツールバー(mdi_);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 受入／転記
        /// </summary>
        /// <param name="mdi_"></param>
        /// <param name="type_"></param>
        private void SozokDataSelectEdit(FormMDIBase mdi_, SozokCommonCls.SOZOKEditType type_)
        {
            // Holds the table number of the farmland screen and is used only by 特例農地選択.
            int wS12000TableNo = 0;               //特例農地用
            string wBeforeWindowName;
            string wBeforeWindowTitle;

            //「各書き込み」のメニューを禁止してください。
            MenuEnableControl(-2);
            // Each type acts only when mdi_ is the screen type checked inside its case; otherwise
            // only the closing menu refresh below runs.
            switch (type_)
            {
                // Data import depends on the child's type, and at most one branch applies. Each
                // branch reloads and redraws the child only when its dialog returns OK.
                case SozokCommonCls.SOZOKEditType.データ受入:
                    //取得財産の明細書（２）
                    if (mdi_ is Table_SZAIRI)
                    {
                        using (FormUkeire dialog = new FormUkeire(_dataManager))
                        {
                            // DBReDraw reloads the data before ReDraw repaints, so the screen
                            // shows the imported rows.
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                mdi_.DBReDraw();
                                mdi_.ReDraw();
                                // The cursor is put back at the previous field and row only when
                                // the active list still has rows; with zero rows there is no row
                                // to move to.
                                if ((mdi_ as Table_SZAIRI).IsActiveRowList.meisai.RowsCount != 0)
                                {
                                    (mdi_ as Table_SZAIRI).IsActiveRowList.meisai.MoveFieldNo((mdi_ as Table_SZAIRI).GetActiveFldNo(), (mdi_ as Table_SZAIRI).IsActiveCurrentRowNum);
                                }
                                // Recalculation runs after the import so that figures derived from
                                // the list follow the new data.
                                DBRowEdit_Recalculation("SZAIRI");
                            }
                        }
                    }
                    else if (mdi_ is Table_S084F1)
                    {
                        // Default conversion data is built before the transfer sub screen opens,
                        // which it needs to show.
                        ConvertUkeire.MakeConvertDefultDataS084F(_dataManager);
                        this.IsShowSubForm = true;
                        // IsShowSubForm is true for the whole modal dialog, so edit menus
                        // refreshed during it stay disabled.
                        using (FormMDIBase fdk = this.MakeSubMdiBase("S084F1S", "SHINK", "特例施業対象山林の転記"))
                        {
                            if (fdk.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                mdi_.DBReDraw();
                                mdi_.ReDraw();
                            }
                        }
                        this.IsShowSubForm = false;
                    }
                    else if (mdi_ is Table_ISANBU)
                    {
                        using (FormTextIN FormTextIN = new FormTextIN(_dataManager))
                        {
                            if (FormTextIN.ShowDialog() == DialogResult.OK)
                            {
                                mdi_.DBReDraw();
                                mdi_.ReDraw();
                            }
                        }
                    }
                    else if (mdi_ is Table_CRZ310) //小規模宅地_090:受入
                    {
                        using (FormUkeireQuestion dialog = new FormUkeireQuestion())
                        {
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                // A wait cursor is shown only during ExecuteUkeire, which imports
                                // for this screen using the child's IsCode, and is reset before
                                // the redraw.
                                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                                CalculateMain.ExecuteUkeire(_dataManager, "CRZ310", (mdi_ as Table_CRZ310).IsCode);

                                this.Cursor = System.Windows.Forms.Cursors.Default;

                                mdi_.DBReDraw();
                                mdi_.ReDraw();

                            }
                        }
                    }
                    else if (mdi_ is Table_CRZ160) //小規模宅地_090:受入
                    {
                        // Same flow as the previous branch, with the "CRZ160" screen key.
                        using (FormUkeireQuestion dialog = new FormUkeireQuestion())
                        {
                            if (dialog.ShowDialog() == DialogResult.OK)
                            {
                                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                                CalculateMain.ExecuteUkeire(_dataManager, "CRZ160", (mdi_ as Table_CRZ160).IsCode);

                                this.Cursor = System.Windows.Forms.Cursors.Default;

                                mdi_.DBReDraw();
                                mdi_.ReDraw();
                            }
                        }
                    }
                    break;
                case SozokCommonCls.SOZOKEditType.一の宅地選択:
                    if (mdi_ is Table_S11F23)
                    {
                        // A work table is prepared for the child's IsKey before the selection form
                        // opens, and the screen is reloaded after it closes.
                        CalculateDefault.MakeWorkTable_WSELTB1(_dataManager, (mdi_ as Table_S11F23).IsKey, 2);
                        this.IsShowSubForm = true;
                        this._FormZaisanSelect_ButtonNewClick("S11F23", 2, true);
                        mdi_.DBReDraw();
                        mdi_.ReDraw();
                        this.IsShowSubForm = false;
                        // After the redraw, focus is placed on the field "S11F23_D_1_C21".
                        mdi_.MoveFieldNo("S11F23_D_1_C21");
                    }
                    break;
                case SozokCommonCls.SOZOKEditType.特例農地選択:
                    if (mdi_ is Table_S12000)
                    {
                        // The table number is captured first, because the work table build and the
                        // later write-back both use it.
                        wS12000TableNo = (mdi_ as Table_S12000).IsNo;
                        CalculateDefault.MakeWorkTable_WSELTB1(_dataManager, "S12000", wS12000TableNo, 4);
                        (mdi_ as Table_S12000).LeaveCell();
                        this.IsShowSubForm = true;
                        this.MenuEnableSetSub("項目の編集", false);
                        // The sub screen is kept in the shared SozokCommonCls.SubForm for its
                        // lifetime and cleared after disposal below.
                        SozokCommonCls.SubForm = this.MakeSubMdiBase("S12000S", "SHINK", "特例農地等の選択");

                        // The change button on the selection screen is wired to
                        // FormMain_ButtonChangeClick, which edits the choice list of a field.
                        if (SozokCommonCls.SubForm is FormS12000Select1)
                        {
                            (SozokCommonCls.SubForm as FormS12000Select1).ButtonChangeClick += new FormS12000Select1.Event_ButtonChangeClick(this.FormMain_ButtonChangeClick);
                        }
                        SozokCommonCls.SubForm.ShowDialog();
                        // The selection is written back to the screen's table only when the sub
                        // screen reports a change; the work table is cleared either way.
                        if ((SozokCommonCls.SubForm as FormS12000Select1).IsChange == true)
                        {
                            CalculateDefaultToTable.WSELTB1_TO_SZAKYO1_POST(_dataManager, wS12000TableNo);
                        }

                        //******** 再表示を行う ********
                        mdi_.DBReDraw();
                        mdi_.ReDraw();

                        //******** 財産一時ワークテーブルを消去する ********
                        CalculateDefault.WSELTB1_Clear(_dataManager);

                        // Teardown order: flag off, dispose, clear the shared reference, then
                        // recalculate and move to the first row.
                        this.IsShowSubForm = false;
                        SozokCommonCls.SubForm.Dispose();
                        SozokCommonCls.SubForm = null;
                        DBRowEdit_Recalculation("S12000"); //項目削除の連動データ削除対応
                        (mdi_ as Table_S12000).MoveFirst();
                    }
                    break;
                // Text output is only offered for the estate-division screen; the dialog's result
                // is ignored.
                case SozokCommonCls.SOZOKEditType.テキスト出力:
                    if (mdi_ is Table_ISANBU)
                    {
                        using (FormTextOut FormTextOut = new FormTextOut(_dataManager, this.messageManagerKobetu))
                        {
                            FormTextOut.ShowDialog();
                        }
                    }
                    break;
                case SozokCommonCls.SOZOKEditType.判定:
                    // PrintSozoku.IsActived blocks a second preview while one is open, and the
                    // finally block always clears it.
                    if (PrintSozoku.IsActived == false)
                    {
                        bool modified;

                        PrintSozoku.IsActived = true;
                        try
                        {
                            //開いた直後のModifiedを確保
                            modified = _dataManager.Modified;

                            //印刷画面に移動
                            _dataManager.Modified = modified; //Modified情報を戻す
                            PrintSozoku print = new PrintSozoku(_dataManager);
                            // The preview's second option button is enabled according to the
                            // "印字設定" process state of the active child, and clicking it opens the
                            // print-settings dialog.
                            print.IsOption2 = GetProcessSelectToolEnable("印字設定", this.ActiveMdiChild.Name);
                            print.Option2_Click += new PrintPreviewDialog.EventHandlerButtonClick(InjiSetteiDialogShow);
                            print.MainForm = this;
                            print.Preview("HHZ0C1", -1);
                        }
                        finally
                        {
                            PrintSozoku.IsActived = false;
                        }
                    }
                    break;
                case SozokCommonCls.SOZOKEditType.相続税の総額:
                    // Leaves the current cell before the total-tax sub screen opens, so it works
                    // from the latest input.
                    this.RowEditorLeaveCell();

                    this.IsShowSubForm = true;
                    SozokCommonCls.SubForm = this.MakeSubMdiBase("S050F0S", "SHINK", "相続税の総額の計算書（第５表の付表用）");
                    // The print-preview event is wired only when the sub screen is a Table_S05FHO.
                    if (SozokCommonCls.SubForm is Table_S05FHO)
                    {
                        (SozokCommonCls.SubForm as Table_S05FHO).buttonPrintPreview += new EventHandler(FormMain_buttonPrintPreview);
                    }
                    SozokCommonCls.SubForm.ShowDialog();
                    this.IsShowSubForm = false;
                    SozokCommonCls.SubForm.Dispose();
                    SozokCommonCls.SubForm = null;
                    break;
                // Same close-and-reopen pattern as the list command: the name and title are
                // captured, Hantei_FormClose(6) runs, and the sub screen named by prefix plus
                // suffix is opened.
                case SozokCommonCls.SOZOKEditType.認定承継会社:
                    try
                    {
                        this.IsItiranClick = true; //一覧画面をクリックした。

                        wBeforeWindowName = mdi_.Name;
                        wBeforeWindowTitle = mdi_.Text;
                        Hantei_FormClose(6); //＜課税特例等適用毎の個人判定画面での連動＞
                        this.IsShowSubForm = true;
                        switch (wBeforeWindowName.Substring(0, 6))
                        {
                            case "S08200": //（付表２(1)）相続人等の欠格事由該当性についての確認の結果
                                if (mdi_ is Table_S08200)
                                {
                                    (mdi_ as Table_S08200).LeaveCell();
                                }
                                // The sub screen name is the prefix plus a suffix, for example
                                // "S08200" plus "S_SHINK" gives "S08200S_SHINK".
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "S_SHINK", wBeforeWindowTitle);
                                break;
                            case "S082S0": //課税特例等適用毎の個人判定画面
                                if (mdi_ is Table_S082S0)
                                {
                                    (mdi_ as Table_S082S0).LeaveCell();
                                }
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "S_SHINK", wBeforeWindowTitle);
                                break;
                            case "S082F1": //（付表３（第１号様式））
                            case "S082F2": //（付表３（第２号様式））
                            case "S082F3": //（付表３（第３号様式））
                                // These appendix screens are reopened under their own full name,
                                // with no suffix.
                                TyouhyouShow(wBeforeWindowName, wBeforeWindowTitle);
                                break;
                            case "TEZ000": //総括表
                                if (mdi_ is Table_TEZ000)
                                {
                                    (mdi_ as Table_TEZ000).LeaveCell();
                                }
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "S_OTHER", wBeforeWindowTitle);
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Always clears both flags, redraws every MDI child, and refreshes mdi_
                        // when it supports that, because the sub screen may have changed shared
                        // data.
                        this.IsShowSubForm = false;
                        this.IsItiranClick = false;
                        this.RedrawMDIChildren();
                        if (mdi_ is FormDataSelectBase)
                        {
                            (mdi_ as FormDataSelectBase).ReDrawReflesh();
                        }
                    }
                    break;
                // Same flow as 認定承継会社, using linkage code 38 and the S085 screens.
                case SozokCommonCls.SOZOKEditType.認定医療法人:
                    try
                    {
                        this.IsItiranClick = true; //一覧画面をクリックした。

                        wBeforeWindowName = mdi_.Name;
                        wBeforeWindowTitle = mdi_.Text;
                        Hantei_FormClose(38); //＜課税特例等適用毎の個人判定画面での連動＞
                        this.IsShowSubForm = true;
                        switch (wBeforeWindowName.Substring(0, 6))
                        {
                            case "S08500": //（付表２(1)）相続人等の欠格事由該当性についての確認の結果
                                if (mdi_ is Table_S08500)
                                {
                                    (mdi_ as Table_S08500).LeaveCell();
                                }
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "S_SHINK", wBeforeWindowTitle);
                                break;
                            case "S085S0": //課税特例等適用毎の個人判定画面
                                if (mdi_ is Table_S085S0)
                                {
                                    (mdi_ as Table_S085S0).LeaveCell();
                                }
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "S_SHINK", wBeforeWindowTitle);
                                break;
                            case "S085F1": //（付表３（第１号様式））
                                // This appendix screen also runs linkage code 39 before reopening.
                                Hantei_FormClose(39); //＜課税特例等適用毎の個人判定画面での連動＞
                                TyouhyouShow(wBeforeWindowName, wBeforeWindowTitle);
                                break;
                            case "TEZ000": //総括表
                                // The summary table runs linkage code 41 and opens its "R_OTHER"
                                // sub screen, while 認定承継会社 uses "S_OTHER".
                                Hantei_FormClose(41);    //＜総括表 SHINK／認定医療法人（該当区分３の場合　その他）での連動＞
                                if (mdi_ is Table_TEZ000)
                                {
                                    (mdi_ as Table_TEZ000).LeaveCell();
                                }
                                TyouhyouShow(wBeforeWindowName.Substring(0, 6) + "R_OTHER", wBeforeWindowTitle);
                                break;
                            default:
                                break;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        this.IsShowSubForm = false;
                        this.IsItiranClick = false;
                        this.RedrawMDIChildren();
                        if (mdi_ is FormDataSelectBase)
                        {
                            (mdi_ as FormDataSelectBase).ReDrawReflesh();
                        }
                    }
                    break;
            }

            // Runs after every type, including ones that did nothing, so the menu list and the
            // child's state are rebuilt. When mdi_ is null only the menu list is rebuilt.
            this.ChangeMenuList(true);
            if (mdi_ != null)
            {
                mdi_.StateChange();
            }
        }

        private void FormMain_ButtonChangeClick(string FildName_, System.Collections.Generic.List<string> NotDeleteItem, FormMDIBase Base_)
        {
            try
            {
                // Whether items may be deleted or sorted is looked up per field name, before the
                // editor opens.
                bool CanDel = ListManager.CanDelete(FildName_);
                bool CanSort = ListManager.CanSort(FildName_);
                using (Hand.Fendevio.Lambda.FormListEdit ListEdit = new Hand.Fendevio.Lambda.FormListEdit(_dataManager, FildName_))
                {
                    ListEdit.IsReadOnly = _dataManager.IsReadOnly;
                    ListEdit.CanDelete = CanDel;
                    ListEdit.CanSort = CanSort;
                    // The editor works on the field's list and writes it back to the data manager
                    // only when the user confirms with OK.
                    ListEdit.ListData = _dataManager[FildName_].L[null];
                    // Items named in NotDeleteItem that exist in the current list are marked as
                    // protected from deletion.
                    ListEdit.NotDeleteItems = this.IsNotDeleteList(FildName_, NotDeleteItem);
                    ListEdit.MessageMan = this.messageManagerLambda;
                    if (ListEdit.ShowDialog() == DialogResult.OK)
                    {
                        _dataManager[FildName_].L[null] = ListEdit.ListData;
                    }
                }
            }
            catch
            {
            }
        }

        private System.Collections.Generic.List<string> IsNotDeleteList(string FildName_, System.Collections.Generic.List<string> NotDeleteItem)
        {
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            // The list is a two-dimensional array; column 0 holds the compared value.
            string[,] Lists = _dataManager[FildName_].L[null];
            // Scanning starts at row 1, so row 0 is never checked; when the list has a leading
            // blank entry the start moves to row 2.
            int init = 1;
            try
            {
                //「空白」 を追加した場合 +1
                if (ListManager.HasHeadEmpty(FildName_))
                {
                    init++;
                }

                // Lists.Length / 2 is the row count for a two-column array; for example, 5 rows
                // (Length 10) checks rows 1 to 4, or rows 2 to 4 with a leading blank.
                for (int i = Lists.Length / 2; init < i; init++)
                {
                    foreach (string item in NotDeleteItem)
                    {
                        // Both sides are compared after SuperTrim, but the list's own untrimmed
                        // value is added; a value listed twice in NotDeleteItem is added twice.
                        if (SozokuUtility.SuperTrim(item) == SozokuUtility.SuperTrim(Lists[init, 0]))
                        {
                            result.Add(Lists[init, 0]);
                        }
                    }
                }
            }
            catch
            {
            }
            // On an exception the rows collected so far are returned, possibly an empty list.
            return result;
        }
    }
}
