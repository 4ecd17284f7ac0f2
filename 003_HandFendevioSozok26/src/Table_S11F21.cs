/*
 * An MDI form that lists SZAKYO1 rows for one key and fills the footer fields from that key's
 * SZAIRI1 row, with DataManager D as the shared data store. The key constructor assigns the key
 * and the query settings, then builds the key list. DBReDraw creates default data, binds the list
 * rows and then fills the footer. The cell-move and cell-enter overrides move focus between the
 * header fields and the first detail row. The calculation hook sets up the current row before the
 * base calculation, and the deactivation check shows messages that can stop the form from losing
 * focus.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using Hand.Fendevio.Shared.Sozoku;
using DB = DenshiMaster.DBD;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     Table_S11F21.cs
    /// </summary>
    /// ------------------------------------------------------------------------
    public class Table_S11F21 : FormMDIBaseSozokNeedCheck
    {
        /// <summary>
        ///     非アクティブ時のメッセージ表示中か
        /// </summary>
        private Boolean isDeactivateMessageShowing = false;

        /// ------------------------------------------------------------
        /// <summary>
        ///     Table_S11F21クラスのインスタンスを初期化します。
        /// </summary>
        /// <remarks>Table_S11F21</remarks>
        /// ------------------------------------------------------------
        public Table_S11F21()
        {
            // Builds the controls only. No DataManager, key or query settings are assigned, so the
            // data-driven methods below depend on one of the other constructors.
            InitializeComponent();
        }
        /// ------------------------------------------------------------
        /// <summary>
        ///     Table_S11F21クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="D"></param>
        /// <remarks>Table_S11F21</remarks>
        /// ------------------------------------------------------------
        public Table_S11F21(DataManager D)
        {
            // Unlike the key constructor, this one does not pass D to the base constructor. It
            // assigns D after the controls are built and sets no key or query settings.
            InitializeComponent();

            this.D = D;
        }
        /// ------------------------------------------------------------
        /// <summary>
        ///     Table_S11F21クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="D">D</param>
        /// <param name="C1_">C1_(DataRowの抽出条件)</param>
        /// <remarks>Table_S11F21</remarks>
        /// ------------------------------------------------------------
        public Table_S11F21(DataManager D, Int32 C1_)
            : base(D)
        {
            // base(D) has already handed the DataManager to the base form before the controls are
            // built, and D is assigned again just below.
            InitializeComponent();

            this.D = D;

            // IsKey is the condition behind every lookup here: it filters SZAKYO1 rows on C2,
            // selects the SZAIRI1 row in FooterSetting, and is passed to default-data creation.
            IsKey = C1_;

            // These query settings are assigned before KeyListSetting is called, so that call sees
            // them. Moving that call above these lines would run it with the base values.
            IsId = "S11F21";
            IsTableName = "SELECT1";
            IsWhere = "C1=1";
            IsSort = "C4";
            IsFieldName = "C3";

            // 負債キーとなるリストを設定
            KeyListSetting();

            // Called last, once the key and the key list are in place.
            ChangeIndex_EnableButton();
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     コントロールのLoadイベントの時に発生するイベント処理メソッドです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>Table_S11F21_Load</remarks>
        /// ------------------------------------------------------------
        private void Table_S11F21_Load(Object sender, EventArgs e)
        {
            // On load, focus goes to the first header field, the same field that
            // ChangeIndex_MoveFirstField targets through the list header.
            MoveFieldNo("S11F21_T_1_1_1");
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///      データを作成し、一覧表とフッタを再描画します。
        /// </summary>
        /// ------------------------------------------------------------
        public override void DBReDraw()
        {
            // データ初期作成
            CalculateDefault.F11MakeDefultData(D, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2, IsKey, false);

            // Default data is created first so that matching rows exist before selection. The
            // filter is built from the key, so key 3 gives "C2=3", and rows are ordered by C5.
            // Select returns an empty array when no row matches.
            rowList1.DataRows = D.T.Tables["SZAKYO1"].Select("C2=" + IsKey.ToString(), "C5");

            //フッタの表示
            FooterSetting();
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///      一覧表をリフレッシュします。
        /// </summary>
        /// ------------------------------------------------------------
        protected override void TargetReflesh()
        {
            // Only repaints the list. ListReflesh below does the same but is public so it can be
            // called from outside the form.
            rowList1.Refresh();
        }
        /// ------------------------------------------------------------
        /// <summary>
        ///     一覧表をリフレッシュします。
        /// </summary>
        /// ------------------------------------------------------------
        public void ListReflesh()
        {
            rowList1.Refresh();
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///      一覧表フッタの表示
        /// </summary>
        /// ------------------------------------------------------------
        private void FooterSetting()
        {
            // Saves the event flag so that the finally block restores it on every path, including
            // after an exception is discarded.
            Boolean inevo = D.InvokeEvent;

            // データがあるか判定する
            DB.SZAIRI1Row row = CalculateCommon.IsSZAIRI1Row(D, IsKey);

            try
            {
                // When no SZAIRI1 row exists for the key, the footer fields keep their current
                // values and only the list is repainted.
                if (row != null)
                {
                    // Read-only mode writes display strings through ESS, while editable mode
                    // writes typed values through B, I, S and C. The two branches map the same
                    // fields and must be kept in step field by field.
                    if (D.IsReadOnly == true)
                    {
                        // A C231 value of 1 maps to "true", and any other value maps to "false".
                        D["S11F21_T_0_0_0"].ESS = row.C231 == 1 ? "true" : "false";
                        D["S11F21_T_2_1_1"].ESS = row.C211.ToString();
                        D["S11F21_T_2_1_2"].ESS = row.C111;
                        D["S11F21_T_2_1_3"].ESS = row.C112;
                        D["S11F21_T_2_1_4"].ESS = row.C113;
                        D["S11F21_T_2_1_5"].ESS = row.C114;
                        D["S11F21_T_2_1_6"].ESS = row.C116;
                        D["S11F21_T_2_1_7"].ESS = row.C117;
                        D["S11F21_T_2_1_11"].ESS = row.C119;
                        D["S11F21_T_2_1_13"].ESS = row.C121.ToString();
                        D["S11F21_T_2_1_16"].ESS = row.C173;
                        D["S11F21_T_2_1_17"].ESS = row.C124.ToString();
                        // Amounts that parse to zero are shown blank: C171 "0" gives "", while
                        // "1200" is written exactly as stored.
                        D["S11F21_T_2_1_8"].ESS = SozokuUtility.StringToDecimal(row.C171) == 0 ? "" : row.C171;
                        D["S11F21_T_2_1_9"].ESS = SozokuUtility.StringToDecimal(row.C172) == 0 ? "" : row.C172;
                        D["S11F21_T_2_1_10"].ESS = SozokuUtility.StringToDecimal(row.C118) == 0 ? "" : row.C118;
                        D["S11F21_T_2_1_12"].ESS = SozokuUtility.StringToDecimal(row.C120) == 0 ? "" : row.C120;
                        D["S11F21_T_2_1_14"].ESS = SozokuUtility.StringToDecimal(row.C122) == 0 ? "" : row.C122;
                        D["S11F21_T_2_1_15"].ESS = SozokuUtility.StringToDecimal(row.C123) == 0 ? "" : row.C123;
                        D["S11F21_T_3_1_1"].ESS = row.C212;
                        D["S11F21_T_3_1_2"].ESS = row.C213.ToString();
                        D["S11F21_T_3_1_3"].ESS = row.C214.ToString();
                        D["S11F21_T_3_1_4"].ESS = row.C215;
                        D["S11F21_T_3_1_5"].ESS = row.C216.ToString();
                        // C217 is parsed and reformatted with digit grouping, at least two
                        // decimals and up to twelve more. With comma grouping, 1234.5 becomes
                        // "1,234.50".
                        D["S11F21_T_3_1_6"].ESS = SozokuUtility.StringToDecimal(row.C217).ToString("###,###,###,###,##0.00############");
                        D["S11F21_T_3_1_7"].ESS = row.C218.ToString();
                        D["S11F21_T_3_1_8"].ESS = row.C219.ToString();
                        D["S11F21_T_3_1_9"].ESS = row.C220.ToString();
                    }
                    else
                    {
                        // Cleared before the typed writes. The read-only branch above writes with
                        // the flag still at the caller's value.
                        D.InvokeEvent = false;
                        D["S11F21_T_0_0_0"].B = row.C231 == 1 ? true : false;
                        D["S11F21_T_2_1_1"].I = row.C211;
                        D["S11F21_T_2_1_2"].S = row.C111;
                        D["S11F21_T_2_1_3"].S = row.C112;
                        D["S11F21_T_2_1_4"].S = row.C113;
                        D["S11F21_T_2_1_5"].S = row.C114;
                        D["S11F21_T_2_1_6"].S = row.C116;
                        D["S11F21_T_2_1_7"].S = row.C117;
                        D["S11F21_T_2_1_11"].S = row.C119;
                        D["S11F21_T_2_1_13"].C = row.C121;
                        D["S11F21_T_2_1_16"].S = row.C173;
                        D["S11F21_T_2_1_17"].C = row.C124;
                        D["S11F21_T_2_1_8"].S = SozokuUtility.StringToDecimal(row.C171) == 0 ? "" : row.C171;
                        D["S11F21_T_2_1_9"].S = SozokuUtility.StringToDecimal(row.C172) == 0 ? "" : row.C172;
                        D["S11F21_T_2_1_10"].S = SozokuUtility.StringToDecimal(row.C118) == 0 ? "" : row.C118;
                        D["S11F21_T_2_1_12"].S = SozokuUtility.StringToDecimal(row.C120) == 0 ? "" : row.C120;
                        D["S11F21_T_2_1_14"].S = SozokuUtility.StringToDecimal(row.C122) == 0 ? "" : row.C122;
                        D["S11F21_T_2_1_15"].S = SozokuUtility.StringToDecimal(row.C123) == 0 ? "" : row.C123;
                        D["S11F21_T_3_1_1"].S = row.C212;
                        D["S11F21_T_3_1_2"].C = row.C213;
                        D["S11F21_T_3_1_3"].C = row.C214;
                        D["S11F21_T_3_1_4"].S = row.C215;
                        D["S11F21_T_3_1_5"].C = row.C216;
                        D["S11F21_T_3_1_6"].S = SozokuUtility.StringToDecimal(row.C217).ToString("###,###,###,###,##0.00############");
                        D["S11F21_T_3_1_7"].C = row.C218;
                        D["S11F21_T_3_1_8"].C = row.C219;
                        D["S11F21_T_3_1_9"].C = row.C220;
                    }

                    // Clears the flag again after either branch, so the list refresh below runs
                    // with it off whenever a row was found.
                    D.InvokeEvent = false;
                }

                // The repaint runs whether or not a row was found.
                rowList1.Refresh();
            }
            catch
            {
            }
            finally
            {
                // Puts back the value saved on entry, even when a field write threw and the catch
                // discarded the error.
                D.InvokeEvent = inevo;
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///      セルを移動する際に発生するイベント。
        /// </summary>
        /// <param name="e_">イベントパラメータ</param>
        /// ------------------------------------------------------------
        public override void FormMDIBase_MovingCell(MoveEventArgs e_)
        {
            // Each case that moves focus sets Handled, and that skips the base navigation at the
            // end. Any key or field not matched here falls through to the base.
            switch (e_.FNo)
            {
                case "S11F21_T_1_1_4":
                    // Down from this header field jumps to the first detail column of row 0. The
                    // same rule applies to S11F21_T_1_1_6 below.
                    if (e_.KeyEventArgs.KeyCode == Keys.Down)
                    {
                        rowList1.meisai.MoveFieldNo("SZAKYO_D_1_C111", 0);
                    }
                    break;
                case "S11F21_T_1_1_6":
                    if (e_.KeyEventArgs.KeyCode == Keys.Down)
                    {
                        rowList1.meisai.MoveFieldNo("SZAKYO_D_1_C111", 0);
                    }
                    break;
                case "S11F21_T_2_1_17":
                    // Forward Tab or Enter from this field, which FooterSetting fills, wraps into
                    // the list's first detail field. With Shift held, the key goes to the base
                    // handler.
                    if (e_.KeyEventArgs.KeyCode == Keys.Tab || e_.KeyEventArgs.KeyCode == Keys.Return)
                    {
                        if (e_.KeyEventArgs.Shift == false)
                        {
                            MoveFieldNo(rowList1, "SZAKYO_D_1_C111", true);
                            e_.Handled = true;
                        }
                    }
                    break;
                // Backward moves leave the list only from the first row: Shift+Tab goes to
                // S11F21_T_1_1_6 and Up goes to S11F21_T_1_1_4. On later rows the base handler
                // moves within the list.
                case "SZAKYO_D_1_C111":
                    if (e_.KeyEventArgs.KeyCode == Keys.Tab || e_.KeyEventArgs.KeyCode == Keys.Return)
                    {
                        if (e_.KeyEventArgs.Shift == true)
                        {
                            if (GetIsFirstRow() == true)
                            {
                                MoveFieldNo("S11F21_T_1_1_6");
                                e_.Handled = true;
                            }
                        }
                    }
                    else if (e_.KeyEventArgs.KeyCode == Keys.Up)
                    {
                        if (GetIsFirstRow() == true)
                        {
                            MoveFieldNo("S11F21_T_1_1_4");
                            e_.Handled = true;
                        }
                    }
                    break;
                // Up on the first row from these three columns returns to S11F21_T_1_1_4. The C214
                // and C216 columns below go to S11F21_T_1_1_6 instead.
                case "SZAKYO_D_1_C112":
                case "SZAKYO_D_1_C113":
                case "SZAKYO_D_1_C211":
                    if (e_.KeyEventArgs.KeyCode == Keys.Up)
                    {
                        if (GetIsFirstRow() == true)
                        {
                            MoveFieldNo("S11F21_T_1_1_4");
                            e_.Handled = true;
                        }
                    }
                    break;
                case "SZAKYO_D_1_C214":
                case "SZAKYO_D_1_C216":
                    if (e_.KeyEventArgs.KeyCode == Keys.Up)
                    {
                        if (GetIsFirstRow() == true)
                        {
                            MoveFieldNo("S11F21_T_1_1_6");
                            e_.Handled = true;
                        }
                    }
                    break;
            }

            // The base handler runs only when no case above took the key.
            if (!e_.Handled)
            {
                base.FormMDIBase_MovingCell(e_);
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///      セルに入った時のイベントです。
        /// </summary>
        /// <param name="sender">対象セル</param>
        /// ------------------------------------------------------------
        public override void FormMDIBase_EnterCell(object sender)
        {
            // Base handling runs first, so the active field number read next reflects the cell
            // just entered.
            base.FormMDIBase_EnterCell(sender);

            // リフレッシュ対象の項目か判定する
            switch (this.GetActiveFldNo())
            {
                // Entering any of these four header fields calls ReDrawReflesh. Other fields get
                // only the base handling.
                case "S11F21_T_1_1_1":
                case "S11F21_T_1_1_2":
                case "S11F21_T_1_1_4":
                case "S11F21_T_1_1_6":
                    ReDrawReflesh();
                    break;
            }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     計算前のイベント処理
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        /// <remarks>FormMDIBase_BeforeCalculate</remarks>
        /// ------------------------------------------------------------
        public override void FormMDIBase_BeforeCalculate(CalcEventArgs e)
        {
            try
            {
                switch (e.FNo)
                {
                    // Only the first detail column triggers this. The list's current row and
                    // laComboBox1's text are passed in. An exception, such as a current row number
                    // outside the bound rows, is discarded so that the base calculation still
                    // runs.
                    case "SZAKYO_D_1_C111":
                        //  相続人コード取得 (自動コード時に判定したデータが保存されていない為)
                        CalculateCommon.SetSozokuJyoho(D, string.Empty, laComboBox1.Text, "C101", "C102", "C111", rowList1.meisai.DataRows[rowList1.CurrentRowNum]);
                        break;
                }
            }
            catch { }

            // Runs for every field, after the per-field step above.
            base.FormMDIBase_BeforeCalculate(e);
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     相続人列追加ボタンの実処理
        /// </summary>
        /// <param name="index_"></param>
        /// <param name="tableId_"></param>
        /// <param name="fieldNo_"></param>
        /// <remarks>RowAdd</remarks>
        /// ------------------------------------------------------------
        public override void RowAdd(Int32 index_, String tableId_, String fieldNo_)
        {
            // Adding a row recreates default data with the final flag true, where DBReDraw passes
            // false. The index, table id and field number arguments are not used here.
            CalculateDefault.F11MakeDefultData(D,
                                              SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2,
                                              IsKey, true);
        }
        /// ------------------------------------------------------------
        /// <summary>
        ///     遺産分割画面モード切り替え時にコントロールのインデックスをリセットするメソッド
        /// </summary>
        /// <remarks>ChangeIndex_MoveFirstField</remarks>
        /// ------------------------------------------------------------
        protected override void ChangeIndex_MoveFirstField()
        {
            try
            {
                // Moves to the header's first field, and any exception from the move is ignored.
                rowList1.header.MoveFieldNo("S11F21_T_1_1_1");
            }
            catch { }
        }

        /// ------------------------------------------------------------
        /// <summary>
        ///     非アクティブになる際の確認を行います。
        /// </summary>
        /// ------------------------------------------------------------
        public override Boolean IsNeedCheck_Deactivate()
        {
            // アクティブでなければ確認しない
            if (!IsShow)
            {
                return false;
            }

            // メッセージ表示中は確認しない
            if (isDeactivateMessageShowing)
            {
                return false;
            }

            // The grandparent control is taken as the main form. The visibility of its
            // recalculation button is captured here, before any message is shown, and is used only
            // in the last check.
            FormMain mainForm = this.Parent.Parent as FormMain;
            Boolean isShowButton = mainForm.Is再計算ボタンVisible;

            // Set before any message box appears, so a call made while a message is open returns
            // false at the check above. The finally block resets it.
            isDeactivateMessageShowing = true;

            try
            {
                // メイン画面からの再計算によるメッセージ表示中は確認しない
                // メイン画面で再計算後のメッセージを表示するので
                if (mainForm.IsShowingSZAIRIfromMessage && mainForm.ActiveMdiChild != this)
                {
                    return false;
                }

                if (mainForm.IsNotDeactiveMessage)
                {
                    //一度警告のメッセージ出したら出さない
                    return false;
                }

                // 確認メッセージで「はい」が選ばれた場合は処理を中断する
                if ( CalculateCommon.ISHantei_300001(D, 1)
                    && !mainForm.IsItiranClick
                   )
                {
                    // A "Yes" answer makes the method return true. Any other answer continues with
                    // the checks below.
                    if (D.MessageManKobetu.MessageShow("SOZOKI014") == "Yes")
                    {
                        return true;
                    }
                }

                // These two messages only inform and never change the result. A value of 401 shows
                // SOZOKI024, while exactly 400 does not.
                if (D["S11F21_T_1_1_6"].C > 400)
                {
                    D.MessageManKobetu.MessageShow("SOZOKI024");
                }

                if (CalculateCommon.IsS11F10_TyoseiGendoOver(D, mainForm))
                {
                    D.MessageManKobetu.MessageShow("SOZOKI021");
                }

                // Apart from the "Yes" answer, this is the only path that can return true. Every
                // early return and any exception gives false.
                if (isShowButton && !mainForm.IsShowingSZAIRIfromMessage)
                {
                    return mainForm.ShowMessageAfterRecalculation();
                }
            }
            catch { }
            finally
            {
                isDeactivateMessageShowing = false;
            }

            return false;
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components only on explicit disposal, then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// ------------------------------------------------------------
        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        /// <remarks>InitializeComponent</remarks>
        /// ------------------------------------------------------------
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Table_S11F21));
            this.rowList1 = new Hand.Fendevio.Lambda.Controls.RowList();
            this.laTextBox1 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laTextBox2 = new Hand.Fendevio.Lambda.Controls.laTextBox();
            this.laComboBox1 = new Hand.Fendevio.Lambda.Controls.laComboBox();
            this.SuspendLayout();
            // 
            // DummyScrollControl
            // 
            this.DummyScrollControl.Location = new System.Drawing.Point(5, 5);
            this.DummyScrollControl.Visible = false;
            // 
            // rowList1
            // 
            this.rowList1.AlternatingRowColor = System.Drawing.Color.White;
            this.rowList1.BackColor = System.Drawing.SystemColors.HotTrack;
            this.rowList1.ColumnCursorHeight = 0;
            this.rowList1.CurrentRowNum = 0;
            this.rowList1.DataRows = null;
            this.rowList1.DesignRowCount = 11;
            this.rowList1.Dock = System.Windows.Forms.DockStyle.Left;
            this.rowList1.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells1"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells2"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells3"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells4"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells5"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells6"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells7"))));
            this.rowList1.FooterCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.FooterCells8"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells1"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells2"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells3"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells4"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells5"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells6"))));
            this.rowList1.FooterFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.FooterFixedCells7"))));
            this.rowList1.FooterHeight = 81;
            this.rowList1.FooterWidth = 860;
            this.rowList1.GridType = Hand.Fendevio.Lambda.Controls.MeisaiType.連結A;
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells1"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells2"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells3"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells4"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells5"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells6"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells7"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells8"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells9"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells10"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells11"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells12"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells13"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells14"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells15"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells16"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells17"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells18"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells19"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells20"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells21"))));
            this.rowList1.HeaderCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.HeaderCells22"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells1"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells2"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells3"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells4"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells5"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells6"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells7"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells8"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells9"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells10"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells11"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells12"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells13"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells14"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells15"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells16"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells17"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells18"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells19"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells20"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells21"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells22"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells23"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells24"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells25"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells26"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells27"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells28"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells29"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells30"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells31"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells32"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells33"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells34"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells35"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells36"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells37"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells38"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells39"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells40"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells41"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells42"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells43"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells44"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells45"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells46"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells47"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells48"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells49"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells50"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells51"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells52"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells53"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells54"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells55"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells56"))));
            this.rowList1.HeaderFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.HeaderFixedCells57"))));
            this.rowList1.HeaderHeight = 301;
            this.rowList1.HeaderWidth = 860;
            this.rowList1.Location = new System.Drawing.Point(5, 5);
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells1"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells2"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells3"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells4"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells5"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells6"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells7"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells8"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells9"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells10"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells11"))));
            this.rowList1.MeisaiCells.Add(((Hand.Fendevio.Lambda.Controls.Cell)(resources.GetObject("rowList1.MeisaiCells12"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells1"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells2"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells3"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells4"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells5"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells6"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells7"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells8"))));
            this.rowList1.MeisaiFixedCells.Add(((Hand.Fendevio.Lambda.Controls.FixedCell)(resources.GetObject("rowList1.MeisaiFixedCells9"))));
            this.rowList1.Name = "rowList1";
            this.rowList1.RowCursorWidth = 0;
            this.rowList1.ShowColumnCursor = false;
            this.rowList1.ShowRowCursor = false;
            this.rowList1.Size = new System.Drawing.Size(860, 532);
            this.rowList1.TabIndex = 6;
            this.rowList1.Text = "rowList1";
            // 
            // laTextBox1
            // 
            this.laTextBox1.Cell = null;
            this.laTextBox1.CurrentRecordNum = 0;
            this.laTextBox1.DataItem = null;
            this.laTextBox1.IsInput = false;
            this.laTextBox1.Location = new System.Drawing.Point(189, 12);
            this.laTextBox1.Name = "laTextBox1";
            this.laTextBox1.Size = new System.Drawing.Size(164, 20);
            this.laTextBox1.TabIndex = 7;
            // 
            // laTextBox2
            // 
            this.laTextBox2.Cell = null;
            this.laTextBox2.CurrentRecordNum = 0;
            this.laTextBox2.DataItem = null;
            this.laTextBox2.IsInput = false;
            this.laTextBox2.Location = new System.Drawing.Point(652, 340);
            this.laTextBox2.Name = "laTextBox2";
            this.laTextBox2.Size = new System.Drawing.Size(146, 20);
            this.laTextBox2.TabIndex = 8;
            // 
            // laComboBox1
            // 
            this.laComboBox1.Cell = null;
            this.laComboBox1.CurrentRecordNum = 0;
            this.laComboBox1.DataItem = null;
            this.laComboBox1.FormattingEnabled = true;
            this.laComboBox1.IsInput = false;
            this.laComboBox1.IsNoChangeBeforeCalc = false;
            this.laComboBox1.Location = new System.Drawing.Point(652, 385);
            this.laComboBox1.Name = "laComboBox1";
            this.laComboBox1.Size = new System.Drawing.Size(156, 21);
            this.laComboBox1.TabIndex = 9;
            // 
            // Table_S11F21
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.ClientSize = new System.Drawing.Size(884, 542);
            this.Controls.Add(this.laComboBox1);
            this.Controls.Add(this.laTextBox2);
            this.Controls.Add(this.laTextBox1);
            this.Controls.Add(this.rowList1);
            this.IsShow = true;
            this.MinimumSize = new System.Drawing.Size(900, 580);
            this.Name = "Table_S11F21";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Text = "Table_S11F21";
            this.Load += new System.EventHandler(this.Table_S11F21_Load);
            this.Controls.SetChildIndex(this.rowList1, 0);
            this.Controls.SetChildIndex(this.laTextBox1, 0);
            this.Controls.SetChildIndex(this.laTextBox2, 0);
            this.Controls.SetChildIndex(this.laComboBox1, 0);
            this.Controls.SetChildIndex(this.DummyScrollControl, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region デザイナーに配置されたコントロール
        /// <summary>
        /// Designer component container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Header, detail and footer list. DBReDraw binds its rows, and navigation targets its
        /// header and meisai parts.
        /// </summary>
        private Hand.Fendevio.Lambda.Controls.RowList rowList1;
        private Hand.Fendevio.Lambda.Controls.laTextBox laTextBox1;
        private Hand.Fendevio.Lambda.Controls.laTextBox laTextBox2;
        /// <summary>
        /// Its text is passed along with the current row to the calculation hook in
        /// FormMDIBase_BeforeCalculate.
        /// </summary>
        private Hand.Fendevio.Lambda.Controls.laComboBox laComboBox1;
        #endregion
    }
}
