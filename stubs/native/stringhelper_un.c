/* Stands in for StringHelper_un.dll (the vendor's native string helper): byte length, byte copy
 * into a caller's buffer, UTF-8 pass-through and free. */
#include <stdlib.h>
#include <string.h>

int StringLen(const char *s) { return s ? (int)strlen(s) : 0; }

/* Copies n bytes of src into dst (the caller gives size = n + 1 with an n-byte array). */
int StringCopy(unsigned char *dst, int size, const char *src, int n) {
    if (!dst || !src || n < 0) return 1;
    memcpy(dst, src, n);
    return 0;
}

/* On this platform the "ANSI" code page is UTF-8: the bytes are copied as they are. */
int StringUtf8ToAsciiEx(const char *utf8, long size, char *ansi, long *plSize) {
    if (!utf8 || !plSize) return 1;
    if (ansi && *plSize >= size) memcpy(ansi, utf8, size);
    *plSize = size;
    return 0;
}

int FreeMemory(void *p) { free(p); return 0; }
