/* Stand-in for the programming cable's modem lines: an LD_PRELOAD library for a Linux
 * pseudo-terminal, which has no DTR or RTS and refuses TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC
 * with ENOTTY. Mono's SerialPort.Open sets those lines, so on a pty it would throw; here just
 * those calls succeed, and TIOCMGET reports the lines last set. Every other call is passed on.
 * Build: gcc -shared -fPIC -o ptyline.so ptyline.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY && isatty(fd)) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        }
    }
    return result;
}
