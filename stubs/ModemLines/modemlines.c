/* Stand-in for the serial hardware behind a port that is a pseudo-terminal (a device, not rebuilt).
 * A pty has no DTR/RTS lines, so TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail with ENOTTY and .NET's
 * SerialPort cannot open it with DtrEnable/RtsEnable. Loaded with LD_PRELOAD, this library makes
 * those requests succeed on a terminal; every other ioctl goes to the C library unchanged.
 * A UART has sent a short command long before the next one is written, but a pty holds it until the
 * other side reads it, so discarding the output buffer (tcflush TCOFLUSH) would drop commands that a
 * serial port had already sent: on a pty that request does nothing.
 * Build: gcc -shared -fPIC -o libmodemlines.so modemlines.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int result = real_ioctl(fd, request, arg);
    if (result == -1 && (errno == ENOTTY || errno == EINVAL) && isatty(fd) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
        errno = 0;
        return 0;
    }
    return result;
}

int tcflush(int fd, int queue_selector)
{
    static int (*real_tcflush)(int, int);
    struct stat st;

    if (!real_tcflush)
        real_tcflush = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
    /* Unix 98 pty slaves have the major numbers 136 to 143. */
    if (queue_selector == TCOFLUSH && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) &&
        major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143)
        return 0;
    return real_tcflush(fd, queue_selector);
}
