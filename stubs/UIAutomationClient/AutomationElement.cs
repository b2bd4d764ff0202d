// Stand-in for Windows UI Automation (UIAutomationClient) under Mono: the focused element is the
// X11 window that has the input focus, read through libX11.
using System;
using System.Runtime.InteropServices;

namespace System.Windows.Automation
{
    public sealed class AutomationElement
    {
        private readonly AutomationElementInformation current;

        private AutomationElement(AutomationElementInformation current)
        {
            this.current = current;
        }

        public AutomationElementInformation Current
        {
            get { return current; }
        }

        // The window with the X input focus (or its nearest named parent) and the first class found on the way
        public static AutomationElement FocusedElement
        {
            get
            {
                IntPtr display = XOpenDisplay(null);
                if (display == IntPtr.Zero)
                {
                    throw new InvalidOperationException("No X display");
                }
                try
                {
                    IntPtr window;
                    int revert;
                    XGetInputFocus(display, out window, out revert);
                    string name = "";
                    string className = "";
                    // 0 is None and 1 is PointerRoot: no window has the focus
                    while (window.ToInt64() > 1 && name == "")
                    {
                        name = ReadName(display, window);
                        if (className == "")
                        {
                            className = ReadClass(display, window);
                        }
                        if (name == "")
                        {
                            // Climbing to the parent differs from UI Automation, whose
                            // FocusedElement returns the focused element itself even when its Name
                            // is empty.
                            window = Parent(display, window);
                        }
                    }
                    // AutomationId here is the X window id in decimal, or "" when the walk ends
                    // without a window, and FrameworkId is fixed to "X11". The values are fixed
                    // when the element is built, whereas UI Automation's Current reads live
                    // properties.
                    return new AutomationElement(new AutomationElementInformation(name, className, window.ToInt64() > 1 ? window.ToInt64().ToString() : "", "X11"));
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }
        }

        private static string ReadName(IntPtr display, IntPtr window)
        {
            IntPtr name;
            if (XFetchName(display, window, out name) == 0 || name == IntPtr.Zero)
            {
                return "";
            }
            string text = Marshal.PtrToStringAnsi(name);
            XFree(name);
            return text;
        }

        private static string ReadClass(IntPtr display, IntPtr window)
        {
            XClassHint hint;
            if (XGetClassHint(display, window, out hint) == 0)
            {
                return "";
            }
            string text = Marshal.PtrToStringAnsi(hint.res_class);
            XFree(hint.res_name);
            XFree(hint.res_class);
            return text;
        }

        private static IntPtr Parent(IntPtr display, IntPtr window)
        {
            IntPtr root, parent, children;
            int count;
            if (XQueryTree(display, window, out root, out parent, out children, out count) == 0)
            {
                return IntPtr.Zero;
            }
            if (children != IntPtr.Zero)
            {
                XFree(children);
            }
            return parent == root ? IntPtr.Zero : parent;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct XClassHint
        {
            public IntPtr res_name;
            public IntPtr res_class;
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libX11.so.6")]
        private static extern int XGetInputFocus(IntPtr display, out IntPtr window, out int revert);

        [DllImport("libX11.so.6")]
        private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

        [DllImport("libX11.so.6")]
        private static extern int XGetClassHint(IntPtr display, IntPtr window, out XClassHint hint);

        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        [DllImport("libX11.so.6")]
        private static extern int XFree(IntPtr data);

        /// <summary>
        /// A class here, while UI Automation declares AutomationElementInformation as a struct.
        /// </summary>
        public sealed class AutomationElementInformation
        {
            internal AutomationElementInformation(string name, string className, string automationId, string frameworkId)
            {
                Name = name;
                ClassName = className;
                AutomationId = automationId;
                FrameworkId = frameworkId;
            }

            public string Name { get; private set; }
            public string ClassName { get; private set; }
            public string AutomationId { get; private set; }
            public string FrameworkId { get; private set; }
        }
    }
}
