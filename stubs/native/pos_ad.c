/*
 * Stand-in for the pos_ad-style vendor library of PC scales with a built-in printer and cash
 * drawer (lf_pos_dll, RM5800PC, pos_ad_dll_uan, WintecAnyPos, WintecAnyPos_373, WintecScale), and
 * of the HUI receipt printer and drawer (Pos_ad_dll).
 * The device is a folder ($POS_AD_DIR, else the working directory):
 *   pan     written by whoever plays the scale: "<gross kg> <stable 0/1>"; no file = no scale
 *   paper   what the printer printed: text queued by PrintText and printed by BeginPrint
 *   drawer  one line "open" each time the drawer is opened
 * Zero and tare are kept here as a scale keeps them. read_standard fills the 32-byte record:
 * [0] bit0 stable, bit1 zero, bit2 tare; [1..7] net text; [8] ','; [9..15] tare text.
 * Calls answer 240 (0xF0) for success and -1 for failure, as the drivers expect.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define OK 240
static double zero_offset, tare;
static char queue[65536];
static size_t queued;

static FILE *dev_file(const char *name, const char *mode)
{
    char path[4096];
    const char *dir = getenv("POS_AD_DIR");
    snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : ".", name);
    return fopen(path, mode);
}

/* The gross weight on the pan and whether it has settled; 0 when there is no scale. */
static int read_pan(double *gross, int *stable)
{
    FILE *f = dev_file("pan", "r");
    if (!f) return 0;
    int n = fscanf(f, "%lf %d", gross, stable);
    fclose(f);
    return n == 2;
}

int read_standard(unsigned char *rec)
{
    double gross; int stable;
    if (!read_pan(&gross, &stable)) return -1;
    double net = gross - zero_offset - tare;
    char text[32];
    memset(rec, 0, 32);
    rec[0] = (stable ? 1 : 0) | (net == 0 ? 2 : 0) | (tare != 0 ? 4 : 0);
    snprintf(text, sizeof text, "%7.3f", net);
    memcpy(rec + 1, text, 7);
    rec[8] = ',';
    snprintf(text, sizeof text, "%7.3f", tare);
    memcpy(rec + 9, text, 7);
    return OK;
}

int read_standard_stdcall(unsigned char *rec) { return read_standard(rec); }

int send_zero(void)
{
    double gross; int stable;
    if (!read_pan(&gross, &stable)) return -1;
    zero_offset = gross;
    tare = 0;
    return OK;
}

/* A given tare weight (text, kg) is taken as it is; an empty one tares what is on the pan. */
int send_tare(const char *weight)
{
    double gross; int stable;
    if (!read_pan(&gross, &stable)) return -1;
    tare = (weight && *weight) ? atof(weight) : gross - zero_offset;
    return OK;
}

int set_tare_bykey(const unsigned char *unused) { return send_tare(""); }

int clear_tare(const char *unused) { tare = 0; return OK; }

int OpenADCom(int com, int baud)
{
    double gross; int stable;
    return read_pan(&gross, &stable);
}

void CloseADCom(void) { }

int OpenCashDrawerEx(void)
{
    FILE *f = dev_file("drawer", "a");
    if (!f) return -1;
    fputs("open\n", f);
    fclose(f);
    return OK;
}

int OpenPrinter(void) { queued = 0; return OK; }

int ClosePrinterEx(void) { queued = 0; return OK; }

static int add(const char *text, size_t n)
{
    if (queued + n >= sizeof queue) return -1;
    memcpy(queue + queued, text, n);
    queued += n;
    return OK;
}

int PrintText(const char *text, int font_size) { return text ? add(text, strlen(text)) : -1; }

int PrintTextByPaperWidth(const char *text, int font_size, int paper_width) { return PrintText(text, font_size); }

int PrintBitmap(const char *bmp_file, int angle)
{
    char line[4200];
    int n = snprintf(line, sizeof line, "[bitmap %s]\n", bmp_file ? bmp_file : "");
    return add(line, (size_t)n);
}

int PrintBitmapFile(const char *bmp_file, int angle) { return PrintBitmap(bmp_file, angle); }

/* Prints what was queued; the label type is not used. */
int BeginPrint(int print_type)
{
    FILE *f = dev_file("paper", "a");
    if (!f) return -1;
    fwrite(queue, 1, queued, f);
    fclose(f);
    queued = 0;
    return OK;
}

/* The cut shows on the paper as a form feed. */
int CutPaper(int mode)
{
    FILE *f = dev_file("paper", "a");
    if (!f) return -1;
    fputc('\f', f);
    fclose(f);
    return OK;
}
