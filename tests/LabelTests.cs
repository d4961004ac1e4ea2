/*
 * Drives the gradient and glass labels off-screen. Each test sets colours and geometry, renders
 * the control to a bitmap and samples single pixels against expected colours within a tolerance.
 * Hover is simulated by calling Control's protected mouse handlers through reflection, so no real
 * pointer or visible window is needed. The last test also checks that the range-checked setters
 * throw.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using garrino;
using Xunit;

namespace SignedSealedAndDelivered.Tests
{
    public class LabelTests
    {
        /// <summary>
        /// Each call makes a new bitmap the size of the label and paints it again, so a pixel
        /// sampled after a property change shows that change.
        /// </summary>
        static Bitmap Render(Control label)
        {
            // OnPaint sets BackColor to the end colour, which the background of the next paint shows
            Bitmap bitmap = new Bitmap(label.Width, label.Height);
            label.DrawToBitmap(bitmap, new Rectangle(0, 0, label.Width, label.Height));
            label.DrawToBitmap(bitmap, new Rectangle(0, 0, label.Width, label.Height));
            return bitmap;
        }

        /// <summary>
        /// Finds the protected handler by name on Control and invokes it with EventArgs.Empty;
        /// MethodInfo.Invoke dispatches virtually, so the label's own override runs.
        /// </summary>
        static void Mouse(Control label, string handler)
        {
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Adds the absolute R, G and B differences and ignores alpha. For example, red (255,0,0)
        /// against (240,10,5) differs by 30 and passes, which leaves room for blending at band
        /// edges.
        /// </summary>
        static void Near(Color expected, Color actual)
        {
            Assert.True(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B) < 40, expected + " but " + actual);
        }

        [Fact]
        public void GradientLabelPaintsItsBandFromTheOffsetAndSwapsToTheHoverColours()
        {
            // With offset 10 and height 20 the band covers rows 10 to 29, so row 10 should show
            // the start colour and row 29 the end colour; row 5 lies above the band and shows the
            // background.
            GradientLabel label = new GradientLabel { Size = new Size(100, 40), GradientColorFrom = Color.Red, GradientColorTo = Color.Blue, GradientOffset = 10, GradientHeight = 20 };
            label.GradientHover = true;
            label.GradientHoverColorFrom = Color.Yellow;
            label.GradientHoverColorTo = Color.Lime;
            Near(Color.Blue, Render(label).GetPixel(50, 5));
            Near(Color.Red, Render(label).GetPixel(50, 10));
            Near(Color.Blue, Render(label).GetPixel(50, 29));

            // Entering with hover on swaps in the hover pair, so the band's first row turns
            // yellow.
            Mouse(label, "OnMouseEnter");
            Near(Color.Yellow, Render(label).GetPixel(50, 10));
            Mouse(label, "OnMouseLeave");
            // With the inverse flag set the hover pair is reversed, so the first row shows lime
            // instead; after leaving, the normal red returns.
            label.GradientHoverInverse = true;
            Mouse(label, "OnMouseEnter");
            Near(Color.Lime, Render(label).GetPixel(50, 10));
            Mouse(label, "OnMouseLeave");
            Near(Color.Red, Render(label).GetPixel(50, 10));
        }

        [Fact]
        public void GlassLabelSplitsDullAtTheGradientHeightAndGlossAtHalfWithTheMidDarkened()
        {
            // In the dull style the test expects the from colour at the top, the mid colour just
            // past GradientHeight (row 11) and the to colour near the bottom row.
            GlassLabel label = new GlassLabel { Size = new Size(100, 40), GradientColorFrom = Color.Red, GradientColorMid = Color.FromArgb(200, 100, 50), GradientColorTo = Color.Blue, GradientHeight = 10 };
            Near(Color.Red, Render(label).GetPixel(50, 1));
            Near(Color.FromArgb(200, 100, 50), Render(label).GetPixel(50, 11));
            Near(Color.Blue, Render(label).GetPixel(50, 38));

            // Gloss splits at half the height, so on a 40-pixel label row 19 still shows the mid
            // colour and row 20 shows the mid colour with each channel divided by the depth of 2:
            // (200,100,50) becomes (100,50,25).
            label.GradientGloss = GlassLabel.GradientEffect.Gloss;
            label.GlassDepth = 2;
            Near(Color.FromArgb(200, 100, 50), Render(label).GetPixel(50, 19));
            Near(Color.FromArgb(100, 50, 25), Render(label).GetPixel(50, 20));

            label.GradientHover = true;
            label.GradientHoverColorFrom = Color.Yellow;
            label.GradientHoverColorTo = Color.Lime;
            label.GradientHoverInverse = true;
            // The glass label takes the inverse hover pair as well, so its top row turns lime
            // while the pointer is over it.
            Mouse(label, "OnMouseEnter");
            Near(Color.Lime, Render(label).GetPixel(50, 1));
            Mouse(label, "OnMouseLeave");
            Near(Color.Red, Render(label).GetPixel(50, 1));
        }

        [Fact]
        public void SettersRefuseOutOfRangeValuesAndTheEdgeStatesPaint()
        {
            // A zero height, a zero offset and glass depths of 0 and 10.5 must all throw; depths
            // of 0.5 and 2 are accepted elsewhere in these tests.
            Assert.ThrowsAny<Exception>(() => new GradientLabel().GradientHeight = 0);
            Assert.ThrowsAny<Exception>(() => new GradientLabel().GradientOffset = 0);
            Assert.ThrowsAny<Exception>(() => new GlassLabel().GlassDepth = 0);
            Assert.ThrowsAny<Exception>(() => new GlassLabel().GlassDepth = 10.5);

            // A gradient height of 39 on a 40-pixel label leaves one row below it; this first
            // render only has to finish without throwing.
            GlassLabel label = new GlassLabel { Size = new Size(100, 40), GradientColorMid = Color.FromArgb(200, 100, 50), GradientHeight = 39 };
            Render(label);
            label.GradientGloss = GlassLabel.GradientEffect.Gloss;
            // A depth of 0.5 doubles the mid colour: (200,100,50) becomes (400,200,100), and 400
            // is held at 255.
            label.GlassDepth = 0.5;
            Near(Color.FromArgb(255, 200, 100), Render(label).GetPixel(50, 20));
        }
    }
}
