/*
 * Gives the DOCX encoder UI its settings object. A fresh DocXEncoderSettings is built in the
 * constructor, so Settings never returns null, and the getter hands out that same instance, so
 * changes made through it are held by the UI.
 */
using System.Runtime.InteropServices;
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
	class DocXEncoderUI : IFileEncoderUI
    {
        private bool m_useNuanceEngine;
        private DocXEncoderSettings settings;

        public DocXEncoderUI([MarshalAs(UnmanagedType.U1)]bool useNuanceEngine)
        {
            settings = new DocXEncoderSettings();
            m_useNuanceEngine = useNuanceEngine;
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
                // A null value or any other type is silently ignored and the current settings are
                // kept. The exact-type comparison also rejects subclasses of DocXEncoderSettings.
                if (null != value)
                {
                    if (typeof(DocXEncoderSettings) == value.GetType())
                    {
                        this.settings = (DocXEncoderSettings)value;
                    }
                }
            }
        }
        #endregion
    }
}
