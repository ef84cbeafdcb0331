using System;
using System.Drawing;

namespace Switcher.Visuals
{
	/// <summary>
	/// Defines the methods, properties and events of an element rectangular element that can be rendered.
	/// </summary>
	public abstract class Visual : IDisposable
	{
		#region Methods

		/// <summary>
		/// Renders the visual using the specified context.
		/// </summary>
		/// <param name="context">Render context.</param>
		/// <param name="bounds">The bounds of the area the visual should be rendered in.</param>
		public abstract void Render (RenderContext context, RectangleF bounds);

		/// <summary>
		/// Creates a copy of this visual.
		/// </summary>
		public abstract Visual Clone ();

		#endregion

		#region Constructors & Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Visual"/> class.
		/// </summary>
		protected Visual ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Visual"/> class.
		/// from the specified source.
		/// </summary>
		/// <param name="source">Source visual element.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="source"/> is <see langword="null"/>.</exception>
		protected Visual (Visual source)
		{
			// Only the null check happens here; deriving classes copy their own state.
			if (source == null)
				throw new ArgumentNullException ("source");
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="Visual"/> class.
		/// </summary>
		~Visual ()
		{
			// Runs only if Dispose was never called, because disposing suppresses finalization.
			Dispose (false);
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases the resources used by the visual elements.
		/// </summary>
		/// <param name="disposing">
		/// If <see langword="true"/> indicates the method is called from the
		/// <see cref="Dispose()"/> method, otherwise indicates that the
		/// method was invoked from the object finalizer.
		/// </param>
		protected virtual void Dispose (bool disposing)
		{
			// Overrides that release their own resources need to call this base method, otherwise
			// finalization is not suppressed.
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Releases all resources used by the <see cref="Visual"/> object.
		/// </summary>
		public void Dispose ()
		{
			// Passing true tells overrides that managed resources may still be touched.
			Dispose (true);
		}
		#endregion
	}
}
