/*
 * Stand-in for libDistoFusion.so (DistoFusion.h, the DISTO core) as far as
 * Zalvalix.Tiles.Api.Wrapper calls it: DistoCoreInit, DistoStatusCode, DistoStatusDescription
 * (DistoCoreWrapper) and the tile cache DistoTilesLoad/Get/Remove/RemoveAll, DistoStereoImageSize
 * (DistoTileWrapper). The original library is not to be had. This one keeps copies of the cached
 * images and cuts tiles from them: the region of interest of the image is scaled to the tile's
 * width and height (nearest pixel) and converted to the tile's format.
 * Status 0 is success; 1..99999 are errors of the caller's input, 100000..199999 run-time errors,
 * 200000 and up internal errors (the ranges DistoStatusAccessor.GetErrorSource reads).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { FormatGray = 0, FormatYuv420 = 1, FormatRgb = 2, FormatBgr = 3, FormatArgb = 4, FormatJpeg = 5 };

#define DISTO_OK 0
#define DISTO_INVALID_ARGUMENT 1
#define DISTO_UNSUPPORTED_FORMAT 2
#define DISTO_INVALID_INDEX 3
#define DISTO_ROI_OUT_OF_IMAGE 4
#define DISTO_BUFFER_TOO_SMALL 5
#define DISTO_OUT_OF_MEMORY 100000
#define DISTO_INTERNAL_ERROR 200000

#define MAX_CACHED_IMAGES 16

typedef struct
{
    int Format;
    uint32_t Width;
    uint32_t Height;
    uint64_t Timestamp;
    uint32_t Size;
    unsigned char *Data;
} DistoImage;

typedef struct
{
    uint32_t StartX;
    uint32_t StartY;
    uint32_t EndX;
    uint32_t EndY;
} DistoImageRoi;

static const struct
{
    int status;
    const char *code;
    const char *description;
} Statuses[] = {
    { DISTO_OK, "DISTO_OK", "The call completed successfully." },
    { DISTO_INVALID_ARGUMENT, "DISTO_INVALID_ARGUMENT", "An argument is missing or out of range." },
    { DISTO_UNSUPPORTED_FORMAT, "DISTO_UNSUPPORTED_FORMAT", "The image format is not supported for this call." },
    { DISTO_INVALID_INDEX, "DISTO_INVALID_INDEX", "No image is cached under this index." },
    { DISTO_ROI_OUT_OF_IMAGE, "DISTO_ROI_OUT_OF_IMAGE", "The region of interest is empty or lies outside the cached image." },
    { DISTO_BUFFER_TOO_SMALL, "DISTO_BUFFER_TOO_SMALL", "The output buffer is too small for the tile." },
    { DISTO_OUT_OF_MEMORY, "DISTO_OUT_OF_MEMORY", "Not enough memory to cache the image." },
    { DISTO_INTERNAL_ERROR, "DISTO_INTERNAL_ERROR", "Internal error of the DISTO core." },
};

static pthread_mutex_t Lock = PTHREAD_MUTEX_INITIALIZER;
static DistoImage Cache[MAX_CACHED_IMAGES];
static int LogLevel;

static int bytes_per_pixel(int format)
{
    switch (format)
    {
    case FormatGray: return 1;
    case FormatRgb: case FormatBgr: return 3;
    case FormatArgb: return 4;
    default: return 0;
    }
}

static int find_status(int status)
{
    for (size_t i = 0; i < sizeof Statuses / sizeof Statuses[0]; i++)
        if (Statuses[i].status == status)
            return (int)i;
    return -1;
}

int DistoCoreInit(const char *configDir, int logLevel)
{
    if (configDir == NULL)
        return DISTO_INVALID_ARGUMENT;
    LogLevel = logLevel;
    return DISTO_OK;
}

/* The caller's marshaller frees the returned string, so it is a fresh copy. */
char *DistoStatusCode(int distoStatus)
{
    int i = find_status(distoStatus);
    char text[64];
    if (i < 0)
        snprintf(text, sizeof text, "DISTO_UNKNOWN_STATUS_%d", distoStatus);
    return strdup(i < 0 ? text : Statuses[i].code);
}

/* Writes the description (without terminator) into buffer and returns the number of bytes. */
int DistoStatusDescription(int distoStatus, int bufferSize, char *buffer)
{
    int i = find_status(distoStatus);
    char text[128];
    if (i < 0)
        snprintf(text, sizeof text, "Unknown status %d.", distoStatus);
    const char *description = i < 0 ? text : Statuses[i].description;
    int length = (int)strlen(description);
    if (buffer == NULL || bufferSize <= 0)
        return 0;
    if (length > bufferSize)
        length = bufferSize;
    memcpy(buffer, description, length);
    return length;
}

int DistoStereoImageSize(uint32_t width, uint32_t height, int format, uint32_t *size)
{
    if (size == NULL)
        return DISTO_INVALID_ARGUMENT;
    uint64_t pixels = (uint64_t)width * height;
    uint64_t bytes;
    if (format == FormatYuv420)
        bytes = pixels + 2 * (((uint64_t)width + 1) / 2) * (((uint64_t)height + 1) / 2);
    else if (bytes_per_pixel(format) > 0)
        bytes = pixels * bytes_per_pixel(format);
    else
        return DISTO_UNSUPPORTED_FORMAT;
    if (bytes > UINT32_MAX)
        return DISTO_INVALID_ARGUMENT;
    *size = (uint32_t)bytes;
    return DISTO_OK;
}

/* Caches a copy of the image; idx receives the slot to cut tiles from. */
int DistoTilesLoad(const DistoImage *image, int *idx)
{
    if (image == NULL || idx == NULL || image->Data == NULL || image->Width == 0 || image->Height == 0)
        return DISTO_INVALID_ARGUMENT;
    int bpp = bytes_per_pixel(image->Format);
    if (bpp == 0)
        return DISTO_UNSUPPORTED_FORMAT;
    uint64_t size = (uint64_t)image->Width * image->Height * bpp;
    if (image->Size < size)
        return DISTO_INVALID_ARGUMENT;

    pthread_mutex_lock(&Lock);
    int slot = -1;
    for (int i = 0; i < MAX_CACHED_IMAGES && slot < 0; i++)
        if (Cache[i].Data == NULL)
            slot = i;
    int result = DISTO_OUT_OF_MEMORY;
    unsigned char *copy = slot >= 0 ? malloc(size) : NULL;
    if (copy != NULL)
    {
        memcpy(copy, image->Data, size);
        Cache[slot] = *image;
        Cache[slot].Size = (uint32_t)size;
        Cache[slot].Data = copy;
        *idx = slot;
        result = DISTO_OK;
    }
    pthread_mutex_unlock(&Lock);
    return result;
}

/* One pixel of the cached image as R, G, B, A. */
static void read_pixel(const DistoImage *image, uint32_t x, uint32_t y, unsigned char rgba[4])
{
    const unsigned char *p = image->Data + ((size_t)y * image->Width + x) * bytes_per_pixel(image->Format);
    switch (image->Format)
    {
    case FormatGray: rgba[0] = rgba[1] = rgba[2] = p[0]; rgba[3] = 255; break;
    case FormatRgb: rgba[0] = p[0]; rgba[1] = p[1]; rgba[2] = p[2]; rgba[3] = 255; break;
    case FormatBgr: rgba[0] = p[2]; rgba[1] = p[1]; rgba[2] = p[0]; rgba[3] = 255; break;
    default: rgba[3] = p[0]; rgba[0] = p[1]; rgba[1] = p[2]; rgba[2] = p[3]; break;
    }
}

static void write_pixel(unsigned char *p, int format, const unsigned char rgba[4])
{
    switch (format)
    {
    case FormatGray: p[0] = (unsigned char)((rgba[0] * 77 + rgba[1] * 150 + rgba[2] * 29) >> 8); break;
    case FormatRgb: p[0] = rgba[0]; p[1] = rgba[1]; p[2] = rgba[2]; break;
    case FormatBgr: p[0] = rgba[2]; p[1] = rgba[1]; p[2] = rgba[0]; break;
    default: p[0] = rgba[3]; p[1] = rgba[0]; p[2] = rgba[1]; p[3] = rgba[2]; break;
    }
}

/* Cuts the region of interest of image idx into tile (its format, width and height). */
int DistoTilesGet(int idx, DistoImageRoi roi, DistoImage *tile)
{
    if (tile == NULL || tile->Data == NULL || tile->Width == 0 || tile->Height == 0)
        return DISTO_INVALID_ARGUMENT;
    int bpp = bytes_per_pixel(tile->Format);
    if (bpp == 0)
        return DISTO_UNSUPPORTED_FORMAT;
    if ((uint64_t)tile->Width * tile->Height * bpp > tile->Size)
        return DISTO_BUFFER_TOO_SMALL;

    pthread_mutex_lock(&Lock);
    int result = DISTO_OK;
    const DistoImage *image = (idx >= 0 && idx < MAX_CACHED_IMAGES) ? &Cache[idx] : NULL;
    if (image == NULL || image->Data == NULL)
        result = DISTO_INVALID_INDEX;
    else if (roi.EndX <= roi.StartX || roi.EndY <= roi.StartY || roi.EndX > image->Width || roi.EndY > image->Height)
        result = DISTO_ROI_OUT_OF_IMAGE;
    else
    {
        uint32_t roiWidth = roi.EndX - roi.StartX, roiHeight = roi.EndY - roi.StartY;
        unsigned char rgba[4];
        for (uint32_t y = 0; y < tile->Height; y++)
        {
            uint32_t sy = roi.StartY + (uint32_t)(((uint64_t)y * 2 + 1) * roiHeight / (2 * (uint64_t)tile->Height));
            for (uint32_t x = 0; x < tile->Width; x++)
            {
                uint32_t sx = roi.StartX + (uint32_t)(((uint64_t)x * 2 + 1) * roiWidth / (2 * (uint64_t)tile->Width));
                read_pixel(image, sx, sy, rgba);
                write_pixel(tile->Data + ((size_t)y * tile->Width + x) * bpp, tile->Format, rgba);
            }
        }
        tile->Timestamp = image->Timestamp;
    }
    pthread_mutex_unlock(&Lock);
    return result;
}

int DistoTilesRemove(int idx)
{
    int result = DISTO_INVALID_INDEX;
    pthread_mutex_lock(&Lock);
    if (idx >= 0 && idx < MAX_CACHED_IMAGES && Cache[idx].Data != NULL)
    {
        free(Cache[idx].Data);
        memset(&Cache[idx], 0, sizeof Cache[idx]);
        result = DISTO_OK;
    }
    pthread_mutex_unlock(&Lock);
    return result;
}

int DistoTilesRemoveAll(void)
{
    pthread_mutex_lock(&Lock);
    for (int i = 0; i < MAX_CACHED_IMAGES; i++)
    {
        free(Cache[i].Data);
        memset(&Cache[i], 0, sizeof Cache[i]);
    }
    pthread_mutex_unlock(&Lock);
    return DISTO_OK;
}
