namespace Mivolix.DocumentCaptureCore.ImagingCore
{
    /// <summary>
    /// Pixel formats of a page.
    /// </summary>
    public enum DcPixelFormats
    {
        /// <summary>1 bit a pixel, 0 black and 1 white.</summary>
        Bitonal1,
        /// <summary>8 bits a pixel, 0 black to 255 white.</summary>
        Grayscale8,
        /// <summary>32 bits a pixel.</summary>
        Grayscale32
    }
}
