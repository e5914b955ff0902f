/*
 * Stand-in for the Windows Audio Compression Manager (msacm32.dll), the calls NAudio's
 * Mp3FileReader makes to open and decode an MP3 file (AcmMp3FrameDecompressor): acmFormatSuggest
 * (the PCM format an MP3 decodes to), acmStreamOpen, acmStreamSize (PCM bytes for a given number
 * of MP3 bytes, from the two formats' byte rates), acmStreamPrepareHeader, acmStreamConvert,
 * acmStreamUnprepareHeader and acmStreamClose. Windows' MP3 codec is handed on to libmpg123:
 * acmStreamConvert feeds it the MP3 bytes of the header's source buffer and writes the 16-bit PCM
 * it decodes into the destination buffer. Built into libmsacm32.so and mapped to "Msacm32.dll"
 * by stubs/build.sh.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <mpg123.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define ACM_STREAMSIZEF_SOURCE 0
#define ACM_STREAMSIZEF_DESTINATION 1
#define WAVE_FORMAT_PCM 1
#define ACMERR_UNPREPARED 514
#define ACMSTREAMHEADER_STATUSF_DONE 0x00010000
#define ACMSTREAMHEADER_STATUSF_PREPARED 0x00020000

#pragma pack(push, 1)
typedef struct {
    uint16_t wFormatTag;
    uint16_t nChannels;
    uint32_t nSamplesPerSec;
    uint32_t nAvgBytesPerSec;
    uint16_t nBlockAlign;
    uint16_t wBitsPerSample;
    uint16_t cbSize;
} WAVEFORMATEX;
#pragma pack(pop)

typedef struct {
    uint32_t cbStruct;
    uint32_t fdwStatus;
    uintptr_t dwUser;
    unsigned char *pbSrc;
    uint32_t cbSrcLength;
    uint32_t cbSrcLengthUsed;
    uintptr_t dwSrcUser;
    unsigned char *pbDst;
    uint32_t cbDstLength;
    uint32_t cbDstLengthUsed;
    uintptr_t dwDstUser;
} ACMSTREAMHEADER;

typedef struct {
    uint32_t src_rate, dst_rate; /* bytes per second */
    uint16_t src_align, dst_align;
    mpg123_handle *decoder;
} stream_t;

/* The PCM format for a compressed one: same channels and sample rate, 16 bits. */
int acmFormatSuggest(void *driver, const WAVEFORMATEX *src, WAVEFORMATEX *dst, uint32_t size, uint32_t flags)
{
    if (!src || !dst || size < sizeof(WAVEFORMATEX) - 2 || src->nChannels == 0 || src->nSamplesPerSec == 0)
        return MMSYSERR_INVALPARAM;
    dst->wFormatTag = WAVE_FORMAT_PCM;
    dst->nChannels = src->nChannels;
    dst->nSamplesPerSec = src->nSamplesPerSec;
    dst->wBitsPerSample = 16;
    dst->nBlockAlign = (uint16_t)(dst->nChannels * 2);
    dst->nAvgBytesPerSec = dst->nSamplesPerSec * dst->nBlockAlign;
    if (size >= sizeof(WAVEFORMATEX))
        dst->cbSize = 0;
    return MMSYSERR_NOERROR;
}

int acmStreamOpen(void **stream, void *driver, const WAVEFORMATEX *src, const WAVEFORMATEX *dst,
                  void *filter, void *callback, void *instance, uint32_t flags)
{
    if (!stream || !src || !dst || src->nAvgBytesPerSec == 0 || dst->nAvgBytesPerSec == 0)
        return MMSYSERR_INVALPARAM;
    stream_t *s = calloc(1, sizeof *s);
    s->src_rate = src->nAvgBytesPerSec;
    s->dst_rate = dst->nAvgBytesPerSec;
    s->src_align = src->nBlockAlign ? src->nBlockAlign : 1;
    s->dst_align = dst->nBlockAlign ? dst->nBlockAlign : 1;
    mpg123_init();
    s->decoder = mpg123_new(NULL, NULL);
    if (!s->decoder) {
        free(s);
        return MMSYSERR_INVALPARAM;
    }
    mpg123_format_none(s->decoder);
    mpg123_format(s->decoder, dst->nSamplesPerSec, dst->nChannels, MPG123_ENC_SIGNED_16);
    mpg123_open_feed(s->decoder);
    *stream = s;
    return MMSYSERR_NOERROR;
}

static uint32_t scale(uint64_t n, uint32_t from, uint32_t to, uint16_t align)
{
    uint64_t r = (n * to + from - 1) / from;
    return (uint32_t)((r + align - 1) / align * align);
}

int acmStreamSize(void *stream, uint32_t input, uint32_t *output, uint32_t flags)
{
    stream_t *s = stream;
    if (!s)
        return MMSYSERR_INVALHANDLE;
    if (!output)
        return MMSYSERR_INVALPARAM;
    *output = (flags & ACM_STREAMSIZEF_DESTINATION)
        ? scale(input, s->dst_rate, s->src_rate, s->src_align)
        : scale(input, s->src_rate, s->dst_rate, s->dst_align);
    return MMSYSERR_NOERROR;
}

int acmStreamPrepareHeader(void *stream, ACMSTREAMHEADER *header, uint32_t flags)
{
    if (!stream)
        return MMSYSERR_INVALHANDLE;
    if (!header || !header->pbSrc || !header->pbDst)
        return MMSYSERR_INVALPARAM;
    header->fdwStatus |= ACMSTREAMHEADER_STATUSF_PREPARED;
    return MMSYSERR_NOERROR;
}

/* Feeds all the source bytes to the decoder and takes as much PCM as the destination holds;
 * what does not fit stays in the decoder for the next call. */
int acmStreamConvert(void *stream, ACMSTREAMHEADER *header, uint32_t flags)
{
    stream_t *s = stream;
    if (!s)
        return MMSYSERR_INVALHANDLE;
    if (!header)
        return MMSYSERR_INVALPARAM;
    if (!(header->fdwStatus & ACMSTREAMHEADER_STATUSF_PREPARED))
        return ACMERR_UNPREPARED;
    size_t done, used = 0;
    const unsigned char *in = header->pbSrc;
    size_t in_size = header->cbSrcLength;
    int r;
    do {
        r = mpg123_decode(s->decoder, in, in_size, header->pbDst + used, header->cbDstLength - used, &done);
        used += done;
        in = NULL;
        in_size = 0;
    } while ((r == MPG123_OK || r == MPG123_NEW_FORMAT) && used < header->cbDstLength);
    header->cbSrcLengthUsed = header->cbSrcLength;
    header->cbDstLengthUsed = (uint32_t)used;
    header->fdwStatus |= ACMSTREAMHEADER_STATUSF_DONE;
    return MMSYSERR_NOERROR;
}

int acmStreamUnprepareHeader(void *stream, ACMSTREAMHEADER *header, uint32_t flags)
{
    if (!stream)
        return MMSYSERR_INVALHANDLE;
    if (!header)
        return MMSYSERR_INVALPARAM;
    header->fdwStatus &= ~(ACMSTREAMHEADER_STATUSF_PREPARED | ACMSTREAMHEADER_STATUSF_DONE);
    return MMSYSERR_NOERROR;
}

int acmStreamClose(void *stream, uint32_t flags)
{
    stream_t *s = stream;
    if (!s)
        return MMSYSERR_INVALHANDLE;
    mpg123_delete(s->decoder);
    free(s);
    return MMSYSERR_NOERROR;
}
