/*
 * Declares the interop surface for two native libraries. One is a processing engine, and every one
 * of its entry points takes the handle from I2E_Create first. The other is an image I/O library,
 * and its entry points take the handle from I2EIO_Create. The sequential structs and enums fix
 * field order, types and inline array sizes, which decide the byte offsets the native side sees.
 * Most structs cross the boundary as IntPtr, so callers allocate unmanaged memory, copy in with
 * Marshal.StructureToPtr and read back with Marshal.PtrToStructure. I2E_Parameters is the only
 * struct passed by ref.
 */
using System;
using System.Runtime.InteropServices;

namespace HotFolderPrint.ImageFilters
{
    public class IncludesWrapper
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_Profile
        {
            public IntPtr profile;
            public int profileID;
        }
        /// <summary>
        /// The fields are private and there is no constructor, so values only enter or leave
        /// through marshaling. Four uints (16 bytes) and two ushorts (4 bytes) put the pointer at
        /// offset 20 on 32-bit, and padding moves it to 24 on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_GDIBitmap
        {
            uint type;
            uint width;
            uint height;
            uint widthBytes;
            ushort planes;
            ushort bitsPixel;
            IntPtr bits;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_Transform
        {
            public IntPtr transform;
            /// <summary>
            /// Enum fields marshal as their underlying 4-byte int.
            /// </summary>
            public I2E_RenderingIntent renderingintent;
            public int transformID;
        }

        /// <summary>
        /// Returns the engine handle that every other entry point from this library takes as its
        /// first argument; I2E_Destroy takes the same handle back.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr I2E_Create();
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_Destroy(IntPtr i2eObject);
        /// <summary>
        /// LPStr marshals the strings as null-terminated ANSI, so characters outside the current
        /// ANSI code page cannot be passed through unchanged.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_Initialize(IntPtr i2eObject, [MarshalAs(UnmanagedType.LPStr)] string applicationID,
                                                    [MarshalAs(UnmanagedType.LPStr)] string password);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_Exit(IntPtr i2eObject, [MarshalAs(UnmanagedType.LPStr)] string applicationID);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_Register(IntPtr i2eObject, [MarshalAs(UnmanagedType.LPStr)] string name,
                                              [MarshalAs(UnmanagedType.LPStr)] string code);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern uint I2E_GetRegistrationCode(IntPtr i2eObject);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern uint I2E_GetRegistrationCodeEx(IntPtr i2eObject, int type, IntPtr userName, IntPtr userKey);
        /// <summary>
        /// The statistics pointer is not marshaled automatically, so a caller using I2E_Statistics
        /// must place its 2140 bytes in unmanaged memory and copy it back after the call to see any
        /// changes.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_StartOrder(IntPtr i2eObject, IntPtr statistics);
        /// <summary>
        /// The index is passed by reference, so the native side can write a value back into the
        /// caller's variable.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_AddImage(IntPtr i2eObject, IntPtr image, ref int imageindex);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_EndOrder(IntPtr i2eObject, IntPtr statistics);
        /// <summary>
        /// Source and destination are raw pointers, typically to marshaled I2E_Image blocks, and
        /// the pixel buffers those blocks point at must stay allocated for the whole call.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_ProcessImage(IntPtr i2eObject, int imageindex, IntPtr source, IntPtr destination);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_Execute(IntPtr i2eObject, IntPtr statistics, IntPtr source, IntPtr destination, IntPtr imageinfo);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_UMSharpen(IntPtr i2eObject, IntPtr source, IntPtr destination, int radius, float factor, float threshold, float limit);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_NoiseRemoval(IntPtr i2eObject, IntPtr source, IntPtr destination, float strength, float precision);
        /// <summary>
        /// The seven flags travel as ints, in the same order that I2E_GetProcessing writes them
        /// back through its ref parameters, so the two signatures must stay aligned.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_SetProcessing(IntPtr i2eObject, int applyABE, int applyACE, int applySHE, int applyMCE, int applyLSE, int applyLNR, int applyRER);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_GetProcessing(IntPtr i2eObject, ref int applyABE, ref int applyACE, ref int applySHE, ref int applyMCE, ref int applyLSE, ref int applyLNR, ref int applyRER);
        /// <summary>
        /// I2E_Parameters holds only floats, so it is blittable: ref passes a pointer to the pinned
        /// managed struct, and changes made by I2E_GetParameters land directly in the caller's
        /// variable.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_SetParameters(IntPtr i2eObject, ref I2E_Parameters paramaters);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_GetParameters(IntPtr i2eObject, ref I2E_Parameters paramaters);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_ResetParameters(IntPtr i2eObject);
        /// <summary>
        /// The colour factors are ordered blue, green, red, and I2E_GetCorrections returns the same
        /// six values by ref in the same order.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_SetCorrections(IntPtr i2eObject, int imageindex, float brightness, float blue, float green, float red, float hlcnt, float shcnt);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_GetCorrections(IntPtr i2eObject, int imageindex, ref float brightness, ref float blue, ref float green, ref float red, ref float hlcnt, ref float shcnt);
        /// <summary>
        /// This takes an IntPtr instead of ref I2E_J12Parameters, so the caller marshals the
        /// 60-byte struct (15 floats) into unmanaged memory themselves.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_SetJ12Parameters(IntPtr i2eObject, IntPtr paramaters);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_GetJ12Parameters(IntPtr i2eObject, IntPtr paramaters);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_ResetJ12Parameters(IntPtr i2eObject);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_SetExtParam(IntPtr i2eObject, int stage, int index, float par);
        /// <summary>
        /// The file path is marshaled as ANSI, as for I2E_SetColorTable below.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_SetExtParamsFromFile(IntPtr i2eObject, [MarshalAs(UnmanagedType.LPStr)] string filepath);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_SetRERmode(IntPtr i2eObject, int mode);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_GetRERmode(IntPtr i2eObject);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_SetColorTable(IntPtr i2eObject, [MarshalAs(UnmanagedType.LPStr)] string filename);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_ResetColorTable(IntPtr i2eObject);
        /// <summary>
        /// The imageinfo pointer must reference a block big enough for the struct the native side
        /// fills: 120 bytes for I2E_ImageInfo and 128 for I2E_ImageInfoEx by their field lists.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_GetImageInfo(IntPtr i2eObject, int imageindex, IntPtr imageinfo);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_GetImageInfoEx(IntPtr i2eObject, int imageindex, IntPtr imageinfo);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_GetVersion(IntPtr i2eObject, IntPtr version);
        /// <summary>
        /// Returns a raw pointer instead of a marshaled struct, so the caller reads the result with
        /// Marshal.PtrToStructure; I2E_DisposeObjects takes an objects pointer back.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr I2E_GetObjects(IntPtr i2eObject, I2E_ObjectType objectType);
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2E_DisposeObjects(IntPtr i2eObject, IntPtr objects);
        /// <summary>
        /// forceAllOrientations is an int flag, not a bool, so it crosses the boundary as 4 bytes
        /// with no conversion.
        /// </summary>
        [DllImport("CS\\I2E_CINT.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr I2E_DetectFaces(IntPtr i2eObject, IntPtr image, int forceAllOrientations);

        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_ImageInfo
        {
            /// <summary>
            /// ByValArray with SizeConst 3 inlines exactly three floats (12 bytes) in the struct
            /// instead of storing a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrfacs;
            public I2E_SourceType sourcetype;
            public I2E_DataType datatype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmeans;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrsigmas;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmins;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmaxs;
            public float satmin;
            public float satmean;
            public float satmax;
            public float satsigma;
            public float lcmin;
            public float lcmean;
            public float lcmax;
            public float lcsigma;
            public float isunder;
            public float isover;
            public float haslowcontrast;
            public float hasfog;
            /// <summary>
            /// A bool field marshals by default as a 4-byte Win32 BOOL, so the native side sees an
            /// int-sized value here.
            /// </summary>
            public bool imageOK;
        };

        /// <summary>
        /// Unlike I2E_ImageInfo, this struct begins with an int size and ends with extra fields.
        /// The total is 128 bytes: 12 header bytes, 48 for the four inline arrays, 40 for ten
        /// floats, 4 for the first BOOL, 12 for negbgrfacs, 8 for two floats and 4 for the last
        /// BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_ImageInfoEx
        {
            public int size;
            public I2E_SourceType sourcetype;
            public I2E_DataType datatype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmeans;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrsigmas;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmins;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmaxs;
            public float satmin;
            public float satmean;
            public float satmax;
            public float satsigma;
            public float lcmin;
            public float lcmean;
            public float lcmax;
            public float lcsigma;
            public float densshfac;
            public float denshlfac;
            public bool imageOK;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] negbgrfacs;
            public float negsharpness;
            public float negExpLevel;
            public bool negskipStatistic;
        };

        /// <summary>
        /// A class with sequential layout, so Marshal.SizeOf gives 2140 bytes. That is 12 for the
        /// enums and count, 48 for four three-float arrays, 32 for eight floats, and 1024 each for
        /// the two 256-entry tables.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class I2E_Statistics
        {
            public I2E_SourceType sourcetype;
            public I2E_DataType datatype;
            public uint imagecount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmeans;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrsigmas;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmins;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrmaxs;
            public float satmin;
            public float satmean;
            public float satmax;
            public float satsigma;
            public float lcmin;
            public float lcmean;
            public float lcmax;
            public float lcsigma;
            /// <summary>
            /// Inline 256-element arrays, each 1024 bytes; when marshaling, a managed array shorter
            /// than SizeConst does not fill the block.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public float[] fstatdat;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public int[] istatdat;
        };

        /// <summary>
        /// A class, so instances are references; it still reaches the native side only as a copied
        /// block at an IntPtr.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class I2E_Image
        {
            public I2E_SourceType  sourcetype;
            public I2E_ColorOrder  colororder;
            public I2E_DataType    datatype;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[]        bgrfacts;
            public int            maxval;
            public int            width;
            public int            height;
            public int            bytesperline;
            /// <summary>
            /// StructureToPtr copies only this pointer value, not the pixels, so the pixel buffer's
            /// lifetime is managed separately from the marshaled header.
            /// </summary>
            public IntPtr         imageData;
            public int            imageID;
        };

        /// <summary>
        /// Sixteen floats with no padding make a 64-byte blittable struct that can be passed by ref
        /// without copying.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_Parameters
        {
            public float brightness;
            public float hlcontrast;
            public float shcontrast;
            public float saturation;
            public float b;
            public float g;
            public float r;
            public float ABEfac;
            public float ACEfac;
            public float highlights;
            public float shadows;
            public float MCEfac;
            public float LSEfac;
            public float shadowdesat;
            public float huerotation;
            public float orderfac;
        };

        /// <summary>
        /// The inline arrays make this struct non-blittable. It marshals to 60 bytes: three floats,
        /// nine for ctcmatrix and three for bgrgammas.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_J12Parameters
        {
            public float brightness;
            public float contrast;
            public float saturation;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public float[] ctcmatrix;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] bgrgammas;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_WMStruct
        {
            public IntPtr wmimage;
            public int posi;
            public int posj;
            public int mode;
        };

        /// <summary>
        /// Seven ints take 28 bytes, and padding then aligns the first double to offset 32. The
        /// four doubles end at 64 and the BOOL-sized Valid at 68, and the size is rounded up to 72.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_FaceRect
        {
            public int X;
            public int Y;
            public int Width;
            public int Height;
            public int Neighbors;
            public int DeltaLum;
            public int RedEyePixelCount;
            public double SkinPixelRatio;
            public double AvgSkinL;
            public double AvgSkinLa;
            public double AvgSkinLb;
            public bool Valid;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct I2E_Objects
        {
            public int    Orientation;
            public int    NumberOfObjects;
            /// <summary>
            /// The marshaler does not follow this pointer, so reading what it references needs
            /// explicit pointer arithmetic alongside NumberOfObjects.
            /// </summary>
            public IntPtr ObjectRects;
        };

        public enum I2E_ColorOrder
        {
            I2E_BGR,
            I2E_RGB,
            I2E_Gray,
            I2E_BGRA
        };

        /// <summary>
        /// I2E_Other is given the value of I2E_FilmScanner, so both are 0 and a native value of 0
        /// cannot tell them apart. Because ColorAdjustSource uses 1, 2 and 3, a cast between the
        /// two enums would misassign every member; mapping must go member by member.
        /// </summary>
        public enum I2E_SourceType
        {
            I2E_FilmScanner,
            I2E_Camera,
            I2E_Other = I2E_FilmScanner
        };

        public enum I2E_DataType
        {
            I2E_UChar,
            I2E_UShort
        };

        public enum I2E_ObjectType
        {
            /// <summary>
            /// Starts at 1, so a default-initialised I2E_ObjectType (0) matches no named member.
            /// </summary>
            I2E_ObjectTypeFace = 1,
        };

        public enum I2E_RenderingIntent
        {
            I2E_Perceptual,
            I2E_Relative,
            I2E_Saturation,
            I2E_Absolute
        };

        /// <summary>
        /// Creates a separate handle for the I/O library; the load, save, create and free calls
        /// below take this handle, not the engine handle.
        /// </summary>
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr I2EIO_Create();
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void I2EIO_Destroy(IntPtr i2eIOObject);
        
        /// <summary>
        /// Despite the I2E_ prefix, this binds to the I/O library and expects the I2EIO_Create
        /// handle; the path is marshaled as ANSI.
        /// </summary>
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_LoadImage(IntPtr i2eIOObject, [MarshalAs(UnmanagedType.LPStr)] string path, IntPtr image);
        /// <summary>
        /// interleaved and invert are int flags passed through as 4-byte values.
        /// </summary>
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_LoadRAWImageEx(IntPtr i2eIOObject, [MarshalAs(UnmanagedType.LPStr)] string path, IntPtr image, int interleaved, int invert);
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_SaveAsJPG(IntPtr i2eIOObject, [MarshalAs(UnmanagedType.LPStr)] string path, IntPtr image);
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_FreeImage(IntPtr i2eIOObject, IntPtr image);
        [DllImport("CS\\I2E_CIIO.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int I2E_CreateImage(IntPtr i2eIOObject, IntPtr image);
    }

}
