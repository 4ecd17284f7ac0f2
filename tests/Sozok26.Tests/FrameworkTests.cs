/*
 * Tests the DataManager and screen framework against a small schema: a DataSet whose one table,
 * SELECT1, has four numeric columns and one string column. Schema builds the tables and WithRows
 * fills SELECT1 through a fresh DataManager, so each test starts with its own unsaved rows. The
 * tests cover a save and load round trip through a temporary file, how S, SS and ESS writes differ
 * in setting Modified and raising Calculate, stepping through a keyed record list, and editing
 * RowList cells. Screen is a FormDataSelectBase subclass that counts redraws and hands the
 * before-calculation hook to the test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Lambda.Controls;
using Xunit;

namespace Sozok26.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// There is no C2 column, and WithRows depends on the column order C1, C3, C4, C5, C6
        /// because it adds rows by position.
        /// </summary>
        private static DataSet Schema()
        {
            DataSet ds = new DataSet("DBD");
            DataTable t = ds.Tables.Add("SELECT1");
            t.Columns.Add("C1", typeof(int));
            t.Columns.Add("C3", typeof(int));
            t.Columns.Add("C4", typeof(int));
            t.Columns.Add("C5", typeof(decimal));
            t.Columns.Add("C6", typeof(string));
            return ds;
        }

        /// <summary>
        /// Each inner array supplies C1, C3 and C4 in that order. C5 and C6 are filled with 0 and
        /// an empty string so each row covers all five columns. An inner array shorter than three
        /// throws on r[2].
        /// </summary>
        private static DataManager WithRows(params int[][] rows_)
        {
            DataManager dm = new DataManager(Schema());
            foreach (int[] r in rows_) dm.T.Tables["SELECT1"].Rows.Add(r[0], r[1], r[2], 0m, "");
            return dm;
        }

        [Fact]
        public void SavedDataFileOpensWithItsRowsItemsAndLists()
        {
            // The one row gets C1=1, C3=5 and C4=1, so after loading, C3 must read back as 5.
            DataManager dm = WithRows(new[] { 1, 5, 1 });
            dm.T.Tables["SELECT1"].Rows[0]["C5"] = 1234.5m;
            dm.T.Tables["SELECT1"].Rows[0]["C6"] = "宅地";
            // Items are written with the typed setters S, I, B and C, so the round trip checks
            // that each kind of value survives the file.
            dm["X_SHINKOKUKUBUN"].S = "確定";
            dm["KKIHON_T_1_1_3"].I = 3;
            dm["S11F21_T_0_0_0"].B = true;
            dm["S11F21_T_1_1_6"].C = 400.25m;
            // L indexed by null holds a two-dimensional string array. After loading, [1, 0] is the
            // first cell of the second row.
            dm["HEIR"].L[null] = new string[,] { { "長男", "1" }, { "長女", "2" } };
            // A GUID in the temp file name keeps parallel runs apart, and the finally block
            // deletes the file even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "lambda_" + Guid.NewGuid().ToString("N") + ".s26");
            try
            {
                dm.Save(path);
                Assert.False(dm.Modified);

                DataManager loaded = new DataManager(Schema());
                // This item is set before Load. It reads back as an empty string, which shows that
                // Load replaces the items rather than merging into them.
                loaded["LEFTOVER"].SS = "x";
                loaded.Load(path);

                DataRow r = loaded.T.Tables["SELECT1"].Rows[0];
                Assert.Equal(1, loaded.T.Tables["SELECT1"].Rows.Count);
                Assert.Equal(5, r["C3"]);
                Assert.Equal(1234.5m, r["C5"]);
                Assert.Equal("宅地", r["C6"]);
                // Loaded rows count as accepted, so their RowState is Unchanged, not Added.
                Assert.Equal(DataRowState.Unchanged, r.RowState);
                // The object cast selects the other indexer overload, which must reach the same
                // item as the string key.
                Assert.Equal("確定", loaded[(object)"X_SHINKOKUKUBUN"].S);
                Assert.Equal(3, loaded["KKIHON_T_1_1_3"].I);
                Assert.True(loaded["S11F21_T_0_0_0"].B);
                Assert.Equal(400.25m, loaded["S11F21_T_1_1_6"].C);
                // The test never sets X_STATUS, yet it comes back as Saved, so saving or loading
                // writes it.
                Assert.Equal(DataStatusType.Saved.ToString(), loaded["X_STATUS"].S);
                Assert.Equal("", loaded["LEFTOVER"].S);
                Assert.Equal("長女", loaded["HEIR"].L[null][1, 0]);
                Assert.Equal(path, loaded.FilePath);
                Assert.False(loaded.Modified);

                // the recent list fills its year column from the file's items
                Dictionary<string, string> items = DataManager.ReadItems(path);
                // Setting the year to 5 shows the ;d2 spec padding it to 05 ahead of the dot and
                // the X_SHINKOKUKUBUN value.
                items["X_SOZOKUDAYyy"] = "5";
                Assert.Equal("05.確定", UCDataListRecentOpen.FormatItems("<X_SOZOKUDAYyy;d2>.<X_SHINKOKUKUBUN>", items));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SWritesMarkModifiedAndCalculateWhileInvokeEventButSSDoesNot()
        {
            DataManager dm = WithRows();
            List<string> calculated = new List<string>();
            dm.Calculate += (d, e) => calculated.Add(e.FNo + (e.IsAll ? ":all" : ""));

            // An SS write is silent: it leaves Modified unset and raises no Calculate.
            dm["A"].SS = "1";
            Assert.False(dm.Modified);
            Assert.Empty(calculated);

            dm["A"].S = "2";
            Assert.True(dm.Modified);
            Assert.Equal(new[] { "A" }, calculated);

            dm["A"].S = "2";                 // same value: no new calculation
            dm.Modified = false;
            // With InvokeEvent off, the write below still marks Modified, but Calculate stays at
            // its single earlier call.
            dm.InvokeEvent = false;
            dm["B"].C = 10m;
            Assert.True(dm.Modified);
            Assert.Single(calculated);

            // When AllCalculate is set, ForcedInvokeCalculate raises Calculate with IsAll true and
            // an FNo that adds nothing to the string, giving ":all". It then clears AllCalculate.
            dm.AllCalculate = true;
            dm.ForcedInvokeCalculate();      // forced even while InvokeEvent is off
            Assert.Equal(":all", calculated[1]);
            Assert.False(dm.AllCalculate);

            // Under IsReadOnly, S and SS writes are dropped, while ESS still changes the value.
            dm.IsReadOnly = true;
            dm["A"].S = "3";
            dm["A"].SS = "4";
            Assert.Equal("2", dm["A"].S);
            dm["A"].ESS = "5";
            Assert.Equal("5", dm["A"].S);
        }

        [Fact]
        public void DataSelectBaseStepsThroughItsKeysAndSetsTheFlags()
        {
            // C1=1 rows sorted by C4; key 7 stands twice; C1=2 is filtered out
            DataManager dm = WithRows(new[] { 1, 9, 3 }, new[] { 1, 5, 1 }, new[] { 2, 6, 0 }, new[] { 1, 7, 2 }, new[] { 1, 7, 2 });
            using (Screen f = new Screen(dm, 7))
            {
                // Only the C1=1 rows count, ordered by C4, which gives the keys 5, 7, 9. Key 7 is
                // in the middle, so all four move flags are on.
                Assert.True(f.IsFirst && f.IsBefore && f.IsNext && f.IsLast);

                // The repeated 7 does not become a separate step: one Next goes straight to 9, the
                // last key.
                f.ButtonNext();
                Assert.Equal(9, f.IsKey);
                Assert.True(f.IsFirst && f.IsBefore);
                Assert.False(f.IsNext || f.IsLast);

                // At the last key, Next leaves the key where it is.
                f.ButtonNext();
                Assert.Equal(9, f.IsKey);

                f.ButtonFirst();
                Assert.Equal(5, f.IsKey);
                Assert.False(f.IsFirst || f.IsBefore);
                Assert.True(f.IsNext && f.IsLast);

                f.ButtonBefore();
                Assert.Equal(5, f.IsKey);
                f.ButtonLast();
                Assert.Equal(9, f.IsKey);
                f.ButtonBefore();
                Assert.Equal(7, f.IsKey);
                // Four redraws, matching the four presses that changed the key.
                Assert.Equal(4, f.Redraws);
            }
        }

        [Fact]
        public void RowListWritesAnEditedCellToItsRowThenRaisesBeforeCalculateAndCalculate()
        {
            DataManager dm = WithRows(new[] { 1, 5, 1 }, new[] { 1, 6, 2 });
            List<string> order = new List<string>();
            dm.Calculate += (d, e) => order.Add("calc " + e.FNo + " " + e.RowNum);
            using (Screen f = new Screen(dm, 5))
            {
                // Cells are built from their invariant-string form through their TypeConverter,
                // the same way a designer string is read.
                TypeConverter cc = TypeDescriptor.GetConverter(typeof(Cell));
                f.List.MeisaiCells.Add((Cell)cc.ConvertFromInvariantString("SEL_D_1_C5;0;0;80;20;N;0"));
                f.List.MeisaiCells.Add((Cell)cc.ConvertFromInvariantString("SEL_D_1_C4;80;0;80;20;N;1"));
                f.List.HeaderCells.Add((Cell)cc.ConvertFromInvariantString("SEL_T_1;0;0;80;20;T;0"));
                f.List.MeisaiFixedCells.Add((FixedCell)TypeDescriptor.GetConverter(typeof(FixedCell)).ConvertFromInvariantString("0;0;160;20;金額;単位"));
                // The fixed cell's text keeps its inner semicolon, so the text is everything after
                // the four numbers.
                Assert.Equal("金額;単位", f.List.MeisaiFixedCells[0].Text);
                // Sorting by C4 puts key 5 at index 0 and key 6 at index 1, which is also table
                // row 1.
                f.List.DataRows = dm.T.Tables["SELECT1"].Select("", "C4");
                f.BeforeCalc = e => order.Add("before " + (e.Row == null ? e.FNo : e.Row["C5"]));

                f.List.meisai.MoveFieldNo("SEL_D_1_C5", 1);
                Assert.Equal("SEL_D_1_C5", f.GetActiveFldNo());
                Assert.False(f.GetIsFirstRow());
                ((System.Windows.Forms.Control)f.Row.Editor).Text = "1,200";
                // On leaving the cell, the text "1,200" is parsed with its group separator into
                // 1200m and written to table row 1.
                f.Row.Editor.LeaveCell();

                Assert.Equal(1200m, dm.T.Tables["SELECT1"].Rows[1]["C5"]);
                Assert.True(dm.Modified);
                // The hook sees the edited row, so it prints C5. It runs before Calculate, which
                // receives the field number and row number 1.
                Assert.Equal(new[] { "before 1200", "calc SEL_D_1_C5 1" }, order);

                // Tab skips the read-only column to the next row
                f.List.meisai.MoveFieldNo("SEL_D_1_C5", 0);
                // The move event is handled directly here. The active field stays C5 while
                // CurrentRowNum becomes 1.
                f.FormMDIBase_MovingCell(new MoveEventArgs("SEL_D_1_C5", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Tab), 0));
                Assert.Equal("SEL_D_1_C5", f.GetActiveFldNo());
                Assert.Equal(1, f.List.CurrentRowNum);
                // MoveFirst lands on the header cell SEL_T_1, which writes to a DataManager item
                // rather than to a row.
                f.List.MoveFirst();
                Assert.Equal("SEL_T_1", f.GetActiveFldNo());
                ((System.Windows.Forms.Control)f.Row.Editor).Text = "abc";
                // Leaving the header with Down commits the editor text to the SEL_T_1 item.
                f.FormMDIBase_MovingCell(new MoveEventArgs("SEL_T_1", new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Down), f.List.CurrentRowNum));
                Assert.Equal("abc", dm["SEL_T_1"].S);
                Assert.True(f.GetIsFirstRow());
            }
        }

        /// <summary>
        /// The constructor sets the table, filter, sort and key field before KeyListSetting builds
        /// the key list. ChangeIndex_EnableButton then sets the four flags for the starting key.
        /// </summary>
        private class Screen : FormDataSelectBase
        {
            public readonly RowList List = new RowList();
            public int Redraws;
            public Action<CalcEventArgs> BeforeCalc;

            public Screen(DataManager dm_, int key_) : base(dm_)
            {
                Controls.Add(List);
                IsKey = key_;
                IsTableName = "SELECT1";
                IsWhere = "C1=1";
                IsSort = "C4";
                IsFieldName = "C3";
                KeyListSetting();
                ChangeIndex_EnableButton();
            }

            /// <summary>
            /// Counts each redraw, then runs the base redraw.
            /// </summary>
            public override void DBReDraw()
            {
                Redraws++;
                base.DBReDraw();
            }

            /// <summary>
            /// Replaces the base handling with the test's hook; when no hook is set, nothing runs.
            /// </summary>
            public override void FormMDIBase_BeforeCalculate(CalcEventArgs e)
            {
                if (BeforeCalc != null) BeforeCalc(e);
            }
        }
    }
}
