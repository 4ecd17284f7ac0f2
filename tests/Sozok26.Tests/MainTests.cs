/*
 * Drives the real FormMain through its message loop: starting it, picking a button in the opening
 * dialog, choosing menu items, opening and closing screens, and running recalculation. Each test
 * replaces MessageManager.Responder so messages are answered without a user. MenuItem and
 * ClickMenu find items by their exact text, and ClickMenu asserts an item is enabled before
 * clicking it. Start registers a handler for FormOpening through WhenOpen, shows the main form and
 * pumps events until that handler has pressed its button; WhenOpen and DataOf come from the
 * statically imported Ui helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;
using Xunit;
using static Sozok26.Tests.Ui;

namespace Sozok26.Tests
{
    /// <summary>メイン画面：起動、新規作成、画面を開く、再計算</summary>
    public class MainTests
    {
        /// <summary>
        /// Searches only the given collection, not nested drop-downs. Text must match exactly,
        /// mnemonic ampersand included. Returns null when nothing matches.
        /// </summary>
        private static ToolStripMenuItem MenuItem(ToolStripItemCollection items_, string text_)
        {
            foreach (ToolStripItem i in items_)
            {
                if (i is ToolStripMenuItem && i.Text == text_) return (ToolStripMenuItem)i;
            }
            return null;
        }

        /// <summary>メニューバーの popup_ の item_ を押す（ツールの ToolClick を通る）</summary>
        private static void ClickMenu(FormMain main_, string popup_, string item_)
        {
            ToolStripMenuItem p = MenuItem(main_.MainMenuStrip.Items, popup_);
            Assert.NotNull(p);
            ToolStripMenuItem i = MenuItem(p.DropDownItems, item_);
            Assert.NotNull(i);
            // PerformClick does nothing on a disabled item, so this assertion fails with the
            // item's name instead.
            Assert.True(i.Enabled, item_ + " is disabled");
            i.PerformClick();
        }

        /// <summary>
        /// Pumps the message loop in 10 ms steps until the condition holds or 10 seconds pass, and
        /// on timeout it returns without failing.
        /// </summary>
        private static void PumpUntil(Func<bool> done_)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done_() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>メイン画面を出し、最初の画面でボタン choice_ を押す</summary>
        private static void Start(FormMain main_, string choice_, Action<FormOpening> check_)
        {
            // The flag is set inside the dialog handler, and PumpUntil waits on it.
            bool chosen = false;
            using (WhenOpen<FormOpening>(d =>
            {
                if (check_ != null) check_(d);
                // Buttons are searched one level down, inside the dialog's direct child
                // containers, not on the dialog itself.
                foreach (Control c in d.Controls)
                    foreach (Control b in c.Controls)
                        if (b is Button && b.Text == choice_) ((Button)b).PerformClick();
                chosen = true;
            }))
            {
                // The handler stays registered only inside this using block, while Show brings up
                // the dialog and the pump waits for the click.
                main_.Show();
                PumpUntil(() => chosen);
                // One more DoEvents lets the work started by the click run after the flag is set.
                Application.DoEvents();
            }
        }

        [Fact]
        public void StartShowsMenusAndOpeningChoiceAndNewReturnOpensScreensFromTheMenu()
        {
            // Every message is answered No, so no dialog blocks the test.
            MessageManager.Responder = (code, text, type) => "No";
            using (FormMain main = new FormMain())
            {
                List<string> seen = new List<string>();
                bool openingShown = false, enabledBefore = true;
                // The check runs while the opening dialog is up, capturing the menu bar before any
                // data exists.
                Start(main, "新規作成", d =>
                {
                    openingShown = true;
                    foreach (ToolStripItem i in main.MainMenuStrip.Items) seen.Add(i.Text);
                    // データがないうちは画面のメニューは使えない
                    enabledBefore = MenuItem(main.MainMenuStrip.Items, "(&1)基本情報").Enabled;
                });
                Assert.True(openingShown);
                Assert.False(enabledBefore);
                Assert.Equal(new[] { "ファイル(&F)", "編集(&E)", "(&1)基本情報", "(&2)評価明細書", "(&3)相続税申告書",
                    "(&4)その他相続税の帳票", "(&5)贈与税", "(&6)電子申告", "ツール(&T)" }, seen.ToArray());
                // Toolbars are looked up by key: after new data, the two work toolbars are shown
                // and Retu_Edit_ToolBar is not.
                Assert.True(main.Toolbars.Toolbars["相続税個別処理ツールバー"].Visible);
                Assert.True(main.Toolbars.Toolbars["レコード選択ツールバー"].Visible);
                Assert.False(main.Toolbars.Toolbars["Retu_Edit_ToolBar"].Visible);
                Assert.True(main.IsDataOpen);
                Assert.Equal("確定", DataOf(main)["X_SHINKOKUKUBUN"].S);
                // New data has no file yet, so the title ends with （新規データ）.
                Assert.EndsWith("（新規データ）", main.Text);

                // 基本情報 → 基本情報入力 は Table_HKIHON を KKIHON_KIHON として開く
                Assert.True(MenuItem(main.MainMenuStrip.Items, "(&1)基本情報").Enabled);
                ClickMenu(main, "(&1)基本情報", "基本情報入力");
                Assert.IsType<Table_HKIHON>(main.ActiveMdiChild);
                Assert.Equal("KKIHON_KIHON", main.ActiveMdiChild.Name);
                // もう一度選ぶと同じ画面を前に出すだけ
                ClickMenu(main, "(&1)基本情報", "基本情報入力");
                Assert.Single(main.MdiChildren);

                // データを閉じると画面も閉じ、画面のメニューは使えなくなる
                ClickMenu(main, "ファイル(&F)", "データを閉じる(&C)");
                Assert.Empty(main.MdiChildren);
                Assert.False(main.IsDataOpen);
                Assert.False(MenuItem(main.MainMenuStrip.Items, "(&1)基本情報").Enabled);
                main.Close();
            }
        }

        [Fact]
        public void NewReturnFromTheFileMenuWritesTheDefaults()
        {
            MessageManager.Responder = (code, text, type) => "No";
            using (FormMain main = new FormMain())
            {
                // Cancelling leaves no data open, but DataOf still returns a DataManager whose
                // items can be written.
                Start(main, "キャンセル", null);
                Assert.False(main.IsDataOpen);
                DataManager dm = DataOf(main);
                // These ESS writes leave values behind that new data must overwrite. Unlike a
                // DefaultValueSetProc call alone, which keeps a non-empty KKIHON_T_1_1_2, new
                // creation resets it to 2.
                dm["KKIHON_T_1_1_2"].ESS = "9";
                dm["X_SHINKOKUKUBUN"].ESS = "修正";
                ClickMenu(main, "ファイル(&F)", "新規作成(&N)");
                Assert.True(main.IsDataOpen);
                // 新しいデータの既定値（KKIHON_KIHON が帳票一覧で表示）
                Assert.Equal("確定", dm["X_SHINKOKUKUBUN"].S);
                Assert.Equal("1", dm["X_SHINKOKUKBNkubunCD"].S);
                Assert.Equal("2", dm["KKIHON_T_1_1_2"].S);
                Assert.Equal("0", dm["KKIHON_T_1_1_3"].S);
                Assert.Equal("true", dm["SFORM_T_0_S08200"].S);
                Assert.Equal(DataStatusType.New.ToString(), dm["X_STATUS"].S);
                Assert.Equal("0", dm["X_ZEIRISHIKBN"].S);
                // The defaults are written without setting Modified, and an unsaved return has an
                // empty FilePath.
                Assert.False(dm.Modified);
                Assert.Equal(string.Empty, dm.FilePath);
                main.Close();
            }
        }

        [Fact]
        public void DefaultsGoOnlyToFormsThatBecomeVisible()
        {
            // FormList rows name a form by ID and carry a VISIBLE flag. old is the same list with
            // S02000 hidden, so S02000 is the only form that becomes visible.
            DataTable list = new DataTable("FormList");
            list.Columns.Add("ID");
            list.Columns.Add("KUBUN");
            list.Columns.Add("TEXT");
            list.Columns.Add("VISIBLE", typeof(bool));
            list.Rows.Add("KKIHON", "KIHON", "基本情報入力", true);
            list.Rows.Add("S02000", "SHINK", "第2表", true);
            DataTable old = list.Copy();
            old.Rows[1]["VISIBLE"] = false;

            DataManager dm = new DataManager(new DenshiMaster.DBD());
            dm["KKIHON_T_1_1_2"].ESS = "3";
            FormMain.DefaultValueSetProc(dm, list, old, true);
            // KKIHON は前から表示：その既定値は入れない。S02000 は新しく表示：入れる。
            Assert.Equal(string.Empty, dm["X_SHINKOKUKUBUN"].S);
            Assert.Equal("5000", dm["S02000_T_1_2_1"].S);
            Assert.Equal("1000", dm["S02000_T_1_2_2"].S);
            Assert.Equal("0", dm["X_ZEIRISHIKBN"].S);

            // With null as the old list, every visible form counts as newly shown, so KKIHON
            // defaults go in as well, except where an item already holds a value.
            FormMain.DefaultValueSetProc(dm, list, null, true);
            // 空でない KKIHON_T_1_1_2 は残す
            Assert.Equal("3", dm["KKIHON_T_1_1_2"].S);
            Assert.Equal("確定", dm["X_SHINKOKUKUBUN"].S);
        }

        [Fact]
        public void RecalculationRunsOnlyForListedGroupAndTableAndResetsTheGroup()
        {
            MessageManager.Responder = (code, text, type) => "OK";
            using (FormMain main = new FormMain())
            {
                DataManager dm = DataOf(main);
                int runs = 0;
                bool all = false;
                dm.Calculate += (d, e) => { runs++; all = e.IsAll; };
                // Each case gives a group, a table name and the expected number of Calculate runs.
                // A table runs only with its own group; crossed pairs and group 6 run nothing.
                object[,] cases =
                {
                    { 3, "SZAIRI", 1 }, { 1, "KSOZK1", 1 }, { 2, "S10000", 1 }, { 4, "KTOKUT", 1 }, { 5, "HTOTI1", 1 },
                    { 3, "KSOZK1", 0 }, { 1, "S09000", 0 }, { 5, "SZAIRI", 0 }, { 6, "SZAIRI", 0 },
                };
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    runs = 0;
                    // The button is shown before each call, because RecalculationProc acts only
                    // while it is visible.
                    main.Is再計算ボタンVisible = true;
                    CalculateMain.IsCalculateGroup = (int)cases[i, 0];
                    CalculateMain.IsCalculateDBName = (string)cases[i, 1];
                    CalculateMain.IsEditDeleteHantei = true;
                    // Whether or not anything runs, each call resets the group, the edit-delete
                    // flag and the button.
                    main.RecalculationProc(false);
                    Assert.True((int)cases[i, 2] == runs, cases[i, 0] + "/" + cases[i, 1]);
                    Assert.Equal(0, CalculateMain.IsCalculateGroup);
                    Assert.False(CalculateMain.IsEditDeleteHantei);
                    Assert.False(main.Is再計算ボタンVisible);
                }
                // The last run made was a full calculation.
                Assert.True(all);

                // 再計算ボタンが出ていなければ何もしない（グループも残る）
                runs = 0;
                CalculateMain.IsCalculateGroup = 3;
                CalculateMain.IsCalculateDBName = "SZAIRI";
                // The last case hid the button, so this call does nothing and the group set above
                // survives.
                main.RecalculationProc();
                Assert.Equal(0, runs);
                Assert.Equal(3, CalculateMain.IsCalculateGroup);

                // 編集がグループを付けるとボタンが出て、再計算ツールで計算する
                main.DBRowEdit_Recalculation("S12000");
                Assert.True(main.Is再計算ボタンVisible);
                Assert.Equal("S12000", CalculateMain.IsCalculateDBName);
                main.Toolbars.Tools["再計算"].SharedProps.Enabled = true;
                // The tool click handler is private, so it is invoked through reflection with a
                // click event for the 再計算 tool, which is enabled just before.
                typeof(FormMain).GetMethod("ultraToolbarsManager1_ToolClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(main, new object[] { main, new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(main.Toolbars.Tools["再計算"], null) });
                Assert.Equal(1, runs);
                Assert.Equal(0, CalculateMain.IsCalculateGroup);
                // CalculateMain's group is static, so it is put back to 0 for other tests.
                CalculateMain.IsCalculateGroup = 0;
            }
        }

        [Fact]
        public void ClosingAllScreensStopsAtAScreenThatFailsItsLeaveCheck()
        {
            List<string> shown = new List<string>();
            // Every message code is recorded and answered No.
            MessageManager.Responder = (code, text, type) => { shown.Add(code); return "No"; };
            using (FormMain main = new FormMain())
            {
                Start(main, "新規作成", null);
                // An empty HKIHON1 row gives the grid a first row to edit.
                DataOf(main).T.Tables["HKIHON1"].Rows.Add(DataOf(main).T.Tables["HKIHON1"].NewRow());
                ClickMenu(main, "(&1)基本情報", "基本情報入力");
                DataGridView grid = ((FormMDIBaseSozok)main.ActiveMdiChild).ultraGrid1;
                foreach (string text in new[] { "abc", "7" })
                {
                    // C1 is typed into the grid's editing control, so the text is still
                    // uncommitted when CloseMdiChild runs.
                    grid.CurrentCell = grid.Rows[0].Cells["C1"];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = text;
                    // 数値の列に文字の画面は閉じずに SOZOKI050 を出し、直せばすべて閉じる
                    Assert.Equal(text == "7", main.CloseMdiChild());
                    Assert.Equal(text == "7" ? 0 : 1, main.MdiChildren.Length);
                }
                Assert.Contains("SOZOKI050", shown);
                main.Close();
            }
        }
    }
}
