/*
 * Stand-in for the modem control lines (DTR, RTS and the rest) of the sensor's serial cable,
 * which a pseudo-terminal does not have. Preloaded into Mono (LD_PRELOAD), it answers the
 * requests TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC with success when the real call fails on a
 * pty, so that Mono's SerialPort can open one end of a socat pty pair. TIOCMGET then reports no
 * line set. Every other call goes through unchanged.
 * Build: gcc -shared -fPIC -o stubs/ptyctl/libptyctl.so stubs/ptyctl/ptyctl.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);

    if (result == -1 && errno == ENOTTY && isatty(fd) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
