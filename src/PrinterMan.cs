/*
 * Prints text to the default printer, one line per row. When a page's margin area is full, the
 * rest goes onto further pages. Instance hands out one shared object, created on first use.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Linq;

namespace PriveZa
{
    /// <summary>
    /// 小票打印, 打印到默认打印机
    /// </summary>
    class PrinterMan
    {
        private static PrinterMan _printerMan;

        public static PrinterMan Instance()
        {
            if (_printerMan == null)
            {
                _printerMan = new PrinterMan();
            }
            return _printerMan;
        }

        /// <summary>
        /// 逐行打印文字, 用有中文字形的字体
        /// </summary>
        public void PrintDefaultUSBEX(string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            int next = 0;
            // Takes the first installed font among the three names. If none is installed, it asks
            // for SimSun by name.
            string family = new InstalledFontCollection().Families.Select(f => f.Name)
                .FirstOrDefault(f => f == "宋体" || f == "SimSun" || f == "WenQuanYi Zen Hei") ?? "SimSun";
            using (Font font = new Font(family, 10))
            using (PrintDocument doc = new PrintDocument())
            {
                doc.DocumentName = "小票";
                doc.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    float lineHeight = font.GetHeight(e.Graphics);
                    // A line is drawn only if it fits above the bottom margin, and next carries
                    // over to the next page. For example, 50 lines of height 20 fill a 1000-high
                    // margin area.
                    for (; next < lines.Length && y + lineHeight <= e.MarginBounds.Bottom; next++, y += lineHeight)
                        e.Graphics.DrawString(lines[next], font, Brushes.Black, e.MarginBounds.Left, y);
                    e.HasMorePages = next < lines.Length;
                };
                doc.Print();
            }
        }
    }
}
