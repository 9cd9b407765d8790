/*
 * Stands in for the Windows DLL entry points that the programs call through P/Invoke and that
 * Mono on Linux does not have. Built as libwinapi.so and mapped in place of wininet.dll,
 * kernel32.dll and user32.dll by the <dllmap> entries of dllmap.config.
 *
 *  - wininet  InternetGetConnectedState: this machine's connection state. As Windows' network
 *             connectivity check does, it looks up a public host name; TRUE (LAN connection) only
 *             when that succeeds.
 *  - kernel32 QueryPerformanceCounter/QueryPerformanceFrequency: the monotonic clock, in
 *             nanoseconds (frequency 1 000 000 000).
 *  - user32   SendMessage: window messages cannot reach Mono's WinForms controls from native
 *             code, so the message is not delivered and 0 is returned (for WM_SETREDRAW and
 *             WM_VSCROLL this means no redraw freeze and no programmatic scrolling).
 */
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <netdb.h>
#include <sys/socket.h>

#define WINAPI_EXPORT __attribute__((visibility("default")))

#define INTERNET_CONNECTION_LAN 0x02

/* BOOL InternetGetConnectedState(LPDWORD lpdwFlags, DWORD dwReserved) */
WINAPI_EXPORT int32_t InternetGetConnectedState(int32_t *flags, int32_t reserved)
{
    struct addrinfo hints, *result = NULL;
    int connected;

    (void)reserved;
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    connected = getaddrinfo("www.msftncsi.com", "80", &hints, &result) == 0;
    if (result != NULL)
        freeaddrinfo(result);
    if (flags != NULL)
        *flags = connected ? INTERNET_CONNECTION_LAN : 0;
    return connected ? 1 : 0;
}

/* BOOL QueryPerformanceCounter(LARGE_INTEGER *lpPerformanceCount) */
WINAPI_EXPORT int32_t QueryPerformanceCounter(int64_t *count)
{
    struct timespec now;

    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (int64_t)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}

/* BOOL QueryPerformanceFrequency(LARGE_INTEGER *lpFrequency) */
WINAPI_EXPORT int32_t QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}

/* LRESULT SendMessage(HWND hWnd, UINT Msg, WPARAM wParam, LPARAM lParam) */
WINAPI_EXPORT intptr_t SendMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    (void)hwnd;
    (void)msg;
    (void)wparam;
    (void)lparam;
    return 0;
}
