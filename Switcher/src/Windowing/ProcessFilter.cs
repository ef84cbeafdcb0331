/*
 * Makes the windows of one process Active and pushes windows of other processes to Background,
 * comparing process names case-insensitively with the invariant culture. A window whose Process is
 * null is Hidden. Instances come from the constructor, from Clone, or from a ProcessInfo through
 * GetFilterForProcess.
 */
using System;

namespace Switcher.Windowing {
public class ProcessFilter : WindowFilter {
	
	private string _processName = string.Empty;
	
	public string ProcessName {
		get {
			return _processName;
		}
		set {
			// Filter calls Equals on this name, so null is rejected here rather than failing
			// there.
			if( value==null )
				throw new ArgumentNullException( "value" );

			_processName = value;
		}
	}

	public override WindowInteractionMode Filter( ApplicationWindow window ) {
		var process = window.Process;
		if( process==null )
			return WindowInteractionMode.Hidden;
		
		if( _processName.Equals( process.ProcessName, StringComparison.InvariantCultureIgnoreCase ) )
			return WindowInteractionMode.Active;

		return WindowInteractionMode.Background;
	}

	protected override WindowFilter CreateInstance() {
		return new ProcessFilter();
	}
	protected override void CloneFrom( WindowFilter other ) {
		base.CloneFrom( other );
		
		var src = (ProcessFilter)other;
		_processName = src._processName;
	}
	public static ProcessFilter GetFilterForProcess( ProcessInfo process ) {
		ProcessFilter pf = new ProcessFilter();
		// A null process leaves the name at its initial value.
		if( process!=null )
			pf.ProcessName = process.ProcessName;
		return pf;
	}
}
}
