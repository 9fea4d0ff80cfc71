using System;
using System.ComponentModel;
using Mivolix.DocumentCaptureCore.ImagingCore;

namespace Mivolix.Imaging.Filter
{
    /// <summary>
    /// A filter that the capture program runs on a page and then reads its results from.
    /// </summary>
    public interface IImageFilter
    {
        Guid Id { get; }

        void Cancel();

        event ProgressChangedEventHandler ProgressChanged;

        IImageProperty GetProperty(int index);

        int PropertyCount { get; }

        void SetFilterProperty(string key, object value);

        void Execute(IBitmapImage image);
    }
}
