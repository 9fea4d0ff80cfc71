using System.Runtime.InteropServices;

namespace Mivolix.DocumentCapture.Engine
{
    /// <summary>
    /// BITMAPINFOHEADER: the header of a packed (device-independent) bitmap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagBITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }

    /// <summary>
    /// RGBQUAD: one entry of a bitmap's color table.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct tagRGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }
}
