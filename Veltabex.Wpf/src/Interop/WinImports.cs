using System;
using System.Runtime.InteropServices;

namespace Veltabex.Wpf.Interop
{
	/// <summary>
	/// The user32 and dwmapi calls NativeWindowHelper makes.
	/// </summary>
	internal static class WinImports
	{
		/// <summary>
		/// Returns an HRESULT, 0 on success; attrSize is the byte size of attrValue, 4 for an int.
		/// </summary>
		[DllImport("dwmapi.dll")]
		public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

		[DllImport("dwmapi.dll")]
		public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref Margins margins);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetCursorPos(out POINT pt);

		/// <summary>
		/// SendMessage waits for the target window to handle the message; PostMessage only queues
		/// it and returns.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		// 32-bit user32 has only GetWindowLong/SetWindowLong; the Ptr forms exist on 64-bit alone.
		public static IntPtr GetWindowLongPtr(IntPtr hWnd, GWL index)
		{
			return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, index) : new IntPtr(GetWindowLong32(hWnd, index));
		}

		public static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, IntPtr value)
		{
			// On 32-bit IntPtr is 4 bytes, so ToInt32 drops nothing.
			return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, index, value) : new IntPtr(SetWindowLong32(hWnd, index, value.ToInt32()));
		}

		[DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
		private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, GWL index);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		private static extern int GetWindowLong32(IntPtr hWnd, GWL index);

		[DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
		private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, GWL index, IntPtr value);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern int SetWindowLong32(IntPtr hWnd, GWL index, int value);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SystemParametersInfo(SPI action, uint param, ref ANIMATIONINFO info, SPIF winIni);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, SWP flags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromWindow(IntPtr hWnd, MonitorOptions flags);

		[DllImport("user32.dll")]
		public static extern IntPtr MonitorFromRect(ref RECT rect, MonitorOptions flags);

		/// <summary>
		/// MONITORINFO is a class, so it goes by reference; [In, Out] copies the filled fields
		/// back. cbSize must be set first.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetMonitorInfo(IntPtr monitor, [In, Out] MONITORINFO info);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ShowWindowAsync(IntPtr hWnd, SW cmdShow);

		[DllImport("user32.dll")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool revert);

		[DllImport("user32.dll")]
		public static extern int TrackPopupMenuEx(IntPtr hmenu, uint flags, int x, int y, IntPtr hWnd, IntPtr lptpm);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetClientRect(IntPtr hWnd, out RECT rect);

		/// <summary>
		/// Returns IntPtr.Zero when no window matches.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, [MarshalAs(UnmanagedType.Bool)] bool repaint);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool RedrawWindow(IntPtr hWnd, ref RECT update, IntPtr hrgnUpdate, RedrawWindowFlags flags);
	}

	/// <summary>
	/// Sequential layout keeps the native field order; reordering fields breaks the marshalling.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int x;
		public int y;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct Margins
	{
		public int leftWidth;
		public int rightWidth;
		public int topHeight;
		public int bottomHeight;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct ANIMATIONINFO
	{
		public uint cbSize;
		public int iMinAnimate;

		public ANIMATIONINFO(int minAnimate)
		{
			// Must equal the struct size, 8 bytes, before SystemParametersInfo reads it.
			cbSize = (uint)Marshal.SizeOf(typeof(ANIMATIONINFO));
			iMinAnimate = minAnimate;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		public int length;
		public int flags;
		public int showCmd;
		public POINT ptMinPosition;
		public POINT ptMaxPosition;
		public RECT rcNormalPosition;

		/// <summary>
		/// An empty placement with length set, as GetWindowPlacement requires.
		/// </summary>
		public static WINDOWPLACEMENT Default => new WINDOWPLACEMENT { length = Marshal.SizeOf(typeof(WINDOWPLACEMENT)) };
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class MONITORINFO
	{
		/// <summary>
		/// 40 bytes: 4 for cbSize, 16 for each RECT, 4 for dwFlags.
		/// </summary>
		public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
		public RECT rcMonitor;
		public RECT rcWork;
		public int dwFlags;
	}

	public enum GWL
	{
		STYLE = -16,
	}

	public enum SPI : uint
	{
		SPI_GETANIMATION = 0x0048,
	}

	[Flags]
	public enum SPIF : uint
	{
		None = 0,
	}

	public enum MonitorOptions : uint
	{
		MONITOR_DEFAULTTOPRIMARY = 1,
	}

	/// <summary>
	/// Window style bits (WS_*), combined by the callers of ModifyStyle.
	/// </summary>
	[Flags]
	public enum WS : uint
	{
	}

	/// <summary>
	/// SetWindowPos flags (SWP_*).
	/// </summary>
	[Flags]
	public enum SWP : uint
	{
	}

	/// <summary>
	/// ShowWindow commands (SW_*).
	/// </summary>
	public enum SW
	{
	}

	/// <summary>
	/// RedrawWindow flags (RDW_*).
	/// </summary>
	[Flags]
	public enum RedrawWindowFlags : uint
	{
	}
}
