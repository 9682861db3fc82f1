/*
 * Marks cell 37 with SetState after a full paint, then repaints only that cell's rectangle. It
 * requires yellow pixels in the cell, which the test takes as the cell's number being drawn again.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CommSetup.Tests
{
    public class AddressMapControlTests
    {
        // 测试用子类: 在位图上绘制, 剪辑区为 clip, 与 Invalidate(clip) 引起的重绘相同
        class Map : AddressMapControl
        {
            public Bitmap Draw(Rectangle clip)
            {
                Bitmap bitmap = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.SetClip(clip);
                    OnPaint(new PaintEventArgs(g, clip));
                }
                return bitmap;
            }
        }

        [Fact]
        public void CellRepaintedBySetStateKeepsItsNumber()
        {
            using (Map map = new Map { Size = new Size(550, 359) })
            {
                // The full paint comes first so that the second draw is a partial repaint, like
                // the one an invalidation would cause.
                map.Draw(map.ClientRectangle).Dispose();
                map.SetState(37, 1);
                // The private Rect array is read by reflection to get cell 37's bounds, which
                // become the clip of the second draw.
                Rectangle cell = ((Rectangle[])typeof(AddressMapControl)
                    .GetField("Rect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(map))[37];
                bool yellow = false;
                using (Bitmap bitmap = map.Draw(cell))
                {
                    for (int x = cell.Left; x < cell.Right; x++)
                        for (int y = cell.Top; y < cell.Bottom; y++)
                        {
                            Color c = bitmap.GetPixel(x, y);
                            // Any single pixel with high red and green and low blue, such as (255,
                            // 255, 0), counts.
                            yellow |= c.R > 200 && c.G > 200 && c.B < 100;
                        }
                }
                Assert.True(yellow);
            }
        }
    }
}
