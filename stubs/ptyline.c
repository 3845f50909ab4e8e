/*
 * Stand-in for the serial cable's modem lines: an LD_PRELOAD library.
 * Mono's SerialPort.Open sets DTR and RTS with ioctls that a pseudo-terminal refuses
 * ("Inappropriate ioctl for device"). On such a line this answers the modem-control ioctls
 * as a plain UART does, keeping the lines' state per descriptor; every other call passes
 * through unchanged.
 * Built by run.sh: gcc -shared -fPIC -o stubs/bin/ptyline.so stubs/ptyline.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == 0 || errno != ENOTTY || fd < 0 || fd >= 4096)
        return result;
    int *bits = arg;
    switch (request)
    {
    case TIOCMGET: *bits = lines[fd]; return 0;
    case TIOCMSET: lines[fd] = *bits; return 0;
    case TIOCMBIS: lines[fd] |= *bits; return 0;
    case TIOCMBIC: lines[fd] &= ~*bits; return 0;
    }
    return result;
}
