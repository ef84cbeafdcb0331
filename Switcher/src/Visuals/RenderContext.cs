namespace Switcher.Visuals
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Represents a context for the rendering operation.
    /// </summary>
    public class RenderContext
    {
        private Graphics _graphics;
        private Dictionary<string, object> _resources;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderContext"/> class.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        public RenderContext(Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            this._graphics = graphics;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderContext"/> class.
        /// </summary>
        /// <param name="graphics">The graphics of the context.</param>
        /// <param name="resources">The resources dictionary.</param>
        public RenderContext(Graphics graphics, Dictionary<string, object> resources)
            : this(graphics)
        {
            // Resources passed to the constructor must not be null. The dictionary is stored as
            // given, not copied.
            if (resources == null)
                throw new ArgumentNullException("resources");
            this._resources = resources;
        }

        /// <summary>
        /// Gets the graphics being used to render.
        /// </summary>
        /// <value>The graphics.</value>
        public Graphics Graphics
        {
            get { return this._graphics; }
        }

        /// <summary>
        /// Gets the resource dictionary.
        /// </summary>
        /// <value>The dictionary of available resources.</value>
        /// <remarks>The key of the dictionary is the resource name, such as "subject". The values
        /// can be of types specified by <see cref="RichTextVisual"/>.</remarks>
        public IDictionary<string, object> Resources
        {
            get
            {
                // The dictionary is created lazily, so Resources never returns null even when the
                // one-argument constructor was used.
                if (this._resources == null)
                    this._resources = new Dictionary<string, object>();
                return this._resources;
            }
        }
    }
}
