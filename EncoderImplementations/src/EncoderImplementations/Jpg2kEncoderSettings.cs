/*
 * Holds a single integer quality level, which starts at 1. It can be read through the QualityLevel
 * property or through the keyed IFileEncoderSettings members, which recognize only the key
 * "QualityLevel".
 */
using Mivolix.Imaging.IO;

namespace EncoderImplementations
{
    class Jpg2kEncoderSettings : IFileEncoderSettings
    {
        private int qualityLevel;

        public const string QualityLevelKey = "QualityLevel";

        public Jpg2kEncoderSettings() 
        {
            qualityLevel = 1;
        }

        public int QualityLevel
        {
            get
            {
                return qualityLevel;
            }
            set
            {
                qualityLevel = value;
            }
        }

        #region IFileEncoderSettings メンバ

        /// <summary>
        /// Returns the level boxed as an object, or null for any other key.
        /// </summary>
        public virtual object GetValue(string key)
        {
            if(Jpg2kEncoderSettings.QualityLevelKey == key )
            {
                return this.qualityLevel;
            }
            return null;
        }

        /// <summary>
        /// Other keys are ignored. The value must be a boxed int; null throws
        /// NullReferenceException and other boxed types throw InvalidCastException.
        /// </summary>
        public virtual void SetValue(string key, object value)
        {
            if(Jpg2kEncoderSettings.QualityLevelKey == key )
            {
                this.qualityLevel = (int)value;
            }
        }

        /// <summary>
        /// Index 0 is the only valid index and matches a Count of 1; every other index returns
        /// null.
        /// </summary>
        public virtual string GetKey(int index)
        {
            switch(index)
            {
                case 0:
                    return Jpg2kEncoderSettings.QualityLevelKey;
            }
            return null;
        }

        public virtual int Count
        {
            get
            {
                return 1;
            }
        }

        #endregion
    }
}
