/*
 * Builds the MDI main window entirely in code: the information bar, one toolbar manager holding
 * every standard tool, the menus and toolbars that reuse those tools, a context menu that mirrors
 * a few of them, and the dock and tabbed-MDI managers. The constructor creates the configuration,
 * storage, data and message managers before building the window, because the command routines in
 * the other part of the class use them. Tools are addressed everywhere by their key string, and
 * the enable and show helpers also update context menu items with the same name. The child-window
 * helpers find MDI children by form name to activate, close or redraw them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinToolbars;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// プログラムのメイン画面（MDI 親）の基底。ツールバー・メニュー（標準のファイル・編集ツール）、
    /// ドッキング・タブ MDI の管理、データファイルのコマンド（新規作成・開く・保存・閉じる）を持つ。
    /// </summary>
    public partial class FormMainBase : Form
    {
        #region メンバ
        /// <summary>
        /// Owns the toolbar, dock and tabbed-MDI managers and the context menu, so Dispose releases
        /// them together.
        /// </summary>
        private IContainer baseComponents;
        protected UltraToolbarsManager ultraToolbarsManager1;
        protected UltraDockManager ultraDockManager1;
        protected UltraTabbedMdiManager ultraTabbedMdiManager1;
        protected ContextMenuStrip contextMenuStrip1;
        /// <summary>情報バー（データファイル・状態・ページ）</summary>
        protected UltraGroupBox ultraGroupBox1;
        private Label labelJoho;
        /// <summary>
        /// Set by ChangePageState and appended to the information bar; it is empty when there is at
        /// most one page.
        /// </summary>
        private string pageText = string.Empty;

        protected DataManager _dataManager;
        protected MessageManager messageManagerLambda;
        protected ConfigManager configManager;
        protected LambdaStorage lambdaStorage;

        /// <summary>タイトルバーのプログラム名（データファイル名の前に出す）</summary>
        protected string ProgramTitle;
        #endregion

        /// <summary>
        /// t_ goes straight to DataManager. When the DataFolder setting is empty, the data dialogs
        /// start in the user's Documents folder.
        /// </summary>
        protected FormMainBase(DataSet t_)
        {
            baseComponents = new Container();
            configManager = ConfigManager.GetInstance();
            string folder = configManager.Setting.DataFolder;
            lambdaStorage = new LambdaStorage(string.IsNullOrEmpty(folder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : folder);
            _dataManager = new DataManager(t_);
            _dataManager.StorageForLoad = lambdaStorage;
            messageManagerLambda = new MessageManager("Lambda");
            InitializeBase();
        }

        /// <summary>データ（新規作成または読み込んだもの）があるか</summary>
        public bool IsDataOpen { get; private set; }

        /// <summary>データファイルを開いた回数（開いたかどうかを呼び出し側が知るため）</summary>
        protected int OpenCount { get; private set; }

        /// <summary>ツールバー・メニューの管理</summary>
        public UltraToolbarsManager Toolbars
        {
            get { return ultraToolbarsManager1; }
        }

        #region 画面の組み立て
        private void InitializeBase()
        {
            SuspendLayout();
            IsMdiContainer = true;
            Size = new Size(1200, 820);
            StartPosition = FormStartPosition.CenterScreen;

            ultraGroupBox1 = new UltraGroupBox();
            ultraGroupBox1.Dock = DockStyle.Top;
            ultraGroupBox1.Height = 40;
            ultraGroupBox1.Text = "情報";
            labelJoho = new Label();
            labelJoho.Dock = DockStyle.Fill;
            labelJoho.TextAlign = ContentAlignment.MiddleLeft;
            ultraGroupBox1.Controls.Add(labelJoho);
            Controls.Add(ultraGroupBox1);

            contextMenuStrip1 = new ContextMenuStrip(baseComponents);
            contextMenuStrip1.Name = "contextMenuStrip1";

            ultraToolbarsManager1 = new UltraToolbarsManager(baseComponents);
            // The manager docks its toolbars on this form.
            ultraToolbarsManager1.DockWithinContainer = this;

            // 標準のツール（キー, 表示名）。メニュー・ツールバー・コンテキストメニューはこのインスタンスを並べる。
            string[,] buttons =
            {
                { "新規作成", "新規作成(&N)" }, { "開く", "開く(&O)..." }, { "最近開いたデータ", "最近開いたデータ(&R)..." },
                { "保存", "保存(&S)" }, { "別名で保存する", "別名で保存する(&A)..." }, { "データを閉じる", "データを閉じる(&C)" },
                { "データ変換", "データ変換(&D)..." }, { "修正申告データ作成", "修正申告データ作成(&G)" },
                { "テキストファイルの出力", "テキストファイルの出力(&T)..." }, { "印刷プレビュー", "印刷プレビュー(&V)" },
                { "印字設定", "印字設定(&P)..." }, { "OCR印刷", "OCR印刷" }, { "あて名印刷", "あて名印刷" }, { "閉じる", "終了(&X)" },
                { "項目の編集", "項目の編集(&L)..." }, { "切り取り", "切り取り(&T)" }, { "コピー", "コピー(&C)" }, { "貼り付け", "貼り付け(&P)" },
                { "行の挿入", "行の挿入" }, { "行の削除", "行の削除" }, { "行のコピー", "行のコピー" }, { "行の貼付け", "行の貼付け" },
                { "上へ移動", "上へ移動" }, { "下へ移動", "下へ移動" },
                { "列の挿入", "列の挿入" }, { "列の削除", "列の削除" }, { "列のコピー", "列のコピー" }, { "列の貼付け", "列の貼付け" },
                { "左へ移動", "左へ移動" }, { "右へ移動", "右へ移動" },
                { "再計算", "再計算(&C)" }, { "表示状態のリセット", "表示状態のリセット(&R)" }, { "帳票メニューの設定", "帳票メニューの設定(&M)..." },
            };
            // Each row holds a key and then a caption. The key is what ToolClick, MenuEnableSetSub
            // and the context menu use, and the & in the caption marks the access key.
            for (int i = 0; i < buttons.GetLength(0); i++)
            {
                AddTool(new ButtonTool(buttons[i, 0]), buttons[i, 1]);
            }
            AddTool(new StateButtonTool("上書き"), "上書き(&I)");
            AddTool(new PopupMenuTool("ファイル"), "ファイル(&F)");
            AddTool(new PopupMenuTool("編集"), "編集(&E)");
            AddTool(new PopupMenuTool("行の編集"), "行の編集(&R)");
            AddTool(new PopupMenuTool("列の編集"), "列の編集(&M)");
            AddTool(new PopupMenuTool("ツール"), "ツール(&T)");
            // Tools returns the shared root tool, so shortcut, visibility and tooltip settings
            // apply to every instance placed later.
            Tools("新規作成").SharedProps.Shortcut = Keys.Control | Keys.N;
            Tools("開く").SharedProps.Shortcut = Keys.Control | Keys.O;
            Tools("保存").SharedProps.Shortcut = Keys.Control | Keys.S;
            Tools("印刷プレビュー").SharedProps.Shortcut = Keys.Control | Keys.P;
            Tools("再計算").SharedProps.Shortcut = Keys.F9;
            // 再計算 starts hidden, and MenuVisibleSet can show it.
            Tools("再計算").SharedProps.Visible = false;
            Tools("再計算").SharedProps.ToolTipText = "入力した内容で再計算します";

            // A leading | starts a new group; for example, |保存 draws a separator between 最近開いたデータ
            // and 保存.
            AddInstances(Popup("ファイル"), "新規作成", "開く", "最近開いたデータ", "|保存", "別名で保存する", "データを閉じる",
                "|データ変換", "修正申告データ作成", "テキストファイルの出力", "|印刷プレビュー", "印字設定", "OCR印刷", "あて名印刷", "|閉じる");
            AddInstances(Popup("行の編集"), "行の挿入", "行の削除", "行のコピー", "行の貼付け", "|上へ移動", "下へ移動");
            AddInstances(Popup("列の編集"), "列の挿入", "列の削除", "列のコピー", "列の貼付け", "|左へ移動", "右へ移動");
            // 行の編集 and 列の編集 are popups themselves, so the Edit menu shows them as submenus.
            AddInstances(Popup("編集"), "上書き", "|項目の編集", "|切り取り", "コピー", "貼り付け", "|行の編集", "列の編集");
            AddInstances(Popup("ツール"), "再計算", "|表示状態のリセット", "帳票メニューの設定");

            // AddToolPopup looks this toolbar up by the MainMenu key, so the key must stay the
            // same.
            UltraToolbar main = ultraToolbarsManager1.Toolbars.AddToolbar("MainMenu");
            main.IsMainMenuBar = true;
            main.ShowInToolbarList = false;
            AddInstances(main.Tools, "ファイル", "編集", "ツール");
            UltraToolbar standard = ultraToolbarsManager1.Toolbars.AddToolbar("標準");
            standard.DockedRow = 1;
            AddInstances(standard.Tools, "新規作成", "開く", "保存", "|印刷プレビュー", "|再計算");
            UltraToolbar retu = ultraToolbarsManager1.Toolbars.AddToolbar("Retu_Edit_ToolBar");
            retu.Text = "列の編集";
            retu.DockedRow = 4;
            AddInstances(retu.Tools, "列の挿入", "列の削除", "列のコピー", "列の貼付け", "|左へ移動", "右へ移動");
            ultraToolbarsManager1.ToolClick += new ToolClickEventHandler(ToolClickBase);

            // コンテキストメニュー（項目名はツールキー。MenuEnableSetSub がツールと一緒に切り替える）
            foreach (string key in new string[] { "項目の編集", "|切り取り", "コピー", "貼り付け", "|行の挿入" })
            {
                // Each item's Name is the tool key, so MenuEnableSetSub and MenuVisibleSet can
                // find it with Items.Find, and its text is copied from the tool's caption at build
                // time.
                string k = key.TrimStart('|');
                if (key.StartsWith("|")) contextMenuStrip1.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem item = new ToolStripMenuItem(Tools(k).SharedProps.Caption);
                item.Name = k;
                // The click passes the shared tool to ToolClickBase, so the context menu runs
                // exactly the same path as a toolbar click. k is a new variable on each pass, so
                // each handler keeps its own key.
                item.Click += delegate { ToolClickBase(this, new ToolClickEventArgs(Tools(k), null)); };
                contextMenuStrip1.Items.Add(item);
            }

            ultraDockManager1 = new UltraDockManager(baseComponents);
            ultraDockManager1.HostControl = this;
            ultraTabbedMdiManager1 = new UltraTabbedMdiManager(baseComponents);
            ultraTabbedMdiManager1.MdiParent = this;

            // Switching the active child refreshes the title and the information bar.
            MdiChildActivate += delegate { JohoBarChange(this, EventArgs.Empty); };
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>ツールを表示名付きで管理に加える</summary>
        protected void AddTool(ToolBase tool_, string caption_)
        {
            tool_.SharedProps.Caption = caption_;
            ultraToolbarsManager1.Tools.Add(tool_);
        }

        private ToolBase Tools(string key_)
        {
            // Returns the shared root tool for the key; the public helpers check Exists before
            // calling this.
            return ultraToolbarsManager1.Tools[key_];
        }

        private ToolsCollection Popup(string key_)
        {
            // The cast requires the key to name a PopupMenuTool.
            return ((PopupMenuTool)Tools(key_)).Tools;
        }

        /// <summary>ツールのインスタンスを並べる。"|" で始まるキーは区切り線のあと。</summary>
        protected void AddInstances(ToolsCollection tools_, params string[] keys_)
        {
            foreach (string key in keys_)
            {
                // AddTool on a collection places an instance of the root tool with that key, so
                // the caption and the enabled state are shared with the other instances.
                ToolBase t = tools_.AddTool(key.TrimStart('|'));
                if (key.StartsWith("|")) t.InstanceProps.IsFirstInGroup = true;
            }
        }

        /// <summary>ツールのインスタンスを index_ の位置に差し込む（後ろのインスタンスは区切り線ごと並べ直す）</summary>
        protected ToolBase InsertTool(ToolsCollection tools_, int index_, string key_)
        {
            // The index is clamped to the range 0 to Count, so index 9 in a five-tool collection
            // appends at the end. Tools from the index onward are removed, the new tool is
            // appended, and the removed ones are appended again behind it.
            index_ = Math.Max(0, Math.Min(index_, tools_.Count));
            ToolBase[] after = new ToolBase[tools_.Count - index_];
            for (int i = 0; i < after.Length; i++) after[i] = tools_[index_ + i];
            foreach (ToolBase t in after) tools_.Remove(t);
            ToolBase inserted = tools_.AddTool(key_);
            foreach (ToolBase t in after)
            {
                // Only IsFirstInGroup is copied onto each re-added instance.
                tools_.AddTool(t.Key).InstanceProps.IsFirstInGroup = t.InstanceProps.IsFirstInGroup;
            }
            return inserted;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && baseComponents != null) baseComponents.Dispose();
            base.Dispose(disposing);
        }

        #region メニュー操作
        /// <summary>ツール（とコンテキストメニューの同じ名前の項目）の有効・無効</summary>
        public void MenuEnableSetSub(string key_, bool enable_)
        {
            // Keys missing from the toolbar manager are ignored, and only the top level of the
            // context menu is searched.
            if (ultraToolbarsManager1.Tools.Exists(key_)) Tools(key_).SharedProps.Enabled = enable_;
            foreach (ToolStripItem item in contextMenuStrip1.Items.Find(key_, false)) item.Enabled = enable_;
        }

        /// <summary>ツール（とコンテキストメニューの同じ名前の項目）の表示・非表示。プログラムが持たないキーは何もしない。</summary>
        public void MenuVisibleSet(string key_, bool visible_)
        {
            if (ultraToolbarsManager1.Tools.Exists(key_)) Tools(key_).SharedProps.Visible = visible_;
            foreach (ToolStripItem item in contextMenuStrip1.Items.Find(key_, false)) item.Visible = visible_;
        }

        /// <summary>メインメニューの index_ 番目にポップアップを置く（既にあれば表示名と表示だけ変える）</summary>
        public PopupMenuTool AddToolPopup(int index_, string key_, string caption_, bool visible_)
        {
            // An existing popup keeps its tools; only its caption and visibility are updated. It
            // is inserted into the main menu only when it is not there yet, so repeated calls
            // don't duplicate it.
            if (!ultraToolbarsManager1.Tools.Exists(key_))
            {
                AddTool(new PopupMenuTool(key_), caption_);
            }
            PopupMenuTool popup = (PopupMenuTool)Tools(key_);
            popup.SharedProps.Caption = caption_;
            popup.SharedProps.Visible = visible_;
            ToolsCollection main = ultraToolbarsManager1.Toolbars["MainMenu"].Tools;
            if (!main.Exists(key_)) InsertTool(main, index_, key_);
            return popup;
        }

        /// <summary>キーのツール（なければ null）</summary>
        public ToolBase GetTool(string key_)
        {
            return ultraToolbarsManager1.Tools.Exists(key_) ? Tools(key_) : null;
        }

        /// <summary>ツールが表示され有効で、画面 formName_ が開いているか（処理選択のツールをその画面で使えるか）</summary>
        public bool GetProcessSelectToolEnable(string key_, string formName_)
        {
            ToolBase t = GetTool(key_);
            return t != null && t.SharedProps.Visible && t.SharedProps.Enabled && IsMdiChildExistence(formName_);
        }

        /// <summary>上書きモードか</summary>
        public bool IsOverWriteState()
        {
            return FormMDIBase.IsOverWrite;
        }
        #endregion

        #region 子画面
        private Form FindChild(string name_)
        {
            foreach (Form f in MdiChildren)
            {
                // Children are matched by Name and disposed ones are skipped; if several share a
                // name, the first in MdiChildren wins.
                if (f.Name == name_ && !f.IsDisposed) return f;
            }
            return null;
        }

        public bool IsMdiChildExistence(string name_)
        {
            return FindChild(name_) != null;
        }

        public void ActivateMdi(string name_)
        {
            Form f = FindChild(name_);
            if (f != null) f.Activate();
        }

        /// <summary>画面 id_kubun_ が開いていれば（表示名が空なら text_ にして）前に出す。開いていれば true。</summary>
        public bool MakeMdiChild(string id_, string kubun_, string text_)
        {
            // Child names join id_ and kubun_ with an underscore; for example, 01 and A give 01_A.
            Form f = FindChild(id_ + "_" + kubun_);
            if (f == null) return false;
            if (string.IsNullOrEmpty(f.Text)) f.Text = text_;
            f.Activate();
            return true;
        }

        /// <summary>画面を閉じる（離脱の確認はしない：データが変わって依存する画面を閉じるためのもの）</summary>
        public void ChildFormClose(string name_)
        {
            Form f;
            // Each Dispose takes the child out of MdiChildren, so the loop repeats until no child
            // with that name is left, which also closes duplicates.
            while ((f = FindChild(name_)) != null)
            {
                f.Dispose();
            }
        }

        /// <summary>開いているすべての画面をデータから作り直して表示する</summary>
        public void RedrawMDIChildren()
        {
            foreach (Form f in MdiChildren)
            {
                // Only FormMDIBase children are rebuilt, and other forms are left as they are.
                FormMDIBase m = f as FormMDIBase;
                if (m != null && !m.IsDisposed)
                {
                    m.DBReDraw();
                    m.ReDraw();
                }
            }
        }

        /// <summary>すべての画面を閉じる。すべて閉じたら true。</summary>
        public virtual bool CloseMdiChild()
        {
            // MdiChildren is an array taken before the loop, so closing children does not disturb
            // the loop. A child that cancels its own closing stays open and makes the result
            // false.
            foreach (Form f in MdiChildren)
            {
                f.Close();
            }
            return MdiChildren.Length == 0;
        }

        private FormMDIBase ActiveChild
        {
            // Null when no child is active or the active child is not a FormMDIBase.
            get { return ActiveMdiChild as FormMDIBase; }
        }

        /// <summary>入力中のセルの値をデータへ書き込む</summary>
        protected void CommitActiveEditor()
        {
            // Nothing is committed when the active child has no row.
            if (ActiveChild != null && ActiveChild.Row != null) ActiveChild.Row.CommitEditor();
        }
        #endregion
    }
}
