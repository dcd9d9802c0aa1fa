/* Stand-in for the native image enhancement engine (CS\I2E_CINT.dll) and its image I/O
   library (CS\I2E_CIIO.dll): the structs that IncludesWrapper.cs passes, laid out field for
   field like its C# declarations. */
#ifndef I2E_H
#define I2E_H

enum { I2E_BGR, I2E_RGB, I2E_Gray, I2E_BGRA };
enum { I2E_UChar, I2E_UShort };

typedef struct {
    int sourcetype, colororder, datatype;
    float bgrfacts[3];
    int maxval, width, height, bytesperline;
    void *imageData;
    int imageID;
} I2E_Image;

/* Bytes of one sample and samples of one pixel. */
static inline int i2e_sample_bytes(const I2E_Image *im) { return im->datatype == I2E_UShort ? 2 : 1; }
static inline int i2e_channels(const I2E_Image *im)
{
    return im->colororder == I2E_Gray ? 1 : im->colororder == I2E_BGRA ? 4 : 3;
}

/* Sample c (0 = first in memory) of pixel (x, y). */
static inline int i2e_sample(const I2E_Image *im, int x, int y, int c)
{
    const unsigned char *row = (const unsigned char *)im->imageData + (long)y * im->bytesperline;
    long i = (long)x * i2e_channels(im) + c;
    return im->datatype == I2E_UShort ? ((const unsigned short *)row)[i] : row[i];
}

#endif
