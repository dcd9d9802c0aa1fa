/* Stand-in for the image I/O library CS\I2E_CIIO.dll: a working replacement that decodes and
   encodes through stb_image (Debian's libstb). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stb/stb_image.h>
#include <stb/stb_image_write.h>
#include "i2e.h"

void *I2EIO_Create(void) { return calloc(1, 1); }
void I2EIO_Destroy(void *io) { free(io); }

int I2E_CreateImage(void *io, I2E_Image *image)
{
    if (image->width <= 0 || image->height <= 0)
        return 1;
    image->bytesperline = image->width * i2e_channels(image) * i2e_sample_bytes(image);
    image->imageData = calloc(image->height, image->bytesperline);
    return image->imageData == NULL;
}

int I2E_FreeImage(void *io, I2E_Image *image)
{
    free(image->imageData);
    image->imageData = NULL;
    return 0;
}

int I2E_LoadImage(void *io, const char *path, I2E_Image *image)
{
    int w, h, n;
    unsigned char *rgb = stbi_load(path, &w, &h, &n, 3);
    if (rgb == NULL)
        return 1;
    image->colororder = I2E_BGR;
    image->datatype = I2E_UChar;
    image->maxval = 255;
    image->width = w;
    image->height = h;
    if (I2E_CreateImage(io, image) != 0) {
        stbi_image_free(rgb);
        return 1;
    }
    unsigned char *bgr = image->imageData;
    for (long i = 0; i < (long)w * h; i++) {
        bgr[i * 3] = rgb[i * 3 + 2];
        bgr[i * 3 + 1] = rgb[i * 3 + 1];
        bgr[i * 3 + 2] = rgb[i * 3];
    }
    stbi_image_free(rgb);
    return 0;
}

int I2E_LoadRAWImageEx(void *io, const char *path, I2E_Image *image, int interleaved, int invert)
{
    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return 1;
    if (I2E_CreateImage(io, image) != 0) {
        fclose(f);
        return 1;
    }
    int ch = i2e_channels(image), sb = i2e_sample_bytes(image);
    long pixels = (long)image->width * image->height;
    unsigned char *raw = malloc(pixels * ch * sb);
    size_t got = raw ? fread(raw, sb, pixels * ch, f) : 0;
    fclose(f);
    if (got != (size_t)(pixels * ch)) {
        free(raw);
        I2E_FreeImage(io, image);
        return 1;
    }
    for (long p = 0; p < pixels; p++)
        for (int c = 0; c < ch; c++) {
            long from = interleaved ? p * ch + c : c * pixels + p;
            long to = p * ch + c;
            if (sb == 2) {
                unsigned short v = ((unsigned short *)raw)[from];
                ((unsigned short *)image->imageData)[to] = invert ? image->maxval - v : v;
            } else {
                unsigned char v = raw[from];
                ((unsigned char *)image->imageData)[to] = invert ? image->maxval - v : v;
            }
        }
    free(raw);
    return 0;
}

int I2E_SaveAsJPG(void *io, const char *path, I2E_Image *image)
{
    int w = image->width, h = image->height, ch = i2e_channels(image);
    int comp = ch == 1 ? 1 : 3;
    unsigned char *out = malloc((long)w * h * comp);
    if (out == NULL)
        return 1;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            for (int c = 0; c < comp; c++) {
                /* JPEG takes RGB: BGR and BGRA are read from the third sample back. */
                int from = comp == 1 || image->colororder == I2E_RGB ? c : 2 - c;
                int v = i2e_sample(image, x, y, from);
                if (image->datatype == I2E_UShort)
                    v = image->maxval > 0 ? (int)((long)v * 255 / image->maxval) : 0;
                out[((long)y * w + x) * comp + c] = v > 255 ? 255 : v;
            }
    int ok = stbi_write_jpg(path, w, h, comp, out, 90);
    free(out);
    return !ok;
}
