/*
 * Stand-in for Windows' user32.dll on this machine: only GetLastInputInfo, which frmTemp's idle
 * check calls. Mono resolves "user32.dll" to libuser32.so beside the assembly. The last input
 * time is the X server's idle time (XScreenSaverQueryInfo) taken from now, on the clock that
 * Mono's Environment.TickCount reads, so TickCount - dwTime is the idle time in ms.
 */
#include <time.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct
{
    unsigned int cbSize;
    unsigned int dwTime;
} LASTINPUTINFO;

int GetLastInputInfo(LASTINPUTINFO *plii)
{
    static Display *display = NULL;
    XScreenSaverInfo info;
    struct timespec now;

    if (display == NULL)
        display = XOpenDisplay(NULL);
    if (display == NULL || plii == NULL)
        return 0;
    if (!XScreenSaverQueryInfo(display, DefaultRootWindow(display), &info))
        return 0;
    clock_gettime(CLOCK_MONOTONIC_COARSE, &now);
    plii->dwTime = (unsigned int)(now.tv_sec * 1000 + now.tv_nsec / 1000000) - (unsigned int)info.idle;
    return 1;
}
