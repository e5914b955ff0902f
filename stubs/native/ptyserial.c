/*
 * LD_PRELOAD stand-in that lets Mono's SerialPort open a pseudo-terminal as if it were a serial
 * device. Mono sets and reads the modem lines (DTR/RTS/CTS...) and the serial settings with
 * ioctls that a pty refuses; where the real call fails on such a request, this answers as a
 * device with its lines up would. A pty also drops the parity bits it is given, so the line
 * settings last set on a pty are kept and read back as a serial device keeps them. Every other
 * call goes to the real ioctl unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <termios.h>

#define KEPT 64
static struct { dev_t dev; tcflag_t cflag; } kept[KEPT];

/* The device number of a pty slave, or 0 for anything else. */
static dev_t pty_dev(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode)) return 0;
    unsigned int maj = major(st.st_rdev);
    return (maj >= 136 && maj <= 143) ? st.st_rdev : 0;
}

static void keep_settings(int fd, int get, struct termios *t)
{
    dev_t dev = pty_dev(fd);
    if (!dev || !t) return;
    tcflag_t mask = PARENB | PARODD | CSTOPB | CSIZE;
    int free_slot = -1;
    for (int i = 0; i < KEPT; i++) {
        if (kept[i].dev == dev) {
            if (get) t->c_cflag = (t->c_cflag & ~mask) | (kept[i].cflag & mask);
            else kept[i].cflag = t->c_cflag;
            return;
        }
        if (!kept[i].dev && free_slot < 0) free_slot = i;
    }
    if (!get && free_slot >= 0) { kept[free_slot].dev = dev; kept[free_slot].cflag = t->c_cflag; }
}

/* glibc refuses a setting whose parity a pty dropped; a serial device would have taken it. */
int tcsetattr(int fd, int action, const struct termios *t)
{
    static int (*real_set)(int, int, const struct termios *) = NULL;
    if (!real_set) real_set = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    int r = real_set(fd, action, t);
    if (pty_dev(fd) && (r == 0 || errno == EINVAL)) { keep_settings(fd, 0, (struct termios *)t); r = 0; }
    return r;
}

int tcgetattr(int fd, struct termios *t)
{
    static int (*real_get)(int, struct termios *) = NULL;
    if (!real_get) real_get = (int (*)(int, struct termios *))dlsym(RTLD_NEXT, "tcgetattr");
    int r = real_get(fd, t);
    if (r == 0) keep_settings(fd, 1, t);
    return r;
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = NULL;
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    int r = real_ioctl(fd, request, arg);
    if (r == 0) return r;
    switch (request) {
    case TIOCMGET:
        if (arg) *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;
        return 0;
    case TIOCMSET: case TIOCMBIS: case TIOCMBIC: case TIOCSSERIAL:
    case TIOCSBRK: case TIOCCBRK:
        return 0;
    case TIOCGSERIAL:
        if (arg) memset(arg, 0, sizeof(struct serial_struct));
        return 0;
    default:
        return r;
    }
}
