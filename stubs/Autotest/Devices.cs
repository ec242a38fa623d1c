// Stand-in for the autotest framework's UI-thread context, pointer device (X server XTEST) and Win32 window calls
// (answered over this process's WinForms windows).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Allabex.Core.Multithreading.SynchronizationContexts
{
    public static class MainThreadSynchronizationContext
    {
        private static SynchronizationContext _context;
        private static Thread _thread;

        /// <summary>The UI thread's context; set on the UI thread (by the host).</summary>
        public static SynchronizationContext Context
        {
            get { return _context; }
            set { _context = value; _thread = Thread.CurrentThread; }
        }

        /// <summary>Runs d on the UI thread and waits (inline when already there or when no context is set).</summary>
        public static void Send(SendOrPostCallback d, object state)
        {
            if (_context == null || Thread.CurrentThread == _thread) d(state);
            else _context.Send(d, state);
        }
    }
}

namespace Allabex.Core.Testing.Data.UI.Tools
{
    using Allabex.Core.Multithreading.SynchronizationContexts;

    /// <summary>Real pointer events through the X server's XTEST extension ($DISPLAY); they return at once.</summary>
    public static class DevicesTools
    {
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, int discard);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);
        [DllImport("libXtst.so.6")] private static extern int XTestFakeButtonEvent(IntPtr display, uint button, int isPress, UIntPtr delay);

        private static readonly object Gate = new object();
        private static IntPtr _display;

        public static void MouseLeftButtonClick(int x, int y) { Click(x, y, 1, 1); }

        public static void MouseLeftButtonDoubleClick(int x, int y) { Click(x, y, 1, 2); }

        public static void MouseRightButtonClick(int x, int y) { Click(x, y, 3, 1); }

        private static void Click(int x, int y, uint button, int count)
        {
            lock (Gate)
            {
                if (_display == IntPtr.Zero) _display = XOpenDisplay(IntPtr.Zero);
                if (_display == IntPtr.Zero) throw new InvalidOperationException("No X display ($DISPLAY)");
                // A move next to the point first, so that the window sees the pointer arrive even when it is there already.
                XTestFakeMotionEvent(_display, -1, x + 1, y + 1, UIntPtr.Zero);
                XTestFakeMotionEvent(_display, -1, x, y, UIntPtr.Zero);
                XSync(_display, 0);
                Thread.Sleep(30);
                for (int i = 0; i < count; i++)
                {
                    XTestFakeButtonEvent(_display, button, 1, UIntPtr.Zero);
                    XTestFakeButtonEvent(_display, button, 0, UIntPtr.Zero);
                }
                XSync(_display, 0);
            }
        }
    }

    public enum WinApiMessages : uint { WM_CLOSE = 0x0010, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202 }

    public class WindowInformation
    {
        public string Type { get; set; }
        public string Text { get; set; }
        public string Handle { get; set; }
    }

    /// <summary>The window calls, answered over this process's WinForms windows on the UI thread.</summary>
    public static class Win32Utils
    {
        /// <summary>The handle of the open form with this text, or 0.</summary>
        public static int FindWindow(string className, string windowName)
        {
            int handle = 0;
            MainThreadSynchronizationContext.Send(d =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == windowName);
                if (form != null) handle = form.Handle.ToInt32();
            }, null);
            return handle;
        }

        /// <summary>The controls inside the window: "Edit" for a text box, "Button" for a button, else the type name.</summary>
        public static List<WindowInformation> GetControls(IntPtr parent)
        {
            var list = new List<WindowInformation>();
            MainThreadSynchronizationContext.Send(d => Collect(Control.FromHandle(parent), list), null);
            return list;
        }

        private static void Collect(Control parent, List<WindowInformation> list)
        {
            if (parent == null) return;
            foreach (Control c in parent.Controls)
            {
                list.Add(new WindowInformation
                {
                    Type = c is TextBoxBase ? "Edit" : c is ButtonBase ? "Button" : c.GetType().Name,
                    Text = c.Text, Handle = c.Handle.ToInt32().ToString()
                });
                Collect(c, list);
            }
        }

        public static bool SetWindowText(IntPtr hWnd, string text)
        {
            bool done = false;
            MainThreadSynchronizationContext.Send(d =>
            {
                var c = Control.FromHandle(hWnd);
                if (c != null) { c.Text = text; done = true; }
            }, null);
            return done;
        }

        /// <summary>WM_LBUTTONUP on a button performs its click; WM_CLOSE closes a form; anything else does nothing.</summary>
        public static IntPtr SendMessage(HandleRef hWnd, uint msg, int wParam, int lParam)
        {
            MainThreadSynchronizationContext.Send(d =>
            {
                var c = Control.FromHandle(hWnd.Handle);
                if (msg == (uint)WinApiMessages.WM_LBUTTONUP && c is Button) ((Button)c).PerformClick();
                if (msg == (uint)WinApiMessages.WM_CLOSE && c is Form) ((Form)c).Close();
            }, null);
            return IntPtr.Zero;
        }
    }
}
