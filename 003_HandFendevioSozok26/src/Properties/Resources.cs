/*
 * Supplies every screen icon from one fully transparent 16x16 icon, assembled lazily as an
 * in-memory .ico stream and cached in a static field.
 */
using System.Drawing;
using System.IO;

namespace Hand.Fendevio.Sozok26.Properties
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     画面のアイコン。すべて空白（透明）の
    ///     16x16 アイコンを使う。
    /// </summary>
    /// ------------------------------------------------------------------------
    internal class Resources
    {
        /// <summary>
        /// Built on first access and then returned by every icon property, so all six share one
        /// Icon instance.
        /// </summary>
        private static Icon blank;

        internal static Icon Kihon { get { return Blank; } }
        internal static Icon Hojinzei { get { return Blank; } }
        internal static Icon Tihouzei { get { return Blank; } }
        internal static Icon Oufuku { get { return Blank; } }
        internal static Icon ToukaMenzei { get { return Blank; } }
        internal static Icon Itiran { get { return Blank; } }

        /// <summary>透明な 16x16・32bit の .ico をメモリ上で組み立てて読む。</summary>
        private static Icon Blank
        {
            get
            {
                if (blank != null) return blank;
                const int size = 16;
                // The image size is the 40-byte header plus 16×16 pixels at 4 bytes (1024) plus
                // the AND mask (64), 1128 bytes in all.
                int imageBytes = 40 + size * size * 4 + size * 4;
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                // ICONDIR
                w.Write((short)0); w.Write((short)1); w.Write((short)1);
                // ICONDIRENTRY
                w.Write((byte)size); w.Write((byte)size); w.Write((byte)0); w.Write((byte)0);
                // The image data starts right after the 6-byte directory and the single 16-byte
                // entry, at offset 22.
                w.Write((short)1); w.Write((short)32); w.Write(imageBytes); w.Write(6 + 16);
                // BITMAPINFOHEADER（高さは XOR と AND の2面分）
                w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
                w.Write(0); w.Write(size * size * 4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
                // 色はすべて透明、AND マスクはすべて 1（透過）
                w.Write(new byte[size * size * 4]);
                // The 1-bit AND mask takes 4 bytes per row, because each 16-pixel row is padded to
                // 32 bits, and there are 16 rows.
                for (int i = 0; i < size * 4; i++) w.Write((byte)0xFF);
                w.Flush();
                ms.Position = 0;
                blank = new Icon(ms);
                return blank;
            }
        }
    }
}
