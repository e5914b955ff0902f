/*
 * Stand-in for the sound card behind Windows' wave-out calls (winmm.dll), with only the calls
 * NAudio's WaveOutEvent makes to play a file: waveOutOpen, waveOutPrepareHeader, waveOutWrite,
 * waveOutUnprepareHeader, waveOutSetVolume, waveOutReset and waveOutClose. There is no speaker:
 * each buffer written counts as played at once and is marked done in its header, as a device
 * marks it once played. When $WINMM_OUT names a file, the PCM of every buffer written is appended there, so a
 * run can see what was played. Built into libwinmm.so and mapped to "winmm.dll" by stubs/build.sh.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define MMSYSERR_NOERROR 0
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALPARAM 11
#define WAVERR_UNPREPARED 34
#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10

typedef struct {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    uintptr_t dwUser;
    uint32_t dwFlags;
    uint32_t dwLoops;
    void *lpNext;
    uintptr_t reserved;
} WAVEHDR;

/* A device handle is only a token: the stand-in keeps nothing per device. */
typedef void device_t;

int waveOutOpen(device_t **device, uintptr_t id, const void *format, void *callback, void *instance, uint32_t flags)
{
    if (!device || !format)
        return MMSYSERR_INVALPARAM;
    *device = malloc(1);
    return MMSYSERR_NOERROR;
}

int waveOutPrepareHeader(device_t *device, WAVEHDR *header, uint32_t size)
{
    if (!device)
        return MMSYSERR_INVALHANDLE;
    if (!header || !header->lpData)
        return MMSYSERR_INVALPARAM;
    header->dwFlags = (header->dwFlags & ~(WHDR_DONE | WHDR_INQUEUE)) | WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

/* Plays the buffer: appends its PCM to $WINMM_OUT and hands it back as done. */
int waveOutWrite(device_t *device, WAVEHDR *header, uint32_t size)
{
    if (!device)
        return MMSYSERR_INVALHANDLE;
    if (!header)
        return MMSYSERR_INVALPARAM;
    if (!(header->dwFlags & WHDR_PREPARED))
        return WAVERR_UNPREPARED;
    const char *out = getenv("WINMM_OUT");
    FILE *f = out && *out ? fopen(out, "ab") : NULL;
    if (f) {
        fwrite(header->lpData, 1, header->dwBufferLength, f);
        fclose(f);
    }
    header->dwFlags = (header->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    return MMSYSERR_NOERROR;
}

int waveOutUnprepareHeader(device_t *device, WAVEHDR *header, uint32_t size)
{
    if (!device)
        return MMSYSERR_INVALHANDLE;
    if (!header)
        return MMSYSERR_INVALPARAM;
    header->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

/* There is no speaker to turn up or down. */
int waveOutSetVolume(device_t *device, uint32_t volume)
{
    return device ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

/* Nothing is ever left queued, so there is nothing to hand back. */
int waveOutReset(device_t *device)
{
    return device ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

int waveOutClose(device_t *device)
{
    if (!device)
        return MMSYSERR_INVALHANDLE;
    free(device);
    return MMSYSERR_NOERROR;
}
