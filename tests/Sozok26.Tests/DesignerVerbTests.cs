/*
 * Checks that the first designer verb opens the designer form on the very component the designer
 * was initialized with.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Xunit;

namespace Sozok26.Tests
{
    public class DesignerVerbTests
    {
        [Fact]
        public void VerbOpensTheDesignerFormOnTheComponent()
        {
            DataListColumnSettings settings = new DataListColumnSettings();
            DataListColumnSettingsDesigner designer = new DataListColumnSettingsDesigner();
            designer.Initialize(settings);
            DataListColumnSettings shown = null;
            // Invoke is expected to block in a modal loop, so a Windows Forms timer ticking on
            // that loop every 100 ms finds the dialog, records its component and closes it, which
            // lets Invoke return.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    DataListColumnSettingsDesignerForm dialog = f as DataListColumnSettingsDesignerForm;
                    if (dialog == null) continue;
                    timer.Stop();
                    shown = dialog.DataListColumnSettings1;
                    dialog.Close();
                    return;
                }
            };
            timer.Start();
            DesignerVerb verb = designer.Verbs[0];
            verb.Invoke();
            timer.Dispose();
            Assert.Same(settings, shown);
        }
    }
}
