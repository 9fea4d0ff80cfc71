/*
 * Gives the XLSX encoder UI its settings object. A fresh XlsXEncoderSettings is built in the
 * constructor, so Settings never returns null, and the getter returns that same instance, so
 * changes made through it stay with the UI.
 */
using System.Runtime.InteropServices;
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
    class XlsXEncoderUI : IFileEncoderUI
    {
        private bool m_useNuanceEngine;
        private XlsXEncoderSettings settings;

        public XlsXEncoderUI([MarshalAs(UnmanagedType.U1)] bool useNuanceEngine)
        {
            settings = new XlsXEncoderSettings();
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
                // The exact-type check also rejects subclasses of XlsXEncoderSettings.
                if (null != value)
                {
                    if (typeof(XlsXEncoderSettings) == value.GetType())
                    {
                        this.settings = (XlsXEncoderSettings)value;
                    }
                }
            }
        }
        #endregion
    }
}
