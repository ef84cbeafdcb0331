/*
 * Draws one window's tile in the switcher as an overlay placed at that window's animated bounds.
 * The constructor takes the window from the session by index, then positions the overlay each time
 * its bounds animation finishes. Painting gathers title, icon, number label and process details
 * into a resource dictionary once, then passes them with the Graphics to the renderer configured
 * for the current visual state. Dispose detaches from the animation event.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Switcher.Configuration;
using System.Windows.Forms;
using Switcher.Visuals;
using System.Collections.Generic;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Switcher.Windowing {

public class StandardOverlay : GraphicsOverlayWindow {

	private WindowSession                 _session;
	private ApplicationWindow             _window;
	private Dictionary<string, object>    _renderResources;
	private SwitcherWindowVisualState     _visualState;
	private int                           _windowIndex=-1;
	
	public StandardOverlay( WindowSession session, int windowIndex ) {
		if( session==null )
			throw new ArgumentNullException( "session" );
		_session  = session;
		_window   = session.Windows[windowIndex];
		_windowIndex = windowIndex;

		// Subscribing and then calling the handler once sets the bounds now and updates them after
		// every later animation finish.
		_window.BoundsAnimation.AnimationFinished += new Action(BoundsAnimation_AnimationFinished);
		
	    BoundsAnimation_AnimationFinished();

		OwnerMouseForwarding = true;
	}
	private void BoundsAnimation_AnimationFinished() {
		// The animated bounds are in world coordinates and are mapped to screen coordinates
		// through the session's current transform.
		Bounds = Utility.Transform( _session.WorldToScreenTransform, _window.BoundsAnimation.CurrentValue );

	}
	public SwitcherWindowVisualState VisualState {
		get {
			return _visualState;
		}
		set {
			// Only a real change calls UpdateContent, so assigning the same state again does no
			// work.
			if( _visualState!=value ) {
				_visualState = value;
				UpdateContent();
			}
		}
	}
	private void EnsureRenderResources() {
		// Resources are built once and kept, so a later title or icon change is not picked up by
		// this overlay.
		if( _renderResources!=null )
			return;

		_renderResources = new Dictionary<string,object>();
		
		_renderResources["title"] = _window.GetWindowTitle();

		Icon icon = _window.GetWindowIcon( WindowIconSize.Large );
		if( icon==null )
			_renderResources["icon"] = "";  // Placeholder
		else
			_renderResources["icon"] = icon;

		// Every key gets a value on both branches, including when numbers are off or the process
		// is unknown.
		string number = RuntimeSettings.Application.WindowEnableNumbers ? 
			WindowNumbers.IndexToLabel( _windowIndex ) : 
			null;
		
		if( number==null )
	        _renderResources["number"] = "";
        else 
        	_renderResources["number"] = number;

		var proc = _window.Process;
		
		if( proc==null ) {
			_renderResources["filename"] = "<unknown>.exe";
			_renderResources["process"] = "<unknown>";
			_renderResources["memory"] = 0;
			
		} else {
			_renderResources["filename"] = proc.ExeFilename;
			_renderResources["process"] = proc.ProcessName;
			// Dividing by 1024 twice scales the value down by 1048576; for example, 5242880
			// becomes 5.
			_renderResources["memory"] = proc.PrivateUsage / 1024 / 1024;
			
		}

	}
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Reliability", "CA2000", Justification="Graphics will be disposed by paint event." )]
	protected override void Dispose(bool disposing) {
		if( _window!=null ) {
			// Unhooking the handler stops the animation event from calling into a disposed
			// overlay, and nulling the window makes a second Dispose skip this step.
			_window.BoundsAnimation.AnimationFinished -= new Action(BoundsAnimation_AnimationFinished);
			_window = null;
		}

		base.Dispose(disposing);
	}
	protected override void OnPaint( PaintEventArgs e ) {
		e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
		e.Graphics.SmoothingMode   = SmoothingMode.AntiAlias;

		EnsureRenderResources();

		var context = new RenderContext( e.Graphics, _renderResources );
	
		// The style is looked up from the settings by the current visual state at every paint.
		RuntimeSettings.Visual.Window[_visualState].Render( context, e.ClipRectangle );
	}
}

}
