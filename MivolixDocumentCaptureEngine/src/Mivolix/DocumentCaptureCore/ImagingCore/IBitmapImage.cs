namespace Mivolix.DocumentCaptureCore.ImagingCore
{
    /// <summary>
    /// A page that the capture program hands to a filter.
    /// </summary>
    public interface IBitmapImage
    {
        DcPixelFormats PixelFormat { get; }

        int Width { get; }

        int Height { get; }

        /// <summary>
        /// Bytes from the start of one row to the start of the next.
        /// </summary>
        int Stride { get; }

        /// <summary>
        /// The rows, top row first, Stride bytes each.
        /// </summary>
        byte[] Bits { get; }
    }
}
