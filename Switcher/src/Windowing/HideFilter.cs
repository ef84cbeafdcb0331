/*
 * Hides exactly one chosen window. Filter compares each window to the stored Window by reference,
 * returning Hidden for that same object and Active for every other one.
 */
namespace Switcher.Windowing {
public class HideFilter : WindowFilter {
	
	private ApplicationWindow _window;
	
	public ApplicationWindow Window {
		get {
			return _window;
		}
		set {
			_window = value;
		}
	}

	public override WindowInteractionMode Filter( ApplicationWindow window ) {	

		if( object.ReferenceEquals( window, _window ) )
			return WindowInteractionMode.Hidden;
		
		return WindowInteractionMode.Active;
	}

	protected override WindowFilter CreateInstance() {
		return new HideFilter();
	}
	protected override void CloneFrom( WindowFilter other ) {
		base.CloneFrom( other );
		
		// The clone copies the reference, so both filters hide the same window object.
		var src = (HideFilter)other;
		_window = src._window;
	}
}
}
