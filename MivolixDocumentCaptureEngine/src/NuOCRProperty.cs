using Mivolix.Imaging.Filter;
using Mivolix.DocumentCaptureCore.ImagingCore;

namespace Mivolix.DocumentCapture.Engine
{
    /// <summary>
    /// The text that NuOCREngine read and the box around it, in page pixels.
    /// </summary>
    public class NuOCRProperty : IImageProperty
    {
        private string m_text;
        private DcRectangle m_rectangle;

        public NuOCRProperty(string text, DcRectangle rectangle)
        {
            m_text = text;
            m_rectangle = rectangle;
        }

        public string Text
        {
            get
            {
                return m_text;
            }
        }

        public DcRectangle Rectangle
        {
            get
            {
                return m_rectangle;
            }
        }
    }
}
