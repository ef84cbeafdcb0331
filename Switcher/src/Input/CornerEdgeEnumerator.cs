/*
 * Walks the corner and edge values of CornerEdges one at a time and maps each one to a cell of a
 * 3×3 grid. The enumerator is its own enumerable. GetEnumerator hands back this same instance, so
 * every loop over it shares one position in the walk, and a finished walk yields nothing more
 * until Reset is called.
 */
namespace Switcher.Input {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class CornerEdgeEnumerator : IEnumerator<CornerEdges>, IEnumerable<CornerEdges>
    {
        public CornerEdges Current
        {
            get
            {
                // Reading before the first MoveNext, or after MoveNext has returned false, throws.
                // None marks the not-started state.
                if (_current == CornerEdges.None || _finished)
                    throw new InvalidOperationException();

                return _current;
            }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get
            {
                if (_current == CornerEdges.None || _finished)
                    throw new InvalidOperationException();

                return _current;
            }
        }

        /// <summary>
        /// Starts at TopLeft, then shifts the current bit left once per call, so it relies on each
        /// later value being the previous one times two. The call that finds BottomRight already
        /// current ends the walk, and BottomRight itself was yielded by the call before.
        /// </summary>
        public bool MoveNext()
        {
            if (_finished)
                return false;

            switch (_current)
            {
                case CornerEdges.None:
                    _current = CornerEdges.TopLeft;
                    return true;

                case CornerEdges.BottomRight:
                    _finished = true;
                    return false;

                default:
                    _current = (CornerEdges)((int)_current << 1);
                    return true;
            }
        }

        public void Reset()
        {
            _current = CornerEdges.None;
            _finished = false;
        }

        /// <summary>
        /// Gives the column x and row y, each from 0 to 2, where 0 is left or top and 2 is right or
        /// bottom. For example, BottomLeft gives x 0, y 2, and Top gives x 1, y 0. The centre cell
        /// (1, 1) is never produced, and None or any combined or unknown value throws
        /// ArgumentException.
        /// </summary>
        public static void GetPosition(CornerEdges cornerEdge, out Int32 x, out Int32 y)
        {
            switch (cornerEdge)
            {
                case CornerEdges.TopLeft:
                case CornerEdges.Left:
                case CornerEdges.BottomLeft:
                    x = 0;
                    break;

                case CornerEdges.Top:
                case CornerEdges.Bottom:
                    x = 1;
                    break;

                case CornerEdges.TopRight:
                case CornerEdges.Right:
                case CornerEdges.BottomRight:
                    x = 2;
                    break;

                default:
                    throw new ArgumentException("Invalid CornerEdge value", "cornerEdge");
            }

            switch (cornerEdge)
            {
                case CornerEdges.TopLeft:
                case CornerEdges.Top:
                case CornerEdges.TopRight:
                    y = 0;
                    break;

                case CornerEdges.Left:
                case CornerEdges.Right:
                    y = 1;
                    break;

                case CornerEdges.BottomLeft:
                case CornerEdges.Bottom:
                case CornerEdges.BottomRight:
                    y = 2;
                    break;

                default:
                    throw new ArgumentException("Invalid CornerEdge value", "cornerEdge");
            }
        }

        public IEnumerator<CornerEdges> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        private CornerEdges _current = CornerEdges.None;
        private Boolean     _finished;
    }
}
