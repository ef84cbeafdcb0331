/*
 * Stateless helpers used across the program. They cover rectangle and point geometry for layout;
 * Win32 window helpers for focus, titles, styles and restored positions; task dialogs for errors
 * and resets; and keyboard helpers that turn virtual-key codes into display text. Window and
 * keyboard work goes through NativeMethods, and the style helpers read the current style with
 * GetWindowLongPtr, then write it back with SetWindowLongPtr followed by SetWindowPos. Key values
 * can carry ExtendedKey and WindowsModifier flag bits outside the key-code range, and the key
 * helpers strip them with Keys.KeyCode or ModifierKeys before a lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Switcher.UI;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Text;
#pragma warning disable 1591

namespace Switcher
{
	/// <summary>
	/// Provides utility methods.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Both bits lie above Keys.KeyCode (0xFFFF), so masking with Keys.KeyCode removes them, as
		/// the key helpers below do.
		/// </summary>
		public const Keys ExtendedKey = (Keys)0x800000;
		public const Keys WindowsModifier = (Keys)0x400000;
		/// <summary>
		/// GetModifierText masks its input with this set, so only these four flags affect its text.
		/// </summary>
		public const Keys ModifierKeys = Keys.Shift | Keys.Control | Keys.Alt | WindowsModifier;

		/// <summary>
		/// Returns the specified rectangle scaled by the specified factor.
		/// </summary>
		public static RectangleF Scale(RectangleF rect, float value)
		{
			// Grows or shrinks the rectangle around its own center. Example: (0,0,10,10) scaled by
			// 2 gives width 20 and X = 0 - (20-10)/2 = -5, so the result is (-5,-5,20,20).
			float width = rect.Width * value;
			float height = rect.Height * value;
			return new RectangleF(
				rect.X - ((width - rect.Width) / 2),
				rect.Y - ((height - rect.Height) / 2),
				width, height);
		}

		/// <summary>
		/// Returns the center of the specified rectangle.
		/// </summary>
		public static PointF GetCenter(RectangleF rect)
		{
			return new PointF(
				rect.X + (rect.Width / 2),
				rect.Y + (rect.Height / 2));
		}

		/// <summary>
		/// Returns a rectangle with the same size as the specified rectangle but centered around the specified point.
		/// </summary>
		public static RectangleF Center(RectangleF rect, PointF pt)
		{
			return new RectangleF(
				pt.X - (rect.Width / 2),
				pt.Y - (rect.Height / 2),
				rect.Width, rect.Height);
		}

		/// <summary>
		/// Returns the specified rectangle centered and fit within the specified parent rectangle.
		/// </summary>
		public static RectangleF Center(RectangleF rect, RectangleF parent, CenterScalingMode scalingMode)
		{
			// With no scaling the size is kept and only the center moves, so a larger rect can
			// overflow the parent.
			if (scalingMode == CenterScalingMode.None)
			{
				return Center(rect, GetCenter(parent));
			}
			// The smaller ratio makes both dimensions fit. Example: a 200x100 rect in a 100x100
			// parent gives min(0.5, 1) = 0.5, so the result is 100x50 placed 25 down from the
			// parent's top. A zero rect width makes that ratio infinite, so the other dimension
			// decides.
			float scale = Math.Min(
				parent.Width / rect.Width,
				parent.Height / rect.Height);
			// Capping the scale at 1 lets small rects stay at their own size, while the remaining
			// mode can also enlarge them.
			if (scalingMode == CenterScalingMode.FitNoMagnification)
			{
				scale = Math.Min(1, scale);
			}
			float width = rect.Width * scale;
			float height = rect.Height * scale;
			return new RectangleF(
				parent.X + ((parent.Width - width) / 2),
				parent.Y + ((parent.Height - height) / 2),
				width, height);
		}

		/// <summary>
		/// Returns the specified rectangle with specified parent rectangle and anchor style.
		/// </summary>
		public static RectangleF Anchor(RectangleF rect, RectangleF parent, AnchorStyles anchorStyle)
		{
			// Anchoring to both opposite sides on the same axis is rejected rather than stretching
			// the rect. An axis with neither side set is centered.
			if ((anchorStyle & (AnchorStyles.Left | AnchorStyles.Right)) == (AnchorStyles.Left | AnchorStyles.Right))
			{
				throw new ArgumentException("anchor");
			}
			if ((anchorStyle & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom))
			{
				throw new ArgumentException("anchor");
			}
			// rect is a struct copy, so setting X and Y here changes only the returned value and
			// not the caller's rectangle.
			if ((anchorStyle & AnchorStyles.Left) == AnchorStyles.Left)
			{
				rect.X = parent.X;
			}
			else if ((anchorStyle & AnchorStyles.Right) == AnchorStyles.Right)
			{
				rect.X = parent.Right - (rect.Width);
			}
			else
			{
				rect.X = parent.X + ((parent.Width - rect.Width) / 2);
			}
			if ((anchorStyle & AnchorStyles.Top) == AnchorStyles.Top)
			{
				rect.Y = parent.Y;
			}
			else if ((anchorStyle & AnchorStyles.Bottom) == AnchorStyles.Bottom)
			{
				rect.Y = parent.Bottom - (rect.Height);
			}
			else
			{
				rect.Y = parent.Y + ((parent.Height - rect.Height) / 2);
			}
			return rect;
		}

		/// <summary>
		/// Returns the specified rectangle with specified parent rectangle and alignment .
		/// </summary>
		public static RectangleF Anchor(RectangleF rect, RectangleF parent, ContentAlignment alignment)
		{
			// Horizontal and vertical placement are chosen by two separate switches on the same
			// value. A combined or unknown value throws ArgumentException.
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					rect.X = parent.X;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					rect.X = parent.X + ((parent.Width - rect.Width) / 2);
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					rect.X = parent.Right - (rect.Width);
					break;
				default:
					throw new ArgumentException("Invalid ContentAlignment value", "alignment");
			}
			switch (alignment)
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopRight:
					rect.Y = parent.Y;
					break;
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					rect.Y = parent.Y + ((parent.Height - rect.Height) / 2);
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					rect.Y = parent.Bottom - (rect.Height);
					break;
				default:
					throw new ArgumentException("Invalid ContentAlignment value", "alignment");
			}
			return rect;
		}

		/// <summary>
		/// Returns the specified <see cref="PointF"/> normalized to unit length.
		/// </summary>
		public static PointF Normalize(PointF point)
		{
			// A zero-length vector is returned unchanged instead of dividing by zero. Example:
			// (3,4) has length 5 and becomes (0.6,0.8).
			float length = (float)Math.Sqrt((point.X * point.X) + (point.Y * point.Y));
			if (length > 0)
			{
				point.X /= length;
				point.Y /= length;
			}

			return point;
		}

		/// <summary>
		/// Returns the union of all the rectangles in the specified array.
		/// </summary>
		public static RectangleF GetBounds(RectangleF[] rects)
		{
			// An empty array yields RectangleF.Empty, while a null array throws at the Length
			// check.
			if (rects.Length == 0)
			{
				return RectangleF.Empty;
			}
			RectangleF result = rects[0];
			for (int i = 1; i < rects.Length; i++)
			{
				result = RectangleF.Union(result, rects[i]);
			}
			return result;
		}

		/// <summary>
		/// Returns the area of the specified rectangle.
		/// </summary>
		public static float GetArea(RectangleF rect)
		{
			return rect.Width * rect.Height;
		}

		/// <summary>
		/// Returns the specified <see cref="PointF"/> transformed using the specified <see cref="Matrix"/>.
		/// </summary>
		public static PointF Transform(Matrix matrix, PointF point)
		{
			// Matrix.Elements is ordered m11, m12, m21, m22, dx, dy, so this applies the full
			// affine transform, including translation, to the point.
			float[] elements = matrix.Elements;
			return new PointF(
				(elements[0] * point.X) + (elements[2] * point.Y) + elements[4],
				(elements[1] * point.X) + (elements[3] * point.Y) + elements[5]);
		}

		/// <summary>
		/// Returns the specified <see cref="RectangleF"/> transformed using the specified <see cref="Matrix"/>.
		/// </summary>
		public static RectangleF Transform(Matrix matrix, RectangleF rect)
		{
			// The location is transformed as a point, but width and height use only the linear
			// part without dx and dy, because they are extents, not positions.
			float[] elements = matrix.Elements;
			return new RectangleF(
				(elements[0] * rect.X) + (elements[2] * rect.Y) + elements[4],
				(elements[1] * rect.X) + (elements[3] * rect.Y) + elements[5],
				(elements[0] * rect.Width) + (elements[2] * rect.Height),
				(elements[1] * rect.Width) + (elements[3] * rect.Height));
		}

		/// <summary>
		/// Wraps the value given within the specified bounds.
		/// </summary>
		public static int Wrap(int min, int max, int value)
		{
			// This is not modular wrapping: anything above max returns min and anything below min
			// returns max. Example: with min 0 and max 4, 5 and 9 both give 0, and -1 gives 4.
			if (value > max)
			{
				return min;
			}
			if (value < min)
			{
				return max;
			}
			return value;
		}

		/// <summary>
		/// Gets the file version of the current executable.
		/// </summary>
		public static string GetFileVersion()
		{
			// Reads the file version resource of the module that contains Utility, which is the
			// file on disk rather than the assembly version.
			string moduleName = typeof(Utility).Module.FullyQualifiedName;
			return FileVersionInfo.GetVersionInfo(moduleName).FileVersion;
		}

		/// <summary>
		/// Sets the foreground window.
		/// </summary>
		public static void SetFormForeground(Form form)
		{
			// Reading form.Handle creates the window handle if it does not exist yet.
			if (form == null) throw new ArgumentNullException("form");
			IntPtr foregroundWindowHandle = NativeMethods.GetForegroundWindow();
			if (foregroundWindowHandle != form.Handle)
			{
				uint foregroundWindowProcessID, foregroundWindowThreadID;
				foregroundWindowThreadID =
					NativeMethods.GetWindowThreadProcessId(
						foregroundWindowHandle, out foregroundWindowProcessID);
				// Attaching this thread's input to the foreground window's thread lets
				// SetForegroundWindow take effect. The attachment is undone right after, and only
				// when the two threads differ.
				uint currentWindowThreadID = NativeMethods.GetCurrentThreadId();
				if (currentWindowThreadID != foregroundWindowThreadID)
				{
					NativeMethods.AttachThreadInput(
						currentWindowThreadID, foregroundWindowThreadID, true);
				}
				NativeMethods.SetForegroundWindow(form.Handle);
				if (currentWindowThreadID != foregroundWindowThreadID)
				{
					NativeMethods.AttachThreadInput(
						currentWindowThreadID, foregroundWindowThreadID, false);
				}
			}
		}

		public static void ShowExceptionDialog(
			IWin32Window parent,
			string instruction,
			string content,
			Exception exception)
		{
			// All three text inputs must be non-null. The exception's full ToString, stack trace
			// included, goes into the expandable section.
			if (instruction == null) throw new ArgumentNullException("instruction");
			if (content == null) throw new ArgumentNullException("content");
			if (exception == null) throw new ArgumentNullException("exception");
			TaskDialog dialog = new TaskDialog();
			dialog.MainIcon = TaskDialog.WarningIcon;
			dialog.Title = Application.ProductName + " " + GetFileVersion();
			dialog.MainInstruction = instruction;
			dialog.Content = content +
				"\n\nYou can help improve Switcher by sending this information to Alex Sample <alex@sample.example>.";
			dialog.ExpandedInformation = exception.ToString();
			dialog.CommonButtons = TaskDialogCommonButtons.OK;
			// Custom button ID 1000 must match the check in the ButtonClick handler below.
			dialog.Buttons.Add(new TaskDialogButton(1000, "&Copy information to clipboard"));
			dialog.DefaultButton = (int)DialogResult.OK;
			dialog.Width = 300;
			dialog.ButtonClick +=
				(sender, e) =>
				{
					// Only the copy button is handled: it puts the dialog's text on the clipboard
					// as plain text and sets e.Cancel. OK clicks pass through untouched.
					if (e.ID == 1000)
					{
						Clipboard.SetText(dialog.GetText(), TextDataFormat.Text);
						e.Cancel = true;
					}
				};
			dialog.ShowDialog(parent);
		}

		/// <summary>
		/// Shows the reset dialog.
		/// </summary>
		public static DialogResult ShowResetDialog(
			IWin32Window parent,
			string content)
		{
			TaskDialog dialog = new TaskDialog();
			dialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
			// No is the default, so pressing Enter does not restore defaults.
			dialog.DefaultButton = (int)DialogResult.No;
			dialog.MainIcon = TaskDialog.WarningIcon;
			dialog.MainInstruction = "Are you sure you want to restore the default settings?";
			dialog.Content = content;
			dialog.Title = Application.ProductName;
			// The chosen button ID is cast straight to DialogResult; if ShowDialog does not return
			// OK, the caller gets Cancel.
			if (dialog.ShowDialog(parent) == DialogResult.OK)
			{
				return (DialogResult)dialog.SelectedButton;
			}
			return DialogResult.Cancel;
		}

		/// <summary>
		/// Sets the cue (grey prompt) text for the specified TextBox.
		/// </summary>
		public static void SetCueText(TextBox control, string text)
		{
			if (control == null) throw new ArgumentNullException("control");
			if (text == null) throw new ArgumentNullException("text");
			// The text is copied to unmanaged memory as UTF-16 for the edit control message.
			// SendMessage returns only after the message is handled, and the finally block frees
			// the buffer even if the call throws.
			IntPtr textPointer = Marshal.StringToHGlobalUni(text);
			try
			{
				NativeMethods.SendMessage(
					control.Handle, NativeMethods.WindowMessages.EditSetCueBanner,
					IntPtr.Zero, textPointer);
			}
			finally
			{
				Marshal.FreeHGlobal(textPointer);
			}
		}

		/// <summary>
		/// Gets the title of the specified window.
		/// </summary>
		public static string GetWindowTitle(IntPtr hwnd)
		{
			// One extra character leaves room for the terminating null. A zero length or a failed
			// read both give an empty string.
			int length = NativeMethods.GetWindowTextLength(hwnd);
			if (length > 0)
			{
				StringBuilder title = new StringBuilder(length + 1);
				if (NativeMethods.GetWindowText(hwnd, title, title.Capacity) > 0)
				{
					return title.ToString();
				}
			}
			return string.Empty;
		}

		internal static NativeMethods.WindowStyles
			GetWindowStyles(IntPtr hwnd)
		{
			// Only the low 32 bits of the window long are kept, and unchecked lets high style bits
			// turn into the flag values without an overflow check.
			return unchecked((NativeMethods.WindowStyles)
				NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.Style).ToInt32());
		}

		internal static NativeMethods.WindowExStyles
			GetWindowExStyles(IntPtr hwnd)
		{
			return unchecked((NativeMethods.WindowExStyles)
				NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.ExStyle).ToInt32());
		}

		internal static void SetWindowStyles(
			IntPtr hwnd, NativeMethods.WindowStyles styles)
		{
			// The new style is stored first; SetWindowPos is then called with zero position and
			// size and the UpdateWindowLong flags.
			NativeMethods.SetWindowLongPtr(hwnd, NativeMethods.WindowLong.Style, (IntPtr)(uint)styles);
			NativeMethods.SetWindowPos(
				hwnd, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SetWindowPosFlags.UpdateWindowLong);
		}

		internal static void SetWindowExStyles(
			IntPtr hwnd, NativeMethods.WindowExStyles styles)
		{
			NativeMethods.SetWindowLongPtr(hwnd, NativeMethods.WindowLong.ExStyle, (IntPtr)(uint)styles);
			NativeMethods.SetWindowPos(
				hwnd, IntPtr.Zero, 0, 0, 0, 0, NativeMethods.SetWindowPosFlags.UpdateWindowLong);
		}

		internal static void UpdateWindowStyles(
			IntPtr hwnd, NativeMethods.WindowStyles styles, bool enable)
		{
			// Read-modify-write: enable ORs the given bits in and disable clears only those bits.
			// Example: original Visible | Caption with Caption disabled leaves Visible.
			NativeMethods.WindowStyles original = Utility.GetWindowStyles(hwnd);
			Utility.SetWindowStyles(hwnd, enable ? (original | styles) : (original & ~styles));
		}

		internal static void UpdateWindowExStyles(
			IntPtr hwnd, NativeMethods.WindowExStyles styles, bool enable)
		{
			NativeMethods.WindowExStyles original = Utility.GetWindowExStyles(hwnd);
			Utility.SetWindowExStyles(hwnd, enable ? (original | styles) : (original & ~styles));
		}

		/// <summary>
		/// Gets the restored location of the specified window.
		/// </summary>
		public static Point GetRestoredWindowLocation(IntPtr hwnd, out bool minimized)
		{
			minimized = false;
			NativeMethods.WindowStyles style = unchecked((NativeMethods.WindowStyles)
				NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.Style).ToInt32());
			Point location;
			// A minimized window's on-screen rect does not show where it will reappear, so its
			// placement is read instead. The Length field must be set before GetWindowPlacement.
			if ((style & NativeMethods.WindowStyles.Minimize) != 0)
			{
				minimized = true;
				NativeMethods.WindowPlacement placement = new NativeMethods.WindowPlacement();
				placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));
				NativeMethods.GetWindowPlacement(hwnd, ref placement);
				// A window that restores to maximized uses its maximized position instead of the
				// normal rectangle.
				if ((placement.Flags & NativeMethods.WindowPlacementFlags.RestoreToMaximized) == 0)
				{
					location = placement.NormalRectangle.Location;
				}
				else
				{
					location = placement.MaximumPosition;
				}
				// Placement coordinates are relative to the work area, so the primary screen's
				// working-area origin is added to give screen coordinates.
				location.Offset(ScreenManager.PrimaryScreen.WorkingArea.Location);
			}
			else
			{
				NativeMethods.Rect windowRect;
				NativeMethods.GetWindowRect(hwnd, out windowRect);
				location = new Point(windowRect.Left, windowRect.Top);
			}
			return location;
		}

		/// <summary>
		/// Returns true if the specified key is an extended key.
		/// </summary>
		public static bool IsKnownExtendedKey(Keys key)
		{
			// Modifier and flag bits are masked off first, so Control+Home counts the same as
			// Home.
			switch (key & Keys.KeyCode)
			{
				case Keys.Prior:
				case Keys.Next:
				case Keys.End:
				case Keys.Home:
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Insert:
				case Keys.Delete:
				case Keys.Divide:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified key is a modifier key.
		/// </summary>
		public static bool IsModifierKey(Keys key)
		{
			// Both generic and left/right-specific codes count, where Menu is the Alt key.
			switch (key & Keys.KeyCode)
			{
				case Keys.ShiftKey:
				case Keys.ControlKey:
				case Keys.Menu:
				case Keys.LWin:
				case Keys.RWin:
				case Keys.LShiftKey:
				case Keys.RShiftKey:
				case Keys.LControlKey:
				case Keys.RControlKey:
				case Keys.LMenu:
				case Keys.RMenu:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true if the specified key is a Windows key.
		/// </summary>
		public static bool IsWindowsKey(Keys key)
		{
			switch (key & Keys.KeyCode)
			{
				case Keys.LWin:
				case Keys.RWin:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a value indicated whether a Windows message follows the extended-key rule.
		/// </summary>
		public static bool IsExtendedKeyMessage(IntPtr lParam)
		{
			// Bit 24 of a keyboard message's lParam is the extended-key flag; the value is
			// truncated to its low 32 bits first.
			const uint extended = 1 << 24;
			uint value = unchecked((uint)lParam.ToInt64());
			return (value & extended) != 0;
		}

		private static IntPtr CreateKeyMessage(uint repeatCount, uint scan, bool extended, bool previousPressed)
		{
			// http://msdn.microsoft.com/en-us/library/ms646280.aspx
			const uint previous = 1 << 30;
			// The repeat count is masked to 8 bits in bits 0-15, the scan code goes into bits
			// 16-23, the extended flag into bit 24, and the previous-state flag into bit 30.
			// Example: repeat 1, scan 0x1D, extended gives 0x011D0001.
			uint result = (repeatCount & 0xFF) | ((scan & 0xFF) << 16);
			if (extended) result |= (1 << 24);
			if (previousPressed) result |= previous;
			return new IntPtr(unchecked((int)result));
		}

		/// <summary>
		/// Gets the text associated with a key.
		/// </summary>
		public static string GetKeyText(Keys key, bool extended)
		{
			// The extended flag comes from either the argument or the ExtendedKey bit. Afterwards
			// only the key code remains, and Keys.None returns an empty string.
			extended |= (key & ExtendedKey) == ExtendedKey;
			key &= Keys.KeyCode;
			if (key == Keys.None) return String.Empty;
			string keyText = GetKeyText(NativeMethods.MapVirtualKey((uint)key,
				NativeMethods.MapVirtualKeyType.VirtualToScan), extended);
			// Fallback if keyText is empty.
			if (keyText.Length == 0)
			{
				return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(key);
			}
			return keyText;
		}

		private static string GetKeyText(uint scan, bool extended)
		{
			// A 128-character buffer bounds the returned name.
			StringBuilder text = new StringBuilder(128);
			NativeMethods.GetKeyNameText((uint)CreateKeyMessage(1, scan, extended, false),
				text, text.Capacity);
			return text.ToString();
		}

		/// <summary>
		/// Gets the text associated with a set of modifier keys.
		/// </summary>
		public static string GetModifierText(Keys modifiers)
		{
			// Names are built in the order Control, Shift, Alt, Windows, each followed by " + ",
			// so the text ends ready for a key name. On an English layout, Control | Shift gives
			// "Ctrl + Shift + ".
			modifiers &= ModifierKeys;
			if (modifiers == Keys.None)
			{
				return String.Empty;
			}
			StringBuilder text = new StringBuilder(64);
			if ((modifiers & Keys.Control) == Keys.Control)
			{
				text.Append(GetKeyText(Keys.ControlKey, false));
				text.Append(" + ");
			}
			if ((modifiers & Keys.Shift) == Keys.Shift)
			{
				text.Append(GetKeyText(Keys.ShiftKey, false));
				text.Append(" + ");
			}
			if ((modifiers & Keys.Alt) == Keys.Alt)
			{
				text.Append(GetKeyText(Keys.Menu, false));
				text.Append(" + ");
			}
			if ((modifiers & WindowsModifier) == WindowsModifier)
			{
				text.Append(GetKeyText(Keys.LWin, false));
				text.Append(" + ");
			}
			return text.ToString();
		}

		/// <summary>
		/// Gets the normalized virtual-key code of the specified key.
		/// </summary>
		public static Keys NormalizeKeyCode(Keys key, bool extended)
		{
			// A round trip from virtual key to scan code and back with the Ex mappings yields the
			// code the system maps that scan code to. Any flag bits in key are not returned, so
			// ExtendedKey is added back only when extended is true.
			key = unchecked((Keys)NativeMethods.MapVirtualKey(
				NativeMethods.MapVirtualKey((uint)key, NativeMethods.MapVirtualKeyType.VirtualToScanEx),
				NativeMethods.MapVirtualKeyType.ScanToVirtualEx));
			if (extended) key |= ExtendedKey;
			return key;
		}

		/// <summary>
		/// Gets the character of the specified key.
		/// </summary>
		public static char KeyToChar(Keys key)
		{
			// The mapping's result is narrowed to 16 bits; it is 0 when the key has no character.
			return unchecked((char)NativeMethods.MapVirtualKey((uint)key,
				NativeMethods.MapVirtualKeyType.VirtualToChar));
		}
	}
}
