/*
 * Base for window filters. Filter maps a window to a mode, and Clone makes a blank copy with
 * CreateInstance and then lets CloneFrom copy the fields.
 */
using System;

namespace Switcher.Windowing {
public abstract class WindowFilter {
	public abstract WindowInteractionMode Filter( ApplicationWindow window );

	protected abstract WindowFilter CreateInstance();

	public WindowFilter Clone() {
		WindowFilter ret       = CreateInstance();
		ret.CloneFrom(         this           );
		return                 ret;
	}
	protected virtual void CloneFrom( WindowFilter other ) {
		if( other==null )
			throw new ArgumentNullException( "other" );
	}
}

}
