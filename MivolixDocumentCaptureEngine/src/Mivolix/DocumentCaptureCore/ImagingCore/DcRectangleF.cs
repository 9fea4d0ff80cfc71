namespace Mivolix.DocumentCaptureCore.ImagingCore
{
    /// <summary>
    /// A rectangle in fractional units, such as percent of a page.
    /// </summary>
    public struct DcRectangleF
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public DcRectangleF(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
