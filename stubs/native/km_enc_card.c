/* Stand-in for km_enc_card.dll (the card-service request cipher used by K.CardDeviceService and
 * EvneTro): EncStringCard / DecStringCard / DecStringCardStd / FreeMemory. Not the vendor's
 * cipher: a salted XOR stream written as upper-case hex (a salt byte, then the text), so that Dec
 * really reverses Enc. Dec refuses only what is not that form (a non-hex character, an odd length,
 * no salt byte); a changed digit still decodes, to other text. Outputs are malloc'd,
 * NUL-terminated, freed by FreeMemory. Return 0 on success, -1 on bad input (the output is then
 * an empty string). */
#include <stdlib.h>
#include <string.h>
#include <time.h>

static unsigned char stream(unsigned char salt, size_t i) { return (unsigned char)(salt * 7 + i * 31 + 0x5A); }

static char *dup_empty(void) { char *p = malloc(1); p[0] = 0; return p; }

int EncStringCard(const char *in, char **out, int *size)
{
    static const char hx[] = "0123456789ABCDEF";
    size_t n = in ? strlen(in) : 0;
    unsigned char salt = (unsigned char)(rand() ^ time(NULL));
    char *p = malloc(2 * n + 3);
    p[0] = hx[salt >> 4]; p[1] = hx[salt & 15];
    for (size_t i = 0; i < n; i++) {
        unsigned char c = (unsigned char)in[i] ^ stream(salt, i);
        p[2 + 2 * i] = hx[c >> 4]; p[3 + 2 * i] = hx[c & 15];
    }
    p[2 * n + 2] = 0;
    *out = p; *size = (int)(2 * n + 2);
    return 0;
}

static int nib(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    return -1;
}

int DecStringCard(const char *in, char **out, int *size)
{
    size_t n = in ? strlen(in) : 0;
    *out = dup_empty(); *size = 0;
    if (n < 2 || n % 2) return -1;
    for (size_t i = 0; i < n; i++) if (nib(in[i]) < 0) return -1;
    unsigned char salt = (unsigned char)(nib(in[0]) << 4 | nib(in[1]));
    size_t m = n / 2 - 1;
    char *p = malloc(m + 1);
    for (size_t i = 0; i < m; i++)
        p[i] = (char)((nib(in[2 + 2 * i]) << 4 | nib(in[3 + 2 * i])) ^ stream(salt, i));
    p[m] = 0;
    free(*out);
    *out = p; *size = (int)m;
    return 0;
}

/* The "standard" scheme (Origin 1) reads the same format here. */
int DecStringCardStd(const char *in, char **out, int *size) { return DecStringCard(in, out, size); }

int FreeMemory(void *p) { free(p); return 0; }
