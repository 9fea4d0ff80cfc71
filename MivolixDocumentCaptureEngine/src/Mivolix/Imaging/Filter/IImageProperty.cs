using Mivolix.DocumentCaptureCore.ImagingCore;

namespace Mivolix.Imaging.Filter
{
    /// <summary>
    /// One result of a filter: a text and where on the page it stands.
    /// </summary>
    public interface IImageProperty
    {
        string Text { get; }

        DcRectangle Rectangle { get; }
    }
}
