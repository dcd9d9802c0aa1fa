/*
 * Tests the image library through its wrapper: saving and reloading JPEGs, numbering and
 * processing images in an order, per-channel statistics, and settings that round-trip. xUnit
 * builds a new instance for each test, so every test gets fresh io and engine handles, which
 * Dispose destroys. Image headers live in unmanaged memory. An image made by NewImage goes through
 * Free, which releases the native pixel buffer before the header.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using static HotFolderPrint.ImageFilters.IncludesWrapper;

public class ImageFiltersTests : IDisposable
{
    readonly IntPtr io = I2EIO_Create();
    readonly IntPtr engine = I2E_Create();

    public void Dispose()
    {
        I2E_Destroy(engine);
        I2EIO_Destroy(io);
    }

    /// <summary>
    /// Sets only width, height, colour order and maxval 255, and asserts that I2E_CreateImage
    /// succeeds. It then copies any given pixels into the buffer that call set, so the pixels must
    /// fit that buffer.
    /// </summary>
    IntPtr NewImage(int width, int height, I2E_ColorOrder order, byte[] pixels = null)
    {
        IntPtr image = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Image>());
        Marshal.StructureToPtr(new I2E_Image { width = width, height = height, colororder = order, maxval = 255 }, image, false);
        Assert.Equal(0, I2E_CreateImage(io, image));
        if (pixels != null)
            Marshal.Copy(pixels, 0, Marshal.PtrToStructure<I2E_Image>(image).imageData, pixels.Length);
        return image;
    }

    static byte[] Pixels(IntPtr image)
    {
        I2E_Image read = Marshal.PtrToStructure<I2E_Image>(image);
        // Reads bytesperline times height bytes, so any row padding is included. The whole-array
        // comparisons below pass only if each row is exactly width times three bytes.
        var pixels = new byte[read.bytesperline * read.height];
        Marshal.Copy(read.imageData, pixels, 0, pixels.Length);
        return pixels;
    }

    void Free(params IntPtr[] images)
    {
        foreach (IntPtr image in images)
        {
            I2E_FreeImage(io, image);
            Marshal.FreeHGlobal(image);
        }
    }

    [Fact]
    public void SavedJpegLoadsBackWithItsSizeAndColours()
    {
        // Every pixel is the same blue, green, red triple: 48 pixels make 144 bytes.
        byte[] bgr = Enumerable.Repeat(new byte[] { 40, 120, 200 }, 8 * 6).SelectMany(p => p).ToArray();
        IntPtr image = NewImage(8, 6, I2E_ColorOrder.I2E_BGR, bgr);
        IntPtr loaded = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Image>());
        Marshal.StructureToPtr(new I2E_Image(), loaded, false);
        string path = Path.Combine(Directory.CreateTempSubdirectory("i2e").FullName, "out.jpg");

        Assert.Equal(0, I2E_SaveAsJPG(io, path, image));
        Assert.Equal(0, I2E_LoadImage(io, path, loaded));

        I2E_Image read = Marshal.PtrToStructure<I2E_Image>(loaded);
        Assert.Equal((8, 6, I2E_ColorOrder.I2E_BGR), (read.width, read.height, read.colororder));
        // JPEG is lossy, so each byte may differ from the original by up to 6.
        Assert.All(Pixels(loaded).Zip(bgr), p => Assert.InRange(p.First - p.Second, -6, 6));
        Assert.NotEqual(0, I2E_LoadImage(io, path + ".missing", loaded));
        Free(image, loaded);
    }

    [Fact]
    public void OrderNumbersItsImagesAndProcessesThem()
    {
        // 36 bytes of i times 7, running from 0 up to 245, so every byte is distinct and fits in a
        // byte.
        byte[] bgr = Enumerable.Range(0, 4 * 3 * 3).Select(i => (byte)(i * 7)).ToArray();
        IntPtr first = NewImage(4, 3, I2E_ColorOrder.I2E_BGR, bgr), second = NewImage(4, 3, I2E_ColorOrder.I2E_BGR);
        IntPtr destination = NewImage(4, 3, I2E_ColorOrder.I2E_BGR);
        IntPtr statistics = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Statistics>());
        int firstIndex = -1, secondIndex = -1;

        Assert.Equal(0, I2E_StartOrder(engine, statistics));
        Assert.Equal(0, I2E_AddImage(engine, first, ref firstIndex));
        Assert.Equal(0, I2E_AddImage(engine, second, ref secondIndex));
        Assert.Equal(0, I2E_EndOrder(engine, statistics));
        // The engine's settings are untouched here, and the destination is expected to equal the
        // first image's bytes exactly.
        Assert.Equal(0, I2E_ProcessImage(engine, firstIndex, first, destination));

        // Indices follow the order of addition starting at 0, and the statistics count both added
        // images.
        Assert.Equal((0, 1), (firstIndex, secondIndex));
        Assert.Equal(2u, Marshal.PtrToStructure<I2E_Statistics>(statistics).imagecount);
        Assert.Equal(bgr, Pixels(destination));
        Marshal.FreeHGlobal(statistics);
        Free(first, second, destination);
    }

    [Fact]
    public void ImageInfoMeasuresEachChannel()
    {
        IntPtr image = NewImage(2, 1, I2E_ColorOrder.I2E_RGB, new byte[] { 10, 20, 30, 50, 60, 70 });
        IntPtr info = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_ImageInfo>());
        int index = -1;
        // The statistics pointer is zero and the order is left open; only the return value of
        // I2E_GetImageInfo is checked.
        I2E_StartOrder(engine, IntPtr.Zero);
        I2E_AddImage(engine, image, ref index);

        Assert.Equal(0, I2E_GetImageInfo(engine, index, info));

        I2E_ImageInfo read = Marshal.PtrToStructure<I2E_ImageInfo>(info);
        Assert.True(read.imageOK);
        // Channels come back in blue, green, red order. For the RGB pixels 10,20,30 and 50,60,70,
        // blue averages (30+70)/2 = 50, green 40 and red 30; the minimums are 30,20,10 and the
        // maximums 70,60,50.
        Assert.Equal(new float[] { 50, 40, 30 }, read.bgrmeans);
        Assert.Equal(new float[] { 30, 20, 10 }, read.bgrmins);
        Assert.Equal(new float[] { 70, 60, 50 }, read.bgrmaxs);
        Marshal.FreeHGlobal(info);
        Free(image);
    }

    [Fact]
    public void SettingsComeBackThroughTheGetCalls()
    {
        var parameters = new I2E_Parameters { brightness = 0.5f, saturation = 1.25f, orderfac = 3 };
        I2E_SetParameters(engine, ref parameters);
        I2E_SetProcessing(engine, 1, 0, 1, 0, 1, 0, 1);
        IntPtr image = NewImage(1, 1, I2E_ColorOrder.I2E_BGR);
        int index = -1;
        I2E_StartOrder(engine, IntPtr.Zero);
        I2E_AddImage(engine, image, ref index);
        // Corrections attach to an order index, so an image is added to an order first.
        Assert.Equal(0, I2E_SetCorrections(engine, index, 1, 2, 3, 4, 5, 6));

        var back = new I2E_Parameters();
        I2E_GetParameters(engine, ref back);
        int abe = 0, ace = 0, she = 0, mce = 0, lse = 0, lnr = 0, rer = 0;
        I2E_GetProcessing(engine, ref abe, ref ace, ref she, ref mce, ref lse, ref lnr, ref rer);
        float brightness = 0, blue = 0, green = 0, red = 0, hlcnt = 0, shcnt = 0;
        Assert.Equal(0, I2E_GetCorrections(engine, index, ref brightness, ref blue, ref green, ref red, ref hlcnt, ref shcnt));

        // Struct equality compares every field, so brightness, saturation and orderfac must come
        // back and every other field must stay default.
        Assert.Equal(parameters, back);
        Assert.Equal((1, 0, 1, 0, 1, 0, 1), (abe, ace, she, mce, lse, lnr, rer));
        Assert.Equal((1f, 2f, 3f, 4f, 5f, 6f), (brightness, blue, green, red, hlcnt, shcnt));
        Free(image);
    }
}
