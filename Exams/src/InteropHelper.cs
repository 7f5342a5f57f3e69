using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Exams
{
    /// <summary>
    /// Reaches windows by their handles, from any thread
    /// </summary>
    internal static class InteropHelper
    {
        private const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Must be called on the window's thread
        /// </summary>
        internal static IntPtr GetWindowHandle(Window window) => new WindowInteropHelper(window).Handle;

        /// <summary>
        /// Asks the window to close; its own thread closes it
        /// </summary>
        internal static void CloseWindow(IntPtr handle) => PostMessage(handle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
    }
}
