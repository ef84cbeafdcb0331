/*
 * Tile view that reuses the rectangle window view and only chooses the layout, passing the screen
 * aspect ratio and window properties to the snapping rectangle algorithm.
 */
using System;

using Switcher.Animation;
using Switcher.Configuration;
using Switcher.Windowing.RectangleLayout;

namespace Switcher.Windowing
{
    public class TileWindowView : RectangleWindowView
    {
        public TileWindowView(WindowSession session, AnimationGroup animation)
            : base(session, animation)
        {
        }

        protected override IRectangleAlgorithm CreateLayoutAlgorithm(
            Single screenAspect,
            RectangleWindowProperties[] windows)
        {
            return new SnapRectangleLayoutAlgorithm(screenAspect, windows);
        }
    }
}
