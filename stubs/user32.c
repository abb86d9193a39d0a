/* Stand-in for Windows' user32.dll on X11: the FindWindow and PostMessage
   that Form1 declares. Build: gcc -shared -fPIC -o libuser32.so user32.c -lX11 */
#include <string.h>
#include <X11/Xlib.h>

#define WM_CLOSE 0x10

static Display *display;

Window FindWindow(const char *className, const char *windowName)
{
    Window root, parent, *children, found = 0;
    unsigned int count, i;
    char *name;

    if (!display && !(display = XOpenDisplay(NULL)))
        return 0;
    if (!XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &count))
        return 0;
    for (i = 0; i < count && !found; i++) {
        if (XFetchName(display, children[i], &name)) {
            if (windowName && strcmp(name, windowName) == 0)
                found = children[i];
            XFree(name);
        }
    }
    if (children)
        XFree(children);
    return found;
}

int PostMessage(Window hWnd, int msg, void *wParam, void *lParam)
{
    XEvent event;

    if (msg != WM_CLOSE || !display)
        return 0;
    memset(&event, 0, sizeof event);
    event.xclient.type = ClientMessage;
    event.xclient.window = hWnd;
    event.xclient.message_type = XInternAtom(display, "WM_PROTOCOLS", False);
    event.xclient.format = 32;
    event.xclient.data.l[0] = XInternAtom(display, "WM_DELETE_WINDOW", False);
    XSendEvent(display, hWnd, False, NoEventMask, &event);
    XFlush(display);
    return 1;
}
