/*
 * Collects top-level window handles and sorts them into application windows and background
 * windows. Refresh empties both lists and enumerates every top-level window through EnumWindows.
 * The callback classifies each window by its styles, owner, screen placement and layered
 * transparency. The desktop mode setting decides whether tool-style windows are kept as background
 * windows and whether the shell window is appended as an application. The properties expose
 * read-only views of the lists, so the views reflect the next Refresh.
 */
using System;
using System.Collections.Generic;

namespace Switcher.Windowing {
	
public class WindowFinder {
	
	public void Refresh() {
		_applicationWindows.Clear();
		_backgroundWindows.Clear();
		// EnumWindows runs the callback for each window before returning, so both lists are
		// complete before the mode check below.
		NativeMethods.EnumWindows( EnumWindowsCallback, IntPtr.Zero );
		
		switch( Switcher.Configuration.RuntimeSettings.Application.DesktopMode ) {
		case DesktopMode.None:
			break;
		case DesktopMode.Background:
			break;
		case DesktopMode.Window:
		case DesktopMode.BackgroundAndWindow:
			
			// Only the two Window modes add the shell window, after all enumerated windows, and
			// only when a shell window exists.
			var shellWindow = NativeMethods.GetShellWindow();
			if( shellWindow!=IntPtr.Zero )
				_applicationWindows.Add( shellWindow );
			break;
				
		default:
			break;
		}
	}
	
	public IList<IntPtr> ApplicationWindows {
		get {
			return _applicationWindows.AsReadOnly();
		}
	}
	public IList<IntPtr> BackgroundWindows {
		get {
			return _backgroundWindows.AsReadOnly();
		}
	}
	
	private readonly List<IntPtr> _applicationWindows = new List<IntPtr>();
	private readonly List<IntPtr> _backgroundWindows  = new List<IntPtr>();
	
	private enum WindowType {
		Application,
		Background,
		Hidden,
	}

	private static bool IsScreenVisible( IntPtr hwnd ) {
		bool ret = false;

		NativeMethods.Rect rc;
		// A window counts as on screen only if its rectangle can be read, it lies on some monitor
		// (DefaultToNull returns zero otherwise), and both its width and height are positive.
		if( NativeMethods.GetWindowRect( hwnd, out rc ) && 
			NativeMethods.MonitorFromWindow( hwnd, NativeMethods.MonitorFromWindowFlags.DefaultToNull ) != IntPtr.Zero && 
			rc.Width > 0 && 
			rc.Height > 0 )
			ret = true;
		
		return ret;
	}
	private static WindowType GetWindowType( IntPtr hwnd ) {
		
		var ret = WindowType.Hidden;

		var styles   = (NativeMethods.WindowStyles)  (long)NativeMethods.GetWindowLongPtr( hwnd, NativeMethods.WindowLong.Style );
		var styleEx  = (NativeMethods.WindowExStyles)(long)NativeMethods.GetWindowLongPtr( hwnd, NativeMethods.WindowLong.ExStyle );
		
		if( ( styles & NativeMethods.WindowStyles.Visible ) == NativeMethods.WindowStyles.Visible && 
			( styles & NativeMethods.WindowStyles.Disabled ) == 0 ) {

			// The AppWindow style makes a window an application whenever it is on screen, skipping
			// the owner, no-activate and transparency checks below.
			if( ( styleEx & NativeMethods.WindowExStyles.AppWindow ) == NativeMethods.WindowExStyles.AppWindow ) {

				if( IsScreenVisible( hwnd ) )
					ret = WindowType.Application;

			} else {
			
				if( ( styleEx & NativeMethods.WindowExStyles.ToolWindow ) == 0 )
					ret = WindowType.Application;
				else
					ret = WindowType.Background;
				
				// A no-activate window is Hidden even if it is not a tool window.
				if( ( styleEx & NativeMethods.WindowExStyles.NoActivate ) == NativeMethods.WindowExStyles.NoActivate )
					ret = WindowType.Hidden;

				if( ret != WindowType.Hidden ) {
					// A window whose owner classifies as an application is Hidden, so only the
					// owner is listed; the recursive call classifies the owner by these same
					// rules.
					IntPtr owner = NativeMethods.GetWindow( hwnd, NativeMethods.GetWindowMode.Owner );
					if( owner != IntPtr.Zero && GetWindowType( owner ) == WindowType.Application )
						ret = WindowType.Hidden;
				}

				if( ret != WindowType.Hidden && !IsScreenVisible( hwnd ) ) 
					ret = WindowType.Hidden;
				
				uint color;
				byte alpha;
				NativeMethods.LayeredWindowFlags flags;

				// A layered window using alpha blending with alpha 0 is fully transparent and is
				// treated as Hidden.
				if( ret != WindowType.Hidden && 
					( styleEx & NativeMethods.WindowExStyles.Layered ) == NativeMethods.WindowExStyles.Layered && 
					NativeMethods.GetLayeredWindowAttributes( hwnd, out color, out alpha, out flags ) && 
					( flags & NativeMethods.LayeredWindowFlags.Alpha ) == NativeMethods.LayeredWindowFlags.Alpha && 
					alpha == 0 )
					ret = WindowType.Hidden;
			}
		}

		return ret;
	}
	
	private bool EnumWindowsCallback( IntPtr hwnd, IntPtr param ) {
		
		switch( GetWindowType( hwnd ) ) {
		case WindowType.Application:
			_applicationWindows.Add( hwnd );
			break;
		
		case WindowType.Background:
			
			// Tool-style windows are kept only in the Background and BackgroundAndWindow modes.
			switch( Switcher.Configuration.RuntimeSettings.Application.DesktopMode ) {
			case DesktopMode.None:
				break;
			case DesktopMode.Background:
			case DesktopMode.BackgroundAndWindow:
				_backgroundWindows.Add( hwnd );
				break;
			default:
				break;
			}
			break;

		case WindowType.Hidden:
			break;
		}

		// Returning true lets EnumWindows go on to the next window.
		return true;
	}
}
}
