/*
 * Collects the drawing objects for a combined print job. It selects rows from the "HHZ0KN1" table
 * of the shared DataManager and checks each row's flag columns. For each flag equal to 1, it runs
 * the matching sub-print class for that row's C1 value. The drawings from all of these are
 * appended to the inherited drawClasses list in a fixed order.
 */
using System.Collections.Generic;
using Hand.Fendevio.Sozok26.Print;
using Hand.Fendevio.Lambda;
using DB = DenshiMaster.DBD;

namespace Hand.Fendevio.Sozok26
{
	class PrintHHZ0KN : SozokuPrintClass
	{
        public PrintHHZ0KN(string id_, DataManager dm_)
            : base(id_, dm_)
        {

        }

        /// <summary>
        /// Each list element pairs a column prefix with a value by index. The filter is built from
        /// columnNameList_.Count, so valueList_ needs at least that many entries.
        /// </summary>
        public override void SetSelectedItems(List<string> columnNameList_, List<int> valueList_)
        {
            string selectStr = "";
            if (columnNameList_ != null && valueList_ != null)
            {
                // The terms are joined with OR, so a row matching any term is selected. For
                // example, ["C1=", "C1="] with [5, 7] gives "C1=5 OR C1=7".
                for (int i = 0; i < columnNameList_.Count; i++)
                {
                    if (selectStr != string.Empty)
                        selectStr += " OR ";
                    selectStr += columnNameList_[i] + valueList_[i].ToString();
                }
            }

            // If either list is null or empty, selectStr stays empty, and DataTable.Select with an
            // empty filter returns every row. Rows come back sorted by C10, so pages appear in C10
            // order.
            var rowSet = (DB.HHZ0KN1Row[])this.DataManager.T.Tables["HHZ0KN1"].Select(selectStr, "C10");
            SozokuPrintClass pc = null;
            foreach (var r in rowSet)
            {
                // The flag checks are independent. One row can add several reports, which are
                // added in this order: HHZ010, HHZ012, HHZ020, HHZ030, HHZ040, HHZ050, HHZ060,
                // HHZ070 and HHZ080.
                if (r.C21 == 1)
                {
                    pc = new PrintHHZ010("HHZ010", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C22 == 1)
                {
                    pc = new PrintHHZ012("HHZ012", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }

                if (r.C23 == 1)
                {
                    pc = new PrintHHZ020("HHZ020", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C24 == 1)
                {
                    pc = new PrintHHZ030("HHZ030", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C25 == 1)
                {
                    pc = new PrintHHZ040("HHZ040", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C26 == 1)
                {
                    pc = new PrintHHZ050_1("HHZ050", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C27 == 1)
                {
                    pc = new PrintHHZ060("HHZ060", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C28 == 1)
                {
                    pc = new PrintHHZ070("HHZ070", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
                if (r.C29 == 1)
                {
                    pc = new PrintHHZ080("HHZ080", this.DataManager);
                    pc.SetSelectedItems("C1=", r.C1);
                    this.drawClasses.AddRange(pc.DrawClasses);
                }
            }
        }
    }
}
