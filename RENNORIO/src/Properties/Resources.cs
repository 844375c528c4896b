/*
 * Draws the program's icons in code with GDI+: four drive icons through DrawDrive, and two 16×16
 * play-state icons. Each property draws a new Bitmap on every read, so repeated reads give
 * separate images that the caller owns. The drive icons differ only in label and color, orange for
 * selected and grey for normal.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RENNORIO.Properties
{
    /*! \brief RENNORIOの画像リソース\n
     * デバイス一覧のアイコン(DJデバイス/USBドライブ、選択中/通常)と、コンテンツ一覧の再生状態アイコン\n
     * 元の画像ファイルは無いため、ここで描いて作る\n
     */
    internal static class Resources
    {
        /*! \brief DJデバイス(RALRALIX_DJ\154E5000あり)のアイコン、選択中*/
        internal static Image DNHD_0 { get { return DrawDrive("DJ", Color.FromArgb(255, 160, 0)); } }
        /*! \brief DJデバイスのアイコン、通常*/
        internal static Image DNHD_1 { get { return DrawDrive("DJ", Color.FromArgb(150, 150, 150)); } }
        /*! \brief USBドライブのアイコン、選択中*/
        internal static Image USBHD_0 { get { return DrawDrive("USB", Color.FromArgb(255, 160, 0)); } }
        /*! \brief USBドライブのアイコン、通常*/
        internal static Image USBHD_1 { get { return DrawDrive("USB", Color.FromArgb(150, 150, 150)); } }

        /*! \brief 再生中のコンテンツに付けるアイコン(右向き三角)*/
        internal static Image ContentPlay
        {
            get
            {
                // A transparent background lets the icon sit in a list cell; the triangle points
                // right, from x 4 to x 13.
                Bitmap bitmap = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    g.FillPolygon(Brushes.LimeGreen, new Point[] { new Point(4, 3), new Point(13, 8), new Point(4, 13) });
                }
                return bitmap;
            }
        }

        /*! \brief 再生していないコンテンツのアイコン(何も描かない)*/
        internal static Image ContentStop
        {
            get
            {
                // A blank image the same size as ContentPlay, so cells keep their layout when
                // nothing is playing.
                Bitmap bitmap = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Transparent);
                }
                return bitmap;
            }
        }

        /*! \brief ドライブのアイコンを描く(枠の色と文字)*/
        private static Image DrawDrive(string text, Color color)
        {
            // A 48×32 canvas holds a 41×20 outline at (3,6) and a 4-pixel dot near its lower
            // right. The label is centered in the left 34 pixels so it does not cover the dot.
            Bitmap bitmap = new Bitmap(48, 32);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(color, 2))
            using (Brush brush = new SolidBrush(color))
            using (Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold))
            using (StringFormat format = new StringFormat())
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.DrawRectangle(pen, 3, 6, 41, 20);
                g.FillEllipse(brush, 36, 20, 4, 4);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(text, font, brush, new RectangleF(3, 6, 34, 20), format);
            }
            return bitmap;
        }
    }
}
