/*
 * Each test seeds tables through Add, opens a form modally and has WhenOpen run a script of clicks
 * on buttons found by caption once that form shows. When the script closes the form, ShowDialog
 * (or the FormMain method reached through Call) returns. The test then checks the form's results,
 * the events it raised and the rows left behind. Tests that go through FormMain first set
 * MessageManager.Responder to answer "Yes" to every message.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;
using Hand.Fendevio.Sozok26.FormSelect;
using Hand.Fendevio.Sozok26.FormSelectSub;
using Hand.Fendevio.Sozok26.FormSub;
using Xunit;
using static Sozok26.Tests.Ui;

namespace Sozok26.Tests
{
    /// <summary>一覧ダイアログとサブフォーム：FormMain が使うとおりに開き、ボタンを押す</summary>
    public class DialogTests
    {
        /// <summary>
        /// Looks up a non-public instance method by name and by the run-time types of the
        /// arguments, so each argument must be non-null and typed exactly as its parameter (an int
        /// literal matches only an int parameter).
        /// </summary>
        private static object Call(FormMain main_, string method_, params object[] args_)
        {
            MethodInfo m = typeof(FormMain).GetMethod(method_, BindingFlags.Instance | BindingFlags.NonPublic, null,
                Array.ConvertAll(args_, a => a.GetType()), null);
            return m.Invoke(main_, args_);
        }

        [Fact]
        public void PersonListDeleteRaisesBeforeAndAfterDeleteAndRemovesTheRow()
        {
            DataManager dm = new DataManager(new DenshiMaster.DBD());
            DataTable t = dm.T.Tables["KSOZK11"];
            Add(t, "VIEWIDX", 1, "C1", 1, "C2", 1, "C32", "作成する", "C39", 1, "C43", "作成する");
            Add(t, "VIEWIDX", 2, "C1", 1, "C2", 2, "C39", 0, "C40", 1);
            int closed = 0;
            string c32 = null, c43 = null;
            // These start at 9 so that a handler which ran and passed 0 can be told apart from one
            // that never ran.
            byte c39 = 9, c40 = 9;
            using (FormKSozokSelect f = new FormKSozokSelect(dm, "KSOZK1", 0, null))
            using (WhenOpen<FormKSozokSelect>(d => { Find(d, "削除").PerformClick(); Find(d, "OK").PerformClick(); }))
            {
                f.Exec_Hantei_FormClose += c => closed = c;
                f.Before_Delete += (a, b, c) => c32 = a;
                f.After_Delete += (a27, a39, a40, a41, a42, a43, a44, a45, a46, a47, a49) => { c39 = a39; c40 = a40; c43 = a43; };
                Assert.Equal(DialogResult.OK, f.ShowDialog());
                Assert.Equal(2, f.IsSelectC2);
            }
            Assert.Equal(16, closed);
            Assert.Equal("作成する", c32);
            // 残った人に配偶者（C39）はなく、子（C40）はいる。文字のフラグは消した人のもの。
            Assert.Equal(0, c39);
            Assert.Equal(1, c40);
            Assert.Equal("作成する", c43);
            DataRow[] rows = t.Select();
            Assert.Single(rows);
            Assert.Equal(2, rows[0]["C2"]);
            // Deleting renumbers VIEWIDX: the surviving row moves from 2 to 1.
            Assert.Equal(1, rows[0]["VIEWIDX"]);
        }

        [Fact]
        public void DeletedGiftTaxReturnTakesItsRowsSoTheNextNewEntryStartsEmpty()
        {
            DataManager dm = new DataManager(new DenshiMaster.DBD());
            for (int k = 1; k <= 2; k++) Add(dm.T.Tables["Z000001"], "VIEWIDX", k, "C1", 1, "C2", k);
            // Each of the two returns (C2 1 and C2 2) owns a row in a different table. The asserts
            // can then show that no KSA0102 row is left under C2 2, the number of the entry made
            // after the delete.
            Add(dm.T.Tables["KSA0101"], "VIEWIDX", 1, "C1", 1, "C2", 1, "C101", 1m);
            Add(dm.T.Tables["KSA0102"], "VIEWIDX", 1, "C1", 1, "C2", 2, "C122", 2000000m);
            using (FormZSozokSelect f = new FormZSozokSelect(dm, 1))
            using (WhenOpen<FormZSozokSelect>(d => { Find(d, "削除").PerformClick(); Find(d, "追加").PerformClick(); Find(d, "OK").PerformClick(); }))
            {
                Assert.Equal(DialogResult.OK, f.ShowDialog());
                Assert.Equal(2, f.IsSelectC2);
            }
            Assert.Empty(dm.T.Tables["KSA0102"].Select("C2=2"));
            Assert.Single(dm.T.Tables["KSA0101"].Select("C2=1"));
        }

        [Fact]
        public void UpAndDownReorderByViewIdxAndStopAtTheEnds()
        {
            DataManager dm = new DataManager(new DenshiMaster.DBD());
            DataTable t = dm.T.Tables["KZYUZO1"];
            for (int i = 1; i <= 3; i++) Add(t, "VIEWIDX", i, "C1", 1, "C2", i);
            string upDown = null;
            // The dialog opens on index 2, the row with C2 3. Up moves that row to 1 and then 0,
            // the third Up is ignored at the top, and Down puts it back at 1. The VIEWIDX order
            // ends as 1, 3, 2, with the selection still on C2 3.
            using (FormKSozokSelect f = new FormKSozokSelect(dm, "KZYUZO", 2, null))
            using (WhenOpen<FormKSozokSelect>(d =>
            {
                Button up = Find(d, "上へ");
                up.PerformClick();
                up.PerformClick();
                up.PerformClick();
                Find(d, "下へ").PerformClick();
                Find(d, "OK").PerformClick();
            }))
            {
                f.Before_UpDown += id => upDown = id;
                f.ShowDialog();
                Assert.Equal(3, f.IsSelectC2);
                Assert.Equal(1, f.IsIndex);
            }
            Assert.Equal("KZYUZO", upDown);
            DataRow[] rows = t.Select(string.Empty, "VIEWIDX");
            Assert.Equal(new object[] { 1, 3, 2 }, Array.ConvertAll(rows, r => r["C2"]));
        }

        [Theory]
        [InlineData("S082A01_ExecNew", "S08200", "S082A01")]
        [InlineData("S085A01_ExecNew", "S08500", "S085A01")]
        public void CompanyAddedThroughExecNewIsInItsTableAfterOkAndNotAfterCancel(string execNew_, string form_, string table_)
        {
            MessageManager.Responder = (code, text, type) => "Yes";
            using (FormMain main = new FormMain())
            {
                DataManager dm = DataOf(main);
                DataTable t = dm.T.Tables[table_];
                // The script writes the name into the first row of the work table (W plus the
                // table name), not into the table itself. The name reaches the table after OK and
                // not after キャンセル, so the table keeps only the first company.
                using (WhenOpen<FormSubEditBase>(d =>
                {
                    dm.T.Tables["W" + table_].Rows[0]["C3"] = "甲株式会社";
                    Find(d, "OK").PerformClick();
                }))
                {
                    Call(main, execNew_, form_);
                }
                Assert.Single(t.Select("C3='甲株式会社'"));
                using (WhenOpen<FormSubEditBase>(d =>
                {
                    dm.T.Tables["W" + table_].Rows[0]["C3"] = "乙株式会社";
                    Find(d, "キャンセル").PerformClick();
                }))
                {
                    Call(main, execNew_, form_);
                }
                Assert.Empty(t.Select("C3='乙株式会社'"));
                Assert.Single(t.Select());
            }
        }

        [Fact]
        public void ZaisanNewClickReturnsTheNumberMadeInTheSelectionDialog()
        {
            MessageManager.Responder = (code, text, type) => "Yes";
            using (FormMain main = new FormMain())
            {
                DataManager dm = DataOf(main);
                DataTable z = dm.T.Tables["SZAIRI1"];
                Add(z, "VIEWIDX", 1, "C1", 1);
                Add(z, "VIEWIDX", 2, "C1", 2);
                // Ticking C4 on the WSELTB1 line whose C3 is 2 and pressing 作成 puts the number 1
                // into C211 and C201 of asset 2. The method returns that number as the string "1",
                // and WSELTB1 is empty afterwards.
                using (WhenOpen<FormS11F21Select1>(d =>
                {
                    dm.T.Tables["WSELTB1"].Select("C3=2")[0]["C4"] = true;
                    Find(d, "作成").PerformClick();
                }))
                {
                    Assert.Equal("1", Call(main, "_FormZaisanSelect_ButtonNewClick", "S11F21", 1, false));
                }
                Assert.Equal(1, z.Select("C1=2")[0]["C211"]);
                Assert.Equal(1, z.Select("C1=2")[0]["C201"]);
                Assert.Equal(0, dm.T.Tables["WSELTB1"].Rows.Count);

                // キャンセルは何も作らず、空を返す
                using (WhenOpen<FormS11F21Select1>(d =>
                {
                    dm.T.Tables["WSELTB1"].Select("C3=1")[0]["C4"] = true;
                    Find(d, "キャンセル").PerformClick();
                }))
                {
                    Assert.Equal(string.Empty, Call(main, "_FormZaisanSelect_ButtonNewClick", "S11F21", 1, false));
                }
                // Asset 1 was ticked before キャンセル and still has C211 0.
                Assert.Equal(0, z.Select("C1=1")[0]["C211"]);
            }
        }
            /// <summary>
            /// Only controls placed directly on the form are walked. Each TextBox gets the path and
            /// each CheckBox gets check_ before OK is pressed.
            /// </summary>
            private static void FileDialogOk(Form d_, string path_, bool check_)
        {
            foreach (Control c in d_.Controls)
            {
                if (c is TextBox) c.Text = path_;
                if (c is CheckBox) ((CheckBox)c).Checked = check_;
            }
            Find(d_, "OK").PerformClick();
        }

        [Fact]
        public void TextOutWritesIsanbuRowsThatTextInReadsBack()
        {
            DataManager dm = new DataManager(new DenshiMaster.DBD());
            DataTable t = dm.T.Tables["ISANBU1"];
            // The rows are added out of VIEWIDX order. After the export and the import with the
            // box ticked, the table holds two rows, not four, and they are in VIEWIDX order.
            Add(t, "VIEWIDX", 2, "C1", 7, "C3", "預金", "C4", "100");
            Add(t, "VIEWIDX", 1, "C1", 5, "C3", "土地", "C4", "2,000");
            string path = System.IO.Path.GetTempFileName();
            using (FormTextOut f = new FormTextOut(dm, null))
            using (WhenOpen<FormTextOut>(d => FileDialogOk(d, path, false)))
            {
                Assert.Equal(DialogResult.OK, f.ShowDialog());
            }
            using (FormTextIN f = new FormTextIN(dm))
            using (WhenOpen<FormTextIN>(d => FileDialogOk(d, path, true)))
            {
                Assert.Equal(DialogResult.OK, f.ShowDialog());
            }
            System.IO.File.Delete(path);
            DataRow[] rows = t.Select(string.Empty, "VIEWIDX");
            Assert.Equal(2, rows.Length);
            // The comma in "2,000" comes back inside a single field.
            Assert.Equal(new object[] { 5, "土地", "2,000" }, new object[] { rows[0]["C1"], rows[0]["C3"], rows[0]["C4"] });
            Assert.Equal(new object[] { 7, "預金" }, new object[] { rows[1]["C1"], rows[1]["C3"] });
        }

        [Fact]
        public void UkeireAppendsCsvRowsToTheAssetListWithNewNumbers()
        {
            DataManager dm = new DataManager(new DenshiMaster.DBD());
            DataTable z = dm.T.Tables["SZAIRI1"];
            Add(z, "VIEWIDX", 1, "C1", 3, "C2", "現金");
            string path = System.IO.Path.GetTempFileName();
            // The header maps 種類 to C2 and 細目 to C3, and a header that names a column (C214) fills
            // that column. Quoted fields keep their commas, and "1,234.5" becomes the decimal
            // 1234.5.
            System.IO.File.WriteAllText(path, "種類,細目,C214,不明\r\n土地,\"宅地,自用\",\"1,234.5\",x\r\n", System.Text.Encoding.UTF8);
            using (FormUkeire f = new FormUkeire(dm))
            using (WhenOpen<FormUkeire>(d => FileDialogOk(d, path, false)))
            {
                Assert.Equal(DialogResult.OK, f.ShowDialog());
            }
            System.IO.File.Delete(path);
            // The new row follows the existing asset: C1 3 gives 4 and VIEWIDX 1 gives 2.
            DataRow r = z.Select("C1=4")[0];
            Assert.Equal("土地", r["C2"]);
            Assert.Equal("宅地,自用", r["C3"]);
            Assert.Equal(1234.5m, r["C214"]);
            Assert.Equal(2, r["VIEWIDX"]);
            Assert.True(dm.Modified);
        }
    }
}
