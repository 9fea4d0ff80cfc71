/*
 * Gives the PPTX encoder UI its settings object. A fresh PptXEncoderSettings is built in the
 * constructor, so Settings never returns null, and the getter returns that same instance, so
 * changes made through it stay with the UI.
 */
using System.Runtime.InteropServices;
using Mivolix.Imaging.IO;
namespace EncoderImplementations
{
    class PptXEncoderUI : IFileEncoderUI
    {
        private bool m_useNuanceEngine;
        private PptXEncoderSettings settings;

        public PptXEncoderUI([MarshalAs(UnmanagedType.U1)] bool useNuanceEngine)
        {
            settings = new PptXEncoderSettings();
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
                // Null or any other type is silently ignored and the current settings are kept.
                // The exact-type check also rejects subclasses of PptXEncoderSettings.
                if (null != value)
                {
                    if (typeof(PptXEncoderSettings) == value.GetType())
                    {
                        this.settings = (PptXEncoderSettings)value;
                    }
                }
            }
        }
        #endregion
    }
}
