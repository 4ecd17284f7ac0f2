/*
 * Tests the print layer by building small in-memory data sets with AddRow, passing them to a
 * PrintSozoku, and checking what MakePrintClass and its draw classes would print. KsaData supplies
 * two persons for the KSA010 form: person 1 has six detail rows with blanks among them, and person
 * 2 has none. Field takes one printable output record from a page by its field name. The tests
 * cover how draw classes are made per record and how detail rows are trimmed and paged. They also
 * cover how field hooks set text and printability, how HHZ000 expands into per-company sheets, and
 * that Preview shows every page.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DenshiMaster;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;
using Hand.Fendevio.Sozok26.Print;
using Xunit;

namespace Sozok26.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// Builds a row from arguments that alternate column name and value, then appends it to the
        /// named table. For example ("C1", 1, "C2", 2) sets C1 to 1 and C2 to 2. The arguments must
        /// come in pairs.
        /// </summary>
        private static DataRow AddRow(DataManager dm_, string table_, params object[] colValues_)
        {
            DataTable t = dm_.T.Tables[table_];
            DataRow r = t.NewRow();
            for (int i = 0; i < colValues_.Length; i += 2) r[(string)colValues_[i]] = colValues_[i + 1];
            t.Rows.Add(r);
            return r;
        }

        /// <summary>贈与税の申告書 2 人分: 人 1 は明細 6 行（末尾 2 行と途中 1 行が空）で修正申告、人 2 は明細なし</summary>
        private static DataManager KsaData()
        {
            DataManager dm = new DataManager(new DBD());
            // Person 1 has C101 of 0, which the zero-field test needs to see C101 and C107
            // suppressed. Person 2 gets C101 of 500 below.
            AddRow(dm, "KSA0101", "C1", 1, "C2", 1, "C16", "特例", "C18", "平成", "C101", 0m);
            AddRow(dm, "KSA0101", "C1", 2, "C2", 2, "C16", "特例", "C101", 500m);
            // Positions 3, 5 and 6 are empty, so only 5 and 6 trail. Trimming them leaves four
            // rows, with the blank third row kept.
            string[] c110 = { "土地", "家屋", "", "現金", "", "" };
            for (int i = 0; i < c110.Length; i++)
                AddRow(dm, "KSA0102", "C2", 1, "C5", i + 1, "C110", c110[i], "C118", c110[i] == "" ? "" : "5");
            // Person 1's C31 value of 修正 is what the PRINT_SYUSEI field turns into （修正）. Person
            // 2's empty C31 prints as an empty string.
            AddRow(dm, "KZYUZO1", "C1", 1, "C2", 1, "C31", "修正");
            AddRow(dm, "KZYUZO1", "C1", 2, "C2", 2, "C31", "");
            return dm;
        }

        /// <summary>
        /// Returns the first record on the page with a matching name whose condition is not marked
        /// 実体なし. MakeOutRecs runs anew on each call, so the records always reflect the current data
        /// and settings. First throws when nothing matches, so a missing field fails the test.
        /// </summary>
        private static OutRecClass Field(SozokuDrawClass dc_, int page_, string name_)
        {
            return dc_.MakeOutRecs(page_).First(o => o.FieldName.ToString() == name_ && !o.Jyoken.実体なし);
        }

        [Fact]
        public void KSA010_OneDrawClassPerRecord_TrimsEmptyRows_PagesByRowNumPerPage()
        {
            // -1 selects every record. Later calls pass a person number (2 or 9) to restrict the
            // selection.
            SozokuPrintClass pc = new PrintSozoku(KsaData()).MakePrintClass("KSA010", -1);

            Assert.Equal(2, pc.DrawClasses.Count);
            SozokuDrawClass first = (SozokuDrawClass)pc.DrawClasses[0];
            SozokuDrawClass second = (SozokuDrawClass)pc.DrawClasses[1];
            // 末尾の空 2 行だけ落ち、途中の空行は残る: 4 行 → 3 行ずつで 2 ページ
            Assert.Equal(new[] { "土地", "家屋", "", "現金" }, first.DataRows[1].Select(r => (string)r["C110"]).ToArray());
            Assert.Equal(2, first.MaxPageNo);
            // Person 2 has no detail rows but still gets one page.
            Assert.Equal(0, second.DataRows[1].Length);
            Assert.Equal(1, second.MaxPageNo);
            // 2 ページ目は 4 行目だけ
            Assert.Equal(new[] { "現金" }, first.MakeOutRecs(2).Where(o => o.FieldName.ToString() == "KSA010_D_2_C110").Select(o => o.Text[0]).ToArray());
            // The stored C118 value 5 prints as (5) on page 2.
            Assert.Equal("(5)", Field(first, 2, "KSA010_D_2_C118").Text[0]);

            // 画面のキー（人 2）なら 1 件、表にない人なら何も選ばない
            PrintSozoku ps = new PrintSozoku(KsaData());
            Assert.Equal(1, ps.MakePrintClass("Z00000", 2).DrawClasses.Count);
            SozokuPrintClass none = ps.MakePrintClass("KSA010", 9);
            Assert.Equal(0, none.DrawClasses.Count);
            // 申告書の行がない人を選んでも様式は作られ、被相続人の行は選ばれない
            none.SetSelectedItems(new List<string> { "C2=" }, new List<int> { 9 });
            Assert.Empty(((SozokuDrawClass)none.DrawClasses[0]).DataRows[2]);
        }

        [Fact]
        public void KSA010_HooksPrintSyuseiAndHideC16WithoutTPZ1_1_1()
        {
            // The setting object is shared, so the flag is saved here and restored in finally to
            // keep other tests unaffected.
            Setting setting = ConfigManager.GetInstance().Setting;
            bool saved = setting.SozokSetting.IsTPZ1_1_1;
            try
            {
                SozokuPrintClass pc = new PrintSozoku(KsaData()).MakePrintClass("KSA010", -1);
                SozokuDrawClass syusei = (SozokuDrawClass)pc.DrawClasses[0];
                SozokuDrawClass normal = (SozokuDrawClass)pc.DrawClasses[1];
                Assert.Equal("（修正）", Field(syusei, 1, "PRINT_SYUSEI").Text[0]);
                Assert.Equal("", Field(normal, 1, "PRINT_SYUSEI").Text[0]);
                // The stored C18 value 平成 prints as 4.
                Assert.Equal("4", Field(syusei, 1, "KSA010_D_1_C18").Text[0]);

                setting.SozokSetting.IsTPZ1_1_1 = true;
                // Field rebuilds the records on each call, so flipping the setting between the two
                // calls changes C16's IsPrint without a new draw class.
                Assert.True(Field(syusei, 1, "KSA010_D_1_C16").IsPrint);
                setting.SozokSetting.IsTPZ1_1_1 = false;
                Assert.False(Field(syusei, 1, "KSA010_D_1_C16").IsPrint);
            }
            finally
            {
                setting.SozokSetting.IsTPZ1_1_1 = saved;
            }
        }

        [Fact]
        public void KSA010_ZeroFieldsPrintOnlyWhereTheHookAllows()
        {
            DataManager dm = KsaData();
            SozokuPrintClass pc = new PrintSozoku(dm).MakePrintClass("KSA010", -1);
            SozokuDrawClass person1 = (SozokuDrawClass)pc.DrawClasses[0];
            SozokuDrawClass person2 = (SozokuDrawClass)pc.DrawClasses[1];

            // C107 は C101 が 0 でなければ "0" を印字し、C101 も 0 で KSA0111 がなければ印字しない
            Assert.True(Field(person2, 1, "KSA010_D_1_C107").IsPrint);
            Assert.Equal("0", Field(person2, 1, "KSA010_D_1_C107").Text[0]);
            Assert.Equal("500", Field(person2, 1, "KSA010_D_1_C101").Text[0]);
            // Person 1's C101 is 0 and it has no KSA0111 row, so neither C101 nor C107 prints.
            Assert.False(Field(person1, 1, "KSA010_D_1_C107").IsPrint);
            Assert.False(Field(person1, 1, "KSA010_D_1_C101").IsPrint);

            // 明細の C128 は C110 のある行だけ 0 を印字する（3 行目は途中の空行）
            OutRecClass[] c128 = person1.MakeOutRecs(1).Where(o => o.FieldName.ToString() == "KSA010_D_2_C128").ToArray();
            Assert.Equal(new[] { true, true, false }, c128.Select(o => o.IsPrint).ToArray());

            // KSA0111.C190 が 0 でなく明細の先頭行に C110 があれば C101 も印字する
            AddRow(dm, "KSA0111", "C1", 1, "C2", 1, "C190", 1m);
            Assert.True(Field(person1, 1, "KSA010_D_1_C101").IsPrint);
        }

        [Fact]
        public void HHZ0KN_AddsFlaggedSheetsInOrderForEachSelectedCompany()
        {
            DataManager dm = new DataManager(new DBD());
            // 会社は C10 の順に印字する: 会社 2 が先
            AddRow(dm, "HHZ0KN1", "C1", 1, "C10", 2, "C21", 1, "C23", 1, "C25", 2, "C29", 1);
            AddRow(dm, "HHZ0KN1", "C1", 2, "C10", 1, "C26", 1, "C22", 1);
            AddRow(dm, "HHZ0KN1", "C1", 3, "C10", 0, "C24", 1);
            // Supplies the C3 value that company 1's HHZ010 sheet prints from its second data
            // group.
            AddRow(dm, "HHZ0001", "C1", 1, "C3", "判定");

            // 全件（-1）: 会社ごとに C21–C29 が 1 の表をその順に。会社は C10 の順（3, 2, 1）
            SozokuPrintClass pc = new PrintSozoku(dm).MakePrintClass("HHZ000", -1);
            string[] ids = pc.DrawClasses.Cast<SozokuDrawClass>().Select(d => d.Id).ToArray();
            // Trace: company 3 (C10 0) has C24 and gives HHZ030. Company 2 (C10 1) has C22 and C26
            // and gives HHZ012 and HHZ050. Company 1 (C10 2) has C21, C23 and C29 and gives
            // HHZ010, HHZ020 and HHZ080.
            Assert.Equal(new[] { "HHZ030", "HHZ012", "HHZ050", "HHZ010", "HHZ020", "HHZ080" }, ids);

            // 各表は自分の会社の行を印字する
            SozokuDrawClass hhz010 = (SozokuDrawClass)pc.DrawClasses[3];
            Assert.Equal("1", Field(hhz010, 1, "HHZ010_D_1_C1").Text[0]);
            Assert.Equal("判定", Field(hhz010, 1, "HHZ010_D_2_C3").Text[0]);

            // 会社 2 だけ選べばその表だけ
            ids = new PrintSozoku(dm).MakePrintClass("HHZ0KN", 2).DrawClasses.Cast<SozokuDrawClass>().Select(d => d.Id).ToArray();
            Assert.Equal(new[] { "HHZ012", "HHZ050" }, ids);
        }

        [Fact]
        public void Preview_ShowsEveryPageOfTheReportInThePreviewDialog()
        {
            // Stays -1 if the dialog is never found, so the final assert fails instead of passing
            // by chance.
            int pages = -1;
            // Preview blocks in a modal dialog. This timer ticks inside that dialog's message
            // loop, reads the page count and closes the dialog so Preview can return.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    Hand.Fendevio.Lambda.PrintPreviewDialog dialog = f as Hand.Fendevio.Lambda.PrintPreviewDialog;
                    if (dialog == null) continue;
                    timer.Stop();
                    pages = dialog.PageImages.Count;
                    dialog.Close();
                    return;
                }
            };
            timer.Start();
            // 人 1 は 2 ページ、人 2 は 1 ページ
            new PrintSozoku(KsaData()).Preview("KSA010", -1);
            // 3 is 2 pages for person 1 (four rows at three per page) plus 1 page for person 2.
            Assert.Equal(3, pages);
        }
    }
}
