/*
 * Holds an ordered list of filters and combines their verdicts for one window. It can also add,
 * find, remove or toggle filters by type, where a type also matches its subclasses. CopyTo hands
 * out independent clones, while MoveTo transfers the same instances and empties this collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Switcher.Windowing {

public class WindowFilterCollection : Collection<WindowFilter> {
	public void CopyTo( ICollection<WindowFilter> target ) {
		if( target==null )
			throw new ArgumentNullException( "target" );

		for( int i=0; i<Count; i++ )
			target.Add( this[i].Clone() );
	}
	public void MoveTo( ICollection<WindowFilter> target ) {
		if( target==null )
			throw new ArgumentNullException( "target" );

		for( int i=0; i<Count; i++ )
			target.Add( this[i] );
		Clear();
	}
	public WindowInteractionMode Filter( ApplicationWindow window ) {
		if( window==null )
			throw new ArgumentNullException( "window" );
		
		if( !window.IsAlive )
			return WindowInteractionMode.Hidden;
		
		// Results combine by severity, with Hidden over Background over Active. Starting from
		// Active means an empty collection yields Active. For example, Active, Background, Active
		// gives Background, and the first Hidden ends the loop.
		WindowInteractionMode inter = WindowInteractionMode.Active;
		
		for( int i=0; i<Count; i++ ) {
			var result = this[i].Filter( window );
			switch( result ) {
			case WindowInteractionMode.Hidden:
				inter = WindowInteractionMode.Hidden;
				break;
			case WindowInteractionMode.Background:
				if( inter!=WindowInteractionMode.Hidden )
					inter = WindowInteractionMode.Background;
				break;
			case WindowInteractionMode.Active:
				break;
			default:
				// A value outside the three known modes throws rather than being ignored.
				throw new InvalidOperationException();
			}
			if( inter==WindowInteractionMode.Hidden )
				break;
		}
		return inter;
	}
	
	public void Remove( Type filterType ) {
		if( filterType==null )
			throw new ArgumentNullException( "filterType" );

		int index = 0;
		// After RemoveAt the next item moves into the same index, so the index advances only when
		// nothing is removed; every matching filter is removed.
		while( index<Count ) {
			if( filterType.IsAssignableFrom( this[index].GetType() ) )
				RemoveAt( index );
			else
				index++;
		}
	}
	public bool Contains( Type filterType ) {
		return Find( filterType )!=null; 
	}
	public WindowFilter Find( Type filterType ) {
		if( filterType==null )
			throw new ArgumentNullException( "filterType" );

		for( int i=0; i<Count; i++ ) {
			// Returns the first filter in list order whose type is filterType or derives from it.
			if( filterType.IsAssignableFrom( this[i].GetType() ) )
				return this[i];
		}
		return null;
	}
	
	public WindowFilter Ensure( Type filterType ) {
		if( filterType==null )
			throw new ArgumentNullException( "filterType" );
		
		WindowFilter filter = Find( filterType );
		if( filter==null ) {
			// Activator needs a public parameterless constructor, and the cast throws if the type
			// is not a WindowFilter.
			filter = (WindowFilter)Activator.CreateInstance( filterType );
			Add( filter );
		}
		return filter;
	}
	public void Toggle( Type filterType ) {
		if( filterType==null )
			throw new ArgumentNullException( "filterType" );
		
		// Adds one instance when none matches; otherwise removes every match.
		Enable( filterType, !Contains(filterType) );
	}
	public void Enable( Type filterType, bool value ) {
		if( filterType==null )
			throw new ArgumentNullException( "filterType" );
		
		if( value )
			Ensure( filterType );
		else
			Remove( filterType );
	}
}
}
