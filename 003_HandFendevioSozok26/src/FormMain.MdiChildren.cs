/*
 * Manages the main form's MDI child windows: it builds their tab titles, wires each child's events
 * to main-form handlers, decides which form keeps focus when the user switches children, and
 * closes them. SettingMdiDialog names each child "id_kubun" and takes its caption from
 * TabTextName; ChangeMenuList later switches on that same name to choose a menu layout. The
 * Activated, Deactivate and TabActivated handlers share isTyohyoShowing as a re-entrancy guard and
 * ForceActiveForm as the child to bring back: Deactivate records that child, and Activated or
 * TabActivated re-activates it and clears it. FormClosing, Disposed and CloseMdiChild coordinate
 * through isMDIClosing and iseCancel, so one cancelled close stops a close-all.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinDock;
using System.Drawing;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        #region タイトル作成
        /// <summary>
        /// タイトルの作成
        /// </summary>
        private string TabTextName(string id_, string kubun_, string text_)
        {
            // Every branch assigns ret. An id that its category does not list, and any category
            // other than KIHON, HYOKA or SHINK, returns text_ unchanged.
            string ret = string.Empty;

            try
            {
                switch (kubun_)
                {
                    // In KIHON, the four ids listed first pass text_ through the same way the
                    // default does. The remaining ids get fixed titles tagged （相続） or （贈与）.
                    case "KIHON":
                        switch (id_)
                        {
                            case "KKIHON":
                            case "KSOZK1":
                            case "KZYUZO":
                            case "KZKIHO":
                                ret = text_;
                                break;
                            // For example, id "KZDIRS" with kubun "KIHON" yields "代理権限証書（相続）"
                            // whatever text_ holds.
                            case "KZDIRS":
                                ret = "代理権限証書（相続）";
                                break;
                            case "KZTPS1":
                                ret = "33条の2①の書面（相続）";
                                break;
                            case "KZTPS2":
                                ret = "33条の2②の書面（相続）";
                                break;
                            case "KZDIRZ":
                                ret = "代理権限証書（贈与）";
                                break;
                            case "KZTPZ1":
                                ret = "33条の2①の書面（贈与）";
                                break;
                            case "KZTPZ2":
                                ret = "33条の2②の書面（贈与）";
                                break;
                            default:
                                ret = text_;
                                break;
                        }
                        break;
                    // The HYOKA titles are fixed strings and ignore text_. For example, "HZYOZY"
                    // gives "上場株式の評価".
                    case "HYOKA":
                        switch (id_)
                        {
                            case "HTOTI1":
                                ret = "土地等の評価";
                                break;
                            case "HSYAK1":
                                ret = "定期借地権等の評価";
                                break;
                            case "HNOUTI":
                                ret = "市街地農地等の評価";
                                break;
                            case "HEIGYO":
                                ret = "営業権の評価";
                                break;
                            case "HZYOZY":
                                ret = "上場株式の評価";
                                break;
                            case "HTENTO":
                                ret = "店頭銘柄他の評価";
                                break;
                            case "HHZ000":
                                ret = "取引相場のない株式の評価";
                                break;
                            case "HTEIKI":
                                ret = "定期金に関する権利の評価";
                                break;
                            case "HYOKIN":
                                ret = "定期預金等の評価";
                                break;
                            case "HSANRI":
                                ret = "山林・森林の立木の評価";
                                break;
                            default:
                                ret = text_;
                                break;
                        }
                        break;
                    // SHINK titles are looked up one by one and are not derived from the id's
                    // digits. For example, S08400 gives 第8の3表 and S08500 gives 第8の4表. Ids ending
                    // in S0 map to the （修正） variant of their table.
                    case "SHINK":
                        switch (id_)
                        {
                            case "SZAIRI":
                                ret = "財産リスト";
                                break;
                            case "S01000":
                                ret = "第1表";
                                break;
                            case "S010S0":
                                ret = "第1表（修正）";
                                break;
                            case "S02000":
                                ret = "第2表";
                                break;
                            case "S03000":
                                ret = "第3表";
                                break;
                            case "S030S0":
                                ret = "第3表・第8表2（修正）";
                                break;
                            case "S04000":
                                ret = "第4表";
                                break;
                            case "S05000":
                                ret = "第5表";
                                break;
                            case "S050F0":
                                ret = "第5表付表";
                                break;
                            case "S06000":
                                ret = "第6表";
                                break;
                            case "S07000":
                                ret = "第7表";
                                break;
                            case "S08000":
                                ret = "第8表";
                                break;
                            case "S080S0":
                                ret = "第8表（修正）";
                                break;
                            case "S08200":
                                ret = "第8の2表";
                                break;
                            case "S082S0":
                                ret = "第8の2表（修正）";
                                break;
                            case "S08500":
                                ret = "第8の4表";
                                break;
                            case "S085S0":
                                ret = "第8の4表（修正）";
                                break;
                            case "S085F1":
                                ret = "第8の4表付表";
                                break;
                            case "S082F1":
                                ret = "第8の2表付表1";
                                break;
                            case "S082F2":
                                ret = "第8の2表付表2";
                                break;
                            case "S082F3":
                                ret = "第8の2表付表3";
                                break;
                            case "S08400":
                                ret = "第8の3表";
                                break;
                            case "S084S0":
                                ret = "第8の3表（修正）";
                                break;
                            case "S084F1":
                                ret = "第8の3表付表";
                                break;
                            case "S08300":
                                ret = "第8の5表";
                                break;
                            case "S083S0":
                                ret = "第8の5表（修正）";
                                break;
                            case "S09000":
                                ret = "第9表";
                                break;
                            case "S10000":
                                ret = "第10表";
                                break;
                            case "S11000":
                                ret = "第11表";
                                break;
                            case "S11200":
                                ret = "第11の2表";
                                break;
                            case "S11F10":
                                ret = "第11表付表1";
                                break;
                            case "S11F21":
                                ret = "第11表付表2の1･2";
                                break;
                            case "S11F23":
                                ret = "第11表付表2の3";
                                break;
                            case "S11F30":
                                ret = "第11表付表3";
                                break;
                            case "S11F40":
                                ret = "第11表付表4\u3000特定森林";
                                break;
                            case "S11F41":
                                ret = "第11表付表4\u3000特定受贈森林";
                                break;
                            case "S12000":
                                ret = "第12表";
                                break;
                            case "S13000":
                                ret = "第13表";
                                break;
                            case "S14000":
                                ret = "第14表";
                                break;
                            case "S15000":
                                ret = "第15表";
                                break;
                            default:
                                ret = text_;
                                break;
                        }
                        break;
                    // OTHER and ZOUYO children keep the caption the caller supplied, the same as
                    // an unknown category.
                    case "OTHER":
                    case "ZOUYO":
                        ret = text_;
                        break;
                    default:
                        ret = text_;
                        break;
                }
            }
            catch
            { }

            return ret;
        }
        #endregion

        /// <summary>
        /// On every change of active child, the main form recomputes menu enablement and then
        /// refreshes the tree for the newly active child.
        /// </summary>
        private void FormMain_MdiChildActivate(object sender, EventArgs e)
        {
            MenuEnableSet();
            TreeActive();
        }

        //================================================================
        //　frmSubMdi
        /// <summary>
        ///画面がアクティブになった時の処理を行います。　
        /// </summary>
        /// <remarks>
        /// </remarks>
        private void mdi__Activated(object sender, EventArgs e)
        {
            // Focus recovery only runs when the tabbed MDI manager is disabled or the tabs are
            // split into more than one group. With a single group, only the menus are refreshed.
            if (!ultraTabbedMdiManager1.Enabled || (ultraTabbedMdiManager1.TabGroups.Count > 1))
            {
                // Activating ForceActiveForm below raises Activated again. The guard makes that
                // nested call return at once, and the return also skips MenuEnableSet.
                if (isTyohyoShowing)
                    return;
                // ForceActiveForm is set in mdi__Deactivate when the child being left must not
                // lose focus. Here that child is pulled back.
                if (ForceActiveForm != null)
                {
                    isTyohyoShowing = true;
                    try
                    {
                        // A local copy is taken because ForceActiveForm is cleared just below.
                        Form frmformFocus = ForceActiveForm;
                        if (!frmformFocus.IsDisposed)
                        {
                            frmformFocus.Focus();
                            // Focus, ActivateMdiChild and BringToFront together leave the form
                            // active and on top. The child's own FormMDIBase_Activated routine is
                            // then called directly with null event args.
                            ActivateMdiChild(frmformFocus);
                            frmformFocus.BringToFront();
                            (ActiveMdiChild as FormMDIBase).FormMDIBase_Activated(ActiveMdiChild, null);
                            sender = base.ActiveMdiChild;
                        }
                        // The request is cleared even when the target was disposed, so a disposed
                        // form is dropped rather than retried.
                        ForceActiveForm = null;
                        // Modified is saved before the flag write and restored after it. This way,
                        // raising SOZOKDataCheck_EndFlag leaves the data manager's modified state
                        // as it was.
                        bool dataManagerModified = _dataManager.Modified;
                        if (_dataManager["SOZOKDataCheck_OnMouseDownFlag"].B == true){
                            _dataManager["SOZOKDataCheck_EndFlag"].B = true;
                        }
                        _dataManager.Modified = dataManagerModified;
                    }
                    finally
                    {
                        // The guard is released in finally, so a failed activation cannot block
                        // later activations.
                        isTyohyoShowing = false;
                    }
                }
            }

            // Menus are refreshed after every non-nested activation, whether or not a forced form
            // was restored.
            MenuEnableSet();
        }

        private void mdi__Deactivate(object sender, EventArgs e)
        {
            // isCheckNoProblem stays true only if nothing below decides the form being left must
            // be held. At the end it gates RecalculationProc.
            bool isCheckNoProblem = true;
            // This is a two-step counter over consecutive qualifying deactivations. The first sets
            // isNotMessage039_2 only. The second sets isNotMessage039, clears isNotMessage039_2,
            // and forces the sender back. The third arms the counter again.
            if (ultraTabbedMdiManager1.TabGroups.Count > 1 && ActiveMdiChild is Table_SZAIRI && sender is Table_SZAIRI 
            && !mdiTabGroupFlag && !_dataManager["SOZOKDataCheck_OnMouseDownFlag"].B)
            { /*タブグループが複数ある時に(移動可能条件を満たしていない場合)、
                財産リストではない画面にいる時に財産リストの画面に切り替えようとすると、
                Deactivateより先にActivateが作動するので、それにより　appItem.Focus();
                appItem.BringToFront();でタブを移動させなかった。*/
                if (!isNotMessage039_2)
                {
                    isNotMessage039_2 = true;
                }
                else
                {
                    isNotMessage039 = true;
                    isNotMessage039_2 = false;
                    ForceActiveForm = sender as Form;
                    isCheckNoProblem = false;
                }
            }
            // The entry check runs when tabs are unmanaged, or when several groups exist and this
            // deactivation is not part of a tab-group move (mdiTabGroupFlag).
            if (!ultraTabbedMdiManager1.Enabled || (ultraTabbedMdiManager1.TabGroups.Count > 1 && !mdiTabGroupFlag))
            {
                // The check is skipped during a nested handler, while a child is closing, while
                // deactivate messages are suppressed, or while the list is being shown from a
                // message.
                if (     (!isTyohyoShowing) 
                     && (!isMDIClosing) 
                     && (!isNotDeactiveMessage)
                     && (!isShowingSZAIRIfromMessage))
                {
                    isTyohyoShowing = true;
                    try
                    {
                        // A true result means the form being left must keep focus. The sender
                        // becomes ForceActiveForm only when no target is pending and
                        // IsActivatedForceForm is false. IsActivatedForceForm is cleared either
                        // way.
                        if (ActiveFormIsNeedCheckProc(true))
                        {
                            if (IsActivatedForceForm == false && ForceActiveForm == null)
                            {
                                ForceActiveForm = sender as Form;
                            }
                            IsActivatedForceForm = false;
                            if (ultraTabbedMdiManager1.TabGroups.Count > 1 && ActiveMdiChild is Table_SZAIRI) 
                            {/*タブグループが複数ある時に
                                ・財産リストにいる時に、()
                                ・KSOZK1やKSOZK2に入力クエリを作動させず、移動しようとする。
                            　・移動可能条件を満たしていない場合でも、上の状態になった時に1度目のDeactiveMessageを表示しないようにする(isNotMessage039=true)
                              ・もしメッセージが2回出る場合はフラグを倒して孫請けで2回処理されないようにする。
                                ・財産リストが表示されている時に、forceActiveを呼んだら写らない(ushiroMessageによって更新クエリが動き、forceActiveがCancelされる)
                              */
                                if (sender is Table_KSOZK1 || sender is Table_KSOZK2)
                                {
                                    isNotMessage039 = true;
                                }
                            }
                            // Holding focus here suppresses the recalculation at the end of the
                            // handler.
                            isCheckNoProblem = false;
                        }
                        else 
                        {
                            // When no check is needed, the two-step counter is reset, so the next
                            // list case starts again at its first step.
                            isNotMessage039_2 = false;
                        }

                        // MdiChildAfterCloseProc runs after the check whether or not the form is
                        // being held.
                        MdiChildAfterCloseProc();
                    }
                    finally
                    {
                        isTyohyoShowing = false;
                    }
                }
            }

            // Recalculation runs only when nothing asked to hold focus and no forced form is
            // pending. That includes a target left by an earlier handler.
            if (isCheckNoProblem && ForceActiveForm == null)
            {
                RecalculationProc();
            }
            // mdiTabGroupFlag is cleared on every deactivation, so a tab-group move exempts only
            // one deactivation.
            mdiTabGroupFlag = false;
        }

        #region ナビゲーターを表示しない
        private void ultraDockManager1_BeforeNavigatorDisplayed(object sender, BeforeNavigatorDisplayedEventArgs e)
        {
            // Every navigator request is cancelled, so the dock manager's navigator window never
            // appears.
            e.Cancel = true;
        }
        #endregion

        private void ultraTabbedMdiManager1_TabActivated(object sender, MdiTabEventArgs e)
        {
            // Reaching the KSOZK1 tab ends the show-list-from-message state and redraws the
            // children. This runs before the Enabled test, so it also happens when tabbing is
            // disabled.
            if (e.Tab.Form is Table_KSOZK1 && isShowingSZAIRIfromMessage)
            {
                isShowingSZAIRIfromMessage = false;
                RedrawMDIChildren();

            }
            if (!ultraTabbedMdiManager1.Enabled)
                return;
            // A pending forced form is re-activated inside BeginUpdate and EndUpdate, so the tab
            // manager's updates are held until the switch completes.
            if (ForceActiveForm != null)
            {
                ultraTabbedMdiManager1.BeginUpdate();
                try
                {
                    // Activation is skipped when the form is already active or is disposing or
                    // disposed. In both cases the request is still cleared, and the active child's
                    // FormMDIBase_Activated routine runs.
                    if (ActiveMdiChild != ForceActiveForm && !(ForceActiveForm.Disposing || ForceActiveForm.IsDisposed))
                        ActivateMdiChild(ForceActiveForm);
                    ForceActiveForm = null;
                    (ActiveMdiChild as FormMDIBase).FormMDIBase_Activated(ActiveMdiChild, null);
                }
                finally
                {
                    // EndUpdate sits in finally so the tab manager is not left suspended if
                    // activation throws.
                    ultraTabbedMdiManager1.EndUpdate();
                }
            }
        }

        
        /// <summary>
        /// MDI画面の設定
        /// </summary>
        public void SettingMdiDialog(FormMDIBase mdi_, string id_, string kubun_, string text_)
        {
            // Layout is suspended from here until the final ResumeLayout, so the name, caption and
            // handler setup happen without intermediate relayouts.
            mdi_.SuspendLayout();
            mdi_.ControlScroll();
            // For example, id "HHZ000" with kubun "HYOKA" gives Name "HHZ000_HYOKA", which is the
            // key ChangeMenuList switches on. It also gives Text "取引相場のない株式の評価".
            mdi_.Name = id_ + "_" + kubun_;
            mdi_.Text = TabTextName(id_, kubun_, text_);
            mdi_.DialogFormMainBase = this;

            // Each child reports through the main form's messageManagerKobetu instance.
            mdi_.MessageMan = messageManagerKobetu;
            //全体共通
            mdi_.ChangeOverWriteState += new FormMDIBase.InvokeChangeState(Dummy_ExecuteChangeOverWriteState);
            // The combo box change uses the same InvokeChangeState delegate type as the overwrite
            // change but goes to its own handler.
            mdi_.ChangeSelectComboBox += new FormMDIBase.InvokeChangeState(ChangeSelectComboBox);
            mdi_.ChangeRowEditState += new FormMDIBase.InvokeChangeRowsEditState(ChangeRowEditState);
            mdi_.ChangeCellEditState += new FormMDIBase.InvokeChangeCellEditState(ChangeCellEditState);
            mdi_.ChangeSaveState += new FormMDIBase.InvokeChangeSaveState(ChangeSaveState);
            mdi_.KeyDown += new System.Windows.Forms.KeyEventHandler(mdi_KeyDown);
			
            //状態により処理を分ける
            if (mdi_ is FormMDIBaseSozokSubForm1)
            {
                // FormMDIBaseSozokSubForm1 children handle their own page-state changes. Every
                // other child routes them to the main form's ChangePageState.
                mdi_.ChangePageState += new FormMDIBase.InvokeChangePageState((mdi_ as FormMDIBaseSozokSubForm1).ChangePageState);
            }
            else
            {
                mdi_.ChangePageState += new FormMDIBase.InvokeChangePageState(ChangePageState);
            }
            // The child takes the main form's icon and the color index from the configured
            // settings.
            mdi_.Icon = base.Icon;
            mdi_.CalcColor = configManager.Setting.ColorIndex;

            // All children share contextMenuStrip1, whose data items ChangeMenuList enables and
            // disables.
            mdi_.SetContextMenuStrip(contextMenuStrip1);

            mdi_.ResumeLayout();
        }

        #region ダミーサブ
        //================================================================
        /// <summary>
        /// 「上書き」メニュー、ツールバー用
        /// </summary>
        private void Dummy_ExecuteChangeOverWriteState(bool overWrite_)
        {
            // The 上書き tool is enabled only when overwrite is requested and the data is not
            // read-only. Its Checked state below comes from IsOverWriteState, not from overWrite_.
            MenuEnableSetSub("上書き", overWrite_ && !_dataManager.IsReadOnly);

            // SettingFlg is raised only while the toolbar Checked state is assigned and lowered
            // right after. When both sub-forms exist, the nested one takes priority.
            if (SozokCommonCls.NestedSubForm != null)
            {
                (SozokCommonCls.NestedSubForm as FormMDIBaseSozokSubForm).SettingFlg = true;
                (ultraToolbarsManager1.Tools["上書き"] as StateButtonTool).Checked = IsOverWriteState();
                (SozokCommonCls.NestedSubForm as FormMDIBaseSozokSubForm).SettingFlg = false;
            }
            else if (SozokCommonCls.SubForm != null)
            {
                (SozokCommonCls.SubForm as FormMDIBaseSozokSubForm).SettingFlg = true;
                (ultraToolbarsManager1.Tools["上書き"] as StateButtonTool).Checked = IsOverWriteState();
                (SozokCommonCls.SubForm as FormMDIBaseSozokSubForm).SettingFlg = false;
            }
        }
        #endregion

        private void mdi__Disposed(object sender, EventArgs e)
        {
            // Disposal resets both closing flags, so the next close starts from a clean state.
            isMDIClosing = false;
            iseCancel = false;
        }

        private void mdi__FormClosing(object sender, FormClosingEventArgs e)
        {
            // The flag is raised before the check so that mdi__Deactivate, which tests it, skips
            // its own entry check while this close is in progress.
            isMDIClosing = true;
            // If another handler already holds isTyohyoShowing, the close goes ahead without any
            // check.
            if (!isTyohyoShowing)
            {
                isTyohyoShowing = true;
                try
                {
                    // The closing form is passed explicitly rather than relying on ActiveMdiChild.
                    // A true result cancels the close.
                    e.Cancel = ActiveFormIsNeedCheckProc(true, sender as Form);
                    if (e.Cancel == true)
                    {
                        // iseCancel tells the loop in CloseMdiChild to stop. isMDIClosing is
                        // lowered because the form stays open.
                        iseCancel = true;
                        isMDIClosing = false;
                    }

                    // MdiChildAfterCloseProc runs after the check, whether or not the close was
                    // cancelled.
                    MdiChildAfterCloseProc();
                }
                finally
                {
                    isTyohyoShowing = false;
                }
            }
        }

        /// <summary>
        /// MDI画面クローズ
        /// </summary>
        /// <returns>true:すべて閉じた、false:中断</returns>
        public override bool CloseMdiChild()
        {
            try
            {
                // Before_CloseMdiChild runs once, before any child is asked to close.
                Before_CloseMdiChild();

                // MdiChildren returns an array, so children that close during the loop do not
                // disturb the iteration.
                foreach (Form f in MdiChildren)
                {
                    f.Close();
                    // The loop stops at the first child whose close was cancelled, and the rest
                    // are left open.
                    if (iseCancel == true)
                    {
                        break;
                    }
                }

                // The result depends on how many children remain. For example, with three children
                // where the second cancels, two remain and false is returned.
                if (MdiChildren.Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {

            }
            // This line is reached only when an exception escapes the try block, and it returns
            // true.
            return true;
        }

        /// <summary>
        /// 財産一覧のデータ処理･データ選択メニューを押したかの判定
        /// </summary>
        /// <param name="enableFlag_">true:押していない false:押した</param>
        public void ChangeMenuList(bool enableFlag_)
        {
            try
            {
                // While IsItiranClick is set, neither the menus nor the toolbar change.
                if (IsItiranClick == true)
                {
                    return;
                }
                // enableFlag_ sets both toolbar tools and both context-menu items to the same
                // value.
                Toolbars.Tools["Mデータ処理"].SharedProps.Enabled = enableFlag_;
                Toolbars.Tools["Mデータ選択"].SharedProps.Enabled = enableFlag_;
                
                contextMenuStrip1.Items["Toolデータ選択"].Enabled = enableFlag_;
                contextMenuStrip1.Items["Toolデータ処理"].Enabled = enableFlag_;

                // With no active child, the method returns after the shared menu update and skips
                // the layout selection.
                FormMDIBase tmp = (FormMDIBase)ActiveMdiChild;
                if (tmp == null)
                    return;

                // tmp.Name is the "id_kubun" value set in SettingMdiDialog. Each group of names
                // selects one layout number for MenuEnableControl, and the trailing comments list
                // that layout's items.
                switch (tmp.Name)
                {
                    case @"SZAIRI_SHINK":
                        MenuEnableControl(1);  //戻る（1ページ）次へ（１ページ）〈部数〉
                        break;
                    case @"KSOZK1_KIHON":
                    case @"KZYUZO_KIHON":
                    case @"KZDIRS_KIHON":
                    case @"KZTPS1_KIHON":
                    case @"KZTPS2_KIHON":
                    case @"KZDIRZ_KIHON":
                    case @"KZTPZ1_KIHON":
                    case @"KZTPZ2_KIHON":
                    case @"S11F21_SHINK":
                    case @"S11F40_SHINK":
                    case @"HTOTI1_HYOKA":
                    case @"HSYAK1_HYOKA":
                    case @"HNOUTI_HYOKA":
                    case @"HEIGYO_HYOKA":
                    case @"HTEIKI_HYOKA":
                    case @"Z00000_ZOUYO":
                    case @"KSB010_ZOUYO":
                            MenuEnableControl(2);   // 戻る（1ページ）次へ（１ページ）印刷(全て)
                        break;
                    case @"S084F1_SHINK":
                    case @"CRZ310_OTHER":
                    case @"CRZ160_OTHER":
                        MenuEnableControl(3);    //戻る（1ページ）次へ（１ページ）印刷（１ページ）
                        break;
                    case @"ISANBU_OTHER":            //特殊
                        MenuEnableControl(4);    //戻る（1ページ）次へ（１ページ）指定
                        break;
                    case @"S050F0_SHINK":
                        MenuEnableControl(5);    //戻る（1ページ）次へ（１ページ）部数　指定
                        break;
                    case @"S08200_SHINK":            //第8の２表
                    case @"S082S0_SHINK":
                    case @"S082F1_SHINK":
                    case @"S082F2_SHINK":
                    case @"S082F3_SHINK":
                        MenuEnableControl(6);    //戻る（1ページ）次へ（１ページ）
                        break;
                    case @"S08500_SHINK":            //第8の4表
                    case @"S085S0_SHINK":
                    case @"S085F1_SHINK":
                        MenuEnableControl(13);  //戻る（1ページ）次へ（１ページ）標準･拡張
                        break;
                    case @"S11F23_SHINK":
                        MenuEnableControl(7);    //戻る（1ページ）次へ（１ページ）全平均法
                        break;
                    case @"S12000_SHINK":
                        MenuEnableControl(8);    //戻る（1ページ）次へ（１ページ）支払います。
                        break;
                    case @"HHZ000_HYOKA":            //取引相場のない株式
                        // For HHZ000, the selected tab decides the layout. Tab 4 gives layout 9,
                        // and any other tab gives 12.
                        int iTab = (tmp as Table_HHZ000).IsSelectTab;
                        if (iTab == 4)
                        {
                            MenuEnableControl(9);//戻る（1ページ）次へ（１ページ）専業他業
                        }
                        else
                        {
                            MenuEnableControl(12);//戻る（1ページ）次へ（１ページ）
                        }
                        break;
                    case @"TEZ000_OTHER":
                        // For TEZ000, tab 3 reuses layout 6, which the S082 group also uses. Tab 5
                        // reuses 13, which the S085 group also uses. Any other tab gives 10.
                        switch ((tmp as Table_TEZ000).IsSelectTab)
                        {
                            case 3:
                                MenuEnableControl(6);   //戻る（1ページ）次へ（１ページ）
                                break;
                            case 5:
                                MenuEnableControl(13);  //戻る（1ページ）次へ（１ページ）標準･拡張
                                break;
                            default:
                                MenuEnableControl(10);  //戻る（1ページ）次へ（１ページ）
                                break;
                        }
                        break;
                    default:
                        // Any name not listed above gets layout 0.
                        MenuEnableControl(0);   //戻る（1ページ）次へ（１ページ）
                        break;
                }
            }
            catch
            {
            }
        }
    }
}
