using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;

namespace Hand.Fendevio.Sozok26
{
    public partial class FormMain : FormMainBase
    {
        #region コンポーネント
        private System.ComponentModel.IContainer components;
        private UltraTree ultraTreeTyohyoMenu;
        private FormDebug.DebugLogForm debugForm;
        private MessageManager messageManagerKobetu;
        /// <summary>帳票（画面）の一覧：Data/FormList.xml（ID, KUBUN, TEXT, VISIBLE）</summary>
        private DataTable formList;

        /// <summary>画面のポップアップ（キー＝表示名）と区分。TopMenuInit が置き、SetMenuList が画面を並べる。</summary>
        private static readonly string[,] MenuPopups =
        {
            { "KIHON", "基本情報" }, { "HYOKA", "評価明細書" }, { "SHINK", "相続税申告書" },
            { "OTHER", "その他相続税の帳票" }, { "ZOUYO", "贈与税" }, { "DENSHI", "電子申告" },
        };
        #endregion

        public FormMain() : base(new DenshiMaster.DBD())
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();
            ProgramTitle = "相続税・贈与税 申告書作成";
            Text = ProgramTitle;
            Name = "FormMain";
            KeyPreview = true;

            messageManagerKobetu = new MessageManager("相続税");
            _dataManager.MessageManKobetu = messageManagerKobetu;
            _dataManager.Calculate += new CalculateEventHandler(CalculateMain.Calculate);
            debugForm = new FormDebug.DebugLogForm();
            components.Add(debugForm);

            formList = new DataTable("FormList");
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("Data", "FormList.xml"));
            if (File.Exists(path)) formList.ReadXml(path);

            // 相続税個別処理（T: ツールバー、M: メニュー）とレコード選択のツール
            string[,] tools =
            {
                { "Tデータ受入", "データ受入(&T)" }, { "Mデータ受入", "データ受入(&T)" },
                { "Tテキスト出力", "テキスト出力(&X)" }, { "Mテキスト出力", "テキスト出力(&X)" },
                { "Tデータ一覧", "データ一覧" }, { "Mデータ一覧", "データ一覧(&I)" },
                { "T最初", "最初" }, { "M最初", "最初(&K)" }, { "T前へ", "前へ" }, { "M前へ", "前へ(&L)" },
                { "T次へ", "次へ" }, { "M次へ", "次へ(&M)" }, { "T最後", "最後" }, { "M最後", "最後(&R)" },
                { "OCR印刷（相続税）", "OCR印刷（相続税）" }, { "OCR印刷（贈与税）", "OCR印刷（贈与税）" },
                { "遺産分割協議書印刷", "遺産分割協議書印刷" },
            };
            for (int i = 0; i < tools.GetLength(0); i++)
            {
                AddTool(new ButtonTool(tools[i, 0]), tools[i, 1]);
            }
            AddTool(new PopupMenuTool("Mデータ処理"), "相続税個別処理(&E)");
            AddTool(new PopupMenuTool("Mデータ選択"), "レコード選択(&S)");
            GetTool("Mデータ一覧").SharedProps.Shortcut = Keys.Control | Keys.I;
            GetTool("M最初").SharedProps.Shortcut = Keys.Control | Keys.K;
            GetTool("M前へ").SharedProps.Shortcut = Keys.Control | Keys.L;
            GetTool("M次へ").SharedProps.Shortcut = Keys.Control | Keys.M;
            GetTool("M最後").SharedProps.Shortcut = Keys.Control | Keys.R;
            AddInstances(((PopupMenuTool)GetTool("Mデータ処理")).Tools, "Mデータ受入", "Mテキスト出力");
            AddInstances(((PopupMenuTool)GetTool("Mデータ選択")).Tools, "Mデータ一覧", "|M最初", "M前へ", "M次へ", "M最後");
            AddInstances(((PopupMenuTool)GetTool("編集")).Tools, "|Mデータ処理", "Mデータ選択");

            // ファイルメニューの印刷の並び（終了の前）に置く
            ToolsCollection file = ((PopupMenuTool)GetTool("ファイル")).Tools;
            int exit = 0;
            while (exit < file.Count && file[exit].Key != "閉じる") exit++;
            InsertTool(file, exit, "遺産分割協議書印刷");
            InsertTool(file, exit, "OCR印刷（贈与税）");
            InsertTool(file, exit, "OCR印刷（相続税）");

            // TopMenuInit が初回にツールバーリストへ加えて表示する
            UltraToolbar kobetu = Toolbars.Toolbars.AddToolbar("相続税個別処理ツールバー");
            kobetu.Text = "相続税個別処理";
            AddInstances(kobetu.Tools, "Tデータ受入", "Tテキスト出力");
            UltraToolbar record = Toolbars.Toolbars.AddToolbar("レコード選択ツールバー");
            record.Text = "レコード選択";
            AddInstances(record.Tools, "Tデータ一覧", "|T最初", "T前へ", "T次へ", "T最後");
            foreach (UltraToolbar t in new UltraToolbar[] { kobetu, record })
            {
                t.Visible = false;
                t.ShowInToolbarList = false;
            }

            // 帳票メニューのツリー（左のペイン）
            ultraTreeTyohyoMenu = new UltraTree();
            ultraTreeTyohyoMenu.Name = "ultraTreeTyohyoMenu";
            ultraTreeTyohyoMenu.Text = "帳票メニュー";
            ultraTreeTyohyoMenu.HideSelection = false;
            for (int i = 0; i < MenuPopups.GetLength(0); i++)
            {
                ultraTreeTyohyoMenu.Nodes.Add(MenuPopups[i, 1], MenuPopups[i, 1]);
            }
            ultraTreeTyohyoMenu.BeforeSelect += new BeforeSelectEventHandler(ultraTreeTyohyoMenu_BeforeSelect);
            ultraTreeTyohyoMenu.NodeMouseClick += new TreeNodeMouseClickEventHandler(ultraTreeTyohyoMenu_NodeMouseClick);
            ultraTreeTyohyoMenu.AfterSelect += new TreeViewEventHandler(ultraTreeTyohyoMenu_AfterSelect);
            ultraTreeTyohyoMenu.KeyDown += new KeyEventHandler(ultraTreeTyohyoMenu_KeyDown);
            ultraDockManager1.DockControls(new Control[] { ultraTreeTyohyoMenu }, DockedLocation.DockedLeft);

            MdiChildActivate += new EventHandler(FormMain_MdiChildActivate);
            ultraDockManager1.BeforeNavigatorDisplayed += new BeforeNavigatorDisplayedEventHandler(ultraDockManager1_BeforeNavigatorDisplayed);
            ultraTabbedMdiManager1.TabActivated += new Infragistics.Win.UltraWinTabbedMdi.MdiTabEventHandler(ultraTabbedMdiManager1_TabActivated);
            ultraTabbedMdiManager1.TabSelecting += new Infragistics.Win.UltraWinTabbedMdi.CancelableMdiTabEventHandler(ultraTabbedMdiManager1_TabSelecting);
            ultraTabbedMdiManager1.InitializeTabGroup += new Infragistics.Win.UltraWinTabbedMdi.MdiTabGroupEventHandler(ultraTabbedMdiManager1_InitializeTabGroup);
            ultraTabbedMdiManager1.TabMoving += new Infragistics.Win.UltraWinTabbedMdi.MdiTabMovingEventHandler(ultraTabbedMdiManager1_TabMoving);
            ultraTabbedMdiManager1.TabMoved += new Infragistics.Win.UltraWinTabbedMdi.MdiTabEventHandler(ultraTabbedMdiManager1_TabMoved);
            ResumeLayout(false);
        }

        /// <summary>起動：メニューを組み立てる</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            TopMenuInit();
            ToolBarInitialize();
            for (int i = 0; i < MenuPopups.GetLength(0); i++)
            {
                SetMenuList(MenuPopups[i, 0], MenuPopups[i, 1]);
            }
            MenuEnableSet();
            JohoBarChange(this, EventArgs.Empty);
        }

        /// <summary>起動：最初の画面（新規作成かデータを開くか）を出す</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            OpeningPageShow();
        }
    }
}
