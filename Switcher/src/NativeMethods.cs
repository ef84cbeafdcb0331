/*
 * Declares the Windows API calls, flag values and structures the program uses, grouped by the DLL
 * that exports them. GetWindowLongPtr, SetWindowLongPtr and GetClassLongPtr are the only methods
 * with bodies; each picks a 64-bit or 32-bit export from IntPtr.Size, so callers never choose one
 * themselves. The structures use sequential layout, so their field order and field sizes must stay
 * as the native structures define them. The enums list just the native values the program needs,
 * not every value the API defines.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Switcher
{
	/// <summary>
	/// Windows API functions, values and structures the program calls. Functions that take or
	/// return text use the UTF-16 (W) forms.
	/// </summary>
	internal static class NativeMethods
	{
		#region user32.dll

		[DllImport("user32.dll")]
		internal static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// The return value is the id of the thread that created the window, which is the form
		/// AttachThreadInput and GetCurrentThreadId use; the process id comes back through the out
		/// parameter.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

		/// <summary>
		/// A call with attach true shares input state between the two threads until a matching call
		/// with attach false undoes it.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool attach);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, ShowWindowCommand command);

		/// <summary>
		/// The callback runs once for each top-level window, and enumeration stops early as soon as
		/// it returns false.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool EnumWindows(EnumWindowsProc callback, IntPtr lParam);

		/// <summary>
		/// A null class or window name matches any window, and IntPtr.Zero as hwndChildAfter starts
		/// the search at the first child.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string className, string windowName);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetShellWindow();

		[DllImport("user32.dll")]
		internal static extern IntPtr GetWindow(IntPtr hWnd, GetWindowMode mode);

		[DllImport("user32.dll")]
		internal static extern bool IsWindow(IntPtr hWnd);

		// The *Ptr exports exist only in 64-bit user32; a 32-bit process uses the plain ones.
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr GetWindowLong(IntPtr hWnd, WindowLong index);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetWindowLongPtr")]
		private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, WindowLong index);

		/// <summary>
		/// IntPtr.Size is 8 only in a 64-bit process. For example, ExStyle (-20) returns the
		/// extended style bits, which can then be tested for WindowExStyles.Layered.
		/// </summary>
		internal static IntPtr GetWindowLongPtr(IntPtr hWnd, WindowLong index)
		{
			return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, index) : GetWindowLong(hWnd, index);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SetWindowLong(IntPtr hWnd, WindowLong index, IntPtr value);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "SetWindowLongPtr")]
		private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, WindowLong index, IntPtr value);

		/// <summary>
		/// Returns the previous value. A changed Style or ExStyle is applied by a following
		/// SetWindowPos call with UpdateWindowLong.
		/// </summary>
		internal static IntPtr SetWindowLongPtr(IntPtr hWnd, WindowLong index, IntPtr value)
		{
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, index, value) : SetWindowLong(hWnd, index, value);
		}

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr GetClassLong(IntPtr hWnd, ClassLong index);

		[DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetClassLongPtr")]
		private static extern IntPtr GetClassLongPtr64(IntPtr hWnd, ClassLong index);

		/// <summary>
		/// Returns the class icon handle for Icon or IconSmall, or zero when the class has none.
		/// </summary>
		internal static IntPtr GetClassLongPtr(IntPtr hWnd, ClassLong index)
		{
			return IntPtr.Size == 8 ? GetClassLongPtr64(hWnd, index) : GetClassLong(hWnd, index);
		}

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SetWindowPosFlags flags);

		/// <summary>
		/// The caller sets Length to the size of WindowPlacement before the call.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool GetWindowPlacement(IntPtr hWnd, ref WindowPlacement placement);

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPlacement(IntPtr hWnd, ref WindowPlacement placement);

		/// <summary>
		/// The rectangle is in screen coordinates and includes the frame.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool GetWindowRect(IntPtr hWnd, out Rect rect);

		/// <summary>
		/// Converts the point in place from screen coordinates to the client coordinates of hWnd.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool ScreenToClient(IntPtr hWnd, ref Point point);

		/// <summary>
		/// With DefaultToNull the result is IntPtr.Zero when the window lies on no monitor.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr MonitorFromWindow(IntPtr hWnd, MonitorFromWindowFlags flags);

		[DllImport("user32.dll")]
		internal static extern bool GetLayeredWindowAttributes(IntPtr hWnd, out uint colorKey, out byte alpha, out LayeredWindowFlags flags);

		/// <summary>
		/// size and source are raw pointers, so IntPtr.Zero can go where the native call accepts
		/// NULL; destination and blend are passed by reference.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern bool UpdateLayeredWindow(IntPtr hWnd, IntPtr hdcDestination, ref Point destination, IntPtr size,
			IntPtr hdcSource, IntPtr source, uint colorKey, ref BlendFunction blend, LayeredWindowFlags flags);

		/// <summary>
		/// Each device context obtained here goes back through ReleaseDC with the same window
		/// handle.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr GetDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, WindowMessages message, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Returns zero on failure or timeout, and the reply arrives in result. The timeout is in
		/// milliseconds, and AbortIfHung gives up at once when the receiving thread is hung.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessageTimeout(IntPtr hWnd, WindowMessages message, IntPtr wParam, IntPtr lParam,
			SendMessageTimeoutFlags flags, uint timeout, out IntPtr result);

		/// <summary>
		/// Queues the message and returns without waiting for it to be handled.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern bool PostMessage(IntPtr hWnd, WindowMessages message, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetWindowTextLength(IntPtr hWnd);

		/// <summary>
		/// maxCount counts the terminating null, so the buffer needs GetWindowTextLength plus one
		/// characters.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr LoadCursor(IntPtr instance, IntPtr cursorName);

		/// <summary>
		/// A negative result (high bit set) means the key is down; the low bit holds the toggle
		/// state of keys such as Caps Lock.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern short GetKeyState(Keys key);

		[DllImport("user32.dll")]
		internal static extern void keybd_event(byte key, byte scan, KeyboardInputFlags flags, IntPtr extraInfo);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern uint MapVirtualKey(uint code, MapVirtualKeyType mapType);

		/// <summary>
		/// lParam carries the scan code in bits 16 to 23 and the extended-key flag in bit 24; scan
		/// code 0x1D, for example, is passed as 0x1D &lt;&lt; 16.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetKeyNameText(uint lParam, StringBuilder text, int size);

		/// <summary>
		/// The delegate passed as hookProc must stay referenced for as long as the hook is
		/// installed, or the garbage collector can free it while Windows still calls it.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SetWindowsHookEx(HookType hookType, HookProc hookProc, IntPtr module, uint threadId);

		[DllImport("user32.dll")]
		internal static extern bool UnhookWindowsHookEx(IntPtr hook);

		/// <summary>
		/// Passes the event on to the next hook; a hook procedure that returns non-zero without
		/// calling this swallows the event.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);

		#endregion

		#region dwmapi.dll

		/// <summary>
		/// The dwmapi functions return an HRESULT, and zero means success.
		/// </summary>
		[DllImport("dwmapi.dll")]
		internal static extern int DwmIsCompositionEnabled(out bool enabled);

		/// <summary>
		/// The thumbnail handle written here stays valid until it is passed to
		/// DwmUnregisterThumbnail.
		/// </summary>
		[DllImport("dwmapi.dll")]
		internal static extern int DwmRegisterThumbnail(IntPtr destination, IntPtr source, out IntPtr thumbnail);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmUnregisterThumbnail(IntPtr thumbnail);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmUpdateThumbnailProperties(IntPtr thumbnail, ref ThumbnailProperties properties);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmQueryThumbnailSourceSize(IntPtr thumbnail, out Size size);

		#endregion

		#region kernel32.dll, psapi.dll

		[DllImport("kernel32.dll")]
		internal static extern uint GetCurrentThreadId();

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr GetModuleHandle(string moduleName);

		/// <summary>
		/// Returns IntPtr.Zero on failure; a non-zero handle is closed with CloseHandle.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern IntPtr OpenProcess(ProcessAccessFlags access, bool inheritHandle, uint processId);

		[DllImport("kernel32.dll")]
		internal static extern bool CloseHandle(IntPtr handle);

		/// <summary>
		/// On entry size is the buffer capacity in characters; on return it is the number written,
		/// without the null. A flags value of zero asks for a Win32 path.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		internal static extern bool QueryFullProcessImageName(IntPtr process, uint flags, StringBuilder exeName, ref uint size);

		[DllImport("kernel32.dll")]
		internal static extern bool QueryPerformanceFrequency(out long frequency);

		/// <summary>
		/// Elapsed seconds are the difference of two counts divided by the frequency; for example,
		/// 3,000,000 counts at 10,000,000 per second is 0.3 s.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern bool QueryPerformanceCounter(out long count);

		/// <summary>
		/// size is in bytes, so the number of ids is bytesReturned / 4; when bytesReturned equals
		/// size, the array may have been too small.
		/// </summary>
		[DllImport("psapi.dll")]
		internal static extern bool EnumProcesses(uint[] processIds, uint size, out uint bytesReturned);

		/// <summary>
		/// size is the byte size of ProcessMemoryCounters, and the handle needs QueryInformation
		/// and VMRead access.
		/// </summary>
		[DllImport("psapi.dll")]
		internal static extern bool GetProcessMemoryInfo(IntPtr process, out ProcessMemoryCounters counters, uint size);

		#endregion

		#region gdi32.dll

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);

		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		/// <summary>
		/// Returns the object previously selected, which is selected back into the context before
		/// DeleteDC so the bitmap can then be freed with DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll")]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr obj);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr obj);

		#endregion

		#region wtsapi32.dll, comctl32.dll

		/// <summary>
		/// After registration the window receives WindowMessages.WTSSessionChange.
		/// </summary>
		[DllImport("wtsapi32.dll")]
		internal static extern bool WTSRegisterSessionNotification(IntPtr hWnd, WTSFlags flags);

		/// <summary>
		/// Needs version 6 of the common controls.
		/// </summary>
		[DllImport("comctl32.dll")]
		internal static extern uint TaskDialogIndirect(ref TaskDialogConfig config, out int button, out int radioButton, out bool verificationChecked);

		#endregion

		#region Delegates

		/// <summary>
		/// Returning false stops the enumeration.
		/// </summary>
		internal delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		internal delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// For ButtonClicked, a return of 1 (S_FALSE) keeps the dialog open and 0 lets it close.
		/// </summary>
		internal delegate uint TaskDialogCallback(IntPtr hWnd, TaskDialogNotification notification, IntPtr wParam, IntPtr lParam, IntPtr callbackData);

		#endregion

		#region Enums and constants

		/// <summary>
		/// User is the start of the range for private messages, which are sent as User plus an
		/// offset.
		/// </summary>
		internal enum WindowMessages : uint
		{
			Destroy = 0x0002,
			Close = 0x0010,
			SetCursor = 0x0020,
			MouseActivate = 0x0021,
			GetIcon = 0x007F,
			KeyDown = 0x0100,
			KeyUp = 0x0101,
			SysKeyDown = 0x0104,
			SysKeyUp = 0x0105,
			MouseMove = 0x0200,
			LeftButtonDown = 0x0201,
			LeftButtonUp = 0x0202,
			LeftButtonDoubleClick = 0x0203,
			RightButtonDown = 0x0204,
			RightButtonUp = 0x0205,
			RightButtonDoubleClick = 0x0206,
			MiddleButtonDown = 0x0207,
			MiddleButtonUp = 0x0208,
			MiddleButtonDoubleClick = 0x0209,
			MouseWheel = 0x020A,
			XButtonDown = 0x020B,
			XButtonUp = 0x020C,
			XButtonDoubleClick = 0x020D,
			WTSSessionChange = 0x02B1,
			DwmCompositionChanged = 0x031E,
			User = 0x0400,
			EditSetCueBanner = 0x1501
		}

		[Flags]
		internal enum WindowStyles : uint
		{
			MinimizeBox = 0x00020000,
			Disabled = 0x08000000,
			Visible = 0x10000000,
			Minimize = 0x20000000
		}

		[Flags]
		internal enum WindowExStyles : uint
		{
			TopMost = 0x00000008,
			ToolWindow = 0x00000080,
			AppWindow = 0x00040000,
			Layered = 0x00080000,
			NoActivate = 0x08000000
		}

		/// <summary>
		/// Negative offsets into the window data, given to GetWindowLongPtr and SetWindowLongPtr.
		/// </summary>
		internal enum WindowLong
		{
			ExStyle = -20,
			Style = -16
		}

		internal enum ClassLong
		{
			IconSmall = -34,
			Icon = -14
		}

		/// <summary>
		/// The wParam of a GetIcon message.
		/// </summary>
		internal enum GetIconSize : uint
		{
			Small = 0,
			Big = 1
		}

		internal enum GetWindowMode : uint
		{
			Owner = 4
		}

		internal enum ShowWindowCommand
		{
			ShowMaximized = 3,
			Show = 5,
			/// <summary>
			/// Minimizes the window without activating it.
			/// </summary>
			ShowMinNoActive = 7,
			Restore = 9
		}

		[Flags]
		internal enum WindowPlacementFlags : uint
		{
			/// <summary>
			/// A minimized window with this flag is restored to maximized rather than to
			/// NormalRectangle.
			/// </summary>
			RestoreToMaximized = 0x0002
		}

		[Flags]
		internal enum SetWindowPosFlags : uint
		{
			/// <summary>
			/// NoSize | NoMove | NoZOrder | NoActivate | FrameChanged: applies changed window
			/// styles and nothing else.
			/// </summary>
			UpdateWindowLong = 0x0001 | 0x0002 | 0x0004 | 0x0010 | 0x0020
		}

		[Flags]
		internal enum SendMessageTimeoutFlags : uint
		{
			Block = 0x0001,
			AbortIfHung = 0x0002
		}

		internal enum MonitorFromWindowFlags : uint
		{
			DefaultToNull = 0
		}

		[Flags]
		internal enum LayeredWindowFlags : uint
		{
			Alpha = 0x0002
		}

		internal enum MapVirtualKeyType : uint
		{
			VirtualToScan = 0,
			VirtualToChar = 2,
			ScanToVirtualEx = 3,
			VirtualToScanEx = 4
		}

		[Flags]
		internal enum KeyboardInputFlags : uint
		{
			None = 0,
			ExtendedKey = 0x0001,
			KeyUp = 0x0002
		}

		internal enum HookType
		{
			/// <summary>
			/// Low-level hooks are called on the thread that installed them, so that thread has to
			/// keep pumping messages.
			/// </summary>
			KeyboardLowLevel = 13,
			MouseLowLevel = 14
		}

		[Flags]
		internal enum ProcessAccessFlags : uint
		{
			VMRead = 0x0010,
			QueryInformation = 0x0400
		}

		internal enum WTSFlags : uint
		{
			NotifyForAllSessions = 1
		}

		/// <summary>
		/// Each flag tells DwmUpdateThumbnailProperties which field of ThumbnailProperties to read;
		/// fields whose flag is clear are ignored.
		/// </summary>
		[Flags]
		internal enum ThumbnailFlags : uint
		{
			None = 0,
			RectDestination = 0x0001,
			RectSource = 0x0002,
			Opacity = 0x0004,
			Visible = 0x0008
		}

		internal enum BlendOperation : byte
		{
			SourceOver = 0
		}

		internal enum BlendAlphaFormat : byte
		{
			/// <summary>
			/// The bitmap carries per-pixel alpha, premultiplied into its colour channels.
			/// </summary>
			SourceAlpha = 1
		}

		/// <summary>
		/// Values come from <see cref="UI.TaskDialogCommonButtons"/>, which has the native ones.
		/// </summary>
		[Flags]
		internal enum TaskDialogCommonButtons : uint
		{
		}

		[Flags]
		internal enum TaskDialogFlags : uint
		{
			EnableHyperlinks = 0x0001,
			AllowDialogCancelation = 0x0008,
			UseCommandLinks = 0x0010,
			UseCommandLinksNoIcon = 0x0020,
			ExpandFooterArea = 0x0040,
			ExpandedByDefault = 0x0080,
			VerificationFlagChecked = 0x0100,
			ShowProgressBar = 0x0200,
			ShowMarqueeProgressBar = 0x0400,
			CallbackTimer = 0x0800,
			PositionRelativeToWindow = 0x1000,
			RtlLayout = 0x2000,
			NoDefaultRadioButton = 0x4000,
			CanMinimize = 0x8000
		}

		internal enum TaskDialogNotification : uint
		{
			Created = 0,
			Navigated = 1,
			ButtonClicked = 2,
			HyperlinkClicked = 3,
			Timer = 4,
			Destroyed = 5,
			RadioButtonClicked = 6,
			VerificationClicked = 8,
			Help = 9,
			ExpandoButtonClicked = 10
		}

		internal static class MouseActivate
		{
			/// <summary>
			/// Returned for MouseActivate, this value leaves the window inactive while still
			/// delivering the click.
			/// </summary>
			public const int NoActivateDontEat = 3;
		}

		/// <summary>
		/// The X button in the high word of a mouse message's wParam.
		/// </summary>
		internal static class Mouse
		{
			/// <summary>
			/// For example, a wParam of 0x00010000 has XButton1 set, which is tested with (wParam
			/// &amp; XButton1) != 0.
			/// </summary>
			public const int XButton1 = 0x00010000;
			public const int XButton2 = 0x00020000;
		}

		internal static class Window
		{
			/// <summary>
			/// HWND_MESSAGE, the parent of message-only windows.
			/// </summary>
			public static readonly IntPtr Message = new IntPtr(-3);
		}

		internal static class TaskDialogIcons
		{
			/// <summary>
			/// These values go into TaskDialogConfig.IconResource or FooterIconResource.
			/// </summary>
			public static readonly IntPtr WarningIcon = new IntPtr(0xFFFF);
			public static readonly IntPtr ErrorIcon = new IntPtr(0xFFFE);
			public static readonly IntPtr InformationIcon = new IntPtr(0xFFFD);
			public static readonly IntPtr ShieldIcon = new IntPtr(0xFFFC);
		}

		#endregion

		#region Structures

		// Rect is compared with == only.
#pragma warning disable 660, 661
		[StructLayout(LayoutKind.Sequential)]
		internal struct Rect
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public Rect(Rectangle rectangle)
			{
				Left = rectangle.Left;
				Top = rectangle.Top;
				Right = rectangle.Right;
				Bottom = rectangle.Bottom;
			}

			public int Width
			{
				get { return Right - Left; }
			}

			public int Height
			{
				get { return Bottom - Top; }
			}

			public Point Location
			{
				get { return new Point(Left, Top); }
			}

			public Rectangle ToRectangle()
			{
				return Rectangle.FromLTRB(Left, Top, Right, Bottom);
			}

			public RectangleF ToRectangleF()
			{
				// Relies on the implicit conversion from Rectangle to RectangleF.
				return ToRectangle();
			}

			/// <summary>
			/// Equals and GetHashCode stay the default ones of a struct.
			/// </summary>
			public static bool operator ==(Rect a, Rect b)
			{
				return a.Left == b.Left && a.Top == b.Top && a.Right == b.Right && a.Bottom == b.Bottom;
			}

			public static bool operator !=(Rect a, Rect b)
			{
				return !(a == b);
			}
		}
#pragma warning restore 660, 661

		[StructLayout(LayoutKind.Sequential)]
		internal struct WindowPlacement
		{
			public uint Length;
			public WindowPlacementFlags Flags;
			public ShowWindowCommand ShowCommand;
			/// <summary>
			/// System.Drawing.Point holds two ints, the same layout as the native POINT.
			/// </summary>
			public Point MinimumPosition;
			public Point MaximumPosition;
			public Rect NormalRectangle;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct ThumbnailProperties
		{
			public ThumbnailFlags Flags;
			public Rect Destination;
			public Rect Source;
			/// <summary>
			/// The bool fields marshal as 4-byte BOOL values, as the native structure declares
			/// them.
			/// </summary>
			public byte Opacity;
			public bool Visible;
			public bool SourceClientAreaOnly;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct BlendFunction
		{
			public BlendOperation BlendOperation;
			public byte BlendFlags;
			/// <summary>
			/// 255 draws the source with no added transparency.
			/// </summary>
			public byte SourceConstantAlpha;
			public BlendAlphaFormat AlphaFormat;
		}

		/// <summary>
		/// PROCESS_MEMORY_COUNTERS_EX; the sizes are pointer-sized.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct ProcessMemoryCounters
		{
			/// <summary>
			/// Set to the byte size of this struct before the call.
			/// </summary>
			public uint Size;
			public uint PageFaultCount;
			public IntPtr PeakWorkingSetSize;
			public IntPtr WorkingSetSize;
			public IntPtr QuotaPeakPagedPoolUsage;
			public IntPtr QuotaPagedPoolUsage;
			public IntPtr QuotaPeakNonPagedPoolUsage;
			public IntPtr QuotaNonPagedPoolUsage;
			public IntPtr PagefileUsage;
			public IntPtr PeakPagefileUsage;
			public IntPtr PrivateUsage;
		}

		/// <summary>
		/// MSLLHOOKSTRUCT, the data of a low-level mouse hook event.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct MouseLowLevelHookStruct
		{
			public Point Point;
			/// <summary>
			/// The high word holds the wheel delta or the X button number, depending on the
			/// message.
			/// </summary>
			public uint MouseData;
			public uint Flags;
			public uint Time;
			public IntPtr ExtraInfo;
		}

		/// <summary>
		/// TASKDIALOGCONFIG, which commctrl.h packs to 1 byte.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
		internal struct TaskDialogConfig
		{
			/// <summary>
			/// Set to the marshalled size of the struct. Strings marshal as pointers to UTF-16
			/// text, and Buttons points to ButtonsLength TaskDialogButton values.
			/// </summary>
			public uint Size;
			public IntPtr Parent;
			public IntPtr Instance;
			public TaskDialogFlags Flags;
			public TaskDialogCommonButtons CommonButtons;
			public string Title;
			public IntPtr IconResource;
			public string MainInstruction;
			public string Content;
			public uint ButtonsLength;
			public IntPtr Buttons;
			public int DefaultButton;
			public uint RadioButtonsLength;
			public IntPtr RadioButtons;
			public int DefaultRadioButton;
			public string VerificationText;
			public string ExpandedInformation;
			public string ExpandedControlText;
			public string CollapsedControlText;
			public IntPtr FooterIconResource;
			public string Footer;
			public TaskDialogCallback Callback;
			public IntPtr CallbackData;
			/// <summary>
			/// Zero lets the dialog choose its own width.
			/// </summary>
			public uint Width;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct TaskDialogButton
		{
			public int ID;
			/// <summary>
			/// A pointer to UTF-16 text that the caller allocates and keeps alive until
			/// TaskDialogIndirect returns.
			/// </summary>
			public IntPtr Text;

			public TaskDialogButton(int id, IntPtr text)
			{
				ID = id;
				Text = text;
			}
		}

		#endregion
	}

	internal static class NativeConstants
	{
		/// <summary>
		/// Passed to LoadCursor as an IntPtr with a zero instance to load the system hand cursor.
		/// </summary>
		internal const int IDC_HAND = 32649;
	}
}
