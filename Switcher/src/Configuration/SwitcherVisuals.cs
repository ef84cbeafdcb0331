using System;

using Switcher.Visuals;

namespace Switcher.Configuration
{
	/// <summary>
	/// Represents all the visual aspects of the switcher application.
	/// </summary>
	public class SwitcherVisuals : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SwitcherVisuals"/> class.
		/// </summary>
		public SwitcherVisuals ()
		{
		}

		#region Collections

		/// <summary>
		/// Represents a collection of <see cref="SwitcherWindowVisual"/> objects keyed by
		/// <see cref="SwitcherWindowVisualState"/>.
		/// </summary>
		public class SwitcherWindowVisualCollection : DictionaryCollection<SwitcherWindowVisualState, SwitcherWindowVisual>
		#region IDisposable

		, IDisposable
		{
			/// <summary>
			/// Finalizes an instance of the <see cref="SwitcherWindowVisualCollection"/> class.
			/// </summary>
			~SwitcherWindowVisualCollection ()
			{
				Dispose (false);
			}

			/// <summary>
			/// Releases the resources used by the collection.
			/// </summary>
			/// <param name="disposing">
			/// If <see langword="true"/> indicates the method is called from the
			/// <see cref="SwitcherWindowVisualCollection.Dispose()"/> method, otherwise indicates that the
			/// method was invoked from the object finalizer.
			/// </param>
			private void Dispose (bool disposing)
			{
				Clear ();

				GC.SuppressFinalize (this);
			}

			#endregion

			protected override void ClearItems ()
			{
				// Each stored visual is released before the entries are removed, while they are
				// still reachable through Values.
				foreach (SwitcherWindowVisual item in Values)
				{
					item.Dispose ();
				}

				base.ClearItems ();
			}

			protected override SwitcherWindowVisual GetItem (SwitcherWindowVisualState key)
			{
				// Reading a state that has no entry never fails: a new default visual is stored
				// and returned, so a read can grow the collection.
				if (!ContainsKey (key))
				{
					Add (key, new SwitcherWindowVisual ());
				}
				return base.GetItem (key);
			}

			protected override void SetItem (SwitcherWindowVisualState key, SwitcherWindowVisual value)
			{
				// A replaced visual is released here. The key is present, so the read below
				// returns the stored visual rather than creating a new one.
				if (ContainsKey (key))
				{
					this [key].Dispose ();
				}
				base.SetItem (key, value);
			}

			#region IDisposable

			/// <summary>
			/// Releases al the resources used by the collection.
			/// </summary>
			public void Dispose ()
			{
				Dispose (true);
			}

			#endregion
		}

		#endregion

		#region Fields

		SwitcherWindowVisualCollection _window = new SwitcherWindowVisualCollection ();

		#endregion

		#region Properties

		/// <summary>
		/// Collection of <see cref="SwitcherWindowVisual"/> keyed by window state.
		/// </summary>
		public SwitcherWindowVisualCollection Window
		{
			get { return _window; }
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Finalizes an instance of the <see cref="SwitcherVisuals"/> class.
		/// </summary>
		~SwitcherVisuals ()
		{
			Dispose (false);
		}

		/// <summary>
		/// Releases the resources used by the visual elements.
		/// </summary>
		/// <param name="disposing">
		/// If <see langword="true"/> indicates the method is called from the
		/// <see cref="Dispose()"/> method, otherwise indicates that the
		/// method was invoked from the object finalizer.
		/// </param>
		private void Dispose (bool disposing)
		{
			// Releasing the collection releases every window visual it holds; afterwards the field
			// is null, so Window returns null.
			_window.Dispose ();
			_window = null;

			// Everything is already released, so the finalizer is suppressed.
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Releases all resources used by the <see cref="SwitcherVisuals"/> object.
		/// </summary>
		public void Dispose ()
		{
			Dispose (true);
		}

		#endregion
	}
}
