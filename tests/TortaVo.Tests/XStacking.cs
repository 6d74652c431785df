using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TortaVo.Tests
{
    /// <summary>
    /// The stacking of sibling windows as the X server holds it (Mono draws each control in an X window: the
    /// control's Handle is its client window, whose parent is the control's own window among its siblings).
    /// </summary>
    static class XStacking
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        [DllImport("libX11.so.6")]
        private static extern int XFree(IntPtr data);

        /// <summary>True when upper's window lies above lower's (both children of one control).</summary>
        public static bool Above(Control upper, Control lower)
        {
            Application.DoEvents();
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            try
            {
                IntPtr a = Parent(display, upper.Handle);
                IntPtr b = Parent(display, lower.Handle);
                IntPtr root, parent, children;
                int count;
                XQueryTree(display, Parent(display, a), out root, out parent, out children, out count);
                // children come bottom first
                int ia = -1, ib = -1;
                for (int i = 0; i < count; i++)
                {
                    IntPtr w = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                    if (w == a) ia = i;
                    if (w == b) ib = i;
                }
                XFree(children);
                return ia > ib && ib >= 0;
            }
            finally
            {
                XCloseDisplay(display);
            }
        }

        private static IntPtr Parent(IntPtr display, IntPtr window)
        {
            IntPtr root, parent, children;
            int count;
            XQueryTree(display, window, out root, out parent, out children, out count);
            if (children != IntPtr.Zero)
            {
                XFree(children);
            }
            return parent;
        }
    }
}
