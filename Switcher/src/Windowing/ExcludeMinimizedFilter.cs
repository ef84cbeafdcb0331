/*
 * Marks a minimized window as Background and any other window as Active; a null window throws
 * ArgumentNullException.
 */
using System;

namespace Switcher.Windowing {
	
public class ExcludeMinimizedFilter : WindowFilter {
	public override WindowInteractionMode Filter( ApplicationWindow window ) {	
		if( window==null )
			throw new ArgumentNullException( "window" );

		return window.IsMinimized ? 
			WindowInteractionMode.Background : 
			WindowInteractionMode.Active;
	}

	protected override WindowFilter CreateInstance() {
		return new ExcludeMinimizedFilter();
	}
	/// <summary>
	/// There are no fields of its own, so cloning only runs the base null check.
	/// </summary>
	protected override void CloneFrom( WindowFilter other ) {
		base.CloneFrom( other );
	}
}
}
