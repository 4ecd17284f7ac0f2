using System;
using System.Data;
using System.IO;
using DenshiMaster;
using Xunit;

namespace Sozok26.Tests
{
    public class DataTests
    {
        /// <summary>
        /// The reports cast DataTable.Select results to typed row arrays, and a saved return is
        /// read back into a fresh DBD: both must keep the typed rows and the schema's types.
        /// </summary>
        [Fact]
        public void TypedSelectSurvivesSaveAndLoad()
        {
            DBD db = new DBD();
            DataTable t = db.Tables["HHZ0KN1"];
            DataRow r = t.NewRow();
            r["C1"] = 7;
            r["C22"] = 1;
            t.Rows.Add(r);

            StringWriter sw = new StringWriter();
            db.WriteXml(sw, XmlWriteMode.WriteSchema);
            DBD loaded = new DBD();
            loaded.ReadXml(new StringReader(sw.ToString()), XmlReadMode.ReadSchema);

            DBD.HHZ0KN1Row[] rows = (DBD.HHZ0KN1Row[])loaded.Tables["HHZ0KN1"].Select("", "C10");
            Assert.Single(rows);
            Assert.Equal(7, rows[0].C1);
            Assert.Equal(1, rows[0].C22);
            Assert.Equal(0, rows[0].C21);
            Assert.Empty((DBD.KSA0111Row[])loaded.Tables["KSA0111"].Select("C2=1"));
            Assert.Equal(typeof(decimal), loaded.Tables["SZAIRI1"].Columns["C121"].DataType);
        }

        /// <summary>
        /// The shipped form list is read by DataTable.ReadXml; each row's KUBUN must be one of the
        /// menu popups, its ID_KUBUN unique, and KKIHON_KIHON visible (DefaultValueSetProc keys the
        /// new-return defaults on it).
        /// </summary>
        [Fact]
        public void FormListReadsWithMenuKinds()
        {
            DataTable list = new DataTable();
            list.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "FormList.xml"));
            string kinds = ",KIHON,HYOKA,SHINK,OTHER,ZOUYO,DENSHI,";
            System.Collections.Generic.HashSet<string> keys = new System.Collections.Generic.HashSet<string>();
            foreach (DataRow row in list.Rows)
            {
                Assert.Contains("," + row["KUBUN"] + ",", kinds);
                Assert.True(keys.Add(row["ID"] + "_" + row["KUBUN"]));
                Assert.False(string.IsNullOrEmpty(row["TEXT"] as string));
            }
            Assert.Single(list.Select("ID='KKIHON' AND KUBUN='KIHON' AND VISIBLE = true"));
            Assert.Contains("S11F21_SHINK", keys);
        }
    }
}
