using System;
using System.Runtime.InteropServices;

namespace CYVIVEX.Document
{
    /// <summary>
    /// Wrapper class for GhostScripts C API. This class automatically detects 
    /// whether the application is operating in 32 or 64-bit mode, and calls
    /// the respective libraries (gsdll32.dll and gsdll64.dll) appropriately.
    ///
    /// Such DLL must be located in an executable directory on the search path or PATH variable.
    /// </summary>
    internal static class GhostscriptWrapper
    {
        // Import library DLLs
        public const string GSDLL_32BIT = "lib\\gsdll32.dll";
        public const string GSDLL_64BIT = "lib\\gsdll64.dll";

        // 32-bit API functions
        [DllImport(GSDLL_32BIT, EntryPoint = "gsapi_new_instance")]
        private static extern int CreateAPIInstance32(out IntPtr pinstance, IntPtr caller_handle);
        [DllImport(GSDLL_32BIT, EntryPoint = "gsapi_init_with_args")]
        private static extern int InitAPI32(IntPtr instance, int argc, string[] argv);
        [DllImport(GSDLL_32BIT, EntryPoint = "gsapi_exit")]
        private static extern int ExitAPI32(IntPtr instance);
        [DllImport(GSDLL_32BIT, EntryPoint = "gsapi_delete_instance")]
        private static extern void DeleteAPIInstance32(IntPtr instance);

        /// 64-bit API functions
        [DllImport(GSDLL_64BIT, EntryPoint = "gsapi_new_instance")]
        private static extern int CreateAPIInstance64(out IntPtr pinstance, IntPtr caller_handle);
        [DllImport(GSDLL_64BIT, EntryPoint = "gsapi_init_with_args")]
        private static extern int InitAPI64(IntPtr instance, int argc, string[] argv);
        [DllImport(GSDLL_64BIT, EntryPoint = "gsapi_exit")]
        private static extern int ExitAPI64(IntPtr instance);
        [DllImport(GSDLL_64BIT, EntryPoint = "gsapi_delete_instance")]
        private static extern void DeleteAPIInstance64(IntPtr instance);


        /// <summary>
        /// Creates a thumbnail of the first page of a PDF
        /// </summary>
        /// <param name="inputPath">Input PDF path</param>
        /// <param name="outputPath">Output bitmap path</param>
        public static void GeneratePageThumb(string inputPath, string outputPath)
        {
            // Renders page 1 only at 100 dpi in each direction.
            GeneratePageThumbs(inputPath, outputPath, 1, 1, 100, 100);
        }

        /// <summary>
        /// Creates a thumbnail of the specified pages of a PDF
        /// </summary>
        /// <param name="inputPath">Input PDF path</param>
        /// <param name="outputPath">Output bitmap path</param>
        /// <param name="firstPage">Starting page number</param>
        /// <param name="lastPage">Ending page number</param>
        public static void GeneratePageThumbs(string inputPath, string outputPath, int firstPage, int lastPage, int horizontalResolution, int verticalResolution)
        {
            string[] args = GetArgs(inputPath, outputPath, firstPage, lastPage, horizontalResolution, verticalResolution);
            CallAPI(args);
        }

        /// <summary>
        /// Sets up the API, calls the method, then cleans up.
        /// </summary>
        /// <param name="args">Arguments for the GS DLL</param>
        private static void CallAPI(string[] args)
        {
            // Return codes of create and init are ignored. A failed init is only noticed through a
            // missing or empty output file.
            IntPtr gsInstancePtr;
            // determine whether we're 32 bit or 64 bit
            if (Environment.Is64BitProcess)
            {
                // Each DLL name is bound only when its entry point is first called, so only the
                // DLL matching the process bitness has to be present.
                CreateAPIInstance64(out gsInstancePtr, IntPtr.Zero);
                InitAPI64(gsInstancePtr, args.Length, args);
            }
            else
            {
                CreateAPIInstance32(out gsInstancePtr, IntPtr.Zero);
                InitAPI32(gsInstancePtr, args.Length, args);
            }

            // Not reached if init throws, so the instance is then not exited or deleted.
            Cleanup(gsInstancePtr);
        }

        /// <summary>
        /// The interpreter may set varioius internal stuff so we have to free.
        /// There's no point in note checking for exit code since
        /// nothing much we can do about it at this point anyway.
        /// </summary>
        /// <param name="gsInstancePtr">The pointer to the GS instance</param>
        private static void Cleanup(IntPtr gsInstancePtr)
        {
            if (Environment.Is64BitProcess)
            {
                ExitAPI64(gsInstancePtr);
                DeleteAPIInstance64(gsInstancePtr);
            }
            else
            {
                ExitAPI32(gsInstancePtr);
                DeleteAPIInstance32(gsInstancePtr);
            }
        }

        /// <param name="inputPath">Input PDF path</param>
        /// <param name="outputPath">Output bitmap path</param>
        /// <param name="firstPage">Starting page number</param>
        /// <param name="lastPage">Ending page number</param>
        /// <returns>An array of command-line arguments to pass to GS</returns>
        private static string[] GetArgs(string inputPath, string outputPath, int firstPage, int lastPage, int hRes, int vRes)
        {
            return new string[]
            {
                // Keep gs from writing information to standard
                // output.
                "-q",

                // Keep gs from writing information to standard
                // output.
                "-dQUIET",

                // Security
                "-dPARANOIDSAFER",

                // Batch - exit after processing
                "-dBATCH",

                // No pause between pages - no "press enter"
                "-dNOPAUSE",

                // Disable prompts / usage info
                "-dNOPROMPT",

                // Set the maximum number of bytes to use for
                // buffering vector images? (from docs)
                // We set it to ~ 500 MB
                "-dMaxBitmap=500000000",

                // First page do output
                string.Format("-dFirstPage={0}", firstPage),

                // Last page to print
                string.Format("-dLastPage={0}", lastPage),

                // Device-dependent switches. Users should refer to the
                // documentation for the specific device for more
                // information.  Some examples of options might be
                // things like margins or page size.
                // -dAlignToPixels=0 suppresses hinting at a performance cost.
                "-dAlignToPixels=0",
                "-dGridFitTT=0",

                // Graphics device.
                // JPEG is used as it should be smaller in size
                // than a PNG at high DPIs, making it faster to export
                // and requiring less storage space on disk.
                "-sDEVICE=jpeg",

                // Anti-alias fonts.
                "-dTextAlphaBits=4",
                "-dGraphicsAlphaBits=4",

                // Resolution of exported bitmap in dpi.  This affects the
                // quality and size of the output.
                string.Format("-r{0}x{1}", hRes, vRes),

                // The output file
                string.Format("-sOutputFile={0}",outputPath),

                // The input file.
                inputPath,
            };
        }
    }
}
