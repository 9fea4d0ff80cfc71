/*
 * Holds a pixel rectangle as four public integers stored unchanged; NuOCRProperty hands one back
 * as the box around text read.
 */
namespace Mivolix.DocumentCaptureCore.ImagingCore
{
    /// <summary>
    /// A rectangle in whole pixels.
    /// </summary>
    public struct DcRectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public DcRectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
