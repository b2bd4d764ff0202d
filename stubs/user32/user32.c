/* Stand-in for the Windows user32.dll functions that GenericSSO calls (Extras.NativeMethods),
   built as libuser32.so beside GenericSSO.exe so that Mono's DllImport("user32.dll") finds it.
   BlockInput grabs or releases the X keyboard and pointer; SetForegroundWindow raises and focuses
   the X window it is given. */
#include <X11/Xlib.h>

static Display *blocked;

int BlockInput(int block)
{
    if (block)
    {
        if (blocked)
        {
            return 1;
        }
        blocked = XOpenDisplay(NULL);
        if (!blocked)
        {
            return 0;
        }
        Window root = DefaultRootWindow(blocked);
        int keyboard = XGrabKeyboard(blocked, root, False, GrabModeAsync, GrabModeAsync, CurrentTime);
        int pointer = XGrabPointer(blocked, root, False, 0, GrabModeAsync, GrabModeAsync, None, None, CurrentTime);
        XSync(blocked, False);
        return keyboard == GrabSuccess && pointer == GrabSuccess;
    }
    if (!blocked)
    {
        return 1;
    }
    XUngrabKeyboard(blocked, CurrentTime);
    XUngrabPointer(blocked, CurrentTime);
    XCloseDisplay(blocked);
    blocked = NULL;
    return 1;
}

int SetForegroundWindow(Window window)
{
    Display *display;
    if (!window || !(display = XOpenDisplay(NULL)))
    {
        return 0;
    }
    XRaiseWindow(display, window);
    XSetInputFocus(display, window, RevertToParent, CurrentTime);
    XCloseDisplay(display);
    return 1;
}
