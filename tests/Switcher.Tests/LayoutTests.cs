/*
 * Checks the snap rectangle layout: a helper runs the algorithm until it settles, and the tests
 * check its output. They assert that no two windows overlap, that each window keeps its input size
 * and index, that windows already apart stay where they were, and that equal windows form a grid
 * with the screen's aspect.
 */
using System.Drawing;
using System.Linq;
using Switcher.Windowing.RectangleLayout;
using Xunit;

namespace Switcher.Tests
{
    public class LayoutTests
    {
        // Runs the snap layout the way RectangleWindowView.LayoutScreen does: NextIteration until it
        // reports no further change, capped at 256 passes.
        private static RectangleWindow[] Layout(float screenAspect, params RectangleF[] bounds)
        {
            // The screen aspect is width over height, so a 1600x1000 screen gives 1.6.
            IRectangleAlgorithm algorithm = new SnapRectangleLayoutAlgorithm(screenAspect,
                bounds.Select(b => new RectangleWindowProperties(b)).ToArray());
            // The loop body is empty because the work is done in the condition, which stops on the
            // first false from NextIteration or after 256 passes.
            for (int i = 0; i < 256 && algorithm.NextIteration(); i++)
            {
            }
            // The order may differ from the input, so the tests map windows back through Index
            // rather than by array position.
            return algorithm.Windows;
        }

        private static void AssertNoOverlap(RectangleWindow[] windows)
        {
            // Each pair is checked once because k starts past i; RectangleF.IntersectsWith counts
            // only a real overlap, so rectangles that share an edge pass.
            for (int i = 0; i < windows.Length; i++)
                for (int k = i + 1; k < windows.Length; k++)
                    Assert.False(windows[i].WorkingBounds.IntersectsWith(windows[k].WorkingBounds),
                        windows[i].WorkingBounds + " overlaps " + windows[k].WorkingBounds);
        }

        [Fact]
        public void OverlappingWindowsAreMovedApartKeepingSizeAndIndexAndSeparateOnesStay()
        {
            // These are a screen-sized window, two overlapping 800x600 windows, a small window
            // near the bottom right and one lying inside the others.
            RectangleF[] input =
            {
                new RectangleF(0, 0, 1600, 1000), new RectangleF(100, 100, 800, 600),
                new RectangleF(300, 200, 800, 600), new RectangleF(1200, 700, 300, 200),
                new RectangleF(50, 50, 400, 300)
            };
            RectangleWindow[] windows = Layout(1.6f, input);

            AssertNoOverlap(windows);
            // Sorting the indices and comparing them to 0..4 proves that each input appears
            // exactly once.
            Assert.Equal(Enumerable.Range(0, input.Length), windows.Select(w => w.Index).OrderBy(i => i));
            foreach (RectangleWindow window in windows)
                Assert.Equal(input[window.Index].Size, window.WorkingBounds.Size);

            // These two windows touch at x = 800 without intersecting, so the layout must leave
            // both exactly in place.
            RectangleF[] apart = { new RectangleF(0, 0, 800, 500), new RectangleF(800, 0, 800, 500) };
            Assert.All(Layout(1.6f, apart), w => Assert.Equal(apart[w.Index], w.WorkingBounds));
        }

        [Fact]
        public void EqualWindowsFormAGridWithTheScreenAspect()
        {
            RectangleF maximized = new RectangleF(0, 0, 1600, 1000);
            RectangleWindow[] windows = Layout(1.6f, maximized, maximized, maximized, maximized);

            AssertNoOverlap(windows);
            RectangleF union = windows.Select(w => w.WorkingBounds).Aggregate(RectangleF.Union);
            // Four 1600x1000 windows in two rows of two span 3200x2000, which is again 1.6 wide
            // per unit of height.
            Assert.Equal(new SizeF(3200, 2000), union.Size);
        }
    }
}
