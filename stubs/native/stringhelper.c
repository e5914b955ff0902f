/* Stand-in for StringHelper.dll (EvneTro): StringCopy copies n bytes from a native buffer into
 * a managed byte array of dstSize bytes (never more than dstSize); returns the bytes copied. */
#include <string.h>

int StringCopy(unsigned char *dst, int dstSize, const void *src, int n)
{
    if (!dst || !src || n <= 0 || dstSize <= 0) return 0;
    if (n > dstSize) n = dstSize;
    memcpy(dst, src, (size_t)n);
    return n;
}
