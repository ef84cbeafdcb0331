/*
 * Windows stand-in for running Switcher under Mono on Linux.
 *
 * Not part of Switcher: Switcher calls user32, dwmapi, kernel32, psapi, gdi32, wtsapi32 and
 * comctl32 through Switcher.NativeMethods; under Mono the dllmap entries in Switcher.exe.config
 * send all of them to this one library (libwin32stub.so), which plays Windows' desktop, DWM and
 * input system with plain fakes:
 *
 * - A fake desktop of top-level windows, read once at load from a text file (WIN32STUB_DESKTOP,
 *   default stubs/win32/desktop.txt relative to the current directory, so a start from the repo
 *   root finds it; desktop.txt describes the format). Fake window handles are 0x7F000000 + id:
 *   X resource ids have their top three bits clear (< 0x20000000), so they never collide with the
 *   X window ids that Mono uses as handles of the program's own windows. A handle outside the
 *   fake range is taken to be such an X window.
 * - A log, one line per event, to stderr or to the file named by WIN32STUB_LOG (appended). Every
 *   line starts with "win32: " and a word, followed by key=value pairs; strings are quoted with
 *   \" \\ \n escapes. Words: desktop, foreground, zorder, minimize, restore, maximize, show,
 *   close, post, send, find, setlong, thumb, layered, taskdialog, session, hook, input, keybd,
 *   error.
 * - Messages to the program's own windows (X ids) go through the X server as Mono's posted
 *   message (ClientMessage, atom _SWF_PostMessageAtom, format 32, data hwnd, msg, wParam,
 *   lParam), which Mono's X11 driver dispatches to the window's WndProc on its UI thread, also
 *   in another process. SendMessage and SendMessageTimeout post the same way and answer 0, since
 *   nothing comes back through the X server. FindWindowEx looks up the window name on the X
 *   server (another instance's window). This library opens its own Display; libX11 1.8 enables
 *   thread support in XOpenDisplay itself, so no XInitThreads is needed, and a mutex keeps our
 *   calls on it one at a time.
 * - Input from a FIFO (WIN32STUB_INPUT; made with mkfifo when missing), read on a thread of this
 *   library that starts with the first SetWindowsHookEx or WTSRegisterSessionNotification and
 *   calls the low-level hook procedures itself (the program's InputHook moves each event to its
 *   UI thread). One event a line; words are separated by blanks, numbers are decimal or 0x hex:
 *       key down VK [ext]          key up VK [ext]
 *       mouse move X Y             mouse wheel DELTA X Y
 *       mouse down BUTTON X Y      mouse up BUTTON X Y     (BUTTON: left right middle x1 x2)
 *       session [CODE]             WM_WTSSESSION_CHANGE, wParam CODE (default 7, WTS_SESSION_LOCK),
 *                                  posted to every window given to WTSRegisterSessionNotification
 *       # comment
 *   keybd_event writes "key ... injected" lines into the same queue, so injected keys reach the
 *   hooks after the input already waiting, as on Windows. Without WIN32STUB_INPUT an internal
 *   pipe carries only those. The key state that GetKeyState reads changes after the hooks have
 *   seen an event, and not at all when a hook swallowed it. A key that no hook swallowed goes on
 *   to the focused X window as a real key event (XTest), as on Windows, for the keys typed into
 *   boxes: letters, digits, space, Shift, Backspace, Delete, Enter, Esc, Tab, arrows, Home, End.
 *   Clicks on the program's windows are X events (xdotool or a real pointer); FIFO mouse lines
 *   reach only the low-level mouse hook.
 * - GDI: an HDC from CreateCompatibleDC is a libgdiplus GpGraphics over the libgdiplus bitmap
 *   that the preceding CreateCompatibleBitmap made, because Mono's Graphics.FromHdc hands the
 *   HDC to GdipCreateFromHDC as a GpGraphics. UpdateLayeredWindow saves the frame as PNG into the
 *   folder WIN32STUB_FRAMES when that is set.
 * - TaskDialogIndirect clicks the button ids listed in WIN32STUB_TASKDIALOG (comma separated;
 *   an id the dialog's callback refuses leaves it open for the next), else the default button.
 *
 * Strings: every NativeMethods import that passes text says CharSet.Unicode, so Mono hands over
 * UTF-16 (as Windows' W functions take), and the W names are exported beside the bare ones.
 * Under Mono on Linux CharSet.Ansi and CharSet.Auto both marshal strings as UTF-8 char*;
 * nothing here takes such a string.
 */

#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>

#define EXPORT __attribute__((visibility("default")))

typedef int32_t BOOL;
typedef uint16_t WCHAR;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t cx, cy; } SIZE;

#define FAKE_BASE     0x7F000000L
#define FAKE_MASK     0xFF000000L
#define PROCESS_BASE  0x7A000000L
#define HOOK_BASE     0x7B000000L
#define MONITOR_TOKEN 0x7C000001L
#define SCREEN_DC     0x7D000001L
#define STOCK_BITMAP  0x7D000002L
#define MODULE_TOKEN  0x00400000L

#define WS_MAXIMIZE   0x01000000
#define WS_VISIBLE    0x10000000
#define WS_MINIMIZE   0x20000000
#define WPF_RESTORETOMAXIMIZED 2

enum { SHOW_NORMAL = 1, SHOW_MINIMIZED = 2, SHOW_MAXIMIZED = 3 };

/* ------------------------------------------------------------------ state */

typedef struct {
	long hwnd;
	int alive;
	uint32_t pid;
	int show;
	int restore_max;     /* was maximized before it was minimized */
	RECT normal;         /* restored bounds, screen coordinates */
	uint32_t style, exstyle;
	long owner;
	char title[256];     /* UTF-8 */
} fake_window;

typedef struct {
	uint32_t pid;
	uint64_t private_kb;
	char path[512];      /* UTF-8 */
} fake_process;

typedef struct {
	long id;
	long dest, src;
	uint32_t flags;
	RECT dest_rect, src_rect;
	int opacity, visible;
} thumbnail;

typedef struct { long hwnd; uint32_t style, exstyle; } long_entry;
typedef struct { long hwnd; int x, y, w, h; } layer_entry;
typedef struct { void *graphics, *bitmap; int stock_selected; } dc_entry;
typedef struct { long handle; int type; void *proc; } hook_entry;

#define MAX_WINDOWS 64
#define MAX_PROCESSES 64
#define MAX_TABLE 256

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static fake_window g_windows[MAX_WINDOWS];
static int g_window_count;
static int g_z[MAX_WINDOWS];          /* indices into g_windows, top first */
static fake_process g_processes[MAX_PROCESSES];
static int g_process_count;
static long g_shell;
static long g_foreground;
static thumbnail g_thumbs[MAX_TABLE];
static long g_next_thumb = 1;
static long_entry g_longs[MAX_TABLE];
static layer_entry g_layers[MAX_TABLE];
static dc_entry g_dcs[MAX_TABLE];
static void *g_bitmaps[MAX_TABLE];
static void *g_pending_bitmap;        /* made by CreateCompatibleBitmap, not yet in a DC */
static hook_entry g_hooks[16];
static long g_next_hook = 1;
static long g_session_windows[16];
static unsigned char g_keys[256];
static int g_log_fd = 2;
static unsigned g_frame_number;

/* ------------------------------------------------------------------ log */

static void log_line(const char *format, ...)
{
	char line[4096];
	int n = snprintf(line, sizeof line, "win32: ");
	va_list args;
	va_start(args, format);
	n += vsnprintf(line + n, sizeof line - n - 1, format, args);
	va_end(args);
	if (n > (int)sizeof line - 2)
		n = sizeof line - 2;
	line[n++] = '\n';
	if (write(g_log_fd, line, n) < 0) {
		/* nowhere left to tell */
	}
}

/* Quotes a UTF-8 string for the log into one of a few rotating buffers. */
static const char *q(const char *s)
{
	static __thread char buffers[4][1024];
	static __thread int next;
	char *out = buffers[next++ & 3], *p = out;
	*p++ = '"';
	for (; s && *s && p < out + sizeof buffers[0] - 4; s++) {
		if (*s == '"' || *s == '\\') { *p++ = '\\'; *p++ = *s; }
		else if (*s == '\n') { *p++ = '\\'; *p++ = 'n'; }
		else if (*s != '\r') *p++ = *s;
	}
	*p++ = '"';
	*p = 0;
	return out;
}

/* ------------------------------------------------------------------ text */

static int utf8_to_utf16(const char *s, WCHAR *out, int max)
{
	int n = 0;
	const unsigned char *p = (const unsigned char *)s;
	while (*p && n < max - 1) {
		uint32_t c = *p++;
		if (c >= 0xF0) { c = (c & 7) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
		else if (c >= 0xE0) { c = (c & 15) << 12; c |= (*p++ & 0x3F) << 6; c |= *p++ & 0x3F; }
		else if (c >= 0xC0) { c = (c & 31) << 6; c |= *p++ & 0x3F; }
		if (c >= 0x10000) {
			if (n >= max - 2) break;
			c -= 0x10000;
			out[n++] = 0xD800 | (c >> 10);
			out[n++] = 0xDC00 | (c & 0x3FF);
		} else {
			out[n++] = c;
		}
	}
	out[n] = 0;
	return n;
}

static void utf16_to_utf8(const WCHAR *s, char *out, int max)
{
	int n = 0;
	for (; s && *s && n < max - 5; s++) {
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
			s++;
		}
		if (c < 0x80) out[n++] = c;
		else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
		else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
		else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
	}
	out[n] = 0;
}

/* ------------------------------------------------------------------ X11 */

static pthread_mutex_t g_xlock = PTHREAD_MUTEX_INITIALIZER;
static Display *g_display;
static Atom g_post_atom;
static int g_screen_w = 1280, g_screen_h = 1024;
static int g_x_failed;

static int ignore_x_error(Display *display, XErrorEvent *event)
{
	(void)display;
	g_x_failed = 1;
	log_line("error x11 code=%d request=%d resource=0x%lx", event->error_code, event->request_code, event->resourceid);
	return 0;
}

/* Opens the Display on first use; call with g_xlock held. */
static Display *x_display(void)
{
	if (!g_display) {
		g_display = XOpenDisplay(NULL);
		if (g_display) {
			g_post_atom = XInternAtom(g_display, "_SWF_PostMessageAtom", False);
			g_screen_w = DisplayWidth(g_display, DefaultScreen(g_display));
			g_screen_h = DisplayHeight(g_display, DefaultScreen(g_display));
		}
	}
	return g_display;
}

/* Posts a message to one of Mono's windows the way Mono's X11 driver posts its own. */
static int x_post(long hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
	int ok = 0;
	pthread_mutex_lock(&g_xlock);
	Display *display = x_display();
	if (display) {
		XEvent event;
		memset(&event, 0, sizeof event);
		event.xclient.type = ClientMessage;
		event.xclient.display = display;
		event.xclient.window = hwnd;
		event.xclient.message_type = g_post_atom;
		event.xclient.format = 32;
		event.xclient.data.l[0] = hwnd;
		event.xclient.data.l[1] = msg;
		event.xclient.data.l[2] = wparam;
		event.xclient.data.l[3] = lparam;
		/* A window that is gone must not end the process through the default error handler. */
		XErrorHandler previous = XSetErrorHandler(ignore_x_error);
		g_x_failed = 0;
		ok = XSendEvent(display, hwnd, False, 0, &event) != 0;
		XSync(display, False);
		ok = ok && !g_x_failed;
		XSetErrorHandler(previous);
	}
	pthread_mutex_unlock(&g_xlock);
	return ok;
}

/* Finds a window named name below parent; answers Mono's handle, the client window inside it. */
static Window x_find(Display *display, Window parent, const char *name)
{
	Window root, up, *children = NULL, found = 0;
	unsigned count = 0;
	if (!XQueryTree(display, parent, &root, &up, &children, &count))
		return 0;
	for (unsigned i = 0; i < count && !found; i++) {
		char *title = NULL;
		if (XFetchName(display, children[i], &title) && title && strcmp(title, name) == 0) {
			Window r, u, *inner = NULL;
			unsigned inner_count = 0;
			found = children[i];
			if (XQueryTree(display, found, &r, &u, &inner, &inner_count) && inner_count > 0)
				found = inner[0];
			if (inner) XFree(inner);
		}
		if (title) XFree(title);
		if (!found)
			found = x_find(display, children[i], name);
	}
	if (children) XFree(children);
	return found;
}

/* ------------------------------------------------------------------ desktop */

static int is_fake(long hwnd) { return (hwnd & FAKE_MASK) == FAKE_BASE; }

static fake_window *find_window(long hwnd)
{
	if (!is_fake(hwnd)) return NULL;
	for (int i = 0; i < g_window_count; i++)
		if (g_windows[i].hwnd == hwnd) return &g_windows[i];
	return NULL;
}

static fake_window *live_window(long hwnd)
{
	fake_window *w = find_window(hwnd);
	return w && w->alive ? w : NULL;
}

static fake_process *find_process(uint32_t pid)
{
	for (int i = 0; i < g_process_count; i++)
		if (g_processes[i].pid == pid) return &g_processes[i];
	return NULL;
}

static RECT window_rect(const fake_window *w)
{
	RECT r = w->normal;
	if (w->show == SHOW_MINIMIZED) {
		r.left = r.top = -32000;
		r.right = -32000 + 160;
		r.bottom = -32000 + 28;
	} else if (w->show == SHOW_MAXIMIZED) {
		r.left = r.top = 0;
		r.right = g_screen_w;
		r.bottom = g_screen_h;
	}
	return r;
}

static void set_show(fake_window *w, int show)
{
	if (show == SHOW_MINIMIZED && w->show != SHOW_MINIMIZED)
		w->restore_max = w->show == SHOW_MAXIMIZED;
	w->show = show;
	w->style &= ~(WS_MINIMIZE | WS_MAXIMIZE);
	if (show == SHOW_MINIMIZED) w->style |= WS_MINIMIZE;
	if (show == SHOW_MAXIMIZED) w->style |= WS_MAXIMIZE;
}

static void log_zorder(void)
{
	char list[1024];
	int n = 0;
	list[0] = 0;
	for (int i = 0; i < g_window_count && n < (int)sizeof list - 16; i++)
		if (g_windows[g_z[i]].alive)
			n += snprintf(list + n, sizeof list - n, "%s0x%lx", n ? "," : "", g_windows[g_z[i]].hwnd);
	log_line("zorder order=%s", list);
}

/* Moves a window to the top or the bottom of the Z-order. */
static void move_z(fake_window *w, int top)
{
	int index = (int)(w - g_windows), at = 0;
	while (g_z[at] != index) at++;
	if (top) {
		memmove(&g_z[1], &g_z[0], at * sizeof g_z[0]);
		g_z[0] = index;
	} else {
		memmove(&g_z[at], &g_z[at + 1], (g_window_count - at - 1) * sizeof g_z[0]);
		g_z[g_window_count - 1] = index;
	}
	log_zorder();
}

static void load_desktop(const char *path)
{
	FILE *file = fopen(path, "r");
	char line[1024];
	if (!file) {
		log_line("error desktop file=%s reason=%s", q(path), q(strerror(errno)));
		return;
	}
	while (fgets(line, sizeof line, file)) {
		line[strcspn(line, "\r\n")] = 0;
		char show[32];
		int id, owner, x, y, w, h, used = 0;
		unsigned pid, style, exstyle;
		unsigned long long kb;
		if (sscanf(line, "process %u %llu %n", &pid, &kb, &used) == 2 && used && g_process_count < MAX_PROCESSES) {
			fake_process *p = &g_processes[g_process_count++];
			p->pid = pid;
			p->private_kb = kb;
			snprintf(p->path, sizeof p->path, "%s", line + used);
		} else if (sscanf(line, "window %i %u %31s %i %i %i %i %x %x %i %n", &id, &pid, show, &x, &y, &w, &h,
				&style, &exstyle, &owner, &used) == 10 && used && g_window_count < MAX_WINDOWS) {
			fake_window *f = &g_windows[g_window_count];
			f->hwnd = FAKE_BASE + id;
			f->alive = 1;
			f->pid = pid;
			f->normal = (RECT){ x, y, x + w, y + h };
			f->style = style;
			f->exstyle = exstyle;
			f->owner = owner ? FAKE_BASE + owner : 0;
			snprintf(f->title, sizeof f->title, "%s", line + used);
			set_show(f, strcmp(show, "minimized") == 0 ? SHOW_MINIMIZED :
				strcmp(show, "maximized") == 0 ? SHOW_MAXIMIZED : SHOW_NORMAL);
			g_z[g_window_count] = g_window_count;
			g_window_count++;
		} else if (sscanf(line, "shell %i", &id) == 1) {
			g_shell = FAKE_BASE + id;
		}
	}
	fclose(file);
	/* The foreground window is the topmost one that can be active. */
	for (int i = 0; i < g_window_count && !g_foreground; i++)
		if ((g_windows[i].style & WS_VISIBLE) && g_windows[i].show != SHOW_MINIMIZED && g_windows[i].hwnd != g_shell)
			g_foreground = g_windows[i].hwnd;
	log_line("desktop file=%s windows=%d processes=%d foreground=0x%lx shell=0x%lx",
		q(path), g_window_count, g_process_count, g_foreground, g_shell);
}

__attribute__((constructor)) static void stub_load(void)
{
	const char *log = getenv("WIN32STUB_LOG");
	const char *desktop = getenv("WIN32STUB_DESKTOP");
	if (log && *log) {
		int fd = open(log, O_WRONLY | O_CREAT | O_APPEND | O_CLOEXEC, 0644);
		if (fd >= 0) g_log_fd = fd;
	}
	pthread_mutex_lock(&g_xlock);
	x_display();
	pthread_mutex_unlock(&g_xlock);
	load_desktop(desktop && *desktop ? desktop : "stubs/win32/desktop.txt");
}

/* ------------------------------------------------------------------ user32: windows */

typedef BOOL (*enum_windows_proc)(long hwnd, intptr_t lparam);

EXPORT BOOL EnumWindows(enum_windows_proc callback, intptr_t lparam)
{
	long handles[MAX_WINDOWS];
	int count = 0;
	pthread_mutex_lock(&g_lock);
	for (int i = 0; i < g_window_count; i++)
		if (g_windows[g_z[i]].alive) handles[count++] = g_windows[g_z[i]].hwnd;
	pthread_mutex_unlock(&g_lock);
	for (int i = 0; i < count; i++)
		if (!callback(handles[i], lparam)) break;
	return 1;
}

EXPORT long GetForegroundWindow(void)
{
	pthread_mutex_lock(&g_lock);
	long hwnd = g_foreground;
	pthread_mutex_unlock(&g_lock);
	return hwnd;
}

EXPORT BOOL SetForegroundWindow(long hwnd)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w || !is_fake(hwnd)) {
		g_foreground = hwnd;
		log_line("foreground hwnd=0x%lx title=%s", hwnd, w ? q(w->title) : "\"\"");
		if (w) move_z(w, 1);
	}
	pthread_mutex_unlock(&g_lock);
	return w || !is_fake(hwnd);
}

EXPORT uint32_t GetWindowThreadProcessId(long hwnd, uint32_t *pid)
{
	uint32_t tid = 0, id = 0;
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) {
		id = w->pid;
		tid = w->pid + 1;
	} else if (hwnd && !is_fake(hwnd)) {
		/* One of the program's own windows: this process and the calling (UI) thread. */
		id = getpid();
		tid = syscall(SYS_gettid);
	}
	pthread_mutex_unlock(&g_lock);
	if (pid) *pid = id;
	return tid;
}

EXPORT uint32_t GetCurrentThreadId(void) { return syscall(SYS_gettid); }

EXPORT BOOL AttachThreadInput(uint32_t attach, uint32_t to, BOOL on) { (void)attach; (void)to; (void)on; return 1; }

/* Applies a ShowWindow command to a fake window and logs it. */
static void apply_show(fake_window *w, int command)
{
	switch (command) {
	case 0: /* SW_HIDE */
		w->style &= ~WS_VISIBLE;
		log_line("show hwnd=0x%lx cmd=%d visible=0 title=%s", w->hwnd, command, q(w->title));
		break;
	case 2: case 6: case 7: case 11: /* SW_SHOWMINIMIZED, SW_MINIMIZE, SW_SHOWMINNOACTIVE, SW_FORCEMINIMIZE */
		set_show(w, SHOW_MINIMIZED);
		log_line("minimize hwnd=0x%lx cmd=%d title=%s", w->hwnd, command, q(w->title));
		move_z(w, 0);
		break;
	case 3: /* SW_SHOWMAXIMIZED */
		set_show(w, SHOW_MAXIMIZED);
		w->style |= WS_VISIBLE;
		log_line("maximize hwnd=0x%lx cmd=%d title=%s", w->hwnd, command, q(w->title));
		break;
	case 1: case 9: /* SW_SHOWNORMAL, SW_RESTORE */
		set_show(w, w->show == SHOW_MINIMIZED && w->restore_max ? SHOW_MAXIMIZED : SHOW_NORMAL);
		w->style |= WS_VISIBLE;
		log_line("restore hwnd=0x%lx cmd=%d state=%s title=%s", w->hwnd, command,
			w->show == SHOW_MAXIMIZED ? "maximized" : "normal", q(w->title));
		break;
	default: /* SW_SHOW and the other showing commands keep the size state */
		w->style |= WS_VISIBLE;
		log_line("show hwnd=0x%lx cmd=%d visible=1 title=%s", w->hwnd, command, q(w->title));
		break;
	}
}

EXPORT BOOL ShowWindow(long hwnd, int command)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	int was_visible = w && (w->style & WS_VISIBLE);
	if (w) apply_show(w, command);
	pthread_mutex_unlock(&g_lock);
	return was_visible;
}

EXPORT long FindWindowEx(long parent, long after, const WCHAR *class_name, const WCHAR *window_name)
{
	char name[512];
	long found = 0;
	(void)parent; (void)after; (void)class_name;
	if (!window_name) return 0;
	utf16_to_utf8(window_name, name, sizeof name);
	/* The program's instances are Mono windows: look for the name on the X server. */
	pthread_mutex_lock(&g_xlock);
	Display *display = x_display();
	if (display) {
		XErrorHandler previous = XSetErrorHandler(ignore_x_error);
		found = x_find(display, DefaultRootWindow(display), name);
		XSync(display, False);
		XSetErrorHandler(previous);
	}
	pthread_mutex_unlock(&g_xlock);
	log_line("find name=%s hwnd=0x%lx", q(name), found);
	return found;
}
EXPORT long FindWindowExW(long p, long a, const WCHAR *c, const WCHAR *n) { return FindWindowEx(p, a, c, n); }

EXPORT long GetShellWindow(void)
{
	pthread_mutex_lock(&g_lock);
	long hwnd = live_window(g_shell) ? g_shell : 0;
	pthread_mutex_unlock(&g_lock);
	return hwnd;
}

EXPORT long GetWindow(long hwnd, uint32_t command)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	long result = w && command == 4 /* GW_OWNER */ ? w->owner : 0;
	pthread_mutex_unlock(&g_lock);
	return result;
}

EXPORT BOOL IsWindow(long hwnd)
{
	pthread_mutex_lock(&g_lock);
	BOOL alive = live_window(hwnd) != NULL;
	pthread_mutex_unlock(&g_lock);
	return alive;
}

static long_entry *long_entry_for(long hwnd, int add)
{
	for (int i = 0; i < MAX_TABLE; i++)
		if (g_longs[i].hwnd == hwnd) return &g_longs[i];
	for (int i = 0; add && i < MAX_TABLE; i++)
		if (!g_longs[i].hwnd) { g_longs[i].hwnd = hwnd; return &g_longs[i]; }
	return NULL;
}

EXPORT intptr_t GetWindowLongPtr(long hwnd, int index)
{
	uint32_t value = 0;
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	long_entry *e = w ? NULL : long_entry_for(hwnd, 0);
	if (index == -16) value = w ? w->style : e ? e->style : 0;
	if (index == -20) value = w ? w->exstyle : e ? e->exstyle : 0;
	pthread_mutex_unlock(&g_lock);
	return (int32_t)value;
}
EXPORT intptr_t GetWindowLongPtrW(long hwnd, int index) { return GetWindowLongPtr(hwnd, index); }
EXPORT intptr_t GetWindowLong(long hwnd, int index) { return GetWindowLongPtr(hwnd, index); }
EXPORT intptr_t GetWindowLongW(long hwnd, int index) { return GetWindowLongPtr(hwnd, index); }

EXPORT intptr_t SetWindowLongPtr(long hwnd, int index, intptr_t value)
{
	uint32_t old = 0, *slot = NULL;
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	long_entry *e = w || is_fake(hwnd) ? NULL : long_entry_for(hwnd, 1);
	if (index == -16) slot = w ? &w->style : e ? &e->style : NULL;
	if (index == -20) slot = w ? &w->exstyle : e ? &e->exstyle : NULL;
	if (slot) {
		old = *slot;
		*slot = (uint32_t)value;
		log_line("setlong hwnd=0x%lx index=%d old=0x%x new=0x%x", hwnd, index, old, (uint32_t)value);
	}
	pthread_mutex_unlock(&g_lock);
	return (int32_t)old;
}
EXPORT intptr_t SetWindowLongPtrW(long hwnd, int index, intptr_t value) { return SetWindowLongPtr(hwnd, index, value); }
EXPORT intptr_t SetWindowLong(long hwnd, int index, intptr_t value) { return SetWindowLongPtr(hwnd, index, value); }
EXPORT intptr_t SetWindowLongW(long hwnd, int index, intptr_t value) { return SetWindowLongPtr(hwnd, index, value); }

/* No class icons: Mono's Icon.FromHandle could not take a Windows HICON anyway. */
EXPORT intptr_t GetClassLongPtr(long hwnd, int index) { (void)hwnd; (void)index; return 0; }
EXPORT intptr_t GetClassLongPtrW(long hwnd, int index) { (void)hwnd; (void)index; return 0; }
EXPORT intptr_t GetClassLong(long hwnd, int index) { (void)hwnd; (void)index; return 0; }
EXPORT intptr_t GetClassLongW(long hwnd, int index) { (void)hwnd; (void)index; return 0; }

EXPORT BOOL SetWindowPos(long hwnd, long after, int x, int y, int cx, int cy, uint32_t flags)
{
	(void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
	return 1;
}

typedef struct {
	uint32_t length, flags;
	int32_t show;
	POINT min_position, max_position;
	RECT normal;
} WINDOWPLACEMENT;

EXPORT BOOL GetWindowPlacement(long hwnd, WINDOWPLACEMENT *placement)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) {
		placement->flags = w->show == SHOW_MINIMIZED && w->restore_max ? WPF_RESTORETOMAXIMIZED : 0;
		placement->show = w->show;
		placement->min_position = (POINT){ -32000, -32000 };
		placement->max_position = (POINT){ -1, -1 };
		/* Workspace coordinates; the work area of the one monitor starts at 0,0. */
		placement->normal = w->normal;
	}
	pthread_mutex_unlock(&g_lock);
	return w != NULL;
}

EXPORT BOOL SetWindowPlacement(long hwnd, const WINDOWPLACEMENT *placement)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) {
		w->normal = placement->normal;
		if (placement->flags & WPF_RESTORETOMAXIMIZED) w->restore_max = 1;
		apply_show(w, placement->show);
	}
	pthread_mutex_unlock(&g_lock);
	return w != NULL;
}

EXPORT BOOL GetWindowRect(long hwnd, RECT *rect)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) *rect = window_rect(w);
	pthread_mutex_unlock(&g_lock);
	return w != NULL;
}

EXPORT BOOL ScreenToClient(long hwnd, POINT *point)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) {
		RECT r = window_rect(w);
		point->x -= r.left;
		point->y -= r.top;
	}
	pthread_mutex_unlock(&g_lock);
	return w != NULL;
}

/* One monitor, the X screen that Mono's Screen.AllScreens reports too. */
EXPORT long MonitorFromWindow(long hwnd, uint32_t flags)
{
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	int on_screen = 0;
	if (w) {
		RECT r = w->show == SHOW_MINIMIZED ? w->normal : window_rect(w);
		on_screen = r.right > 0 && r.bottom > 0 && r.left < g_screen_w && r.top < g_screen_h;
	}
	pthread_mutex_unlock(&g_lock);
	return on_screen || flags != 0 /* MONITOR_DEFAULTTONULL */ ? MONITOR_TOKEN : 0;
}

EXPORT BOOL GetLayeredWindowAttributes(long hwnd, uint32_t *key, uint8_t *alpha, uint32_t *flags)
{
	(void)hwnd; (void)key; (void)alpha; (void)flags;
	return 0;
}

EXPORT int GetWindowTextLength(long hwnd)
{
	WCHAR text[256];
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	int length = w ? utf8_to_utf16(w->title, text, 256) : 0;
	pthread_mutex_unlock(&g_lock);
	return length;
}
EXPORT int GetWindowTextLengthW(long hwnd) { return GetWindowTextLength(hwnd); }

EXPORT int GetWindowText(long hwnd, WCHAR *text, int max)
{
	int length = 0;
	if (max <= 0) return 0;
	text[0] = 0;
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(hwnd);
	if (w) length = utf8_to_utf16(w->title, text, max);
	pthread_mutex_unlock(&g_lock);
	return length;
}
EXPORT int GetWindowTextW(long hwnd, WCHAR *text, int max) { return GetWindowText(hwnd, text, max); }

/* ------------------------------------------------------------------ user32: messages */

#define WM_CLOSE 0x0010
#define WM_GETICON 0x007F
#define WM_WTSSESSION_CHANGE 0x02B1

/* Closes a fake window and the windows it owns. */
static void close_window(fake_window *w)
{
	w->alive = 0;
	log_line("close hwnd=0x%lx title=%s", w->hwnd, q(w->title));
	for (int i = 0; i < g_window_count; i++)
		if (g_windows[i].alive && g_windows[i].owner == w->hwnd)
			close_window(&g_windows[i]);
	if (g_foreground == w->hwnd) {
		/* Windows activates the next window in Z-order. */
		g_foreground = 0;
		for (int i = 0; i < g_window_count && !g_foreground; i++) {
			fake_window *next = &g_windows[g_z[i]];
			if (next->alive && (next->style & WS_VISIBLE) && next->show != SHOW_MINIMIZED && next->hwnd != g_shell)
				g_foreground = next->hwnd;
		}
		log_line("foreground hwnd=0x%lx title=%s", g_foreground, q(live_window(g_foreground) ? live_window(g_foreground)->title : ""));
	}
}

EXPORT BOOL PostMessage(long hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
	if (is_fake(hwnd)) {
		pthread_mutex_lock(&g_lock);
		fake_window *w = live_window(hwnd);
		if (w && msg == WM_CLOSE) close_window(w);
		else log_line("post hwnd=0x%lx msg=0x%x wparam=0x%lx lparam=0x%lx to=fake alive=%d", hwnd, msg, (long)wparam, (long)lparam, w != NULL);
		pthread_mutex_unlock(&g_lock);
		return w != NULL;
	}
	int ok = hwnd && x_post(hwnd, msg, wparam, lparam);
	log_line("post hwnd=0x%lx msg=0x%x wparam=0x%lx lparam=0x%lx to=x11 ok=%d", hwnd, msg, (long)wparam, (long)lparam, ok);
	return ok;
}
EXPORT BOOL PostMessageW(long h, uint32_t m, intptr_t w, intptr_t l) { return PostMessage(h, m, w, l); }

/* Sending to a Mono window posts it: the X server carries no answer back, so the result is 0. */
EXPORT intptr_t SendMessage(long hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
	int ok = !is_fake(hwnd) && hwnd && x_post(hwnd, msg, wparam, lparam);
	log_line("send hwnd=0x%lx msg=0x%x wparam=0x%lx lparam=0x%lx to=%s ok=%d", hwnd, msg, (long)wparam, (long)lparam,
		is_fake(hwnd) ? "fake" : "x11", ok);
	return 0;
}
EXPORT intptr_t SendMessageW(long h, uint32_t m, intptr_t w, intptr_t l) { return SendMessage(h, m, w, l); }

/*
 * Fake windows answer at once with 0 (WM_GETICON: no icon). A Mono window, such as another
 * instance's in SingleInstanceManager, gets the message posted and the call succeeds with result
 * 0, since no answer can come back through the X server (a version query thus reads 0.0.0.0).
 */
EXPORT intptr_t SendMessageTimeout(long hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam,
	uint32_t flags, uint32_t timeout, intptr_t *result)
{
	int ok;
	(void)flags; (void)timeout;
	if (is_fake(hwnd)) {
		pthread_mutex_lock(&g_lock);
		ok = live_window(hwnd) != NULL;
		pthread_mutex_unlock(&g_lock);
	} else {
		ok = hwnd && x_post(hwnd, msg, wparam, lparam);
	}
	if (msg != WM_GETICON)
		log_line("send hwnd=0x%lx msg=0x%x wparam=0x%lx lparam=0x%lx to=%s ok=%d", hwnd, msg, (long)wparam, (long)lparam,
			is_fake(hwnd) ? "fake" : "x11", ok);
	if (result) *result = 0;
	return ok;
}
EXPORT intptr_t SendMessageTimeoutW(long h, uint32_t m, intptr_t w, intptr_t l, uint32_t f, uint32_t t, intptr_t *r)
{
	return SendMessageTimeout(h, m, w, l, f, t, r);
}

/* No cursor handle: the program then uses Cursors.Hand. */
EXPORT intptr_t LoadCursor(intptr_t instance, intptr_t name) { (void)instance; (void)name; return 0; }
EXPORT intptr_t LoadCursorW(intptr_t instance, intptr_t name) { (void)instance; (void)name; return 0; }

/* ------------------------------------------------------------------ user32: keyboard and hooks */

typedef intptr_t (*hook_proc)(int code, intptr_t wparam, intptr_t lparam);

typedef struct { uint32_t vk, scan, flags, time; uintptr_t extra; } KBDLLHOOKSTRUCT;
typedef struct { POINT pt; uint32_t data, flags, time; uintptr_t extra; } MSLLHOOKSTRUCT;

static int g_input_read = -1, g_input_write = -1;
static pthread_once_t g_reader_once = PTHREAD_ONCE_INIT;

static uint32_t tick_count(void)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return (uint32_t)(now.tv_sec * 1000 + now.tv_nsec / 1000000);
}

static int key_down(int vk) { return (g_keys[vk & 0xFF] & 0x80) != 0; }

EXPORT int16_t GetKeyState(int vk)
{
	pthread_mutex_lock(&g_lock);
	int down = key_down(vk);
	/* The generic Shift, Control and Alt codes follow their left and right keys. */
	if (vk >= 0x10 && vk <= 0x12)
		down |= key_down(0xA0 + 2 * (vk - 0x10)) | key_down(0xA1 + 2 * (vk - 0x10));
	pthread_mutex_unlock(&g_lock);
	return down ? (int16_t)0x8000 : 0;
}

/* VK codes are their own scan codes here, so every mapping round-trips. */
EXPORT uint32_t MapVirtualKey(uint32_t code, uint32_t type)
{
	if (type == 2 /* MAPVK_VK_TO_CHAR */) {
		if ((code >= '0' && code <= '9') || (code >= 'A' && code <= 'Z') || code == ' ') return code;
		if (code >= 0x60 && code <= 0x69) return '0' + code - 0x60;
		return 0;
	}
	return code;
}
EXPORT uint32_t MapVirtualKeyW(uint32_t code, uint32_t type) { return MapVirtualKey(code, type); }

/* No key names: the program falls back to the names of its Keys enum. */
EXPORT int GetKeyNameText(uint32_t lparam, WCHAR *text, int size)
{
	(void)lparam;
	if (text && size > 0) text[0] = 0;
	return 0;
}
EXPORT int GetKeyNameTextW(uint32_t lparam, WCHAR *text, int size) { return GetKeyNameText(lparam, text, size); }

/* Calls the hooks of one type, the last installed first, until one swallows the event. */
static int call_hooks(int type, uint32_t msg, void *data)
{
	hook_proc procs[16];
	int count = 0;
	pthread_mutex_lock(&g_lock);
	for (int i = 15; i >= 0; i--)
		if (g_hooks[i].handle && g_hooks[i].type == type) procs[count++] = (hook_proc)g_hooks[i].proc;
	pthread_mutex_unlock(&g_lock);
	for (int i = 0; i < count; i++)
		if (procs[i](0 /* HC_ACTION */, msg, (intptr_t)data) != 0) return 1;
	return 0;
}

/* Sends a key that no hook swallowed on to the focused X window, for the keys typed into boxes. */
static void x_pass_key(int vk, int up)
{
	KeySym sym = NoSymbol;
	if (vk >= 'A' && vk <= 'Z') sym = XK_a + vk - 'A';
	else if ((vk >= '0' && vk <= '9') || vk == ' ') sym = vk;
	else if (vk >= 0x25 && vk <= 0x28) sym = XK_Left + vk - 0x25;
	else if (vk == 0x10 || vk == 0xA0) sym = XK_Shift_L;
	else if (vk == 0xA1) sym = XK_Shift_R;
	else if (vk == 0x08) sym = XK_BackSpace;
	else if (vk == 0x2E) sym = XK_Delete;
	else if (vk == 0x0D) sym = XK_Return;
	else if (vk == 0x1B) sym = XK_Escape;
	else if (vk == 0x09) sym = XK_Tab;
	else if (vk == 0x24) sym = XK_Home;
	else if (vk == 0x23) sym = XK_End;
	if (sym == NoSymbol) return;
	pthread_mutex_lock(&g_xlock);
	Display *display = x_display();
	KeyCode code = display ? XKeysymToKeycode(display, sym) : 0;
	if (code) {
		XTestFakeKeyEvent(display, code, !up, CurrentTime);
		XFlush(display);
	}
	pthread_mutex_unlock(&g_xlock);
	log_line("input pass vk=0x%x up=%d keycode=%d", vk, up, code);
}

static void deliver_key(int vk, int up, int extended, int injected)
{
	pthread_mutex_lock(&g_lock);
	int alt = key_down(0x12) || key_down(0xA4) || key_down(0xA5);
	int control = key_down(0x11) || key_down(0xA2) || key_down(0xA3);
	pthread_mutex_unlock(&g_lock);
	int is_alt = vk == 0x12 || vk == 0xA4 || vk == 0xA5;
	int sys = (alt || is_alt) && !control;
	uint32_t msg = up ? (sys ? 0x105 : 0x101) : (sys ? 0x104 : 0x100);
	KBDLLHOOKSTRUCT data = { vk, vk, (extended ? 0x01 : 0) | (injected ? 0x10 : 0) | ((alt || (is_alt && !up)) ? 0x20 : 0) | (up ? 0x80 : 0),
		tick_count(), 0 };
	int swallowed = call_hooks(13, msg, &data);
	pthread_mutex_lock(&g_lock);
	if (!swallowed) g_keys[vk & 0xFF] = up ? 0 : 0x80;
	pthread_mutex_unlock(&g_lock);
	log_line("input key %s vk=0x%x msg=0x%x flags=0x%x swallowed=%d", up ? "up" : "down", vk, msg, data.flags, swallowed);
	if (!swallowed) x_pass_key(vk, up);
}

static void deliver_mouse(const char *action, const char *button, int value, int x, int y)
{
	static const struct { const char *name; int vk; uint32_t down; uint32_t data; } buttons[] = {
		{ "left", 0x01, 0x201, 0 }, { "right", 0x02, 0x204, 0 }, { "middle", 0x04, 0x207, 0 },
		{ "x1", 0x05, 0x20B, 1 << 16 }, { "x2", 0x06, 0x20B, 2 << 16 },
	};
	MSLLHOOKSTRUCT data = { { x, y }, 0, 0, tick_count(), 0 };
	uint32_t msg = 0x200;
	int vk = 0, up = strcmp(action, "up") == 0;
	if (strcmp(action, "wheel") == 0) {
		msg = 0x20A;
		data.data = (uint32_t)value << 16;
	} else if (strcmp(action, "move") != 0) {
		for (unsigned i = 0; i < sizeof buttons / sizeof buttons[0]; i++)
			if (strcmp(button, buttons[i].name) == 0) {
				vk = buttons[i].vk;
				msg = buttons[i].down + up;
				data.data = buttons[i].data;
			}
		if (!vk) {
			log_line("error input button=%s", q(button));
			return;
		}
	}
	int swallowed = call_hooks(14, msg, &data);
	pthread_mutex_lock(&g_lock);
	if (vk && !swallowed) g_keys[vk] = up ? 0 : 0x80;
	pthread_mutex_unlock(&g_lock);
	log_line("input mouse %s button=%s x=%d y=%d msg=0x%x data=0x%x swallowed=%d", action, vk ? button : "none", x, y, msg, data.data, swallowed);
}

static void deliver_session(int code)
{
	long windows[16];
	pthread_mutex_lock(&g_lock);
	memcpy(windows, g_session_windows, sizeof windows);
	pthread_mutex_unlock(&g_lock);
	for (int i = 0; i < 16 && windows[i]; i++) {
		int ok = x_post(windows[i], WM_WTSSESSION_CHANGE, code, 1);
		log_line("session change hwnd=0x%lx code=%d ok=%d", windows[i], code, ok);
	}
}

static void handle_input_line(char *line)
{
	char word[16] = "", action[16] = "", button[16] = "";
	int a = 0, b = 0, c = 0;
	line[strcspn(line, "\r\n#")] = 0;
	if (sscanf(line, "%15s", word) != 1) return;
	if (strcmp(word, "key") == 0 && sscanf(line, "key %15s %i", action, &a) == 2) {
		deliver_key(a & 0xFF, strcmp(action, "up") == 0, strstr(line, " ext") != NULL, strstr(line, " injected") != NULL);
	} else if (strcmp(word, "mouse") == 0 && sscanf(line, "mouse %15s", action) == 1) {
		if (strcmp(action, "move") == 0 && sscanf(line, "mouse move %i %i", &b, &c) == 2)
			deliver_mouse(action, "", 0, b, c);
		else if (strcmp(action, "wheel") == 0 && sscanf(line, "mouse wheel %i %i %i", &a, &b, &c) == 3)
			deliver_mouse(action, "", a, b, c);
		else if (sscanf(line, "mouse %15s %15s %i %i", action, button, &b, &c) == 4)
			deliver_mouse(action, button, 0, b, c);
		else
			log_line("error input line=%s", q(line));
	} else if (strcmp(word, "session") == 0) {
		if (sscanf(line, "session %i", &a) != 1) a = 7;
		deliver_session(a);
	} else {
		log_line("error input line=%s", q(line));
	}
}

static void *input_reader(void *unused)
{
	char buffer[4096];
	size_t used = 0;
	/*
	 * Once a hook has run, Mono counts this thread as its own: at exit it interrupts the read
	 * and waits for the thread to end.
	 */
	int32_t (*shutting_down)(void) = dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
	(void)unused;
	for (;;) {
		ssize_t n = read(g_input_read, buffer + used, sizeof buffer - 1 - used);
		if (n <= 0) {
			if (n < 0 && errno == EINTR && !(shutting_down && shutting_down())) continue;
			break;
		}
		used += n;
		buffer[used] = 0;
		char *start = buffer, *end;
		while ((end = strchr(start, '\n'))) {
			*end = 0;
			handle_input_line(start);
			start = end + 1;
		}
		used -= start - buffer;
		memmove(buffer, start, used);
		if (used == sizeof buffer - 1) used = 0;
	}
	return NULL;
}

static void start_reader(void)
{
	const char *path = getenv("WIN32STUB_INPUT");
	pthread_t thread;
	if (path && *path) {
		mkfifo(path, 0600);
		/* Read and write: the FIFO then never reaches end of file, and keybd_event can queue into it. */
		g_input_read = g_input_write = open(path, O_RDWR | O_CLOEXEC);
		if (g_input_read < 0)
			log_line("error input file=%s reason=%s", q(path), q(strerror(errno)));
	}
	if (g_input_read < 0) {
		int fds[2];
		if (pipe(fds) != 0) return;
		g_input_read = fds[0];
		g_input_write = fds[1];
	}
	log_line("input start file=%s", q(path ? path : ""));
	pthread_create(&thread, NULL, input_reader, NULL);
	pthread_detach(thread);
}

EXPORT void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra)
{
	(void)scan; (void)extra;
	log_line("keybd vk=0x%x up=%d ext=%d", vk, (flags & 2) != 0, flags & 1);
	if (g_input_write >= 0) {
		char line[64];
		int n = snprintf(line, sizeof line, "key %s 0x%x%s injected\n", flags & 2 ? "up" : "down", vk, flags & 1 ? " ext" : "");
		if (write(g_input_write, line, n) != n)
			log_line("error keybd reason=%s", q(strerror(errno)));
	} else {
		pthread_mutex_lock(&g_lock);
		g_keys[vk] = flags & 2 ? 0 : 0x80;
		pthread_mutex_unlock(&g_lock);
	}
}

EXPORT long SetWindowsHookEx(int type, void *proc, intptr_t module, uint32_t thread)
{
	long handle = 0;
	(void)module; (void)thread;
	pthread_mutex_lock(&g_lock);
	for (int i = 0; i < 16 && !handle; i++)
		if (!g_hooks[i].handle) {
			g_hooks[i] = (hook_entry){ HOOK_BASE + g_next_hook++, type, proc };
			handle = g_hooks[i].handle;
		}
	pthread_mutex_unlock(&g_lock);
	log_line("hook install type=%d hook=0x%lx", type, handle);
	pthread_once(&g_reader_once, start_reader);
	return handle;
}
EXPORT long SetWindowsHookExW(int type, void *proc, intptr_t module, uint32_t thread) { return SetWindowsHookEx(type, proc, module, thread); }

EXPORT BOOL UnhookWindowsHookEx(long hook)
{
	BOOL found = 0;
	pthread_mutex_lock(&g_lock);
	for (int i = 0; i < 16; i++)
		if (hook && g_hooks[i].handle == hook) {
			g_hooks[i].handle = 0;
			found = 1;
		}
	pthread_mutex_unlock(&g_lock);
	log_line("hook remove hook=0x%lx", hook);
	return found;
}

EXPORT intptr_t CallNextHookEx(long hook, int code, intptr_t wparam, intptr_t lparam)
{
	(void)hook; (void)code; (void)wparam; (void)lparam;
	return 0;
}

/* ------------------------------------------------------------------ wtsapi32 */

EXPORT BOOL WTSRegisterSessionNotification(long hwnd, uint32_t flags)
{
	pthread_mutex_lock(&g_lock);
	for (int i = 0; i < 16; i++)
		if (!g_session_windows[i] || g_session_windows[i] == hwnd) {
			g_session_windows[i] = hwnd;
			break;
		}
	pthread_mutex_unlock(&g_lock);
	log_line("session register hwnd=0x%lx flags=%u", hwnd, flags);
	pthread_once(&g_reader_once, start_reader);
	return 1;
}

/* ------------------------------------------------------------------ dwmapi */

EXPORT int32_t DwmIsCompositionEnabled(BOOL *enabled)
{
	*enabled = 1;
	return 0;
}

#define E_INVALIDARG ((int32_t)0x80070057)

static thumbnail *find_thumb(long id)
{
	for (int i = 0; i < MAX_TABLE; i++)
		if (id && g_thumbs[i].id == id) return &g_thumbs[i];
	return NULL;
}

EXPORT int32_t DwmRegisterThumbnail(long dest, long src, long *id)
{
	int32_t result = E_INVALIDARG;
	*id = 0;
	pthread_mutex_lock(&g_lock);
	fake_window *w = live_window(src);
	thumbnail *t = NULL;
	for (int i = 0; w && i < MAX_TABLE && !t; i++)
		if (!g_thumbs[i].id) t = &g_thumbs[i];
	if (t) {
		memset(t, 0, sizeof *t);
		t->id = *id = g_next_thumb++;
		t->dest = dest;
		t->src = src;
		t->opacity = 255;
		t->visible = 1;
		result = 0;
		log_line("thumb register id=%ld dest=0x%lx src=0x%lx title=%s", t->id, dest, src, q(w->title));
	} else {
		log_line("thumb register dest=0x%lx src=0x%lx result=0x%x", dest, src, (uint32_t)result);
	}
	pthread_mutex_unlock(&g_lock);
	return result;
}

EXPORT int32_t DwmUnregisterThumbnail(long id)
{
	pthread_mutex_lock(&g_lock);
	thumbnail *t = find_thumb(id);
	if (t) t->id = 0;
	log_line("thumb unregister id=%ld", id);
	pthread_mutex_unlock(&g_lock);
	return t ? 0 : E_INVALIDARG;
}

typedef struct {
	uint32_t flags;
	RECT dest, src;
	uint8_t opacity;
	BOOL visible, client_only;
} DWM_THUMBNAIL_PROPERTIES;

EXPORT int32_t DwmUpdateThumbnailProperties(long id, const DWM_THUMBNAIL_PROPERTIES *p)
{
	pthread_mutex_lock(&g_lock);
	thumbnail *t = find_thumb(id);
	if (t) {
		if (p->flags & 1) t->dest_rect = p->dest;
		if (p->flags & 2) t->src_rect = p->src;
		if (p->flags & 4) t->opacity = p->opacity;
		if (p->flags & 8) t->visible = p->visible != 0;
		t->flags |= p->flags;
		log_line("thumb update id=%ld src=0x%lx changed=0x%x dest=%d,%d,%dx%d source=%d,%d,%dx%d opacity=%d visible=%d",
			id, t->src, p->flags,
			t->dest_rect.left, t->dest_rect.top, t->dest_rect.right - t->dest_rect.left, t->dest_rect.bottom - t->dest_rect.top,
			t->src_rect.left, t->src_rect.top, t->src_rect.right - t->src_rect.left, t->src_rect.bottom - t->src_rect.top,
			t->opacity, t->visible);
	}
	pthread_mutex_unlock(&g_lock);
	return t ? 0 : E_INVALIDARG;
}

EXPORT int32_t DwmQueryThumbnailSourceSize(long id, SIZE *size)
{
	pthread_mutex_lock(&g_lock);
	thumbnail *t = find_thumb(id);
	fake_window *w = t ? find_window(t->src) : NULL;
	if (w) {
		RECT r = w->show == SHOW_MINIMIZED ? w->normal : window_rect(w);
		size->cx = r.right - r.left;
		size->cy = r.bottom - r.top;
	}
	pthread_mutex_unlock(&g_lock);
	return w ? 0 : E_INVALIDARG;
}

/* ------------------------------------------------------------------ kernel32, psapi */

EXPORT intptr_t GetModuleHandle(const WCHAR *name) { (void)name; return MODULE_TOKEN; }
EXPORT intptr_t GetModuleHandleW(const WCHAR *name) { (void)name; return MODULE_TOKEN; }

EXPORT long OpenProcess(uint32_t access, BOOL inherit, uint32_t pid)
{
	(void)access; (void)inherit;
	pthread_mutex_lock(&g_lock);
	long handle = find_process(pid) ? PROCESS_BASE + pid : 0;
	pthread_mutex_unlock(&g_lock);
	return handle;
}

EXPORT BOOL CloseHandle(long handle) { (void)handle; return 1; }

static fake_process *process_of(long handle)
{
	return handle > PROCESS_BASE && handle < HOOK_BASE ? find_process(handle - PROCESS_BASE) : NULL;
}

EXPORT BOOL QueryFullProcessImageName(long handle, uint32_t flags, WCHAR *name, uint32_t *size)
{
	WCHAR path[512];
	int length = -1;
	(void)flags;
	pthread_mutex_lock(&g_lock);
	fake_process *p = process_of(handle);
	if (p) length = utf8_to_utf16(p->path, path, 512);
	pthread_mutex_unlock(&g_lock);
	if (length < 0 || (uint32_t)length >= *size) return 0;
	memcpy(name, path, (length + 1) * sizeof(WCHAR));
	*size = length;
	return 1;
}
EXPORT BOOL QueryFullProcessImageNameW(long h, uint32_t f, WCHAR *n, uint32_t *s) { return QueryFullProcessImageName(h, f, n, s); }

EXPORT BOOL QueryPerformanceFrequency(int64_t *frequency)
{
	*frequency = 1000000000;
	return 1;
}

EXPORT BOOL QueryPerformanceCounter(int64_t *count)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	*count = (int64_t)now.tv_sec * 1000000000 + now.tv_nsec;
	return 1;
}

EXPORT BOOL EnumProcesses(uint32_t *pids, uint32_t size, uint32_t *returned)
{
	uint32_t n = 0;
	pthread_mutex_lock(&g_lock);
	for (int i = 0; i < g_process_count && (n + 1) * 4 <= size; i++)
		pids[n++] = g_processes[i].pid;
	pthread_mutex_unlock(&g_lock);
	*returned = n * 4;
	return 1;
}

typedef struct {
	uint32_t cb, page_faults;
	uintptr_t peak_working_set, working_set, quota_peak_paged, quota_paged, quota_peak_nonpaged,
		quota_nonpaged, pagefile, peak_pagefile, private_usage;
} PROCESS_MEMORY_COUNTERS_EX;

EXPORT BOOL GetProcessMemoryInfo(long handle, PROCESS_MEMORY_COUNTERS_EX *counters, uint32_t size)
{
	pthread_mutex_lock(&g_lock);
	fake_process *p = process_of(handle);
	if (p && size >= sizeof *counters) {
		memset(counters, 0, sizeof *counters);
		counters->cb = sizeof *counters;
		counters->private_usage = counters->pagefile = counters->working_set = p->private_kb * 1024;
	}
	pthread_mutex_unlock(&g_lock);
	return p && size >= sizeof *counters;
}

/* ------------------------------------------------------------------ gdi32 over libgdiplus */

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, void **bitmap);
extern int GdipGetImageGraphicsContext(void *image, void **graphics);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipDisposeImage(void *image);
extern int GdipSaveImageToFile(void *image, const WCHAR *file, const GUID *encoder, const void *parameters);

#define PixelFormat32bppPARGB 0x000E200B

static dc_entry *find_dc(void *graphics)
{
	for (int i = 0; i < MAX_TABLE; i++)
		if (graphics && g_dcs[i].graphics == graphics) return &g_dcs[i];
	return NULL;
}

static void **find_bitmap(void *bitmap)
{
	for (int i = 0; i < MAX_TABLE; i++)
		if (g_bitmaps[i] == bitmap) return &g_bitmaps[i];
	return NULL;
}

EXPORT intptr_t GetDC(long hwnd) { (void)hwnd; return SCREEN_DC; }
EXPORT int ReleaseDC(long hwnd, intptr_t hdc) { (void)hwnd; (void)hdc; return 1; }

EXPORT void *CreateCompatibleBitmap(intptr_t hdc, int width, int height)
{
	void *bitmap = NULL, **slot;
	(void)hdc;
	int status = GdipCreateBitmapFromScan0(width > 0 ? width : 1, height > 0 ? height : 1, 0, PixelFormat32bppPARGB, NULL, &bitmap);
	pthread_mutex_lock(&g_lock);
	if (status == 0 && (slot = find_bitmap(NULL))) *slot = g_pending_bitmap = bitmap;
	pthread_mutex_unlock(&g_lock);
	if (status != 0) log_line("error gdi call=GdipCreateBitmapFromScan0 status=%d", status);
	return status == 0 ? bitmap : NULL;
}

/*
 * The DC is a GpGraphics that draws into the bitmap made just before (a 1x1 one when there is
 * none): GraphicsOverlayWindow makes the bitmap, then the DC, then selects the one into the other.
 */
EXPORT void *CreateCompatibleDC(intptr_t hdc)
{
	void *graphics = NULL;
	(void)hdc;
	pthread_mutex_lock(&g_lock);
	void *bitmap = g_pending_bitmap;
	g_pending_bitmap = NULL;
	pthread_mutex_unlock(&g_lock);
	int status = bitmap ? 0 : GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppPARGB, NULL, &bitmap);
	if (status == 0) status = GdipGetImageGraphicsContext(bitmap, &graphics);
	if (status != 0) {
		log_line("error gdi call=GdipGetImageGraphicsContext status=%d", status);
		return NULL;
	}
	pthread_mutex_lock(&g_lock);
	dc_entry *dc = NULL;
	for (int i = 0; i < MAX_TABLE && !dc; i++)
		if (!g_dcs[i].graphics) dc = &g_dcs[i];
	if (dc) *dc = (dc_entry){ graphics, bitmap, 1 };
	pthread_mutex_unlock(&g_lock);
	return graphics;
}

/* Selecting the DC's own bitmap answers the stock bitmap, and selecting that back answers the bitmap. */
EXPORT intptr_t SelectObject(void *hdc, intptr_t object)
{
	intptr_t old = 0;
	pthread_mutex_lock(&g_lock);
	dc_entry *dc = find_dc(hdc);
	if (dc && object == STOCK_BITMAP) {
		old = dc->stock_selected ? STOCK_BITMAP : (intptr_t)dc->bitmap;
		dc->stock_selected = 1;
	} else if (dc && (void *)object == dc->bitmap) {
		old = dc->stock_selected ? STOCK_BITMAP : (intptr_t)dc->bitmap;
		dc->stock_selected = 0;
	} else if (dc) {
		log_line("error gdi call=SelectObject dc=%p object=0x%lx reason=\"not the DC's bitmap\"", hdc, (long)object);
	}
	pthread_mutex_unlock(&g_lock);
	return old;
}

EXPORT BOOL DeleteDC(void *hdc)
{
	pthread_mutex_lock(&g_lock);
	dc_entry *dc = find_dc(hdc);
	void *own = NULL;
	if (dc) {
		/* The 1x1 bitmap made for a DC without one is the DC's own. */
		if (find_bitmap(dc->bitmap) == NULL) own = dc->bitmap;
		dc->graphics = NULL;
	}
	pthread_mutex_unlock(&g_lock);
	if (dc) GdipDeleteGraphics(hdc);
	if (own) GdipDisposeImage(own);
	return dc != NULL;
}

EXPORT BOOL DeleteObject(intptr_t object)
{
	pthread_mutex_lock(&g_lock);
	void **slot = object && object != STOCK_BITMAP ? find_bitmap((void *)object) : NULL;
	if (slot) {
		*slot = NULL;
		if (g_pending_bitmap == (void *)object) g_pending_bitmap = NULL;
	}
	pthread_mutex_unlock(&g_lock);
	if (slot) GdipDisposeImage((void *)object);
	return slot != NULL || object == STOCK_BITMAP;
}

typedef struct { uint8_t operation, flags, alpha, format; } BLENDFUNCTION;

EXPORT BOOL UpdateLayeredWindow(long hwnd, intptr_t hdc_dest, const POINT *position, const SIZE *size,
	void *hdc_src, const POINT *source, uint32_t key, const BLENDFUNCTION *blend, uint32_t flags)
{
	char frame[600] = "";
	const char *folder = getenv("WIN32STUB_FRAMES");
	(void)hdc_dest; (void)source; (void)key; (void)flags;
	pthread_mutex_lock(&g_lock);
	layer_entry *layer = NULL;
	for (int i = 0; i < MAX_TABLE && !layer; i++)
		if (g_layers[i].hwnd == hwnd) layer = &g_layers[i];
	for (int i = 0; i < MAX_TABLE && !layer; i++)
		if (!g_layers[i].hwnd) { layer = &g_layers[i]; layer->hwnd = hwnd; }
	dc_entry *dc = find_dc(hdc_src);
	void *bitmap = dc ? dc->bitmap : NULL;
	unsigned number = ++g_frame_number;
	if (layer && position) { layer->x = position->x; layer->y = position->y; }
	if (layer && size) { layer->w = size->cx; layer->h = size->cy; }
	layer_entry now = layer ? *layer : (layer_entry){ hwnd, 0, 0, 0, 0 };
	pthread_mutex_unlock(&g_lock);
	if (bitmap && folder && *folder) {
		static const GUID png = { 0x557CF406, 0x1A04, 0x11D3, { 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E } };
		WCHAR file[600];
		snprintf(frame, sizeof frame, "%s/frame-%06u-0x%lx.png", folder, number, hwnd);
		utf8_to_utf16(frame, file, 600);
		int status = GdipSaveImageToFile(bitmap, file, &png, NULL);
		if (status != 0) {
			log_line("error gdi call=GdipSaveImageToFile status=%d file=%s", status, q(frame));
			frame[0] = 0;
		}
	}
	log_line("layered hwnd=0x%lx x=%d y=%d w=%d h=%d alpha=%d content=%d frame=%s", hwnd, now.x, now.y, now.w, now.h,
		blend ? blend->alpha : 255, bitmap != NULL, q(frame));
	return 1;
}

/* ------------------------------------------------------------------ comctl32 */

typedef uint32_t (*task_dialog_callback)(long hwnd, uint32_t notification, intptr_t wparam, intptr_t lparam, intptr_t data);

typedef struct __attribute__((packed)) { int32_t id; const WCHAR *text; } TASKDIALOG_BUTTON;

/* The layout of NativeMethods.TaskDialogConfig: sequential, Pack = 1, strings as UTF-16 pointers. */
typedef struct __attribute__((packed)) {
	uint32_t size;
	intptr_t parent, instance;
	uint32_t flags, common_buttons;
	const WCHAR *title;
	intptr_t icon;
	const WCHAR *instruction, *content;
	uint32_t button_count;
	const TASKDIALOG_BUTTON *buttons;
	int32_t default_button;
	uint32_t radio_count;
	const TASKDIALOG_BUTTON *radios;
	int32_t default_radio;
	const WCHAR *verification, *expanded, *expanded_control, *collapsed_control;
	intptr_t footer_icon;
	const WCHAR *footer;
	task_dialog_callback callback;
	intptr_t callback_data;
	uint32_t width;
} TASKDIALOGCONFIG;

EXPORT int32_t TaskDialogIndirect(const TASKDIALOGCONFIG *config, int32_t *button, int32_t *radio, BOOL *verification)
{
	/* Common buttons in the order Windows shows them, with their ids. */
	static const struct { uint32_t flag; int id; const char *name; } common[] = {
		{ 0x01, 1, "OK" }, { 0x02, 6, "Yes" }, { 0x04, 7, "No" }, { 0x10, 4, "Retry" }, { 0x08, 2, "Cancel" }, { 0x20, 8, "Close" },
	};
	char title[512], instruction[1024], content[2048], text[256], buttons[1024] = "";
	int n = 0, answer = 0;
	utf16_to_utf8(config->title, title, sizeof title);
	utf16_to_utf8(config->instruction, instruction, sizeof instruction);
	utf16_to_utf8(config->content, content, sizeof content);
	for (uint32_t i = 0; i < config->button_count && n < (int)sizeof buttons; i++) {
		utf16_to_utf8(config->buttons[i].text, text, sizeof text);
		n += snprintf(buttons + n, sizeof buttons - n, "%s%d=%s", n ? "," : "", config->buttons[i].id, text);
	}
	for (unsigned i = 0; i < sizeof common / sizeof common[0]; i++)
		if ((config->common_buttons & common[i].flag) && n < (int)sizeof buttons)
			n += snprintf(buttons + n, sizeof buttons - n, "%s%d=%s", n ? "," : "", common[i].id, common[i].name);
	log_line("taskdialog show title=%s instruction=%s content=%s buttons=%s default=%d",
		q(title), q(instruction), q(content), q(buttons), config->default_button);

	/* Windows' default is the first button when the dialog names none. */
	int fallback = config->default_button;
	if (!fallback && config->button_count) fallback = config->buttons[0].id;
	for (unsigned i = 0; i < sizeof common / sizeof common[0] && !fallback; i++)
		if (config->common_buttons & common[i].flag) fallback = common[i].id;
	if (!fallback) fallback = 1;

	if (config->callback) config->callback(0, 0 /* Created */, 0, 0, config->callback_data);
	const char *list = getenv("WIN32STUB_TASKDIALOG");
	char *next = (char *)(list ? list : "");
	while (!answer) {
		char *end;
		long id = strtol(next, &end, 0);
		int scripted = end != next;
		if (!scripted) id = fallback;
		next = *end == ',' ? end + 1 : end;
		/* The callback may keep the dialog open (returns 1); the default button is taken regardless. */
		int kept = config->callback && config->callback(0, 2 /* ButtonClicked */, id, 0, config->callback_data) != 0;
		log_line("taskdialog click button=%ld kept_open=%d", id, kept);
		if (!kept || !scripted) answer = (int)id;
	}
	if (config->callback) config->callback(0, 5 /* Destroyed */, 0, 0, config->callback_data);

	*button = answer;
	*radio = config->default_radio ? config->default_radio : config->radio_count ? config->radios[0].id : 0;
	*verification = (config->flags & 0x100) != 0;
	log_line("taskdialog answer button=%d title=%s", answer, q(title));
	return 0;
}
