/*
 * Removes overlaps between layout windows by snapping the later of two overlapping windows flush
 * against an edge of the earlier one. The constructor puts the windows largest first. Each
 * NextIteration pass visits every pair and ranks the four edge placements of the later window by
 * travel distance plus how far the combined bounds stray from the screen aspect. It then takes the
 * cheapest placement that window has never held before. Attempts and SnapIteration carry state
 * across passes, and the return value says whether another pass could change anything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Switcher.TileLayout
{
    public class SnapRectangleLayoutAlgorithm : LayoutAlgorithm<SnapRectangleLayoutAlgorithm.Window>
    {
        public enum WindowEdge
        {
            None,
            Left,
            Top,
            Right,
            Bottom
        }

        public class Window : LayoutWindow
        {
            /// <summary>
            /// Number of the pass in which this window last moved; a window moved in the current
            /// pass is skipped as a target for the rest of that pass.
            /// </summary>
            public int SnapIteration;
            /// <summary>
            /// Every rectangle this window has been snapped to; a placement already recorded is
            /// refused, which keeps windows from cycling between the same positions.
            /// </summary>
            public Dictionary<RectangleF, bool> Attempts = new Dictionary<RectangleF, bool>();
        }

        private int _iteration = 0;
        /// <summary>
        /// Scratch buffers reused for each overlapping pair, holding the four candidate costs and
        /// their edges in matching order.
        /// </summary>
        private float[] _moveCosts = new float[4];
        private WindowEdge[] _moveEdges = new WindowEdge[4];

        public SnapRectangleLayoutAlgorithm(float screenAspect, LayoutWindowProperties[] windows)
            : base(screenAspect, windows)
        {
            // Largest area first, with ties ordered by SortingIndex ascending, so in each pair the
            // earlier window is at least as large and the later one is the one moved.
            Array.Sort<Window>(Windows, delegate(Window a, Window b)
            {
                float areaA = Utility.GetArea(a.Bounds), areaB = Utility.GetArea(b.Bounds);

                if (areaA == areaB)
                    return a.SortingIndex.CompareTo(b.SortingIndex);

                return -1 * areaA.CompareTo(areaB);
            });
        }

        /// <summary>
        /// Places the given edge of sourceRect flush against the opposite edge of targetRect,
        /// changing one coordinate and keeping the size. For example, Left sets X to the target's
        /// Right, so the source ends up just right of the target.
        /// </summary>
        private static RectangleF SnapRectangle(RectangleF sourceRect, WindowEdge sourceEdge, RectangleF targetRect)
        {
            switch (sourceEdge)
            {
                case WindowEdge.Left:
                    sourceRect.X = targetRect.Right;
                    break;

                case WindowEdge.Top:
                    sourceRect.Y = targetRect.Bottom;
                    break;

                case WindowEdge.Right:
                    sourceRect.X = targetRect.Left - sourceRect.Width;
                    break;

                case WindowEdge.Bottom:
                    sourceRect.Y = targetRect.Top - sourceRect.Height;
                    break;
            }

            return sourceRect;
        }

        private static void CalculateSnapCosts(RectangleF sourceRect, RectangleF targetRect, RectangleF currentBounds, 
            float screenAspect, float[] costs, WindowEdge[] edges)
        {
            edges[0] = WindowEdge.Right;
            // The base cost is how far the source must travel along that axis to reach the chosen
            // edge.
            costs[0] = Math.Abs(sourceRect.Right - targetRect.Left);
            edges[1] = WindowEdge.Left;
            costs[1] = Math.Abs(sourceRect.Left - targetRect.Right);
            edges[2] = WindowEdge.Bottom;
            costs[2] = Math.Abs(sourceRect.Bottom - targetRect.Top);
            edges[3] = WindowEdge.Top;
            costs[3] = Math.Abs(sourceRect.Top - targetRect.Bottom);

            for (int i = 0; i < edges.Length; i++)
            {
                RectangleF newRect = RectangleF.Union(currentBounds, SnapRectangle(sourceRect, edges[i], targetRect));

                // Aspect mismatch of the grown bounds. With screenAspect 1.5 and a 300 by 100
                // union, costW is |300-150|=150 and costH is |100-200|=100, so 150 is added.
                float costW = Math.Abs(newRect.Width - newRect.Height * screenAspect);
                float costH = Math.Abs(newRect.Height - newRect.Width / screenAspect);

                costs[i] += Math.Max(costW, costH);
            }

            // Sorts the costs ascending and reorders edges in step with them, so edges[0] becomes
            // the cheapest placement.
            Array.Sort<float, WindowEdge>(costs, edges);
        }

        private bool AttemptSnap(Window source, WindowEdge sourceEdge, Window target)
        {
            RectangleF newRect = SnapRectangle(source.WorkingBounds, sourceEdge, target.WorkingBounds);

            if (!source.Attempts.ContainsKey(newRect))
            {
                source.Attempts.Add(newRect, true);
                source.WorkingBounds = newRect;
                source.SnapIteration = _iteration;
                return true;
            }

            return false;
        }

        public override bool NextIteration()
        {
            _iteration++;

            RectangleF currentBounds = GetBounds();

            int intersections = 0;
            int moves = 0;
            for (int i = 0; i < Windows.Length; i++)
            {
                Window sourceWindow = Windows[i];
                for (int j = i + 1; j < Windows.Length; j++)
                {
                    Window targetWindow = Windows[j];

                    if (targetWindow.SnapIteration == _iteration)
                        continue;

                    RectangleF sourceRect = sourceWindow.WorkingBounds;
                    RectangleF targetRect = targetWindow.WorkingBounds;

                    // Intersect yields an empty rectangle for windows that only share an edge, so
                    // neighbours that are already snapped do not count as overlapping.
                    if (RectangleF.Intersect(sourceRect, targetRect).IsEmpty)
                        continue;

                    intersections++;

                    CalculateSnapCosts(targetWindow.WorkingBounds, sourceWindow.WorkingBounds, currentBounds,
                        ScreenAspect, _moveCosts, _moveEdges);

                    // Tries placements from cheapest upward; if all four were tried in earlier
                    // passes, the window stays where it is for this pair.
                    for (int k = 0; k < _moveCosts.Length; k++)
                    {
                        if (AttemptSnap(targetWindow, _moveEdges[k], sourceWindow))
                        {
                            moves++;
                            // Grows the bounds so later cost estimates in this pass see the
                            // window's new position.
                            currentBounds = RectangleF.Union(currentBounds, targetWindow.WorkingBounds);
                            break;
                        }
                    }
                }
            }

            // False when no overlaps remain, or when overlaps remain but none of them found an
            // untried placement; either way another pass would change nothing.
            if (intersections == 0)
                return false;

            if (moves == 0)
                return false;

            return true;
        }
    }
}
