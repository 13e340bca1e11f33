using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using NLog;

namespace Veltabex.Wpf.Interop
{
	/// <summary>
	/// Provides a convenient interface for native calls on windows.
	/// </summary>
	public class NativeWindowHelper
	{
		/// <summary>
		/// Gets the backing native Window HwndSource.
		/// </summary>
		public HwndSource Source { get; protected set; }

		/// <summary>
		/// Gets the backing native Window Handle.
		/// </summary>
		public IntPtr Handle { get; protected set; }

		/// <summary>
		/// Constructs a NativeWindowHelper from the specified <see cref='System.Windows.Window'/>.
		/// </summary>
		/// <param name="wnd">The Window to use for this instance.</param>
		/// <exception cref="ArgumentNullException">wnd is null</exception>
		public NativeWindowHelper(Window wnd)
		{
			if (wnd == null) { throw new ArgumentNullException(); }

			var helper = new WindowInteropHelper(wnd);
			
			// Handle is read once here. WindowInteropHelper gives IntPtr.Zero until the window's
			// native source exists, so build this helper after the window's source is initialized.
			this.Handle = helper.Handle;
			this.Source = HwndSource.FromHwnd(this.Handle);
		}

		/// <summary>
		/// Constructs a NativeWindowHelper from the specified window handle.
		/// </summary>
		/// <param name="handle">The window handle to use.</param>
		NativeWindowHelper(IntPtr handle)
		{
			// Only Handle is set here, so Source stays null for instances made this way.
			this.Handle = handle;
		}

		/// <summary>
		/// Apply the standard Dwm shadow behind the window.
		/// </summary>
		public void ApplyWindowShadow()
		{
			// val is passed by reference, and the last argument is its size in bytes, which is 4
			// for an int.
			int val = 2;
			WinImports.DwmSetWindowAttribute(Handle, 2, ref val, 4);

			// A margin of -1 on every side extends the frame across the whole client area.
			var m = new Margins
			{
				bottomHeight = -1,
				leftWidth = -1,
				rightWidth = -1,
				topHeight = -1
			};

			WinImports.DwmExtendFrameIntoClientArea(Handle, ref m);
		}

		/// <summary>
		/// Returns the cursor position in screen pixels. If the call fails it returns (0,0), which
		/// looks the same as a cursor at the origin.
		/// </summary>
		public static System.Windows.Point GetCursorPos()
		{
			POINT p = new POINT();

			if (WinImports.GetCursorPos(out p))
			{
				return new System.Windows.Point(p.x, p.y);
			}

			return new System.Windows.Point();
		}


		/// <summary>
		/// Adds a window hook.
		/// </summary>
		public void AddWindowHook(HwndSourceHook hook)
		{
			Source.AddHook(hook);
		}

		/// <summary>
		/// Removes a window hook.
		/// </summary>
		public void RemoveWindowHook(HwndSourceHook hook)
		{
			// Looks the source up again from Handle instead of using Source.
			HwndSource src = HwndSource.FromHwnd(Handle);
			src.RemoveHook(hook);
		}

		/// <summary>
		/// Sends a message to the native window.
		/// </summary>
		public IntPtr SendMessage(Int32 msg, IntPtr wParam, IntPtr lParam)
		{
			// Blocks until the window procedure has handled the message, and returns its result.
			return WinImports.SendMessage(Handle, msg, wParam, lParam);
		}
		
		/// <summary>
		/// Queues the message and returns at once. False means it was not queued.
		/// </summary>
		public bool PostMessage(UInt32 msg, IntPtr wParam, IntPtr lParam)
		{
			return WinImports.PostMessage(Handle, msg, wParam, lParam);
		}

		[System.Security.SecurityCritical]
		public bool ModifyStyle(WS removeStyle, WS addStyle)
		{
			Int64 style = WinImports.GetWindowLongPtr(this.Handle, GWL.STYLE).ToInt64();
			// Clears the removeStyle bits, then sets the addStyle bits, so a bit in both ends up
			// set. For example, style 0b1100 with remove 0b0100 and add 0b0001 gives 0b1001.
			Int64 newStyle = (style & (~((UInt32)removeStyle))) | ((UInt32)addStyle);

			// Returns false without writing when the style already matches.
			if (newStyle == style)
			{
				return false;
			}

			WinImports.SetWindowLongPtr(this.Handle, GWL.STYLE, (IntPtr)newStyle);

			return true;
		}

		public static bool IsMinimizeRestoreAnimationEnabled()
		{
			ANIMATIONINFO info = new ANIMATIONINFO(0);

			WinImports.SystemParametersInfo(SPI.SPI_GETANIMATION, info.cbSize, ref info, SPIF.None);

			// A nonzero iMinAnimate means the minimize and restore animation is on.
			return info.iMinAnimate != 0;
		}

		public void SetWindowPos(IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP uFlags)
		{
			WinImports.SetWindowPos(this.Handle, hWndInsertAfter, x, y, cx, cy, uFlags);
		}

		public WINDOWPLACEMENT? GetWindowPlacement()
		{
			WINDOWPLACEMENT place = WINDOWPLACEMENT.Default;
			// Null when the call fails.
			if (WinImports.GetWindowPlacement(this.Handle, ref place))
			{
				return place;
			}

			return null;
		}

		public bool SetWindowPlacement(WINDOWPLACEMENT placement)
		{
			return WinImports.SetWindowPlacement(this.Handle, ref placement);
		}

		public IntPtr MonitorFromWindow(MonitorOptions flags)
		{
			return WinImports.MonitorFromWindow(this.Handle, flags);
		}

		public static IntPtr MonitorFromRect(RECT r, MonitorOptions flags)
		{
			return WinImports.MonitorFromRect(ref r, flags);
		}

		/// <summary>
		/// Gets a handle to the primary monitor.
		/// </summary>
		public static IntPtr GetPrimaryMonitor()
		{
			// A zero window handle with MONITOR_DEFAULTTOPRIMARY falls back to the primary
			// monitor.
			return WinImports.MonitorFromWindow(IntPtr.Zero, MonitorOptions.MONITOR_DEFAULTTOPRIMARY);
		}

		public static MONITORINFO GetMonitorInfo(IntPtr monitor)
		{
			MONITORINFO monitorInfo = new MONITORINFO();

			// Null when the call fails, so callers must check before reading its fields.
			if (WinImports.GetMonitorInfo(monitor, monitorInfo))
			{
				return monitorInfo;
			}

			return null;
		}

		/// <summary>
		/// Gets the current location on the screen of our window
		/// </summary>
		/// <returns>the window's rectangle</returns>
		public RECT GetWindowRect()
		{
			RECT rc;
			// Screen coordinates of the whole window, including the non-client frame.
			WinImports.GetWindowRect(this.Handle, out rc);
			return rc;
		}

		/// <summary>
		/// Shows a Window asynchronously.
		/// </summary>
		public bool ShowWindowAsync(SW showCommand)
		{
			// Returns without waiting for the window to act on the command.
			return WinImports.ShowWindowAsync(this.Handle, showCommand);
		}

		/// <summary>
		/// Gets the system menu.
		/// </summary>
		/// <param name="bRevert">Whether to reset the menu to the default state.</param>
		public IntPtr GetSystemMenu(bool bRevert)
		{
			return WinImports.GetSystemMenu(this.Handle, bRevert);
		}

		/// <summary>
		/// Tracks a popup menu.
		/// </summary>
		public int TrackPopupMenuEx(IntPtr hmenu, uint flags, int x, int y, IntPtr lptpm)
		{
			// This window owns the menu and receives its commands.
			return WinImports.TrackPopupMenuEx(hmenu, flags, x, y, this.Handle, lptpm);
		}

		public RECT? GetClientRect()
		{
			RECT rect;
			// Client coordinates, so Left and Top are 0. Null when the call fails.
			if (WinImports.GetClientRect(this.Handle, out rect))
			{
				return rect;
			}

			return null;
		}

		/// <summary>
		/// Locates a window matching the specified window class name and window name.
		/// </summary>
		/// <param name="className">Class Name of the window.</param>
		/// <param name="windowName">Name of the window to find</param>
		/// <returns>A NativeWindowHelper for the handle of the matching window</returns>
		public static NativeWindowHelper FindWindow(string className, string windowName)
		{
			// When no window matches, Handle is IntPtr.Zero and a helper is still returned, so
			// check Handle before use.
			return new NativeWindowHelper(WinImports.FindWindow(className, windowName));
		}

		/// <summary>
		/// Moves the window
		/// </summary>
		public bool MoveWindow(int X, int Y, int nWidth, int nHeight, bool bRepaint)
		{
			return WinImports.MoveWindow(this.Handle, X, Y, nWidth, nHeight, bRepaint);
		}

		public bool RedrawWindow(ref RECT lprcUpdate, IntPtr hrgnUpdate, RedrawWindowFlags flags)
		{
			return WinImports.RedrawWindow(this.Handle, ref lprcUpdate, hrgnUpdate, flags);
		}
	}
}
