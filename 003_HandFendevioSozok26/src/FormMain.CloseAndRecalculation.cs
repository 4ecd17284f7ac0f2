/*
 * Closes named MDI child forms by numeric case code and runs the pending recalculation, with the
 * checks and messages around it, for the main form. Hantei_FormClose raises IsCloseHantei while it
 * closes each form listed for a case and lowers it afterward. RecalculationProc proceeds only
 * while the recalculation button is shown and CalculateMain marks a group. It then asks
 * ShowMessageBeforeRecalculation whether the active form blocks the run, uses the group and table
 * name to decide whether to call ForcedInvokeCalculate, and finally resets the button and group
 * and redraws the children. The tab-selecting handler reads flags that the tab and tree events
 * also set (isTyohyoShowing, isShowingSZAIRIfromMessage, isTabMoving, isTabGroupInitializing) to
 * decide when to run the active form's check and when to cancel a tab switch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.FormDebug;
using Infragistics.Win.UltraWinTabControl;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : Lambda.FormMainBase
	{
        #region 画面クローズ処理

        /// <summary>
        /// 処理区分毎の ChildFormClose
        /// </summary>
        /// <param name="Case_">処理区分</param>
        public void Hantei_FormClose(int Case_)
        {
            // Any exception inside the switch is swallowed here. A form that fails to close stops
            // the remaining closes for that case, but the error never reaches the caller.
            try
            {
                //各画面のクローズ呼出を回避
                this.IsCloseHantei = true;

                // Each case closes a fixed set of child forms by name, and the same name can
                // appear under several cases; for example TEZ000_OTHER is closed by cases 9, 24,
                // 28, 29, 39 and 40. A Case_ value with no matching case closes nothing.
                switch (Case_)
                {
                    case 1:
                        this.ChildFormClose("S05000_SHINK");
                        this.ChildFormClose("S050F0_SHINK");
                        break;
                    case 2:
                        //遺言
                        this.ChildFormClose("S03000_SHINK");
                        this.ChildFormClose("S030S0_SHINK");
                        this.ChildFormClose("S12000_SHINK");
                        break;
                    case 3:
                        //遺産分割関連画面
                        this.ChildFormClose("S08200_SHINK");
                        this.ChildFormClose("S082S0_SHINK");
                        this.ChildFormClose("S082F1_SHINK");
                        this.ChildFormClose("S082F2_SHINK");
                        this.ChildFormClose("S082F3_SHINK");
                        break;
                    case 4:
                        this.ChildFormClose("S08400_SHINK");
                        this.ChildFormClose("S084S0_SHINK");
                        this.ChildFormClose("S084F1_SHINK");
                        break;
                    case 5:
                        this.ChildFormClose("S08300_SHINK");
                        this.ChildFormClose("S083S0_SHINK");
                        break;
                    case 6:
                        // Case 6 closes the same three forms that case 3 closes after its first
                        // two.
                        this.ChildFormClose("S082F1_SHINK");
                        this.ChildFormClose("S082F2_SHINK");
                        this.ChildFormClose("S082F3_SHINK");
                        break;
                    case 7:
                        this.ChildFormClose("CRZ310_OTHER");
                        break;
                    case 8:
                        this.ChildFormClose("CRZ160_OTHER");
                        break;
                    case 9:
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 10:
                        this.ChildFormClose("KZDIRS_KIHON");
                        break;
                    case 11:
                        this.ChildFormClose("KZTPS1_KIHON");
                        break;
                    case 12:
                        this.ChildFormClose("KZTPS2_KIHON");
                        break;
                    case 13:
                        this.ChildFormClose("KZDIRZ_KIHON");
                        break;
                    case 14:
                        this.ChildFormClose("KZTPZ1_KIHON");
                        break;
                    case 15:
                        this.ChildFormClose("KZTPZ2_KIHON");
                        break;
                    case 16:
                        this.ChildFormClose("KSOZK1_KIHON");
                        this.ChildFormClose("KSOZK2_KIHON");
                        this.ChildFormClose("S11F21_SHINK");
                        this.ChildFormClose("S11F23_SHINK");
                        this.ChildFormClose("S11F40_SHINK");
                        this.ChildFormClose("S12000_SHINK");
                        break;
                    case 17:
                        this.ChildFormClose("KSOZK1_KIHON");
                        this.ChildFormClose("KSOZK2_KIHON");
                        this.ChildFormClose("SZAIRI_SHINK");
                        this.ChildFormClose("S11F23_SHINK");
                        break;
                    case 18:
                        this.ChildFormClose("KSOZK1_KIHON");
                        this.ChildFormClose("KSOZK2_KIHON");
                        this.ChildFormClose("SZAIRI_SHINK");
                        this.ChildFormClose("S11F21_SHINK");
                        break;
                    case 19:
                        this.ChildFormClose("KSOZK1_KIHON");
                        this.ChildFormClose("KSOZK2_KIHON");
                        this.ChildFormClose("SZAIRI_SHINK");
                        break;
                    case 20:
                        this.ChildFormClose("SZAIRI_SHINK");
                        break;
                    // The three forms are closed only when the count of KSOZK11 rows with C48=1 is
                    // DBNull or 0. The same Compute runs twice, once for the DBNull test and once
                    // for the value.
                    case 21:
                        //相続割合があるかどうか判定
                        if (!(_dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C48=1") is System.DBNull) && (int)_dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C48=1") != 0)
                            break;

                        this.ChildFormClose("S11200_SHINK");
                        this.ChildFormClose("S11F30_SHINK");
                        this.ChildFormClose("S11F41_SHINK");
                        break;
                    case 22:
                        this.ChildFormClose("Z00000_ZOUYO");
                        this.ChildFormClose("KSB010_ZOUYO");
                        break;
                    case 23:
                        this.ChildFormClose("KZYUZO_KIHON");
                        this.ChildFormClose("KZDIRZ_KIHON");
                        this.ChildFormClose("KZTPZ1_KIHON");
                        this.ChildFormClose("KZTPZ2_KIHON");
                        break;
                    case 24:
                        this.ChildFormClose("S010S0_SHINK");
                        this.ChildFormClose("S030S0_SHINK");
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 25:
                        this.ChildFormClose("KZDIRS_KIHON");
                        this.ChildFormClose("KZTPS1_KIHON");
                        this.ChildFormClose("KZTPS2_KIHON");
                        this.ChildFormClose("S08200_SHINK");
                        this.ChildFormClose("S082S0_SHINK");
                        this.ChildFormClose("S08500_SHINK");
                        this.ChildFormClose("S085S0_SHINK");
                        this.ChildFormClose("S08300_SHINK");
                        this.ChildFormClose("S083S0_SHINK");
                        this.ChildFormClose("S12000_SHINK");
                        this.ChildFormClose("CRZ310_OTHER");
                        this.ChildFormClose("CRZ160_OTHER");
                        break;
                    case 26:
                        this.ChildFormClose("Z00000_ZOUYO");
                        break;
                    case 27:
                        this.ChildFormClose("KZDIRZ_KIHON");
                        this.ChildFormClose("KZTPZ1_KIHON");
                        this.ChildFormClose("KZTPZ2_KIHON");
                        break;
                    case 28:
                        this.ChildFormClose("S082S0_SHINK");
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 29:
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 30:
                        this.ChildFormClose("S082S0_SHINK");
                        break;
                    case 31:
                        this.ChildFormClose("S11F23_SHINK");
                        break;
                    case 32:
                        this.ChildFormClose("S11F21_SHINK");
                        this.ChildFormClose("S11F23_SHINK");
                        this.ChildFormClose("S11F40_SHINK");
                        break;
                    case 33:
                        this.ChildFormClose("SZAIRI_SHINK");
                        this.ChildFormClose("S11F21_SHINK");
                        this.ChildFormClose("S11F23_SHINK");
                        this.ChildFormClose("S11F40_SHINK");
                        break;
                    case 34:
                        this.ChildFormClose("KSB010_ZOUYO");
                        break;
                    case 35:
                        this.ChildFormClose("S11F21_SHINK");
                        this.ChildFormClose("S11F23_SHINK");
                        this.ChildFormClose("S11F40_SHINK");
                        break;
                    case 36:
                        this.ChildFormClose("HSANRI_HYOKA");
                        break;
                    case 37:
                        this.ChildFormClose("S08500_SHINK");
                        this.ChildFormClose("S085S0_SHINK");
                        this.ChildFormClose("S085F1_SHINK");
                        break;
                    case 38:
                        this.ChildFormClose("S085F1_SHINK");
                        break;
                    case 39:
                        this.ChildFormClose("S085S0_SHINK");
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 40:
                        this.ChildFormClose("TEZ000_OTHER");
                        break;
                    case 41:
                        this.ChildFormClose("S085S0_SHINK");
                        break;
                }
            }
            catch
            {
            }

            // This reset sits outside the try, so a failed close does not leave IsCloseHantei set
            // for later closes.
            this.IsCloseHantei = false;
        }

        #endregion

        #region　再計算処理

        /// <summary>
        /// 再計算プロシージャ
        /// </summary>
        public override void RecalculationProc()
        {
            // The parameterless override always runs the post-recalculation message step.
            this.RecalculationProc(true);
        }

        /// <summary>
        /// 再計算プロシージャ
        /// </summary>
        public void RecalculationProc(bool isLastMessageShow_)
        {
            // The measurement instance times only ForcedInvokeCalculate, and its result lines are
            // written to the debug log.
            PerformanceMeasurement performanceMeasurement = PerformanceMeasurement.GetInstance();
            bool isExecCalculate = false;

            // 再計算表示中でなければ、現計算状態に状態変更して次処理終了
            if (!this.Is再計算ボタンVisible)
            {
                // On this path the group, IsEditDeleteHantei and the children are left as they
                // are.
                return;
            }

            // Group 0 means no calculation is marked. Hiding the button here makes later calls
            // return at the first check.
            if (CalculateMain.IsCalculateGroup == 0)
            {
                if (this.Is再計算ボタンVisible)
                {
                    this.Is再計算ボタンVisible = false;
                }

                return;
            }

            // A true result means the active form's check wants the user kept on that form. The
            // button and group stay set, so the recalculation can be retried later.
            if (this.ShowMessageBeforeRecalculation())
            {
                return;
            }

            // Only the listed group and table-name pairs trigger a full calculation. Any other
            // pair leaves isExecCalculate false but still falls through to the reset below. For
            // example, group 1 with S09000 matches no branch, so the pending group is cleared
            // without calculating.
            if (CalculateMain.IsCalculateGroup == 1 && (CalculateMain.IsCalculateDBName == "KKIHON" || CalculateMain.IsCalculateDBName == "KZKIHO" || CalculateMain.IsCalculateDBName == "KSOZK1"))
            {
                isExecCalculate = true;
            }
            else if (CalculateMain.IsCalculateGroup == 2 && (CalculateMain.IsCalculateDBName == "S09000" || CalculateMain.IsCalculateDBName == "S10000"))
            {
                isExecCalculate = true;
            }
            else if (CalculateMain.IsCalculateGroup == 3)
            {
                // Group 3 accepts a longer list of table names. A name that is not listed reaches
                // default and is skipped.
                switch (CalculateMain.IsCalculateDBName)
                {
                    case "SZAIRI":
                    case "SZASUM":
                    case "S082A0":
                    case "S08200":
                    case "S082S0":
                    case "S085A0":
                    case "S08500":
                    case "S085S0":
                    case "S085F1":
                    case "S082F1":
                    case "S082F2":
                    case "S082F3":
                    case "S11200":
                    case "S11F21":
                    case "S11F23":
                    case "S11F30":
                    case "S11F40":
                    case "S11F41":
                    case "S12000":
                    case "S13000":
                    case "S14000":
                    case "WZAKYO":
                    case "WKYOFU":
                    case "WKYOIK":
                    case "HZYOZY":
                    case "HTENTO":
                    case "HYOKIN":
                    case "HSANRI":
                    case "HTOTI1":
                    case "HSYAK1":
                    case "HNOUTI":
                    case "HEIGYO":
                    case "HHZ000":
                    case "HTEIKI":
                        isExecCalculate = true;
                        break;
                    default:
                        break;
                }
            }
            else if (CalculateMain.IsCalculateGroup == 4 && (CalculateMain.IsCalculateDBName == "KZYUZO" || CalculateMain.IsCalculateDBName == "KTOKUT"))
            {
                isExecCalculate = true;
            }
            else if (CalculateMain.IsCalculateGroup == 5 && (CalculateMain.IsCalculateDBName == "HTOTI1"))
            {
                // HTOTI1 also triggers a calculation under group 3, so it runs for either group.
                isExecCalculate = true;
            }

            if (isExecCalculate)
            {
                try
                {
                    // Logs which group and table triggered the run before timing starts.
                    this.debugForm.EventLogAdd("CalculateGroup  -  " + CalculateMain.IsCalculateGroup.ToString() +
                        " CalculateDBName - " + CalculateMain.IsCalculateDBName);
                    performanceMeasurement.Start();
                    // AllCalculate is set before ForcedInvokeCalculate and is not reset in this
                    // method.
                    this._dataManager.AllCalculate = true;

                    this._dataManager.ForcedInvokeCalculate();

                    // Ends the timing with an empty label. GetResult can yield null, which the
                    // check below guards against before the lines are logged.
                    performanceMeasurement.End("", false);

                    List<string> result = performanceMeasurement.GetResult();

                    if (result != null)
                    {
                        foreach (string str_ in result)
                        {
                            this.debugForm.EventLogAdd(str_);
                        }
                    }
                }
                catch
                {
                    // 計算中にエラーおきると途中止まる場合があるので保険をかけておく。
                    // 再計算ボタンとグループは残し、やり直せるようにする
                    return;
                }

            }

            // The reset runs whether the calculation ran or was skipped, but not when it threw.
            // Group 0 makes the next call return early until a group is marked again.
            this.Is再計算ボタンVisible = false;
            CalculateMain.IsCalculateGroup = 0;
            // IsEditDeleteHantei is cleared together with the group, and only on paths that did
            // not throw.
            CalculateMain.IsEditDeleteHantei = false;

            // Child forms are redrawn only after the reset. The catch path above returns before
            // this point, so nothing is redrawn on failure.
            this.RedrawMDIChildren();

            // 再計算正常終了後、不連続最終相続手続き確定済みチェック
            // HXEDIT_2011 基礎情報修正後の再計算で警告が出るのは不適切
            if (isLastMessageShow_)
            {
                // The bool returned here is not used by RecalculationProc.
                this.ShowMessageAfterRecalculation();
            }
        }

        /// <summary>
        /// 再計算前のメッセージ表示　処理
        /// </summary>
        /// <returns>警告対応できたかどうか　対応生の場合、true</returns>
        private bool ShowMessageBeforeRecalculation()
        {
            // This value stays false on every path. True is returned only by the two early returns
            // from the active-form checks, and an exception also yields false.
            bool show = false;

            try
            {
                // 分割指定ありでない状態で、法定・選定割合を修正しようとしていたら、最後に表示してたかどうか
                if (this.ActiveMdiChild is Table_KSOZK1 && this.ActiveFormIsNeedCheckProc(false))
                {
                    // The check runs with isDeactive_ false, so a FormMDIBaseSozokNeedCheck form
                    // is asked through IsNeedCheck rather than IsNeedCheck_Deactivate.
                    return true;
                }

                // Table_KSOZK2 and Table_KZYUZO get the same non-deactivation check as
                // Table_KSOZK1.
                if (this.ActiveMdiChild is Table_KSOZK2 || this.ActiveMdiChild is Table_KZYUZO)
                {
                    if (this.ActiveFormIsNeedCheckProc(false))
                    {
                        return true;
                    }
                }

                // While MdiChildAfterCloseProc is re-showing a form this flag is true, so the
                // S13000 messages are not shown again during that re-show.
                if (!this.isShowingSZAIRIfromMessage)
                {
                    // CalculateGroupから遺留分減殺額を分割してその都度独立させる
                    switch (CalculateMain.IsCalculateDBName)
                    {
                        // Only a KSOZK1 calculation leads to the S13000 message check; other table
                        // names show nothing here.
                        case "KSOZK1":
                            this.ShowMessageBeforeRecalculation_S13000();
                            break;
                    }
                }
            }
            catch
            {
            }

            return show;
        }

        /// <summary>
        /// Shows up to two messages, SOZOKI026 and SOZOKI027, when S130004 holds debt or
        /// funeral-expense rows tied to KSOZK11 rows matching C1&lt;&gt;0 AND C38=0. It builds one
        /// OR filter over the C2 values of those rows, compares them against S130004.C11, and
        /// appends a C3 condition for each message. Any exception is swallowed and no message
        /// follows it.
        /// </summary>
        public void ShowMessageBeforeRecalculation_S13000()
        {
            DataRow[] dr = null;

            string tempData = string.Empty;
            string tempData2 = string.Empty;

            try
            {
                // The count is computed twice, once for the DBNull test and once for the value. A
                // count of zero skips all filter building, so an empty OR list is never produced.
                if (!(this._dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<>0 AND C38=0") is System.DBNull) && (int)this._dataManager.T.Tables["KSOZK11"].Compute("COUNT(VIEWIDX)", "C1<>0 AND C38=0") >= 1)
                {
                    // 最終の不連続のみ
                    dr = this._dataManager.T.Tables["KSOZK11"].Select("C1<>0 AND C38=0");

                    for (int i = 0; i < dr.Length; i++)
                    {
                        // For matched rows with C2 values 3 and 5, this yields "C11=3 OR C11=5".
                        // The next lines wrap it as "(C11=3 OR C11=5) AND C3=...".
                        tempData += tempData == string.Empty ? "C11=" + dr[i]["C2"].ToString() :
                            " OR C11=" + dr[i]["C2"].ToString();
                    }

                    // tempData2 is built before tempData is overwritten, because both wrap the
                    // same OR list.
                    tempData2 = "(" + tempData + ") AND C3='葬式費用'";
                    tempData = "(" + tempData + ") AND C3='債務'";

                    if (!(this._dataManager.T.Tables["S130004"].Compute("COUNT(VIEWIDX)", tempData) is System.DBNull) && (int)this._dataManager.T.Tables["S130004"].Compute("COUNT(VIEWIDX)", tempData) >= 1)
                    {
                        // The two message checks are independent, so both messages can show in one
                        // call.
                        this.messageManagerKobetu.MessageShow("SOZOKI026");
                    }

                    if (!(this._dataManager.T.Tables["S130004"].Compute("COUNT(VIEWIDX)", tempData2) is System.DBNull) && (int)this._dataManager.T.Tables["S130004"].Compute("COUNT(VIEWIDX)", tempData2) >= 1)
                    {
                        this.messageManagerKobetu.MessageShow("SOZOKI027");
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 再計算前のメッセージ表示のあと　処理
        /// </summary>
        public bool ShowMessageAfterRecalculation()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Exposes the flag that MdiChildAfterCloseProc sets during a re-show. While it is true,
        /// the S13000 messages are skipped in both callers that check it.
        /// </summary>
        public bool IsShowingSZAIRIfromMessage
        {
            get { return this.isShowingSZAIRIfromMessage; }
            set { this.isShowingSZAIRIfromMessage = value; }
        }

        /// <summary>
        /// Runs the check against whichever MDI child is active at the time of the call.
        /// </summary>
        private bool ActiveFormIsNeedCheckProc(bool isDeactive_)
        {
            return this.ActiveFormIsNeedCheckProc(isDeactive_, this.ActiveMdiChild);
        }

        /// <summary>
        /// Returns true when the form's own check says the user must stay on it. Forms of neither
        /// base type return false, and any exception also makes it return false.
        /// </summary>
        private bool ActiveFormIsNeedCheckProc(bool isDeactive_, Form form_)
        {
            bool show = false;

            try
            {
                // The S13000 messages are shown here only on deactivation, while a recalculation
                // is pending and no form is being re-shown.
                if (this.Is再計算ボタンVisible && !this.isShowingSZAIRIfromMessage)
                {
                    if (isDeactive_)
                    {
                        switch (CalculateMain.IsCalculateDBName)
                        {
                            case "KSOZK1":
                                this.ShowMessageBeforeRecalculation_S13000();
                                break;
                        }
                    }
                }

                // LeaveCell is called before the check in both branches, so the check runs after
                // the form has left its current cell.
                if (form_ is FormMDIBaseSozokNeedCheck)
                {
                    ((FormMDIBaseSozokNeedCheck)form_).LeaveCell();

                    if (isDeactive_)
                    {
                        show = ((FormMDIBaseSozokNeedCheck)form_).IsNeedCheck_Deactivate();
                    }
                    else
                    {
                        show = ((FormMDIBaseSozokNeedCheck)form_).IsNeedCheck();
                    }
                }
                else if (form_ is FormMDIBaseSozokNeedCheck1)
                {
                    ((FormMDIBaseSozokNeedCheck1)form_).LeaveCell();
                    // FormMDIBaseSozokNeedCheck1 forms always use the deactivation check, whatever
                    // isDeactive_ is.
                    show = ((FormMDIBaseSozokNeedCheck1)form_).IsNeedCheck_Deactivate();
                }
            }
            catch (Exception)
            {
            }

            return show;
        }

        /// <summary>
        /// 法定相続割合情報のタブ削除後、割合修正に戻す処理
        /// 正常終了時は true　戻る必要があった場合は false
        /// </summary>
        private bool MdiChildAfterCloseProc()
        {
            // Returns false only when the active KSOZK1_KIHON form has IsHanteiFlg 1. In that case
            // it activates another child, closes and disposes the form, and shows it again through
            // TyouhyouShow with its saved name and text.
            if (this.ActiveMdiChild != null)
            {
                switch (this.ActiveMdiChild.Name)
                {
                    case "KSOZK1_KIHON":
                        {
                            FormMDIBaseSozokNeedCheck nowForm = this.ActiveMdiChild as FormMDIBaseSozokNeedCheck;

                            if (nowForm.IsHanteiFlg == 1)
                            {
                                nowForm.IsShow = false;

                                // Name and text are copied here because the form is disposed
                                // before TyouhyouShow uses them.
                                string name = this.ActiveMdiChild.Name;
                                string text = this.ActiveMdiChild.Text;

                                // The flag stays true through activation, close and re-show, so
                                // ShowMessageBeforeRecalculation and ActiveFormIsNeedCheckProc
                                // skip the S13000 messages meanwhile. The finally block clears it
                                // even if a step throws.
                                this.isShowingSZAIRIfromMessage = true;

                                try
                                {
                                    foreach (Form form in this.MdiChildren)
                                    {
                                        if (form != nowForm)
                                        {
                                            // Activates the first other child and calls the
                                            // TabActivated handler directly for its tab. The loop
                                            // stops after that one form.
                                            this.ActivateMdiChild(form);
                                            this.ultraTabbedMdiManager1_TabActivated(this.ultraTabbedMdiManager1, new Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs(this.ultraTabbedMdiManager1.TabFromForm(form)));
                                            break;
                                        }
                                    }

                                    // The form is closed by name only after another child has been
                                    // made active, and is then disposed.
                                    this.ChildFormClose(nowForm.Name);

                                    nowForm.Dispose();

                                    this.TyouhyouShow(name, text);
                                }
                                finally
                                {
                                    this.isShowingSZAIRIfromMessage = false;
                                }

                                // Clearing IsHanteiFlg on the new active form means the next call
                                // of this method for it returns true instead of re-showing it
                                // again.
                                if (this.ActiveMdiChild != null && this.ActiveMdiChild is FormMDIBaseSozokNeedCheck)
                                {
                                    ((FormMDIBaseSozokNeedCheck)this.ActiveMdiChild).IsHanteiFlg = 0;
                                }

                                return false;
                            }
                        }

                        break;
                }
            }

            return true;
        }

        public bool IsNotMessage039
        {
            get { return this.isNotMessage039; }
            set { this.isNotMessage039 = value; }
        }

        public bool IsNotMessage039_2
        {
            get { return this.isNotMessage039_2; }
            set { this.isNotMessage039_2 = value; }
        }

        /// <summary>
        /// Runs the active form's deactivation check when the user selects another tab, and cancels
        /// the switch when that check returns true.
        /// </summary>
        private void ultraTabbedMdiManager1_TabSelecting(object sender, Infragistics.Win.UltraWinTabbedMdi.CancelableMdiTabEventArgs e)
        {
            try
            {
                // Selecting a KSOZK1_KIHON or KSOZK2_KIHON tab sets isItiranClick unless children
                // are closing. The finally block clears it, so it is true only during this call.
                if (e.Tab.Form.Name == "KSOZK1_KIHON" || e.Tab.Form.Name == "KSOZK2_KIHON")
                {
                    if (!this.isMDIClosing)
                    {
                        this.isItiranClick = true;
                    }

                    // isNotMessage039 is set only when all four flags hold and the active child is
                    // Table_KSOZK1 or Table_KSOZK2. It is never cleared here.
                    if (this.ultraTabbedMdiManager1.Enabled && this.isTyohyoShowing && this.isNotDeactiveMessage && this.isShowingSZAIRIfromMessage)
                    {
                        if (this.ActiveMdiChild is Table_KSOZK1 || this.ActiveMdiChild is Table_KSOZK2)
                        {
                            this.isNotMessage039 = true;
                        }
                    }
                }

                // 画面がすべてclosingされてない状態かつ、調表の出力中でないかつ
                // タブ群初期化中でないかつタブでドラッグ移動中でないなら
                if (this.ultraTabbedMdiManager1.Enabled && this.isTyohyoShowing == false &&
                    !this.isMDIClosing && !this.isTabGroupInitializing && !this.isTabMoving)
                {
                    // This flag is set here and cleared in finally, so a TabSelecting raised by
                    // the check or re-show below cannot re-enter this block.
                    // ultraTreeTyohyoMenu_BeforeSelect sets the same flag.
                    this.isTyohyoShowing = true;

                    try
                    {
                        // TabGroup を追加されていれば、フラグを元に戻す必要がある
                        if (this.ultraTabbedMdiManager1.TabGroups.Count > 1)
                        {
                            // mdiTabGroupFlag is set when there is more than one tab group, and it
                            // is not cleared in this handler.
                            this.mdiTabGroupFlag = true;
                        }

                        e.Cancel = this.ActiveFormIsNeedCheckProc(true);

                        // タブ移動を取り消した場合
                        if (this.mdiTabGroupFlag && e.Cancel)
                        {
                            // When mdiTabGroupFlag is set and the switch is cancelled,
                            // ForceActiveForm records the child that must stay active.
                            this.ForceActiveForm = this.ActiveMdiChild;
                        }

                        // The return value is ignored here. This call can close and re-show the
                        // KSOZK1_KIHON form after the check.
                        this.MdiChildAfterCloseProc();
                    }
                    finally
                    {
                        this.isTyohyoShowing = false;
                    }
                }

                // The first TabSelecting for a tab other than the active child ends the
                // initialization state that InitializeTabGroup started.
                if (this.isTabGroupInitializing)
                {
                    if (e.Tab.Form != this.ActiveMdiChild)
                    {
                        this.isTabGroupInitializing = false;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                this.isItiranClick = false;
            }
        }

        /// <summary>
        /// 調表ボタンの連続クリックでも、正常に動作するための処理
        /// </summary>
        private void ultraTreeTyohyoMenu_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // Sets the flag read by TabSelecting, so its check block is skipped while the flag is
            // true; nothing in this handler clears it.
            try
            {
                this.isTyohyoShowing = true;
            }
            catch
            {
            }
        }

        private void ShowMessageAfterSave()
        {
            // Delegates the post-save step to SozokCommonCls, passing the shared data manager.
            SozokCommonCls.農業相続人配偶者(this._dataManager);
        }

        #region FormMDI 

        private void ultraTabbedMdiManager1_InitializeTabGroup(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupEventArgs e)
        {
            // Stays true until TabSelecting sees a tab other than the active child, and it blocks
            // the check block until then.
            this.isTabGroupInitializing = true;
        }

        private void ultraTabbedMdiManager1_TabMoving(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabMovingEventArgs e)
        {
            // Set when a drag starts and cleared in TabMoved, so tab moves do not run the active
            // form's check.
            this.isTabMoving = true;
        }

        private void ultraTabbedMdiManager1_TabMoved(object sender, Infragistics.Win.UltraWinTabbedMdi.MdiTabEventArgs e)
        {
            this.isTabMoving = false;
        }
        #endregion
        #region Dispose処理
        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal; the base form then
            // releases its own resources in both cases.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
