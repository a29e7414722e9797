using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

#if PELVIFEN_WPF
namespace PelviFen.WPF.PelviFen
#else
namespace PelviFen.PelviFen
#endif
{
    /// <summary>
    /// Mirrors the Win32 RECT layout; the field order must match for GetWindowRect marshalling.
    /// </summary>
    public struct RECT
    {
        public int left, top, right, bottom;
        /// <summary>
        /// Right and bottom are exclusive edges, so plain subtraction gives the size in pixels.
        /// </summary>
        public int Height { get { return bottom - top; } }
        public int Width { get { return right - left; } }
    }

    /// <summary>
    /// Native GDI and user32 imports for screen capture. Handles from GetDC and GetWindowDC must be
    /// released with ReleaseDC; those from CreateCompatibleDC need DeleteDC, and bitmaps need
    /// DeleteObject.
    /// </summary>
    class Win32
    {
        /// <summary>
        /// Raster operation codes passed as the last argument to BitBlt.
        /// </summary>
        public enum ROP : int
        {
            /// <summary>
            /// dest = source
            /// </summary>
            SRCCOPY = 0x00CC0020,
            /// <summary>
            /// dest = source OR dest
            /// </summary>
            SRCPAINT = 0x00EE0086,
            /// <summary>
            /// dest = source AND dest
            /// </summary>
            SRCAND = 0x008800C6,
            /// <summary>
            /// dest = source XOR dest
            /// </summary>
            SRCINVERT = 0x00660046,
            /// <summary>
            /// dest = source AND (NOT dest)
            /// </summary>
            SRCERASE = 0x00440328,
            /// <summary>
            /// dest = (NOT source)
            /// </summary>
            NOTSRCCOPY = 0x00330008,
            /// <summary>
            /// dest = (NOT src) AND (NOT dest)
            /// </summary>
            NOTSRCERASE = 0x001100A6,
            /// <summary>
            /// dest = (source AND pattern)
            /// </summary>
            MERGECOPY = 0x00C000CA,
            /// <summary>
            /// dest = (NOT source) OR dest
            /// </summary>
            MERGEPAINT = 0x00BB0226,
            /// <summary>
            /// dest = pattern
            /// </summary>
            PATCOPY = 0x00F00021,
            /// <summary>
            /// dest = DPSnoo
            /// </summary>
            PATPAINT = 0x00FB0A09,
            /// <summary>
            /// dest = pattern XOR dest
            /// </summary>
            PATINVERT = 0x005A0049,
            /// <summary>
            /// dest = (NOT dest)
            /// </summary>
            DSTINVERT = 0x00550009,
            /// <summary>
            /// dest = BLACK
            /// </summary>
            BLACKNESS = 0x00000042,
            /// <summary>
            /// dest = WHITE
            /// </summary>
            WHITENESS = 0x00FF0062,
            /// <summary>
            /// When specified with SRCCOPY, includes layered windows
            /// </summary>
            CAPTUREBLT = 0x40000000
        }

        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();
        /// <summary>
        /// Two overloads let callers pass either the enum or a combined int, such as SRCCOPY |
        /// CAPTUREBLT.
        /// </summary>
        [DllImport("gdi32")]
        public static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, ROP dwRop);
        [DllImport("gdi32")]
        public static extern bool BitBlt(IntPtr hDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, int dwRop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int width, int height);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// SetLastError allows the failure reason to be read through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool PrintWindow(IntPtr hwnd, IntPtr hDC, uint nFlags);

    }
}
