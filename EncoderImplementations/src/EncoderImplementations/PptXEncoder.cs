/*
 * Implements a PPTX file encoder. Adding images is forwarded to the base encoder, a registry base
 * and a PptXEncoderSettings object are stored from keyed properties, and progress handlers are
 * kept in a private delegate that raise_ProgressChanged calls.
 */
using Mivolix.Imaging.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace EncoderImplementations
{
	class PptXEncoder : FileEncoderImpl, IFileEncoder
    {
        private bool m_useNuanceEngine;
        private PptXEncoderSettings formatSettings;
        private ProgressChangedEventHandler progressChanged;
        /// <summary>
        /// Format settings stay null until a FormatSettings property arrives; the engine flag is
        /// only stored.
        /// </summary>
        public PptXEncoder([MarshalAs(UnmanagedType.U1)]bool useNuanceEngine)
        {
            formatSettings = null;
            m_useNuanceEngine = useNuanceEngine;
        }

        public override void AddFile(IImageFile imageFile)
        {
            base.AddFile(imageFile);
        }

        #region IFileEncoder Members
        public virtual void Cancel() { }

        /// <summary>
        /// Each key is checked on its own, and unknown keys are ignored. A FormatSettings value of
        /// another type throws InvalidCastException at the cast, while null clears the stored
        /// settings.
        /// </summary>
        public virtual void SetEncoderProperty(string key, object value)
        {
            if (key == "RegistryBase")
            {
                // m_registryBase is inherited from FileEncoderImpl, not declared in this class.
                this.m_registryBase = (string)value;
            }

            if (key == "FormatSettings")
            {
                formatSettings = (PptXEncoderSettings)value;
            }
        }

        public virtual event ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                this.progressChanged += value;
            }
            remove
            {
                this.progressChanged -= value;
            }
        }
        #endregion

        public virtual void raise_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // With no subscribers nothing is called; otherwise every subscribed handler runs in
            // the order it was added.
            if (this.progressChanged != null)
            {
                this.progressChanged(sender, e);
            }
        }
    }
}
