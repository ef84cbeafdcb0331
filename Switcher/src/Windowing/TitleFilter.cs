/*
 * Filters windows by title with a case-insensitive regular expression: a matching title is Active
 * and any other title is Background. The setter treats the value as a pattern, and if it is not a
 * valid pattern, matches it as literal text.
 */
using System;
using System.Text.RegularExpressions;

namespace Switcher.Windowing {
	
public class TitleFilter : WindowFilter {
	
	private Regex _title = new Regex( "" );
	
	public string Title {
		get {
			return _title.ToString();
		}
		set {
			if( value==null )
				throw new ArgumentNullException( "value" );

			// For example, "a(b" fails to parse, so it is escaped to "a\(b", and Title then
			// returns that escaped text.
			try {			
				_title = new Regex( value, RegexOptions.IgnoreCase );
			} catch {
				_title = new Regex( Regex.Escape(value), RegexOptions.IgnoreCase );
			}
		}
	}

	public override WindowInteractionMode Filter( ApplicationWindow window ) {	
		if( window==null )
			throw new ArgumentNullException( "window" );

		if( _title.IsMatch( window.GetWindowTitle() ) )
			return WindowInteractionMode.Active;
		
		return WindowInteractionMode.Background;
	}

	protected override WindowFilter CreateInstance() {
		return new TitleFilter();
	}
	protected override void CloneFrom( WindowFilter other ) {
		base.CloneFrom( other );
		
		var src = (TitleFilter)other;
		// The clone shares the same Regex object rather than parsing the pattern again.
		_title = src._title;
	}
}
}
