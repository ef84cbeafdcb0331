using System;
using System.Windows.Forms;
namespace Switcher {
	public class SingleInstanceManager : IDisposable {
		private Action _activated;
		private ApplicationForm _form;
		private ExistingVersionType _existingVersion;
		private IntPtr _hwndExisting = IntPtr.Zero;

		public SingleInstanceManager(string name) {
			if (name == null)
				throw new ArgumentNullException("name");
			Version existingAppVersion;
			_hwndExisting = FindExistingInstance(name, out existingAppVersion);
			if (_hwndExisting != IntPtr.Zero) {
				// An existing app with the same name is running; compare its version with this instance
				Version currentAppVersion = new Version(Utility.GetFileVersion());
				if (existingAppVersion == currentAppVersion)
					_existingVersion = ExistingVersionType.Same;
				else if (existingAppVersion < currentAppVersion)
					_existingVersion = ExistingVersionType.Older;
				else
					_existingVersion = ExistingVersionType.Newer;
			}
			else {
				// If no existing app with the same name, check for versions by other names
				_hwndExisting = FindExistingInstance1x();
				if (_hwndExisting != IntPtr.Zero)
					_existingVersion = ExistingVersionType.Older1x;
			}

			// The answering window is created only when no running copy was found.
			if (_hwndExisting == IntPtr.Zero) {
				// Keep the window to receive the activation message
				// Creates native function window and keeps the handle a.k.a HWND
				_form = new ApplicationForm(this, name);
			}
		}

		~SingleInstanceManager() {
			Dispose(false);
		}

		public event Action Activated {
			// Synchronized locks on this instance while handlers are added or removed.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {
				_activated += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {
				_activated -= value;
			}
		}

		private void OnActivated() {
			if (_activated != null)
				_activated();
		}

		public void ActivateExistingInstance() {
			if (_hwndExisting == IntPtr.Zero)
				throw new InvalidOperationException();

			// An Older1x copy gets no ActivateMessage, so its window is shown and brought forward
			// directly.
			switch (_existingVersion) {
				case ExistingVersionType.Older1x:
					NativeMethods.ShowWindow(_hwndExisting, NativeMethods.ShowWindowCommand.Show);
					NativeMethods.SetForegroundWindow(_hwndExisting);
					break;

				case ExistingVersionType.Older:
				case ExistingVersionType.Same:
				case ExistingVersionType.Newer:
					// The message is posted, so this returns without waiting for the other copy.
					ApplicationForm.NotifyActivate(_hwndExisting);
					break;

				default:
					throw new InvalidOperationException();
			}
		}

		public ExistingVersionType ExistingVersion {
			get { return _existingVersion; }
		}

		static IntPtr FindExistingInstance1x() {
			// Find the process ID
			ProcessInfo[] allProcesses = ProcessInfo.GetProcesses();
			// Only the first process named Switcher, other than this one, is used.
			uint existingProcessID = 0;
			uint currentProcessID = (uint)System.Diagnostics.Process.GetCurrentProcess().Id;
			foreach (ProcessInfo processInfo in allProcesses) {
				if (processInfo.ProcessName.Equals("Switcher", StringComparison.OrdinalIgnoreCase) && processInfo.ProcessID != currentProcessID) {
					existingProcessID = processInfo.ProcessID;
					break;
				}
			}
			// Enumerate all the windows to find the 1.0 window
			IntPtr foundHwnd = IntPtr.Zero;
			NativeMethods.EnumWindowsProc callback = delegate(IntPtr hwnd, IntPtr param) {
				uint windowProcessId;
				NativeMethods.GetWindowThreadProcessId(hwnd, out windowProcessId);

				if (windowProcessId == existingProcessID) {
					// Let's see if the extended window styles says it's a TopLevel window
					NativeMethods.WindowExStyles exStyle = (NativeMethods.WindowExStyles)(uint)(int)NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.ExStyle);
					// The window must have the AppWindow style set and the TopMost style clear.
					if ((exStyle & NativeMethods.WindowExStyles.AppWindow) == NativeMethods.WindowExStyles.AppWindow && (exStyle & NativeMethods.WindowExStyles.TopMost) == 0) {
						// Let's see if the title says it's a switcher window
						// It should be "Switcher"
						string windowTitle = Utility.GetWindowTitle(hwnd);
						if (windowTitle.StartsWith("Switcher")) {
							foundHwnd = hwnd;
							return false; // Found, stop enumeration
						}
					}
				}

				return true;	// keep searching
			};
			NativeMethods.EnumWindows(callback, IntPtr.Zero);

			// Returning the HWND of the old 1.0 window, if one exists
			return foundHwnd;
		}

		private static IntPtr FindExistingInstance(string name, out Version version) {
			version = null;

			// This matches only message-only windows whose caption equals name, which is how
			// ApplicationForm creates its window.
			IntPtr hwnd = NativeMethods.FindWindowEx(NativeMethods.Window.Message, IntPtr.Zero, null, name);
			if (hwnd != IntPtr.Zero) {
				version = ApplicationForm.GetVersion(hwnd);
				if (version != null) {
					return hwnd;
				}
			}
			return IntPtr.Zero;
		}

		void Dispose(bool disposing) {
			if (_form != null) {
				// Mono's X11 driver takes each window it destroys for a control's and throws on
				// this one; there the handle is let go, and the window goes with the process.
				if (Type.GetType("Mono.Runtime") == null)
					_form.DestroyHandle();
				else
					_form.ReleaseHandle();
				_form = null;
			}
			GC.SuppressFinalize(this);
		}
		public void Dispose() {
			Dispose(true);
		}

		class ApplicationForm : NativeWindow {
			/// <summary>
			/// Both copies must agree on these private message numbers.
			/// </summary>
			const NativeMethods.WindowMessages ActivateMessage = NativeMethods.WindowMessages.User + 1;
			const NativeMethods.WindowMessages GetVersionMessage = NativeMethods.WindowMessages.User + 2;

			private SingleInstanceManager _owner;
			private Version _version;

			public ApplicationForm(SingleInstanceManager owner, string name) {
				if (owner == null)
					throw new ArgumentNullException("owner");

				if (String.IsNullOrEmpty(name))
					throw new ArgumentNullException("name");
				_owner = owner;
				_version = new Version(Utility.GetFileVersion());
				CreateParams param = new CreateParams();
				param.Caption = name;
				// A message-only parent keeps the window hidden while it still receives sent and
				// posted messages. Mono's X11 driver throws on that parent; there a window that is
				// never shown serves.
				if (Type.GetType("Mono.Runtime") == null)
					param.Parent = NativeMethods.Window.Message;
				base.CreateHandle(param);
			}

			protected override void WndProc(ref Message m) {
				switch ((NativeMethods.WindowMessages)(uint)m.Msg) {
					case ActivateMessage:
						_owner.OnActivated();
						return;
					case GetVersionMessage:
						// WParam picks the component: 0 major, 1 minor, 2 build, 3 revision. Any
						// other index answers 0.
						switch (m.WParam.ToInt32()) {
							case 0:
								m.Result = new IntPtr(_version.Major);
								break;
							case 1:
								m.Result = new IntPtr(_version.Minor);
								break;
							case 2:
								m.Result = new IntPtr(_version.Build);
								break;
							case 3:
								m.Result = new IntPtr(_version.Revision);
								break;
							default:
								m.Result = IntPtr.Zero;
								break;
						}
						return;
					// Destroying this window ends the message loop. That includes DestroyHandle
					// called from Dispose and a Close posted by NotifyQuit.
					case NativeMethods.WindowMessages.Destroy:
						Application.Exit();
						break;
				}
				base.WndProc(ref m);
			}

			public static void NotifyActivate(IntPtr hwnd) {
				NativeMethods.PostMessage(hwnd, ActivateMessage, IntPtr.Zero, IntPtr.Zero);
			}

			public static void NotifyQuit(IntPtr hwnd) {
				NativeMethods.PostMessage(hwnd, NativeMethods.WindowMessages.Close, IntPtr.Zero, IntPtr.Zero);
			}

			public static Version GetVersion(IntPtr hwnd) {
				int major = 0;
				int minor = 0;
				int build = 0;
				int revision = 0;
				for (int i = 0; i < 4; i++) {
					IntPtr result;
					// Each component is a separate round trip with a 200 ms limit, and a hung
					// window is skipped. A zero return means a timeout or failure, and then the
					// whole version is null, so the window is not treated as a running copy.
					IntPtr retval = NativeMethods.SendMessageTimeout(hwnd, GetVersionMessage, new IntPtr(i), IntPtr.Zero,
									NativeMethods.SendMessageTimeoutFlags.Block | NativeMethods.SendMessageTimeoutFlags.AbortIfHung, 200, out result);
					if (retval == IntPtr.Zero)
						return null;
					switch (i) {
						case 0:
							major = result.ToInt32();
							break;
						case 1:
							minor = result.ToInt32();
							break;
						case 2:
							build = result.ToInt32();
							break;
						case 3:
							revision = result.ToInt32();
							break;
					}
				}
				return new Version(major, minor, build, revision);
			}
		}
	}

}
