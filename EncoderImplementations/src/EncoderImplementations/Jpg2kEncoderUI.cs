/*
 * Gives the JPEG 2000 encoder UI its settings. Default settings are created at construction, so
 * Settings never returns null, and only a non-null object of exactly Jpg2kEncoderSettings type can
 * replace them.
 */
using Mivolix.Imaging.IO;
namespace EncoderImplementations
{
	class Jpg2kEncoderUI: IFileEncoderUI
    {

        private Jpg2kEncoderSettings settings;

        public Jpg2kEncoderUI()
        {
            settings = new Jpg2kEncoderSettings();
        }

        #region IFileEncoderUI メンバ

        public virtual IFileEncoderSettings Settings
        {
            get
            {
                return settings;
            }
            set
            {
                // Null and other types, including subclasses, are ignored, and the current
                // settings are kept.
                if (null != value)
                {
                    if (typeof(Jpg2kEncoderSettings) == value.GetType())
                    {
                        this.settings = (Jpg2kEncoderSettings)value;
                    }
                }
            }
        }

        #endregion
    }
}
