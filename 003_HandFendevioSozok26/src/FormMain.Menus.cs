/*
 * Sets up the main window's menus, toolbars and right-click menu for this application, fills
 * default field values when new sections of a data set become visible, and decides whether menu
 * commands may go ahead while a child window holds unchecked input. TopMenuInit configures the
 * toolbars and ends by calling contextMenuStripSetting, which builds the right-click entries.
 * Those entries send their clicks to handlers that switch on the entry's displayed text. Before
 * navigating or editing, each handler calls RowEditorLeaveCell so the cell being edited is
 * committed. The flags isTyohyoShowing, isDataSelecting and isItiranClick are shared state: they
 * are raised for the length of a list or print operation and are read elsewhere through the
 * properties below.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        #region メンバ変数・プロパティ

        /// <summary>
        /// Set to true when a print, file or list command is checked. Only the data-list branch of
        /// _Item2_DropDownItemClicked sets it back to false in this file.
        /// </summary>
        private bool isTyohyoShowing = false;
        /// <summary>
        /// Raised only while the data-list dialog started from the right-click menu is running, and
        /// cleared in that handler's finally block.
        /// </summary>
        private bool isDataSelecting = false;
        /// <summary>
        /// Exposed read-only through IsMDIClosing.
        /// </summary>
        private bool isMDIClosing = false;
        /// <summary>
        /// Marks that the pending check comes from a data-list command. Both places that set it
        /// clear it again in a finally block, so it never stays set after the check.
        /// </summary>
        private bool isItiranClick = false;

        #region IsDataSelecting
        /// <summary>
        /// Public read/write wrapper over isDataSelecting, so code outside this form can see or set
        /// the flag.
        /// </summary>
        public bool IsDataSelecting
        {
            get
            {
                return isDataSelecting;
            }
            set
            {
                isDataSelecting = value;
            }
        }
        #endregion

        #region IsItiranClick
        /// <summary>
        /// Public read/write wrapper over isItiranClick.
        /// </summary>
        public bool IsItiranClick
        {
            get
            {
                return isItiranClick;
            }
            set
            {
                isItiranClick = value;
            }
        }
        #endregion

        #region IsMDIClosing
        /// <summary>
        /// Read-only, so the flag can be inspected from outside this class but not changed there.
        /// </summary>
        public bool IsMDIClosing
        {
            get
            {
                return isMDIClosing;
            }
        }
        #endregion

        #region IsTyohyoShowing
        /// <summary>
        /// Read-only view of isTyohyoShowing for code outside this class.
        /// </summary>
        public bool IsTyohyoShowing
        {
            get
            {
                return isTyohyoShowing;
            }
        }
        #endregion
        #endregion

        #region デフォルト値設定
        /// <summary>
        /// Applies defaults only to sections that are visible in newTable_ but were not visible in
        /// oldTable_. It builds an "ID_KUBUN" key for each row whose VISIBLE column is true in both
        /// tables and takes the old keys away from the new ones. For example, if new has
        /// KKIHON_KIHON and S02000_SHINK and old has S02000_SHINK, only the KKIHON block runs. When
        /// oldTable_ is null, every visible row counts as new. Any exception is swallowed without a
        /// report, and the assignments made before it stay in place.
        /// </summary>
        public static void DefaultValueSetProc(DataManager dm_, DataTable newTable_, DataTable oldTable_, bool oldDataReadMode_)
        {
            try
            {
                System.Data.DataRow[] visibleTable = null;

                visibleTable = newTable_.Select("VISIBLE = true");

                List<string> visibleList = new List<string>();
                foreach (DataRow dr in visibleTable)
                {
                    // The key joins the ID and KUBUN column values with an underscore, and the
                    // checks below compare against this exact format.
                    visibleList.Add(dr["ID"] + "_" + dr["KUBUN"]);
                }

                List<string> oldVisibleList = new List<string>();
                if (oldTable_ != null)
                {
                    visibleTable = oldTable_.Select("VISIBLE = true");

                    foreach (DataRow dr in visibleTable)
                    {
                        oldVisibleList.Add(dr["ID"] + "_" + dr["KUBUN"]);
                    }
                }

                // List.Remove drops only the first match. If a key appears twice in the new table
                // and once in the old, one copy is kept and its defaults are still applied.
                foreach (string s in oldVisibleList)
                {
                    if (visibleList.IndexOf(s) >= 0)
                    {
                        visibleList.Remove(s);
                    }
                }

                // Runs when the basic-information section has just become visible. It stamps Ban
                // and Version, the era fields, a fixed declaration type and code, and New status,
                // and clears InitialShinkokuKubun.
                if (visibleList.IndexOf("KKIHON_KIHON") >= 0)
                {
                    dm_["X_Ban"].SS = dm_.Ban.ToString();
                    dm_["X_Version"].SS = dm_.Version.ToString();
                    dm_["X_TEISYUTSUDAYera"].SS = CalculateCommon.NowNewNengo();
                    dm_["X_SOZOKUDAYera"].SS = CalculateCommon.NowNewNengo();
                    dm_["X_TEISYUTSUDAYera"].SS = CalculateCommon.NowNewNengo();
                    dm_["X_SHINKOKUKUBUN"].SS = "確定";
                    dm_["X_SHINKOKUKBNkubunCD"].SS = "1";

                    // The three KKIHON_T_1_1_x fields are filled only when empty, so values
                    // already present in the data are kept.
                    if (dm_["KKIHON_T_1_1_2"].S == string.Empty)
                    {
                        dm_["KKIHON_T_1_1_2"].SS = "2";
                    }

                    dm_["X_STATUS"].SS = DataStatusType.New.ToString();

                    dm_.InitialShinkokuKubun = "";

                    dm_["SFORM_T_0_S08200"].SS = "true";
                    dm_["SFORM_T_0_S082S0"].SS = "true";

                    if (dm_["KKIHON_T_1_1_3"].S == string.Empty)
                    {
                        dm_["KKIHON_T_1_1_3"].SS = "0";
                    }
                    if (dm_["KKIHON_T_1_1_4"].S == string.Empty)
                    {
                        dm_["KKIHON_T_1_1_4"].SS = "0";
                    }

                    dm_["SFORM_T_0_S08500"].SS = "true";
                    dm_["SFORM_T_0_S085S0"].SS = "true";

                }

                // The S02000 and S050F1 sections get the same three numeric defaults, each only
                // when its own section is newly visible.
                if (visibleList.IndexOf("S02000_SHINK") >= 0)
                {
                    dm_["S02000_T_1_2_1"].SS = "5000";
                    dm_["S02000_T_1_2_2"].SS = "1000";
                    dm_["S02000_T_1_2_4"].SS = "5000";
                }
                if (visibleList.IndexOf("S050F0_SHINK") >= 0)
                {
                    dm_["S050F1_T_1_2_1"].SS = "5000";
                    dm_["S050F1_T_1_2_2"].SS = "1000";
                    dm_["S050F1_T_1_2_4"].SS = "5000";
                }

                // Set on every call, whichever sections are visible.
                dm_["X_ZEIRISHIKBN"].SS = "0";

                // The default tax-accountant values are loaded only when oldDataReadMode_ is
                // false, so converting older data does not overwrite what it carries.
                if (!oldDataReadMode_)
                {
                    FormZeirishiMaster.DefaultZeirishiSet(dm_);
                }

                // Always called last, after all the defaults above are written.
                SozokCommonCls.Read15(dm_);

            }
            catch
            {
            }
        }
        #endregion

        //事前クリアできるものは、事前クリアする
        //(印刷プレビュー、白紙印刷)
        #region ultraToolbarsManager1_ToolClick_Check
        private bool ultraToolbarsManager1_ToolClick_Check(string Key_)
        {
            // Returns true only when ActiveFormIsNeedCheckProc(true) returned true for a key
            // listed below. Unlisted keys and exceptions give false.
            try
            {

                // A Table_HKIHON child gets a separate, narrower check. It never raises
                // isTyohyoShowing and never calls MdiChildAfterCloseProc, and keys not listed for
                // it return false at once without reaching the general switch.
                if (this.ActiveMdiChild is Table_HKIHON)
                {
                    switch (Key_)
                    {
                        case "開く":
                        case "印刷プレビュー":
                        case "白紙印刷":
                        case "OCR印刷（相続税）":
                        case "OCR印刷（贈与税）":
                        case "遺産分割協議書印刷":
                        case "再計算":
                        case "保存":    //<=--メニューバー上は存在しないが、扶養控除の「入力データ一覧」で扶養名が再計算されるケースに対応想定
                        case "設定":    //<=--メニューバー上は存在しないが、税理士情報設定の「入力データ一覧」で扶養名が再計算されるケースに対応想定
                        case "別名で保存する":
                        case "データを閉じる":
                        case "DCHECK":
                            //ここで、Enterイベントは取られていないので、Updateは行われないが、
                            //クリック→回答でYESに行くと、記入中の項目が現状表示されているパレットのデータで更新されてしまいます。
                            //その防衛になります。
                            if (ActiveFormIsNeedCheckProc(true))
                            {
                                return true;
                            }
                            break;
                    }

                    return false;
                }

                // For any other active child (or none), these file, print and maintenance commands
                // mark a form as showing before the check runs.
                switch (Key_)
                {
                    case "新規作成":
                    case "開く":
                    case "データを閉じる":
                    case "データ変換":
                    case "修正申告データ作成":
                    case "印刷プレビュー":
                    case "閉じる":
                    case "バックアップ":
                    case "リストア":
                    case "削除":
                    case "ステータス変更":
                    case "税理士基本情報一括変更":
                    case "白紙印刷":
                    case "OCR印刷（相続税）":
                    case "OCR印刷（贈与税）":
                    case "遺産分割協議書印刷":
                        isTyohyoShowing = true;

                        try
                        {
                            // When the check reports a problem, the child's after-close processing
                            // runs before returning true. The comments below explain why status is
                            // not reset here.
                            if (ActiveFormIsNeedCheckProc(true))
                            {
                                MdiChildAfterCloseProc();

                                //まだこのツールクリックイベントが終わってないから、ここでステータス類はいじれない
                                //このアプリは、ここでステータスの初期化をしてもしょうがない
                                return true;
                            }
                        }
                        catch
                        {
                        }
                        break;
                    // The data-list commands follow the same path but also raise isItiranClick
                    // during the check. The finally block clears it even when the method returns
                    // true from inside the try.
                    case "Mデータ一覧":
                    case "Tデータ一覧":
                        isTyohyoShowing = true;
                        isItiranClick = true;

                        try
                        {
                            if (ActiveFormIsNeedCheckProc(true))
                            {
                                MdiChildAfterCloseProc();
                                //まだこのツールクリックイベントが終わってないから、ここでステータス類はいじれない
                                //このアプリは、ここでステータスの初期化をしてもしょうがない
                                return true;
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            isItiranClick = false;
                        }
                        break;

                }
            }
            catch
            {
            }

            return false;
        }
        #endregion

        #region TopMenuInit
        /// <summary>
        /// Configures the menus for this application: it hides carry-over and scheduled-return
        /// items, shows conversion, correction and print-setting items, docks the two custom
        /// toolbars, renames tools, adds the six form popups, and disables the edit and
        /// record-navigation tools. If any step throws, the message is shown and the rest of the
        /// setup, including the right-click menu, is skipped.
        /// </summary>
        private void TopMenuInit()
        {
            try
            {
                base.Toolbars.Tools["帳票メニューの設定"].SharedProps.Visible = false;

                MenuVisibleSet("データ繰越Old", false);
                MenuVisibleSet("納付書伝送ファイル作成", false);
                MenuVisibleSet("データ繰越New", false);
                MenuVisibleSet("データ繰越B", false);
                MenuVisibleSet("データ繰越", false);

                MenuVisibleSet("データ変換", true);

                MenuVisibleSet("修正申告データ作成", true);

                MenuVisibleSet("予定申告データ作成Old", false);
                MenuVisibleSet("予定申告データ作成New", false);
                MenuVisibleSet("予定申告データ作成B", false);
                MenuVisibleSet("予定申告データ作成", false);

                MenuVisibleSet("印字設定", true);

                MenuVisibleSet("処理選択", false);

                ultraGroupBox1.Visible = false;

                // These toolbars are added and docked only if they are not yet in the toolbar
                // list, so a second call keeps their docking as it is.
                if (!base.Toolbars.Toolbars["相続税個別処理ツールバー"].ShowInToolbarList)
                {
                    //ツールバーリストに追加
                    base.Toolbars.Toolbars["相続税個別処理ツールバー"].Visible = true;
                    base.Toolbars.Toolbars["相続税個別処理ツールバー"].ShowInToolbarList = true;
                    // The custom toolbars go in docked column 1, rows 2 and 3.
                    base.Toolbars.Toolbars["相続税個別処理ツールバー"].DockedColumn = 1;
                    base.Toolbars.Toolbars["相続税個別処理ツールバー"].DockedRow = 2;
                }
                if (!base.Toolbars.Toolbars["レコード選択ツールバー"].ShowInToolbarList)
                {
                    //ツールバーリストに追加
                    base.Toolbars.Toolbars["レコード選択ツールバー"].Visible = true;
                    base.Toolbars.Toolbars["レコード選択ツールバー"].ShowInToolbarList = true;
                    base.Toolbars.Toolbars["レコード選択ツールバー"].DockedColumn = 1;
                    base.Toolbars.Toolbars["レコード選択ツールバー"].DockedRow = 3;
                    // Retu_Edit_ToolBar is hidden only when the record-selection toolbar is first
                    // added here.
                    base.Toolbars.Toolbars["Retu_Edit_ToolBar"].Visible = false;
                }

                // The same data-conversion tool is given the caption and tooltip for reading the
                // previous year's data, and it starts a new group in the File menu.
                base.Toolbars.Tools["データ変換"].SharedProps.Caption = "前年度データの読込(&D)";
                base.Toolbars.Tools["データ変換"].SharedProps.ToolTipText = "前年度版で作成したデータを読込みます";
                ((PopupMenuTool)base.Toolbars.Toolbars["MainMenu"].Tools["ファイル"]).Tools["データ変換"].InstanceProps.IsFirstInGroup = true;

                base.Toolbars.Tools["修正申告データ作成"].SharedProps.Caption = "修正申告データ作成（相続税）(&G)";
                base.Toolbars.Tools["修正申告データ作成"].SharedProps.ToolTipText = "修正申告データ（相続税）を作成します";

                base.Toolbars.Tools["テキストファイルの出力"].SharedProps.Visible = false;
                base.Toolbars.Tools["最近開いたデータ"].SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;

                base.Toolbars.Tools["OCR印刷"].SharedProps.Visible = false;
                base.Toolbars.Tools["あて名印刷"].SharedProps.Visible = false;             

                // The OCR and partition-agreement print tools are shown but disabled at start,
                // while the generic OCR and address print tools are hidden.
                base.Toolbars.Tools["OCR印刷（相続税）"].SharedProps.Visible = true;
                base.Toolbars.Tools["OCR印刷（相続税）"].SharedProps.Enabled = false;

                base.Toolbars.Tools["OCR印刷（贈与税）"].SharedProps.Visible = true;
                base.Toolbars.Tools["OCR印刷（贈与税）"].SharedProps.Enabled = false;

                base.Toolbars.Tools["遺産分割協議書印刷"].SharedProps.Visible = true;
                base.Toolbars.Tools["遺産分割協議書印刷"].SharedProps.Enabled = false;

                AddToolPopup(2, "基本情報", "(&1)基本情報", true);
                AddToolPopup(3, "評価明細書", "(&2)評価明細書", true);
                AddToolPopup(4, "相続税申告書", "(&3)相続税申告書", true);
                AddToolPopup(5, "その他相続税の帳票", "(&4)その他相続税の帳票", true);

                AddToolPopup(6, "贈与税", "(&5)贈与税", true);
                AddToolPopup(7, "電子申告", "(&6)電子申告", true);
          
                // Editing, row and record-navigation tools all start disabled.
                MenuEnableSetSub("上書き", false);
                MenuEnableSetSub("項目の編集", false);
                MenuEnableSetSub("切り取り", false);
                MenuEnableSetSub("コピー", false);
                MenuEnableSetSub("貼り付け", false);

                MenuEnableSetSub("行の編集", false);
                MenuEnableSetSub("行の挿入", false);
                MenuEnableSetSub("行の削除", false);
                MenuEnableSetSub("行のコピー", false);
                MenuEnableSetSub("行の貼付け", false);

                MenuEnableSetSub("上へ移動", false);
                MenuEnableSetSub("下へ移動", false);

                MenuEnableSetSub("T最初", false);
                MenuEnableSetSub("T前へ", false);
                MenuEnableSetSub("T次へ", false);
                MenuEnableSetSub("T最後", false);
                MenuEnableSetSub("Tデータ一覧", false);
                MenuEnableSetSub("Tデータ受入", false);
                MenuEnableSetSub("Tテキスト出力", false);

                MenuEnableSetSub("Mデータ受入", false);
                MenuEnableSetSub("Mテキスト出力", false);
                MenuEnableSetSub("M最初", false);
                MenuEnableSetSub("M前へ", false);
                MenuEnableSetSub("M次へ", false);
                MenuEnableSetSub("M最後", false);
                MenuEnableSetSub("Mデータ一覧", false);
                MenuEnableSetSub("Mデータ受入", false);
                MenuEnableSetSub("Mデータ処理", false);
                MenuEnableSetSub("Mデータ選択", false);

                // Builds the right-click menu after the toolbars, as the last step of this setup.
                contextMenuStripSetting();
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return;
            }
        }
        #endregion

        #region OpeningPageShow
        /// <summary>
        /// Shows the opening dialog only when the data manager has no file path yet. Once a file is
        /// loaded, later calls return at once.
        /// </summary>
        private void OpeningPageShow()
        {
            //一度処理していれば平気
            if (!string.IsNullOrEmpty(_dataManager.FilePath))
            {
                return;
            }

            try
            {
                using (FormOpening f = new FormOpening())
                {
                    // The storage is attached to the data manager before the manager is handed to
                    // the dialog.
                    _dataManager.StorageForLoad = lambdaStorage;
                    f.DataManager = _dataManager;
                    f.ShowDialog();
                    //ここで、Closeするまで、何もマウス操作はできないゾ

                    if (f.FileName == "New")
                    {
                        //新規作成Click
                        ultraToolbarsManager1_ToolClick(this, new ToolClickEventArgs(base.Toolbars.Tools["新規作成"], null));
                    }
                    else if (f.FileName != "")
                    {
                        // After a file chosen in the dialog is opened, Before_Open runs the same
                        // follow-up as other opens.
                        base.FileOpenProc(f.FileName);
                        //新規：最初に開く画面から、指定のファイルを開いた場合
                        Before_Open();
                    }
                }
            }
            catch(Exception)
            {
                //無視
            }
        }
        #endregion

        #region ToolBarInitialize
        private void ToolBarInitialize()
        {
        }
        #endregion

        #region RecentDataListKobetuSetting
        //2012/01/24 メインメニューで開く・メニューと同歩調合わせのため
        protected override void RecentDataListKobetuSetting()
        {
            //\<X_SOZOKUDAYyy;d2>.<X_SOZOKUDAYmm;d2>.<X_SOZOKUDAYdd;d2>
            try
            {
                UCDataListRecentOpen.JigyoNendo.Format =
                "<X_SOZOKUDAYyy;d2>.<X_SOZOKUDAYmm;d2>.<X_SOZOKUDAYdd;d2>";
            }
            catch
            {
            }
        }
        #endregion

        #region contextMenuStripSetting
        /// <summary>
        /// Adds three entries to contextMenuStrip1, each after a separator: a data-processing
        /// submenu, a record-selection submenu and a property-list item. The submenu texts are the
        /// exact strings the click handlers switch on, so changing a text here stops its case from
        /// matching.
        /// </summary>
        private void contextMenuStripSetting()
        {
            try
            {
                //データ処理
                ToolStripMenuItem Item1 = new ToolStripMenuItem();
                Item1.Name = "Toolデータ処理";
                Item1.Text = "相続税個別処理(&E)";
                Item1.DropDownItems.Add("データ受入(&T)");
                Item1.DropDownItems.Add("テキスト出力(&X)");
                Item1.DropDownItemClicked += new ToolStripItemClickedEventHandler(_Item1_DropDownItemClicked);

                //2012/01/17 Noパレットのキー処理と同様に対応
                contextMenuStrip1.Items.Add(new ToolStripSeparator());
                contextMenuStrip1.Items.Add(Item1);

                //レコード選択 
                ToolStripMenuItem Item2 = new ToolStripMenuItem();
                Item2.Name = "Toolデータ選択";
                Item2.Text = "レコード選択(&S)";
                // The "(Ctrl+...)" parts are only text in the item labels. They do not set
                // ToolStripMenuItem shortcut keys, but they must stay because
                // _Item2_DropDownItemClicked compares the full text.
                Item2.DropDownItems.Add("データ一覧(Ctrl+I)");
                Item2.DropDownItems.Add("最初(Ctrl+K)");
                Item2.DropDownItems.Add("前へ(Ctrl+L)");
                Item2.DropDownItems.Add("次へ(Ctrl+M)");
                Item2.DropDownItems.Add("最後(Ctrl+R)");
                Item2.DropDownItemClicked += new ToolStripItemClickedEventHandler(_Item2_DropDownItemClicked);

                contextMenuStrip1.Items.Add(new ToolStripSeparator());
                contextMenuStrip1.Items.Add(Item2);

                //財産リスト
                ToolStripMenuItem Item3 = new ToolStripMenuItem();
                Item3.Name = "財産リスト";
                Item3.Text = "財産リスト(&F5)";
                Item3.Click += new EventHandler(_Item3_Click);

                //2012/01/17 Noパレットのキー処理と同様に対応
                contextMenuStrip1.Items.Add(new ToolStripSeparator());
                contextMenuStrip1.Items.Add(Item3);
            }
            catch
            {

            }
        }
        #endregion

        #region RowEditorLeaveCell
        //弥生のデータの場合（相続税申告書Ｎｏがインプットだったりするパターン）
        //一度アクティブセルからフォーカスを外して、動作させないと、データが入らないことが発生する。
        //表示されているのが本画面とは限らない。
        private void RowEditorLeaveCell()
        {
            // Commits the active cell of the active MDI child so its typed value reaches the data
            // before a command runs. If there is no FormMDIBase child, no row or no editor, the
            // method returns without doing anything, and any exception is swallowed.
            try
            {
                FormMDIBase mdiChild = this.ActiveMdiChild as FormMDIBase;

                if (mdiChild != null)
                {
                    if (mdiChild.Row != null)
                    {
                        if (mdiChild.Row.Editor != null)
                        {
                            (mdiChild.Row.Editor as IInputCompo).LeaveCell();
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region _Item3_Click
        /// <summary>
        /// Commits the current cell, then opens the property list with no form passed.
        /// </summary>
        void _Item3_Click(object sender, EventArgs e)
        {
            RowEditorLeaveCell();

            SozokDataListEdit(null, SozokCommonCls.SOZOKEditType.財産リスト);
        }
        #endregion

        #region _Item2_DropDownItemClicked
        /// <summary>
        /// Ignores clicks unless the active child is a FormMDIBase. The four navigation cases stop
        /// when ActiveFormIsNeedCheckProc(false) returns true; otherwise they commit the cell, move
        /// through the records and refresh the record-selection toolbar for that same child.
        /// </summary>
        void _Item2_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FormMDIBase f;

            if (this.ActiveMdiChild is FormMDIBase)
            {
                f = (FormMDIBase)this.ActiveMdiChild;
            }
            else
            {
                return;
            }

            switch (e.ClickedItem.Text)
            {
                case "最初(Ctrl+K)":
                    if (ActiveFormIsNeedCheckProc(false))
                    {
                        return;
                    }

                    RowEditorLeaveCell();
                    this.SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.最初);
                    this.ChangeRowEditState_データ選択ツールバー(f);
                    break;

                case "前へ(Ctrl+L)":
                    if (ActiveFormIsNeedCheckProc(false))
                    {
                        return;
                    }

                    RowEditorLeaveCell();
                    this.SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.前へ);
                    this.ChangeRowEditState_データ選択ツールバー(f);
                    break;

                case "次へ(Ctrl+M)":
                    if (ActiveFormIsNeedCheckProc(false))
                    {
                        return;
                    }

                    RowEditorLeaveCell();
                    this.SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.次へ);
                    this.ChangeRowEditState_データ選択ツールバー(f);
                    break;

                case "最後(Ctrl+R)":
                    if (ActiveFormIsNeedCheckProc(false))
                    {
                        return;
                    }

                    RowEditorLeaveCell();
                    this.SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.最後);
                    this.ChangeRowEditState_データ選択ツールバー(f);
                    break;
                // The data-list case uses the stricter check (true), and on failure it runs the
                // after-close processing and stops. Its finally block clears all three flags on
                // every path, including the early return.
                case "データ一覧(Ctrl+I)":
                    isTyohyoShowing = true;
                    isItiranClick = true;

                    try
                    {
                        if (ActiveFormIsNeedCheckProc(true))
                        {
                            MdiChildAfterCloseProc();
                            //まだこのツールクリックイベントが終わってないから、ここでステータス類はいじれない
                            //このアプリは、ここでステータスの初期化をしてもしょうがない
                            return;
                        }

                        isTyohyoShowing = true;
                        isDataSelecting = true;
                        RowEditorLeaveCell();
                        this.SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.データ一覧);
                        // ActiveMdiChild is read again here instead of reusing f, so the toolbar
                        // refresh uses whichever child is active once the list edit returns. That
                        // value is null if the child is not a FormMDIBase.
                        this.ChangeRowEditState_データ選択ツールバー(this.ActiveMdiChild as FormMDIBase);
                    }
                    finally
                    {
                        isTyohyoShowing = false;
                        isDataSelecting = false;
                        isItiranClick = false;
                    }
                    break;
            }
        }
        #endregion

        #region _Item1_DropDownItemClicked
        /// <summary>
        /// Sends data-processing submenu clicks to SozokDataSelectEdit by item text, committing the
        /// active cell first. Unlike record navigation, these cases run no
        /// ActiveFormIsNeedCheckProc check, and text that matches no case does nothing.
        /// </summary>
        void _Item1_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FormMDIBase f;

            if (this.ActiveMdiChild is FormMDIBase)
            {
                f = (FormMDIBase)this.ActiveMdiChild;

            }
            else
            {
                return;
            }

            switch (e.ClickedItem.Text)
            {
                case "データ受入(&T)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.データ受入);
                    break;
                case "一の宅地選択(&T)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.一の宅地選択);
                    break;
                case "特例農地選択(&T)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.特例農地選択);
                    break;
                case "テキスト出力(&X)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.テキスト出力);
                    break;
                case "相続税の総額(&X)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.相続税の総額);
                    break;
                case "認定承継会社(&X)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.認定承継会社);
                    break;
                case "認定医療法人(&X)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.認定医療法人);
                    break;
                case "（C1）判定(&X)":
                    RowEditorLeaveCell();
                    SozokDataSelectEdit(f, SozokCommonCls.SOZOKEditType.判定);
                    break;
            }
        }
        #endregion
    }
}
