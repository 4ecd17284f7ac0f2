/*
 * Adds a design-time verb to a DataListColumnSettings component. Choosing the verb opens a
 * DataListColumnSettingsDesignerForm as a modal dialog bound to that component, and the form is
 * disposed when the dialog closes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Design;

namespace Hand.Fendevio.Lambda
{
    //http://www.atmarkit.co.jp/fdotnet/dotnettips/390designertoolstrip/designertoolstrip.html
    //http://www.microsoft.com/japan/msdn/community/columns/susumu/toolstrip.aspx
    //http://msdn.microsoft.com/ja-jp/library/system.componentmodel.design.designerverb.designerverb.aspx
    //http://msdn.microsoft.com/ja-jp/library/system.componentmodel.design.designerverb.aspx
    public class DataListColumnSettingsDesigner:ComponentDesigner
    {
        /// <summary>
        /// The verb list is rebuilt on each get, so every query returns a new collection holding
        /// one verb wired to Launch_designer.
        /// </summary>
        public override DesignerVerbCollection Verbs
            {
                get
                {
                    DesignerVerb[] verbs = new DesignerVerb[]{
                        new DesignerVerb("魔法陣 DataListColumnSettings デザイナー",new EventHandler(Launch_designer))
                        };
 
                    return new DesignerVerbCollection(verbs);
                }
            }


        private void Launch_designer(Object sender, EventArgs e)
        {
            // The as cast gives null when the designed component is not a DataListColumnSettings,
            // and that null is still passed to the form.
            DataListColumnSettings x = Component as DataListColumnSettings;
            using (DataListColumnSettingsDesignerForm f = new DataListColumnSettingsDesignerForm())
            {
                f.DataListColumnSettings1 = x;
                f.ShowDialog();
            }
        }


    }
}
