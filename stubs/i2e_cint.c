/* Stand-in for the image enhancement engine CS\I2E_CINT.dll. It enhances nothing: processing
   copies the source pixels to the destination unchanged, settings are kept and handed back,
   and image info is measured from the pixels. Its licence check (I2E_Initialize, I2E_Register)
   always refuses; no key exists. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "i2e.h"

#define I2E_REFUSED 1

typedef struct {
    float brightness, hlcontrast, shcontrast, saturation, b, g, r, ABEfac, ACEfac, highlights,
        shadows, MCEfac, LSEfac, shadowdesat, huerotation, orderfac;
} I2E_Parameters;

typedef struct {
    float brightness, contrast, saturation, ctcmatrix[9], bgrgammas[3];
} I2E_J12Parameters;

typedef struct {
    int sourcetype, datatype;
    unsigned imagecount;
    float bgrmeans[3], bgrsigmas[3], bgrmins[3], bgrmaxs[3];
    float satmin, satmean, satmax, satsigma, lcmin, lcmean, lcmax, lcsigma;
    float fstatdat[256];
    int istatdat[256];
} I2E_Statistics;

typedef struct {
    float bgrfacs[3];
    int sourcetype, datatype;
    float bgrmeans[3], bgrsigmas[3], bgrmins[3], bgrmaxs[3];
    float satmin, satmean, satmax, satsigma, lcmin, lcmean, lcmax, lcsigma;
    float isunder, isover, haslowcontrast, hasfog;
    int imageOK;
} I2E_ImageInfo;

typedef struct {
    int size, sourcetype, datatype;
    float bgrmeans[3], bgrsigmas[3], bgrmins[3], bgrmaxs[3];
    float satmin, satmean, satmax, satsigma, lcmin, lcmean, lcmax, lcsigma, densshfac, denshlfac;
    int imageOK;
    float negbgrfacs[3], negsharpness, negExpLevel;
    int negskipStatistic;
} I2E_ImageInfoEx;

typedef struct {
    int Orientation, NumberOfObjects;
    void *ObjectRects;
} I2E_Objects;

/* An image added to the order and the corrections set for its index. */
typedef struct {
    I2E_Image *image;
    float corrections[6];
} Entry;

typedef struct {
    int processing[7], rermode, count;
    I2E_Parameters parameters;
    I2E_J12Parameters j12;
    Entry *entries;
} Engine;

void *I2E_Create(void) { return calloc(1, sizeof(Engine)); }

void I2E_Destroy(Engine *e)
{
    if (e != NULL)
        free(e->entries);
    free(e);
}

int I2E_Initialize(Engine *e, const char *applicationID, const char *password) { return I2E_REFUSED; }
int I2E_Register(Engine *e, const char *name, const char *code) { return I2E_REFUSED; }
int I2E_Exit(Engine *e, const char *applicationID) { return 0; }
unsigned I2E_GetRegistrationCode(Engine *e) { return 0; }
unsigned I2E_GetRegistrationCodeEx(Engine *e, int type, void *userName, void *userKey) { return 0; }

void I2E_GetVersion(Engine *e, char *version) { strcpy(version, "stand-in"); }

int I2E_StartOrder(Engine *e, I2E_Statistics *statistics)
{
    e->count = 0;
    return 0;
}

int I2E_AddImage(Engine *e, I2E_Image *image, int *imageindex)
{
    Entry *grown = realloc(e->entries, (e->count + 1) * sizeof(Entry));
    if (grown == NULL)
        return 1;
    e->entries = grown;
    memset(&grown[e->count], 0, sizeof(Entry));
    grown[e->count].image = image;
    *imageindex = e->count++;
    return 0;
}

int I2E_EndOrder(Engine *e, I2E_Statistics *statistics)
{
    statistics->imagecount = e->count;
    return 0;
}

/* Copies the pixels of source into destination, which must have the same size and type. */
static int copy_image(const I2E_Image *source, I2E_Image *destination)
{
    if (destination->imageData == NULL || source->width != destination->width
        || source->height != destination->height || source->colororder != destination->colororder
        || source->datatype != destination->datatype)
        return 1;
    size_t row = (size_t)source->width * i2e_channels(source) * i2e_sample_bytes(source);
    for (int y = 0; y < source->height; y++)
        memcpy((char *)destination->imageData + (long)y * destination->bytesperline,
               (const char *)source->imageData + (long)y * source->bytesperline, row);
    return 0;
}

int I2E_ProcessImage(Engine *e, int imageindex, I2E_Image *source, I2E_Image *destination)
{
    if (imageindex < 0 || imageindex >= e->count)
        return 1;
    return copy_image(source, destination);
}

int I2E_Execute(Engine *e, I2E_Statistics *statistics, I2E_Image *source, I2E_Image *destination, I2E_ImageInfo *imageinfo)
{
    return copy_image(source, destination);
}

int I2E_UMSharpen(Engine *e, I2E_Image *source, I2E_Image *destination, int radius, float factor, float threshold, float limit)
{
    return copy_image(source, destination);
}

int I2E_NoiseRemoval(Engine *e, I2E_Image *source, I2E_Image *destination, float strength, float precision)
{
    return copy_image(source, destination);
}

void I2E_SetProcessing(Engine *e, int abe, int ace, int she, int mce, int lse, int lnr, int rer)
{
    int flags[7] = { abe, ace, she, mce, lse, lnr, rer };
    memcpy(e->processing, flags, sizeof flags);
}

void I2E_GetProcessing(Engine *e, int *abe, int *ace, int *she, int *mce, int *lse, int *lnr, int *rer)
{
    int *flags[7] = { abe, ace, she, mce, lse, lnr, rer };
    for (int i = 0; i < 7; i++)
        *flags[i] = e->processing[i];
}

void I2E_SetParameters(Engine *e, I2E_Parameters *parameters) { e->parameters = *parameters; }
void I2E_GetParameters(Engine *e, I2E_Parameters *parameters) { *parameters = e->parameters; }
void I2E_ResetParameters(Engine *e) { memset(&e->parameters, 0, sizeof e->parameters); }

void I2E_SetJ12Parameters(Engine *e, I2E_J12Parameters *parameters) { e->j12 = *parameters; }
void I2E_GetJ12Parameters(Engine *e, I2E_J12Parameters *parameters) { *parameters = e->j12; }
void I2E_ResetJ12Parameters(Engine *e) { memset(&e->j12, 0, sizeof e->j12); }

int I2E_SetCorrections(Engine *e, int imageindex, float brightness, float blue, float green, float red, float hlcnt, float shcnt)
{
    if (imageindex < 0 || imageindex >= e->count)
        return 1;
    float values[6] = { brightness, blue, green, red, hlcnt, shcnt };
    memcpy(e->entries[imageindex].corrections, values, sizeof values);
    return 0;
}

int I2E_GetCorrections(Engine *e, int imageindex, float *brightness, float *blue, float *green, float *red, float *hlcnt, float *shcnt)
{
    if (imageindex < 0 || imageindex >= e->count)
        return 1;
    float *values[6] = { brightness, blue, green, red, hlcnt, shcnt };
    for (int i = 0; i < 6; i++)
        *values[i] = e->entries[imageindex].corrections[i];
    return 0;
}

int I2E_SetExtParam(Engine *e, int stage, int index, float par) { return 0; }

static int readable(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (f != NULL)
        fclose(f);
    return f != NULL;
}

int I2E_SetExtParamsFromFile(Engine *e, const char *filepath) { return !readable(filepath); }
int I2E_SetColorTable(Engine *e, const char *filename) { return !readable(filename); }
int I2E_ResetColorTable(Engine *e) { return 0; }

void I2E_SetRERmode(Engine *e, int mode) { e->rermode = mode; }
int I2E_GetRERmode(Engine *e) { return e->rermode; }

/* Per-channel means, minimums and maximums, in b, g, r order, of the image added under imageindex. */
static int measure(Engine *e, int imageindex, float *means, float *mins, float *maxs)
{
    if (imageindex < 0 || imageindex >= e->count)
        return 1;
    const I2E_Image *im = e->entries[imageindex].image;
    for (int c = 0; c < 3; c++) {
        int from = im->colororder == I2E_Gray ? 0 : im->colororder == I2E_RGB ? 2 - c : c;
        double sum = 0;
        mins[c] = maxs[c] = i2e_sample(im, 0, 0, from);
        for (int y = 0; y < im->height; y++)
            for (int x = 0; x < im->width; x++) {
                float v = i2e_sample(im, x, y, from);
                sum += v;
                if (v < mins[c]) mins[c] = v;
                if (v > maxs[c]) maxs[c] = v;
            }
        means[c] = sum / ((double)im->width * im->height);
    }
    return 0;
}

int I2E_GetImageInfo(Engine *e, int imageindex, I2E_ImageInfo *info)
{
    info->imageOK = measure(e, imageindex, info->bgrmeans, info->bgrmins, info->bgrmaxs) == 0;
    return !info->imageOK;
}

int I2E_GetImageInfoEx(Engine *e, int imageindex, I2E_ImageInfoEx *info)
{
    info->imageOK = measure(e, imageindex, info->bgrmeans, info->bgrmins, info->bgrmaxs) == 0;
    return !info->imageOK;
}

I2E_Objects *I2E_GetObjects(Engine *e, int objectType) { return calloc(1, sizeof(I2E_Objects)); }
I2E_Objects *I2E_DetectFaces(Engine *e, I2E_Image *image, int forceAllOrientations) { return calloc(1, sizeof(I2E_Objects)); }
void I2E_DisposeObjects(Engine *e, I2E_Objects *objects) { free(objects); }
