/*
 * Drives the real main window through its UI. Start opens FormMain, answers the opening dialog
 * with 新規作成 and waits for the record tools to be enabled, with MessageManager prompts routed to a
 * recorder that answers No. Each test fills the main window's data manager directly, reached by
 * reflection through DataOf. It then presses tools by invoking the private toolbar click handler
 * and reads the active MDI child's grid. Modal list dialogs are answered by WhenOpen timers, so
 * everything runs on the UI thread with Application.DoEvents between steps. The tests check record
 * navigation, grid edits written back to rows, leave checks and their message codes, saving,
 * tabbed and keyless screens, the S11F21 footer, and rows added with the down key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;
using Hand.Fendevio.Sozok26.FormSelect;
using Infragistics.Win.UltraWinToolbars;
using Xunit;
using static Sozok26.Tests.Ui;

namespace Sozok26.Tests
{
    /// <summary>画面：起動した FormMain で新規作成し、メニューのツールから開いて、記録を移動する</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Codes of the messages raised through MessageManager since the last Start. The
        /// leave-check tests assert on it and may clear it between steps.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>起動し、はじめの画面で「新規作成」を選ぶ</summary>
        private FormMain Start()
        {
            messages.Clear();
            // Answering No to every prompt keeps message boxes from blocking, while the recorded
            // codes let tests check which messages appeared.
            MessageManager.Responder = (code, text, type) => { messages.Add(code); return "No"; };
            FormMain main = new FormMain();
            // The watcher is armed before Show, so it is already ticking when the opening dialog
            // appears. Disposing it at the end of the using stops it.
            using (WhenOpen<FormOpening>(f => Find(f, "新規作成").PerformClick()))
            {
                main.Show();
                // Pumps messages for up to two seconds until KSOZK1_KIHON is enabled, which the
                // tests use as the sign that the new data is ready. If it never becomes enabled,
                // the test goes on and later assertions fail.
                DateTime until = DateTime.Now.AddSeconds(2);
                while (DateTime.Now < until && !main.GetTool("KSOZK1_KIHON").SharedProps.Enabled) Application.DoEvents();
            }
            return main;
        }

        /// <summary>メニュー・ツールバーのツールを押す（一覧が開けば先頭の行で OK）</summary>
        private static void Click(FormMain main_, string key_)
        {
            using (WhenOpen<FormListBase>(d => Find(d, "OK").PerformClick()))
            {
                typeof(FormMain).GetMethod("ultraToolbarsManager1_ToolClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(main_, new object[] { null, new ToolClickEventArgs(main_.GetTool(key_), null) });
            }
            // Lets work queued during the click run before the caller asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Returns the DataRow bound to each grid row and skips the new-row placeholder, so
        /// assertions read table data rather than cell text.
        /// </summary>
        private static List<DataRow> GridRows(FormMDIBaseSozok f_)
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataGridViewRow r in f_.ultraGrid1.Rows)
            {
                if (!r.IsNewRow) rows.Add(((DataRowView)r.DataBoundItem).Row);
            }
            return rows;
        }

        [Theory]
        [InlineData("KSOZK1_KIHON", "KSOZK11", "C2")]
        [InlineData("KZYUZO_KIHON", "KZYUZO1", "C2")]
        [InlineData("KZTPS1_KIHON", "KZTPS11", "C2")]
        [InlineData("HTOTI1_HYOKA", "HTOTI11", "C1")]
        [InlineData("HHZ000_HYOKA", "HHZ0001", "C1")]
        [InlineData("Z00000_ZOUYO", "Z000001", "C2")]
        [InlineData("KSB010_ZOUYO", "KSB0101", "C2")]
        public void RecordScreenShowsTheChosenKeyAndStepsToTheNextRecord(string tool_, string table_, string key_)
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                // The key column is C1 or C2, and the other of the two is set to 1.
                string other = key_ == "C1" ? "C2" : "C1";
                for (int k = 1; k <= 2; k++)
                {
                    // For tables other than KSOZK11, persons 1 and 2 are also added to KSOZK11 so
                    // both keys exist there.
                    if (table_ != "KSOZK11") Add(dm.T.Tables["KSOZK11"], "VIEWIDX", k, "C1", 1, "C2", k);
                    // VIEWIDX 2 and 4 give keys 1 and 2 one row each. The row below with VIEWIDX 5
                    // gives key 1 a second row.
                    Add(dm.T.Tables[table_], "VIEWIDX", 2 * k, key_, k, other, 1, "C3", "記録" + k);
                }
                Add(dm.T.Tables[table_], "VIEWIDX", 5, key_, 1, other, 1, "C3", "記録1の2行目");

                Click(main, tool_);
                FormMDIBaseSozok screen = Assert.IsAssignableFrom<FormMDIBaseSozok>(main.ActiveMdiChild);
                Assert.Equal(tool_, screen.Name);
                // Key 1 shows both of its rows, in this order.
                Assert.Equal(new object[] { "記録1", "記録1の2行目" }, GridRows(screen).ConvertAll(r => r["C3"]).ToArray());
                // With two keys, the first record can step forward but not back.
                Assert.True(main.GetTool("T次へ").SharedProps.Enabled);
                Assert.False(main.GetTool("T前へ").SharedProps.Enabled);

                Click(main, "T次へ");
                // Stepping reloads the same screen rather than opening another one.
                Assert.Same(screen, main.ActiveMdiChild);
                Assert.Equal(new object[] { "記録2" }, GridRows(screen).ConvertAll(r => r["C3"]).ToArray());
                Assert.False(main.GetTool("T次へ").SharedProps.Enabled);
                Assert.True(main.GetTool("T前へ").SharedProps.Enabled);

                // T最初 returns to key 1.
                Click(main, "T最初");
                Assert.Equal("記録1", GridRows(screen)[0]["C3"]);
            }
        }

        [Fact]
        public void ContextMenuDataListSetsTheRecordToolsOfTheReopenedScreen()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                for (int k = 1; k <= 2; k++) Add(dm.T.Tables["KSOZK11"], "VIEWIDX", k, "C1", 1, "C2", k);
                Click(main, "KSOZK1_KIHON");
                Click(main, "T次へ");
                Assert.False(main.GetTool("T次へ").SharedProps.Enabled);

                // The current cell is set on the first row before OK, so the list returns key 1.
                using (WhenOpen<FormListBase>(d =>
                {
                    DataGridView list = (DataGridView)d.Controls[0];
                    list.CurrentCell = list.Rows[0].Cells[1];
                    Find(d, "OK").PerformClick();
                }))
                {
                    // Invokes the private context-menu handler with an item text of データ一覧(Ctrl+I),
                    // which opens the list dialog answered above.
                    typeof(FormMain).GetMethod("_Item2_DropDownItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(main, new object[] { null, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("データ一覧(Ctrl+I)")) });
                }
                // Choosing key 1 resets the tools from the record-2 state: next is enabled and
                // previous is disabled.
                Assert.Equal(1, ((FormDataSelectBase)main.ActiveMdiChild).IsKey);
                Assert.True(main.GetTool("T次へ").SharedProps.Enabled);
                Assert.False(main.GetTool("T前へ").SharedProps.Enabled);
            }
        }

        [Fact]
        public void GridEditIsWrittenBackAndAnUnfitValueHoldsTheLeaveCheck()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                DataRow person = Add(dm.T.Tables["KSOZK11"], "VIEWIDX", 1, "C1", 1, "C2", 1, "C3", "甲");
                // Modified is cleared after setup, so the later assertion proves the edit itself
                // set it.
                dm.Modified = false;
                Click(main, "KSOZK1_KIHON");
                FormMDIBaseSozokNeedCheck screen = Assert.IsAssignableFrom<FormMDIBaseSozokNeedCheck>(main.ActiveMdiChild);
                DataGridView grid = screen.ultraGrid1;

                grid.CurrentCell = grid.Rows[0].Cells["C4"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "長男";
                // LeaveCell writes the editing control's text into the bound row.
                screen.LeaveCell();
                Assert.Equal("長男", person["C4"]);
                Assert.True(dm.Modified);
                // false means the screen can be left without holding.
                Assert.False(screen.IsNeedCheck_Deactivate());

                // 数値の列に文字：表には書かず、離れるときの確認で SOZOKI050 を出して留まる
                grid.CurrentCell = grid.Rows[0].Cells["C11"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "abc";
                screen.LeaveCell();
                // C11 still reads 0, so the text abc was not written into the row.
                Assert.Equal(0, person["C11"]);
                // true means leaving is held back. SOZOKI050 was captured by the responder
                // installed in Start.
                Assert.True(screen.IsNeedCheck_Deactivate());
                Assert.Contains("SOZOKI050", messages);
            }
        }

        [Fact]
        public void ValueTypedIntoAGridCellIsInTheSavedFileOnceTheCellEditEnds()
        {
            // A GUID in the file name keeps repeated runs from sharing a file. The file is deleted
            // after it is read back.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "grid_" + Guid.NewGuid().ToString("N") + ".s26");
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                Add(dm.T.Tables["KSOZK11"], "VIEWIDX", 1, "C1", 1, "C2", 1);
                dm.FilePath = path;
                dm.Modified = false;
                Click(main, "KSOZK1_KIHON");
                DataGridView grid = ((FormMDIBaseSozok)main.ActiveMdiChild).ultraGrid1;
                grid.CurrentCell = grid.Rows[0].Cells["C3"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "Jiro";
                // Only EndEdit is called, with no LeaveCell, so this checks that ending the edit
                // alone puts the value into the row and marks the data modified.
                grid.EndEdit();
                Assert.True(dm.Modified);
                // The 保存 tool writes to the FilePath set above.
                Click(main, "保存");
            }
            // A fresh DataManager reads the file, so the check is against what is on disk rather
            // than the live object.
            DataManager loaded = new DataManager(new DenshiMaster.DBD());
            loaded.Load(path);
            System.IO.File.Delete(path);
            Assert.Equal("Jiro", loaded.T.Tables["KSOZK11"].Rows[0]["C3"]);
        }

        [Fact]
        public void KeylessScreensShowAllRowsOfTheirTableAndTheirTabs()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                Add(dm.T.Tables["S030S01"], "VIEWIDX", 1, "C1", 1, "C3", "一");
                Add(dm.T.Tables["S030S01"], "VIEWIDX", 2, "C1", 2, "C3", "二");
                Click(main, "S030S0_SHINK");
                Table_S030S0 s030 = Assert.IsType<Table_S030S0>(main.ActiveMdiChild);
                Assert.Equal(2, GridRows(s030).Count);
                // S030S0 places its grid directly in the first panel of the split container.
                Assert.Same(s030.splitContainer1.Panel1, s030.ultraGrid1.Parent);

                Click(main, "TEZ000_OTHER");
                Table_TEZ000 tez = Assert.IsType<Table_TEZ000>(main.ActiveMdiChild);
                // TEZ000's grid sits on a tab page inside a TabControl, hence Parent.Parent.
                TabControl tabs = (TabControl)tez.ultraGrid1.Parent.Parent;
                Assert.True(tabs.TabCount > 1);
                tabs.SelectedIndex = 1;
                // Selecting tab 1 sets IsSelectTab to 1 and moves the same grid onto that page.
                Assert.Equal(1, tez.IsSelectTab);
                Assert.Same(tabs.TabPages[1], tez.ultraGrid1.Parent);
                // The columns follow the selected tab, and C3 is not among them on tab 1.
                Assert.DoesNotContain("C3", ColumnNames(tez));
            }
        }

        [Fact]
        public void GiftTaxScreenShowsThePersonsKsa010RowsOnItsTabsAndFollowsTheNextPerson()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                for (int k = 1; k <= 2; k++)
                {
                    Add(dm.T.Tables["Z000001"], "VIEWIDX", k, "C1", 1, "C2", k);
                    // KSA0101 rows use the same C1 and C2 values as the Z000001 persons, so each
                    // is expected to appear under its person.
                    Add(dm.T.Tables["KSA0101"], "VIEWIDX", k, "C1", 1, "C2", k, "C3", "申告者" + k);
                }
                Click(main, "Z00000_ZOUYO");
                Table_Z00000 screen = Assert.IsType<Table_Z00000>(main.ActiveMdiChild);
                TabControl tabs = (TabControl)screen.ultraGrid1.Parent.Parent;
                int ksa = 0;
                while (!tabs.TabPages[ksa].Text.StartsWith("KSA0101")) ksa++;
                tabs.SelectedIndex = ksa;
                Assert.Equal(ksa, screen.IsSelectTab);
                Assert.Equal("申告者1", GridRows(screen)[0]["C3"]);

                Click(main, "T次へ");
                // After stepping, only person 2's KSA0101 row remains.
                Assert.Equal("申告者2", Assert.Single(GridRows(screen))["C3"]);
                // The last tab belongs to KSA0102.
                Assert.Contains("KSA0102", tabs.TabPages[tabs.TabCount - 1].Text);
            }
        }

        /// <summary>
        /// Lists each column's DataPropertyName, which is the bound table column name rather than
        /// the header text.
        /// </summary>
        private static List<string> ColumnNames(FormMDIBaseSozok f_)
        {
            List<string> names = new List<string>();
            foreach (DataGridViewColumn c in f_.ultraGrid1.Columns) names.Add(c.DataPropertyName);
            return names;
        }

        /// <summary>財産 5（No 1）と 6（No 2）を作り、第11表付表2の1・2 を一覧から開く</summary>
        private Table_S11F21 OpenS11F21(FormMain main_)
        {
            DataManager dm = DataOf(main_);
            // Assets 5 and 6 each carry their own C124 and C172 values. The footer test expects to
            // read these values back.
            Add(dm.T.Tables["SZAIRI1"], "VIEWIDX", 1, "C1", 5, "C211", 1, "C201", 1, "C172", "1000", "C124", 12.5m, "C212", "宅地");
            Add(dm.T.Tables["SZAIRI1"], "VIEWIDX", 2, "C1", 6, "C211", 2, "C201", 1, "C172", "2000", "C124", 7m, "C212", "雑種地");
            // SELECT1 ties No 1 to asset 5 and No 2 to asset 6. The tests expect the screen to
            // open on key 5 and then step to 6.
            Add(dm.T.Tables["SELECT1"], "VIEWIDX", 1, "C1", 1, "C2", 1, "C3", 5, "C4", "1");
            Add(dm.T.Tables["SELECT1"], "VIEWIDX", 2, "C1", 1, "C2", 2, "C3", 6, "C4", "2");
            Click(main_, "S11F21_SHINK");
            return Assert.IsType<Table_S11F21>(main_.ActiveMdiChild);
        }

        /// <summary>
        /// Gathers the text of every visible Label under root_, depth first, including labels
        /// nested in containers.
        /// </summary>
        private static List<string> ShownTexts(Control root_)
        {
            List<string> texts = new List<string>();
            foreach (Control c in root_.Controls)
            {
                if (c is Label && c.Visible) texts.Add(c.Text);
                texts.AddRange(ShownTexts(c));
            }
            return texts;
        }

        [Fact]
        public void S11F21FooterShowsItsSzairiRowAndFollowsTheNextAsset()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                Table_S11F21 screen = OpenS11F21(main);
                Assert.Equal(5, screen.IsKey);
                // The footer value is read from dm by field name. S gives its text: 12.5 from
                // asset 5's C124 and 1000 from its C172.
                Assert.Equal("12.5", dm["S11F21_T_2_1_17"].S);
                Assert.Equal("1000", dm["S11F21_T_2_1_9"].S);
                List<string> shown = ShownTexts(screen);
                Assert.Contains("12.5", shown);
                // The label shows 1000 with a thousands separator.
                Assert.Contains("1,000", shown);
                Assert.Contains("宅地", shown);
                // A label pairing the position 2-1-17 with the column C124 is also on screen.
                Assert.Contains("2-1-17 C124", shown);
                // 財産の明細は開いたときに1行作られる
                Assert.Single(dm.T.Tables["SZAKYO1"].Select("C2=5"));

                Click(main, "T次へ");
                Assert.Equal(6, screen.IsKey);
                // Asset 6's C124 of 7m reads as "7" in the footer.
                Assert.Equal("7", dm["S11F21_T_2_1_17"].S);
                Assert.Contains("雑種地", ShownTexts(screen));
                // Asset 6 also gets its own single SZAKYO1 row when reached.
                Assert.Single(dm.T.Tables["SZAKYO1"].Select("C2=6"));
            }
        }

        [Fact]
        public void S11F21LeaveCheckWarnsWithSozoki024OnlyOverFourHundred()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                Table_S11F21 screen = OpenS11F21(main);

                // 400 passes silently, while 400.5 raises SOZOKI024. In both cases
                // IsNeedCheck_Deactivate returns false, so the message does not stop the screen
                // from being left.
                dm["S11F21_T_1_1_6"].S = "400";
                messages.Clear();
                Assert.False(screen.IsNeedCheck_Deactivate());
                Assert.DoesNotContain("SOZOKI024", messages);

                dm["S11F21_T_1_1_6"].S = "400.5";
                messages.Clear();
                Assert.False(screen.IsNeedCheck_Deactivate());
                Assert.Contains("SOZOKI024", messages);
            }
        }

        [Fact]
        public void DownOnTheLastGridRowAddsARowWithTheScreensKey()
        {
            using (FormMain main = Start())
            {
                DataManager dm = DataOf(main);
                // The person's C2 is 7, which the added row is expected to copy as the screen's
                // key.
                Add(dm.T.Tables["KSOZK11"], "VIEWIDX", 1, "C1", 1, "C2", 7);
                // This row belongs to C2 9, so it is not shown. The added row's VIEWIDX of 4
                // follows this existing 3.
                Add(dm.T.Tables["KZDIRS1"], "VIEWIDX", 3, "C2", 9);
                Click(main, "KZDIRS_KIHON");
                FormMDIBaseSozok screen = Assert.IsAssignableFrom<FormMDIBaseSozok>(main.ActiveMdiChild);
                Assert.Empty(GridRows(screen));
                // Mono の新しい行（*）は使わない：最後の行での↓キーが行を足す
                Assert.False(screen.ultraGrid1.AllowUserToAddRows);
                // OnKeyDown is protected on Control, so reflection delivers the Down key to the
                // grid directly.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(screen.ultraGrid1, new object[] { new KeyEventArgs(Keys.Down) });
                DataRow row = Assert.Single(GridRows(screen));
                Assert.Equal(7, row["C2"]);
                Assert.Equal(4, row["VIEWIDX"]);
            }
        }
    }
}
