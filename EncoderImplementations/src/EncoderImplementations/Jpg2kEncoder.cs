/*
 * Implements a JPEG 2000 file encoder. Adding images is forwarded to the base encoder, a registry
 * base and a Jpg2kEncoderSettings object are stored from keyed properties, and progress handlers
 * are kept in a private delegate that raise_ProgressChanged calls.
 */
using Mivolix.Imaging.IO;
using System.ComponentModel;

namespace EncoderImplementations
{
	class Jpg2kEncoder : FileEncoderImpl, IFileEncoder
	{
        private Jpg2kEncoderSettings formatSettings;  
        private ProgressChangedEventHandler progressChanged;

        public Jpg2kEncoder()
        {

            formatSettings = null;
        }

 		public override void AddFile( IImageFile imageFile)
        {
            base.AddFile(imageFile);
        }

        #region IFileEncoder Members

        /// <summary>
        /// Unknown keys are ignored. A FormatSettings value of the wrong type throws
        /// InvalidCastException, while null clears the stored settings.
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
                formatSettings = (Jpg2kEncoderSettings)value;
            }
        }

        public virtual void Cancel() { }
        public virtual event ProgressChangedEventHandler ProgressChanged
        {
            add
            {
                progressChanged += value;
            }
            remove
            {
                progressChanged -= value;
            }
        }
        #endregion

        public virtual void raise_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Skips the call when nothing is subscribed; otherwise every handler runs in the order
            // it was added.
            if( this.progressChanged != null )
            {
                this.progressChanged(sender, e); 
            }  
        }
    }

}
