/*
 * Handles the main window's standard commands. Toolbar and context menu clicks reach the virtual
 * handler, which dispatches by tool key to the data-file, edit, recalculation and layout routines.
 * The data-file routines share one flow: CloseDataConfirm commits the cell being edited, closes
 * the child windows and asks about saving, then the action runs on _dataManager, and
 * AfterDataChange refreshes tool states and the title and information bar. A successful open or
 * save also stores the folder in lambdaStorage for the next dialog and adds the path to the
 * recent-data list. Child windows report row-edit, overwrite, cell-edit, save and page state
 * through the Change* methods, which toggle tools and redraw the bar.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Lambda
{
    public partial class FormMainBase
    {

        #region ツールのクリック
        /// <summary>
        /// Wired to the toolbar manager's ToolClick and also called by the context menu items, so
        /// an override of the virtual handler sees clicks from both.
        /// </summary>
        private void ToolClickBase(object sender, ToolClickEventArgs e)
        {
            ultraToolbarsManager1_ToolClick(sender, e);
        }

        /// <summary>標準のツールの処理。プログラムは自分のツールを処理し、残りをここへ渡す。</summary>
        protected virtual void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Matching is on the tool key, not the caption, and keys not listed here, such as
            // データ変換 or 印字設定, do nothing in this handler.
            switch (e.Tool.Key)
            {
                case "新規作成": FileNewProc(); break;
                case "開く": FileOpenProc(); break;
                case "保存": FileSaveProc(); break;
                case "別名で保存する": FileSaveAsProc(); break;
                case "データを閉じる": FileCloseProc(); break;
                case "閉じる": Close(); break;
                case "最近開いたデータ": OldListMove(); break;
                case "再計算": RecalculationProc(); break;
                case "表示状態のリセット": UltraSettingReset(); break;
                case "上書き":
                    // ツールの Checked が上書きモードと違うときだけ切り替える（同じ値の設定でも ToolClick が来る）
                    StateButtonTool st = e.Tool as StateButtonTool;
                    if (st != null && st.Checked != FormMDIBase.IsOverWrite) FormMDIBase.ToggleOverWrite(ActiveChild);
                    break;
                case "切り取り":
                case "コピー":
                case "貼り付け":
                    // FocusedControl descends through the active MDI child and any nested
                    // containers, so Cut, Copy and Paste act on the text box that really has
                    // focus; if the focused control is not a TextBoxBase, these tools do nothing.
                    TextBoxBase box = FocusedControl(this) as TextBoxBase;
                    if (box == null) break;
                    if (e.Tool.Key == "切り取り") box.Cut();
                    else if (e.Tool.Key == "コピー") box.Copy();
                    else box.Paste();
                    break;
                case "行の挿入":
                    // Row insertion is skipped when no FormMDIBase child is active or the data is
                    // read-only.
                    if (ActiveChild != null && !_dataManager.IsReadOnly) ActiveChild.RowInsert();
                    break;
            }
        }

        /// <summary>
        /// Walks the focus chain recursively: on a form with an active MDI child it steps into that
        /// child, otherwise into ActiveControl. It stops at the first control that is not a
        /// container, or is the container itself, and returns it. The result is null when nothing
        /// is active.
        /// </summary>
        private static Control FocusedControl(ContainerControl c_)
        {
            Form f = c_ as Form;
            Control active = f != null && f.ActiveMdiChild != null ? f.ActiveMdiChild : c_.ActiveControl;
            ContainerControl inner = active as ContainerControl;
            return inner != null && inner != c_ ? FocusedControl(inner) : active;
        }
        #endregion

        #region データファイル
        /// <summary>画面をすべて閉じ、変更があれば保存を尋ねる。続けてよければ true。</summary>
        protected bool CloseDataConfirm()
        {
            // Committing first lets a value still being typed reach the data before the windows
            // close and the save question is asked.
            CommitActiveEditor();
            // If any child refuses to close, the whole operation stops and the current data is
            // kept.
            if (!CloseMdiChild()) return false;
            if (IsDataOpen && _dataManager.Modified && !_dataManager.IsReadOnly)
            {
                // The pressed button comes back as a string. Yes saves, and a failed or cancelled
                // save stops the operation. Cancel stops it. Any other answer continues without
                // saving.
                switch (messageManagerLambda.MessageShow("LAMBDAQ001"))
                {
                    case "Yes":
                        if (!FileSaveProc()) return false;
                        break;
                    case "Cancel":
                        return false;
                }
            }
            return true;
        }

        /// <summary>新しいデータを作る</summary>
        protected bool FileNewProc()
        {
            if (!CloseDataConfirm()) return false;
            _dataManager.NewData();
            IsDataOpen = true;
            AfterDataChange();
            return true;
        }

        /// <summary>開くダイアログで選んだデータファイルを開く</summary>
        protected bool FileOpenProc()
        {
            using (OpenFileDialog d = new OpenFileDialog())
            {
                d.Filter = DataManager.FileFilter;
                d.DefaultExt = "s26";
                d.InitialDirectory = lambdaStorage.Folder;
                // Cancelling the dialog returns false and leaves the open data untouched; the path
                // overload still asks about saving before it loads.
                if (d.ShowDialog(this) != DialogResult.OK) return false;
                return FileOpenProc(d.FileName);
            }
        }

        /// <summary>データファイルを開く</summary>
        public bool FileOpenProc(string path_)
        {
            if (!CloseDataConfirm()) return false;
            try
            {
                // Any exception from Load is shown as one error message and reported as false, and
                // IsDataOpen, OpenCount, the folder and the recent list are updated only after a
                // successful load.
                _dataManager.Load(path_);
            }
            catch (Exception)
            {
                messageManagerLambda.MessageShow("LAMBDAE003");
                return false;
            }
            IsDataOpen = true;
            OpenCount++;
            // GetFullPath comes first so that a relative path still yields a folder, which is
            // where the next open and save dialogs start.
            lambdaStorage.Folder = Path.GetDirectoryName(Path.GetFullPath(path_));
            AddRecent(path_);
            AfterDataChange();
            return true;
        }

        /// <summary>データファイルへ保存する（まだファイルがなければ別名で保存）</summary>
        protected bool FileSaveProc()
        {
            // Returns false without asking when there is no data or the data is read-only.
            if (!IsDataOpen || _dataManager.IsReadOnly) return false;
            // New data has no FilePath yet, so its first save goes through the save dialog.
            if (string.IsNullOrEmpty(_dataManager.FilePath)) return FileSaveAsProc();
            return SaveTo(_dataManager.FilePath);
        }

        protected bool FileSaveAsProc()
        {
            // Unlike FileSaveProc, this does not check IsReadOnly, so read-only data can still be
            // written under another name.
            if (!IsDataOpen) return false;
            using (SaveFileDialog d = new SaveFileDialog())
            {
                d.Filter = DataManager.FileFilter;
                d.DefaultExt = "s26";
                d.InitialDirectory = lambdaStorage.Folder;
                // Only the file name of the current path is prefilled, and for new data the box
                // starts empty.
                d.FileName = Path.GetFileName(_dataManager.FilePath);
                if (d.ShowDialog(this) != DialogResult.OK) return false;
                return SaveTo(d.FileName);
            }
        }

        private bool SaveTo(string path_)
        {
            // The commit happens here as well because a save from the toolbar does not pass
            // through CloseDataConfirm.
            CommitActiveEditor();
            try
            {
                _dataManager.Save(path_);
            }
            catch (Exception)
            {
                // On failure the folder and the recent list are left as they were, and the false
                // result also makes CloseDataConfirm stop.
                messageManagerLambda.MessageShow("LAMBDAE002");
                return false;
            }
            lambdaStorage.Folder = Path.GetDirectoryName(Path.GetFullPath(path_));
            AddRecent(path_);
            AfterDataChange();
            return true;
        }

        /// <summary>データを閉じる</summary>
        protected bool FileCloseProc()
        {
            if (!CloseDataConfirm()) return false;
            _dataManager.Close();
            IsDataOpen = false;
            AfterDataChange();
            return true;
        }

        /// <summary>
        /// Errors while updating the recent list are swallowed, so they cannot turn a successful
        /// open or save into a failure.
        /// </summary>
        private static void AddRecent(string path_)
        {
            try { UCDataListRecentOpen.AddRecent(path_); }
            catch (Exception) { }
        }

        /// <summary>データが変わった（新規・開く・保存・閉じる）あとの表示</summary>
        private void AfterDataChange()
        {
            // 保存 needs writable open data, while 別名で保存する, データを閉じる and 印刷プレビュー need only open data.
            // When no data is open, every row and column edit tool is disabled.
            bool open = IsDataOpen;
            MenuEnableSetSub("保存", open && !_dataManager.IsReadOnly);
            MenuEnableSetSub("別名で保存する", open);
            MenuEnableSetSub("データを閉じる", open);
            MenuEnableSetSub("印刷プレビュー", open);
            if (!open) ChangeRowEditState(RowEditState.None);
            JohoBarChange(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            // 最近開いたデータの一覧（開く画面・最初の画面）の列をプログラムに合わせる
            RecentDataListKobetuSetting();
            // The column setup runs before base.OnLoad, so it is in place before any Load handler
            // runs.
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A cancel set by an earlier handler is kept, and unsaved data the user won't give up,
            // or a child that refuses to close, also cancels the closing.
            if (!e.Cancel && !CloseDataConfirm()) e.Cancel = true;
            base.OnFormClosing(e);
        }
        #endregion

        #region 表示
        /// <summary>タイトルバーと情報バーをデータの状態に合わせる</summary>
        protected virtual void JohoBarChange(object sender_, EventArgs eventArgs_)
        {
            // The first call captures the form's caption as the program name, so later calls don't
            // stack file names onto it.
            if (ProgramTitle == null) ProgramTitle = Text;
            // For example, a modified read-only a.s26 with two pages gives a title of program name
            // - a.s26 * [照会], and the bar shows the full path with the same marks, two spaces and
            // 1 / 2 ページ.
            string file = !IsDataOpen ? string.Empty
                : string.IsNullOrEmpty(_dataManager.FilePath) ? "（新規データ）" : Path.GetFileName(_dataManager.FilePath);
            string state = (_dataManager.Modified ? " *" : "") + (_dataManager.IsReadOnly ? " [照会]" : "");
            Text = file.Length == 0 ? ProgramTitle : ProgramTitle + " - " + file + state;
            labelJoho.Text = (IsDataOpen ? _dataManager.FilePath + state : "データがありません") + "  " + pageText;
        }

        /// <summary>表示状態（ツールバー・ペイン・タブ）を既定に戻す。戻したら true。</summary>
        protected virtual bool UltraSettingReset()
        {
            // Any answer but Yes leaves the layout untouched and returns false.
            if (messageManagerLambda.MessageShow("LAMBDAQ002") != "Yes") return false;
            foreach (UltraToolbar t in ultraToolbarsManager1.Toolbars)
            {
                // Only toolbars that appear in the toolbar list are shown again, so the main menu
                // bar, which is not listed, is skipped.
                if (t.ShowInToolbarList) t.Visible = true;
            }
            foreach (DockableControlPane p in ultraDockManager1.ControlPanes)
            {
                // Panes whose control type is named UCSchemaError are left hidden.
                if (p.Control.GetType().Name != "UCSchemaError") p.Show();
            }
            ultraTabbedMdiManager1.Enabled = true;
            WindowState = FormWindowState.Normal;
            Size = new System.Drawing.Size(1200, 820);
            return true;
        }

        /// <summary>最近開いたデータの一覧を出し、選んだデータファイルを開く</summary>
        protected virtual void OldListMove()
        {
            // A temporary dialog hosts the recent list. Choosing a file stores its path in Tag and
            // sets DialogResult, which ends ShowDialog.
            using (Form f = new Form())
            {
                UCDataListRecentOpen list = new UCDataListRecentOpen();
                list.Dock = DockStyle.Fill;
                list.FileSelected += delegate(string path_) { f.Tag = path_; f.DialogResult = DialogResult.OK; };
                f.Text = "最近開いたデータ";
                f.Size = new System.Drawing.Size(640, 400);
                f.StartPosition = FormStartPosition.CenterParent;
                f.ShowInTaskbar = false;
                f.Controls.Add(list);
                // The file is opened after ShowDialog returns, so FileOpenProc's save question and
                // errors use the main window as their owner.
                if (f.ShowDialog(this) == DialogResult.OK && f.Tag is string)
                {
                    FileOpenProc((string)f.Tag);
                }
            }
        }

        /// <summary>最近開いたデータの一覧の列の設定（プログラムごと）</summary>
        protected virtual void RecentDataListKobetuSetting()
        {
        }

        /// <summary>全計算をしてすべての画面を表示し直す</summary>
        public virtual void RecalculationProc()
        {
            // AllCalculate is set before the forced calculation so that the whole data set is
            // calculated, then every child is rebuilt from the data.
            _dataManager.AllCalculate = true;
            _dataManager.ForcedInvokeCalculate();
            RedrawMDIChildren();
        }
        #endregion

        #region 子画面の状態
        /// <summary>行・列の編集ツールの有効・無効（RowEditState の値の名前がツールキー）</summary>
        protected virtual void ChangeRowEditState(RowEditState rowEditState_)
        {
            // RowEditState is used as flags. Each value other than None is enabled only when all
            // its bits are in rowEditState_ and the data is writable. Values ordered below 列の編集
            // count as row tools and the rest as column tools. Each popup is enabled when at least
            // one of its tools is, and these lines run after the loop's own setting for the 列の編集
            // key.
            bool writable = IsDataOpen && !_dataManager.IsReadOnly;
            bool row = false, col = false;
            foreach (RowEditState s in Enum.GetValues(typeof(RowEditState)))
            {
                if (s == RowEditState.None) continue;
                bool on = writable && (rowEditState_ & s) == s;
                MenuEnableSetSub(s.ToString(), on);
                if (s < RowEditState.列の編集) row |= on; else col |= on;
            }
            MenuEnableSetSub("行の編集", row);
            MenuEnableSetSub("列の編集", col);
        }

        public void ChangeOverWeiteState(bool overWrite_)
        {
            // The tool is enabled only when a child is active and the data is writable; the check
            // mark simply mirrors overWrite_.
            MenuEnableSetSub("上書き", ActiveMdiChild != null && !_dataManager.IsReadOnly);
            StateButtonTool st = GetTool("上書き") as StateButtonTool;
            if (st != null) st.Checked = overWrite_;
        }

        public void ChangeCellEditState(bool editable_)
        {
            MenuEnableSetSub("切り取り", editable_);
            MenuEnableSetSub("貼り付け", editable_);
            // Copy stays available whenever any child is active, even where cut and paste are
            // disabled.
            MenuEnableSetSub("コピー", ActiveMdiChild != null);
        }

        public void ChangeSaveState(bool modified_)
        {
            JohoBarChange(this, EventArgs.Empty);
        }

        public void ChangePageState(int pageNo_, int pageCount_)
        {
            // pageNo_ is zero-based, so page 0 of 3 shows 1 / 3 ページ, and a count of one or less
            // shows nothing.
            pageText = pageCount_ > 1 ? (pageNo_ + 1) + " / " + pageCount_ + " ページ" : string.Empty;
            JohoBarChange(this, EventArgs.Empty);
        }
        #endregion
    }
}
