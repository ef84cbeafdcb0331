/*
 * Iteratively separates overlapping rectangles by snapping one against an edge of another,
 * steering the overall bounding box toward the screen aspect ratio. The constructor orders Windows
 * largest area first, with ties broken by SortingIndex, so in each overlapping pair the later
 * window is the one moved. Each NextIteration scans every pair once, tries snap edges from
 * cheapest to dearest, and records each position a window is snapped to so it never snaps back
 * there. Callers repeat NextIteration until it returns false, meaning either nothing overlaps or
 * no window could move.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Switcher.Windowing.RectangleLayout
{
    public class SnapRectangleLayoutAlgorithm : RectangleAlgorithm<SnapRectangleLayoutAlgorithm.Window>
    {
        public enum WindowEdge
        {
            None,
            Left,
            Top,
            Right,
            Bottom
        }

        public SnapRectangleLayoutAlgorithm(float screenAspect, RectangleWindowProperties[] windows)
            : base(screenAspect, windows)
        {
            // Sort windows by size and index
            Array.Sort(Windows, delegate(Window a, Window b)
            {
                float areaA = Utility.GetArea(a.Bounds);
                float areaB = Utility.GetArea(b.Bounds);
                if (areaA == areaB)
                {
                    return a.SortingIndex.CompareTo(b.SortingIndex);
                }
                else
                {
                    // Negated so larger areas come first: areas 100 and 50 compare as 1, which
                    // negates to -1, placing 100 first.
                    return -1 * areaA.CompareTo(areaB); // in reverse order
                }
            });
        }

        public class Window : RectangleWindow
        {
            /// <summary>
            /// Holds the number of the iteration in which this window last moved; a window already
            /// moved in the current pass is skipped as a mover until the next pass.
            /// </summary>
            public int SnapIteration;
            /// <summary>
            /// Used as a set of positions this window has been snapped to; the bool value is never
            /// read.
            /// </summary>
            public Dictionary<RectangleF, bool> Attempts = new Dictionary<RectangleF, bool>();
        }

        private int _iteration;

        public override bool NextIteration()
        {
            _iteration += 1;
            // Widened by each snapped rectangle, so later cost estimates in this pass see the
            // layout as it now stands; it never shrinks within a pass.
            RectangleF currentBounds = GetBounds();

            int intersectionCount = 0;
            int changeCount = 0;

            for (int i = 0; i < Windows.Length; ++i)
            {
                Window window1 = Windows[i];

                for (int k = i + 1; k < Windows.Length; ++k)
                {
                    Window window2 = Windows[k];

                    if (window2.SnapIteration != _iteration)
                    {
                        RectangleF bounds1 = window1.WorkingBounds;
                        RectangleF bounds2 = window2.WorkingBounds;

                        RectangleF intersection = RectangleF.Intersect(bounds1, bounds2);
                        // Rectangles that only share an edge intersect with zero width or height,
                        // which counts as empty, so snapped neighbours no longer count as
                        // overlapping.
                        if (!intersection.IsEmpty)
                        {
                            intersectionCount += 1;

                            CalculateSnapCosts(window2.WorkingBounds,
                                window1.WorkingBounds, currentBounds,
                                ScreenAspect,
                                _moveCosts, _moveEdges);

                            // Costs were sorted ascending, so the first edge leading to an untried
                            // position is taken. If all four were tried before, the pair stays
                            // overlapping with no change.
                            for (int j = 0; j < _moveCosts.Length; ++j)
                            {
                                if (AttemptSnap(window2, _moveEdges[j], window1))
                                {
                                    changeCount += 1;
                                    currentBounds = RectangleF.Union(currentBounds, window2.WorkingBounds);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (intersectionCount == 0)
            {
                return false; // complete layout
            }

            if (changeCount == 0)
            {
                return false; // unable to make any more changes
            }

            return true;
        }

        /// <summary>
        /// Moves the rectangle so the named edge touches the opposite edge of the target, keeping
        /// its size. For example, with X 10, width 30 and target Left 50, Right gives X = 50 - 30 =
        /// 20. None returns it unchanged.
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

        /// <summary>
        /// Each cost is the distance the source moves plus a penalty for how far the resulting
        /// union strays from screenAspect. For a 100x100 union at aspect 2, widthDelta is |100 -
        /// 200| = 100 and heightDelta is |100 - 50| = 50, so 100 is added.
        /// </summary>
        private static void CalculateSnapCosts(RectangleF sourceRect, RectangleF targetRect, RectangleF currentBounds, 
            float screenAspect,
            float[] costs, WindowEdge[] edges)
        {
            // Compute cost of moving window's right edge next to target's left edge
            edges[0] = WindowEdge.Right;
            costs[0] = Math.Abs(sourceRect.Right - targetRect.Left);

            // Compute cost of moving window's left edge next to target's right edge
            edges[1] = WindowEdge.Left;
            costs[1] = Math.Abs(sourceRect.Left - targetRect.Right);

            // Compute cost of moving window's bottom edge next to target's top edge
            edges[2] = WindowEdge.Bottom;
            costs[2] = Math.Abs(sourceRect.Bottom - targetRect.Top);

            // Compute cost of moving window's top edge next to target's bottom edge
            edges[3] = WindowEdge.Top;
            costs[3] = Math.Abs(sourceRect.Top - targetRect.Bottom);

            // Compute the total bounds resulting from each potential snap.
            // Also add in the cost associated with shifting the overall bounds away from the desired screen aspect ratio.
            for (int i = 0; i < edges.Length; ++i)
            {
                RectangleF snappedRect = SnapRectangle(sourceRect, edges[i], targetRect);
                RectangleF resultingBounds = RectangleF.Union(currentBounds, snappedRect);
                float widthDelta = Math.Abs(resultingBounds.Width - resultingBounds.Height * screenAspect);
                float heightDelta = Math.Abs(resultingBounds.Height - resultingBounds.Width / screenAspect);
                costs[i] += Math.Max(widthDelta, heightDelta);
            }

            // Sorts costs ascending and reorders edges to match. Array.Sort is not stable, so
            // edges with equal cost may come out in any order.
            Array.Sort(costs, edges);
        }

        private bool AttemptSnap(Window source, WindowEdge sourceEdge, Window target)
        {
            RectangleF snappedRect = SnapRectangle(source.WorkingBounds, sourceEdge, target.WorkingBounds);

            // Keys compare by exact float equality, so only a position identical to one already
            // tried is refused.
            if (source.Attempts.ContainsKey(snappedRect) == false)
            {
                source.Attempts.Add(snappedRect, true);
                source.WorkingBounds = snappedRect;
                source.SnapIteration = _iteration;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scratch arrays reused for every pair; their contents are valid only until the next
        /// CalculateSnapCosts call.
        /// </summary>
        private float[] _moveCosts = new float[4];
        private WindowEdge[] _moveEdges = new WindowEdge[4];
    }
}
