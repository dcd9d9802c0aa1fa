/*
 * Loads the image named by the first argument and prints its size. If I2E_Initialize accepts the
 * optional application ID and password, it runs that image through a one-image order and saves the
 * result as a JPEG at the second argument. The io handle loads, allocates and saves images, while
 * the engine handles the order and the processing. Image headers sit in unmanaged memory that both
 * handles fill and read. The exit code is 2 for too few arguments, 1 for a load or processing
 * failure and 0 on success.
 */
using System;
using System.Runtime.InteropServices;
using static HotFolderPrint.ImageFilters.IncludesWrapper;

namespace HotFolderPrint.ImageFilters.Example
{
    // Usage: example IN OUT.jpg [APPID PASSWORD]
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: example IN OUT.jpg [APPID PASSWORD]");
                return 2;
            }
            IntPtr io = I2EIO_Create();
            // The header starts zeroed in unmanaged memory so I2E_LoadImage can fill it in place,
            // and PtrToStructure reads it back afterwards.
            IntPtr source = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Image>());
            Marshal.StructureToPtr(new I2E_Image(), source, false);
            if (I2E_LoadImage(io, args[0], source) != 0)
            {
                Console.Error.WriteLine("cannot load " + args[0]);
                Marshal.FreeHGlobal(source);
                I2EIO_Destroy(io);
                return 1;
            }
            I2E_Image image = Marshal.PtrToStructure<I2E_Image>(source);
            Console.WriteLine("{0}: {1} x {2}", args[0], image.width, image.height);

            string applicationID = args.Length > 2 ? args[2] : "";
            IntPtr engine = I2E_Create();
            // A missing application ID or password becomes an empty string. A nonzero result skips
            // all processing and makes the exit code 1.
            int result = I2E_Initialize(engine, applicationID, args.Length > 3 ? args[3] : "");
            if (result != 0)
            {
                Console.Error.WriteLine("I2E_Initialize refused: " + result);
            }
            else
            {
                IntPtr destination = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Image>());
                Marshal.StructureToPtr(image, destination, false);
                IntPtr statistics = Marshal.AllocHGlobal(Marshal.SizeOf<I2E_Statistics>());
                Marshal.StructureToPtr(new I2E_Statistics(), statistics, false);
                int index = 0;
                I2E_SetProcessing(engine, 1, 1, 1, 1, 1, 1, 1);
                result = I2E_StartOrder(engine, statistics);
                // Each step runs only while every earlier one returned 0, so the first failing
                // code is the one printed and turned into exit code 1. The index that I2E_AddImage
                // writes selects the image for I2E_ProcessImage.
                if (result == 0) result = I2E_AddImage(engine, source, ref index);
                if (result == 0) result = I2E_EndOrder(engine, statistics);
                if (result == 0) result = I2E_CreateImage(io, destination);
                if (result == 0) result = I2E_ProcessImage(engine, index, source, destination);
                if (result == 0) result = I2E_SaveAsJPG(io, args[1], destination);
                Console.WriteLine(result == 0 ? "saved " + args[1] : "processing failed: " + result);
                // The native buffer is released first, while the header memory that I2E_FreeImage
                // reads through the pointer is still allocated.
                I2E_FreeImage(io, destination);
                Marshal.FreeHGlobal(destination);
                Marshal.FreeHGlobal(statistics);
                I2E_Exit(engine, applicationID);
            }
            I2E_Destroy(engine);
            I2E_FreeImage(io, source);
            Marshal.FreeHGlobal(source);
            I2EIO_Destroy(io);
            return result == 0 ? 0 : 1;
        }
    }
}
