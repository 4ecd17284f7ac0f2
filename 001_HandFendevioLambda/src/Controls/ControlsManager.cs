/*
 * Holds the calculated-item colour table and a lazily created singleton. On creation, the
 * singleton reads the screen's horizontal DPI once, from the Graphics of a temporary control.
 * CalcColor turns a setting index into a colour.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    // コントロール共通の情報（画面の DPI、計算項目の色）
    public class ControlsManager
    {
        private static ControlsManager instance;

        // 計算項目の背景色（Setting.ColorIndex の番号で選ぶ）
        public static readonly Color[] CalcColors =
        {
            Color.FromArgb(255, 255, 204), Color.FromArgb(204, 255, 255), Color.FromArgb(204, 255, 204),
            Color.FromArgb(255, 228, 225), Color.FromArgb(230, 230, 250), Color.FromArgb(240, 240, 240),
        };

        public static ControlsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new ControlsManager();
                using (Control c = new Control())
                using (Graphics g = c.CreateGraphics())
                {
                    instance.DPI = (int)g.DpiX;
                }
            }
            return instance;
        }

        public int DPI { get; private set; }

        public static Color CalcColor(int index_)
        {
            // Any out-of-range index falls back to the first colour. Example: 6 or -1 gives entry
            // 0.
            return CalcColors[index_ >= 0 && index_ < CalcColors.Length ? index_ : 0];
        }
    }
}
