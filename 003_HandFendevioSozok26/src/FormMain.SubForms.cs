/*
 * Opens FormMain's modal sub-dialogs and MDI child windows for the S082A0 and S085A0 registration
 * tables, the asset selection screens and the attached-form tables. Most dialog handlers follow
 * one pattern: raise IsShowSubForm, build a work table through CalculateDefault, create the dialog
 * with MakeSubMdiBase in the shared SozokCommonCls.SubForm slot, wire its buttons back to FormMain
 * handlers, show it modally, then dispose and clear the slot in finally. When a dialog closes with
 * OK its result is posted through CalculateDefaultToTable, and the recalculation fields on
 * CalculateMain are set together with Is再計算ボタンVisible. MakeMdiBase hands a newly created child
 * window to SettingMdi, which parents, names, wires, decorates and shows it.
 */
using Hand.Fendevio.Lambda;
using PrintPreviewDialog = Hand.Fendevio.Lambda.PrintPreviewDialog;
using Hand.Fendevio.Sozok26.Commands;
using Hand.Fendevio.Sozok26.FormSelectSub;
using Hand.Fendevio.Sozok26.FormSub;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        /// <summary>
        /// Edits an existing S082A0 row. MakeWorkTable_S082A01 is called with mode 1 and C21_
        /// before the dialog is built, so the work table is ready first. On OK, S082A0_POST writes
        /// back with mode 1 and both keys. Result starts as None, so an exception before ShowDialog
        /// leaves it None and the finally block skips the recalculation flags.
        /// </summary>
        void S082A01_EventChange(string FormName_, int C21_, int C20_)
        {
            DialogResult Result = DialogResult.None;
            try
            {
                // IsShowSubForm and IsShowSubFormName are set before any work and reset in
                // finally, so they hold only while this dialog is prepared or shown.
                IsShowSubForm = true;
                IsShowSubFormName = "S082A0";
                CalculateDefault.MakeWorkTable_S082A01(_dataManager, 1, C21_);
                SozokCommonCls.SubForm = MakeSubMdiBase("S082A0", "SHINK", "認定承継会社の登録");
                // The type check guards only the event wiring: a dialog of another type is still
                // shown, but its change button is not routed to FormMain_ButtonChangeClick.
                if (SozokCommonCls.SubForm is FormSub.Table_S082A01)
                {
                    (SozokCommonCls.SubForm as FormSub.Table_S082A01).ButtonChangeClick +=
                        new FormSub.Table_S082A01.Event_ButtonChangeClick(FormMain_ButtonChangeClick);
                }
                SozokCommonCls.SubForm.ShowDialog();
                // The result is read after ShowDialog returns and before finally disposes the
                // form.
                Result = SozokCommonCls.SubForm.DialogResult;
                if (Result == DialogResult.OK)
                {
                    CalculateDefaultToTable.S082A0_POST(_dataManager, 1, C21_, C20_);
                }
            }
            catch
            {
                ;
            }
            finally
            {
                IsShowSubForm = false;
                IsShowSubFormName = string.Empty;
                if (SozokCommonCls.SubForm != null) SozokCommonCls.SubForm.Dispose();
                SozokCommonCls.SubForm = null;
                // Result is already OK if S082A0_POST throws, so the flags are still set after a
                // failed post; they are set only after the sub-form has been disposed and the slot
                // cleared.
                if (Result == DialogResult.OK)
                {
                    CalculateMain.IsCalculateGroup = 3;
                    CalculateMain.IsCalculateDBName = "S082A0";
                    Is再計算ボタンVisible = true;
                }
            }
        }
        /// <summary>
        /// Delete, up and down open no dialog and differ only in the mode they pass to S082A0_POST:
        /// 2, 3 and 4. The finally block sets group 3, the table name and the button flag even when
        /// the post throws, so every attempt makes recalculation available.
        /// </summary>
        void S082A01_EventDelete(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S082A0_POST(_dataManager, 2, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S082A0";
                Is再計算ボタンVisible = true;
            }
        }
        /// <summary>
        /// Same as the delete handler, with mode 3.
        /// </summary>
        void S082A01_EventUp(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S082A0_POST(_dataManager, 3, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S082A0";
                Is再計算ボタンVisible = true;
            }
        }
        /// <summary>
        /// Same as the delete handler, with mode 4.
        /// </summary>
        void S082A01_EventDown(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S082A0_POST(_dataManager, 4, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S082A0";
                Is再計算ボタンVisible = true;
            }
        }

        /// <summary>
        /// Registers a new S085A0 row: the work table is built with mode 0 and key 0, and on OK
        /// S085A0_POST runs with mode 0 and zero keys, so no existing row is addressed. This
        /// handler passes this form as the dialog owner, which the change handlers do not. Cleanup
        /// and the OK-only flags follow the same order as in S082A01_EventChange.
        /// </summary>
        void S085A01_ExecNew(string FormName_)
        {
            DialogResult Result = DialogResult.None;
            try
            {
                IsShowSubForm = true;
                IsShowSubFormName = "S085A0";
                CalculateDefault.MakeWorkTable_S085A01(_dataManager, 0, 0);
                SozokCommonCls.SubForm = MakeSubMdiBase("S085A0", "SHINK", "認定医療法人の登録");
                if (SozokCommonCls.SubForm is FormSub.Table_S085A01)
                {
                    (SozokCommonCls.SubForm as FormSub.Table_S085A01).ButtonChangeClick +=
                        new FormSub.Table_S085A01.Event_ButtonChangeClick(FormMain_ButtonChangeClick);
                }
                SozokCommonCls.SubForm.ShowDialog(this);
                Result = SozokCommonCls.SubForm.DialogResult;
                if (Result == DialogResult.OK)
                {
                    CalculateDefaultToTable.S085A0_POST(_dataManager, 0, 0, 0);
                }
            }
            catch
            {
                ;
            }
            finally
            {
                IsShowSubForm = false;
                IsShowSubFormName = string.Empty;
                if (SozokCommonCls.SubForm != null) SozokCommonCls.SubForm.Dispose();
                SozokCommonCls.SubForm = null;
                if (Result == DialogResult.OK)
                {
                    CalculateMain.IsCalculateGroup = 3;
                    CalculateMain.IsCalculateDBName = "S085A0";
                    Is再計算ボタンVisible = true;
                }
            }
        }
        /// <summary>
        /// Counterpart of S082A01_EventChange for S085A0: the work table is built with mode 1 and
        /// C21_, and S085A0_POST runs with mode 1, C21_ and C20_ on OK.
        /// </summary>
        void S085A01_EventChange(string FormName_, int C21_, int C20_)
        {
            DialogResult Result = DialogResult.None;
            try
            {
                IsShowSubForm = true;
                IsShowSubFormName = "S085A0";
                CalculateDefault.MakeWorkTable_S085A01(_dataManager, 1, C21_);
                SozokCommonCls.SubForm = MakeSubMdiBase("S085A0", "SHINK", "認定医療法人の登録");
                if (SozokCommonCls.SubForm is FormSub.Table_S085A01)
                {
                    (SozokCommonCls.SubForm as FormSub.Table_S085A01).ButtonChangeClick +=
                        new FormSub.Table_S085A01.Event_ButtonChangeClick(FormMain_ButtonChangeClick);
                }
                SozokCommonCls.SubForm.ShowDialog();
                Result = SozokCommonCls.SubForm.DialogResult;
                if (Result == DialogResult.OK)
                {
                    CalculateDefaultToTable.S085A0_POST(_dataManager, 1, C21_, C20_);
                }
            }
            catch
            {
                ;
            }
            finally
            {
                IsShowSubForm = false;
                IsShowSubFormName = string.Empty;
                if (SozokCommonCls.SubForm != null) SozokCommonCls.SubForm.Dispose();
                SozokCommonCls.SubForm = null;
                if (Result == DialogResult.OK)
                {
                    CalculateMain.IsCalculateGroup = 3;
                    CalculateMain.IsCalculateDBName = "S085A0";
                    Is再計算ボタンVisible = true;
                }
            }
        }
        /// <summary>
        /// Passes mode 2 to S085A0_POST. Like the S082A0 handlers, the delete, up and down handlers
        /// for S085A0 set the recalculation flags in finally whether or not the post succeeds.
        /// </summary>
        void S085A01_EventDelete(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S085A0_POST(_dataManager, 2, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S085A0";
                Is再計算ボタンVisible = true;
            }
        }
        /// <summary>
        /// Mode 3 for S085A0.
        /// </summary>
        void S085A01_EventUp(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S085A0_POST(_dataManager, 3, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S085A0";
                Is再計算ボタンVisible = true;
            }
        }
        /// <summary>
        /// Mode 4 for S085A0.
        /// </summary>
        void S085A01_EventDown(string FormName_, int C21_, int C20_)
        {
            try
            {
                CalculateDefaultToTable.S085A0_POST(_dataManager, 4, C21_, C20_);
            }
            catch
            {
                ;
            }
            finally
            {
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "S085A0";
                Is再計算ボタンVisible = true;
            }
        }

        /// <summary>
        /// Maps a child-form id to a new S082 table window, or returns null for an unknown id. The
        /// three F cases create their window only when the matching detail table in D.T already has
        /// at least one row, so an empty detail table gives null. A missing table throws inside the
        /// try and also yields null. The row checks read D, while each window is built from the
        /// _dataManager field.
        /// </summary>
        FormMDIBase Form_ShowS082Form(DataManager D, string id_)
        {
            FormMDIBase form_ = null;

            try
            {
                switch (id_)
                {
                    case _ChildForm._S08200:	// 認定承継会社の設立
                        form_ = new Table_S08200(_dataManager); 
                        break;
                    case _ChildForm._S082S0:	// 認定承継会社の合併
                        form_ = new Table_S082S0(_dataManager); 
                        break;
                    case _ChildForm._S082F1:	// 認定承継会社の分割
                        // For example, zero rows in _S082F11 leave form_ null, and the caller
                        // receives no window.
                        if (D.T.Tables[_ChildForm._S082F11].Rows.Count > 0)
                        {
                            form_ = new Table_S082F1(_dataManager);
                        }
                        break;
                    case _ChildForm._S082F2:	// 認定承継会社の組織変更
                        if (D.T.Tables[_ChildForm._S082F21].Rows.Count > 0)
                        {
                            form_ = new Table_S082F2(_dataManager);
                        }
                        break;
                    case _ChildForm._S082F3:	// 認定承継会社の株式移転
                        if (D.T.Tables[_ChildForm._S082F31].Rows.Count > 0)
                        {
                            form_ = new Table_S082F3(_dataManager);
                        }
                        break;
                    default: 
                        break;
                }
            }
            catch 
            { 
                ;
            }

            return form_;
        }


        /// <summary>
        /// Maps S085 child-form ids the same way. The F1 case asks DataTable.Compute for
        /// COUNT(VIEWIDX) over the S085A01 table with an empty filter, so all rows are counted.
        /// </summary>
        FormMDIBase Form_ShowS085Form(DataManager D, string id_)
        {
            object obj = null;
            FormMDIBase form_ = null;

            try
            {
                switch (id_)
                {
                    case _ChildForm._S08500:	// 認定医療法人の設立
                        form_ = new Table_S08500(_dataManager); 
                        break;
                    case _ChildForm._S085S0:	// 認定医療法人の合併
                        form_ = new Table_S085S0(_dataManager); 
                        break;
                    case _ChildForm._S085F1:	// 認定医療法人の分割
                        obj = D.T.Tables["S085A01"].Compute("COUNT(VIEWIDX)", string.Empty);
                        // A DBNull count or a count below 1 leaves form_ null. A missing table or
                        // column throws, and the swallowed exception also gives null.
                        if (!(obj is DBNull))
                        {
                            if ((int)obj >= 1)
                            {
                                form_ = new Table_S085F1(_dataManager);
                            }
                        }
                        break;
                    default: 
                        break;
                }
            }
            catch 
            { 
                ;
            }

            return form_;
        }

		///<summary>資産選択画面を開く</summary>
		///<param name="IsID_">画面を識別するID ("S11F21" "S11F23" "S11F40")</param>
		///<param name="IsC1_">資産の個別番号</param>
		///<returns>選択された資産のレコード番号 (文字列型)</returns>
		private string _FormZaisanSelect_ButtonNewClick(string IsID_, int IsC1_, bool NoSelect_)
		{
			// カッコはできるだけ他のメソッドと統一したいので一応 2015.3.20
			{
				// IsNo stays empty unless a dialog closes with OK, so the caller gets an empty
				// string for cancel, an unknown id or a swallowed exception.
				var IsNo             = default(string);
				var 項目の選択      = default(bool);
				IsNo = string.Empty;
				項目の選択 = false;

				try
				{
					// The first switch decides whether the WSELTB1 work table is built. S11F21 and
					// S11F40 always build it, after RecalculationProc. S11F23 builds it only when
					// NoSelect_ is false. Any other id skips it and shows no dialog.
					switch (IsID_)
					{
						case _ChildForm._S11F21:    // 一棟の小規模宅地等の選択
						case _ChildForm._S11F40:    // 特定計画山林の選択
							RecalculationProc();
							項目の選択 = true;
							break;
						case _ChildForm._S11F23:    // 一の宅地等の選択
							if (NoSelect_ == false)
							{
								項目の選択 = true;
							}
							break;
						default:
							break;
					}
					//
					if (項目の選択)
					{
						// The work table is filled from IsID_, mode 0 and IsC1_ before any dialog
						// is created. WSELTB1_Clear empties it after the second switch.
						CalculateDefault.MakeWorkTable_WSELTB1
						(
							_dataManager,
							IsID_,
							0,
							IsC1_
						);
					}

					// Raised only here, so RecalculationProc and the work-table build run before
					// IsShowSubForm becomes true.
					IsShowSubForm = true;

					switch (IsID_)
					{
						case _ChildForm._S11F21:    // 一棟の小規模宅地等の選択
						    SozokCommonCls.SubForm
						    = MakeSubMdiBase
						    (
						        _ChildForm._S11F20S,
						        "SHINK",
						        "小規模宅地等の選択"
						    );
						    // Routes both the make and the preview button of this dialog to
						    // FormMain. The preview handler opens the print preview for this
						    // selection.
						    if (SozokCommonCls.SubForm is FormS11F21Select1)
						    {
						        (SozokCommonCls.SubForm as FormS11F21Select1).ButtonMakeClick +=
						            new FormS11F21Select1.Event_FSelect_ButtonMakeClick(FormMain_ButtonMakeClick);
						        (SozokCommonCls.SubForm as FormS11F21Select1).ButtonPreviewClick +=
						            new FormS11F21Select1.Event_FSelect_ButtonPreviewClick(FormMain_ButtonPreviewClick);
						    }
						    SozokCommonCls.SubForm.ShowDialog();
						    IsNo = string.Empty;
						    if (SozokCommonCls.SubForm.DialogResult == DialogResult.OK)
						    {
						        // IsNo is read from the dialog after it closes and before finally
						        // disposes it.
						        IsNo = (SozokCommonCls.SubForm as FormS11F21Select1).IsNo;
						    }
						    break;
						case _ChildForm._S11F23:	// 一の宅地等の選択
						    SozokCommonCls.SubForm
						        = MakeSubMdiBase
						        (
						            _ChildForm._S11F23S,
						            "SHINK",
						            "一の宅地等の選択"
						        );
						    if (SozokCommonCls.SubForm is FormS11F23Select)
						    {
						        // With NoSelect_ true, IsC1 and IsC232 are copied from the active
						        // Table_S11F23 window, but only when that window is the active MDI
						        // child, and the reset event is wired. With NoSelect_ false, the
						        // normal make event is wired. The kubun button is wired in both
						        // cases.
						        if (NoSelect_)
						        {
						            if (base.ActiveMdiChild is Table_S11F23)
						            {
						                (SozokCommonCls.SubForm as FormS11F23Select).IsC1 = (base.ActiveMdiChild as Table_S11F23).IsC1;
						                (SozokCommonCls.SubForm as FormS11F23Select).IsC232 = (base.ActiveMdiChild as Table_S11F23).IsC232;
						            }
						            (SozokCommonCls.SubForm as FormS11F23Select).ButtonMakeClick_Reset +=
						                new FormS11F23Select.Event_FSelect_ButtonMakeClick_Reset(FormMain_ButtonMakeClick);
						        }
						        else
						        {
						            (SozokCommonCls.SubForm as FormS11F23Select).ButtonMakeClick +=
						                new FormS11F21Select1.Event_FSelect_ButtonMakeClick(FormMain_ButtonMakeClick);
						        }
						        (SozokCommonCls.SubForm as FormS11F23Select).ButtonKubunClick +=
						            new FormS11F23Select.Event_ButtonKubunClick(FormMain_ButtonKubunClick);
						    }
						    // Clear_WZAKYO1 runs as soon as the S11F23 dialog closes, whatever its
						    // result, and before IsNo is read.
						    SozokCommonCls.SubForm.ShowDialog();
						    CalculateDefault.Clear_WZAKYO1(_dataManager);
						    IsNo = string.Empty;
						    if (SozokCommonCls.SubForm.DialogResult == DialogResult.OK)
						    {
						        IsNo = (SozokCommonCls.SubForm as FormS11F23Select).IsNo;
						    }
						    break;
						case _ChildForm._S11F40:    // 特定計画山林の選択
						    // The S11F40 dialog has only its make button routed back.
						    SozokCommonCls.SubForm = MakeSubMdiBase(_ChildForm._S11F40S, "SHINK", "特定計画山林の選択");
						    if (SozokCommonCls.SubForm is FormS11F40Select1)
						    {
						        (SozokCommonCls.SubForm as FormS11F40Select1).ButtonMakeClick +=
						            new FormS11F21Select1.Event_FSelect_ButtonMakeClick(FormMain_ButtonMakeClick);
						    }
						    SozokCommonCls.SubForm.ShowDialog();
						    IsNo = string.Empty;
						    if (SozokCommonCls.SubForm.DialogResult == DialogResult.OK)
						    {
						        IsNo = (SozokCommonCls.SubForm as FormS11F40Select1).IsNo;
						    }
						    break;
						default:
						    break;
					}
					// Runs for every id, including ids for which no work table was built, but only
					// when no earlier step in the try has thrown.
					CalculateDefault.WSELTB1_Clear(_dataManager);
				}
				catch
				{
					;
				}
				finally
				{
					// Resets IsShowSubForm and disposes and clears the shared slot.
					// IsShowSubFormName is left alone because this method never sets it.
					IsShowSubForm = false;
					if (SozokCommonCls.SubForm != null) SozokCommonCls.SubForm.Dispose();
					SozokCommonCls.SubForm = null;
				}
				return IsNo;
			}
			
		}

		///<summary>添付書類(2の1の2)のプレビュー画面を開く</summary>
		///<param name="Type_">添付書類の種別</param>
		///<remarks>
		///	FormS11F21Select1.csでDelegateを呼び出している; このメソッドに制御が渡ったらprintPreview()必須 
		///</remarks>
		private void FormMain_ButtonPreviewClick(SozokCommonCls.ZaisanSelectFormType Type_)
		{
			// PrintSozoku.IsActived is a static re-entry guard. A preview request that arrives
			// while another is running does nothing. finally releases the guard even when Preview
			// throws, and that exception then reaches the caller, since there is no catch.
			if (!PrintSozoku.IsActived)
			{
				PrintSozoku.IsActived = true;
				try
				{		
					bool modified;        
					modified = _dataManager.Modified;
					_dataManager.Modified = modified;
					
					var print = new PrintSozoku(_dataManager);
					// IsOption2 comes from the 印字設定 tool state of the active MDI child, so an
					// active child must exist here. The preview's Option2 button opens
					// InjiSetteiDialogShow.
					print.IsOption2 = GetProcessSelectToolEnable("印字設定", base.ActiveMdiChild.Name);
					print.Option2_Click += new PrintPreviewDialog.EventHandlerButtonClick(InjiSetteiDialogShow);
					// メッセージ帳票で MainForm を用いているので
					print.MainForm = this;

					// Only the 第11表付表2の1の2 type opens a preview, for _S11F2X with -1 as the second
					// argument. None does nothing, and every other type shows a message box
					// instead.
					switch (Type_)
					{
						case SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2:
							print.Preview(_ChildForm._S11F2X, -1);
							break;
						case SozokCommonCls.ZaisanSelectFormType.第11表付表2の3:  // ウィザード未実装
							MessageBox.Show("未実装");
							break;
						case SozokCommonCls.ZaisanSelectFormType.第11表付表4:    // ウィザード未実装
							MessageBox.Show("未実装");	
							break;
						case SozokCommonCls.ZaisanSelectFormType.第12表:     // ウィザード未実装
							MessageBox.Show("未実装");
							break;
						case SozokCommonCls.ZaisanSelectFormType.None:
							break;
						default:
							MessageBox.Show("未実装");
							break;
					}
				}
				finally
				{   
					PrintSozoku.IsActived = false;
				}
			}
		}

		/// <summary>
		/// Opens the usage-category dialog for C1_ in the nested slot. After the dialog closes, a
		/// reported change triggers exactly one recalculation: ExecuteS11F23 with C233_ when C233_
		/// is nonzero, otherwise ExecuteSZAIRI with C1_. For example, C1_ = 5 and C233_ = 0 with a
		/// change runs ExecuteSZAIRI for 5. With no change, neither runs.
		/// </summary>
		private void FormMain_ButtonKubunClick(int C1_, int C233_)
		{
			try
			{
				// This uses the second sub-form slot because the event fires while the selection
				// dialog still holds SubForm. Overwriting that slot would
				// lose the outer dialog's reference, which is read again after it closes.
				SozokCommonCls.NestedSubForm 
				= MakeSubMdiBase
				(
					_ChildForm._S11F23R,
					"SHINK",
					"付表２の３利用区分"
				);
				if (SozokCommonCls.NestedSubForm is FormS11F23KubunSelect)
				{
					(SozokCommonCls.NestedSubForm as FormS11F23KubunSelect).IsC1 = C1_;
				}
				SozokCommonCls.NestedSubForm.ShowDialog();
				// If MakeSubMdiBase returned another type, the as-cast gives null and reading
				// IsChange throws. The catch then swallows it and no recalculation runs.
				if ((SozokCommonCls.NestedSubForm as FormS11F23KubunSelect).IsChange == true
				 && C233_ != 0)
				{
					CalculateMain.ExecuteS11F23(_dataManager, C233_);
				}
				else if ((SozokCommonCls.NestedSubForm as FormS11F23KubunSelect).IsChange == true)
				{
					CalculateMain.ExecuteSZAIRI(_dataManager, C1_);
				}
			}
			catch
			{
				;
			}
			finally
			{
				// Only the nested slot is disposed and cleared. SubForm, still held by the outer
				// selection dialog, is untouched.
				if (SozokCommonCls.NestedSubForm != null) SozokCommonCls.NestedSubForm.Dispose();
				SozokCommonCls.NestedSubForm = null;
			}
		}
		/// <summary>
		/// Returns F11MakeButtonClick's result for Type_ on the shared data manager. The two
		/// FormMain_ButtonMakeClick overloads are told apart by parameter list when a delegate is
		/// bound.
		/// </summary>
		private int FormMain_ButtonMakeClick(SozokCommonCls.ZaisanSelectFormType Type_)
		{
			return CalculateCommon.F11MakeButtonClick(_dataManager, Type_);
		}


		/// <summary>
		/// Forwards C1_ and C232_ to F23MakeButtonClick on the shared data manager, returning
		/// nothing.
		/// </summary>
		private void FormMain_ButtonMakeClick(int C1_, int C232_)
		{
			CalculateCommon.F23MakeButtonClick(_dataManager, C1_, C232_);
		}

        /// <summary>
        /// Shows FormSozokSelect for id_ after RecalculationProc. On OK, builds the table window
        /// for id_ with the chosen F.IsC2. Cancel, an unknown id or a swallowed exception return
        /// null. The using block disposes the selection dialog before return, and
        /// ChangeMenuList(true) runs on every path.
        /// </summary>
        private FormMDIBase MakeTenpuMdiBase(string id_)
		{
			int                  一覧検索    = 0;
			FormMDIBase form_         = null;

			try
			{
				RecalculationProc();

				// When IsItiranClick is false, index 0 is passed. Otherwise the index last stored
				// for id_ is passed, which the OK branch below saves from F.IsIndex.
				if (IsItiranClick == true)
				{
					一覧検索 = SozokCommonCls.Get_SelectForm_Index(id_);
				}
				using (FormSozokSelect F = new FormSozokSelect(_dataManager, id_, 一覧検索))
				{
					// Copy and paste requests from the selection dialog are handled by
					// CalculateCommon.
					F.EventCopy = new FormSozokSelect.ExecCopy(CalculateCommon.ExecCopy);
					F.EventPaste = new FormSozokSelect.ExecPaste(CalculateCommon.ExecPaste);
					DialogResult Result = F.ShowDialog();
					if (Result == DialogResult.OK)
					{
						SozokCommonCls.Set_SelectForm_Index(id_, F.IsIndex);

						switch (id_)
						{
							case _ChildForm._KZDIRS:    // 先代亡社長
								form_ = new Table_KZDIRS(_dataManager, F.IsC2);
								break;
							case _ChildForm._KZTPS1:    // 先代一般従業員　合計分
								form_ = new Table_KZTPS1(_dataManager, F.IsC2); 
								break;
							case _ChildForm._KZTPS2:    // 先代一般従業員　合計一
								form_ = new Table_KZTPS2(_dataManager, F.IsC2);
								break;
							case _ChildForm._KZDIRZ:    // 先代以外の役員等
								form_ = new Table_KZDIRZ(_dataManager, F.IsC2);
								break;
							case _ChildForm._KZTPZ1:    // 後継者一般従業員　合計分
								form_ = new Table_KZTPZ1(_dataManager, F.IsC2);
								break;
							case _ChildForm._KZTPZ2:    // 後継者一般従業員　合計一
								form_ = new Table_KZTPZ2(_dataManager, F.IsC2);
								break;
							default:
								break;
						}
					}
					else
					{
						form_ = null;
					}
				}
			}
			catch
			{
				;
			}
			finally
			{
				ChangeMenuList(true);
			}
			return form_;
		}
        /// <summary>
        /// id_ is passed by ref, so any change made by the inner MakeMdiBase carries into both
        /// SettingMdi and base.MakeMdiChild. SettingMdi runs only for a non-null window, always
        /// with kind KIHON. base.MakeMdiChild runs afterwards in every case, even when creation
        /// returned null or threw.
        /// </summary>
        private void MakeMdiBase(string id_, string Text_)
        {
            FormMDIBase mdi_ = null;
            try
            {
                mdi_ = this.MakeMdiBase(ref id_);
                if (mdi_ != null)
                {
                    SettingMdi(mdi_, id_, "KIHON", Text_);
                }
            }
            catch 
            { 
                ;
            }
            base.MakeMdiChild(id_, "KIHON", Text_);
        }

		/// <summary>
		/// Finishes a new child window in a fixed order: layout adjustments, name, tab text,
		/// parent, message manager, event wiring, icon, Show, colour, context menu, then re-docking
		/// and activation. An exception stops the remaining steps and is swallowed, so the window
		/// keeps only the steps completed before it.
		/// </summary>
		private void SettingMdi(FormMDIBase mdi_, string id_, string kubun_, string text_)
		{
			try
			{
                // When the DPI is not 96, the main form is hidden while the listed window types
                // have their tab, split or grid control undocked. The second DPI block, after
                // Show, restores Fill, or Left for the FormMDIBaseSozok grid.
                if (Hand.Fendevio.Lambda.Controls.ControlsManager.GetInstance().DPI != 96)
                {
                    this.Hide();
                    if (mdi_ is Table_KZTPS1) { ((Table_KZTPS1)mdi_).tabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_KZTPS2) { ((Table_KZTPS2)mdi_).tabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_KZTPZ1) { ((Table_KZTPZ1)mdi_).tabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_KZTPZ2) { ((Table_KZTPZ2)mdi_).tabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_HTOTI1) { ((Table_HTOTI1)mdi_).ultraTabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_HHZ000) { ((Table_HHZ000)mdi_).ultraTabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_SZAIRI) { ((Table_SZAIRI)mdi_).ultraTabControl1.Dock = DockStyle.None; }
                    if (mdi_ is Table_S030S0) { ((Table_S030S0)mdi_).splitContainer1.Dock = DockStyle.None; }
                    if (mdi_ is Table_S07000) { ((Table_S07000)mdi_).ultraTabControl1.Dock = DockStyle.None; }
                    if (mdi_ is FormMDIBaseSozok) { ((FormMDIBaseSozok)mdi_).ultraGrid1.Dock = DockStyle.None; }
                    this.Show();
                }
                mdi_.ControlScroll();
                // For example, id_ S085A0 with kubun_ SHINK gives the name S085A0_SHINK.
                mdi_.Name = id_ + "_" + kubun_;
				mdi_.Text = TabTextName(id_, kubun_, text_);
                mdi_.MdiParent = this;
				mdi_.MessageMan = messageManagerKobetu;

				// Handlers are added on each call, so calling SettingMdi twice for one window
				// would make each event reach FormMain twice.
				mdi_.ChangeOverWriteState   += new FormMDIBase.InvokeChangeState(base.ChangeOverWeiteState);
				mdi_.ChangeSelectComboBox   += new FormMDIBase.InvokeChangeState(this.ChangeSelectComboBox);
				mdi_.ChangeRowEditState     += new FormMDIBase.InvokeChangeRowsEditState(this.ChangeRowEditState);
				mdi_.ChangeCellEditState    += new FormMDIBase.InvokeChangeCellEditState(base.ChangeCellEditState);
				mdi_.ChangeSaveState        += new FormMDIBase.InvokeChangeSaveState(base.ChangeSaveState);
				mdi_.ChangePageState        += new FormMDIBase.InvokeChangePageState(base.ChangePageState);

                // 以下をFormMDIBaseのInitialで実行しているとフォーカスの順番が老いるので外出し(2014.11.4)
                mdi_.KeyDown                += new KeyEventHandler(mdi_KeyDown);
				// The Disposed, Activated, Deactivate and FormClosing handlers let FormMain track
				// this window's lifetime and focus.
				mdi_.Disposed               += new EventHandler(mdi__Disposed);
				mdi_.Activated              += new EventHandler(mdi__Activated);
				mdi_.Deactivate             += new EventHandler(mdi__Deactivate);
				mdi_.FormClosing            += new FormClosingEventHandler(mdi__FormClosing);

                // メインフォームもMDI親ウインドウの画像を設定しているので，子ウインドウの画像はここで設定する
                switch (kubun_) 
                {
                    // KIHON is the kind MakeMdiBase passes. Any kind not listed, including an
                    // empty one, falls to the Itiran icon.
                    case "KIHON"  : 
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.Kihon); 
                        break;
                    case "HYOKA"  :
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.Hojinzei); 
                        break;
                    case "SHINK":
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.Tihouzei); 
                        break;
                    case "OTHER":
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.Oufuku); 
                        break;
                    case "ZOUYO":
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.ToukaMenzei); 
                        break;
                    default:
                        mdi_.Icon = (global::Hand.Fendevio.Sozok26.Properties.Resources.Itiran); 
                        break;
                }
				
				// The window is shown before CalcColor and the context menu are applied, and
				// isTabGroupInitializing is cleared only after that.
				mdi_.Show();
				mdi_.CalcColor = configManager.Setting.ColorIndex;
				mdi_.SetContextMenuStrip(contextMenuStrip1);

                isTabGroupInitializing = false;
                {
                    // The re-docking has its own try, so a failure there still lets ResumeLayout
                    // and Activate run.
                    try
                    {
                        if (Hand.Fendevio.Lambda.Controls.ControlsManager.GetInstance().DPI != 96)
                        {
                            if (mdi_ is Table_KZTPS1) { ((Table_KZTPS1)mdi_).tabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_KZTPS2) { ((Table_KZTPS2)mdi_).tabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_KZTPZ1) { ((Table_KZTPZ1)mdi_).tabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_KZTPZ2) { ((Table_KZTPZ2)mdi_).tabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_HTOTI1) { ((Table_HTOTI1)mdi_).ultraTabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_HHZ000) { ((Table_HHZ000)mdi_).ultraTabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_SZAIRI) { ((Table_SZAIRI)mdi_).ultraTabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_S030S0) { ((Table_S030S0)mdi_).splitContainer1.Dock = DockStyle.Fill; }
                            if (mdi_ is Table_S07000) { ((Table_S07000)mdi_).ultraTabControl1.Dock = DockStyle.Fill; }
                            if (mdi_ is FormMDIBaseSozok) { ((FormMDIBaseSozok)mdi_).ultraGrid1.Dock = DockStyle.Left; }
                        }
                    }
                    catch
                    {
                        ;
                    }
                    // ResumeLayout applies pending layout after docking is restored, then Activate
                    // makes the new child the active MDI window.
                    mdi_.ResumeLayout();
                    mdi_.Activate();
                }
            }
			catch
			{
				;
			}
        }
    }
}
