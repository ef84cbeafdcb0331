/*
 * Lays windows out on a uniform grid whose shape follows the screen's aspect ratio. GridWindowView
 * only supplies GridLayoutAlgorithm through CreateLayoutAlgorithm. The base view runs the
 * algorithm and then scales and places the result. The algorithm finishes in a single call to
 * NextIteration, which writes each window's WorkingBounds.
 */
using System;
using System.Drawing;
using Switcher.Animation;
using Switcher.Windowing.RectangleLayout;

namespace Switcher.Windowing
{
    public class GridWindowView : RectangleWindowView
    {
        #region GridLayoutAlgorithm

        private class GridLayoutAlgorithm : RectangleAlgorithm<RectangleWindow>
        {
            public GridLayoutAlgorithm(float screenAspect,
                RectangleWindowProperties[] windows)
                : base(screenAspect, windows)
            {
            }

            public override bool NextIteration()
            {
                RectangleWindow[] windows = Windows;
                int windowCount = windows.Length;

                if (windowCount <= 0)
                    return false;

                float aspectRatio = ScreenAspect;

                // gridSquareSize is the row count at which rows × columns is about windowCount and
                // columns ÷ rows equals the screen aspect. Example: 5 windows at 16:9 (≈1.778)
                // give √(5 / 1.778) ≈ 1.68 rows and 2.98 columns, which round up to a 3 × 2 grid.
                float gridSquareSize = (float)Math.Sqrt(
                    windowCount / aspectRatio);

                float gridWidthF = aspectRatio * gridSquareSize;

                int gridHeight = (int)Math.Ceiling(gridSquareSize);
                int gridWidth = (int)Math.Ceiling(gridWidthF);

                // A column is tried when rounding the width up made the grid wider than the screen's
                // shape, else a row.
                if (gridWidth / gridSquareSize > aspectRatio)
                {
                    // A column or row is dropped only if the smaller grid still holds every
                    // window. In the 5-window example 3 / 1.68 ≈ 1.79 exceeds 1.778, but 2 × 2 = 4
                    // < 5, so the grid stays 3 × 2.
                    if (gridHeight * (gridWidth - 1) >= windowCount)
                        gridWidth--;
                }
                else if ((gridHeight - 1) * gridWidth >= windowCount)
                {
                    gridHeight--;
                }

                // Compute max size.
                SizeF gridItemSize = SizeF.Empty;
                // The cell takes the largest width and the largest height found among all windows,
                // so every cell has that one shared size.
                for (int i = 0; i < windowCount; i++)
                {
                    SizeF boundsSize = windows[i].Bounds.Size;
                    gridItemSize.Width = Math.Max(gridItemSize.Width,
                        boundsSize.Width);
                    gridItemSize.Height = Math.Max(gridItemSize.Height,
                        boundsSize.Height);
                }

                int col = 0;
                int row = 0;
                // Windows fill cells left to right and wrap to a new row after gridWidth cells;
                // gridHeight is read only by the trimming above. Each window is fit-centred in its
                // cell and keeps its own proportions.
                for (int i = 0; i < windowCount; i++)
                {
                    RectangleF bounds = windows[i].Bounds;
                    RectangleF gridBounds = new RectangleF(
                        col * gridItemSize.Width, row * gridItemSize.Height,
                        gridItemSize.Width, gridItemSize.Height);

                    windows[i].WorkingBounds = Utility.Center(
                        bounds, gridBounds, CenterScalingMode.Fit);

                    col++;
                    if (col >= gridWidth)
                    {
                        col = 0;
                        row++;
                    }
                }

                // Returning false ends the base view's iteration loop after this single pass.
                return false;
            }
        }

        #endregion

        public GridWindowView(WindowSession session, AnimationGroup animation)
            :
            base(session, animation)
        {
        }

        protected override IRectangleAlgorithm CreateLayoutAlgorithm(
            float screenAspect, RectangleWindowProperties[] windows)
        {
            return new GridLayoutAlgorithm(screenAspect, windows);
        }
    }
}
