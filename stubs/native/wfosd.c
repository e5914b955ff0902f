/*
 * Stand-in for wfOsd.dll, the SDK of the network OSD box that puts text on the camera picture
 * (012 changqi). The box is a folder ($WFOSD_DIR, else the working directory); the file `osd`
 * there holds what the box shows:
 *   box <ip>:<port> <channel code> lines <n>   the box it was last sent to and its line count
 *                                              (set by WFOSD_setOsdDisplayLineNum, 1 until set)
 *   at <x> <y>                                 where the text is placed
 *   <text>                                     the bytes as sent, at most <n> lines of them
 * The text comes without its length, so it ends at its first NUL byte, as a C string.
 * WFOSD_clear empties the file: the box shows nothing.
 * Calls answer as changqi reads them: initWfSDK 1 (online), WFOSD_set 1 when shown, WFOSD_clear 1;
 * -1 when the box can't be reached (its folder can't be written).
 */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

static unsigned int line_count = 1;

static const char *box_dir(void)
{
    const char *dir = getenv("WFOSD_DIR");
    return dir && *dir ? dir : ".";
}

static FILE *open_box(void)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/osd", box_dir());
    return fopen(path, "w");
}

int initWfSDK(void) { return 1; }

int exitWfSDK(void) { return 1; }

int WFOSD_setOsdDisplayLineNum(unsigned int lines)
{
    line_count = lines;
    return 1;
}

int WFOSD_set(const char *ip, unsigned int port, const unsigned char *text, unsigned int x, unsigned int y,
              const char *code)
{
    FILE *f = open_box();
    if (!f) return -1;
    fprintf(f, "box %s:%u %s lines %u\nat %u %u\n", ip ? ip : "", port, code ? code : "", line_count, x, y);
    unsigned int shown = 0;
    for (const unsigned char *p = text; p && *p && shown < line_count; p++) {
        fputc(*p, f);
        if (*p == '\n') shown++;
    }
    if (fclose(f) != 0) return -1;
    return 1;
}

int WFOSD_clear(const char *ip, unsigned int port, const char *code)
{
    FILE *f = open_box();
    if (!f) return -1;
    return fclose(f) == 0 ? 1 : -1;
}

/* Whether the box can be reached: 1, else -1. */
int WFOSD_GetDeviceSerial(const char *ip, unsigned int port, const char *code)
{
    return access(box_dir(), W_OK) == 0 ? 1 : -1;
}
