/*
 * Routes screen IDs in the main window to MDI child table forms. For a requested ID it may
 * recalculate first, then either opens the matching record directly or shows a modal selection
 * dialog, and builds the right Table_ form from the keys the user confirmed. The dialogs cover
 * basic info, property statements, gift tax, departure and return, evaluation items, special
 * deferral companies and certified medical corporations. While a dialog is open, its events call
 * handlers here. These handlers close dependent open forms through Hantei_FormClose, rebuild
 * menus, and record a recalculation group and table name on CalculateMain so the recalculate
 * button appears. A saved list index for each screen ID is read from SozokCommonCls only when
 * IsItiranClick is set, and is saved back when the user confirms. Most methods swallow every
 * exception and return null, or their starting DialogResult, so callers must handle a null form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using DB = DenshiMaster.DBD;
using Hand.Fendevio.SchemaCheck;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;

using Infragistics.Win.UltraWinTabbedMdi;


namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
    #region ワークテーブル作成

        /// <summary>
        /// 画面遷移を判定する
        /// </summary>
        /// <param name="id_">フォーム名</param>
        /// <param name="ViewIdx_">キー値1</param>
        /// <param name="Key1_">キー値1</param>
        /// <param name="Key2_">キー値2</param>
        /// <returns>選択フォーム</returns>
        private FormDataSelectBase MakeMdiBase(string id_, int ViewIdx_, int Key1_, int Key2_)
        {
            // Returns a form only for the listed IDs. frm stays null for any other ID, when the
            // KZYUZO row lookup finds nothing, or when a constructor throws, because the empty
            // catch swallows the exception.
            FormDataSelectBase frm = null;
            try
            {
                // Only Key1_ picks the record. ViewIdx_ and Key2_ are not read anywhere in this
                // method.
                switch (id_)
                {
                    case "KZYUZO":
                        // KZYUZO first resolves Key1_ to a KZYUZO1 row and opens the form with
                        // that row's C1 and C2 rather than the raw key. For example, a row holding
                        // C1=1 and C2=3 produces Table_KZYUZO(_dataManager, 1, 3).
                        DB.KZYUZO1Row rowKZYUZO1 = CalculateCommon.IsKZYUZO1Row(_dataManager, Key1_);
                        if (rowKZYUZO1 != null)
                        {
                            frm = new Table_KZYUZO(_dataManager, rowKZYUZO1.C1, rowKZYUZO1.C2);
                        }
                        break;
                        
                    case "KZDIRZ":
                        // The remaining cases pass Key1_ straight to the form constructor as its
                        // single key.
                        frm = new Table_KZDIRZ(_dataManager, Key1_);
                        break;
                    case "KZTPZ1":
                        frm = new Table_KZTPZ1(_dataManager, Key1_);
                        break;
                    case "KZTPZ2":
                        frm = new Table_KZTPZ2(_dataManager, Key1_);
                        break;
                    case "HTOTI1":
                        frm = new Table_HTOTI1(_dataManager, Key1_);
                        break;
                    case "Z00000":
                        frm = new Table_Z00000(_dataManager, Key1_);
                        break;
                    case "KSB010":
                        frm = new Table_KSB010(_dataManager, Key1_);
                        break;
                }
            }
            catch { }
            return frm;
        }

    #endregion

    #region  画面呼び出し定義

        /// <summary>基本情報系の画面呼び出し</summary>
        /// <param name="D">データマネージャー</param>
        /// <param name="id_">ID</param>
        /// <returns></returns>
        private FormMDIBase Form_KihonSubForm(DataManager D, ref string id_)
        {
            // The selection dialog fills IsC1 and IsC2 by ref. Both stay 0 unless the user
            // confirms with OK.
            FormMDIBase frm = null;
            int IsC1 = 0, IsC2 = 0;

            try
            {
                // 選択画面を開く前の処理
                switch (id_)
                {
                    // 計算対象者入力
                    //===================================
                    case "KSOZK1":
                        // Only KSOZK1 and KZYUZO recalculate before the selection dialog opens.
                        // Any other ID goes straight to the dialog without recalculating.
                        RecalculationProc();
                        break;
                    //===================================

                    // 被相続人入力
                    //===================================
                    case "KZYUZO":
                        RecalculationProc();
                        break;
                    //===================================
                }

                // 選択画面表示
                DialogResult ret = ShowFormKihonSelect(id_, ref IsC1, ref IsC2);

                // Handlers wired inside the dialog may already have closed forms or flagged
                // recalculation before this result is checked.
                if (ret == DialogResult.OK)
                {
                    switch (id_)
                    {
                        // 計算対象者入力
                        //===================================
                        case "KSOZK1":
                            // For KSOZK1 the form type depends on the X_SHINKOKUKUBUN value. The
                            // literal 確定 gives Table_KSOZK1 and any other value gives
                            // Table_KSOZK2, both keyed by the selected C2.
                            if (_dataManager[(object)"X_SHINKOKUKUBUN"].S == "確定")
                            {
                                frm = new Table_KSOZK1(D, IsC2);
                            }
                            else
                            {
                                frm = new Table_KSOZK2(D, IsC2);
                            }
                            break;
                        //===================================

                        // 被相続人入力
                        //===================================
                        case "KZYUZO":
                            // KZYUZO passes both selected keys, C1 and C2, to the form.
                            frm = new Table_KZYUZO(D, IsC1, IsC2);
                            break;
                            //===================================
                    }

                    // 手続連絡共通：個人被相続人入力用の0件作成をやめた代わりに、描画中にTypeNameを参照して再描画している
                    if (frm.GetType().Name == ForceActiveForm.GetType().Name && ForceActiveForm.IsDisposed == true)
                        ForceActiveForm = frm;
                }
                else if (ret == DialogResult.Cancel)
                {
                    // On Cancel the method recalculates and refreshes the combo list of the active
                    // child, but only if that child is a FormMDIBaseSozok5. Other results, such as
                    // No after an exception in the dialog helper, do neither.
                    RecalculationProc();

                    // コンボ表示を更新
                    if (base.ActiveMdiChild != null)
                    {
                        if (base.ActiveMdiChild is FormMDIBaseSozok5)
                            (base.ActiveMdiChild as FormMDIBaseSozok5).ChangeComboList();
                    }
                }

                // The MDI children are redrawn for every dialog result, so open forms show
                // whatever the dialog changed.
                base.RedrawMDIChildren();
            }
            catch { }
            // frm is null unless OK was chosen and one of the two IDs produced a form.
            return frm;
        }

        /// <summary>相続税申告書系の画面呼び出し</summary>
        /// <param name="D">データマネージャー</param>
        /// <param name="id_">ID</param>
        /// <returns></returns>
        private FormMDIBase Form_S11SubForm(DataManager D, ref string id_)
        {
            // Has two paths. If the screen is enabled and the call did not come from the list
            // (IsItiranClick false), the single matching record opens directly with no dialog.
            // Otherwise the property selection dialog picks the record.
            FormMDIBase frm = null;
            DataRow[] rows = null;
            string IsNo = string.Empty;
            bool IsEnable = true; bool IsCheck = true;
            int IsC1 = 0;
            DB.S11F231Row rowS11F231_T;
            try 
            {
                // IsEnable starts from the stored window setting for id_. The SELECT1 check below
                // can still turn it off.
                IsEnable = CalculateCommon.IsWindowFormConfig(D, id_);

                // Recalculation runs before any rows are queried, so the SELECT1 and SZAIRI1
                // lookups see current values.
                RecalculationProc();

                switch (id_)
                {
                    case "S11F21":
                        // Maps the ID to its SELECT1 category: S11F21 gives 1, S11F23 gives 2 and
                        // S11F40 gives 3. Any other ID keeps 0.
                        IsC1 = 1;
                        break;

                    case "S11F23":
                        IsC1 = 2;
                        break;

                    case "S11F40":
                        IsC1 = 3;
                        break;
                }
                rows = D.T.Tables["SELECT1"].Select("C1=" + IsC1.ToString());
                // If SELECT1 has no row for the category, the screen is disabled both locally and
                // in the stored setting. IsCheck is cleared, which forces the dialog path.
                if (rows.Length == 0)
                {
                    IsEnable = false;
                    IsCheck = false;
                    CalculateCommon.IsWindowFormConfig(D, id_, false);
                }
                if (IsEnable == true && IsItiranClick == false)
                {
                    // On the direct path the saved list index for this ID is reset to 0.
                    SozokCommonCls.Set_SelectForm_Index(id_, 0);
                    switch (id_)
                    {
                        case "S11F21":
                            // The direct path needs exactly one SZAIRI1 row with C211=1 and
                            // C201=1. With zero or several rows, frm stays null and no dialog is
                            // shown.
                            rows = _dataManager.T.Tables["SZAIRI1"].Select("C211=1 AND C201=1");
                            if (rows.Length == 1)
                            {
                                // Forms with codes 17 and 36 are closed before the new table form
                                // is created.
                                Hantei_FormClose(17);
                                Hantei_FormClose(36);
                                frm = new Table_S11F21(D, (int)rows[0]["C1"]);
                            }
                            break;

                        case "S11F23":
                            rowS11F231_T = CalculateCommon.IsS11F231Row(_dataManager, 1, true);
                            // On the direct path, a missing S11F231 row returns null at once,
                            // skipping the remaining steps.
                            if (rowS11F231_T == null) return frm;
                            Hantei_FormClose(18);
                            Hantei_FormClose(36);
                            frm = new Table_S11F23(D, rowS11F231_T.C1);
                            break;

                        case "S11F40":
                            rows = _dataManager.T.Tables["SZAIRI1"].Select("C411=1 AND C401=1");
                            if (rows.Length == 1)
                            {
                                Hantei_FormClose(19);
                                Hantei_FormClose(36);
                                frm = new Table_S11F40(D, (int)rows[0]["C1"]);
                            }
                            break;
                    }
                }
                else
                {
                    // IsNo receives the chosen number as a string. It stays empty unless the
                    // dialog returns OK.
                    DialogResult ret = ShowFormZaisanSelect(id_, IsC1, IsCheck, IsEnable, ref IsNo);
                    if (ret == DialogResult.OK)
                    {
                        switch (id_)
                        {
                            case "S11F21":
                                // The value -99 sends the user to the SZAIRI screen after showing
                                // message SOZOKI035. An existing SZAIRI_SHINK child is activated,
                                // otherwise a new Table_SZAIRI is built. id_ is rewritten through
                                // ref so the caller knows which screen was opened.
                                if (IsNo == "-99")
                                {
                                    messageManagerKobetu.MessageShow("SOZOKI035");
                                    id_ = "SZAIRI";
                                    if (base.IsMdiChildExistence(id_ + "_SHINK"))
                                        base.ActivateMdi(id_ + "_SHINK");
                                    else
                                    {
                                        Hantei_FormClose(16);
                                        frm = new Table_SZAIRI(D);
                                    }
                                }
                                else
                                {
                                    // IsNo is joined into the filter text, so it must be numeric.
                                    // For example, IsNo "2" gives "C211=2 AND C201=1". Exactly one
                                    // match is needed to open a form.
                                    rows = _dataManager.T.Tables["SZAIRI1"].Select("C211=" + IsNo + " AND C201=1");
                                    if (rows.Length == 1)
                                    {
                                        Hantei_FormClose(17);
                                        Hantei_FormClose(36);
                                        frm = new Table_S11F21(D, (int)rows[0]["C1"]);
                                        // X_ACTIVEFORMNAME is set only when a form was actually
                                        // created for the chosen row.
                                        D[(object)"X_ACTIVEFORMNAME"].S = "S11F21_SHINK";
                                    }
                                }
                                break;

                            case "S11F23":                                                                          
                                // S11F23 turns IsNo into an integer key for the S11F231 lookup. If
                                // no row is found, the method breaks out and frm stays null.
                                rowS11F231_T = CalculateCommon.IsS11F231Row(_dataManager, Convert.ToInt32(IsNo), true);
                                if (rowS11F231_T == null) break;
                                Hantei_FormClose(18);
                                Hantei_FormClose(36);
                                frm = new Table_S11F23(D, rowS11F231_T.C1);
                                break;

                            case "S11F40":
                                // Same redirect as the S11F21 case, but it shows message
                                // SOZOKI036.
                                if (IsNo == "-99")
                                {
                                    messageManagerKobetu.MessageShow("SOZOKI036");
                                    id_ = "SZAIRI";
                                    if (base.IsMdiChildExistence(id_ + "_SHINK"))
                                        base.ActivateMdi(id_ + "_SHINK");
                                    else
                                    {
                                        Hantei_FormClose(16);
                                        frm = new Table_SZAIRI(D);
                                    }
                                }
                                else
                                {
                                    // Filters on C411 and C401 in the same way as S11F21 does with
                                    // C211 and C201.
                                    rows = _dataManager.T.Tables["SZAIRI1"].Select("C411=" + IsNo + " AND C401=1");
                                    if (rows.Length == 1)
                                    {
                                        Hantei_FormClose(19);
                                        Hantei_FormClose(36);
                                        frm = new Table_S11F40(D, (int)rows[0]["C1"]);
                                        D[(object)"X_ACTIVEFORMNAME"].S = "S11F40_SHINK";
                                    }
                                }
                                break;
                        }
                    }
                    else if (ret == DialogResult.Cancel)
                    {
                        // Cancel recalculates, so edits made inside the dialog are reflected.
                        RecalculationProc();
                    }
                    // Only the dialog path redraws the MDI children here. The direct path leaves
                    // redrawing to whoever shows the returned form.
                    base.RedrawMDIChildren();
                }
            }
            catch { }
            return frm;
        }

        /// <summary>贈与税申告書系の画面呼び出し</summary>
        /// <param name="IsID_"></param>
        /// <returns></returns>
        private FormMDIBase Form_ZouyoSubForm(string IsID_)
        {
            // Recalculates, shows the gift selection dialog, and on OK opens Table_Z00000 keyed by
            // the selected C2. The selected C1 is not used.
            FormMDIBase frm = null;
            int IsC1 = 0, IsC2 = 0;

            try
            {
                RecalculationProc();

                DialogResult ret = ShowFormZouyoSelect(IsID_, ref IsC1, ref IsC2);

                if (ret == DialogResult.OK)
                {
                    frm = new Table_Z00000(_dataManager, IsC2);
                }
                else if (ret == DialogResult.Cancel)
                {
                    // Cancel recalculates a second time so changes made in the dialog are applied.
                    RecalculationProc();
                }

                base.RedrawMDIChildren();
            }
            catch { }
            return frm;
        }


        /// <summary>出国・帰国をチェックする</summary>
        /// <param name="IsID_"></param>
        /// <returns></returns>
        private FormMDIBase Form_BZouyoSubForm(string IsID_)
        {
            // Has the same flow as the gift handler, but uses the departure and return dialog and
            // opens Table_KSB010 with the selected C2.
            FormMDIBase frm = null;
            int IsC1 = 0, IsC2 = 0;

            try
            {
                RecalculationProc();

                DialogResult ret = ShowFormBZouyoSelect(IsID_, ref IsC1, ref IsC2);

                if (ret == DialogResult.OK)
                {
                    frm = new Table_KSB010(_dataManager, IsC2);
                }
                else if (ret == DialogResult.Cancel)
                {
                    RecalculationProc();
                }

                base.RedrawMDIChildren();
            }
            catch { }
            return frm;
        }


        /// <summary>基本情報警告一覧の呼び出し</summary>
        /// <param name="IsID_"></param>
        /// <param name="IsC1_"></param>
        /// <param name="IsC2_"></param>
        /// <returns></returns>
        private DialogResult ShowFormKihonSelect(string IsID_, ref int IsC1_, ref int IsC2_)
        {
            // IsIndex defaults to 0, so the list starts at its first row. It is restored from the
            // saved index only when the call came from the list.
            int IsIndex = 0;

            // ret stays No if an exception happens before ShowDialog returns. Callers treat No as
            // neither OK nor Cancel.
            DialogResult ret = DialogResult.No;
            try { 
                // Ends editing in the current grid cell before the modal dialog takes focus.
                RowEditorLeaveCell();
                if(IsItiranClick==true)
                {
                    IsIndex = SozokCommonCls.Get_SelectForm_Index(IsID_);
                }
                using (FormSelect.FormKSozokSelect IsFrm = new FormSelect.FormKSozokSelect(_dataManager, IsID_, IsIndex, this))
                {
                    // The dialog's events are wired to this form's handlers. Recalculation,
                    // deletion and reordering inside the dialog can therefore close dependent
                    // forms and flag recalculation while it is still open.
                    IsFrm.Exec_Hantei_FormClose += new FormSelect.FormKSozokSelect.Event_Hantei_FormClose(Hantei_FormClose);
                    IsFrm.Exec_Recalculation += new FormSelect.FormKSozokSelect.Event_Recalculation(this.RecalculationProc);
                    IsFrm.Recalculation += new FormSelect.FormKSozokSelect.Event_Action(DBRowEdit_Recalculation);
                    IsFrm.Before_Delete += new FormSelect.FormKSozokSelect.Event_Before_Delete(Before_Delete);
                    IsFrm.After_Delete += new FormSelect.FormKSozokSelect.Event_After_Delete(After_Delete);
                    IsFrm.After_Delete_Zuzo += new FormSelect.FormKSozokSelect.Event_After_Delete_Zuzo(After_Delete_Zuzo);
                    IsFrm.Before_UpDown += new FormSelect.FormKSozokSelect.Event_Before_UpDown(_FormKSozokSelect_Before_UpDown);

                    // The using block disposes the dialog together with its handler subscriptions
                    // once the result is read.
                    ret = IsFrm.ShowDialog();
                    if (ret == DialogResult.OK)
                    {
                        // The chosen list index and keys are saved only on OK. The ref arguments
                        // keep their incoming values otherwise.
                        SozokCommonCls.Set_SelectForm_Index(IsID_, IsFrm.IsIndex);
                        IsC1_ = IsFrm.IsSelectC1;
                        IsC2_ = IsFrm.IsSelectC2;
                    }
                }
                // Menus are rebuilt after the dialog closes, whether or not the user confirmed.
                SetMenuList("SHINK", "相続税申告書");
                ChangeMenuList(true);

            }
            catch { }
            finally
            {
                // The MDI children are redrawn in finally, so this also happens after a swallowed
                // exception.
                base.RedrawMDIChildren();
            }
            return ret;
        }

        /// <summary>
        /// 基本情報のリストアップ時に呼ばれた
        /// </summary>
        /// <param name="IsID_"></param>
        private void _FormKSozokSelect_Before_UpDown(string IsID_)
        {
            // Runs before a row is moved in the basic-info list. It closes forms by code for
            // KZYUZO and KSOZK1 and does nothing for other IDs. There is no try, so exceptions
            // reach the dialog that raised the event.
            switch (IsID_)
            {
                // 被相続人情報
                case "KZYUZO":
                    // 警告用タスクバーを閉じる
                    UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
                    Hantei_FormClose(22);
                    Hantei_FormClose(27);
                    break;
                // 計算対象者情報
                case "KSOZK1":
                    // 被相続人情報,相続人情報, その他相続人
                    Hantei_FormClose(24);
                    Hantei_FormClose(25);                        
                    break;
            }
        }


        /// <summary>贈与税警告一覧の呼び出し</summary>
        /// <param name="IsID_"></param>
        /// <param name="IsC1_"></param>
        /// <param name="IsC2_"></param>
        /// <returns></returns>
        private DialogResult ShowFormZouyoSelect(string IsID_, ref int IsC1_, ref int IsC2_)
        {
            int IsIndex = 0;
            DialogResult ret = DialogResult.No;
            try 
            {
                // Unlike the basic-info helper, this reads the saved index before ending cell
                // editing.
                if (IsItiranClick == true)
                {
                    IsIndex = SozokCommonCls.Get_SelectForm_Index(IsID_);
                }
                RowEditorLeaveCell();
                using (FormSelect.FormZSozokSelect IsFrm = new FormSelect.FormZSozokSelect(_dataManager, IsIndex))
                {
                    // The only event wired here is Before_Click, so forms are closed before the
                    // dialog acts on a choice.
                    IsFrm.Before_Click += new FormSelect.FormZSozokSelect.Event_Before_Click(_FormZSozokSelect_Before_Click);
                    ret = IsFrm.ShowDialog();
                    if (ret == DialogResult.OK)
                    {
                        SozokCommonCls.Set_SelectForm_Index(IsID_, IsFrm.IsIndex);
                        IsC1_ = IsFrm.IsSelectC1;
                        IsC2_ = IsFrm.IsSelectC2;
                    }
                }
                SetMenuList("SHINK", "相続税申告書");
                ChangeMenuList(true);
            }
            catch { }
            finally
            {
                base.RedrawMDIChildren();
            }
            return ret;
        }

        /// <summary>
        /// 出国・帰国選択画面の呼び出し
        /// </summary>
        /// <param name="IsID_"></param>
        /// <param name="IsC1_"></param>
        /// <param name="IsC2_"></param>
        /// <returns></returns>
        private DialogResult ShowFormBZouyoSelect(string IsID_, ref int IsC1_, ref int IsC2_)
        {
            // The departure and return dialog has no event handlers wired. Only its result and
            // selection are read.
            int IsIndex = 0;
            DialogResult ret = DialogResult.No;
            try
            {
                if (IsItiranClick == true)
                {
                    IsIndex = SozokCommonCls.Get_SelectForm_Index(IsID_);
                }
                RowEditorLeaveCell();
                using (FormSelect.FormBSozokSelect IsFrm = new FormSelect.FormBSozokSelect(_dataManager, IsIndex))
                {
                    ret = IsFrm.ShowDialog();
                    if (ret == DialogResult.OK)
                    {
                        SozokCommonCls.Set_SelectForm_Index(IsID_, IsFrm.IsIndex);
                        IsC1_ = IsFrm.IsSelectC1;
                        IsC2_ = IsFrm.IsSelectC2;
                    }
                }
                SetMenuList("SHINK", "相続税申告書");
                ChangeMenuList(true);
            }
            catch { }
            finally
            {
                base.RedrawMDIChildren();
            }
            return ret;
        }

        /// <summary>
        /// Condition 1 also closes code 34. Code 23 is closed for every condition value.
        /// </summary>
        void _FormZSozokSelect_Before_Click(int Jyoken_)
        {
            switch (Jyoken_)
            {
                // 出国・帰国
                case 1:
                    Hantei_FormClose(34);
                    break;
                default:
                    break;
            }
            Hantei_FormClose(23);
        }

        /// <summary>
        /// Maps an edited table ID to a recalculation group and stores it on CalculateMain: KSOZK1
        /// is 1, S09000 and S10000 are 2, SZAIRI and the S11 to S13 tables are 3, and KZYUZO and
        /// KTOKUT are 4. Unlisted IDs leave CalculateMain unchanged.
        /// </summary>
        public void DBRowEdit_Recalculation(string IsID)
        {
            bool IsCalRe = false;
            try
            {
                switch (IsID)
                {
                    case "KSOZK1":
                        IsCalRe = true;
                        CalculateMain.IsCalculateGroup = 1;
                        break;
                    case "S09000":
                    case "S10000":
                        IsCalRe = true;
                        CalculateMain.IsCalculateGroup = 2;
                        break;
                    case "SZAIRI":
                    case "S11F30":
                    case "S11F41":
                    case "S11200":
                    case "S12000":
                    case "S13000":
                        IsCalRe = true;
                        CalculateMain.IsCalculateGroup = 3;
                        break;
                    case "S14000":
                        // S14000 joins group 3 only while CalculateMain.IsTargetTable is set.
                        // Otherwise it is ignored like an unlisted ID.
                        if (CalculateMain.IsTargetTable)
                        {
                            IsCalRe = true;
                            CalculateMain.IsCalculateGroup = 3;
                        }
                        break;
                    case "KZYUZO":
                    case "KTOKUT":
                        IsCalRe = true;
                        CalculateMain.IsCalculateGroup = 4;
                        break;
                }
                // The table name and the recalculate button flag are written only when a group was
                // set. For unlisted IDs, the values recorded earlier stay in place.
                if (IsCalRe)
                {
                    // 対象詳細
                    CalculateMain.IsCalculateDBName = IsID;
                    
                    Is再計算ボタンVisible = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs before a basic-info row is deleted. It always closes the check pane and code 22.
        /// Each argument equal to the literal 作成する also closes its own form code.
        /// </summary>
        private void Before_Delete(string C32_, string C33_, string C34_)
        {
            try
            {
                UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false);
                Hantei_FormClose(22);

                // 配偶者
                if (C32_ == "作成する")
                {
                    Hantei_FormClose(13);

                }
                // 子
                if (C33_ == "作成する")
                {
                    Hantei_FormClose(14);
                }
                // その他相続人
                if (C34_ == "作成する")
                {
                    Hantei_FormClose(15);
                }
            }
            catch { }
        }
        /// <summary>
        /// DBRowEditBase.蓄債表示の呼び出し
        /// </summary>
        public void SchemaCheckPaneForceOpenClose()
        {
            // Closes the check pane by passing false. The evaluation dialog calls it through its
            // Before event.
            try { UtilityDockMan.SchemaCheckPaneForceOpenClose(ultraDockManager1, false); }
            catch { }
        }
        /// <summary>
        /// Runs after a deletion. Each byte flag equal to 0 closes its listed form codes, several
        /// flags share code 5, and each string flag equal to 作成する closes one code.
        /// </summary>
        private void After_Delete(byte C27_, byte C39_, byte C40_, byte C41_, byte C42_, string C43_, string C44_, string C45_, string C46_, byte C47_, byte C49_)
        {
            try
            {
                // 掲載案件の作成
                if (C27_ == 0)
                {
                    Hantei_FormClose(1);
                }
                // 配偶者
                if (C39_ == 0)
                {
                    Hantei_FormClose(2);
                    Hantei_FormClose(5);
                }
                // 子
                if (C40_ == 0)
                {
                    Hantei_FormClose(3);
                    Hantei_FormClose(5);
                }
                // 死亡前贈与
                if (C41_ == 0)
                {
                    Hantei_FormClose(7);
                }
                // 暦年課税
                if (C42_ == 0)
                {
                    Hantei_FormClose(8);
                }
                // その他相続人
                if (C47_ == 0)
                {
                    Hantei_FormClose(4);
                    Hantei_FormClose(5);
                }
                // 合計情報
                if (C49_ == 0)
                {
                    Hantei_FormClose(5);
                    Hantei_FormClose(37);
                }

                if (C43_ == "作成する")
                {
                    Hantei_FormClose(9);
                }
                if (C44_ == "作成する")
                {
                    Hantei_FormClose(10);
                }
                if (C45_ == "作成する")
                {
                    Hantei_FormClose(11);
                }
                if (C46_ == "作成する")
                {
                    Hantei_FormClose(12);
                }
                // Codes 21 and 24 are closed after every deletion, whatever the flags are.
                Hantei_FormClose(21);
                Hantei_FormClose(24);
            }
            catch { }
            finally
            {
                // Both menus are rebuilt in finally, so they refresh even if a close step threw.
                SetMenuList("KIHON", "基本情報");
                SetMenuList("SHINK", "相続税申告書");
            }
        }


        /// <summary>
        /// Rebuilds the KIHON and DENSHI menus after a deletion from the KZYUZO list. It has no try
        /// block.
        /// </summary>
        private void After_Delete_Zuzo()
        {
            SetMenuList("KIHON", "基本情報");
            SetMenuList("DENSHI", "電子申告");
        }

        /// <summary>財産明細書系の呼び出し</summary>
        /// <param name="IsID_"></param>
        /// <param name="IsC1_"></param>
        /// <param name="IsEnable_"></param>
        /// <param name="IsCheck_"></param>
        /// <param name="IsNo_"></param>
        /// <returns></returns>
        private DialogResult ShowFormZaisanSelect(string IsID_, int IsC1_, bool IsEnable_, bool IsCheck_, ref string IsNo_)
        {
            int IsIndex = 0;
            DialogResult ret = DialogResult.No;

            try 
            {
                if (IsID_ == "S11F21")
                {
                    // Only S11F21 closes code 31 before the property dialog opens.
                    Hantei_FormClose(31);
                }
                if (IsItiranClick == true)
                {
                    IsIndex = SozokCommonCls.Get_SelectForm_Index(IsID_); 
                }
                RowEditorLeaveCell();
                using (FormSelect.FormZaisanSelect IsFrm = new FormSelect.FormZaisanSelect(_dataManager, IsID_, IsC1_, IsEnable_, IsCheck_, IsIndex))
                {
                    IsFrm.Recalculation += new FormSelect.FormZaisanSelect.Event_Recalculation(Setting_Recalculation);
                    IsFrm.ButtonNewClick += new FormSelect.FormZaisanSelect.Event_ButtonNewClick(_FormZaisanSelect_ButtonNewClick);

                    ret = IsFrm.ShowDialog();
                    if (ret == DialogResult.OK)
                    {
                        SozokCommonCls.Set_SelectForm_Index(IsID_, IsFrm.IsIndex);
                        // IsNo_ is written only on OK. Callers test it for -99 or use it as a
                        // numeric key.
                        IsNo_ = IsFrm.IsNo;
                    }
                }
                SetMenuList("SHINK", "相続税申告書");
                ChangeMenuList(true);
            }
            catch {}
            // There is no finally redraw here. Form_S11SubForm redraws after this returns.
            return ret;
        }


        /// <summary>
        /// Always records group 3 with the given table ID and shows the recalculate button.
        /// Property and evaluation dialogs use it.
        /// </summary>
        public void Setting_Recalculation(string IsID_)
        {
            try
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = IsID_;
                Is再計算ボタンVisible = true;
            }
            catch { }
        }

        /// <summary>
        /// その他評価項目系の表示
        /// </summary>
        /// <param name="D"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        private FormMDIBase Form_HyokaForm(DataManager D, string id_)
        {
            // Runs the evaluation selection dialog and opens the chosen evaluation table form.
            FormMDIBase frm = null;
            int IsC1 = 0;

            try
            {
                switch (id_)
                {
                    case "HTOTI1":
                        // HTOTI1, HSYAK1 and HNOUTI close code 35 before the dialog. IsC1 gives
                        // the category 1 to 6 in case order, and stays 0 for an unknown ID.
                        Hantei_FormClose(35);
                        IsC1 = 1;
                        break;
                    case "HSYAK1":
                        Hantei_FormClose(35);
                        IsC1 = 2;
                        break;
                    case "HNOUTI":
                        Hantei_FormClose(35);
                        IsC1 = 3;
                        break;
                    case "HEIGYO":
                        IsC1 = 4;
                        break;
                    case "HHZ000":
                        IsC1 = 5;
                        break;
                    case "HTEIKI":
                        IsC1 = 6;
                        break;
                }
                int IsIndex = 0;
                if (IsItiranClick == true)
                {
                    IsIndex = SozokCommonCls.Get_SelectForm_Index(id_);
                }
                using (FormSelect.FormHyokaSelect IsFrm = new FormSelect.FormHyokaSelect(D, id_, IsC1, IsIndex))
                {
                    IsFrm.Recalculation += new FormSelect.FormHyokaSelect.Event_Recalculation(Setting_Recalculation);
                    IsFrm.Hantei_FormClose += new FormSelect.FormHyokaSelect.Event_Hantei_FormClose(Hantei_FormClose);
                    IsFrm.onEvent_Before += new FormSelect.FormHyokaSelect.Event_Before(SchemaCheckPaneForceOpenClose);
                    // On OK, the dialog's own IsC1 selection keys the new form, not the local
                    // category value.
                    if (IsFrm.ShowDialog() == DialogResult.OK)
                    {
                        SozokCommonCls.Set_SelectForm_Index(id_, IsFrm.IsIndex);
                        switch (id_)
                        {
                            case "HTOTI1": frm = new Table_HTOTI1(D, IsFrm.IsC1); break;
                            case "HSYAK1": frm = new Table_HSYAK1(D, IsFrm.IsC1); break;
                            case "HNOUTI": frm = new Table_HNOUTI(D, IsFrm.IsC1); break;
                            case "HEIGYO": frm = new Table_HEIGYO(D, IsFrm.IsC1); break;
                            case "HHZ000": frm = new Table_HHZ000(D, IsFrm.IsC1); break;
                            case "HTEIKI": frm = new Table_HTEIKI(D, IsFrm.IsC1); break;
                        }
                    }
                    else
                    {
                        (base.ActiveMdiChild as FormMDIBase).DBReDraw();
                        (base.ActiveMdiChild as FormMDIBase).ReDraw();
                    }
                }
            }
            catch { }
            finally
            {
                // Recalculation in finally runs on every path, including after a form was chosen
                // or an exception was swallowed.
                RecalculationProc();
            }
            return frm;
        }

        /// <summary>
        /// 特例納税猶予関連テーブルの呼び出し
        /// </summary>
        /// <param name="D"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        private FormMDIBase Form_S082SubForm(DataManager D, string id_) 
        {
            // Handles the special deferral company screens: checks the company rows, then opens
            // the screen directly or through the company selection dialog.
            FormMDIBase frm = null;
            DataRow[] rows = null;
            string whereSTR = string.Empty;
            bool IsEnable = true; bool IsCheck = true;
            try
            {
                IsEnable = CalculateCommon.IsWindowFormConfig(D, id_);
                
                switch (id_) 
                {
                    case "S08200":
                    case "S082S0":
                        // S08200 and S082S0 check KSOZK11 rows with C40=0, sorted by C1. F1 to F3
                        // filter S082A01 by their C57 label and require both C11 and C21 to be
                        // nonzero.
                        whereSTR = "C40=0"; 
                        break;
                    case "S082F1":
                        whereSTR = "C57='付表１' AND C11<>0 AND C21<>0";
                        break;
                    case "S082F2":
                        whereSTR = "C57='付表２' AND C11<>0 AND C21<>0";
                        break;
                    case "S082F3":
                        whereSTR = "C57='付表３' AND C11<>0 AND C21<>0";
                        break;
                }
                // TEZ000 is never opened directly and skips the row check. It always goes to the
                // dialog with IsCheck still true.
                if (id_ == "TEZ000")
                {
                    IsEnable = false;
                }
                else
                {
                    if (id_ == "S08200" || id_ == "S082S0")
                    {
                        rows = D.T.Tables["KSOZK11"].Select("C40=0", "C1");
                    }
                    else
                    {
                        rows = D.T.Tables["S082A01"].Select(whereSTR);
                    }
                    // When no rows match, the screen is disabled both locally and in the stored
                    // setting, and IsCheck is cleared for the dialog.
                    if (rows.Length == 0)
                    {
                        IsEnable = false;
                        IsCheck = false;
                        CalculateCommon.IsWindowFormConfig(D, id_, false);
                    }
                }
                if (IsEnable == true && IsItiranClick == false)
                {
                    // The direct path delegates form creation to Form_ShowS082Form without showing
                    // a dialog.
                    frm = Form_ShowS082Form(D, id_);
                }
                else
                {
                    RowEditorLeaveCell();
                    RecalculationProc();
                    // Code 6 is always closed before the dialog, and each ID group also closes its
                    // own code.
                    Hantei_FormClose(6);
                    switch (id_)
                    {
                        case "S082S0":
                            Hantei_FormClose(29);
                            break;
                        case "TEZ000":
                            Hantei_FormClose(30);
                            break;
                        case "S082F1":
                        case "S082F2":
                        case "S082F3":
                            Hantei_FormClose(28);
                            break;
                    }
                    // The dialog's buttons call the S082A01 handlers, which add, change, delete
                    // and reorder companies while the dialog stays open.
                    using (FormSyokeKaisyaSelect IsFrm = new FormSyokeKaisyaSelect(this._dataManager, id_, IsCheck, IsEnable))
                    {
                        IsFrm.ButtonNewClick += new FormSyokeKaisyaSelect.Event_ButtonNewClick(S082A01_ExecNew);
                        IsFrm.ButtonChangeClick += new FormSyokeKaisyaSelect.Event_ButtonChangeClick(S082A01_EventChange);
                        IsFrm.ButtonDeleteClick += new FormSyokeKaisyaSelect.Event_ButtonDeleteClick(S082A01_EventDelete);
                        IsFrm.ButtonUpClick += new FormSyokeKaisyaSelect.Event_ButtonUpClick(S082A01_EventUp);
                        IsFrm.ButtonDownClick += new FormSyokeKaisyaSelect.Event_ButtonDownClick(S082A01_EventDown);

                        // The dialog result is ignored. The code recalculates and then decides
                        // from the current MDI state.
                        IsFrm.ShowDialog();
                        RecalculationProc();
                        // After the dialog closes, the screen opens only if it is not TEZ000 and
                        // no child named id_ plus _SHINK already exists.
                        if (id_ != "TEZ000" && !base.IsMdiChildExistence(id_ + "_SHINK"))
                        {
                            // Both flags are cleared first, matching the direct path, which
                            // requires IsItiranClick to be false.
                            IsShowSubForm = false;
                            IsItiranClick = false;
                            frm = Form_ShowS082Form(D, id_);
                        }
                    }
                }
            }
            catch { }
            return frm;
        }

        /// <summary>
        /// 認定医療法人関連テーブルの呼び出し
        /// </summary>
        /// <param name="D"></param>
        /// <param name="id_"></param>
        /// <returns></returns>
        private FormMDIBase Form_S085SubForm(DataManager D, string id_)
        {
            // Follows the same direct-or-dialog pattern as the S082 handler, for the certified
            // medical corporation screens.
            FormMDIBase frm = null;
            bool IsEnable = true; bool IsCheck = true;
            object ns = null;
            try
            {
                IsEnable = CalculateCommon.IsWindowFormConfig(D, id_);

                if (id_ == "S085F1")
                {
                    // COUNT over VIEWIDX in S085A01 is used as the row count. A null result or a
                    // count below 1 disables S085F1 and clears IsCheck.
                    ns = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", string.Empty);
                    if (ns == null || (int) ns < 1)
                    {
                        IsEnable = false;
                        IsCheck = false;
                        CalculateCommon.IsWindowFormConfig(D, id_, false);
                    }
                }

                // Other IDs keep only the stored setting, because only S085F1 checks rows.
                if (IsEnable == true && IsItiranClick == false)
                {
                    frm = Form_ShowS085Form(D, id_);
                }
                else
                {
                    RowEditorLeaveCell();
                    RecalculationProc();
                    // Code 38 is always closed, plus one code for each of S085F1, S085S0 and
                    // TEZ000.
                    Hantei_FormClose(38);
                    switch (id_)
                    {
                        case "S085F1":
                            Hantei_FormClose(39);
                            break;
                        case "S085S0":
                            Hantei_FormClose(40);
                            break;
                        case "TEZ000":
                            Hantei_FormClose(41);
                            break;
                    }
                    using (FormNinteiIryoHojinSelect IsFrm = new FormNinteiIryoHojinSelect(this._dataManager, id_, IsCheck, IsEnable))
                    {
                        IsFrm.ButtonNewClick += new FormNinteiIryoHojinSelect.Event_ButtonNewClick(S085A01_ExecNew);
                        IsFrm.ButtonChangeClick += new FormNinteiIryoHojinSelect.Event_ButtonChangeClick(S085A01_EventChange);
                        IsFrm.ButtonDeleteClick += new FormNinteiIryoHojinSelect.Event_ButtonDeleteClick(S085A01_EventDelete);
                        IsFrm.ButtonUpClick += new FormNinteiIryoHojinSelect.Event_ButtonUpClick(S085A01_EventUp);
                        IsFrm.ButtonDownClick += new FormNinteiIryoHojinSelect.Event_ButtonDownClick(S085A01_EventDown);


                        IsFrm.ShowDialog();
                        RecalculationProc();
                        // Unlike the S082 handler, TEZ000 is not excluded here. The screen opens
                        // whenever no id_ plus _SHINK child exists.
                        if (!base.IsMdiChildExistence(id_ + "_SHINK"))
                        {
                            IsShowSubForm = false;
                            IsItiranClick = false;
                            frm = Form_ShowS085Form(D, id_);
                        }
                    }
                }
            }
            catch { }
            return frm;
        }

        /// <summary>
        /// 認定承継会社を新規登録する
        /// </summary>
        /// <param name="FormName_">処理元フォーム名</param>
        private void S082A01_ExecNew(string FormName_)
        {
            // ret starts as None, so the finally block flags recalculation only if the subform
            // actually returned OK.
            DialogResult ret = DialogResult.None;
            try
            {
                // IsShowSubForm and IsShowSubFormName mark the modal subform as open. The finally
                // block resets them.
                IsShowSubForm = true;
                IsShowSubFormName = "S082A0";
                // The S082A01 work table is prepared with zero keys for a new entry before the
                // subform is built.
                CalculateDefault.MakeWorkTable_S082A01(_dataManager, 0, 0);

                //画面表示
                SozokCommonCls.SubForm = MakeSubMdiBase("S082A0", "SHINK", "認定承継会社の登録");
                // The change-button handler is attached only when the built subform is a
                // Table_S082A01.
                if (SozokCommonCls.SubForm is Sozok26.FormSub.Table_S082A01)
                    ((Sozok26.FormSub.Table_S082A01)SozokCommonCls.SubForm).ButtonChangeClick += new Sozok26.FormSub.Table_S082A01.Event_ButtonChangeClick(FormMain_ButtonChangeClick);

                SozokCommonCls.SubForm.ShowDialog(this);

                //キャンセルの場合は登録しない
                ret = SozokCommonCls.SubForm.DialogResult;
                // Only OK posts the work table through S082A0_POST. Any other result discards the
                // entry.
                if (ret == DialogResult.OK)
                {
                    CalculateDefaultToTable.S082A0_POST(_dataManager, 0, 0, 0);
                }
            }
            catch { }
            finally
            {
                IsShowSubForm = false;
                IsShowSubFormName = string.Empty;
                // The shared SubForm reference is disposed and cleared in finally, so later
                // callers never find a closed form there.
                if (SozokCommonCls.SubForm != null) SozokCommonCls.SubForm.Dispose();
                SozokCommonCls.SubForm = null;

                // Group 3 for S082A0 and the recalculate button are set only after a successful OK
                // post.
                if (ret == DialogResult.OK)
                {
                    CalculateMain.IsCalculateGroup = 3;
                    CalculateMain.IsCalculateDBName = "S082A0";
                    Is再計算ボタンVisible = true;
                }
            }                                                                                  
        }
#endregion
    }
}
