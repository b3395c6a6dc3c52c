/*
 * Stand-in for libmyVR.so, the native 3D/map rendering engine that
 * Telrenex.Api.ViewUtilities calls through TelrenexWrapper (the Belnodex* entry points and the
 * render-thread pair). A renderer is not rebuilt: this plain stand-in accepts every call and draws
 * nothing. It keeps what the calls themselves set up: the composites (ids, windows), the registered
 * data sources, textures (buffer sizes per colour channel) and the callback channel, which has no
 * engine behind it, so BelnodexCallbackListening waits until BelnodexCallbackAbort, or until a
 * screenshot asked for through Execute is answered: with no picture, since nothing is drawn.
 * Execute accepts the command and answers an empty result.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define ENGINE_VERSION 1
#define MAX_COMPOSITES 64
#define BELNODEX_STRING_LENGTH 2048

/* ColorChannel of Telrenex.Api.Service */
enum { Rgb = 1, Argb = 2, Rgb16 = 10, Argb16 = 11, Alpha = 12, H8 = 13, H16 = 14, Hfloat = 15, Float64 = 16,
       GrayScale8 = 18, GrayScale16 = 19 };

typedef struct
{
    char Data[BELNODEX_STRING_LENGTH];
    int32_t Length;
} BelnodexString;

typedef struct
{
    int InputType;
    float ScreenX, ScreenY, X, Y, Value;
} BelnodexInput;

typedef struct
{
    void *data;
    int channel;
    uint16_t width, height;
} Texture;

typedef struct
{
    int used;
    int x, y, width, height;
    int clipX, clipY, clipWidth, clipHeight;
} Composite;

static pthread_mutex_t Lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t Aborted = PTHREAD_COND_INITIALIZER;
static int AbortPending;
static int Initialized;
static int LogLevel;
static int DataSourceCount;
static unsigned int RenderThreadContext;
static Composite Composites[MAX_COMPOSITES];

/* The AddCallback parameter block of Telrenex.Api.ViewUtilities (TelrenexWrapper.BelnodexParameterAddCallback). */
typedef struct
{
    int32_t CompositeId;
    const char *Json;
} AddCallbackParameter;

static const char NoScreenshot[] = "{\"action\":\"screenShotAvailable\",\"options\":{}}";
static int ScreenshotsPending[MAX_COMPOSITES];
static AddCallbackParameter Answer;

int BelnodexGetVersion(void)
{
    return ENGINE_VERSION;
}

void BelnodexSetLogLevel(int level)
{
    LogLevel = level;
}

void BelnodexRegisterDataSource(const char *name, const char *protocol, int saveToCache, void *customSource)
{
    (void)name; (void)protocol; (void)saveToCache; (void)customSource;
    pthread_mutex_lock(&Lock);
    DataSourceCount++;
    pthread_mutex_unlock(&Lock);
}

void BelnodexInitialize(const char *json)
{
    (void)json;
    pthread_mutex_lock(&Lock);
    Initialized = 1;
    pthread_mutex_unlock(&Lock);
}

int BelnodexDestroy(void)
{
    pthread_mutex_lock(&Lock);
    int wasInitialized = Initialized;
    Initialized = 0;
    DataSourceCount = 0;
    memset(Composites, 0, sizeof Composites);
    memset(ScreenshotsPending, 0, sizeof ScreenshotsPending);
    pthread_mutex_unlock(&Lock);
    return wasInitialized;
}

/* Ids start at 1; -1 when no composite is free. */
int BelnodexCreateComposite(void)
{
    int id = -1;
    pthread_mutex_lock(&Lock);
    for (int i = 0; i < MAX_COMPOSITES && id < 0; i++)
        if (!Composites[i].used)
        {
            memset(&Composites[i], 0, sizeof Composites[i]);
            Composites[i].used = 1;
            id = i + 1;
        }
    pthread_mutex_unlock(&Lock);
    return id;
}

static Composite *find_composite(int compositeId)
{
    if (compositeId < 1 || compositeId > MAX_COMPOSITES || !Composites[compositeId - 1].used)
        return NULL;
    return &Composites[compositeId - 1];
}

int BelnodexDestroyComposite(int compositeId)
{
    pthread_mutex_lock(&Lock);
    Composite *composite = find_composite(compositeId);
    if (composite != NULL)
        composite->used = 0;
    pthread_mutex_unlock(&Lock);
    return composite != NULL;
}

int BelnodexSetCompositeWindow(int compositeId, int x, int y, int width, int height)
{
    pthread_mutex_lock(&Lock);
    Composite *composite = find_composite(compositeId);
    if (composite != NULL)
    {
        composite->x = x; composite->y = y; composite->width = width; composite->height = height;
    }
    pthread_mutex_unlock(&Lock);
    return composite != NULL;
}

int BelnodexSetCompositeClipWindow(int compositeId, int x, int y, int width, int height)
{
    pthread_mutex_lock(&Lock);
    Composite *composite = find_composite(compositeId);
    if (composite != NULL)
    {
        composite->clipX = x; composite->clipY = y; composite->clipWidth = width; composite->clipHeight = height;
    }
    pthread_mutex_unlock(&Lock);
    return composite != NULL;
}

int BelnodexExecute(int compositeId, const char *json, BelnodexString *jsonOut, int stopAtFirstSuccess)
{
    (void)stopAtFirstSuccess;
    if (jsonOut != NULL)
        memset(jsonOut, 0, sizeof *jsonOut);
    pthread_mutex_lock(&Lock);
    int known = find_composite(compositeId) != NULL;
    if (known && json != NULL && strstr(json, "\"getScreenshot\"") != NULL)
    {
        ScreenshotsPending[compositeId - 1]++;
        pthread_cond_broadcast(&Aborted);
    }
    pthread_mutex_unlock(&Lock);
    return known && json != NULL;
}

/* Nothing is drawn; true while the composite exists. */
int BelnodexRender(int compositeId)
{
    pthread_mutex_lock(&Lock);
    int known = find_composite(compositeId) != NULL;
    pthread_mutex_unlock(&Lock);
    return known;
}

void BelnodexInputEvent(int compositeId, BelnodexInput input)
{
    (void)compositeId; (void)input;
}

int BelnodexTexGetPixelSizeInBytes(int channel)
{
    switch (channel)
    {
    case Rgb: return 3;
    case Argb: case Hfloat: return 4;
    case Rgb16: case Argb16: case H16: case GrayScale16: return 2;
    case Alpha: case H8: case GrayScale8: return 1;
    case Float64: return 8;
    default: return 0;
    }
}

int BelnodexTexGetBufferSize(int channel, uint16_t width, uint16_t height)
{
    return BelnodexTexGetPixelSizeInBytes(channel) * width * height;
}

void *BelnodexTexCreate(void *data, int channel, uint16_t width, uint16_t height)
{
    Texture *texture = malloc(sizeof(Texture));
    if (texture == NULL)
        return NULL;
    texture->data = data;
    texture->channel = channel;
    texture->width = width;
    texture->height = height;
    return texture;
}

void *BelnodexTexData(void *tex)
{
    return tex != NULL ? ((Texture *)tex)->data : NULL;
}

/* The pixels stay with the caller, who frees them when the request is done. */
void *BelnodexTexEnd(void *tex)
{
    free(tex);
    return NULL;
}

static int pending_screenshot(void)
{
    for (int i = 0; i < MAX_COMPOSITES; i++)
        if (ScreenshotsPending[i] > 0)
            return i + 1;
    return -1;
}

/* No engine raises callbacks: answers asked-for screenshots (AddCallback, type 0) with no picture,
   otherwise waits until an abort and then answers false. */
int BelnodexCallbackListening(int *callbackType, void **data)
{
    pthread_mutex_lock(&Lock);
    int compositeId;
    while (!AbortPending && (compositeId = pending_screenshot()) < 0)
        pthread_cond_wait(&Aborted, &Lock);
    if (AbortPending)
    {
        AbortPending = 0;
        pthread_mutex_unlock(&Lock);
        return 0;
    }
    ScreenshotsPending[compositeId - 1]--;
    Answer.CompositeId = compositeId;
    Answer.Json = NoScreenshot;
    *callbackType = 0;
    *data = &Answer;
    pthread_mutex_unlock(&Lock);
    return 1;
}

void BelnodexCallbackProcessed(int retval)
{
    (void)retval;
}

void BelnodexCallbackAbort(void)
{
    pthread_mutex_lock(&Lock);
    AbortPending = 1;
    pthread_cond_broadcast(&Aborted);
    pthread_mutex_unlock(&Lock);
}

unsigned int prepareRenderThreadChange(void)
{
    pthread_mutex_lock(&Lock);
    unsigned int context = ++RenderThreadContext;
    pthread_mutex_unlock(&Lock);
    return context;
}

void onRenderThreadChanged(unsigned int context)
{
    (void)context;
}
