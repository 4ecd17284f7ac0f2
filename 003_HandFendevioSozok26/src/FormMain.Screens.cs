/*
 * Routes the main window's toolbar commands, tree clicks and Enter key to data-file handling,
 * screen opening, printing and menu state. A tool key is first matched against the fixed commands.
 * Any other key shaped ID_KUBUN that has a formList row opens a screen through TyouhyouShow, which
 * builds the form with MakeMdiBase and hands it to SettingMdi. MakeMdiBase uses a factory for
 * fixed IDs, a list dialog for seven-character IDs ending in S or R, and otherwise a Table_ID type
 * found by reflection. After data is opened, created or closed, Before_Open clears pending
 * calculation state, rebuilds the popup menus and tree from formList, and calls MenuEnableSet,
 * which enables items by whether data is open and writable. isTyohyoShowing is raised while a
 * screen opens, and each entry point resets or restores it in a finally block or at its end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        #region 画面制御のフラグ
        private bool isNotMessage039 = false;
        private bool isNotMessage039_2 = false;
        private bool isShowingSZAIRIfromMessage = false;
        private bool isTabGroupInitializing = false;
        private bool isTabMoving = false;
        private bool mdiTabGroupFlag = false;
        private bool isNotDeactiveMessage = false;
        private bool iseCancel = false;

        /// <summary>離脱の確認に失敗した画面（ここへ戻す）</summary>
        public Form ForceActiveForm { get; set; }
        /// <summary>戻す画面を今アクティブにしたところか</summary>
        public bool IsActivatedForceForm { get; set; }
        /// <summary>離脱時のメッセージを出さない</summary>
        public bool IsNotDeactiveMessage
        {
            get { return isNotDeactiveMessage; }
        }
        /// <summary>サブ画面（ダイアログ）を表示中か</summary>
        public bool IsShowSubForm { get; set; }
        public string IsShowSubFormName { get; set; }
        /// <summary>Hantei_FormClose が依存する画面を閉じている間 true</summary>
        public bool IsCloseHantei;

        /// <summary>コンテキストメニュー「レコード選択」の項目の位置（contextMenuStripSetting の並び）</summary>
        private const int MenuStrip_一覧 = 0;
        private const int MenuStrip_最初 = 1;
        private const int MenuStrip_前へ = 2;
        private const int MenuStrip_次へ = 3;
        private const int MenuStrip_最後 = 4;

        /// <summary>再計算ボタン（ツール「再計算」）の表示</summary>
        public bool Is再計算ボタンVisible
        {
            // The tool is looked up on every get and set, so the 再計算 tool must already be
            // registered; if GetTool returned null here the property would throw.
            get { return GetTool("再計算").SharedProps.Visible; }
            set { GetTool("再計算").SharedProps.Visible = value; }
        }
        #endregion

        #region ツールのクリック
        /// <summary>
        /// Dispatches on the tool Key. isTyohyoShowing is saved on entry and restored in finally,
        /// and isDataSelecting is cleared there, so a case that raises them (the data list) leaves
        /// no trace after it returns or throws.
        /// </summary>
        protected override void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            string key = e.Tool.Key;
            FormMDIBase f = ActiveMdiChild as FormMDIBase;
            bool wasShowing = isTyohyoShowing;
            try
            {
                // A true result from the check consumes the click; the early return still runs the
                // finally block.
                if (ultraToolbarsManager1_ToolClick_Check(key)) return;
                switch (key)
                {
                    case "新規作成":
                        if (FileNewProc())
                        {
                            // Defaults are filled into the new data and Modified is then cleared,
                            // so the defaults alone do not count as unsaved edits.
                            DefaultValueSetProc(_dataManager, formList, null, false);
                            _dataManager.Modified = false;
                            Before_Open();
                        }
                        break;
                    case "開く":
                        if (FileOpenProc()) Before_Open();
                        break;
                    case "最近開いたデータ":
                        // The recent-data list is handled by the base class; only a changed
                        // OpenCount shows that a file was actually opened, and only then are the
                        // menus rebuilt.
                        int opened = OpenCount;
                        base.ultraToolbarsManager1_ToolClick(sender, e);
                        if (OpenCount != opened) Before_Open();
                        break;
                    case "保存":
                        if (FileSaveProc()) ShowMessageAfterSave();
                        break;
                    case "別名で保存する":
                        if (FileSaveAsProc()) ShowMessageAfterSave();
                        break;
                    case "データを閉じる":
                        if (FileCloseProc()) Before_Open();
                        break;
                    case "データ変換":
                        ZenendoDataRead();
                        break;
                    case "修正申告データ作成":
                        SyuseiDataMake();
                        break;
                    case "印刷プレビュー":
                        // Commits the cell being edited first, so the preview reads the entered
                        // value.
                        RowEditorLeaveCell();
                        // The first six characters of the screen name are the screen ID, e.g.
                        // "SZAIRI_SHINK" gives "SZAIRI". A data-select screen passes its IsKey to
                        // print that record; other screens pass -1 for all records.
                        if (f != null) PreviewShow(f.Name.Substring(0, 6), f is FormDataSelectBase ? ((FormDataSelectBase)f).IsKey : -1);
                        break;
                    case "印字設定":
                        InjiSetteiDialogShow(this, EventArgs.Empty);
                        break;
                    case "再計算":
                        // The edited cell is committed before recalculating so the new value takes
                        // part.
                        RowEditorLeaveCell();
                        RecalculationProc();
                        break;
                    case "項目の編集":
                        // Passes the active field number and an empty list to the item-edit
                        // handler of the active screen.
                        if (f != null) FormMain_ButtonChangeClick(f.GetActiveFldNo(), new List<string>(), f);
                        break;
                    case "Tデータ受入":
                    case "Mデータ受入":
                    case "Tテキスト出力":
                    case "Mテキスト出力":
                        // 受入・出力の処理は今の表示名で決まる（コンテキストメニューと同じ）
                        ContextItemClick(_Item1_DropDownItemClicked, e.Tool.SharedProps.Caption);
                        break;
                    // The T and M variants share one handler, which receives the exact caption of
                    // the context-menu item, shortcut text included, so these strings must match
                    // what that handler compares against.
                    case "T最初": case "M最初": ContextItemClick(_Item2_DropDownItemClicked, "最初(Ctrl+K)"); break;
                    case "T前へ": case "M前へ": ContextItemClick(_Item2_DropDownItemClicked, "前へ(Ctrl+L)"); break;
                    case "T次へ": case "M次へ": ContextItemClick(_Item2_DropDownItemClicked, "次へ(Ctrl+M)"); break;
                    case "T最後": case "M最後": ContextItemClick(_Item2_DropDownItemClicked, "最後(Ctrl+R)"); break;
                    case "Tデータ一覧":
                    case "Mデータ一覧":
                        // 離脱の確認は ultraToolbarsManager1_ToolClick_Check で済んでいる
                        if (f == null) break;
                        // Both flags stay raised for the duration of the list edit; the finally
                        // block puts isTyohyoShowing back and clears isDataSelecting.
                        isTyohyoShowing = true;
                        isDataSelecting = true;
                        RowEditorLeaveCell();
                        SozokDataListEdit(f, SozokCommonCls.SOZOKEditType.データ一覧);
                        // 一覧は画面を閉じて開き直すので、状態は今アクティブな画面から読む
                        MenuEnableSet();
                        break;
                    default:
                        // A key whose ID and KUBUN (split at the first underscore) match a
                        // formList row opens that screen with the row's TEXT as its title; any
                        // other key falls back to the base toolbar handler.
                        DataRow row = FormListRow(key);
                        if (row != null)
                        {
                            TyouhyouShow(key, row["TEXT"].ToString());
                        }
                        else
                        {
                            base.ultraToolbarsManager1_ToolClick(sender, e);
                        }
                        break;
                }
            }
            finally
            {
                isTyohyoShowing = wasShowing;
                isDataSelecting = false;
            }
        }

        /// <summary>
        /// Runs a context-menu click handler with a temporary item that carries only text_. The
        /// item is disposed once the handler returns, so the handler must not keep a reference to
        /// it.
        /// </summary>
        private void ContextItemClick(ToolStripItemClickedEventHandler handler_, string text_)
        {
            using (ToolStripMenuItem item = new ToolStripMenuItem(text_))
            {
                handler_(this, new ToolStripItemClickedEventArgs(item));
            }
        }

        /// <summary>画面名（ID_KUBUN）の帳票一覧の行（なければ null）</summary>
        private DataRow FormListRow(string name_)
        {
            // Splits at the first underscore: "S08200S_SHINK" gives ID "S08200S" and KUBUN
            // "SHINK". A name with no underscore, or one that starts with it, yields null, as do a
            // missing formList and a formList without an ID column. The first row matching both
            // parts wins.
            int p = name_.IndexOf('_');
            if (formList == null || p <= 0 || !formList.Columns.Contains("ID")) return null;
            foreach (DataRow r in formList.Rows)
            {
                if (r["ID"].ToString() == name_.Substring(0, p) && r["KUBUN"].ToString() == name_.Substring(p + 1)) return r;
            }
            return null;
        }
        #endregion

        #region 画面を開く
        /// <summary>
        /// 画面を開く。name_ は ID_KUBUN（"SZAIRI_SHINK"）。ID の後ろの S / R（"S08200S_SHINK"、"TEZ000R_OTHER"）は
        /// 認定承継会社 / 認定医療法人の一覧を開く。
        /// </summary>
        public void TyouhyouShow(string name_, string title_)
        {
            // Same split as FormListRow; a name with no usable underscore opens nothing.
            int p = name_.IndexOf('_');
            if (p <= 0) return;
            string id = name_.Substring(0, p);
            string kubun = name_.Substring(p + 1);
            try
            {
                // 開いている画面は前に出すだけ（データ一覧からの呼び出しは選び直す）
                if (!IsItiranClick && IsMdiChildExistence(name_))
                {
                    ActivateMdi(name_);
                    return;
                }
                RowEditorLeaveCell();
                // id is passed by ref: for a list-backed ID such as "S08200S", MakeMdiBase trims
                // it to "S08200", so the lines below close and set up "S08200_SHINK".
                FormMDIBase mdi = MakeMdiBase(ref id);
                if (mdi == null) return;
                // 同じ画面は一つだけ（一覧で別のレコードを選んだとき）
                ChildFormClose(id + "_" + kubun);
                SettingMdi(mdi, id, kubun, title_);
            }
            finally
            {
                // Runs whether the screen was opened, only activated, or could not be created.
                isTyohyoShowing = false;
            }
        }

        /// <summary>ID の画面を作る（一覧を経るものはその結果）。一覧が画面の ID を変えたときは id_ も変わる。</summary>
        private FormMDIBase MakeMdiBase(ref string id_)
        {
            // Fixed IDs go to dedicated factories; Form_KihonSubForm and Form_S11SubForm receive
            // id_ by ref and may change it.
            switch (id_)
            {
                case "KKIHON":
                    return new Table_HKIHON(_dataManager);
                case "KSOZK1":
                case "KZYUZO":
                    return Form_KihonSubForm(_dataManager, ref id_);
                case "KZDIRS":
                case "KZTPS1":
                case "KZTPS2":
                case "KZDIRZ":
                case "KZTPZ1":
                case "KZTPZ2":
                    return MakeTenpuMdiBase(id_);
                case "S11F21":
                case "S11F23":
                case "S11F40":
                    return Form_S11SubForm(_dataManager, ref id_);
                case "HTOTI1":
                case "HSYAK1":
                case "HNOUTI":
                case "HEIGYO":
                case "HHZ000":
                case "HTEIKI":
                    return Form_HyokaForm(_dataManager, id_);
                case "Z00000":
                    return Form_ZouyoSubForm(id_);
                case "KSB010":
                    return Form_BZouyoSubForm(id_);
                case "S08200":
                case "S082S0":
                case "S082F1":
                case "S082F2":
                case "S082F3":
                    return Form_S082SubForm(_dataManager, id_);
                case "S08500":
                case "S085S0":
                case "S085F1":
                    return Form_S085SubForm(_dataManager, id_);
            }
            // Example: "TEZ000R" opens the medical-corporation form as "TEZ000". An "S085…S" ID
            // also counts as medical through the S085 prefix, while "S082F1S" goes to the S082
            // form. Six-character S082/S085 IDs were already handled by the switch above.
            if (id_.Length == 7 && (id_.EndsWith("S") || id_.EndsWith("R")))
            {
                // 一覧（認定承継会社 / 認定医療法人）を経て、画面はもとの ID で開く
                bool iryo = id_.EndsWith("R") || id_.StartsWith("S085");
                id_ = id_.Substring(0, 6);
                return iryo ? Form_S085SubForm(_dataManager, id_) : Form_S082SubForm(_dataManager, id_);
            }
            // そのほかの画面は Table_<ID>(D)
            Type t = typeof(FormMain).Assembly.GetType("Hand.Fendevio.Sozok26.Table_" + id_);
            if (t == null || !typeof(FormMDIBase).IsAssignableFrom(t) || t.GetConstructor(new Type[] { typeof(DataManager) }) == null) return null;
            return (FormMDIBase)Activator.CreateInstance(t, _dataManager);
        }

        /// <summary>サブ画面（ダイアログ）を作る</summary>
        private FormMDIBase MakeSubMdiBase(string id_, string kubun_, string text_)
        {
            // An unknown ID returns null without calling SettingMdiDialog; a known form is centred
            // on its parent and kept off the taskbar before it is set up.
            FormMDIBase frm = null;
            switch (id_)
            {
                case "S082A0": frm = new FormSub.Table_S082A01(_dataManager); break;
                case "S085A0": frm = new FormSub.Table_S085A01(_dataManager); break;
                case "S11F20S": frm = new FormSelectSub.FormS11F21Select1(_dataManager); break;
                case "S11F23S": frm = new FormSelectSub.FormS11F23Select(_dataManager); break;
                case "S11F40S": frm = new FormSelectSub.FormS11F40Select1(_dataManager); break;
                case "S11F23R": frm = new FormSelectSub.FormS11F23KubunSelect(_dataManager); break;
                case "S12000S": frm = new FormSelectSub.FormS12000Select1(_dataManager); break;
                case "S084F1S": frm = new FormSub.Table_S084F1S(_dataManager); break;
                case "S050F0S": frm = new FormSub.Table_S05FHO(_dataManager); break;
            }
            if (frm != null)
            {
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowInTaskbar = false;
                SettingMdiDialog(frm, id_, kubun_, text_);
            }
            return frm;
        }
        #endregion

        #region メニュー
        /// <summary>区分 kubun_ の画面（帳票一覧で VISIBLE のもの）をポップアップ caption_ とツリーに並べる</summary>
        public void SetMenuList(string kubun_, string caption_)
        {
            // Does nothing unless the popup tool caption_ exists and formList has a KUBUN column.
            // The popup's tools and the tree group's child nodes are rebuilt from scratch; the
            // tree group is found by key caption_ at the top level, or created there.
            PopupMenuTool popup = GetTool(caption_) as PopupMenuTool;
            if (popup == null || formList == null || !formList.Columns.Contains("KUBUN")) return;
            // Iterates a copy so that removing tools does not disturb the enumeration of
            // popup.Tools.
            foreach (ToolBase t in new List<ToolBase>(popup.Tools)) popup.Tools.Remove(t);
            TreeNode[] groups = ultraTreeTyohyoMenu.Nodes.Find(caption_, false);
            TreeNode group = groups.Length > 0 ? groups[0] : ultraTreeTyohyoMenu.Nodes.Add(caption_, caption_);
            group.Nodes.Clear();
            foreach (DataRow r in formList.Rows)
            {
                // Only rows whose VISIBLE value is a boolean true are listed; DBNull or any other
                // value type hides the row.
                if (r["KUBUN"].ToString() != kubun_ || !(r["VISIBLE"] is bool && (bool)r["VISIBLE"])) continue;
                string key = r["ID"] + "_" + kubun_;
                string text = r["TEXT"].ToString();
                // Button tools are created once per ID_KUBUN key and reused on later rebuilds;
                // only popup membership is rebuilt.
                if (GetTool(key) == null) AddTool(new ButtonTool(key), text);
                popup.Tools.AddTool(key);
                // The node's Name is the tool key, which is what the tree handlers pass to
                // TyouhyouShow.
                group.Nodes.Add(key, text);
            }
            group.Expand();
        }

        /// <summary>アクティブな画面をツリーで選んだ状態にする（画面は開かない）</summary>
        private void TreeActive()
        {
            // Setting SelectedNode can raise the tree's selection events, which clear
            // isTyohyoShowing; the value is saved and restored after the try, so it is restored
            // even when the search throws.
            bool showing = isTyohyoShowing;
            try
            {
                // Searches every level for a node keyed by the active screen's name (ID_KUBUN).
                TreeNode[] nodes = ActiveMdiChild == null ? new TreeNode[0] : ultraTreeTyohyoMenu.Nodes.Find(ActiveMdiChild.Name, true);
                ultraTreeTyohyoMenu.SelectedNode = nodes.Length > 0 ? nodes[0] : null;
            }
            catch { }
            isTyohyoShowing = showing;
        }

        /// <summary>データと画面の状態でメニューの有効・無効を決める</summary>
        private void MenuEnableSet()
        {
            try
            {
                // Writable requires open data that is not read-only; the popups named in column 1
                // of MenuPopups follow only whether data is open.
                bool open = IsDataOpen;
                bool writable = open && !_dataManager.IsReadOnly;
                for (int i = 0; i < MenuPopups.GetLength(0); i++) MenuEnableSetSub(MenuPopups[i, 1], open);
                ultraTreeTyohyoMenu.Enabled = open;
                MenuEnableSetSub("保存", writable);
                MenuEnableSetSub("修正申告データ作成", writable);
                MenuEnableSetSub("印刷プレビュー", open && ActiveMdiChild != null);
                MenuEnableSetSub("再計算", writable);
                // With no active screen or no data, row editing is reset and overwrite and item
                // edit are disabled; otherwise the menu list and the data-select toolbar follow
                // the active screen.
                if (ActiveMdiChild == null || !open)
                {
                    ChangeRowEditState(RowEditState.None);
                    MenuEnableSetSub("上書き", false);
                    MenuEnableSetSub("項目の編集", false);
                }
                else
                {
                    ChangeMenuList(true);
                    ChangeRowEditState_データ選択ツールバー(ActiveMdiChild as FormMDIBase);
                }
            }
            catch { }
        }

        /// <summary>入力中のセルがコンボなら「項目の編集」（リストの編集）を使えるようにする</summary>
        private void ChangeSelectComboBox(bool isComboBox_)
        {
            // Item edit needs both a combo cell and writable data.
            MenuEnableSetSub("項目の編集", isComboBox_ && !_dataManager.IsReadOnly);
        }
        #endregion

        #region データ
        /// <summary>データを開いた・作った・閉じたあと：計算待ちを消し、メニューを作り直す</summary>
        private void Before_Open()
        {
            // Clears the pending calculation group and flag, hides the recalc button and forgets
            // the screen to force back to.
            CalculateMain.IsCalculateGroup = 0;
            CalculateMain.IsEditDeleteHantei = false;
            Is再計算ボタンVisible = false;
            ForceActiveForm = null;
            // Records the filing type as it stood when the data was opened.
            _dataManager.InitialShinkokuKubun = _dataManager["X_SHINKOKUKUBUN"].S;
            // Menus are rebuilt before MenuEnableSet, so newly created tools receive their enabled
            // state too.
            for (int i = 0; i < MenuPopups.GetLength(0); i++) SetMenuList(MenuPopups[i, 0], MenuPopups[i, 1]);
            MenuEnableSet();
            JohoBarChange(this, EventArgs.Empty);
        }

        /// <summary>画面をすべて閉じる前：入力中のセルを確定し、計算待ちを計算する</summary>
        private void Before_CloseMdiChild()
        {
            // Resets iseCancel, then commits the edited cell and runs pending calculation before
            // the screens close.
            iseCancel = false;
            RowEditorLeaveCell();
            RecalculationProc();
        }

        /// <summary>前年度データの読込：前年度版のデータを開き、今年の新しいデータとして既定値を入れ直す</summary>
        private void ZenendoDataRead()
        {
            // A cancelled dialog returns with no change; the path is copied out before the dialog
            // is disposed.
            string path;
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = DataManager.FileFilter;
                d.InitialDirectory = lambdaStorage.Folder;
                d.Title = "前年度データの読込";
                if (d.ShowDialog(this) != DialogResult.OK) return;
                path = d.FileName;
            }
            if (!FileOpenProc(path)) return;
            // The last argument is true here, while a new file passes false.
            DefaultValueSetProc(_dataManager, formList, null, true);
            _dataManager["X_STATUS"].SS = DataStatusType.New.ToString();
            // With the status set to New and FilePath cleared, the data no longer refers to the
            // opened file, and Modified marks it as unsaved.
            _dataManager.FilePath = string.Empty;
            _dataManager.Modified = true;
            Before_Open();
            messageManagerKobetu.MessageShow("SOZOKI042");
        }

        /// <summary>修正申告データ作成：今のデータを修正申告（相続税）のデータにし、新しいファイルとして保存させる</summary>
        private void SyuseiDataMake()
        {
            // Requires open, writable data, and every screen must close successfully before any
            // field is changed.
            if (!IsDataOpen || _dataManager.IsReadOnly || !CloseMdiChild()) return;
            _dataManager["X_SHINKOKUKUBUN"].SS = "修正";
            _dataManager["X_SHINKOKUKBNkubunCD"].SS = "2";
            _dataManager["X_STATUS"].SS = DataStatusType.New.ToString();
            foreach (DataRow r in _dataManager.T.Tables["KZYUZO1"].Rows)
            {
                // Deleted rows are skipped because reading or writing fields of a deleted DataRow
                // throws DeletedRowInaccessibleException.
                if (r.RowState != DataRowState.Deleted) r["C31"] = "修正";
            }
            _dataManager.FilePath = string.Empty;
            _dataManager.Modified = true;
            Before_Open();
            messageManagerKobetu.MessageShow("SOZOKI041");
        }
        #endregion

        #region 印刷
        /// <summary>帳票 id_ のプレビュー（key_ はレコードのキー、-1 は全件）</summary>
        private void PreviewShow(string id_, int key_)
        {
            // The static IsActived flag blocks a second preview while one is showing; that request
            // is ignored. The flag is cleared in finally, so an exception does not leave previews
            // blocked.
            if (PrintSozoku.IsActived) return;
            PrintSozoku.IsActived = true;
            try
            {
                PrintSozoku print = new PrintSozoku(_dataManager);
                // The option button is enabled as the 印字設定 tool is for the active screen's name,
                // or for an empty name when no screen is active.
                print.IsOption2 = GetProcessSelectToolEnable("印字設定", ActiveMdiChild == null ? string.Empty : ActiveMdiChild.Name);
                print.Option2_Click += new Lambda.PrintPreviewDialog.EventHandlerButtonClick(InjiSetteiDialogShow);
                print.MainForm = this;
                print.Preview(id_, key_);
            }
            finally
            {
                PrintSozoku.IsActived = false;
            }
        }

        /// <summary>相続税の総額の計算書（第５表の付表用）のプレビュー</summary>
        private void FormMain_buttonPrintPreview(object sender, EventArgs e)
        {
            PreviewShow("S050F0", -1);
        }

        /// <summary>印字設定：税理士欄などを印刷するかを設定ファイルに保存する</summary>
        private void InjiSetteiDialogShow(object sender, EventArgs e)
        {
            // Builds the dialog in code; only OK stores the checkbox value.
            using (Form d = new Form())
            {
                CheckBox zeirishi = new CheckBox();
                zeirishi.Text = "第1表の付表1の1（税理士欄等）を印刷する";
                zeirishi.Checked = configManager.Setting.SozokSetting.IsTPZ1_1_1;
                zeirishi.SetBounds(16, 16, 360, 24);
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(200, 56, 80, 26);
                Button cancel = new Button();
                cancel.Text = "キャンセル";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(290, 56, 80, 26);
                d.Controls.AddRange(new Control[] { zeirishi, ok, cancel });
                d.Text = "印字設定";
                d.FormBorderStyle = FormBorderStyle.FixedDialog;
                d.MinimizeBox = false;
                d.MaximizeBox = false;
                d.ShowInTaskbar = false;
                d.StartPosition = FormStartPosition.CenterParent;
                d.ClientSize = new System.Drawing.Size(390, 96);
                d.AcceptButton = ok;
                d.CancelButton = cancel;
                // The sender owns the dialog when it is a window; otherwise the main form does.
                if (d.ShowDialog(sender as IWin32Window ?? this) != DialogResult.OK) return;
                configManager.Setting.SozokSetting.IsTPZ1_1_1 = zeirishi.Checked;
                // Save failures are ignored, so the new value stays only in the in-memory setting.
                try { configManager.Save(); }
                catch (Exception) { }
            }
        }
        #endregion

        #region ツリー
        private void ultraTreeTyohyoMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a left click on a screen node (one with a parent, not a group) opens it; any
            // other click clears the flag.
            if (e.Button == MouseButtons.Left && e.Node.Parent != null)
            {
                isTyohyoShowing = true;
                TyouhyouShow(e.Node.Name, e.Node.Text);
            }
            else
            {
                isTyohyoShowing = false;
            }
        }

        private void ultraTreeTyohyoMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // BeforeSelect の印を戻す（マウスでは NodeMouseClick が自分で印を付けて開く。Mono はそれを選択の前に起こす）
            isTyohyoShowing = false;
        }

        private void ultraTreeTyohyoMenu_KeyDown(object sender, KeyEventArgs e)
        {
            TreeNode node = ultraTreeTyohyoMenu.SelectedNode;
            // Enter on a screen node opens it and is marked handled; group nodes are ignored.
            if (e.KeyCode == Keys.Enter && node != null && node.Parent != null)
            {
                e.Handled = true;
                TyouhyouShow(node.Name, node.Text);
            }
        }
        #endregion
    }
}
