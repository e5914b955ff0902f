/* Stand-in for mwrf32_u010_km.dll (the Mifare 1K reader library of the 明华M1-U010 drivers in
 * EvneTro): one card on the reader, 16 sectors x 4 blocks x 16 bytes; each sector trailer holds
 * key A (bytes 0-5), access bytes (6-9, kept but not enforced) and key B (10-15). Keys are really
 * compared: reading or writing a block needs its sector authenticated with the right key since
 * the card was selected. Block 0 (maker block) is read-only.
 * The card lives in memory; if MWRF32_CARD names a file, that file is the card on the reader: it
 * is loaded when the card is selected (no file = no card) and saved after every change, so a
 * caller can swap cards by swapping the file. Only the calls the drivers make are here. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static unsigned char card[64][16];
static int loaded, open_dev, selected, authed = -1;

static void blank(void)
{
    memset(card, 0, sizeof card);
    card[0][0] = 0x5E; card[0][1] = 0xC7; card[0][2] = 0x01; card[0][3] = 0x2A;
    for (int s = 0; s < 16; s++) {
        unsigned char *t = card[s * 4 + 3];
        memset(t, 0xff, 16);
        t[6] = 0xff; t[7] = 0x07; t[8] = 0x80; t[9] = 0x69;
    }
}

static int load(void)
{
    const char *f = getenv("MWRF32_CARD");
    if (!f || !*f) { if (!loaded) { blank(); loaded = 1; } return 0; }
    FILE *fp = fopen(f, "rb");
    if (!fp) return -1;
    size_t n = fread(card, 1, sizeof card, fp);
    fclose(fp);
    return n == sizeof card ? 0 : -1;
}

static void save(void)
{
    const char *f = getenv("MWRF32_CARD");
    if (!f || !*f) return;
    FILE *fp = fopen(f, "wb");
    if (!fp) return;
    fwrite(card, 1, sizeof card, fp);
    fclose(fp);
}

short rf_init(int port, int baud) { (void)port; (void)baud; open_dev = 1; selected = 0; authed = -1; return 3; }
short rf_exit(int icdev) { (void)icdev; open_dev = 0; selected = 0; authed = -1; return 0; }
short rf_reset(int icdev, int msec) { (void)icdev; (void)msec; selected = 0; authed = -1; return open_dev ? 0 : -1; }
short rf_beep(int icdev, int msec) { (void)icdev; (void)msec; return open_dev ? 0 : -1; }
short rf_halt(int icdev) { (void)icdev; selected = 0; authed = -1; return open_dev ? 0 : -1; }

short rf_card(int icdev, int mode, int *snr)
{
    (void)icdev; (void)mode;
    if (!open_dev || load() != 0) { selected = 0; return 1; }
    selected = 1; authed = -1;
    *snr = card[0][0] | card[0][1] << 8 | card[0][2] << 16 | card[0][3] << 24;
    return 0;
}

/* addr is the block address the drivers pass (sector*4+3); mode 0 = key A, 1 = key B. */
short rf_authentication_key(int icdev, int mode, int addr, const unsigned char *key)
{
    (void)icdev;
    authed = -1;
    if (!selected || addr < 0 || addr > 63 || !key) return 1;
    const unsigned char *t = card[(addr / 4) * 4 + 3] + (mode ? 10 : 0);
    if (memcmp(t, key, 6) != 0) { selected = 0; return 4; }
    authed = addr / 4;
    return 0;
}

short rf_read(int icdev, int block, unsigned char *data)
{
    (void)icdev;
    if (!selected || block < 0 || block > 63 || authed != block / 4) return -14;
    memcpy(data, card[block], 16);
    if (block % 4 == 3) memset(data, 0, 6);     /* key A never reads back */
    return 0;
}

short rf_write(int icdev, int block, const unsigned char *data)
{
    (void)icdev;
    if (!selected || block <= 0 || block > 63 || authed != block / 4) return -1;
    memcpy(card[block], data, 16);
    save();
    return 0;
}

/* Writes the sector trailer's keys (needs the sector authenticated); access bytes stay. */
short rf_changeb3(int icdev, int sector, const unsigned char *keyA, unsigned short b0, unsigned short b1,
                  unsigned short b2, unsigned short b3, unsigned short bk, const unsigned char *keyB)
{
    (void)icdev; (void)b0; (void)b1; (void)b2; (void)b3; (void)bk;
    if (!selected || sector < 0 || sector > 15 || authed != sector) return -1;
    memcpy(card[sector * 4 + 3], keyA, 6);
    memcpy(card[sector * 4 + 3] + 10, keyB, 6);
    save();
    return 0;
}

/* len hex characters -> len/2 bytes. */
short a_hex(const unsigned char *asc, unsigned char *hex, int len)
{
    for (int i = 0; i + 1 < len; i += 2) {
        int v = 0;
        for (int k = 0; k < 2; k++) {
            unsigned char c = asc[i + k];
            int d = c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : c >= 'A' && c <= 'F' ? c - 'A' + 10 : 0;
            v = v * 16 + d;
        }
        hex[i / 2] = (unsigned char)v;
    }
    return 0;
}
